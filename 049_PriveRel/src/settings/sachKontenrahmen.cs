/*
 * Lets the user pick a company from tFirma and edit, for the current mandant, the account (SKR)
 * and discount percentage of each payment method, plus a set of fixed accounts held in text boxes.
 * Choosing a company in the tree stores its key and name and reloads the list and boxes from
 * belmefenSachkontenRahmen, where per-payment-method rows carry nType 0 and each fixed account has
 * its own nType. Saving deletes the company's rows, inserts one row per list item and one per
 * fixed account, and hands the whole command list to PluginRunner.tool in one call. One account,
 * kept under kFirma -1 and nType -1, is shared by all companies of a mandant and is rewritten on
 * every save. Discount edits are checked and reformatted as soon as they are made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using ComponentOwl.BetterListView;
using PriveRel;

namespace PriveRel.settings
{
    /// <summary>
    /// Settings form that maps each payment method of a company to an account and a discount rate,
    /// and sets the fixed accounts per company. All values are stored in belmefenSachkontenRahmen, keyed
    /// by mandant, company and nType.
    /// </summary>
    public class sachKontenrahmen : Form
    {
        /// <summary>
        /// Key of the selected company as text, copied from the tree node's Tag; loadSKR and
        /// button1_Click turn it into an int with Convert.ToInt32, so it must hold an integer
        /// string or be null.
        /// </summary>
        public string selectedKfirma;
        /// <summary>
        /// Display name of the selected company, used only in the message shown after a successful
        /// save.
        /// </summary>
        public string selectedNameFirma = "";
        /// <summary>
        /// Fills the company tree with one root node per tFirma row and then selects the first
        /// node, whose values tvFirma_AfterSelect loads when the selection event fires. With no
        /// companies the tree stays empty and only a message is shown.
        /// </summary>
        public sachKontenrahmen()
        {
            InitializeComponent();

            // Column 0 is kFirma and column 1 the name; the key is kept in the node's Tag so a
            // selection can recover it without another query.
            DataTable dt = PluginRunner.tool.getSQLResults("use " + PluginRunner.dbName + "; select kFirma,cName from dbo.tFirma");
            foreach(DataRow dtr in dt.Rows)
            {
                TreeNode tn = new TreeNode();
                tn.Text = dtr[1].ToString();
                tn.Tag = dtr[0].ToString();
                tvFirma.Nodes.Add(tn);

            }
            if (tvFirma.Nodes.Count > 0)
            {
                tvFirma.SelectedNode = tvFirma.Nodes[0];
            }
            else
            {
                MessageBox.Show("Keine Firmen gefunden");
            }
        }

        /// <summary>
        /// Checks edits of the discount column (subitem 2) only; edits in other columns pass
        /// unchanged. Dots become commas and minus signs are dropped before parsing, a value below
        /// 100 is rewritten with two decimals, and a value of 100 or more, or text that does not
        /// parse, is replaced by 0.00 with an error message.
        /// </summary>
        private void lvZahlarten_AfterLabelEdit(object sender, BetterListViewLabelEditEventArgs e)
        {
            if (e.SubItem.Index != 2)
                return;

            try
            {
                // With a comma-decimal culture, "-12.5" becomes "12,5", parses to 12.5 and is
                // shown as "12,50"; "150" parses to 150, fails the test and becomes "0.00". Since
                // the minus is stripped, negative input is turned positive rather than rejected.
                if (double.Parse(e.SubItem.Text.Replace(".", ",").Replace("-", "")) < 100d)
                {
                    e.SubItem.Text = double.Parse(e.SubItem.Text.Replace(".", ",").Replace("-", "")).ToString("F2");
                }
                else
                {
                    e.SubItem.Text = "0.00";
                    MessageBox.Show("Eingabefehler");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Eingabefehler");
                e.SubItem.Text = "0.00";
            }
        }

        /// <summary>
        /// Attaches the discount check to the list here; the designer code wires only the list's
        /// selection event.
        /// </summary>
        private void sachKontenrahmen_Load(object sender, EventArgs e)
        {
            lvZahlarten.AfterLabelEdit += lvZahlarten_AfterLabelEdit;
        }


        /// <summary>
        /// Fills the list and text boxes for the selected company from belmefenSachkontenRahmen.
        /// </summary>
        private void loadSKR()
        {
            // Clears every field first so a company without stored rows shows empty boxes instead
            // of the previous company's values.
            lvZahlarten.Items.Clear();
            tbSkonto.Text = "";
            tbInkasso.Text = "";
            tbUeberzahlung.Text = "";
            tbUngebucht.Text = "";
            tbErstattung.Text = "";
            tbVorschuss.Text = "";
            tbSteuererstattung.Text = "";
            tbBankruecklastkosten.Text = "";
            tb_Rundungsdiff.Text = "";

            try
            {
                // A null or empty key gives 0 and skips the load. A failure in the queries is
                // reported and saving stays disabled until a later load succeeds.
                button1.Enabled = true;
                int kfirm = Convert.ToInt32(selectedKfirma);
                int mandant = Convert.ToInt32(PluginRunner.kMandant);


                if (kfirm > 0)
                {
                    // The left outer join keeps every payment method, matched or not, against this
                    // mandant's and company's nType 0 rows. An unmatched method gets an empty
                    // account, because DBNull turns into an empty string, and a discount of 0.00
                    // from ISNULL. tzahlungsart resolves in the database named by
                    // PluginRunner.dbName, while the settings table is always named in
                    // eazybusiness.
                    string query = "use " + PluginRunner.dbName + "; select dbo.tZahlungsart.kZahlungsart,dbo.tZahlungsart.cName,eazybusiness.dbo.belmefenSachkontenrahmen.SKR,ISNULL(eazybusiness.dbo.belmefenSachkontenrahmen.Skonto,'0.00')  from dbo.tzahlungsart left outer join eazybusiness.dbo.belmefenSachkontenRahmen on eazybusiness.dbo.belmefenSachkontenRahmen.kMandant = " + mandant.ToString() + " and eazybusiness.dbo.belmefenSachkontenRahmen.kFirma = " + kfirm.ToString() + " and dbo.tzahlungsart.kZahlungsart = eazybusiness.dbo.belmefenSachkontenRahmen.kZahlungsart and eazybusiness.dbo.belmefenSachkontenRahmen.nType = 0";
                    DataTable dt = PluginRunner.tool.getSQLResults(query);
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Item text is the method name, subitem 1 the account and subitem 2 the
                        // discount; the Tag keeps kZahlungsart, which button1_Click writes back as
                        // the row key.
                        BetterListViewItem blvi = new BetterListViewItem(dr[1].ToString());
                        blvi.SubItems.Add(dr[2].ToString());
                        blvi.SubItems.Add(dr[3].ToString());
                        blvi.Tag = dr[0].ToString();
                        lvZahlarten.Items.Add(blvi);

                    }

                    // Reads every row of the company, of all nTypes, plus the mandant-wide row
                    // with kFirma -1 and nType -1 that feeds tbUngebucht and is shared by all
                    // companies.
                    string query2 =
                      "select nType ,SKR from [eazybusiness].[dbo].[belmefenSachkontenRahmen] where kMandant = "+ mandant.ToString()+ " and kFirma = "+ kfirm.ToString()+
                            " UNION ALL " +
                      "SELECT nType ,SKR from [eazybusiness].[dbo].[belmefenSachkontenRahmen] where kMandant = " + mandant.ToString() + " and kFirma =-1 and nType =-1";
                    DataTable dt2 = PluginRunner.tool.getSQLResults(query2);

                    // Each nType fills one text box; nType 0 rows, already shown in the list, and
                    // any unlisted type match no branch. A null account leaves the box empty, and
                    // when two rows share a type, the row read later wins.
                    foreach(DataRow dr2 in dt2.Rows)
                    {
                        if(dr2[0].ToString() == "1")
                        {
                            if(dr2[1] != DBNull.Value)
                            {
                                tbInkasso.Text = dr2[1].ToString();
                            }
                        }

                        if (dr2[0].ToString() == "2")
                        {
                            if (dr2[1] != DBNull.Value)
                            {
                                tbSkonto.Text = dr2[1].ToString();
                            }
                        }

                        if (dr2[0].ToString() == "3")
                        {
                            if (dr2[1] != DBNull.Value)
                            {
                                tbUeberzahlung.Text = dr2[1].ToString();
                            }
                        }

                        if (dr2[0].ToString() == "4")
                        {
                            if (dr2[1] != DBNull.Value)
                            {
                                tbErstattung.Text = dr2[1].ToString();
                            }
                        }

                        if (dr2[0].ToString() == "5")
                        {
                            if (dr2[1] != DBNull.Value)
                            {
                                tbBankruecklastkosten.Text = dr2[1].ToString();
                            }
                        }

                        if (dr2[0].ToString() == "6")
                        {
                            if (dr2[1] != DBNull.Value)
                            {
                                tb_Rundungsdiff.Text = dr2[1].ToString();
                            }
                        }
                        if (dr2[0].ToString() == "-1")
                        {
                            if (dr2[1] != DBNull.Value)
                            {
                                tbUngebucht.Text = dr2[1].ToString();
                            }
                        }
                        if (dr2[0].ToString() == "9")
                        {
                            if (dr2[1] != DBNull.Value)
                            {
                                tbSteuererstattung.Text = dr2[1].ToString();
                            }
                        }
                        if (dr2[0].ToString() == "100")
                        {
                            if (dr2[1] != DBNull.Value)
                            {
                                tbVorschuss.Text = dr2[1].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                button1.Enabled = false;
                MessageBox.Show("Ladefehler: " + ex.Message);
            }
        }

        /// <summary>
        /// Stores the node's name and key before calling loadSKR, which reads selectedKfirma; the
        /// save handler later uses both values.
        /// </summary>
        private void tvFirma_AfterSelect(object sender, TreeViewEventArgs e)
        {
            selectedNameFirma = tvFirma.SelectedNode.Text;
            selectedKfirma = tvFirma.SelectedNode.Tag.ToString();
            loadSKR();
        }

        /// <summary>
        /// Rewrites all settings of the selected company for the current mandant by building an
        /// ordered command list and passing it to PluginRunner.tool.insertCommandListTransaction in
        /// a single call.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {

            List<SqlCommand> commands = new List<SqlCommand>();

            // Removes every row of this mandant and company, of all nTypes, so the inserts that
            // follow replace the stored settings instead of adding rows beside them; it has to
            // stay first in the list.
            SqlCommand dcmd = new SqlCommand();
            dcmd.CommandText = "delete from [eazybusiness].[dbo].[belmefenSachkontenRahmen] where [kMandant] = @kMandant and [kFirma] = @kFirma";
            dcmd.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant);
            dcmd.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma);
            dcmd.CommandType = CommandType.Text;
            commands.Add(dcmd);

            // One nType 0 row per payment method in list order, written even when the method's
            // account is empty.
            foreach (BetterListViewItem blvi in lvZahlarten.Items)
            {

                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR],[Skonto]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR,@Skonto)";
                cmd.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
                cmd.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
                cmd.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
                cmd.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(blvi.Tag) == null ? (object)DBNull.Value : Convert.ToInt32(blvi.Tag);
                cmd.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)blvi.SubItems[1].Text ?? DBNull.Value;
                cmd.Parameters.Add("@Skonto", SqlDbType.Decimal).Value = Convert.ToDouble(blvi.SubItems[2].Text) == null ? (object)DBNull.Value : Convert.ToDouble(blvi.SubItems[2].Text);
                cmd.CommandType = CommandType.Text;
                commands.Add(cmd);
            }

            //Inkasso
            SqlCommand cmd1 = new SqlCommand();
            // Each fixed account gets one row with kZahlungsart 0 and no discount; nType alone
            // tells them apart and must match the branches in loadSKR: 1 Inkasso, 2 Skonto, 3
            // Ueberzahlung, 4 Erstattung, 5 Bankruecklastkosten, 6 Rundungsdiff, 9
            // Steuererstattung, 100 Vorschuss.
            cmd1.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd1.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd1.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
            cmd1.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(1) == null ? (object)DBNull.Value : Convert.ToInt32(1);
            cmd1.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd1.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tbInkasso.Text ?? DBNull.Value;
            cmd1.CommandType = CommandType.Text;
            commands.Add(cmd1);

            //Skonto
            SqlCommand cmd2 = new SqlCommand();
            cmd2.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd2.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd2.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
            cmd2.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(2) == null ? (object)DBNull.Value : Convert.ToInt32(2);
            cmd2.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd2.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tbSkonto.Text ?? DBNull.Value;
            cmd2.CommandType = CommandType.Text;
            commands.Add(cmd2);

            //Ueberzahlung
            SqlCommand cmd3 = new SqlCommand();
            cmd3.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd3.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd3.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
            cmd3.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(3) == null ? (object)DBNull.Value : Convert.ToInt32(3);
            cmd3.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd3.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tbUeberzahlung.Text ?? DBNull.Value;
            cmd3.CommandType = CommandType.Text;
            commands.Add(cmd3);

            //Erstattung
            SqlCommand cmd4 = new SqlCommand();
            cmd4.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd4.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd4.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
            cmd4.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(4) == null ? (object)DBNull.Value : Convert.ToInt32(4);
            cmd4.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd4.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tbErstattung.Text ?? DBNull.Value;
            cmd4.CommandType = CommandType.Text;
            commands.Add(cmd4);

            //Bankrücklastkosten
            SqlCommand cmd5 = new SqlCommand();
            cmd5.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd5.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd5.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
            cmd5.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(5) == null ? (object)DBNull.Value : Convert.ToInt32(5);
            cmd5.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd5.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tbBankruecklastkosten.Text ?? DBNull.Value;
            cmd5.CommandType = CommandType.Text;
            commands.Add(cmd5);

            //Ungebuchte
            SqlCommand cmd6 = new SqlCommand();
            // The deleted-payments account belongs to no company: its row, kFirma -1 and nType -1,
            // is removed for the whole mandant and rewritten from tbUngebucht. Saving any company
            // therefore replaces the value that every company of the mandant loads.
            cmd6.CommandText = "use eazybusiness;delete from dbo.belmefenSachKontenRahmen where kMandant = @kMandant AND nType = -1 and kFirma = -1 ";
            cmd6.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant);
            commands.Add(cmd6);
            SqlCommand cmd20 = new SqlCommand();
            cmd20.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd20.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd20.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(-1) == null ? (object)DBNull.Value : Convert.ToInt32(-1);
            cmd20.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(-1) == null ? (object)DBNull.Value : Convert.ToInt32(-1);
            cmd20.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd20.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tbUngebucht.Text ?? DBNull.Value;
            cmd20.CommandType = CommandType.Text;
            commands.Add(cmd20);

           

            //Rundungsdiff.
            SqlCommand cmd7 = new SqlCommand();
            cmd7.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd7.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd7.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
            cmd7.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(6) == null ? (object)DBNull.Value : Convert.ToInt32(6);
            cmd7.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd7.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tb_Rundungsdiff.Text ?? DBNull.Value;
            cmd7.CommandType = CommandType.Text;
            commands.Add(cmd7);

            //Steuererstattung
            SqlCommand cmd8 = new SqlCommand();
            cmd8.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd8.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd8.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
            cmd8.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(9) == null ? (object)DBNull.Value : Convert.ToInt32(9);
            cmd8.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd8.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tbSteuererstattung.Text ?? DBNull.Value;
            cmd8.CommandType = CommandType.Text;
            commands.Add(cmd8);

            //Vorschuss
            SqlCommand cmd9 = new SqlCommand();
            cmd9.CommandText = "insert into [eazybusiness].[dbo].[belmefenSachkontenRahmen]  ([kMandant],[kFirma],[nType],[kZahlungsart],[SKR]) VALUES (@kMandant,@kFirma,@nType,@kZahlungsart,@SKR)";
            cmd9.Parameters.Add("@kMandant", SqlDbType.Int).Value = Convert.ToInt32(PluginRunner.kMandant) == null ? (object)DBNull.Value : Convert.ToInt32(PluginRunner.kMandant);
            cmd9.Parameters.Add("@kFirma", SqlDbType.Int).Value = Convert.ToInt32(selectedKfirma) == null ? (object)DBNull.Value : Convert.ToInt32(selectedKfirma);
            cmd9.Parameters.Add("@nType", SqlDbType.Int).Value = Convert.ToInt32(100) == null ? (object)DBNull.Value : Convert.ToInt32(100);
            cmd9.Parameters.Add("@kZahlungsart", SqlDbType.Int).Value = Convert.ToInt32(0) == null ? (object)DBNull.Value : Convert.ToInt32(0);
            cmd9.Parameters.Add("@SKR", SqlDbType.VarChar).Value = (object)tbVorschuss.Text ?? DBNull.Value;
            cmd9.CommandType = CommandType.Text;
            commands.Add(cmd9);

            // A false return is reported as saved and any other result as a save error; the
            // success message names the company from selectedNameFirma.
            if (PluginRunner.tool.insertCommandListTransaction(commands, "ZahlungsabgleichSKR") == false)
            {
                MessageBox.Show("Einstellungen für Firma " + selectedNameFirma + " gespeichert");

            }
            else
                MessageBox.Show("Speicherfehler");
        }

        private void lvZahlarten_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base form dispose itself
        /// and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the company tree on the left, the payment method list with name, SKR
        /// and Skonto % columns and editable subitems, the fixed-account text boxes below, and the
        /// save button. It wires the tree's selection to tvFirma_AfterSelect, the button to
        /// button1_Click and the form's Load event to sachKontenrahmen_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvZahlarten = new ComponentOwl.BetterListView.BetterListView();
            this.betterListViewColumnHeader1 = new ComponentOwl.BetterListView.BetterListViewColumnHeader();
            this.betterListViewColumnHeader2 = new ComponentOwl.BetterListView.BetterListViewColumnHeader();
            this.betterListViewColumnHeader3 = new ComponentOwl.BetterListView.BetterListViewColumnHeader();
            this.tbInkasso = new System.Windows.Forms.TextBox();
            this.tbSkonto = new System.Windows.Forms.TextBox();
            this.tbUeberzahlung = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.tvFirma = new System.Windows.Forms.TreeView();
            this.label4 = new System.Windows.Forms.Label();
            this.tbErstattung = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbBankruecklastkosten = new System.Windows.Forms.TextBox();
            this.tbUngebucht = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_Rundungsdiff = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbSteuererstattung = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbVorschuss = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvZahlarten)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvZahlarten);
            this.groupBox1.Location = new System.Drawing.Point(181, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(390, 198);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Zahlarten";
            // 
            // lvZahlarten
            // 
            this.lvZahlarten.Columns.Add(this.betterListViewColumnHeader1);
            this.lvZahlarten.Columns.Add(this.betterListViewColumnHeader2);
            this.lvZahlarten.Columns.Add(this.betterListViewColumnHeader3);
            this.lvZahlarten.LabelEditActivation = ((ComponentOwl.BetterListView.BetterListViewLabelEditActivation)(14));
            this.lvZahlarten.LabelEditModeSubItems = ((ComponentOwl.BetterListView.BetterListViewLabelEditMode)(1));
            this.lvZahlarten.Location = new System.Drawing.Point(9, 19);
            this.lvZahlarten.Name = "lvZahlarten";
            this.lvZahlarten.Size = new System.Drawing.Size(375, 163);
            this.lvZahlarten.TabIndex = 0;
            this.lvZahlarten.SelectedIndexChanged += new System.EventHandler(this.lvZahlarten_SelectedIndexChanged);
            // 
            // betterListViewColumnHeader1
            // 
            this.betterListViewColumnHeader1.Name = "betterListViewColumnHeader1";
            this.betterListViewColumnHeader1.Text = "Zahlungsart";
            this.betterListViewColumnHeader1.Width = 80;
            // 
            // betterListViewColumnHeader2
            // 
            this.betterListViewColumnHeader2.Name = "betterListViewColumnHeader2";
            this.betterListViewColumnHeader2.Text = "SKR";
            this.betterListViewColumnHeader2.Width = 186;
            // 
            // betterListViewColumnHeader3
            // 
            this.betterListViewColumnHeader3.Name = "betterListViewColumnHeader3";
            this.betterListViewColumnHeader3.Text = "Skonto %";
            // 
            // tbInkasso
            // 
            this.tbInkasso.Location = new System.Drawing.Point(187, 242);
            this.tbInkasso.Name = "tbInkasso";
            this.tbInkasso.Size = new System.Drawing.Size(176, 20);
            this.tbInkasso.TabIndex = 1;
            // 
            // tbSkonto
            // 
            this.tbSkonto.Location = new System.Drawing.Point(370, 241);
            this.tbSkonto.Name = "tbSkonto";
            this.tbSkonto.Size = new System.Drawing.Size(176, 20);
            this.tbSkonto.TabIndex = 2;
            // 
            // tbUeberzahlung
            // 
            this.tbUeberzahlung.Location = new System.Drawing.Point(187, 284);
            this.tbUeberzahlung.Name = "tbUeberzahlung";
            this.tbUeberzahlung.Size = new System.Drawing.Size(176, 20);
            this.tbUeberzahlung.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(187, 222);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Mahn - / Inkassokosten";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(370, 222);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Skonto";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(187, 266);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Ueberzahlung";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(490, 349);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = "Speichern";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tvFirma
            // 
            this.tvFirma.Location = new System.Drawing.Point(12, 12);
            this.tvFirma.Name = "tvFirma";
            this.tvFirma.Size = new System.Drawing.Size(163, 198);
            this.tvFirma.TabIndex = 8;
            this.tvFirma.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFirma_AfterSelect);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(370, 266);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Erstattung";
            // 
            // tbErstattung
            // 
            this.tbErstattung.Location = new System.Drawing.Point(370, 284);
            this.tbErstattung.Name = "tbErstattung";
            this.tbErstattung.Size = new System.Drawing.Size(176, 20);
            this.tbErstattung.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(187, 307);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(101, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Bankrücklastkosten";
            // 
            // tbBankruecklastkosten
            // 
            this.tbBankruecklastkosten.Location = new System.Drawing.Point(187, 325);
            this.tbBankruecklastkosten.Name = "tbBankruecklastkosten";
            this.tbBankruecklastkosten.Size = new System.Drawing.Size(176, 20);
            this.tbBankruecklastkosten.TabIndex = 11;
            // 
            // tbUngebucht
            // 
            this.tbUngebucht.Location = new System.Drawing.Point(12, 242);
            this.tbUngebucht.Name = "tbUngebucht";
            this.tbUngebucht.Size = new System.Drawing.Size(153, 20);
            this.tbUngebucht.TabIndex = 13;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 222);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(109, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "Gelöschte Zahlungen";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(370, 307);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(96, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Rundungsdifferenz";
            // 
            // tb_Rundungsdiff
            // 
            this.tb_Rundungsdiff.Location = new System.Drawing.Point(370, 325);
            this.tb_Rundungsdiff.Name = "tb_Rundungsdiff";
            this.tb_Rundungsdiff.Size = new System.Drawing.Size(176, 20);
            this.tb_Rundungsdiff.TabIndex = 15;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 265);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(85, 13);
            this.label8.TabIndex = 18;
            this.label8.Text = "Steuererstattung";
            // 
            // tbSteuererstattung
            // 
            this.tbSteuererstattung.Location = new System.Drawing.Point(12, 284);
            this.tbSteuererstattung.Name = "tbSteuererstattung";
            this.tbSteuererstattung.Size = new System.Drawing.Size(153, 20);
            this.tbSteuererstattung.TabIndex = 17;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 306);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "Vorschuss";
            // 
            // tbVorschuss
            // 
            this.tbVorschuss.Location = new System.Drawing.Point(12, 325);
            this.tbVorschuss.Name = "tbVorschuss";
            this.tbVorschuss.Size = new System.Drawing.Size(153, 20);
            this.tbVorschuss.TabIndex = 19;
            // 
            // sachKontenrahmen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(572, 375);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.tbVorschuss);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.tbSteuererstattung);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tb_Rundungsdiff);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbUngebucht);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbBankruecklastkosten);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbErstattung);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbInkasso);
            this.Controls.Add(this.tvFirma);
            this.Controls.Add(this.tbSkonto);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbUeberzahlung);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "sachKontenrahmen";
            this.Text = "sachKontenrahmen";
            this.Load += new System.EventHandler(this.sachKontenrahmen_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lvZahlarten)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Each item carries kZahlungsart as a string in its Tag, the account in subitem 1 and the
        /// discount in subitem 2; button1_Click reads them back by these positions.
        /// </summary>
        private ComponentOwl.BetterListView.BetterListView lvZahlarten;
        private System.Windows.Forms.TextBox tbInkasso;
        private System.Windows.Forms.TextBox tbSkonto;
        private System.Windows.Forms.TextBox tbUeberzahlung;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader1;
        private ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader2;
        private ComponentOwl.BetterListView.BetterListViewColumnHeader betterListViewColumnHeader3;
        /// <summary>
        /// Save button; loadSKR disables it when loading fails and enables it again at the start of
        /// each later load.
        /// </summary>
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Each node holds a company name as text and its kFirma as a string in Tag.
        /// </summary>
        private System.Windows.Forms.TreeView tvFirma;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbErstattung;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbBankruecklastkosten;
        /// <summary>
        /// Holds the mandant-wide account stored under kFirma -1 and nType -1, the same for every
        /// company.
        /// </summary>
        private System.Windows.Forms.TextBox tbUngebucht;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tb_Rundungsdiff;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbSteuererstattung;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbVorschuss;
    }
}
