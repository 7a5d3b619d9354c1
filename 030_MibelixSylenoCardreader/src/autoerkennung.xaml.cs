/*
 * Detects working card reader and driver combinations and lets the user mark one as the default to
 * save. OnLoad runs detection only when the protocol page has set Global.bFromProtokoll;
 * DoAutoErkennung then branches on Global.gProtokoll. The CT-API branch tries each ct*.dll in the
 * system folders, and the PC/SC branch connects directly to Global.gReader. Found readers become
 * clsLeser rows in grdReaders: clicking the first column makes a row the only default, and
 * clicking the last column toggles isSecurePIN. Plausi saves the default row through
 * Global.WriteIni, unless the CT-API scan found nothing and switched the wizard to the manual
 * page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.IO;
using Mibelix.Syleno.Chipcard;

namespace Mibelix.Syleno.Cardreader
{
    /// <summary>
    /// Interaction logic for AutoErkennung.xaml
    /// </summary>
    public partial class AutoErkennung : Wizard.MibelixWizardPage
    {
        /// <summary>
        /// Set to true once the CT-API scan finds no reader and adds the manual page; Plausi then
        /// skips the default check and returns true. Every row added by detection resets it to
        /// false.
        /// </summary>
        bool bManuel = false;
        public AutoErkennung()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            // Detection runs only while Global.bFromProtokoll is set. Protokoll.Plausi sets this
            // flag and clears grdReaders just before, so each run starts from an empty grid.
            if (Global.bFromProtokoll)
            {
                lblReader.Content = "Kartenleser: " + Global.gReader;
                lblInfo.Content = "";
                if (DoAutoErkennung())
                {
                    // PC/SC detection adds exactly one row that is already marked isStandard, so
                    // only the finish hint is shown. For CT-API, the finish hint is also shown
                    // when there is a single row; otherwise the user is asked to mark a reader.
                    if (Global.gProtokoll == Global.eProtokoll.pcsc || grdReaders.Items.Count == 1)
                        lblInfo.Content = "Klicken Sie auf 'Fertig stellen' um der Kartenleser Einrichtung zu speichern.";
                    else
                        lblInfo.Content = "Bitte markieren Sie Ihren gewünschten Standardleser und klicken Sie auf" + Environment.NewLine + "'Fertig stellen'";
                }
            }
            return true;
        }

        public override bool Plausi()
        {
            // The loop finds the first row marked isStandard and makes it the selected row,
            // because the save step reads the row at SelectedIndex; i tracks the position.
            // Example: with rows A, B, C and only B marked, i stops at 1 and SelectedIndex becomes
            // 1.
            bool bOk = false;
            int i = 0;
            if (bManuel)
            {
                // On the manual path, clearing the flag makes OnLoad skip detection if this page
                // loads again, and nothing is written to the ini here.
                Global.bFromProtokoll = false;
                {
                    return true;
                }
            }

            foreach (clsLeser oL in grdReaders.Items)
            {
                if (oL.isStandard)
                {
                    bOk = true;
                    grdReaders.SelectedIndex = i;
                    break;
                }
                i++;
            }
            if (!bOk)
            {
                MessageBox.Show("Bitte markieren Sie Ihren gewünschten Standardleser und klicken Sie auf 'Fertig stellen'");
                return false;
            }
            //
            // Die Werte des markierten Standardlesers werden gespeichert
            //
            clsLeser oLeser = (clsLeser)grdReaders.Items[grdReaders.SelectedIndex];
            // The page's outcome is whatever Global.WriteIni returns for the chosen row.
            return Global.WriteIni(oLeser);
        }

        public bool DoAutoErkennung()
        {
            // Any protocol value other than ctapi takes the PC/SC path.
            if (Global.gProtokoll == Global.eProtokoll.ctapi) return DoAutoErkennungCTAPI();
            return DoAutoErkennungPCSC();
        }

        private bool DoAutoErkennungCTAPI()
        {
            try
            {
                grdReaders.Columns[1].Visibility = Visibility.Visible;
                //
                // Verzeichnis für Systemfiles setzen
                //
                lblTest.Visibility = Visibility.Visible;
                string sPath = "";
                clsLeser oLeser = null;
                Global.Session.com = (ushort)1;
                Global.WriteLog("AutoErkennung-CTAPI", "Start", "");
                // Two passes are made: j = 0 scans Environment.SystemDirectory, and j = 1 scans
                // the folder returned for SpecialFolder.SystemX86.
                for (int j = 0; j < 2; j++)
                {
                    //
                    // 1. Lauf: CTAPI-Treiber im System-Ordner,
                    // 2. Lauf: CTAPI-Treiber im SystemX86-Ordner
                    //
                    if (j < 1) sPath = Environment.SystemDirectory;
                    else sPath = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
                    //
                    // Alle amgemeldeten CTAPI-Drier im Verzeichnis holen
                    //
                    string[] sAlleCTAPI = Directory.GetFiles(sPath, "ct*.dll");
                    // Every file matching ct*.dll is tried. One that fails to load is skipped
                    // without a message, and each loaded driver is freed after its test whether or
                    // not the test passed, so only one driver is loaded at a time.
                    for (int i = 0; i < sAlleCTAPI.Length; i++)
                    {
                        //
                        // Jeden CTAPI-Treiber laden
                        //
                        string sCTAPIDriver = sAlleCTAPI[i];
                        if (Alfctapi.LoadCTAPITreiber(sCTAPIDriver))
                        {
                            lblTest.Content = "Prüfe '" + sCTAPIDriver + "'";
                            Global.WriteLog("AutoErkennung-CTAPI", "Treiber", sCTAPIDriver);
                            // When the test passes, a row is built from the shared Global.gReader
                            // and this driver path. HasSPE and IsSecoder are called between
                            // Connect and Disconnect on a fresh MibelixChipcard.iCard, before the
                            // next driver is tried.
                            if (Global.TestCTAPIReader())
                            {
                                Global.WriteLog("AutoErkennung-CTAPI", "Treiber", "Test OK");
                                oLeser = new clsLeser();
                                oLeser.Reader = Global.gReader;
                                oLeser.Driver = sCTAPIDriver;
                                oLeser.Port = "1";
                                MibelixChipcard.iCard = new CardNative();
                                MibelixChipcard.iCard.Connect(Global.gReader, SHARE.Shared, PROTOCOL.TX);
                                oLeser.isSecurePIN = MibelixChipcard.HasSPE();
                                oLeser.IsSecoder = MibelixChipcard.IsSecoder();
                                MibelixChipcard.iCard.Disconnect(DISCONNECT.SpCard);
                                grdReaders.Items.Add(oLeser);
                                Global.WriteLog("AutoErkennung-CTAPI", "Driver added", sCTAPIDriver);
                                bManuel = false;
                            }
                            Alfctapi.FreeCTAPITreiber();
                        }
                    }
                }
                lblTest.Visibility = Visibility.Hidden;
                // With no working combination, the wizard gets the manual page appended and
                // bManuel is set so that Plausi lets the page pass. WeiterClick is invoked once
                // the message box is closed.
                if (grdReaders.Items.Count < 1)
                {
                    //
                    // Kein Leser erkannt, dann Seite für die manuelle Einrichtung hinzufügen
                    //
                    Global.gfrm.wiz.ChangeNextName(2, "Weiter >>");
                    Global.gfrm.wiz.AddPage("Manuel", Global.gfrm.m, "Fertig stellen");
                    bManuel = true;
                    Global.WriteLog("AutoErkennung-CT-API", "keine passende Treiber-Chipkartenleser-Kombination", "");
                    lblInfo.Content = "Es wurde keine passende Treiber-Chipkartenleser-Kombination gefunden";
                    MessageBox.Show("Die automatische Erkennung konnte keine passende Treiber-Chipkartenleser-Kombination finden. \r\n" +
                        "Bitte Versuchen Sie der Kartenleser manuel eizurichten.",
                        "AutoErkennung");
                    Global.gfrm.wiz.WeiterClick();
                }
                else
                {
                    lblInfo.Content = "Folgende Kartenlesertreiber wurde auf dem Rechner gefunden.";
                    //
                    // prüfen, ob bestehender Treiber gefunden wurde
                    //
                    CheckStandard();
                }
            }
            catch (Exception ex)
            {
                // Any exception, from Directory.GetFiles or from a driver test, is logged and
                // shown, the progress label is hidden, and false is returned, so OnLoad writes no
                // hint. Rows added before the failure stay in the grid.
                Global.WriteLog("AutoErkennung-CT-API", "Catch", ex.Message);
                MessageBox.Show(ex.Message);
                lblTest.Visibility = Visibility.Hidden;
                return false;
            }
            return true;
        }
        private bool DoAutoErkennungPCSC()
        {
            try
            {
                Global.WriteLog("AutoErkennung-PC/SC", "Start", "");
                MibelixChipcard.iCard = new CardNative();
                MibelixChipcard.iCard.Connect(Global.gReader, SHARE.Shared, PROTOCOL.TX);
                // A failed connect ends detection with false and adds no row. Otherwise one row is
                // added, with the reader name as both Reader and Driver and isStandard already
                // true, so Plausi can save without a click. The connection stays open here;
                // Protokoll.Plausi disconnects MibelixChipcard.iCard if it is still connected.
                if (!MibelixChipcard.iCard.IsConnected())
                {
                    Global.WriteLog("AutoErkennung-PC/SC", "IsConnected", "False");
                    MessageBox.Show("Verbindung zu Chipkarte konnte nicht hergestellt werden", "Erkennung PC/SC");
                    return false;
                }
                clsLeser oLeser = new clsLeser();
                oLeser.Reader = Global.gReader;
                oLeser.Driver = Global.gReader;
                oLeser.isStandard = true;
                oLeser.Port = "1";
                oLeser.isSecurePIN = MibelixChipcard.HasSPE();
                oLeser.IsSecoder = MibelixChipcard.IsSecoder();
                grdReaders.Items.Add(oLeser);
                Global.WriteLog("AutoErkennung: PC/SC", "Reader added", Global.gReader);
                bManuel = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Global.WriteLog("AutoErkennung-PC/SC", "Catch", ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// A click in column 0 clears isStandard on every row and then sets it on the selected row,
        /// so at most one row is the default. A click in the last column toggles isSecurePIN.
        /// Clicks with no current column or no selection are ignored, and clicks in other columns
        /// change nothing.
        /// </summary>
        private void grdReaders_MouseUp(object sender, MouseButtonEventArgs e)
        {
            DataGrid dg = (DataGrid)sender;
            if (dg.CurrentColumn == null || grdReaders.SelectedIndex < 0) return;
            if (dg.CurrentColumn.DisplayIndex == 0)
            {
                //
                // Alle Radiobuttons auf false setzen dann .SelectedIndex auf true setzen
                //
                foreach (clsLeser oLeser in grdReaders.Items)
                {
                    oLeser.isStandard = false;
                }
                clsLeser oL = (clsLeser)grdReaders.Items[grdReaders.SelectedIndex];
                oL.isStandard = true;
            }
            else if (dg.CurrentColumn.DisplayIndex == dg.Columns.Count - 1)
            {
                // isSecurePin or not
                clsLeser oL = (clsLeser)grdReaders.Items[grdReaders.SelectedIndex];
                oL.isSecurePIN = !oL.isSecurePIN;
            }
        }

        private void btnTimeout_Click(object sender, RoutedEventArgs e)
        {
            Timeout oDlg = new Timeout(Global.gTime1, Global.gTime2);
            oDlg.ShowDialog();
            // Only OK takes over the times. Cancelling or closing the dialog keeps the old values.
            if (oDlg.DialogResult == true)
            {
                Global.gTime1 = oDlg.Time1;
                Global.gTime2 = oDlg.Time2;
            }
        }

        /// <summary>
        /// Marks as default the first row whose Driver equals the stored Global.gDriver, and stops
        /// there. If none matches, nothing is marked and the user must click a row before Plausi
        /// passes.
        /// </summary>
        private void CheckStandard()
        {
            foreach (clsLeser oLeser in grdReaders.Items)
            {
                if (oLeser.Driver == Global.gDriver)
                {
                    oLeser.isStandard = true;
                    break;
                }
            }
        }
    }
}
