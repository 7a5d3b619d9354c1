/*
 * Keeps the logged-in session's identity, tenant and dunning settings in static fields of
 * userClass and fills them from SQL Server. userLogin looks up the tenant's database name and key
 * in eazybusiness.tMandant and checks the password against tbenutzer with a salted SHA1 hash. On
 * success it fills the identity statics and passes the tenant database to dbconn. init runs the
 * login and then getSettings, which loads the payment filter, dunning stages, deadlines, fees,
 * flags, per-company login and email data and customer groups. Last, getSettings snapshots every
 * static into a Config. The remaining classes are plain records filled by these loaders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace RenlaZo
{
    /// <summary>
    /// Each field initializer reads the matching userClass static when the Config is constructed,
    /// so a snapshot does not follow later changes until a new one is built. For reference types
    /// such as fZahlarten, MahnstufenJTL and the dictionaries, the field points at the object the
    /// static held at that moment. If the static is later reassigned, the snapshot keeps the old
    /// object.
    /// </summary>
    public class Config {
        public string autoSync = userClass.autoSync;
        public int clearLevel = userClass.clearLevel;
        public int csafe_boniValue = userClass.csafe_boniValue;
        public bool debugAusgabe = userClass.debugAusgabe;
        public bool demoLogin = userClass.demoLogin;
        public string FristMahnung = userClass.FristMahnung;
        public string FristZahlungsErrinerung = userClass.FristZahlungsErrinerung;
        public string FristZahlungsziel = userClass.FristZahlungsziel;
        public DataTable fZahlarten = userClass.fZahlarten;
        public string JTLgebMahnung = userClass.JTLgebMahnung;
        public string JTLgebZahlungsErrinerung = userClass.JTLgebZahlungsErrinerung;
        public string JTLgebZahlungsziel = userClass.JTLgebZahlungsziel;
        public string JTLkeyMahnung = userClass.JTLkeyMahnung;
        public string JTLkeyZahlungsErrinerung = userClass.JTLkeyZahlungsErrinerung;
        public string JTLkeyZahlungsziel = userClass.JTLkeyZahlungsziel;
        public string JTLstufeMahnung = userClass.JTLstufeMahnung;
        public string JTLstufeZahlungsErrinerung = userClass.JTLstufeZahlungsErrinerung;
        public string JTLstufeZahlungsziel = userClass.JTLstufeZahlungsziel;
        public string jtlZeKarenz = userClass.jtlZeKarenz;
        public string kFirma = userClass.kFirma;
        public bool kundeZahlungsziel = userClass.KundeZahlungsziel;
        public string mahnSpeichern = userClass.mahnSpeichern;
        public List<mahnstufen> MahnstufenJTL = userClass.MahnstufenJTL;
        public string mandantName = userClass.mandantName;
        public string mandDB = userClass.mandDB;
        public int mandID = userClass.mandID;
        public string mandName = userClass.mandName;
        public string sichZahlArt = userClass.sichZahlArt;
        public string Sperre = userClass.Sperre;
        public string sperreAb = userClass.sperreAb;
        public bool ueberAllInkasso = userClass.ueberAllInkasso;
        public bool useJTLMahnstufen = userClass.useJTLMahnstufen;
        public string userID = userClass.userID;
        public string userName = userClass.userName;
        public Dictionary<string, belmefenEmailclass> belmefenEmailData = userClass.belmefenEmailData;
        public Dictionary<string, belmefenLoginClass> belmefenLoginData = userClass.belmefenLoginData;
        public string whereZahlart = userClass.whereZahlart;
    }

    /// <summary>
    /// Nearly all settings are static, so every instance reads and writes the same values; only
    /// user, dbconn and export belong to one instance.
    /// </summary>
    public class userClass
    {

        public static string userName;
        public static string userNameKlarText = "";
        /// <summary>
        /// Assigned at the start of userLogin, before the password is verified.
        /// </summary>
        public static string userpwd = "";
        public static string mandName { get; set; }
        public static string mandDB { get; set; }
        public static int mandID { get; set; }
        public static string mandantName;
        public static string userID { get; set; }
        
        public userClass() { }
        public static DataTable fZahlarten = null;
        public static Dictionary<string, belmefenLoginClass> belmefenLoginData = null;
        public static Dictionary<string, belmefenEmailclass> belmefenEmailData = null;
        /// <summary>
        /// Null until refreshsettings or getSettings runs on this instance.
        /// </summary>
        public Config user;
        /// <summary>
        /// Every query in this class opens its connection from dbconn.stringbuilder(). After a
        /// successful login, setConnstring receives the tenant's cDB value.
        /// </summary>
        public DatabaseAccess dbconn = new DatabaseAccess();
        public rgExport export = new rgExport();

        public static bool debugAusgabe = false;
        public static int clearLevel;
        public static string JTLstufeZahlungsziel;
        public static string JTLstufeZahlungsErrinerung;
        public static string JTLstufeMahnung;
        public static string JTLgebZahlungsziel;
        public static string JTLgebZahlungsErrinerung;
        public static string JTLgebMahnung;

        public static string jtlZeKarenz;
        public static string JTLkeyZahlungsziel;
        public static string JTLkeyZahlungsErrinerung;
        public static string JTLkeyMahnung;
        public static string FristZahlungsziel;
        public static string FristZahlungsErrinerung;
        public static string FristMahnung;
        public static bool KundeZahlungsziel = false;
        public static bool useJTLMahnstufen = false;
        public static List<mahnstufen> MahnstufenJTL = null;
        /// <summary>
        /// SQL condition on dbo.tbestellung.kZahlungsArt built by getZahlarten; " 1=1 " when the
        /// tenant has no selected payment types.
        /// </summary>
        public static string whereZahlart;

        /// <summary>
        /// Lowest nStufe among stages with kKundengruppe 0 and kFirma 0, as a string; "0" when
        /// there are none.
        /// </summary>
        public static string JTLMinMahnstufe;

        public static DataTable kundenGruppenMandant = null;

        public static string sichZahlArt;
        public static string autoSync;
        public static string mahnSpeichern;
        public static string kFirma { get; set; }
        public static bool ueberAllInkasso = false;

        public static string Sperre;
        public static string sperreAb;
        public static bool demoLogin = false;
        /// <summary>
        /// Loaded from settings column 9; getSettings rescales values below 100.
        /// </summary>
        public static int csafe_boniValue = 0;

        public static JtlRechte JTLUserRechte = null;

        /// <summary>
        /// Only resets the debug flag; no other setting is touched.
        /// </summary>
        public void initSettings()
        {
            debugAusgabe = false;
        }

        /// <summary>
        /// Rebuilds the snapshot from the current statics.
        /// </summary>
        public void refreshsettings(){
            user = new Config();
        }

        public void initFirma(string keyFirma)
        {
            userClass.kFirma = keyFirma;
        }

        /// <summary>
        /// Returns an errorClass whose isError starts true and becomes false only when a tbenutzer
        /// row for the login matches the password. Any exception is swallowed, so isError stays
        /// true and errMsg keeps whatever was set before the failure, possibly nothing.
        /// </summary>
        public errorClass userLogin(string mandnamei, string mandDBi, int mandIDi, string useri, string passwdi)
        {
            errorClass e = new errorClass();
            e.isError = true;
            try
            {                
                userpwd = passwdi;
                SqlConnection cnn = new SqlConnection(dbconn.stringbuilder());
                // Both parameters are added here because the same command is reused. The first two
                // queries need only @cName; the third needs @cLogin.
                SqlCommand cmd = new SqlCommand("use eazybusiness ; SELECT cDB from tMandant where cName = @cName", cnn);
                cmd.Parameters.AddWithValue("@cName", mandnamei ?? "");
                cmd.Parameters.AddWithValue("@cLogin", useri ?? "");
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                cnn.Open();
                // Holds the tenant's cDB. If no tenant has this name, ExecuteScalar returns null
                // and the ToString call in the next query throws. Control then goes to the catch
                // and the method returns isError true with no message.
                object scalarObj = cmd.ExecuteScalar();

                cmd.CommandText = "use eazybusiness ; SELECT kMandant from tMandant where cName = @cName";
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                // mandID is set from tMandant.kMandant here, before the password is checked.
                mandID = Convert.ToInt32(cmd.ExecuteScalar().ToString());

                cmd.CommandText = "use eazybusiness ; SELECT kBenutzer,cPasswort,iSalt FROM tbenutzer where cLogin = @cLogin";
                ;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                SqlDataReader rdr = cmd.ExecuteReader();

                // z counts the tbenutzer rows for this login; zero means the user does not exist.
                int z = 0;
                string salt = "";
                string passwd = "";
                string kBenutze = "";
                // Every row for the login is checked in turn. If an earlier row matched and a
                // later one does not, isError stays false but errMsg is still set to the
                // wrong-password text.
                while (rdr.Read()) {
                    z++;
                    salt = rdr.GetValue(2).ToString();
                    passwd = rdr.GetValue(1).ToString();
                    kBenutze = rdr.GetValue(0).ToString();
                    // The hash input is the upper-cased salt, then the literal "JTL", then the
                    // entered password; salt "ab12" and password "x" hash "AB12JTLx". Both the
                    // hash and the stored cPasswort are upper-cased, so the comparison ignores
                    // case.
                    if (Core.GetSHA1Hash(salt.ToUpper() + "JTL" + passwdi).ToUpper() == passwd.ToUpper())
                    {
                        // Sets the connection to the tenant database before
                        // export.checkVorlageVorhanden runs a few lines later.
                        dbconn.setConnstring(scalarObj.ToString());
                        userClass.userID = kBenutze;
                        userClass.mandDB = scalarObj.ToString();
                        userClass.userName = useri;
                        userClass.userNameKlarText = useri;
                        userClass.JTLUserRechte = new JtlRechte();
                        userClass.mandantName = mandnamei;
                        userClass.mandName = mandnamei;
                        e.isError = false;
                        export.checkVorlageVorhanden();
                        JTLUserRechte = new JtlRechte();
                    }
                    else
                    {
                        e.errMsg = "Falsches Passwort";
                    }
                }

                if (z < 1)
                {
                    e.errMsg = "Diesen Benutzer gibt es nicht";
                }
                rdr.Close();
                cnn.Close();
            }
            catch (Exception)
            {
            }
            return e;            
        }

        /// <summary>
        /// getSettings runs only after a successful login, because it needs mandDB and mandID. If
        /// it throws, the exception is shown in a MessageBox and e is still returned with isError
        /// false.
        /// </summary>
        public errorClass init(string mandname, string mandDB, int mandID, string user, string passwd)
        {
            errorClass e = userLogin(mandname, mandDB, mandID, user, passwd);
            if (!e.isError)
            {
                try
                {
                    getSettings();
                }
                catch (Exception r)
                {
                    MessageBox.Show(r.ToString());
                }

                return e;
            }

            
            return e;
        }

        public void getPlugins() { 
        }
                
        /// <summary>
        /// Rebuilds belmefenEmailData, keyed by kFirma, from tEmailEinstellung in the tenant
        /// database left-joined to belmefenEmailEinstellung in eazybusiness. The WHERE clause
        /// filters on the joined table, so only settings that have an entry for the current mandID
        /// are returned. An exception is logged, and any entries added before it remain in the
        /// dictionary.
        /// </summary>
        public void generateEmailData()
        {
            try
            {
                belmefenEmailData = null;
                belmefenEmailData = new Dictionary<string, belmefenEmailclass>();
                string sql = "";
                // Reader columns by index: 0 server, 1 port, 2 user, 3 sender, 4 password, 5
                // subject, 6 nType, 7 text, 8 HTML, 9 nHTML, 10 kFirma, 11 cBCC, 12 nSecurity, 13
                // belmefenAbsender, 14 bCC, 15 to 18 the own SMTP server, port, user and SSL type.
                sql += "use " + mandDB + "  SELECT       [cServerSMTP] ";
                sql += " ,[nPortSMTP] ";
                sql += " ,[cNutzernameSMTP]";
                sql += " ,[dbo].[tEmailEinstellung].[cAbsender],";
                sql += "  cPasswort,cSubject,nType,cText,cHTML,nHTML,dbo.tEmailEinstellung.kFirma , dbo.tEmailEinstellung.cBCC,dbo.tEmailEinstellung.nSecurity,eazybusiness.dbo.belmefenEmailEinstellung.cAbsender as belmefenAbsender,ISNULL(eazybusiness.dbo.belmefenEmailEinstellung.cBCC,dbo.tEmailEinstellung.cBCC) as bCC,[cEigenerSMTP],[cEigenerPort],[cEigenerUser],[cEigenerSSLType]";
                sql += " FROM [dbo].[tEMailEinstellung] left join eazybusiness.dbo.belmefenEmailEinstellung on [dbo].[tEMailEinstellung].kEMailEinstellungen = eazybusiness.dbo.belmefenEmailEinstellung.kEMailEinstellungen ";
                sql += "where  eazybusiness.dbo.belmefenEmailEinstellung.kMandant = " + mandID.ToString();
                SqlConnection cnn = new SqlConnection(dbconn.stringbuilder());
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                cnn.Open();
                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    belmefenEmailclass g = new belmefenEmailclass();
                    // SSL is true when nSecurity is above zero; SSLtype keeps the raw number.
                    if (Convert.ToInt32(rdr[12].ToString()) > 0)
                        g.SSL = true;
                    else
                        g.SSL = false;

                    g.SSLtype = Convert.ToInt32(rdr[12].ToString());
                    // When nType is "0" the tEmailEinstellung server is used. Any other value
                    // takes server, port, user and SSL settings from the cEigener columns and
                    // overrides the nSecurity result. An empty cEigenerSSLType makes
                    // Convert.ToInt32 throw, which ends the loop through the catch.
                    if ( rdr[6].ToString() == "0" ) {
                        g.cServer = rdr[0].ToString();
                        g.cPort = rdr[1].ToString();
                        g.cUser = rdr[2].ToString();
                    } else
                    {
                        if (Convert.ToInt32(rdr[18].ToString()) > 0)
                            g.SSL = true;
                        else
                            g.SSL = false;

                        g.SSLtype = Convert.ToInt32(rdr[18].ToString());

                        g.cServer = rdr[15].ToString();
                        g.cPort = rdr[16].ToString();
                        g.cUser = rdr[17].ToString();
                    }


                    // The sender from the belmefen table wins when it is longer than 3 characters;
                    // otherwise the tEmailEinstellung sender is used.
                    if (rdr[13].ToString().Length > 3)
                        g.cAbsender = rdr[13].ToString();
                    else
                        g.cAbsender = rdr[3].ToString();
                    
                    g.cPasswort = Core.DecryptMessage(rdr[4].ToString(),"ENCRYPTION_KEY_PLACEHOLDER");
                    g.cSubject = rdr[5].ToString();
                    g.nType = rdr[6].ToString();
                    g.cText = rdr[7].ToString();
                    g.cHTML = rdr[8].ToString();
                    g.nHTML = rdr[9].ToString();
                    // valid stays false unless password, server and user are each longer than 3
                    // characters.
                    if (g.cPasswort.Length > 3 && g.cServer.Length > 3 && g.cUser.Length > 3) 
                        g.valid = true;                    
                    // bcc is set only when the value contains both "@" and "."; cBCC always
                    // receives the raw value. bCC is the belmefen BCC, or the tEmailEinstellung
                    // BCC when that is NULL.
                    if (!(!rdr[14].ToString().Contains("@") || !rdr[14].ToString().Contains(".") ))
                        g.bcc = rdr[14].ToString();

                    g.cBCC = rdr[14].ToString();
                    
                    // A second row with the same kFirma makes Add throw, so the remaining rows are
                    // skipped and the exception is logged.
                    belmefenEmailData.Add(rdr[10].ToString(),g);
                }
                rdr.Close();
                cnn.Close();
            }
            catch (Exception e)
            {
                dbconn.logExceptions(e, false, "email" , "0");
            }
        }

        /// <summary>
        /// Rebuilds belmefenLoginData, keyed by kFirma, from dbo.vopfirma for the current mandID.
        /// The dictionary is set to null first, so it stays null if the query fails before the
        /// dictionary is created. Errors are written through insertLogBuch.
        /// </summary>
        public void generatevopLoginData()
        {
            belmefenLoginData = null;
            try
            {
                SqlConnection cnn = new SqlConnection(dbconn.stringbuilder());
                SqlCommand cmd1 = new SqlCommand();

                    cmd1.CommandText = "use eazybusiness  ; SELECT kFirma,iInternID1,iInternID2,cAuthCode,cNameFirma from dbo.vopfirma where kMandant = " + userClass.mandID.ToString();
                
                cmd1.CommandType = CommandType.Text;
                cmd1.Connection = cnn;
                cnn.Open();
                SqlDataReader rdr1 = cmd1.ExecuteReader();
                belmefenLoginClass v = new belmefenLoginClass();
                belmefenLoginData = new Dictionary<string, belmefenLoginClass>();
                while (rdr1.Read()) { 
                    string vPlain = rdr1[3].ToString();
                    // Joins the two intern IDs with a colon; a NULL column gives an empty string,
                    // so 5 and NULL produce "5:".
                    string v2 = (rdr1[1]?.ToString() + ":" + rdr1[2]?.ToString());
                    
                    string kFirma = rdr1[0].ToString();
                    string x = "alt";
                    v = null;
                    v = new belmefenLoginClass();
                    v.authcodeplain = vPlain;
                    // Keeps the plain auth code and its MD5 hash side by side.
                    v.authCode = Core.GetMD5Hash(vPlain);
                    v.user = v2;
                    v.bsid = x;
                    v.internID1 = rdr1[1].ToString();
                    v.kFirma = kFirma;
                    v.internID2 = rdr1[2].ToString();
                    v.NameFirma = rdr1[4].ToString();                    
                    // A duplicate kFirma throws here and ends the loop through the catch.
                    belmefenLoginData.Add(kFirma, v);
                }
            }
            catch (Exception e) {
                dbconn.insertLogBuch("0",userClass.userID, "Authentifizierung", "0", "0", e.ToString(), DateTime.Now.ToString(), "10");
            }
        }
       
            /// <summary>
            /// Defaults are set first: stage keys "0" and levels 1, 2 and 3. They are then
            /// overwritten from the belmefenSettings row, and by tMahnstufe when the new-standard
            /// mode is on. No try/catch here, so failures reach the caller; init shows them in a
            /// MessageBox.
            /// </summary>
            public void getSettings()
        {
            getZahlarten();
            jtlZeKarenz = "0";
            useJTLMahnstufen = false;

            if (Core.neueJTLWawi)
                setMahnstufen();


            JTLkeyMahnung = "0";
            JTLkeyZahlungsErrinerung = "0";
            JTLkeyZahlungsziel = "0";
            bool neueStandard = false;
            JTLstufeZahlungsziel = "1";
            JTLstufeZahlungsErrinerung = "2";
            JTLstufeMahnung = "3";

            // Runs before the settings row is read and does not depend on it.
            JTLMinMahnstufe = dbconn.getSingleSQLResult("use " + mandDB + ";select TOP 1 ISNULL(MIN(nStufe),0) from dbo.tMahnstufe where  kKundengruppe = 0 and kFirma = 0");

            SqlConnection cnn = new SqlConnection(dbconn.stringbuilder());
            SqlCommand cmd = new SqlCommand();
            // TOP 1 with ORDER BY kMandant DESC prefers the tenant's own row over the global row
            // with kMandant 0. For example, with rows for 0 and 3 and mandID 3, row 3 is read.
            // Columns are read by position, so the column order of belmefenSettings matters.
            cmd.CommandText = "use eazybusiness SELECT TOP 1 * from dbo.belmefenSettings where kMandant = " + mandID.ToString() + " OR kMandant = 0 order by kMandant DESC";
            cmd.CommandType = CommandType.Text;
            cmd.Connection = cnn;
            cnn.Open();
            SqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                // With the old Wawi the three deadlines always come from the settings row. With
                // the new Wawi they do so only when column 10 is "0"; otherwise the stage keys in
                // columns 11 to 13 and the grace period in column 14 are read instead.
                if (!Core.neueJTLWawi)
                {
                    FristZahlungsziel = rdr[1].ToString();
                    FristZahlungsErrinerung = rdr[2].ToString();
                    FristMahnung = rdr[3].ToString();
                }

                if (rdr[10].ToString() == "0")
                {
                    FristZahlungsziel = rdr[1].ToString();
                    FristZahlungsErrinerung = rdr[2].ToString();
                    FristMahnung = rdr[3].ToString();
                }
                else
                {
                    if (Core.neueJTLWawi)
                    {
                        neueStandard = true;
                        JTLkeyZahlungsziel = rdr[11].ToString();
                        JTLkeyZahlungsErrinerung = rdr[12].ToString();
                        JTLkeyMahnung = rdr[13].ToString();
                        jtlZeKarenz = rdr[14].ToString();
                    }
                }


            
                if (rdr[5].ToString() == "1")
                    autoSync = "True";
                else
                    autoSync = "False";

                Sperre = rdr[8].ToString();
                sperreAb = rdr[15].ToString();

                if (rdr[4].ToString() == "1")
                    mahnSpeichern = "True";
                else
                    mahnSpeichern = "False";

                sichZahlArt = rdr[6].ToString();

                // Values below 100 are scaled as a share of 600 and then halved: 50 becomes 50 /
                // 100 × 600 / 2 = 150. Values of 100 or more are kept as they are.
                csafe_boniValue = Convert.ToInt32(rdr[9].ToString());
                if (csafe_boniValue < 100)
                {
                    csafe_boniValue = Convert.ToInt32(Math.Round(((((double.Parse(csafe_boniValue.ToString()) / 100) * 600) / 2)), 0));
                }

                if (rdr[7].ToString() == "1")
                    ueberAllInkasso = true;
                else
                    ueberAllInkasso = false;

                // An empty column 16 makes Convert.ToInt32 throw, which aborts getSettings.
                clearLevel = Convert.ToInt32(rdr[16].ToString());
            }
            rdr.Close();

            // A single-row query over the three stored stage keys. For each key, the deadline is
            // grace period plus payment days, and the stage number comes from nStufe. Missing
            // stages fall back to deadlines 10, 14 and 14 and stage numbers 1, 2 and 3.
            if (neueStandard) {
                string sql = "use " + mandDB + " SELECT ISNULL((SELECT ISNULL(nKarenzzeit,0)+ISNULL(nZahlungsfristInTagen,0) from dbo.tMahnstufe  where kMahnstufe = " + JTLkeyZahlungsziel + "),10) as FristZahlungserinnerung,ISNULL((SELECT ISNULL(nKarenzzeit,0)+ISNULL(nZahlungsfristInTagen,0) from dbo.tMahnstufe  where kMahnstufe = " + JTLkeyZahlungsErrinerung + "),14) as FristMahnung,ISNULL((SELECT ISNULL(nKarenzzeit,0)+ISNULL(nZahlungsfristInTagen,0) from dbo.tMahnstufe  where kMahnstufe = " + JTLkeyMahnung + "),14) as FristInkasso , ";
                sql += "ISNULL((SELECT nStufe from dbo.tMahnstufe  where kMahnstufe = " + JTLkeyZahlungsziel + "),1) as nStufeZahlungserr,ISNULL((SELECT nStufe from dbo.tMahnstufe  where kMahnstufe = " + JTLkeyZahlungsErrinerung + "),2) as nStufeMahnung,ISNULL((SELECT nStufe from dbo.tMahnstufe  where kMahnstufe = " + JTLkeyMahnung + "),3) as nStufeInkasso,(SELECT 0 from dbo.tMahnstufe where kMahnstufe = " + JTLkeyZahlungsziel + ") as bevorzugezz,(SELECT ISNULL(nKarenzzeit,0) from dbo.tMahnstufe  where kMahnstufe = " + JTLkeyZahlungsziel + ") asZEKarenz";
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    FristZahlungsziel = rdr[0].ToString();
                    FristZahlungsErrinerung = rdr[1].ToString();
                    FristMahnung = rdr[2].ToString();

                    JTLstufeZahlungsziel = rdr[3].ToString();
                    JTLstufeZahlungsErrinerung = rdr[4].ToString();
                    JTLstufeMahnung = rdr[5].ToString();

                    if (rdr[6].ToString() == "1")
                    {
                        KundeZahlungsziel = true;
                        FristZahlungsziel = rdr[7].ToString();
                    }
                    else
                        KundeZahlungsziel = false;
                    // The JTL stages count as in use once this query returns a row.
                    useJTLMahnstufen = true;
                }
                rdr.Close();

                // Flat fee of each stage with a decimal comma turned into a point, so "2,50"
                // becomes "2.50"; a missing fee gives "0.0".
                JTLgebZahlungsziel = dbconn.getSingleSQLResult("use "+ mandDB + " SELECT ISNULL(fGebuehrPauschal,0.0) from dbo.tMahnstufe where kMahnstufe = "+ JTLkeyZahlungsziel).Replace(',','.');
                JTLgebZahlungsErrinerung = dbconn.getSingleSQLResult("use " + mandDB + " SELECT ISNULL(fGebuehrPauschal,0.0) from dbo.tMahnstufe where kMahnstufe = " + JTLkeyZahlungsErrinerung).Replace(',', '.');
                JTLgebMahnung = dbconn.getSingleSQLResult("use " + mandDB + " SELECT ISNULL(fGebuehrPauschal,0.0) from dbo.tMahnstufe where kMahnstufe = " + JTLkeyMahnung).Replace(',', '.');
            }

            cnn.Close();
            if (!demoLogin)
                getPlugins();
            // Errors from externDLLInit are shown but do not stop the remaining loading steps.
            export.setDLLdata();
            try
            {
                Core.externDLL.externDLLInit();
            }catch (Exception e){
                MessageBox.Show(e.ToString());
            }

            // setMahnstufen sets useJTLMahnstufen to false when it fails, which can undo the true
            // value set above.
            if (Core.neueJTLWawi)
                setMahnstufen();

            setZahlarten();
            generatevopLoginData();
            generateEmailData();
            kundenGruppenMandant = dbconn.getSQLResults("use " + mandDB + " select * from dbo.tKundenGruppe",false);
            // Built last, so the snapshot holds every value loaded above.
            user = new Config();
        }
     

        /// <summary>
        /// Fills fZahlarten with columns Name and key (int) from tZahlungsart. Errors are
        /// swallowed, leaving fZahlarten null or partly filled.
        /// </summary>
        public void setZahlarten() {
            try
            {
                fZahlarten = null;
                SqlConnection cnn = new SqlConnection(dbconn.stringbuilder());
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "use " + mandDB + " ;SELECT cName,kZahlungsart from dbo.tZahlungsart";
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                cnn.Open();
                fZahlarten = new DataTable();
                fZahlarten.Columns.Add("Name", typeof(string));
                fZahlarten.Columns.Add("key", typeof(int));
                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    fZahlarten.Rows.Add(new object[]{rdr.GetValue(0),rdr.GetValue(1)});
                }
                rdr.Close();
                cnn.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Loads the stages with kFirma 0. fristtage is grace period plus payment days, so 5 and 14
        /// give "19". On failure the error is logged and useJTLMahnstufen is set to false.
        /// </summary>
        public void setMahnstufen() {
            try
            {
                MahnstufenJTL = null;
                MahnstufenJTL = new List<mahnstufen>();
                SqlConnection cnn = new SqlConnection(dbconn.stringbuilder());
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "use " + mandDB + " ;SELECT cName,kMahnstufe,nStufe,(ISNULL(nKarenzzeit,0)+ISNULL(nZahlungsfristInTagen,0)) as fristTage from dbo.tMahnstufe where kFirma = 0 ";
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                cnn.Open();
                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    mahnstufen m = new mahnstufen();
                    m.kMahnstufe = rdr[1].ToString();
                    m.nStufe = rdr[2].ToString();
                    m.Name = rdr[0].ToString();
                    m.fristtage = rdr[3].ToString();
                    MahnstufenJTL.Add(m);
                }
                rdr.Close();
                cnn.Close();
            }
            catch (Exception e) {
                dbconn.insertLogBuch("0", userClass.userID, "Mahnstufen abrufen", "0", "0", e.ToString(), DateTime.Now.ToString(), "10");
                useJTLMahnstufen = false;
            }
        }

        /// <summary>
        /// Builds whereZahlart from the second column of belmefenSelectedPayment for this tenant.
        /// With selected keys 2 and 7 the result is "( kZahlungsArt = 0 OR … = 2 OR … = 7 )", and 0
        /// is always included. Substring drops the trailing "OR ". With no rows the result is " 1=1
        /// ", which filters nothing. On an exception whereZahlart keeps its previous value.
        /// </summary>
        public void getZahlarten() {
            try
            {
                string vStrb = " ( ";
                SqlConnection cnn = new SqlConnection(dbconn.stringbuilder());
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "use eazybusiness; SELECT *  FROM [eazybusiness].[dbo].[belmefenSelectedPayment] where kMandant =  " + userClass.mandID.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                cnn.Open();
                SqlDataReader rdr = cmd.ExecuteReader();
                int vEmptyItems = 0;
                vStrb += " dbo.tbestellung.kZahlungsArt = 0 OR ";
                while (rdr.Read()) {
                    vStrb += " dbo.tbestellung.kZahlungsArt = " + rdr[1]?.ToString() + " OR "; 
                    vEmptyItems++;
                }
                if (vEmptyItems < 1)
                    vStrb = " 1=1 ";
                else {
                    vStrb = vStrb.Substring(0,vStrb.Length-3);
                    vStrb += " ) ";
                }
                rdr.Close();
                cnn.Close();
                whereZahlart = vStrb;
            }
            catch (Exception) {

            }

        }
    }

    /// <summary>
    /// All values are kept as strings, as read from tMahnstufe.
    /// </summary>
    public class mahnstufen {
        public string kMahnstufe { get; set; }
        public string Name { get; set; }
        public string nStufe { get; set; }
        public string fristtage { get; set; }

    }

    public class belmefenLoginClass {
        public string kFirma { get; set; }
        public string user { get; set; }
        public string authcodeplain;
        public string authCode { get; set; }
        public string bsid { get; set; }
        public string internID1 { get; set; }
        public string internID2 { get; set; }
        public string NameFirma { get; set; }
    }

    public class belmefenEmailclass{
        /// <summary>
        /// cBCC is the raw BCC value; bcc is set only when that value contains "@" and ".".
        /// </summary>
        public string cBCC;
        public string bcc { get; set; }
        public string cServer { get; set; }
        public string kFirma { get; set; }
        public string nType { get; set; }
        public string kEMailEinstellungen { get; set; }
        public string cPasswort { get; set; }
        public string cSubject { get; set; }
        public string cText { get; set; }
        public string nHTML { get; set; }
        public string cHTML { get; set; }
        public string cHost { get; set; }
        public string cUser { get; set; }
        public string cPort { get; set; }
        public string cAbsender { get; set; }
        public bool valid { get; set; }
        public bool SSL { get; set; }
        public int SSLtype { get; set; }
    }
}
