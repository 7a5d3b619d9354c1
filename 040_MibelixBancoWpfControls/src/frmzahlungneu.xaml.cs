/*
 * Shows a WPF confirmation window for one payment order, before it is sent or saved to the order
 * list. The three-argument constructor stores the account, the payment form and the send flag,
 * then builds the XAML and calls ShowForm, which fills every label from those values. Pressing OK
 * sets Result to true, takes the recipient-saving choice from the embedded options control, saves
 * its options and closes. The expander and the options popup are kept in step, opening and closing
 * together.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Mibelix.Banco.Procs;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaktionslogik für frmZahlungNeu.xaml
    /// </summary>
    public partial class frmZahlungNeu : Window
    {
        /// <summary>
        /// May stay null; ShowForm then leaves the account labels unfilled.
        /// </summary>
        private KontoDaten _konto = null;
        private MibelixZahlform _zahlForm = null;
        private bool _bSend;
        private bool mbResult = false;
        private bool _bSaveThisEmpf = false;

        public frmZahlungNeu()
        {
            this.InitializeComponent();
            if (this.zahlForm != null)
                this.ShowForm();
        }

        public frmZahlungNeu(KontoDaten konto, MibelixZahlform zahl, bool bSend)
        {
            this.Konto = konto;
            this.zahlForm = zahl;
            this.SendNow = bSend;
            this.InitializeComponent();
            // ShowForm reads zahlForm.Modus without a null check, so zahl must not be null here.
            this.ShowForm();
        }

        public KontoDaten Konto
        {
            get
            {
                return this._konto;
            }
            set
            {
                this._konto = value;
            }

        }

        public MibelixZahlform zahlForm
        {
            get { return this._zahlForm; }
            set { this._zahlForm = value; }
        }

        public bool SendNow
        {
            get
            {
                return this._bSend;
            }
            set
            {
                this._bSend = value;
            }
        }

        /// <summary>
        /// False unless cmdOk_Click ran, so closing the window any other way reads as cancelled.
        /// </summary>
        public bool Result
        {
            get
            {
                return this.mbResult;
            }
        }

        public bool SaveThisEmpf
        {
            get { return this._bSaveThisEmpf; }
            set { this._bSaveThisEmpf = value; }
        }

        private void cmdOk_Click(object sender, RoutedEventArgs e)
        {
            this.mbResult = true;
            // Copied before Close so the caller can still read the recipient choice after the
            // dialog ends.
            this.SaveThisEmpf = this.empfOptions.SaveThisEmpf;
            this.empfOptions.SaveOptions();
            this.Close();
        }

        private void ShowForm()
        {// das aktuelle ZahlForm ist bereits beim Aufruf dieser Prozedur gefüllt


            // Titel formatiert je nach Typ
            switch (this.zahlForm.Modus)
            {
                case MibelixZahlform.MibelixZahlModus.Ueberw:
                    this.lblAuftrag.Content = "Überweisung";
                    break;
                case MibelixZahlform.MibelixZahlModus.Dauer:
                    this.lblAuftrag.Content = "Dauerauftrag";
                    break;
                case MibelixZahlform.MibelixZahlModus.Termin:
                    this.lblAuftrag.Content = "Terminüberweisung";
                    break;
                case MibelixZahlform.MibelixZahlModus.Last:
                    // For direct debits the title depends on Typ; any Typ not listed keeps the
                    // label's XAML content.
                    switch (this.zahlForm.Typ)
                    {
                        case MibelixZahlform.MibelixZahlTyp.LastBasis:
                            this.lblAuftrag.Content = "Basis-Lastschrift";
                            break;
                        case MibelixZahlform.MibelixZahlTyp.LastCor1:
                            this.lblAuftrag.Content = "Eil-Lastschrift (Cor1)";
                            break;
                        case MibelixZahlform.MibelixZahlTyp.LastFirmen:
                            this.lblAuftrag.Content = "Firmen-Lastschrift";
                            break;
                    }
                    // Only direct debits show the mandate reference; for other modes both mandate
                    // labels keep their XAML visibility.
                    this.lblMandatsRef.Content = this.zahlForm.MandatsRef;
                    this.lblMandatsRef.Visibility = Visibility.Visible;
                    this.lblMRef.Visibility = Visibility.Visible;
                    break;
                case MibelixZahlform.MibelixZahlModus.Umbuch:
                    this.lblAuftrag.Content = "Umbuchung";
                    break;
                case MibelixZahlform.MibelixZahlModus.Ausland:
                    this.lblAuftrag.Content = "Auslandsüberweisung";
                    break;
            }

            // Ausführungszeitpunkt speziell für manuelle Aufträge
            if (this.zahlForm.Manuell)
            {
                // Manual orders show their execution date whatever SendNow says; AusfDatum is
                // turned from HBCI date form into display text.
                this.lblAusf.Content = "Dieser manuelle Auftrag wird am " +
                    MibelixProcs.ConvHBCI2DateString(this.zahlForm.AusfDatum) + " ausgeführt.";
            }
            else
            {
                // SendNow only chooses the wording here; sending or saving happens outside this
                // window.
                if (this.SendNow)
                    this.lblAusf.Content = "Dieser Auftrag wird sofort versendet.";
                else
                    this.lblAusf.Content = "Dieser Auftrag wird in der Auftragsliste gespeichert.";
            }

            //Kontodaten
            if (this.Konto != null)
            {
                this.lblKontoName.Content = this.Konto.KontoName;
                // Shown as the IBAN, a " / " separator, then the BIC.
                this.lblKonto.Content = this.Konto.IBAN + " / " + this.Konto.BIC;
                this.lblName.Content = this.Konto.Inhaber;
            }

            // Auftragsdaten
            this.lblBetrag.Content = this.zahlForm.Betrag;
            // The BIC label is filled from the recipient's EmpfBLZ value.
            this.lblBic.Content = this.zahlForm.EmpfBLZ;
            this.lblEmpfName.Content = this.zahlForm.EmpfName;
            // The recipient's account number goes through the SEPA IBAN formatter, with false
            // passed as its second option.
            this.lblIban.Content = Mibelix.Banco.Sepa.SepaCheck.FormatIBAN(this.zahlForm.EmpfKontoNr, false);
            this.lblRef.Content = this.zahlForm.EndToEndId;
            // Tabs in the purpose text become line breaks, so "A\tB" shows as two lines.
            this.lblVwz.Text = this.zahlForm.Vwz.Replace("\t", "\n");
        }

        private void expEmpfSave_Expanded(object sender, RoutedEventArgs e)
        {
            // The popup follows the expander, so expanding always shows the recipient options.
            this.popOpt.IsOpen = true;
        }

        private void expEmpfSave_Collapsed(object sender, RoutedEventArgs e)
        {
            this.popOpt.IsOpen = false;
        }

        /// <summary>
        /// Raised by the options control; collapsing the expander too lets the next expand open the
        /// popup again.
        /// </summary>
        private void empfOptions_PopupClose()
        {
            this.popOpt.IsOpen = false;
            this.expEmpfSave.IsExpanded = false;
        }        
    }
}
