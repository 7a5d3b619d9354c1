/*
 * Produces invoice and correction PDFs through the extern DLL, stores each file as a blob in
 * belmefenUploadTask and sends queued blobs to the web service. setDLLdata fills the shared static
 * dll first; rgExportAllowed and the export path read it and answer false or log an error while it
 * is null. getDocument starts getDocumentThread on its own thread. That thread inserts a task row,
 * waits for the PDF in pdfDIR and writes its bytes into that row with nUpload = 1.
 * checkWarteschlange lists the pending rows of the current client and hands them to the queue
 * dialog. uploadfromDB sends one row and clears nUpload once the service accepts it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenlaZo.forms;
using RenlaZo.ws;
using Ionic.Zip;
using JTLwawiExtern;

namespace RenlaZo
{
    /// <summary>
    /// Result of sucheDocument. exists is true only when a pending task with stored data was found,
    /// and rs then carries that query result; sucheDocument does not set fname.
    /// </summary>
    public class docInfo
    {
        public bool exists;
        public string fname;
        public DataTable rs;
    }



    /// <summary>
    /// Result of checkWarteschlange: anzahl is the number of pending tasks read, and
    /// checkWarteschlange leaves doTask false.
    /// </summary>
    public class queue
    {
        public int anzahl;
        public bool doTask;
    }

    /// <summary>
    /// Exports invoice and correction PDFs through the extern DLL, queues them in belmefenUploadTask and
    /// uploads queued documents to the service.
    /// </summary>
    public class rgExport
    {
        public db dbconn = new db();
        public int workerWaitTime = 7500;
        public static bool vorlageExistiertLokal = false;
        /// <summary>
        /// Folder in which the exported PDFs are looked for and cleared. It is read once when the
        /// class is first used and shared by every instance.
        /// </summary>
        public static string pdfDIR = Configuration.GetDocumentExportPath();
        /// <summary>
        /// True only while checkWarteschlange shows its yes/no prompt.
        /// </summary>
        public bool display;
        public SqlConnection workerConn;
        public bool isStopped { get; set; }
        public bool isCompatible { get; set; }
        public bool connOpen { get; set; }
        /// <summary>
        /// When set, sucheDocument returns a not-found result without querying the database.
        /// </summary>
        public bool stopWorker { get; set; }
        public rgExport()
        {
        }



        /// <summary>
        /// checkVorlageVorhanden
        /// </summary>
        public void checkVorlageVorhanden()
        {

            if (Core.WawiVersionIsGreater("1.4.20.0"))
            {
                return;
            }
            // The third column turns dAktualisiert into a folder-safe stamp. Style 121 gives
            // yyyy-mm-dd hh:mi:ss.mmm, LEFT 19 drops the milliseconds, and the REPLACE calls strip
            // dashes, colons and the space, leaving yyyymmddhhmiss.
            var sql = @"    SELECT        dbo.tFormularLLVorlageDaten.kFormularLLVorlageDaten, dbo.tFormularLLVorlageDaten.bDaten, REPLACE(REPLACE(REPLACE(LEFT(CONVERT(varchar(256), dbo.tFormularLLVorlageDaten.dAktualisiert, 121), 19), '-', ''), ':', ''), ' ', '') AS Expr1 ";
            sql += @" FROM            dbo.tFormularLLVorlageDaten INNER JOIN ";
            sql += @"       dbo.tFormularVorlage ON dbo.tFormularLLVorlageDaten.kFormularLLVorlageDaten = dbo.tFormularVorlage.kFormularLLVorlageDaten INNER JOIN ";
            sql += @"       dbo.tFormular ON dbo.tFormularVorlage.kFormular = dbo.tFormular.kFormular ";
            // Takes templates of the form named TorveZo and every form of type 2 or 4.
            sql += @" WHERE        (dbo.tFormular.cName = 'TorveZo') or dbo.tFormular.nTyp IN (2,4) ";
            var rs = dbconn.getSQLResults(sql, false);
            foreach (DataRow r in rs.Rows)
            {
                // Each row is handled in its own try, so a template that fails skips only itself
                // and the loop goes on.
                try
                {
                    Environment.ExpandEnvironmentVariables(@"%AppData%\jtl-software\vorlagen30\" + r[0] + @"\");
                    var path2 = Environment.ExpandEnvironmentVariables(@"%AppData%\jtl-software\vorlagen30\" + r[0] + @"_tmp.zip");
                    var bytes = (byte[])r[1];
                    // The blob is written as a temporary zip beside the template folder and
                    // extracted into a subfolder named after the stamp, then the zip is deleted. A
                    // template with a newer stamp therefore lands in a new folder next to older
                    // ones.
                    File.WriteAllBytes(path2, bytes);
                    var path3 = Environment.ExpandEnvironmentVariables(@"%AppData%\jtl-software\vorlagen30\" + r[0] + @"\" + r[2]);
                    using (ZipFile zip1 = ZipFile.Read(path2))
                    {
                        zip1.ExtractAll(path3);
                    }
                    File.Delete(path2);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Shared by all instances; null until setDLLdata has run.
        /// </summary>
        public static externDLLData dll;
        /// <summary>
        ///     clearPDFDocuments
        /// </summary>
        public static void clearPDFDocuments()
        {
            try
            {
                // Deletes top-level files only. The whole loop sits in one try, so a missing
                // folder or the first file that cannot be removed ends the clean-up silently.
                var di = new DirectoryInfo(pdfDIR);

                foreach (var fl in di.GetFiles())
                {
                    fl.Delete();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     checkWarteschlange
        /// </summary>
        /// <param name="button">
        ///     bool button, true wenn der Button "Warteschlange" gedrückt wurde
        /// </param>
        public queue checkWarteschlange(bool button)
        {
            // Starts at zero tasks, so every skipped or failed path reports an empty queue.
            var quFile = new queue();
            quFile.doTask = false;
            quFile.anzahl = 0;
            if (Core.neueJTLWawi && rgExportAllowed())
            {
                // Skipped while the queue dialog is already open or the background worker reports
                // running, so the dialog is not opened a second time.
                if (!warteschlange.isOpened && !dbconn.workerRunning().isRunning)
                {
                    try
                    {
                        var conn = new SqlConnection(dbconn.stringbuilder());
                        var cmd = new SqlCommand();
                        // Tasks that failed more than ten times and still carry no data get
                        // nUpload = 0 before the read. That drops them from the nUpload = 1
                        // selection that follows.
                        var sql = @"use eazybusiness; update dbo.belmefenUploadTask set nUpload = 0 where nVersuch > 10 and bDaten IS NULL" +
                        " use eazybusiness ; ";

                        sql += "  SELECT   dbo.belmefenUploadTask.kMandant, dbo.belmefenUploadTask.kFirma, dbo.vopfirma.cNameFirma, dbo.belmefenUploadTask.kRechnung, dbo.belmefenUploadTask.cArt, ";
                        sql += "           dbo.belmefenUploadTask.cRechnungsNr, dbo.belmefenUploadTask.kUploadTask, dbo.vopfirma.cAuthCode, dbo.vopfirma.iInternID1, dbo.vopfirma.iInternID2,  ";
                        sql += "           dbo.vopfirma.iInternID3,dbo.belmefenUploadTask.cKorrekturNr,dbo.belmefenUploadTask.kKorrektur,dbo.belmefenUploadTask.kBELMEFENArt,dbo.belmefenUploadTask.nVersuch,dbo.belmefenUploadTask.bDaten ";
                        sql += "FROM         dbo.belmefenUploadTask INNER JOIN ";
                        sql += "          dbo.vopfirma ON dbo.belmefenUploadTask.kMandant = dbo.vopfirma.kMandant AND dbo.belmefenUploadTask.kFirma = dbo.vopfirma.kFirma WHERE   dbo.belmefenUploadTask.nUpload = 1 AND  (dbo.belmefenUploadTask.kMandant =  " + userClass.mandID + " )";
                        // Oldest dNextVersuch first, so the dialog receives the tasks in retry
                        // order.
                        sql += " order by eazybusiness.dbo.belmefenUploadTask.dNextVersuch ASC ";

                        cmd.CommandText = sql;
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Connection = conn;
                        conn.Open();
                        var rs = new DataTable();
                        rs.Load(cmd.ExecuteReader());
                        conn.Close();


                        quFile.anzahl = rs.Rows.Count;
                        if (rs.Rows.Count > 0)
                        {
                            if (button)
                            {
                                // The static isOpened flag is raised around the modal dialog, so
                                // another call made during it takes the skip path above.
                                warteschlange.isOpened = true;
                                var wa = new warteschlange(rs);
                                wa.ShowDialog();
                                warteschlange.isOpened = false;
                            }
                            else
                            {
                                // Without the button the user is asked first; with the button the
                                // dialog opens directly.
                                display = true;
                                // nachricht
                                if (MessageBox.Show("Es sind noch " + rs.Rows.Count +
                                                    " Dokumente zu übertragen , möchten Sie dies jetzt tun?",
                                        "Rechnungsexport", MessageBoxButtons.YesNo) ==
                                    DialogResult.Yes)
                                {
                                    warteschlange.isOpened = true;
                                    var wa = new warteschlange(rs);
                                    wa.ShowDialog();
                                    warteschlange.isOpened = false;
                                }
                                display = false;
                            }
                        }
                        // Only the button path reports an empty queue; automatic checks stay
                        // silent.
                        if (button && rs.Rows.Count == 0)
                        {
                            MessageBox.Show("Keine Dokumente in der Warteschlange");
                        }
                    }
                    catch (SqlException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                // On a new program version with export not allowed, the user is told that export
                // is not configured. On older versions nothing is shown.
                if (Core.neueJTLWawi)
                {
                    MessageBox.Show("Es wurde noch kein Rechnungsexport Konfiguriert");
                }
            }

            return quFile;
        }

        /// <summary>
        ///     setDLLdata
        /// </summary>
        public void setDLLdata()
        {
            try
            {
                // Cleared first, so a failure while building the object leaves dll null, which
                // rgExportAllowed answers with false.
                dll = null;
                // The invoice (2) and correction (4) template keys come from getkFormular, which
                // returns 0 when no template is set.
                dll = new externDLLData
                {
                    dbname = userClass.mandDB,
                    pass = db.saPw,
                    user = db.saUser,
                    server = db.dbserver,
                    rechnungsFormular = getkFormular("2"),
                    korrekturFormular = getkFormular("4"),
                    WawiPfad = Core.WawiDir
                };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     getkFormular
        /// </summary>
        /// <param name="ntype">
        ///     string ntype, jenachdem welcher Typ gebraucht wird Rechnung(2) oder
        ///     Korrektur(4)
        /// </param>
        private int getkFormular(string ntype)
        {
            var ret = 0;
            try
            {
                var conn = new SqlConnection(dbconn.stringbuilder());
                var cmd = new SqlCommand();
                if (Core.WawiVersionIsGreater("1.4.7.0"))
                {
                    cmd.CommandText = "use " + userClass.mandDB + " SELECT kVorlagenset as kFormular FROM [" +
                        userClass.mandDB + "].[Report].[tVorlagenset] where cName = 'TorveZo' AND nVorlagensettyp = '" +
                        ntype + "'";
                }
                else
                {
                    cmd.CommandText = "use " + userClass.mandDB + " SELECT kFormular FROM [" + userClass.mandDB +
                        "].[dbo].[tFormular] where cName = 'TorveZo' AND nTyp = '" + ntype + "'";
                }

                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;

                conn.Open();
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Each row's key is added to ret, so a single match returns that key and no
                    // match returns 0.
                    ret = ret + Convert.ToInt32(reader[0]);
                }
                reader.Close();
                conn.Close();
            }
            catch (Exception x)
            {
                // Any failure is logged and reported as 0, the same answer as no template.
                dbconn.logExceptions(x, false, "Formular", "0");
                ret = 0;
            }

            return ret;
        }

        /// <summary>
        ///     uploadfromDB
        /// </summary>
        /// <param name="kUploadTask">
        ///     kUploadTask Key
        /// </param>
        public bool uploadfromDB(string kUploadTask)
        {
            // Uploads one queued task. Returns true only when the service answered OK, or
            // Completed for kBELMEFENArt 0.
            var returner = false;
            try
            {
                var conn = new SqlConnection(dbconn.stringbuilder());
                var cmd = new SqlCommand();
                var sql = "use eazybusiness ; ";

                sql += "  SELECT   TOP 1  dbo.belmefenUploadTask.kMandant, dbo.belmefenUploadTask.kFirma,dbo.belmefenUploadTask.kRechnung, dbo.belmefenUploadTask.cArt, ";
                sql += "           dbo.belmefenUploadTask.cRechnungsNr,  dbo.vopfirma.cAuthCode, dbo.vopfirma.iInternID1, dbo.vopfirma.iInternID2,  ";
                sql += "           dbo.vopfirma.iInternID3,dbo.belmefenUploadTask.cKorrekturNr,dbo.belmefenUploadTask.kKorrektur,dbo.belmefenUploadTask.kBELMEFENArt,dbo.belmefenUploadTask.bDaten ";
                sql += "FROM         dbo.belmefenUploadTask INNER JOIN ";
                // TOP 1 and the key filter return at most one row, and only while nUpload is still
                // 1. An already uploaded or unknown key yields no row and the result false.
                sql += "          dbo.vopfirma ON dbo.belmefenUploadTask.kMandant = dbo.vopfirma.kMandant AND dbo.belmefenUploadTask.kFirma = dbo.vopfirma.kFirma WHERE   dbo.belmefenUploadTask.nUpload = 1 and dbo.belmefenUploadTask.kUploadTask  = @kUploadTask";
                sql += " order by eazybusiness.dbo.belmefenUploadTask.dNextVersuch ASC ";

                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;
                cmd.Parameters.AddWithValue("@kUploadTask", kUploadTask);
                conn.Open();

                var rs = new DataTable();
                rs.Load(cmd.ExecuteReader());
                conn.Close();
                foreach (DataRow dr in rs.Rows)
                {
                    var kMandant = dr[0].ToString();
                    var kRechnung = dr[2].ToString();
                    var kFirma = dr[1].ToString();
                    var cArt = dr[3].ToString();
                    var cRechnungNr = dr[4].ToString();
                    var authCode = dr[5].ToString();
                    // The service id is iInternID1 and iInternID2 joined by a colon; for example,
                    // 12 and 34 give 12:34.
                    var internID = dr[6] + ":" + dr[7];
                    var cKorrekturNr = dr[9].ToString();
                    var kBELMEFENArt = dr[11].ToString();
                    var kKorrektur = dr[10].ToString();
                    // This cast sits outside the inner try. A task whose bDaten is still NULL
                    // fails here, and the outer catch returns false.
                    var file = (byte[])dr[12];
                    try
                    {
                        // kBELMEFENArt 0 goes through newZEDoc. Data of 30 bytes or less is not sent.
                        if (kBELMEFENArt == "0" && file.Length > 30)
                        {
                            var ws = new VOPservice();
                            var arr = new zEDocArray();
                            
                            // The document name sent is the invoice number plus the task key; for
                            // example, number 1001 and task 7 give 1001_7.
                            arr = ws.newZEDoc(internID, authCode, cArt, cRechnungNr + "_" + kUploadTask, cKorrekturNr,
                                kFirma, kMandant, Convert.ToBase64String(file), kRechnung, kKorrektur);
                            // OK clears the task: nUpload NULL removes it from every nUpload = 1
                            // query, and nVersuch goes back to 0.
                            if (arr.status == "OK")
                            {
                                var sqlu = "use eazybusiness ";
                                sqlu +=
                                    " UPDATE dbo.belmefenUploadTask set cStatus = '', nUpload = NULL ,nVersuch = 0 where kUploadTask = " +
                                    kUploadTask + " ;";

                                dbconn.insertSQL(sqlu);
                                returner = true;
                            }
                            else if (arr.status == "Completed")
                            {
                                // Completed clears the task the same way. It also sets status 39
                                // on the matching belmefenAuftrag row and writes a log-book entry.
                                var sqlu = " USE eazybusiness ; ";
                                sqlu +=
                                    " UPDATE dbo.belmefenUploadTask set cStatus = '', nUpload = NULL,nVersuch = 0  where kUploadTask = " +
                                    kUploadTask + " ;";
                                sqlu += " UPDATE dbo.belmefenAuftrag SET nBELMEFENStatus = 39 WHERE  (kMandant = " + kMandant +
                                        " ) AND (kFirma = " + kFirma + ") AND ( kRechnung = " + kRechnung + ") ";
                                dbconn.insertSQL(sqlu);
                                dbconn.insertLogBuch(userClass.mandID.ToString(), userClass.userID, "Zahlungserrinerung",
                                    kFirma, kRechnung, "Alle Dokumente Übertragen", DateTime.Today.ToString(), "1");
                                returner = true;
                            }
                        }
                        // kBELMEFENArt 1 goes through newAllDoc; only an OK answer clears the task.
                        if (kBELMEFENArt == "1" && file.Length > 30)
                        {
                            var ws = new VOPservice();
                            var arr = new allDocArray();
                            arr = ws.newAllDoc(internID, authCode, cArt, cRechnungNr + "_" + kUploadTask, cKorrekturNr,
                                kFirma, kMandant, Convert.ToBase64String(file), kRechnung, kKorrektur);
                            // For kBELMEFENArt 1 any status other than OK leaves the task pending.
                            if (arr.status == "OK")
                            {
                                var sqlu = "use eazybusiness; UPDATE dbo.belmefenUploadTask set cStatus = '' , nUpload = NULL,nVersuch = 0  where kUploadTask = " + kUploadTask + " ;";
                                dbconn.insertSQL(sqlu);
                                returner = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            // Stays false for unhandled service statuses, for data of 30 bytes or less, for
            // kBELMEFENArt values other than 0 and 1, and after any exception; the task then
            // remains pending.
            return returner;
        }

     

        /// <summary>
        /// Looks for a pending task of the current client for this invoice that already carries its
        /// PDF data.
        /// </summary>
        public docInfo sucheDocument(string kRechnung, bool upload)
        {
            var ret = new docInfo() { exists = false };
            // With stopWorker set the query is skipped and exists stays false.
            if (!stopWorker)
            {
                var conn = new SqlConnection(dbconn.stringbuilder());
                var cmd = new SqlCommand();
                var sql = "use eazybusiness ; ";

                sql += "  SELECT   TOP 1  dbo.belmefenUploadTask.kMandant, dbo.belmefenUploadTask.kFirma, dbo.vopfirma.cNameFirma, dbo.belmefenUploadTask.kRechnung, dbo.belmefenUploadTask.cArt, ";
                sql += "           dbo.belmefenUploadTask.cRechnungsNr, dbo.belmefenUploadTask.kUploadTask, dbo.vopfirma.cAuthCode, dbo.vopfirma.iInternID1, dbo.vopfirma.iInternID2,  ";
                sql += "           dbo.vopfirma.iInternID3,dbo.belmefenUploadTask.cKorrekturNr,dbo.belmefenUploadTask.kKorrektur,dbo.belmefenUploadTask.kBELMEFENArt,dbo.belmefenUploadTask.nVersuch,dbo.belmefenUploadTask.bDaten ";
                sql += "FROM         dbo.belmefenUploadTask INNER JOIN ";
                // The filter takes the first pending task of the current client for this invoice,
                // in dNextVersuch order.
                sql += "          dbo.vopfirma ON dbo.belmefenUploadTask.kMandant = dbo.vopfirma.kMandant AND dbo.belmefenUploadTask.kFirma = dbo.vopfirma.kFirma WHERE   dbo.belmefenUploadTask.nUpload = 1 AND  (dbo.belmefenUploadTask.kMandant =  " + userClass.mandID.ToString() + " ) and dbo.belmefenUploadTask.kRechnung  = @kRechnung";
                sql += " order by eazybusiness.dbo.belmefenUploadTask.dNextVersuch ASC ";

                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@kRechnung", kRechnung);

                var dttbl = new DataTable();

                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;
 
                // Database errors are not caught here and reach the caller.
                conn.Open();
                dttbl.Load(cmd.ExecuteReader());
                foreach (DataRow r in dttbl.Rows)
                {
                    // Column 15 is bDaten. It counts only as a byte array longer than 20 bytes; a
                    // NULL arrives as DBNull and fails the type test.
                    if (r[15] is byte[] && ((byte[])r[15]).Length > 20)
                    {
                        ret.exists = true;
                        ret.rs = dttbl;
                    }
                    else
                    {
                        ret.exists = false;
                    }
                }
                conn.Close();
            }

            return ret;
        }


        /// <summary>
        ///     checkt ob die angefragte Datei existiert und auch Daten enthält.
        /// </summary>
        /// <param name="inputDoc">
        ///     Name der Datei
        /// </param>
        public bool docexists(string inputDoc)
        {
            try
            {
                var f = new FileInfo(inputDoc);
                // A file counts as existing only above 5000 bytes and only if it can be opened for
                // reading. A missing file throws on Length, which gives false.
                if (f.Length > 5000)
                {
                    f.OpenRead().Close();
                    f = null;
                    return true;
                }
                f = null;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     checkDocumentReady
        /// </summary>
        /// <param name="inputDoc">
        ///     Name der Datei
        /// </param>
        /// <param name="counter">
        ///     Wenn die Datei noch nicht vorhanden ist wird sie gesucht, und pro counter wird
        ///     dann 1 Zähler hochgezählt, wenn der Counter bei 25 ist bricht die Suche ab.
        /// </param>
        /// <param name="kRechnung">
        ///     kRechnung key
        /// </param>
        /// <param name="cArt">
        ///     R= Rechnung k=Korrektur
        /// </param>
        /// <param name="kMandant">
        ///   kMandant
        /// </param>
        /// <param name="kFirma">
        ///     kFirma auftraggebende Firma
        /// </param>
        /// <param name="kKorrektur">
        ///     kKorrektur einmaliger Schlüssel des Korrekturbelegs
        /// </param>
        public byte[] checkDocumentReady(string inputDoc, int counter, string kRechnung, string cArt, string kMandant,
            string kFirma, string kKorrektur)
        {
            // Polls by recursion. counter runs from 0 to 24, so there are at most 25 checks. Each
            // failed check waits 5000 ms when the file is too small and 2500 ms when reading
            // throws, which makes about two minutes at worst before null is returned.
            if (counter < 25)
            {
                try
                {
                    var f = new FileInfo(inputDoc);
                    if (f.Length > 5000)
                    {
                        f.OpenRead().Close();
                        f = null;
                        var bytes = File.ReadAllBytes(inputDoc);
                        // The bytes are stored on the task row before they are returned. If that
                        // database write throws, the catch below treats it like a missing file and
                        // polls again.
                        updateDocumentInDB(kRechnung, cArt, bytes, kMandant, kFirma, kKorrektur, inputDoc);
                        return bytes;
                    }
                    f = null;
                    Thread.Sleep(5000);
                    return checkDocumentReady(inputDoc, counter + 1, kRechnung, cArt, kMandant, kFirma, kKorrektur);
                }
                catch (Exception)
                {
                    Thread.Sleep(2500);
                    return checkDocumentReady(inputDoc, counter + 1, kRechnung, cArt, kMandant, kFirma, kKorrektur);
                }
            } // if conter
            // Reached after the 25th failed check; nothing is written to the database then.
            return null;
        }

        /// <summary>
        ///     rgExportAllowed
        /// </summary>
        public bool rgExportAllowed()
        {
            try
            {
                // All of these must hold: the DLL check passes, both template keys are above 0,
                // saving is enabled and the DLL file is in the program folder. A null dll throws
                // inside the try and counts as not allowed.
                if (Core.dllChecked() && dll.korrekturFormular > 0 && dll.rechnungsFormular > 0 &&
                    Core.rgSpeichern && File.Exists(dll.WawiPfad + "\\JTLwawiExtern.dll"))
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     getDocumentFileName
        /// </summary>
        /// <returns>
        ///     Formatierung Rechnung: "R_" + kRechnung + "_" + Firmenname + ".pdf",
        ///     Korrektur: "K_" + kGutschrift + "_" + Firmenname + ".pdf"
        /// </returns>
        /// <param name="rechnung">
        ///     true = Rechnung, false = Korrektur
        /// </param>
        /// <param name="kRechnung">
        ///     kRechnung Key
        /// </param>
        /// <param name="kFirma">
        ///     auftraggebende kFirma
        /// </param>
        public string getDocumentFileName(bool rechnung, string kRechnung, string kFirma)
        {
            string cmd, ret = "";
            cmd = "";
            // Runs in the client database. The select returns the parts of the name as separate
            // columns, which are concatenated below.
            cmd = cmd + " use " + userClass.mandDB;
            if (rechnung)
            {
                cmd = cmd + " select 'R','_',dbo.trechnung.kRechnung,'_',dbo.tFirma.cName from dbo.trechnung inner join dbo.tfirma on dbo.trechnung.kFirma = dbo.tfirma.kFirma where dbo.trechnung.kFirma = @kFirma and dbo.trechnung.kRechnung = @kRechnung";
            }
            else
            {
                // Without a correction key filter, every credit note of the invoice yields a row
                // here.
                cmd = cmd + " SELECT 'K','_',dbo.tgutschrift.kGutschrift,'_',dbo.tFirma.cName from dbo.trechnung inner join dbo.tfirma on dbo.trechnung.kFirma = dbo.tfirma.kFirma inner join dbo.tgutschrift ON dbo.trechnung.kRechnung = dbo.tgutschrift.kRechnung where dbo.trechnung.kFirma = @kFirma and dbo.trechnung.kRechnung = @kRechnung";
            }
            var conn = new SqlConnection(dbconn.stringbuilder());
            var cmdx = new SqlCommand();
            conn.Open();
            cmdx.CommandText = cmd;
            cmdx.CommandType = CommandType.Text;
            cmdx.Connection = conn;
            cmdx.Parameters.AddWithValue("@kFirma", kFirma);
            cmdx.Parameters.AddWithValue("@kRechnung", kRechnung);
            var reader = cmdx.ExecuteReader();
            while (reader.Read())
            {
                // Each row overwrites ret, so the last row wins and no row leaves an empty string.
                // For example, key 815 and company Muster give R_815_Muster.pdf. Database errors
                // are not caught and reach the caller.
                ret = reader[0] + reader[1].ToString() + reader[2] + reader[3] + reader[4] + ".pdf";
            }
            reader.Close();
            conn.Close();

            return ret;
        }

        /// <summary>
        ///     updateDocumentInDB
        /// </summary>
        /// <param name="kRechnung">
        ///     kRechnung Key
        /// </param>
        /// <param name="cArt">
        ///     R = Recihung, k= Korretkur
        /// </param>
        /// <param name="file">
        ///     file file
        /// </param>
        /// <param name="kMandant">
        ///     kMandant
        /// </param>
        /// <param name="kFirma">
        ///     auftraggebende kFirma
        /// </param>
        /// <param name="kKorrektur">
        ///     kKorrektur
        /// </param>
        /// <param name="fName"> not used ATM
        /// </param>
        public bool updateDocumentInDB(string kRechnung, string cArt, byte[] file, string kMandant, string kFirma,
            string kKorrektur, string fName)
        {
            var returner = false;
            // Matches the row created by insertUploadTask on client, company, invoice, type and
            // correction key. It attaches the PDF and marks the row pending with a fresh try
            // count.
            var sql =
                "use eazybusiness ; update [dbo].[belmefenUploadTask] set nUpload = 1,nVersuch = 0, bDaten = @content where [kMandant] = @kMandant AND [kFirma] = @kFirma AND [kRechnung] = @kRechnung AND cArt = @cArt and kKorrektur = @kKorrektur";
            using (var con = new SqlConnection(dbconn.stringbuilder()))
            {
                using (var cmd = new SqlCommand(sql, con))
                {
                    cmd.Parameters.Add("@Content", SqlDbType.VarBinary).Value = file;
                    cmd.Parameters.AddWithValue("@kMandant", kMandant);
                    cmd.Parameters.AddWithValue("@kFirma", kFirma);
                    cmd.Parameters.AddWithValue("@kRechnung", kRechnung);
                    cmd.Parameters.AddWithValue("@cArt", cArt);
                    cmd.Parameters.AddWithValue("@kKorrektur", kKorrektur);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // True only means the statement ran: it is also returned when no row matched,
                    // and errors propagate instead of returning false.
                    returner = true;
                }
            }
            return returner;
        }

        /// <summary>
        /// Either requeues a document already stored for this invoice and correction key, or
        /// exports a new PDF, queues a task row and attaches the file. All of it runs on the thread
        /// started by getDocument.
        /// </summary>
        public void getDocumentThread(string kMandant, string cRechnungsNr, string kFirma, string kRechnung, string cArt, string cKorrekturNr, string kKorrektur, string kvopArt)
        {
            try
            {
                var existsAlready = false;
                try
                {
                    var chkqry = "";
                    chkqry = @"use eazybusiness; select count(kUploadTask) from dbo.belmefenUploadTask where bDaten IS NOT NULL AND kFirma = @kFirma" +
                        "  AND kMandant = @kMandant and kRechnung = @kRechnung" +
                        " and kKorrektur = @kKorrektur";
                    // Only a count of exactly 1 counts as already stored; 0 or several matching
                    // rows go on to a new export.
                    if (Convert.ToString(runUploadTaskCommand(chkqry, true,
                            new SqlParameter("@kFirma", kFirma),
                            new SqlParameter("@kMandant", kMandant),
                            new SqlParameter("@kRechnung", kRechnung),
                            new SqlParameter("@kKorrektur", kKorrektur))) == "1")
                    {
                        existsAlready = true;
                    }
                }
                catch (Exception)
                {

                }
                // A failed check leaves existsAlready false, so the document is exported again.
                if (existsAlready)
                {
                    // Requeues the stored document under the new kBELMEFENArt without exporting it
                    // again.
                    var chkupdt = @"use eazybusiness; update dbo.belmefenUploadTask set kBELMEFENArt = @kBELMEFENArt,  nUpload = 1 ,  nVersuch = 0, cStatus = NULL where bDaten IS NOT NULL AND kFirma = @kFirma" +
                                 "  AND kMandant = @kMandant and kRechnung = @kRechnung" +
                                 " and kKorrektur = @kKorrektur";
                    runUploadTaskCommand(chkupdt, false,
                        new SqlParameter("@kBELMEFENArt", kvopArt),
                        new SqlParameter("@kFirma", kFirma),
                        new SqlParameter("@kMandant", kMandant),
                        new SqlParameter("@kRechnung", kRechnung),
                        new SqlParameter("@kKorrektur", kKorrektur));
                }

                // A new export needs rgExportAllowed. When it answers false, a document with no
                // stored data is not queued at all.
                if (!existsAlready && rgExportAllowed())
                {
                    if (cArt == "Rechnung")
                    {
                        try
                        {
                            Core.externDLL.externDLLInit();
                            var listrg = new List<int>()
                            {
                                Convert.ToInt32(kRechnung)
                            };

                            // The PDF is produced in silent mode and then looked for in pdfDIR. A
                            // return value below 1 is taken as success; any other value skips
                            // queuing.
                            var erg = externDLL.JTLWAWI_EXTERN.JTL_Ausgabe
                            (dll.server, dll.dbname, dll.user, dll.pass, //die verbindungs
                                Convert.ToInt32(userClass.userID), // user ID für das SELECT
                                Convert.ToInt32(dll.rechnungsFormular), // das KFormular aus tformular
                                listrg, // die liste mit den zu exportierenden Rechnungen
                                JTLwawiExtern.Ausgabe.VorlagenTypen.VorlagentypRechnung, // Welcher Typ soll verwendet werden
                                JTLwawiExtern.Ausgabe.AusgabeModus.AusgabemodusPDFSilent //Woraus wird ausgegeben (Mail, PDF, Print);
                            );
                            if (erg < 1)
                            {
                                var fName = Path.Combine(pdfDIR, getDocumentFileName(true, kRechnung, kFirma));

                                // The task row is inserted before polling, because
                                // checkDocumentReady stores the bytes with an UPDATE that needs
                                // this row to exist.
                                insertUploadTask(cArt, kMandant, kFirma, cRechnungsNr, kRechnung, kKorrektur, cKorrekturNr, kvopArt);
                                checkDocumentReady(fName, 0, kRechnung, cArt, kMandant, kFirma, kKorrektur); // das erste Pdf Dokument muss als BLob in der DB landen
                            }
                        }
                        catch (Exception x)
                        {
                            dbconn.logExceptions(x, false, "DLL", "0");
                        }
                    }
                    if (cArt == "Korrektur")
                    {
                        try
                        {
                            // For corrections the list holds kKorrektur rather than kRechnung, and
                            // the correction template and the position template type are used.
                            var listrg = new List<int>();

                            listrg.Add(Convert.ToInt32(kKorrektur));

                            var erg = externDLL.JTLWAWI_EXTERN.JTL_Ausgabe(dll.server, dll.dbname, dll.user,
                                dll.pass, //die verbindungs-
                                Convert.ToInt32(userClass.userID), // user ID für das SELECT
                                Convert.ToInt32(dll.korrekturFormular), // das KFormular aus tformular
                                listrg, // die liste mit den zu exportierenden Rechnungen
                                JTLwawiExtern.Ausgabe.VorlagenTypen.VorlagentypRechnungsPosition,
                                JTLwawiExtern.Ausgabe.AusgabeModus.AusgabemodusPDFSilent);

                            if (erg < 1)
                            {
                                // The file name is looked up for exactly this credit note, via
                                // kKorrektur.
                                var fName = Path.Combine(pdfDIR, getKorrekturFileName(kRechnung, kFirma, kKorrektur));
                                insertUploadTask(cArt, kMandant, kFirma, cRechnungsNr, kRechnung, kKorrektur, cKorrekturNr, kvopArt);
                                checkDocumentReady(fName, 0, kRechnung, cArt, kMandant, kFirma, kKorrektur); // das erste Pdf Dokument muss als BLob in der DB landen
                            }
                        }
                        catch (Exception x)
                        {
                            dbconn.logExceptions(x, false, "DLL", "0");
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Anything thrown outside the inner blocks is also logged, since this runs on its
                // own thread with no caller to receive it.
                dbconn.logExceptions(x, false, "DLL", "0");
            }
        }

        /// <summary>
        /// Opens and disposes a connection on each call. With scalar set it returns the first
        /// column of the first row, or null when there is no row; otherwise it runs the statement
        /// and returns null.
        /// </summary>
        private object runUploadTaskCommand(string sql, bool scalar, params SqlParameter[] parameters)
        {
            using (var con = new SqlConnection(dbconn.stringbuilder()))
            using (var cmd = new SqlCommand(sql, con))
            {
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddRange(parameters);
                con.Open();
                if (scalar)
                {
                    return cmd.ExecuteScalar();
                }
                cmd.ExecuteNonQuery();
                return null;
            }
        }

        private string getKorrekturFileName(string kRechnung, string kFirma, string kKorrektur)
        {
            var ret = "";
            // Same name pattern as getDocumentFileName, but limited to kGutschrift = kKorrektur;
            // with no match the result is an empty string.
            var cmd = " use " + userClass.mandDB + " SELECT 'K','_',dbo.tgutschrift.kGutschrift,'_',dbo.tFirma.cName from dbo.trechnung inner join dbo.tfirma on dbo.trechnung.kFirma = dbo.tfirma.kFirma inner join dbo.tgutschrift ON dbo.trechnung.kRechnung = dbo.tgutschrift.kRechnung where dbo.trechnung.kFirma = @kFirma and dbo.trechnung.kRechnung = @kRechnung and dbo.tgutschrift.kGutschrift = @kKorrektur";
            using (var conn = new SqlConnection(dbconn.stringbuilder()))
            using (var cmdx = new SqlCommand(cmd, conn))
            {
                cmdx.CommandType = CommandType.Text;
                cmdx.Parameters.AddWithValue("@kFirma", kFirma);
                cmdx.Parameters.AddWithValue("@kRechnung", kRechnung);
                cmdx.Parameters.AddWithValue("@kKorrektur", kKorrektur);
                conn.Open();
                using (var reader = cmdx.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ret = reader[0] + reader[1].ToString() + reader[2] + reader[3] + reader[4] + ".pdf";
                    }
                }
            }
            return ret;
        }

        private void insertUploadTask(string cArt, string kMandant, string kFirma, string cRechnungsNr,
            string kRechnung, string kKorrektur, string cKorrekturNr, string kvopArt)
        {
            // New rows start pending, with nVersuch 0 and no bDaten. Until checkDocumentReady adds
            // the PDF, uploadfromDB on this row returns false.
            runUploadTaskCommand(
                @"use eazybusiness; INSERT INTO [dbo].[belmefenUploadTask] ([cArt] ,[kMandant] ,[kFirma] ,[cRechnungsNr],[kRechnung],[kKorrektur],[cKorrekturNr],[kBELMEFENArt],[nVersuch],[nUpload]) VALUES (@cArt,@kMandant,@kFirma,@cRechnungsNr,@kRechnung,@kKorrektur,@cKorrekturNr,@kBELMEFENArt,0,1)",
                false,
                new SqlParameter("@cArt", cArt),
                new SqlParameter("@kMandant", kMandant),
                new SqlParameter("@kFirma", kFirma),
                new SqlParameter("@cRechnungsNr", cRechnungsNr),
                new SqlParameter("@kRechnung", kRechnung),
                new SqlParameter("@kKorrektur", kKorrektur),
                new SqlParameter("@cKorrekturNr", cKorrekturNr),
                new SqlParameter("@kBELMEFENArt", kvopArt));
        }

        public void getDocument(string kMandant, string cRechnungsNr, string kFirma, string kRechnung, string cArt,
            string cKorrekturNr, string kKorrektur, string kvopArt)
        {
            // The lambda captures the arguments for the new thread, and getDocument returns at
            // once, so no result or exception reaches the caller. New threads are foreground by
            // default, so the process keeps running until the export finishes.
            ThreadStart starter = () => getDocumentThread(kMandant, cRechnungsNr, kFirma, kRechnung, cArt, cKorrekturNr, kKorrektur, kvopArt);
            //Chuck it into the thread
            Thread t = new Thread(starter);
            //Start it
            t.Start();

            return;
        }
    }
}
