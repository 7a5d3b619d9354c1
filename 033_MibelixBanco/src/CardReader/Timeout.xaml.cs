/*
 * A small dialog collects two numeric entries, capped at 60 and 15, which the caller can pre-fill
 * through the constructor and read back from Time1 and Time2 after OK. Key presses in each box are
 * filtered, so a digit that would push the value over its cap is swallowed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Mibelix.Banco.CardReader
{
    /// <summary>
    /// Interaktionslogik für Timeout.xaml
    /// </summary>
    public partial class Timeout : Window
    {
        /// <summary>
        /// Stays empty unless OK is clicked; Cancel leaves both fields unchanged.
        /// </summary>
        public string Time1 = "";
        public string Time2 = "";
        public Timeout()
        {
            InitializeComponent();
        }
        public Timeout(string T1, string T2)
        {
            InitializeComponent();
            txtT1.Text = T1;
            txtT2.Text = T2;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Time1 = txtT1.Text;
            Time2 = txtT2.Text;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool ValidateNumber(int key)
        {
            // 34 - 43 = 0-9
            // 74 - 83 = Num 0-9

            if ((key >= 34 && key <= 43) || (key >= 74 && key <= 83) || key == 2)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Appends the pressed digit to the current text and compares the result with max. With "5"
        /// and key 39 the digit is 5, giving 55, which a cap of 60 accepts; "6" plus key 35 gives
        /// 61, which is refused. Key codes below 3 always pass.
        /// </summary>
        private bool CheckMax(string sIN, int key, int max)
        {
            int I = 0;
            if (key < 3)
                return true;

            if (key < 44)
                key -= 34;
            else if (key < 84)
                key -= 74;
            else
                return false;


            if (Int32.TryParse(sIN + key.ToString(), out I))
            {
                return I <= max;
            }
            return false;

        }

        private void txtT1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keys that are not digits leave Handled untouched here, so they still reach the text
            // box.
            bool b = ValidateNumber((int)e.Key);
            if (b == true)
                e.Handled = !CheckMax(txtT1.Text, (int)e.Key, 60);
        }

        private void txtT2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bool b = ValidateNumber((int)e.Key);
            if (b == true)
                e.Handled = !CheckMax(txtT2.Text, (int)e.Key, 15);
        }
    }
}
