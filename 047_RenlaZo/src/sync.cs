/*
 * Keeps one mandant database in step with the remote VOPservice and mirrors the results into the
 * belmefen tables of a second database, which every "use eazybusiness" batch selects. getSyncList
 * and getRechnungSyncListe pick the cases, and getSyncStatus runs each case in a fixed order: a
 * customer-block check, getChange to push local changes and doSynchRechnung to pull status and
 * invoice entries. getChange compares stored totals with current order totals and calls the
 * per-category senders. These senders query differences as UPDATE/INSERT/DELETE rows and pass each
 * row to syncAll, which calls the service and copies accepted changes into belmefenAuftragDetail.
 * The instance field isError is shared state that several methods set, and it decides whether
 * totals are refreshed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using System.Globalization;
using RenlaZo.ws;
namespace RenlaZo
{
    /// <summary>
    /// One instance carries per-case state through its private methods: isError is written by
    /// syncAll, syncAnschrift, syncKontaktdaten, syncRechnung and syncZahlung and read by
    /// syncGutschrift and syncZahlung. Two cases processed at the same time on one instance would
    /// therefore mix their error flags.
    /// </summary>
    public class sync
    {
        private static int _threadCounter = 0;
        public db dbconn = new db();

        public int threadSize = 75;

        public int syncErg { get; set; }

        public string mandDB { get; set; }
        /// <summary>
        /// Serves as the kMandant key when syncGutschrift, syncRechnung and syncZahlung refresh
        /// totals in belmefenAuftrag, while the change queries use the kMandant argument instead.
        /// Both must name the same mandant, or the refresh updates a different row from the one
        /// just synced, or none.
        /// </summary>
        public int mandID { get; set; }
        /// <summary>
        /// Set to true on any refused, unreachable or failing send. Only syncGutschrift and
        /// syncZahlung reset it to false, at their start, and they read it after their loop to
        /// decide whether to refresh the stored totals.
        /// </summary>
        public bool isError { get; set; }

        public string user { get; set; }

        public string authCode { get; set; }

        public string BSid { get; set; }

        public bool dataMissing { get; set; }

        public int readySynced { get; set; }

        public tools tools = new tools();

        /// <summary>
        /// Every connection in this class is opened with this string, so all SQL runs against one
        /// server. Each batch then picks its database with a leading use statement, either
        /// userClass.mandDB or the database that holds the belmefen tables.
        /// </summary>
        public string stringbuilder()
        {
            return dbconn.stringbuilder();
        }

        /// <summary>
        /// Returns the handshake status text of the service, or the literal "Error" after logging
        /// when the call throws. Callers switch only on "OK" and "Error", so any other status
        /// matches neither case: nothing is sent and isError stays as it was.
        /// </summary>
        private string handshake()
        {
            try
            {
                var belmefen = new VOPservice();
                var response = new handshakearray();
                return belmefen.handshake().status;
            }
            catch (Exception e)
            {
                dbconn.logExceptions(e, false, "HandshakeSync", "0");
                return "Error";
            }
        }

        /// <summary>
        /// Builds a query, without running it, that lists payment differences for every invoice of
        /// the mandant database, not just one. Its three UNION branches follow the same pattern as
        /// syncZahlung: UPDATE rows for mirrored payments whose amount changed, INSERT rows for
        /// payments not mirrored yet, and DELETE rows for mirrored entries whose payment is gone.
        /// The mandant and firm come from the vorgang and are inserted as text.
        /// </summary>
        public string getChangeCSV(syncVorgang vorgang)
        {
            string sql = "";
            sql += " use [" + userClass.mandDB + "]";
            sql += " SELECT        'UPDATE',dbo.trechnung.kFirma, dbo.tZahlung.dDatum, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt, dbo.tkunde.cKundenNr, ";
            sql += "    rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName AS Expr1, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ, ";
            sql += "      rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, dbo.tkunde.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag, ";
            sql += "      dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, CAST(dbo.tZahlung.fBetrag * - 1 AS float) AS Betrag,dbo.tZahlung.kZahlung,'Zahlung', dbo.trechnung.cRechnungsNr,0 ";
            sql += " FROM            dbo.trechnung INNER JOIN";
            sql += "      dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN";
            sql += " dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sql += "     dbo.tZahlung ON dbo.trechnung.tBestellung_kBestellung = dbo.tZahlung.kBestellung INNER JOIN";
            sql += "     eazybusiness.dbo.belmefenAuftragDetail ON dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenAuftragDetail.kRechnung AND dbo.tZahlung.dDatum = eazybusiness.dbo.belmefenAuftragDetail.dErstellt AND ";
            sql += "     dbo.trechnung.kFirma = eazybusiness.dbo.belmefenAuftragDetail.kFirma AND " + vorgang.kMandant + " = eazybusiness.dbo.belmefenAuftragDetail.kMandant AND dbo.tZahlung.kZahlung = eazybusiness.dbo.belmefenAuftragDetail.kDetail AND ";
            // Amounts are negated before they are compared and sent. A tZahlung.fBetrag of -50 is
            // compared and sent as 50, and the mirror row holds that value in fwert, so an
            // unchanged payment yields no UPDATE row.
            sql += "      CAST(dbo.tZahlung.fBetrag * - 1 AS float) <> eazybusiness.dbo.belmefenAuftragDetail.fwert";
            sql += " WHERE (eazybusiness.dbo.belmefenAuftragDetail.cDetail = 'Zahlung') ";
            sql += " UNION ";
            sql += " SELECT        'INSERT',dbo.trechnung.kFirma, dbo.tZahlung.dDatum, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt, dbo.tkunde.cKundenNr, ";
            sql += "      rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName AS Expr1, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ, ";
            sql += "      rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag, ";
            sql += "      dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, CAST(dbo.tZahlung.fBetrag * - 1 AS float) AS Betrag,dbo.tZahlung.kZahlung,'Zahlung', dbo.trechnung.cRechnungsNr ,0";
            sql += " FROM            dbo.trechnung INNER JOIN";
            sql += "     dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN";
            sql += " dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sql += "      dbo.tZahlung ON dbo.trechnung.tBestellung_kBestellung = dbo.tZahlung.kBestellung";
            sql += " WHERE      (dbo.tZahlung.kZahlung NOT IN";
            sql += "         (SELECT        kDetail";
            sql += "            FROM            eazybusiness.dbo.belmefenAuftragDetail";
            sql += "            WHERE        (kMandant = " + vorgang.kMandant + ") AND (kFirma = " + vorgang.kFirma + ") AND (eazybusiness.dbo.belmefenAuftragDetail.kRechnung = dbo.tRechnung.kRechnung) AND (cDetail = 'Zahlung'))) ";
            sql += "  UNION ";
            // The DELETE branch has no payment row to read, so positions 3 to 24 are filled with
            // 22 NULLs. kRechnung, fwert, kDetail, the detail type, cRechnungsNr and 0 then land
            // in positions 25 to 30, giving 31 columns as in the other branches, which UNION
            // requires.
            sql += "  SELECT        'DELETE', kFirma, dErstellt, NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL ";
            sql += "    , NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL ";
            sql += "      , NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", kRechnung, fwert AS Betrag, kDetail,'Zahlung', cRechnungsNr ,0";
            sql += " FROM            eazybusiness.dbo.belmefenAuftragDetail";
            sql += " WHERE        (kMandant = " + vorgang.kMandant + ") AND (kFirma = " + vorgang.kFirma + ") AND (cDetail = 'Zahlung') AND (kDetail NOT IN";
            sql += "         (SELECT        dbo.tZahlung.kZahlung";
            sql += "           FROM            dbo.trechnung INNER JOIN";
            sql += "                                      dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN";
            sql += "                                      dbo.tZahlung ON dbo.trechnung.tBestellung_kBestellung = dbo.tZahlung.kBestellung";
            sql += "             WHERE        (eazybusiness.dbo.belmefenAuftragDetail.kRechnung = dbo.tRechnung.kRechnung) AND (dbo.trechnung.kFirma = " + vorgang.kFirma + ")))";
            return sql;
        }

        /// <summary>
        /// Checks one invoice for changed totals and runs one sender for each category that
        /// differs: fwert calls syncRechnung, fZahlung calls syncZahlung, fGutschrift calls
        /// syncGutschrift and fGutschein calls syncGutschein. For example, a stored fwert of 100
        /// against a current fWert of 120 gives Rechnung = 1, so syncRechnung runs. If both are 100
        /// the flag is 0 and that category is skipped.
        /// </summary>
        private void getChange(int kMandant, int kFirma, int kRechnung)
        {

            var conn = new SqlConnection(stringbuilder());
            var sql = new SqlCommand();

            try
            {
                string sqlStr = " use eazybusiness ";
                // If either side is NULL, the <> comparison is unknown, so the CASE yields 0 and
                // that category is not synced for this invoice.
                sqlStr += " SELECT        CASE WHEN dbo.belmefenAuftrag.fwert <> " + userClass.mandDB + ".dbo.vBestellungEckDaten.fWert THEN 1 ELSE 0 END AS Rechnung, ";
                sqlStr += " CASE WHEN dbo.belmefenAuftrag.fZahlung <> " + userClass.mandDB + ".dbo.vBestellungEckDaten.fZahlung THEN 1 ELSE 0 END AS Zahlung, ";
                sqlStr += "CASE WHEN dbo.belmefenAuftrag.fGutschrift <> " + userClass.mandDB + ".dbo.vBestellungEckDaten.fGutschrift THEN 1 ELSE 0 END AS Gutschrift,  ";
                sqlStr += "CASE WHEN dbo.belmefenAuftrag.fGutschein <> " + userClass.mandDB + ".dbo.vBestellungEckDaten.fGutschein THEN 1 ELSE 0 END AS Gutschein  ";
                // All joins are INNER, so no row comes back when the invoice has no customer,
                // order or billing address (nTyp = 1), or no belmefenAuftrag row for this mandant
                // and firm. In that case no category is synced.
                sqlStr += "FROM            dbo.belmefenAuftrag INNER JOIN ";
                sqlStr += " " + userClass.mandDB + ".dbo.trechnung ON dbo.belmefenAuftrag.kRechnung = " + userClass.mandDB + ".dbo.trechnung.kRechnung AND dbo.belmefenAuftrag.kFirma = " + userClass.mandDB + ".dbo.trechnung.kFirma AND  ";
                sqlStr += " dbo.belmefenAuftrag.kMandant = " + kMandant.ToString() + " INNER JOIN ";
                sqlStr += "  " + userClass.mandDB + ".dbo.vBestellungEckDaten ON " + userClass.mandDB + ".dbo.trechnung.tBestellung_kBestellung = " + userClass.mandDB + ".dbo.vBestellungEckDaten.kBestellung INNER JOIN ";
                sqlStr += "  " + userClass.mandDB + ".dbo.tkunde ON " + userClass.mandDB + ".dbo.trechnung.tKunde_kKunde = " + userClass.mandDB + ".dbo.tkunde.kKunde INNER JOIN ";
                sqlStr += " " + userClass.mandDB + ".dbo.tbestellung on " + userClass.mandDB + ".dbo.tbestellung.kBestellung = " + userClass.mandDB + ".dbo.tRechnung.tBestellung_kBestellung INNER JOIN " + userClass.mandDB + ".Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = " + userClass.mandDB + ".dbo.tBestellung.kBestellung  ";
                sqlStr += "WHERE        (dbo.belmefenAuftrag.kMandant = " + kMandant.ToString() + " ) AND (dbo.belmefenAuftrag.kFirma = " + kFirma.ToString() + ") AND (dbo.belmefenAuftrag.kRechnung = " + kRechnung.ToString() + ") ";
                sql.CommandText = sqlStr;
                sql.CommandType = CommandType.Text;
                sql.Connection = conn;
                conn.Open();
                SqlDataReader dr = sql.ExecuteReader();
                // The reader stays open on conn while the senders run. This works because each
                // sender opens its own connection through stringbuilder and does not reuse this
                // one.
                while (dr.Read())
                {
                    int checkKunde = Convert.ToInt32(dr[0]);
                    int checkZahlung = Convert.ToInt32(dr[1]);
                    int checkGutschrift = Convert.ToInt32(dr[2]);
                    int checkGutschein = Convert.ToInt32(dr[3]);
                    // Each category has its own try block, so a failure in one still lets the
                    // later ones run. Only a payment failure is shown to the user in a message
                    // box; failures in the other three are dropped here.
                    try
                    {
                        if (checkKunde > 0)
                        {
                            syncRechnung(kMandant, kFirma, kRechnung);
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    
                    try
                    {
                        if (checkZahlung > 0)
                        {
                            syncZahlung(kMandant, kFirma, kRechnung);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Error Synczahlung" + e);
                    }

                    try
                    {
                        if (checkGutschrift > 0)
                        {
                            syncGutschrift(kMandant, kFirma, kRechnung);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    
                    try
                    {
                        if (checkGutschein > 0)
                        {
                            syncGutschein(kMandant, kFirma, kRechnung);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    
                }
                conn.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Mirrors the credit notes (tgutschrift) of one invoice to the service, calling syncAll
        /// once per difference row, then refreshes fGutschrift and fRestWert in belmefenAuftrag.
        /// isError is reset first because syncAll only ever sets it to true. After the loop it
        /// shows whether every row went through.
        /// </summary>
        private void syncGutschrift(int kMandant, int kFirma, int kRechnung)
        {
            isError = false;
            var conn = new SqlConnection(stringbuilder());
            var sql = new SqlCommand();
            SqlDataReader dr;
            string sqlStr = "";
            sqlStr += " use [" + userClass.mandDB + "]";
            sqlStr += " SELECT        'UPDATE', dbo.trechnung.kFirma, dbo.tgutschrift.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt, ";
            sqlStr += "  dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName AS Expr1, rechnungsadresse.cStrasse,  ";
            sqlStr += " rechnungsadresse.cPLZ, rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden,  ";
            // The credit amount is negated the same way as payments, so a fPreis of -30 is
            // compared and sent as 30.
            sqlStr += " dbo.tkunde.cGeburtstag, dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, CAST(dbo.tgutschrift.fPreis * - 1 AS float) ";
            sqlStr += "  AS Betrag, dbo.tgutschrift.kGutschrift,'Korrektur', dbo.trechnung.cRechnungsNr, dbo.tgutschrift.cGutschriftNr ";
            sqlStr += " FROM            dbo.trechnung INNER JOIN ";
            sqlStr += " dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN ";
            sqlStr += " dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sqlStr += " dbo.tgutschrift ON dbo.trechnung.kRechnung = dbo.tgutschrift.kRechnung INNER JOIN ";
            // An UPDATE row needs a mirror entry with the same invoice, firm, mandant, creation
            // date and credit-note key but a different amount. If only the date changed, this join
            // finds nothing. INSERT also skips that credit note, because its key is already
            // mirrored, so no row is produced for it.
            sqlStr += " eazybusiness.dbo.belmefenAuftragDetail ON dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenAuftragDetail.kRechnung AND dbo.tgutschrift.dErstellt = eazybusiness.dbo.belmefenAuftragDetail.dErstellt AND  ";
            sqlStr += " dbo.trechnung.kFirma = eazybusiness.dbo.belmefenAuftragDetail.kFirma AND " + kMandant.ToString() + " = eazybusiness.dbo.belmefenAuftragDetail.kMandant AND dbo.tgutschrift.kGutschrift = eazybusiness.dbo.belmefenAuftragDetail.kDetail AND  ";
            sqlStr += " CAST(dbo.tgutschrift.fPreis * - 1 AS float) <> eazybusiness.dbo.belmefenAuftragDetail.fwert ";
            sqlStr += " WHERE        (eazybusiness.dbo.belmefenAuftragDetail.cDetail = 'Korrektur') AND (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + ") ";

            sqlStr += " Union ";

            sqlStr += " SELECT        'INSERT', dbo.trechnung.kFirma, dbo.tgutschrift.dErstellt, dbo.trechnung.nZahlungsziel, dbo.trechnung.nInkassoStatus, dbo.trechnung.cBezahlt,  ";
            sqlStr += " dbo.tkunde.cKundenNr, rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName AS Expr1, rechnungsadresse.cStrasse,  ";
            sqlStr += " rechnungsadresse.cPLZ, rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden,  ";
            sqlStr += " dbo.tkunde.cGeburtstag, dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, CAST(dbo.tgutschrift.fPreis * - 1 AS float) ";
            sqlStr += " AS Betrag, dbo.tgutschrift.kGutschrift ,'Korrektur', dbo.trechnung.cRechnungsNr, dbo.tgutschrift.cGutschriftNr ";
            sqlStr += " FROM            dbo.trechnung INNER JOIN ";
            sqlStr += " dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN ";
            sqlStr += " dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sqlStr += " dbo.tgutschrift ON dbo.trechnung.kRechnung = dbo.tgutschrift.kRechnung ";
            // INSERT rows are the credit notes of this invoice whose kGutschrift is not yet in
            // belmefenAuftragDetail as a 'Korrektur' entry for this mandant, firm and invoice.
            sqlStr += " WHERE        (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + ") AND (dbo.tgutschrift.kGutschrift NOT IN ";
            sqlStr += " (SELECT        kDetail ";
            sqlStr += " FROM            eazybusiness.dbo.belmefenAuftragDetail ";
            sqlStr += "  WHERE        (kMandant = " + kMandant.ToString() + ") AND (kFirma = " + kFirma.ToString() + ") AND (kRechnung = " + kRechnung.ToString() + ") AND (cDetail = 'Korrektur'))) ";

            sqlStr += " UNION ";

            sqlStr += " SELECT        'DELETE', kFirma, dErstellt, NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + " ";
            sqlStr += " , NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + " ";
            sqlStr += "  , NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", kRechnung, fwert AS Betrag, kDetail,'Korrektur', cRechnungsNr, cGutschriftNr " + " ";
            sqlStr += " FROM            eazybusiness.dbo.belmefenAuftragDetail ";
            // DELETE rows are mirrored 'Korrektur' entries whose kDetail no longer matches any
            // credit note of the invoice. Their stored amount, invoice number and credit-note
            // number are passed on so the service can be told about the removal.
            sqlStr += " WHERE        (kMandant = " + kMandant.ToString() + ") AND (kFirma = " + kFirma.ToString() + ") AND (kRechnung = " + kRechnung.ToString() + ") AND (cDetail = 'Korrektur') AND (kDetail NOT IN ";
            sqlStr += " (SELECT        dbo.tgutschrift.kGutschrift ";
            sqlStr += "  FROM            dbo.trechnung INNER JOIN ";
            sqlStr += "                          dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN ";
            sqlStr += "                        dbo.tgutschrift ON dbo.trechnung.kRechnung = dbo.tgutschrift.kRechnung ";
            sqlStr += "  WHERE        (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + "))) ";

            sql.CommandText = sqlStr;
            sql.CommandType = CommandType.Text;
            sql.Connection = conn;
            conn.Open();
            dr = sql.ExecuteReader();
            while (dr.Read())
            {
                try
                {
                    // Maps the 31 columns by position into syncAll: 0 is the action, 25 kRechnung,
                    // 26 the amount, 27 the detail key, 28 the detail type, 29 the invoice number
                    // and 30 the credit-note number. kMandant and the art "Gutschrift" are
                    // inserted from the arguments between columns 27 and 28.
                    syncAll(dr[0].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString(), dr[4].ToString(), dr[5].ToString(), dr[6].ToString(), dr[7].ToString(), dr[8].ToString(), dr[9].ToString(), dr[10].ToString(), dr[11].ToString(), dr[12].ToString(), dr[13].ToString(), dr[14].ToString(), dr[15].ToString(), dr[16].ToString(), dr[17].ToString(), dr[18].ToString(), dr[19].ToString(), dr[20].ToString(), dr[21].ToString(), dr[22].ToString(), dr[23].ToString(), dr[24].ToString(), dr[25].ToString(), dr[26].ToString(), dr[27].ToString(), kMandant.ToString(), dr[28].ToString(), "Gutschrift", dr[29].ToString(), dr[30].ToString());
                }
                catch (Exception e)
                {
                    // An exception that escapes syncAll is logged with level "10", and the loop
                    // continues with the next row.
                    dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Gutschrift : " + e.Message, DateTime.Now.ToString(), "10");

                }
            }
            // The reader must be closed before the same command and connection run the update
            // below. By default a SqlConnection cannot run a second command while a reader on it
            // is still open.
            dr.Close();
            // This refresh runs whenever isError is still false, also when the query returned no
            // rows at all. fRestWert is fWert - fZahlung - fGutschrift + fGutschein; for example
            // 200 - 50 - 30 + 10 gives 130.
            if (isError == false)
            {
                string update = "";
                update += "use " + userClass.mandDB;
                update += " Update [eazybusiness].[dbo].[belmefenAuftrag] set fGutschrift = dbo.vBestellungEckDaten.fGutschrift, eazybusiness.dbo.belmefenAuftrag.fRestWert =  dbo.vBestellungEckDaten.fWert - dbo.vBestellungEckDaten.fZahlung - dbo.vBestellungEckDaten.fGutschrift + dbo.vBestellungEckDaten.fGutschein ";
                update += "FROM       eazybusiness.dbo.belmefenAuftrag INNER JOIN ";
                // The belmefenAuftrag row is matched through the mandID property, not the kMandant
                // argument used in the query above.
                update += "dbo.trechnung ON " + mandID.ToString() + " = eazybusiness.dbo.belmefenAuftrag.kMandant AND dbo.trechnung.kFirma = eazybusiness.dbo.belmefenAuftrag.kFirma AND dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenAuftrag.kRechnung INNER JOIN ";
                update += " dbo.vBestellungEckDaten ON dbo.trechnung.tBestellung_kBestellung = dbo.vBestellungEckDaten.kBestellung ";
                update += "WHERE        (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + ") ";
                sql.CommandText = update;
                sql.CommandType = CommandType.Text;
                sql.Connection = conn;
                sql.ExecuteNonQuery();
                dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Gutschrift übermittelt", DateTime.Now.ToString(), "0");
            }
            conn.Close();
        }
        /// <summary>
        /// Sends one change row to the service. If the answer is "ValidEntry", applies the same
        /// action to belmefenAuftragDetail so the mirror holds what the service accepted. A
        /// refusal, a handshake "Error" or an exception sets isError. All values arrive as reader
        /// text, where DBNull has become an empty string.
        /// </summary>
        private void syncAll(string action, string kFirma, string dErstellt, string nZahlungsziel, string nInkassoStatus, string cBezahlt, string cKundenNr, string cFirma, string cAnrede, string cTitel, string cVorname, string cName, string cStrasse, string cPLZ, string cOrt, string cLand, string cTel, string cFax, string cEMail, string cMobil, string cZHaenden, string cGeburtstag, string nDebitorennr, string cAdressZusatz, string cSperre, string kRechnung, string betrag, string kDetail, string kMandant, string cDetail, string art, string rgNr, string cKorrekturNr)
        {
            var conn = new SqlConnection(stringbuilder());
            var sql = new SqlCommand();
            sql.Connection = conn;
            conn.Open();
            try
            {
                string sqlStr = "";
                string handShake = handshake();
                belmefenLoginClass loginBELMEFEN;
                // A handshake is done before every single row, so a batch of n rows makes n
                // handshake calls, each followed by a send when the handshake answers "OK".
                switch (handShake)
                {

                    case "OK":
                        VOPservice changeData = new VOPservice();

                        var insert = new newChangeArray();
                        loginBELMEFEN = userClass.belmefenLoginData[kFirma];
                        // Single quotes are removed from the invoice number, company, first name,
                        // surname and street before sending, so a company "Joe's Shop" goes out as
                        // "Joes Shop". All other fields are sent exactly as read.
                        if (changeData.addNewChange(loginBELMEFEN.user, loginBELMEFEN.authCode, art, rgNr.Replace("'", ""), cKorrekturNr, dErstellt, nZahlungsziel, nInkassoStatus, cBezahlt, cKundenNr, cFirma.Replace("'", ""), cAnrede, cTitel, cVorname.Replace("'", ""), cName.Replace("'", ""), cStrasse.Replace("'", ""), cPLZ, cOrt, cLand, cTel, cFax, cEMail, cMobil, cZHaenden, cGeburtstag, nDebitorennr, cAdressZusatz, cSperre, kRechnung, betrag, action).status == "ValidEntry")
                        {
                            sqlStr = "";
                            switch (action)
                            {
                                case "UPDATE":
                                    // CONVERT style 104 reads dd.mm.yyyy, so dErstellt must arrive
                                    // in that form. REPLACE turns a decimal comma into a point
                                    // before fwert takes the value, so "12,50" is stored as 12.50.
                                    sqlStr += "use eazybusiness"
                                    + " UPDATE  dbo.belmefenAuftragDetail SET dErstellt = CONVERT(datetime,@dErstellt,104), fwert = REPLACE(@betrag,',','.') WHERE kMandant =" + kMandant + " AND kFirma = " + kFirma + " AND kRechnung = " + kRechnung + " AND cDetail = @cDetail AND kDetail = " + kDetail;
                                    break;
                                case "INSERT":
                                    // A new mirror entry stores the invoice and credit-note
                                    // numbers along with the keys, so later DELETE rows can report
                                    // them without the source row.
                                    sqlStr += "use eazybusiness"
                                   + " INSERT INTO dbo.belmefenAuftragDetail (kMandant,kFirma,kRechnung,kDetail,cDetail,dErstellt,fwert,cRechnungsNr,cGutschriftNr) VALUES (" + kMandant + ",  " + kFirma + ", " + kRechnung + " ,  " + kDetail + " ,  @cDetail,CONVERT(datetime,@dErstellt,104),REPLACE(@betrag,',','.'), @rgNr,@cKorrekturNr)";
                                    break;
                                case "DELETE":
                                    // DELETE removes exactly one mirror entry, identified by
                                    // mandant, firm, invoice, detail type and detail key.
                                    sqlStr += "use eazybusiness"
                                    + " DELETE FROM dbo.belmefenAuftragDetail where kMandant =" + kMandant + " AND kFirma = " + kFirma + " AND kRechnung = " + kRechnung + " AND cDetail = @cDetail AND kDetail = " + kDetail;
                                    break;
                            }
                            // All five parameters are added for every action, although UPDATE and
                            // DELETE use only some of them. An action other than the three cases
                            // leaves the command text empty, and ExecuteNonQuery then throws; the
                            // catch below logs this and sets isError.
                            sql.Parameters.AddWithValue("@dErstellt", dErstellt);
                            sql.Parameters.AddWithValue("@betrag", betrag);
                            sql.Parameters.AddWithValue("@cDetail", cDetail);
                            sql.Parameters.AddWithValue("@rgNr", rgNr);
                            sql.Parameters.AddWithValue("@cKorrekturNr", cKorrekturNr);
                            sql.CommandText = sqlStr;
                            sql.ExecuteNonQuery();
                        }
                        else
                        {
                            isError = true;
                        }
                        break;
                    case "Error":
                        isError = true;
                        break;
                }
            }
            catch (Exception e)
            {
                isError = true;
                dbconn.insertLogBuch(kMandant, userClass.userID, "Synchronisierung", kFirma, kRechnung, "SyncKunde : " + e.Message, DateTime.Now.ToString(), "10");
            }

            conn.Close();
        }

        private void syncGutschein(int kMandant, int kFirma, int kRechnung)
        {

        }

        /// <summary>
        /// Runs one statement on a new connection of its own. Callers use it to run an update while
        /// their own reader is still open on another connection.
        /// </summary>
        private void insertDaten(string query)
        {
            var conn = new SqlConnection(stringbuilder());

            var sql = new SqlCommand();
            sql.CommandText = query;
            sql.CommandType = CommandType.Text;
            sql.Connection = conn;
            conn.Open();
            sql.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Sends the billing address of one invoice as an "Anschrift" change. When the service
        /// accepts it, the same address fields are copied into belmefenAuftrag. Column 0 is the
        /// invoice number, 1 to 9 run from company to country, and 10 is the customer number.
        /// </summary>
        private void syncAnschrift(int kMandant, int kFirma, int kRechnung)
        {
            var conn = new SqlConnection(stringbuilder());
            var sql = new SqlCommand();
            sql.CommandType = CommandType.Text;
            sql.Connection = conn;
            conn.Open();
            SqlDataReader dr;
            string sqlStr = "";
            sqlStr += " USE  " + userClass.mandDB + " ";
            sqlStr += " SELECT dbo.trechnung.cRechnungsNr,rechnungsadresse.cFirma , rechnungsadresse.cAnrede , rechnungsadresse.cTitel , rechnungsadresse.cVorname , rechnungsadresse.cName , rechnungsadresse.cStrasse  ";
            sqlStr += " , rechnungsadresse.cPLZ , rechnungsadresse.cOrt , rechnungsadresse.cLand ,dbo.tkunde.cKundenNr ";
            sqlStr += " FROM dbo.trechnung INNER JOIN ";
            sqlStr += " dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sqlStr += " dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde ";
            sqlStr += " WHERE (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND ( dbo.trechnung.kFirma = " + kFirma.ToString() + ")";
            sql.CommandText = sqlStr;
            dr = sql.ExecuteReader();
            while (dr.Read())
            {
                try
                {
                    belmefenLoginClass loginBELMEFEN;
                    string handShake = handshake();
                    switch (handShake)
                    {
                        case "OK":
                            VOPservice changeData = new VOPservice();
                            var insert = new newChangeArray();
                            loginBELMEFEN = userClass.belmefenLoginData[kFirma.ToString()];
                            // The address goes into the same argument slots that syncAll fills
                            // with cKundenNr and cFirma through cLand. The other slots are empty
                            // strings, and the action is always "UPDATE".
                            if (changeData.addNewChange(loginBELMEFEN.user, loginBELMEFEN.authCode, "Anschrift", dr[0].ToString(), "", "", "", "", "", dr[10].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString(), dr[4].ToString(), dr[5].ToString(), dr[6].ToString(), dr[7].ToString(), dr[8].ToString(), dr[9].ToString(), "", "", "", "", "", "", "", "", "", kRechnung.ToString(), "", "UPDATE").status == "ValidEntry")
                            {
                                string result = "";
                                result += "USE  eazybusiness ";
                                // Each value has its single quotes doubled before it is placed
                                // inside the literal, so Joe's is written as Joe''s and stored
                                // back as Joe's.
                                result += "UPDATE dbo.belmefenAuftrag SET cFirma = '" + dr[1].ToString().Replace("'", "''") + "', cAnrede = '" + dr[2].ToString().Replace("'", "''") + "', cTitel = '" + dr[3].ToString().Replace("'", "''") + "' , cVorname = '" + dr[4].ToString().Replace("'", "''") + "', cName = '" + dr[5].ToString().Replace("'", "''") + "', cStrasse = '" + dr[6].ToString().Replace("'", "''") + "', cPLZ = '" + dr[7].ToString().Replace("'", "''") + "', cOrt ='" + dr[8].ToString().Replace("'", "''") + "' , cLand = '" + dr[9].ToString().Replace("'", "''") + "' ";
                                result += "WHERE (kRechnung = " + kRechnung.ToString() + ") AND ( kFirma = " + kFirma.ToString() + ") AND ( kMandant = " + kMandant.ToString() + ")";
                                // insertDaten is used here because this method's reader is still
                                // open on conn.
                                insertDaten(result);
                                dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Anschrift übermittelt", DateTime.Now.ToString(), "0");
                            }
                            else
                            {
                                isError = true;
                                dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Anschrift konnte nicht übermittelt werden", DateTime.Now.ToString(), "10");
                            }
                            break;
                        case "Error":
                            isError = true;
                            break;
                    }

                }
                catch (Exception e)
                {
                    isError = true;
                    dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Anschrift : " + e.Message, DateTime.Now.ToString(), "10");
                }
            }
            conn.Close();
        }

        /// <summary>
        /// Sends the phone, fax, mail and mobile values of the invoice's billing address as a
        /// "Kontakt" change. After acceptance they are copied into belmefenAuftrag. The customer
        /// number in column 5 is read but not sent.
        /// </summary>
        private void syncKontaktdaten(int kMandant, int kFirma, int kRechnung)
        {
            var conn = new SqlConnection(stringbuilder());
            var sql = new SqlCommand();
            sql.Connection = conn;
            sql.CommandType = CommandType.Text;
            conn.Open();
            SqlDataReader dr;
            string sqlStr = "";
            sqlStr += "  USE  " + userClass.mandDB + " ";
            sqlStr += " SELECT dbo.trechnung.cRechnungsNr , rechnungsadresse.cTel , rechnungsadresse.cFax ,  rechnungsadresse.cMail,rechnungsadresse.cMobil ,dbo.tkunde.cKundenNr  ";
            sqlStr += " FROM dbo.trechnung INNER JOIN ";
            sqlStr += " dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sqlStr += " dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde ";
            sqlStr += " WHERE (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND ( dbo.trechnung.kFirma = " + kFirma.ToString() + ")";
            sql.CommandText = sqlStr;
            dr = sql.ExecuteReader();
            while (dr.Read())
            {
                try
                {
                    belmefenLoginClass loginBELMEFEN;

                    string handShake = handshake();
                    switch (handShake)
                    {
                        case "OK":
                            VOPservice changeData = new VOPservice();
                            var insert = new newChangeArray();
                            loginBELMEFEN = userClass.belmefenLoginData[kFirma.ToString()];
                            // Columns 1 to 4 (tel, fax, mail, mobile) fill the same slots that
                            // syncAll uses for cTel, cFax, cEMail and cMobil. Only the invoice
                            // number and kRechnung are sent besides them.
                            if (changeData.addNewChange(loginBELMEFEN.user, loginBELMEFEN.authCode, "Kontakt", dr[0].ToString(), "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", dr[1].ToString(), dr[2].ToString(), dr[3].ToString(), dr[4].ToString(), "", "", "", "", "", kRechnung.ToString(), "", "UPDATE").status == "ValidEntry")
                            {
                                string result = "";
                                result += " USE  eazybusiness ";
                                // Mail is read from column 3 and mobile from column 4, and each is
                                // written to its own field. Quotes are doubled as in
                                // syncAnschrift.
                                result += " UPDATE dbo.belmefenAuftrag SET cTel = '" + dr[1].ToString().Replace("'", "''") + "', cFax ='" + dr[2].ToString().Replace("'", "''") + "' , cMobil = '" + dr[4].ToString().Replace("'", "''") + "' , cEMail = '" + dr[3].ToString().Replace("'", "''") + "'";
                                result += " WHERE (kRechnung = " + kRechnung.ToString() + ") AND ( kFirma = " + kFirma.ToString() + ") AND ( kMandant = " + kMandant.ToString() + ")";
                                insertDaten(result);
                                dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Kontaktdaten übermittelt", DateTime.Now.ToString(), "0");
                            }
                            else
                            {
                                isError = true;
                                dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Kontaktdaten konnten nicht übergeben werden", DateTime.Now.ToString(), "10");
                            }
                            break;
                        case "Error":
                            isError = true;
                            break;

                    }
                }
                catch (Exception e)
                {
                    isError = true;
                    dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Kontaktdaten : " + e.Message, DateTime.Now.ToString(), "10");
                }
            }
            conn.Close();
        }

        /// <summary>
        /// Reports a changed invoice total as a "Rechnung" change carrying only the invoice number,
        /// the customer number and kRechnung. After the service accepts it, copies
        /// vBestellungEckDaten.fWert into belmefenAuftrag.fwert and recomputes fRestWert from the
        /// same four totals used elsewhere.
        /// </summary>
        private void syncRechnung(int kMandant, int kFirma, int kRechnung)
        {

            string sqlWebservice = "";
            sqlWebservice += "   SELECT  ";
            sqlWebservice += "   [iInternID1] ";
            sqlWebservice += "  ,[iInternID2] ";
            sqlWebservice += "  ,[cAuthCode] ";
            sqlWebservice += "  FROM [eazybusiness].[dbo].[vopfirma] where kMandant = " + kMandant.ToString() + " and kFirma = " + kFirma.ToString() + "";

            var connWebService = new SqlConnection(stringbuilder());
            var sqlWebService = new SqlCommand();
            sqlWebService.CommandText = sqlWebservice;
            sqlWebService.CommandType = CommandType.Text;
            sqlWebService.Connection = connWebService;
            connWebService.Open();
            SqlDataReader drCred = sqlWebService.ExecuteReader();
            while (drCred.Read())
            {
                string user = drCred[0].ToString() + ":" + drCred[1].ToString();
                string authCode = drCred[2].ToString();
            }
            drCred.Close();
            connWebService.Close();

            var conn = new SqlConnection(stringbuilder());
            var sql = new SqlCommand();
            sql.Connection = conn;
            sql.CommandType = CommandType.Text;
            conn.Open();
            SqlDataReader dr;
            string sqlStr = "";
            sqlStr += " USE  " + userClass.mandDB + " ";
            sqlStr += " SELECT dbo.trechnung.cRechnungsNr,rechnungsadresse.cFirma , rechnungsadresse.cAnrede , rechnungsadresse.cTitel , rechnungsadresse.cVorname , rechnungsadresse.cName , rechnungsadresse.cStrasse  ";
            sqlStr += " , rechnungsadresse.cPLZ , rechnungsadresse.cOrt , rechnungsadresse.cLand ,dbo.tkunde.cKundenNr,dbo.vBestellungEckDaten.fWert ";
            sqlStr += " FROM dbo.trechnung INNER JOIN ";
            sqlStr += " dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde ";
            sqlStr += " INNER JOIN dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sqlStr += "  dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.trechnung.tBestellung_kBestellung ";
            sqlStr += " WHERE (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND ( dbo.trechnung.kFirma = " + kFirma.ToString() + ")";
            sql.CommandText = sqlStr;
            dr = sql.ExecuteReader();
            while (dr.Read())
            {
                // The update text is built for each row before the service call, but it runs only
                // after a "ValidEntry" answer. It goes through insertDaten because this reader is
                // still open on conn.
                string result = "";
                result += "use " + userClass.mandDB;
                result += " Update [eazybusiness].[dbo].[belmefenAuftrag] set fwert = dbo.vBestellungEckDaten.fWert, eazybusiness.dbo.belmefenAuftrag.fRestWert =  dbo.vBestellungEckDaten.fWert - dbo.vBestellungEckDaten.fZahlung - dbo.vBestellungEckDaten.fGutschrift + dbo.vBestellungEckDaten.fGutschein ";
                result += "FROM       eazybusiness.dbo.belmefenAuftrag INNER JOIN ";
                result += "dbo.trechnung ON " + mandID.ToString() + " = eazybusiness.dbo.belmefenAuftrag.kMandant AND dbo.trechnung.kFirma = eazybusiness.dbo.belmefenAuftrag.kFirma AND dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenAuftrag.kRechnung INNER JOIN ";
                result += " dbo.vBestellungEckDaten ON dbo.trechnung.tBestellung_kBestellung = dbo.vBestellungEckDaten.kBestellung ";
                result += "WHERE        (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + ") ";
                try
                {
                    string handShake = handshake();
                    switch (handShake)
                    {
                        case "OK":
                            VOPservice changeData = new VOPservice();
                            var insert = new newChangeArray();
                            belmefenLoginClass loginBELMEFEN;
                            loginBELMEFEN = userClass.belmefenLoginData[kFirma.ToString()];
                            // The customer number comes from column 10, after the nine address
                            // columns, and is placed in the cKundenNr slot. Every other slot
                            // before kRechnung stays empty.
                            if (changeData.addNewChange(loginBELMEFEN.user, loginBELMEFEN.authCode, "Rechnung", dr[0].ToString(), "", "", "", "", "", dr[10].ToString(), "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", kRechnung.ToString(), "", "UPDATE").status == "ValidEntry")
                            {
                                insertDaten(result);
                                dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Rechnung übermittelt", DateTime.Now.ToString(), "0");
                            }
                            else
                            {
                                isError = true;
                                dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Rechnungsänderung konnte nicht übermittelt werden", DateTime.Now.ToString(), "10");
                            }
                            break;
                        // Unlike the other senders, this one also logs "Webservice nicht
                        // erreichbar" at level "10" when the handshake returns "Error".
                        case "Error":
                            isError = true;
                            dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Webservice nicht erreichbar", DateTime.Now.ToString(), "10");
                            break;
                    }
                }
                catch (Exception e)
                {
                    isError = true;
                    dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Rechnung : " + e.Message, DateTime.Now.ToString(), "10");
                }
            }
            dr.Close();
            conn.Close();
        }

        /// <summary>
        /// Mirrors the payments (tZahlung) of one invoice through syncAll, then refreshes fZahlung
        /// and fRestWert in belmefenAuftrag. The refresh needs two things: no row may have failed,
        /// and at least one syncAll call must have returned normally. An exception from syncAll
        /// also marks isError here.
        /// </summary>
        private void syncZahlung(int kMandant, int kFirma, int kRechnung)
        {
            var conn = new SqlConnection(stringbuilder());
            var sql = new SqlCommand();
            SqlDataReader dr;
            string sqlStr = "";
            bool change = false;
            isError = false;
            sqlStr += " use [" + userClass.mandDB + "]";
            sqlStr += " SELECT        'UPDATE',dbo.trechnung.kFirma, dbo.tZahlung.dDatum, dbo.trechnung.nZahlungsziel, dbo.tzahlung.cName as zahlartname, dbo.trechnung.cBezahlt, dbo.tkunde.cKundenNr, ";
            sqlStr += "    rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName AS Expr1, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ, ";
            sqlStr += "      rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag, ";
            sqlStr += "      dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, CAST(dbo.tZahlung.fBetrag * - 1 AS float) AS Betrag,dbo.tZahlung.kZahlung,'Zahlung', dbo.trechnung.cRechnungsNr,0 ";
            sqlStr += " FROM            dbo.trechnung INNER JOIN";
            sqlStr += "      dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN";
            sqlStr += " dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sqlStr += "     dbo.tZahlung ON dbo.trechnung.tBestellung_kBestellung = dbo.tZahlung.kBestellung INNER JOIN";
            sqlStr += "     eazybusiness.dbo.belmefenAuftragDetail ON dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenAuftragDetail.kRechnung AND dbo.tZahlung.dDatum = eazybusiness.dbo.belmefenAuftragDetail.dErstellt AND ";
            sqlStr += "     dbo.trechnung.kFirma = eazybusiness.dbo.belmefenAuftragDetail.kFirma AND " + kMandant.ToString() + " = eazybusiness.dbo.belmefenAuftragDetail.kMandant AND dbo.tZahlung.kZahlung = eazybusiness.dbo.belmefenAuftragDetail.kDetail AND ";
            sqlStr += "      CAST(dbo.tZahlung.fBetrag * - 1 AS float) <> eazybusiness.dbo.belmefenAuftragDetail.fwert";
            // UPDATE and INSERT skip payments whose cHinweis contains
            // Core.RealsierungBELMEFENHinweisText. If cHinweis is NULL, NOT LIKE is unknown, so
            // those payments are skipped as well.
            sqlStr += " WHERE      dbo.tZahlung.cHinweis NOT LIKE '%" + Core.RealsierungBELMEFENHinweisText + "%' AND      (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + ") AND (eazybusiness.dbo.belmefenAuftragDetail.cDetail = 'Zahlung') ";
            sqlStr += " UNION ";
            sqlStr += " SELECT        'INSERT',dbo.trechnung.kFirma, dbo.tZahlung.dDatum, dbo.trechnung.nZahlungsziel, dbo.tzahlung.cName as zahlartname, dbo.trechnung.cBezahlt, dbo.tkunde.cKundenNr, ";
            sqlStr += "      rechnungsadresse.cFirma, rechnungsadresse.cAnrede, rechnungsadresse.cTitel, rechnungsadresse.cVorname, rechnungsadresse.cName AS Expr1, rechnungsadresse.cStrasse, rechnungsadresse.cPLZ, ";
            sqlStr += "      rechnungsadresse.cOrt, rechnungsadresse.cLand, rechnungsadresse.cTel, rechnungsadresse.cFax, rechnungsadresse.cMail, rechnungsadresse.cMobil, cast('' as nvarchar(60)) as cZHaenden, dbo.tkunde.cGeburtstag, ";
            sqlStr += "      dbo.tkunde.nDebitorennr, rechnungsadresse.cAdressZusatz, dbo.tkunde.cSperre, dbo.trechnung.kRechnung, CAST(dbo.tZahlung.fBetrag * - 1 AS float) AS Betrag,dbo.tZahlung.kZahlung,'Zahlung', dbo.trechnung.cRechnungsNr ,0";
            sqlStr += " FROM            dbo.trechnung INNER JOIN";
            sqlStr += " dbo.tbestellung on dbo.tbestellung.kBestellung = dbo.tRechnung.tBestellung_kBestellung INNER JOIN Verkauf.tAuftragAdresse as rechnungsadresse on rechnungsadresse.nTyp = 1 and rechnungsadresse.kAuftrag = dbo.tBestellung.kBestellung INNER JOIN ";
            sqlStr += "     dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN";
            sqlStr += "      dbo.tZahlung ON dbo.trechnung.tBestellung_kBestellung = dbo.tZahlung.kBestellung";
            sqlStr += " WHERE     dbo.tZahlung.cHinweis NOT LIKE '%" + Core.RealsierungBELMEFENHinweisText + "%' AND (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + ") AND (dbo.tZahlung.kZahlung NOT IN";
            sqlStr += "         (SELECT        kDetail";
            sqlStr += "            FROM            eazybusiness.dbo.belmefenAuftragDetail";
            sqlStr += "            WHERE    (kMandant = " + kMandant.ToString() + ") AND (kFirma = " + kFirma.ToString() + ") AND (kRechnung = " + kRechnung.ToString() + ") AND (cDetail = 'Zahlung'))) ";
            sqlStr += "  UNION ";
            sqlStr += "  SELECT        'DELETE', kFirma, dErstellt, NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL ";
            sqlStr += "    , NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL ";
            sqlStr += "      , NULL " + ", NULL " + ", NULL " + ", NULL " + ", NULL " + ", kRechnung, fwert AS Betrag, kDetail,'Zahlung', cRechnungsNr ,0";
            sqlStr += " FROM            eazybusiness.dbo.belmefenAuftragDetail";
            // The DELETE branch has no cHinweis filter and only checks whether the payment key
            // still exists. A mirrored payment that later receives the hint text is therefore
            // neither updated nor deleted.
            sqlStr += " WHERE        (kMandant = " + kMandant.ToString() + ") AND (kFirma = " + kFirma.ToString() + ") AND (kRechnung = " + kRechnung.ToString() + ") AND (cDetail = 'Zahlung') AND (kDetail NOT IN";
            sqlStr += "         (SELECT        dbo.tZahlung.kZahlung";
            sqlStr += "           FROM            dbo.trechnung INNER JOIN";
            sqlStr += "                                      dbo.tkunde ON dbo.trechnung.tKunde_kKunde = dbo.tkunde.kKunde INNER JOIN";
            sqlStr += "                                      dbo.tZahlung ON dbo.trechnung.tBestellung_kBestellung = dbo.tZahlung.kBestellung";
            sqlStr += "             WHERE     (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + ")))";
            sql.CommandText = sqlStr;
            sql.CommandType = CommandType.Text;
            sql.Connection = conn;
            conn.Open();
            dr = sql.ExecuteReader();
            while (dr.Read())
            {
                try
                {
                    // Column 4 carries the payment's cName (zahlartname) in the slot that
                    // getChangeCSV fills with nInkassoStatus. It reaches the service in the
                    // nInkassoStatus argument.
                    syncAll(dr[0].ToString(), dr[1].ToString(), dr[2].ToString(), dr[3].ToString(), dr[4].ToString(), dr[5].ToString(), dr[6].ToString(), dr[7].ToString(), dr[8].ToString(), dr[9].ToString(), dr[10].ToString(), dr[11].ToString(), dr[12].ToString(), dr[13].ToString(), dr[14].ToString(), dr[15].ToString(), dr[16].ToString(), dr[17].ToString(), dr[18].ToString(), dr[19].ToString(), dr[20].ToString(), dr[21].ToString(), dr[22].ToString(), dr[23].ToString(), dr[24].ToString(), dr[25].ToString(), dr[26].ToString(), dr[27].ToString(), kMandant.ToString(), dr[28].ToString(), "Zahlung", dr[29].ToString(), dr[30].ToString());
                    // Set after every syncAll call that returns normally, including one where the
                    // service refused the row and syncAll set isError. The check below needs both
                    // flags for that reason.
                    change = true;
                }
                catch (Exception e)
                {
                    isError = true;
                    dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Zahlung: " + e.Message, DateTime.Now.ToString(), "10");
                }
            }
            dr.Close();
            // For example, if the view reports fWert 200, fZahlung 80 and no credit notes or
            // vouchers, the refresh writes fZahlung 80 and fRestWert 200 - 80 - 0 + 0 = 120.
            if (isError == false && change == true)
            {
                // A failure of the refresh is dropped without logging, and the "Zahlung wurde
                // übermittelt" log line is then not written.
                try
                {
                    string result = "";
                    result += "use " + userClass.mandDB;
                    result += " Update [eazybusiness].[dbo].[belmefenAuftrag] set  fZahlung = dbo.vBestellungEckDaten.fZahlung, eazybusiness.dbo.belmefenAuftrag.fRestWert =  dbo.vBestellungEckDaten.fWert - dbo.vBestellungEckDaten.fZahlung - dbo.vBestellungEckDaten.fGutschrift + dbo.vBestellungEckDaten.fGutschein ";
                    result += "FROM       eazybusiness.dbo.belmefenAuftrag INNER JOIN ";
                    result += "dbo.trechnung ON " + mandID.ToString() + " = eazybusiness.dbo.belmefenAuftrag.kMandant AND dbo.trechnung.kFirma = eazybusiness.dbo.belmefenAuftrag.kFirma AND dbo.trechnung.kRechnung = eazybusiness.dbo.belmefenAuftrag.kRechnung INNER JOIN ";
                    result += " dbo.vBestellungEckDaten ON dbo.trechnung.tBestellung_kBestellung = dbo.vBestellungEckDaten.kBestellung ";
                    result += "WHERE        (dbo.trechnung.kRechnung = " + kRechnung.ToString() + ") AND (dbo.trechnung.kFirma = " + kFirma.ToString() + ") ";
                    sql.CommandText = result;
                    sql.CommandType = CommandType.Text;
                    sql.Connection = conn;
                    sql.ExecuteNonQuery();
                    dbconn.insertLogBuch(kMandant.ToString(), userClass.userID, "Synchronisierung", kFirma.ToString(), kRechnung.ToString(), "Zahlung wurde übermittelt", DateTime.Now.ToString(), "0");
                }
                catch (Exception)
                {

                }
            }
            conn.Close();
        }



        /// <summary>
        /// Runs only when the Core flag checked first is set. Reads the stored nMandart of the
        /// invoice's belmefenStatus row. If it is still zero while the service now reports a
        /// different art, calls upload.insertMahnstufe with the current user's settings. Every
        /// exception is dropped.
        /// </summary>
        private void updateMahnstufeFromMahnserivce(string kRechnung, string kMandant, string kFirma, string art)
        {
            if (Core.neueJTLWawi)
            {
                try
                {
                    bool mahnstufeGeaendert = false;
                    var conn = new SqlConnection(stringbuilder());
                    var sql = new SqlCommand();
                    sql.Connection = conn;
                    conn.Open();
                    SqlDataReader dr;
                    string sqlStr = "";
                    sqlStr += " use eazybusiness; ";
                    // The filter nMandart = 0 means any row returned holds zero, so the flag is
                    // set when art differs from that value's text, for example art "1". If no row
                    // comes back, nothing changes.
                    sqlStr += " select nMandart from dbo.belmefenStatus where nMandart = 0 and kFirma = " + kFirma + " and kRechnung = " + kRechnung + " and kMandant = " + kMandant + " ";
                    sql.CommandText = sqlStr;
                    dr = sql.ExecuteReader();
                    while (dr.Read())
                    {
                        if (dr[0].ToString() != art)
                        {
                            mahnstufeGeaendert = true;
                        }
                    }
                    conn.Close();
                    if (mahnstufeGeaendert)
                    {
                        var Upload = new upload();
                        Upload.insertMahnstufe(kRechnung, userClass.userID, userClass.kFirma, "TorveZo Inkasso", userClass.JTLstufeMahnung, userClass.FristMahnung, userClass.JTLkeyMahnung, upload.auftragArt.inkasso);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Writes the status block returned by the service for one case into belmefenStatus and
        /// belmefenAuftrag in one server-side transaction, and picks the status text for the case.
        /// If syncdaten.art is null, nothing is written and the text stays "Akte in vorbereitung".
        /// Only SqlException is caught here; other exceptions reach the caller.
        /// </summary>
        private syncVorgang updateBELMEFENStatusXML(syncVorgang vorgang, syncDataGetStatus syncdaten)
        {
            syncErgebnis ergebnis = new syncErgebnis();
            String kRechnung = vorgang.kRechnung;
            String kMandant = vorgang.kMandant;
            String kFirma = vorgang.kFirma;
            String art = syncdaten.art;
            String StatusText = "Akte in vorbereitung";
            try
            {
                if (syncdaten.art != null)
                {
                    String fGesamt = syncdaten.gsgenerell;
                    String fOffen = syncdaten.gsoffen;
                    String nStatus = syncdaten.status;
                    String Titel = syncdaten.titel;
                    String TZV = syncdaten.tzv;
                    String orderHash = "";
                    // orderHash is Core.GetMD5Hash of the hash sent by the service, or of
                    // kRechnung when the service sent none.
                    if (syncdaten.hash == null)
                    {
                        orderHash = Core.GetMD5Hash(vorgang.kRechnung);
                    }
                    else
                    {
                        orderHash = Core.GetMD5Hash(syncdaten.hash);
                    }
                    String nErledigt = syncdaten.erledigt;
                    String lastLea = syncdaten.lastLea;
                    String adresse = syncdaten.adresse;

                    // This call must come before the batch below, because it reads the nMandart
                    // value that the batch overwrites with art.
                    updateMahnstufeFromMahnserivce(kRechnung, kMandant, kFirma, art);

                    var conn = new SqlConnection(stringbuilder());
                    var sql = new SqlCommand();
                    sql.Connection = conn;
                    conn.Open();
                    SqlDataReader dr;
                    string sqlStr = "";
                    // The batch has its own TRY/CATCH. On error it returns the error details as a
                    // result set, rolls back, and only then writes a belmefenLOG line with zero
                    // keys, so the rollback does not undo that log line. The final IF commits when
                    // no error occurred.
                    sqlStr += " use eazybusiness; BEGIN TRANSACTION; BEGIN TRY ";
                    sqlStr += " UPDATE [dbo].[belmefenStatus] ";
                    sqlStr += "   SET  [fGesamt] = @fGesamt, [fOffen] = @fOffen, [nMandart] = @art, [nStatus] = @nStatus";
                    sqlStr += "      , [nTituliert] = @Titel, [nTZV] = @TZV, [nErledigt] = @nErledigt, [nAdresse] = @adresse ,  [lastLea] = @lastLea, [lastLeaBack] = @lastLea";
                    sqlStr += " WHERE ";
                    // AND binds tighter than OR, so each line is the full key filter plus one
                    // change test. A row of another invoice can never match. This row is updated
                    // when any field differs or lastLeaBack is older than the new lastLea. A NULL
                    // stored value makes its != test unknown, so that test cannot trigger the
                    // update.
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND  [fGesamt] != @fGesamt  OR ";
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND   [fOffen] != @fOffen  OR ";
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND   [nMandart] != @art  OR ";
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND  [nStatus] != @nStatus  OR  ";
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND   [nTituliert] != @Titel OR  ";
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND   [nTZV] != @TZV OR ";
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND   [nErledigt] != @nErledigt  OR ";
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND   [nAdresse] != @adresse  OR ";
                    sqlStr += " [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " AND  [lastLeaBack] < @lastLea ";
                    sqlStr += " ; ";
                    // orderhash is written on every call, whether or not the status row above
                    // changed.
                    sqlStr += "update dbo.belmefenStatus set [orderhash] = @orderHash where kFirma = " + kFirma + " AND kMandant = " + kMandant + " and kRechnung = " + kRechnung + " ";
                    // Maps art and nErledigt to nBELMEFENStatus: 0/0 gives 55, 0/1 gives 59, 1/0
                    // gives 95 and 1/1 gives 99. For example, art "1" with nErledigt "0" sets 95.
                    // Any other pair leaves nBELMEFENStatus unchanged.
                    sqlStr += " IF (@art = 0) AND (@nErledigt = 0) BEGIN ";
                    sqlStr += " UPDATE [dbo].[belmefenAuftrag] SET [nBELMEFENStatus] = 55 WHERE [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " END ";
                    sqlStr += " IF (@art = 0) AND (@nErledigt = 1) BEGIN ";
                    sqlStr += " UPDATE [dbo].[belmefenAuftrag] SET [nBELMEFENStatus] = 59 WHERE [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " END ";
                    sqlStr += " IF (@art = 1) AND (@nErledigt = 0) BEGIN ";
                    sqlStr += " UPDATE [dbo].[belmefenAuftrag] SET [nBELMEFENStatus] = 95 WHERE [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " END ";
                    sqlStr += " IF (@art = 1) AND (@nErledigt = 1) BEGIN ";
                    sqlStr += " UPDATE [dbo].[belmefenAuftrag] SET [nBELMEFENStatus] = 99 WHERE [kMandant] = " + kMandant + " AND [kFirma] = " + kFirma + " AND [kRechnung] = " + kRechnung + " END ";
                    sqlStr += " END TRY BEGIN CATCH ";
                    sqlStr += " SELECT ERROR_NUMBER() AS ErrorNumber, ERROR_SEVERITY() AS ErrorSeverity, ERROR_STATE() AS ErrorState,    ";
                    sqlStr += " ERROR_PROCEDURE() AS ErrorProcedure, ERROR_LINE() AS ErrorLine, ERROR_MESSAGE() AS ErrorMessage; ";
                    // The rollback is guarded by @@TRANCOUNT, so it runs only when the transaction
                    // opened at the top is still active.
                    sqlStr += " IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION;  ";
                    sqlStr += " INSERT INTO [eazybusiness].[dbo].[belmefenLOG] ";
                    sqlStr += "            ([kMandant] ";
                    sqlStr += "            ,[kBenutzer] ";
                    sqlStr += "            ,[cAction] ";
                    sqlStr += "            ,[kFirma] ";
                    sqlStr += "            ,[kRechnung] ";
                    sqlStr += "           ,[cData] ";
                    sqlStr += "            ,[dErstellt] ";
                    sqlStr += "            ,[nLoglevel]) ";
                    sqlStr += "      VALUES ";
                    sqlStr += "            (0,0,'Sync BELMEFEN',0,0,CAST(ISNULL(ERROR_NUMBER(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_SEVERITY(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_STATE(),'') AS varchar(256)) + ' ' +  CAST(ISNULL(ERROR_PROCEDURE(),'') AS varchar(256)) + ' ' + CAST(ISNULL(ERROR_LINE(),'') AS varchar(256)) + ' ' + ISNULL(ERROR_MESSAGE(),''),GETDATE(), 10) ";
                    sqlStr += "  ";
                    sqlStr += " END CATCH; ";
                    sqlStr += " IF @@TRANCOUNT > 0 COMMIT TRANSACTION; ";
                    sql.CommandText = sqlStr;
                    sql.Parameters.AddWithValue("@fGesamt", (object)fGesamt ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@fOffen", (object)fOffen ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@nStatus", (object)nStatus ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@Titel", (object)Titel ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@TZV", (object)TZV ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@nErledigt", (object)nErledigt ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@adresse", (object)adresse ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@lastLea", (object)lastLea ?? DBNull.Value);
                    sql.Parameters.AddWithValue("@orderHash", (object)orderHash ?? DBNull.Value);
                    // ExecuteReader is used because the CATCH path returns the error details as a
                    // result set. The empty loop reads those rows and discards them.
                    dr = sql.ExecuteReader();
                    while (dr.Read())
                    {

                    }
                    // Joins the two values as text: art "1" and nErledigt "0" give "10", which
                    // shows "Inkasso in weiterer Bearbeitung". Any other result, such as "20", or
                    // "1" when nErledigt is null, is shown as the raw code.
                    string status = art + nErledigt;
                    switch (status)
                    {
                        case "00":
                            StatusText = "Mahnung in weiterer Bearbeitung";
                            break;
                        case "01":
                            StatusText = "Mahnung erledigt";
                            break;
                        case "10":
                            StatusText = "Inkasso in weiterer Bearbeitung";
                            break;
                        case "11":
                            StatusText = "Inkasso erledigt";
                            break;
                        default:
                            StatusText = status;
                            break;
                    }
                    conn.Close();
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // On a database error the case is marked failed and two log lines are written, at
                // levels "10" and "1". The status text keeps whatever value it had when the error
                // happened.
                ergebnis.error.isError = true;
                ergebnis.error.errMsg = "Fehler bei der Synchronisierung";
                dbconn.insertLogBuch(kMandant, userClass.userID, "Synchronisierung", kFirma, kRechnung, "UpdateBELMEFENStatus : " + e.Message, DateTime.Now.ToString(), "10");
                dbconn.insertLogBuch(kMandant, userClass.userID, "Synchronisierung", kFirma, kRechnung, "Fehler : Status konnte nicht abgerufen werden", DateTime.Now.ToString(), "1");
            }
            // The new ergebnis replaces whatever vorgang.ergebnis held before, so this call
            // decides the case's result object from here on.
            ergebnis.StatusText = StatusText;
            vorgang.ergebnis = ergebnis;
            return vorgang;
        }

        

        /// <summary>
        /// Lists the belmefenStatus rows of the current mandant with nErledigt = 0 as syncVorgang
        /// entries. The joins into the mandant database are LEFT joins. A case whose invoice or
        /// customer is missing still appears, with an empty cKundenNr or cRechnungsNr, because
        /// DBNull turns into an empty string.
        /// </summary>
        public List<syncVorgang> getRechnungSyncListe()
        {
            List<syncVorgang> list = new List<syncVorgang>();
            DataTable dtVorgang = dbconn.getSQLResults("use eazybusiness; select  dbo.belmefenStatus.kRechnung,dbo.belmefenStatus.kFirma,dbo.belmefenStatus.kMandant," + userClass.mandDB + ".dbo.tkunde.cKundenNr," + userClass.mandDB + ".dbo.trechnung.cRechnungsNr  from dbo.belmefenStatus left join " + userClass.mandDB + @".dbo.trechnung on " + userClass.mandDB + ".dbo.tRechnung.kRechnung = dbo.belmefenStatus.kRechnung left join " + userClass.mandDB + @".dbo.tKunde on " + userClass.mandDB + ".dbo.tkunde.kKunde = " + userClass.mandDB + ".dbo.trechnung.tKunde_kKunde where nErledigt = 0 and kMandant = " + userClass.mandID.ToString() + " ", false);
            if (dtVorgang.Rows.Count > 0)
            {
                foreach (DataRow dr in dtVorgang.Rows)
                {
                    syncVorgang vorgang = new syncVorgang();
                    vorgang.kRechnung = dr[0].ToString();
                    vorgang.kFirma = dr[1].ToString();
                    vorgang.kMandant = dr[2].ToString();
                    vorgang.cKundenNr = dr[3].ToString();
                    vorgang.cRechnungsNr = dr[4].ToString();
                    list.Add(vorgang);
                }
            }
            return list;
        }

        /// <summary>
        /// Tells the service which invoice entries are already stored locally. It writes a count,
        /// then for each belmefenRechnung row its kLaufnr and whether dGebucht is set. For example,
        /// two rows with one booked give &lt;count&gt;2&lt;/count&gt; plus one entry with gebucht
        /// True and one with gebucht false. The text is passed through Core.StringBase64Encode
        /// before it is returned.
        /// </summary>
        public string getRechnungSyncXML(syncVorgang vorgang)
        {
            string syncData = "<xml version='1.0' encoding='utf-8'>";
            DataTable dtSync = dbconn.getSQLResults("use eazybusiness; select kLaufnr,dGebucht from dbo.belmefenRechnung where kMandant = " + vorgang.kMandant + " AND kRechnung = " + vorgang.kRechnung + "  AND kFirma = " + vorgang.kFirma + " ", false);
            syncData += "<count>" + dtSync.Rows.Count.ToString() + "</count>";
            foreach (DataRow drs in dtSync.Rows)
            {
                // A NULL dGebucht turns into an empty string and counts as not booked. The two
                // literals differ in case and are sent exactly as written.
                string encoded = drs[1].ToString().Length > 0 ? "True" : "false";
                syncData += "<rechnung><kLaufnr>" + drs[0] + "</kLaufnr><gebucht>" + encoded + "</gebucht></rechnung>";
            }
            syncData += "</xml>";
            return Core.StringBase64Encode(syncData);
        }

        /// <summary>
        /// Turns one invoice entry from the service into an ordered list of commands that carry no
        /// connection. The order is: insert into belmefenRechnung, delete the old positions and
        /// document of the same kLaufnr, insert the document if present, then one insert per
        /// position. doSynchRechnung runs the list through dbconn.insertCommandListTransaction. An
        /// empty list means the entry could not be prepared.
        /// </summary>
        public List<SqlCommand> insertRechnung(syncDataRechnung rechnung, syncVorgang vorgang)
        {
            List<SqlCommand> cmds = new List<SqlCommand>();
            SqlCommand cmd;
            decimal fUST = 0, fSumme = 0, fZEGL = 0, fZEVOP = 0, fVorschuss = 0, fValue = 0, fAusgezahlt = 0;
            DateTime dErstellt;
            {
                // A date that does not match yyyyMMdd leaves dErstellt at DateTime.MinValue, and
                // an amount that fails to parse stays 0. Neither case stops the entry.
                DateTime.TryParseExact(rechnung.dDatum, "yyyyMMdd", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dErstellt);
                // Points are turned into commas and the text is parsed with the current culture.
                // Under a culture with a decimal comma, "19.50" is therefore read as nineteen and
                // a half.
                Decimal.TryParse(rechnung.fUSt.Replace('.', ','), out fUST);
                Decimal.TryParse(rechnung.fSumme.Replace('.', ','), out fSumme);
                Decimal.TryParse(rechnung.fZEGL.Replace('.', ','), out fZEGL);
                Decimal.TryParse(rechnung.fZEVOP.Replace('.', ','), out fZEVOP);
                Decimal.TryParse(rechnung.fVorschuss.Replace('.', ','), out fVorschuss);
                Decimal.TryParse(rechnung.fValue.Replace('.', ','), out fValue);
                Decimal.TryParse(rechnung.fAusgezahlt.Replace('.', ','), out fAusgezahlt);
                string sql = " USE [eazybusiness] ";
                sql += " INSERT INTO [dbo].[belmefenRechnung] ([kMandant],[kFirma],[kRechnung],[kLaufnr],[nRechJahr],[nRechNr],[dErstellt],[fUSt],[fSumme],[cRechtext],[cName1],[cName2],[cStrasse],[cPLZ]";
                sql += " ,[cOrt],[bDocument],[fZEGL],[fZEVOP],[fVorschuss],[fZahlbetrag],[fAusgezahlt],[cKommentar],[cRichtung],[cTransaktion]) ";
                sql += "       VALUES (@kMandant,@kFirma,@kRechnung,@kLaufnr,@nRechJahr,@nRechNr,@dErstellt,@fUSt,@fSumme,@cRechtext,@cName1,@cName2,@cStrasse,@cPLZ,@cOrt,@bDocument,@fZEGL,@fZEVOP,@fVorschuss,@fZahlbetrag,@fAusgezahlt,@cKommentar,@cRichtung,@cTransaktion)";

                try
                {
                    Byte[] binaryData = Convert.FromBase64String(rechnung.blob);
                    // A decoded document of 10 bytes or less is treated as absent, so no
                    // belmefenRechDoc row is written. A blob that is not valid Base64 throws, and
                    // the catch below empties the list.
                    Byte[] binData = (binaryData.Length > 10) ? binaryData : null;
                    cmd = new SqlCommand(sql);
                    cmd.Parameters.Add("@kMandant", SqlDbType.Int).Value = (object)Convert.ToInt32(vorgang.kMandant) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@kFirma", SqlDbType.Int).Value = (object)Convert.ToInt32(vorgang.kFirma) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@kRechnung", SqlDbType.Int).Value = (object)Convert.ToInt32(vorgang.kRechnung) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@kLaufnr", SqlDbType.Int).Value = (object)Convert.ToInt32(rechnung.kLaufnr) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@nRechJahr", SqlDbType.Int).Value = (object)Convert.ToInt32(rechnung.nRechja) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@nRechNr", SqlDbType.Int).Value = (object)Convert.ToInt32(rechnung.nRechnr) ?? System.DBNull.Value;
                    cmd.Parameters.Add("@dErstellt", SqlDbType.Date).Value = (object)dErstellt ?? System.DBNull.Value;
                    cmd.Parameters.Add("@fUSt", SqlDbType.Decimal).Value = (object)fUST ?? System.DBNull.Value;
                    cmd.Parameters.Add("@fSumme", SqlDbType.Decimal).Value = (object)fSumme ?? System.DBNull.Value;
                    cmd.Parameters.Add("@cRechtext", SqlDbType.VarChar).Value = rechnung.cRechtext ?? (object)System.DBNull.Value;
                    cmd.Parameters.Add("@cName1", SqlDbType.VarChar).Value = rechnung.cName1 ?? (object)System.DBNull.Value;
                    cmd.Parameters.Add("@cName2", SqlDbType.VarChar).Value = rechnung.cName2 ?? (object)System.DBNull.Value;
                    cmd.Parameters.Add("@cStrasse", SqlDbType.VarChar).Value = rechnung.cStrasse ?? (object)System.DBNull.Value;
                    cmd.Parameters.Add("@cPLZ", SqlDbType.VarChar).Value = rechnung.cPLZ ?? (object)System.DBNull.Value;
                    cmd.Parameters.Add("@cOrt", SqlDbType.VarChar).Value = rechnung.cOrt ?? (object)System.DBNull.Value;
                    // The main row never stores the document. It goes into belmefenRechDoc, keyed
                    // by the same kLaufnr.
                    cmd.Parameters.Add("@bDocument", SqlDbType.VarBinary).Value = DBNull.Value;
                    cmd.Parameters.Add("@fZEGL", SqlDbType.Decimal).Value = (object)fZEGL ?? System.DBNull.Value;
                    cmd.Parameters.Add("@fZEVOP", SqlDbType.Decimal).Value = (object)fZEVOP ?? System.DBNull.Value;
                    cmd.Parameters.Add("@fVorschuss", SqlDbType.Decimal).Value = (object)fVorschuss ?? System.DBNull.Value;
                    cmd.Parameters.Add("@fZahlbetrag", SqlDbType.Decimal).Value = (object)fValue ?? System.DBNull.Value;
                    cmd.Parameters.Add("@fAusgezahlt", SqlDbType.Decimal).Value = (object)fAusgezahlt ?? System.DBNull.Value;
                    cmd.Parameters.Add("@cKommentar", SqlDbType.VarChar).Value = rechnung.ckommentar ?? (object)System.DBNull.Value;
                    cmd.Parameters.Add("@cRichtung", SqlDbType.VarChar).Value = rechnung.cRichtung ?? (object)System.DBNull.Value;
                    cmd.Parameters.Add("@cTransaktion", SqlDbType.VarChar).Value = rechnung.cTransaktion ?? (object)System.DBNull.Value;
                    cmds.Add(cmd);

                    // Old positions and the old document of this kLaufnr are deleted before the
                    // new ones are inserted. Receiving the same entry again therefore replaces
                    // them instead of adding duplicates.
                    cmds.Add(new SqlCommand { CommandText = "use eazybusiness; delete from dbo.belmefenRechPos where kLaufnr = " + rechnung.kLaufnr });
                    cmds.Add(new SqlCommand { CommandText = "use eazybusiness; delete from dbo.belmefenRechDoc where kLaufnr = " + rechnung.kLaufnr });
                    {
                        // With no document, the list goes straight from the two deletes to the
                        // position inserts, so any earlier document for this kLaufnr is removed.
                        if (binData != null)
                        {
                            string sqlDoc = " USE [eazybusiness] " +
                                            " INSERT INTO [dbo].[belmefenRechDoc] ([kLaufnr],[bDocument])" +
                                            "    VALUES (@kLaufnr,@bDocument)";
                            SqlCommand cmdDoc = new SqlCommand(sqlDoc);
                            cmdDoc.Parameters.Add("@kLaufnr", SqlDbType.Int).Value = (object)Convert.ToInt32(rechnung.kLaufnr) ?? System.DBNull.Value;
                            cmdDoc.Parameters.Add("@bDocument", SqlDbType.VarBinary).Value = binData;
                            cmds.Add(cmdDoc);
                        }

                        // Each position parses its four fee amounts the same way as the header
                        // amounts, and failures stay 0. A null rechpos makes the foreach throw,
                        // which empties the list like any other failure in this block.
                        foreach (syncDataRechnungRechpos rr in rechnung.rechpos)
                        {
                            decimal fMingeb = 0, fMaxgeb = 0, fGebuehr = 0, fGebuehr1 = 0;
                            {
                                decimal.TryParse(rr.fMingeb.Replace('.', ','), out fMingeb);
                                decimal.TryParse(rr.fMaxgeb.Replace('.', ','), out fMaxgeb);
                                decimal.TryParse(rr.fGebuehr.Replace('.', ','), out fGebuehr);
                                decimal.TryParse(rr.fGebuehr1.Replace('.', ','), out fGebuehr1);
                            }
                            SqlCommand cmdRechpos = new SqlCommand("use eazybusiness; INSERT INTO [dbo].[belmefenRechPos] ([kLaufnr] ,[nZNR],[nArtzeile],[fMingeb],[fMaxgeb],[cGebText],[fGebuehr],[fGebuehr1]) " +
                            " VALUES (@kLaufnr ,@nZNR,@nArtzeile,@fMingeb,@fMaxgeb,@cGebText,@fGebuehr,@fGebuehr1) ");
                            cmdRechpos.Parameters.Add("@kLaufnr", SqlDbType.Int).Value = (object)Convert.ToInt32(rechnung.kLaufnr) ?? System.DBNull.Value;
                            cmdRechpos.Parameters.Add("@nZNR", SqlDbType.Int).Value = (object)Convert.ToInt32(rr.nZNR) ?? System.DBNull.Value;
                            cmdRechpos.Parameters.Add("@nArtzeile", SqlDbType.Int).Value = (object)Convert.ToInt32(rr.nArtzeile) ?? System.DBNull.Value;
                            cmdRechpos.Parameters.Add("@fMingeb", SqlDbType.Decimal).Value = (object)fMingeb ?? System.DBNull.Value;
                            cmdRechpos.Parameters.Add("@fMaxgeb", SqlDbType.Decimal).Value = (object)fMaxgeb ?? System.DBNull.Value;
                            cmdRechpos.Parameters.Add("@cGebText", SqlDbType.VarChar).Value = rr.cGebtext ?? (object)System.DBNull.Value;
                            cmdRechpos.Parameters.Add("@fGebuehr", SqlDbType.Decimal).Value = (object)fGebuehr ?? System.DBNull.Value;
                            cmdRechpos.Parameters.Add("@fGebuehr1", SqlDbType.Decimal).Value = (object)fGebuehr1 ?? System.DBNull.Value;
                            cmds.Add(cmdRechpos);
                        }
                    }
                }
                catch (Exception e)
                {
                    // The list is cleared so that a partly built entry is never run. The caller
                    // counts the empty list as a data error.
                    cmds.Clear();
                    dbconn.logExceptions(e, false, "InsertRechnung", "0");
                }
            }
            return cmds;
        }

        /// <summary>
        /// Asks the service for the current status and the new invoice entries of one case, sending
        /// the list of entries already stored. On "success" the Base64 payload is deserialized into
        /// syncData. Its first getStatus entry updates the status tables, and each rechnung entry
        /// is stored in its own transaction. Failures are logged, and the message names the stage:
        /// service error text, XML error or server offline.
        /// </summary>
        public syncVorgang doSynchRechnung(syncVorgang vorgang)
        {
            // A new rechnungSync is created on every call, so counter, dataError and inserted
            // start fresh for each case.
            vorgang.rechnung = new rechnungSync();
            try
            {
                belmefenLoginClass loginBELMEFEN = userClass.belmefenLoginData[vorgang.kFirma];
                VOPservice belmefen = new VOPservice();
                ResponseRechnung result = new ResponseRechnung();
                result = belmefen.SynchRechnung(loginBELMEFEN.user, loginBELMEFEN.authCode, vorgang.kRechnung, getRechnungSyncXML(vorgang));
                if (result.Error == "success")
                {
                    Byte[] binaryData = Convert.FromBase64String(result.synch);
                    try
                    {
                        System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(syncData));
                        System.IO.MemoryStream memStream = new System.IO.MemoryStream(binaryData);
                        syncData xmlTestDeserialized = (syncData)ser.Deserialize(memStream);
                        // Only the first status entry is used. updateBELMEFENStatusXML returns the
                        // case with a new ergebnis, and the error paths below then write into that
                        // object.
                        if (xmlTestDeserialized.getStatus != null)
                        {
                            vorgang = updateBELMEFENStatusXML(vorgang, xmlTestDeserialized.getStatus[0]);
                        }

                        // count is text from the payload. A non-numeric value throws and ends in
                        // the XML-error branch, and a count of 0 skips the rechnung entries even
                        // if some were sent.
                        if (Convert.ToInt32(xmlTestDeserialized.count) > 0)
                        {
                            vorgang.rechnung.counter = Convert.ToInt32(xmlTestDeserialized.count);
                            foreach (syncDataRechnung rechnung in xmlTestDeserialized.rechnung)
                            {
                                List<SqlCommand> commands = insertRechnung(rechnung, vorgang);
                                // An entry whose commands could not be built is counted in
                                // dataError and skipped, and the remaining entries are still
                                // processed.
                                if (commands.Count == 0)
                                {
                                    vorgang.rechnung.dataError++;
                                    continue;
                                }
                                if (!dbconn.insertCommandListTransaction(commands, "RGSYNCHRO"))
                                {
                                    vorgang.rechnung.inserted++;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        dbconn.logExceptions(e, false, "SyncRechnung", "0");
                        vorgang.ergebnis.error.isError = true;
                        vorgang.ergebnis.error.errMsg = "Fehler bei der Synchronisierung XML-Error";
                    }
                }
                else
                {
                    vorgang.ergebnis.error.isError = true;
                    vorgang.ergebnis.error.errMsg = "Fehler bei der Synchronisierung " + result.ErrorMsg;
                }
            }
            catch (Exception e)
            {
                dbconn.logExceptions(e, false, "SyncRechnung", "0");
                vorgang.ergebnis.error.isError = true;
                vorgang.ergebnis.error.errMsg = "Fehler bei der Synchronisierung Server Offline";
            }
            return vorgang;
        }

        /// <summary>
        /// Blocks the customer of a case through upload.sperreKunde when four conditions hold: the
        /// case is not blocked yet (nSperre "0"), userClass.sperreAb and userClass.Sperre are both
        /// positive, and the status before the sync is 55 or 95. For example, with sperreAb 2 only
        /// cases at 95 are blocked, and with sperreAb 1 both are. Any exception, such as
        /// non-numeric settings, is dropped.
        /// </summary>
        public void getChangeSperreMahnserviceInkasso(syncVorgang input)
        {
            try
            {
                if (input.nSperre == "0" && Convert.ToInt32(userClass.sperreAb) > 0 && Convert.ToInt32(userClass.Sperre) > 0)
                {
                    if (input.belmefenStatusBefore == "55" || input.belmefenStatusBefore == "95")
                    {
                        // Status 55 counts as block level 1 and status 95 as level 2. The block
                        // happens once that level reaches sperreAb.
                        int sperrstufe = input.belmefenStatusBefore == "55" ? 1 : 2;

                        if (sperrstufe >= Convert.ToInt32(userClass.sperreAb))
                        {
                            var Upload = new upload();
                            Upload.sperreKunde(Convert.ToInt32(input.kRechnung), Convert.ToInt32(userClass.Sperre), sperrstufe);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Processes one case in a fixed order: the block check uses the status read before the
        /// sync, then getChange pushes local changes of the invoice, and doSynchRechnung pulls
        /// status and invoice entries last. An exception from any step is logged with tag "Sync",
        /// and the case is returned as it stands.
        /// </summary>
        public syncVorgang getSyncStatus(syncVorgang input)
        {
            syncErgebnis ergebnis = new syncErgebnis();
            errorClass error = new errorClass();
            error.isError = false;
            syncVorgang result = input;
            try
            {
                belmefenLoginClass loginBELMEFEN = userClass.belmefenLoginData[result.kFirma];
                getChangeSperreMahnserviceInkasso(input);

                // Convert.ToInt32 throws for empty or non-numeric keys. Both getChange and
                // doSynchRechnung are then skipped for this case.
                getChange(Convert.ToInt32(result.kMandant), Convert.ToInt32(result.kFirma), Convert.ToInt32(result.kRechnung));
                input = doSynchRechnung(input);
            }
            catch (Exception e)
            {
                dbconn.logExceptions(e, false, "Sync", "0");
            }
            ergebnis.error = error;
            return input;
        }

        /// <summary>
        /// Reads the belmefenResetMahnstopp rows of the current mandant whose dReset lies before a
        /// cutoff built from today's date. For each row it calls tools.setzeMahnstopp with false,
        /// using row[1] and row[2] as keys. It runs on the thread started by getSyncList, and every
        /// failure is dropped.
        /// </summary>
        public void ResetMahnstoppViaSynch()
        {
            try
            {
                DataTable dtVorgang = dbconn.getSQLResults("use eazybusiness; select * from dbo.belmefenResetMahnstopp where kMandant = " + userClass.mandID.ToString() + @" and dReset < CONVERT(datetime,'" + DateTime.Now.ToString(@"yyyy-dd-MM 23:59:59") + "',104)", false);
                foreach (DataRow row in dtVorgang.Rows)
                {
                    // row[3] equal to "1" selects tools.mahnstopp.auftrag. Any other value,
                    // including an empty one, selects tools.mahnstopp.kunde.
                    if (row[3].ToString() == "1")
                    {
                        tools.setzeMahnstopp(RenlaZo.tools.mahnstopp.auftrag, 0, false, DateTime.Now, row[1].ToString(), row[2].ToString());
                    }
                    else
                    {
                        tools.setzeMahnstopp(RenlaZo.tools.mahnstopp.kunde, 0, false, DateTime.Now, row[1].ToString(), row[2].ToString());
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Moves finished cases to status 1000, keeps their previous status in oldnBELMEFENStatus,
        /// and calls upload.entsperreKunde with the case's nSperre. Two sets qualify: cases at 59
        /// or 99 that pass the balance and age test below, and cases at 39 whose balance is exactly
        /// 0. A clearLevel of 0 or less turns the cleanup off.
        /// </summary>
        public void BereinigeErledigte()
        {
            if (userClass.clearLevel > 0)
            {
                List<syncVorgang> doneBelmefenList = new List<syncVorgang>();
                var conn = new SqlConnection(stringbuilder());
                var sql = new SqlCommand();
                sql.Connection = conn;
                conn.Open();
                SqlDataReader dr;
                string sqlStr = "";
                // The balance fWert - fZahlung - fGutschrift + fGutschein is rounded to two places
                // and must be at most 0.01, so 0.004 qualifies and 0.02 does not. A NULL balance
                // from the LEFT joins fails the test. lastLeaBack must be above 0 and below the
                // date clearLevel days ago, written as an eight-digit yyyyMMdd number.
                sqlStr = @"use eazybusiness SELECT eazybusiness.dbo.belmefenAuftrag.kRechnung, eazybusiness.dbo.belmefenAuftrag.kMandant, eazybusiness.dbo.belmefenAuftrag.kFirma ,eazybusiness.dbo.belmefenAuftrag.cKundenNr,eazybusiness.dbo.belmefenAuftrag.cRechnungsNr,eazybusiness.dbo.belmefenAuftrag.nSperre,eazybusiness.dbo.belmefenAuftrag.nBELMEFENStatus FROM  dbo.belmefenAuftrag left join eazybusiness.dbo.belmefenStatus on eazybusiness.dbo.belmefenStatus.kFirma = eazybusiness.dbo.belmefenAuftrag.kFirma and eazybusiness.dbo.belmefenStatus.kMandant = eazybusiness.dbo.belmefenAuftrag.kMandant and eazybusiness.dbo.belmefenStatus.kRechnung = eazybusiness.dbo.belmefenAuftrag.kRechnung " +
                    "  left join " + userClass.mandDB + ".dbo.tbestellung on " + userClass.mandDB + ".dbo.tbestellung.tRechnung_kRechnung = eazybusiness.dbo.belmefenAuftrag.kRechnung left join " + userClass.mandDB +
                    ".dbo.vBestellungEckDaten on " + userClass.mandDB + ".dbo.vBestellungEckDaten.kBestellung = " + userClass.mandDB +
                    ".dbo.tBestellung.kBestellung where (nBELMEFENStatus = 59 OR nBELMEFENStatus = 99) AND CAST(ROUND(" + userClass.mandDB +
                    ".dbo.vBestellungEckDaten.fWert - " + userClass.mandDB +
                    ".dbo.vBestellungEckDaten.fZahlung - " + userClass.mandDB +
                    ".dbo.vBestellungEckDaten.fGutschrift + " + userClass.mandDB +
                    ".dbo.vBestellungEckDaten.fGutschein,2) as decimal(28,2))<=0.01 AND eazybusiness.dbo.belmefenStatus.lastLeaBack > 0 AND " +
                    " eazybusiness.dbo.belmefenStatus.lastLeaBack < " + DateTime.Now.AddDays(-userClass.clearLevel).ToString("yyyyMMdd") +
                    " AND  eazybusiness.dbo.belmefenAuftrag.kMandant = " + userClass.mandID.ToString() + "";

                sql.CommandText = sqlStr;
                dr = sql.ExecuteReader();

                var upload = new upload();

                // Each qualifying case is marked and unblocked one at a time, while this reader
                // stays open on conn.
                while (dr.Read())
                {
                    // The current status from column 6 is stored in oldnBELMEFENStatus before it
                    // is overwritten with 1000.
                    dbconn.insertSQL("use eazybusiness; update dbo.belmefenAuftrag set nBELMEFENStatus = 1000 , oldnBELMEFENStatus = " + dr[6].ToString() + "  where kRechnung = " + dr[0].ToString() + " and kMandant =" + dr[1].ToString() + " and kFirma = " + dr[2].ToString() + "");
                    upload.entsperreKunde(Convert.ToInt32(dr[0].ToString()), Convert.ToInt32(dr[5].ToString()));
                }
                // The reader and connection are closed before the second set is read through
                // dbconn.getSQLResults.
                dr.Close();
                conn.Close();
                // Second set: cases at 39 whose rounded balance equals 0 exactly. A balance of
                // 0.004 rounds to 0.00 and qualifies, while 0.01 does not.
                DataTable dtVorgang = dbconn.getSQLResults("use " + userClass.mandDB + @" select dbo.tRechnung.kRechnung,[eazybusiness].[dbo].[belmefenAuftrag].[nSperre],[eazybusiness].[dbo].[belmefenAuftrag].[nBELMEFENStatus],[eazybusiness].[dbo].[belmefenAuftrag].[kFirma]  from [eazybusiness].dbo.belmefenAuftrag left join dbo.tRechnung on dbo.belmefenAuftrag.kRechnung = dbo.tRechnung.kRechnung and dbo.belmefenAuftrag.kMandant  = " + userClass.mandID.ToString() + " left join dbo.vBestellungEckDaten on dbo.vBestellungEckDaten.kBestellung = dbo.trechnung.tBestellung_kBestellung where [eazybusiness].dbo.belmefenAuftrag.kMandant = " + userClass.mandID.ToString() + " and [eazybusiness].dbo.belmefenAuftrag.nBELMEFENStatus = 39  and CAST(ROUND(dbo.vBestellungEckDaten.fWert - dbo.vBestellungEckDaten.fZahlung - dbo.vBestellungEckDaten.fGutschrift + dbo.vBestellungEckDaten.fGutschein,2) as decimal(28,2))= 0", false);
                foreach (DataRow row in dtVorgang.Rows)
                {
                    dbconn.insertSQL("use eazybusiness; update dbo.belmefenAuftrag set nBELMEFENStatus = 1000 , oldnBELMEFENStatus = 39 where kRechnung = " + row[0].ToString() + " and kMandant =" + userClass.mandID.ToString() + " and kFirma = " + row[3].ToString() + "");
                    upload.entsperreKunde(Convert.ToInt32(row[0].ToString()), Convert.ToInt32(row[1].ToString()));
                }
            }
        }

        /// <summary>
        /// Collects the cases to process for the current mandant. Each row becomes a syncVorgang
        /// with its keys, numbers, names, block flag and the status before the sync, which
        /// getChangeSperreMahnserviceInkasso reads later.
        /// </summary>
        public List<syncVorgang> getSyncList()
        {
            // The reset thread is started and not joined, so ResetMahnstoppViaSynch runs at the
            // same time as the query below and may still be running when the list is returned.
            Thread thResetMahnstopp = new Thread(ResetMahnstoppViaSynch);
            thResetMahnstopp.Start();
            List<syncVorgang> list = new List<syncVorgang>();
            var conn = new SqlConnection(stringbuilder());
            var sql = new SqlCommand();
            sql.Connection = conn;
            conn.Open();
            SqlDataReader dr;
            string sqlStr = "";
            // A demo login lists only cases at 55 or 95 whose belmefenStatus row has mandant 0 and
            // firm 0.
            if (userClass.demoLogin)
            {
                sqlStr = @"use eazybusiness SELECT  dbo.belmefenStatus.kRechnung,  dbo.belmefenStatus.kMandant,  dbo.belmefenStatus.kFirma ,cKundenNr,cRechnungsNr,dbo.belmefenStatus.nErledigt,dbo.belmefenAuftrag.nBELMEFENStatus,dbo.belmefenAuftrag.nSperre,dbo.belmefenAuftrag.cName,dbo.belmefenAuftrag.cVorname FROM  dbo.belmefenAuftrag  left join dbo.belmefenStatus on dbo.belmefenStatus.kRechnung = dbo.belmefenAuftrag.kRechnung AND dbo.belmefenAuftrag.kFirma = dbo.belmefenStatus.kFirma AND dbo.belmefenAuftrag.kMandant = dbo.belmefenStatus.kMandant  where (nBELMEFENStatus = 55 OR nBELMEFENStatus = 95) AND  dbo.belmefenStatus.kMandant = 0 AND  dbo.belmefenStatus.kFirma = 0";
            }
            else
            {
                // The first branch lists the current mandant's cases at 55 or 95, the values
                // updateBELMEFENStatusXML sets while nErledigt is 0.
                sqlStr = @"use eazybusiness SELECT  dbo.belmefenStatus.kRechnung,  dbo.belmefenStatus.kMandant,  dbo.belmefenStatus.kFirma ,cKundenNr,cRechnungsNr,dbo.belmefenStatus.nErledigt,dbo.belmefenAuftrag.nBELMEFENStatus,dbo.belmefenAuftrag.nSperre,dbo.belmefenAuftrag.cName,dbo.belmefenAuftrag.cVorname FROM  dbo.belmefenAuftrag  left join dbo.belmefenStatus on dbo.belmefenStatus.kRechnung = dbo.belmefenAuftrag.kRechnung AND dbo.belmefenAuftrag.kFirma = dbo.belmefenStatus.kFirma AND dbo.belmefenAuftrag.kMandant = dbo.belmefenStatus.kMandant  where   (nBELMEFENStatus = 55 OR nBELMEFENStatus = 95) AND  dbo.belmefenAuftrag.kMandant = " + userClass.mandID.ToString() + "";
                // UNION ALL adds cases at 59 or 99 whose rounded balance is still above 0, or
                // whose lastLeaBack is 0. For example, a balance of 0.004 rounds to 0.00 and is
                // not listed again. In this branch kFirma is read from belmefenAuftrag instead of
                // belmefenStatus.
                sqlStr = sqlStr + @" union all SELECT  dbo.belmefenStatus.kRechnung,  dbo.belmefenStatus.kMandant, belmefenAuftrag.kFirma ,cKundenNr,cRechnungsNr,dbo.belmefenStatus.nErledigt,dbo.belmefenAuftrag.nBELMEFENStatus,dbo.belmefenAuftrag.nSperre,dbo.belmefenAuftrag.cName,dbo.belmefenAuftrag.cVorname  FROM  dbo.belmefenAuftrag  left join dbo.belmefenStatus on dbo.belmefenStatus.kRechnung = dbo.belmefenAuftrag.kRechnung AND dbo.belmefenAuftrag.kFirma = dbo.belmefenStatus.kFirma AND dbo.belmefenAuftrag.kMandant = dbo.belmefenStatus.kMandant  left join " + userClass.mandDB + ".dbo.tbestellung on " + userClass.mandDB + ".dbo.tbestellung.tRechnung_kRechnung = eazybusiness.dbo.belmefenAuftrag.kRechnung left join " + userClass.mandDB + ".dbo.vBestellungEckDaten on " + userClass.mandDB + ".dbo.vBestellungEckDaten.kBestellung = " + userClass.mandDB + ".dbo.tBestellung.kBestellung where   (nBELMEFENStatus = 59 OR nBELMEFENStatus = 99) AND ( CAST(ROUND(" + userClass.mandDB + ".dbo.vBestellungEckDaten.fWert - " + userClass.mandDB + ".dbo.vBestellungEckDaten.fZahlung - " + userClass.mandDB + ".dbo.vBestellungEckDaten.fGutschrift + " + userClass.mandDB + ".dbo.vBestellungEckDaten.fGutschein,2) as decimal(28,2))>0 OR dbo.belmefenStatus.lastLeaBack = 0 ) and  dbo.belmefenAuftrag.kMandant = " + userClass.mandID.ToString();
            }

            sql.CommandText = sqlStr;
            dr = sql.ExecuteReader();
            while (dr.Read())
            {
                syncVorgang ergebnis = new syncVorgang();
                ergebnis.kRechnung = dr[0].ToString();
                ergebnis.kMandant = dr[1].ToString();
                ergebnis.kFirma = dr[2].ToString();
                ergebnis.cKundenNr = dr[3].ToString();
                ergebnis.cRechnungsNr = dr[4].ToString();
                // Any value other than "0" counts as done, including the empty value produced when
                // no belmefenStatus row matched the LEFT join.
                ergebnis.erledigtVorSync = dr[5].ToString() == "0" ? 0 : 1;
                ergebnis.belmefenStatusBefore = dr[6].ToString();
                ergebnis.nSperre = dr[7].ToString();
                ergebnis.cName = dr[8].ToString();
                ergebnis.cVorname = dr[9].ToString();
                list.Add(ergebnis);
            }
            dr.Close();
            conn.Close();
            return list;
        }
    }
}
