/*
 * Decides whether a file on disk counts as a valid signed update. It does this in two stages.
 * First, WinVerifyTrust checks the Authenticode hash and the certificate chain, with revocation
 * checking and no UI. Second, the certificate read from the file must match a fixed subject,
 * issuer and key algorithm. Any failure, including an exception, shows a message box and returns
 * false, so callers only need the boolean result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Update
{
    /// <summary>
    /// Prüft die Signatur einer Datei
    /// </summary>
    static class clsCheckSignature
    {
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, IntPtr pWVTData);

        /// <summary>
        /// Prüft die Authenticode-Signatur (Datei-Hash und Zertifikatskette) über WinVerifyTrust
        /// </summary>
        private static bool VerifyAuthenticode(String file)
        {
            // The native structures are built by hand in unmanaged memory, so every offset depends
            // on the pointer size of the running process.
            int p = IntPtr.Size;
            // The file-info block has four fields, each padded to pointer width, so the path
            // pointer sits at offset p.
            int fileInfoSize = 4 * p;
            // This rounds up to the next multiple of p. For p = 8: (24 + 12 + 7) / 8 * 8 = 40. For
            // p = 4: (12 + 12 + 3) / 4 * 4 = 24.
            int unionOffset = (3 * p + 12 + p - 1) / p * p;
            // This reserves room after the union pointer and rounds up again. For p = 8: (40 + 40
            // + 12 + 7) / 8 * 8 = 96. For p = 4: 56.
            int dataSize = (unionOffset + 5 * p + 12 + p - 1) / p * p;

            IntPtr path = Marshal.StringToHGlobalUni(file);
            IntPtr fileInfo = Marshal.AllocHGlobal(fileInfoSize);
            IntPtr data = Marshal.AllocHGlobal(dataSize);
            try
            {
                // Both blocks are zeroed so every field not written below, such as the state
                // action and the callback pointers, is zero.
                for (int i = 0; i < fileInfoSize; i++) Marshal.WriteByte(fileInfo, i, 0);
                for (int i = 0; i < dataSize; i++) Marshal.WriteByte(data, i, 0);

                Marshal.WriteInt32(fileInfo, 0, fileInfoSize);
                Marshal.WriteIntPtr(fileInfo, p, path);

                Marshal.WriteInt32(data, 0, dataSize);
                Marshal.WriteInt32(data, 3 * p, 2);      // WTD_UI_NONE
                Marshal.WriteInt32(data, 3 * p + 4, 1);  // WTD_REVOKE_WHOLECHAIN
                Marshal.WriteInt32(data, 3 * p + 8, 1);  // WTD_CHOICE_FILE
                // The union field points at the file-info block, which in turn points at the path
                // string. All three allocations must stay alive until WinVerifyTrust returns.
                Marshal.WriteIntPtr(data, unionOffset, fileInfo);

                Guid action = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE"); // WINTRUST_ACTION_GENERIC_VERIFY_V2
                // Only a return value of 0 counts as trusted. Every other code, including an
                // unsigned file or a revoked chain, gives false.
                return WinVerifyTrust(IntPtr.Zero, ref action, data) == 0;
            }
            finally
            {
                // The finally block frees all three allocations whether the call succeeds or
                // throws.
                Marshal.FreeHGlobal(data);
                Marshal.FreeHGlobal(fileInfo);
                Marshal.FreeHGlobal(path);
            }
        }
        /// <summary>
        /// Prüfung der Signatur einer Datei
        /// </summary>
        /// <param name="file">kompletter Dateiname mit Pfad</param>
        /// <returns>true: Signatur korrekt; false: Signatur falsch</returns>
        public static bool Check(String file)
        {
            ProcessStartInfo myProcess = new ProcessStartInfo(file);

            myProcess.UseShellExecute = true;
            myProcess.Verb = "runas";

            // Datei muss existieren, sonst Abbruch
            if (File.Exists(file) == false) return false;

            // Zertifikat-Prüfung
            try
            {
                // Authenticode-Signatur der Datei prüfen
                if (!VerifyAuthenticode(file))
                {
                    MessageBox.Show("Die Datei\n" + file + "\nhat keine gültige Signatur der Contoso GmbH!", "Warnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Zertifikat aus Datei lesen
                X509Certificate certifikat;
                // Both this read and the native call can throw. Either exception lands in the
                // catch below.
                certifikat = X509Certificate.CreateFromCertFile(file);
                // Daten aus Zertifikat lesen
                String subject = certifikat.Subject;
                String issuer = certifikat.Issuer;
                String kalg = certifikat.GetKeyAlgorithm();

                // Daten auf Gültigkeit testen
                if (subject == "CN=Contoso GmbH, O=Contoso GmbH, L=Musterstadt, S=Musterland, C=DE" && issuer == "CN=thawte SHA256 Code Signing CA - G2, O=\"thawte, Inc.\", C=US" && kalg == "1.2.840.113549.1.1.1")
                {
                    return true;
                }
                else
                {
                    // Fehlermeldung ausgeben
                    MessageBox.Show("Die Datei\n" + file + "\nhat keine gültige Signatur der Contoso GmbH!" + Environment.NewLine + subject, "Warnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

            }
            catch (Exception caught)
            {
                // The full exception text is shown, and the file is treated as unsigned.
                MessageBox.Show("Fehler bei Signatur-Prüfung der Datei\n" + file + "\n\n" + caught.ToString(), "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
