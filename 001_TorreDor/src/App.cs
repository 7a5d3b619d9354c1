/*
 * Keeps program-wide state in a static class that wraps one communication object from an external
 * library. Init creates that object and works out customer status from its user data. The check,
 * grant and revoke methods each set a mode, send one request and read the result back. The check
 * stores the two consent flags that the main window uses to choose a window. Grant and revoke show
 * a message and return whether the request succeeded, and further members build the agreement
 * document path and launch the remote-support executable from one of several locations.
 */
using System;
using System.Windows;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace TorreDor
{
    public partial class App : Application
    {
    }

    /// <summary>
    /// Shared state for all windows. Init must run before any Send method, because mComm stays null
    /// until then; when Init fails, the Send methods return false.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// One instance serves every request method; Modus and User.EMail are set on it before each
        /// Send, so those values carry over from one call to the next.
        /// </summary>
        private static Mibelix.Banco.Comm.MibelixComm mComm = null;

        /// <summary>
        /// True only when Init read both a non-blank e-mail and a non-blank customer number; it
        /// decides whether the status check contacts the server and whether grant and revoke
        /// overwrite the user's e-mail.
        /// </summary>
        public static bool IsKunde = false;
        /// <summary>
        /// Set by SendCommDSGCheck as EigeneKonten or FremdeKonten, so either kind of consent
        /// counts.
        /// </summary>
        public static bool Zustimmung = false;
        public static bool EigeneKonten = false;
        public static bool FremdeKonten = false;
        /// <summary>
        /// Assembly name without extension, set by Init; StartFernwartung compares it with the base
        /// name of TV_EXE_2.
        /// </summary>
        public static string MyExeName = "";                // eigene Exe mit Name
        /// <summary>
        /// Copied from the user's e-mail in Init and used to prefill the e-mail box in the
        /// own-accounts window; it stays empty until then.
        /// </summary>
        public static string Mail = "";

        // weitere Programmteile: Fernwartung
        private const string TV_EXE = "Fernwartung-idc_CUSTOM_MODULE_ID.exe";
        /// <summary>
        /// Looked up only under the configured program directory, never under the base directory.
        /// </summary>
        private const string TV_EXE_2 = "TorreDor-idc_CUSTOM_MODULE_ID.exe";

        /// <summary>
        /// Appended to the information directory by plain concatenation, with no separator added.
        /// </summary>
        private const string DS_PDF = "BanCo Datenschutzvereinbarung_Auftragsverarbeitung.pdf";

        public static void Init()
        {
            try
            {
                // Read before the communication object is created, so MyExeName is set even if
                // that creation throws.
                MyExeName = Assembly.GetExecutingAssembly().GetName().Name;
               
                mComm = new Mibelix.Banco.Comm.MibelixComm();

                Mail = mComm.User.EMail;
                // Both values must be non-blank; for example, an e-mail with an empty customer
                // number leaves IsKunde false.
                if (!String.IsNullOrWhiteSpace(Mail) && !String.IsNullOrWhiteSpace(mComm.User.KundenNr))
                {
                    IsKunde = true;
                }
                else
                    IsKunde = false;

            }
            catch (Exception ex)
            {
                // The exception is shown and swallowed, so the constructor of the main window goes
                // on and the flags keep their earlier values.
                MessageBox.Show(ex.Message, "Fernwartung_Init");
            }

        }

        /// <summary>
        /// Non-customers get false at once, with Zustimmung cleared and no request sent. A result
        /// other than Success also yields false, with the flags unchanged. Exceptions are shown and
        /// then rethrown to the caller.
        /// </summary>
        public static bool SendCommDSGCheck()
        {

            try
            {
                if (!IsKunde)
                {
                    Zustimmung = false;
                    return false;
                }
                
                mComm.Modus = Mibelix.Banco.Comm.mibelixCommModus.DsgStatus;
                mComm.Send( Mibelix.Banco.Comm.mibelixCommDSG.Status);
                if (mComm.Result == Mibelix.Banco.Comm.mibelixCommResult.Success)
                {
                    EigeneKonten = mComm.DSG.Eigene;
                    FremdeKonten = mComm.DSG.Auftrag;
                    // For example, Eigene true and Auftrag false give true; the main window then
                    // opens the own-accounts window, because it tests EigeneKonten first.
                    Zustimmung = EigeneKonten || FremdeKonten;
                    return Zustimmung;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Es ist ein Fehler aufgetreten:\n" + ex.Message, "Fernwartung: Status abfragen");
                throw;
            }

            return false;
        }

        /// <summary>
        /// The parameter hides the static Mail field. For non-customers the typed address replaces
        /// the user's e-mail before the grant is sent, while customers keep the address read by
        /// Init. True only on Success; otherwise the error is shown.
        /// </summary>
        public static bool SendCommDSG(string Mail)
        {
            // Zustimmung übermitteln

            if (mComm == null)
                return false;
            mComm.Modus = Mibelix.Banco.Comm.mibelixCommModus.DsgStatus;
            if (!IsKunde)
                mComm.User.EMail = Mail;
            mComm.Send(Mibelix.Banco.Comm.mibelixCommDSG.Grant);
            if (mComm.Result == Mibelix.Banco.Comm.mibelixCommResult.Success)
            {
                MessageBox.Show("Die Zustimmung wurde erfolgreich an den MIBELIX-BanCo Support übermittelt. Sie können jetzt die Fernwartung starten.", "Zustimmung");
                return true;
            }
            else
            {
                MessageBox.Show(mComm.Error.ToString());
                return false;
            }

        }

        /// <summary>
        /// Unlike the grant, this uses the static Mail field set by Init, not an address typed in
        /// the window.
        /// </summary>
        public static bool SendCommDSGWiderruf()
        {

            // Widerruf übermitteln: Vereinbarung wird beendet
            if (mComm == null)
                return false;
            mComm.Modus = Mibelix.Banco.Comm.mibelixCommModus.DsgStatus;
            if (!IsKunde)
                mComm.User.EMail = Mail;
            mComm.Send(Mibelix.Banco.Comm.mibelixCommDSG.Revoke);
            if (mComm.Result == Mibelix.Banco.Comm.mibelixCommResult.Success)
            {
                MessageBox.Show("Der Widerruf wurde erfolgreich an den MIBELIX-BanCo Support übermittelt.", "Widerruf");
                return true;
            }
            else
            {
                MessageBox.Show(mComm.Error.ToString());
                return false;
            }
        }

        public static string Pdf
        {
            // The setting is read again on each access.
            get { return Mibelix.Banco.Option.MibelixOption.GetSetting(Mibelix.Banco.Option.MibelixOption.mibelixSettings.Information) + DS_PDF; }
        }

        /// <summary>
        /// Tries three paths in order: base directory plus TV_EXE, program directory plus TV_EXE,
        /// then program directory plus TV_EXE_2. The first file that exists is started and true is
        /// returned. Any exception is shown and turned into false.
        /// </summary>
        public static bool StartFernwartung()
        {

            try
            {

                string s = AppDomain.CurrentDomain.BaseDirectory + TV_EXE;
                if (File.Exists(s))
                {
                    Process.Start(s);
                    return true;
                }

                s = Mibelix.Banco.Option.MibelixOption.GetSetting(Mibelix.Banco.Option.MibelixOption.mibelixSettings.Program) + TV_EXE;
                if (File.Exists(s))
                {
                    Process.Start(s);
                    return true;
                }

                // When MyExeName names TV_EXE_2, false is returned without the not-found message.
                if (MyExeName != Path.GetFileNameWithoutExtension(TV_EXE_2))
                {
                    s = Mibelix.Banco.Option.MibelixOption.GetSetting(Mibelix.Banco.Option.MibelixOption.mibelixSettings.Program) + TV_EXE_2;
                    if (File.Exists(s))
                    {
                        Process.Start(s);
                        return true;
                    }

                    MessageBox.Show("Die Fernwartung für MIBELIX-BanCo wurde nicht gefunden. Bitte wenden Sie sich an den Support oder installieren Sie die aktuelle Version von MIBELIX-BanCo", "Fernwartung");

                }

                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Starte Fernwartung");
                return false;
            }

        }


    }
}
