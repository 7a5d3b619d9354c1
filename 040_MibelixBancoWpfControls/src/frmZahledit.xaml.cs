/*
 * Dialog for entering a new payment or editing an existing one, working on the RecordSet row the
 * caller passes in. In edit mode the constructor fills the fields from the current row through
 * ShowZahl. On OK, CheckInhalt checks and reformats the amount, then SaveZahl writes the fields
 * back, appending a new row first when not editing. A category is picked from a popup tree built
 * from the categories passed in, and its ID is kept in mKatId.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Db;
using System.Windows.Controls.Primitives;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaktionslogik für frmZahlEdit.xaml
    /// </summary>
    public partial class frmZahlEdit : Window
    {
        private Connection mDb = null;
        private RecordSet mRs = null;
        /// <summary>
        /// Category ID, kept apart from the shown name; it is filled from the row or the tree and
        /// written on save.
        /// </summary>
        private int mKatId = 0;
        /// <summary>
        /// Payee the payment belongs to; when 0, SaveZahl writes nothing at all.
        /// </summary>
        private int mEmpfId = 0;
        private bool mResult = false;
        private bool mEditModus = false;
        private MibelixKategorien mKats;

        public frmZahlEdit(Connection db, RecordSet rs, MibelixKategorien kats, int empfId, bool edit)
        {
            InitializeComponent();
            mRs = rs;
            mDb = db;
            mKats = kats;
            mEmpfId = empfId;
            EditModus = edit;
            if (EditModus)
                ShowZahl();
        }

        public bool Result
        {
            get { return mResult; }
            set { mResult = value; }
        }
        public bool EditModus
        {
            get { return mEditModus; }
            set { mEditModus = value; }
        }

        /// <summary>
        /// Zahlung zum editieren anzeigen
        /// </summary>
        private void ShowZahl()
        {
            txtBetrag.Text = mRs.GetValue("Betrag");
            // Tabs in the purpose text are shown as spaces, and the text is saved as it then
            // stands.
            txtVwz.Text = mRs.GetValue("Vwz").Replace('\t', ' ');
            txtReferenz.Text = mRs.GetValue("EndToEndId");
            mKatId = mRs.GetLong("Kategorie");
            txtKategorie.Text = mKats.NameByID(mKatId);
            txtNotiz.Text = mRs.GetValue("Notiz");
            txtTextSchl.Text = mRs.GetValue("TextSchl");
        }

        /// <summary>
        /// Zahlung in die Datenbank speichern
        /// </summary>
        private void SaveZahl()
        {
            if (mEmpfId != 0)
            {
                if (EditModus == false)
                {
                    RecordSet rs = new RecordSet();
                    // Example: if the highest existing ID is 57, the new payment gets 58. Typ and
                    // EmpfID are set only on new rows, and edits keep them.
                    int iId = rs.GetMax("ID", "Zahlungen", mDb) + 1;   // höchste Zahlungsnummer = MAX(ID) + 1
                    rs = null;
                    mRs.AddNew();
                    mRs.SetLong("ID", iId);
                    mRs.SetLong("Typ", 0);
                    mRs.SetLong("EmpfID", mEmpfId);
                }
                // These fields are written in both modes, and Update commits the current row.
                mRs.SetValue("Betrag", txtBetrag.Text);
                mRs.SetValue("Vwz", txtVwz.Text);
                mRs.SetValue("EndToEndId", txtReferenz.Text);
                mRs.SetValue("TextSchl", txtTextSchl.Text);
                mRs.SetLong("Kategorie", mKatId);
                mRs.SetValue("Notiz", txtNotiz.Text);
                mRs.Update();
            }
        }

        /// <summary>
        /// A blank amount is accepted and stored as empty. Otherwise the amount is parsed, values
        /// of zero or below are rejected with focus back on the field, and a valid value is
        /// rewritten in the format Betrag2String returns.
        /// </summary>
        private bool CheckInhalt()
        {
            if (!string.IsNullOrWhiteSpace(txtBetrag.Text))
            {
                double dt = MibelixProcs.BetragWert(txtBetrag.Text);
                if (dt <= 0)
                {
                    MessageBox.Show("Bitte geben Sie einen gültigen Betrag ein");
                    txtBetrag.Focus();
                    return false;
                }
                else
                    txtBetrag.Text = MibelixProcs.Betrag2String(dt);
            }
            else
                txtBetrag.Text = "";
            return true;
        }

        private void mnuTextSchl_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            // Takes the first four characters of the clicked menu item's header as the text key.
            txtTextSchl.Text = mnu.Header.ToString().Substring(0, 4);
        }

        private void cmdOk_Click(object sender, RoutedEventArgs e)
        {
            // If the amount check fails, nothing is saved and the window stays open.
            if (CheckInhalt())
            {
                SaveZahl();
                Result = true;
                Close();
            }
        }

        private void txtKategorie_ButtonClick(object sender, EventArgs e)
        {
            // The button toggles the popup, and the tree is rebuilt each time the popup opens.
            if (popKat.IsOpen == true)
                popKat.IsOpen = false;
            else
            {
                mKats.Show(tvKat, false, true);
                popKat.IsOpen = true;
            }
        }

        private void tvKat_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // If the selection cannot be read as a KategorieDaten, the error is swallowed and the
            // previous category stays in place.
            try
            {
                TreeView tv = sender as TreeView;
                KategorieDaten it = (KategorieDaten)tv.SelectedItem;
                txtKategorie.Text = it.Name;
                mKatId = it.ID;
                popKat.IsOpen = false;
            }
            catch
            {

            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtBetrag.SetFocus();
        }
    }
}
