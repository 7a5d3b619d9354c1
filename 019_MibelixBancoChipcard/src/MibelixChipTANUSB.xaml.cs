using System;
using System.Windows;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.Chipcard
{
    /// <summary>
    /// Assistent für chipTAN USB: Start, Wahl des Kartenlesers, Abschluss. Datenbank und Option
    /// des Aufrufs braucht keine der Seiten.
    /// </summary>
    public partial class MibelixChipTANUSB : Window
    {
        public Start s = new Start();
        public Protokoll p = new Protokoll();
        public Vorschau v = new Vorschau();

        private string mResult = "";

        public MibelixChipTANUSB(Connection db, string option)
        {
            InitializeComponent();

            wiz.BtnCloseClicked += new EventHandler(OnWizardCloseClick);
            wiz.BtnFinishClicked += new EventHandler(OnWizardFinishClick);

            s.SetInfoText();
            wiz.AddPage("Start", s);
            wiz.AddPage("Kartenleser", p);
            wiz.AddPage("Fertig", v);
        }

        /// <summary>
        /// Der gewählte Kartenleser nach "Fertig stellen", sonst "".
        /// </summary>
        public string Result
        {
            get { return mResult; }
        }

        private void OnWizardFinishClick(object sender, EventArgs e)
        {
            if (p.lstReaders.SelectedItem != null) mResult = p.lstReaders.SelectedItem.ToString();
            this.Close();
        }

        private void OnWizardCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            s.Close();
            p.Close();
            v.Close();
        }
    }
}
