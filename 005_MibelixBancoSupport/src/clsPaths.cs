/*
 * Shared static state: GetPaths overwrites the public path fields and msException, which other
 * code reads afterwards, and ReadRegistry and ReadIniValue serve as lookups. Callers must run
 * GetPaths before using the fields, which start as empty strings.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Mibelix.Banco.Option;
using Microsoft.Win32;

[assembly: InternalsVisibleTo("Mibelix.Login.Tests")]

namespace Mibelix.Banco.Support
{
    /// <summary>
    /// Ordner für das Support-Protokoll. Den Programm-Ordner nennt die Registry (Path\Root, bei
    /// der USB-Version "USB" und der lokale Ordner in Path\Local), sonst die Einstellungen; die
    /// Einstellungs-Ordner kommen aus MibelixOption (paths.ini bzw. Standard-Ordner).
    /// </summary>
    internal static class clsPaths
    {
        private const string REG_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\MIBELIX AG\MIBELIX-BanCo7\";

        public static string msRootPath = "";
        public static string msHbPath = "";
        public static string msLocalPath = "";
        public static string msPathAllUsers = "";
        public static string msPathAllUsersStandard = "";
        public static string msPathCurUser = "";
        public static string msException = "";

        /// <summary>
        /// false, wenn der Programm- oder der Benutzer-Ordner fehlt; msException sagt, warum.
        /// </summary>
        public static bool GetPaths()
        {
            try
            {
                msException = "";
                msRootPath = ReadRegistry("Path", "Root", "");
                // msHbPath starts as the registry root; the USB marker and an empty value replace
                // it below.
                msHbPath = msRootPath;
                if (msRootPath == "USB")
                {
                    msHbPath = AppDomain.CurrentDomain.BaseDirectory;
                    msLocalPath = ReadRegistry("Path", "Local", "");
                }
                if (msHbPath == "") msHbPath = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PathRoot);
                // Trailing separators are removed, so C:\App\ becomes C:\App.
                msHbPath = msHbPath.TrimEnd('\\', '/');
                msPathAllUsers = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathFixData);
                // Unlike msHbPath, this one keeps its trailing backslash.
                msPathAllUsersStandard = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MIBELIXBanCo7\";
                msPathCurUser = MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetPathAppData);
                // Every missing folder adds its own line to msException, so both can be reported
                // at once; the all-users folders are not checked.
                foreach (string s in new[] { msHbPath, msPathCurUser })
                {
                    if (!Directory.Exists(s))
                        msException += "Pfad nicht gefunden: " + s + Environment.NewLine;
                }
                return msException == "";
            }
            catch (Exception ex)
            {
                // Any exception ends the call; fields set before it keep their new values.
                msException = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Wert unter HKLM\SOFTWARE\MIBELIX AG\MIBELIX-BanCo7\Section, sonst Default.
        /// </summary>
        public static string ReadRegistry(string Section, string Key, string Default)
        {
            try
            {
                // Section is appended as a subkey; GetValue gives null for a missing key or value,
                // and ToString turns a DWORD into decimal text.
                object o = Registry.GetValue(REG_KEY + Section, Key, null);
                return o == null ? Default : o.ToString();
            }
            catch
            {
                return Default;
            }
        }

        public static string ReadIniValue(string IniFile, string Section, string Key, string Default)
        {
            return clsINIFile.ReadIniValue(IniFile, Section, Key, Default);
        }
    }
}
