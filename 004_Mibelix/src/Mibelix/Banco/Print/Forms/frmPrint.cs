/*
 * Modal print dialog that collects printer, margins, page range, copies, collation and duplex
 * choices, then writes them into the PrintDocument owned by the frmPrintPreview that opened it.
 * Per-printer margins and duplex choices are loaded through PrinterOptionsHandler whenever a list
 * item is selected and saved again when Print is clicked. Nothing reaches the document's
 * PrinterSettings until cmdPrint_Click passes CheckPlausi. That check also fills PageRange as a
 * side effect, so PageRange is cleared first on every attempt.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using Mibelix.Banco.Print.Properties;

using Mibelix.Banco.Print.PrinterOptions;

namespace Mibelix.Banco.Print.Forms
{
	internal class frmPrint : System.Windows.Forms.Form
	{
		/// <summary>
		/// Source of PrintDocument, PrintDirector and CurrentPage; set only by the frmPrintPreview
		/// constructor, so the parameterless constructor alone leaves those members unusable.
		/// </summary>
		frmPrintPreview m_PrintPreview;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList ImageList1;
		private System.Windows.Forms.Panel Panel1;
		private System.Windows.Forms.GroupBox GroupBox1;
		private System.Windows.Forms.ListView LvwPrinters;
		private System.Windows.Forms.GroupBox GroupBox2;
		private System.Windows.Forms.Label Label1;
		private System.Windows.Forms.GroupBox GroupBox3;
		private System.Windows.Forms.Label Label2;
		private System.Windows.Forms.Label Label3;
		private System.Windows.Forms.Label Label4;
		private System.Windows.Forms.Label Label5;
		private System.Windows.Forms.Label Label6;
		private System.Windows.Forms.CheckBox chkCollate;
		private System.Windows.Forms.RadioButton optSomePages;
		private System.Windows.Forms.RadioButton optAllPages;
		private System.Windows.Forms.Button cmdPageSettings;
		private System.Windows.Forms.RadioButton optSelection;
		private System.Windows.Forms.Button cmdPrint;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.TextBox txtSomePages;
		private System.Windows.Forms.PictureBox picCollateTrue;
		internal System.Windows.Forms.PictureBox picCollateFalse;
		private System.Windows.Forms.NumericUpDown nudMarginLeft;
		private System.Windows.Forms.NumericUpDown nudMarginRight;
		private System.Windows.Forms.NumericUpDown nudCopies;
		private System.Windows.Forms.Button cmdPrinterSettings;
		private System.Windows.Forms.GroupBox grpDuplex;
		private System.Windows.Forms.RadioButton optKurzeSeite;
		private System.Windows.Forms.RadioButton optLangeSeite;
		private System.Windows.Forms.CheckBox chkDuplex;
		
		/// <summary>
		/// Backing flags for AllowSelection and AllowSomePages; their setters also enable the
		/// matching radio button.
		/// </summary>
		bool m_AllowSelection = false;
		bool m_AllowSomePages = false;

        /// <summary>
        /// Stays null when construction in Init throws, and every load and save checks for null, so
        /// the dialog then works without remembered options.
        /// </summary>
        private PrinterOptionsHandler _pOptHdl = null;
		
		public frmPrint()
		{
            
			// Controls must exist before the images are assigned and before Init fills the printer
			// list.
			InitializeComponent();
            //HACK load collate images due to resource bug
            try
            {
                picCollateTrue.Image = Properties.Resources.printer_collate;
                picCollateFalse.Image = Properties.Resources.printer_not_collate;
            }
            catch (Exception ex)
            {
            }

			Init();
		}
		
		internal frmPrint(frmPrintPreview form)
            : this()
		{
			m_PrintPreview = form;
		}
		
		internal bool AllowSelection
		{
			get
			{
				return m_AllowSelection;
			}
			set
			{
				m_AllowSelection = value;
				optSelection.Enabled = value;
			}
		}
		
		internal bool AllowSomePages
		{
			get
			{
				return m_AllowSomePages;
			}
			set
			{
				m_AllowSomePages = value;
				optSomePages.Enabled = value;
			}
		}
		
		internal PrintDocumentEx PrintDocument
		{
			get
			{
				return m_PrintPreview.PrintDocument;
			}
		}
		
		internal PrintDirector PrintDirector
		{
			get
			{
				return m_PrintPreview.PrintDirector;
			}
		}
		
		private int MarginLeft
		{
			get
			{
				return (int) nudMarginLeft.Value;
			}
			set
			{
				nudMarginLeft.Value = value;
			}
		}
		
		/// <summary>
		/// Reads and writes nudMarginRight, the spin box labelled as the top margin; cmdPrint_Click
		/// uses it for Margins.Top.
		/// </summary>
		private int MarginTop
		{
			get
			{
				return (int) nudMarginRight.Value;
			}
			set
			{
                nudMarginRight.Value = value;
			}
		}
		
		/// <summary>
		/// The getter indexes SelectedItems[0], which throws when no printer is selected. The
		/// setter compares names case-insensitively and selects every match; with MultiSelect off,
		/// the last match stays selected, and an unknown name selects nothing.
		/// </summary>
		private string SelectedPrinter
		{
			get
			{
				return LvwPrinters.SelectedItems[0].Text;
			}
			set
			{
				foreach (ListViewItem i in LvwPrinters.Items)
				{
					if (i.Text.ToUpper() == value.ToUpper())
					{
						i.Focused = true;
						i.Selected = true;
						i.EnsureVisible();
					}
				}
			}
		}
		
		/// <summary>
		/// Falls back to SomePages when neither All nor Selection is checked.
		/// </summary>
		private PrintRange PrintRange
		{
			get
			{
				if (optAllPages.Checked)
					return PrintRange.AllPages;
				else if (optSelection.Checked)
					return PrintRange.Selection;
				else
					return PrintRange.SomePages;
			}
			set
			{
				switch (value)
				{
					case PrintRange.AllPages :
						optAllPages.Checked = true;
						break;
					case PrintRange.Selection :
						optSelection.Checked = true;
						break;
					case PrintRange.SomePages :
						optSomePages.Checked = true;
						break;
				}
			}
		}
		
		private string SomePages
		{
			get
			{
				return txtSomePages.Text;
			}
			set
			{
				txtSomePages.Text = value;
			}
		}
		
		private short Copies
		{
			get
			{
				return (short) nudCopies.Value;
			}
			set
			{
				nudCopies.Value = value;
			}
		}
		
		private bool Collate
		{
			get
			{
				return chkCollate.Checked;
			}
			set
			{
				chkCollate.Checked = value;
			}
		}
		
		
		private void DlgPrint_Load(System.Object sender, System.EventArgs e)
		{
			SelectedPrinter = new PrinterSettingsEx().PrinterName;
		}
		
		/// <summary>
		/// Without a selected printer the click does nothing. Otherwise it validates, stores the
		/// options for this printer, applies margins and settings to the shared document, and
		/// closes with OK.
		/// </summary>
		private void cmdPrint_Click(System.Object sender, System.EventArgs e)
		{
			if (LvwPrinters.SelectedItems.Count == 0)
				return;
			// CheckPlausi and CheckSomePages append to PageRange, so without this clear a second
			// attempt after a failed validation would keep the earlier entries.
			PrintDocument.PrinterSettings.PageRange.Clear();
			if (CheckPlausi())
			{
                //save options via printeroptions class
                PrinterOption pOpt = new PrinterOption();
                pOpt.Name = this.SelectedPrinter;
                pOpt.MarginLeft = (int)this.nudMarginLeft.Value;
                pOpt.MarginRight = (int)this.nudMarginRight.Value;
                pOpt.Duplex = this.chkDuplex.Checked;
                pOpt.DuplexOverLongSide = this.optLangeSeite.Checked;

                if (_pOptHdl != null)
                    _pOptHdl.savePrinterOption(pOpt);
                try
                {
                    if (_pOptHdl != null)
                        _pOptHdl.saveAllPrinterOptions();
                }
                catch (Exception ex)
                {
                    // A failed save only resets the handler's stored state; printing continues.
                    PrinterOptionsHandler.clear();
                }
				
				// The spin boxes hold millimetres, Margins hundredths of an inch.
				PrintDocument.DefaultPageSettings.Margins.Left = PrinterUnitConvert.Convert(MarginLeft * 10, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
				PrintDocument.DefaultPageSettings.Margins.Top = PrinterUnitConvert.Convert(MarginTop * 10, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
				
				PrintDocument.PrinterSettings.PrinterName = SelectedPrinter;
				PrintDocument.PrinterSettings.PrintRange = PrintRange;
				PrintDocument.PrinterSettings.SomePages = SomePages;
				PrintDocument.PrinterSettings.Copies = Copies;
				PrintDocument.PrinterSettings.Collate = Collate;

                //only set options if checkbox is enabled
                if (chkDuplex.Enabled && chkDuplex.Checked)
                {
                    PrintDocument.PrinterSettings.Duplex = (optLangeSeite.Checked ? Duplex.Vertical : Duplex.Horizontal);
                }
                else if (chkDuplex.Enabled)
                {
                    PrintDocument.PrinterSettings.Duplex = Duplex.Simplex;
                }

				DialogResult = DialogResult.OK;
				Close();
			}
		}
		private void cmdCancel_Click(System.Object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		/// <summary>
		/// Opens the standard page setup on the shared document with paper and printer choices
		/// only; the designer hides this button.
		/// </summary>
		private void cmdPageSettings_Click(System.Object sender, System.EventArgs e)
		{
			System.Windows.Forms.PageSetupDialog dlg;
			dlg = new System.Windows.Forms.PageSetupDialog();
			dlg.ShowNetwork = true;
			dlg.AllowMargins = false;
			dlg.AllowOrientation = false;
			dlg.AllowPaper = true;
			dlg.AllowPrinter = true;
			dlg.Document = PrintDocument;
			dlg.ShowDialog();
		}
		private void txtCopies_ValueChanged(System.Object sender, System.EventArgs e)
		{
			// Collation matters only for more than one copy, so the checkbox is disabled at one
			// copy.
			chkCollate.Enabled = Copies > 1;
		}
		private void chkCollate_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			
			// Both pictures sit at the same location, so exactly one is shown at a time.
			if (chkCollate.Checked)
			{
				picCollateTrue.Visible = true;
				picCollateFalse.Visible = false;
			}
			else
			{
				picCollateFalse.Visible = true;
				picCollateTrue.Visible = false;
			}
		}
		private void optSomePages_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			// This handler runs on both checking and unchecking, so the text box is enabled or
			// disabled to match the current range.
			txtSomePages.Enabled = PrintRange == PrintRange.SomePages;
			txtSomePages.Focus();
		}
		
		
		private void Init()
		{
            this.Icon = Properties.Resources.MIBELIX_BANCO_7;
			//HACK load printer images due to resource bug
            try
            {                
                // Image index 0 of this list is the icon given to every printer item below.
                ImageList1.Images.Add(Properties.Resources.printer);
            }
            catch (Exception ex)
            {
            }

            //init pOptionsHandler
            try
            {
                this._pOptHdl = new PrinterOptionsHandler();
            }
            catch (Exception ex)
            {
                PrinterOptionsHandler.clear();
            }

			
			foreach (string strPrinter in PrinterSettings.InstalledPrinters)
				LvwPrinters.Items.Add(strPrinter, 0);
		}
		/// <summary>
		/// Returns false only for an invalid SomePages text. In that case it shows a message and
		/// selects the text for correction. The other ranges always pass and add their pages to
		/// PageRange.
		/// </summary>
		private bool CheckPlausi()
		{
			bool functionReturnValue = true;
			if (PrintRange == PrintRange.SomePages)
			{
				if (!CheckSomePages())
				{
					MessageBox.Show("Die Syntax für den Seitenbereich ist ungültig." + "\r\n" + "Einzelseiten müssen durch Semikola und Seitenbereiche durch Bindestriche getrennt werden." + "\r\n" + "Zum Beispiel: 1;3;5-12", "Title", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtSomePages.Focus();
					txtSomePages.SelectAll();
					functionReturnValue = false;
				}
			}
			else if (PrintRange == PrintRange.AllPages)
			{
				SetAllPages();
			}
			else if (PrintRange == PrintRange.Selection)
			{
				// Selection means the page currently shown in the preview.
				PrintDocument.PrinterSettings.PageRange.Add(m_PrintPreview.CurrentPage);
			}
			return functionReturnValue;
		}
		/// <summary>
		/// Splits on ';', skips blank parts, and treats a part with a '-' after its first character
		/// as a range. Example "1;3;5-12" adds 1, 3 and 5–12. "12-5" fails on n &gt; m, and "5-"
		/// fails because the empty end is not numeric. Entries added before a failure stay in
		/// PageRange until the next clear.
		/// </summary>
		private bool CheckSomePages()
		{
			try
			{
				string s = SomePages;
				
				string[] aSemicola;
				string strSemicola;
				int i;
				int n;
				int m;
				string strN;
				string strM;
				
				aSemicola = s.Split(';');
				
				foreach (string currentStrSemicola in aSemicola)
				{
					strSemicola = currentStrSemicola;
					if (strSemicola.Trim().Length > 0)
					{
						i = strSemicola.IndexOf('-');
						if (i > 0)
						{
							strN = strSemicola.Substring(0, i);
							strM = strSemicola.Substring(i + 1);
							if (IsNumeric(strN))
								n = int.Parse(strN);
							else
								throw new Exception();
							if (IsNumeric(strM))
								m = int.Parse(strM);
							else
								throw new Exception();
							if (n > m)
								throw new Exception();
							PrintDocument.PrinterSettings.PageRange.Add(n, m);
						}
						else
						{
							if (!IsNumeric(strSemicola))
								throw new Exception();
							PrintDocument.PrinterSettings.PageRange.Add(int.Parse(strSemicola));
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}
		/// <summary>
		/// Accepts anything double.TryParse takes with NumberStyles.Any and the invariant culture.
		/// A value like "1.5" therefore passes here, then int.Parse throws, and CheckSomePages
		/// returns false.
		/// </summary>
		private bool IsNumeric(object Expression)
		{
			bool isNumericRet;
			double dblDummy;
			isNumericRet = double.TryParse(Convert.ToString(Expression), 
                System.Globalization.NumberStyles.Any, 
                System.Globalization.NumberFormatInfo.InvariantInfo, out dblDummy);
			return isNumericRet;
		}
		private void SetAllPages()
		{
			// Adds the full range from 1 to the director's page count.
			PrintDocument.PrinterSettings.PageRange.Add(1, PrintDirector.Pages.Count);
		}

        private void frmPrint_Load(object sender, EventArgs e)
        {
            //initial load default
            try
            {
                // Selecting the default printer raises ItemSelectionChanged, which loads that
                // printer's options. The explicit call then syncs the duplex radio buttons,
                // because setting chkDuplex.Checked to its current value raises no CheckedChanged.
                SelectedPrinter = new PrinterSettings().PrinterName;
                chkDuplex_CheckedChanged(null, System.EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Any exception, including none being selected, is swallowed.
        /// Global.RestorePrinterSettings runs when the selected printer differs from the one last
        /// changed. The name is recorded only when the properties dialog returns true.
        /// </summary>
        private void cmdPrinterSettings_Click(object sender, EventArgs e)
        {
            try
            {
                string sName = this.SelectedPrinter;
                if (sName != Global.ChangedPrinterName)
                    Global.RestorePrinterSettings();
                if (PrinterProperties.OpenPrinterPropertiesDialog(this, sName, ref Global.ChangedPrinter))
                    Global.ChangedPrinterName = sName;
            }
            catch (Exception ex)
            {
            }
        }

        private void LvwPrinters_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                // The document's printer is switched just long enough to read CanDuplex and then
                // restored, so the real printer choice is applied only in cmdPrint_Click.
                string sOldName = PrintDocument.PrinterSettings.PrinterName;
                PrintDocument.PrinterSettings.PrinterName = this.SelectedPrinter;
                grpDuplex.Enabled = PrintDocument.PrinterSettings.CanDuplex;
                PrintDocument.PrinterSettings.PrinterName = sOldName;

                //load options if found for this printer
                PrinterOption pOpt = (null != _pOptHdl) ? _pOptHdl.getPrinterOption(this.SelectedPrinter) : null;
                if (null != pOpt)
                {// option found
                    this.nudMarginLeft.Value = pOpt.MarginLeft;
                    this.nudMarginRight.Value = pOpt.MarginRight;
                    //apply duplex settings
                    this.chkDuplex.Checked = pOpt.Duplex;
                    this.optLangeSeite.Checked = pOpt.DuplexOverLongSide;
                    this.optKurzeSeite.Checked = !this.optLangeSeite.Checked;
                }
                else
                {// no option found, use defaults
                    // Defaults for a printer without stored options: 10 mm margins, no duplex,
                    // long-side turning.
                    this.nudMarginLeft.Value = new decimal(10);
                    this.nudMarginRight.Value = new decimal(10);

                    this.chkDuplex.Checked = false;
                    this.optLangeSeite.Checked = true;
                }
            }
        }

        private void chkDuplex_CheckedChanged(object sender, EventArgs e)
        {
            // The turning direction can be chosen only while duplex is checked.
            this.optKurzeSeite.Enabled = this.chkDuplex.Checked;
            this.optLangeSeite.Enabled = this.chkDuplex.Checked;
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Initial state: All pages selected, one copy, collate checked but
		/// disabled, page text box disabled, margins 10 mm, and the page setup button hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
			this.Panel1 = new System.Windows.Forms.Panel();
			this.grpDuplex = new System.Windows.Forms.GroupBox();
			this.optKurzeSeite = new System.Windows.Forms.RadioButton();
			this.optLangeSeite = new System.Windows.Forms.RadioButton();
			this.chkDuplex = new System.Windows.Forms.CheckBox();
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.cmdPrinterSettings = new System.Windows.Forms.Button();
			this.nudMarginRight = new System.Windows.Forms.NumericUpDown();
			this.nudMarginLeft = new System.Windows.Forms.NumericUpDown();
			this.cmdPageSettings = new System.Windows.Forms.Button();
			this.Label6 = new System.Windows.Forms.Label();
			this.Label5 = new System.Windows.Forms.Label();
			this.Label4 = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.LvwPrinters = new System.Windows.Forms.ListView();
			this.GroupBox3 = new System.Windows.Forms.GroupBox();
			this.nudCopies = new System.Windows.Forms.NumericUpDown();
			this.chkCollate = new System.Windows.Forms.CheckBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.picCollateTrue = new System.Windows.Forms.PictureBox();
			this.picCollateFalse = new System.Windows.Forms.PictureBox();
			this.GroupBox2 = new System.Windows.Forms.GroupBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.txtSomePages = new System.Windows.Forms.TextBox();
			this.optSomePages = new System.Windows.Forms.RadioButton();
			this.optSelection = new System.Windows.Forms.RadioButton();
			this.optAllPages = new System.Windows.Forms.RadioButton();
			this.cmdPrint = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.Panel1.SuspendLayout();
			this.grpDuplex.SuspendLayout();
			this.GroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMarginRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMarginLeft)).BeginInit();
			this.GroupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCopies)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picCollateTrue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picCollateFalse)).BeginInit();
			this.GroupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// ImageList1
			// 
			this.ImageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ImageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// Panel1
			// 
			this.Panel1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Panel1.Controls.Add(this.grpDuplex);
			this.Panel1.Controls.Add(this.GroupBox1);
			this.Panel1.Controls.Add(this.GroupBox3);
			this.Panel1.Controls.Add(this.GroupBox2);
			this.Panel1.Location = new System.Drawing.Point(8, 8);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(440, 420);
			this.Panel1.TabIndex = 1;
			// 
			// grpDuplex
			// 
			this.grpDuplex.Controls.Add(this.optKurzeSeite);
			this.grpDuplex.Controls.Add(this.optLangeSeite);
			this.grpDuplex.Controls.Add(this.chkDuplex);
			this.grpDuplex.Location = new System.Drawing.Point(16, 347);
			this.grpDuplex.Name = "grpDuplex";
			this.grpDuplex.Size = new System.Drawing.Size(407, 60);
			this.grpDuplex.TabIndex = 4;
			this.grpDuplex.TabStop = false;
			this.grpDuplex.Text = "         ";
			// 
			// optKurzeSeite
			// 
			this.optKurzeSeite.AutoSize = true;
			this.optKurzeSeite.Location = new System.Drawing.Point(224, 25);
			this.optKurzeSeite.Name = "optKurzeSeite";
			this.optKurzeSeite.Size = new System.Drawing.Size(162, 17);
			this.optKurzeSeite.TabIndex = 2;
			this.optKurzeSeite.Text = "Blatt über kurze Seite drehen";
			this.optKurzeSeite.UseVisualStyleBackColor = true;
			// 
			// optLangeSeite
			// 
			this.optLangeSeite.AutoSize = true;
			this.optLangeSeite.Checked = true;
			this.optLangeSeite.Location = new System.Drawing.Point(11, 25);
			this.optLangeSeite.Name = "optLangeSeite";
			this.optLangeSeite.Size = new System.Drawing.Size(162, 17);
			this.optLangeSeite.TabIndex = 1;
			this.optLangeSeite.TabStop = true;
			this.optLangeSeite.Text = "Blatt über lange Seite drehen";
			this.optLangeSeite.UseVisualStyleBackColor = true;
			// 
			// chkDuplex
			// 
			this.chkDuplex.AutoSize = true;
			this.chkDuplex.Location = new System.Drawing.Point(11, 0);
			this.chkDuplex.Name = "chkDuplex";
			this.chkDuplex.Size = new System.Drawing.Size(155, 17);
			this.chkDuplex.TabIndex = 0;
			this.chkDuplex.Text = "Beidseitig drucken (Duplex)";
			this.chkDuplex.UseVisualStyleBackColor = true;
			this.chkDuplex.CheckedChanged += new System.EventHandler(this.chkDuplex_CheckedChanged);
			// 
			// GroupBox1
			// 
			this.GroupBox1.Controls.Add(this.cmdPrinterSettings);
			this.GroupBox1.Controls.Add(this.nudMarginRight);
			this.GroupBox1.Controls.Add(this.nudMarginLeft);
			this.GroupBox1.Controls.Add(this.cmdPageSettings);
			this.GroupBox1.Controls.Add(this.Label6);
			this.GroupBox1.Controls.Add(this.Label5);
			this.GroupBox1.Controls.Add(this.Label4);
			this.GroupBox1.Controls.Add(this.Label3);
			this.GroupBox1.Controls.Add(this.LvwPrinters);
			this.GroupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBox1.Location = new System.Drawing.Point(16, 8);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new System.Drawing.Size(408, 190);
			this.GroupBox1.TabIndex = 1;
			this.GroupBox1.TabStop = false;
			this.GroupBox1.Text = "Drucker";
			// 
			// cmdPrinterSettings
			// 
			this.cmdPrinterSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdPrinterSettings.Location = new System.Drawing.Point(286, 131);
			this.cmdPrinterSettings.Name = "cmdPrinterSettings";
			this.cmdPrinterSettings.Size = new System.Drawing.Size(112, 23);
			this.cmdPrinterSettings.TabIndex = 13;
			this.cmdPrinterSettings.Text = "Eigenschaften";
			this.cmdPrinterSettings.Click += new System.EventHandler(this.cmdPrinterSettings_Click);
			// 
			// nudMarginRight
			// 
			this.nudMarginRight.Location = new System.Drawing.Point(95, 157);
			this.nudMarginRight.Name = "nudMarginRight";
			this.nudMarginRight.Size = new System.Drawing.Size(48, 20);
			this.nudMarginRight.TabIndex = 12;
			this.nudMarginRight.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// nudMarginLeft
			// 
			this.nudMarginLeft.Location = new System.Drawing.Point(95, 131);
			this.nudMarginLeft.Name = "nudMarginLeft";
			this.nudMarginLeft.Size = new System.Drawing.Size(48, 20);
			this.nudMarginLeft.TabIndex = 11;
			this.nudMarginLeft.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// cmdPageSettings
			// 
			this.cmdPageSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdPageSettings.Location = new System.Drawing.Point(286, 153);
			this.cmdPageSettings.Name = "cmdPageSettings";
			this.cmdPageSettings.Size = new System.Drawing.Size(112, 23);
			this.cmdPageSettings.TabIndex = 8;
			this.cmdPageSettings.Text = "Seite einrichten";
			this.cmdPageSettings.Visible = false;
			this.cmdPageSettings.Click += new System.EventHandler(this.cmdPageSettings_Click);
			// 
			// Label6
			// 
			this.Label6.Location = new System.Drawing.Point(149, 156);
			this.Label6.Name = "Label6";
			this.Label6.Size = new System.Drawing.Size(24, 20);
			this.Label6.TabIndex = 6;
			this.Label6.Text = "mm";
			this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Label5
			// 
			this.Label5.Location = new System.Drawing.Point(149, 129);
			this.Label5.Name = "Label5";
			this.Label5.Size = new System.Drawing.Size(24, 20);
			this.Label5.TabIndex = 5;
			this.Label5.Text = "mm";
			this.Label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Label4
			// 
			this.Label4.Location = new System.Drawing.Point(16, 156);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(80, 20);
			this.Label4.TabIndex = 2;
			this.Label4.Text = "Oberer Rand:";
			this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Label3
			// 
			this.Label3.Location = new System.Drawing.Point(16, 129);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(80, 20);
			this.Label3.TabIndex = 1;
			this.Label3.Text = "&Linker Rand:";
			this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LvwPrinters
			// 
			this.LvwPrinters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.LvwPrinters.HideSelection = false;
			this.LvwPrinters.LargeImageList = this.ImageList1;
			this.LvwPrinters.Location = new System.Drawing.Point(11, 18);
			this.LvwPrinters.MultiSelect = false;
			this.LvwPrinters.Name = "LvwPrinters";
			this.LvwPrinters.Size = new System.Drawing.Size(387, 104);
			this.LvwPrinters.TabIndex = 0;
			this.LvwPrinters.UseCompatibleStateImageBehavior = false;
			this.LvwPrinters.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.LvwPrinters_ItemSelectionChanged);
			// 
			// GroupBox3
			// 
			this.GroupBox3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.GroupBox3.Controls.Add(this.nudCopies);
			this.GroupBox3.Controls.Add(this.chkCollate);
			this.GroupBox3.Controls.Add(this.Label2);
			this.GroupBox3.Controls.Add(this.picCollateTrue);
			this.GroupBox3.Controls.Add(this.picCollateFalse);
			this.GroupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBox3.Location = new System.Drawing.Point(240, 204);
			this.GroupBox3.Name = "GroupBox3";
			this.GroupBox3.Size = new System.Drawing.Size(184, 137);
			this.GroupBox3.TabIndex = 3;
			this.GroupBox3.TabStop = false;
			this.GroupBox3.Text = "Exemplare";
			// 
			// nudCopies
			// 
			this.nudCopies.Location = new System.Drawing.Point(78, 26);
			this.nudCopies.Name = "nudCopies";
			this.nudCopies.Size = new System.Drawing.Size(36, 20);
			this.nudCopies.TabIndex = 5;
			this.nudCopies.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudCopies.ValueChanged += new System.EventHandler(this.txtCopies_ValueChanged);
			// 
			// chkCollate
			// 
			this.chkCollate.Checked = true;
			this.chkCollate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCollate.Enabled = false;
			this.chkCollate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkCollate.Location = new System.Drawing.Point(27, 52);
			this.chkCollate.Name = "chkCollate";
			this.chkCollate.Size = new System.Drawing.Size(65, 16);
			this.chkCollate.TabIndex = 3;
			this.chkCollate.Text = "S&ortieren";
			this.chkCollate.CheckedChanged += new System.EventHandler(this.chkCollate_CheckedChanged);
			// 
			// Label2
			// 
			this.Label2.Location = new System.Drawing.Point(24, 24);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(48, 20);
			this.Label2.TabIndex = 0;
			this.Label2.Text = "An&zahl:";
			this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// picCollateTrue
			// 
			this.picCollateTrue.Image = Properties.Resources.printer_collate;
			this.picCollateTrue.Location = new System.Drawing.Point(27, 84);
			this.picCollateTrue.Name = "picCollateTrue";
			this.picCollateTrue.Size = new System.Drawing.Size(97, 46);
			this.picCollateTrue.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picCollateTrue.TabIndex = 2;
			this.picCollateTrue.TabStop = false;
			// 
			// picCollateFalse
			// 
			this.picCollateFalse.Image = Properties.Resources.printer_not_collate;
			this.picCollateFalse.Location = new System.Drawing.Point(27, 84);
			this.picCollateFalse.Name = "picCollateFalse";
			this.picCollateFalse.Size = new System.Drawing.Size(105, 48);
			this.picCollateFalse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picCollateFalse.TabIndex = 4;
			this.picCollateFalse.TabStop = false;
			this.picCollateFalse.Visible = false;
			// 
			// GroupBox2
			// 
			this.GroupBox2.Controls.Add(this.Label1);
			this.GroupBox2.Controls.Add(this.txtSomePages);
			this.GroupBox2.Controls.Add(this.optSomePages);
			this.GroupBox2.Controls.Add(this.optSelection);
			this.GroupBox2.Controls.Add(this.optAllPages);
			this.GroupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBox2.Location = new System.Drawing.Point(16, 204);
			this.GroupBox2.Name = "GroupBox2";
			this.GroupBox2.Size = new System.Drawing.Size(210, 137);
			this.GroupBox2.TabIndex = 2;
			this.GroupBox2.TabStop = false;
			this.GroupBox2.Text = "Seitenbereich";
			// 
			// Label1
			// 
			this.Label1.Location = new System.Drawing.Point(8, 88);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(200, 40);
			this.Label1.TabIndex = 4;
			this.Label1.Text = "Einzelseiten müssen durch Semikola und Seitenbereiche durch Bindestriche getrennt werden, wie z.B.: 1;3;5-12";
			// 
			// txtSomePages
			// 
			this.txtSomePages.Enabled = false;
			this.txtSomePages.Location = new System.Drawing.Point(72, 59);
			this.txtSomePages.Name = "txtSomePages";
			this.txtSomePages.Size = new System.Drawing.Size(133, 20);
			this.txtSomePages.TabIndex = 3;
			// 
			// optSomePages
			// 
			this.optSomePages.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optSomePages.Location = new System.Drawing.Point(8, 61);
			this.optSomePages.Name = "optSomePages";
			this.optSomePages.Size = new System.Drawing.Size(56, 16);
			this.optSomePages.TabIndex = 2;
			this.optSomePages.Text = "&Seiten:";
			this.optSomePages.CheckedChanged += new System.EventHandler(this.optSomePages_CheckedChanged);
			// 
			// optSelection
			// 
			this.optSelection.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optSelection.Location = new System.Drawing.Point(8, 40);
			this.optSelection.Name = "optSelection";
			this.optSelection.Size = new System.Drawing.Size(88, 16);
			this.optSelection.TabIndex = 1;
			this.optSelection.Text = "A&ktuelle Seite";
			// 
			// optAllPages
			// 
			this.optAllPages.Checked = true;
			this.optAllPages.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.optAllPages.Location = new System.Drawing.Point(8, 21);
			this.optAllPages.Name = "optAllPages";
			this.optAllPages.Size = new System.Drawing.Size(45, 16);
			this.optAllPages.TabIndex = 0;
			this.optAllPages.TabStop = true;
			this.optAllPages.Text = "&Alles";
			// 
			// cmdPrint
			// 
			this.cmdPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdPrint.Location = new System.Drawing.Point(280, 444);
			this.cmdPrint.Name = "cmdPrint";
			this.cmdPrint.Size = new System.Drawing.Size(80, 23);
			this.cmdPrint.TabIndex = 2;
			this.cmdPrint.Text = "&Drucken";
			this.cmdPrint.Click += new System.EventHandler(this.cmdPrint_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(368, 444);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(80, 23);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Abbrechen";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// frmPrint
			// 
			this.AcceptButton = this.cmdPrint;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(456, 477);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdPrint);
			this.Controls.Add(this.Panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPrint";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Drucken";
			this.Load += new System.EventHandler(this.frmPrint_Load);
			this.Panel1.ResumeLayout(false);
			this.grpDuplex.ResumeLayout(false);
			this.grpDuplex.PerformLayout();
			this.GroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudMarginRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMarginLeft)).EndInit();
			this.GroupBox3.ResumeLayout(false);
			this.GroupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCopies)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picCollateTrue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picCollateFalse)).EndInit();
			this.GroupBox2.ResumeLayout(false);
			this.GroupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
