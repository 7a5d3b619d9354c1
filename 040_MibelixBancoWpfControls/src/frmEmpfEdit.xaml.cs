/*
 * Wizard window with recipient, address and SEPA mandate pages for one Empfänger record in the
 * RecordSet it is given. In edit mode the constructor fills the pages from the record's current
 * row; otherwise it only presets the mandate date to today. The forward button validates the
 * input, writes the fields back into the same RecordSet and closes the window. Result then tells
 * whether a save happened, and the close button leaves the record untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.WpfControls
{
	/// <summary>
	/// Interaction logic for frmEmpfEdit.xaml
	/// </summary>
	public partial class frmEmpfEdit : Window
	{
		private Connection mDb = null;
		/// <summary>
		/// Shared with the caller: ShowEmpf reads its current row, and SaveEmpf writes to it,
		/// adding a row first in new mode.
		/// </summary>
		private RecordSet mRs = null;
		private Empf tabEmpf;
		private Adresse tabAdre;
		private Mandat tabMand;
		private bool mResult;
		private bool mEditModus;

		public frmEmpfEdit(Connection db, RecordSet rs, bool edit)
		{
			this.InitializeComponent();

			mRs = rs;
			mDb = db;
			// Must be set before the branch below, which picks between loading the row and
			// presetting the date.
			EditModus = edit;
			tabEmpf = new Empf();
			tabAdre = new Adresse();
			tabMand = new Mandat();
			this.wiz.AddPage("Empfänger",tabEmpf, "");
			this.wiz.AddPage("Adresse", tabAdre, "");
			this.wiz.AddPage("SEPA-Mandat", tabMand, "");
			if(EditModus)
				ShowEmpf();
			else
				tabMand.dtpMandat.SelectedDate = DateTime.Today;
		}
		public bool Result
			{
			get { return mResult;}
			set { mResult = value;}
			}
		public bool EditModus
			{
			get { return mEditModus; }
			set { mEditModus = value; }
			}

		private void wiz_BtnCloseClicked(object sender, EventArgs e)
		{
			Result = false;
			CloseAll();
		}

		private void wiz_BtnForwardClicked(object sender, EventArgs e)
		{
			// SaveEmpf has to run before CloseAll, because CloseAll nulls the page references that
			// SaveEmpf reads.
			if(Check())
				{
				Result = true;
				SaveEmpf();
				CloseAll(); 
				}
		}
		public void ShowPage(string TabName)
			{
			wiz.ShowPage(TabName);
			}
		private void CloseAll()
			{
			// Pages are closed and released before the window itself closes, so no page method can
			// be called after this point.
			wiz.CloseAllPages();
			tabEmpf = null;
			tabAdre = null;
			tabMand = null;
			this.Close();
			}
		private void ShowEmpf()
			{
			tabEmpf.txtName.Text = mRs.GetValue("Name");
			tabEmpf.txtIban.Text = mRs.GetValue("KontoNummer");
			tabEmpf.txtBic.Text = mRs.GetValue("Bankleitzahl");
			tabEmpf.txtInstitut.Text = mRs.GetValue("BankName");
			tabEmpf.txtBankOrt.Text = mRs.GetValue("BankOrt");
			tabEmpf.txtNotiz.Text = mRs.GetValue("Notiz");
			tabEmpf.txtSkonto.Text = mRs.GetValue("Skonto");

			tabAdre.txtStrasse.Text= mRs.GetValue("Strasse");
			tabAdre.txtOrt.Text = mRs.GetValue("Ort");
			tabAdre.txtTelefon.Text = mRs.GetValue("Telefon");

			// MandatsRef holds the reference, the HBCI date and the sequence, separated by tabs.
			// If parts are missing, the date stays today and the sequence combo keeps its current
			// value. Example: a stored value with only a reference gives one part, so the date
			// shown is today.
			string sMAND = mRs.GetValue("MandatsRef");
			string[] mand = sMAND.Split(new char[]{'\t'});
			tabMand.txtMandatsRef.Text = mand[0];
			DateTime d = DateTime.Today;
			if(mand.Length > 1)
				{
				d = MibelixProcs.ConvHBCI2Date(mand[1]);
				}

			tabMand.dtpMandat.SelectedDate = d;
			if(mand.Length > 2)
				{
				// Sequenz
				tabMand.cboSequenz.Sequenz = mand[2];
				}

			}
		private void SaveEmpf()
			{
			if(!EditModus)
				{
				// neu
				RecordSet rs = new RecordSet();
				// A new row gets the largest existing Empfänger ID plus one.
				int id = rs.GetMax("ID", "Empfänger", mDb) + 1;
				rs = null;
				mRs.AddNew();
				mRs.SetLong("ID", id);
				}
			mRs.SetValue("Name", tabEmpf.txtName.Text);
			mRs.SetValue("KontoNummer", tabEmpf.txtIban.Text);
			mRs.SetValue("Bankleitzahl", tabEmpf.txtBic.Text);
			mRs.SetValue("BankName", tabEmpf.txtInstitut.Text);
			mRs.SetValue("BankOrt", tabEmpf.txtBankOrt.Text);
			mRs.SetValue("Notiz", tabEmpf.txtNotiz.Text);
			mRs.SetValue("Skonto", tabEmpf.txtSkonto.Text);

			mRs.SetValue("Strasse", tabAdre.txtStrasse.Text);
			mRs.SetValue("Ort", tabAdre.txtOrt.Text);
			mRs.SetValue("Telefon", tabAdre.txtTelefon.Text);

			// Written in the layout ShowEmpf splits. Without a selected date, today's date is
			// written.
			string mand = tabMand.txtMandatsRef.Text + '\t';
			mand += MibelixProcs.ConvDate2HBCI(tabMand.dtpMandat.SelectedDate.GetValueOrDefault(DateTime.Today))+ '\t';
			mand += tabMand.cboSequenz.Sequenz;
			mRs.SetValue("MandatsRef", mand);
			mRs.Update();
			}
		/// <summary>
		/// Only the name is required; all other fields may stay empty.
		/// </summary>
		private bool Check()
			{
			// auf Gültigkeit der eingegebenen Werte prüfen
			//...Name überprüfen
			if(string.IsNullOrWhiteSpace(tabEmpf.txtName.Text))
				{
				MessageBox.Show("Bitte geben Sie einen gültigen Empfänger-Namen ein.");
				return false;
				}

			return true;
			}
	}
}
