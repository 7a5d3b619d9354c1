/*
 * Combines a title label, a check box and a date picker. The check box's Checked and Unchecked
 * handlers enable or disable the picker, and resizing scales all three parts from the control's
 * height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Mibelix.Banco.WpfControls {
	/// <summary>
	/// Interaction logic for MibelixZahlDtp.xaml
	/// </summary>
	public partial class MibelixZahlDtp : UserControl {
		public bool IsChecked {
			// Reading this throws if the check box is in its indeterminate (null) state.
			get => chkBox.IsChecked.Value;
			set => chkBox.IsChecked = value;
		}

		public DateTime? SelectedDate {
			get => dtPick.SelectedDate;
			set => dtPick.SelectedDate = value;
		}

		public bool ShowCheckBox {
			get {
				if (chkBox.Visibility == Visibility.Visible)
					return true;
				return false;
			}

			set {
				if (value) {
					chkBox.Visibility = Visibility.Visible;
					// Showing the box again brings the picker back in step with it. Hiding the box
					// leaves the picker's enabled state as it was.
					dtPick.IsEnabled = chkBox.IsChecked.Value;
				}
				else
					chkBox.Visibility = Visibility.Collapsed;
			}
		}

		public string Titel {
			get => lblTitel.Content.ToString();
			set => lblTitel.Content = value;
		}

		public Brush TitelForeground {
			get => lblTitel.Foreground;
			set => lblTitel.Foreground = value;
		}

		public MibelixZahlDtp() {
			InitializeComponent();

			if (dtPick.SelectedDate == null) {
				dtPick.SelectedDate = DateTime.Today;
				dtPick.DisplayDate = DateTime.Today;
			}
		}

		public void SetFocus() {
			try {
				dtPick.Focus();
			}
			catch (Exception ex) {
				MessageBox.Show(ex.ToString(), "SetFocus");
			}
		}

		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
			double p;

			if (e.NewSize.Height > 12) {
				// Half the height is clamped to 8..24. For example, a height of 30 gives p 15, a
				// label font of 8.33, a picker font of 11.54 and a picker height of 18.
				p = e.NewSize.Height / 2;
				if (p < 8)
					p = 8;
				if (p > 24)
					p = 24;

				lblTitel.FontSize = p / 1.8;
				chkBox.FontSize = p / 1.8;
				chkBox.Height = p / 1.8;
				dtPick.FontSize = p / 1.3;
				dtPick.Height = p * 1.2;
			}
		}

		private void chkBox_Unchecked(object sender, RoutedEventArgs e) {
			dtPick.IsEnabled = false;
		}

		private void chkBox_Checked(object sender, RoutedEventArgs e) {
			dtPick.IsEnabled = true;
		}
	}
}
