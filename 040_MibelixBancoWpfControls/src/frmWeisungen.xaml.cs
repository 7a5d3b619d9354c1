/*
 * Edits the two-digit codes in Weisung and the free text in Zusatz through check boxes; the caller
 * sets both before showing the window. Window_Loaded checks the box for each known code, and the
 * Checked handlers keep incompatible boxes apart. OK writes the selection back and sets Result.
 * Closing only hides the window, so one instance keeps its state between showings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.WpfControls {
	/// <summary>
	/// Interaktionslogik für frmWeisungen.xaml
	/// </summary>
	public partial class frmWeisungen : Window {
		/// <summary>
		/// Weisung needs at least eight entries. OK always writes slots 1 to 7, fills slots 4 to 7
		/// with checked codes followed by "00", and never writes slot 0.
		/// </summary>
		public bool Result { get; set; } = false;
		public string[] Weisung { get; set; }
		public string Zusatz { get; set; }

		public frmWeisungen() {
			InitializeComponent();
		}

		private void btnOK_Click(object sender, RoutedEventArgs e) {
			Result = true;
			// Slots 1 to 3 always hold codes 10, 11 and 12 in that order, each written as "00"
			// when its box is unchecked.
			if ((bool)chk10.IsChecked)
				Weisung[1] = "10";
			else
				Weisung[1] = "00";
			if ((bool)chk11.IsChecked)
				Weisung[2] = "11";
			else
				Weisung[2] = "00";
			if ((bool)chk12.IsChecked)
				Weisung[3] = "12";
			else
				Weisung[3] = "00";

			// Boxes fill slots 4 to 7 in this order, so if five or more are checked the last ones
			// are dropped. For example, with chk01 and chk06 checked, they fill slots 4 and 5, and
			// slots 6 and 7 become "00".
			int i = 4;
			CheckWeisung(chk01, ref i);
			CheckWeisung(chk02, ref i);
			CheckWeisung(chk04, ref i);
			CheckWeisung(chk06, ref i);
			CheckWeisung(chk07, ref i);
			CheckWeisung(chk09, ref i);
			while (i < 8)
				Weisung[i++] = "00";
			Zusatz = txtZusatz.Text;

			Hide();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e) {
			Hide();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			try {
				// A null Weisung or a null entry throws here and is shown in a message box.
				// Checking a box runs its Checked handler, so "07" after "06" leaves only chk07
				// checked.
				foreach (string w in Weisung)
					SelectWeisung(w);
				txtZusatz.Text = Zusatz;
			}
			catch (Exception ex) {
				MessageBox.Show(ex.ToString(), "Window_Loaded");
			}
		}

		private void Window_Closing(object sender, CancelEventArgs e) {
			Hide();
			e.Cancel = true;
		}

		private void chk02_Checked(object sender, RoutedEventArgs e) {
			// Code 02 excludes every other code except 01: those boxes are cleared and stay
			// disabled until chk02 is unchecked.
			chk04.IsEnabled = false;
			chk04.IsChecked = false;
			chk06.IsEnabled = false;
			chk06.IsChecked = false;
			chk07.IsEnabled = false;
			chk07.IsChecked = false;
			chk09.IsEnabled = false;
			chk09.IsChecked = false;
			chk10.IsEnabled = false;
			chk10.IsChecked = false;
			chk11.IsEnabled = false;
			chk11.IsChecked = false;
			chk12.IsEnabled = false;
			chk12.IsChecked = false;
		}

		private void chk02_Unchecked(object sender, RoutedEventArgs e) {
			chk04.IsEnabled = true;
			chk06.IsEnabled = true;
			chk07.IsEnabled = true;
			chk09.IsEnabled = true;
			chk10.IsEnabled = true;
			chk11.IsEnabled = true;
			chk12.IsEnabled = true;
		}

		private void chk06_Checked(object sender, RoutedEventArgs e) {
			chk07.IsChecked = false;
		}

		private void chk07_Checked(object sender, RoutedEventArgs e) {
			chk06.IsChecked = false;
		}

		private void chk09_Checked(object sender, RoutedEventArgs e) {
			chk10.IsChecked = false;
		}

		private void chk10_Checked(object sender, RoutedEventArgs e) {
			chk09.IsChecked = false;
		}

		private void SelectWeisung(string w) {
			// Only the nine box codes are matched; "00" and any other string are ignored, and no
			// box is ever unchecked here.
			if (w.Length != 2)
				return;
			if (w == "01")
				chk01.IsChecked = true;
			else if (w == "02")
				chk02.IsChecked = true;
			else if (w == "04")
				chk04.IsChecked = true;
			else if (w == "06")
				chk06.IsChecked = true;
			else if (w == "07")
				chk07.IsChecked = true;
			else if (w == "09")
				chk09.IsChecked = true;
			else if (w == "10")
				chk10.IsChecked = true;
			else if (w == "11")
				chk11.IsChecked = true;
			else if (w == "12")
				chk12.IsChecked = true;
		}

		private void CheckWeisung(CheckBox chk, ref int nr) {
			if (chk.IsChecked.Value && nr < 8) {
				Weisung[nr] = chk.Content.ToString().Substring(0, 2);
				nr++;
			}
		}
	}
}
