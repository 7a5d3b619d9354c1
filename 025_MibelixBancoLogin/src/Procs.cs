using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using MessageBox = System.Windows.Forms.MessageBox;

[assembly: InternalsVisibleTo("Mibelix.Login.Tests")]

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Hilfsfunktionen der Anmeldung. Eine Benutzer-Datenbank hält in der Zeile von Optionen ihr
    /// Passwort (Passwort, leer = keines) und den Namen ihres Benutzers (Benutzer); Benutzer mit
    /// eingeschränkten Rechten stehen in der Tabelle Benutzer, in der Spalte Rechte erst der
    /// Rechte-Text, nach '\0' ihr Passwort. Ohne WPF, damit die Anmeldung auch ohne Fenster läuft.
    /// </summary>
    internal static class Procs
    {
        private static string mCommRegDaten = "";

        /// <summary>
        /// Kopfzeile des Anmelde-Fensters, von CommRegState gesetzt.
        /// </summary>
        public static string CommRegDaten
        {
            get { return mCommRegDaten; }
        }

        /// <summary>
        /// Programmname und Version aus BanCoAll.ini für die Kopfzeile.
        /// </summary>
        public static void CommRegState()
        {
            mCommRegDaten = (MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetBanCoName) + " "
                + MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetVersion)).Trim();
        }

        /// <summary>
        /// Schreibt in MibelixLogin.log im Benutzer-Ordner; Fehler beim Schreiben bleiben ohne Folgen.
        /// </summary>
        public static void DoLog(string Text)
        {
            try
            {
                File.AppendAllText(MibelixOption.GetSetting(MibelixOption.mibelixSettings.LogPath) + "MibelixLogin.log",
                    DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " " + Text + Environment.NewLine);
            }
            catch { }
        }

        /// <summary>
        /// Version-7-Datenbanken (.alfdb7) sind SQLite; ältere (.dat) und SQL-Server-Beschreibungen
        /// (.alfsql7) nicht.
        /// </summary>
        public static bool IsSqliteDB(string DbPath)
        {
            return string.Equals(Path.GetExtension(DbPath ?? ""), ".alfdb7", StringComparison.OrdinalIgnoreCase);
        }

        private static Connection OpenDb(string DbPath)
        {
            return new Connection(DbPath, Connection.DBPasswort, IsSqliteDB(DbPath));
        }

        /// <summary>
        /// Wert aus der Zeile von Optionen; null, wenn die Datenbank fehlt oder nicht zu lesen ist.
        /// </summary>
        private static string Optionen(string DbPath, string Spalte)
        {
            if (!File.Exists(DbPath)) return null;
            Connection db = null;
            try
            {
                db = OpenDb(DbPath);
                RecordSet rs = new RecordSet("SELECT * FROM Optionen", db);
                if (rs.State() != 1) return null;
                string s = rs.EOF ? "" : rs.GetValue(Spalte);
                rs.Close();
                return s;
            }
            catch (Exception ex)
            {
                DoLog("Optionen " + DbPath + ": " + ex.Message);
                return null;
            }
            finally
            {
                if (db != null) db.Close();
            }
        }

        /// <summary>
        /// Rechte und Passwort eines Benutzers mit eingeschränkten Rechten; null, wenn es ihn nicht gibt.
        /// </summary>
        private static string[] Benutzer(string DbPath, string Name)
        {
            if (!File.Exists(DbPath)) return null;
            Connection db = null;
            try
            {
                db = OpenDb(DbPath);
                RecordSet rs = new RecordSet("SELECT * FROM Benutzer", db);
                if (!rs.Find("Name", Name)) return null;
                string[] s = rs.GetValue("Rechte").Split(new[] { '\0' }, 2);
                rs.Close();
                return new[] { s[0], s.Length > 1 ? s[1] : "" };
            }
            catch (Exception ex)
            {
                DoLog("Benutzer " + DbPath + ": " + ex.Message);
                return null;
            }
            finally
            {
                if (db != null) db.Close();
            }
        }

        /// <summary>
        /// Passwort des Benutzers; bei eingeschränkten Rechten das aus Benutzer, dessen Rechte dann
        /// in usr.Rechte stehen. null, wenn es nicht zu lesen ist.
        /// </summary>
        private static string Passwort(UserData usr)
        {
            if (!usr.Eingeschr) return Optionen(usr.DbPath, "Passwort");
            string[] b = Benutzer(usr.DbPath, usr.UserName);
            if (b == null) return null;
            usr.Rechte = b[0];
            return b[1];
        }

        /// <summary>
        /// Auch eine nicht lesbare Datenbank verlangt ein Passwort.
        /// </summary>
        public static bool PasswordExists(UserData usr)
        {
            return Passwort(usr) != "";
        }

        public static bool CheckPassword(ref UserData usr, string Pwd)
        {
            string p = Passwort(usr);
            return p != null && p == (Pwd ?? "");
        }

        public static bool CheckBenutzerPwd(UserData usr, string Pwd)
        {
            string[] b = Benutzer(usr.DbPath, usr.UserName);
            return b != null && b[1] == (Pwd ?? "");
        }

        /// <summary>
        /// Fragt das Passwort ab (in Pwd) und prüft es.
        /// </summary>
        public static bool GetAndCheckPwd(ref UserData usr, ref string Pwd)
        {
            Pwd = MibelixOption.InputBox("Passwort", "Bitte geben Sie das Passwort für die Datenbank\n" + usr.DbPath + "\nein:", true);
            return CheckPassword(ref usr, Pwd);
        }

        /// <summary>
        /// Setzt Passwort und Benutzer-Namen der Datenbank.
        /// </summary>
        public static bool ChangePassword(string DbPath, string Pwd, bool PwdReset, string UserName)
        {
            Connection db = null;
            try
            {
                db = OpenDb(DbPath);
                RecordSet rs = new RecordSet("SELECT * FROM Optionen", db);
                rs.SetValue("Passwort", Pwd);
                rs.SetValue("Benutzer", UserName);
                rs.Update();
                rs.Close();
                DoLog("ChangePassword " + DbPath);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ChangePassword");
                return false;
            }
            finally
            {
                if (db != null) db.Close();
            }
        }

        /// <summary>
        /// Trägt den Benutzer in UserDat7.udb ein; ReadOnly: eingeschränkte Rechte (Benutzertyp 1).
        /// </summary>
        public static bool AddUser(int UserID, string UserName, string DbPath, string IniFile, bool ReadOnly = false)
        {
            Connection conn = null;
            try
            {
                if (!UserList.OpenUserDb(ref conn)) return false;
                RecordSet rs = new RecordSet("SELECT * FROM UserDaten", conn);
                rs.AddNew();
                rs.SetLong("UserID", UserID);
                rs.SetValue("Name", UserName);
                rs.SetValue("Pfad", DbPath);
                rs.SetValue("INIDatei", IniFile);
                rs.SetBool("Aktiv", false);
                rs.SetLong("Benutzertyp", ReadOnly ? 1 : 0);
                rs.Update();
                rs.Close();
                DoLog("AddUser " + UserID + " " + UserName + " " + DbPath);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "AddUser");
                return false;
            }
            finally
            {
                if (conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Übernimmt eine vorhandene Datenbank: ein Passwort muss eingegeben werden; der Benutzer
        /// heißt wie in der Datenbank, ist der Name leer oder schon vergeben, wird nach ihm gefragt.
        /// </summary>
        public static bool CheckPwdAndAddUser(ref UserData user)
        {
            string pwd = "";
            if (PasswordExists(user) && !GetAndCheckPwd(ref user, ref pwd))
            {
                MessageBox.Show("Das eingegebene Passwort ist falsch.", "Passwort");
                return false;
            }
            string name = (Optionen(user.DbPath, "Benutzer") ?? "").Trim();
            if (name == "" || UserList.Exists(name))
                name = MibelixOption.InputBox("Neuer Benutzer", "Bitte geben Sie den Namen des Benutzers ein:", false).Trim();
            if (name == "") return false;
            if (UserList.Exists(name))
            {
                MessageBox.Show("Ein Benutzer mit diesem Namen existiert bereits.", "Neuer Benutzer");
                return false;
            }
            user.UserID = UserList.MaxID + 1;
            user.UserName = name;
            if (string.IsNullOrEmpty(user.IniFile)) user.IniFile = UserList.NextIniName;
            return AddUser(user.UserID, user.UserName, user.DbPath, user.IniFile);
        }

        /// <summary>
        /// Hat die Datenbank Benutzer mit eingeschränkten Rechten?
        /// </summary>
        public static bool SQLHasUser(UserData usr)
        {
            Connection db = null;
            try
            {
                db = OpenDb(usr.DbPath);
                RecordSet rs = new RecordSet("SELECT * FROM Benutzer", db);
                bool res = rs.RecordCount > 0;
                rs.Close();
                return res;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "SQLHasUser");
                return false;
            }
            finally
            {
                if (db != null) db.Close();
            }
        }

        /// <summary>
        /// Namen der Benutzer mit eingeschränkten Rechten in die Liste.
        /// </summary>
        public static void FillBenutzer(string DbPath, IList Items)
        {
            Items.Clear();
            Connection db = null;
            try
            {
                db = OpenDb(DbPath);
                RecordSet rs = new RecordSet("SELECT * FROM Benutzer ORDER BY Name", db);
                while (!rs.EOF)
                {
                    Items.Add(rs.GetValue("Name"));
                    rs.MoveNext();
                }
                rs.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "FillBenutzer");
            }
            finally
            {
                if (db != null) db.Close();
            }
        }

        /// <summary>
        /// Öffnet UserDat7.udb (conn schließt der Aufrufer) und steht auf der Zeile des Benutzers;
        /// null, wenn es ihn nicht gibt.
        /// </summary>
        public static RecordSet FindUser(ref Connection conn, int UserID)
        {
            if (!UserList.OpenUserDb(ref conn)) return null;
            RecordSet rs = new RecordSet("SELECT * FROM UserDaten", conn);
            if (rs.Find("UserID", UserID.ToString())) return rs;
            rs.Close();
            conn.Close();
            return null;
        }
    }
}
