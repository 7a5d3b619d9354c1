using System;
using Microsoft.Win32;

namespace Mibelix.Banco.Support
{
    /// <summary>
    /// Betriebssystem für das Protokoll: Name (unter Windows ProductName aus der Registry, sonst
    /// die Plattform), Service Pack und Versionsnummer.
    /// </summary>
    internal static class clsVersion
    {
        public static string Name
        {
            get
            {
                object o = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", null);
                return o == null ? Environment.OSVersion.Platform.ToString() : o.ToString();
            }
        }

        public static string ServicePack
        {
            get { return Environment.OSVersion.ServicePack; }
        }

        public static string VersionString
        {
            get { return Environment.OSVersion.Version.ToString(); }
        }
    }
}
