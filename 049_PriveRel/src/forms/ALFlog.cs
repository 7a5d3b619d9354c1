/*
 * Opens a read-only grid filled once, in the constructor, with up to 1000 log rows of the actions
 * 'Zahlungsabgleich' and 'Kreditlimit' for the client.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PriveRel
{
    /// <summary>
    /// Log of the payment matching (belmefenLOG) of the client, newest first.
    /// </summary>
    public class ALFlog : Form
    {
        public ALFlog(string dbconnection, string kUser, string kMandant, string dbMandant)
        {
            Text = "Protokoll Zahlungsabgleich";
            ClientSize = new Size(760, 420);
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells };
            // kMandant is converted to int before it goes into the query, so a non-numeric value
            // throws FormatException while the form is built.
            grid.DataSource = PluginRunner.tool.getSQLResults("use eazybusiness; select TOP 1000 dErstellt as Datum, cAction as Aktion, kRechnung as Rechnung, cData as Meldung, kBenutzer as Benutzer from dbo.belmefenLOG where kMandant = " + System.Convert.ToInt32(kMandant) + " and cAction in ('Zahlungsabgleich','Kreditlimit') order by dErstellt desc");
            Controls.Add(grid);
        }
    }
}
