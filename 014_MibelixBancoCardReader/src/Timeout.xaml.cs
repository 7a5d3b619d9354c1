/*
 * Dialog for entering two numbers, the first capped at 60 and the second at 15. Digit key presses
 * are filtered before they reach the text boxes. A caller can prefill both boxes through the
 * two-argument constructor and, after OK, read the texts from Time1 and Time2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Threading;

namespace Mibelix.Banco.CardReader
{
	/// <summary>
	/// Interaction logic for Timeout.xaml
	/// </summary>
	public partial class Timeout : Window
	{
		/// <summary>
		/// Time1 and Time2 stay empty unless the dialog was closed with OK.
		/// </summary>
		public String Time1 = "";
		public String Time2 = "";

		public Timeout()
		{
			this.InitializeComponent();
		}

		public Timeout (String T1, String T2)
		{
			this.InitializeComponent();
			this.txtT1.Text = T1;
			this.txtT2.Text = T2;
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Time1 = this.txtT1.Text;
			this.Time2 = this.txtT2.Text;
			this.Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}


		private Boolean ValidateNumber(Int32 key)
		{
			// Keys other than digits and Backspace return false, so the key handlers leave them
			// unhandled and they reach the box unchanged.
			return ((key >= (Int32)Key.D0 && key <= (Int32)Key.D9) || (key >= (Int32)Key.NumPad0 && key <= (Int32)Key.NumPad9) || (key == (Int32)Key.Back));
		}

		private Boolean CheckMax(String sIN, Int32 key, Int32 max)
		{
			Int16 Val = 0;

			// Backspace has a lower key code than Tab, so it is always allowed.
			if (key < (Int32)Key.Tab) return true;

			if (key <= (Int32)Key.D9)
				key -= (Int32)Key.D0;
			else
			{
				if (key <= (Int32)Key.NumPad9)
					key -= (Int32)Key.NumPad0;
				else
					return false;
			}

			// The digit is appended to the current text: with "6" and key 1, "61" is above 60 and
			// the key is blocked. Text too long for Int16 fails to parse and is blocked too.
			if (Int16.TryParse((sIN + key.ToString()), out Val))
				return (Val <= max);

			return false;
		}


		private void txtT1_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (this.ValidateNumber((Int32)e.Key))
			{
				e.Handled = !CheckMax(this.txtT1.Text, (Int32)e.Key, 60);
			}
		}

		private void txtT2_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (this.ValidateNumber((Int32)e.Key))
			{
				e.Handled = !CheckMax(this.txtT2.Text, (Int32)e.Key, 15);
			}
		}
	}
}
