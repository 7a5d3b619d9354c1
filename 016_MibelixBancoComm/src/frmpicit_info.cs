/*
 * Shows an information window about PicIt!, where both the Cancel and the OK button just close it
 * and the info link does nothing.
 */
namespace Mibelix.Banco.Comm {
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Zeigt Infofenster über PicIt! an
	/// </summary>
	public partial class frmPicIt_Info : Window {
		public frmPicIt_Info() {
			this.InitializeComponent();
		}

		private  void cmdCancel_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}

		private void lnkInfo_Click(object sender, RoutedEventArgs e) {
		}

		private void cmdOk_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}

	}
}
