/*
 * Lets the user pick a reader from the list returned by CardNative.ListReaders and choose PC/SC or
 * CT-API as the protocol. OnLoad stores the reader list in Global.gReaders and fills lstReaders
 * from it; when no reader is found, the controls are hidden and wizard button 1 is disabled.
 * Plausi stores the selected name in Global.gReader, checks that a connection can be opened,
 * clears the detection page's grid and sets Global.bFromProtokoll, which makes
 * AutoErkennung.OnLoad run detection. The radio buttons write Global.gProtokoll and call
 * Global.gfrm.SetWizard.
 */
using System;
using System.Linq;
using System.Windows;
using Mibelix.Syleno.Chipcard;
using System.Windows.Controls;
using Mibelix.Syleno.Option;

namespace Mibelix.Syleno.Cardreader
{
    /// <summary>
    /// Interaction logic for Protokoll.xaml
    /// </summary>
    public partial class Protokoll : Wizard.MibelixWizardPage
    {
        public Protokoll()
        {
            InitializeComponent();
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            ShowAvailableReaders();
            return true;
        }

        public override bool Plausi()
        {
            // Without any listed reader the page cannot pass; this matches the disabled button
            // that ShowAvailableReaders sets in that case.
            if (Global.gReaders == null) return false;
            if (Global.gReaders.Count() < 1) return false;
            Global.gReader = lstReaders.Items[lstReaders.SelectedIndex].ToString();
            // A card handle still open from an earlier step, such as the one PC/SC detection
            // leaves connected, is closed before a new one replaces MibelixChipcard.iCard.
            if (!(MibelixChipcard.iCard == null))
            {
                if (MibelixChipcard.iCard.IsConnected())
                    MibelixChipcard.iCard.Disconnect(DISCONNECT.SpCard);
            }
            try
            {
                // Connecting only proves the reader can be reached, so the connection is closed
                // again at once. A failure is logged and shown, and Plausi returns false without
                // setting the flag.
                MibelixChipcard.iCard = new CardNative();
                MibelixChipcard.iCard.Connect(Global.gReader, SHARE.Shared, PROTOCOL.TX);
                if (MibelixChipcard.iCard.IsConnected())
                    MibelixChipcard.iCard.Disconnect(DISCONNECT.SpCard);
            }
            catch (Exception ex)
            {
                Global.WriteLog("Protokoll", "Plausi", ex.Message);
                MessageBox.Show(ex.Message, "Protokoll");
                return false;
            }
            // Clear readers when new reader is used
            Global.gfrm.ae.grdReaders.Items.Clear();
            Global.WriteLog("Protokoll", "Reader", Global.gReader);
            Global.bFromProtokoll = true;
           return true;
        }

        public void SetProtokoll()
        {
            // The ini value usePCSC is converted to an int and cast to eProtokoll. Only a value
            // equal to ctapi checks rbCTAPI; any other value checks rbPCSC.
            Global.gProtokoll = (Global.eProtokoll)Convert.ToInt32(MibelixOption.ReadIni("CT-StandardReader", "usePCSC", true) );
            if (Global.gProtokoll == Global.eProtokoll.ctapi)
                rbCTAPI.IsChecked = true;
            else
                rbPCSC.IsChecked = true;
        }

        public void ShowAvailableReaders()
        {
            lstReaders.Items.Clear();
            CardNative oCard = new CardNative();
            Global.gReaders = oCard.ListReaders();
            String s = "";
            String sAuswahl = "Bitte wählen Sie, ob die Kommunikation zum Chipkartenleser " + Environment.NewLine +
                "über das PC/SC- oder CT-API-Protokoll stattfinden soll.";
            if (Global.gReaders == null || Global.gReaders.Count() < 1)
            {
                s = "Es konnte kein Chipkartenleser gefunden werden." + "\n\n" + "Bitte installieren Sie ggf. die Chipkartenleser-Software erneut";
                rbPCSC.Visibility = Visibility.Hidden;
                rbCTAPI.Visibility = Visibility.Hidden;
                lstReaders.Visibility = Visibility.Hidden;
                lblProtokoll.Visibility = Visibility.Hidden;
                Global.WriteLog("Protokoll", "Reader", "Es konnte kein Chipkartenleser gefunden werden");
                lblInfo.Content = s;
                Global.gfrm.wiz.EnableButton(1, false);
            }
            else
            {
                // A single reader is logged by name alone. With several readers, each is logged
                // under a number counted from 1; for example, the second one is logged as Reader
                // 2.
                if (Global.gReaders.Count() < 2)
                {
                    s = "Das folgende Kartenlesergerät wurde auf dem Rechner gefunden." + "\n\n";
                    Global.WriteLog("Protokoll", "Reader", Global.gReaders[0]);
                }
                else
                {
                    s = "Folgende Kartenlesergeräte wurde auf dem Rechner gefunden." + Environment.NewLine +
                        "Bitte wählen Sie eine Kartenleser aus." + "\n\n";
                    for (int i = 0; i < Global.gReaders.Count(); i++)
                    {
                        Global.WriteLog("Protokoll",
                            "Reader " + (i + 1).ToString(),
                            Global.gReaders[i]);
                    }
                }
                Global.gfrm.wiz.EnableButton(1, true);
                rbPCSC.Visibility = Visibility.Visible;
                rbCTAPI.Visibility = Visibility.Visible;
                lstReaders.Visibility = Visibility.Visible;
                lblProtokoll.Visibility = Visibility.Visible;
                lblInfo.Content = s;
                lblProtokoll.Content = sAuswahl;
                foreach (String sReader in Global.gReaders)
                {
                    lstReaders.Items.Add(sReader);
                }
                // Preselecting index 0 gives Plausi a valid SelectedIndex to read.
                lstReaders.SelectedIndex = 0;
            }
        }

        private void rbCTAPI_Click(object sender, RoutedEventArgs e)
        {
            // AutoErkennung.DoAutoErkennung reads Global.gProtokoll later, so this click decides
            // which scan runs.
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
