/*
 * Hosts five option pages in a wizard control and decides whether their edits are saved. The
 * expert flag is read once at construction and handed to the three pages that take it. The finish
 * handler saves four pages in order and sets Result. The close handler only closes, so Result
 * stays false.
 */
using System;
using System.Windows;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Das Options-Fenster: die Seiten Umsatz, Zahlung, Online, Pfade und Reset im Wizard.
    /// "Fertig stellen" speichert alle Seiten, Schließen verwirft die Änderungen.
    /// </summary>
    public partial class OptionWindow : Window
    {
        private readonly Umsatz mUmsatz;
        private readonly Zahlung mZahlung;
        private readonly Online mOnline;
        private readonly Pfade mPfade;
        private readonly Reset mReset;
        private bool mResult = false;

        public OptionWindow()
        {
            InitializeComponent();
            // The stored flag both ticks the box and sets the starting mode of Umsatz, Zahlung and
            // Online.
            bool expert = MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgAnzOptExpert);
            chkExpert.IsChecked = expert;
            mUmsatz = new Umsatz(expert);
            mZahlung = new Zahlung(expert);
            mOnline = new Online(expert);
            mPfade = new Pfade();
            mReset = new Reset();
            wiz.AddPage("Umsatz", mUmsatz);
            wiz.AddPage("Zahlung", mZahlung);
            wiz.AddPage("Online", mOnline);
            wiz.AddPage("Pfade", mPfade);
            wiz.AddPage("Reset", mReset);
        }

        /// <summary>
        /// true, wenn die Optionen gespeichert wurden.
        /// </summary>
        public bool Result
        {
            get { return mResult; }
        }

        /// <summary>
        /// Zeigt die Seite mit diesem Namen (Umsatz, Zahlung, Online, Pfade, Reset).
        /// </summary>
        public void ShowPage(string Funktion)
        {
            wiz.ShowPage(Funktion);
        }

        private void chkExpert_Click(object sender, RoutedEventArgs e)
        {
            bool expert = chkExpert.IsChecked == true;
            // The flag is written at once rather than on finish, so the expert choice persists
            // even if the window is then closed without saving.
            MibelixOption.SetFlag(MibelixOption.mibelixFlags.mibelixFlgAnzOptExpert, expert);
            mUmsatz.Expert = expert;
            mZahlung.Expert = expert;
            mOnline.Expert = expert;
        }

        private void wiz_BtnFinishClicked(object sender, EventArgs e)
        {
            mUmsatz.SaveOptions();
            mZahlung.SaveOptions();
            mOnline.SaveOptions();
            mPfade.SaveOptions();
            mResult = true;
            Close();
        }

        private void wiz_BtnCloseClicked(object sender, EventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs on every way of closing, after finish as well, so the pages are closed only
            // once their saving is done.
            wiz.CloseAllPages();
        }
    }
}
