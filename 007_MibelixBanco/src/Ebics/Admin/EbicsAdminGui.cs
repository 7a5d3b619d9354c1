/*
 * Shows a window listing the stored bank access records whose security mode is Modus30, and runs
 * setup and sync actions for the selected record. The constructor hooks the dispatcher error
 * handler and then runs a login. On success it opens the database named by the login and fills the
 * list; otherwise it shuts the application down. Selecting an entry enables the three per-bank
 * buttons, and each list reload disables them again. Each button handler creates a new MibelixNet
 * and passes it the selected BankID.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Mibelix.Banco.Db;
using Mibelix.Banco.Login;
using Mibelix.Banco.NetClient;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Ebics.Admin
{
	/// <summary>
	/// List item built from one BankDaten row. ToString gives the text shown in the list, for
	/// example "3 : Name  Medium (für Anmelde-Daten User / Partner)". Blz is loaded but does not
	/// appear in that text.
	/// </summary>
	class clsBankDaten {
		public int BankID;
		public string BankName;
		public string Benutzer;
		public string MediumName;
		public string Blz;
		public string PartnerId;
		public override string ToString() {
			return BankID.ToString() + " : " + BankName + "  " + MediumName
					+ " (für Anmelde-Daten " + Benutzer + " / " + PartnerId + ")";
		}

	}

	/// <summary>
	/// Interaktionslogik für MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Stays null until UserLogin succeeds; LadeBanken queries through it.
		/// </summary>
		private Connection mDb;
		public MainWindow()
		{
			try {
				Dispatcher.UnhandledException += OnDispatcherUnhandledException;
				this.InitializeComponent();
				Title = MibelixOption.GetSetting(MibelixOption.mibelixSettings.CompanyName) + " EBICS Administrator";
				UserLogin();
			} catch (Exception ex) {
				// Errors from the XAML load or the login arrive here as one message box, and the
				// window stays constructed.
				MessageBox.Show("Fehler:\n" + ex.ToString(), "Reminder_MainWindow");
			}
		}

		private void OnDispatcherUnhandledException(object sender,
				System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			string strMsg;
			strMsg = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();
			MessageBox.Show(strMsg, "Fehler beim Reminder", MessageBoxButton.OK, MessageBoxImage.Error);
			// Marking the exception handled keeps the application running after the message is
			// shown.
			e.Handled = true;
		}

		private void UserLogin()
		{
			var UserID = 0;
			var sName = "";
			var sDbName = "";
			MibelixLogin Login;
			Login = new MibelixLogin();
			// Login returns the user ID, name and database name through ref parameters; only the
			// database name is used here.
			if (Login.Login(ref UserID, ref sName, ref sDbName)) {
				mDb = new Connection(sDbName);
				LadeBanken();
			} else {
				Application.Current.Shutdown();
			}
		}

		private void LadeBanken()
		{
			RecordSet rs = new RecordSet("SELECT * FROM BankDaten", mDb);
			lstBanken.Items.Clear();
			while (!rs.EOF) {
				// The numeric column is cast to the enum; rows in any other mode are skipped
				// entirely.
				HbSecModus modus = (HbSecModus)rs.GetLong("Sicherheitsmodus");
				if (modus == HbSecModus.Modus30) {
					clsBankDaten tt = new clsBankDaten();
					tt.BankID = rs.GetLong("ID");
					tt.BankName = rs.GetValue("BankName");
					tt.Benutzer = rs.GetValue("Benutzerkennung");
					tt.Blz = rs.GetValue("Bankleitzahl");
					tt.MediumName = rs.GetValue("MediumName");
					tt.PartnerId = rs.GetValue("KundenID");
					lstBanken.Items.Add(tt);
					tt = null;
				}
				rs.MoveNext();
			}
			// A freshly loaded list has no selection, so the buttons stay off until
			// SelectionChanged delivers an item.
			btnSync.IsEnabled = false;
			btnKeys.IsEnabled = false;
			btnKonten.IsEnabled = false;
		}

		private void lstBanken_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			clsBankDaten tt = lstBanken.SelectedItem as clsBankDaten;
			// Buttons are only ever enabled here. If the selection is cleared they stay enabled,
			// and the click handlers then do nothing because of their null checks.
			if (tt != null) {
				btnSync.IsEnabled = true;
				btnKeys.IsEnabled = true;
				btnKonten.IsEnabled = true;
			}
		}

		private void btnSync_Click(object sender, RoutedEventArgs e)
		{
			clsBankDaten tt = lstBanken.SelectedItem as clsBankDaten;
			if (tt != null) {
				MibelixNet net = new MibelixNet();
				// Only success is reported here; a false result shows no message.
				if (net.BankKeysAndSync(tt.BankID)) {
					MessageBox.Show("Synchronisierung erfolgreich");
				}
			}
		}

		private void btnNew_Click(object sender, RoutedEventArgs e)
		{
			MibelixNet net;
			net = new MibelixNet();
			if (net.Einr()) {
				MessageBox.Show("Einrichtung erfolgreich.\n"
				+ "Sobald der Zugang von der Bank freigeschaltet ist, "
				+ "können Sie diesen synchronisieren.");
			}
			// Reloads regardless of the setup result, so a newly created record shows up in the
			// list.
			LadeBanken();
		}

		private void btnKonten_Click(object sender, RoutedEventArgs e)
		{
			clsBankDaten tt = lstBanken.SelectedItem as clsBankDaten;
			if (tt != null) {
				MibelixNet net;
				net = new MibelixNet();
				if (net.Sync(tt.BankID)) {
					MessageBox.Show("Synchronisierung erfolgreich");
				}
			}
		}

		private void btnKeys_Click(object sender, RoutedEventArgs e)
		{
			clsBankDaten tt = lstBanken.SelectedItem as clsBankDaten;
			if (tt != null) {
				MibelixNet net;
				net = new MibelixNet();
				if (net.SyncBankKeys(tt.BankID, false)) {
					MessageBox.Show("Synchronisierung erfolgreich");
				}
			}
		}
	}
}
