/*
 * Lets the user pick a CT-API driver file, a port and secure PIN input for the reader in
 * Global.gReader. Plausi checks the file and builds a clsLeser. It then saves it with
 * Global.WriteIni, together with the timeouts typed on the detection page.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.CardReader
{
   /// <summary>
   /// Manuelle Einrichtung, die die automatische Erkennung anfügt, wenn sie keine passende
   /// Treiber-Kartenleser-Kombination findet: Treiber und Port wählt der Benutzer selbst.
   /// </summary>
   public partial class Manuel : MibelixWizardPage
   {
      public Manuel()
      {
         InitializeComponent();
      }

      public Grid GetGrid() { return grd; }

      public override bool OnLoad()
      {
         // Only an empty field takes Global.gDriver, which comes from ReadIni or the last
         // successful WriteIni, so a driver chosen earlier survives reloading the page.
         if (txtDriver.Text == "") txtDriver.Text = Global.gDriver;
         return true;
      }

      public override bool Plausi()
      {
         // File.Exists is also false for an empty field, so a missing choice gets the same
         // message.
         if (!File.Exists(txtDriver.Text))
         {
            MessageBox.Show("Bitte wählen Sie den Treiber Ihres Kartenlesers aus.", "Manuelle Einrichtung");
            return false;
         }
         clsLeser l = new clsLeser();
         l.Reader = Global.gReader;
         l.Driver = txtDriver.Text;
         l.Port = cboPort.Text;
         l.isStandard = true;
         l.isSecurePIN = chkSecurePIN.IsChecked == true;
         // Die Timeouts stehen auf der Seite der Erkennung.
         Global.gTime1 = Global.gfrm.ae.txtT1.Text;
         Global.gTime2 = Global.gfrm.ae.txtT2.Text;
         Global.WriteLog("Manuel", "Treiber", l.Driver);
         // False when any INI key failed to write; WriteIni then leaves Global.gDriver unchanged.
         return Global.WriteIni(l);
      }

      private void btnDriver_Click(object sender, RoutedEventArgs e)
      {
         Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
         dlg.Filter = "CT-API-Treiber (ct*.dll)|ct*.dll|Alle Dateien (*.*)|*.*";
         dlg.InitialDirectory = Environment.SystemDirectory;
         if (dlg.ShowDialog() == true) txtDriver.Text = dlg.FileName;
      }
   }
}
