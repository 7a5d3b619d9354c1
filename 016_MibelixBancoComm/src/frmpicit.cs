namespace Mibelix.Banco.Comm {
	using System.Windows;

	/// <summary>
	/// Eingabe des PicIt!-Codes. Result ist true, wenn mit OK ein Code bestätigt wurde.
	/// </summary>
	public partial class frmPicIt : Window {
		public frmPicIt() {
			this.InitializeComponent();
			txtCode.Focus();
		}

		public string Code {
			get { return txtCode.Text.Trim(); }
		}

		public bool Result { get; private set; }

		private void cmdOk_Click(object sender, RoutedEventArgs e) {
			if( Code == "" ) {
				MessageBox.Show( "Bitte geben Sie den Code ein.", "PicIt!" );
				return;
			}
			Result = true;
			this.Close();
		}

		private void cmdCancel_Click(object sender, RoutedEventArgs e) {
			Result = false;
			this.Close();
		}

		private void cmdInfo_Click(object sender, RoutedEventArgs e) {
			new frmPicIt_Info().ShowDialog();
		}
	}
}
