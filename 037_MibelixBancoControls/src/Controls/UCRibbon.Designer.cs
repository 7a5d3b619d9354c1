namespace Mibelix.Banco.Controls.Controls
{
    partial class UCRibbon
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCRibbon));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem19 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem21 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem23 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem25 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem27 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem29 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem31 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem33 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip19 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem35 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip20 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem37 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem19 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip21 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem39 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem20 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip22 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem41 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem21 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip23 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem43 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem22 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip24 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem45 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem23 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip25 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem47 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem24 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip26 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem49 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem25 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip27 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem51 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem26 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip28 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem53 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem27 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem55 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip29 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem57 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem28 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip30 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem59 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem29 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip31 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem61 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem30 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip32 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem63 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem31 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip33 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem65 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem32 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip34 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem67 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem33 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip35 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem69 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem34 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip36 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem71 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem35 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip37 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem73 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem36 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip38 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem75 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem37 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip39 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem77 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem38 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip40 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem79 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem39 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip41 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem81 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem40 = new DevExpress.Utils.ToolTipItem();
            this.BarAndDockingControllerRibbon = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.ilstRibbonSmall = new System.Windows.Forms.ImageList(this.components);
            this.ilstRibbonLarge = new System.Windows.Forms.ImageList(this.components);
            this.ApplicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.rb = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.Import = new DevExpress.XtraBars.BarButtonItem();
            this.Drucken = new DevExpress.XtraBars.BarButtonItem();
            this.NeuesKonto = new DevExpress.XtraBars.BarButtonItem();
            this.Konten = new DevExpress.XtraBars.BarButtonItem();
            this.Leser = new DevExpress.XtraBars.BarButtonItem();
            this.Chipkarten = new DevExpress.XtraBars.BarButtonItem();
            this.Restore = new DevExpress.XtraBars.BarButtonItem();
            this.Handbuch = new DevExpress.XtraBars.BarButtonItem();
            this.DemoDaten = new DevExpress.XtraBars.BarButtonItem();
            this.Benutzer = new DevExpress.XtraBars.BarButtonItem();
            this.Freischalt = new DevExpress.XtraBars.BarButtonItem();
            this.Kategorien = new DevExpress.XtraBars.BarButtonItem();
            this.Regeln = new DevExpress.XtraBars.BarButtonItem();
            this.Backup = new DevExpress.XtraBars.BarButtonItem();
            this.Medien = new DevExpress.XtraBars.BarButtonItem();
            this.Empfänger = new DevExpress.XtraBars.BarButtonItem();
            this.UserNew = new DevExpress.XtraBars.BarButtonItem();
            this.Produktinfo = new DevExpress.XtraBars.BarButtonItem();
            this.Support = new DevExpress.XtraBars.BarButtonItem();
            this.Fernwartung = new DevExpress.XtraBars.BarButtonItem();
            this.Sendeprotokolle = new DevExpress.XtraBars.BarButtonItem();
            this.Übersicht = new DevExpress.XtraBars.BarButtonItem();
            this.Überweisung = new DevExpress.XtraBars.BarButtonItem();
            this.Export = new DevExpress.XtraBars.BarButtonItem();
            this.Archiv = new DevExpress.XtraBars.BarButtonItem();
            this.Umzug = new DevExpress.XtraBars.BarButtonItem();
            this.Optionen = new DevExpress.XtraBars.BarButtonItem();
            this.Layout = new DevExpress.XtraBars.BarButtonItem();
            this.Ende = new DevExpress.XtraBars.BarButtonItem();
            this.mnuRemove = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.mnuLeft = new DevExpress.XtraBars.BarCheckItem();
            this.mnuRechts = new DevExpress.XtraBars.BarStaticItem();
            this.Kostenstellen = new DevExpress.XtraBars.BarButtonItem();
            this.Freischaltung = new DevExpress.XtraBars.BarButtonItem();
            this.Update = new DevExpress.XtraBars.BarButtonItem();
            this.Anpassen_old = new DevExpress.XtraBars.BarButtonItem();
            this.Anpassen = new DevExpress.XtraBars.BarButtonItem();
            this.Zurück = new DevExpress.XtraBars.BarButtonItem();
            this.Druck = new DevExpress.XtraBars.BarButtonItem();
            this.Suche = new DevExpress.XtraBars.BarButtonItem();
            this.Uebersicht = new DevExpress.XtraBars.BarButtonItem();
            this.Umsätze = new DevExpress.XtraBars.BarButtonItem();
            this.Abruf = new DevExpress.XtraBars.BarButtonItem();
            this.Zahlung = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.UserEdit = new DevExpress.XtraBars.BarButtonItem();
            this.UserDelete = new DevExpress.XtraBars.BarButtonItem();
            this.Rechte = new DevExpress.XtraBars.BarButtonItem();
            this.Internet = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.Auswertung = new DevExpress.XtraBars.BarButtonItem();
            this.SQL = new DevExpress.XtraBars.BarButtonItem();
            this.imgCollLarge = new DevExpress.Utils.ImageCollection(this.components);
            this.rbPageStart = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rbSystem = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbBasic = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.Favoriten = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.grpHidden = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbAnpassen = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageDatei = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rbPageGroupExport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupBackup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupEnd = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageAuswerten = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rbPageGroupKonten = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupListenMehrKonten = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupBenutzer = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupEmpf = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupUms = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageExtras = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rbPageGroupExtras = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageHilfe = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rbPageGroupHilfe = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupDemoDaten = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupSupport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.rbPageGroupImport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageGroupOnlineImport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbPageImport = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.BarAndDockingControllerRibbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApplicationMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgCollLarge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // BarAndDockingControllerRibbon
            // 
            this.BarAndDockingControllerRibbon.AppearancesBar.Bar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BarAndDockingControllerRibbon.AppearancesBar.Bar.Options.UseFont = true;
            this.BarAndDockingControllerRibbon.AppearancesBar.StatusBar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BarAndDockingControllerRibbon.AppearancesBar.StatusBar.Options.UseImage = true;
            this.BarAndDockingControllerRibbon.AppearancesDocking.ActiveTab.BackColor = System.Drawing.Color.Red;
            this.BarAndDockingControllerRibbon.AppearancesDocking.ActiveTab.Options.UseBackColor = true;
            this.BarAndDockingControllerRibbon.AppearancesRibbon.FormCaption.ForeColor = System.Drawing.Color.Transparent;
            this.BarAndDockingControllerRibbon.LookAndFeel.SkinName = "iMaginary";
            this.BarAndDockingControllerRibbon.LookAndFeel.UseDefaultLookAndFeel = false;
            this.BarAndDockingControllerRibbon.PaintStyleName = "Skin";
            this.BarAndDockingControllerRibbon.PropertiesBar.AllowLinkLighting = false;
            // 
            // ilstRibbonSmall
            // 
            this.ilstRibbonSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilstRibbonSmall.ImageSize = new System.Drawing.Size(16, 16);
            this.ilstRibbonSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilstRibbonLarge
            // 
            this.ilstRibbonLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstRibbonLarge.ImageStream")));
            this.ilstRibbonLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstRibbonLarge.Images.SetKeyName(0, "export.png");
            this.ilstRibbonLarge.Images.SetKeyName(1, "add.png");
            this.ilstRibbonLarge.Images.SetKeyName(2, "anpassen.png");
            this.ilstRibbonLarge.Images.SetKeyName(3, "archivieren.png");
            this.ilstRibbonLarge.Images.SetKeyName(4, "aufträge.png");
            this.ilstRibbonLarge.Images.SetKeyName(5, "auslandsueberweisung.png");
            this.ilstRibbonLarge.Images.SetKeyName(6, "auswertung.png");
            this.ilstRibbonLarge.Images.SetKeyName(7, "beenden.png");
            this.ilstRibbonLarge.Images.SetKeyName(8, "benutzer.png");
            this.ilstRibbonLarge.Images.SetKeyName(9, "benutzer-.png");
            this.ilstRibbonLarge.Images.SetKeyName(10, "benutzer_suche.png");
            this.ilstRibbonLarge.Images.SetKeyName(11, "benutzer+.png");
            this.ilstRibbonLarge.Images.SetKeyName(12, "book.png");
            this.ilstRibbonLarge.Images.SetKeyName(13, "budgetplanung.png");
            this.ilstRibbonLarge.Images.SetKeyName(14, "bullets.png");
            this.ilstRibbonLarge.Images.SetKeyName(15, "calculator.png");
            this.ilstRibbonLarge.Images.SetKeyName(16, "datenrücksicherung.png");
            this.ilstRibbonLarge.Images.SetKeyName(17, "datensicherung.png");
            this.ilstRibbonLarge.Images.SetKeyName(18, "dauerauftrag.png");
            this.ilstRibbonLarge.Images.SetKeyName(19, "delete.png");
            this.ilstRibbonLarge.Images.SetKeyName(20, "delete2.png");
            this.ilstRibbonLarge.Images.SetKeyName(21, "demodaten.png");
            this.ilstRibbonLarge.Images.SetKeyName(22, "depot.png");
            this.ilstRibbonLarge.Images.SetKeyName(23, "diagramm.png");
            this.ilstRibbonLarge.Images.SetKeyName(24, "archivieren.png");
            this.ilstRibbonLarge.Images.SetKeyName(25, "aufträge.png");
            this.ilstRibbonLarge.Images.SetKeyName(26, "auslandsueberweisung.png");
            this.ilstRibbonLarge.Images.SetKeyName(27, "auswertung.png");
            this.ilstRibbonLarge.Images.SetKeyName(28, "beenden.png");
            this.ilstRibbonLarge.Images.SetKeyName(29, "benutzer.png");
            this.ilstRibbonLarge.Images.SetKeyName(30, "benutzer-.png");
            this.ilstRibbonLarge.Images.SetKeyName(31, "benutzer_suche.png");
            this.ilstRibbonLarge.Images.SetKeyName(32, "benutzer+.png");
            this.ilstRibbonLarge.Images.SetKeyName(33, "book.png");
            this.ilstRibbonLarge.Images.SetKeyName(34, "budgetplanung.png");
            this.ilstRibbonLarge.Images.SetKeyName(35, "bullets.png");
            this.ilstRibbonLarge.Images.SetKeyName(36, "calculator.png");
            // 
            // ApplicationMenu
            // 
            this.ApplicationMenu.BottomPaneControlContainer = null;
            this.ApplicationMenu.Name = "ApplicationMenu";
            this.ApplicationMenu.Ribbon = this.rb;
            this.ApplicationMenu.RightPaneControlContainer = null;
            this.ApplicationMenu.RightPaneWidth = 240;
            // 
            // rb
            // 
            this.rb.ApplicationButtonKeyTip = "";
            this.rb.ApplicationIcon = null;
            this.rb.Controller = this.BarAndDockingControllerRibbon;
            this.rb.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rb.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rb.Images = this.ilstRibbonSmall;
            this.rb.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.Import,
            this.Drucken,
            this.NeuesKonto,
            this.Konten,
            this.Leser,
            this.Chipkarten,
            this.Restore,
            this.Handbuch,
            this.DemoDaten,
            this.Benutzer,
            this.Freischalt,
            this.Kategorien,
            this.Regeln,
            this.Backup,
            this.Medien,
            this.Empfänger,
            this.UserNew,
            this.Produktinfo,
            this.Support,
            this.Fernwartung,
            this.Sendeprotokolle,
            this.Übersicht,
            this.Überweisung,
            this.Export,
            this.Archiv,
            this.Umzug,
            this.Optionen,
            this.Layout,
            this.Ende,
            this.mnuRemove,
            this.mnuLeft,
            this.mnuRechts,
            this.Kostenstellen,
            this.Freischaltung,
            this.Update,
            this.Anpassen_old,
            this.Anpassen,
            this.Zurück,
            this.Druck,
            this.Suche,
            this.Uebersicht,
            this.Umsätze,
            this.Abruf,
            this.Zahlung,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.UserEdit,
            this.UserDelete,
            this.Rechte,
            this.Internet,
            this.barButtonItem4,
            this.Auswertung,
            this.SQL});
            this.rb.LargeImages = this.ilstRibbonLarge;
            this.rb.Location = new System.Drawing.Point(0, 0);
            this.rb.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rb.MaxItemId = 139;
            this.rb.Name = "rb";
            this.rb.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rbPageStart,
            this.rbPageDatei,
            this.rbPageAuswerten,
            this.rbPageExtras,
            this.rbPageHilfe});
            this.rb.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.rb.SelectedPage = this.rbPageDatei;
            this.rb.SetPopupContextMenu(this.rb, this.popupMenu);
            this.barManager1.SetPopupContextMenu(this.rb, this.popupMenu);
            this.rb.ShowToolbarCustomizeItem = false;
            this.rb.Size = new System.Drawing.Size(850, 116);
            this.rb.Toolbar.ShowCustomizeItem = false;
            this.rb.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            this.rb.ToolTipController = this.toolTipController1;
            this.rb.SelectedPageChanging += new DevExpress.XtraBars.Ribbon.RibbonPageChangingEventHandler(this.rb_SelectedPageChanging);
            this.rb.DoubleClick += new System.EventHandler(this.rb_DoubleClick);
            this.rb.MouseMove += new System.Windows.Forms.MouseEventHandler(this.rb_MouseMove);
            // 
            // Import
            // 
            this.Import.Caption = "Import";
            this.Import.Id = 23;
            this.Import.ImageIndex = 2;
            this.Import.LargeImageIndex = 1;
            this.Import.Name = "Import";
            toolTipItem1.Text = "Startet den Import-Assistenten, über den Sie z. B. Umsätze, Empfänger, Kategorien" +
                " oder andere Daten in verschiedenen Formaten importieren können.";
            superToolTip1.Items.Add(toolTipItem1);
            this.Import.SuperTip = superToolTip1;
            // 
            // Drucken
            // 
            this.Drucken.Caption = "Drucken";
            this.Drucken.Id = 24;
            this.Drucken.ImageIndex = 3;
            this.Drucken.LargeImageIndex = 6;
            this.Drucken.Name = "Drucken";
            toolTipTitleItem1.Text = "Drucken";
            superToolTip2.Items.Add(toolTipTitleItem1);
            this.Drucken.SuperTip = superToolTip2;
            // 
            // NeuesKonto
            // 
            this.NeuesKonto.Caption = "Neu";
            this.NeuesKonto.Id = 30;
            this.NeuesKonto.ImageIndex = 2;
            this.NeuesKonto.LargeImageIndex = 10;
            this.NeuesKonto.Name = "NeuesKonto";
            toolTipTitleItem3.Text = "Neues Konto anlegen";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Ein Assistent hilft Ihnen bei der Einrichtung eines neuen Kontos";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem2);
            this.NeuesKonto.SuperTip = superToolTip3;
            // 
            // Konten
            // 
            this.Konten.Caption = "Konten verwalten";
            this.Konten.Id = 31;
            this.Konten.ImageIndex = 2;
            this.Konten.LargeImageIndex = 11;
            this.Konten.Name = "Konten";
            toolTipTitleItem5.Text = "Kontenverwaltung";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Alle in MIBELIX-BanCo eingerichteten Konten anzeigen und bearbeiten";
            superToolTip4.Items.Add(toolTipTitleItem5);
            superToolTip4.Items.Add(toolTipItem3);
            this.Konten.SuperTip = superToolTip4;
            // 
            // Leser
            // 
            this.Leser.Caption = "Kartenleser einrichten";
            this.Leser.Id = 32;
            this.Leser.LargeImageIndex = 13;
            this.Leser.Name = "Leser";
            toolTipTitleItem7.Text = "Kartenleser einrichten";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Ihren HBCI-Chipkartenleser für MIBELIX-BanCo einrichten";
            superToolTip5.Items.Add(toolTipTitleItem7);
            superToolTip5.Items.Add(toolTipItem4);
            this.Leser.SuperTip = superToolTip5;
            // 
            // Chipkarten
            // 
            this.Chipkarten.Caption = "Chipkarten verwalten";
            this.Chipkarten.Id = 33;
            this.Chipkarten.LargeImageIndex = 14;
            this.Chipkarten.Name = "Chipkarten";
            toolTipTitleItem9.Text = "Chipkarten-Verwaltung";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "HBCI-Chipkarten ansehen und bearbeiten";
            superToolTip6.Items.Add(toolTipTitleItem9);
            superToolTip6.Items.Add(toolTipItem5);
            this.Chipkarten.SuperTip = superToolTip6;
            // 
            // Restore
            // 
            this.Restore.Caption = "Daten wiederherstellen";
            this.Restore.Id = 49;
            this.Restore.ImageIndex = 8;
            this.Restore.LargeImageIndex = 3;
            this.Restore.Name = "Restore";
            toolTipTitleItem11.Text = "Daten wiederherstellen";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Startet einen Assistenten, mit dem Sie eine vorher über \"Daten sichern\" erstellte" +
                " Datensicherung wieder einlesen können.\r\n";
            superToolTip7.Items.Add(toolTipTitleItem11);
            superToolTip7.Items.Add(toolTipItem6);
            this.Restore.SuperTip = superToolTip7;
            // 
            // Handbuch
            // 
            this.Handbuch.Caption = "Handbuch anzeigen";
            this.Handbuch.Id = 60;
            this.Handbuch.ImageIndex = 30;
            this.Handbuch.LargeImageIndex = 30;
            this.Handbuch.Name = "Handbuch";
            toolTipTitleItem13.Text = "Handbuch anzeigen";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Zeigt das ausführliche pdf-Handbuch an. Weitere Hilfe erhalten Sie über unsere H" +
                "omepage";
            superToolTip8.Items.Add(toolTipTitleItem13);
            superToolTip8.Items.Add(toolTipItem7);
            this.Handbuch.SuperTip = superToolTip8;
            // 
            // DemoDaten
            // 
            this.DemoDaten.Caption = "Umschalten auf Demo-Daten";
            this.DemoDaten.Id = 69;
            this.DemoDaten.ImageIndex = 15;
            this.DemoDaten.LargeImageIndex = 32;
            this.DemoDaten.Name = "DemoDaten";
            toolTipTitleItem15.Text = "Demo-Daten";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Mit den Demo-Daten können Sie das Programm testen";
            superToolTip9.Items.Add(toolTipTitleItem15);
            superToolTip9.Items.Add(toolTipItem8);
            this.DemoDaten.SuperTip = superToolTip9;
            // 
            // Benutzer
            // 
            this.Benutzer.Caption = "Wechseln";
            this.Benutzer.Id = 77;
            this.Benutzer.LargeImageIndex = 15;
            this.Benutzer.Name = "Benutzer";
            this.Benutzer.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipTitleItem17.Text = "Benutzer wechseln";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Wechsel des aktiven Benutzers";
            superToolTip10.Items.Add(toolTipTitleItem17);
            superToolTip10.Items.Add(toolTipItem9);
            this.Benutzer.SuperTip = superToolTip10;
            // 
            // Freischalt
            // 
            this.Freischalt.Caption = "Freischalt- Assistent";
            this.Freischalt.Id = 78;
            this.Freischalt.LargeImageIndex = 25;
            this.Freischalt.Name = "Freischalt";
            // 
            // Kategorien
            // 
            this.Kategorien.Caption = "Kategorien";
            this.Kategorien.Id = 80;
            this.Kategorien.LargeImageIndex = 18;
            this.Kategorien.Name = "Kategorien";
            this.Kategorien.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipTitleItem19.Text = "Umsatz-Kategorien";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Verwalten Sie die Liste der Umsatz-Kategorien";
            superToolTip11.Items.Add(toolTipTitleItem19);
            superToolTip11.Items.Add(toolTipItem10);
            this.Kategorien.SuperTip = superToolTip11;
            // 
            // Regeln
            // 
            this.Regeln.Caption = "Regeln";
            this.Regeln.Id = 81;
            this.Regeln.LargeImageIndex = 19;
            this.Regeln.Name = "Regeln";
            this.Regeln.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            toolTipTitleItem21.Text = "Umsatz-Regeln";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = "Über Regeln werden Umsätze automatisch Kategorien zugewiesen oder z. B. Umbuchun" +
                "gen erstellt";
            superToolTip12.Items.Add(toolTipTitleItem21);
            superToolTip12.Items.Add(toolTipItem11);
            this.Regeln.SuperTip = superToolTip12;
            // 
            // Backup
            // 
            this.Backup.Caption = "Daten sichern";
            this.Backup.Id = 83;
            this.Backup.LargeImageIndex = 2;
            this.Backup.Name = "Backup";
            toolTipTitleItem23.Text = "Daten sichern";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = "Startet den Datensicherungs-Assistenten, über den Sie Ihre Daten einfach sichern" +
                " können.";
            superToolTip13.Items.Add(toolTipTitleItem23);
            superToolTip13.Items.Add(toolTipItem12);
            this.Backup.SuperTip = superToolTip13;
            // 
            // Medien
            // 
            this.Medien.Caption = "Zugänge/Medien";
            this.Medien.Id = 84;
            this.Medien.LargeImageIndex = 12;
            this.Medien.Name = "Medien";
            toolTipTitleItem25.Text = "Zugänge / Medien verwalten";
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = "Verwalten Sie Ihre Online-Zugänge und Sicherheitsmedien";
            superToolTip14.Items.Add(toolTipTitleItem25);
            superToolTip14.Items.Add(toolTipItem13);
            this.Medien.SuperTip = superToolTip14;
            // 
            // Empfänger
            // 
            this.Empfänger.Caption = "Empfänger verwalten";
            this.Empfänger.Id = 86;
            this.Empfänger.LargeImageIndex = 17;
            this.Empfänger.Name = "Empfänger";
            toolTipTitleItem27.Text = "Empfänger-Verwaltung";
            toolTipItem14.LeftIndent = 6;
            toolTipItem14.Text = "Zeigt die Liste der gespeicherten Empfänger/Zahlungspflichtigen an. Sie können d" +
                "iese bearbeiten, Einträge anlegen oder löschen.";
            superToolTip15.Items.Add(toolTipTitleItem27);
            superToolTip15.Items.Add(toolTipItem14);
            this.Empfänger.SuperTip = superToolTip15;
            // 
            // UserNew
            // 
            this.UserNew.Caption = "Neu";
            this.UserNew.Id = 87;
            this.UserNew.LargeImageIndex = 22;
            this.UserNew.Name = "UserNew";
            toolTipTitleItem29.Text = "Neuer Benutzer";
            toolTipItem15.LeftIndent = 6;
            toolTipItem15.Text = "Einen neuen Benutzer mit separater Datenbank anlegen";
            superToolTip16.Items.Add(toolTipTitleItem29);
            superToolTip16.Items.Add(toolTipItem15);
            this.UserNew.SuperTip = superToolTip16;
            // 
            // Produktinfo
            // 
            this.Produktinfo.Caption = "Produktinfo";
            this.Produktinfo.Id = 96;
            this.Produktinfo.LargeImageIndex = 31;
            this.Produktinfo.Name = "Produktinfo";
            toolTipTitleItem31.Text = "Produktionfo";
            toolTipItem16.LeftIndent = 6;
            toolTipItem16.Text = "Zeigt Informationen zur Programmversion an";
            superToolTip17.Items.Add(toolTipTitleItem31);
            superToolTip17.Items.Add(toolTipItem16);
            this.Produktinfo.SuperTip = superToolTip17;
            // 
            // Support
            // 
            this.Support.Caption = "Support";
            this.Support.Id = 97;
            this.Support.LargeImageIndex = 33;
            this.Support.Name = "Support";
            toolTipTitleItem33.Text = "Support";
            toolTipItem17.LeftIndent = 6;
            toolTipItem17.Text = "Bei Fragen oder Problemen hilft Ihnen unser Support schnell und unkompliziert wei" +
                "ter";
            superToolTip18.Items.Add(toolTipTitleItem33);
            superToolTip18.Items.Add(toolTipItem17);
            this.Support.SuperTip = superToolTip18;
            // 
            // Fernwartung
            // 
            this.Fernwartung.Caption = "Fernwartung";
            this.Fernwartung.Id = 98;
            this.Fernwartung.LargeImageIndex = 34;
            this.Fernwartung.Name = "Fernwartung";
            toolTipTitleItem35.Text = "Fernwartung";
            toolTipItem18.LeftIndent = 6;
            toolTipItem18.Text = "Wenn Sie die Fernwartung nutzen möchten, rufen Sie bitte unsere Hotline an und st" +
                "arten Sie dann über diesen Menüpunkt das Fernwartungs-Programm";
            superToolTip19.Items.Add(toolTipTitleItem35);
            superToolTip19.Items.Add(toolTipItem18);
            this.Fernwartung.SuperTip = superToolTip19;
            // 
            // Sendeprotokolle
            // 
            this.Sendeprotokolle.Caption = "Sendeprotokolle";
            this.Sendeprotokolle.Id = 99;
            this.Sendeprotokolle.LargeImageIndex = 35;
            this.Sendeprotokolle.Name = "Sendeprotokolle";
            toolTipTitleItem37.Text = "Sendeprotokolle";
            toolTipItem19.LeftIndent = 6;
            toolTipItem19.Text = "Zeigt die letzten Sendeprotokolle an, die Sie bei Bedarf direkt an den Support sc" +
                "hicken können";
            superToolTip20.Items.Add(toolTipTitleItem37);
            superToolTip20.Items.Add(toolTipItem19);
            this.Sendeprotokolle.SuperTip = superToolTip20;
            // 
            // Übersicht
            // 
            this.Übersicht.Caption = "Übersicht";
            this.Übersicht.Id = 102;
            this.Übersicht.Name = "Übersicht";
            // 
            // Überweisung
            // 
            this.Überweisung.Caption = "Überweisung";
            this.Überweisung.Id = 103;
            this.Überweisung.Name = "Überweisung";
            // 
            // Export
            // 
            this.Export.Caption = "Export";
            this.Export.Id = 104;
            this.Export.LargeImageIndex = 0;
            this.Export.Name = "Export";
            toolTipTitleItem39.Text = "Export";
            toolTipItem20.LeftIndent = 6;
            toolTipItem20.Text = "Startet den Export-Assistenten, über den Sie z. B. Umsätze, Empfänger, Kategorien" +
                " oder andere Daten in verschiedenen Formaten exportieren können.";
            superToolTip21.Items.Add(toolTipTitleItem39);
            superToolTip21.Items.Add(toolTipItem20);
            this.Export.SuperTip = superToolTip21;
            // 
            // Archiv
            // 
            this.Archiv.Caption = "Archivierung";
            this.Archiv.Id = 105;
            this.Archiv.LargeImageIndex = 4;
            this.Archiv.Name = "Archiv";
            toolTipTitleItem41.Text = "Archivierung";
            toolTipItem21.LeftIndent = 6;
            toolTipItem21.Text = resources.GetString("toolTipItem21.Text");
            superToolTip22.Items.Add(toolTipTitleItem41);
            superToolTip22.Items.Add(toolTipItem21);
            this.Archiv.SuperTip = superToolTip22;
            // 
            // Umzug
            // 
            this.Umzug.Caption = "Umzug auf neuen Rechner";
            this.Umzug.Id = 106;
            this.Umzug.LargeImageIndex = 5;
            this.Umzug.Name = "Umzug";
            toolTipTitleItem43.Text = "Umzug auf neuen Rechner";
            toolTipItem22.LeftIndent = 6;
            toolTipItem22.Text = "Mit dieser Funktion können Sie mit Ihren gesamten Daten aus MIBELIX-BanCo einfach a" +
                "uf einen neuen Rechner umziehen, wenn Sie sich z. B. einen neuen Rechner gekauf" +
                "t haben.";
            superToolTip23.Items.Add(toolTipTitleItem43);
            superToolTip23.Items.Add(toolTipItem22);
            this.Umzug.SuperTip = superToolTip23;
            // 
            // Optionen
            // 
            this.Optionen.Caption = "Optionen";
            this.Optionen.Id = 107;
            this.Optionen.LargeImageIndex = 25;
            this.Optionen.Name = "Optionen";
            toolTipTitleItem45.Text = "Optionen";
            toolTipItem23.LeftIndent = 6;
            toolTipItem23.Text = "Hier finden Sie alle wichtigen Programm-Einstellungen";
            superToolTip24.Items.Add(toolTipTitleItem45);
            superToolTip24.Items.Add(toolTipItem23);
            this.Optionen.SuperTip = superToolTip24;
            // 
            // Layout
            // 
            this.Layout.Caption = "Layout und Farben";
            this.Layout.Id = 108;
            this.Layout.LargeImageIndex = 26;
            this.Layout.Name = "Layout";
            toolTipTitleItem47.Text = "Layou und Farben";
            toolTipItem24.LeftIndent = 6;
            toolTipItem24.Text = "Hier können Sie ein vorgegebenes Programm-Layout wählen oder selbst Farben einst" +
                "ellen ";
            superToolTip25.Items.Add(toolTipTitleItem47);
            superToolTip25.Items.Add(toolTipItem24);
            this.Layout.SuperTip = superToolTip25;
            // 
            // Ende
            // 
            this.Ende.Caption = "Beenden";
            this.Ende.Id = 109;
            this.Ende.LargeImageIndex = 7;
            this.Ende.Name = "Ende";
            toolTipTitleItem49.Text = "Beenden";
            toolTipItem25.LeftIndent = 6;
            toolTipItem25.Text = "Beendet MIBELIX-BanCo";
            superToolTip26.Items.Add(toolTipTitleItem49);
            superToolTip26.Items.Add(toolTipItem25);
            this.Ende.SuperTip = superToolTip26;
            // 
            // mnuRemove
            // 
            this.mnuRemove.Caption = "Eintrag entfernen";
            this.mnuRemove.Edit = this.repositoryItemCheckEdit1;
            this.mnuRemove.Id = 110;
            this.mnuRemove.Name = "mnuRemove";
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // mnuLeft
            // 
            this.mnuLeft.Caption = "Nach links verschieben";
            this.mnuLeft.Id = 111;
            this.mnuLeft.Name = "mnuLeft";
            // 
            // mnuRechts
            // 
            this.mnuRechts.Caption = "Nach rechts verschieben";
            this.mnuRechts.Id = 112;
            this.mnuRechts.Name = "mnuRechts";
            this.mnuRechts.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // Kostenstellen
            // 
            this.Kostenstellen.Caption = "Kostenstellen";
            this.Kostenstellen.Id = 113;
            this.Kostenstellen.LargeImageIndex = 20;
            this.Kostenstellen.Name = "Kostenstellen";
            toolTipTitleItem51.Text = "Kostenstellen";
            toolTipItem26.LeftIndent = 6;
            toolTipItem26.Text = "In der Business-Version können Sie außer Kategorien auch Kostenstellen anlegen u" +
                "nd verwenden";
            superToolTip27.Items.Add(toolTipTitleItem51);
            superToolTip27.Items.Add(toolTipItem26);
            this.Kostenstellen.SuperTip = superToolTip27;
            // 
            // Freischaltung
            // 
            this.Freischaltung.Caption = "Freischaltung";
            this.Freischaltung.Id = 114;
            this.Freischaltung.LargeImageIndex = 27;
            this.Freischaltung.Name = "Freischaltung";
            toolTipTitleItem53.Text = "Freischaltung";
            toolTipItem27.LeftIndent = 6;
            toolTipItem27.Text = "Startet den Freischaltassistenten. Sie können Ihre Version freischalten oder ein" +
                "e höhere Version bzw. weitere Module hinzukaufen.";
            toolTipTitleItem55.LeftIndent = 6;
            toolTipTitleItem55.Text = "Freischaltungsassistent starten";
            superToolTip28.Items.Add(toolTipTitleItem53);
            superToolTip28.Items.Add(toolTipItem27);
            superToolTip28.Items.Add(toolTipTitleItem55);
            this.Freischaltung.SuperTip = superToolTip28;
            // 
            // Update
            // 
            this.Update.Caption = "Auf Update prüfen";
            this.Update.Id = 116;
            this.Update.LargeImageIndex = 28;
            this.Update.Name = "Update";
            toolTipTitleItem57.Text = "Update-Prüfung";
            toolTipItem28.LeftIndent = 6;
            toolTipItem28.Text = "Prüfen, ob es neue kostenlose Updates für Ihr MIBELIX-BanCo gibt.";
            superToolTip29.Items.Add(toolTipTitleItem57);
            superToolTip29.Items.Add(toolTipItem28);
            this.Update.SuperTip = superToolTip29;
            // 
            // Anpassen_old
            // 
            this.Anpassen_old.Caption = "Anpassen";
            this.Anpassen_old.Id = 118;
            this.Anpassen_old.LargeImageIndex = 38;
            this.Anpassen_old.Name = "Anpassen_old";
            // 
            // Anpassen
            // 
            this.Anpassen.Caption = "Anpassen";
            this.Anpassen.Id = 121;
            this.Anpassen.LargeImageIndex = 38;
            this.Anpassen.Name = "Anpassen";
            toolTipTitleItem59.Text = "Anpassen";
            toolTipItem29.LeftIndent = 6;
            toolTipItem29.Text = "Klicken Sie hier, um das Verhalten der Menüleiste und die Favoriten anzupassen.";
            superToolTip30.Items.Add(toolTipTitleItem59);
            superToolTip30.Items.Add(toolTipItem29);
            this.Anpassen.SuperTip = superToolTip30;
            // 
            // Zurück
            // 
            this.Zurück.Caption = "Zurück";
            this.Zurück.Id = 122;
            this.Zurück.LargeImageIndex = 61;
            this.Zurück.Name = "Zurück";
            toolTipTitleItem61.Text = "Zurück";
            toolTipItem30.LeftIndent = 6;
            toolTipItem30.Text = "Kehrt zur vorherigen Funktion in MIBELIX-BanCo zurück.";
            superToolTip31.Items.Add(toolTipTitleItem61);
            superToolTip31.Items.Add(toolTipItem30);
            this.Zurück.SuperTip = superToolTip31;
            // 
            // Druck
            // 
            this.Druck.Caption = "Drucken";
            this.Druck.Id = 123;
            this.Druck.LargeImageIndex = 6;
            this.Druck.Name = "Druck";
            toolTipTitleItem63.Text = "Drucken";
            toolTipItem31.LeftIndent = 6;
            toolTipItem31.Text = "Startet die Druckvorschau für die aktuell gewählte Funktion. Druckt in den meiste" +
                "n Fällen die aktuelle Tabelle.";
            superToolTip32.Items.Add(toolTipTitleItem63);
            superToolTip32.Items.Add(toolTipItem31);
            this.Druck.SuperTip = superToolTip32;
            // 
            // Suche
            // 
            this.Suche.Caption = "Suche";
            this.Suche.Id = 124;
            this.Suche.LargeImageIndex = 39;
            this.Suche.Name = "Suche";
            toolTipTitleItem65.Text = "Suche";
            toolTipItem32.LeftIndent = 6;
            toolTipItem32.Text = "Ruft die allgemeine Suche auf. Hier können Sie schnell nach Suchbegriffen in all" +
                "en Daten suchen. Eine spezielle Suche mit vielen Filter-Möglichkeiten finden Sie" +
                " direkt bei den Umsätzen.\r\n";
            superToolTip33.Items.Add(toolTipTitleItem65);
            superToolTip33.Items.Add(toolTipItem32);
            this.Suche.SuperTip = superToolTip33;
            // 
            // Uebersicht
            // 
            this.Uebersicht.Caption = "Übersicht";
            this.Uebersicht.Id = 125;
            this.Uebersicht.LargeImageIndex = 40;
            this.Uebersicht.Name = "Uebersicht";
            toolTipTitleItem67.Text = "Übersicht";
            toolTipItem33.LeftIndent = 6;
            toolTipItem33.Text = "Zeigt die Übersichtsseite mit den wichtigsten Informationen zu Ihren Konten an.";
            superToolTip34.Items.Add(toolTipTitleItem67);
            superToolTip34.Items.Add(toolTipItem33);
            this.Uebersicht.SuperTip = superToolTip34;
            // 
            // Umsätze
            // 
            this.Umsätze.Caption = "Umsätze";
            this.Umsätze.Id = 126;
            this.Umsätze.LargeImageIndex = 41;
            this.Umsätze.Name = "Umsätze";
            toolTipTitleItem69.Text = "Umsätze";
            toolTipItem34.LeftIndent = 6;
            toolTipItem34.Text = "Über diese Funktion sehen Sie alle Informationen zu Ihren Umsätzen. Sie können d" +
                "iese durchsuchen, filtern oder die Details anzeigen lassen oder drucken.";
            superToolTip35.Items.Add(toolTipTitleItem69);
            superToolTip35.Items.Add(toolTipItem34);
            this.Umsätze.SuperTip = superToolTip35;
            // 
            // Abruf
            // 
            this.Abruf.Caption = "Konten abrufen";
            this.Abruf.Id = 127;
            this.Abruf.LargeImageIndex = 74;
            this.Abruf.Name = "Abruf";
            toolTipTitleItem71.Text = "Konten abrufen";
            toolTipItem35.LeftIndent = 6;
            toolTipItem35.Text = "Über \"Anpassen\" können Sie wählen, ob alle oder nur die auf der Übersichtsseite g" +
                "ewählten Konten abgerufen werden.";
            superToolTip36.Items.Add(toolTipTitleItem71);
            superToolTip36.Items.Add(toolTipItem35);
            this.Abruf.SuperTip = superToolTip36;
            // 
            // Zahlung
            // 
            this.Zahlung.Caption = "Überweisung";
            this.Zahlung.Id = 128;
            this.Zahlung.LargeImageIndex = 45;
            this.Zahlung.Name = "Zahlung";
            toolTipTitleItem73.Text = "Überweisung";
            toolTipItem36.LeftIndent = 6;
            toolTipItem36.Text = "Führen Sie schnell und unkompliziert Überweisungen durch - in alle SEPA-Länder.";
            superToolTip37.Items.Add(toolTipTitleItem73);
            superToolTip37.Items.Add(toolTipItem36);
            this.Zahlung.SuperTip = superToolTip37;
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 129;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "barButtonItem2";
            this.barButtonItem2.Id = 130;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "barButtonItem3";
            this.barButtonItem3.Id = 131;
            this.barButtonItem3.LargeImageIndex = 22;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // UserEdit
            // 
            this.UserEdit.Caption = "Ändern";
            this.UserEdit.Id = 132;
            this.UserEdit.LargeImageIndex = 23;
            this.UserEdit.Name = "UserEdit";
            toolTipTitleItem75.Text = "Benutzer ändern";
            toolTipItem37.LeftIndent = 6;
            toolTipItem37.Text = "Daten (Name, Passwort) des aktuellen Benutzers ändern";
            superToolTip38.Items.Add(toolTipTitleItem75);
            superToolTip38.Items.Add(toolTipItem37);
            this.UserEdit.SuperTip = superToolTip38;
            // 
            // UserDelete
            // 
            this.UserDelete.Caption = "Löschen";
            this.UserDelete.Id = 133;
            this.UserDelete.LargeImageIndex = 24;
            this.UserDelete.Name = "UserDelete";
            toolTipTitleItem77.Text = "Benutzer löschen";
            toolTipItem38.LeftIndent = 6;
            toolTipItem38.Text = "Einen Benutzer löschen";
            superToolTip39.Items.Add(toolTipTitleItem77);
            superToolTip39.Items.Add(toolTipItem38);
            this.UserDelete.SuperTip = superToolTip39;
            // 
            // Rechte
            // 
            this.Rechte.Caption = "Rechte";
            this.Rechte.Id = 134;
            this.Rechte.LargeImageIndex = 16;
            this.Rechte.Name = "Rechte";
            toolTipTitleItem79.Text = "Rechte-Verwaltung";
            toolTipItem39.LeftIndent = 6;
            toolTipItem39.Text = "In der Business-Version können Sie hiermit für die aktuelle Datenbank Benutzer m" +
                "it eingeschränkten Rechten anlegen und verwalten";
            superToolTip40.Items.Add(toolTipTitleItem79);
            superToolTip40.Items.Add(toolTipItem39);
            this.Rechte.SuperTip = superToolTip40;
            // 
            // Internet
            // 
            this.Internet.Caption = "MIBELIX-BanCo im Internet";
            this.Internet.Id = 135;
            this.Internet.LargeImageIndex = 36;
            this.Internet.Name = "Internet";
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Caption = "barButtonItem4";
            this.barButtonItem4.Id = 136;
            this.barButtonItem4.Name = "barButtonItem4";
            // 
            // Auswertung
            // 
            this.Auswertung.Caption = "Auswertung";
            this.Auswertung.Id = 137;
            this.Auswertung.LargeImageIndex = 44;
            this.Auswertung.Name = "Auswertung";
            toolTipTitleItem81.Text = "Auswertung";
            toolTipItem40.LeftIndent = 6;
            toolTipItem40.Text = "Mit dieser Funktion können Sie umfangreiche Auswertungen für Ihre Umsätze erstel" +
                "len. In tabellarischer oder grafischer Form.";
            superToolTip41.Items.Add(toolTipTitleItem81);
            superToolTip41.Items.Add(toolTipItem40);
            this.Auswertung.SuperTip = superToolTip41;
            // 
            // SQL
            // 
            this.SQL.Caption = "Umzug auf SQL-Server";
            this.SQL.Id = 138;
            this.SQL.LargeImageIndex = 8;
            this.SQL.Name = "SQL";
            // 
            // imgCollLarge
            // 
            this.imgCollLarge.ImageSize = new System.Drawing.Size(32, 32);
            this.imgCollLarge.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imgCollLarge.ImageStream")));
            // 
            // rbPageStart
            // 
            this.rbPageStart.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rbSystem,
            this.rbBasic,
            this.Favoriten,
            this.grpHidden,
            this.rbAnpassen});
            this.rbPageStart.KeyTip = "";
            this.rbPageStart.Name = "rbPageStart";
            this.rbPageStart.Text = "Start";
            // 
            // rbSystem
            // 
            this.rbSystem.ItemLinks.Add(this.Zurück);
            this.rbSystem.ItemLinks.Add(this.Druck);
            this.rbSystem.ItemLinks.Add(this.Suche);
            this.rbSystem.KeyTip = "";
            this.rbSystem.Name = "rbSystem";
            this.rbSystem.ShowCaptionButton = false;
            this.rbSystem.Text = "System";
            // 
            // rbBasic
            // 
            this.rbBasic.ItemLinks.Add(this.Uebersicht);
            this.rbBasic.ItemLinks.Add(this.Umsätze);
            this.rbBasic.ItemLinks.Add(this.Abruf);
            this.rbBasic.ItemLinks.Add(this.Zahlung);
            this.rbBasic.ItemLinks.Add(this.Auswertung);
            this.rbBasic.KeyTip = "";
            this.rbBasic.Name = "rbBasic";
            this.rbBasic.ShowCaptionButton = false;
            this.rbBasic.Text = "Grundfunktionen";
            // 
            // Favoriten
            // 
            this.Favoriten.KeyTip = "";
            this.Favoriten.Name = "Favoriten";
            this.Favoriten.ShowCaptionButton = false;
            this.Favoriten.Text = "Favoriten";
            // 
            // grpHidden
            // 
            this.grpHidden.KeyTip = "";
            this.grpHidden.Name = "grpHidden";
            this.grpHidden.Text = "Hidden Group";
            this.grpHidden.Visible = false;
            // 
            // rbAnpassen
            // 
            this.rbAnpassen.ItemLinks.Add(this.Anpassen);
            this.rbAnpassen.KeyTip = "";
            this.rbAnpassen.Name = "rbAnpassen";
            this.rbAnpassen.ShowCaptionButton = false;
            this.rbAnpassen.Text = "Menü";
            // 
            // rbPageDatei
            // 
            this.rbPageDatei.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rbPageGroupExport,
            this.rbPageGroupBackup,
            this.ribbonPageGroup4,
            this.rbPageGroupEnd});
            this.rbPageDatei.KeyTip = "";
            this.rbPageDatei.Name = "rbPageDatei";
            this.rbPageDatei.Text = "Datei";
            // 
            // rbPageGroupExport
            // 
            this.rbPageGroupExport.ItemLinks.Add(this.Export);
            this.rbPageGroupExport.ItemLinks.Add(this.Import);
            this.rbPageGroupExport.KeyTip = "";
            this.rbPageGroupExport.Name = "rbPageGroupExport";
            this.rbPageGroupExport.ShowCaptionButton = false;
            this.rbPageGroupExport.Text = "Im-/Export";
            // 
            // rbPageGroupBackup
            // 
            this.rbPageGroupBackup.ItemLinks.Add(this.Backup);
            this.rbPageGroupBackup.ItemLinks.Add(this.Restore);
            this.rbPageGroupBackup.ItemLinks.Add(this.Archiv);
            this.rbPageGroupBackup.ItemLinks.Add(this.Umzug);
            this.rbPageGroupBackup.KeyTip = "";
            this.rbPageGroupBackup.Name = "rbPageGroupBackup";
            this.rbPageGroupBackup.ShowCaptionButton = false;
            this.rbPageGroupBackup.Text = "Datensicherung";
            // 
            // ribbonPageGroup4
            // 
            this.ribbonPageGroup4.ItemLinks.Add(this.SQL);
            this.ribbonPageGroup4.KeyTip = "";
            this.ribbonPageGroup4.Name = "ribbonPageGroup4";
            this.ribbonPageGroup4.ShowCaptionButton = false;
            this.ribbonPageGroup4.Text = "Server";
            // 
            // rbPageGroupEnd
            // 
            this.rbPageGroupEnd.ItemLinks.Add(this.Ende);
            this.rbPageGroupEnd.KeyTip = "";
            this.rbPageGroupEnd.Name = "rbPageGroupEnd";
            this.rbPageGroupEnd.ShowCaptionButton = false;
            this.rbPageGroupEnd.Text = "Beenden";
            // 
            // rbPageAuswerten
            // 
            this.rbPageAuswerten.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rbPageGroupKonten,
            this.rbPageGroupListenMehrKonten,
            this.rbPageGroupBenutzer,
            this.rbPageGroupEmpf,
            this.rbPageGroupUms});
            this.rbPageAuswerten.KeyTip = "";
            this.rbPageAuswerten.Name = "rbPageAuswerten";
            this.rbPageAuswerten.Text = "Verwalten";
            // 
            // rbPageGroupKonten
            // 
            this.rbPageGroupKonten.ItemLinks.Add(this.NeuesKonto);
            this.rbPageGroupKonten.ItemLinks.Add(this.Konten);
            this.rbPageGroupKonten.ItemLinks.Add(this.Medien);
            this.rbPageGroupKonten.KeyTip = "";
            this.rbPageGroupKonten.Name = "rbPageGroupKonten";
            this.rbPageGroupKonten.ShowCaptionButton = false;
            this.rbPageGroupKonten.Text = "Konten";
            // 
            // rbPageGroupListenMehrKonten
            // 
            this.rbPageGroupListenMehrKonten.ItemLinks.Add(this.Leser);
            this.rbPageGroupListenMehrKonten.ItemLinks.Add(this.Chipkarten);
            this.rbPageGroupListenMehrKonten.KeyTip = "";
            this.rbPageGroupListenMehrKonten.Name = "rbPageGroupListenMehrKonten";
            this.rbPageGroupListenMehrKonten.ShowCaptionButton = false;
            this.rbPageGroupListenMehrKonten.Text = "Chipkarten";
            // 
            // rbPageGroupBenutzer
            // 
            this.rbPageGroupBenutzer.ItemLinks.Add(this.Benutzer);
            this.rbPageGroupBenutzer.ItemLinks.Add(this.UserNew);
            this.rbPageGroupBenutzer.ItemLinks.Add(this.UserEdit);
            this.rbPageGroupBenutzer.ItemLinks.Add(this.UserDelete);
            this.rbPageGroupBenutzer.ItemLinks.Add(this.Rechte);
            this.rbPageGroupBenutzer.KeyTip = "";
            this.rbPageGroupBenutzer.Name = "rbPageGroupBenutzer";
            this.rbPageGroupBenutzer.ShowCaptionButton = false;
            this.rbPageGroupBenutzer.Text = "Benutzer";
            // 
            // rbPageGroupEmpf
            // 
            this.rbPageGroupEmpf.ItemLinks.Add(this.Empfänger);
            this.rbPageGroupEmpf.KeyTip = "";
            this.rbPageGroupEmpf.Name = "rbPageGroupEmpf";
            this.rbPageGroupEmpf.ShowCaptionButton = false;
            this.rbPageGroupEmpf.Text = "Empfänger";
            // 
            // rbPageGroupUms
            // 
            this.rbPageGroupUms.ItemLinks.Add(this.Kategorien);
            this.rbPageGroupUms.ItemLinks.Add(this.Regeln);
            this.rbPageGroupUms.ItemLinks.Add(this.Kostenstellen);
            this.rbPageGroupUms.KeyTip = "";
            this.rbPageGroupUms.Name = "rbPageGroupUms";
            this.rbPageGroupUms.ShowCaptionButton = false;
            this.rbPageGroupUms.Text = "Umsätze";
            // 
            // rbPageExtras
            // 
            this.rbPageExtras.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rbPageGroupExtras,
            this.ribbonPageGroup1,
            this.ribbonPageGroup2});
            this.rbPageExtras.KeyTip = "";
            this.rbPageExtras.Name = "rbPageExtras";
            this.rbPageExtras.Text = "Extras";
            // 
            // rbPageGroupExtras
            // 
            this.rbPageGroupExtras.ItemLinks.Add(this.Optionen);
            this.rbPageGroupExtras.ItemLinks.Add(this.Layout);
            this.rbPageGroupExtras.KeyTip = "";
            this.rbPageGroupExtras.Name = "rbPageGroupExtras";
            this.rbPageGroupExtras.ShowCaptionButton = false;
            this.rbPageGroupExtras.Text = "Einstellungen";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.Freischaltung);
            this.ribbonPageGroup1.KeyTip = "";
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.ShowCaptionButton = false;
            this.ribbonPageGroup1.Text = "Freischaltung";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.Update);
            this.ribbonPageGroup2.KeyTip = "";
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.ShowCaptionButton = false;
            this.ribbonPageGroup2.Text = "Update";
            // 
            // rbPageHilfe
            // 
            this.rbPageHilfe.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rbPageGroupHilfe,
            this.rbPageGroupDemoDaten,
            this.rbPageGroupSupport});
            this.rbPageHilfe.KeyTip = "";
            this.rbPageHilfe.Name = "rbPageHilfe";
            this.rbPageHilfe.Text = "Hilfe";
            // 
            // rbPageGroupHilfe
            // 
            this.rbPageGroupHilfe.ItemLinks.Add(this.Handbuch);
            this.rbPageGroupHilfe.ItemLinks.Add(this.Produktinfo);
            this.rbPageGroupHilfe.ItemLinks.Add(this.Internet);
            this.rbPageGroupHilfe.KeyTip = "";
            this.rbPageGroupHilfe.Name = "rbPageGroupHilfe";
            this.rbPageGroupHilfe.ShowCaptionButton = false;
            this.rbPageGroupHilfe.Text = "Hilfe";
            // 
            // rbPageGroupDemoDaten
            // 
            this.rbPageGroupDemoDaten.ItemLinks.Add(this.DemoDaten);
            this.rbPageGroupDemoDaten.KeyTip = "";
            this.rbPageGroupDemoDaten.Name = "rbPageGroupDemoDaten";
            this.rbPageGroupDemoDaten.ShowCaptionButton = false;
            this.rbPageGroupDemoDaten.Text = "Demo-Daten";
            // 
            // rbPageGroupSupport
            // 
            this.rbPageGroupSupport.ItemLinks.Add(this.Support);
            this.rbPageGroupSupport.ItemLinks.Add(this.Fernwartung);
            this.rbPageGroupSupport.ItemLinks.Add(this.Sendeprotokolle);
            this.rbPageGroupSupport.KeyTip = "";
            this.rbPageGroupSupport.Name = "rbPageGroupSupport";
            this.rbPageGroupSupport.ShowCaptionButton = false;
            this.rbPageGroupSupport.Text = "Support";
            // 
            // popupMenu
            // 
            this.popupMenu.Name = "popupMenu";
            this.popupMenu.Ribbon = this.rb;
            // 
            // toolTipController1
            // 
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.toolTipController1.SetSuperTip(this.barDockControlTop, null);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.toolTipController1.SetSuperTip(this.barDockControlBottom, null);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.toolTipController1.SetSuperTip(this.barDockControlLeft, null);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.toolTipController1.SetSuperTip(this.barDockControlRight, null);
            // 
            // rbPageGroupImport
            // 
            this.rbPageGroupImport.ItemLinks.Add(this.Import);
            this.rbPageGroupImport.KeyTip = "";
            this.rbPageGroupImport.Name = "rbPageGroupImport";
            this.rbPageGroupImport.ShowCaptionButton = false;
            this.rbPageGroupImport.Text = "Import";
            // 
            // rbPageGroupOnlineImport
            // 
            this.rbPageGroupOnlineImport.ItemLinks.Add(this.Drucken);
            this.rbPageGroupOnlineImport.KeyTip = "";
            this.rbPageGroupOnlineImport.Name = "rbPageGroupOnlineImport";
            this.rbPageGroupOnlineImport.ShowCaptionButton = false;
            // 
            // ribbonPageGroup3
            // 
            this.ribbonPageGroup3.ItemLinks.Add(this.Backup);
            this.ribbonPageGroup3.KeyTip = "";
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.ShowCaptionButton = false;
            // 
            // rbPageImport
            // 
            this.rbPageImport.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rbPageGroupImport,
            this.rbPageGroupOnlineImport,
            this.ribbonPageGroup3});
            this.rbPageImport.KeyTip = "";
            this.rbPageImport.Name = "rbPageImport";
            this.rbPageImport.Text = "Datei";
            // 
            // barManager1
            // 
            this.barManager1.Controller = this.BarAndDockingControllerRibbon;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // UCRibbon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.rb);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "UCRibbon";
            this.Size = new System.Drawing.Size(850, 168);
            this.toolTipController1.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.BarAndDockingControllerRibbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApplicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgCollLarge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        internal DevExpress.XtraBars.BarAndDockingController BarAndDockingControllerRibbon;
        internal DevExpress.XtraBars.Ribbon.ApplicationMenu ApplicationMenu;
        private System.Windows.Forms.ImageList ilstRibbonSmall;
        private System.Windows.Forms.ImageList ilstRibbonLarge;
        private DevExpress.XtraBars.Ribbon.RibbonControl rb;
        private DevExpress.XtraBars.BarButtonItem Import;
        private DevExpress.XtraBars.BarButtonItem Drucken;
        private DevExpress.XtraBars.BarButtonItem NeuesKonto;
        private DevExpress.XtraBars.BarButtonItem Konten;
        private DevExpress.XtraBars.BarButtonItem Leser;
        private DevExpress.XtraBars.BarButtonItem Chipkarten;
        private DevExpress.XtraBars.BarButtonItem Restore;
        private DevExpress.XtraBars.BarButtonItem Handbuch;
        private DevExpress.XtraBars.BarButtonItem DemoDaten;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbPageStart;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupKontenpaar;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupKontenstatus;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupImport;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupOnlineImport;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbPageAuswerten;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupKonten;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupListenMehrKonten;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbPageExtras;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupExtras;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbPageHilfe;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupHilfe;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupDemoDaten;
        private DevExpress.XtraBars.BarButtonItem Benutzer;
        private DevExpress.XtraBars.BarButtonItem Freischalt;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupBenutzer;
        private DevExpress.XtraBars.BarButtonItem Kategorien;
        private DevExpress.XtraBars.BarButtonItem Regeln;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupUms;
        private DevExpress.XtraBars.BarButtonItem Backup;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.BarButtonItem Medien;
        private DevExpress.XtraBars.BarButtonItem Empfänger;
        private DevExpress.XtraBars.BarButtonItem UserNew;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupEmpf;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbPageDatei;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbPageImport;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarButtonItem Produktinfo;
        private DevExpress.XtraBars.BarButtonItem Support;
        private DevExpress.XtraBars.BarButtonItem Fernwartung;
        private DevExpress.XtraBars.BarButtonItem Sendeprotokolle;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupSupport;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupExport;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupBackup;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup Favoriten;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraBars.BarButtonItem Übersicht;
        private DevExpress.XtraBars.BarButtonItem Überweisung;
        private DevExpress.XtraBars.BarButtonItem Export;
        private DevExpress.XtraBars.BarButtonItem Archiv;
        private DevExpress.XtraBars.BarButtonItem Umzug;
        private DevExpress.XtraBars.BarButtonItem Optionen;
        private DevExpress.XtraBars.BarButtonItem Layout;
        private DevExpress.XtraBars.BarButtonItem Ende;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupEnd;
        private DevExpress.XtraBars.BarEditItem mnuRemove;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarCheckItem mnuLeft;
        private DevExpress.XtraBars.BarStaticItem mnuRechts;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup grpHidden;
        private DevExpress.XtraBars.BarButtonItem Kostenstellen;
        private DevExpress.XtraBars.BarButtonItem Freischaltung;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.BarButtonItem Update;
        private DevExpress.XtraBars.BarButtonItem Anpassen_old;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbSystem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbBasic;
        private DevExpress.XtraBars.BarButtonItem Anpassen;
        private DevExpress.XtraBars.BarButtonItem Zurück;
        private DevExpress.XtraBars.BarButtonItem Druck;
        private DevExpress.XtraBars.BarButtonItem Suche;
        private DevExpress.XtraBars.BarButtonItem Uebersicht;
        private DevExpress.XtraBars.BarButtonItem Umsätze;
        private DevExpress.XtraBars.BarButtonItem Abruf;
        private DevExpress.XtraBars.BarButtonItem Zahlung;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem UserEdit;
        private DevExpress.XtraBars.BarButtonItem UserDelete;
        private DevExpress.XtraBars.BarButtonItem Rechte;
        private DevExpress.XtraBars.BarButtonItem Internet;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem Auswertung;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbAnpassen;
        private DevExpress.XtraBars.BarButtonItem SQL;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        private DevExpress.Utils.ImageCollection imgCollLarge;
    }
}
