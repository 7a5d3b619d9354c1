/*
 * Builds a details list of quantity, article and amount for one order, taking the lines passed in,
 * else the order's own lines, else a fresh read of tbestellpos from the ERP database, and shows
 * them in a fixed-size window.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PriveRel
{
    /// <summary>
    /// Shows the lines of an order. Without lines given, the order's own lines are shown; with
    /// neuLaden, or when the order has none, they are read from the ERP.
    /// </summary>
    public class listArtikel : Form
    {
        public listArtikel(bestellungen bestellung, List<artikel> positionen, bool neuLaden)
        {
            // Falls back in order: the given list, the order's einzelArtikel, then an empty list,
            // which forces the database read below.
            positionen = positionen ?? bestellung.einzelArtikel ?? new List<artikel>();
            if (neuLaden || positionen.Count == 0)
            {
                positionen = new List<artikel>();
                // Each line total is the unit price rounded to two decimals times the integer
                // quantity, e.g. 4.499 rounds to 4.50 and times 2 gives 9.00.
                string sql = "use " + PluginRunner.dbName + "; select (CAST(ROUND(fVKPreis,2) as decimal(28,2))*(cast(nAnzahl as int))),cString,(cast(nAnzahl as int)) from dbo.tbestellpos where tBestellung_kBestellung = " + bestellung.kBestellung;
                foreach (DataRow row in PluginRunner.tool.getSQLResults(sql).Rows)
                {
                    // The decimal is formatted with the current culture, so a comma decimal
                    // separator is turned into '.' to match the amount strings used elsewhere.
                    positionen.Add(new artikel { cBetrag = row[0].ToString().Replace(',', '.'), cName = row[1].ToString(), nAnzahl = row[2].ToString() });
                }
            }
            Text = "Artikel der Bestellung " + bestellung.BestellNr;
            ClientSize = new Size(520, 300);
            var list = new ListView { View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true, GridLines = true };
            list.Columns.Add("Anzahl", 60);
            list.Columns.Add("Artikel", 340);
            list.Columns.Add("Betrag", 100, HorizontalAlignment.Right);
            foreach (artikel position in positionen)
            {
                list.Items.Add(new ListViewItem(new[] { position.nAnzahl, position.cName, position.cBetrag }));
            }
            Controls.Add(list);
        }
    }
}
