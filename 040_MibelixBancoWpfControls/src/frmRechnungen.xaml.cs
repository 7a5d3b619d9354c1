/*
 * Totals up to five amount fields, shows how many are non-zero and the formatted sum, and on OK
 * copies that sum into the caller-supplied text box. Every exit path only hides the window, so the
 * caller can show the same instance again and read Result afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Mibelix.Banco.Procs;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaktionslogik für frmrechnungen.xaml
    /// </summary>
    public partial class frmRechnungen : Window
    {
        public bool Result
        {
            get;
            set;
        }
        /// <summary>
        /// Must be assigned before OK is clicked, because btnOK_Click writes the sum into it.
        /// </summary>
        public MibelixText txtBox
        {
            get;
            set;
        }
       
        public frmRechnungen()
        {
            InitializeComponent();

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
        
            // Result is set only here; Cancel leaves its value unchanged.
            Result = true;
            txtBox.Text=txtSumme.Text;

            this.Hide();

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
          
       
            this.Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
            }

            catch (Exception ex) { MessageBox.Show(ex.ToString(), "Window_Loaded"); }
        }


        private void txtBetrag_Changed()
        {


            BerechneSumme();
        }

        /// <summary>
        /// Example: amounts 10, 0, 5.5, 0, 0 give Anzahl 2 and Summe 15.5, because only non-zero
        /// fields are counted.
        /// </summary>
        private void BerechneSumme()
        {
            int Anzahl = 0;
            double Summe = txtBetrag1.Betrag;
 
            Summe += txtBetrag2.Betrag;
            Summe += txtBetrag3.Betrag;
            Summe += txtBetrag4.Betrag;
            Summe += txtBetrag5.Betrag;

            if (txtBetrag1.Betrag != 0) Anzahl++;
            if (txtBetrag2.Betrag != 0) Anzahl++;
            if (txtBetrag3.Betrag != 0) Anzahl++;
            if (txtBetrag4.Betrag != 0) Anzahl++;
            if (txtBetrag5.Betrag != 0) Anzahl++;


            txtAnzahl.Text = Anzahl.ToString();
            txtSumme.Text=  MibelixProcs.Betrag2String(Summe);
           
           

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            this.Hide();
            // A WPF window that has been closed cannot be shown again, so the close is cancelled
            // to keep this instance reusable.
            e.Cancel = true;
        }
    }
}
