// Example host: plays the main program, which is not in this repository, for the ribbon (037) and
// the navigation bar (008). A window with both; what the user clicks is written to the console.
using System;
using System.Windows.Forms;
using Mibelix.Banco.Controls.Controls;

namespace RibbonHost
{
    internal static class Program
    {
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
            ribbon.ItemClicked += item => Console.WriteLine("Menü: " + item);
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
