/*
 * First wizard page: lists the readers found by the chip card layer and lets the user choose
 * between PC/SC and CT-API. ShowAvailableReaders fills the list on load and disables the next
 * button when none are present. Plausi stores the selected reader in Global.gReader, test-connects
 * to it, clears the auto-detection grid and sets Global.bFromProtokoll, which AutoErkennung.OnLoad
 * reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Chipcard;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.CardReader
{
   /// <summary>
   /// Interaktionslogik für Protokoll.xaml
   /// </summary>
   public partial class Protokoll : MibelixWizardPage
   {
      public Protokoll()
      {
         InitializeComponent();
      }

      public Grid GetGrid() { return grd; }

      public override bool OnLoad()
      {
         ShowAvailableReaders();
         return true;
      }

      public override bool Plausi()
      {
         // Without any listed reader the wizard cannot continue.
         if (Global.gReaders == null || Global.gReaders.Length < 1)
            return false;

         // Relies on ShowAvailableReaders having selected index 0.
         Global.gReader = lstReaders.Items[lstReaders.SelectedIndex].ToString();
         if (Global.gAktReader != null && Global.gAktReader.iCard != null && Global.gAktReader.IsConnected())
            Global.gAktReader.Disconnect();

         try
         {
            if (Global.gAktReader != null)
               Global.gAktReader.CloseConnection();
            // Only an exception fails the check; a reader that opens but does not report a
            // connection still passes.
            using (Global.gAktReader = new MibelixReader())
            {
               Global.gAktReader.iCard.Connect(Global.gReader, SHARE.EXCLUSIVE, PROTOCOL.T01);
               if(Global.gAktReader.IsConnected())
                  Global.gAktReader.Disconnect();
            }
         }
         catch (Exception ex)
         {
            Global.WriteLog("Protokoll", "Plausi", ex.Message);
            MessageBox.Show(ex.Message, "Protokoll");
            return false;
         }
         // Clears old rows so detection on the next page starts from an empty grid.
         Global.gfrm.ae.grdReaders.Items.Clear();
         Global.WriteLog("Protokoll", "Reader", Global.gReader);
         Global.bFromProtokoll = true;
         return true;
      }

      /// <summary>
      /// Reads the saved usePCSC value as a number and casts it to eProtokoll; missing or
      /// non-numeric text falls back to CT-API. The matching radio button is then checked.
      /// </summary>
      public void SetProtokoll()
      {
         short iProt = 0;
         if(Int16.TryParse(MibelixOption.ReadIni(Global.INI_SECTION, "usePCSC", true),  out iProt))
            Global.gProtokoll = (Global.eProtokoll)iProt;
         else
            Global.gProtokoll = Global.eProtokoll.ctapi;

         if (Global.gProtokoll == Global.eProtokoll.ctapi)
            this.rbCTAPI.IsChecked = true;
         else
            this.rbPCSC.IsChecked = true;
      }

      public void ShowAvailableReaders()
      {
         lstReaders.Items.Clear();

         // The temporary reader is used only to list the readers and is disposed; gAktReader is
         // then set to null.
         using (Global.gAktReader = new MibelixReader())
         {
            Global.gReaders = Global.gAktReader.iCard.ListReaders();
            Global.gAktReader.iCard.Disconnect(DISCONNECT.RESETCARD);
         }
         Global.gAktReader = null;
         String sInfo = "";
         String sProt = "Bitte wählen Sie, ob die Kommunikation zum Chipkartenleser " + Environment.NewLine +
                        "über das PC/SC- oder CT-API-Protokoll stattfinden soll.";
         if (Global.gReaders == null || Global.gReaders.Length < 1)
         {
            sInfo = "Es konnte kein Chipkartenleser gefunden werden.\n\nBitte installieren Sie ggf. die Chipkartenleser-Software erneut";
            this.rbPCSC.Visibility = Visibility.Hidden;
            this.rbCTAPI.Visibility = Visibility.Hidden;
            this.lstReaders.Visibility = Visibility.Hidden;
            this.lblProtokoll.Visibility = Visibility.Hidden;
            Global.WriteLog("Protokoll", "Reader", "Es konnte kein Chipkartenleser gefunden werden");
            this.lblInfo.Content = sInfo;
            // Disables wizard button 1 so the user cannot go on without a reader.
            Global.gfrm.wiz.EnableButton(1, false);
         }
         else
         {
            if (Global.gReaders.Length < 2)
            {
               sInfo = "Das folgende Kartenlesergerät wurde auf dem Rechner gefunden.\n\n";
               Global.WriteLog("Protokoll", "Reader", Global.gReaders[0]);
            }
            else
            {
               sInfo = "Folgende Kartenlesergeräte wurde auf dem Rechner gefunden." + Environment.NewLine +
                         "Bitte wählen Sie eine Kartenleser aus.\n\n";
               for (var i = 0; i < Global.gReaders.Length; i++)
               {
                  Global.WriteLog("Protokoll", "Reader " + (i+1).ToString(), Global.gReaders[i]);
               }
            }

            Global.gfrm.wiz.EnableButton(1, true);
            this.rbPCSC.Visibility = Visibility.Visible;
            this.rbCTAPI.Visibility = Visibility.Visible;
            this.lstReaders.Visibility = Visibility.Visible;
            this.lblProtokoll.Visibility = Visibility.Visible;
            this.lblInfo.Content = sInfo;
            this.lblProtokoll.Content = sProt;
            foreach (String reader in Global.gReaders)
            {
               lstReaders.Items.Add(reader);
            }
            // Preselects the first reader, which Plausi depends on.
            lstReaders.SelectedIndex = 0;
         }
      }

      /// <summary>
      /// Both radio handlers set the global protocol and then call the main form's SetWizard.
      /// </summary>
      private void rbCTAPI_Click(object sender, RoutedEventArgs e)
      {
         Global.gProtokoll = Global.eProtokoll.ctapi;
         Global.gfrm.SetWizard();
      }

      private void rbPCSC_Click(object sender, RoutedEventArgs e)
      {
         Global.gProtokoll = Global.eProtokoll.pcsc;
         Global.gfrm.SetWizard();
      }
   }
}
