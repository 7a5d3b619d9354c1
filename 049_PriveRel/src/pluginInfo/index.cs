// The plug-in's own classes (namespace PriveRel) reach PluginRunner by its plain name.
global using pluginInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace pluginInfo{
    /// <summary>
    /// The name under which the host (RenlaZo's ZAAbgleich) loads the plug-in: "pluginInfo.run".
    /// </summary>
    public class run : PluginRunner
    {
        /// <summary>
        /// Adds nothing of its own; all setup is done by the PluginRunner constructor.
        /// </summary>
        public run(string connstr, string dbN, string inputkey) : base(connstr, dbN, inputkey)
        {
        }
    }

    /// <summary>
    /// Most state here is static, so connection, user, tenant and licence values set through one
    /// instance are shared by every instance, by tools and by the PriveRel classes. The constructor
    /// must run first: it creates tool and sets connectionString, which every database helper
    /// reads.
    /// </summary>
    public class PluginRunner{

        public static bool rechtUmsatzAbruf;
        public static bool rechtUmsatzMatching;


        /// <summary>
        /// Replaced by every PluginRunner constructor call, so the id of the last runner built
        /// decides which settings rows tools reads and writes.
        /// </summary>
        public static tools tool;

        /// <summary>
        /// setData leaves this alone, so runPlugin and runPluginWorker always pass on the
        /// constructor's connection string.
        /// </summary>
        public static string dbConn;
        public static string kUser;
        public static string kMandant;
        public static string dbName;
        /// <summary>
        /// tools.getPluginValue answers the key LicenceKey from this field instead of the database.
        /// </summary>
        public static string premiumKey = "";
        public static string plugin  = "";
        public static string belmefenLoginUser = "";
        public static string belmefenLoginPwd = "";
        public static string connectionString = "";
        public static bool WawiEinsNull;

        public string beschreibung = "Zahlungsabgleich über CSV-Import oder\r\rvollautomatisch mit FinAPI Integration.\r\rFür die Nutzung ist die Eingabe einer Lizenz erforderlich.";
        public string hersteller = "Muster Forderungsdienst AG";
        public string hersteller_url = "www.forderungsdienst.example";
        public string PluginID = "PRIVERELS";
        public string pluginName = "Zahlungsabgleich";
        public string versionsinfo = Application.ProductVersion;

        public string belmefenLizenz = "";
        public string belmefenSecurityHandle = "";


        public PriveRel.ALFmain main;
        public PriveRel.worker.worker worker;
        /// <summary>
        /// The only instance field set by setData; the other values it receives go to static
        /// fields.
        /// </summary>
        private string kFirma;


        /// <summary>
        /// The prefix names the list family and the suffix the list stage, as the messages in
        /// runPluginContextMenu spell out: ZE Zahlungserinnerung, MA Mahnung, IN Inkasso.
        /// </summary>
        public enum Hooks
        {
            ZE_Vorschlag = 0,
            ZE_Bearbeitung = 1,
            ZE_Versand = 2,
            MA_Vorschlag = 3,
            MA_Bearbeitung = 4,
            MA_Erledigt = 5,
            IN_Vorschlag = 6,
            IN_Bearbeitung = 7,
            IN_Erledigt = 8
        }



        /// <summary>
        /// Field initializers such as PluginID run before this body, so tool is built with the real
        /// id.
        /// </summary>
        public PluginRunner(string connstr, string dbN, string inputkey)
        {

            tool = new tools(this.PluginID);

            dbConn = connstr;
            dbName = dbN;

            // Every tools query opens its connection from this field; before a runner exists it is
            // empty and the helpers' Open fails into their catch blocks.
            PluginRunner.connectionString = dbConn;
            // This value is replaced straight away by the next line, so inputkey never reaches
            // belmefenLizenz.
            this.belmefenLizenz = inputkey;
            this.belmefenLizenz = "XXXX-XXXX-XXXX";
            // After this line premiumKey and belmefenLizenz hold the same value, so initStaticKey
            // changes nothing unless belmefenLizenz is reassigned in between.
            PluginRunner.premiumKey = "XXXX-XXXX-XXXX";

            PluginRunner.plugin = this.PluginID;
        }




        public void OpenImportDialog()
        {
            PriveRel.import.mibelixImport alfimport = new PriveRel.import.mibelixImport();
            // These writes overwrite any credentials stored earlier by returnMIBELIXKonten, for
            // every later reader of the static fields.
            PriveRel.mibelixCORE._mibelixPwd = "YOUR_PASSWORD";
            PriveRel.mibelixCORE._mibelixUsr = "test";
            alfimport.ShowDialog();

        }

        /// <summary>
        /// Copies the instance licence into the static field that getPluginValue returns for
        /// LicenceKey.
        /// </summary>
        public void initStaticKey()
        {
            PluginRunner.premiumKey = this.belmefenLizenz;

        }


        public bool getLicence()
        {
            // A fresh import form is created only to call its getLicence; it is not shown here.
            PriveRel.import.mibelixImport alfimport = new PriveRel.import.mibelixImport();

            return alfimport.getLicence();
        }


        /// <summary>
        /// Copies the account items into new ListViewItems holding subitems 0 to 2 and the Name
        /// key, so the result is not tied to any ListView. Any exception is swallowed and the items
        /// copied so far are returned, which can be an empty list.
        /// </summary>
        public List<System.Windows.Forms.ListViewItem> returnMIBELIXKonten( string usr, string pwd)
        {

            List<System.Windows.Forms.ListViewItem> tmpItems = new List<System.Windows.Forms.ListViewItem>(); 
            try
            {
            
            PriveRel.ALFlogin alflogin = new PriveRel.ALFlogin();
            // The credentials are stored in static fields of mibelixCORE before the account query, so
            // they apply to every later caller as well.
            PriveRel.mibelixCORE._mibelixPwd = pwd;
            PriveRel.mibelixCORE._mibelixUsr = usr;
            // ALFclass is a shared static instance, created on the first call and reused by later
            // calls.
            if (PriveRel.ALFmain.ALFclass == null)
            {
                    PriveRel.ALFmain.ALFclass = new PriveRel.import.mibelixClass();
            }


            // The foreach casts each element to KontoListViewItem; an element of another type
            // throws InvalidCastException, which the catch below absorbs.
            foreach (PriveRel.KontoListViewItem item in PriveRel.ALFmain.ALFclass.getKonten())
            {
                ListViewItem tmp;

                // In WinForms SubItems[0] is the item's own text, so the copy mirrors the first
                // three columns; an item with fewer than three subitems throws and ends the
                // copying.
                tmp = new ListViewItem(item.SubItems[0].Text);
                tmp.SubItems.Add(item.SubItems[1].Text);
                tmp.SubItems.Add(item.SubItems[2].Text);
                tmp.Name = item.Name;

                tmpItems.Add(tmp);
            }

            }
            catch(Exception E)
            {

            }



            return tmpItems;
        }



        private void SubmitMatchesToBELMEFEN()
        {
            string tmp;
            // For a key with no row yet, getPluginValue inserts one with an empty value and
            // returns an empty string.
            tmp = tool.getPluginValue("counter","");
        }




        public void setWawi(bool wawi = false)
        {
            PluginRunner.WawiEinsNull = wawi;
        }
        
        public void initRechte(bool abruf,bool buchen)
        {
            PluginRunner.rechtUmsatzAbruf = abruf;
            PluginRunner.rechtUmsatzMatching = buchen;
        }


        public void runPlugin(string _dbName, string _kUser, string _kFirma, string _kMandant)
        {

            PluginRunner.kMandant = _kMandant;
            // setData must run before initPlugin so the static user, tenant and database name
            // passed on are this call's values.
            this.setData(_dbName, _kUser, _kFirma, _kMandant);
            PriveRel.mibelixCORE plgn = new PriveRel.mibelixCORE();
            // initPlugin shows ALFmain modally, so runPlugin returns only after that dialog is
            // closed.
            plgn.initPlugin(PluginRunner.dbConn, PluginRunner.kUser, PluginRunner.kMandant, PluginRunner.dbName, this.belmefenLizenz);

        }

           public void setData(string _dbName, string _kUser, string _kFirma, string _kMandant)
        {
            PluginRunner.dbName = _dbName;
            PluginRunner.kUser = _kUser;
            this.kFirma = _kFirma;
            PluginRunner.kMandant = _kMandant;
        }
        
         public void runPluginWorker(string _dbName, string _kUser, string _kFirma, string _kMandant)
        {

            PluginRunner.kMandant = _kMandant;
            this.setData(_dbName, _kUser, _kFirma, _kMandant);
            // Replaces any earlier worker kept by this instance; Init gets the same values
            // runPlugin passes, plus a final true.
            this.worker = new PriveRel.worker.worker();
            this.worker.Init(PluginRunner.dbConn, PluginRunner.kUser, PluginRunner.kMandant, PluginRunner.dbName, this.belmefenLizenz,true);

        }


        



        /// <summary>
        /// ctx.Hook picks the action, each case showing a message naming its list; ZE_Vorschlag has
        /// no case and shows nothing. The parameters dbName, kUser and kMandant hide the static
        /// fields of the same names here, so PluginRunner.dbName is needed to reach them.
        /// </summary>
        public void runPluginContextMenu(  string dbName, string kUser, string kFirma, string kMandant, contextMenu ctx, List<int> kRechnung)
        {

            switch (ctx.Hook)
            {
                case PluginRunner.Hooks.IN_Erledigt :
                    MessageBox.Show("Hook Inkasso Erledigtliste");
                    break;

                case PluginRunner.Hooks.IN_Vorschlag:
                    MessageBox.Show("Hook Inkasso Vorschlagliste");
                    break;

                case PluginRunner.Hooks.IN_Bearbeitung:
                    MessageBox.Show("Hook Inkasso Bearbeitungsliste");
                    break;


                case PluginRunner.Hooks.MA_Vorschlag:
                    MessageBox.Show("Hook Mahnung Vorschlagliste");
                    break;

                case PluginRunner.Hooks.MA_Bearbeitung:
                    MessageBox.Show("Hook Mahnung Bearbeitungsliste");
                    break;
                case PluginRunner.Hooks.MA_Erledigt:
                    MessageBox.Show("Hook Mahnung Erledigtliste");
                    break;

                case PluginRunner.Hooks.ZE_Bearbeitung:
                    MessageBox.Show("Hook Zahlungserinnerung Bearbeitungsliste");
                    break;

                case PluginRunner.Hooks.ZE_Versand:
                    MessageBox.Show("Hook Zahlungserinnerung Versandliste");
                    break;
            }

        }


        public void LicenceInfo()
        {
            MessageBox.Show("Der Zahlungsabgleich ist in der EAP-TorveZo Premiumversion enthalten.");     
        }


        public void setPluginActive(bool active)
        {
            // This read creates an empty Aktiviert row when none exists; setPluginValue only runs
            // an UPDATE, which would change nothing without that row.
            PluginRunner.tool.getPluginValue("Aktiviert", "");
            if (active == true)
            {
                PluginRunner.tool.setPluginValue("Aktiviert", "1");
            }
            else
            {
                PluginRunner.tool.setPluginValue("Aktiviert", "0");
            }
        }
        public bool getPluginActive()
        {
            // Only the exact text 1 counts as active; a missing row, an empty value or a failed
            // query all give false.
            if (PluginRunner.tool.getPluginValue("Aktiviert", "") == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }


    public class contextMenu
    {
        public bool multiSelect;
        /// <summary>
        /// Default hook, so a menu whose Hook is never set takes the IN_Erledigt branch of
        /// runPluginContextMenu.
        /// </summary>
        public PluginRunner.Hooks Hook =  PluginRunner.Hooks.IN_Erledigt;
        public bool refreshListView = true;
        public string Text = "Menutext";
        public bool useHook= true;


        public contextMenu()
        {
                
        }
    }


    public class lvItemData
    {
        public string Auftragsnummer;
        public string cKundenNr;
        public string cName;
        public string cOrt;
        public string cPLZ;
        public string cRechnungsNr;
        public string cStrasse;
        public string cTel;
        public string cVorname;
        public string kRechnung;
        public string notizen;
        public string sperreLevel;
    }


    /// <summary>
    /// Database helpers that open a new SqlConnection from PluginRunner.connectionString per call;
    /// settings rows are keyed by cPluginID and a key in the belmefenPlugins table.
    /// </summary>
    public class tools{

        public string cPluginID;
        public tools(string id)
        {
            this.cPluginID = id;
        }


        /// <summary>
        /// Returns true on failure and false on success. Commands run in list order inside one
        /// named transaction; the first failure shows its exception, rolls back and stops, so all
        /// commit or none do. An empty list returns false without connecting; a null list lands in
        /// the outer catch and returns true.
        /// </summary>
        public bool insertCommandListTransaction(List<SqlCommand> querys, string NamedTransaction = "ZahlungsabgleichUmsatz")
        {

            bool result = false;
            try
            {
                if (querys.Count <= 0)
                {
                    return result;
                }


                SqlConnection conn = new SqlConnection(PluginRunner.connectionString);

                conn.Open();

                SqlTransaction transaction = conn.BeginTransaction(NamedTransaction);

                foreach(SqlCommand command in querys)
                {                
                    try {

                        command.CommandType = CommandType.Text;
                        // SqlClient refuses to run a command on a connection with a pending local
                        // transaction unless the command's Transaction is set, so both are bound
                        // here.
                        command.Transaction = transaction;
                        command.Connection = conn;
                        command.ExecuteScalar();

                    }
                    catch (Exception E)
                    {
                        System.Windows.Forms.MessageBox.Show(E.ToString());
                        transaction.Rollback();
                        // result doubles as the failure flag that skips Commit below.
                        result = true;
                        break;
                    }
                }
                if (!result)
                {
                    transaction.Commit();
                }

                conn.Close();
 
            }
            catch(Exception e)
            {
                result = true;
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// Runs any statement text, not only inserts, and returns true when it completes without an
        /// exception; show_error shows the exception and log shows the query, both only on failure.
        /// </summary>
        public bool insertSQL( string query, bool show_error = false, bool log = false)
        {
            try
            {
                
               SqlConnection conn = new SqlConnection(PluginRunner.connectionString);
               SqlCommand cmd = new SqlCommand();

                cmd.CommandText = query;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;

                conn.Open();
                        cmd.ExecuteScalar();
                conn.Close();


                return true;

            }
            catch(Exception e)
            {
                if (show_error)
                    System.Windows.Forms.MessageBox.Show("\r\n\r\n\r\n\r\n" + e);
                if (log)
                    System.Windows.Forms.MessageBox.Show(query);   

                return false;
            }

        }

        /// <summary>
        /// Overload for parameterized commands from pluginCommand; a failure only returns false,
        /// with no message.
        /// </summary>
        private bool insertSQL(SqlCommand cmd)
        {
            try
            {
                SqlConnection conn = new SqlConnection(PluginRunner.connectionString);

                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;

                conn.Open();
                cmd.ExecuteScalar();
                conn.Close();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private SqlCommand pluginCommand(string query, string key, string value)
        {
            SqlCommand cmd = new SqlCommand(query);
            cmd.Parameters.AddWithValue("@PluginName", (object)this.cPluginID ?? "");
            cmd.Parameters.AddWithValue("@key", (object)key ?? "");
            cmd.Parameters.AddWithValue("@value", (object)value ?? "");
            return cmd;
        }

        /// <summary>
        /// Runs successQuery only when cVersion starts with 1 and is at least inputVersion, else
        /// failQuery, also for an empty failed read. Example: 1.5.2 against 1.4 compares 1 = 1,
        /// then 5 &gt; 4, so successQuery runs. A non-numeric part makes int.Parse throw, and a
        /// lone 1 makes new Version throw, uncaught here.
        /// </summary>
        public DataTable getSQLResultsMinVersion(Version inputVersion, string successQuery, string failQuery)
        {
            DataTable tmp = null;
            bool vOK = false;

            // The database is chosen through a use statement built from dbName, so dbName must be
            // a plain database name.
            string clientVersion = getSingleSQLResult("use " + PluginRunner.dbName + "; select cVersion from dbo.tVersion");
            if (clientVersion.StartsWith("1"))
            {
                int[] clVer = Array.ConvertAll(inputVersion.ToString().Split('.'), int.Parse);
                int[] svVer = Array.ConvertAll(clientVersion.Split('.'), int.Parse);
                string sVersion ="";
                string iVersion = "";
                foreach (int l in svVer)
                    sVersion += l.ToString("D4");
                foreach (int l in clVer)
                    iVersion += l.ToString("D4");

                vOK = (new Version(clientVersion) >= inputVersion);
            }
            

            if (vOK == true)
            {
                tmp = getSQLResults(successQuery);
            }
            else
            {
                tmp = getSQLResults(failQuery);
            }

            return tmp;
        }

        public void insertLogBuch(string kMandant, string kBenutzer, string cAction, string kFirma,string kRechnung,string cData, string dErstellt, string nLogLevel)
        {
            // Any failure is swallowed, so the caller never learns whether the log row was
            // written.
            try {
            SqlConnection conn = new SqlConnection(PluginRunner.connectionString);

                // VALUES has no column list, so the eight parameters must match the table's column
                // order.
                SqlCommand cmd = new SqlCommand("use eazybusiness; INSERT INTO dbo.belmefenLOG VALUES(@kMandant, @kBenutzer, @cAction, @kFirma, @kRechnung, @cData, @dErstellt, @nLogLevel)",conn);

            String cENow = System.DateTime.Now.ToString();

            // A null argument leaves its parameter without a value, which SqlClient reports as not
            // supplied, so the insert fails.
            cmd.Parameters.AddWithValue("@kMandant", kMandant);
            cmd.Parameters.AddWithValue("@kBenutzer", kBenutzer);
            cmd.Parameters.AddWithValue("@cAction", cAction);
            cmd.Parameters.AddWithValue("@kFirma", kFirma);
            cmd.Parameters.AddWithValue("@kRechnung", kRechnung);
            cmd.Parameters.AddWithValue("@cData", cData);
            // The dErstellt column gets the local time as text in the current culture's format,
            // taken at the call.
            cmd.Parameters.AddWithValue("@dErstellt", cENow);
            cmd.Parameters.AddWithValue("@nLogLevel", nLogLevel);



            cmd.Connection = conn;
            conn.Open();

                cmd.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception E) 
            {
            }

        }

        /// <summary>
        /// Same computation as mibelixCORE.GetMD5Hash: for the text abc it returns
        /// 900150983CD24FB0D6963F7D28E17F72.
        /// </summary>
        public string getMD5Hash(string TextToHash)
        {
            //Überprüfen ob Daten übergeben wurden
            if ((TextToHash == null) || (TextToHash.Length == 0))
            {
                return string.Empty;
            }

            //MD5 Hash aus dem String berechnen. Dazu muss der string in ein Byte[]
            //zerlegt werden. Danach muss das Resultat wieder in ein string zurückverwandelt
            //werden.

            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.Default.GetBytes(TextToHash);
            return System.BitConverter.ToString(x.ComputeHash(bs)).Replace("-", "");
        }

        /// <summary>
        /// LicenceKey is answered from premiumKey without the database. For other keys, matching
        /// rows for this plug-in id are counted: with one or more, the first returned row's
        /// cPluginValue is the result; with none, a row holding std is inserted, yet the call
        /// returns an empty string, not std.
        /// </summary>
        public string getPluginValue(string key, string std = "")
        {

            string result = "";
            if (key == "LicenceKey")
            {
                result = PluginRunner.premiumKey;
            }
            else
            {
                SqlCommand std_query = pluginCommand("use eazybusiness; INSERT INTO [dbo].[belmefenPlugins] ([cPluginName],[cPluginKey],[cPluginValue])" +
                    "     VALUES           (@PluginName, @key, @value)", key, std);
                // Only a count of 0 goes to the insert branch; a failed count query inserts nothing.
                string count = getSingleSQLResult(pluginCommand("use eazybusiness; select count(cPluginName) from dbo.belmefenPlugins where cPluginKey = @key and cPluginName = @PluginName", key, std));
                if (count != "0" && count != "")
                {
                    result = getSingleSQLResult(pluginCommand("use eazybusiness; select cPluginValue from dbo.belmefenPlugins where cPluginKey = @key and cPluginName = @PluginName", key, std));
                }
                else if (count == "0")
                {
                    insertSQL(std_query);
                }
            }


            return result;      
        }

        public void deletePluginValue (string kPluginValue)
        {
            SqlCommand cmd = new SqlCommand("use eazybusiness; delete from dbo.belmefenPlugins where [key] = @kPluginValue");
            cmd.Parameters.AddWithValue("@kPluginValue", (object)kPluginValue ?? DBNull.Value);
            insertSQL(cmd);
        }

        /// <summary>
        /// UPDATE only: with no row for this key nothing changes and no error is reported.
        /// </summary>
        public void setPluginValue( string key, string value)
        {
            insertSQL(pluginCommand("use eazybusiness; update dbo.belmefenPlugins set cPluginValue = @value where cPluginName = @PluginName and cPluginKey = @key", key, value));
        }
        /// <summary>
        /// Always inserts, even when a row for the key exists; getPluginValue then reads whichever
        /// matching row the select returns first.
        /// </summary>
        public void setNewPluginValue(string key, string value)
        {

            SqlCommand std_query = pluginCommand("use eazybusiness; INSERT INTO [dbo].[belmefenPlugins] ([cPluginName],[cPluginKey],[cPluginValue])" +
                "     VALUES           (@PluginName, @key, @value)", key, value);


            insertSQL(std_query);
        }

        /// <summary>
        /// On error the exception is shown and a table is still returned, empty if nothing was
        /// loaded. conn is declared outside the try so Close runs on both paths; closing a
        /// connection that never opened does nothing.
        /// </summary>
        public DataTable getSQLResults(string query)
        {
            DataTable tmp = new DataTable();
            SqlConnection conn = new SqlConnection(PluginRunner.connectionString);


            try
            {
                SqlCommand cmd = new SqlCommand();


                conn.Open();

                cmd.CommandText = query;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;

                SqlDataReader reader = cmd.ExecuteReader();

                tmp.Load(reader);
                reader.Close();
            }
            catch (Exception E)
            {
                System.Windows.Forms.MessageBox.Show(E.ToString());
            }



            conn.Close();

            return tmp;
        }
        /// <summary>
        /// Returns the first column of the first row as text. SQL NULL gives an empty string via
        /// DBNull.ToString; no rows gives null, whose ToString throws. That and any other error
        /// show Datenbank Fehler and return an empty string, so callers cannot tell failure from an
        /// empty value.
        /// </summary>
        public string getSingleSQLResult(string query)
        {

            string tmp = "";

            try
            {
                SqlConnection conn = new SqlConnection(PluginRunner.connectionString);

                SqlCommand cmd = new SqlCommand();


                cmd.CommandText = query;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;
                conn.Open();
                tmp = cmd.ExecuteScalar().ToString();
                conn.Close();
            }
            catch (Exception E)
            {
                System.Windows.Forms.MessageBox.Show("Datenbank Fehler");
            }


            return tmp;
        }

        /// <summary>
        /// Same as the public overload, for commands built by pluginCommand.
        /// </summary>
        private string getSingleSQLResult(SqlCommand cmd)
        {
            string tmp = "";

            try
            {
                SqlConnection conn = new SqlConnection(PluginRunner.connectionString);

                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;
                conn.Open();
                tmp = cmd.ExecuteScalar().ToString();
                conn.Close();
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Datenbank Fehler");
            }

            return tmp;
        }
    }
}
