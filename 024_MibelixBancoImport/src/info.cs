/*
 * Final wizard page: the constructor sets a fixed hint text, OnLoad shows the transfer summary
 * from Global.gsInfo and disables wizard button 0, and Plausi empties d.lstFile before returning
 * true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Import
{
    /// <summary>
    /// Interaktionslogik für info.xaml
    /// </summary>
    public partial class Info : MibelixWizardPage
    {
        public Info()
        {
            InitializeComponent();
            lblInfoBot.Text = "Sie können jetzt über:" + Environment.NewLine + "'Neuer Import':     weitere Daten importieren oder " + Environment.NewLine + "'Schließen':          das Import-Fenster schließen.";
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            // Anzeige des Summary-Textes vom Datentransfer
            lblInfoTop.Text = Global.gsInfo;
            // disable(zurück)
            Global.gfrmImport.wiz.EnableButton(0, false);
            return true;
        }

        public override bool Plausi()
        {
            Global.gfrmImport.d.lstFile.Items.Clear();
            return true;
        }
    }
}
