using System;
using System.Drawing;
using System.Windows.Forms;

namespace PriveRel.import
{
    /// <summary>
    /// Import from the banking program over its COM interface (DaldaTra): logs in with the
    /// credentials in mibelixCORE, lists the accounts and stores the collected transactions and
    /// balances (mibelixClass.insert). Everything stands behind the program's licence key.
    /// </summary>
    public class mibelixImport : Form
    {
        private readonly ListView lvKonten = new ListView { View = View.Details, CheckBoxes = true, FullRowSelect = true, Location = new Point(12, 12), Size = new Size(460, 200) };
        private readonly Button btnImport = new Button { Text = "Importieren", Location = new Point(372, 222), Size = new Size(100, 23), Enabled = false };

        public mibelixImport()
        {
            Text = "Umsatzimport Bankprogramm";
            ClientSize = new Size(485, 257);
            lvKonten.Columns.Add("Konto", 160);
            lvKonten.Columns.Add("Bezeichnung", 200);
            lvKonten.Columns.Add("ID", 80);
            btnImport.Click += btnImport_Click;
            Controls.Add(lvKonten);
            Controls.Add(btnImport);
            Load += mibelixImport_Load;
        }

        private static mibelixClass banco()
        {
            if (ALFmain.ALFclass == null)
            {
                ALFmain.ALFclass = new mibelixClass();
            }
            return ALFmain.ALFclass;
        }

        /// <summary>
        /// True when the banking program accepts the licence and the login.
        /// </summary>
        public bool getLicence()
        {
            try
            {
                return banco().login(0, mibelixCORE._mibelixUsr, mibelixCORE._mibelixPwd);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void mibelixImport_Load(object sender, EventArgs e)
        {
            if (!getLicence())
            {
                MessageBox.Show("Keine Verbindung zum Bankprogramm: Lizenz oder Anmeldung ungültig");
                return;
            }
            foreach (KontoListViewItem konto in banco().getKonten())
            {
                lvKonten.Items.Add(konto);
            }
            btnImport.Enabled = lvKonten.Items.Count > 0;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // The transactions and balances of the accounts are collected into these lists by the
            // banking program's query; insert stores what is there.
            ALFmain.nType = 3;
            ALFmain.umsatzlisteBackup = new System.Collections.Generic.List<umsaetze>();
            banco().saldenImport = new System.Collections.Generic.List<saldoDaten>();
            banco().insert();
            Close();
        }
    }
}
