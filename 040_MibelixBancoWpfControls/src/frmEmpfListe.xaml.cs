using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.WpfControls
{
	/// <summary>
	/// Liste der gespeicherten Empfänger (Tabelle Empfänger) mit ihren Zahlungsvorlagen (Tabelle
	/// Zahlungen, Typ 0). Empfänger und Zahlungen werden hier mit frmEmpfEdit und frmZahlEdit
	/// angelegt und bearbeitet. Im Auswahlmodus übernimmt "Übernehmen" oder ein Doppelklick den
	/// gewählten Eintrag: Result, EmpfId und ZahlId (0 = keine Zahlung gewählt). Die Daten lädt der
	/// Aufrufer selbst.
	/// </summary>
	public partial class frmEmpfListe : Window
	{
		private Connection mDb;
		private MibelixKategorien mKats;
		private RecordSet mRsEmpf;
		private RecordSet mRsZahl;
		private bool mResult = false;
		private int mEmpfId = 0;
		private int mZahlId = 0;

		/// <summary>
		/// Ohne bAuswahl dient die Liste nur dem Bearbeiten, "Übernehmen" ist dann ausgeblendet.
		/// </summary>
		public frmEmpfListe(Connection db, MibelixKategorien kats, bool bAuswahl)
		{
			InitializeComponent();
			mDb = db;
			mKats = kats;
			if (!bAuswahl)
				cmdOk.Visibility = Visibility.Collapsed;
			try
			{
				// Die Zeilen der Recordsets sind die der Listen: frmEmpfEdit und frmZahlEdit
				// schreiben in die gewählte Zeile oder hängen eine neue an.
				mRsEmpf = new RecordSet("SELECT * FROM Empfänger ORDER BY Name", mDb);
				mRsZahl = new RecordSet("SELECT * FROM Zahlungen WHERE Typ = 0", mDb);
				grdEmpf.ItemsSource = mRsEmpf.DataSource().DefaultView;
				if (grdEmpf.Items.Count > 0)
					grdEmpf.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Empfängerliste");
			}
		}

		public bool Result
		{
			get { return mResult; }
		}
		public int EmpfId
		{
			get { return mEmpfId; }
		}
		public int ZahlId
		{
			get { return mZahlId; }
		}

		/// <summary>
		/// Stellt rs auf die Zeile, die in grd gewählt ist; false, wenn keine gewählt ist.
		/// </summary>
		private bool MoveTo(RecordSet rs, DataGrid grd)
		{
			DataRowView row = grd.SelectedItem as DataRowView;
			if (row == null)
				return false;
			rs.Position = rs.DataSource().Rows.IndexOf(row.Row);
			return true;
		}

		private int SelectedEmpfId()
		{
			DataRowView row = grdEmpf.SelectedItem as DataRowView;
			return row == null ? 0 : Convert.ToInt32(row["ID"]);
		}

		private void grdEmpf_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int id = SelectedEmpfId();
			if (id == 0)
				grdZahl.ItemsSource = null;
			else
				grdZahl.ItemsSource = new DataView(mRsZahl.DataSource(), "EmpfID = " + id.ToString(), "", DataViewRowState.CurrentRows);
		}

		private void cmdEmpfNeu_Click(object sender, RoutedEventArgs e)
		{
			frmEmpfEdit frm = new frmEmpfEdit(mDb, mRsEmpf, false);
			frm.ShowDialog();
			if (frm.Result)
				grdEmpf.SelectedIndex = grdEmpf.Items.Count - 1;
		}

		/// <summary>
		/// Das Tag eines Menüeintrags nennt die Seite, auf der frmEmpfEdit öffnet.
		/// </summary>
		private void cmdEmpfEdit_Click(object sender, RoutedEventArgs e)
		{
			if (!MoveTo(mRsEmpf, grdEmpf))
				return;
			frmEmpfEdit frm = new frmEmpfEdit(mDb, mRsEmpf, true);
			string page = ((FrameworkElement)sender).Tag as string;
			if (!string.IsNullOrEmpty(page))
				frm.ShowPage(page);
			frm.ShowDialog();
		}

		private void cmdZahlNeu_Click(object sender, RoutedEventArgs e)
		{
			int id = SelectedEmpfId();
			if (id == 0)
				return;
			frmZahlEdit frm = new frmZahlEdit(mDb, mRsZahl, mKats, id, false);
			frm.ShowDialog();
		}

		private void cmdZahlEdit_Click(object sender, RoutedEventArgs e)
		{
			int id = SelectedEmpfId();
			if (id == 0 || !MoveTo(mRsZahl, grdZahl))
				return;
			frmZahlEdit frm = new frmZahlEdit(mDb, mRsZahl, mKats, id, true);
			frm.ShowDialog();
		}

		/// <summary>
		/// Übernimmt den gewählten Empfänger und, falls gewählt, seine Zahlung.
		/// </summary>
		private void cmdOk_Click(object sender, RoutedEventArgs e)
		{
			if (cmdOk.Visibility != Visibility.Visible)
				return;
			mEmpfId = SelectedEmpfId();
			if (mEmpfId == 0)
				return;
			DataRowView zahl = grdZahl.SelectedItem as DataRowView;
			mZahlId = zahl == null ? 0 : Convert.ToInt32(zahl["ID"]);
			mResult = true;
			Close();
		}
	}
}
