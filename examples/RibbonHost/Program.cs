// Example host: plays the main program, which is not in this repository, for the ribbon (037) and
// the navigation bar (008). A window with both; the wizard items of the ribbon open their wizard
// through VBWizard.Start (034), what else the user clicks is written to the console.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mibelix.Banco.Controls.Controls;
using Mibelix.Banco.VBWizard;

namespace RibbonHost
{
    internal static class Program
    {
        // Ribbon item -> wizard name of VBWizard.Start and its option.
        private static readonly Dictionary<string, string[]> Assistenten = new Dictionary<string, string[]>
        {
            { "Archiv", new[] { "Archiv", "" } },
            { "Leser", new[] { "CTInstall", "" } },
            { "Backup", new[] { "Backup", "" } },
            { "Restore", new[] { "Backup", "restore" } },
            { "Umzug", new[] { "Backup", "umzug_backup" } },
            { "Export", new[] { "Export", "" } },
            { "Import", new[] { "Import", "" } },
            { "SQL", new[] { "SQLConvert", "" } },
        };

        [STAThread]
        private static void Main()
        {
            var form = new Form { Text = "MIBELIX-BanCo", Width = 1100, Height = 600 };
            var nav = new EvtaLor { Dock = DockStyle.Left, Width = 180 };
            var ribbon = new UCRibbon { Dock = DockStyle.Top };
            form.Controls.Add(nav);
            form.Controls.Add(ribbon);

            // Favourites, icon set and minimised state come from the user's options.
            ribbon.LoadSettings();
            var wizard = new VBWizard();
            ribbon.ItemClicked += item =>
            {
                string[] a;
                if (Assistenten.TryGetValue(item, out a))
                    wizard.Start(a[0], null, a[1]);
                else
                    Console.WriteLine("Menü: " + item);
            };
            ribbon.SelectedPageChanging += (from, to) => Console.WriteLine("Seite: " + from + " -> " + to);

            nav.Clear();
            nav.AddHeader("uebersicht", "Übersicht", "Übersicht", true);
            nav.AddText("finanzen", "Finanzübersicht", true);
            nav.AddText("konten", "Alle Konten", true);
            nav.AddHeader("zahlung", "Zahlungen", "Zahlung", false);
            nav.AddText("ueberweisung", "Überweisung", true);
            nav.AddText("lastschrift", "Lastschrift", true);
            nav.AddHeader("auftraege", "Aufträge", "Aufträge", false);
            nav.AddText("dauerauftraege", "Daueraufträge", true);
            nav.SelectItem("finanzen");
            nav.ItemClicked += key => Console.WriteLine("Navigation: " + key);

            Application.Run(form);
        }
    }
}
