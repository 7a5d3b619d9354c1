/*
 * Helpers that run SQL through the db instance dbconn against the mandant database
 * (userClass.mandDB) and a fixed shared database: reading plugin settings and creating them on
 * first read, setting or lifting a dunning stop with an optional reset date, logging scores,
 * prefixing customer notes, plus sending mail over SMTP. Most statements are built as strings,
 * with text values passed through escapeSql and numeric ids through sqlNumber before
 * concatenation. A bad id makes sqlNumber throw while the string is still being built, so
 * setzeMahnstopp and insertScoreInDB then run nothing, whereas mail and note errors are caught and
 * shown in a message box.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web.Services;
using System.Windows.Forms;
using Ionic.Zip;
using System.IO;
using System.Globalization;
using Limilabs.Mail;
using Limilabs.Mail.Headers;


namespace RenlaZo
{
    public class tools
    {
        public db dbconn = new db();
        public externDLL JTLExternDLL = new externDLL();

        /// <summary>
        /// Chooses what a dunning stop applies to; the cast value (kunde 0, auftrag 1) is stored as
        /// kArt in the reset table.
        /// </summary>
        public enum mahnstopp
        {
            kunde,
            auftrag
        } 

        /// <summary>
        /// Doubles single quotes so the value stays one SQL string literal, e.g. O'Neil -&gt;
        /// O''Neil; null becomes the empty string.
        /// </summary>
        private static string escapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts only an optionally signed whole number within long range after trimming
        /// whitespace, and returns its invariant text, e.g. " 42 " -&gt; "42"; null, decimals,
        /// separators or overflow throw ArgumentException.
        /// </summary>
        private static string sqlNumber(string value)
        {
            long number;
            if (value == null || !long.TryParse(value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
            {
                throw new ArgumentException("Ungültiger numerischer Wert: " + value);
            }
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the stored value for key and plugin; when no row exists it inserts one holding
        /// standard and returns standard, so later calls read that row back.
        /// </summary>
        public string getPluginValue(string key, string standard = "0", string plugin = "TorveZo")
        {
            // Built up front but executed only on the missing-row branch.
            string insertCommand = "use eazybusiness; INSERT INTO [dbo].[belmefenPlugins] ([cPluginName],[cPluginKey],[cPluginValue]) " +
                " VALUES ('" + escapeSql(plugin) + "','" + escapeSql(key) + "','" + escapeSql(standard) + "')"
                ;
            string value = "";
            // One or more matching rows count as present; only zero rows (or a failed count) fall
            // to the insert branch, which adds the row and returns the default.
            string count = dbconn.getSingleSQLResult("use eazybusiness; select count(cPluginName) from dbo.belmefenPlugins where cPluginKey = '" + escapeSql(key) + "' and cPluginName = '" + escapeSql(plugin) + "'");
            if (count != "0" && count != "")
            {
                value = dbconn.getSingleSQLResult("use eazybusiness; select cPluginValue from dbo.belmefenPlugins where "+
                    "cPluginKey = '" + escapeSql(key) + "' and cPluginName = '" + escapeSql(plugin) + "'");
            }
            else
            {
                dbconn.insertSQL(insertCommand);
                return standard;
            }

            return value;
        }
        /// <summary>
        /// Only updates an existing row; for a key that has never been read through getPluginValue
        /// no row matches and nothing is stored.
        /// </summary>
        public void setPluginValue(string key, string value, string plugin = "TorveZo")
        {

            dbconn.insertSQL("use eazybusiness; update dbo.belmefenPlugins set cPluginValue = '" + escapeSql(value) + "' where cPluginName = '" + escapeSql(plugin) + "' and cPluginKey = '" + escapeSql(key) + "'");


        }
        /// <summary>
        /// Builds a single batch that sets the dunning stop to lvl (0 lifts it) on an invoice or a
        /// customer, first deletes pending reset rows of that kind, and adds a new reset row dated
        /// datum only when setzedatum is true and lvl is above 0; the batch runs in one insertSQL
        /// call, then a log entry is written.
        /// </summary>
        public void setzeMahnstopp(mahnstopp art, int lvl,bool setzedatum, DateTime datum, string kRechnung, string kKunde)
        {
            string string_insertcommand = "use " + userClass.mandDB;
            //IN DB MANDANTENINDIPENDENT SPEICHER
           string logmsg = "Mahnstop ";
            if (art == mahnstopp.auftrag)
            {
                logmsg += "Auftrag ";
                string_insertcommand += "; update dbo.trechnung set nMahnstop = " + lvl.ToString() + " where kRechnung = " + sqlNumber(kRechnung) + "";
                // Deleting before any insert means repeated calls replace this invoice's reset row
                // instead of adding more, and lifting the stop also drops its pending reset.
                string_insertcommand = string_insertcommand + " delete from eazybusiness.dbo.belmefenResetMahnstopp where kArt = "+((int)mahnstopp.auftrag).ToString()+" and kRechnung = " + sqlNumber(kRechnung) + "";
                if (setzedatum && lvl > 0)
                {
                    string_insertcommand =
                        string_insertcommand + " INSERT INTO eazybusiness.[dbo].[belmefenResetMahnstopp] " +
                        "([kMandant]  " +
                        ",[kRechnung]    " +
                        ",[kKunde]    " +
                        ",[kArt]   " +
                        ",[dReset])   VALUES      ( "
                        ;
                    // The date goes in through ToString() and is read back by CONVERT style 104
                    // (day.month.year), so the current culture must render DateTime in that dotted
                    // day-first form.
                    string_insertcommand = string_insertcommand + " " + userClass.mandID.ToString() + " ," + sqlNumber(kRechnung) + "," + sqlNumber(kKunde) 
                        + ","+((int)mahnstopp.auftrag).ToString()+",CONVERT(datetime,'" + datum.ToString() + "',104))";
                   }
            }
            else
            {
                // Customer branch: removes every pending reset row of kind kunde for this kKunde,
                // whatever invoice it names.
                string_insertcommand += " delete from eazybusiness.dbo.belmefenResetMahnstopp where kArt = "+((int)mahnstopp.kunde).ToString()+" and kKunde = " + sqlNumber(kKunde) + "";
                if (Core.WawiVersionIsGreater("1.3.20.1"))
                {
                    string_insertcommand += " declare @mahnStop type_spkundeUpdate; ";
                    string_insertcommand = string_insertcommand + "insert into @mahnStop (kKunde,nMahnstopp) values (" + sqlNumber(kKunde) + "," + lvl.ToString() + ");";
                    string_insertcommand = string_insertcommand + " exec Kunde.spKundeUpdate @mahnStop," + userClass.userID;
                }
                else
                {
                    logmsg += "Kunde ";
                    string_insertcommand = string_insertcommand + " update dbo.tKunde set nMahnstopp = " + lvl.ToString() + " where kKunde = " + sqlNumber(kKunde) + "";
                }
                if (setzedatum && lvl>0)
                {
                    string_insertcommand =
                        string_insertcommand + " INSERT INTO eazybusiness.[dbo].[belmefenResetMahnstopp] " +
                        "([kMandant]  " +
                        ",[kRechnung]    " +
                        ",[kKunde]    " +
                        ",[kArt]   " +
                        ",[dReset])   VALUES      ( "
                        ;
                    // kRechnung still passes sqlNumber here, so it must be a valid integer even
                    // for a customer stop; kArt is written as 0.
                    string_insertcommand = string_insertcommand + " " + userClass.mandID.ToString() + " ," + sqlNumber(kRechnung) + "," + sqlNumber(kKunde)
                        + "," + ((int)mahnstopp.kunde).ToString() + ",CONVERT(datetime,'" + datum.ToString() + "',104))";
                }
            }
            // For an invoice stop with lvl 2 the log text becomes "Mahnstop Auftrag gesetzt"; with
            // lvl 0 it ends in "aufgehoben".
            if (lvl > 0)
            {
                logmsg += "gesetzt";
            }
            else
            {
                logmsg += "aufgehoben";
            }
            dbconn.insertSQL(string_insertcommand);
            // The log entry is keyed by kRechnung for both kinds of stop.
            dbconn.insertLogBuchMandant("Mahnstop", kRechnung, logmsg, "1");
        }
        /// <summary>
        /// Connects to a fixed SMTP host on port 25, logs in through UseBestLogin, and sends one
        /// message carrying both an HTML part (mailtext) and a plain-text part (mailplain); a
        /// failure in connect, login or send only shows a message box.
        /// </summary>
        public void sendmailfromBELMEFEN(string rcpt, string from, string subject, string mailtext, string mailplain)
        {
            string smtpServer = "mail.mailer.example";
            int port = 25;
            string autentification = "zahlungserinnerung@mailer.example";
            string password = "<SMTP_PASSWORD>";
            bool teststring = false;
            try
            {
                // The using block disposes the client even when connect, login or send throws.
                using (var smtp = new Limilabs.Client.SMTP.Smtp())
                {
                    smtp.Connect(smtpServer, port);
                    smtp.UseBestLogin(autentification, password);
                    IMail email = new MailBuilder()
                        {
                            Text = mailplain,
                            Html = mailtext,
                            Subject = subject,
                            From = { new MailBox(from) },
                            To = { new MailBox(rcpt) }
                        }.Create();
                    if (!teststring)
                    {
                        smtp.SendMessage(email);
                        smtp.Close();

                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
          
        }

        /// <summary>
        /// Appends one row to the score log in the shared database for the current mandant and
        /// firm; kBestellung, art, id, cHide and kKunde must be integers for sqlNumber, while the
        /// other values are stored as quoted text.
        /// </summary>
        public void insertScoreInDB(string kBestellung, string scorebereich = "0", string scorewert = "0", string art = "0", string bewertung = ":delete", string cNachb = "Nein", string id = "0",string cHide = "1", string kKunde="0")
        {
            string string_insertcommand = "";
            string_insertcommand = "INSERT INTO [eazybusiness].[dbo].[belmefenBoniLog] ";
            string_insertcommand += " ([kMandant] ";
            string_insertcommand += "  ,[kFirma] ";
            string_insertcommand += "  ,[kBestellung] ";
            string_insertcommand += " ,[cScorebereich] ";
            string_insertcommand += "  ,[cScorewert] ";
            string_insertcommand += "  ,[cArt] ";
            string_insertcommand += "  ,[cBewertung] ";
            string_insertcommand += "  ,[cNachbehandlung] ";
            string_insertcommand += "   ,[cNachbehandlungID],[cHide],[kKunde]) ";
            string_insertcommand += "  VALUES ";
            string_insertcommand += "          (" + userClass.mandID.ToString() + " ";
            // userClass.kFirma is concatenated as it stands, so it must already be valid numeric
            // SQL text.
            string_insertcommand += "    ," + userClass.kFirma + " ";

            string_insertcommand += "    ," + sqlNumber(kBestellung) + " ";
            string_insertcommand += "    ,'" + escapeSql(scorebereich) + "' ";
            string_insertcommand += "    ,'" + escapeSql(scorewert) + "' ";
            string_insertcommand += "    ," + sqlNumber(art) + " ";
            string_insertcommand += "    ,'" + escapeSql(bewertung) + "' ";
            string_insertcommand += "    ,'" + escapeSql(cNachb) + "' ";
            string_insertcommand += "    ," + sqlNumber(id) + "," + sqlNumber(cHide) + "," + sqlNumber(kKunde) + ") ";
            dbconn.insertSQL(string_insertcommand);
        }

        /// <summary>
        /// For each matching score-log row of the order (cNachbehandlung 'Nein', current firm and
        /// mandant), puts Text framed by marker lines in front of the customer's note and writes it
        /// back through insertSQL while the reader is still open.
        /// </summary>
        public void updateAnmerkungKunde(string kBestellung, string Text)
        {
            try
            {
                string query = "";
                SqlConnection connection = new SqlConnection(dbconn.stringbuilder());
                SqlCommand myCommand = new SqlCommand();
                query += " use " + userClass.mandDB + " ; ";

                query += " SELECT     tkunde.cAnmerkung, belmefenBoniLog.cScorewert, belmefenBoniLog.cScorebereich, belmefenBoniLog.cBewertung,tkunde.kKunde,tkunde.cKundenNr ";
                // Because the WHERE clause filters on tbestellung and tkunde is inner-joined, only
                // log rows with a matching order and customer come back, despite the RIGHT JOIN.
                query += " FROM         tbestellung RIGHT JOIN  ";
                query += "      eazybusiness.dbo.belmefenBoniLog ON tbestellung.kBestellung = eazybusiness.dbo.belmefenBoniLog.kBestellung INNER JOIN  ";
                query += "       tkunde ON tbestellung.tKunde_kKunde = tkunde.kKunde  ";
                query += " WHERE     (tbestellung.kBestellung = @kBestellung) AND eazybusiness.dbo.belmefenBoniLog.cNachbehandlung = 'Nein' " +
                    "AND eazybusiness.dbo.belmefenBoniLog.kFirma = " + userClass.kFirma + "  AND eazybusiness.dbo.belmefenBoniLog.kMandant = " + userClass.mandID.ToString();



                myCommand.CommandText = query;
                myCommand.CommandType = CommandType.Text;
                // Unlike the other statements here, the order id is bound as a parameter; null
                // becomes DBNull, which matches no rows.
                myCommand.Parameters.AddWithValue("@kBestellung", (object)kBestellung ?? DBNull.Value);
                myCommand.Connection = connection;
                connection.Open();
                SqlDataReader myReader = myCommand.ExecuteReader();
                string insert = "";
                string kKunde = "";
                // Runs once per matching log row, so an order with two such rows gets two update
                // statements for its customer.
                while (myReader.Read())
                {
                    string anmerkung = myReader[0].ToString();
                    string checkword = "-------------Anmerkung TorveZo----------------";
                    string[] anmerkungarr = anmerkung.Split(new string[] {checkword },StringSplitOptions.None);
                    kKunde = myReader[4].ToString();
                      // For Text "x" and an old note "y" the result is four CRLF-separated lines:
                      // marker, x, marker, y.
                      insert = checkword + "\r\n" + Text + "\r\n" + checkword + "\r\n" + anmerkung;
                    string query2 = "use " + userClass.mandDB + " ; UPDATE dbo.tkunde set cAnmerkung = '" + escapeSql(insert) + "' where kKunde = " + sqlNumber(kKunde);
                    dbconn.insertSQL(query2);
                }
                myReader.Close();
                connection.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        public void updateAnmerkungAuftrag(string kBestellung, string Text)
        {

        }
    }
}
