/*
 * Keeps a static in-memory list of the users stored in UserDat7.udb in the ALFNETDIR directory and
 * the helpers that read and change that file. Fill rebuilds the list through OpenUserDb, tracks
 * the highest UserID for NextDbName and NextIniName, and keeps at most one user marked active.
 * SetAktiv writes the active flag to the file and to the loaded objects, and Delete removes a row
 * and then calls Fill again. FillWechselList copies from the loaded list, and Exists, UserById and
 * UserByName search only that list, so each of them reflects the last Fill. Errors are shown in a
 * MessageBox and not passed on to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MessageBox = System.Windows.Forms.MessageBox;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using System.IO;


namespace Mibelix.Banco.Login
{
    internal static class UserList
    { 
        /// <summary>
        /// Rebuilt by Fill. Items returns this same instance, so a caller that changes it changes
        /// the cache.
        /// </summary>
        static private List<UserData> mList = new List<UserData>();
        /// <summary>
        /// Holds the inactive users from mList and is rebuilt only by FillWechselList. Clear leaves
        /// it as it is.
        /// </summary>
        static private List<UserData> mWechselList = new List<UserData>();
        /// <summary>
        /// Highest UserID seen by the last Fill, reset to 0 by Clear; the next user's file numbers
        /// are based on it.
        /// </summary>
        static int mMaxID = 0;
        static UserData mActiveUser;
        /// <summary>
        /// Set by the wizard pages to NextDbName before a backup restore, so later pages can find
        /// the restored file.
        /// </summary>
        static string mDbFileBackup;

        static public UserData ActiveUser 
        {
            get { return mActiveUser; }
            set { mActiveUser = value; }
        }

        static public List<UserData> Items
        {
            get { return mList; }
        }

        static public List<UserData> WechselList
        {
            get { return mWechselList; }
        }

        static public string DbFileBackup 
        {
            get { return mDbFileBackup; }
            set { mDbFileBackup = value; }
        }

        static public void Clear ( ) 
        {
            // Resets the cache, the highest ID and the active user together. WechselList and
            // DbFileBackup keep their values.
            mMaxID = 0;
            mList.Clear();
            ActiveUser = null;
        }


        /// <summary>
        /// UserDat7.udb row mit UserID loeschen (Tabelle auch neu fuellen)
        //  !!! Der Phyisiche Ort der des User-Verzeichnisses wird nicht geloescht!
        /// </summary>
        static public void Delete(int UserId)
        {
            try
            {
                Connection conn = null;
                if (OpenUserDb(ref conn))
                {
                    // UserId is an int, so the text becomes a plain number. Fill runs only after
                    // the connection is closed, so the cache, mMaxID and ActiveUser then match the
                    // file. If OpenUserDb fails, nothing is deleted and OpenUserDb has already
                    // shown its own message.
                    conn.Execute("DELETE FROM UserDaten WHERE UserID = " + UserId.ToString());
                    conn.Close();
                    Fill();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Benutzer löschen");
            }
        }

        static public bool Exists(string Name)
        {
            // The match is exact and case-sensitive against names that Fill trimmed, so a name
            // with leading or trailing spaces is not found.
            UserData u = mList.Where(user => user.UserName == Name).FirstOrDefault();
            if (u == null) return false;
            else return true;
        }

        /// <summary>
        /// UserDat7.udb in mList einlessen
        /// </summary>
        static public void Fill()
        {
            try
            {
                Procs.DoLog("Fill Userlist");

                // Becomes true at the first row marked Aktiv, so that later active rows can be
                // reset.
                bool doneAktiv = false;

                Clear();

                Connection conn = null;

                if (OpenUserDb(ref conn))
                {
                    // With this permission all users are loaded, sorted by name. Without it the
                    // rows are sorted by UserID and the loop stops after the first one, so only
                    // the user with the lowest ID is loaded.
                    bool AllowedAllUsers = MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.GETUSERINFO, false);

                    string dir = MibelixOption.GetSetting(MibelixOption.mibelixSettings.DATAPATH);

                    RecordSet rs = null;

                    if (AllowedAllUsers)
                        rs = new RecordSet("SELECT * FROM UserDaten ORDER BY Name", conn);
                    else
                        rs = new RecordSet("SELECT * FROM UserDaten ORDER BY UserID", conn);

                    rs.MoveFirst();
                    while (!rs.EOF)
                    {
                        UserData user = new UserData();

                        user.UserID = rs.GetLong("UserID");
                        user.UserName = rs.GetValue("Name").Trim();

                        user.DbPath = MibelixOption.GetFullPath(dir, rs.GetValue("Pfad"));

                        user.Aktiv = rs.GetBool("Aktiv");
                        if (user.Aktiv)
                        {
                            // A second active row is cleared both in the file and in memory.
                            // Example: if "Anna" and "Max" are both active, in name order Anna
                            // stays active and Max's row is rewritten with Aktiv false.
                            if (doneAktiv)
                            {
                                rs.SetBool("Aktiv", false);
                                rs.Update();
                                user.Aktiv = false;
                            }
                            else
                            {
                                doneAktiv = true;
                                ActiveUser = user;
                            }
                        }

                        user.IniFile = MibelixOption.GetFullPath(dir, rs.GetValue("IniDatei"));

                        if (Procs.IsSqliteDB(user.DbPath))
                        {
                            user.ADO = false;
                        }
                        else
                        {
                            user.ADO = true;
                        }

                        // Type 0 users are unrestricted and get the fixed admin rights text; every
                        // other type is restricted.
                        if (rs.GetLong("Benutzertyp") == 0)
                        {
                            user.Eingeschr = false;

                            user.Rechte = "Mibelix-BanCo-Rights:240" + "@BanCoAdmin";
                        }
                        else
                        {
                            user.Eingeschr = true;
                        }

                        mList.Add(user);

                        // Example: IDs read as 1, 4, 2 leave mMaxID at 4, so NextDbName ends in
                        // HbDat005.alfdb7.
                        if (user.UserID > mMaxID) mMaxID = user.UserID;

                        Procs.DoLog(user.UserID.ToString().PadLeft(3) + " : " + user.UserName + " " + user.DbPath);
                        user = null;

                        // Stops after the first row, which is the only user loaded in this mode.
                        if (!AllowedAllUsers)
                            break;
                                
                        rs.MoveNext();
                    }
                    rs.Close();
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "FillUser");
            }
        }


        /// <summary>
        /// WechselList aus UserList füllen
        /// </summary>
        static public void FillWechselList ( ) 
        {
            try 
            {
                mWechselList.Clear();
                foreach (UserData user in mList)
                {        
                    if (!user.Aktiv) mWechselList.Add(user);
                }
            }
            catch (Exception ex) 
            {
                MessageBox.Show(ex.Message, "FillWechselList");
            }
        }

        static public int MaxID
        {
            get { return mMaxID; }
        }

        static public string NextDbName
        {
            // The DBPATH setting is joined directly with the name, so it must already end in a
            // path separator. PadLeft only pads: mMaxID 4 gives 005, and 999 gives 1000.
            get { return MibelixOption.GetSetting(MibelixOption.mibelixSettings.DBPATH) + "HbDat" + (mMaxID + 1).ToString().PadLeft(3, '0') + ".alfdb7"; }
        }

        static public string NextIniName
        {
            // Uses the same number as NextDbName, so a new user's database and ini file share it.
            get { return MibelixOption.GetSetting(MibelixOption.mibelixSettings.DBPATH) + "BanCoUser" + (mMaxID + 1).ToString().PadLeft(3, '0') + ".aop7"; }
        }

        /// <summary>
        /// Neuen aktiven User im MibelixNet Dir in UserDat7.udb einragen
        /// </summary>
        static public void SetAktiv(UserData user)
        {
            try
            {
                // Opens the file directly and not through OpenUserDb, so the template UserDat7.new
                // is not copied here.
                string dbfile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.ALFNETDIR) + "UserDat7.udb";
                Connection conn = new Connection(dbfile, Connection.DBPasswort);
                RecordSet rs = new RecordSet("SELECT * FROM UserDaten", conn);
                rs.MoveFirst();
                while (!rs.EOF)
                {
                    // The chosen user's row is set active and every other active row is cleared,
                    // so only one row is left active.
                    if (user.UserID == rs.GetLong("UserID"))
                    {
                        rs.SetBool("Aktiv", true);
                    }
                    else
                        if (rs.GetBool("Aktiv"))
                        {
                            rs.SetBool("Aktiv", false);
                        }
                    rs.MoveNext();
                }
                rs.Update();
                rs.Close();
                conn.Close();

                // Every loaded user is cleared, and so is ActiveUser, because it can be an object
                // that is no longer in mList after a refill. The given user is then made active
                // even if it is not in the list.
                foreach (UserData u in mList)
                {
                    u.Aktiv = false;
                }
                if (ActiveUser != null) ActiveUser.Aktiv = false; 
                user.Aktiv = true;
                ActiveUser = user;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "MibelixLogin.SetAktiv");
            }
        }

        /// <summary>
        /// UserDat mit UserId holen
        /// </summary>
        static public UserData UserById(int UserId)
        {
            // Returns the first cached user with this ID, or null if there is none.
            UserData user = mList.Where(u => u.UserID == UserId).FirstOrDefault();
            return user;
        }
        
        /// <summary>
        /// UserDat mit Name holen
        /// </summary>
        static public UserData UserByName(string Name)
        {
            // Returns the first cached user with exactly this name, or null if there is none.
            UserData user = mList.Where(u => u.UserName == Name).FirstOrDefault();
            return user;
        }

        /// <summary>
        /// Gives back an open connection through conn and returns true, or shows a message and
        /// returns false and leaves conn unchanged. The caller must close a connection it receives.
        /// </summary>
        static internal bool OpenUserDb(ref Connection conn)
        {
            try
            {

                string dbfile = MibelixOption.GetSetting(MibelixOption.mibelixSettings.ALFNETDIR) + "UserDat7.udb";

                // On first use the file is made by copying the template UserDat7.new from
                // PROGPATH.
                if (!File.Exists(dbfile))
                {
                    string dbnew = MibelixOption.GetSetting(MibelixOption.mibelixSettings.PROGPATH) + "UserDat7.new";
                    if (File.Exists(dbnew))
                    {
                        File.Copy(dbnew, dbfile);
                    }
                    else
                    {
                        MessageBox.Show("Fehler: Datei " + dbnew + " nicht gefunden.", "OpenUserDb");
                    }
                }

                // Checked again, because the copy is skipped when the template is missing.
                if (File.Exists(dbfile))
                {
                    conn = new Connection(dbfile, Connection.DBPasswort);
                    return true;
                }

                MessageBox.Show("Fehler: Datei " + dbfile + " nicht gefunden.", "OpenUserDb");
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "OpenUserDb");
                return false;
            }
        }

    }

}
