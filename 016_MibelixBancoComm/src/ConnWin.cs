namespace Mibelix.Banco.Comm {
	using MibelixConvert7;
	using Mibelix.Banco.Db;
	using Mibelix.Banco.Option;
	using Mibelix.Banco.Sockets;

	using System;
	using System.Net.Sockets;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Imaging;
	using System.Windows.Threading;

	/// <summary>
	/// Window um Verbindung zum Server aufzubauen und die notwendigen 
	/// Nachrichten anzuzeigen
	/// </summary>
	public partial class ConnWin : Window {

		MibelixComm aw;

		#region Constructor
		public ConnWin() {
			// Registered before InitializeComponent so that exceptions on this dispatcher, even
			// ones raised while loading the XAML or the image, end up in the message box and do
			// not close the program.
			this.Dispatcher.UnhandledException += new DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);
			InitializeComponent();

			System.Windows.Media.Imaging.BitmapImage bif = new System.Windows.Media.Imaging.BitmapImage();
			bif.BeginInit();
			// The Uri(string) constructor needs an absolute path or URI, so a relative or empty
			// setting throws here.
			bif.UriSource = new Uri( MibelixOption.GetSetting(MibelixOption.mibelixSettings.alfopConnWinBackground) );
			bif.EndInit();
			imgBack.Source = bif;
			imgBack.Stretch = System.Windows.Media.Stretch.None;

            // The number is appended as text with no space, so the title ends in "Version7".
            lblTitel.Text = "Verbindung zum MIBELIX-BanCo Server Version" + 7; 
		}
		#endregion

		public MibelixComm Comm {
			get { return aw; }
			set { aw = value; }
		}

		/// <summary>
		/// Anzeige einer neuen Zeile im Textfenster
		/// </summary>
		/// <param name="Text"></param>
		public void AppendText( string Text ) {
			// BeginInvoke queues the append on the UI thread, so any thread may call this; lines
			// still show in call order.
			this.Dispatcher.BeginInvoke(new Action( delegate() {
				this.txtOut.AppendText( Text + "\n");
			} ) );
		}

		/// <summary>
		/// Fenster schließen
		/// </summary>
		public void DoClose() {
			// Close is queued behind any text appended before it, so that text is still written
			// first.
			this.Dispatcher.BeginInvoke(new Action( delegate() {
				Close();
			} ) );
		}

		#region ConvertKurse nur Internal!
		/// <summary>
		/// Konvertiert die Kursdatei. Zum Testen der Windows-Version erforderlich
		/// </summary>
		private void ConvertKurse() {
			try {
				AppendText("Kurse konvertieren");
				Connection Conn = new Connection( "xxxxxxKurse.ai7", Connection.DBPasswort );

				RecordSet Rs = new RecordSet("SELECT * FROM Aktien", Conn);
				AppendText("  Konvertiere Aktien");

				int I = 0;
				Rs.AddNew();
				Rs.SetValue("Name", Name);
				I++;
				Rs.Update();
				Rs.Close();
				Rs = null;
				AppendText("  Aktien: " + I.ToString());

				Rs = new RecordSet("SELECT * FROM Kurse", Conn);
				AppendText("  Konvertiere Kurse");
				I = 0;
				Rs.AddNew();
				I++;
				Rs.Update();
				Rs.Close();
				Rs = null;
				Conn.Close();
				AppendText("  Kurse: " + I.ToString());
			}
			catch (Exception E) {
				AppendText( E.Message );
				MessageBox.Show( E.Message, "Fehler bei Konvertierung" );
			}
		}

		/// <summary>
		/// Gibt die gesammelten Fehler über die message Box aus
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
			string message = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();
			MessageBox.Show(message, "Fehler - Convert", MessageBoxButton.OK, MessageBoxImage.Error);
			// Handled keeps the application running after the message box.
			e.Handled = true;
		}
		#endregion

		/// <summary>
		/// Der cancel Button soll den Convert-Prozeß nicht abbrechen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private  void cmdCancel_Click(object sender, RoutedEventArgs e) {
			// This only closes the window; nothing here tells Comm to stop.
			Close();
		}

		private void Window_Activated(object sender, EventArgs e) {

		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			// Comm must be set before the window is shown, or nothing is sent.
			if( Comm != null ) {
				AppendText( "Vor StartSend" );
				// The queued AppendText lines show only after this handler returns, so both may
				// appear together once StartSend is done.
				Comm.StartSend();
				AppendText( "Nach StartSend" );
			}
		}
	}
}
