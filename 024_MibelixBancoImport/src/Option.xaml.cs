/*
 * Provides a WPF wizard page on which the user chooses options for importing either account
 * transactions (Umsätze) or payments (Zahlung), and then runs the database write when the page is
 * confirmed. The file also holds two value converters and a row model for preview grids.
 * grd_Loaded shows or collapses the option panels according to Global.gOptions, and OnLoad fills
 * in default radio selections. Plausi copies the control states back into Global.gOptions and
 * calls WriteToDB. SetValues and DoClicks let other code preload values and rerun the click
 * handlers, because setting IsChecked from code does not raise Click. All shared state lives in
 * Global, including gOptions, gUms, gfrmImport and gDB.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.IO;
using Mibelix.Banco.Option;
using Mibelix.Banco.Db;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Import
{
	/// <summary>
	/// Interaktionslogik für Option.xaml
	/// </summary>
	public partial class Option : MibelixWizardPage
	{
		
		
		public Option()
		{
			this.InitializeComponent();
            // Fills cbTyp with the three collective debit types so the combo box has items from
            // the start, and enables the collective-order name fields.
            rbSammel_Click(null, null);

		}
		public Grid GetGrid()
		{
			return grd;
		}
        /// <summary>
        /// When gbMultiPay is set, this page is skipped: the wizard advances and the import form
        /// closes. Otherwise, a visible radio pair with nothing checked gets a default.
        /// </summary>
        public override bool OnLoad()
        {
            if (Global.gbMultiPay)
            {
                Global.gfrmImport.wiz.WeiterClick();
                Global.gfrmImport.Close();
            }
            else
            {
                if (spGutLast.Visibility == Visibility.Visible)
                {
                    if (!rbGut.IsChecked.Value && !rbLas.IsChecked.Value)
                    {
                        rbGut.IsChecked = true;
                        // Applies the credit-transfer states explicitly: the type panel is
                        // disabled and both date choices are enabled.
                        rbGut_Click(null, null);
                    }
                }
                if (spSammelEinz.Visibility == Visibility.Visible)
                {
                    if (!rbSammel.IsChecked.Value && !rbEinzel.IsChecked.Value)
                        rbSammel.IsChecked = true;
                }
            }

            // The file-date choice is offered only for CSV payment imports. When it is hidden and
            // was selected, immediate execution is selected instead, so a hidden choice never
            // stays active.
            if (Global.gFormat == Global.eFormat.CSV && Global.gImport == Global.eImport.Zahlung)
                rbFile.Visibility = Visibility.Visible;
            else
            {
                rbFile.Visibility = Visibility.Hidden;
                if (rbFile.IsChecked.Value)
                    rbSofort.IsChecked = true;
            }
            return true;
        }
        /// <summary>
        /// Returning false keeps the wizard on this page. A requested profile is saved first, and a
        /// failed save aborts the import before anything is written.
        /// </summary>
        public override bool Plausi()
        {
            bool ret = false;
            if (Global.gOptions.Profil && chkProfil.IsChecked.Value)
            {
                if (!SaveProfile()) return false;
            }

            switch (Global.gImport)
            {
                case Global.eImport.Umsätze:
                if (Global.gFormat == Global.eFormat.QIF)
                {
                    WriteToDB.CheckQIFKats();
                }
                Global.NewProgress("Umsätze importiere", "", true);

                // An opening balance overrides the first transaction's SaldoVor only if the text
                // parses as a double in the current culture. The text itself is stored, not the
                // parsed number. Empty or non-numeric input leaves SaldoVor as imported.
                if (txtSaldo.Text != "")
                {
                    double dTest = 0;
                    if (double.TryParse(txtSaldo.Text, out dTest))
                    {
                        Global.gUms[0].SaldoVor.Betrag = txtSaldo.Text;
                    }
                }
                ret = WriteToDB.WriteUmsToDB();
                if (ret)
                {
                    // After a successful write, running balances are recomputed for the account of
                    // the first imported row, starting at that row's booking date.
                    MibelixProcs.UmsBerechneSaldoAb(Global.gUms[0].Konto.ID, Global.gDB,
                        Global.gUms[0].Buchungsdatum);
                    Global.gsInfo = "Es wurden "+Global.gUms.Count.ToString()+ " Umsatzzeilen übernommen.";
                    Global.gResult = 1;
                }
                Global.CloseProgress();
                break;
                case Global.eImport.Zahlung:
                // MultiPay is read first because the duplicate-name check below applies only to
                // non-MultiPay collective orders.
                Global.gOptions.MultiPay = chkMultiPay.IsChecked.Value;
                if (!Global.gOptions.MultiPay && spSammelEinz.Visibility == Visibility.Visible && rbSammel.IsChecked.Value)
                {
                    if (!CheckSammelName()) return false;
                }
                // Each option becomes true only when its panel is visible and its control is
                // checked, so options on collapsed panels are stored as false or empty.
                Global.gOptions.CheckEmpf = spZahlSend.Visibility == Visibility.Visible && chkCheckEmpf.IsChecked.Value;
                Global.gOptions.GutLast = spGutLast.Visibility == Visibility.Visible && rbGut.IsChecked.Value;
                Global.gOptions.Sammel = spSammelEinz.Visibility == Visibility.Visible && rbSammel.IsChecked.Value;
                Global.gOptions.AlsGesendet = spZahlSend.Visibility == Visibility.Visible && chkZahlSend.IsChecked.Value;
                Global.gOptions.Sofort = rbSofort.IsChecked.Value;
                Global.gOptions.Date = dtAm.SelectedDate.Value;
                Global.gOptions.SammelName = spSammelEinz.Visibility == Visibility.Visible ? txtSammelName.Text : "";


                    // The order code comes from GetKennung and depends on both the
                    // collective/single choice and the cbTyp index.
                    Global.gOptions.KennLas = spTyp.Visibility == Visibility.Visible ? GetKennung() : "";

                Global.gOptions.ZuAuftraege = spZahlSend.Visibility == Visibility.Visible && chkAuftrag.IsChecked.Value;

                if (Global.gOptions.MultiPay)
                    ret = WriteToDB.WriteMultiPayZahlungenToDB();
                else
                    ret = WriteToDB.WriteZahlungenToDB();
                if (ret)
                {
                    // Clearing the name means a later import on this page generates a fresh name
                    // instead of reusing one that CheckSammelName would now reject as existing.
                    txtSammelName.Text = "";
                    Global.gResult = 1;
                    if (Global.gOptions.XMLCopy)
                        CopyImportFiles();
                    // Source files are deleted only when the option is set and both the collective
                    // panel and the delete check box are visible on the file page.
                    if (Global.gOptions.XMLDelete && Global.gfrmImport.d.spSammel.Visibility == Visibility.Visible
                        && Global.gfrmImport.d.chkXMLDelete.Visibility == Visibility.Visible)
                        DeleteImportFiles();

                }
                break;
                default:
                ret = true;
                break;
            }
            // The file name is stored under gBancoPathFlag on every pass, including passes where
            // the write failed.
            MibelixOption.SetSetting(Global.gBancoPathFlag, Global.gDateiname);
            if (ret) Global.GetLookAndFeel();
            return ret;

        }
        /// <summary>
        /// An empty name under collective mode is replaced by "Sammelauftrag_" plus a
        /// yyyyMMdd_HHmmss timestamp and accepted. Any other name is looked up in Sammelaufträge,
        /// with single quotes doubled (a'b becomes a''b). A match shows a message and returns
        /// false.
        /// </summary>
        private bool CheckSammelName()
        {
            if (rbSammel.IsChecked.Value && txtSammelName.Text.Trim()=="")
            {
                txtSammelName.Text = "Sammelauftrag_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
                return true;
            }
            else
            {
                RecordSet rsName = new RecordSet("Select ID from Sammelaufträge where name = '" + txtSammelName.Text.Replace("'", "''") + "'", Global.gDB);
                rsName.MoveFirst();
                if (!rsName.EOF)
                {
                    MessageBox.Show("Einen Sammelauftrag mit Name '" + txtSammelName.Text + "' existiert bereits", "Zahlungen importieren");
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Checks the MultiPay box and runs its handler, because setting IsChecked from code does
        /// not raise Click and the dependent panels would otherwise stay enabled.
        /// </summary>
        public void SetMultipay()
        {
            chkMultiPay.IsChecked = true;
            chkMultiPay_Click(null, null);
        }
        /// <summary>
        /// A positive dSaldo only fills the balance field, and the other arguments are then
        /// ignored. Otherwise the sums, date and debit type are applied. For example, with a past
        /// date and sLasTyp "B2B", rbSofort is checked first, but checking rbLas raises
        /// rbLas_Checked, which (once gfrmImport is set) disables rbSofort and checks rbDate.
        /// </summary>
        public void SetValues(double dSaldo, DateTime dDate, double dGut, double dLas, string sLasTyp)
        {
            if (dSaldo > 0)
                txtSaldo.Text = MibelixProcs.FormatBetragOut(dSaldo);
            else
            {
                if (dGut > 0)
                {
                    lblSummeGut.Content = MibelixProcs.FormatBetragOut(dGut) + "EUR";
                    // Immediate execution is re-enabled only when there is a positive credit sum.
                    rbSofort.IsEnabled = true;
                }
                else lblSummeGut.Content = "";
                if (dLas > 0)
                    lblSummeLas.Content = MibelixProcs.FormatBetragOut(dLas) + "EUR";
                else lblSummeLas.Content = "";
                dtAm.SelectedDate = dDate;
                if (dDate <= DateTime.Now)
                    rbSofort.IsChecked = true;
                if (sLasTyp != "")
                {
                    rbLas.IsChecked = true;
                    // COR1 maps to index 2, B2B to index 1, and CORE or any other non-empty
                    // type to index 0, matching the order in which rbSammel_Click and
                    // rbEinzel_Click fill cbTyp.
                    if (sLasTyp == "COR1")
                        cbTyp.SelectedIndex = 2;
                    else if (sLasTyp == "B2B")
                        cbTyp.SelectedIndex = 1;
                    else
                        cbTyp.SelectedIndex = 0;

                }
            }
        }
        /// <summary>
        /// Reruns the handlers for the current check states so that the combo box items and enabled
        /// panels match values that were set from code.
        /// </summary>
        public void DoClicks()
        {
            if (rbGut.IsChecked.Value)
                rbGut_Click(null, null);
            if (rbSammel.IsChecked.Value)
                rbSammel_Click(null, null);
            if (chkMultiPay.IsChecked.Value)
                chkMultiPay_Click(null, null);

        }

        private void SaveSettings()
        {
        }
        /// <summary>
        /// Maps the collective/single choice and the cbTyp index to an order code. For example,
        /// single with index 1 gives HKBSE. Index 0, or no selection (-1), falls to the last
        /// branch.
        /// </summary>
        private string GetKennung()
        {
            if (rbSammel.IsChecked.Value)
            {
                if (cbTyp.SelectedIndex == 2)
                    return "HKDMC";
                else if (cbTyp.SelectedIndex == 1)
                    return "HKBME";
                else
                    return "HKDME";
            }
            else
            {
                if (cbTyp.SelectedIndex == 2)
                    return "HKDSC";
                else if (cbTyp.SelectedIndex == 1)
                    return "HKBSE";
                else
                    return "HKDSE";
            }
        }

        /// <summary>
        /// Panel visibility is set from gOptions when the grid loads. OnLoad and Plausi later test
        /// these visibilities to decide which controls count.
        /// </summary>
        private void grd_Loaded(object sender, RoutedEventArgs e)
        {
            spSaldo.Visibility = Global.gOptions.Saldo ? Visibility.Visible : Visibility.Collapsed;
            spProfil.Visibility = Global.gOptions.Profil ? Visibility.Visible : Visibility.Collapsed;
            spDate.Visibility = Global.gOptions.ShowDate ? Visibility.Visible : Visibility.Collapsed;
            spSumme.Visibility = Global.gOptions.Summe ? Visibility.Visible : Visibility.Collapsed;
            spGutLast.Visibility = Global.gOptions.GutLast? Visibility.Visible : Visibility.Collapsed;
            spSammelEinz.Visibility = Global.gOptions.Sammel ? Visibility.Visible : Visibility.Collapsed;
            spZahlSend.Visibility = Global.gOptions.ZuAuftraege ? Visibility.Visible : Visibility.Collapsed;
            spTyp.Visibility = Global.gOptions.Typ > 0 ? Visibility.Visible : Visibility.Collapsed;

        }
        /// <summary>
        /// Returns false when the box is unchecked or the name is blank; the blank case also shows
        /// a message. Otherwise the trimmed name is passed to the SaveProfile of gfrmImport.fe.
        /// </summary>
        private bool SaveProfile()
        {   
            string profil;
            
            if (!chkProfil.IsChecked.Value)
                return false;
            else
            {
                profil = txtProfil.Text.Trim();
                if (profil == "")
                {
                    MessageBox.Show("Bitte eine Name der Profil eingeben",
                        "Profil speichern", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    Global.gfrmImport.fe.SaveProfile(profil);
                    return true;
                }
            }
        }
        /// <summary>
        /// The target path is txtCopy's text joined directly with the file name, so that text needs
        /// a trailing separator: "X:\Ablage\" + "a.xml". Existing copies are overwritten. With the
        /// list collapsed, one file from txtDatei is copied. Otherwise GetFilename(i) is read until
        /// it returns an empty string.
        /// </summary>
        private void CopyImportFiles()
        {
            int i = 0;
            string sFilename = "";
            string fileName="";
            string sCopy= Global.gfrmImport.d.txtCopy.Text;
            if (Global.gfrmImport.d.lstBox.Visibility == Visibility.Collapsed)
            {
                sFilename = Global.gfrmImport.d.txtDatei.Text;
                fileName = System.IO.Path.GetFileName(sFilename);
                System.IO.File.Copy(sFilename,sCopy+fileName , true);

            }
            else
            {
                while ((sFilename = Global.gfrmImport.d.GetFilename(i)) != "")
                {
                    fileName = System.IO.Path.GetFileName(sFilename);
                    System.IO.File.Copy(sFilename, sCopy+fileName, true);
                    i++;
                }
            }

        }
        /// <summary>
        /// The test here runs the other way from CopyImportFiles: a visible list deletes each
        /// listed file, and otherwise the file page's Filename is deleted rather than txtDatei's
        /// text.
        /// </summary>
        public void DeleteImportFiles()

        {int i = 0;
            string sFilename = "";
            if (Global.gfrmImport.d.lstBox.Visibility == Visibility.Visible)
            {
                while ((sFilename = Global.gfrmImport.d.GetFilename(i)) != "")
                {
                    System.IO.File.Delete(sFilename);
                    i++;
                }
            }
            else
            {
                System.IO.File.Delete(Global.gfrmImport.d.Filename);
            }

        }
        /// <summary>
        /// The items are rebuilt and the previous index restored, so switching between collective
        /// and single keeps the chosen Basis/Firmen/COR1 position. Only collective orders enable
        /// the name fields.
        /// </summary>
        private void rbSammel_Click(object sender, RoutedEventArgs e)
        {
            int selIndex = cbTyp.SelectedIndex;
            cbTyp.Items.Clear();
            cbTyp.Items.Add("SEPA-Basis Sammellastschrift");
            cbTyp.Items.Add("SEPA-Firmen Sammellastschrift");
            cbTyp.Items.Add("SEPA-COR1 Sammellastschrift");
            cbTyp.SelectedIndex = selIndex;
            lblName.IsEnabled = true;
            txtSammelName.IsEnabled = true;
        }

        /// <summary>
        /// Loads the single-debit labels in the same order as rbSammel_Click, so an index keeps its
        /// meaning across both lists and in GetKennung.
        /// </summary>
        private void rbEinzel_Click(object sender, RoutedEventArgs e)
        {
            int selIndex = cbTyp.SelectedIndex;
            cbTyp.Items.Clear();
            cbTyp.Items.Add("SEPA-Basis Lastschrift");
            cbTyp.Items.Add("SEPA-Firmen Lastschrift");
            cbTyp.Items.Add("SEPA-COR1 Lastschrift");
            cbTyp.SelectedIndex = selIndex;
            lblName.IsEnabled = false;
            txtSammelName.IsEnabled = false;
        }

        private void rbGut_Click(object sender, RoutedEventArgs e)
        {
            spTyp.IsEnabled = false;
            rbSofort.IsEnabled = true;
            rbDate.IsEnabled = true;
        }

        /// <summary>
        /// Debits cannot run immediately, so rbSofort is disabled and the dated choice is forced.
        /// </summary>
        private void rbLas_Click(object sender, RoutedEventArgs e)
        {
            spTyp.IsEnabled = true;
            rbSofort.IsEnabled = false;
            rbDate.IsChecked = true;
        }

        /// <summary>
        /// MultiPay disables the collective/single, date and sent-flag controls. The type panel
        /// stays enabled only without MultiPay and with debit selected.
        /// </summary>
        private void chkMultiPay_Click(object sender, RoutedEventArgs e)
        {
            spSammelEinz.IsEnabled = !chkMultiPay.IsChecked.Value;
            spDate.IsEnabled = !chkMultiPay.IsChecked.Value;
            chkZahlSend.IsEnabled = !chkMultiPay.IsChecked.Value;
            spTyp.IsEnabled = !chkMultiPay.IsChecked.Value && rbLas.IsChecked.Value;
        }

        private void img_MouseUp(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("Falls in Ihren Importdaten kein laufender Saldo mitgeliefert wird, können Sie hier einen Anfangssaldo erfassen." + 
                Environment.NewLine + "Dieser sollte vor dem zeitlich ersten Umsatz liegen, der eingelesen wird oder bereits vorhanden ist.","Anfangssaldo",MessageBoxButton.OK);
        }

        /// <summary>
        /// The click logic is skipped while Global.gfrmImport is still null, for example when
        /// Checked is raised before the import form has been assigned.
        /// </summary>
        private void rbLas_Checked(object sender, RoutedEventArgs e)
        {
            if (Global.gfrmImport != null)
                rbLas_Click(sender, e);
        }

        private void rbGut_Checked(object sender, RoutedEventArgs e)
        {
            if (Global.gfrmImport != null)
                rbGut_Click(sender, e);

        }
    }

    /// <summary>
    /// Turns a row number into an alternating background brush: even rows use gVerlauf1 and odd
    /// rows use gVerlauf2.
    /// </summary>
    public class CellColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo info)
        {
            try
            {
                short row = 0;
                // A value that does not parse as a short yields null. A null value or a colour
                // string shorter than six characters throws, and the catch then returns a
                // transparent brush.
                if (short.TryParse(value.ToString(), out row))
                {
                    string sColor = "";
                    Color color = default(Color);
                    if ((row + 2) % 2 == 0)
                        sColor = Global.gVerlauf1;
                    else
                        sColor = Global.gVerlauf2;
                    // The last six characters are read as blue, green, red from left to right. For
                    // example, "#FF8040" gives red 0x40, green 0x80 and blue 0xFF.
                    int len = sColor.Length;
                    int red = int.Parse(sColor.Substring(len - 2), NumberStyles.HexNumber);
                    int green = int.Parse(sColor.Substring(len - 4, 2), NumberStyles.HexNumber);
                    int blue = int.Parse(sColor.Substring(len - 6, 2), NumberStyles.HexNumber);
                    color = Color.FromRgb((byte)red, (byte)green, (byte)blue);
                    return new SolidColorBrush(color);
                }
                return null;
            }
            catch
            {
                return new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            }
        }

        /// <summary>
        /// The binding is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo info)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True maps to black and false to red. Convert.ToBoolean turns null into false, so a missing
    /// value is also shown in red.
    /// </summary>
    public class StatusToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (System.Convert.ToBoolean(value))
                return Brushes.Black;
            else
                return Brushes.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// One row of a preview grid with generic column texts and validation flags.
    /// </summary>
    public class clsVorschau : INotifyPropertyChanged
    {
        private bool _isChecked = false;

        /// <summary>
        /// Only this property raises PropertyChanged, so only a bound check box sees changes made
        /// in code. Changing the other properties after binding does not refresh the grid.
        /// </summary>
        public bool isChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnChanged("isChecked");
            }
        }
        public bool isIBANOK { get; set; }
        public bool isBICOK { get; set; }
        public bool isMandatOK { get; set; }
        public string Spalte1 { get; set; }
        public string Spalte2 { get; set; }
        public string Spalte3 { get; set; }
        public string Spalte4 { get; set; }
        public string Spalte5 { get; set; }
        public string Spalte6 { get; set; }
        public string Spalte7 { get; set; }
        public string Spalte8 { get; set; }
        public string Spalte9 { get; set; }
        public string Spalte10 { get; set; }
        public string Spalte11 { get; set; }
        public string Spalte12 { get; set; }
        public string Spalte13 { get; set; }
        public string Spalte14 { get; set; }
        public string Spalte15 { get; set; }
        public string Spalte16 { get; set; }
        public int ID { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
