/*
 * Wizard page that finds chip card readers and lets the user pick the default one and the PIN
 * timeouts before the choice is saved. StartAutoErkennung branches on Global.gProtokoll: the
 * CT-API path loads every ct*.dll driver it can find, tests each one and adds a row to grdReaders
 * per working driver, while the PC/SC path adds a single row for the reader already chosen in
 * Global.gReader. Rows can then be marked as standard or secure PIN by clicking their cells.
 * Plausi requires exactly the marked row to be saved through Global.WriteIni, unless bManuel shows
 * that detection found nothing and manual setup takes over.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;

using Mibelix.Banco.Chipcard;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.CardReader
{
   /// <summary>
   /// Interaktionslogik für AutoErkennung.xaml
   /// </summary>
   public partial class AutoErkennung : MibelixWizardPage
   {
      /// <summary>
      /// Set when CT-API detection finds no working driver; Plausi then lets the wizard move on
      /// without a selected row.
      /// </summary>
      private bool bManuel;
      /// <summary>
      /// Mirrors the progress window's Canceled flag; it is only refreshed after progress updates,
      /// so a cancel is noticed when the next driver starts.
      /// </summary>
      private bool mCancel = false;
      /// <summary>
      /// Matched in array order by GetHersteller, so an earlier entry wins if a reader name
      /// contains several.
      /// </summary>
      private String[] Hersteller = { "Reiner", "Kobil", "Cherry", "Omnikey", "SCM Microsystems" };
      private MibelixProgress prg;

      public AutoErkennung()
      {
         InitializeComponent();
      }

      public Grid GetGrid() { return grd; }

      /// <summary>
      /// When arriving from the reader-selection page, it shows the chosen reader and clears the
      /// hint text; the timeout fields are always refreshed from Global.
      /// </summary>
      public override bool OnLoad()
      {
         if (Global.bFromProtokoll)
         {
            lblReader.Content = "Kartenleser: " + Global.gReader;
            lblInfo.Content = "";
         }
         txtT1.Text = Global.gTime1;
         txtT2.Text = Global.gTime2;

         Global.bAuto = true;
         return true;
      }

      /// <summary>
      /// Returns true straight away in manual mode; otherwise the first row flagged isStandard is
      /// selected in the grid, the timeouts are copied back to Global, and that row is written with
      /// Global.WriteIni.
      /// </summary>
      public override bool Plausi()
      {
         bool standard = false;
         int i = 0;
         clsLeser l;

         if (bManuel)
         {
            Global.bFromProtokoll = false;
            return true;
         }

         if (grdReaders.Items == null) return false;
         foreach (var item in grdReaders.Items)
         {
            l = (clsLeser)item;
            if (l.isStandard) 
            {
               standard = true;
               grdReaders.SelectedIndex = i;
               break;
            }
            i++;
         }
         // No row is marked, so the user is told to mark one and the page stays open.
         if (!standard)
         {
            MessageBox.Show("Bitte markieren Sie Ihren gewünschten Standardleser und klicken Sie auf 'Fertig stellen'");
            return false;
         }

         Global.gTime1 = txtT1.Text;
         Global.gTime2 = txtT2.Text;

         l = (clsLeser)grdReaders.Items[grdReaders.SelectedIndex];
         return Global.WriteIni(l);
      }

      public void StartAutoErkennung()
      {
         if (DoAutoErkennung())
         {
            // A single choice (PC/SC, or CT-API with only one driver) gets instructions for
            // choosing the driver and secure PIN; several CT-API rows get a prompt to mark the
            // standard reader.
            if (Global.gProtokoll == Global.eProtokoll.pcsc || grdReaders.Items.Count == 1)
               this.lblInfo.Content = "Wählen Sie den gewünschten Gerätetreiber aus der Liste aus." + Environment.NewLine +
                                      "Aktivieren Sie 'Sichere PIN' wenn Sie die Eingabe über die Kartenleser-Tastatur wünschen." + Environment.NewLine +
                                      "Klicken Sie auf 'Fertig stellen' um die Kartenleser-Einrichtung zu speichern.";  
            else
               this.lblInfo.Content = "Bitte markieren Sie Ihren gewünschten Standardleser und klicken Sie auf" + Environment.NewLine +
                                      "'Fertig stellen'";
         }
         // Cleared whether or not detection succeeded, ending the automatic phase that OnLoad
         // began.
         Global.bAuto = false;
      }

      public bool DoAutoErkennung()
      {
        if (Global.gProtokoll == Global.eProtokoll.ctapi)
           return DoAutoErkennungCTAPI();
        else
           return DoAutoErkennungPCSC();
      }
      #region CTAPI

      /// <summary>
      /// Runs two passes over System32 and SysX86 for ct*.dll files. The first pass only counts the
      /// drivers that load, giving the denominator for the progress bar. The second pass loads each
      /// one again, runs Global.TestCTAPIReader, connects exclusively to Global.gReader to read
      /// secure PIN, Secoder and chipTAN support, and adds a clsLeser row. Any exception closes the
      /// progress window, shows the message with the driver being tried, and returns false.
      /// </summary>
      private bool DoAutoErkennungCTAPI()
      {
         String sTreiber = "";
         try
         {
            // Shows the grid's second column and the per-driver test label, which are needed only
            // for the CT-API list.
            grdReaders.Columns[1].Visibility = Visibility.Visible;
            lblTest.Visibility = Visibility.Visible;
            String sPath = "";
            int iAnzahl = 0;
            int iAktuell = 1;
            clsLeser l = null;
            //Anzahl ermitteln
            NewProgress("Kartenleser für BanCo einrichten", "", false);

            Global.WriteLog("AutoErkennung-CTAPI", "Start", "");
            Global.gAktReader = new MibelixReader();

            for (int ii = 0; ii < 2; ii++)
            {
               if (ii < 1)
                  sPath = Environment.SystemDirectory;
               else
                  sPath = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
               String[] sDriver = Directory.GetFiles(sPath, "ct*.dll");
               foreach (String sOne in sDriver)
                  if (Alfctapi.LoadCTAPITreiber(sOne))
                  {
                     // Each driver is freed right after the counting load so the next one can be
                     // loaded.
                     iAnzahl += 1;
                     Alfctapi.FreeCTAPITreiber();
                  }
            }
            //Treiber durchlaufen
            for (int ii = 0; ii < 2; ii++)
            {
               if (ii < 1)
                  sPath = Environment.SystemDirectory;
               else
                  sPath = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
               String[] sDriver = Directory.GetFiles(sPath, "ct*.dll");
               foreach (String sOne in sDriver)
               {
                  // This break leaves only the current directory's loop; since mCancel stays set,
                  // the next directory's loop stops at its first file.
                  if (mCancel) break;
                  Global.WriteLog("AutoErkennung-CTAPI - 1", "Treiber", sOne);
                  // A fresh reader object per driver, disposed at the end of the iteration.
                  Global.gAktReader = new MibelixReader();

                  sTreiber = sOne;
                  if (Alfctapi.LoadCTAPITreiber(sOne))
                  {
                     // Integer percentage: with three loadable drivers the steps are 33, 66 and
                     // 100.
                     SetProgress((iAktuell++ * 100) / iAnzahl, sOne);
                     mCancel = prg.Canceled;
                     lblTest.Content = "Prüfe '" + sOne + "'";
                     Global.WriteLog("AutoErkennung-CTAPI", "Treiber", sOne);
                     if (Global.TestCTAPIReader())
                     {
                        mCancel = prg.Canceled;
                        Global.WriteLog("AutoErkennung-CTAPI", "Treiber", "Test OK");
                        l = new clsLeser();
                        l.Reader = Global.gReader;
                        l.Driver = sOne;
                        l.Port = "1";
                        l.Hersteller = GetHersteller(l.Reader);

                        Global.gAktReader.iCard.Connect(Global.gReader, SHARE.EXCLUSIVE, PROTOCOL.T01);
                        // A driver that passes the test but cannot connect is freed and skipped,
                        // so it never reaches the grid.
                        if (!Global.gAktReader.IsConnected())
                        {
                           Global.WriteLog("AutoErkennung-CT-API", "IsConnected", "False");
                           Alfctapi.FreeCTAPITreiber();
                           Global.gAktReader.Dispose();
                           continue;
                        }
                        l.isSecurePIN = Global.gAktReader.HasSPE();
                        l.IsSecoder = Global.gAktReader.IsSecoder().ToString();
                        l.IsChipTAN = Global.gAktReader.IsChipTAN().ToString();
                        Global.gAktReader.Disconnect();
                        grdReaders.Items.Add(l);
                        Global.WriteLog("AutoErkennung-CTAPI", "Driver added", sOne);
                        bManuel = false;
                     }
                     Global.WriteLog("AutoErkennung-CTAPI", "Treiber", "Release");
                     Alfctapi.FreeCTAPITreiber();
                  }
                  // Runs for every file, loaded or not, to release the reader created for this
                  // iteration.
                  Global.gAktReader.Disconnect();
                  Global.gAktReader.Dispose();
               }
            }
            CloseProgress();

            lblTest.Visibility = Visibility.Hidden;
            // Nothing usable was found: the next button text is changed, a manual setup page is
            // added, bManuel makes Plausi pass, and WeiterClick moves the wizard on to that page.
            if (grdReaders.Items.Count < 1)
            {
               Global.gfrm.wiz.ChangeNextName(2, "Weiter >>");
               Global.gfrm.wiz.AddPage("Manuel", Global.gfrm.m, "_Fertig stellen");

               bManuel = true;
               Global.WriteLog("AutoErkennung-CT-API", "keine passende Treiber-Chipkartenleser-Kombination", "");
               this.lblInfo.Content = "Es wurde keine passende Treiber-Chipkartenleser-Kombination gefunden";
               MessageBox.Show("Die automatische Erkennung konnte keine passende Treiber-Chipkartenleser-Kombination finden. \r\n" +
               "Bitte versuchen Sie den Kartenleser manuell einzurichten.", "AutoErkennung");
               Global.bAuto = false;
               Global.gfrm.wiz.WeiterClick();
            }
            else
            {
               this.lblInfo.Content = "Folgende Kartenlesertreiber wurde auf dem Rechner gefunden.";
               // Marks the row matching the driver saved earlier, if any.
               CheckStandard();
            }
         }
         catch (Exception ex)
         {
            CloseProgress();
            Global.WriteLog("AutoErkennung-CT-API", "Catch", ex.Message);
            MessageBox.Show(ex.Message, sTreiber);
            lblTest.Visibility = Visibility.Hidden;
            return false;
         }
         return true;
      }

      /// <summary>
      /// Case-insensitive substring match against the known maker names, e.g. a reader name
      /// containing "REINER" gives "Reiner"; returns an empty string if none match.
      /// </summary>
      private string GetHersteller(String sReader)
      {
         for (int i = 0; i < Hersteller.Length; i++)
         {
            if (sReader.ToUpper().IndexOf(Hersteller[i].ToUpper()) > -1) return Hersteller[i];
         }
         return "";
      }
      #endregion

      #region PCSC

      /// <summary>
      /// Opens Global.gReader exclusively inside a using block, so the reader is disposed on every
      /// path. If it connects, it adds one row that is already marked standard, using the reader
      /// name also as the driver. A failed connection or an exception shows a message and returns
      /// false.
      /// </summary>
      private bool DoAutoErkennungPCSC()
      {
         try
         {
            Global.WriteLog("AutoErkennung-PC/SC", "Start", "");

            Global.gAktReader = new MibelixReader();
            using (Global.gAktReader)
            {
               Global.gAktReader.iCard.Connect(Global.gReader, SHARE.EXCLUSIVE, PROTOCOL.T01);
               if (!Global.gAktReader.IsConnected())
               {
                  Global.WriteLog("AutoErkennung-PC/SC", "IsConnected", "False");
                  MessageBox.Show("Verbindung zu Chipkarte konnte nicht hergestellt werden", "Erkennung PC/SC");
                  return false;
               }
               else
               {
                  clsLeser l = new clsLeser();
                  l.Reader = Global.gReader;
                  l.Driver = Global.gReader;
                  l.isStandard = true;
                  l.Port = "1";
                  l.isSecurePIN = Global.gAktReader.HasSPE();
                  // Unlike the CT-API path, these flags are stored as "Ja"/"Nein" text.
                  l.IsSecoder = Global.gAktReader.IsSecoder() ? "Ja" : "Nein";
                  l.IsChipTAN = Global.gAktReader.IsChipTAN() ? "Ja" : "Nein";
                  l.Hersteller = GetHersteller(l.Reader);
                  grdReaders.Items.Add(l);
                  bManuel = false;
               }
            }
            Global.WriteLog("AutoErkennung: PC/SC", "Reader added", Global.gReader);
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message);
            Global.WriteLog("AutoErkennung-PC/SC", "Catch", ex.Message);
            return false;
         }
         return true ;
      }
      #endregion

      /// <summary>
      /// A click in the first column makes the selected row the only standard one; a click in the
      /// last column toggles its secure PIN flag. Any exception, such as no current cell or no
      /// selected row, is ignored.
      /// </summary>
      private void grdReaders_MouseUp(object sender, MouseButtonEventArgs e)
      {
         try
         {
            DataGrid g = (DataGrid)sender;
            if (g.CurrentColumn.DisplayIndex == 0)
            {
               foreach (var item in grdReaders.Items)
               {
                  clsLeser c = (clsLeser)item;
                  c.isStandard = false;
               }
               clsLeser l = (clsLeser)grdReaders.Items[grdReaders.SelectedIndex];
               l.isStandard = true;
            }
            else if (g.CurrentColumn.DisplayIndex == g.Columns.Count-1)
            {
               clsLeser l = (clsLeser)grdReaders.Items[grdReaders.SelectedIndex];
               l.isSecurePIN = !l.isSecurePIN;
            }
         }
         catch { }
      }

      /// <summary>
      /// The timeout dialog starts from the global values; both Global and the text boxes change
      /// only when the dialog returns true.
      /// </summary>
      private void btnTimeout_Click(object sender, RoutedEventArgs e)
      {
         Timeout t = new Timeout(Global.gTime1, Global.gTime2);
         t.ShowDialog();
         if (t.DialogResult == true)
         {
            Global.gTime1 = t.Time1;
            Global.gTime2 = t.Time2;
            txtT1.Text = t.Time1;
            txtT2.Text = t.Time2;
         }
      }

      /// <summary>
      /// Marks only the first row whose driver equals Global.gDriver.
      /// </summary>
      private void CheckStandard()
      {
         foreach (var item in grdReaders.Items)
         {
            clsLeser l = (clsLeser)item;
            if (l.Driver == Global.gDriver)
            {
               l.isStandard = true;
               break;
            }
         }
      }

      /// <summary>
      /// True for the WPF Key values D0 to D9 (34 to 43), NumPad0 to NumPad9 (74 to 83) and Back
      /// (2). Other keys are not handled by the PreviewKeyDown handlers and pass through.
      /// </summary>
      private bool ValidateNumber(int key)
      {
         return (!(key < 34 || key > 43) || !(key < 74 || key > 83) || key == 2) ? true : false;
      }

      /// <summary>
      /// Turns the key into its digit, appends it to the current text and checks the result against
      /// max. For example "5" plus D7 gives 57, allowed under 60, but "6" plus D1 gives 61 and is
      /// blocked. Text that no longer parses as a short is rejected.
      /// </summary>
      private bool CheckMax(String sIN, int key, int max)
      {
         short si = 0;
         // Backspace is always allowed.
         if (key < 3) return true;
         if (key < 44)
            key -= 34;
         else if (key < 84)
            key -= 74;
         else
            return false;

         if (Int16.TryParse(sIN + key.ToString(), out si))
            return si <= max;
         else
            return false;
      }

      /// <summary>
      /// Minutes are limited to 60 here and to 15 in the second field.
      /// </summary>
      private void txtT1_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         if (ValidateNumber((int)e.Key))
            e.Handled = !CheckMax(txtT1.Text, (int)e.Key, 60);
      }

      private void txtT2_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         if (ValidateNumber((int)e.Key))
            e.Handled = !CheckMax(txtT2.Text, (int)e.Key, 15);
      }

      /// <summary>
      /// Shows a fixed explanation of the Secoder standard when the info image is clicked.
      /// </summary>
      private void Image_MouseDown(object sender, MouseButtonEventArgs e)
      {
         String sText = "MIBELIX-BanCo 7 unterstützt den Secoder-Standard für " +
                        "Chipkartenlesegeräte, sofern das Kreditinstitut und Ihr " +
                        "Chipkartenlesegerät dieses Format ebenfalls unterstützen. " +
                        "Der Secoder-Standard wurde vom deutschen Zentralen " +
                        "Kreditausschuss (ZKA) entwickelt. Er zeichnet sich durch " +
                        "besondere Sicherheitsmerkmale aus: eine eingebaute " +
                        "Firewall, die die Karte und die Geheimzahl des Nutzers schützt und ein Display, das die Transaktionsdaten (Zahlungsempfänger und Betrag) zur Kontrolle anzeigt. " +
                        "Das Secoder-Verfahren muss von der jeweiligen Bank sowie der Homebanking-Software aktiv unterstützt werden. " +
                        "Außerdem ist die Eingabe der PIN auf dem Lesegerät zwingend. Da der Secoder-Standard zwingend Tastatur und Display vorsieht, entsprechen derartige Kartenleser immer auch mindestens der Sicherheitsklasse 3.";
         MessageBox.Show(sText, "Secoder");
      }

      /// <summary>
      /// Replaces the current progress window and takes over its initial Canceled state.
      /// </summary>
      public void NewProgress(string sTitel, string sText, bool bCancel)
      {
         prg = new MibelixProgress(sTitel, sText, bCancel);
         prg.MinWidth = 400;
         mCancel = prg.Canceled;
         prg.Show();
      }

      /// <summary>
      /// Safe to call twice, since prg is cleared after closing.
      /// </summary>
      public void CloseProgress()
      {
         if (prg != null)
         {
            prg.Close();
            prg = null;
         }
      }

      /// <summary>
      /// Does nothing when no progress window is open.
      /// </summary>
      public void SetProgress(double iPcnt, String Text = "")
      {
         if (prg == null) return;
         prg.Progress = iPcnt;
         prg.Text = Text;
      }
   }
}
