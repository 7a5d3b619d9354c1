using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace Bonigateway
{
    /// <summary>
    /// Customer search in the ERP database handed over on the command line. A double click takes
    /// the customer's address and birthday into a request form.
    /// </summary>
    public class jtl_search : Form
    {
        public Form1 _mainForm;

        private TextBox tb_suche;
        private Button searchbutton;
        private ListView lv_kunden;

        public jtl_search(Form1 form1)
        {
            _mainForm = form1;
            tb_suche = new TextBox { Name = "tb_suche", Location = new Point(100, 20), Size = new Size(300, 20) };
            searchbutton = new Button { Name = "searchbutton", Text = "Kunde suchen", Location = new Point(410, 18), Size = new Size(150, 23) };
            lv_kunden = new ListView { Name = "lv_kunden", View = View.Details, FullRowSelect = true, GridLines = true, MultiSelect = false, Location = new Point(12, 55), Size = new Size(768, 420) };
            foreach (var col in new[] { "Kundennr", "Firma", "Vorname", "Name", "Strasse", "PLZ", "Ort", "Geburtstag" })
                lv_kunden.Columns.Add(col, 95);
            searchbutton.Click += searchbutton_Click;
            lv_kunden.DoubleClick += lv_kunden_DoubleClick;
            Controls.Add(new Label { Text = "Suchbegriff", AutoSize = true, Location = new Point(18, 23) });
            Controls.AddRange(new Control[] { tb_suche, searchbutton, lv_kunden });
            AcceptButton = searchbutton;
            BackColor = Color.White;
            ClientSize = new Size(800, 500);
            FormBorderStyle = FormBorderStyle.None;
            Name = "jtl_search";
            Text = "jtl_search";
        }

        /// <summary>
        /// Matches customer number, name, company or city; at most 100 hits.
        /// </summary>
        private void searchbutton_Click(object sender, EventArgs e)
        {
            lv_kunden.Items.Clear();
            var sql = $@"
                use [{_mainForm.JtlDbName.Replace("]", "]]")}];

                select top 100
                    k.cKundenNr, a.cFirma, a.cVorname, a.cName, a.cStrasse, a.cPLZ, a.cOrt,
                    isNull(k.cGeburtstag,'') as geb
                from
                    dbo.tkunde k join dbo.tAdresse a on a.kKunde = k.kKunde and a.nStandard = 1
                where
                    k.cKundenNr like @s or a.cName like @s or a.cFirma like @s or a.cOrt like @s";
            var dt = new DataTable();
            try
            {
                using (var con = new SqlConnection(_mainForm.DbConn.connectionString))
                using (var cmd = new SqlCommand(sql, con))
                {
                    cmd.Parameters.AddWithValue("@s", "%" + tb_suche.Text + "%");
                    con.Open();
                    using (var rdr = cmd.ExecuteReader())
                        dt.Load(rdr);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler in der Datenbankabfrage\r\n" + ex.Message);
            }

            foreach (DataRow r in dt.Rows)
            {
                var item = new ListViewItem(r[0].ToString());
                for (var i = 1; i < dt.Columns.Count; i++)
                    item.SubItems.Add(r[i].ToString());
                lv_kunden.Items.Add(item);
            }
            if (lv_kunden.Items.Count == 0)
                MessageBox.Show("Keine Treffer gefunden");
        }

        private void lv_kunden_DoubleClick(object sender, EventArgs e)
        {
            if (lv_kunden.SelectedItems.Count != 1)
                return;
            var s = lv_kunden.SelectedItems[0].SubItems;
            // Replaces this form with the company or private request form and fills it.
            _mainForm.AppendDataCurrentForm(s[3].Text, s[2].Text, s[1].Text, s[4].Text, s[5].Text, s[6].Text, s[7].Text);
        }
    }
}
