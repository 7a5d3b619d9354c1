/*
 * Adds to, or removes from, the class's CLSID key the four subkeys an ActiveX host looks for:
 * Control, MiscStatus, TypeLib and Version. The CLSID key itself is neither created nor deleted
 * here, because regasm handles it. Any failure is rethrown as ComRegistrationException, naming the
 * type and keeping the original exception as the inner one.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;


namespace Mibelix.Banco.Controls.Helpers
{

    /// <summary>
    /// Registry keys that let COM hosts insert a WinForms UserControl as an ActiveX control. regasm
    /// calls these through the controls' ComRegisterFunction/ComUnregisterFunction, after it has
    /// written (or before it removes) the CLSID key of the class itself.
    /// </summary>
    public static class ComRegistration
    {
        // OLEMISC_RECOMPOSEONRESIZE | OLEMISC_INSIDEOUT | OLEMISC_ACTIVATEWHENVISIBLE | OLEMISC_SETCLIENTSITEFIRST
        private const string MiscStatus = "131457";

        public static void RegisterControl(Type t)
        {
            try
            {
                // The "B" format gives the braced form of the GUID, so the path reads
                // CLSID\{guid}. CreateSubKey opens the key if it already exists.
                using (RegistryKey clsid = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + t.GUID.ToString("B")))
                {
                    // Control is an empty marker key; it is closed at once because nothing is
                    // written into it.
                    clsid.CreateSubKey("Control").Close();
                    using (RegistryKey misc = clsid.CreateSubKey("MiscStatus"))
                    {
                        // The default value applies to every drawing aspect. Subkey "1", the
                        // content aspect, overrides it with the MiscStatus flags.
                        misc.SetValue("", "0");
                        using (RegistryKey aspect = misc.CreateSubKey("1"))
                            aspect.SetValue("", MiscStatus);
                    }
                    using (RegistryKey typeLib = clsid.CreateSubKey("TypeLib"))
                        typeLib.SetValue("", Marshal.GetTypeLibGuidForAssembly(t.Assembly).ToString("B"));
                    Version version = t.Assembly.GetName().Version;
                    using (RegistryKey ver = clsid.CreateSubKey("Version"))
                        ver.SetValue("", version.Major + "." + version.Minor);
                }
            }
            catch (Exception ex)
            {
                throw new ComRegistrationException("Registrierung von " + t.FullName + " fehlgeschlagen", ex);
            }
        }

        public static void UnregisterControl(Type t)
        {
            try
            {
                using (RegistryKey clsid = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
                {
                    // If the key is already gone there is nothing to remove, so unregistering
                    // twice does no harm.
                    if (clsid == null)
                        return;
                    clsid.DeleteSubKey("Control", false);
                    // MiscStatus holds subkey "1", so it needs DeleteSubKeyTree. The false
                    // arguments make the calls ignore any subkey that is missing.
                    clsid.DeleteSubKeyTree("MiscStatus", false);
                    clsid.DeleteSubKey("TypeLib", false);
                    clsid.DeleteSubKey("Version", false);
                }
            }
            catch (Exception ex)
            {
                throw new ComRegistrationException("Deregistrierung von " + t.FullName + " fehlgeschlagen", ex);
            }
        }
    }

}
