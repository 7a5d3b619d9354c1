/*
 * Loads one day's bank transactions for the account chosen in the combo box, labels each one, and
 * exports them as CSV or as a PDF built from generated HTML. "Daten abrufen" first fills gaps in
 * the daily balance table dbo.belmefenZASalden. It does this by taking a stored balance, adding or
 * subtracting each day's fWert values, and inserting the result with the last covered kUmsatz.
 * getExportData then runs a UNION query and turns every row into a pdfRow, kept both in pdfRows
 * and in the Tag of the matching list item. It also sets the balance labels and endSaldo. The CSV
 * export reads exportResultSet. The PDF export calls BodyContent, which resets the shared sums and
 * then adds to them through getPaymentDetail. Both exports rely on a completed load, and btn_csv
 * is enabled only after one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentOwl.BetterListView;
using PriveRel.settings;
using iTextSharp.text.pdf;
using iTextSharp.text;
using iTextSharp.tool.xml;
using IO.Swagger.Api;

namespace PriveRel
{
    public partial class exportForm : Form
    {
        /// <summary>
        /// Running total for the OP-Betrag column of the PDF. BodyContent sets it to zero.
        /// getPaymentDetail adds each invoice amount and subtracts credit notes and open
        /// remainders.
        /// </summary>
        public double orderAmountSum;
        /// <summary>
        /// Sum of the Differenz amounts that getPaymentDetail finds for matched rows of an order.
        /// Type 9 rows are added with their sign flipped. BodyContent resets it before each PDF.
        /// </summary>
        public double differenzvalue;
        /// <summary>
        /// Stored balance of the selected day, set by getExportData. BodyContent prints it and
        /// compares it with the computed end balance.
        /// </summary>
        private double endSaldo;
        /// <summary>
        /// Sum of discount (typeBuchung 2) rows collected in getPaymentDetail. It is printed in the
        /// Skonto total and reset in BodyContent.
        /// </summary>
        public double skontovalue = 0;
        /// <summary>
        /// Computed once, when the form is created: three days after that moment. The date picker
        /// rejects dates on or after it, and MissingSaldenReversed only looks at rows dated before
        /// it.
        /// </summary>
        public DateTime limitDate = DateTime.Now.AddDays(3);
        /// <summary>
        /// Raw result of the last query that returned rows. The CSV export writes it column by
        /// column. An empty result does not overwrite it.
        /// </summary>
        public DataTable exportResultSet;
        public List<PriveRel.settings.SKRData> SKRList = PriveRel.settings.felder.SachKontenRahmenListe;
        /// <summary>
        /// Payment type id (kZahlungsart) read from the plugin settings on Load. Zero leaves out
        /// the extra UNION branch in getExportData.
        /// </summary>
        public int gutschriftOhneRechnung = 0;
        /// <summary>
        /// Marker value that the extra UNION branch writes into typeBuchung. getArtZahlung,
        /// checkSKRValue, getPaymentDetail and BodyContent compare against it to recognise credits
        /// without an invoice.
        /// </summary>
        public int typeBuchungGSOhneRechnung = 999;
        public double restOP = 0;
        /// <summary>
        /// One pdfRow per result row, in the same order as the list items, which hold the same
        /// objects in their Tag. It is rebuilt only when a query returns rows.
        /// </summary>
        public List<pdfRow> pdfRows;

        /// <summary>
        /// nKontoID becomes the SelectedValue that every SQL statement in this class uses to filter
        /// by account. nKontoIban is only shown, and it becomes the account text in file names and
        /// inserts.
        /// </summary>
        public exportForm(DataTable konten)
        {
            InitializeComponent();
            this.cbx_konten.DataSource = konten;
            cbx_konten.DisplayMember = "nKontoIban";
            cbx_konten.ValueMember = "nKontoID";
            // Yesterday is always earlier than limitDate, so the ValueChanged handler this
            // triggers passes without a message.
            this.dateTimePicker1.Value = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// Doubles single quotes so that text can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null input gives null, because of the ?. operator.
        /// </summary>
        private static string sqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Compares the invoice year with the current year as four-digit strings. When they differ,
        /// it returns the invoice year in parentheses, to be appended to a label. For the current
        /// year it returns an empty string.
        /// </summary>
        string checkPreviousYear(DataRow row)
        {
            if (row["rechnungsJahr"].ToString() != DateTime.Now.ToString("yyyy"))
            {
                return " ( " + row["rechnungsJahr"] + " ) ";
            }
            return "";
        }

        /// <summary>
        /// Turns a result row into the text shown in the "Art Zahlung" column, the CSV and the PDF.
        /// The checks run in a fixed order, and the first match wins.
        /// </summary>
        string getArtZahlung(DataRow row)
        {
            // The marker check comes first. Rows from the credit-without-invoice branch join
            // belmefenZAUmsatz on a fixed key, so their nVerbucht and nNichtverbuchen can be null.
            // Without this check first, they would get the unprocessed label.
            if (row["typeBuchung"].ToString() == typeBuchungGSOhneRechnung.ToString())
            {
                return "Gutschrift ohne Rechnungsbezug" + checkPreviousYear(row);
            }
            // Both flags null means the transaction was neither booked nor excluded from booking.
            if (row.IsNull("nVerbucht") && row.IsNull("nNichtverbuchen"))
            {
                return "Unverarbeite Zahlung" + checkPreviousYear(row);
            }
            if (row["nNichtverbuchen"].ToString() == "1")
            {
                return "Manuelle Buchung" + checkPreviousYear(row);
            }
            // Status 3 uses the row's own cExportText when it has one, and otherwise the fixed
            // word "Blackliste".
            if (row["nNichtverbuchen"].ToString() == "3")
            {
                if (!row.IsNull("cExportText"))
                {
                    return row["cExportText"] + checkPreviousYear(row);
                }
                return "Blackliste" + checkPreviousYear(row);
            }
            // A null typeBuchung turns into an empty string and lands in the final else, which
            // adds no year suffix. Non-numeric text would make Convert.ToInt32 throw.
            if (row["typeBuchung"].ToString().Length > 0)
            {
                int typeBuchung = Convert.ToInt32(row["typeBuchung"].ToString());
                switch (typeBuchung)
                {
                    case 0:
                        return "Zahlung auf Auftrag" + checkPreviousYear(row);
                    case 100:
                        return "Vorschuss" + checkPreviousYear(row);
                    case 1:
                        return "Mahngebühr" + checkPreviousYear(row);
                    case 2:
                        return "Skonto" + checkPreviousYear(row);
                    case 3:
                        return "Überzahlung" + checkPreviousYear(row);
                    case 4:
                        return "Erstattung" + checkPreviousYear(row);
                    case 5:
                        return "Bankrücklastkosten" + checkPreviousYear(row);
                    case 6:
                        return "Rundungsdifferenz" + checkPreviousYear(row);
                    case 7:
                        return "Bankrückbelastung" + checkPreviousYear(row);
                    case 9:
                        return "Steuererstattung" + checkPreviousYear(row);
                    // Unlisted codes keep their number in the label; for example, 8 shows as
                    // "Unbekannt 8".
                    default:
                        return "Unbekannt " + typeBuchung + checkPreviousYear(row);
                }
            }
            else
            {
                return "Unbekannt";
            }
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            // Setting the value back inside the handler raises ValueChanged again. That second
            // call sees yesterday and passes.
            if (this.dateTimePicker1.Value >= this.limitDate)
            {
                MessageBox.Show("Ungültiges Datem zum Exportieren");
                this.dateTimePicker1.Value = DateTime.Now.AddDays(-1);
            }
        }

        private void exportForm_Load(object sender, EventArgs e)
        {
            // The default "0" is used when the setting is missing. Text that cannot be parsed also
            // ends up as 0, which turns the extra credit branch off.
            string pluginValue = PluginRunner.tool.getPluginValue("gutschriftohneRechnung", "0");
            try
            {
                gutschriftOhneRechnung = Convert.ToInt32(pluginValue);
            }
            catch (Exception)
            {
                gutschriftOhneRechnung = 0;
            }
        }

        /// <summary>
        /// Returns all transactions of the selected account and tenant on the calendar day of date.
        /// When kUmsatz is above 0, it returns only those with a higher id. Rows come in ascending
        /// kUmsatz order, so callers that loop over them see the newest transaction last. SQL
        /// Server style 104 reads the date text as dd.mm.yyyy.
        /// </summary>
        private DataTable getPaymentsByDate(DateTime date, int kUmsatz = 0)
        {
            string sql = "use eazybusiness; select * from dbo.belmefenZAumsatz where  kMandant = " + PluginRunner.kMandant + " and nKontoID = " + this.cbx_konten.SelectedValue?.ToString() + " AND CAST(dBuchung as date) = CONVERT(datetime,'" + date.ToString("dd.MM.yyyy") + "',104) ";
            if (kUmsatz > 0)
            {
                sql = sql + " AND kUmsatz > " + kUmsatz;
            }
            sql += " order by kUmsatz ASC ";
            DataTable dataTable = PluginRunner.tool.getSQLResults(sql);
            return dataTable;
        }

        private double checkMissingPayments(DateTime date, bool insertMissingStartValue = false, double saldo = 0.0)
        {
            date = date.AddDays(1.0);
            string sql = "use eazybusiness; select TOP 1 kUmsatz,fSaldovalue from dbo.belmefenZASalden where kMandant = " + PluginRunner.kMandant + " and nKontoID = " + this.cbx_konten.SelectedValue?.ToString() + " AND CAST(dSaldo as date) = CONVERT(datetime,'" + date.ToString("dd.MM.yyyy") + "',104) order by kSaldo DESC ";
            DataTable dataTable = PluginRunner.tool.getSQLResults(sql);
            if (dataTable.Rows.Count == 0)
            {
                MessageBox.Show("kein Saldo gefunden");
                return 0.0;
            }
            DataTable paymentsByDate = getPaymentsByDate(date, Convert.ToInt32(dataTable.Rows[0]["kUmsatz"].ToString()));
            if (paymentsByDate.Rows.Count > 0)
            {
                double runningSaldo = double.Parse(dataTable.Rows[0]["fSaldovalue"].ToString());
                foreach (DataRow row in paymentsByDate.Rows)
                {
                    double paymentValue = double.Parse(row["fWert"].ToString());
                    runningSaldo += paymentValue;
                }
                string cmd = "use eazybusiness;insert into dbo.belmefenZASalden (kMandant,nKontoID,nKontoIban,fSaldovalue,dSaldo,kUmsatz) values(" + PluginRunner.kMandant + ",'" + this.cbx_konten.SelectedValue?.ToString() + "','" + sqlText(this.cbx_konten.Text) + "',CAST('" + runningSaldo.ToString() + "' as decimal(18,2)),CONVERT(datetime,'" + date.ToString("yyyy-dd-MM") + " 23:59:59',104),(SELECT TOP 1 kUmsatz FROM eazybusiness.dbo.belmefenZAUmsatz where kMandant = " + PluginRunner.kMandant + " AND nKontoID = " + this.cbx_konten.SelectedValue?.ToString() + "  and dBuchung = CONVERT(datetime,'" + date.ToString("yyyy-dd-MM") + " 00:00:00',104)  order by kUmsatz desc ) )";
                PluginRunner.tool.insertSQL(cmd, log: false, show_error: false);
                return getSaldoByDate(date).saldovalue;
            }
            return 0.0;
        }

        private byte[] testHTML(string example_html)
        {
            byte[] result = null;
            return result;
        }

        public byte[] Render(string contentHtml, string headerHtml)
        {
            return testHTML(contentHtml);
        }

        /// <summary>
        /// Brings stored day balances up to date when transactions were booked after the balance
        /// was saved. For each such day, it reads the latest stored balance and adds the later
        /// transactions. It then inserts a new balance row that points to the last transaction
        /// included. Today is left out.
        /// </summary>
        private void getMissingPayments()
        {
            string sql = "use eazybusiness";
            sql += " select MAX(dbo.belmefenZASalden.kUmsatz),convert(date,dSaldo) as dSaldo,convert(date,dBuchung),MAX(dbo.belmefenZAUmsatz.kUmsatz) from dbo.belmefenZASalden LEFT JOIN ";
            // The LEFT JOIN pairs each balance row only with transactions of type 3 or 4 booked on
            // the same calendar day for the same tenant and account.
            sql += " dbo.belmefenZAUmsatz on dbo.belmefenZASalden.kMandant = dbo.belmefenZAUmsatz.kMandant AND dbo.belmefenZASalden.nKontoId = dbo.belmefenZAUmsatz.nKontoID and dbo.belmefenZAUmsatz.nType IN (3,4) ";
            sql += " and CONVERT(date,dSaldo) = convert(date,dBuchung) ";
            sql = sql + " where dbo.belmefenZASalden.nKontoId = " + this.cbx_konten.SelectedValue?.ToString() + " and dbo.belmefenZASalden.kMandant = " + PluginRunner.kMandant;
            sql += " group by convert(date,dSaldo),convert(date,dBuchung) ";
            string baseSql = sql;
            // The HAVING keeps only days whose highest transaction id is above the highest id
            // already covered by a stored balance. The string comparison with today's yyyy-MM-dd
            // date removes the current day.
            sql = baseSql + " HAVING MAX(dbo.belmefenZAUmsatz.kUmsatz) > MAX(dbo.belmefenZASalden.kUmsatz) AND CAST(CONVERT(date,dbo.belmefenZASalden.dSaldo) as varchar) !=  '" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
            DataTable sQLResults = PluginRunner.tool.getSQLResults(sql);
            foreach (DataRow row in sQLResults.Rows)
            {
                DateTime saldoDate = DateTime.Parse(row["dSaldo"].ToString());
                saldoResponse saldoByDate = getSaldoByDate(saldoDate);
                // Only transactions after the kUmsatz stored with that balance are fetched. This
                // means no transaction is counted twice.
                DataTable paymentsByDate = getPaymentsByDate(saldoDate, saldoByDate.kUmsatz);
                double runningSaldo = saldoByDate.saldovalue;
                // Nothing new for that day, so no row is inserted.
                if (paymentsByDate.Rows.Count <= 0)
                {
                    continue;
                }
                int kUmsatz = saldoByDate.kUmsatz;
                foreach (DataRow paymentRow in paymentsByDate.Rows)
                {
                    // Because the rows are sorted ascending, kUmsatz ends as the highest id added.
                    // Example: balance 500 at kUmsatz 40, then +20 (id 41) and -5 (id 42), gives
                    // 515 stored with kUmsatz 42.
                    kUmsatz = Convert.ToInt32(paymentRow["kUmsatz"].ToString());
                    runningSaldo += double.Parse(paymentRow["fWert"].ToString());
                }
                string cmd = "use eazybusiness;insert into dbo.belmefenZASalden (kMandant,nKontoID,nKontoIban,fSaldovalue,dSaldo,kUmsatz) values(" + PluginRunner.kMandant + ",'" + this.cbx_konten.SelectedValue?.ToString() + "','" + sqlText(this.cbx_konten.Text) + "','" + runningSaldo.ToString("F2") + "',CONVERT(datetime,'" + saldoDate.ToString("yyyy-dd-MM") + " 23:59:59',104)," + kUmsatz + " )";
                // richTextBox1 is hidden in the layout and only gathers the SQL text that was run.
                richTextBox1.Text += cmd;
                PluginRunner.tool.insertSQL(cmd, log: false, show_error: false);
            }
        }

        /// <summary>
        /// Builds balances for days before the earliest stored balance, back towards the earliest
        /// booking. It starts from that first balance and subtracts each earlier day's
        /// transactions. The parameter _d is not read.
        /// </summary>
        private void MissingSaldenReversed(DateTime _d)
        {
            string lastSaldoSql = "use eazybusiness; SELECT MAX(dSaldo) as erg from dbo.belmefenZASalden where dbo.belmefenZASalden.kMandant = " + PluginRunner.kMandant + " and dbo.belmefenZASalden.nKontoId = " + this.cbx_konten.SelectedValue?.ToString() + "  AND CONVERT(date,dSaldo) < CONVERT(date,'" + this.limitDate.ToString("yyyy-MM-dd") + "')";
            richTextBox1.Text += lastSaldoSql;
            DataTable lastSaldoResults = PluginRunner.tool.getSQLResults(lastSaldoSql);
            string firstSaldoSql = "use eazybusiness; SELECT MIN(dSaldo) as erg from dbo.belmefenZASalden where dbo.belmefenZASalden.kMandant = " + PluginRunner.kMandant + " and dbo.belmefenZASalden.nKontoId = " + this.cbx_konten.SelectedValue?.ToString() + " AND CONVERT(date,dSaldo) < CONVERT(date,'" + this.limitDate.ToString("yyyy-MM-dd") + "')";
            richTextBox1.Text += firstSaldoSql;
            DataTable firstSaldoResults = PluginRunner.tool.getSQLResults(firstSaldoSql);
            string firstBuchungSql = "use eazybusiness; SELECT MIN(dBuchung) as erg from dbo.belmefenZAUmsatz where dbo.belmefenZAUmsatz.kMandant = " + PluginRunner.kMandant + " and dbo.belmefenZAUmsatz.nKontoId = " + this.cbx_konten.SelectedValue?.ToString() + "  AND  CONVERT(date,dBuchung) < CONVERT(date,'" + this.limitDate.ToString("yyyy-MM-dd") + "')";
            richTextBox1.Text += firstBuchungSql;
            DataTable firstBuchungResults = PluginRunner.tool.getSQLResults(firstBuchungSql);
            if (lastSaldoResults.Rows.Count == 0 || firstSaldoResults.Rows.Count == 0 || firstBuchungResults.Rows.Count == 0)
            {
                MessageBox.Show("Keine Saldenberechnung möglich");
                return;
            }
            // A NULL aggregate turns into an empty string, and TryParse then leaves
            // DateTime.MinValue in the out variable.
            DateTime.TryParse(lastSaldoResults.Rows[0]["erg"].ToString(), out var lastSaldoDate);
            DateTime.TryParse(firstSaldoResults.Rows[0]["erg"].ToString(), out var firstSaldoDate);
            DateTime.TryParse(firstBuchungResults.Rows[0]["erg"].ToString(), out var firstBuchungDate);
            // Convert.ToInt32 rounds the whole-day difference. Example: first balance on the 10th
            // and first booking on the 7th gives 3.
            int dayCount = Convert.ToInt32((firstSaldoDate - firstBuchungDate).TotalDays);
            // Runs only when bookings exist before the first stored balance.
            if (firstBuchungDate < firstSaldoDate)
            {
                saldoResponse saldoByDate = getSaldoByDate(firstSaldoDate);
                string sumBeforeSql = "use eazybusiness; SELECT SUM(fWert)  as erg from dbo.belmefenZAUmsatz where dbo.belmefenZAUmsatz.kMandant = " + PluginRunner.kMandant + " and dbo.belmefenZAUmsatz.nKontoId = " + this.cbx_konten.SelectedValue?.ToString() + "  AND  CONVERT(date,dBuchung) < CONVERT(date,'" + DateTime.Parse(firstSaldoResults.Rows[0]["erg"].ToString()).ToString("yyyy-MM-dd") + "') ";
                DataTable sumBeforeResults = PluginRunner.tool.getSQLResults(sumBeforeSql);
                double runningSaldo = saldoByDate.saldovalue;
                if (dayCount <= 0)
                {
                    return;
                }
                // At most dayCount+1 steps; the running balance runningSaldo carries over from one step to the
                // next. Example: first saldo 1000, payments of 150 on the day before it, so 850 is
                // stored one day earlier still.
                for (int i = 1; i <= dayCount + 1; i++)
                {
                    int baseDayOffset = i - 1;
                    // Days on or before the fixed cutoff date are skipped. A skipped step leaves
                    // runningSaldo unchanged.
                    if (firstSaldoDate.AddDays(-baseDayOffset) <= DateTime.Parse("01.08.2018"))
                    {
                        continue;
                    }
                    double newSaldo = runningSaldo;
                    DateTime paymentDate = firstSaldoDate.AddDays(-i);
                    DataTable paymentsByDate = getPaymentsByDate(paymentDate);
                    double paymentsSum = 0.0;
                    foreach (DataRow row in paymentsByDate.Rows)
                    {
                        paymentsSum += double.Parse(row["fWert"].ToString());
                    }
                    newSaldo -= paymentsSum;
                    runningSaldo = newSaldo;
                    // The new balance points to the highest type 3 or 4 transaction booked
                    // strictly before paymentDate. This is 0 when there is none.
                    int highestkUmsatzNearDate = getHighestkUmsatzNearDate(paymentDate);
                    insertSaldo(paymentDate.AddDays(-1.0), newSaldo, highestkUmsatzNearDate);
                }
            }
        }

        /// <summary>
        /// Fills one-day gaps between stored balances. It takes the balance of the day before the
        /// gap, adds the transactions of the missing day, and inserts the result. Each call
        /// recurses with versuch + 1 until versuch passes 30, so the gap query runs 31 times. A gap
        /// of several days closes by one day per pass.
        /// </summary>
        private void getMissingSalden(int versuch = 0)
        {
            if (versuch > 30)
            {
                return;
            }
            string sql = "use eazybusiness";
            // missingDate is the day after a balance row. Because of the WHERE below, sub.dSaldo
            // is always null, so the ISNULL always takes the DATEADD value.
            sql += " SELECT CONVERT(date,ISNULL(sub.dSaldo,DATEADD(day,1,dbo.belmefenZASalden.dSaldo))) as missingDate,CONVERT(date,dbo.belmefenZASalden.dSaldo) as firstDate,dbo.belmefenZASalden.nKontoID from dbo.belmefenZASalden ";
            // sub finds a balance dated exactly one day after the outer row. If it finds one,
            // there is no gap after that row.
            sql = sql + " LEFT OUTER JOIN ( SELECT dSaldo,format(dSaldo,'D','de-DE') as nextDate,nKontoID from dbo.belmefenZASalden  where nKontoId = " + this.cbx_konten.SelectedValue?.ToString() + " and kMandant = " + PluginRunner.kMandant + " ) as sub on sub.nKontoID = dbo.belmefenZASalden.nKontoId and (sub.dSaldo > dbo.belmefenZASalden.dSaldo AND ( datediff(day,dbo.belmefenZASalden.dSaldo,sub.dSaldo) = 1 ) ) ";
            // highestEntry is the latest balance date of the account. It keeps the newest balance
            // from counting as a gap before the future.
            sql = sql + " LEFT OUTER JOIN ( SELECT MAX( dSaldo) as dSaldo,nKontoId from dbo.belmefenZASalden where nKontoId = " + this.cbx_konten.SelectedValue?.ToString() + " and kMandant = " + PluginRunner.kMandant + " group by nKontoId,kMandant) as highestEntry on highestEntry.nKontoID = dbo.belmefenZASalden.nKontoID ";
            sql = sql + " where dbo.belmefenZASalden.kMandant = " + PluginRunner.kMandant + " and dbo.belmefenZASalden.nKontoId = " + this.cbx_konten.SelectedValue?.ToString() + " and sub.dSaldo IS NULL and highestEntry.dSaldo > ISNULL(sub.dSaldo,DATEADD(day,1,dbo.belmefenZASalden.dSaldo)) ";
            // Grouping removes duplicates when several balance rows share one day. Results run
            // from the newest day to the oldest.
            sql += " group by CONVERT(date,ISNULL(sub.dSaldo,DATEADD(day,1,dbo.belmefenZASalden.dSaldo))),CONVERT(date,dbo.belmefenZASalden.dSaldo),dbo.belmefenZASalden.nKontoID order by  convert(date,dbo.belmefenZASalden.dSaldo)  DESC ";
            DataTable sQLResults = PluginRunner.tool.getSQLResults(sql);
            if (sQLResults.Rows.Count > 0)
            {
                foreach (DataRow row in sQLResults.Rows)
                {
                    DateTime missingDate = DateTime.Parse(row["missingDate"].ToString());
                    DateTime firstDate = DateTime.Parse(row["firstDate"].ToString());
                    saldoResponse saldoByDate = getSaldoByDate(firstDate);
                    double firstSaldo = saldoByDate.saldovalue;
                    int kUmsatz = saldoByDate.kUmsatz;
                    // All transactions of the missing day are added, not only those after a given
                    // kUmsatz, because no balance exists for that day yet.
                    DataTable paymentsByDate = getPaymentsByDate(missingDate);
                    double paymentsSum = 0.0;
                    // If the missing day has no transactions, the new row keeps the kUmsatz of the
                    // previous balance. Example: 1000, then +200 and -50, gives 1150 with the id
                    // of the -50 row.
                    string lastKUmsatz = kUmsatz.ToString();
                    foreach (DataRow paymentRow in paymentsByDate.Rows)
                    {
                        paymentsSum += double.Parse(paymentRow["fWert"].ToString());
                        lastKUmsatz = paymentRow["kUmsatz"].ToString();
                    }
                    double newSaldo = firstSaldo + paymentsSum;
                    // This insert uses the time 23:58:58. The insert in getMissingPayments uses
                    // 23:59:59.
                    string cmd = "use eazybusiness;insert into dbo.belmefenZASalden (kMandant,nKontoID,nKontoIban,fSaldovalue,dSaldo,kUmsatz) values(" + PluginRunner.kMandant + ",'" + this.cbx_konten.SelectedValue?.ToString() + "','" + sqlText(this.cbx_konten.Text) + "','" + newSaldo.ToString("F2") + "',CONVERT(datetime,'" + missingDate.ToString("yyyy-dd-MM") + " 23:58:58',104)," + lastKUmsatz + " )";
                    PluginRunner.tool.insertSQL(cmd, log: false, show_error: false);
                }
            }
            getMissingSalden(versuch + 1);
        }

        private void insertSaldo(DateTime dt, double value, int kUmsatz)
        {
            // Same insert as in getMissingSalden. It takes the date, value and kUmsatz as
            // parameters and formats the value with two decimals.
            string cmd = "use eazybusiness;insert into dbo.belmefenZASalden (kMandant,nKontoID,nKontoIban,fSaldovalue,dSaldo,kUmsatz) values(" + PluginRunner.kMandant + ",'" + this.cbx_konten.SelectedValue?.ToString() + "','" + sqlText(this.cbx_konten.Text) + "','" + value.ToString("F2") + "',CONVERT(datetime,'" + dt.ToString("yyyy-dd-MM") + " 23:58:58',104)," + kUmsatz + " )";
            PluginRunner.tool.insertSQL(cmd, log: false, show_error: false);
        }

        /// <summary>
        /// Returns the id of the highest type 3 or 4 transaction booked before the calendar day of
        /// dt, or 0 when there is none.
        /// </summary>
        private int getHighestkUmsatzNearDate(DateTime dt)
        {
            string sql = "use eazybusiness;select TOP 1 kUmsatz from eazybusiness.dbo.belmefenZAUmsatz where eazybusiness.dbo.belmefenZAumsatz.nType IN (3,4) AND eazybusiness.dbo.belmefenZAumsatz.nKontoID  = " + this.cbx_konten.SelectedValue?.ToString() + " AND eazybusiness.dbo.belmefenZAUmsatz.kMandant = " + PluginRunner.kMandant + " and CONVERT(date,dBuchung) < CONVERT(date,'" + dt.ToString("yyyy-MM-dd") + "') order by kUmsatz desc";
            DataTable sQLResults = PluginRunner.tool.getSQLResults(sql);
            richTextBox1.Text += sql;
            if (sQLResults.Rows.Count > 0)
            {
                return Convert.ToInt32(sQLResults.Rows[0]["kUmsatz"].ToString());
            }
            return 0;
        }

        /// <summary>
        /// Reads the newest balance row (highest kSaldo) of the selected account on the given day.
        /// If the day has no row, the new saldoResponse is returned without setting its fields.
        /// </summary>
        private saldoResponse getSaldoByDate(DateTime date)
        {
            saldoResponse saldoResponse = new saldoResponse();
            string sql = "use eazybusiness; select TOP 1 kUmsatz,fSaldovalue from dbo.belmefenZASalden where kMandant = " + PluginRunner.kMandant + " and nKontoID = " + this.cbx_konten.SelectedValue?.ToString() + " AND CAST(dSaldo as date) = CONVERT(datetime,'" + date.ToString("dd.MM.yyyy") + "',104) order by kSaldo DESC ";
            DataTable sQLResults = PluginRunner.tool.getSQLResults(sql);
            if (sQLResults.Rows.Count > 0)
            {
                // double.Parse uses the current culture to read the text of the stored value.
                double saldo = double.Parse(sQLResults.Rows[0]["fSaldovalue"].ToString());
                saldoResponse.saldovalue = saldo;
                saldoResponse.kUmsatz = Convert.ToInt32(sQLResults.Rows[0]["kUmsatz"].ToString());
            }
            return saldoResponse;
        }

        /// <summary>
        /// Loads the selected day into the list and sets up the state both exports use. The query
        /// is a UNION ALL of up to four SELECTs. Every branch must list the same columns in the
        /// same order, including belmefenZAUmsatz.*. A column added to one branch needs adding to
        /// all of them.
        /// </summary>
        private void getExportData()
        {
            betterListView1.Items.Clear();
            betterListView1.EmptyText = "Keine Umsatzdaten vorhanden";
            btn_csv.Enabled = false;
            // Branch 1 covers allocations in belmefenZAbgleich that are linked to a tZahlung. Its
            // amount is the allocated betrag, or the full fWert when no allocation amount exists.
            // nType != 100 also drops rows with no allocation, because a comparison with NULL is
            // not true in SQL.
            string sql = "use " + PluginRunner.dbName + ";select ISNULL(dbo.tBestellung.kBestellung,0) as kBestellung,ROUND(CAST((ISNULL(eazybusiness.dbo.belmefenZAbgleich.betrag,dbo.belmefenZAUmsatz.fWert)) as decimal(18,2)),2) as buchungsBetrag,ktodaten.nKontoIban,eazybusiness.dbo.belmefenZAbgleich.nType as typeBuchung,dbo.tZahlung.cSKRManuell,eazybusiness.dbo.belmefenZAUmsatz.*,dbo.tBestellung.kFirma  " + " , dbo.tGutschrift.cGutschriftNr,ROUND(CAST(dbo.vBestellungEckDaten.fWert as decimal(18,2)),2) as Betrag,ROUND(CAST(dbo.vBestellungEckDaten.fGutschrift as decimal(18,2)),2) as fGutschrift, dbo.tKunde.cKundenNr,dbo.tRechnung.cRechnungsNr,dbo.tRechnung.dErstellt as belegDatum," + " ISNULL(YEAR(dbo.tRechnung.dErstellt),YEAR(GETDATE())) as rechnungsJahr  , ROUND(CAST(ISNULL(skonto.betrag,'0.00') as decimal(18,2)),2) as skonto,dbo.tKunde.cKundenNr from eazybusiness.dbo.belmefenZAUmsatz " + " LEFT JOIN eazybusiness.dbo.belmefenZAbgleich on eazybusiness.dbo.belmefenZAbgleich.kUmsatz = eazybusiness.dbo.belmefenZAUmsatz.kUmsatz " + " LEFT  JOIN dbo.tZahlung on dbo.tZahlung.kZahlung = eazybusiness.dbo.belmefenZAbgleich.kZahlung " + " LEFT JOIN dbo.tBestellung on dbo.tZahlung.kBestellung = dbo.tBestellung.kBestellung " + " LEFT JOIN (select DISTINCT(nKontoId),nKontoIban from dbo.belmefenZASalden where kMandant = " + PluginRunner.kMandant + " ) ktodaten on ktodaten.nKontoId = eazybusiness.dbo.belmefenZAUmsatz.nKontoId " + " LEFT OUTER JOIN dbo.tRechnung on dbo.tRechnung.tBestellung_kBestellung = dbo.tBestellung.kBestellung " + " LEFT OUTER JOIN dbo.tKunde on dbo.tBestellung.tKunde_kKunde = dbo.tKunde.kKunde " + " LEFT OUTER JOIN dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.tBestellung.kBestellung" + " LEFT OUTER JOIN eazybusiness.dbo.belmefenRechnung on  eazybusiness.dbo.belmefenRechnung.kUmsatz = eazybusiness.dbo.belmefenZAUmsatz.kUmsatz and  eazybusiness.dbo.belmefenRechnung.kRechnung = dbo.tRechnung.kRechnung" + " LEFT OUTER JOIN eazybusiness.dbo.belmefenZAbgleich skonto on skonto.nType = 2 and skonto.kBestellung = dbo.tBestellung.kBestellung and skonto.kUmsatz = eazybusiness.dbo.belmefenZAUmsatz.kUmsatz " + " LEFT OUTER JOIN dbo.tgutschrift on dbo.tGutschrift.kGutschrift = ( SELECT TOP 1 kGutschrift from dbo.tgutschrift where kRechnung = dbo.tRechnung.kRechnung order by dErstellt DESC ) " + "  where eazybusiness.dbo.belmefenZAbgleich.nType != 100 AND eazybusiness.dbo.belmefenZAumsatz.nType IN (3,4) AND eazybusiness.dbo.belmefenZAumsatz.nKontoID  = " + this.cbx_konten.SelectedValue?.ToString() + " AND eazybusiness.dbo.belmefenZAUmsatz.kMandant = " + PluginRunner.kMandant + " AND eazybusiness.dbo.belmefenZAUmsatz.dBuchung = CONVERT(datetime,'" + this.dateTimePicker1.Value.ToString("dd.MM.yyyy") + "',104) ";
            sql += " UNION ALL ";
            // Branch 2 adds one row per invoice link in belmefenRechnung, with its fUSt amount.
            // These rows get typeBuchung 9 and the SKR stored for type 9 and the invoice's firm.
            sql = sql + "  select ISNULL(dbo.tBestellung.kBestellung,0) as kBestellung,ROUND(CAST((ISNULL(eazybusiness.dbo.belmefenRechnung.fUSt,0)) as decimal(18,2)),2) as buchungsBetrag,ktodaten.nKontoIban,9 as typeBuchung,eazybusiness.dbo.belmefenSachkontenRahmen.SKR as cSKRManuell,eazybusiness.dbo.belmefenZAUmsatz.*,dbo.tBestellung.kFirma  " + " , dbo.tGutschrift.cGutschriftNr,ROUND(CAST(dbo.vBestellungEckDaten.fWert as decimal(18, 2)), 2) as Betrag,ROUND(CAST(dbo.vBestellungEckDaten.fGutschrift as decimal(18, 2)), 2) as fGutschrift, dbo.tKunde.cKundenNr,dbo.tRechnung.cRechnungsNr,dbo.tRechnung.dErstellt as belegDatum," + " ISNULL(YEAR(dbo.tRechnung.dErstellt), YEAR(GETDATE())) as rechnungsJahr    , ROUND(CAST(ISNULL(skonto.betrag, '0.00') as decimal(18, 2)), 2) as skonto,dbo.tKunde.cKundenNr from eazybusiness.dbo.belmefenRechnung   " + "    left join eazybusiness.dbo.belmefenZAUmsatz on dbo.belmefenZAUmsatz.kUmsatz = eazybusiness.dbo.belmefenRechnung.kUmsatz " + "   LEFT JOIN dbo.tBestellung on dbo.belmefenRechnung.kRechnung = dbo.tBestellung.tRechnung_kRechnung" + "   LEFT JOIN(select DISTINCT(nKontoId), nKontoIban from dbo.belmefenZASalden where kMandant = " + PluginRunner.kMandant + ") ktodaten on ktodaten.nKontoId = eazybusiness.dbo.belmefenZAUmsatz.nKontoId " + "   LEFT OUTER JOIN dbo.tRechnung on dbo.tRechnung.tBestellung_kBestellung = dbo.tBestellung.kBestellung" + "  LEFT OUTER JOIN dbo.tKunde on dbo.tBestellung.tKunde_kKunde = dbo.tKunde.kKunde" + "  LEFT OUTER JOIN dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.tBestellung.kBestellung" + "  LEFT OUTER JOIN eazybusiness.dbo.belmefenSachkontenRahmen on eazybusiness.dbo.belmefenSachkontenRahmen.nType = 9 and eazybusiness.dbo.belmefenSachkontenRahmen.kFirma = dbo.tRechnung.kFirma and eazybusiness.dbo.belmefenSachkontenRahmen.kMandant =" + PluginRunner.kMandant + "    " + " LEFT OUTER JOIN eazybusiness.dbo.belmefenZAbgleich skonto on skonto.nType = 2 and skonto.kBestellung = dbo.tBestellung.kBestellung and skonto.kUmsatz = eazybusiness.dbo.belmefenZAUmsatz.kUmsatz " + " LEFT OUTER JOIN dbo.tgutschrift on dbo.tGutschrift.kGutschrift = (SELECT TOP 1 kGutschrift from dbo.tgutschrift where kRechnung = dbo.tRechnung.kRechnung order by dErstellt DESC ) " + "   where   eazybusiness.dbo.belmefenZAumsatz.nType IN (3,4) AND eazybusiness.dbo.belmefenZAumsatz.nKontoID  = " + this.cbx_konten.SelectedValue?.ToString() + " AND eazybusiness.dbo.belmefenZAUmsatz.kMandant = " + PluginRunner.kMandant + " AND eazybusiness.dbo.belmefenZAUmsatz.dBuchung = CONVERT(datetime,'" + this.dateTimePicker1.Value.ToString("dd.MM.yyyy") + "',104) and eazybusiness.dbo.belmefenRechnung.kRechnung > 0 ";
            // Branch 3 covers allocations without a kZahlung, reaching the order through
            // belmefenZAbgleich.kBestellung. It also covers transactions with no allocation at
            // all, because the LEFT JOIN leaves kZahlung null for them. Here the SKR comes from
            // SKRkZahlung.
            sql = sql + " UNION ALL select ISNULL(dbo.tBestellung.kBestellung,0) as kBestellung,ROUND(CAST((ISNULL(eazybusiness.dbo.belmefenZAbgleich.betrag, dbo.belmefenZAUmsatz.fWert)) as decimal(18, 2)), 2) as buchungsBetrag,ktodaten.nKontoIban,eazybusiness.dbo.belmefenZAbgleich.nType as typeBuchung,dbo.belmefenZAbgleich.SKRkZahlung as cSKRManuell,eazybusiness.dbo.belmefenZAUmsatz.*,dbo.tBestellung.kFirma  " + " , dbo.tGutschrift.cGutschriftNr,ROUND(CAST(dbo.vBestellungEckDaten.fWert as decimal(18,2)),2) as Betrag,ROUND(CAST(dbo.vBestellungEckDaten.fGutschrift as decimal(18,2)),2) as fGutschrift, dbo.tKunde.cKundenNr,dbo.tRechnung.cRechnungsNr,dbo.tRechnung.dErstellt as belegDatum," + " ISNULL(YEAR(dbo.tRechnung.dErstellt),YEAR(GETDATE())) as rechnungsJahr  , ROUND(CAST(ISNULL(skonto.betrag,'0.00') as decimal(18,2)),2) as skonto,dbo.tKunde.cKundenNr from eazybusiness.dbo.belmefenZAUmsatz " + " LEFT JOIN eazybusiness.dbo.belmefenZAbgleich on eazybusiness.dbo.belmefenZAbgleich.kUmsatz = eazybusiness.dbo.belmefenZAUmsatz.kUmsatz  " + "  LEFT JOIN dbo.tBestellung on dbo.belmefenZAbgleich.kBestellung = dbo.tBestellung.kBestellung " + " LEFT JOIN (select DISTINCT(nKontoId),nKontoIban from dbo.belmefenZASalden where kMandant = " + PluginRunner.kMandant + " ) ktodaten on ktodaten.nKontoId = eazybusiness.dbo.belmefenZAUmsatz.nKontoId " + " LEFT OUTER JOIN dbo.tRechnung on dbo.tRechnung.tBestellung_kBestellung = dbo.tBestellung.kBestellung " + " LEFT OUTER JOIN dbo.tKunde on dbo.tBestellung.tKunde_kKunde = dbo.tKunde.kKunde " + " LEFT OUTER JOIN dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.tBestellung.kBestellung" + " LEFT OUTER JOIN eazybusiness.dbo.belmefenRechnung on  eazybusiness.dbo.belmefenRechnung.kUmsatz = eazybusiness.dbo.belmefenZAUmsatz.kUmsatz and  eazybusiness.dbo.belmefenRechnung.kRechnung = dbo.tRechnung.kRechnung" + " LEFT OUTER JOIN eazybusiness.dbo.belmefenZAbgleich skonto on skonto.nType = 2 and skonto.kBestellung = dbo.tBestellung.kBestellung and skonto.kUmsatz = eazybusiness.dbo.belmefenZAUmsatz.kUmsatz " + " LEFT OUTER JOIN dbo.tgutschrift on dbo.tGutschrift.kGutschrift = ( SELECT TOP 1 kGutschrift from dbo.tgutschrift where kRechnung = dbo.tRechnung.kRechnung order by dErstellt DESC ) " + "  where  eazybusiness.dbo.belmefenZABgleich.kZahlung IS NULL AND eazybusiness.dbo.belmefenZAumsatz.nType IN (3,4) AND eazybusiness.dbo.belmefenZAumsatz.nKontoID  = " + this.cbx_konten.SelectedValue?.ToString() + " AND eazybusiness.dbo.belmefenZAUmsatz.kMandant = " + PluginRunner.kMandant + "  AND  eazybusiness.dbo.belmefenZAUmsatz.dBuchung = CONVERT(datetime,'" + this.dateTimePicker1.Value.ToString("dd.MM.yyyy") + "',104) ";
            if (gutschriftOhneRechnung > 0)
            {
                sql += "  UNION ALL ";
                // Branch 4 lists tZahlung rows of the configured payment type on the chosen day.
                // Their amount is negated, the account text is a literal, the typeBuchung is the
                // marker and skonto is fixed at '0.00'.
                sql = sql + " select tZahlung.kBestellung,ROUND(CAST(tZahlung.fBetrag as decimal(18, 2)), 2)*-1 as buchungsBetrag,'" + sqlText(cbx_konten.Text) + "' as nKontoIban , " + typeBuchungGSOhneRechnung + " as typeBuchung,tZahlung.cSKRManuell,eazybusiness.dbo.belmefenZAUmsatz.*,dbo.tBestellung.kFirma  " + " , dbo.tGutschrift.cGutschriftNr,ROUND(CAST(dbo.vBestellungEckDaten.fWert as decimal(18, 2)), 2) as Betrag, ";
                sql += " ROUND(CAST(dbo.vBestellungEckDaten.fGutschrift as decimal(18, 2)), 2) as fGutschrift, dbo.tKunde.cKundenNr,dbo.tRechnung.cRechnungsNr,dbo.tRechnung.dErstellt as belegDatum " + " ,ISNULL(YEAR(dbo.tRechnung.dErstellt),YEAR(GETDATE())) as rechnungsJahr,'0.00' as skonto,dbo.tKunde.cKundenNr " + " from dbo.tZahlung " + " LEFT OUTER JOIN eazybusiness.dbo.belmefenZAUmsatz on eazybusiness.dbo.belmefenZAUmsatz.kUmsatz = -100000   " + " LEFT JOIN dbo.tBestellung on dbo.tZahlung.kBestellung = dbo.tBestellung.kBestellung ";
                sql += " LEFT OUTER JOIN dbo.tRechnung on dbo.tRechnung.tBestellung_kBestellung = dbo.tBestellung.kBestellung" + " LEFT OUTER JOIN dbo.tKunde on dbo.tBestellung.tKunde_kKunde = dbo.tKunde.kKunde" + " LEFT OUTER JOIN dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.tBestellung.kBestellung " + " LEFT OUTER JOIN dbo.tgutschrift on dbo.tGutschrift.kGutschrift = ( SELECT TOP 1 kGutschrift from dbo.tgutschrift where kRechnung = dbo.tRechnung.kRechnung order by dErstellt DESC ) " + "  where dbo.tZahlung.kZahlungsart = " + gutschriftOhneRechnung + " and CAST(dbo.tZahlung.dDatum as date) = CONVERT(datetime, '" + this.dateTimePicker1.Value.ToString("dd.MM.yyyy") + "', 104)";
            }
            // This ORDER BY sorts the combined result of all branches, newest customer number
            // first.
            sql += " order by dbo.tKunde.cKundenNr desc ";
            DataTable sQLResults = PluginRunner.tool.getSQLResults(sql);
            richTextBox1.Text = sql;
            if (sQLResults.Rows.Count > 0)
            {
                this.pdfRows = new List<pdfRow>();
                List<BetterListViewItem> listItems = new List<BetterListViewItem>();
                foreach (DataRow row in sQLResults.Rows)
                {
                    // cVorname and cNachname come from the belmefenZAUmsatz.* columns. The same
                    // name goes into the pdfRow.
                    BetterListViewItem betterListViewItem = new BetterListViewItem(row["cVorname"]?.ToString() + " " + row["cNachname"]);
                    pdfRow pdfRow = setPDFRows(row);
                    pdfRows.Add(pdfRow);
                    betterListViewItem.SubItems.Add(row["nKontoIban"].ToString());
                    betterListViewItem.SubItems.Add(row["cVzweck"].ToString());
                    betterListViewItem.SubItems.Add(getArtZahlung(row));
                    betterListViewItem.SubItems.Add(pdfRow.value.ToString("0.00"));
                    // The "!REMOVE!" marker is stripped for display. pdfRow.SKR keeps it so that
                    // BodyContent can group unprocessed rows.
                    betterListViewItem.SubItems.Add(checkSKRValue(row).Replace("!REMOVE!", ""));
                    // The Tag is the same object that was added to pdfRows. getPaymentDetail and
                    // BodyContent read rows back from the list items through it.
                    betterListViewItem.Tag = pdfRow;
                    listItems.Add(betterListViewItem);
                }
                this.betterListView1.BeginUpdate();
                this.betterListView1.Items.AddRange(listItems.ToArray());
                this.betterListView1.EndUpdate();
                this.btn_csv.Enabled = true;
                exportResultSet = sQLResults;
            }
            else if (!sQLResults.HasErrors)
            {
                MessageBox.Show("Keine Buchungsdaten für den gewählten Zeitraum vorhanden");
            }
            else
            {
                MessageBox.Show(sQLResults.GetErrors()[0][0].ToString());
            }
            // The start balance is the stored balance of the previous day, and the end balance is
            // that of the selected day. Both labels use the current culture's number format, and
            // BodyContent parses the start label back.
            lbl_startsaldo.Text = getSaldoByDate(this.dateTimePicker1.Value.AddDays(-1.0)).saldovalue.ToString();
            double endSaldoValue = (endSaldo = getSaldoByDate(this.dateTimePicker1.Value).saldovalue);
            lbl_endsaldo.Text = endSaldoValue.ToString();
        }

        /// <summary>
        /// Copies the values of one result row into a pdfRow. When there are no amounts, they
        /// default to 0.0, and a missing belegDatum becomes null.
        /// </summary>
        private pdfRow setPDFRows(DataRow s)
        {
            return new pdfRow
            {
                kBestellung = Convert.ToInt32(s["kBestellung"].ToString()),
                typeBuchung = (s.IsNull("typeBuchung") ? ((s["nNichtverbuchen"].ToString() == "3") ? (-100) : ((s["nNichtverbuchen"].ToString() == "1") ? (-99) : (-1))) : Convert.ToInt32(s["typeBuchung"].ToString())),
                belegDatum = (s.IsNull("belegdatum") ? null : DateTime.Parse(s["belegDatum"].ToString()).ToString("dd.MM.yyyy")),
                belegNr = s["cRechnungsNr"].ToString(),
                belegValue = (s.IsNull("Betrag") ? 0.0 : double.Parse(s["Betrag"].ToString())),
                rechnungsJahr = s["rechnungsJahr"].ToString(),
                gutschriftNr = s["cGutschriftNr"].ToString(),
                gutschriftvalue = (s.IsNull("fGutschrift") ? 0.0 : double.Parse(s["fGutschrift"].ToString())),
                skontovalue = double.Parse(s["skonto"].ToString()),
                kundenNr = s["cKundenNr"].ToString(),
                kUmsatz = s["kUmsatz"].ToString(),
                konto = this.cbx_konten.Text,
                name = s["cVorname"] + " " + s["cNachname"],
                value = double.Parse(s["buchungsBetrag"].ToString()),
                row = s,
                SKR = checkSKRValue(s)
            };
        }

        /// <summary>
        /// Chooses the ledger account (SKR) text for a row. Unprocessed rows that are not marker
        /// rows return "!REMOVE!". Otherwise a non-empty cSKRManuell wins over cSKR, and with
        /// neither the result is empty.
        /// </summary>
        private string checkSKRValue(DataRow row)
        {
            if (row.IsNull("nVerbucht") && row.IsNull("nNichtverbuchen") && row["typeBuchung"].ToString() != typeBuchungGSOhneRechnung.ToString())
            {
                return "!REMOVE!";
            }
            if (!row.IsNull("cSKRManuell") && row["cSKRManuell"].ToString().Length > 0)
            {
                return row["cSKRManuell"].ToString();
            }
            if (!row.IsNull("cSKR"))
            {
                return row["cSKR"].ToString();
            }
            return "";
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        private void cbx_konten_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The order is: back-fill balances before the first stored one, then add late
        /// transactions, then close gaps, and only then read balances for the labels. An exception
        /// in the fill steps is swallowed, so the list still loads.
        /// </summary>
        private void btn_abrufen_Click(object sender, EventArgs e)
        {
            try
            {
                MissingSaldenReversed(DateTime.Now.AddDays(28.0));
                getMissingPayments();
                getMissingSalden();
            }
            catch (Exception)
            {
            }
            getExportData();
        }

        /// <summary>
        /// Reads and writes the amount in the current culture with two decimals. For example,
        /// "12.5" becomes "12.50" where the culture uses a decimal point.
        /// </summary>
        private string getBetrag(string input)
        {
            return double.Parse(input, CultureInfo.CurrentCulture).ToString("F2");
        }

        private void btn_csv_Click(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates, which is what ContextMenuStrip.Show(int,
            // int) expects, so the menu opens at the mouse pointer.
            this.ctx_ExportType.Show(Cursor.Position.X, Cursor.Position.Y);
        }

        /// <summary>
        /// Writes exportResultSet as semicolon-separated text. The column names form the first
        /// line, and every line ends with a trailing semicolon. Three columns are replaced by
        /// derived text, and all others are written as they are.
        /// </summary>
        private void cSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = "Zahlungsdaten-" + this.cbx_konten.Text + "-" + dateTimePicker1.Value.ToString("yyyyMMdd");
            saveFileDialog.Filter = "CSV-Datei |*.csv";
            if (DialogResult.OK == saveFileDialog.ShowDialog())
            {
                string fileName = saveFileDialog.FileName;
                string csv = "";
                foreach (DataColumn column in exportResultSet.Columns)
                {
                    csv = csv + column.ColumnName + ";";
                }
                csv += "\r\n";
                foreach (DataRow row in exportResultSet.Rows)
                {
                    foreach (DataColumn column in exportResultSet.Columns)
                    {
                        if (column.ColumnName == "buchungsBetrag")
                        {
                            // buchungsBetrag is reformatted with getBetrag; typeBuchung becomes
                            // the getArtZahlung label. cSKRManuell becomes checkSKRValue's result,
                            // which can be the "!REMOVE!" marker.
                            csv = csv + getBetrag(row[column].ToString()) + ";";
                        }
                        else if (column.ColumnName == "typeBuchung")
                        {
                            csv = csv + getArtZahlung(row) + ";";
                        }
                        else if (column.ColumnName == "cSKRManuell")
                        {
                            csv = csv + checkSKRValue(row) + ";";
                        }
                        else
                        {
                            csv = csv + row[column]?.ToString() + ";";
                        }
                    }
                    csv += "\r\n";
                }
                // The balance line is added only when neither label reads exactly "0.00".
                if (this.lbl_endsaldo.Text != "0.00" && this.lbl_startsaldo.Text != "0.00")
                {
                    csv = csv + "Anfangssaldo " + this.lbl_startsaldo.Text + ";Endsaldo : " + this.lbl_endsaldo.Text;
                }
                // File.WriteAllText without an encoding argument writes UTF-8.
                File.WriteAllText(fileName, csv);
                MessageBox.Show("Export ausgeführt");
            }
        }

        /// <summary>
        /// Builds the grey title block at the top of each PDF section: the title, the account, the
        /// selected day and today's print date.
        /// </summary>
        public string getHead(string text)
        {
            return "<table style=\"background-color:#d3d3d3;border:1px solid black\" width=\"100%\"><tr><td><b>" + text + "</b></td><td align='right'>Konto : " + cbx_konten.Text + "</td></tr><tr><td>" + dateTimePicker1.Value.ToString("dd.MM.yyyy") + "</td><td align='right'>Druckdatum : " + DateTime.Now.ToString("dd.MM.yyyy") + "</td></tr></table>";
        }

        /// <summary>
        /// Returns the HTML rows for one order and updates the shared sums orderAmountSum,
        /// skontovalue and differenzvalue. BodyContent must reset those before the first call. The
        /// first line shows the row itself. Rows with a type of 0 or more go in as an order line
        /// with invoice and bank amounts. Negative types go in as a labelled line, with the amount
        /// in the Differenz column.
        /// </summary>
        public string getPaymentDetail(pdfRow s, DataRow row)
        {
            string html = "";
            double gsOhneRechnungSum = 0.0;
            // These are the credits without invoice for this order. SQL already negates their
            // amounts, so gsOhneRechnungSum is zero or below.
            foreach (pdfRow gsOhneRechnungRow in pdfRows.FindAll((pdfRow x) => x.typeBuchung == typeBuchungGSOhneRechnung && x.kBestellung == s.kBestellung))
            {
                gsOhneRechnungSum += gsOhneRechnungRow.value;
            }
            if (s.typeBuchung > -1)
            {
                html = html + "<tr><td>" + s.kundenNr + "</td><td>" + s.name + "</td><td>" + s.belegNr + "</td><td>" + s.belegDatum + "</td><td  class='col-right'>" + s.belegValue.ToString("0.00") + "</td><td class='col-right'>" + s.value.ToString("0.00") + "</td><td></td><td></td><td>" + checkSKRValue(s.row) + "</td></tr>";
            }
            else if (s.typeBuchung != 9)
            {
                html = html + "<tr><td></td><td>" + s.name + "</td><td></td><td>" + getArtZahlung(s.row) + "</td><td></td><td class='col-right'></td><td></td><td  class='col-right'>" + s.value.ToString("0.00") + "</td><td>" + checkSKRValue(s.row).Replace("!REMOVE!", "") + "</td></tr>";
            }
            _ = s.typeBuchung;
            double belegValue = s.belegValue;
            double paidSum = 0.0;
            // The newest credit note of the invoice gets its own line and lowers orderAmountSum.
            if (s.gutschriftvalue > 0.0)
            {
                html = html + "<tr><td class='noborder'></td><td class='noborder'></td><td>" + s.gutschriftNr + "</td><td></td><td class='col-right'>-" + s.gutschriftvalue.ToString("0.00") + "</td><td></td><td></td><td></td><td>" + checkSKRValue(s.row) + "</td></tr>";
                orderAmountSum -= s.gutschriftvalue;
            }
            foreach (BetterListViewItem listItem in betterListView1.Items)
            {
                pdfRow pdfRow = (pdfRow)listItem.Tag;
                // A row matches when it has the same order and the same transaction, or the same
                // order and the credit marker. Row s always matches itself, so its own value is in
                // paidSum.
                if ((s.kBestellung == pdfRow.kBestellung && s.kUmsatz == pdfRow.kUmsatz) || (s.kBestellung == pdfRow.kBestellung && pdfRow.typeBuchung == typeBuchungGSOhneRechnung))
                {
                    paidSum += pdfRow.value;
                    // Order payments and unallocated rows are only counted in paidSum. They get no
                    // extra line here.
                    if (pdfRow.typeBuchung <= 0)
                    {
                        continue;
                    }
                    if (pdfRow.typeBuchung == 2)
                    {
                        skontovalue += pdfRow.value;
                        html = html + "<tr><td class='noborder'></td><td class='noborder'></td><td class='noborder'></td><td>" + getArtZahlung(pdfRow.row) + "</td><td></td><td></td><td class='col-right'>" + pdfRow.value.ToString("0.00") + "</td><td class='col-right'></td><td>" + checkSKRValue(pdfRow.row) + "</td></tr>";
                    }
                    else if (pdfRow.typeBuchung == 9)
                    {
                        // Tax rows (type 9) are shown and summed with their sign flipped.
                        differenzvalue += -1.0 * pdfRow.value;
                        html = html + "<tr><td class='noborder'></td><td class='noborder'></td><td class='noborder'></td><td>" + getArtZahlung(pdfRow.row) + "</td><td></td><td></td><td class='col-right'></td><td class='col-right'>" + (-1.0 * pdfRow.value).ToString("0.00") + "</td><td>" + checkSKRValue(pdfRow.row) + "</td></tr>";
                    }
                    else
                    {
                        differenzvalue += pdfRow.value;
                        html = html + "<tr><td class='noborder'></td><td class='noborder'></td><td class='noborder'></td><td>" + getArtZahlung(pdfRow.row) + "</td><td></td><td></td><td class='col-right'></td><td class='col-right'>" + pdfRow.value.ToString("0.00") + "</td><td>" + checkSKRValue(pdfRow.row) + "</td></tr>";
                    }
                }
            }

            // Remainder of the order = belegValue + gsOhneRechnungSum - gutschriftvalue - paidSum + gsOhneRechnungSum. Here gsOhneRechnungSum
            // holds this order's credits without invoice, and paidSum holds every matched row, those
            // credits included. Example: invoice 100, no credit note, one payment of 80 gives paidSum
            // = 80, gsOhneRechnungSum = 0 and a remainder of 20, shown as Rest-OP -20.
            double restBetrag = belegValue + gsOhneRechnungSum - s.gutschriftvalue - (paidSum + gsOhneRechnungSum * -1.0);
            orderAmountSum += belegValue;
            // Only order payment rows with a positive remainder get a Rest-OP line. Subtracting it
            // leaves the settled amount in orderAmountSum. Example: invoice 100 and payment 80 add
            // 100, then subtract 20, giving 80.
            if (s.typeBuchung == 0 && restBetrag.ToString("0.00") != "0,00" && restBetrag > 0.0)
            {
                html += $"<tr><td class='noborder'></td><td class='noborder'></td><td class='noborder'></td><td>Rest-OP</td><td class='col-right'>{(restBetrag * -1.0).ToString("0.00")}</td><td></td><td class='col-right'></td><td class='col-right'></td><td></td></tr>";
                orderAmountSum -= restBetrag;
            }
            return html;
        }

        /// <summary>
        /// Builds the HTML for the PDF: a style block, then the reconciliation sheet
        /// (Abstimmungsbeleg), a page break, then the booking list (Buchungsliste). It resets the
        /// shared sums first, so each export starts from zero. It relies on lbl_startsaldo,
        /// endSaldo, pdfRows and the list items from the last getExportData.
        /// </summary>
        public string BodyContent()
        {
            orderAmountSum = 0.0;
            differenzvalue = 0.0;
            skontovalue = 0.0;
            restOP = 0.0;
            // Parses the label text that getExportData wrote, using the same current culture.
            double startSaldo = double.Parse(lbl_startsaldo.Text);
            string abstimmungHtml = "";
            string spacerHtml = "<p>&nbsp;</p>";
            string styleHtml = "<style type='text/css'>.col-right{ text-align:right;}.border tr td {     border:1px solid black;font-size:8pt;    padding-left:5px;padding-right:5px;padding-top:3px;padding-bottom:3px;  }.font10 { font-size:10pt;} .ptop15 { padding-top:15px;}.noborder {border:0 !important;} </style>";
            string buchungslisteHtml = "";
            buchungslisteHtml += getHead("Buchungsliste");
            double opBetragSum = 0.0;
            double num3 = 0.0;
            double bankPositiveSum = 0.0;
            double bankNegativeSum = 0.0;
            buchungslisteHtml = buchungslisteHtml + spacerHtml + "<table cellpadding='2' cellspacing='0' width='100%' class='border font10 ptop15'>";
            buchungslisteHtml += "<tr><td>KundenNr</td><td>Name</td><td>BelegNr</td><td>BelegDat.</td><td>OP-Betrag</td><td>Bank</td><td>Skonto</td><td>Differenz</td><td>Konto</td></tr>";
            double unprocessedSum = 0.0;
            double nonOrderDifferenz = 0.0;
            foreach (BetterListViewItem listItem in betterListView1.Items)
            {
                pdfRow pdfRow = (pdfRow)listItem.Tag;
                try
                {
                    opBetragSum = opBetragSum + pdfRow.belegValue - pdfRow.gutschriftvalue;
                }
                catch
                {
                }
                try
                {
                    double value = pdfRow.value;
                    // Only payments linked to an order with type 0 count into the Bank total,
                    // split by sign. Rows that are neither discount (2) nor tax (9) go to
                    // nonOrderDifferenz.
                    if (pdfRow.kBestellung > 0 && pdfRow.typeBuchung == 0)
                    {
                        if (value > 0.0)
                        {
                            bankPositiveSum += value;
                        }
                        else if (value < 0.0)
                        {
                            bankNegativeSum += value;
                        }
                    }
                    else if (pdfRow.typeBuchung != 2 && pdfRow.typeBuchung != 9)
                    {
                        nonOrderDifferenz += value;
                    }
                }
                catch
                {
                }
                num3 += bankPositiveSum + bankNegativeSum;
                // Only rows with no type or type 0 start a detail block. Discount, tax and other
                // allocation rows of the same order are printed inside that block by
                // getPaymentDetail.
                if (pdfRow.row.IsNull("typeBuchung") || pdfRow.row["typeBuchung"].ToString() == "0")
                {
                    buchungslisteHtml += getPaymentDetail(pdfRow, pdfRow.row);
                }
            }
            // Differenz total = non-order rows (nonOrderDifferenz) plus the differences collected per order in
            // getPaymentDetail.
            buchungslisteHtml = buchungslisteHtml + "<tr><td></td><td></td><td></td><td>Gesamt</td><td class='col-right'>" + orderAmountSum.ToString("F2") + "</td><td  class='col-right'>" + (bankPositiveSum + bankNegativeSum).ToString("0.00") + "</td><td class='col-right'>" + skontovalue.ToString("F2") + "</td><td class='col-right'>" + (nonOrderDifferenz + differenzvalue).ToString("F2") + "</td><td></td></tr>";
            buchungslisteHtml += "</table>";
            abstimmungHtml += getHead("Abstimmungsbeleg");
            abstimmungHtml = abstimmungHtml + spacerHtml + "<table><tr><td width='100px'></td><td width='400px'><table style='left:150px' class='border ptop15' cellpadding='2' cellspacing='0'> <tr><td style='border:1px solid black'>Bezeichnung</td><td style='border:1px solid black'>Konto</td><td style='border:1px solid black'>Eingang</td><td style='border:1px solid black'>Ausgang</td> </tr>";
            // Groups rows by the pair (SKR, invoice year). Distinct relies on SkrYearKey's
            // equality, and the groups are sorted by SKR text.
            List<SkrYearKey<string, string>> skrYearKeys = pdfRows.Select((pdfRow x) => new SkrYearKey<string, string>(x.SKR, x.rechnungsJahr)).Distinct().OrderBy((SkrYearKey<string, string> x) => x.SKR)
                .ToList();
            double summeAusgang = 0.0;
            double summeEingang = 0.0;
            foreach (SkrYearKey<string, string> skrYearKey in skrYearKeys)
            {
                double ausgang = 0.0;
                double eingang = 0.0;
                double steuererstattung = 0.0;
                pdfRow lastGroupRow = null;
                foreach (pdfRow groupRow in pdfRows.FindAll((pdfRow x) => x.SKR == skrYearKey.SKR && x.rechnungsJahr == skrYearKey.rechnungsJahr))
                {
                    // Discount and tax rows go to Ausgang with their sign flipped. Other rows go
                    // to Eingang or Ausgang by the sign of their value.
                    if (groupRow.typeBuchung == 2)
                    {
                        ausgang += groupRow.value * -1.0;
                    }
                    else if (groupRow.typeBuchung == 9)
                    {
                        steuererstattung += groupRow.value;
                        ausgang += groupRow.value * -1.0;
                    }
                    else if (groupRow.value > 0.0)
                    {
                        if (groupRow.typeBuchung == 0)
                        {
                            bool takeBelegValue = false;
                            // For an order payment with a discount, the invoice amount is taken
                            // when payment plus discount equals it, or when it falls short but the
                            // order has a credit row. Otherwise, payment plus discount is taken.
                            // Example: invoice 100, paid 97, discount 3 gives 100; paid 90,
                            // discount 3, no credit row gives 93.
                            if (groupRow.skontovalue > 0.0)
                            {
                                if (groupRow.value + groupRow.skontovalue < groupRow.belegValue)
                                {
                                    if (pdfRows.FindAll((pdfRow x) => x.kBestellung == groupRow.kBestellung && x.typeBuchung == typeBuchungGSOhneRechnung).Count > 0)
                                    {
                                        takeBelegValue = true;
                                    }
                                }
                                else if (groupRow.value + groupRow.skontovalue == groupRow.belegValue)
                                {
                                    takeBelegValue = true;
                                }
                            }
                            if (takeBelegValue)
                            {
                                eingang += groupRow.belegValue;
                            }
                            else
                            {
                                eingang += groupRow.value;
                                if (groupRow.skontovalue > 0.0)
                                {
                                    eingang += groupRow.skontovalue;
                                }
                            }
                        }
                        else
                        {
                            eingang += groupRow.value;
                        }
                    }
                    else if (groupRow.value < 0.0)
                    {
                        ausgang += groupRow.value;
                    }
                    lastGroupRow = groupRow;
                }
                // The label and SKR of the last row in a group stand for the whole group line, and
                // "!REMOVE!" is blanked in the display.
                if (lastGroupRow != null)
                {
                    summeAusgang += ausgang;
                    summeEingang += eingang;
                    if (lastGroupRow.SKR == "!REMOVE!")
                    {
                        unprocessedSum += ausgang + eingang;
                    }
                    abstimmungHtml = abstimmungHtml + "<tr><td style='border:1px solid black'>" + getArtZahlung(lastGroupRow.row) + "</td><td>" + lastGroupRow.SKR.Replace("!REMOVE!", "") + "</td><td class='col-right' style='border:1px solid black'>" + eingang.ToString("0.00") + "</td><td class='col-right' style='border:1px solid black'>" + ausgang.ToString("0.00") + "</td></tr>";
                }
            }
            abstimmungHtml = abstimmungHtml + "<tr><td style='border:1px solid black'>Gesamt</td><td></td><td  class='col-right' style='border:1px solid black'>" + summeEingang.ToString("0.00") + "</td><td   class='col-right' style='border:1px solid black'>" + summeAusgang.ToString("0.00") + "</td></tr>";
            // Kontrollsumme is the stored end balance minus start + Eingang + Ausgang. Example:
            // start 1000, Eingang 300, Ausgang -120 gives 1180, so a stored 1180 prints 0.00.
            double expectedEndSaldo = startSaldo + (summeEingang + summeAusgang);
            abstimmungHtml = abstimmungHtml + "</table></td></tr></table><table><tr><td width='200px'></td><td><p><table style='padding-left:300px;font-size:10pt'><tr><td><b>Anfangssaldo</b></td><td class='col-right'><b>" + lbl_startsaldo.Text + "</b></td> </tr> <tr><td>Summe Eingang</td> <td class='col-right'>" + summeEingang.ToString("F2") + "</td> </tr><tr> <td>Summe Ausgang</td> <td class='col-right'>" + summeAusgang.ToString("F2") + "</td> </tr> <tr> <td><b>Endsaldo</b></td>  <td class='col-right'><b>" + endSaldo.ToString("F2") + "</b></td></tr> <tr> <td>Kontrollsumme</td><td class='col-right'>" + (endSaldo - expectedEndSaldo).ToString("F2") + "</td></tr></table></p></td></tr></table>";
            abstimmungHtml += "<div style=\"page-break-before:always\">&nbsp;</div>";
            return styleHtml + abstimmungHtml + buchungslisteHtml;
        }

        public static string getPDFHeader(int pagenumber)
        {
            return "<html><head></head><body>NOO " + pagenumber + "....</body></html>";
        }

        /// <summary>
        /// BodyContent runs before the save dialog opens, so it runs even if the user cancels. The
        /// finished file is opened with Process.Start, and any exception is shown as two messages.
        /// </summary>
        private void pDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string contentsHtml = "<html><head></head><body>" + BodyContent() + "</body></html>";
                string headerHtml = "<html><head></head><body>x</body></html>";
                string footerHtml = "<html><head></head><body>ljd</body></html>";
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = "Zahlungsdaten-" + this.cbx_konten.Text + "-" + dateTimePicker1.Value.ToString("yyyyMMdd");
                saveFileDialog.Filter = "PDF-Datei |*.pdf";
                if (DialogResult.OK == saveFileDialog.ShowDialog())
                {
                    string fileName = saveFileDialog.FileName;
                    byte[] pdf = GetPDF(contentsHtml, headerHtml, footerHtml);
                    File.WriteAllBytes(fileName, pdf);
                    System.Diagnostics.Process.Start(fileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Exportieren");
                MessageBox.Show(ex.ToString());
            }
        }

        public Document getHeader(Document input, string text)
        {
            return input;
        }

        /// <summary>
        /// Renders the content HTML to an A4 PDF in memory, with 40-point margins on the left,
        /// right and top and 120 at the bottom. The header and footer HTML are parsed into element
        /// lists first and passed to HeaderFooter as the writer's page event. Only then is the
        /// content parsed.
        /// </summary>
        public byte[] GetPDF(string contentsHtml, string headerHtml, string footerHtml)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (Document document = new Document(PageSize.A4, 40f, 40f, 40f, 120f))
                {
                    using (PdfWriter pdfWriter = PdfWriter.GetInstance(document, memoryStream))
                    {
                        document.Open();
                        HtmlElementHandler headerHandler = new HtmlElementHandler();
                        HtmlElementHandler footerHandler = new HtmlElementHandler();
                        // "$###$" is replaced with document.PageNumber once, at this point, before
                        // any content is written.
                        XMLWorkerHelper.GetInstance().ParseXHtml(headerHandler, new StringReader(headerHtml.Replace("$###$", document.PageNumber.ToString())));
                        XMLWorkerHelper.GetInstance().ParseXHtml(footerHandler, new StringReader(footerHtml.Replace("$###$", document.PageNumber.ToString())));
                        pdfWriter.PageEvent = new HeaderFooter(headerHandler.GetElements(), footerHandler.GetElements());
                        using (StringReader contentReader = new StringReader(contentsHtml))
                        {
                            // ParseXHtml needs well-formed XHTML, so the strings built by
                            // BodyContent must stay parseable.
                            XMLWorkerHelper.GetInstance().ParseXHtml(pdfWriter, document, contentReader);
                        }
                        document.Close();
                    }
                }
                // MemoryStream.ToArray still returns the data after the stream has been closed,
                // which closing the document and writer may do.
                return memoryStream.ToArray();
            }
        }

        private double getOverAllPost(string kbestellung, string kUmsatz)
        {
            double betragSum = 0.0;
            foreach (DataRow row in exportResultSet.Rows)
            {
                if (row["kBestellung"].ToString() == kbestellung && kUmsatz == row["kUmsatz"].ToString())
                {
                    betragSum += double.Parse(row["buchungsBetrag"].ToString());
                }
            }
            return betragSum;
        }
    }
}
