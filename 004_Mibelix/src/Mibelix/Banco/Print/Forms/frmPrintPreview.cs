/*
 * Shows a print preview for the pages a PrintDirector builds from its blocks, with a checkbox tree
 * of those blocks, a page list and a scrollable preview control, and exports the same pages to a
 * printer, PDF, image files, the clipboard or a word processor. The constructor that takes the
 * director runs first, then the Load handler builds the tree, creates the pages and attaches the
 * one shared PrintDocumentEx to the preview. Every output path reuses that document: it sets
 * PrintTo, PageRange, PrintFile and PrintController, then calls Print, and PrintPage draws one
 * director page per call, stepping m_CurrentPage through the page range. Ticking tree nodes only
 * changes Block.Visible or Picture.Enabled; pages are rebuilt only when the refresh button runs
 * RefreshPreview. On close, tree states are written back to the director's XML settings file and
 * window layout and zoom go to the application settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

using Mibelix.Banco.Print;
using Mibelix.Banco.Print.Renderer;
using Mibelix.Banco.Print.Objects;
using Mibelix.Banco.Print.PrintControllers;


namespace Mibelix.Banco.Print.Forms
{
	/// <summary>
	/// The form is internal and is normally built through the constructor that takes a
	/// PrintDirector, which chains to the parameterless one.
	/// </summary>
	internal class frmPrintPreview : Form
	{
		/// <summary>
		/// Win32 call used after a word-processor transfer to bring this window back to the front
		/// before its confirmation message box is shown.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);
		
		/// <summary>
		/// The components container owns the timer tim, which is created with it in
		/// InitializeComponent, so disposing the container stops and releases that timer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Builds the control layout. panelStatus, pnlFunctions and cmdTest start hidden,
		/// panelStatus floats over the preview in the right split panel, and KeyPreview lets the
		/// form's KeyDown handler see keys before the focused control. The ribbon images and texts
		/// such as the page and block counters are placeholders that InitRibbon and the status
		/// handlers replace at run time.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.treeNavi = new System.Windows.Forms.TreeView();
			this.pnlFunctions = new System.Windows.Forms.Panel();
			this.grpErläuterungen = new System.Windows.Forms.GroupBox();
			this.cmdErlOff = new System.Windows.Forms.Button();
			this.cmdErlOn = new System.Windows.Forms.Button();
			this.grpAlle = new System.Windows.Forms.GroupBox();
			this.cmdAllOff = new System.Windows.Forms.Button();
			this.cmdAllOn = new System.Windows.Forms.Button();
			this.lblFunctions = new System.Windows.Forms.Label();
			this.cmdAktualisieren = new System.Windows.Forms.Button();
			this.cmdTest = new System.Windows.Forms.Button();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.listSeiten = new System.Windows.Forms.ListBox();
			this.panelStatus = new System.Windows.Forms.Panel();
			this.lblSpacer = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lblStatus1 = new System.Windows.Forms.Label();
			this.lblStatus2 = new System.Windows.Forms.Label();
			this.preview = new System.Windows.Forms.ScrollablePrintPreviewControl();
			this.ribbon1 = new System.Windows.Forms.Ribbon();
			this.ribbonLabelSeiten = new System.Windows.Forms.RibbonLabel();
			this.ribbonTabStart = new System.Windows.Forms.RibbonTab();
			this.ribbonPanelSeiten = new System.Windows.Forms.RibbonPanel();
			this.ribbonButtonFirstPage = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonPreviousPage = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonNextPage = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonLastPage = new System.Windows.Forms.RibbonButton();
			this.ribbonPanelAusgabe = new System.Windows.Forms.RibbonPanel();
			this.ribbonButtonAusgabeDrucker = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonAusgabePdf = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonAusgabePdfLock = new System.Windows.Forms.RibbonButton();
			this.ribbonPanelAnsicht = new System.Windows.Forms.RibbonPanel();
			this.ribbonButtonSingelPage = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonTwoPages = new System.Windows.Forms.RibbonButton();
			this.ribbonPanelZoom = new System.Windows.Forms.RibbonPanel();
			this.ribbonButtonZoomAuto = new System.Windows.Forms.RibbonButton();
			this.ribbonHostTrackBar = new System.Windows.Forms.RibbonHost();
			this.ribbonPanelClose = new System.Windows.Forms.RibbonPanel();
			this.ribbonButtonClose = new System.Windows.Forms.RibbonButton();
			this.ribbonTabBilder = new System.Windows.Forms.RibbonTab();
			this.ribbonPanelAusgabeBildDatei = new System.Windows.Forms.RibbonPanel();
			this.ribbonButtonImageJPG = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonImageBMP = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonImagePNG = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonImageGIF = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonImageTIF = new System.Windows.Forms.RibbonButton();
			this.ribbonSeparator2 = new System.Windows.Forms.RibbonSeparator();
			this.ribbonButtonImageClipboard = new System.Windows.Forms.RibbonButton();
			this.ribbonTabTextver = new System.Windows.Forms.RibbonTab();
			this.ribbonPanelTextverarbeitung = new System.Windows.Forms.RibbonPanel();
			this.ribbonButtonTextverExisting = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonTextverNew = new System.Windows.Forms.RibbonButton();
			this.ribbonTabEmail = new System.Windows.Forms.RibbonTab();
			this.ribbonPanelMailAnhang = new System.Windows.Forms.RibbonPanel();
			this.ribbonButtonEmailPDF = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonEmailPdfLock = new System.Windows.Forms.RibbonButton();
			this.ribbonSeparator1 = new System.Windows.Forms.RibbonSeparator();
			this.ribbonButtonEmailJPG = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonEmailBMP = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonEmailPNG = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonEmailGIF = new System.Windows.Forms.RibbonButton();
			this.ribbonButtonEmailTIFF = new System.Windows.Forms.RibbonButton();
			this.tim = new System.Windows.Forms.Timer(this.components);
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.pnlFunctions.SuspendLayout();
			this.grpErläuterungen.SuspendLayout();
			this.grpAlle.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.panelStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 138);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.panelStatus);
			this.splitContainer1.Panel2.Controls.Add(this.preview);
			this.splitContainer1.Size = new System.Drawing.Size(946, 540);
			this.splitContainer1.SplitterDistance = 450;
			this.splitContainer1.TabIndex = 3;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(450, 540);
			this.tabControl1.TabIndex = 1;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.treeNavi);
			this.tabPage1.Controls.Add(this.pnlFunctions);
			this.tabPage1.Controls.Add(this.lblFunctions);
			this.tabPage1.Controls.Add(this.cmdAktualisieren);
			this.tabPage1.Controls.Add(this.cmdTest);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(442, 514);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Hierarchie";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// treeNavi
			// 
			this.treeNavi.CheckBoxes = true;
			this.treeNavi.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeNavi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.treeNavi.HideSelection = false;
			this.treeNavi.Location = new System.Drawing.Point(3, 157);
			this.treeNavi.Name = "treeNavi";
			this.treeNavi.Size = new System.Drawing.Size(436, 329);
			this.treeNavi.TabIndex = 0;
			this.treeNavi.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeNavi_AfterCheck);
			this.treeNavi.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeNavi_AfterSelect);
			// 
			// pnlFunctions
			// 
			this.pnlFunctions.Controls.Add(this.grpErläuterungen);
			this.pnlFunctions.Controls.Add(this.grpAlle);
			this.pnlFunctions.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlFunctions.Location = new System.Drawing.Point(3, 60);
			this.pnlFunctions.Name = "pnlFunctions";
			this.pnlFunctions.Size = new System.Drawing.Size(436, 97);
			this.pnlFunctions.TabIndex = 8;
			this.pnlFunctions.Visible = false;
			// 
			// grpErläuterungen
			// 
			this.grpErläuterungen.Controls.Add(this.cmdErlOff);
			this.grpErläuterungen.Controls.Add(this.cmdErlOn);
			this.grpErläuterungen.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpErläuterungen.Location = new System.Drawing.Point(0, 47);
			this.grpErläuterungen.Name = "grpErläuterungen";
			this.grpErläuterungen.Padding = new System.Windows.Forms.Padding(7, 3, 7, 3);
			this.grpErläuterungen.Size = new System.Drawing.Size(436, 47);
			this.grpErläuterungen.TabIndex = 6;
			this.grpErläuterungen.TabStop = false;
			this.grpErläuterungen.Text = "Alle Erläuterungen";
			this.grpErläuterungen.Resize += new System.EventHandler(this.grpErläuterungen_Resize);
			// 
			// cmdErlOff
			// 
			this.cmdErlOff.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdErlOff.Location = new System.Drawing.Point(324, 16);
			this.cmdErlOff.Name = "cmdErlOff";
			this.cmdErlOff.Size = new System.Drawing.Size(105, 28);
			this.cmdErlOff.TabIndex = 1;
			this.cmdErlOff.Text = "abwählen";
			this.cmdErlOff.UseVisualStyleBackColor = true;
			this.cmdErlOff.Click += new System.EventHandler(this.cmdErlOff_Click);
			// 
			// cmdErlOn
			// 
			this.cmdErlOn.Dock = System.Windows.Forms.DockStyle.Left;
			this.cmdErlOn.Location = new System.Drawing.Point(7, 16);
			this.cmdErlOn.Name = "cmdErlOn";
			this.cmdErlOn.Size = new System.Drawing.Size(105, 28);
			this.cmdErlOn.TabIndex = 0;
			this.cmdErlOn.Text = "anwählen";
			this.cmdErlOn.UseVisualStyleBackColor = true;
			this.cmdErlOn.Click += new System.EventHandler(this.cmdErlOn_Click);
			// 
			// grpAlle
			// 
			this.grpAlle.Controls.Add(this.cmdAllOff);
			this.grpAlle.Controls.Add(this.cmdAllOn);
			this.grpAlle.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpAlle.Location = new System.Drawing.Point(0, 0);
			this.grpAlle.Name = "grpAlle";
			this.grpAlle.Padding = new System.Windows.Forms.Padding(7, 3, 7, 3);
			this.grpAlle.Size = new System.Drawing.Size(436, 47);
			this.grpAlle.TabIndex = 5;
			this.grpAlle.TabStop = false;
			this.grpAlle.Text = "Alle Einträge";
			this.grpAlle.Resize += new System.EventHandler(this.grpAlle_Resize);
			// 
			// cmdAllOff
			// 
			this.cmdAllOff.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdAllOff.Location = new System.Drawing.Point(324, 16);
			this.cmdAllOff.Name = "cmdAllOff";
			this.cmdAllOff.Size = new System.Drawing.Size(105, 28);
			this.cmdAllOff.TabIndex = 1;
			this.cmdAllOff.Text = "abwählen";
			this.cmdAllOff.UseVisualStyleBackColor = true;
			this.cmdAllOff.Click += new System.EventHandler(this.cmdAllOff_Click);
			// 
			// cmdAllOn
			// 
			this.cmdAllOn.Dock = System.Windows.Forms.DockStyle.Left;
			this.cmdAllOn.Location = new System.Drawing.Point(7, 16);
			this.cmdAllOn.Name = "cmdAllOn";
			this.cmdAllOn.Size = new System.Drawing.Size(105, 28);
			this.cmdAllOn.TabIndex = 0;
			this.cmdAllOn.Text = "anwählen";
			this.cmdAllOn.UseVisualStyleBackColor = true;
			this.cmdAllOn.Click += new System.EventHandler(this.cmdAllOn_Click);
			// 
			// lblFunctions
			// 
			this.lblFunctions.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblFunctions.Image = global::Mibelix.Banco.Print.Properties.Resources.functions_down;
			this.lblFunctions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblFunctions.Location = new System.Drawing.Point(3, 33);
			this.lblFunctions.Name = "lblFunctions";
			this.lblFunctions.Size = new System.Drawing.Size(436, 27);
			this.lblFunctions.TabIndex = 7;
			this.lblFunctions.Text = "Zusatzfunktionen";
			this.lblFunctions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblFunctions.Click += new System.EventHandler(this.lblFunctions_Click);
			// 
			// cmdAktualisieren
			// 
			this.cmdAktualisieren.Dock = System.Windows.Forms.DockStyle.Top;
			this.cmdAktualisieren.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cmdAktualisieren.Location = new System.Drawing.Point(3, 3);
			this.cmdAktualisieren.Name = "cmdAktualisieren";
			this.cmdAktualisieren.Size = new System.Drawing.Size(436, 30);
			this.cmdAktualisieren.TabIndex = 4;
			this.cmdAktualisieren.Text = "Aktualisieren";
			this.cmdAktualisieren.UseVisualStyleBackColor = true;
			this.cmdAktualisieren.Click += new System.EventHandler(this.cmdAktualisieren_Click);
			// 
			// cmdTest
			// 
			this.cmdTest.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.cmdTest.Location = new System.Drawing.Point(3, 486);
			this.cmdTest.Name = "cmdTest";
			this.cmdTest.Size = new System.Drawing.Size(436, 25);
			this.cmdTest.TabIndex = 3;
			this.cmdTest.Text = "button1";
			this.cmdTest.UseVisualStyleBackColor = true;
			this.cmdTest.Visible = false;
			this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.listSeiten);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(442, 514);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Seiten";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// listSeiten
			// 
			this.listSeiten.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listSeiten.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.listSeiten.FormattingEnabled = true;
			this.listSeiten.ItemHeight = 15;
			this.listSeiten.Location = new System.Drawing.Point(3, 3);
			this.listSeiten.Name = "listSeiten";
			this.listSeiten.Size = new System.Drawing.Size(436, 508);
			this.listSeiten.TabIndex = 2;
			this.listSeiten.SelectedIndexChanged += new System.EventHandler(this.listSeiten_SelectedIndexChanged);
			// 
			// panelStatus
			// 
			this.panelStatus.BackColor = System.Drawing.Color.White;
			this.panelStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelStatus.Controls.Add(this.lblSpacer);
			this.panelStatus.Controls.Add(this.progressBar1);
			this.panelStatus.Controls.Add(this.lblStatus1);
			this.panelStatus.Controls.Add(this.lblStatus2);
			this.panelStatus.Location = new System.Drawing.Point(32, 25);
			this.panelStatus.Name = "panelStatus";
			this.panelStatus.Size = new System.Drawing.Size(290, 101);
			this.panelStatus.TabIndex = 2;
			this.panelStatus.Visible = false;
			// 
			// lblSpacer
			// 
			this.lblSpacer.BackColor = System.Drawing.SystemColors.Highlight;
			this.lblSpacer.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSpacer.Location = new System.Drawing.Point(0, 41);
			this.lblSpacer.Name = "lblSpacer";
			this.lblSpacer.Size = new System.Drawing.Size(288, 2);
			this.lblSpacer.TabIndex = 4;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(29, 72);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(243, 13);
			this.progressBar1.TabIndex = 3;
			// 
			// lblStatus1
			// 
			this.lblStatus1.BackColor = System.Drawing.Color.Transparent;
			this.lblStatus1.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblStatus1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblStatus1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblStatus1.Location = new System.Drawing.Point(0, 0);
			this.lblStatus1.Name = "lblStatus1";
			this.lblStatus1.Size = new System.Drawing.Size(288, 41);
			this.lblStatus1.TabIndex = 0;
			this.lblStatus1.Text = "Daten werden aufbereitet\r\nBitte warten...";
			this.lblStatus1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblStatus2
			// 
			this.lblStatus2.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblStatus2.Location = new System.Drawing.Point(0, 50);
			this.lblStatus2.Name = "lblStatus2";
			this.lblStatus2.Size = new System.Drawing.Size(290, 19);
			this.lblStatus2.TabIndex = 2;
			this.lblStatus2.Text = "Block 1 von 100";
			this.lblStatus2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// preview
			// 
			this.preview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.preview.Location = new System.Drawing.Point(0, 0);
			this.preview.Name = "preview";
			this.preview.Size = new System.Drawing.Size(492, 540);
			this.preview.TabIndex = 1;
			// 
			// ribbon1
			// 
			this.ribbon1.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ribbon1.Location = new System.Drawing.Point(0, 0);
			this.ribbon1.Margin = new System.Windows.Forms.Padding(100);
			this.ribbon1.Minimized = false;
			this.ribbon1.Name = "ribbon1";
			// 
			// 
			// 
			this.ribbon1.OrbDropDown.BorderRoundness = 8;
			this.ribbon1.OrbDropDown.Location = new System.Drawing.Point(0, 0);
			this.ribbon1.OrbDropDown.Name = "";
			this.ribbon1.OrbDropDown.Size = new System.Drawing.Size(527, 447);
			this.ribbon1.OrbDropDown.TabIndex = 0;
			this.ribbon1.OrbImage = null;
			this.ribbon1.OrbVisible = false;
			// 
			// 
			// 
			this.ribbon1.QuickAcessToolbar.AltKey = null;
			this.ribbon1.QuickAcessToolbar.CheckedGroup = null;
			this.ribbon1.QuickAcessToolbar.DropDownButtonVisible = false;
			this.ribbon1.QuickAcessToolbar.Image = null;
			this.ribbon1.QuickAcessToolbar.Items.Add(this.ribbonLabelSeiten);
			this.ribbon1.QuickAcessToolbar.Tag = null;
			this.ribbon1.QuickAcessToolbar.Text = null;
			this.ribbon1.QuickAcessToolbar.ToolTip = null;
			this.ribbon1.QuickAcessToolbar.ToolTipTitle = null;
			this.ribbon1.QuickAcessToolbar.Value = null;
			this.ribbon1.Size = new System.Drawing.Size(946, 138);
			this.ribbon1.TabIndex = 2;
			this.ribbon1.Tabs.Add(this.ribbonTabStart);
			this.ribbon1.Tabs.Add(this.ribbonTabBilder);
			this.ribbon1.Tabs.Add(this.ribbonTabTextver);
			this.ribbon1.Tabs.Add(this.ribbonTabEmail);
			this.ribbon1.TabSpacing = 6;
			this.ribbon1.Text = "ribbon1";
			// 
			// ribbonLabelSeiten
			// 
			this.ribbonLabelSeiten.AltKey = null;
			this.ribbonLabelSeiten.CheckedGroup = null;
			this.ribbonLabelSeiten.Image = null;
			this.ribbonLabelSeiten.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
			this.ribbonLabelSeiten.Tag = null;
			this.ribbonLabelSeiten.Text = "Seite 1 von 15";
			this.ribbonLabelSeiten.ToolTip = null;
			this.ribbonLabelSeiten.ToolTipTitle = null;
			this.ribbonLabelSeiten.Value = null;
			// 
			// ribbonTabStart
			// 
			this.ribbonTabStart.Panels.Add(this.ribbonPanelSeiten);
			this.ribbonTabStart.Panels.Add(this.ribbonPanelAusgabe);
			this.ribbonTabStart.Panels.Add(this.ribbonPanelAnsicht);
			this.ribbonTabStart.Panels.Add(this.ribbonPanelZoom);
			this.ribbonTabStart.Panels.Add(this.ribbonPanelClose);
			this.ribbonTabStart.Tag = null;
			this.ribbonTabStart.Text = "Start";
			// 
			// ribbonPanelSeiten
			// 
			this.ribbonPanelSeiten.ButtonMoreEnabled = false;
			this.ribbonPanelSeiten.ButtonMoreVisible = false;
			this.ribbonPanelSeiten.Items.Add(this.ribbonButtonFirstPage);
			this.ribbonPanelSeiten.Items.Add(this.ribbonButtonPreviousPage);
			this.ribbonPanelSeiten.Items.Add(this.ribbonButtonNextPage);
			this.ribbonPanelSeiten.Items.Add(this.ribbonButtonLastPage);
			this.ribbonPanelSeiten.Tag = null;
			this.ribbonPanelSeiten.Text = "Seitenauswahl";
			// 
			// ribbonButtonFirstPage
			// 
			this.ribbonButtonFirstPage.AltKey = null;
			this.ribbonButtonFirstPage.CheckedGroup = null;
			this.ribbonButtonFirstPage.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonFirstPage.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonFirstPage.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonFirstPage.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonFirstPage.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonFirstPage.Tag = null;
			this.ribbonButtonFirstPage.Text = "Erste Seite";
			this.ribbonButtonFirstPage.ToolTip = null;
			this.ribbonButtonFirstPage.ToolTipTitle = null;
			this.ribbonButtonFirstPage.Value = null;
			this.ribbonButtonFirstPage.Click += new System.EventHandler(this.ribbonButtonFirstPage_Click);
			// 
			// ribbonButtonPreviousPage
			// 
			this.ribbonButtonPreviousPage.AltKey = null;
			this.ribbonButtonPreviousPage.CheckedGroup = null;
			this.ribbonButtonPreviousPage.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonPreviousPage.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonPreviousPage.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonPreviousPage.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonPreviousPage.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonPreviousPage.Tag = null;
			this.ribbonButtonPreviousPage.Text = "Vorherige Seite";
			this.ribbonButtonPreviousPage.ToolTip = null;
			this.ribbonButtonPreviousPage.ToolTipTitle = null;
			this.ribbonButtonPreviousPage.Value = null;
			this.ribbonButtonPreviousPage.Click += new System.EventHandler(this.ribbonButtonPreviousPage_Click);
			// 
			// ribbonButtonNextPage
			// 
			this.ribbonButtonNextPage.AltKey = null;
			this.ribbonButtonNextPage.CheckedGroup = null;
			this.ribbonButtonNextPage.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonNextPage.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonNextPage.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonNextPage.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonNextPage.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonNextPage.Tag = null;
			this.ribbonButtonNextPage.Text = "Nächste Seite";
			this.ribbonButtonNextPage.ToolTip = null;
			this.ribbonButtonNextPage.ToolTipTitle = null;
			this.ribbonButtonNextPage.Value = null;
			this.ribbonButtonNextPage.Click += new System.EventHandler(this.ribbonButtonNextPage_Click);
			// 
			// ribbonButtonLastPage
			// 
			this.ribbonButtonLastPage.AltKey = null;
			this.ribbonButtonLastPage.CheckedGroup = null;
			this.ribbonButtonLastPage.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonLastPage.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonLastPage.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonLastPage.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonLastPage.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonLastPage.Tag = null;
			this.ribbonButtonLastPage.Text = "Letzte Seite";
			this.ribbonButtonLastPage.ToolTip = null;
			this.ribbonButtonLastPage.ToolTipTitle = null;
			this.ribbonButtonLastPage.Value = null;
			this.ribbonButtonLastPage.Click += new System.EventHandler(this.ribbonButtonLastPage_Click);
			// 
			// ribbonPanelAusgabe
			// 
			this.ribbonPanelAusgabe.ButtonMoreEnabled = false;
			this.ribbonPanelAusgabe.ButtonMoreVisible = false;
			this.ribbonPanelAusgabe.Items.Add(this.ribbonButtonAusgabeDrucker);
			this.ribbonPanelAusgabe.Items.Add(this.ribbonButtonAusgabePdf);
			this.ribbonPanelAusgabe.Items.Add(this.ribbonButtonAusgabePdfLock);
			this.ribbonPanelAusgabe.Tag = null;
			this.ribbonPanelAusgabe.Text = "Ausgabe";
			// 
			// ribbonButtonAusgabeDrucker
			// 
			this.ribbonButtonAusgabeDrucker.AltKey = null;
			this.ribbonButtonAusgabeDrucker.CheckedGroup = null;
			this.ribbonButtonAusgabeDrucker.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonAusgabeDrucker.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonAusgabeDrucker.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonAusgabeDrucker.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonAusgabeDrucker.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonAusgabeDrucker.Tag = null;
			this.ribbonButtonAusgabeDrucker.Text = "Drucken";
			this.ribbonButtonAusgabeDrucker.ToolTip = null;
			this.ribbonButtonAusgabeDrucker.ToolTipTitle = null;
			this.ribbonButtonAusgabeDrucker.Value = null;
			this.ribbonButtonAusgabeDrucker.Click += new System.EventHandler(this.ribbonButtonAusgabeDrucker_Click);
			// 
			// ribbonButtonAusgabePdf
			// 
			this.ribbonButtonAusgabePdf.AltKey = null;
			this.ribbonButtonAusgabePdf.CheckedGroup = null;
			this.ribbonButtonAusgabePdf.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonAusgabePdf.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonAusgabePdf.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonAusgabePdf.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonAusgabePdf.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonAusgabePdf.Tag = null;
			this.ribbonButtonAusgabePdf.Text = "PDF";
			this.ribbonButtonAusgabePdf.ToolTip = null;
			this.ribbonButtonAusgabePdf.ToolTipTitle = null;
			this.ribbonButtonAusgabePdf.Value = null;
			this.ribbonButtonAusgabePdf.Click += new System.EventHandler(this.ribbonButtonAusgabePdf_Click);
			// 
			// ribbonButtonAusgabePdfLock
			// 
			this.ribbonButtonAusgabePdfLock.AltKey = null;
			this.ribbonButtonAusgabePdfLock.CheckedGroup = null;
			this.ribbonButtonAusgabePdfLock.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonAusgabePdfLock.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonAusgabePdfLock.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonAusgabePdfLock.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonAusgabePdfLock.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonAusgabePdfLock.Tag = null;
			this.ribbonButtonAusgabePdfLock.Text = "PDF";
			this.ribbonButtonAusgabePdfLock.ToolTip = null;
			this.ribbonButtonAusgabePdfLock.ToolTipTitle = null;
			this.ribbonButtonAusgabePdfLock.Value = null;
			this.ribbonButtonAusgabePdfLock.Click += new System.EventHandler(this.ribbonButtonAusgabePdfLock_Click);
			// 
			// ribbonPanelAnsicht
			// 
			this.ribbonPanelAnsicht.ButtonMoreEnabled = false;
			this.ribbonPanelAnsicht.ButtonMoreVisible = false;
			this.ribbonPanelAnsicht.Items.Add(this.ribbonButtonSingelPage);
			this.ribbonPanelAnsicht.Items.Add(this.ribbonButtonTwoPages);
			this.ribbonPanelAnsicht.Tag = null;
			this.ribbonPanelAnsicht.Text = "Ansicht";
			// 
			// ribbonButtonSingelPage
			// 
			this.ribbonButtonSingelPage.AltKey = null;
			this.ribbonButtonSingelPage.Checked = true;
			this.ribbonButtonSingelPage.CheckedGroup = "A";
			this.ribbonButtonSingelPage.CheckOnClick = true;
			this.ribbonButtonSingelPage.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonSingelPage.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonSingelPage.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonSingelPage.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonSingelPage.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonSingelPage.Tag = null;
			this.ribbonButtonSingelPage.Text = "Eine Seite";
			this.ribbonButtonSingelPage.ToolTip = null;
			this.ribbonButtonSingelPage.ToolTipTitle = null;
			this.ribbonButtonSingelPage.Value = null;
			this.ribbonButtonSingelPage.Click += new System.EventHandler(this.ribbonButtonSingelPage_Click);
			// 
			// ribbonButtonTwoPages
			// 
			this.ribbonButtonTwoPages.AltKey = null;
			this.ribbonButtonTwoPages.CheckedGroup = "A";
			this.ribbonButtonTwoPages.CheckOnClick = true;
			this.ribbonButtonTwoPages.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonTwoPages.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonTwoPages.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonTwoPages.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonTwoPages.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonTwoPages.Tag = null;
			this.ribbonButtonTwoPages.Text = "Zwei Seiten";
			this.ribbonButtonTwoPages.ToolTip = null;
			this.ribbonButtonTwoPages.ToolTipTitle = null;
			this.ribbonButtonTwoPages.Value = null;
			this.ribbonButtonTwoPages.Click += new System.EventHandler(this.ribbonButtonTwoPages_Click);
			// 
			// ribbonPanelZoom
			// 
			this.ribbonPanelZoom.ButtonMoreEnabled = false;
			this.ribbonPanelZoom.ButtonMoreVisible = false;
			this.ribbonPanelZoom.Items.Add(this.ribbonButtonZoomAuto);
			this.ribbonPanelZoom.Items.Add(this.ribbonHostTrackBar);
			this.ribbonPanelZoom.Tag = null;
			this.ribbonPanelZoom.Text = "Zoom";
			// 
			// ribbonButtonZoomAuto
			// 
			this.ribbonButtonZoomAuto.AltKey = null;
			this.ribbonButtonZoomAuto.CheckedGroup = null;
			this.ribbonButtonZoomAuto.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonZoomAuto.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonZoomAuto.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonZoomAuto.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonZoomAuto.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonZoomAuto.Tag = null;
			this.ribbonButtonZoomAuto.Text = "Auto Größe";
			this.ribbonButtonZoomAuto.ToolTip = null;
			this.ribbonButtonZoomAuto.ToolTipTitle = null;
			this.ribbonButtonZoomAuto.Value = null;
			this.ribbonButtonZoomAuto.Click += new System.EventHandler(this.ribbonButtonZoomAuto_Click);
			// 
			// ribbonHostTrackBar
			// 
			this.ribbonHostTrackBar.AltKey = null;
			this.ribbonHostTrackBar.CheckedGroup = null;
			this.ribbonHostTrackBar.HostedControl = null;
			this.ribbonHostTrackBar.Image = null;
			this.ribbonHostTrackBar.Tag = null;
			this.ribbonHostTrackBar.Text = null;
			this.ribbonHostTrackBar.ToolTip = null;
			this.ribbonHostTrackBar.ToolTipTitle = null;
			this.ribbonHostTrackBar.Value = null;
			// 
			// ribbonPanelClose
			// 
			this.ribbonPanelClose.ButtonMoreEnabled = false;
			this.ribbonPanelClose.ButtonMoreVisible = false;
			this.ribbonPanelClose.Items.Add(this.ribbonButtonClose);
			this.ribbonPanelClose.Tag = null;
			this.ribbonPanelClose.Text = "";
			// 
			// ribbonButtonClose
			// 
			this.ribbonButtonClose.AltKey = null;
			this.ribbonButtonClose.CheckedGroup = null;
			this.ribbonButtonClose.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonClose.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonClose.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonClose.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonClose.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonClose.Tag = null;
			this.ribbonButtonClose.Text = "Fenster Schließen";
			this.ribbonButtonClose.ToolTip = null;
			this.ribbonButtonClose.ToolTipTitle = null;
			this.ribbonButtonClose.Value = null;
			this.ribbonButtonClose.Click += new System.EventHandler(this.ribbonButtonClose_Click);
			// 
			// ribbonTabBilder
			// 
			this.ribbonTabBilder.Panels.Add(this.ribbonPanelAusgabeBildDatei);
			this.ribbonTabBilder.Tag = null;
			this.ribbonTabBilder.Text = "Ausgabe als Bilddatei";
			// 
			// ribbonPanelAusgabeBildDatei
			// 
			this.ribbonPanelAusgabeBildDatei.ButtonMoreEnabled = false;
			this.ribbonPanelAusgabeBildDatei.ButtonMoreVisible = false;
			this.ribbonPanelAusgabeBildDatei.Items.Add(this.ribbonButtonImageJPG);
			this.ribbonPanelAusgabeBildDatei.Items.Add(this.ribbonButtonImageBMP);
			this.ribbonPanelAusgabeBildDatei.Items.Add(this.ribbonButtonImagePNG);
			this.ribbonPanelAusgabeBildDatei.Items.Add(this.ribbonButtonImageGIF);
			this.ribbonPanelAusgabeBildDatei.Items.Add(this.ribbonButtonImageTIF);
			this.ribbonPanelAusgabeBildDatei.Items.Add(this.ribbonSeparator2);
			this.ribbonPanelAusgabeBildDatei.Items.Add(this.ribbonButtonImageClipboard);
			this.ribbonPanelAusgabeBildDatei.Tag = null;
			this.ribbonPanelAusgabeBildDatei.Text = "Ausgabe als Bilddatei";
			// 
			// ribbonButtonImageJPG
			// 
			this.ribbonButtonImageJPG.AltKey = null;
			this.ribbonButtonImageJPG.CheckedGroup = null;
			this.ribbonButtonImageJPG.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonImageJPG.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonImageJPG.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageJPG.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageJPG.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonImageJPG.Tag = null;
			this.ribbonButtonImageJPG.Text = "JPG";
			this.ribbonButtonImageJPG.ToolTip = null;
			this.ribbonButtonImageJPG.ToolTipTitle = null;
			this.ribbonButtonImageJPG.Value = null;
			this.ribbonButtonImageJPG.Click += new System.EventHandler(this.ribbonButtonImageJPG_Click);
			// 
			// ribbonButtonImageBMP
			// 
			this.ribbonButtonImageBMP.AltKey = null;
			this.ribbonButtonImageBMP.CheckedGroup = null;
			this.ribbonButtonImageBMP.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonImageBMP.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonImageBMP.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageBMP.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageBMP.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonImageBMP.Tag = null;
			this.ribbonButtonImageBMP.Text = "BMP";
			this.ribbonButtonImageBMP.ToolTip = null;
			this.ribbonButtonImageBMP.ToolTipTitle = null;
			this.ribbonButtonImageBMP.Value = null;
			this.ribbonButtonImageBMP.Click += new System.EventHandler(this.ribbonButtonImageBMP_Click);
			// 
			// ribbonButtonImagePNG
			// 
			this.ribbonButtonImagePNG.AltKey = null;
			this.ribbonButtonImagePNG.CheckedGroup = null;
			this.ribbonButtonImagePNG.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonImagePNG.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonImagePNG.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImagePNG.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImagePNG.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonImagePNG.Tag = null;
			this.ribbonButtonImagePNG.Text = "PNG";
			this.ribbonButtonImagePNG.ToolTip = null;
			this.ribbonButtonImagePNG.ToolTipTitle = null;
			this.ribbonButtonImagePNG.Value = null;
			this.ribbonButtonImagePNG.Click += new System.EventHandler(this.ribbonButtonImagePNG_Click);
			// 
			// ribbonButtonImageGIF
			// 
			this.ribbonButtonImageGIF.AltKey = null;
			this.ribbonButtonImageGIF.CheckedGroup = null;
			this.ribbonButtonImageGIF.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonImageGIF.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonImageGIF.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageGIF.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageGIF.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonImageGIF.Tag = null;
			this.ribbonButtonImageGIF.Text = "GIF";
			this.ribbonButtonImageGIF.ToolTip = null;
			this.ribbonButtonImageGIF.ToolTipTitle = null;
			this.ribbonButtonImageGIF.Value = null;
			this.ribbonButtonImageGIF.Click += new System.EventHandler(this.ribbonButtonImageGIF_Click);
			// 
			// ribbonButtonImageTIF
			// 
			this.ribbonButtonImageTIF.AltKey = null;
			this.ribbonButtonImageTIF.CheckedGroup = null;
			this.ribbonButtonImageTIF.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonImageTIF.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonImageTIF.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageTIF.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageTIF.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonImageTIF.Tag = null;
			this.ribbonButtonImageTIF.Text = "TIFF";
			this.ribbonButtonImageTIF.ToolTip = null;
			this.ribbonButtonImageTIF.ToolTipTitle = null;
			this.ribbonButtonImageTIF.Value = null;
			this.ribbonButtonImageTIF.Click += new System.EventHandler(this.ribbonButtonImageTIF_Click);
			// 
			// ribbonSeparator2
			// 
			this.ribbonSeparator2.AltKey = null;
			this.ribbonSeparator2.CheckedGroup = null;
			this.ribbonSeparator2.Image = null;
			this.ribbonSeparator2.Tag = null;
			this.ribbonSeparator2.Text = null;
			this.ribbonSeparator2.ToolTip = null;
			this.ribbonSeparator2.ToolTipTitle = null;
			this.ribbonSeparator2.Value = null;
			// 
			// ribbonButtonImageClipboard
			// 
			this.ribbonButtonImageClipboard.AltKey = null;
			this.ribbonButtonImageClipboard.CheckedGroup = null;
			this.ribbonButtonImageClipboard.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonImageClipboard.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonImageClipboard.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageClipboard.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonImageClipboard.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonImageClipboard.Tag = null;
			this.ribbonButtonImageClipboard.Text = "Zwischenablage aktuelle Seite";
			this.ribbonButtonImageClipboard.ToolTip = null;
			this.ribbonButtonImageClipboard.ToolTipTitle = null;
			this.ribbonButtonImageClipboard.Value = null;
			this.ribbonButtonImageClipboard.Click += new System.EventHandler(this.ribbonButtonImageClipboard_Click);
			// 
			// ribbonTabTextver
			// 
			this.ribbonTabTextver.Panels.Add(this.ribbonPanelTextverarbeitung);
			this.ribbonTabTextver.Tag = null;
			this.ribbonTabTextver.Text = "In Textverarbeitung übertragen";
			// 
			// ribbonPanelTextverarbeitung
			// 
			this.ribbonPanelTextverarbeitung.ButtonMoreVisible = false;
			this.ribbonPanelTextverarbeitung.Items.Add(this.ribbonButtonTextverExisting);
			this.ribbonPanelTextverarbeitung.Items.Add(this.ribbonButtonTextverNew);
			this.ribbonPanelTextverarbeitung.Tag = null;
			this.ribbonPanelTextverarbeitung.Text = "In Textverarbeitung übertragen";
			// 
			// ribbonButtonTextverExisting
			// 
			this.ribbonButtonTextverExisting.AltKey = null;
			this.ribbonButtonTextverExisting.CheckedGroup = null;
			this.ribbonButtonTextverExisting.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonTextverExisting.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonTextverExisting.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonTextverExisting.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonTextverExisting.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonTextverExisting.Tag = null;
			this.ribbonButtonTextverExisting.Text = "In aktuelles   Dokument";
			this.ribbonButtonTextverExisting.ToolTip = null;
			this.ribbonButtonTextverExisting.ToolTipTitle = null;
			this.ribbonButtonTextverExisting.Value = null;
			this.ribbonButtonTextverExisting.Click += new System.EventHandler(this.ribbonButtonTextverExisting_Click);
			// 
			// ribbonButtonTextverNew
			// 
			this.ribbonButtonTextverNew.AltKey = null;
			this.ribbonButtonTextverNew.CheckedGroup = null;
			this.ribbonButtonTextverNew.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonTextverNew.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonTextverNew.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonTextverNew.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonTextverNew.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonTextverNew.Tag = null;
			this.ribbonButtonTextverNew.Text = "In neues Dokument";
			this.ribbonButtonTextverNew.ToolTip = null;
			this.ribbonButtonTextverNew.ToolTipTitle = null;
			this.ribbonButtonTextverNew.Value = null;
			this.ribbonButtonTextverNew.Click += new System.EventHandler(this.ribbonButtonTextverNew_Click);
			// 
			// ribbonTabEmail
			// 
			this.ribbonTabEmail.Panels.Add(this.ribbonPanelMailAnhang);
			this.ribbonTabEmail.Tag = null;
			this.ribbonTabEmail.Text = "Ausgabe als E-Mail versenden";
			// 
			// ribbonPanelMailAnhang
			// 
			this.ribbonPanelMailAnhang.ButtonMoreEnabled = false;
			this.ribbonPanelMailAnhang.ButtonMoreVisible = false;
			this.ribbonPanelMailAnhang.Items.Add(this.ribbonButtonEmailPDF);
			this.ribbonPanelMailAnhang.Items.Add(this.ribbonButtonEmailPdfLock);
			this.ribbonPanelMailAnhang.Items.Add(this.ribbonSeparator1);
			this.ribbonPanelMailAnhang.Items.Add(this.ribbonButtonEmailJPG);
			this.ribbonPanelMailAnhang.Items.Add(this.ribbonButtonEmailBMP);
			this.ribbonPanelMailAnhang.Items.Add(this.ribbonButtonEmailPNG);
			this.ribbonPanelMailAnhang.Items.Add(this.ribbonButtonEmailGIF);
			this.ribbonPanelMailAnhang.Items.Add(this.ribbonButtonEmailTIFF);
			this.ribbonPanelMailAnhang.Tag = null;
			this.ribbonPanelMailAnhang.Text = "E-Mail Anhang";
			// 
			// ribbonButtonEmailPDF
			// 
			this.ribbonButtonEmailPDF.AltKey = null;
			this.ribbonButtonEmailPDF.CheckedGroup = null;
			this.ribbonButtonEmailPDF.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonEmailPDF.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonEmailPDF.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailPDF.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailPDF.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonEmailPDF.Tag = null;
			this.ribbonButtonEmailPDF.Text = "PDF";
			this.ribbonButtonEmailPDF.ToolTip = null;
			this.ribbonButtonEmailPDF.ToolTipTitle = null;
			this.ribbonButtonEmailPDF.Value = null;
			this.ribbonButtonEmailPDF.Click += new System.EventHandler(this.ribbonButtonEmailPdf_Click);
			// 
			// ribbonButtonEmailPdfLock
			// 
			this.ribbonButtonEmailPdfLock.AltKey = null;
			this.ribbonButtonEmailPdfLock.CheckedGroup = null;
			this.ribbonButtonEmailPdfLock.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonEmailPdfLock.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonEmailPdfLock.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailPdfLock.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailPdfLock.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonEmailPdfLock.Tag = null;
			this.ribbonButtonEmailPdfLock.Text = "PDF";
			this.ribbonButtonEmailPdfLock.ToolTip = null;
			this.ribbonButtonEmailPdfLock.ToolTipTitle = null;
			this.ribbonButtonEmailPdfLock.Value = null;
			this.ribbonButtonEmailPdfLock.Click += new System.EventHandler(this.ribbonButtonEmailPdfLock_Click);
			// 
			// ribbonSeparator1
			// 
			this.ribbonSeparator1.AltKey = null;
			this.ribbonSeparator1.CheckedGroup = null;
			this.ribbonSeparator1.Image = null;
			this.ribbonSeparator1.Tag = null;
			this.ribbonSeparator1.Text = null;
			this.ribbonSeparator1.ToolTip = null;
			this.ribbonSeparator1.ToolTipTitle = null;
			this.ribbonSeparator1.Value = null;
			// 
			// ribbonButtonEmailJPG
			// 
			this.ribbonButtonEmailJPG.AltKey = null;
			this.ribbonButtonEmailJPG.CheckedGroup = null;
			this.ribbonButtonEmailJPG.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonEmailJPG.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonEmailJPG.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailJPG.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailJPG.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonEmailJPG.Tag = null;
			this.ribbonButtonEmailJPG.Text = "JPG";
			this.ribbonButtonEmailJPG.ToolTip = null;
			this.ribbonButtonEmailJPG.ToolTipTitle = null;
			this.ribbonButtonEmailJPG.Value = null;
			this.ribbonButtonEmailJPG.Click += new System.EventHandler(this.ribbonButtonEmailJPG_Click);
			// 
			// ribbonButtonEmailBMP
			// 
			this.ribbonButtonEmailBMP.AltKey = null;
			this.ribbonButtonEmailBMP.CheckedGroup = null;
			this.ribbonButtonEmailBMP.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonEmailBMP.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonEmailBMP.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailBMP.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailBMP.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonEmailBMP.Tag = null;
			this.ribbonButtonEmailBMP.Text = "BMP";
			this.ribbonButtonEmailBMP.ToolTip = null;
			this.ribbonButtonEmailBMP.ToolTipTitle = null;
			this.ribbonButtonEmailBMP.Value = null;
			this.ribbonButtonEmailBMP.Click += new System.EventHandler(this.ribbonButtonEmailBMP_Click);
			// 
			// ribbonButtonEmailPNG
			// 
			this.ribbonButtonEmailPNG.AltKey = null;
			this.ribbonButtonEmailPNG.CheckedGroup = null;
			this.ribbonButtonEmailPNG.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonEmailPNG.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonEmailPNG.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailPNG.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailPNG.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonEmailPNG.Tag = null;
			this.ribbonButtonEmailPNG.Text = "PNG";
			this.ribbonButtonEmailPNG.ToolTip = null;
			this.ribbonButtonEmailPNG.ToolTipTitle = null;
			this.ribbonButtonEmailPNG.Value = null;
			this.ribbonButtonEmailPNG.Click += new System.EventHandler(this.ribbonButtonEmailPNG_Click);
			// 
			// ribbonButtonEmailGIF
			// 
			this.ribbonButtonEmailGIF.AltKey = null;
			this.ribbonButtonEmailGIF.CheckedGroup = null;
			this.ribbonButtonEmailGIF.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonEmailGIF.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonEmailGIF.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailGIF.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailGIF.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonEmailGIF.Tag = null;
			this.ribbonButtonEmailGIF.Text = "GIF";
			this.ribbonButtonEmailGIF.ToolTip = null;
			this.ribbonButtonEmailGIF.ToolTipTitle = null;
			this.ribbonButtonEmailGIF.Value = null;
			this.ribbonButtonEmailGIF.Click += new System.EventHandler(this.ribbonButtonEmailGIF_Click);
			// 
			// ribbonButtonEmailTIFF
			// 
			this.ribbonButtonEmailTIFF.AltKey = null;
			this.ribbonButtonEmailTIFF.CheckedGroup = null;
			this.ribbonButtonEmailTIFF.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
			this.ribbonButtonEmailTIFF.DropDownArrowSize = new System.Drawing.Size(5, 3);
			this.ribbonButtonEmailTIFF.Image = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailTIFF.SmallImage = global::Mibelix.Banco.Print.Properties.Resources.skully;
			this.ribbonButtonEmailTIFF.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
			this.ribbonButtonEmailTIFF.Tag = null;
			this.ribbonButtonEmailTIFF.Text = "TIFF";
			this.ribbonButtonEmailTIFF.ToolTip = null;
			this.ribbonButtonEmailTIFF.ToolTipTitle = null;
			this.ribbonButtonEmailTIFF.Value = null;
			this.ribbonButtonEmailTIFF.Click += new System.EventHandler(this.ribbonButtonEmailTIFF_Click);
			// 
			// tim
			// 
			this.tim.Interval = 20;
			this.tim.Tick += new System.EventHandler(this.tim_Tick);
			// 
			// frmPrintPreview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(946, 678);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.ribbon1);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(600, 500);
			this.Name = "frmPrintPreview";
			this.Text = "Druckvorschau";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPrintPreview_FormClosing);
			this.Load += new System.EventHandler(this.frmPrintPreview_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.pnlFunctions.ResumeLayout(false);
			this.grpErläuterungen.ResumeLayout(false);
			this.grpAlle.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.panelStatus.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Container that owns tim and disposes it together with the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Preview control showing m_PrintDocument; its StartPage is 0-based and drives the page
		/// list, the ribbon buttons and CurrentPage.
		/// </summary>
		private ScrollablePrintPreviewControl preview;
		private SplitContainer splitContainer1;
		private TreeView treeNavi;
		private Ribbon ribbon1;
		private RibbonTab ribbonTabStart;
		private RibbonPanel ribbonPanelSeiten;
		private RibbonPanel ribbonPanelAusgabe;
		private RibbonPanel ribbonPanelClose;
		private RibbonTab ribbonTabBilder;
		private RibbonLabel ribbonLabelSeiten;
		private RibbonButton ribbonButtonFirstPage;
		private RibbonButton ribbonButtonPreviousPage;
		private RibbonButton ribbonButtonNextPage;
		private RibbonButton ribbonButtonLastPage;
		private RibbonButton ribbonButtonAusgabeDrucker;
		private RibbonButton ribbonButtonAusgabePdf;
		private RibbonButton ribbonButtonClose;
		private RibbonTab ribbonTabEmail;
		private RibbonPanel ribbonPanelAnsicht;
		private RibbonButton ribbonButtonSingelPage;
		private RibbonButton ribbonButtonTwoPages;
		private RibbonPanel ribbonPanelZoom;
		/// <summary>
		/// Its Text holds either "Auto" or a value such as "75 %"; FormClosing reads this text to
		/// decide whether to save -1 or the track bar value as the zoom.
		/// </summary>
		private RibbonHost ribbonHostTrackBar;
		private RibbonPanel ribbonPanelAusgabeBildDatei;
		private RibbonButton ribbonButtonImageJPG;
		private RibbonButton ribbonButtonImageBMP;
		private RibbonButton ribbonButtonImagePNG;
		private RibbonButton ribbonButtonImageGIF;
		private RibbonButton ribbonButtonImageTIF;
		private RibbonPanel ribbonPanelMailAnhang;
		private RibbonButton ribbonButtonEmailBMP;
		private RibbonButton ribbonButtonEmailPNG;
		private RibbonButton ribbonButtonEmailGIF;
		private RibbonButton ribbonButtonEmailTIFF;
		private RibbonButton ribbonButtonEmailJPG;
		private RibbonButton ribbonButtonEmailPDF;
		private RibbonSeparator ribbonSeparator1;
		private RibbonSeparator ribbonSeparator2;
		private RibbonButton ribbonButtonImageClipboard;
		private RibbonButton ribbonButtonZoomAuto;
		/// <summary>
		/// While this panel is visible, page creation or an export is running, and FormClosing
		/// refuses to close the form.
		/// </summary>
		private Panel panelStatus;
		private Label lblStatus1;
		private Label lblStatus2;
		private ProgressBar progressBar1;
		private RibbonButton ribbonButtonEmailPdfLock;
		private RibbonButton ribbonButtonAusgabePdfLock;
		private Label lblSpacer;
		/// <summary>
		/// Hidden button whose handler writes reflection results to the console.
		/// </summary>
		private Button cmdTest;
		private RibbonTab ribbonTabTextver;
		private RibbonPanel ribbonPanelTextverarbeitung;
		private RibbonButton ribbonButtonTextverExisting;
		private RibbonButton ribbonButtonTextverNew;
		private GroupBox grpErläuterungen;
		private Button cmdErlOff;
		private Button cmdErlOn;
		private GroupBox grpAlle;
		private Button cmdAllOff;
		private Button cmdAllOn;
		private Button cmdAktualisieren;
		private Label lblFunctions;
		private Panel pnlFunctions;
		/// <summary>
		/// Runs every 20 ms while pnlFunctions slides open or closed.
		/// </summary>
		private System.Windows.Forms.Timer tim;
		/// <summary>
		/// Source of blocks, pages, settings file name and flags; only the constructor that takes a
		/// director assigns it, and Load and PrintPreview use it without a null check.
		/// </summary>
		private PrintDirector m_PrintDirector;
		
		/// <summary>
		/// this() runs first, so controls and the PrintDocument handlers exist before the
		/// director's page-creation events are subscribed. Pages are not built here; the Load
		/// handler does that through PrintPreview.
		/// </summary>
		internal frmPrintPreview(PrintDirector printDirector) : this()
		{
			m_PrintDirector = printDirector;
			
			m_PrintDirector.OnStatusCreatePages += new System.EventHandler<CreatePagesEventsArgs>(m_PrintDirector_OnStatusCreatePages);
			m_PrintDirector.OnStartCreatePages += new EventHandler(m_PrintDirector_OnStartCreatePages);
			m_PrintDirector.OnEndCreatePages += new System.EventHandler(m_PrintDirector_OnEndCreatePages);
			
			// Every page printed or previewed uses the director's orientation, since
			// QueryPageSettings changes nothing per page.
			m_PrintDocument.DefaultPageSettings.Landscape = m_PrintDirector.Landscape;
			
			// Without the tree the left panel is collapsed and only the preview remains.
			if (!printDirector.ShowTreeview)
				splitContainer1.Panel1Collapsed = true;
			
			// Snapshot taken before any tree change can clear HasCoverPage; cmdAllOn and
			// FormClosing restore the director's flag from it, and the first-node check in
			// AfterCheck can only re-enable a cover page when this was true.
			orgHasCoverPage = printDirector.HasCoverPage;
			// Icons are chosen here because the Textverarbeitung setting comes from the director,
			// which the parameterless constructor does not have.
			initTextverarbeitung();

			addEventHandler();
			preview.Focus();
		}
		
		/// <summary>
		/// Undoes what the start handler did once all pages are created.
		/// </summary>
		void m_PrintDirector_OnEndCreatePages(object sender, System.EventArgs e)
		{
			ribbon1.Enabled = true;
			treeNavi.Enabled = true;
			panelStatus.Visible = false;
		}

		/// <summary>
		/// Centres the status panel in the preview area. With the designer sizes, Panel2 at 492 by
		/// 540 and the panel at 290 by 101 give Left (492 - 290) / 2 = 101 and Top (540 - 101) / 2
		/// = 219 by integer division.
		/// </summary>
		void m_PrintDirector_OnStartCreatePages(object sender, System.EventArgs e)
		{
			panelStatus.Left = (splitContainer1.Panel2.Width - panelStatus.Width) / 2;
			panelStatus.Top = (splitContainer1.Panel2.Height - panelStatus.Height) / 2;
			
			// Tree and ribbon stay disabled while pages are created, because the status handler
			// pumps messages and clicks could otherwise start a second operation.
			treeNavi.Enabled = false;
			panelStatus.Visible = true;
			ribbon1.Enabled = false;
		}

		/// <summary>
		/// Called once per block while CreatePages runs on the UI thread. For block 3 of 8 the bar
		/// spans 0 to 8 at value 3 and the label reads "Abschnitt 3 von 8"; DoEvents lets these
		/// changes paint before the next block is processed.
		/// </summary>
		void m_PrintDirector_OnStatusCreatePages(object sender, CreatePagesEventsArgs e)
		{
			
			lblStatus1.Text = "Daten werden aufbereitet. Bitte warten...";
			lblStatus2.Text = "Abschnitt " + e.CurrentBlock + " von " + e.CountBlocks;
			progressBar1.Minimum = 0;
			progressBar1.Maximum = e.CountBlocks;
			progressBar1.Value = e.CurrentBlock;
			Application.DoEvents();
		}
		#region Properties
		
		/// <summary>
		/// Colour given to the status labels and the separator line in the constructor.
		/// </summary>
		System.Drawing.Color COLOR_BLUE_SKY = System.Drawing.Color.FromArgb(70, 163, 255);
		
		/// <summary>
		/// One document is shared by preview and every export, so each path must set PrintTo,
		/// PageRange and PrintController itself; whatever the last export left in these settings
		/// stays until RefreshPreview or another export resets them.
		/// </summary>
		private readonly PrintDocumentEx m_PrintDocument = new PrintDocumentEx();
		
		internal PrintDocumentEx PrintDocument {
			get { return m_PrintDocument; }
		}
		
		internal PrintDirector PrintDirector {
			get { return m_PrintDirector; }
		}
		
		/// <summary>
		/// Zoom slider hosted in the ribbon; its value is a percentage from 10 to 200.
		/// </summary>
		MibelixTrackBar trackbar = new MibelixTrackBar();
		
		/// <summary>
		/// Maps block Id to its tree node so FillNavi can hang children under their parent. A
		/// parent must be shown in the tree and enumerated before its children, or the lookup
		/// throws, and a repeated Id makes Add throw.
		/// </summary>
		Dictionary<string, NaviTreeNode> dictNodes = new Dictionary<string, NaviTreeNode>();

		/// <summary>
		/// Index into the page range of the running print job, not a page number; BeginPrint sets
		/// it to 0 before the first PrintPage call.
		/// </summary>
		private int m_CurrentPage = 1;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private TabPage tabPage2;
		private ListBox listSeiten;
		
		/// <summary>
		/// 1-based number of the page at the top of the preview; StartPage 2 gives 3.
		/// PrintToClipboard uses it as the single page of its range.
		/// </summary>
		public int CurrentPage
		{
			get { return preview.StartPage + 1; }
		}

		#endregion
		
		#region Constructor

		/// <summary>
		/// Builds the controls, ribbon and print event wiring, and starts the preview with one page
		/// per row and automatic zoom.
		/// </summary>
		internal frmPrintPreview()
		{
			// ToolStripManager.Renderer is static, so this renderer applies to every tool strip in
			// the process, not only to this form.
			ToolStripManager.Renderer = new Office2007Renderer();
			InitializeComponent();
			// Ribbon Initialisieren
			InitRibbon();

			Icon = Mibelix.Banco.Print.Properties.Resources.MIBELIX_BANCO_7;
			preview.Columns = 1;
			preview.Rows = 1;

			m_PrintDocument.BeginPrint += new PrintEventHandler(BeginPrint);
			m_PrintDocument.EndPrint += new PrintEventHandler(EndPrint);
			m_PrintDocument.PrintPage += new PrintPageEventHandler(PrintPage);
			m_PrintDocument.QueryPageSettings += new QueryPageSettingsEventHandler(QueryPageSettings);

			// Automatic zoom is the starting mode, so the slider label is changed from the "100 %"
			// set by InitRibbon to "Auto".
			preview.AutoZoom = true;
			ribbonHostTrackBar.Text = "Auto";

			lblStatus1.ForeColor = COLOR_BLUE_SKY;
			lblStatus2.ForeColor = COLOR_BLUE_SKY;
			lblSpacer.BackColor = COLOR_BLUE_SKY;

			// The preview starts on the first page, where going to the first page has no effect.
			ribbonButtonFirstPage.Enabled = false;

			string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			// Appends to the window title an R followed by the part of the assembly version after
			// its last dot.
			this.Text = this.Text + " (R" + version.Substring(version.LastIndexOf(".") + 1) + ")";

			// Stores the designer height of pnlFunctions before any animation changes it; tim_Tick
			// uses it as the fully opened height.
			pnlInitialHeight = pnlFunctions.Height;
		}

		#endregion
		
		#region Init
		
		/// <summary>
		/// Current state of the extra-functions panel; the timer reads it to decide whether to grow
		/// or shrink the panel.
		/// </summary>
		private enum EnumFuctionsStatus {
			eClosed,
			eExpanded
		}
		
		/// <summary>
		/// Sets up the zoom slider, hides two ribbon tabs and replaces the placeholder button
		/// images with the real icons.
		/// </summary>
		private void InitRibbon()
		{
			trackbar.Width = 200;
			trackbar.Minimum = 10;
			trackbar.Maximum = 200;
			trackbar.Value = 100;
			ribbonHostTrackBar.Text = trackbar.Value + " %";
			trackbar.Width = 200;
			trackbar.BackColor = Color.Transparent;
			trackbar.Scroll += new System.EventHandler(this.trackbar_Scroll);
			ribbonHostTrackBar.HostedControl = trackbar;

			// The word-processor and e-mail tabs are taken off the ribbon here, so the buttons on
			// them are not displayed by this form.
			ribbon1.Tabs.Remove(ribbonTabTextver);
			ribbon1.Tabs.Remove(ribbonTabEmail);

			// Standard Reiter
			// Button Row 1
			ribbonButtonFirstPage.Image = Mibelix.Banco.Print.Properties.Resources.banco_anfang;
			ribbonButtonFirstPage.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_anfang;
			ribbonButtonPreviousPage.Image = Mibelix.Banco.Print.Properties.Resources.banco_left;
			ribbonButtonPreviousPage.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_left;
			ribbonButtonNextPage.Image = Mibelix.Banco.Print.Properties.Resources.banco_right;
			ribbonButtonNextPage.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_right;
			ribbonButtonLastPage.Image = Mibelix.Banco.Print.Properties.Resources.banco_ende;
			ribbonButtonLastPage.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_ende;

			ribbonButtonAusgabeDrucker.Image = Mibelix.Banco.Print.Properties.Resources.banco_druck;
			ribbonButtonAusgabeDrucker.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_druck;
			ribbonButtonAusgabePdf.Image = Mibelix.Banco.Print.Properties.Resources.banco_pdf;
			ribbonButtonAusgabePdf.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_pdf;
			ribbonButtonAusgabePdfLock.Image = Mibelix.Banco.Print.Properties.Resources.banco_pdf_sicher;
			ribbonButtonAusgabePdfLock.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_pdf_sicher;

			ribbonButtonSingelPage.Image = Mibelix.Banco.Print.Properties.Resources.banco_eine_seite;
			ribbonButtonSingelPage.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_eine_seite;
			ribbonButtonTwoPages.Image = Mibelix.Banco.Print.Properties.Resources.banco_zwei_seiten;
			ribbonButtonTwoPages.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_zwei_seiten;

			ribbonButtonZoomAuto.Image = Mibelix.Banco.Print.Properties.Resources.banco_auto_groesse;
			ribbonButtonZoomAuto.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_auto_groesse;

			ribbonButtonClose.Image = Mibelix.Banco.Print.Properties.Resources.banco_cancel;
			ribbonButtonClose.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_cancel;

			// Reiter Bilder
			ribbonButtonImageJPG.Image = Mibelix.Banco.Print.Properties.Resources.banco_jpg;
			ribbonButtonImageJPG.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_jpg;
			ribbonButtonImageBMP.Image = Mibelix.Banco.Print.Properties.Resources.banco_bmp;
			ribbonButtonImageBMP.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_bmp;
			ribbonButtonImagePNG.Image = Mibelix.Banco.Print.Properties.Resources.banco_png;
			ribbonButtonImagePNG.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_png;
			ribbonButtonImageGIF.Image = Mibelix.Banco.Print.Properties.Resources.banco_gif;
			ribbonButtonImageGIF.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_gif;
			ribbonButtonImageTIF.Image = Mibelix.Banco.Print.Properties.Resources.banco_tiff;
			ribbonButtonImageTIF.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_tiff;
			ribbonButtonImageClipboard.Image = Mibelix.Banco.Print.Properties.Resources.banco_zwischenablage;
			ribbonButtonImageClipboard.SmallImage = Mibelix.Banco.Print.Properties.Resources.banco_zwischenablage;
		}
		/// <summary>
		/// Turns the slider value into a zoom factor: 150 becomes 1.5 and the label shows "150 %".
		/// Any exception is swallowed, leaving zoom and label as they were.
		/// </summary>
		private void trackbar_Scroll(object sender, EventArgs e)
		{
			//Auf die Bewegung des Sliders reagieren
			try {
				double Zoom = Convert.ToDouble(trackbar.Value) / 100;
				preview.Zoom = Zoom;
				ribbonHostTrackBar.Text = trackbar.Value + " %";
			} catch (Exception) { }
		}
		
		#endregion
		
		#region overrider printing events
		
		/// <summary>
		/// Leaves each page's settings as they are, so all pages share the document defaults,
		/// including the director's orientation.
		/// </summary>
		private void QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
		}
		
		/// <summary>
		/// Called by the active print controller once per page of the range. It prepares the
		/// drawing surface for the destination, updates progress, has the director page at the
		/// current range entry draw itself, and reports through HasMorePages whether another call
		/// follows.
		/// </summary>
		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			Graphics grfx = e.Graphics;
			// The printer settings must be a PrinterSettingsEx; the as cast yields null otherwise
			// and the next line fails.
			PrinterSettingsEx pSettings = e.PageSettings.PrinterSettings as PrinterSettingsEx;
			
			// For all destinations except PDF one drawing unit is a tenth of a millimetre, so a
			// width of 2100 units is 210 mm; PDF output draws into PdfContentByte instead and
			// skips this setup.
			if (pSettings.PrintTo != ePrintDestination.PDF) {
				grfx.PageUnit = GraphicsUnit.Millimeter;
				grfx.PageScale = 0.1f;
				grfx.CompositingQuality = CompositingQuality.HighQuality;
				grfx.InterpolationMode = InterpolationMode.HighQualityBilinear;
				grfx.SmoothingMode = SmoothingMode.None;
				
				grfx.Clear(Color.White);
			}
			
			switch (pSettings.PrintTo) {
				case (ePrintDestination.Preview):	// Druckvorschau
					// Shifts the preview drawing by 15 mm to the right and 13.5 mm down in these
					// units.
					grfx.TranslateTransform(150, 135);
					break;
					
				case (ePrintDestination.Printer):	// Drucker
					// Margins are held in hundredths of an inch and are converted into drawing
					// units of a tenth of a millimetre. For example, a 100 margin becomes an
					// offset of 254 units, which is 25.4 mm at this scale.
					grfx.TranslateTransform(e.PageSettings.Margins.Left * 2.54f, e.PageSettings.Margins.Top * 2.54f);
					
					// Printer output uses the highest quality settings, overriding the bilinear
					// interpolation and disabled smoothing chosen above.
					grfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
					grfx.SmoothingMode = SmoothingMode.HighQuality;
					grfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
					grfx.CompositingQuality = CompositingQuality.HighQuality;
					
					// Progress shows the position in the range, not the page number: the third
					// call of a five-page range reads "Seite 3 von 5" with the bar at 3 of 5.
					panelStatus.Visible = true;
					lblStatus1.Text = "Daten werden gedruckt. Bitte warten...";
					lblStatus2.Text =
						"Seite " + (m_CurrentPage + 1).ToString() +
						" von " + pSettings.PageRange.Count;
					progressBar1.Minimum = 0;
					progressBar1.Maximum = pSettings.PageRange.Count;
					progressBar1.Value = m_CurrentPage + 1;
					Application.DoEvents();
					break;
					
				case (ePrintDestination.Image):	// Image
					// Image output is offset by 20 mm in both directions.
					grfx.TranslateTransform(200, 200);
					
					panelStatus.Visible = true;
					lblStatus1.Text = "Bilder werden erstellt. Bitte warten...";
					lblStatus2.Text =
						"Bild " + (m_CurrentPage + 1).ToString() +
						" von " + pSettings.PageRange.Count;
					progressBar1.Minimum = 0;
					progressBar1.Maximum = pSettings.PageRange.Count;
					progressBar1.Value = m_CurrentPage + 1;
					Application.DoEvents();
					break;
					
				// The progress display is the same as for the printer, but the PDF case sets no
				// transform because drawing goes to the PDF content byte.
				case (ePrintDestination.PDF): // PDF
					
					panelStatus.Visible = true;
					lblStatus1.Text = "PDF wird erstellt. Bitte warten...";
					lblStatus2.Text =
						"Seite " + (m_CurrentPage + 1).ToString() +
						" von " + pSettings.PageRange.Count;
					progressBar1.Minimum = 0;
					progressBar1.Maximum = pSettings.PageRange.Count;
					progressBar1.Value = m_CurrentPage + 1;
					Application.DoEvents();
					
					break;
			}
			
			// The page number stored in the range at the current index selects which director page
			// draws itself.
			if (pSettings.PrintTo == ePrintDestination.PDF) {
				m_PrintDirector.Pages.Item(m_PrintDocument.PrinterSettings.PageRange.Item(m_CurrentPage)).Print(pSettings.PdfContentByte);
			} else {
				m_PrintDirector.Pages.Item(m_PrintDocument.PrinterSettings.PageRange.Item(m_CurrentPage)).Print(grfx);
			}
			
			// will die die Seite eine weitere Seite?
			if (m_CurrentPage < (pSettings.PageRange.Count - 1)) {
				// With a range of 3 entries, calls at indices 0 and 1 ask for another page and
				// advance, and the call at index 2 ends the job.
				e.HasMorePages = true;
				m_CurrentPage++;
			} else {
				e.HasMorePages = false;
				m_CurrentPage = 0;	// für nächstes Dokument auf 0 setzen!!!!!
			}
		}
		
		/// <summary>
		/// Hiding the panel also allows the form to close again.
		/// </summary>
		private void EndPrint(object sender, PrintEventArgs e)
		{
			panelStatus.Visible = false;
		}
		
		/// <summary>
		/// Makes each print job start at the first range entry, even if an earlier job ended early.
		/// </summary>
		private void BeginPrint(object sender, PrintEventArgs e)
		{
			// Seitenzähler auf keine Seite setzen
			m_CurrentPage = 0;
		}
		
		
		#endregion
		
		/// <summary>
		/// Forwards the form's wheel events to the preview by calling the protected OnMouseWheel of
		/// PrintPreviewControl through reflection, because it cannot be called directly from
		/// outside the control.
		/// </summary>
		private void frmPrintPreview_MouseWheel(object sender, MouseEventArgs e)
		{
			System.Reflection.MethodInfo method = typeof (System.Windows.Forms.PrintPreviewControl).GetMethod("OnMouseWheel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			method.Invoke(preview, new object[] { e });
		}
		
		/// <summary>
		/// Receives keys through KeyPreview. Home and End jump to the top and bottom of the
		/// preview, Keys.Next and Keys.Prior scroll a page down or up, the arrow keys scroll one
		/// step, and every other key is ignored.
		/// </summary>
		private void frmPrintPreview_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Home) {
				preview.ScrollToTop();
			}
			else if (e.KeyCode == Keys.End) {
				preview.ScrollToBottom();
			}
			else if (e.KeyCode == Keys.Next) {
				preview.ScrollPageDown();
			}
			else if (e.KeyCode == Keys.Prior) {
				preview.ScrollPageUp();
			}
			else if (e.KeyCode == Keys.Down) {
				preview.ScrollDown();
			}
			else if (e.KeyCode == Keys.Up) {
				preview.ScrollUp();
			}
		}
		/// <summary>
		/// Keeps the configured printer if it is valid. Otherwise it tries the installed printers
		/// in order and keeps the first valid one; if none is valid, the original name is restored.
		/// </summary>
		private static void CheckIfPrinterIsAvailable(PrintDocument doc)
		{
			bool check = true;
			
			// set default settings
			string DefaultPrinter = doc.PrinterSettings.PrinterName;
			
			// check if printer is available
			if (!doc.PrinterSettings.IsValid) {
				check = false;
				
				// get all installed printers
				foreach (string printerName in System.Drawing.Printing.PrinterSettings.InstalledPrinters) {
					doc.PrinterSettings.PrinterName = printerName;
					if (doc.PrinterSettings.IsValid) {
						check = true;
						break;
					}
				}
			}
			
			// no available printer found? then reset default
			if (!check) {
				doc.PrinterSettings.PrinterName = DefaultPrinter;
			}
		}
		/// <summary>
		/// Builds the whole preview once, called from the Load handler. The tree comes first
		/// because FillNavi sets Block.Visible from the saved settings and CreatePages depends on
		/// it; only after the pages exist can the page range, the page list and the navigation
		/// state be filled.
		/// </summary>
		private void PrintPreview()
		{
			FillNavi();
			
			// alle Ebenen bis Ebene 2 aufklappen
			Expand(treeNavi.Nodes, 2);
			
			
			// wenn das FrontBackcover wegselektiert wurde --> HasCoverPage auf false setzen!
			if (this.PrintDirector.HasCoverPage) {
				// The first root node stands for the cover page; if it was saved unchecked, pages
				// are created without a cover. This needs at least one node in the tree whenever
				// HasCoverPage is true.
				if (treeNavi.Nodes[0].Checked == false) 
					this.PrintDirector.HasCoverPage = false;
			}
				
			
			m_PrintDirector.CreatePages();
			
			// Seiten ermitteln
			m_PrintDocument.PrinterSettings.PageRange.Clear();
			// The range covers every created page, from 1 to the page count.
			m_PrintDocument.PrinterSettings.PageRange.Add(1, m_PrintDirector.Pages.Count);
			// ausgeben auf Druckvorschau
			m_PrintDocument.PrinterSettings.PrintTo = ePrintDestination.Preview;
			m_PrintDocument.DocumentName = m_PrintDirector.DocumentName;
			
			// Runs before the document goes to the preview so it renders against a printer that
			// exists when the configured one is not valid.
			CheckIfPrinterIsAvailable(m_PrintDocument);
			
			// Vorschau zuweisen
			preview.Document = m_PrintDocument;

			FillPageNavi();
			RefreshPageNavigation();

			// Gives the preview focus whenever the mouse moves over it.
			preview.MouseMove += delegate { preview.Focus(); };
			preview.InvalidatePreview();
			// Selecting the first list entry sets StartPage through
			// listSeiten_SelectedIndexChanged, which also refreshes the navigation buttons.
			GotoPage(0);
		}
		
		#region Initialisierung
		/// <summary>
		/// Wheel and key handlers are attached in code rather than in InitializeComponent; the key
		/// handler depends on KeyPreview being set there.
		/// </summary>
		private void addEventHandler()
		{
			this.MouseWheel += new MouseEventHandler(frmPrintPreview_MouseWheel);
			this.KeyDown += new KeyEventHandler(frmPrintPreview_KeyDown);
		}
		/// <summary>
		/// Only MicrosoftWord gets Word icons; every other setting gets the OpenOffice icons.
		/// </summary>
		private void initTextverarbeitung()
		{
			if (m_PrintDirector.Textverarbeitung == PrintDirector.eTextverarbeitung.MicrosoftWord) {
				ribbonButtonTextverExisting.Image = Mibelix.Banco.Print.Properties.Resources.word_existing;
				ribbonButtonTextverExisting.SmallImage = Mibelix.Banco.Print.Properties.Resources.word_existing16;
				ribbonButtonTextverNew.Image = Mibelix.Banco.Print.Properties.Resources.word_new;
				ribbonButtonTextverNew.SmallImage = Mibelix.Banco.Print.Properties.Resources.word_new16;
			} else {
				ribbonButtonTextverExisting.Image = Mibelix.Banco.Print.Properties.Resources.openoffice_existing;
				ribbonButtonTextverExisting.SmallImage = Mibelix.Banco.Print.Properties.Resources.openoffice_existing16;
				ribbonButtonTextverNew.Image = Mibelix.Banco.Print.Properties.Resources.openoffice_new;
				ribbonButtonTextverNew.SmallImage = Mibelix.Banco.Print.Properties.Resources.openoffice_new16;
			}
		}
		#endregion
		
		#region treeview
		/// <summary>
		/// Rebuilds the tree from the director's blocks in their enumeration order, skipping blocks
		/// not meant for the tree. Blocks without ParentId become root nodes; the others go under
		/// the node registered for their parent. BeginUpdate and EndUpdate keep the tree from
		/// repainting for every node added.
		/// </summary>
		private void FillNavi()
		{
			treeNavi.ShowLines = true;
			treeNavi.ShowRootLines = true;
			treeNavi.ShowPlusMinus = true;
			treeNavi.BeginUpdate();
			treeNavi.Nodes.Clear();
			dictNodes.Clear();
			
			// Blocks aus XML-Datei lesen
			XmlElement blocks = LoadBlocks();
			TreeNodeCollection tnc;	
			NaviTreeNode newNode;
			
			foreach (Block block in m_PrintDirector._blocks.Values) {
				// wenn ein Block nicht im Navigationsbaum erscheinen soll, dann diesen jetzt überspringen
				if (block.ShowInTree == false) {
					continue;
				}
				
				if (block.ParentId == null) {
					tnc = treeNavi.Nodes;
				} else {
					tnc = dictNodes[block.ParentId].Nodes;
				}
				
				newNode = new NaviTreeNode(block);
				// Checked is set before the node is added to the tree, so no AfterCheck event
				// fires here. The same saved value becomes the block's visibility for the next
				// CreatePages.
				newNode.Checked = block.Visible = CheckBlock(blocks, block.Id);
				
				// Blocks without an Id still appear but can never be a parent or be saved by
				// SaveBlocks.
				if (block.Id != null)
					dictNodes.Add(block.Id, newNode);
				
				tnc.Add(newNode);
				
			}
			treeNavi.EndUpdate();
		}


		/// <summary>
		/// Walks the whole tree depth-first, children before their parent, and expands every node
		/// whose Level is below the limit. With limit 2, root nodes (Level 0) and their children
		/// (Level 1) open, and deeper nodes stay closed.
		/// </summary>
		private void Expand(TreeNodeCollection nodes, int level)
		{
			for (int i = 0; i < nodes.Count; ++i) {
				if (nodes[i].Nodes.Count > 0)
					Expand(nodes[i].Nodes, level);
				
				if (nodes[i].Level < level)
					nodes[i].Expand();
			}
		}
		
		/// <summary>
		/// Counts parent steps up to the root: a root node gives 0, its child 1, and a null node
		/// -1.
		/// </summary>
		public static int GetDepth(TreeNode node)
		{
			// parent will be the parent node of the start node
			int depth = -1;  // start node + 1
			
			// crawl through parents
			while (node != null) {
				// go to parent
				node = node.Parent;
				depth++;  // go level up
			}
			// return level number
			return depth;
		}
		
		
		/// <summary>
		/// Returns the saved checked state for a block. Without a settings element, or when the id
		/// has no entry, it returns true, so new blocks start visible. A matching entry must carry
		/// an enabled attribute, and only the exact text "true" counts as checked. The //block path
		/// searches the whole document, not only under the given element.
		/// </summary>
		private bool CheckBlock(XmlElement blocks, string id)
		{
			if (blocks == null) {
				return true;
			}
			
			XmlNode node = blocks.SelectSingleNode("//block[@id='" + id + "']");
			if (node != null) {
				return (node.Attributes["enabled"].Value == "true");
			} else {
				return true;
			}
		}
		
		/// <summary>
		/// Returns the blocks element of the settings file, or null when no file name is set, the
		/// file does not exist or it has no blocks element. XmlResolver is null so external
		/// references in the file are not resolved; malformed XML throws from Load.
		/// </summary>
		private XmlElement LoadBlocks()
		{
			XmlElement blocks = null;
			
			if (m_PrintDirector.SettingsFilename != null) {
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;

				if (File.Exists(m_PrintDirector.SettingsFilename))
				{
					doc.Load(m_PrintDirector.SettingsFilename);
					blocks = doc.SelectSingleNode("//blocks") as XmlElement;
				}
			}
			return blocks;
		}
		#endregion
		
		#region seiten
		/// <summary>
		/// One entry per created page, labelled 1-based but storing the 0-based index that
		/// preview.StartPage uses: three pages give "Seite 1" to "Seite 3" with numbers 0 to 2.
		/// </summary>
		private void FillPageNavi()
		{
			listSeiten.Items.Clear();
			
			for (int i = 0; i < m_PrintDirector.Pages.Count; i += 1) {
				NaviListItem item = new NaviListItem();
				item.Text = string.Format("Seite {0}", i + 1);
				item.PageNumber = i;
				listSeiten.Items.Add(item);
			}
		}
		#endregion
		
		/// <summary>
		/// Selecting a node in the tree jumps the preview to that block's page.
		/// </summary>
		private void treeNavi_AfterSelect(object sender, TreeViewEventArgs e)
		{
			SelectPage(e.Node as NaviTreeNode);
		}
		
		/// <summary>
		/// PageNumber is treated as 1-based, and 0 means no jump. A node with PageNumber 4 goes to
		/// index 3, shown as "Seite 4"; if its block begins with a page break, the content starts
		/// on the next page, so it goes to index 4. Picture nodes jump to their parent's page.
		/// </summary>
		private void SelectPage(NaviTreeNode node)
		{
			if (node == null)
				return;
			
			// nur wählbar, wenn im Navigationsbaum die CheckBox auch aktiv ist
			if (node.Checked == false)
				return;
			
			// Wenn ein PictureNode selektiert wurde, dann springe zur Seite des Parents
			if ((node as PictureNaviTreeNode) != null) {
				NaviTreeNode ntn = node.Parent as NaviTreeNode;
				
				if (ntn != null && ntn.PageNumber > 0)
					GotoPage(ntn.PageNumber - 1);
					
			} else {
				if (node.PageNumber > 0) {
					if (BlockStartsWithPagebreakObject(node) == false)
						GotoPage(node.PageNumber - 1);
					else
						GotoPage(node.PageNumber);
				}	
			}
		}
		
		/// <summary>
		/// True only when the block's first object is a PageBreakObject; an empty object list or
		/// any exception while reading gives false.
		/// </summary>
		private bool BlockStartsWithPagebreakObject(NaviTreeNode node)
		{
			try {
				if (node.Block.blockObjects.Count > 0)
					return ((node.Block.blockObjects[0] as Mibelix.Banco.Print.Objects.PageBreakObject) != null);
			} catch(Exception) {
				return false;
			}
			return false;
		}
		
		#region Print Methods
		
		/// <summary>
		/// Clears the target path, then prints every page to a PDF through PdfPrintController,
		/// passing the password, the director's encryption flag and orientation. Print runs all
		/// PrintPage calls before it returns, so the wait cursor covers the whole export.
		/// </summary>
		private void PrintToPDF(string filename, string password)
		{
			
			if (!checkCanWriteFile(filename, true))
				return;
			
			this.Cursor = Cursors.WaitCursor;
			
			m_PrintDocument.PrinterSettings.PrintTo = ePrintDestination.PDF;
			m_PrintDocument.PrinterSettings.PrintFile = filename;
			
			// Seiten ermitteln
			m_PrintDocument.PrinterSettings.PageRange.Clear();
			m_PrintDocument.PrinterSettings.PageRange.Add(1, m_PrintDirector.Pages.Count);
			
			m_PrintDocument.PrintController = new Mibelix.Banco.Print.PrintControllers.PdfPrintController(password, m_PrintDirector.IsPdfWithoutEncryption, m_PrintDirector.Landscape);
			m_PrintDocument.Print();
			
			this.Cursor = Cursors.Default;
		}
		/// <summary>
		/// Writes a PDF with no password by passing null to the main overload.
		/// </summary>
		private void PrintToPDF(string filename)
		{
			if (!checkCanWriteFile(filename, true))
				return;
			
			PrintToPDF(filename, null);
		}
		/// <summary>
		/// Prints only the page at the top of the preview, using the preview destination so the
		/// drawing gets the same offset as on screen; ClipboardPrintController handles the output.
		/// StartPage 2 gives a range with the single entry 3.
		/// </summary>
		private void PrintToClipboard()
		{
			this.Cursor = Cursors.WaitCursor;
			
			// Seiten ermitteln
			m_PrintDocument.PrinterSettings.PageRange.Clear();
			m_PrintDocument.PrinterSettings.PageRange.Add(CurrentPage);
			m_PrintDocument.PrinterSettings.PrintTo = ePrintDestination.Preview;
			
			m_PrintDocument.PrintController = new Mibelix.Banco.Print.PrintControllers.ClipboardPrintController();
			m_PrintDocument.Print();
			
			this.Cursor = Cursors.Default;
			
		}
		/// <summary>
		/// First asks ImageTransferer to prepare the target document, either the open one or a new
		/// one, passing the page count; if that fails, nothing is printed. Otherwise all pages are
		/// printed as images through WordProcessingPrintController, which receives the transferer.
		/// </summary>
		private void PrintToTextverarbeitung(bool existing)
		{
			this.Cursor = Cursors.WaitCursor;
			
			Mibelix.Banco.Print.ImageTransfer.ImageTransferer.eTextverarbeitung textverarbeitung = Mibelix.Banco.Print.ImageTransfer.ImageTransferer.eTextverarbeitung.MicrosoftWord;
			if (m_PrintDirector.Textverarbeitung == PrintDirector.eTextverarbeitung.OpenOfficeWriter) {
				textverarbeitung = Mibelix.Banco.Print.ImageTransfer.ImageTransferer.eTextverarbeitung.OpenOfficeWriter;
			}
			Mibelix.Banco.Print.ImageTransfer.ImageTransferer it = new Mibelix.Banco.Print.ImageTransfer.ImageTransferer(textverarbeitung);
			bool ok = false;
			if (existing) {
				ok = it.showInAvailableDocument(m_PrintDirector.Pages.Count);
			} else {
				ok = it.showInNewDocument(m_PrintDirector.Pages.Count);
			}
						
			if (!ok) {
				this.Cursor = Cursors.Default;
				return;
			}
			
			// Seiten ermitteln
			m_PrintDocument.PrinterSettings.PrintTo = ePrintDestination.Image;
			m_PrintDocument.PrinterSettings.PageRange.Clear();
			m_PrintDocument.PrinterSettings.PageRange.Add(1, m_PrintDirector.Pages.Count);
			m_PrintDocument.PrintController = new Mibelix.Banco.Print.PrintControllers.WordProcessingPrintController(it);
			
			
			m_PrintDocument.Print();
			
			SetForegroundWindow(this.Handle);
			MessageBox.Show("Übertragung abgeschlossen.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			
			this.Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// Writes all pages as images into a new temporary folder, stores that folder in the
		/// director's EmailDirectory and closes the preview. The extension is the lower-case format
		/// name, for example "jpeg" for ImageFormat.Jpeg.
		/// </summary>
		private void PrintToImageAndEmail(System.Drawing.Imaging.ImageFormat format)
		{
			if (this.PrintDirector.IsDemo) {
				ShowPrintDemoMessage();
				return;
			}

			this.Cursor = Cursors.WaitCursor;
			
			// benötigte Bezeichnungen vorbereiten
			string filename = CreateTempFilename(format.ToString().ToLower());

			PrintToImage(filename, format);
			
			m_PrintDirector.EmailDirectory = Path.GetDirectoryName(filename);
			
			// Maske schließen
			Close();
			
			this.Cursor = Cursors.Default;
		}
		/// <summary>
		/// Each call creates its own subfolder of the temp path named by a new GUID, so repeated
		/// exports do not overwrite each other. The file name is the document name, an underscore
		/// and today's date in the current culture's short format, followed by the extension.
		/// </summary>
		private string CreateTempFilename(string ext)
		{
			// get temp directory
			string tempDir = System.IO.Path.GetTempPath();
			
			// get guid
			String myGUID = System.Guid.NewGuid().ToString();
			
			// create temporary directory
			tempDir = Path.Combine(tempDir, myGUID);
			if (!Directory.Exists(tempDir))
				Directory.CreateDirectory(tempDir);
			
			
			string filename;
			
			filename = String.Format("{0}_{1}.{2}", m_PrintDocument.DocumentName, DateTime.Now.Date.ToShortDateString(), ext);
			return Path.Combine(tempDir, filename);
		}

		/// <summary>
		/// Asks for the target path with a dialog whose filter and default name are built from the
		/// format name, and writes nothing if the dialog is cancelled.
		/// </summary>
		private void PrintToImage(System.Drawing.Imaging.ImageFormat format)
		{
			if (this.PrintDirector.IsDemo) {
				ShowPrintDemoMessage();
				return;
			}

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Title = "Auswertung speichern unter";
			sfd.Filter = String.Format("Image-Datei (*.{0})|*.{0}|Alle Dateien (*.*)|*.*", format.ToString().ToLower());
			sfd.FilterIndex = 0;
			sfd.FileName = String.Format("{0}_{1}.{2}", 
										 m_PrintDocument.DocumentName,
										 DateTime.Now.Date.ToShortDateString(),
										 format.ToString().ToLower());
			
			if (sfd.ShowDialog() == DialogResult.OK) {
				PrintToImage(sfd.FileName, format);
			}
			
			sfd.Dispose();
			
		}
		
		/// <summary>
		/// The format and file name reach ImagePrintController through the shared printer settings,
		/// so they must be set before Print; the range covers all pages.
		/// </summary>
		private void PrintToImage(string filename, System.Drawing.Imaging.ImageFormat format) {
			if (!checkCanWriteFile(filename, false))
				return;
			
			this.Cursor = Cursors.WaitCursor;
			m_PrintDocument.PrinterSettings.PrintTo = ePrintDestination.Image;
			m_PrintDocument.PrinterSettings.Imageformat = format;
			m_PrintDocument.PrinterSettings.PrintFile = filename;
			
			// Seiten ermitteln
			m_PrintDocument.PrinterSettings.PageRange.Clear();
			m_PrintDocument.PrinterSettings.PageRange.Add(1, m_PrintDirector.Pages.Count);
			
			m_PrintDocument.PrintController = new Mibelix.Banco.Print.PrintControllers.ImagePrintController();
			m_PrintDocument.Print();
			
			this.Cursor = Cursors.Default;
		}
		
		#endregion
		
		#region SELECT & CHECK
		
		/// <summary>
		/// Applies a user's tick to the model and then spreads it through the tree. Setting Checked
		/// on other nodes raises AfterCheck again, so ignoreCheckevents makes those nested calls
		/// return at once and this method does the spreading itself. Ticking a node ticks all its
		/// ancestors and descendants; unticking unticks the descendants and, if the parent's block
		/// needs active children and none is left ticked, the parent too. The preview itself
		/// changes only after a refresh.
		/// </summary>
		private void treeNavi_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Wenn ein NaviTreeViewNode-Objekt gewechselt hat, dann muss auch die Sichtbarkeit
			// im zugrundeliegenden BlockInfo-Objekt geändert werden
			
			
			if (ignoreCheckevents)
				return;
			ignoreCheckevents = true;
			treeNavi.BeginUpdate();
			// Taken before any change so the cover-page rule below knows whether the first root
			// node was the one clicked.
			bool first = (treeNavi.Nodes[0].Equals(e.Node));
			// wenn Änderung bei SinglePicture, dann spezielle Zielvariable benutzen
			if ((e.Node as PictureNaviTreeNode) != null)
				((PictureNaviTreeNode)e.Node).Picture.Enabled = e.Node.Checked;

			else if ((e.Node as NaviTreeNode) != null)
				((NaviTreeNode)e.Node).Block.Visible = e.Node.Checked;
			
			
			
			if (e.Node.Checked) {
				if (e.Node.Parent != null)
					CheckUpTheTree(e.Node.Parent, true);
				System.Diagnostics.Debug.WriteLine("check: e.Node.Nodes.Count > 0");
				if (e.Node.Nodes.Count > 0) {
					System.Diagnostics.Debug.WriteLine("check: e.Node.Nodes.Count > 0 true");
					CheckDownTheTree(e.Node.Nodes, true);
				}
				
			} else {
				
				
				CheckDownTheTree(e.Node.Nodes, false);
				
				// Only the direct parent is checked here. Because nested events are ignored, a
				// grandparent keeps its tick even when the parent is unticked this way.
				TreeNode parent = e.Node.Parent;
				
				if (parent  is NaviTreeNode) {
					NaviTreeNode ntn = parent as NaviTreeNode; 
					if (ntn.Block.RequiresActiveChildren) 
					{
						if (GetCheckedChildCount(parent) == 0)
						{
							ntn.Checked = false;
							ntn.Block.Visible = false;
						}
					}
				}
			}
			
			// wenn der erste Eintrag im Baum geklickt wurde (=Optionseinstellungen) und HASCOVERPAGE = true, 
			// dann soll das Deckblatt im Dokument berücksichtigt werden..
			if (first)
				if (orgHasCoverPage)
					this.PrintDirector.HasCoverPage = e.Node.Checked && orgHasCoverPage;
			
			// Marks the refresh button, since the preview no longer matches the tree.
			HiglightButtonRefresh(true);
			
			ignoreCheckevents = false;
			treeNavi.EndUpdate();
		
		}

		/// <summary>
		/// Counts ticked direct children only, not deeper descendants.
		/// </summary>
		private int GetCheckedChildCount(TreeNode node)
		{
			int intResult = 0;
			foreach (TreeNode tn in node.Nodes) {
				if (tn.Checked) intResult++;
			}
			return intResult;
		}
		
		/// <summary>
		/// Applies the state to every descendant, depth-first. Picture nodes are tested first and
		/// update their picture, so they never take the block branch.
		/// </summary>
		private void CheckDownTheTree(TreeNodeCollection nodes, bool check)
		{
			foreach (TreeNode tn in nodes) {
				tn.Checked = check;
				
				if ((tn as PictureNaviTreeNode) != null)
					((PictureNaviTreeNode)tn).Picture.Enabled = check;
				else if ((tn as NaviTreeNode) != null)
					((NaviTreeNode)tn).Block.Visible = check;
				
				if (tn.Nodes.Count > 0) {
					CheckDownTheTree(tn.Nodes, check);
				}
			}
		}
		
		/// <summary>
		/// Ticks the node and every ancestor up to the root, updating each one's picture or block
		/// the same way.
		/// </summary>
		private void CheckUpTheTree(TreeNode node, bool check)
		{
			node.Checked = check;
			
			
			if ((node as PictureNaviTreeNode) != null)
				((PictureNaviTreeNode)node).Picture.Enabled = check;
			else if ((node as NaviTreeNode) != null) 
				((NaviTreeNode)node).Block.Visible = check;

			if (node.Parent != null)
				CheckUpTheTree(node.Parent, check);
		}

		#endregion SELECT & CHECK

		#region Refreshen
		
		/// <summary>
		/// True while this form changes ticks itself; AfterCheck then returns at once.
		/// </summary>
		private bool ignoreCheckevents = false;
		private bool orgHasCoverPage;
		
		/// <summary>
		/// With true, makes the refresh button bold with an icon and, if the tree is visible and
		/// the director still asks for it, shows a modal hint near the button. The hint's position
		/// is (90, 210) offset by the window's position, with negative coordinates treated as 0, so
		/// a window at Left -8 places it at x 90. Ticking the never-again option turns the
		/// director's flag off. With false, the button returns to normal.
		/// </summary>
		private void HiglightButtonRefresh(bool highlight)
		{
			if (highlight) {
				cmdAktualisieren.Font = new Font(cmdAktualisieren.Font, FontStyle.Bold);
				cmdAktualisieren.Image = Mibelix.Banco.Print.Properties.Resources.aktualisieren_refresh;
				if (treeNavi.Visible) {
					if (m_PrintDirector.ShowRefreshInfoDlg) {
						string Message = "Bitte beachten Sie, um die Bildschirmanzeige zu aktualisieren, klicken Sie bitte auf diesen Button. Erst dann wird die rechte Bildschirmseite aktualisiert.";
						Point pos = new Point(90, 210);
						pos.Offset(Math.Max(this.Left, 0), Math.Max(this.Top, 0));
						dlgInfo dlgI = new dlgInfo(new Size(350, 150), pos, Message, dlgInfo.EnumTriangleAlignment.leftBottom, m_PrintDirector.LargeFonts);
						dlgI.ShowDialog(this);
						m_PrintDirector.ShowRefreshInfoDlg = !dlgI.getNeverMore();
						dlgI.Dispose();
						dlgI = null;
					}
				}
			} else {
				cmdAktualisieren.Font = new Font(cmdAktualisieren.Font, FontStyle.Regular);
				cmdAktualisieren.Image = null;
			}
		}
		/// <summary>
		/// Enables buttons from the 0-based StartPage: with five pages at index 4, Next and Last
		/// are off, First and Previous on, and the label reads "Aktuelle Seite 5 von 5". With one
		/// page all four are off.
		/// </summary>
		private void RefreshPageNavigation()
		{
			ribbonButtonFirstPage.Enabled = (preview.StartPage > 0);
			ribbonButtonNextPage.Enabled = preview.StartPage != (m_PrintDirector.Pages.Count - 1);
			ribbonButtonPreviousPage.Enabled = preview.StartPage != 0;
			ribbonButtonLastPage.Enabled = preview.StartPage != (m_PrintDirector.Pages.Count - 1);
			ribbonLabelSeiten.Text = "Aktuelle Seite " + (preview.StartPage + 1).ToString() + " von " + m_PrintDirector.Pages.Count;
			bool atLeastOneEnabled = AtLeastOneBlockEnabled();
		}

		/// <summary>
		/// Returns true at the first visible block; an empty block set gives false.
		/// </summary>
		private bool AtLeastOneBlockEnabled()
		{
			foreach (Block b in m_PrintDirector._blocks.Values)
				if (b.Visible)
					return true;
			return false;
		}
		/// <summary>
		/// Processes pending messages first, then rebuilds the preview.
		/// </summary>
		private void tsbRefreshPreview_Click(object sender, System.EventArgs e)
		{
			Application.DoEvents();
			RefreshPreview();
		}
		
		/// <summary>
		/// Rebuilds the pages from the current tick states and resets the shared document to
		/// preview output, because an earlier export may have left another destination, range or
		/// controller on it. The page list is refilled and the selected tree node's page is shown
		/// again.
		/// </summary>
		private void RefreshPreview()
		{
			NaviTreeNode nodeCurrent = treeNavi.SelectedNode as NaviTreeNode;
			
			
			m_PrintDirector.CreatePages();
			
			
			// Seiten ermitteln
			m_PrintDocument.PrinterSettings.PrintTo = ePrintDestination.Preview;
			m_PrintDocument.PrintController = new System.Drawing.Printing.PreviewPrintController();
			m_PrintDocument.PrinterSettings.PageRange.Clear();
			m_PrintDocument.PrinterSettings.PageRange.Add(1, m_PrintDirector.Pages.Count);
			m_PrintDocument.DocumentName = m_PrintDirector.DocumentName;
			
			FillPageNavi();
			
			//geht nicht, wenn vorher auf der letzen Seite die Vorschau gestanden ist.
			if (preview.StartPage > (m_PrintDirector.Pages.Count - 1))
				preview.StartPage = (m_PrintDirector.Pages.Count - 1);

			preview.InvalidatePreview();
			RefreshPageNavigation();
			// die Selektierung auch bei der Aktualisierung nicht verlieren...
			
			if (nodeCurrent != null && nodeCurrent.Checked)
				SelectPage(nodeCurrent);
			else {
				NaviTreeNode ntn = treeNavi.Nodes[0] as NaviTreeNode;
				treeNavi.SelectedNode = ntn;
				SelectPage(nodeCurrent);
			}
			// The preview matches the tree again, so the highlight is removed.
			HiglightButtonRefresh(false);
		}
		/// <summary>
		/// Ticks or unticks every node at every depth and updates each node's picture or block to
		/// match; callers suppress AfterCheck around it.
		/// </summary>
		private void CheckTreenodes(TreeNodeCollection nodeCol, bool check)
		{
			foreach (TreeNode tn in nodeCol) {
				tn.Checked = check;
				
				if ((tn as PictureNaviTreeNode) != null)
					((PictureNaviTreeNode)tn).Picture.Enabled = check;
				else if ((tn as NaviTreeNode) != null)
					((NaviTreeNode)tn).Block.Visible = check;
				if (tn.Nodes.Count > 0) {
					CheckTreenodes(tn.Nodes, check);
				}
				
			}
		}

		/// <summary>
		/// Sets every explanation node at once with AfterCheck suppressed and one repaint at the
		/// end, then marks the preview as stale.
		/// </summary>
		private void CheckNotizen(TreeNodeCollection nodeCol, bool check)
		{
			ignoreCheckevents = true;
			treeNavi.BeginUpdate();
				
			CheckAllNotes(nodeCol, check);
			
			ignoreCheckevents = false;
			treeNavi.EndUpdate();
			HiglightButtonRefresh(true);
		}

		/// <summary>
		/// Matches nodes by their text starting with "Erläuterung", at any depth. Only the matching
		/// nodes change; their parents and children keep their states, and each match is treated as
		/// a block node.
		/// </summary>
		private void CheckAllNotes(TreeNodeCollection nodeCol, bool check)
		{
			foreach (TreeNode tn in nodeCol) {
				if (tn.Text.StartsWith("Erläuterung")) {
					tn.Checked = check;
					((NaviTreeNode)tn).Block.Visible = check;
				}
				
				if (tn.Nodes.Count > 0) {
					CheckAllNotes(tn.Nodes, check);
				}
			}
		}
		#endregion Refreshen
		
		/// <summary>
		/// Refuses to close while the status panel is visible. Otherwise the cover-page flag goes
		/// back to its original value before the tree states are written, and window layout and
		/// zoom are saved. A failing save of the settings is ignored.
		/// </summary>
		private void frmPrintPreview_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (panelStatus.Visible) {
				e.Cancel = true;	// wenn gerade gedruckt wird, dann radikal das Beenden des Fensters unterbinden
			} else {
				if (!String.IsNullOrEmpty(m_PrintDirector.SettingsFilename)) {
					this.PrintDirector.HasCoverPage = orgHasCoverPage;
					writeTreeviewSettings();
				}
				
				// alle möglichen Parameter abspeichern
				Properties.Settings.Default.PreviewSplitterDistance = splitContainer1.SplitterDistance;
				Properties.Settings.Default.PreviewWindowState = this.WindowState;
				// When maximized or minimized, the normal bounds from RestoreBounds are stored so
				// the window can be restored at its normal size.
				if (this.WindowState == FormWindowState.Normal) {
					Properties.Settings.Default.PreviewSize = Size;
					Properties.Settings.Default.PreviewLocation = Location;
				} else {
					Properties.Settings.Default.PreviewSize = RestoreBounds.Size;
					Properties.Settings.Default.PreviewLocation = RestoreBounds.Location;
				}
				// Automatic zoom is stored as -1, which the Load handler maps back to AutoZoom.
				if (ribbonHostTrackBar.Text.ToLower() == "auto") {
					Properties.Settings.Default.PreviewZoom = -1;
				} else {
					Properties.Settings.Default.PreviewZoom = trackbar.Value;
				}
				try {
					Properties.Settings.Default.Save();
				} catch(Exception) {}
				
				Global.RestorePrinterSettings();
			}
		}
		

		/// <summary>
		/// Writes an id and enabled entry for each node with a block Id, reusing an existing entry
		/// found anywhere in the document or appending a new one under blocks. Enabled is written
		/// as "true" or "false", which is what CheckBlock compares against. Children of a node
		/// without a block Id are not visited.
		/// </summary>
		private XmlElement SaveBlocks(TreeNodeCollection nodes, XmlElement blocks)
		{
			XmlElement block;
			
			foreach(NaviTreeNode tn in nodes)
			{
				if (tn.Block != null && tn.Block.Id != null)
				{
					block = blocks.SelectSingleNode("//block[@id='" + tn.Block.Id + "']") as XmlElement;
					if (block == null)
					{
						block = blocks.OwnerDocument.CreateElement("block");
						blocks.AppendChild(block);
					}
					block.SetAttribute("id", tn.Block.Id);
					block.SetAttribute("enabled", tn.Checked.ToString().ToLower());
					if (tn.Nodes.Count > 0)
						SaveBlocks(tn.Nodes, blocks);
				}
			}
			return blocks;
		}
		
		/// <summary>
		/// The page list is the single place that moves the preview; GotoPage only changes the
		/// selection. An index of -1 clears the selection and leaves StartPage as it was.
		/// </summary>
		private void listSeiten_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			NaviListItem pageItem = listSeiten.SelectedItem as NaviListItem;
			if (pageItem != null)
				preview.StartPage = pageItem.PageNumber;
			
			RefreshPageNavigation();
		}
		
		/// <summary>
		/// Upgrades stored settings once when the flag string is "true", restores the splitter only
		/// when the tree is shown, and turns a saved minimized state into maximized. Then the
		/// preview is built and the saved zoom applied; finally the first root node is selected,
		/// which moves the preview to its page.
		/// </summary>
		private void frmPrintPreview_Load(object sender, System.EventArgs e)
		{
			try {
				if (Properties.Settings.Default.UpgradeRequired.Equals("true")) {
					Properties.Settings.Default.Upgrade();
					Properties.Settings.Default.UpgradeRequired = "false";
					Properties.Settings.Default.Save();
				}
			} catch (Exception) { }
			
			if (this.PrintDirector.ShowTreeview) {
				splitContainer1.SplitterDistance = Properties.Settings.Default.PreviewSplitterDistance;
				splitContainer1.Panel1MinSize = 300;
				splitContainer1.Panel2MinSize = 300;
			}
			
			Size = Properties.Settings.Default.PreviewSize;
			Location = Properties.Settings.Default.PreviewLocation;
			if (Properties.Settings.Default.PreviewWindowState != FormWindowState.Minimized)
				WindowState = Properties.Settings.Default.PreviewWindowState;
			else
				WindowState = FormWindowState.Maximized;
			
			PrintPreview();
			
			
			if (Properties.Settings.Default.PreviewZoom == -1) {
				trackbar.Value = 100;
				ribbonHostTrackBar.Text = "Auto";
				preview.AutoZoom = true;
			} else {
				int z = Properties.Settings.Default.PreviewZoom;
				// A stored zoom of 75 becomes a factor of 0.75 and puts the slider at 75.
				double zoom = Convert.ToDouble(z) / 100;
				preview.Zoom = zoom;
				ribbonHostTrackBar.Text = z + " %";
				trackbar.Value = z;
			}
			
			if (treeNavi.Nodes.Count > 0) {
				treeNavi.SelectedNode = treeNavi.Nodes[0];
				treeNavi.Nodes[0].EnsureVisible();
			}
		}
		private void ribbonButtonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		
		/// <summary>
		/// The ribbon buttons are disabled at the first and last page, which keeps the indexes
		/// passed to GotoPage within the page list.
		/// </summary>
		private void ribbonButtonFirstPage_Click(object sender, System.EventArgs e)
		{
			GotoPage(0);
		}
		
		private void ribbonButtonLastPage_Click(object sender, System.EventArgs e)
		{
			GotoPage(m_PrintDirector.Pages.Count - 1);
		}
		
		private void ribbonButtonPreviousPage_Click(object sender, System.EventArgs e)
		{
			GotoPage(preview.StartPage - 1);
		}
		
		private void ribbonButtonNextPage_Click(object sender, System.EventArgs e)
		{
			GotoPage(preview.StartPage + 1);
		}
		
		/// <summary>
		/// Checked is set here as well as by the check group, then the preview shows one page at a
		/// time.
		/// </summary>
		private void ribbonButtonSingelPage_Click(object sender, System.EventArgs e)
		{
			ribbonButtonSingelPage.Checked = true;
			preview.Columns = 1;
			preview.Rows = 1;
		}
		
		/// <summary>
		/// Shows two pages side by side in one row.
		/// </summary>
		private void ribbonButtonTwoPages_Click(object sender, System.EventArgs e)
		{
			ribbonButtonTwoPages.Checked = true;
			preview.Columns = 2;
			preview.Rows = 1;
		}
		/// <summary>
		/// Each image button passes its format to PrintToImage, which asks for a file name.
		/// </summary>
		private void ribbonButtonImageJPG_Click(object sender, System.EventArgs e)
		{
			PrintToImage(ImageFormat.Jpeg);
		}
		
		private void ribbonButtonImageBMP_Click(object sender, System.EventArgs e)
		{
			PrintToImage(ImageFormat.Bmp);
		}
		
		private void ribbonButtonImagePNG_Click(object sender, System.EventArgs e)
		{
			PrintToImage(ImageFormat.Png);
		}
		
		private void ribbonButtonImageGIF_Click(object sender, System.EventArgs e)
		{
			PrintToImage(ImageFormat.Gif);
		}
		
		private void ribbonButtonImageTIF_Click(object sender, System.EventArgs e)
		{
			PrintToImage(ImageFormat.Tiff);
		}
		
		private void ribbonButtonEmailJPG_Click(object sender, System.EventArgs e)
		{
			PrintToImageAndEmail(ImageFormat.Jpeg);
		}
		
		private void ribbonButtonEmailBMP_Click(object sender, System.EventArgs e)
		{
			PrintToImageAndEmail(ImageFormat.Bmp);
		}
		
		private void ribbonButtonEmailPNG_Click(object sender, System.EventArgs e)
		{
			PrintToImageAndEmail(ImageFormat.Png);
		}
		
		private void ribbonButtonEmailGIF_Click(object sender, System.EventArgs e)
		{
			PrintToImageAndEmail(ImageFormat.Gif);
		}
		
		private void ribbonButtonEmailTIFF_Click(object sender, System.EventArgs e)
		{
			PrintToImageAndEmail(ImageFormat.Tiff);
		}
		
		/// <summary>
		/// Creates an unprotected PDF in a new temporary folder, hands that folder to the director
		/// as EmailDirectory and closes the preview.
		/// </summary>
		private void ribbonButtonEmailPdf_Click(object sender, System.EventArgs e)
		{
			if (this.PrintDirector.IsDemo) {
				ShowPrintDemoMessage();
				return;
			}

			string filename = CreateTempFilename("pdf");

			PrintToPDF(filename);

			m_PrintDirector.EmailDirectory = Path.GetDirectoryName(filename);

			Close();
		}
		/// <summary>
		/// A password is used only when the dialog reports SetPassword and the entry is not empty;
		/// in every other case the PDF is still written, without a password.
		/// </summary>
		private void ribbonButtonEmailPdfLock_Click(object sender, System.EventArgs e)
		{
			if (this.PrintDirector.IsDemo) {
				ShowPrintDemoMessage();
				return;
			}

			// nach gewünschtem Passwort fragen
			string password = null;
			
			frmPdfPassword dlg = new frmPdfPassword();
			dlg.ShowDialog(this);
			if (dlg.SetPassword && !String.IsNullOrEmpty(dlg.Password)) {
				password = dlg.Password;
			}
			
			string filename = CreateTempFilename("pdf");
			PrintToPDF(filename, password);
			m_PrintDirector.EmailDirectory = Path.GetDirectoryName(filename);
			Close();
		}

		private void ribbonButtonImageClipboard_Click(object sender, System.EventArgs e)
		{
			if (this.PrintDirector.IsDemo) {
				ShowPrintDemoMessage();
				return;
			}

			PrintToClipboard();
		}
		
		/// <summary>
		/// The range is emptied before frmPrint, which receives this form, is shown, and Print uses
		/// whatever range is set afterwards. StandardPrintController shows no status dialog of its
		/// own, so progress appears only in panelStatus through PrintPage.
		/// </summary>
		private void ribbonButtonAusgabeDrucker_Click(object sender, System.EventArgs e)
		{
			if (this.PrintDirector.IsDemo) {
				ShowPrintDemoMessage();
				return;
			}

			m_PrintDocument.PrinterSettings.PageRange.Clear();
			frmPrint dlg = new frmPrint(this);
			dlg.ShowDialog();
			if (dlg.DialogResult == DialogResult.OK) {
				m_PrintDocument.PrinterSettings.PrintTo = ePrintDestination.Printer;
				m_PrintDocument.DocumentName = m_PrintDirector.DocumentName;
				m_PrintDocument.PrintController = new StandardPrintController();
				m_PrintDocument.Print();
			}
		}
		
		private void ribbonButtonAusgabePdf_Click(object sender, System.EventArgs e)
		{
			if (this.PrintDirector.IsDemo) {
				ShowPrintDemoMessage();
				return;
			}

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Title = "Auswertung speichern unter";
			sfd.Filter = "PDF-Datei (*.pdf)|*.pdf|Alle Dateien (*.*)|*.*";
			sfd.FilterIndex = 0;
			sfd.FileName = m_PrintDirector.DocumentName + ".pdf";
			sfd.AddExtension = true;
			
			if (sfd.ShowDialog() == DialogResult.OK)
				PrintToPDF(sfd.FileName);
			sfd.Dispose();
			
		}
		
		/// <summary>
		/// The password is asked for after the file name; an empty or declined password gives an
		/// unprotected PDF.
		/// </summary>
		private void ribbonButtonAusgabePdfLock_Click(object sender, System.EventArgs e)
		{
			if (this.PrintDirector.IsDemo) {
				ShowPrintDemoMessage();
				return;
			}

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Title = "Auswertung speichern unter";
			sfd.Filter = "PDF-Datei (*.pdf)|*.pdf|Alle Dateien (*.*)|*.*";
			sfd.FilterIndex = 0;
			sfd.FileName = m_PrintDirector.DocumentName + ".pdf";
			sfd.AddExtension = true;

			if (sfd.ShowDialog() == DialogResult.OK) {
				frmPdfPassword dlg = new frmPdfPassword();
				dlg.ShowDialog(this);
				if (dlg.SetPassword && !String.IsNullOrEmpty(dlg.Password))
					PrintToPDF(sfd.FileName, dlg.Password);
				else
					PrintToPDF(sfd.FileName);
				
			}
			sfd.Dispose();
		}

		/// <summary>
		/// Changing the list selection moves the preview through listSeiten_SelectedIndexChanged;
		/// scrolling to the top runs even when the index is unchanged and no event fires.
		/// </summary>
		private void GotoPage(int page)
		{
			listSeiten.SelectedIndex = page;
			preview.ScrollToTop();
		}
		
		/// <summary>
		/// The slider goes back to 100 only for display; the "Auto" label is what FormClosing saves
		/// as -1.
		/// </summary>
		private void ribbonButtonZoomAuto_Click(object sender, System.EventArgs e)
		{
			trackbar.Value = 100;
			ribbonHostTrackBar.Text = "Auto";
			preview.AutoZoom = true;
		}
		

		private void ShowPrintDemoMessage()
		{
			MessageBox.Show("Sehr geehrter Kunde, in der Demoversion ist kein Ausdruck erlaubt.", Global.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		/// <summary>
		/// Creates a file holding an empty settings element with a blocks element when none exists,
		/// then loads the file so other content in it is kept. The file must contain a blocks
		/// element, because SaveBlocks writes into it.
		/// </summary>
		private void writeTreeviewSettings()
		{
			if (String.IsNullOrEmpty(m_PrintDirector.SettingsFilename))
				return;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			
			//lese XML-Datei oder erstelle neues Objekt:
			if (!File.Exists(m_PrintDirector.SettingsFilename))
			{
				XmlElement settings = doc.CreateElement("settings");
				XmlElement newBlocks = doc.CreateElement("blocks");
				settings.AppendChild(newBlocks);
				doc.AppendChild(settings);
				doc.Save(m_PrintDirector.SettingsFilename);
			}
				
			// XML-Datei laden (um evtl. vorhandene Parameter beizubehalten)
			doc.Load(m_PrintDirector.SettingsFilename);
			XmlNode node;
			XmlElement blocks;
			node = doc.SelectSingleNode("//blocks");
			blocks = node as XmlElement;
			SaveBlocks(treeNavi.Nodes, blocks);
			doc.Save(m_PrintDirector.SettingsFilename);
		}
		
		private const int SB_LINEUP = 0;
		private const int SB_LINEDOWN = 1;
		private const int WM_VSCROLL = 277;
		private const int WM_MOUSEWHEEL = 522;
		/// <summary>
		/// Writes to the console the names of the preview control's non-public instance methods
		/// containing "Wheel", then the name found by the same OnMouseWheel lookup the wheel
		/// handler uses.
		/// </summary>
		private void cmdTest_Click(object sender, EventArgs e)
		{
			// Wir wollen die Informationen zur Liste aller Methoden
			BindingFlags flags = (BindingFlags.Instance | BindingFlags.NonPublic);
			MethodInfo[] methods = typeof(System.Windows.Forms.ScrollablePrintPreviewControl).GetMethods(flags);
			
			// Geben wir jeden Methodennamen aus, der "Wheel" enthält
			foreach (MethodInfo m in methods) {
				if (m.Name.IndexOf("Wheel") != -1)
					Console.WriteLine(m.Name);
			}
			
			Console.WriteLine("-------------------");

			MethodInfo method = typeof(System.Windows.Forms.PrintPreviewControl).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance);
			Console.WriteLine(method.Name);
			
		}

		/// <summary>
		/// Removes an existing file at the path so the export can create it anew; a missing file
		/// also counts as writable. If deleting fails, a message names the file, suggests closing
		/// it in a PDF reader or image viewer, and false stops the export.
		/// </summary>
		private bool checkCanWriteFile(string filename, bool isPdf)
		{
			try {
				if (File.Exists(filename)) {
					File.Delete(filename);
				}
			} catch (Exception) {
				string msg = "Die zu speichernde Datei \"" + filename + "\" kann nicht gespeichert werden.\n";
				if (isPdf) {
					msg += "Evtl. ist sie mit Ihrem PDF-Reader geöffnet. Bitte schließen Sie die Datei und ";
				} else {
					msg += "Evtl. ist sie mit Ihrem Bildbetrachtungsprogramm geöffnet. Bitte schließen Sie die Datei und ";
				}
				msg += "wiederholen Sie den Vorgang.";
				MessageBox.Show(msg, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}
		private void ribbonButtonTextverExisting_Click(object sender, EventArgs e)
		{
			PrintToTextverarbeitung(true);
		}
		
		private void ribbonButtonTextverNew_Click(object sender, EventArgs e)
		{
			PrintToTextverarbeitung(false);
		}
		
		#region functions bar

		/// <summary>
		/// Starts closed, matching pnlFunctions being hidden in the layout.
		/// </summary>
		private EnumFuctionsStatus functionStatus = EnumFuctionsStatus.eClosed;
		private int pnlInitialHeight = 0;
		/// <summary>
		/// Opening starts from height 0 with the panel made visible, and the timer grows it; when
		/// expanded, the timer shrinks it. The state changes only when an animation ends, so a
		/// click during one restarts the timer in the same direction.
		/// </summary>
		private void lblFunctions_Click(object sender, EventArgs e)
		{
			switch (functionStatus) {
				case EnumFuctionsStatus.eClosed:
					pnlFunctions.Height = 0;
					pnlFunctions.Visible = true;
					tim.Start();
					break;
				case EnumFuctionsStatus.eExpanded:
					tim.Start();
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Moves 10 pixels per tick. With the designer height of 97, opening reaches 100 after ten
		/// ticks, about 200 ms, and is clamped to 97; closing ends once the height reaches 0 or
		/// below, when the panel is hidden again.
		/// </summary>
		void tim_Tick(object sender, EventArgs e)
		{
			switch (functionStatus) {
				case EnumFuctionsStatus.eClosed:
					pnlFunctions.Height += 10;
					if (pnlFunctions.Height >= pnlInitialHeight) {
						functionStatus = EnumFuctionsStatus.eExpanded;
						lblFunctions.Image = Mibelix.Banco.Print.Properties.Resources.functions_up;
						pnlFunctions.Height = pnlInitialHeight;
						tim.Stop();
					}
					break;
				case EnumFuctionsStatus.eExpanded:
					pnlFunctions.Height -= 10;
					if (pnlFunctions.Height <= 0) {
						functionStatus = EnumFuctionsStatus.eClosed;
						lblFunctions.Image = Mibelix.Banco.Print.Properties.Resources.functions_down;
						pnlFunctions.Height = 0;
						pnlFunctions.Visible = false;
						tim.Stop();
					}
					break;
				default:
					break;
			}
		}
		
		
		/// <summary>
		/// Splits the inner width between the two buttons docked left and right: 436 minus 7 and 7
		/// padding leaves 422, so each button gets 211 and they fill the group.
		/// </summary>
		private void grpErläuterungen_Resize(object sender, EventArgs e)
		{
			int btnWidth = (grpErläuterungen.Width - grpErläuterungen.Padding.Left - grpErläuterungen.Padding.Right) / 2;
			cmdErlOn.Width = btnWidth;
			cmdErlOff.Width = btnWidth;
		}
		
		private void grpAlle_Resize(object sender, EventArgs e)
		{
			int btnWidth = (grpAlle.Width - grpAlle.Padding.Left - grpAlle.Padding.Right) / 2;
			cmdAllOn.Width = btnWidth;
			cmdAllOff.Width = btnWidth;
		}
		
		/// <summary>
		/// Processes pending messages before the rebuild, then runs the full refresh.
		/// </summary>
		void cmdAktualisieren_Click(object sender, EventArgs e)
		{
			Application.DoEvents();
			RefreshPreview();
		}
		/// <summary>
		/// The cover page is ticked too, so the director's cover flag is restored from the
		/// snapshot; cmdAllOff leaves that flag as it is.
		/// </summary>
		void cmdAllOn_Click(object sender, EventArgs e)
		{
			ignoreCheckevents = true;
			this.PrintDirector.HasCoverPage = orgHasCoverPage;
			treeNavi.BeginUpdate();
			
			CheckTreenodes(treeNavi.Nodes, true);
			
			ignoreCheckevents = false;
			treeNavi.EndUpdate();
			
			HiglightButtonRefresh(true);
		}
		void cmdAllOff_Click(object sender, EventArgs e)
		{
			ignoreCheckevents = true;
			treeNavi.BeginUpdate();
			CheckTreenodes(treeNavi.Nodes, false);
			
			ignoreCheckevents = false;
			treeNavi.EndUpdate();
			
			HiglightButtonRefresh(true);
		}
		
		void cmdErlOn_Click(object sender, EventArgs e)
		{
			CheckNotizen(treeNavi.Nodes, true);
		}
		void cmdErlOff_Click(object sender, EventArgs e)
		{
			CheckNotizen(treeNavi.Nodes, false);
		}
		#endregion

	}
}
