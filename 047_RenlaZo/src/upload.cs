/*
 * Turns one invoice from the mandant database into a reminder, dunning, collection or print order,
 * and also builds the list of invoices that are due for such a step. Every order method starts
 * with getAuftragPos, whose 31-column UNION result is used twice: it is serialized into
 * semicolon-separated UTF-8 bytes for the VOPservice web service, and it is stored row by row
 * through fillSave. After an accepted order the methods follow a fixed sequence:
 * setBELMEFENAuftrag replaces the status snapshot, fillSave stores the bookings, insertMahnstufe
 * or _updateMahnstufe records the reminder stage, and sperreKunde may lock the customer. Tenant
 * database, company, user, stage numbers, deadlines and fees come from the static userClass and
 * Core settings. SQL runs either through the shared dbconn helper or through short-lived
 * SqlConnections that each method opens and closes itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Xml;

using RenlaZo.templates;
using Limilabs.Client;
using Limilabs.Client.SMTP;
using Limilabs.Mail;
using Limilabs.Mail.Headers;

using XMLVOP;

using Configuration = RenlaZo.Configuration;

namespace RenlaZo
{
    /// <summary>
    /// Keeps only the sort settings and two helpers as instance state; tenant, company and user are
    /// read from userClass on every call, so results depend on whatever userClass holds at that
    /// moment.
    /// </summary>
    public class upload
    {
        /// <summary>
        /// Selects the fee that insertMahnstufe writes: inkasso charges userClass.JTLgebMahnung,
        /// mahnservice charges userClass.JTLgebZahlungsErrinerung and zahlungserinnerung writes
        /// 0.0.
        /// </summary>
        public enum auftragArt
        {
            inkasso = 0,
            zahlungserinnerung = 1,
            mahnservice = 2
        }

        /// <summary>
        /// Shared helper that supplies the connection string (stringbuilder) and runs batches,
        /// single-value queries and the log-book and exception writes for the methods below.
        /// </summary>
        public db dbconn = new db();

        /// <summary>
        /// Decides through rgExportAllowed() whether invoice documents are exported, and fetches or
        /// checks those PDFs; the same flag is also sent to the web service as the text "True" or
        /// "False".
        /// </summary>
        public rgExport export = new rgExport();

        /// <summary>
        /// Column alias that getVorschlagListe inserts verbatim into its ORDER BY. The default is
        /// the raw creation datetime, so the list sorts chronologically rather than by the
        /// dd.mm.yyyy text column dErstellt.
        /// </summary>
        public string sqlOrderBack = "dErstelltSort";

        public string sqlOrderCurrent = "";

        /// <summary>
        /// Direction that is appended after sqlOrderBack. It is inserted as raw SQL, so it must be
        /// ASC or DESC.
        /// </summary>
        public string sqlOrderRichtung = "ASC";

        /// <summary>
        /// Places a collection order for one invoice. kvopArt "1" is forwarded to document export,
        /// and reminder fee rows are added to the upload only when userClass.useJTLMahnstufen is
        /// set. The result carries the amount and invoice number on success, or isError with a
        /// message.
        /// </summary>
        public auftragError inAuftrag(string kRechnung, bool worker = false, bool AGB_ACCEPTED = false)
        {
            var ausgabe = new auftragError();
            ausgabe.isError = false;

            // Without the MahnungErstellen right nothing is loaded or sent, and the caller gets an
            // error result straight away.
            if (!userClass.JTLUserRechte.GetRecht(JtlRechte.Rechte.MahnungErstellen))
            {
                ausgabe.isError = true;
                ausgabe.errMsg = "Keine Berechtigung ( Mahnung erstellen ) ";
                return ausgabe;
            }

            //hole rechnung mit positionen aus jtl db
            var _belmefenLogin = userClass.belmefenLoginData[userClass.kFirma];
            // Loads every booking of the invoice as a table, together with its CSV bytes and row
            // count. If loading fails, the whole branch below is skipped and the result is
            // returned exactly as it was initialized, so it has isError false.
            auftragUploadData opaArray =
                getAuftragPos(kRechnung, userClass.kFirma, userClass.mandID.ToString(), "1", userClass.useJTLMahnstufen);



            if (!opaArray.error.isError)
            {
                try
                {
                    // Amount and invoice number are read from the row at index 1 of a UNION result
                    // that has no ORDER BY. A result with fewer than two rows throws here and ends
                    // in the catch below. decimal.Parse uses the current culture, which matches
                    // how ToString rendered the value.
                    ausgabe.betrag = decimal.Parse(opaArray.sqlRS.Rows[1]["Betrag"].ToString());
                    ausgabe.cRechnungsNr = opaArray.sqlRS.Rows[1][2].ToString();
                    // A new service proxy is created on every call. Its credentials come from
                    // belmefenLoginData for the current company; a missing entry would already
                    // have thrown before the query ran.
                    RenlaZo.ws.VOPservice belmefenService = new RenlaZo.ws.VOPservice();

                    var auftragRückgabe = new RenlaZo.ws.auftragArray();
                    // Sends the CSV bytes with the row count as checksum and the export flag as
                    // text. The status string of the reply decides which of the three branches
                    // runs.
                    auftragRückgabe =
                        belmefenService.NewInkasso(_belmefenLogin.user, _belmefenLogin.authCode, opaArray.csvArray, opaArray.checksum,
                            kRechnung, export.rgExportAllowed().ToString());

                    // Duplicate is handled exactly like ValidOrder, so for an invoice the service
                    // already knows, the local steps run again: the status row is replaced, while
                    // detail rows and reminder rows are inserted anew.
                    if (auftragRückgabe.status == "ValidOrder" || auftragRückgabe.status == "Duplicate")
                    {
                        // Status 95 marks a collection order in belmefenAuftrag, and nMandart "1"
                        // (below 2) also resets the belmefenStatus row. getVorschlagListe filters
                        // on these status values, for example art "2" hides invoices whose order
                        // status is at least 50.
                        setBELMEFENAuftrag(kRechnung, "95", "1");
                        // Every row is offered to fillSave, which keeps only Rechnung, Zahlung,
                        // Korrektur and Gutschein rows. Columns 1, 3, 27, 28, 2 and 29 carry type,
                        // date, amount, booking key, document number and credit-note number.
                        foreach(DataRow row in opaArray.sqlRS.Rows)
                        {
                            this.fillSave(userClass.mandID.ToString(), userClass.kFirma, kRechnung, row[1].ToString(), row[3].ToString(), row[27].ToString(), row[28].ToString(), row[2].ToString(), row[29].ToString());
                        }                       
                            // Log level "0" marks the success entry; the unknown-response branch
                            // below writes level "10".
                            dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Inkasso",
                            userClass.kFirma, kRechnung,
                            "Inkasso beauftragt", DateTime.Now.ToString(), "0");
                        // Records the new reminder stage with the Mahnung level, deadline and
                        // stage key. auftragArt.inkasso makes insertMahnstufe charge
                        // userClass.JTLgebMahnung as fee.
                        insertMahnstufe(kRechnung, userClass.userID, userClass.kFirma, "TorveZo Inkasso", userClass.JTLstufeMahnung, userClass.FristMahnung, userClass.JTLkeyMahnung,upload.auftragArt.inkasso);
                        // herkunft 2 identifies a collection order, and sperreKunde locks only
                        // when 2 is at least userClass.sperreAb. kRechnung and userClass.Sperre
                        // must be numeric, otherwise Convert throws into the catch below after
                        // everything above has already been written.
                        this.sperreKunde(Convert.ToInt32(kRechnung), Convert.ToInt32(userClass.Sperre), 2);
                    }
                    else if (auftragRückgabe.status == "Error")
                    {
                        // The service's own message is passed through to the caller. For a
                        // rejected order no status, details, reminder stage or lock are written.
                        ausgabe.isError = true;
                        ausgabe.errMsg = auftragRückgabe.statusmsg;
                    }
                    else
                    {
                        // Any other status is reported as an error and logged at level 10,
                        // together with the status and the reply's ErrorMsg.
                        ausgabe.isError = true;
                        ausgabe.errMsg = "Unknown Error" + auftragRückgabe.statusmsg;
                        dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Inkasso",
                            userClass.kFirma, kRechnung,
                            "unknown ws response " + auftragRückgabe.status + " " + auftragRückgabe.ErrorMsg,
                            DateTime.Now.ToString(), "10");
                    }
                }
                catch (System.Exception ex)
                {
                    // Every exception, whether from parsing, the network or SQL, becomes the same
                    // generic message for the caller. The details go to logExceptions, tagged with
                    // the method name and the invoice key.
                    ausgabe.isError = true;
                    ausgabe.errMsg = "Bitte Fehlerbericht versenden";
                    dbconn.logExceptions(ex, false, "inAuftrag", kRechnung);
                }
            }
            return ausgabe;
        }


        /// <summary>
        /// Places a print-service order (newDruckservice) for one invoice. Unlike the other order
        /// methods it checks no user right, and it loads bookings with kvopArt "0" and without fee
        /// rows. On success it only writes a log entry and leaves status, details, reminder stage
        /// and customer lock untouched.
        /// </summary>
        public auftragError rgAuftrag(string kRechnung, bool worker = false, bool AGB_ACCEPTED = false)
        {
            var ausgabe = new auftragError();
            ausgabe.isError = false;
            //hole rgAuftrag mit positionen aus jtl db
            var _belmefenLogin = userClass.belmefenLoginData[userClass.kFirma];

            auftragUploadData opaArray =
                getAuftragPos(kRechnung, userClass.kFirma, userClass.mandID.ToString(), "0");
            if (!opaArray.error.isError)
            {
                try
                {
                    // Same index-1 read as in inAuftrag; with fewer than two rows this throws into
                    // the catch below.
                    ausgabe.betrag = decimal.Parse(opaArray.sqlRS.Rows[1]["Betrag"].ToString());
                    ausgabe.cRechnungsNr = opaArray.sqlRS.Rows[1][2].ToString();

                    RenlaZo.ws.VOPservice belmefenService = new RenlaZo.ws.VOPservice();
                    var auftragRückgabe = new RenlaZo.ws.auftragArray();

                    

                    // The literal "3" and the empty last argument are fixed values sent to the
                    // service. The export flag travels as text, as in the other order calls.
                    auftragRückgabe = belmefenService.newDruckservice(_belmefenLogin.user, _belmefenLogin.authCode,
                        opaArray.csvArray, opaArray.checksum,
                        kRechnung, "3", export.rgExportAllowed().ToString(), "");
                    // ValidOrder and Duplicate both count as accepted, and both only produce the
                    // log entry below.
                    if (auftragRückgabe.status == "ValidOrder" || auftragRückgabe.status == "Duplicate")
                    {   
                        dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Rechnungsdruck",
                            userClass.kFirma, kRechnung,
                            "Mahnung beauftragt", DateTime.Now.ToString(), "0");
                    }
                    else if (auftragRückgabe.status == "Error")
                    {
                        ausgabe.isError = true;
                        ausgabe.errMsg = auftragRückgabe.statusmsg;
                    }
                    else
                    {
                        ausgabe.isError = true;
                        ausgabe.errMsg = "Unknown Error";
                        // An unknown response is logged at level 10 under the action
                        // Rechnungsdruck, and the caller only receives "Unknown Error".
                        dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Rechnungsdruck",
                            userClass.kFirma, kRechnung,
                            "unknown ws response " + auftragRückgabe.status,DateTime.Now.ToString(), "10");
                    }
                }
                catch (System.Exception ex)
                {
                    ausgabe.isError = true;
                    ausgabe.errMsg = "Bitte Fehlerbericht versenden";
                    // Exceptions are logged under the tag RGDRUCK, while the caller only sees the
                    // generic message.
                    dbconn.logExceptions(ex,false,"RGDRUCK",kRechnung);                   
                }
            }
            return ausgabe;
        }


        /// <summary>
        /// Places a dunning order (NewMahnung) for one invoice. It follows inAuftrag step for step,
        /// with these differences: no fee rows in the upload, status 55 with nMandart "0", the
        /// stage recorded with the payment-reminder settings and the mahnservice fee, and locking
        /// with herkunft 1.
        /// </summary>
        public auftragError maAuftrag(string kRechnung, bool worker = false, bool AGB_ACCEPTED = false)
        {
            var ausgabe = new auftragError();
            ausgabe.isError = false;

            if (!userClass.JTLUserRechte.GetRecht(JtlRechte.Rechte.MahnungErstellen))
            {
                ausgabe.isError = true;
                ausgabe.errMsg = "Keine Berechtigung ( Mahnung erstellen ) ";
                return ausgabe;
            }

            //hole rechnung mit positionen aus jtl db
            var _belmefenLogin = userClass.belmefenLoginData[userClass.kFirma];
            // kvopArt "1" goes to document export. getMahnkosten keeps its default false, so no
            // Mahnkosten row is uploaded.
            auftragUploadData opaArray =
                getAuftragPos(kRechnung, userClass.kFirma, userClass.mandID.ToString(), "1");
            if (!opaArray.error.isError)
            {
                try
                {
                    // With fewer than two result rows this index access throws, and the method
                    // ends in the catch below.
                    ausgabe.betrag = decimal.Parse(opaArray.sqlRS.Rows[1]["Betrag"].ToString());
                    ausgabe.cRechnungsNr = opaArray.sqlRS.Rows[1][2].ToString();

                    RenlaZo.ws.VOPservice belmefenService = new RenlaZo.ws.VOPservice();
                    var auftragRückgabe = new RenlaZo.ws.auftragArray();

                    auftragRückgabe = belmefenService.NewMahnung(_belmefenLogin.user, _belmefenLogin.authCode, opaArray.csvArray, opaArray.checksum,
                        kRechnung, export.rgExportAllowed().ToString());
                    // Duplicate is treated as success, so a repeated order replaces the status row
                    // and writes detail rows and a reminder row once more.
                    if (auftragRückgabe.status == "ValidOrder" || auftragRückgabe.status == "Duplicate")
                    {
                        // Status 55 marks a dunning order. With nMandart "0", which is below 2,
                        // the belmefenStatus row is replaced as well.
                        this.setBELMEFENAuftrag(kRechnung, "55", "0");
                        foreach (DataRow row in opaArray.sqlRS.Rows)
                        {
                            this.fillSave(userClass.mandID.ToString(), userClass.kFirma, kRechnung, row[1].ToString(), row[3].ToString(), row[27].ToString(), row[28].ToString(), row[2].ToString(), row[29].ToString());
                        }
                        dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Mahnung",
                            userClass.kFirma, kRechnung,
                            "Mahnung beauftragt", DateTime.Now.ToString(), "0");
                        // Uses the ZahlungsErrinerung stage, deadline and key.
                        // auftragArt.mahnservice makes insertMahnstufe charge
                        // userClass.JTLgebZahlungsErrinerung.
                        insertMahnstufe(kRechnung, userClass.userID, userClass.kFirma, "TorveZo Mahnung", userClass.JTLstufeZahlungsErrinerung, userClass.FristZahlungsErrinerung, userClass.JTLkeyZahlungsErrinerung,upload.auftragArt.mahnservice);
                        // herkunft 1 leads to a lock only when userClass.sperreAb is 1 or lower.
                        this.sperreKunde(Convert.ToInt32(kRechnung), Convert.ToInt32(userClass.Sperre), 1);
                    }
                    else if (auftragRückgabe.status == "Error")
                    {
                        ausgabe.isError = true;
                        ausgabe.errMsg = auftragRückgabe.statusmsg;
                    }
                    else
                    {
                        ausgabe.isError = true;
                        // Unlike inAuftrag, the status message is not appended to the caller's
                        // text; only the log entry below carries the status.
                        ausgabe.errMsg = "Unknown Error";
                        dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Mahnung",
                            userClass.kFirma, kRechnung,
                            "unknown ws response " + auftragRückgabe.status,
                            DateTime.Now.ToString(), "10");
                    }
                }
                catch (System.Exception ex)
                {
                    ausgabe.isError = true;
                    ausgabe.errMsg = "Bitte Fehlerbericht versenden";
                    dbconn.logExceptions(ex, false, "maAuftrag", kRechnung);
                }
            }
            return ausgabe;
        }

        /// <summary>
        /// Builds the SELECT that lists invoices due for the next step, but does not run it; art
        /// "0", "1" or "2" selects the stage. sqlfilter, whereZahlart and datesqlfilter are
        /// inserted as raw SQL conditions, mstopp caps the summed stop levels, and every excluded
        /// customer group becomes one more condition. The connection opened here serves only the
        /// deadline sub-queries.
        /// </summary>
        public string getVorschlagListe(string art, string sqlfilter, string whereZahlart, string datesqlfilter,
            string mstopp, bool worker = false, List<string> ausgeschlosseneKundenGruppe = null)
        {
            // Switches the global debug flag on at every call; any other code that reads
            // Core.debug sees it switched on from here on.
            Core.debug = true;

            // These fragments are spliced into the final query. mstufe filters the joined order
            // rows by status, queryMahnfrist tests the highest reminder stage in HAVING, and the
            // due date is fristDann plus dmahnung days.
            var mstufe = "";
            var mstufeString = "";
            var queryMahnfrist = "";
            var fristDann = "";
            var dmahnung = "";
            var cGPSR = "";

            //RMA
            var rmaEnabled = Core.RMA_ENABLED;
            

            // The connection is opened before it is known whether any sub-query will run, and it
            // is closed at the end in either case.
            var sqlConnection = new SqlConnection(dbconn.stringbuilder());
            var sqlCommand = new SqlCommand();
            sqlConnection.Open();
            // In worker runs with RMA enabled, only invoices whose order has no return status are
            // listed. The IS NULL test also keeps orders that have no return row at all, because
            // tRMRetoure is left-joined.
            if (worker && rmaEnabled)
                cGPSR = " and dbo.tRMRetoure.kRMStatus IS NULL ";



            // All stage logic depends on Core.neueJTLWawi. When it is false, mstufe, mstufeString,
            // queryMahnfrist, fristDann and dmahnung stay empty strings in the final SQL.
            if (Core.neueJTLWawi)
            {
                // Drops invoices whose invoice stop plus customer stop reaches mstopp. Example:
                // with mstopp "1", a customer stop of 1 alone removes the invoice from the list.
                mstufeString = "AND dbo.trechnung.nMahnstop + dbo.tkunde.nMahnstopp < " + mstopp;
                switch (art)
                {
                    // Payment-target stage. Any order row with status 30 or more hides the
                    // invoice, and only invoices without any reminder row (maximum stage IS NULL)
                    // qualify. They become due nZahlungsziel days after the invoice date; an
                    // invoice dated day D with nZahlungsziel 14 appears from D+15 on, because
                    // datediff must be above 0.
                    case "0":
                        mstufe = ">= 30";
                        queryMahnfrist = " IS NULL ";
                        fristDann = " dbo.trechnung.dErstellt ";
                        dmahnung = "dbo.trechnung.nZahlungsziel";
                        // With own stages enabled and a payment-target stage above the minimum
                        // stage, the list instead requires exactly that stage and counts
                        // FristZahlungsziel days from the reminder's creation date.
                        if (userClass.useJTLMahnstufen)
                        {
                            if (Convert.ToInt32(userClass.JTLstufeZahlungsziel) > Convert.ToInt32(userClass.JTLMinMahnstufe))
                            {
                                fristDann = "dbo.tZahlungsErinnerung.dErstellt ";
                                queryMahnfrist = " = " + userClass.JTLstufeZahlungsziel;
                                dmahnung = userClass.FristZahlungsziel;
                            }
                        }
                        break;
                    // Reminder stage. Order rows with status 49 or more hide the invoice, so an
                    // earlier payment-reminder order (status 39) does not. At least stage 1, or
                    // the configured stage, must exist, and FristZahlungsErrinerung days are
                    // counted from a reminder's creation date.
                    case "1":
                        mstufe = ">= 49";
                        queryMahnfrist = " >= 1 ";
                        if (userClass.useJTLMahnstufen)
                        {
                            queryMahnfrist = " >= " + userClass.JTLstufeZahlungsErrinerung;
                        }

                        fristDann = " dbo.tZahlungsErinnerung.dErstellt ";
                        dmahnung = userClass.FristZahlungsErrinerung;
                        break;
                    // Dunning stage. Status 50 or more hides invoices that were already handed
                    // over as dunning (55) or collection (95) orders. The highest stage must be at
                    // least 2, or userClass.JTLstufeMahnung, and FristMahnung days are counted
                    // from a reminder's creation date.
                    case "2":
                        

                        mstufe = ">= 50";
                        queryMahnfrist = " >= 2 ";
                        if (userClass.useJTLMahnstufen)
                        {
                            queryMahnfrist = " >=  "+userClass.JTLstufeMahnung; 
                        }

                        fristDann = " dbo.tZahlungsErinnerung.dErstellt ";
                        dmahnung = userClass.FristMahnung;
                        break;
                }


                // mahnstufenfrage holds the configured stage key. The block below runs when any
                // configured stage number is above 1, and it may replace the stage test and the
                // day offset with values read from tMahnstufe.
                var mahnstufenfrage = "";
                // Example: JTLstufeMahnung "3" opens this block even for art "0", but each case
                // still checks its own stage number before it queries anything.
                if (Convert.ToInt32(userClass.JTLstufeZahlungsErrinerung) > 1 || Convert.ToInt32(userClass.JTLstufeMahnung) > 1 || Convert.ToInt32(userClass.JTLstufeZahlungsziel) > 1)
                {
                    switch (art)
                    {
                        case "0":
                            if (Convert.ToInt32(userClass.JTLstufeZahlungsziel) > Convert.ToInt32(userClass.JTLMinMahnstufe))
                            {
                                mahnstufenfrage = userClass.JTLkeyZahlungsziel;

                                // Self-join: for the configured stage row, tMahnstufe_1 lists
                                // every stage of company 0 and customer group 0 with a lower
                                // nStufe. TOP (1) with descending order picks the next lower stage
                                // and returns its number plus grace days and payment days.
                                // Example: key stage nStufe 3, lower stages 1 (7+7) and 2 (5+10)
                                // give 2 and 15.
                                var sqlSelectMahnfrist = "" +
                                    "use " + userClass.mandDB + " SELECT        TOP (1) tMahnstufe_1.nStufe, ISNULL(tMahnstufe_1.nKarenzzeit,0) + ISNULL(tMahnstufe_1.nZahlungsfristInTagen,0) AS Expr1 FROM            dbo.tMahnstufe LEFT OUTER JOIN ";
                                sqlSelectMahnfrist +=
                                    " dbo.tMahnstufe AS tMahnstufe_1 ON dbo.tMahnstufe.nStufe > tMahnstufe_1.nStufe ";

                                sqlSelectMahnfrist +=
                                    " WHERE        (dbo.tMahnstufe.kMahnstufe = " + mahnstufenfrage + ") AND (tMahnstufe_1.kFirma = 0) AND (tMahnstufe_1.kKundengruppe = 0) ";
                                sqlSelectMahnfrist += " ORDER BY tMahnstufe_1.nStufe DESC ";
  
                                // One SqlCommand object is reused for the lookup; because
                                // CommandText and Connection are set right before execution, only
                                // the branch that runs matters.
                                sqlCommand.CommandText = sqlSelectMahnfrist;
                                sqlCommand.CommandType = System.Data.CommandType.Text;
                                sqlCommand.Connection = sqlConnection;
                                var reader = sqlCommand.ExecuteReader();
                                while (reader.Read())
                                {
                                    // For art "0" the found stage must match exactly. If no row
                                    // comes back, the values set by the switch above stay in
                                    // place.
                                    queryMahnfrist = " = " + reader[0];
                                    dmahnung = reader[1].ToString();
                                }
                                // The reader is closed before the method goes on, because only one
                                // open reader is possible on this connection.
                                reader.Close();
                               
                               
                            }

                            break;
                        case "1":
                            if (Convert.ToInt32(userClass.JTLstufeZahlungsErrinerung) > 1)
                            {
                                mahnstufenfrage = userClass.JTLkeyZahlungsErrinerung;

                                // The same lookup as for art "0", this time keyed by the
                                // payment-reminder stage.
                                var sqlSelectMahnfrist = "" +
                                    "use " + userClass.mandDB + " SELECT        TOP (1) tMahnstufe_1.nStufe, ISNULL(tMahnstufe_1.nKarenzzeit,0) + ISNULL(tMahnstufe_1.nZahlungsfristInTagen,0) AS Expr1 FROM            dbo.tMahnstufe LEFT OUTER JOIN ";
                                sqlSelectMahnfrist +=
                                    " dbo.tMahnstufe AS tMahnstufe_1 ON dbo.tMahnstufe.nStufe > tMahnstufe_1.nStufe ";

                                sqlSelectMahnfrist +=
                                    " WHERE        (dbo.tMahnstufe.kMahnstufe = " + mahnstufenfrage + ") AND (tMahnstufe_1.kFirma = 0) AND (tMahnstufe_1.kKundengruppe = 0) ";
                                sqlSelectMahnfrist += " ORDER BY tMahnstufe_1.nStufe DESC ";

                                sqlCommand.CommandText = sqlSelectMahnfrist;
                                sqlCommand.CommandType = System.Data.CommandType.Text;
                                sqlCommand.Connection = sqlConnection;
                                var reader = sqlCommand.ExecuteReader();
                                while (reader.Read())
                                {
                                    // For the reminder list the found stage is a lower bound (>=),
                                    // so invoices that are further along still match.
                                    queryMahnfrist = " >= " + reader[0];
                                    dmahnung = reader[1].ToString();
                                }
                                reader.Close();
                            }
                            break;
                        case "2":
                            
                            if (Convert.ToInt32(userClass.JTLstufeMahnung) > 1)
                            {
                                // The same lookup keyed by the dunning stage. A found row turns
                                // the stage test into >= that lower stage and makes its day sum
                                // the due offset.
                                mahnstufenfrage = userClass.JTLkeyMahnung;
                                var sqlSelectMahnfrist = "" +
                                    "use " + userClass.mandDB +" SELECT        TOP (1) tMahnstufe_1.nStufe, ISNULL(tMahnstufe_1.nKarenzzeit,0) + ISNULL(tMahnstufe_1.nZahlungsfristInTagen,0) AS Expr1 FROM            dbo.tMahnstufe LEFT OUTER JOIN ";
                                sqlSelectMahnfrist +=
                                    " dbo.tMahnstufe AS tMahnstufe_1 ON dbo.tMahnstufe.nStufe > tMahnstufe_1.nStufe ";

                                sqlSelectMahnfrist += " WHERE        (dbo.tMahnstufe.kMahnstufe = " +
                                                          mahnstufenfrage +
                                                          ") AND (tMahnstufe_1.kFirma = 0) AND (tMahnstufe_1.kKundengruppe = 0) ";
                                sqlSelectMahnfrist += " ORDER BY tMahnstufe_1.nStufe DESC ";

                                sqlCommand.CommandText = sqlSelectMahnfrist;
                                sqlCommand.CommandType = System.Data.CommandType.Text;
                                sqlCommand.Connection = sqlConnection;
                                var reader = sqlCommand.ExecuteReader();
                                while (reader.Read())
                                {
                                    queryMahnfrist = " >= " + reader[0];
                                    dmahnung = reader[1].ToString();
                                }
                                reader.Close();
                            }
                            break;
                    }
                }
            }

            // Without RMA the two RMA columns are the constants '' and 0, so the SELECT keeps the
            // same column layout in both cases.
            string selectRMARequiredFields = "''";
            string selectRMARequiredIndex = "0";

            if (rmaEnabled)
            {
                selectRMARequiredFields = "isnull(dbo.tRMStatusSprache.cName, '')";
                selectRMARequiredIndex = "isnull(dbo.tRMRetoure.kRMStatus, 0)";
            }

            var extraSQLWhere = "";
            // Each excluded group adds one != condition. Because tKundenGruppe is left-joined, a
            // customer without a group yields NULL there, and the condition then filters that
            // invoice out as well.
            if (ausgeschlosseneKundenGruppe != null && ausgeschlosseneKundenGruppe.Count > 0)
            {

                foreach (var kundenGruppe in ausgeschlosseneKundenGruppe)
                {
                    extraSQLWhere += " and dbo.tKundenGruppe.kKundengruppe != " + kundenGruppe + "";
                }

            }

            // Interpolated SQL: it switches to the mandant database, and tables prefixed
            // eazybusiness.dbo hold this program's own orders, costs, trash entries and notes.
            // GROUP BY lists every non-aggregated column, so Mahnstufe and datumMahnung take the
            // maximum over all reminder rows of an invoice. HAVING drops invoices with a matching
            // order row or a trash row. prozentGeliefert is 100 for fully delivered orders,
            // otherwise (1 − open/ordered)·100 rounded, e.g. 4 ordered and 1 open give 75.
            string sql = $@"
                use {userClass.mandDB};

                select
                    dbo.trechnung.kRechnung,
                    dbo.trechnung.cRechnungsNr,
                    convert(varchar(10), dbo.trechnung.dErstellt, 104) as dErstellt,
                    cast(round(dbo.vBestellungEckDaten.fWert, 2) as decimal(28,2)) as fWert,
                    rechnungsadresse.cFirma,
                    rechnungsadresse.cName,
                    dbo.tkunde.cKundenNr,
                    rechnungsadresse.cVorname,
                    rechnungsadresse.cStrasse,
                    rechnungsadresse.cPLZ,
                    rechnungsadresse.cOrt,
                    rechnungsadresse.cLand,
                    rechnungsadresse.cTel,
                    rechnungsadresse.cFax,
                    rechnungsadresse.cMail as cEMail,
                    rechnungsadresse.cMobil,
                    dbo.tkunde.cEbayName,
                    rechnungsadresse.cAnrede,
                    rechnungsadresse.cTitel,
                    dbo.tkunde.nDebitorennr,
                    dbo.tkunde.cSperre,
                    convert(varchar(10), dbo.tkunde.dErstellt, 104) as cKundedat,
                    dbo.tkunde.cGeburtstag,
                    dbo.tKundenGruppe.cName as KundenGruppeName,
                    max(dbo.tZahlungsErinnerung.nMahnstufeAktuell) as Mahnstufe,
                    cast(round(rechnungEckdaten.fOffenerWert, 2) as decimal(28, 2)) as fRestWert,
                    count(eazybusiness.dbo.belmefenAuftragKosten.kRechnung) as kostenHighLight,
                    dVersandt.dVersandt,
                    dbo.tZahlungsart.cName as ZahlArtName,
                    case
                        when dbo.tbestellung.nKomplettAusgeliefert > 0
                            then 100
                            else cast(round(Reserviert.ProzGeliefert,0) as int)
                    end as prozentGeliefert,
                    dbo.trechnung.dErstellt as dErstelltSort,
                    convert(varchar(10), max(dbo.tZahlungsErinnerung.dErstellt), 104) as datumMahnung,
                    eazybusiness.dbo.belmefenNotizen.cText,
                    dbo.trechnung.nMahnstop + dbo.tkunde.nMahnstopp as mahnstopplvl,
                    {selectRMARequiredFields} as RMASTATUS,
                    {selectRMARequiredIndex} as RMAINDEX,
                    dbo.tkunde.kKunde,
                    dbo.tbestellung.cBestellNr,
                    dbo.tBestellung.kBestellung
                from
                    dbo.trechnung
                    inner join Rechnung.tRechnung as rtRechnung
                        on dbo.tRechnung.kRechnung = rtRechnung.kRechnung
                    left outer join eazybusiness.dbo.belmefenAuftragKosten
                        on dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenAuftragKosten.kRechnung
                        and {userClass.kFirma} = eazybusiness.dbo.belmefenAuftragKosten.kFirma
                        and {userClass.mandID} = eazybusiness.dbo.belmefenAuftragKosten.kMandant
                    inner join dbo.vBestellungEckDaten
                        on dbo.trechnung.tBestellung_kBestellung = dbo.vBestellungEckDaten.kBestellung
                    inner join Rechnung.tRechnungEckdaten as rechnungEckdaten
	                    on rtRechnung.kRechnung = rechnungEckdaten.kRechnung
                    inner join dbo.tkunde
                        on dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde
                    inner join dbo.tbestellung
                        on dbo.trechnung.tBestellung_kBestellung = dbo.tbestellung.kBestellung
                    left join Verkauf.tAuftragAdresse as rechnungsadresse
                        on rechnungsadresse.nTyp = 1
                        and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung
                    left outer join dbo.tZahlungsErinnerung
                        on dbo.trechnung.kRechnung = dbo.tZahlungsErinnerung.kRechnung
                    left outer join eazybusiness.dbo.belmefenTrash
                        on dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenTrash.kRechnung
                        and dbo.trechnung.kFirma = eazybusiness.dbo.belmefenTrash.kFirma
                        and {userClass.mandID} = eazybusiness.dbo.belmefenTrash.kMandant
                    left outer join eazybusiness.dbo.belmefenAuftrag
                        on dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenAuftrag.kRechnung
                        and dbo.trechnung.kFirma = eazybusiness.dbo.belmefenAuftrag.kFirma
                        and {userClass.mandID} = eazybusiness.dbo.belmefenAuftrag.kMandant
                        and eazybusiness.dbo.belmefenAuftrag.nBELMEFENStatus {mstufe}
                    left outer join dbo.tZahlungsart
                        on dbo.tZahlungsart.kZahlungsart = dbo.tbestellung.kZahlungsart
                    left outer join (
                                        select
                                            dbo.tLieferschein.kBestellung,
                                            convert(varchar(10), min(dbo.tVersand.dVersendet), 104) as dVersandt
                                        from
                                            dbo.tLieferschein
                                            left outer join dbo.tVersand
                                                on dbo.tLieferschein.kLieferschein = dbo.tVersand.kLieferschein
                                        group by
                                            dbo.tLieferschein.kBestellung
                                    ) as dVersandt
                        on dbo.tbestellung.kBestellung = dVersandt.kBestellung
                    left outer join (
                                        select
                                            dbo.tbestellpos.tBestellung_kBestellung as kBestellung,
                                            (1 - sum(Verkauf.tAuftragPositionEckdaten.fAnzahlOffen) / sum(dbo.tbestellpos.nAnzahl)) * 100 as ProzGeliefert
                                        from
                                            dbo.tbestellpos
                                            left outer join Verkauf.tAuftragPositionEckdaten
                                                on dbo.tbestellpos.kBestellPos = Verkauf.tAuftragPositionEckdaten.kAuftragPosition
                                        where
                                            dbo.tbestellpos.nType in (0, 1, 11)
                                        group by
                                            dbo.tbestellpos.tBestellung_kBestellung
                                    ) as Reserviert
                        on dbo.tbestellung.kBestellung = Reserviert.kBestellung
                    left outer join eazybusiness.dbo.belmefenNotizen
                        on eazybusiness.dbo.belmefenNotizen.kFirma = {userClass.kFirma}
                        and eazybusiness.dbo.belmefenNotizen.kMandant = {userClass.mandID}
                        and eazybusiness.dbo.belmefenNotizen.kRechnung = dbo.trechnung.kRechnung
                    left outer join dbo.tRMRetoure
                        on dbo.tRMRetoure.kBestellung = dbo.trechnung.tBestellung_kBestellung
                    left outer join dbo.tRMStatusSprache
                        on dbo.tRMRetoure.kRMStatus = dbo.tRMStatusSprache.kRMStatus
                    left join dbo.tKundenGruppe
                        on dbo.tKundenGruppe.kKundenGruppe = dbo.tkunde.kKundenGruppe
                where
                    rtRechnung.nStorno = 0
                    and {sqlfilter}
                    and dbo.trechnung.dErstellt > {datesqlfilter}
                    and dbo.tbestellung.dBezahlt is null
                    and dbo.trechnung.kFirma = {userClass.kFirma}
                    and (datediff(dd, dateadd(dd, {dmahnung}, {fristDann}), GETDATE()) > 0)
                    and {whereZahlart}
                    {mstufeString}
                    {cGPSR} 
                    and rechnungEckdaten.fOffenerWert > 0
                    {extraSQLWhere}
                group by
                    dbo.trechnung.kRechnung,
                    dbo.trechnung.cRechnungsNr,
                    dbo.trechnung.dErstellt,
                    dbo.vBestellungEckDaten.fWert,
                    rechnungEckdaten.fOffenerWert,
                    rechnungsadresse.cFirma,
                    rechnungsadresse.cName,
                    dbo.tkunde.cKundenNr,
                    rechnungsadresse.cVorname,
                    rechnungsadresse.cStrasse,
                    rechnungsadresse.cPLZ,
                    rechnungsadresse.cOrt,
                    rechnungsadresse.cLand,
                    rechnungsadresse.cTel,
                    rechnungsadresse.cFax,
                    rechnungsadresse.cMail,
                    rechnungsadresse.cMobil,
                    dbo.tkunde.cEbayName,
                    rechnungsadresse.cAnrede,
                    rechnungsadresse.cTitel,
                    dbo.tkunde.nDebitorennr,
                    dbo.tkunde.cSperre,
                    dbo.tkunde.dErstellt,
                    dbo.tkunde.cGeburtstag,
                    dbo.tKundenGruppe.cName,
                    dbo.tbestellung.dVersandt,
                    dbo.tZahlungsart.cName,
                    dVersandt.dVersandt,
                    Reserviert.ProzGeliefert,
                    dbo.tbestellung.nKomplettAusgeliefert,
                    eazybusiness.dbo.belmefenNotizen.cText,
                    dbo.trechnung.nMahnstop + dbo.tkunde.nMahnstopp,
                    dbo.tRMStatusSprache.cName,
                    dbo.tRMRetoure.kRMStatus,
                    dbo.tkunde.kKunde,
                    dbo.tbestellung.cBestellNr,
                    dbo.tBestellung.kBestellung
                having
                    max(dbo.tZahlungsErinnerung.nMahnstufeAktuell) {queryMahnfrist}
                    and count(eazybusiness.dbo.belmefenAuftrag.kMandant) = 0
                    and count(eazybusiness.dbo.belmefenTrash.kMandant) = 0
                order by
                    {sqlOrderBack}
                    {sqlOrderRichtung}";

            // Only the sub-query connection is closed here. The caller executes the returned text,
            // which contains sqlOrderBack and sqlOrderRichtung as they were at this moment.
            sqlConnection.Close();
            return sql;

        }

        /// <summary>
        /// Counts the customer's invoiced orders that still have money open: value minus payments
        /// minus credit notes plus vouchers, rounded to cents, must be above zero. Example: 100 −
        /// 60 − 0 + 0 = 40 counts, 100 − 100 = 0 does not. The WHERE tests on vBestellungEckDaten
        /// discard orders without a matching row, despite the left join.
        /// </summary>
        public int getCountOffeneRechnungKunde(string kKunde)
        {

            var sql =
                "" +
                "select " +
                    "count(dbo.tbestellung.kBestellung) " +
                "from " +
                    "dbo.tBestellung " +
                        "left join dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.tBestellung.kBestellung " +
                "where" +
                    " dbo.tbestellung.tKunde_kKunde = " + kKunde + " and " +
                    " CAST(ROUND(dbo.vBestellungEckDaten.fWert - dbo.vBestellungEckDaten.fZahlung - dbo.vBestellungEckDaten.fGutschrift + dbo.vBestellungEckDaten.fGutschein,2) as decimal(28,2))>0 and " +
                    " dbo.vBestellungEckDaten.fWert > 0 and " +
                    " dbo.tbestellung.tRechnung_kRechnung > 0 ";

            // The batch first switches to the mandant database; the single value is converted to
            // int, so a result that cannot be converted throws to the caller.
            return System.Convert.ToInt32(dbconn.getSingleSQLResult("use " + userClass.mandDB +"; " +  sql));

        }
        /// <summary>
        /// Counts every invoiced order of the customer with a positive value, paid or not. Together
        /// with getCountOffeneRechnungKunde it gives the total and the open invoice counts.
        /// </summary>
        public int getCountRechnungKunde(string kKunde)
        {

            var sql =
                "" +
                "select " +
                    "count(dbo.tbestellung.kBestellung) " +
                "from " +
                    "dbo.tBestellung " +
                        "left join dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.tBestellung.kBestellung " +
                " where " +
                    "dbo.vBestellungEckDaten.fWert > 0 and" +
                    " dbo.tbestellung.tKunde_kKunde = " + kKunde + " and " +
                    " dbo.tbestellung.tRechnung_kRechnung > 0 " +
                "";

            return System.Convert.ToInt32(dbconn.getSingleSQLResult("use " + userClass.mandDB +"; " +  sql));

        }

        /// <summary>
        /// Collects every booking of one invoice in a single UNION query with a fixed 31-column
        /// layout: 0 company, 1 row type, 2 document number, 3 date, 7–25 customer and billing
        /// address, 26 invoice key, 27 amount, 28 booking key, 29 secondary number, 30 note text.
        /// kvopArt is only forwarded to document export.
        /// </summary>
        public auftragUploadData getAuftragPos(string rechnung, string firma, string mandID, string kvopArt,
            bool getMahnkosten = false)
        {
            var rückgabe = new auftragUploadData();
            var fehlerdaten = new auftragError();
            // Every branch runs in the mandant database selected here; this program's own tables
            // are addressed through eazybusiness.dbo.
            var myQuery = "use " + userClass.mandDB;


            // Order branch: the amount is the sum of discounted line prices, price × (100 −
            // discount) / 100 × quantity; e.g. 10 × 80 / 100 × 3 = 24. Columns 28 and 29 are the
            // constants 0 and '0', and column 30 is empty.
            myQuery +=
                " 	SELECT  dbo.trechnung.kFirma, 'Auftrag', dbo.tbestellung.cBestellNr, dbo.tbestellung.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            myQuery +=
                "       dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,   ";
            myQuery +=
                "      rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag,   ";
            myQuery +=
                "      dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, SUM(dbo.tbestellpos.fVKPreis * (100 - dbo.tbestellpos.fRabatt)   ";
            myQuery +=
                "       / 100 * dbo.tbestellpos.nAnzahl) AS Betrag, 0 , '0'  ";
            myQuery += ",'' as VOPANMERKUNG ";
            myQuery +=
                " 	FROM            dbo.tbestellung INNER JOIN dbo.trechnung ON dbo.tbestellung.tRechnung_kRechnung = dbo.trechnung.kRechnung INNER JOIN  ";
            myQuery +=
                "        dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN  ";
            myQuery +=
                " Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN "; 
            myQuery +=
                "        dbo.tbestellpos ON dbo.trechnung.tBestellung_kBestellung = dbo.tbestellpos.tBestellung_kBestellung  ";
            myQuery +=
                "     GROUP BY dbo.trechnung.kFirma, dbo.tbestellung.cBestellNr, dbo.tbestellung.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,   ";
            myQuery +=
                "      dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,   ";
            myQuery +=
                "       rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, dbo.tkunde.cGeburtstag,  ";
            myQuery +=
                "       dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung  ";
            // Filtering in HAVING instead of WHERE yields the same rows here, because both tested
            // columns are part of the GROUP BY.
            myQuery +=
                "    HAVING        (dbo.trechnung.kRechnung = " + rechnung + " AND dbo.trechnung.kFirma = " + firma +
                ")  ";
            // UNION removes identical rows, so two bookings stay apart only if some column
            // differs; payments are kept apart by kZahlung in column 28. Without ORDER BY the
            // position of each row type in the result is not fixed.
            myQuery += "    UNION  ";
            // Invoice branch: the same amount formula as the order branch, but with the invoice
            // number and invoice date.
            myQuery +=
                " SELECT        dbo.trechnung.kFirma, 'Rechnung', dbo.trechnung.cRechnungsNr, dbo.trechnung.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            myQuery +=
                "  dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,  ";
            myQuery +=
                "  rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag,  ";
            myQuery +=
                "  dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, SUM(dbo.tbestellpos.fVKPreis * (100 - dbo.tbestellpos.fRabatt)  ";
            myQuery +=
                "   / 100 * dbo.tbestellpos.nAnzahl) AS Betrag, 0 , '0' ";
            myQuery += ",'' as VOPANMERKUNG ";
            myQuery += " FROM            dbo.trechnung INNER JOIN ";
            myQuery +=
                " dbo.tbestellung on dbo.tbestellung.kbestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            myQuery += "    dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN ";
            myQuery +=
                "    dbo.tbestellpos ON dbo.trechnung.tBestellung_kBestellung = dbo.tbestellpos.tBestellung_kBestellung ";
            myQuery += " GROUP BY dbo.trechnung.kFirma, dbo.trechnung.cRechnungsNr, dbo.trechnung.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            myQuery +=
                "   dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,  ";
            myQuery +=
                "   rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, dbo.tkunde.cGeburtstag,  ";
            myQuery +=
                "    dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung ";
            myQuery += "HAVING        (dbo.trechnung.kRechnung = " + rechnung + " AND dbo.trechnung.kFirma = " +
                       firma + ") ";
            myQuery += " UNION ";
            // Credit-note branch: one row per tgutschrift with a negated amount, its key in column
            // 28 and its number in column 29. These two columns feed document export and fillSave.
            myQuery +=
                " SELECT        dbo.trechnung.kFirma, 'Korrektur', dbo.trechnung.cRechnungsNr, dbo.tgutschrift.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            myQuery +=
                "  dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,  ";
            myQuery +=
                "  rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag,  ";
            myQuery +=
                " dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung,    ";
            myQuery +=
                "  dbo.tgutschrift.fPreis*-1 AS Betrag ,dbo.tgutschrift.kGutschrift, dbo.tgutschrift.cGutschriftNr ";
            myQuery += ",'' as VOPANMERKUNG ";
            myQuery += " FROM            dbo.trechnung INNER JOIN ";
            myQuery +=
                " dbo.tbestellung on dbo.tbestellung.kbestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            myQuery += "  dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN ";
            myQuery +=
                "  dbo.tgutschrift ON dbo.trechnung.kRechnung = dbo.tgutschrift.kRechnung ";
            myQuery += "WHERE        (dbo.trechnung.kRechnung = " + rechnung + " AND dbo.trechnung.kFirma = " +
                       firma + ") ";
            myQuery += " UNION ";
            // Payment branch: each tZahlung of the order becomes a negative amount dated on the
            // payment date, with kZahlung in column 28 and '0' in column 29.
            myQuery +=
                " SELECT        dbo.trechnung.kFirma, 'Zahlung', dbo.trechnung.cRechnungsNr, dbo.tZahlung.dDatum, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            myQuery +=
                "  dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName AS Expr1, rechnungsadresse.cStrasse,  ";
            myQuery +=
                "  rechnungsadresse.cPLZ, rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden,  ";
            myQuery +=
                "   dbo.tkunde.cGeburtstag, dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, dbo.tZahlung.fBetrag*-1 AS Betrag,dbo.tZahlung.kZahlung , '0'";
            myQuery += ",'' as VOPANMERKUNG ";
            myQuery += " FROM            dbo.trechnung INNER JOIN ";
            myQuery +=
                " dbo.tbestellung on dbo.tbestellung.kbestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            myQuery += "   dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN ";
            myQuery +=
                "   dbo.tZahlung ON dbo.trechnung.tBestellung_kBestellung = dbo.tZahlung.kBestellung ";
            myQuery += "WHERE        (dbo.trechnung.kRechnung = " + rechnung + " AND dbo.trechnung.kFirma = " +
                       firma + ") ";
            myQuery += " UNION ";
            // Voucher branch: present only when fGutschein is not zero, as a negative amount dated
            // on the invoice date.
            myQuery +=
                " SELECT        dbo.trechnung.kFirma, 'Gutschein', dbo.trechnung.cRechnungsNr, dbo.trechnung.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            myQuery +=
                " dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName AS Expr1, rechnungsadresse.cStrasse,  ";
            myQuery +=
                " rechnungsadresse.cPLZ, rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden,  ";
            myQuery +=
                " dbo.tkunde.cGeburtstag, dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, dbo.tbestellung.fGutschein*-1 AS Betrag,0 , '0'";
            myQuery += ",'' as VOPANMERKUNG ";
            myQuery += " FROM            dbo.trechnung INNER JOIN ";
            myQuery +=
                " dbo.tbestellung on dbo.tbestellung.kbestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            myQuery +=
                " dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde ";
            myQuery += " WHERE        (dbo.trechnung.kRechnung = " + rechnung + ") AND (dbo.tbestellung.fGutschein <> 0)  AND (dbo.trechnung.kFirma = " + firma + ") ";
            myQuery += "    UNION   ";
            // Cost branch: the stored cDetail text becomes the row type, and rows are also
            // filtered by mandant. createBELMEFENOrderXML later treats type names containing
            // "kosten" or "forderung" as additional costs.
            myQuery +=
                "  SELECT        dbo.trechnung.kFirma, eazybusiness.dbo.belmefenAuftragKosten.cDetail , dbo.trechnung.cRechnungsNr, eazybusiness.dbo.belmefenAuftragKosten.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            myQuery +=
                "    dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,    ";
            myQuery +=
                "    rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag,    ";
            myQuery +=
                "    dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung,     ";
            myQuery +=
                "     eazybusiness.dbo.belmefenAuftragKosten.fwert ,0, '0'   ";
            myQuery += ",'' as VOPANMERKUNG ";
            myQuery += "    FROM            dbo.trechnung INNER JOIN   ";
            myQuery +=
                " dbo.tbestellung on dbo.tbestellung.kbestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            myQuery += "     dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN   ";
            myQuery +=
                "    eazybusiness.dbo.belmefenAuftragKosten on eazybusiness.dbo.belmefenAuftragKosten.kFirma = dbo.trechnung.kFirma AND eazybusiness.dbo.belmefenAuftragKosten.kRechnung = dbo.trechnung.kRechnung  ";
            myQuery +=
                "   WHERE        (eazybusiness.dbo.belmefenAuftragKosten.kRechnung = " + rechnung +
                " AND eazybusiness.dbo.belmefenAuftragKosten.kFirma = " + firma + " and eazybusiness.dbo.belmefenAuftragKosten.kMandant = " + mandID + ")   ";

            // Tracking branch: one Zusatztext row per shipment, dated now, with shipping method,
            // tracking code and delivery-note number in column 30. The current time is written
            // into the SQL text in yyyy-MM-dd HH:mm:ss form and read back with style 102.
            myQuery += "  UNION    SELECT        dbo.trechnung.kFirma, 'Zusatztext' , dbo.trechnung.cRechnungsNr, CONVERT(DATETIME,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102), dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            myQuery +=
                "    dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,   ";
            myQuery +=
                "   rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag,   ";
            myQuery +=
                "    dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung,    ";
            myQuery +=
                "    '0.0',0, '0'   ";
            myQuery += ",          'Sendungsverfolgung : ' + dbo.tversandart.cName + ' ' + dbo.tVersand.cIdentCode + ' ' + ' ,' + dbo.tLieferschein.cLieferscheinNr AS Expr5 ";
            myQuery += "             FROM            dbo.tVersand INNER JOIN ";
            myQuery += "          dbo.tversandart ON dbo.tVersand.kVersandArt = dbo.tversandart.kVersandArt INNER JOIN ";
            myQuery += "          dbo.tLieferschein ON dbo.tVersand.kLieferschein = dbo.tLieferschein.kLieferschein INNER JOIN ";
            myQuery +=
                "          dbo.trechnung ON dbo.tLieferschein.kBestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN ";
            myQuery +=
                "          dbo.tbestellung on dbo.tbestellung.kbestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            myQuery +=
                "          dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde ";
            myQuery += "WHERE        (dbo.trechnung.kRechnung = " + rechnung + " AND dbo.trechnung.kFirma = " +
                       firma + ") ";


            // With RMA enabled, every status change of every return position adds another
            // Zusatztext row that describes status, date and return number.
            if (Core.RMA_ENABLED)
            {
                myQuery += "  UNION    SELECT        dbo.trechnung.kFirma, 'Zusatztext' , dbo.trechnung.cRechnungsNr, CONVERT(DATETIME,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102), dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
                myQuery +=
                    "    dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,   ";
                myQuery +=
                    "   rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag,   ";
                myQuery +=
                    "    dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung,    ";
                myQuery +=
                    "    '0.0',0, '0'   ";
                myQuery += ",'Retoure : '+ dbo.tRMStatusSprache.cName+ ' ' + CONVERT(varchar,CONVERT(DATETIME,dbo.tRMStatusVerlauf.dErstellt,102))+ ' '+ dbo.tRMRetoure.cRetoureNr ";
                myQuery += "  FROM            dbo.tRMStatusVerlauf INNER JOIN ";
                myQuery += "               dbo.tRMStatusSprache ON dbo.tRMStatusVerlauf.kRMStatus = dbo.tRMStatusSprache.kRMStatus INNER JOIN ";
                myQuery += "               dbo.tRMRetourePos ON dbo.tRMStatusVerlauf.kRMRetourePos = dbo.tRMRetourePos.kRMRetourePos INNER JOIN ";
                myQuery += "               dbo.tRMRetoure ON dbo.tRMRetourePos.kRMRetoure = dbo.tRMRetoure.kRMRetoure INNER JOIN ";
                myQuery +=
                    "               dbo.trechnung ON dbo.tRMRetoure.kBestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN ";
                myQuery +=
                    "               dbo.tbestellung on dbo.tbestellung.kbestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung  ";
                myQuery +=
                    "     LEFT JOIN     dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde ";
                myQuery += "      WHERE         (dbo.trechnung.kRechnung = " + rechnung + " AND dbo.trechnung.kFirma = " +
                           firma + ") "; 
            }

            // Mahnkosten hinzufügen
            try
            {
                // The fee row is added only when it was requested and the configured fee parses to
                // a number above zero. A value that double.Parse cannot read ends in the empty
                // catch, and the query simply goes on without this row. The fee text lands in
                // column 27 as a quoted literal.
                if (getMahnkosten && double.Parse(userClass.JTLgebMahnung) > 0)
                {
                   
                    myQuery += " UNION ";
                    myQuery += "  SELECT        dbo.trechnung.kFirma, 'Mahnkosten' , dbo.trechnung.cRechnungsNr, CONVERT(DATETIME,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102), dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
                    myQuery +=
                        "    dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ,   ";
                    myQuery +=
                        "   rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag,   ";
                    myQuery +=
                        "    dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung,    ";
                    myQuery +=
                        "    '" + userClass.JTLgebMahnung + "',0, '0'   ";
                    myQuery += ",'' as VOPANMERKUNG ";
                    myQuery += "     FROM            dbo.trechnung INNER JOIN  ";
                    myQuery +=
                        " dbo.tbestellung on dbo.tbestellung.kbestellung = dbo.trechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
                    myQuery +=
                        "      dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde where  dbo.trechnung.kRechnung = " +
                        rechnung + " and dbo.trechnung.kFirma = " + firma + " ";

                }


            }
            catch (Exception)
            {
            }

            // query is stored before execution, so the text is available to a caller even when
            // loading fails.
            rückgabe.query = myQuery;
            try
            {
                // A private connection is opened and closed around the read; DataTable.Load takes
                // every row before the reader is closed.
                var conn = new SqlConnection(dbconn.stringbuilder());
                var cmd = new SqlCommand();
                conn.Open();
                cmd.CommandText = myQuery;
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection = conn;
                rückgabe.sqlRS = new DataTable();
                var sqlRS = cmd.ExecuteReader();
                rückgabe.sqlRS.Load(sqlRS);
                sqlRS.Close();
                conn.Close();


                // zeile collects the upload text: every column value with its semicolons removed
                // and followed by ';', and every row ended with CRLF. Example: a row with 31
                // values gives 31 separators before its line break.
                var zeile = "";
                // The row count is sent later as checksum; e.g. order, invoice, one payment and
                // one shipment text give 4.
                int counter = rückgabe.sqlRS.Rows.Count;
                foreach (DataRow row in rückgabe.sqlRS.Rows)
                {

                    // Documents are exported only when export is allowed and the external library
                    // loaded. Rechnung rows pass "0" for both keys, while Korrektur rows pass the
                    // credit-note number and key from columns 29 and 28.
                    if ((export.rgExportAllowed() == true) && (Core.errorExternDLL == false))
                    {

                        if (row[1].ToString() == "Rechnung")
                            export.getDocument(mandID, row[2].ToString(), firma, rechnung, row[1].ToString(), "0", "0", kvopArt);


                        if (row[1].ToString() == "Korrektur")
                            export.getDocument(mandID, row[2].ToString(), firma, rechnung, row[1].ToString(), row[29].ToString(), row[28].ToString(),
                                kvopArt);
                    }

                    for (var i = 0; i < rückgabe.sqlRS.Columns.Count; i++)
                    {
                        // Semicolons are stripped from the values because they serve as the field
                        // separator; a value that contained one is sent without it.
                        zeile += row[i].ToString().Replace(";", "") + ";";
                    }

                    zeile += "\r\n";
                }

                // Country of the first row. An empty result throws here, which lands in the catch
                // and reports an error with checksum 0.
                rückgabe.Land = rückgabe.sqlRS.Rows[0][16].ToString().Replace(";", "");
                // The upload payload is the UTF-8 encoding of the whole collected text.
                rückgabe.csvArray = System.Text.Encoding.UTF8.GetBytes(zeile);
                rückgabe.checksum = counter;
                fehlerdaten.isError = false;
                rückgabe.error = fehlerdaten;
                rückgabe.query = myQuery;
            }
            catch (System.Exception ex)
            {
                // On failure the full exception text becomes errMsg and checksum is set to 0;
                // sqlRS may still hold whatever rows had been loaded.
                dbconn.logExceptions(ex, false,"getAuftragPos","0");
                rückgabe.checksum = 0;
                fehlerdaten.isError = true;
                fehlerdaten.errMsg = ex.ToString();
                rückgabe.error = fehlerdaten;
            }

            return rückgabe;
        }

        /// <summary>
        /// Writes, in one batch run in eazybusiness, a snapshot of the invoice into belmefenAuftrag
        /// with the given status; the callers use 95 for collection, 55 for dunning and 39 for
        /// payment reminders. Any earlier row for the same mandant, company and invoice is
        /// replaced. With nMandart below 2 the belmefenStatus row is replaced too, with zero
        /// counters.
        /// </summary>
        void setBELMEFENAuftrag(string kRechnung, string nBELMEFENStatus, string nMandart)
        {
            var sql = "";
            var fmahngebuehr = "";
            var dmahnpos = "";
            var dmahnung = "";
            // The newer schema keeps reminders in tZahlungsErinnerung and the older one in
            // tmahnung. Mahnstufe is the maximum of the first column and fMahnkosten the sum of
            // the second, taken over all reminder rows of the invoice.
            if (Core.neueJTLWawi)
            {
                fmahngebuehr = "dbo.tZahlungsErinnerung.nMahnstufeAktuell";
                dmahnpos = "dbo.tZahlungsErinnerung.fGebuehrPauschal";
                dmahnung = "dbo.tZahlungsErinnerung";
            }
            else
            {
                fmahngebuehr = "dbo.tmahnung.nStuffe";
                dmahnpos = "dbo.tmahnung.fBruttoBetrag";
                dmahnung = "dbo.tmahnung";
            }


            // The batch switches to eazybusiness, so every mandant table below is prefixed with
            // userClass.mandDB to reach across databases.
            sql += " use eazybusiness; BEGIN TRANSACTION; BEGIN TRY";
            // Delete-then-insert keeps at most one belmefenAuftrag row per mandant, company and
            // invoice. Convert.ToInt32 rejects a non-numeric key before any SQL is sent.
            sql += " IF ((SELECT COUNT(kMandant) FROM [dbo].[belmefenAuftrag] WHERE ([kMandant] = " + userClass.mandID.ToString() + ") AND ([kFirma] = " + userClass.kFirma + ") AND ([kRechnung] = " + Convert.ToInt32(kRechnung).ToString() +")) > 0)  ";
            sql += " BEGIN ";
            sql += " DELETE FROM  [dbo].[belmefenAuftrag] WHERE ([kMandant] = " + userClass.mandID.ToString() + ") AND ([kFirma] = " + userClass.kFirma + ") AND ([kRechnung] = " + Convert.ToInt32(kRechnung).ToString() +") ";
            sql += " END ";
            sql += " INSERT INTO [dbo].[belmefenAuftrag] ";
            sql += " ([kMandant],[kFirma],[kRechnung],[nBELMEFENStatus],[cRechnungsNr],[dErstellt],[Mahnstufe],[cKundenNr],[cFirma],[cAnrede],[cTitel] ";
            sql += "            ,[cVorname],[cName],[cStrasse],[cPLZ],[cOrt],[cLand],[cTel],[cFax] ";
            sql += "                 ,[cEMail],[cMobil] ,[cEbayName] ,[nDebitorennr] ,[cSperre] ";
            sql += "                 ,[cKundedat],[cHaendler],[cGeburtstag],[kKundenGruppe] ";
            sql += "            ,[fMahnkosten] ,[fZahlung] ,[fGutschrift] ,[fGutschein] ";
            sql += "                 ,[fwert],[fRestWert]) ";

            // fRestWert = fWert − fZahlung − fGutschrift + fGutschein, e.g. 120 − 50 − 20 + 10 =
            // 60. The left join to the reminder table keeps invoices that have no reminders; they
            // get NULL for stage and costs.
            sql +=
                "              SELECT        " + userClass.mandID.ToString() + "," + userClass.kFirma + "," + userClass.mandDB + ".dbo.trechnung.kRechnung," + nBELMEFENStatus + "," + userClass.mandDB + ".dbo.trechnung.cRechnungsNr," + userClass.mandDB + ".dbo.trechnung.dErstellt, MAX(" + userClass.mandDB + "." + fmahngebuehr + ") AS Mahnstufe, " + userClass.mandDB + ".dbo.tkunde.cKundenNr, rechnungsadresse.cFirma,rechnungsadresse.cAnrede,rechnungsadresse.cTitel, " +
                  "                          rechnungsadresse.cVorname, rechnungsadresse.cName, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ, rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax,  " +
                  "                          rechnungsadresse.cMail, rechnungsadresse.cMobil, " + userClass.mandDB + ".dbo.tkunde.cEbayName,   " + userClass.mandDB + ".dbo.tkunde.nDebitorennr, " + userClass.mandDB + ".dbo.tkunde.cSperre,  " +
                  "   " + userClass.mandDB + ".dbo.tkunde.dErstellt AS cKundedat, '', " + userClass.mandDB + ".dbo.tkunde.cGeburtstag, " + userClass.mandDB + ".dbo.tkunde.kKundenGruppe,   " +
                  "    SUM(" + userClass.mandDB + "." + dmahnpos + ") AS fMahnkosten, " + userClass.mandDB + ".dbo.vBestellungEckdaten.fZahlung, " + userClass.mandDB + ".dbo.vBestellungEckdaten.fGutschrift, " + userClass.mandDB + ".dbo.vBestellungEckdaten.fGutschein, " + userClass.mandDB + ".dbo.vBestellungEckdaten.fWert, " +
                  "     " + userClass.mandDB + ".dbo.vBestellungEckdaten.fWert - " + userClass.mandDB + ".dbo.vBestellungEckdaten.fZahlung - " + userClass.mandDB + ".dbo.vBestellungEckdaten.fGutschrift + " + userClass.mandDB + ".dbo.vBestellungEckdaten.fGutschein AS fRestWert ";
            sql +=
                " FROM            " + userClass.mandDB + ".dbo.trechnung INNER JOIN ";
            sql +=
                "  " + userClass.mandDB + ".dbo.tBestellung on  " + userClass.mandDB + ".dbo.trechnung.tBestellung_kBestellung =  " + userClass.mandDB + ".dbo.tBestellung.kBestellung INNER JOIN ";
            sql += " " + userClass.mandDB + ".Verkauf.tAuftragAdresse as rechnungsadresse on  rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag =  " + userClass.mandDB + ".dbo.tBestellung.kBestellung INNER JOIN ";
            sql +=
                "     " + userClass.mandDB +
                ".dbo.vBestellungEckdaten ON " + userClass.mandDB + ".dbo.trechnung.tBestellung_kBestellung = " + userClass.mandDB + ".dbo.vBestellungEckdaten.kBestellung INNER JOIN ";
            sql +=
                "      " + userClass.mandDB +
                ".dbo.tkunde ON " + userClass.mandDB + ".dbo.trechnung.tKunde_kKunde = " + userClass.mandDB + ".dbo.tkunde.kKunde LEFT OUTER JOIN ";
            sql +=
                "     " + userClass.mandDB +
                "." + dmahnung + " ON " + userClass.mandDB + ".dbo.trechnung.kRechnung = " + userClass.mandDB + "." + dmahnung + ".kRechnung ";
            sql +=
                " WHERE        (" + userClass.mandDB + ".dbo.trechnung.kFirma = " + userClass.kFirma + ") AND (" + userClass.mandDB + ".dbo.trechnung.kRechnung = " + Convert.ToInt32(kRechnung).ToString() + ") ";
            sql +=
                " GROUP BY " + userClass.mandDB + ".dbo.trechnung.kRechnung, " + userClass.mandDB + ".dbo.trechnung.cRechnungsNr, " + userClass.mandDB + ".dbo.trechnung.dErstellt , " + userClass.mandDB + ".dbo.vBestellungEckdaten.fWert, rechnungsadresse.cFirma, rechnungsadresse.cName,  " +
                "     " + userClass.mandDB + ".dbo.tkunde.cKundenNr, rechnungsadresse.cVorname, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ, rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax,  " +
                "    rechnungsadresse.cMail, rechnungsadresse.cMobil, " + userClass.mandDB + ".dbo.tkunde.cEbayName, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, " + userClass.mandDB + ".dbo.tkunde.nDebitorennr, " + userClass.mandDB + ".dbo.tkunde.cSperre,  " +
                "    " + userClass.mandDB + ".dbo.tkunde.dErstellt, " + userClass.mandDB + ".dbo.tkunde.cGeburtstag, " + userClass.mandDB + ".dbo.tkunde.kKundenGruppe, " + userClass.mandDB + ".dbo.vBestellungEckdaten.fZahlung,  " +
                "     " + userClass.mandDB + ".dbo.vBestellungEckdaten.fGutschrift, " + userClass.mandDB + ".dbo.vBestellungEckdaten.fGutschein ";
            sql += " ; ";


            // Callers pass "1" (collection) and "0" (dunning), which reset belmefenStatus, while
            // "2" from the payment-reminder paths skips this step. nMandart must be numeric.
            if (Convert.ToInt32(nMandart) < 2)
            {
                sql += " IF ((SELECT COUNT(kMandant) FROM [dbo].[belmefenStatus] WHERE ([kMandant] = " + userClass.mandID.ToString() + ") AND ([kFirma] = " + userClass.kFirma + ") AND ([kRechnung] = " + Convert.ToInt32(kRechnung).ToString() +")) > 0)  ";
                sql += " BEGIN ";
                sql += " DELETE FROM  [dbo].[belmefenStatus] WHERE ([kMandant] = " + userClass.mandID.ToString() + ") AND ([kFirma] = " + userClass.kFirma + ") AND ([kRechnung] = " + Convert.ToInt32(kRechnung).ToString() +") ";
                sql += " END ";
                sql += " INSERT INTO [dbo].[belmefenStatus] ([kMandant],[kFirma],[kRechnung],[fGesamt],[fOffen],[nMandart] ";
                sql += " ,[nStatus],[nTituliert],[nTZV],[nErledigt],[nAdresse],[nAdressDat]) ";
                sql += "      VALUES ";
                sql += " (" + userClass.mandID.ToString() + "," + userClass.kFirma + "," + Convert.ToInt32(kRechnung).ToString() + ",0,0," + nMandart + ",0,0,0,0,0,0) ";

            }



            // The CATCH first returns the error details as a result set, then rolls back and
            // writes a level-10 entry to belmefenLOG with mandant, company and invoice all 0 and
            // the action 'IN Beauftragen'.
            sql += " END TRY BEGIN CATCH ";
            sql +=
                " SELECT ERROR_NUMBER() AS ErrorNumber, ERROR_SEVERITY() AS ErrorSeverity, ERROR_STATE() AS ErrorState,    " +
                " ERROR_PROCEDURE() AS ErrorProcedure, ERROR_LINE() AS ErrorLine, ERROR_MESSAGE() AS ErrorMessage; ";
            sql += " IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION;  ";
            sql += " INSERT INTO [eazybusiness].[dbo].[belmefenLOG] ";
            sql += "            ([kMandant] ";
            sql += "            ,[kBenutzer] ";
            sql += "            ,[cAction] ";
            sql += "            ,[kFirma] ";
            sql += "            ,[kRechnung] ";
            sql += "           ,[cData] ";
            sql += "            ,[dErstellt] ";
            sql += "            ,[nLoglevel]) ";
            sql += "      VALUES ";
            sql +=
                "            (0,0,'IN Beauftragen',0,0,CAST(ISNULL(ERROR_NUMBER(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_SEVERITY(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_STATE(),'') AS varchar(256)) + ' ' +  CAST(ISNULL(ERROR_PROCEDURE(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_LINE(),'') AS varchar(256)) + ' ' + ISNULL(ERROR_MESSAGE(),''),GETDATE(), 10) ";
            sql += "  ";
            sql += " END CATCH; ";
            // Commits only when the TRY completed, since a caught error has already rolled back
            // and left no transaction open.
            sql += " IF @@TRANCOUNT > 0 COMMIT TRANSACTION; ";
            // The whole batch, including its own error handling, is handed to insertSQL in one
            // call.
            dbconn.insertSQL(sql);
        }


        /// <summary>
        /// Inserts one tZahlungsErinnerung row for the invoice, with stage stufe, stage key kstufe,
        /// a deadline frist days from now and the fee chosen by art. It returns 1 when the batch
        /// returned no error rows. Otherwise status keeps 0, or on the older schema the key from
        /// spGetAndUpdatePK.
        /// </summary>
        public int insertMahnstufe(string kRechnung, string kBenutzer, string kFirma, string mahnungText, string stufe, string frist,string kstufe,auftragArt art)
        {
            var status = 0;
            var inserted = false;

            try
            {
                SqlConnection conn;
                SqlCommand cmd;
                SqlDataReader rs;
                conn = new SqlConnection(dbconn.stringbuilder());
                cmd = new SqlCommand();
                conn.Open();
                var sql = "";
                // On the older schema a primary key for tMahnung is requested first. Its value
                // only becomes the return value when the insert fails, because success sets status
                // to 1.
                if (!Core.neueJTLWawi)
                {
                    sql = " use " + userClass.mandDB + " ;";
                    sql += " EXEC dbo.spGetAndUpdatePK 'tMahnung' ";
                    cmd.CommandText = sql;
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    rs = cmd.ExecuteReader();
                    while (rs.Read())
                    {
                        status = Convert.ToInt32(rs[0]);
                    }

                    rs.Close();
                }
                var fmahngebuehr = "0.0";
                // Fee by order type: collection charges the dunning fee, dunning service the
                // payment-reminder fee, and a payment reminder none. The text is placed into
                // fGebuehr and fGebuehrPauschal unquoted, so it must be a SQL numeric literal.
                switch (art)
                {
                    case auftragArt.inkasso:
                        fmahngebuehr = userClass.JTLgebMahnung;
                        break;
                    case auftragArt.mahnservice:
                        fmahngebuehr = userClass.JTLgebZahlungsErrinerung;
                        break;
                    case auftragArt.zahlungserinnerung:
                        fmahngebuehr = "0.0";
                        break;
                }

                sql = "";
                // The insert runs inside a transaction with TRY/CATCH, so a failing insert is
                // rolled back and logged by the batch itself.
                sql = sql + " use " + userClass.mandDB + "; BEGIN TRANSACTION; BEGIN TRY ";
                sql += " INSERT INTO [dbo].[tZahlungsErinnerung] ";
                sql += "            ([kRechnung]  ";
                sql += "            ,[kMahnstufe] ";
                sql += "            ,[kFirma] ";
                sql += "            ,[kKundengruppe] ";
                sql += "            ,[nMahnstufeAktuell] ";
                sql += "            ,[dZahlungsfrist] ";
                sql += "            ,[dErstellt] ";
                sql += "            ,[dMahndatum] ";
                sql += "            ,[dErledigt] ";
                sql += "            ,[fGebuehr] ";
                sql += "            ,[nKarenzzeit] ";
                sql += "            ,[nZahlungsfristInTagen] ";
                sql += "            ,[fGebuehrPauschal] ";
                sql += "            ,[fGebuehrZinssatz] ";
                sql += "            ,[cKommentar] ";
                sql += "            ,[fBruttoBetrag]) ";
                sql += "      VALUES ";
                sql += "            (" + kRechnung + " ";
                sql += "            ," + kstufe + " ";
                sql += "            ," + kFirma + " ";
                // kKundengruppe is always written as 1, and the grace period as 0.
                sql += "            ,1 ";
                sql += "            ," + stufe + " ";
                // Deadline = now + frist days at the same time of day; e.g. frist "14" on the 1st
                // at 10:00 gives the 15th at 10:00. A non-numeric frist throws into the catch
                // below before the batch is sent.
                sql += "            ,CONVERT(DATETIME,'" + DateTime.Now.AddDays(Convert.ToInt32(frist)).ToString("yyyy-MM-dd HH:mm:ss") + "',102) ";
                sql += "            ,CONVERT(DATETIME,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102) ";
                sql += "            ,CONVERT(DATETIME,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102) ";
                sql += "            ,NULL ";
                sql += "            ," + fmahngebuehr + " ";
                sql += "            ,0 ";
                sql += "            ," + frist + " ";
                sql += "            ," + fmahngebuehr + " ";
                sql += "            ,0.0 ";
                // mahnungText is embedded as a quoted literal; the callers pass fixed texts.
                sql += "            ,'" + mahnungText + "'";
                // fBruttoBetrag takes the order value from vBestellungEckDaten through a
                // sub-select on kRechnung.
                sql += "            ,(select dbo.vBestellungEckDaten.fwert from dbo.trechnung left join dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.trechnung.tBestellung_kBestellung where kRechnung = " + kRechnung + ")) ";
                sql += " END TRY BEGIN CATCH ";
                sql +=
                    " SELECT ERROR_NUMBER() AS ErrorNumber, ERROR_SEVERITY() AS ErrorSeverity, ERROR_STATE() AS ErrorState,    " +
                    " ERROR_PROCEDURE() AS ErrorProcedure, ERROR_LINE() AS ErrorLine, ERROR_MESSAGE() AS ErrorMessage; ";
                sql += " IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION;  ";
                sql += " INSERT INTO [eazybusiness].[dbo].[belmefenLOG] ";
                sql += "            ([kMandant] ";
                sql += "            ,[kBenutzer] ";
                sql += "            ,[cAction] ";
                sql += "            ,[kFirma] ";
                sql += "            ,[kRechnung] ";
                sql += "           ,[cData] ";
                sql += "            ,[dErstellt] ";
                sql += "            ,[nLoglevel]) ";
                sql += "      VALUES ";
                sql += "            (0,0,'Mahnstufe',0,0,CAST(ISNULL(ERROR_NUMBER(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_SEVERITY(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_STATE(),'') AS varchar(256)) + ' ' +  CAST(ISNULL(ERROR_PROCEDURE(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_LINE(),'') AS varchar(256)) + ' ' + ISNULL(ERROR_MESSAGE(),''),GETDATE(), 10) ";
                sql += "  ";
                sql += " END CATCH; ";
                sql += " IF @@TRANCOUNT > 0 COMMIT TRANSACTION; ";

                cmd.CommandText = sql;
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection = conn;
                // The batch returns a result set only from its CATCH SELECT, so any row read here
                // means the insert failed. inserted is set in that case, and error number,
                // severity, state and procedure go to the log at level 10.
                rs = cmd.ExecuteReader();
                while (rs.Read())
                {
                    inserted = true;
                    this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, mahnungText, kFirma,
                        kRechnung,
                        rs[0] + " - " + rs[1] + " - " + rs[2] + " - " + rs[3],
                        DateTime.Today.ToString(), "10");
                }

                rs.Close();
                conn.Close();

                // No rows means the TRY completed: the return value becomes 1 and a level-1 entry
                // is logged.
                if (!inserted)
                {
                    status = 1;
                    this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Mahnstufe eingetragen",
                        kFirma,
                        kRechnung,
                        mahnungText,
                        DateTime.Today.ToString(), "1");
                }
            }
            catch (System.Exception ex)
            {
                // Connection and conversion errors are logged at level 10, and status is returned
                // unchanged, normally 0.
                this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Mahnstufe", kFirma, kRechnung,
                    ex.Message,
                    DateTime.Today.ToString(), "10");
            }

            return status;
        }

        /// <summary>
        /// Moves the deadline, creation and dunning dates of an existing tZahlungsErinnerung row
        /// instead of inserting a new one; zeAuftrag uses it when updateMahnstufe is set. With own
        /// stages the row is matched by stage key kstufe, otherwise by current stage 1.
        /// </summary>
        public void _updateMahnstufe(string kRechnung, string kBenutzer, string kFirma, string mahnungText,
            string stufe, string frist, string kstufe)
        {
            var inserted = false;

            try
            {
                SqlConnection conn;
                SqlCommand cmd;
                SqlDataReader rs;
                conn = new SqlConnection(dbconn.stringbuilder());
                cmd = new SqlCommand();
                conn.Open();
                var sql = "";
                // Both variants require Core.neueJTLWawi. Otherwise sql stays empty, executing it
                // fails, and the catch logs the exception.
                if (Core.neueJTLWawi)
                    if (userClass.useJTLMahnstufen)
                    {
                        sql = "";
                        sql = sql + " use " + userClass.mandDB + "; BEGIN TRANSACTION; BEGIN TRY ";
                        sql += " update dbo.tZahlungsErinnerung set ";

                        // The new deadline is frist days from now at the current time; e.g. frist
                        // "10" moves it ten days ahead of today.
                        sql += "         [dZahlungsfrist] = CONVERT(DATETIME,'" +
                               DateTime.Now.AddDays(Convert.ToInt32(frist)).ToString("yyyy-MM-dd HH:mm:ss") + "',102)  ";
                        sql += "            ,[dErstellt] = CONVERT(DATETIME,'" +
                               DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102) ";
                        sql += "            ,[dMahndatum] = CONVERT(DATETIME,'" +
                               DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102)";
                        sql += "  where kFirma = " + kFirma + " and kRechnung = " + kRechnung + "and kMahnstufe = " +
                               kstufe;

                        sql += " END TRY BEGIN CATCH ";
                        sql +=
                            " SELECT ERROR_NUMBER() AS ErrorNumber, ERROR_SEVERITY() AS ErrorSeverity, ERROR_STATE() AS ErrorState,    " +
                            " ERROR_PROCEDURE() AS ErrorProcedure, ERROR_LINE() AS ErrorLine, ERROR_MESSAGE() AS ErrorMessage; ";
                        sql += " IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION;  ";
                        sql += " INSERT INTO [eazybusiness].[dbo].[belmefenLOG] ";
                        sql += "            ([kMandant] ";
                        sql += "            ,[kBenutzer] ";
                        sql += "            ,[cAction] ";
                        sql += "            ,[kFirma] ";
                        sql += "            ,[kRechnung] ";
                        sql += "           ,[cData] ";
                        sql += "            ,[dErstellt] ";
                        sql += "            ,[nLoglevel]) ";
                        sql += "      VALUES ";
                        sql +=
                            "            (0,0,'Mahnstufe',0,0,CAST(ISNULL(ERROR_NUMBER(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_SEVERITY(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_STATE(),'') AS varchar(256)) + ' ' +  CAST(ISNULL(ERROR_PROCEDURE(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_LINE(),'') AS varchar(256)) + ' ' + ISNULL(ERROR_MESSAGE(),''),GETDATE(), 10) ";
                        sql += "  ";
                        sql += " END CATCH; ";
                        sql += " IF @@TRANCOUNT > 0 COMMIT TRANSACTION; ";
                    }
                    else
                    {
                        sql = "";
                        sql = sql + " use " + userClass.mandDB + "; BEGIN TRANSACTION; BEGIN TRY ";
                        sql += " update dbo.tZahlungsErinnerung set ";

                        sql += "         [dZahlungsfrist] = CONVERT(DATETIME,'" +
                               DateTime.Now.AddDays(Convert.ToInt32(frist)).ToString("yyyy-MM-dd HH:mm:ss") + "',102)  ";
                        sql += "            ,[dErstellt] = CONVERT(DATETIME,'" +
                               DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102) ";
                        sql += "            ,[dMahndatum] = CONVERT(DATETIME,'" +
                               DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',102)";
                        sql += "  where kFirma = " + kFirma + " and kRechnung = " + kRechnung +
                               "and nMahnstufeAktuell = 1";

                        sql += " END TRY BEGIN CATCH ";
                        sql +=
                            " SELECT ERROR_NUMBER() AS ErrorNumber, ERROR_SEVERITY() AS ErrorSeverity, ERROR_STATE() AS ErrorState,    " +
                            " ERROR_PROCEDURE() AS ErrorProcedure, ERROR_LINE() AS ErrorLine, ERROR_MESSAGE() AS ErrorMessage; ";
                        sql += " IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION;  ";
                        sql += " INSERT INTO [eazybusiness].[dbo].[belmefenLOG] ";
                        sql += "            ([kMandant] ";
                        sql += "            ,[kBenutzer] ";
                        sql += "            ,[cAction] ";
                        sql += "            ,[kFirma] ";
                        sql += "            ,[kRechnung] ";
                        sql += "           ,[cData] ";
                        sql += "            ,[dErstellt] ";
                        sql += "            ,[nLoglevel]) ";
                        sql += "      VALUES ";
                        sql +=
                            "            (0,0,'Mahnstufe',0,0,CAST(ISNULL(ERROR_NUMBER(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_SEVERITY(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_STATE(),'') AS varchar(256)) + ' ' +  CAST(ISNULL(ERROR_PROCEDURE(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_LINE(),'') AS varchar(256)) + ' ' + ISNULL(ERROR_MESSAGE(),''),GETDATE(), 10) ";
                        sql += "  ";
                        sql += " END CATCH; ";
                        sql += " IF @@TRANCOUNT > 0 COMMIT TRANSACTION; ";
                    }


                cmd.CommandText = sql;
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection = conn;
                rs = cmd.ExecuteReader();
                // As in insertMahnstufe, rows only come from the CATCH SELECT, so a row read here
                // means the update failed.
                while (rs.Read())
                {
                    inserted = true;
                    this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, mahnungText, kFirma,
                        kRechnung,
                        rs[0] + " - " + rs[1] + " - " + rs[2] + " - " + rs[3],
                        DateTime.Today.ToString(), "10");
                }

                rs.Close();
                conn.Close();

                // The level-1 entry 'Frist aktualisiert' is also written when the update matched
                // no row at all.
                if (!inserted)
                    this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Frist aktualisiert",
                        kFirma,
                        kRechnung,
                        mahnungText,
                        DateTime.Today.ToString(), "1");
            }
            catch (System.Exception ex)
            {
                this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Mahnstufe", kFirma, kRechnung,
                    ex.Message,
                    DateTime.Today.ToString(), "10");
            }
        }

        /// <summary>
        /// Stores one booking in belmefenAuftragDetail. Only Rechnung, Zahlung, Korrektur and
        /// Gutschein rows are kept, so order, tracking, cost and fee rows are skipped. Values are
        /// passed as SQL parameters, and each call opens its own connection.
        /// </summary>
        private void fillSave(string mandant, string firma, string rechnung, string detail, string datum, string wert,
            string kdetail, string cRechnungsNr, string cGutschriftNr)
        {
            if (detail == "Rechnung" || detail == "Zahlung" || detail == "Korrektur" || detail =="Gutschein")
            {
                var conn = new SqlConnection(dbconn.stringbuilder());
                var cmd = new SqlCommand();
                conn.Open();
                string mysql =
                    "" +
                        "INSERT INTO [eazybusiness].[dbo].[belmefenAuftragDetail] " +
                            "([kMandant],[kFirma],[kRechnung],[kDetail],[cDetail],[dErstellt],[fwert],[cRechnungsNr],[cGutschriftNr] )" +
                        " VALUES " +
                            "(@kMandant,@kFirma,@kRechnung,@kDetail,@cDetail,@dErstellt,@fwert,@cRechnungsNr,@cGutschriftNr) ";

                DateTime myDate;
                // datum is the ToString of a DateTime produced in the same process, so parsing
                // with the current culture reads it back. A value that cannot be parsed throws to
                // the caller, and every caller has its own catch.
                myDate = DateTime.Parse(datum);

                var addDetail = new SqlCommand(mysql);
                addDetail.Parameters.Add("@kMandant", SqlDbType.Int).Value = (object)Convert.ToInt32(mandant) ?? DBNull.Value;
                addDetail.Parameters.Add("@kFirma", SqlDbType.VarChar).Value = (object)firma ?? DBNull.Value;
                addDetail.Parameters.Add("@kRechnung", SqlDbType.VarChar).Value = (object)rechnung ?? DBNull.Value;
                addDetail.Parameters.Add("@kDetail", SqlDbType.VarChar).Value = (object)kdetail ?? DBNull.Value;
                addDetail.Parameters.Add("@cDetail", SqlDbType.VarChar).Value= (object)detail ?? DBNull.Value;
                addDetail.Parameters.Add("@dErstellt", SqlDbType.DateTime).Value = (object)myDate ?? DBNull.Value;
                addDetail.Parameters.Add("@fwert", SqlDbType.Decimal).Value = (object)wert ?? DBNull.Value;
                addDetail.Parameters.Add("@cRechnungsNr", SqlDbType.VarChar).Value = (object)cRechnungsNr ?? DBNull.Value;
                addDetail.Parameters.Add("@cGutschriftNr", SqlDbType.VarChar).Value = (object)cGutschriftNr ?? DBNull.Value;
                addDetail.Connection = conn;
                // One insert per booking; duplicate calls for the same booking add duplicate rows,
                // because nothing is checked beforehand.
                addDetail.ExecuteNonQuery();
                conn.Close();
            }
        }

        /// <summary>
        /// Removes the lock that sperreKunde set for the invoice's customer. Level 1 clears the
        /// local lock, 2 removes the service blacklist entry, 3 does both. The result counts
        /// successful steps, so level 3 with both succeeding returns 2.
        /// </summary>
        public int entsperreKunde(int kRechnung, int sperreLevel)
        {
            var returnb = 0;
            
            // An invoice with a belmefenRechnung row of direction 'X' for this mandant is left
            // untouched and returns 0.
            if (dbconn.getSQLResults("use eazybusiness; select * from dbo.belmefenRechnung where kMandant = " + userClass.mandID.ToString() + " AND kRechnung = " + kRechnung.ToString() + " AND cRichtung = 'X'",false).Rows.Count > 0)
                return 0;
            
            switch (sperreLevel)
            {
                case 1:
                {
                    returnb = returnb + entsperreKundeJTL(kRechnung);

                    break;
                }
                case 2:
                {
                    returnb = returnb + deletefromgwBlacklist(kRechnung);

                    break;
                }
                case 3:
                {
                    returnb = returnb + deletefromgwBlacklist(kRechnung);
                    returnb = returnb + entsperreKundeJTL(kRechnung);

                    break;
                }
                // Level 0 and any level not listed change nothing and return 0.
                case 0:
               {
                    //nope gar nicht sperren 
                    break;
                }
            }

            return returnb;
        }

        /// <summary>
        /// Builds the order XML for the service from getAuftragPos rows. Mahnservice loads with
        /// kvopArt "0" and no fee row, Inkasso with "1" plus the Mahnkosten row. The type in column
        /// 1 decides the target: order → header and debtor, Zusatztext → text info, Zahlung →
        /// payment, Rechnung → invoice header, Korrektur → correction, cost names → additional
        /// costs.
        /// </summary>
        public string createBELMEFENOrderXML(lvItemData bestellung,orderType ordertype = orderType.Mahnservice)
        {
            var xmlData = new belmefenAuftrag();
            xmlData.belmefenVersion = "1.0";
            xmlData.productType = "JTL-Wawi";
            xmlData.internalId = bestellung.kRechnung;
            xmlData.paymentType = bestellung.zahlartName;
            xmlData.orderType = ordertype == orderType.Inkasso ? "Inkasso" : "Mahnservice";
            List<belmefenAuftragAdditionalCostsAdditionalCost> additionalCostsList = new List<belmefenAuftragAdditionalCostsAdditionalCost>();
            var orderDetailsList = new List<belmefenAuftragOrderDetailsDetail>();
            var paymentList = new List<belmefenAuftragPaymentInformationPayment>();
            var clientList = new List<belmefenAuftragClientInformationClient>();
            var addInfoList = new List<belmefenAuftragAdditionalInformationsAdditionalInformation>();
            var debitorInfoList = new List<belmefenAuftragDebtorInformationDebtor>();


            // Fee rows are requested for every order type except Mahnservice.
            bool mahngebuehr = ordertype != orderType.Mahnservice;
            var ordermit = getAuftragPos(bestellung.kRechnung,userClass.kFirma,userClass.mandID.ToString(), ordertype == orderType.Mahnservice ? "0" : "1", mahngebuehr);

            

            foreach (DataRow row in ordermit.sqlRS.Rows)
            {
                if (row[1].ToString() == "Auftrag")
                {
                    xmlData.ordernumber = row[2].ToString();
                    // Dates are converted from the row's ToString text by
                    // Conversion.dateTimeMysql.
                    xmlData.orderdate = Conversion.dateTimeMysql(row[3].ToString());
                    var clientinformation = new belmefenAuftragDebtorInformationDebtor();
                    // Debtor fields are taken by column position: 9 salutation, 8 company, 7
                    // customer number, 11–20 name, address and contact data, 22 birthday.
                    clientinformation.salutation = row[9].ToString();
                    clientinformation.company = row[8].ToString();
                    clientinformation.customernumber = row[7].ToString();
                    clientinformation.firstname = row[11].ToString();
                    clientinformation.lastname = row[12].ToString();
                    clientinformation.street = row[13].ToString();
                    clientinformation.zipcode = row[14].ToString();
                    clientinformation.city = row[15].ToString();
                    clientinformation.country = row[16].ToString();
                    clientinformation.telphone = row[17].ToString();
                    clientinformation.fax = row[18].ToString();
                    clientinformation.email = row[19].ToString();
                    clientinformation.mobile = row[20].ToString();
                    clientinformation.dateofbirth = row[22].ToString();
                    debitorInfoList.Add(clientinformation);

                }
                else
                {
                    if (row[1].ToString() == "Zusatztext")
                    {
                        var typeinformation = new belmefenAuftragAdditionalInformationsAdditionalInformation();
                        typeinformation.date = Conversion.dateTimeMysql(row[3].ToString());
                        typeinformation.type = "Text";
                        // The text of Zusatztext rows sits in column 30, the note column of the
                        // UNION.
                        typeinformation.value = row[30].ToString();
                        addInfoList.Add(typeinformation);
                    }
                    else
                    {
                        if (row[1].ToString() == "Zahlung")
                        {
                            // The payment id comes from column 29, and the amount from column 27
                            // via Single.Parse in the current culture, matching how it was
                            // rendered.
                            var payment = new belmefenAuftragPaymentInformationPayment() { date = Conversion.dateTimeMysql(row[3].ToString()), id = row[29].ToString(), type = "Zahlung", value = Conversion.getStringFromFloat(Single.Parse(row[27].ToString())) };
                            paymentList.Add(payment);
                        }
                        else
                        {
                            if (row[1].ToString() == "Rechnung")
                            {
                                xmlData.invoicedate = Conversion.dateTimeMysql(row[3].ToString());
                                xmlData.invoicenumber = row[2].ToString();
                                // Order value is the invoice row's summed line total from column
                                // 27.
                                xmlData.ordervalue = Conversion.getStringFromFloat(Single.Parse(row[27].ToString()));
                            }
                            else
                            {
                                if(row[1].ToString() == "Korrektur")
                                {
                                    // Corrections are kept as an array grown by one per Korrektur
                                    // row, starting from an empty array when none exists yet.
                                    var korrekturen = xmlData.correction ?? new belmefenAuftragCorrection[0];
                                    Array.Resize(ref korrekturen, korrekturen.Length + 1);
                                    korrekturen[korrekturen.Length - 1] = new belmefenAuftragCorrection() { date = Conversion.dateTimeMysql(row[3].ToString()), value = Conversion.getStringFromFloat(Single.Parse(row[27].ToString())), number = row[29].ToString() };
                                    xmlData.correction = korrekturen;
                                }
                                // This test runs independently of the Korrektur test: 'Mahnkosten'
                                // and cost rows whose type contains 'kosten' or 'forderung' become
                                // additional costs with that type as text.
                                if (row[1].ToString().Contains("kosten") || row[1].ToString().Contains("forderung"))
                                {
                                    additionalCostsList.Add(new belmefenAuftragAdditionalCostsAdditionalCost() { date = Conversion.dateTimeMysql(row[3].ToString()), value = Conversion.getStringFromFloat(Single.Parse(row[27].ToString())), type = row[1].ToString()});
                                }
                            }
                        }
                    }
                }
            }

            
            // All list fields are set, possibly to empty arrays, before serialization.
            xmlData.additionalInformations = addInfoList.ToArray();
            xmlData.paymentInformation = paymentList.ToArray();
            xmlData.clientInformation = clientList.ToArray();
            xmlData.orderDetails = orderDetailsList.ToArray();
            xmlData.debtorInformation = debitorInfoList.ToArray();
            xmlData.additionalCosts = additionalCostsList.ToArray();


            string xml = getXML(xmlData);
            return xml;
        }

        /// <summary>
        /// Serializes the order with XmlSerializer into an indented document written through
        /// Utf8StringWriter, and returns its text.
        /// </summary>
        public string getXML(belmefenAuftrag input)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(belmefenAuftrag));

            using (var writer = new Utf8StringWriter())
            {
                using (var xml = XmlWriter.Create(writer,new XmlWriterSettings {Indent = true,Encoding = Encoding.UTF8} ))
                {
                    serializer.Serialize(xml, input);
                    return writer.ToString();
                }
            }
        }

        /// <summary>
        /// Clears the lock flag of the invoice's customer in the mandant database and resets
        /// cSperre and nSperre in belmefenAuftrag. Returns 1 if the invoice was found, otherwise 0.
        /// The update runs through insertSQL on another connection while this reader is still open.
        /// </summary>
        public int entsperreKundeJTL(int kRechnung)
        {
            var rückgabe = 0;
            var myQuery = "";
            var conn = new SqlConnection(dbconn.stringbuilder());
            var cmd = new SqlCommand();
            myQuery = myQuery + " use " + userClass.mandDB + " ; ";
            myQuery += " SELECT   tKunde_kKunde";
            myQuery += " FROM         dbo.trechnung ";
            myQuery = myQuery + " WHERE     kRechnung =  " + kRechnung.ToString() + " ";
            cmd.CommandText = myQuery;
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.Connection = conn;
            conn.Open();

            var sqlRS = cmd.ExecuteReader();
            while (sqlRS.Read())
            {
                // Both updates go in one batch: first the mandant's customer record, then this
                // program's order row, limited to the current mandant.
                var sql = "use " + userClass.mandDB +
                          " ; update dbo.tkunde set cSperre = 'N' where kKunde = " + sqlRS[0] +
                          "; use eazybusiness ; update dbo.belmefenAuftrag set cSperre = 'N',nSperre = 0 where kRechnung = " +
                          kRechnung.ToString() + " and kMandant = " + userClass.mandID.ToString();

                this.dbconn.insertSQL(sql);
                this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Kundensperre",
                    userClass.kFirma, kRechnung.ToString(),
                    "Kundensperre aufgehoben", DateTime.Today.ToString(), "1");

                rückgabe = 1;
            }

            sqlRS.Close();

            conn.Close();

            return rückgabe;
        }


        /// <summary>
        /// Asks the service to remove the blacklist entry for the invoice, with empty person fields
        /// and the last flag set to true. Only a positive setBlacklist answer resets nSperre to 0
        /// and returns 1. Any exception, including a missing login entry, returns 0.
        /// </summary>
        public int deletefromgwBlacklist(int kRechnung)
        {
            var rückgabe = 0;

            try
            {
                var _belmefenLogin = userClass.belmefenLoginData[userClass.kFirma];
                var belmefen = new RenlaZo.ws.VOPservice();
                var blreq = belmefen.setBlackList(_belmefenLogin.user, _belmefenLogin.authCode, "", "", "", "", "", "", kRechnung.ToString(), true);
                if (blreq.setBlacklist)
                {
                    var sql = "use eazybusiness; update dbo.belmefenAuftrag set nSperre = 0  where kRechnung = " + kRechnung.ToString() + " and kMandant = " + userClass.mandID.ToString();

                    this.dbconn.insertSQL(sql);
                    this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Kundensperre",
                        userClass.kFirma, kRechnung.ToString(),
                        "Blackliste aufgehoben", DateTime.Today.ToString(), "1");

                    rückgabe = 1;
                }
            }
            catch (System.Exception)
            {
            }


            return rückgabe;
        }

        /// <summary>
        /// Reports the invoice's billing person to the service blacklist and, if the report is
        /// accepted, stores sperrLevel in belmefenAuftrag.nSperre. Exceptions per row are
        /// swallowed, so a failure leaves nSperre unchanged.
        /// </summary>
        public void sperreKundeBoniGateway(int kRechnung,int sperrLevel =2)
        {
            var myQuery = "";
            var conn = new SqlConnection(dbconn.stringbuilder());
            var cmd = new SqlCommand();
            myQuery = myQuery + " use " + userClass.mandDB + " ; ";
            // ISNULL turns a missing birthday into ''. The inner join to the billing address means
            // an invoice without one produces no row, and nothing is sent.
            myQuery = myQuery + " select rechnungsadresse.cVorname,rechnungsadresse.cName,rechnungsadresse.cPLZ,rechnungsadresse.cStrasse,ISNULL(dbo.tkunde.cGeburtstag,'') as geb,rechnungsadresse.cOrt from dbo.trechnung left join dbo.tkunde on dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde LEFT JOIN  dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung  where dbo.trechnung.kRechnung = " + kRechnung.ToString() + "";
            cmd.CommandText = myQuery;
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.Connection = conn;
            conn.Open();
            var sqlRS = cmd.ExecuteReader();
            while (sqlRS.Read())
            {
                try
                {
                var _belmefenLogin = userClass.belmefenLoginData[userClass.kFirma];            
                var belmefen = new RenlaZo.ws.VOPservice();
                // Arguments go in the order first name, last name, postcode, city, street,
                // birthday, invoice, false; city is column 5 and street column 3 of the SELECT
                // above.
                var blreq = belmefen.setBlackList(_belmefenLogin.user, _belmefenLogin.authCode, sqlRS[0].ToString(), sqlRS[1].ToString(), sqlRS[2].ToString(), sqlRS[5].ToString(), sqlRS[3].ToString(), sqlRS[4].ToString(), kRechnung.ToString(),false);
                if (blreq.setBlacklist)
                    {
                    var sql = "use eazybusiness; update dbo.belmefenAuftrag set nSperre = " + sperrLevel.ToString() + " where kRechnung = " + kRechnung.ToString() + " and kMandant = " + userClass.mandID.ToString();

                    this.dbconn.insertSQL(sql);
                    this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Kundensperre", userClass.kFirma, kRechnung.ToString(), "Blackliste BoniGateway", DateTime.Today.ToString(), "1");
                }
                }
                catch (System.Exception)
                {
                }
            }
            sqlRS.Close();
            conn.Close();

        }

        /// <summary>
        /// Sets cSperre to 'Y' for the customer of the invoice and logs it; an unknown invoice
        /// changes nothing.
        /// </summary>
        public void sperreKundeJTL(int kRechnung,int sperrLevel=1)
        {
            var myQuery = "";
            var conn = new SqlConnection(dbconn.stringbuilder());
            var cmd = new SqlCommand();
            myQuery = myQuery + " use " + userClass.mandDB + " ; ";
            myQuery += " SELECT   tKunde_kKunde";
            myQuery += " FROM         dbo.trechnung ";
            myQuery = myQuery + " WHERE     kRechnung =  " + kRechnung.ToString() + " ";
            cmd.CommandText = myQuery;
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.Connection = conn;
            conn.Open();
            var sqlRS = cmd.ExecuteReader();
            while (sqlRS.Read())
            {
                var sql = "use " + userClass.mandDB +
                          " ; update dbo.tkunde set cSperre = 'Y' where kKunde = " + sqlRS[0];
                this.dbconn.insertSQL(sql);
                this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Kundensperre",
                    userClass.kFirma, kRechnung.ToString(),
                    "Kunde gesperrt", DateTime.Today.ToString(), "1");
            }

            sqlRS.Close();
            conn.Close();
        }


        /// <summary>
        /// Locks the customer only when herkunft, the origin code of the caller (0 payment
        /// reminder, 1 dunning, 2 collection), is at least userClass.sperreAb. Example: sperreAb
        /// "1" locks after dunning and collection orders but never after a payment reminder.
        /// </summary>
        public void sperreKunde(int kRechnung,int sperreLevel, int herkunft)
        {
            if (herkunft >= Convert.ToInt32(userClass.sperreAb))
            {
                // Level 1 locks locally, 2 on the service blacklist, and 3 does both with level 3
                // stored; 0 and any other value do nothing.
                switch (sperreLevel)
                {
                    case 0:
                    {
                        //nope gar nicht sperren 
                        break;
                    }
                    case 1:
                    {
                        this.sperreKundeJTL(kRechnung, 1);
                        break;
                    }
                    case 2:
                    {
                        this.sperreKundeBoniGateway(kRechnung);
                        break;
                    }
                    case 3:
                    {
                        this.sperreKundeBoniGateway(kRechnung,3);
                        this.sperreKundeJTL(kRechnung,3);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Variant of zeAuftrag that only books the reminder, for delivery types 4 and 5. It
        /// inserts the payment-reminder stage, looks up its tZahlungsErinnerung key into returnKey
        /// and marks status 39, without printing or calling the service. Other types load the
        /// bookings and return without side effects.
        /// </summary>
        public auftragError zeAuftragDLL(string kRechnung, int zeVersandArt, string bcc, bool zeRechnungVersenden,
            bool useCC, bool updateMahnstufe = false, int druckvorlage = 0)
        {
            var ausgabe = new auftragError();
            ausgabe.isError = false;

            if (!userClass.JTLUserRechte.GetRecht(JtlRechte.Rechte.MahnungErstellen))
            {
                ausgabe.isError = true;
                ausgabe.errMsg = "Keine Berechtigung ( Mahnung erstellen ) ";
                return ausgabe;
            }


            //hole rechnung mit positionen aus jtl db
            var _belmefenLogin = userClass.belmefenLoginData[userClass.kFirma];
            auftragUploadData opaArray =
                this.getAuftragPos(kRechnung, userClass.kFirma, userClass.mandID.ToString(), "0");
            if (!opaArray.error.isError)
            {
                // These reads are outside any try, so a result with fewer than two rows throws to
                // the caller.
                ausgabe.betrag = decimal.Parse(opaArray.sqlRS.Rows[1]["Betrag"].ToString());
                ausgabe.cRechnungsNr = opaArray.sqlRS.Rows[1][2].ToString();
                if ((zeVersandArt == 4) || (zeVersandArt ==5))
                {
                    var statusInsert = this.insertMahnstufe(kRechnung, userClass.userID, userClass.kFirma,
                        "TorveZo Zahlungserinnerung", userClass.JTLstufeZahlungsziel, userClass.FristZahlungsziel, userClass.JTLkeyZahlungsziel,upload.auftragArt.zahlungserinnerung);
                    var kzahlungserinnerung = "";

                    // The key is looked up by stage key, invoice and company. An empty answer is
                    // treated as no row and leaves returnKey and the status untouched.
                    kzahlungserinnerung =
                        this.dbconn.getSingleSQLResult("use " + userClass.mandDB +
                                                       ";select kZahlungsErinnerung from dbo.tZahlungsErinnerung where kMahnstufe = " +
                                                       userClass.JTLkeyZahlungsziel + " and kRechnung = " + kRechnung +
                                                       " and kFirma = " + userClass.kFirma);

                    if (kzahlungserinnerung != "")
                    {
                        ausgabe.returnKey = Convert.ToInt32(kzahlungserinnerung);
                        
                        // nMandart "2" writes the belmefenAuftrag snapshot with status 39 but
                        // leaves belmefenStatus as it is.
                        setBELMEFENAuftrag(kRechnung, "39", "2");
                    }
                    
                }
            }

            if (ausgabe.isError)
            {
                var sql = "use eazybusiness; delete from dbo.belmefenUploadTask where kFirma = " + userClass.kFirma +
                          " and kMandant = " + userClass.mandID.ToString() + " and kRechnung = " + kRechnung +
                          " ";
                this.dbconn.insertSQL(sql);
            }

            return ausgabe;
        }

        /// <summary>
        /// Creates a payment reminder for one invoice, with zeVersandArt choosing the channel: 4
        /// prints through Core.externDLL, 5 only books the stage, 3 and values above 5 go to the
        /// web service, and values below 3 send an email, where 2 also calls the service. On
        /// success it writes status 39, records or updates the stage and may lock with herkunft 0.
        /// </summary>
        public auftragError zeAuftrag(string kRechnung, int zeVersandArt, string bcc, bool zeRechnungVersenden,
            bool useCC, bool updateMahnstufe = false, int druckvorlage = 0)
        {
            var ausgabe = new auftragError();
            ausgabe.isError = false;

            if (!userClass.JTLUserRechte.GetRecht(JtlRechte.Rechte.MahnungErstellen))
            {
                ausgabe.isError = true;
                ausgabe.errMsg = "Keine Berechtigung ( Mahnung erstellen ) ";
                return ausgabe;
            }


            //hole rechnung mit positionen aus jtl db
            var _belmefenLogin = userClass.belmefenLoginData[userClass.kFirma];
            auftragUploadData opaArray =
                this.getAuftragPos(kRechnung, userClass.kFirma, userClass.mandID.ToString(), "0");
            if (!opaArray.error.isError)
            {
                // Outside any try: fewer than two booking rows throw to the caller before any
                // channel is chosen.
                ausgabe.betrag = decimal.Parse(opaArray.sqlRS.Rows[1]["Betrag"].ToString());
                ausgabe.cRechnungsNr = opaArray.sqlRS.Rows[1][2].ToString();
                if (zeVersandArt == 4 || zeVersandArt == 5)
                {
                    // For print and book-only delivery the stage is inserted first, so its key
                    // exists by the time the print call needs it.
                    int statusInsert = this.insertMahnstufe(kRechnung, userClass.userID, userClass.kFirma,
                        "TorveZo Zahlungserinnerung", userClass.JTLstufeZahlungsziel, userClass.FristZahlungsziel, userClass.JTLkeyZahlungsziel,upload.auftragArt.zahlungserinnerung);
                    var kzahlungserinnerung = "";

                    kzahlungserinnerung =
                        this.dbconn.getSingleSQLResult("use " + userClass.mandDB +
                                                       ";select kZahlungsErinnerung from dbo.tZahlungsErinnerung where kMahnstufe = " +
                                                       userClass.JTLkeyZahlungsziel + " and kRechnung = " + kRechnung +
                                                       " and kFirma = " + userClass.kFirma);

                    if (kzahlungserinnerung != "")
                    {
                        try
                        {
                            // Printing needs delivery type 4 and a working external library. The
                            // key list holds the single reminder key, and druckvorlage selects the
                            // print template.
                            if ((zeVersandArt == 4) && (Core.errorExternDLL == false))
                            {
                                var ext = Core.externDLL;
                                ext.externDLLInit();
                                List<int> keys = new List<int>();
                                keys.Add(Convert.ToInt32(kzahlungserinnerung));
                                ext.JTL_AusgabeDruckeMahnung(keys, druckvorlage);
                                setBELMEFENAuftrag(kRechnung, "39", "2");
                            }
                            else
                            {
                                // Type 5 ends here without an error; only a failed external
                                // library turns this into an error, for either type.
                                if (Core.errorExternDLL)
                                {
                                    ausgabe.isError = true;
                                    ausgabe.errMsg = "Fehler JTLWawiExtern.dll";
                                }
                            }
                        }
                        catch (System.Exception exception)
                        {
                            ausgabe.isError = true;
                            ausgabe.errMsg = "Bitte Fehlerbericht versenden1";
                            this.dbconn.logExceptions(exception,false,"zeAuftrag",kRechnung);
                        }
                    }
                }
                else if (zeVersandArt > 2)
                {
                    try
                    {
                        var belmefenService = new RenlaZo.ws.VOPservice();
                        var auftragRückgabe = new RenlaZo.ws.auftragArray();
                        auftragRückgabe = belmefenService.newZahlungserinnerung(_belmefenLogin.user, _belmefenLogin.authCode,
                            opaArray.csvArray, opaArray.checksum,
                            kRechnung, zeVersandArt.ToString(), zeRechnungVersenden.ToString());

                        if (auftragRückgabe.status == "ValidOrder")
                        {
                            if (zeRechnungVersenden)
                            {
                                setBELMEFENAuftrag(kRechnung, "39", "2");
                            }
                            else
                            {
                                // Without the invoice attachment, nUpload of the upload task is
                                // reset to NULL before the status is written.
                                var upquery = "use eazybusiness; update dbo.belmefenUploadTask set nUpload = NULL where kRechnung = " + kRechnung + " and kMandant = " + userClass.mandID.ToString();
                                dbconn.insertSQL(upquery);
                                setBELMEFENAuftrag(kRechnung, "39", "2");
                            }

                            // On this path the bookings are stored, so the uploaded rows and
                            // belmefenAuftragDetail stay in step.
                            foreach (DataRow row in opaArray.sqlRS.Rows)
                            {
                                this.fillSave(userClass.mandID.ToString(), userClass.kFirma, kRechnung, row[1].ToString(), row[3].ToString(), row[27].ToString(), row[28].ToString(), row[2].ToString(), row[29].ToString());
                            }
                            
                            this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID,
                                "Zahlungserinnerung",
                                userClass.kFirma, kRechnung,
                                "Zahlungserinnerung beauftragt", DateTime.Now.ToString(), "0");
                            // updateMahnstufe moves the dates of the existing stage row instead of
                            // inserting another one.
                            if (updateMahnstufe)
                            {
                                this._updateMahnstufe(kRechnung, userClass.userID, userClass.kFirma,
                                    "TorveZo Zahlungserinnerung", userClass.JTLstufeZahlungsziel, userClass.FristZahlungsziel, userClass.JTLkeyZahlungsziel);
                            }
                            else
                            {
                                int statusInsert = this.insertMahnstufe(kRechnung, userClass.userID, userClass.kFirma,
                                    "TorveZo Zahlungserinnerung", userClass.JTLstufeZahlungsziel, userClass.FristZahlungsziel, userClass.JTLkeyZahlungsziel,upload.auftragArt.zahlungserinnerung);
                            }
                            // herkunft 0 locks only when userClass.sperreAb is 0 or lower.
                            sperreKunde(Convert.ToInt32(kRechnung), Convert.ToInt32(userClass.Sperre), 0);
                        }

                        if (auftragRückgabe.status == "Error")
                        {
                            ausgabe.isError = true;
                            ausgabe.errMsg = auftragRückgabe.statusmsg;
                        }

                        
                    }
                    catch (System.Exception ex1)
                    {
                        ausgabe.isError = true;
                        ausgabe.errMsg = "Bitte Fehlerbericht versenden1";
                        this.dbconn.logExceptions(ex1, false, "zeAuftrag", kRechnung);
                    }
                }
                else
                {
                    //emailversand
                    var statusVersand = this.ZahlungsErrinerungEmailVersand(kRechnung, zeVersandArt, zeRechnungVersenden,
                        opaArray, useCC, bcc);
                    // For types below 3 the email is sent first; nothing is booked unless sending
                    // succeeded, and a failed send passes its message on to the caller.
                    if (!statusVersand.isError)
                    {
                        try
                        {
                            // Types below 2 finish locally: status 39, upload task reset, stage
                            // insert or update, and the lock check. On this path the bookings are
                            // not stored in belmefenAuftragDetail.
                            if (zeVersandArt < 2)
                            {
                                setBELMEFENAuftrag(kRechnung, "39", "2");
                                var upquery = "use eazybusiness; update dbo.belmefenUploadTask set nUpload = NULL where kRechnung = " + kRechnung + " and kMandant = " + userClass.mandID.ToString();
                                dbconn.insertSQL(upquery);
                                if (updateMahnstufe)
                                    this._updateMahnstufe(kRechnung, userClass.userID, userClass.kFirma,
                                        "TorveZo Zahlungserinnerung", userClass.JTLstufeZahlungsziel, userClass.FristZahlungsziel, userClass.JTLkeyZahlungsziel);
                                else
                                    this.insertMahnstufe(kRechnung, userClass.userID, userClass.kFirma,
                                        "TorveZo Zahlungserinnerung", userClass.JTLstufeZahlungsziel, userClass.FristZahlungsziel, userClass.JTLkeyZahlungsziel,upload.auftragArt.zahlungserinnerung);
                                this.sperreKunde(Convert.ToInt32(kRechnung), Convert.ToInt32(userClass.Sperre), 0);
                            }
                            else
                            {
                                // Type 2 also places the reminder with the service after the email
                                // went out.
                                var belmefenService = new RenlaZo.ws.VOPservice();

                                var auftragRückgabe = new RenlaZo.ws.auftragArray();
                                auftragRückgabe = belmefenService.newZahlungserinnerung(_belmefenLogin.user, _belmefenLogin.authCode,
                                    opaArray.csvArray, opaArray.checksum, kRechnung, zeVersandArt.ToString(),
                                    zeRechnungVersenden.ToString());
                                if (auftragRückgabe.status == "ValidOrder")
                                {
                                    if (zeRechnungVersenden)
                                    {
                                        setBELMEFENAuftrag(kRechnung, "39", "2");
                                    }
                                    else
                                    {
                                        var upquery = "use eazybusiness; update dbo.belmefenUploadTask set nUpload = NULL where kRechnung = " + kRechnung + " and kMandant = " + userClass.mandID.ToString();
                                        dbconn.insertSQL(upquery);
                                        setBELMEFENAuftrag(kRechnung, "39", "2");
                                    }
                                }               

                                if (auftragRückgabe.status == "Error")
                                {
                                    ausgabe.isError = true;
                                    ausgabe.errMsg = auftragRückgabe.statusmsg;
                                }

                                // Runs for every answer other than Error, including ones that did
                                // not write the status row above.
                                if (!ausgabe.isError)
                                {
                                foreach (DataRow row in opaArray.sqlRS.Rows)
                                {
                                    this.fillSave(userClass.mandID.ToString(), userClass.kFirma, kRechnung, row[1].ToString(), row[3].ToString(), row[27].ToString(), row[28].ToString(), row[2].ToString(), row[29].ToString());
                                }

                                this.dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID,
                                    "Zahlungserinnerung",
                                    userClass.kFirma, kRechnung,
                                    "Zahlungserinnerung beauftragt", DateTime.Now.ToString(), "0");
                                if (updateMahnstufe)
                                {
                                    this._updateMahnstufe(kRechnung, userClass.userID, userClass.kFirma,
                                        "TorveZo Zahlungserinnerung", userClass.JTLstufeZahlungsziel, userClass.FristZahlungsziel, userClass.JTLkeyZahlungsziel);
                                }
                                else
                                {
                                    int statusInsert = this.insertMahnstufe(kRechnung, userClass.userID, userClass.kFirma,
                                        "TorveZo Zahlungserinnerung", userClass.JTLstufeZahlungsziel, userClass.FristZahlungsziel, userClass.JTLkeyZahlungsziel,upload.auftragArt.zahlungserinnerung);
                                }
                                this.sperreKunde(Convert.ToInt32(kRechnung), Convert.ToInt32(userClass.Sperre), 0);
                                }
                            }
                        }
                        catch (System.Exception ex1)
                        {
                            ausgabe.isError = true;
                            ausgabe.errMsg = "Bitte Fehlerbericht versenden";
                            this.dbconn.logExceptions(ex1, false, "zeAuftrag", kRechnung);
                        }
                    }
                    else
                    {
                        ausgabe.isError = true;
                        ausgabe.errMsg = statusVersand.errMsg;
                    }
                }
            }

            // Any error removes this invoice's belmefenUploadTask row for the current company and
            // mandant.
            if (ausgabe.isError)
            {
                var sql = "use eazybusiness; delete from dbo.belmefenUploadTask where kFirma = " + userClass.kFirma +
                          " and kMandant = " + userClass.mandID.ToString() + " and kRechnung = " + kRechnung +
                          " ";
                this.dbconn.insertSQL(sql);
            }

            return ausgabe;
        }


        /// <summary>
        /// Prepares and sends the payment-reminder email. It picks sender name, templates and SMTP
        /// settings by delivery type, reads billing address, company data and the open amount,
        /// fills the $…$ placeholders in HTML body, plain text and subject, and hands everything to
        /// zeEmailVersenden, whose error state it returns.
        /// </summary>
        public auftragError ZahlungsErrinerungEmailVersand(string kRechnung, int zeVersandArt, bool zeRechnungVersenden,
            auftragUploadData auftrag, bool cc,string ccadresse)
        {
            var fehlerdaten = new auftragError();
            fehlerdaten.isError = false;
            try
            {
                var cInterneInfomail = true;
                string cSenderName;

                try
                {
                    // A configured sender longer than 3 characters is used. Otherwise, or when the
                    // company has no email entry, the placeholder $Firma$ is used and later filled
                    // with the company name; e.g. 'abc' has only 3 characters and falls back.
                    if (userClass.belmefenEmailData[userClass.kFirma].cAbsender.Length > 3)
                    {
                        cSenderName = userClass.belmefenEmailData[userClass.kFirma].cAbsender;
                    }
                    else
                        cSenderName = "$Firma$";
                }
                catch (System.Exception)
                {
                    cSenderName = "$Firma$";
                }

                // Plain-text part. cSenderName is inserted directly, so a $Firma$ fallback becomes
                // a placeholder that is replaced further down.
                var plain = "Zahlungserinnerung $Firma$ \n";
                plain += "Rechnung Nr: $RechnungsNr$  vom $Rechnungsdatum$ \n";
                plain += "$Anrede$,\n";
                plain += "haben Sie die Rechnung nicht erhalten oder diese vielleicht einfach nur vergessen?\n";
                plain +=
                    "Wir möchten Sie daran erinnern, dass die o.a Rechnung mit dem noch offenen Gesamtbetrag von \n";
                plain += "$Betragoffen$ \n";
                plain += "noch nicht ausgeglichen wurde.\n";
                if (zeRechnungVersenden)
                    plain += "Sollten Sie die Rechnung noch nicht erhalten haben, so finden Sie diese im Anhang dieser eMail.\n";
                plain +=
                    "Sollte sich diese Nachricht mit Ihrer getätigten Zahlung überschnitten haben, so betrachten Sie diese eMail als gegenstandslos.\n";
                plain += "\nBei Fragen zu dieser Zahlungserinnerung wenden Sie sich bitte an unseren Auftraggeber " +
                         cSenderName + "\n";
                plain += "\nRückmeldungen an unsere Adresse zahlungserinnerung@noreply.example werden nicht zugestellt.\n";
                plain += "Mit freundlichen Grüßen\n";
                plain += "Ihre $Firma$ \n";


                var mailtext =
                    "<table style='font-family:Arial' cellspacing='0' cellpadding='0' width='100%' border=0> <tr bgcolor='#000000'><td bgcolor='#000000' width='8%'><img width=62 height=84 src='https://img.collections.example/zahlungserinnerung/kacheln.png' alt='Nordwind-Logo'></td><td  bgcolor='#000000' width='73%'><h1 style='color:white;font-family:Arial;'><b>Nordwind</b></h1><h2 style='color:white;font-family:Arial;'>Finanzdienstleistungen</h2></td><td  bgcolor='#000000' width='19%'><img width=308 height=99 src='https://img.collections.example/zahlungserinnerung/logo.PNG'  alt='Nordwind-Logo'></td></tr><tr><td colspan='3'><br><br><b>Zahlungserinnerung $Firma$</b><br><br></td></tr>";

                foreach (DataRow row in auftrag.sqlRS.Rows)
                {
                    if (row[1].ToString() == "Rechnung")
                    {
                        mailtext += "<tr><td colspan='3'><table  style='font-family:Arial' ><tr><td>Rechnung Nr :</td><td><b>" +
                                    row[2] + "</b></td><td>vom <b> " +
                                    DateTime.Parse(row[3].ToString()).ToString("dd.MM.yyyy") +
                                    "</b></td></tr></table></td></tr>";
                    }

                    if (row[1].ToString() == "Korrektur")
                    {
                        mailtext += "<tr><td colspan='3'><table  style='font-family:Arial' ><tr><td>Rechnungskorrektur :</td><td><b>" +
                                    row[29] + "</b></td><td>vom  <b>" + DateTime.Parse(row[3].ToString()).ToString("dd.MM.yyyy") +
                                    "</b></td></tr></table></td></tr>";
                    }
                }


                mailtext += "<tr><td colspan='3'><br>$Anrede$,<br><br>haben Sie die Rechnung nicht erhalten oder diese vielleicht einfach nur vergessen?<br><br>Namens und im Auftrag von <b>$Firma$</b> möchten wir Sie daran erinnern, dass die o.a Rechnung mit dem noch offenen Gesamtbetrag von   </td></tr><tr><td colspan='3' align='center'>   <h2><b>$Betragoffen$</b></h2> </td></tr><tr><td colspan='3'>noch nicht ausgeglichen wurde.";
                if (zeRechnungVersenden)
                    mailtext +=
                        "<br><br>Sollten Sie die Rechnung nicht erhalten haben, so finden Sie diese im Anhang dieser Mail.\u00A0";
                mailtext += "<br><br>Sollte sich diese Nachricht mit Ihrer getätigten Zahlung überschnitten haben, so betrachten Sie diese eMail als gegenstandslos. </td></tr><tr><td colspan='3'><br>Bei Fragen zu dieser Zahlungserinnerung wenden Sie sich bitte an unseren Auftraggeber " + cSenderName + "</td></tr><tr><td colspan='3'><br>Rückmeldungen an unsere Adresse zahlungserinnerung@noreply.example werden nicht zugestellt.</td></tr><tr><td colspan='3'><br><br>Mit freundlichen Grüßen<br><br>Ihre Nordwind</td></tr></table>";



                var _zahlungserinnerungTemplate = new zahlungserinnerung();

                // The HTML body used from here on comes from the zahlungserinnerung template,
                // which varies with whether the invoice is attached.
                mailtext = _zahlungserinnerungTemplate.getTemplate(zeRechnungVersenden, "");
                var subject = "";
                // Built-in SMTP defaults. Delivery type 0 replaces all of them with the company's
                // own mail settings, while types 1 and 2 replace only some.
                var smtp_host = "mail.mailer.example";
                var smtp_port = 25;
                var smtp_user = "zahlungserinnerung@mailer.example";
                var smtp_pswd = "<SMTP_PASSWORD>";
                var fromadresse = "";
                var from = "zahlungserinnerung@mailer.example";
                var SSL = false;
                var SSLlvl = 1;
                var conn = new SqlConnection(dbconn.stringbuilder());

                try
                {
                    var myquery = "";

                    // Returns one row per order billed with this invoice: billing address,
                    // customer number, company bank and address data, and the open amount value −
                    // payments − credits + vouchers rounded to cents. The invoice key is passed as
                    // a parameter.
                    myquery = myquery + @"
                        use " + userClass.mandDB + @";

                        select
                            rechnungsadresse.kKunde as kRechnungsAdresse,
                            rechnungsadresse.kKunde,
                            rechnungsadresse.cFirma,
                            rechnungsadresse.cAnrede,
                            rechnungsadresse.cTitel,
                            rechnungsadresse.cVorname,
                            rechnungsadresse.cName,
                            rechnungsadresse.cStrasse,
                            rechnungsadresse.cPLZ,
                            rechnungsadresse.cOrt,
                            rechnungsadresse.cLand,
                            rechnungsadresse.cTel,
                            rechnungsadresse.cZusatz,
                            rechnungsadresse.cAdressZusatz,
                            rechnungsadresse.cPostID,
                            rechnungsadresse.cMobil,
                            rechnungsadresse.cMail,
                            rechnungsadresse.cFax,
                            rechnungsadresse.cBundesland,
                            rechnungsadresse.cISO,
                            dbo.tKunde.cKundenNr,
                            cast('' as nvarchar(60)) as cZHaenden,
                            dbo.tfirma.cName AS tfirma_cName,
                            dbo.tfirma.cIBAN,
                            dbo.tfirma.cBIC,
                            dbo.tfirma.cBank,
                            dbo.tfirma.cStrasse as tfirma_cStrasse,
                            dbo.tfirma.cPLZ as tfirma_cPLZ,
                            dbo.tfirma.cOrt as tfirma_cOrt,
                            cast(round(dbo.vBestellungEckDaten.fWert - dbo.vBestellungEckDaten.fZahlung - dbo.vBestellungEckDaten.fGutschrift + dbo.vBestellungEckDaten.fGutschein, 2) as decimal(28, 2)) as fRestWert,
                            dbo.trechnung.dErstellt,
                            dbo.trechnung.cRechnungsNr,
                            dbo.vBestellungEckDaten.fGutschrift,
                            dbo.vBestellungEckDaten.fWert,
                            dbo.vBestellungEckDaten.fZahlung,
                            dbo.vBestellungEckDaten.fGutschein
                        from
                            dbo.tBestellung
                            inner join Verkauf.tAuftragAdresse as rechnungsadresse
                                on rechnungsadresse.nTyp = 1
                                and dbo.tBestellung.kBestellung = rechnungsadresse.kAuftrag
                            inner join dbo.tKunde
                                on dbo.tKunde.kKunde = rechnungsadresse.kKunde
                            inner join dbo.tfirma
                                on dbo.tBestellung.kFirma = dbo.tfirma.kFirma
                            inner join dbo.vBestellungEckDaten
                                on dbo.tBestellung.kBestellung = dbo.vBestellungEckDaten.kBestellung
                            left outer join dbo.trechnung
                                on dbo.tBestellung.tRechnung_kRechnung = dbo.trechnung.kRechnung
                        where
                            dbo.tBestellung.tRechnung_kRechnung = @kRechnung";

                    var cmd = new SqlCommand();
                    conn.Open();
                    cmd.CommandText = myquery;
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@kRechnung", kRechnung);
                    var sqlRS = cmd.ExecuteReader();

                    // Ordinals are resolved once by name, so the column order of the SELECT can
                    // change without touching the replacements below.
                    int ifirmaczeichen = sqlRS.GetOrdinal("tfirma_cName");
                    int ianrede = sqlRS.GetOrdinal("cAnrede");
                    int ircnummer = sqlRS.GetOrdinal("cRechnungsNr");
                    int ivorname = sqlRS.GetOrdinal("cVorname");
                    int inachname = sqlRS.GetOrdinal("cName");
                    int istrasse = sqlRS.GetOrdinal("cStrasse");
                    int iplz = sqlRS.GetOrdinal("cPLZ");
                    int iFOffen = sqlRS.GetOrdinal("fRestWert");
                    int iMail = sqlRS.GetOrdinal("cMail");
                    int idErstellt = sqlRS.GetOrdinal("dErstellt");
                    int iKundennr = sqlRS.GetOrdinal("cKundenNr");
                    int iOrt = sqlRS.GetOrdinal("cOrt");
                    int iIBAN = sqlRS.GetOrdinal("cIBAN");
                    int iBIC = sqlRS.GetOrdinal("cBIC");
                    int iBank = sqlRS.GetOrdinal("cBank");
                    int iAbsenderstrasse = sqlRS.GetOrdinal("tfirma_cStrasse");
                    int iAbsenderplz = sqlRS.GetOrdinal("tfirma_cPLZ");
                    int iAbsenderort = sqlRS.GetOrdinal("tfirma_cOrt");

                    while (sqlRS.Read())
                    {
                        // Type 0 takes server, credentials, TLS setting, sender, subject and both
                        // templates from the company and clears cInterneInfomail. Type 1 keeps the
                        // default credentials on port 25, and type 2 keeps the default host and
                        // port. fromadresse holds the customer's email and is used as recipient.
                        switch (zeVersandArt)
                        {
                            case 0:
                            {
                                subject = userClass.belmefenEmailData[userClass.kFirma].cSubject;
                                smtp_host = userClass.belmefenEmailData[userClass.kFirma].cServer;
                                smtp_port = Convert.ToInt32(userClass.belmefenEmailData[userClass.kFirma].cPort);
                                smtp_user = userClass.belmefenEmailData[userClass.kFirma].cUser;
                                smtp_pswd = userClass.belmefenEmailData[userClass.kFirma].cPasswort;
                                SSL = userClass.belmefenEmailData[userClass.kFirma].SSL;
                                SSLlvl = userClass.belmefenEmailData[userClass.kFirma].SSLtype;
                                fromadresse = sqlRS[iMail].ToString();
                                from = userClass.belmefenEmailData[userClass.kFirma].cAbsender;
                                mailtext = userClass.belmefenEmailData[userClass.kFirma].cHTML;
                                plain = userClass.belmefenEmailData[userClass.kFirma].cText;
                                cInterneInfomail = false;
                                break;
                            }
                            case 1:
                            {
                                subject = "Zahlungserinnerung " + sqlRS[ifirmaczeichen];
                                smtp_port = 25;
                                fromadresse = sqlRS[iMail].ToString();
                                from = "zahlungserinnerung@mailer.example";
                                break;
                            }
                            case 2:
                            {
                                subject = "Zahlungserinnerung " + sqlRS[ifirmaczeichen];
                                smtp_user = "zahlungserinnerung@mailer.example";
                                smtp_pswd = "<SMTP_PASSWORD>";
                                fromadresse = sqlRS[iMail].ToString();
                                from = "zahlungserinnerung@mailer.example";
                                break;
                            }
                        }

                        // The salutation is replaced before $Nachname$, because the inserted text
                        // itself contains $Nachname$, which the step below then fills. Unknown or
                        // empty salutations get the neutral form.
                        switch (sqlRS[ianrede].ToString())
                        {
                            case "Herr":
                            {
                                mailtext =
                                    mailtext.Replace("$Anrede$", "Sehr geehrter Herr $Nachname$");
                                plain = plain.Replace("$Anrede$", "Sehr geehrter Herr $Nachname$");
                                break;
                            }
                            case "Frau":
                            {
                                mailtext =
                                    mailtext.Replace("$Anrede$", "Sehr geehrte Frau $Nachname$");
                                plain = plain.Replace("$Anrede$", "Sehr geehrte Frau $Nachname$");
                                break;
                            }
                            default:
                            {
                                mailtext =
                                    mailtext.Replace("$Anrede$", "Sehr geehrte Damen und Herren");
                                plain = plain.Replace("$Anrede$", "Sehr geehrte Damen und Herren");
                                break;
                            }
                        }


                        // Each row repeats the replacements; once a placeholder has been filled,
                        // later rows find nothing more to replace, except where type 0 reloads the
                        // templates.
                        mailtext = mailtext.Replace("$Firma$", sqlRS[ifirmaczeichen].ToString());
                        mailtext = mailtext.Replace("$RechnungsNr$", sqlRS[ircnummer].ToString());
                        mailtext = mailtext.Replace("$Vorname$", sqlRS[ivorname].ToString());
                        mailtext = mailtext.Replace("$Nachname$", sqlRS[inachname].ToString());
                        mailtext = mailtext.Replace("$Strasse$", sqlRS[istrasse].ToString());
                        mailtext = mailtext.Replace("$PLZ$", sqlRS[iplz].ToString());
                        mailtext = mailtext.Replace("$Ort$", sqlRS[iOrt].ToString());
                        // The open amount is formatted with the current culture's currency format,
                        // e.g. 40.5 as '40,50 €' under a German culture.
                        mailtext = mailtext.Replace("$Betragoffen$",
                            Double.Parse(sqlRS[iFOffen].ToString()).ToString("C"));
                        mailtext = mailtext.Replace("$KundenNr$", sqlRS[iKundennr].ToString());
                        mailtext = mailtext.Replace("$Rechnungsdatum$",
                            DateTime.Parse(sqlRS[idErstellt].ToString()).ToString("dd.MM.yyyy"));
                        // $Attachment$ becomes the attachment sentence only when the invoice is
                        // sent along; otherwise it is removed.
                        if (zeRechnungVersenden)
                            mailtext = mailtext.Replace("$Attachment$",
                                "Sollten Sie die Rechnung nicht erhalten haben, so finden Sie diese im Anhang dieser eMail");
                        else
                            mailtext = mailtext.Replace("$Attachment$", "");
                        mailtext = mailtext.Replace("$iban$", sqlRS[iIBAN].ToString());
                        mailtext = mailtext.Replace("$bic$", sqlRS[iBIC].ToString());
                        mailtext = mailtext.Replace("$bank$", sqlRS[iBank].ToString());
                        mailtext = mailtext.Replace("$FirmaStrasse$", sqlRS[iAbsenderstrasse].ToString());
                        mailtext = mailtext.Replace("$FirmaPLZ$", sqlRS[iAbsenderplz].ToString());
                        mailtext = mailtext.Replace("$FirmaOrt$", sqlRS[iAbsenderort].ToString());
                        plain = plain.Replace("$Firma$", sqlRS[ifirmaczeichen].ToString());
                        plain = plain.Replace("$RechnungsNr$", sqlRS[ircnummer].ToString());
                        plain = plain.Replace("$Vorname$", sqlRS[ivorname].ToString());
                        plain = plain.Replace("$Nachname$", sqlRS[inachname].ToString());
                        plain = plain.Replace("$Strasse$", sqlRS[istrasse].ToString());
                        plain = plain.Replace("$PLZ$", sqlRS[iplz].ToString());
                        plain = plain.Replace("$Ort$", sqlRS[iOrt].ToString());
                        plain = plain.Replace("$Betragoffen$",
                            Double.Parse(sqlRS[iFOffen].ToString()).ToString("C"));
                        plain = plain.Replace("$KundenNr$", sqlRS[iKundennr].ToString());
                        plain = plain.Replace("$Rechnungsdatum$",
                            DateTime.Parse(sqlRS[idErstellt].ToString()).ToString("dd.MM.yyyy"));
                        if (zeRechnungVersenden)
                            plain = plain.Replace("$Attachment$",
                                "Sollten Sie die Rechnung nicht erhalten haben, so finden Sie diese im Anhang dieser eMail");
                        else
                            plain = plain.Replace("$Attachment$", "");
                        plain = plain.Replace("$iban$", sqlRS[iIBAN].ToString());
                        plain = plain.Replace("$bic$", sqlRS[iBIC].ToString());
                        plain = plain.Replace("$bank$", sqlRS[iBank].ToString());
                        plain = plain.Replace("$FirmaStrasse$", sqlRS[iAbsenderstrasse].ToString());
                        plain = plain.Replace("$FirmaPLZ$", sqlRS[iAbsenderplz].ToString());
                        plain = plain.Replace("$FirmaOrt$", sqlRS[iAbsenderort].ToString());
                        // The subject gets the same fields, except $Anrede$, $Attachment$, the
                        // bank fields and the sender address fields.
                        subject = subject.Replace("$Firma$", sqlRS[ifirmaczeichen].ToString());
                        subject = subject.Replace("$RechnungsNr$", sqlRS[ircnummer].ToString());
                        subject = subject.Replace("$Vorname$", sqlRS[ivorname].ToString());
                        subject = subject.Replace("$Nachname$", sqlRS[inachname].ToString());
                        subject = subject.Replace("$Strasse$", sqlRS[istrasse].ToString());
                        subject = subject.Replace("$PLZ$", sqlRS[iplz].ToString());
                        subject = subject.Replace("$Ort$", sqlRS[iOrt].ToString());
                        subject = subject.Replace("$Betragoffen$",
                            Double.Parse(sqlRS[iFOffen].ToString()).ToString("C"));
                        subject = subject.Replace("$KundenNr$", sqlRS[iKundennr].ToString());
                        subject = subject.Replace("$Rechnungsdatum$",
                            DateTime.Parse(sqlRS[idErstellt].ToString()).ToString("dd.MM.yyyy"));
                    }
                    sqlRS.Close();
                    conn.Close();
                    // Spaces are removed from the recipient before zeEmailVersenden splits it into
                    // single addresses.
                    fromadresse = fromadresse.Replace(" ", "");
                    // body and ssl are passed as empty and false; the transport actually used is
                    // decided by SSLlvl.
                    var return1 = this.zeEmailVersenden(smtp_host, smtp_port, smtp_user, smtp_pswd, fromadresse,
                        from, subject, "", false, cInterneInfomail,
                        mailtext, kRechnung, plain, SSL, SSLlvl, zeVersandArt, zeRechnungVersenden, cc, ccadresse);
                    fehlerdaten.isError = return1.isError;
                    fehlerdaten.errMsg = return1.errMsg;

                    conn.Close();
                }
                catch (System.Exception exception)
                {
                    // Query, parsing and sending errors are logged under 'SMTP Vorlage' and
                    // returned with the exception message.
                    fehlerdaten.isError = true;
                    fehlerdaten.errMsg = exception.Message;
                    this.dbconn.logExceptions(exception, false, "SMTP Vorlage", kRechnung);
                    conn.Close();
                }
            }
            catch (System.Exception exception)
            {
                fehlerdaten.isError = true;
                fehlerdaten.errMsg = exception.Message;
            }

            return fehlerdaten;
        }

        /// <summary>
        /// Connects to the SMTP server, optionally attaches the invoice and credit-note PDFs, and
        /// sends one message with HTML and plain-text parts. SSLlvl selects the transport: 2 or 4
        /// use implicit TLS, 1 or 3 use STARTTLS after a plain connect, and 0 stays plain. If any
        /// expected PDF is missing, the message is built but not sent.
        /// </summary>
        public auftragError zeEmailVersenden(string smtp_host, int smtp_port, string user, string pswd, string rcpt,
            string from, string subject, string body, bool ssl, bool html, string mailtext, string kRechnung,
            string mailplain, bool security, int SSLlvl, int zeVersandArt, bool zeRechnungVersenden, bool ccbenutzen,string ccadresse)
        {
            var ausgabe = new auftragError();
            ausgabe.isError = false;
            var Rechnungnichtgefunden = false;
            try
            {
                // The built-in default sender always uses SSLlvl 0, i.e. a plain connection
                // without STARTTLS.
                if (from == "zahlungserinnerung@mailer.example")
                {
                    SSLlvl = 0;
                }

                using (var smtp = new Smtp())
                {
                    smtp.SSLConfiguration.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls11 |
                                                                System.Security.Authentication.SslProtocols.Tls12 |
                                                                System.Security.Authentication.SslProtocols.Default;
                    if (SSLlvl == 0 || SSLlvl > 2)
                    {
                        smtp.ServerCertificateValidate += (senderx, ex) => { ex.IsValid = true; };
                    }


                    // Example: SSLlvl 3 connects plainly and then upgrades with STARTTLS, while
                    // SSLlvl 4 speaks TLS from the start.
                    if (SSLlvl == 2 || SSLlvl == 4)
                        smtp.ConnectSSL(smtp_host, smtp_port);
                    else
                        smtp.Connect(smtp_host, smtp_port);
                    if (SSLlvl == 1 || SSLlvl == 3)
                        smtp.StartTLS();

                    // UseBestLogin picks the authentication method the server offers for the given
                    // user and password.
                    smtp.UseBestLogin(user, pswd);

                    var builder = new MailBuilder();
                    builder.Text = mailplain;
                    builder.Html = mailtext;
                    builder.Subject = subject;

                    var Invoicefilename = "";
                    if (zeRechnungVersenden)
                    {
                        // One 'R' row for the invoice plus one 'K' row per credit note; the
                        // columns concatenate into the file name. Example: invoice 123 and credit
                        // note 45 of company 'Muster' give R_123_Muster.pdf and K_45_Muster.pdf.
                        var myQueryInvoice = "";
                        myQueryInvoice = myQueryInvoice + " use " +userClass.mandDB;
                        myQueryInvoice = myQueryInvoice + " select 'R','_',dbo.trechnung.kRechnung,'_',dbo.tFirma.cName from dbo.trechnung inner join dbo.tfirma on dbo.trechnung.kFirma = dbo.tfirma.kFirma where dbo.trechnung.kFirma = @kFirma and dbo.trechnung.kRechnung = @kRechnung";
                        myQueryInvoice += " UNION ";
                        myQueryInvoice = myQueryInvoice + " SELECT  'K','_',dbo.tgutschrift.kGutschrift,'_',dbo.tFirma.cName from dbo.trechnung inner join dbo.tfirma on dbo.trechnung.kFirma = dbo.tfirma.kFirma inner join dbo.tgutschrift ON dbo.trechnung.kRechnung = dbo.tgutschrift.kRechnung where dbo.trechnung.kFirma = @kFirma and dbo.trechnung.kRechnung = @kRechnung";

                        var conn = new SqlConnection(dbconn.stringbuilder());
                        var cmd = new SqlCommand();
                        conn.Open();
                        cmd.CommandText = myQueryInvoice;
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = conn;
                        cmd.Parameters.AddWithValue("@kFirma", userClass.kFirma);
                        cmd.Parameters.AddWithValue("@kRechnung", kRechnung);
                        var sqlRS3 = cmd.ExecuteReader();
                        while (sqlRS3.Read())
                        {
                            var Correctionnumber = "0";
                            var Invoicetype = "Rechnung";
                            // A key that differs from kRechnung marks a credit note, and that key
                            // then serves as the correction number for the document check.
                            if (kRechnung != sqlRS3[2].ToString())
                            {
                                Invoicetype = "Korrektur";
                                Correctionnumber = sqlRS3[2].ToString();
                            }

                            Invoicefilename = sqlRS3[0] + sqlRS3[1].ToString() + sqlRS3[2] + sqlRS3[3] + sqlRS3[4] + ".pdf";
                            // checkDocumentReady receives the full export path together with the
                            // document type and keys before existence is tested.
                            this.export.checkDocumentReady(Path.Combine(Configuration.GetDocumentExportPath(), Invoicefilename), 18, kRechnung, Invoicetype, userClass.mandID.ToString(), userClass.kFirma, Correctionnumber);
                            
                            if (this.export.docexists(Path.Combine(Configuration.GetDocumentExportPath(), Invoicefilename)))
                            {
                               builder.AddAttachment(Path.Combine(Configuration.GetDocumentExportPath(), Invoicefilename));
                            }
                            else
                            {
                                // One missing file is enough to stop the whole send further down.
                                Rechnungnichtgefunden = true;
                            }
                        }

                        sqlRS3.Close();
                        conn.Close();
                    }
                    
                    if (ccbenutzen)
                    {
                        // The copy goes as BCC, so the customer does not see the extra recipient.
                        builder.Bcc.Add(new MailBox(ccadresse));
                    }

                    builder.From.Add(new MailBox(from));
                    // Several recipients may be separated by ';' or ','. Semicolons take
                    // precedence, and spaces are removed from each part; e.g. two addresses joined
                    // by '; ' become two To entries.
                    if (rcpt.Contains(";"))
                    {
                        foreach (var to in rcpt.Split(';'))
                        {
                            builder.To.Add(new MailBox(to.Replace(" ", "")));
                        }
                    }
                    else if (rcpt.Contains(","))
                    {
                        foreach (var to in rcpt.Split(','))
                        {
                            builder.To.Add(new MailBox(to.Replace(" ", "")));
                        }
                    }
                    else
                        builder.To.Add(new MailBox(rcpt));

                    try
                    {
                        // Replies go to the company's configured sender; a missing email entry for
                        // the company is ignored.
                        if (userClass.belmefenEmailData[userClass.kFirma].cAbsender.Length > 0)
                        {
                            builder.ReplyTo.Add(new MailBox(userClass.belmefenEmailData[userClass.kFirma].cAbsender));
                        }
                    }
                    catch (System.Exception)
                    {
                    }

                    var message = builder.Create();
                    // Connection and login have already happened at this point. Without all
                    // attachments the message is dropped, and the caller gets an error text.
                    if (Rechnungnichtgefunden == false)
                    {
                        smtp.SendMessage(message);
                        smtp.Close();
                    }
                    else
                    {
                        ausgabe.isError = true;
                        ausgabe.errMsg = "Rechnung konnte nicht angefügt werden";
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Connection, login, query and send errors are logged under 'SMTP Versand' and
                // returned with their message.
                this.dbconn.logExceptions(ex, false, "SMTP Versand", kRechnung);
                ausgabe.isError = true;
                ausgabe.errMsg = ex.Message;
            }

            return ausgabe;
        }
        
    }
}
