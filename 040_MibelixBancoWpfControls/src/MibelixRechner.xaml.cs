/*
 * Implements an on-screen calculator that edits the text of an attached MibelixText box, so txtBox
 * must be set before any button or key is used. Operator buttons and KeyPressed both go through
 * AddCalc. AddCalc first lets DoCalc finish any pending operation, then stores the current value
 * in mLastVal and the operator in mOperation; SetNewVal writes the result back and clears both.
 * Each replacement of the box text by SetNext and each character typed through AddChar pushes onto
 * mLastTexts, which Undo pops. Discount and VAT buttons transform the current amount directly, and
 * lblAktuell shows the last step as a readable formula.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaktionslogik für MibelixRechner.xaml
    /// </summary>

    //Felder für Eingabe
    //+, - , *, /,  Minus, Zurück, Cacel, Backspace
    public partial class MibelixRechner : UserControl
    {
        /// <summary>
        /// Signature of SkontoAbzug; it receives the discount percentage exactly as typed in
        /// txtSkonto.
        /// </summary>
        public delegate void SkontoEventHandler(string skonto);

        /// <summary>
        /// Raised by the close link, by the close image and before the invoices dialog opens;
        /// listeners receive this control and the triggering event arguments.
        /// </summary>
        public event EventHandler Close;
        public event SkontoEventHandler SkontoAbzug;
        /// <summary>
        /// Target box that all arithmetic reads from and writes to; it is never created here, so it
        /// must be supplied through txtBox.
        /// </summary>
        private MibelixText mTxtBox = null;

        /// <summary>
        /// Undo history of earlier box texts, newest last; SaveLast appends, Undo removes from the
        /// end and DoClearAll empties it.
        /// </summary>
        private List<string> mLastTexts = new List<string>();
        /// <summary>
        /// Operator waiting for its second operand; empty when no operation is pending.
        /// </summary>
        private string mOperation = "";
        /// <summary>
        /// First operand of the pending operation; DoCalc treats a nonzero value as the sign that
        /// an operation is pending, and SetNewVal resets it to 0.
        /// </summary>
        private double mLastVal = 0.0;
        /// <summary>
        /// Invoices dialog, created on first use and then reused by linkRechnungen_Click.
        /// </summary>
        private frmRechnungen mRech = null;
        public MibelixRechner()
        {
            InitializeComponent();
        }

        public MibelixText txtBox
        {
            set { this.mTxtBox = value; }
            get { return mTxtBox; }
        }

        /// <summary>
        /// Maps a keyboard key to an operator and passes it to AddCalc. Return maps to "=", which
        /// matches no operator in AddCalc, so it only completes the pending calculation; any other
        /// key, the separator keys included, yields an empty string with the same effect.
        /// </summary>
        public void KeyPressed(Key k)
        {
            string calc = "";
            switch (k)
            {
                case Key.Add:
                case Key.OemPlus: calc = "+"; break;

                case Key.Subtract:
                case Key.OemMinus: calc = "-"; break;
                case Key.Multiply: calc = "*"; break;
                case Key.Divide: calc = "/"; break;
                case Key.Return: calc = "="; break;
                case Key.Separator:
                case Key.Decimal:
                case Key.OemComma: break;
            }
            this.AddCalc(calc);
        }

        public string Skonto
        {
            get { return txtSkonto.Text; }
            // Accepts a value only if BetragWert parses it to more than 0.1 and less than 50;
            // blank or out-of-range values are ignored and the field keeps its text.
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    if (MibelixProcs.BetragWert(value) < 50 && MibelixProcs.BetragWert(value) > 0.1)
                        txtSkonto.Text = value;
                }
            }
        }



        /// <summary>
        /// Inserts the caption of the pressed digit button at the caret.
        /// </summary>
        private void cmdZahl_Click(object sender, RoutedEventArgs e)
        {
            Button cmd = sender as Button;
            AddChar(cmd.Content.ToString());
         }

        /// <summary>
        /// Saves the current text for Undo before replacing it, then returns focus to the box.
        /// </summary>
        private void SetNext(string NewText)
        {
            this.SaveLast();
            txtBox.Text = NewText;
            txtBox.SetFocus();
        }
        private void SaveLast()
        {
            this.mLastTexts.Add(this.txtBox.Text);
        }
        private void DoClearAll()
        {
            this.mLastTexts.Clear();
            this.txtBox.Text = "";
            this.mOperation = "";
            this.lblAktuell.Content = "";
            this.txtBox.SetFocus();
        }
        /// <summary>
        /// Restores the most recently saved text and drops it from the history; does nothing when
        /// the history is empty, and leaves any pending operation as it was.
        /// </summary>
        private void Undo()
        {
            if (this.mLastTexts.Count > 0)
            {
                this.txtBox.Text = this.mLastTexts[this.mLastTexts.Count - 1];
                this.mLastTexts.RemoveAt(this.mLastTexts.Count - 1);
                this.lblAktuell.Content = "";

                this.txtBox.SetFocus();
            }
        }



        /// <summary>
        /// Clears only the current entry; unlike DoClearAll, the history and any pending operation
        /// are kept.
        /// </summary>
        private void cmdClear_Click(object sender, RoutedEventArgs e)
        {
            this.txtBox.Text = "";
            this.txtBox.SetFocus();
        }

        private void cmdClearAll_Click(object sender, RoutedEventArgs e)
        { 
            // clear
            DoClearAll();
        }

        private void cmdRedo_Click(object sender, RoutedEventArgs e)
        {
            // Backspace, Rückgängig
            this.Undo();
        }

        /// <summary>
        /// The button caption is taken as the operator, so it must be one of + - * / for a new
        /// operation to start.
        /// </summary>
        private void cmdCalc_Click(object sender, RoutedEventArgs e)
        {
            Button cmd = sender as Button;
            string op = cmd.Content.ToString();
            this.AddCalc(op);
        }

        /// <summary>
        /// DoCalc runs first so chained input works: after 12 + 3, pressing * computes 15 and
        /// writes it to the box. Because the box is then not empty, 15 is stored as mLastVal with *
        /// pending, and the box is cleared for the next operand.
        /// </summary>
        private void AddCalc(string op)
        {
            this.DoCalc();
            switch (op)
            {
                case "+":
                case "-":
                case "*":
                case "/":
                    // An empty box records no operator.
                    if (!String.IsNullOrEmpty(txtBox.Text))
                    {
                        mLastVal = MibelixProcs.BetragWert(txtBox.Text);
                        lblAktuell.Content = txtBox.Text + " " + op;
                        SetNext("");
                        mOperation = op;
                    }
                    break;
            }

        }

        /// <summary>
        /// Applies mOperation to mLastVal and the value in the box; for example 12 and "3" with +
        /// give 15.
        /// </summary>
        private void DoCalc()
        {
            double newval;
            if (mLastVal != 0.0)//erfolgte der Input
            {
                newval = MibelixProcs.BetragWert(txtBox.Text);
                switch (mOperation)
                {
                    case "+":
                        this.SetNewVal(mLastVal + newval);
                        break;
                    case "-":
                        this.SetNewVal(mLastVal - newval);
                        break;
                    case "*":
                        this.SetNewVal(mLastVal * newval);
                        break;
                    case "/":
                        // Division by zero is skipped, leaving the operation and mLastVal pending.
                        if (newval != 0.0)
                            this.SetNewVal(mLastVal / newval);
                        break;
                }
            }
        }
        /// <summary>
        /// Builds the formula for lblAktuell before SetNext replaces the box text, because that
        /// text is the second operand; the label shows the result rounded to four places, while the
        /// box gets the formatting of Betrag2String.
        /// </summary>
        private void SetNewVal(double newVal)
        {
            lblAktuell.Content = mLastVal.ToString() + " " + mOperation + " " + txtBox.Text + " = " + Math.Round(newVal, 4).ToString();
            this.SetNext(MibelixProcs.Betrag2String(newVal));
            // Clearing both fields marks that no operation is pending.
            mOperation = "";
            mLastVal = 0.0;
        }

        /// <summary>
        /// Reduces the amount by the percentage in txtSkonto, which must parse as a number above 0
        /// and below 90; 200 with 3 gives (1 - 0.03) * 200 = 194. Listeners of SkontoAbzug then get
        /// the percentage text, and it is stored as the LastSkonto setting.
        /// </summary>
        private void cmdSkonto_Click(object sender, RoutedEventArgs e)
        {
            double skonto = 0.0;
            double betrag;
            if (Double.TryParse(txtSkonto.Text, out skonto))
            {
                if (skonto > 0.0 && skonto < 90.0)
                {
                    betrag = MibelixProcs.BetragWert(txtBox.Text);
                    betrag = (1.0 - skonto / 100) * betrag;
                    lblAktuell.Content = txtBox.Text + " abzgl. " + txtSkonto.Text + " % Skonto = " + Math.Round(betrag, 4).ToString();
                    this.SetNext(MibelixProcs.Betrag2String(betrag));
                    if (this.SkontoAbzug != null)
                        this.SkontoAbzug(txtSkonto.Text);

                    Option.MibelixOption.SetSetting(Option.MibelixOption.mibelixSettings.LastSkonto, txtSkonto.Text);
                }
            }
         }

        /// <summary>
        /// Removes VAT from a gross amount by dividing by 1 + rate/100, so 119 at 19 % gives 100;
        /// the rate is accepted only above 0 and below 90.
        /// </summary>
        private void cmdMwstWeg_Click(object sender, RoutedEventArgs e)
        {
            double skonto = 0.0;
            double betrag;
            if (Double.TryParse(txtMwst.Text, out skonto))
            {
                if (skonto > 0.0 && skonto < 90.0)
                {
                    betrag = MibelixProcs.BetragWert(txtBox.Text);
                    betrag /= 1.0 + skonto / 100.0 ;
                    lblAktuell.Content = txtBox.Text + " abzgl. " + txtMwst.Text + " % MwSt = " + Math.Round(betrag, 4).ToString();

                    this.SetNext(MibelixProcs.Betrag2String(betrag));
                }
            }
        }

        /// <summary>
        /// Adds VAT by multiplying by 1 + rate/100, so 100 at 19 % gives 119, with the same rate
        /// range as cmdMwstWeg_Click.
        /// </summary>
        private void cmdMwstDazu_Click(object sender, RoutedEventArgs e)
        {
            double skonto = 0.0;
            double betrag;
            if (Double.TryParse(txtMwst.Text, out skonto))
            {
                if (skonto > 0.0 && skonto < 90.0)
                {
                    betrag = MibelixProcs.BetragWert(txtBox.Text);
                    betrag *= 1.0 + skonto / 100.0;
                    lblAktuell.Content = txtBox.Text + " zuzügl. " + txtMwst.Text + " % MwSt = " + Math.Round(betrag, 4).ToString();
                    this.SetNext(MibelixProcs.Betrag2String(betrag));
                }
            }
        }



        private void cmdComma_Click(object sender, RoutedEventArgs e)
        {
            //Komma hinzufügen falls nicht nr nicht schon vorhanden
			if (!(txtBox.Text.Contains(',')))
			{
                AddChar(",");
            }
        }

        /// <summary>
        /// Replaces the selection, or inserts at the caret when nothing is selected. It then places
        /// the caret one character after the insert position and saves the new text to the history.
        /// </summary>
        private void AddChar(string chr)
        {

            int cursorplace = txtBox.SelectionStart;

            if (txtBox.SelectionLength == 0)
            {
                txtBox.Text = txtBox.Text.Insert(cursorplace, chr);
            }
            else
            {
                txtBox.Text = txtBox.Text.Substring(0, cursorplace) +
                            chr + txtBox.Text.Substring(txtBox.SelectionStart + txtBox.SelectionLength);
            }
            txtBox.SelectionStart = cursorplace + 1;
            txtBox.SetFocus();
            this.SaveLast();
        }

        private void linkClose_Click(object sender, RoutedEventArgs e)
        {
            if (this.Close != null)
                this.Close(this, e);
        }

        private void imgClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Close != null)
                this.Close(this, e);
        }

        /// <summary>
        /// Close is raised before the dialog opens. The dialog is modal and gets the same target
        /// box; without the Rechnungen permission only a message is shown.
        /// </summary>
        private void linkRechnungen_Click(object sender, RoutedEventArgs e)
        {
            if (this.Close != null)
                this.Close(this, e);
            if (Option.MibelixOption.IsAllowed(Option.MibelixOption.mibelixFunctions.Rechnungen, false))
            {
                if (this.mRech == null)
                    this.mRech = new frmRechnungen();
                this.mRech.txtBox = this.txtBox;
                this.mRech.ShowDialog();
            }
            else
            {
                MessageBox.Show("Diese Funktion ist nur in der Business-Version verfügbar.");
            }
        }



    }
}
