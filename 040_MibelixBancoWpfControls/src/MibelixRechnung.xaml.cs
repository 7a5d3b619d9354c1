/*
 * Computes a payable amount from an invoice amount and a discount percentage: whenever either
 * input box changes after the control has loaded, BerechneBetrag writes the net amount to
 * txtBetrag and raises Changed.
 */
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaktionslogik für MibelixRechnung.xaml
    /// </summary>
    public partial class MibelixRechnung : UserControl
    {
        public delegate void DelChanged();
        public event DelChanged Changed;
        bool mShowTitel = true;
        /// <summary>
        /// Stays false until Loaded, so text changes raised while the control is still being built
        /// do not recalculate or raise Changed.
        /// </summary>
        bool mbLoaded = false;

        public MibelixRechnung()
        {
            InitializeComponent();
        }

		public double Betrag
		{
			get { return MibelixProcs.BetragWert(txtBetrag.Text); }
		}

		/// <summary>
		/// Setting false blanks the titles of all three boxes; setting true only stores the flag
		/// and leaves the titles as they are.
		/// </summary>
		public bool ShowTitel
        {
            get { return this.mShowTitel; }
            set
            {
                this.mShowTitel = value;
                if (!value)
                {
                    this.txtBetrag.Titel = "";
                    this.txtRechnung.Titel = "";
                    this.txtSkonto.Titel = "";
                }
            }
        }

        private void txtRechnung_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.mbLoaded)
            {
                this.BerechneBetrag();
            }
        }

        /// <summary>
        /// Subtracts the discount only when it is positive and smaller than the invoice: 1000 with
        /// 2 gives 1000 - 20 = 980, while 150 % or a negative percentage leaves 1000. Any exception
        /// ends the method silently, without updating txtBetrag or raising Changed.
        /// </summary>
        private void BerechneBetrag()
        {
            try
            {
                double wRechnung = MibelixProcs.BetragWert(this.txtRechnung.Text);
                double wBetrag = wRechnung;
                double wSkonto = MibelixProcs.BetragWert(txtSkonto.Text);
                double skValue;
                if (wSkonto != 0.0 && wRechnung != 0.0)
                {
                    skValue = wRechnung * wSkonto / 100.0;
                    if (skValue > 0 && skValue < wRechnung)
                        wBetrag = wRechnung - skValue;
                }
                this.txtBetrag.Text = MibelixProcs.Betrag2String(wBetrag);
                if (this.Changed != null)
                    this.Changed();
            }
            catch
            {

            }
        }

        private void txtSkonto_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.mbLoaded)
            {
                this.BerechneBetrag();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.mbLoaded = true;
        }
    }
}
