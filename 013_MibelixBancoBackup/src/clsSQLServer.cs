/*
 * Helpers for SQL Server backup and restore, all running on the shared connection
 * Global.gDBSQLServer, which callers must open first. The server generation is read from the
 * prefix of the connection's ServerVersion string. It selects either the catalog views
 * sys.backup_devices and sys.database_files or the older master.dbo.sysdevices and dbo.sysfiles,
 * and an unrecognised version makes the lookups return false, "" or an empty list. Backups are
 * named backup devices: listed and checked by name, written by a BACKUP DATABASE command built
 * here, and dropped together with their file. Every method except CheckOpenConnections swallows
 * exceptions and returns an empty or false result.
 */
using System;
using Mibelix.Banco.Option;
using Mibelix.Banco.Db;
using System.Windows;
using System.IO;
using System.Collections.Generic;

namespace Mibelix.Banco.Backup
{
    public static class clsSQLServer
    {

        #region private Functions
        /// <summary>
        /// Each check reads the version string again and compares its leading digits, e.g.
        /// "13.0.5026.0" starts with "13"; the two-digit prefixes are tested separately from the
        /// one-digit ones.
        /// </summary>
        private static bool isMSSql2000()
        {
            return getServerData().StartsWith("8");
        }
        private static bool isMsSql2005()
        {
            return getServerData().StartsWith("9");
        }
        private static bool isMsSql2008()
        {
            return getServerData().StartsWith("10");
        }
        private static bool isMsSql2012()
        {
            return getServerData().StartsWith("11");
        }
        private static bool isMsSql2014()
        {
            return getServerData().StartsWith("12");
        }
        private static bool isMsSql2016()
        {
            return getServerData().StartsWith("13");
        }
        private static bool isMsSql2017()
        {
            return getServerData().StartsWith("14");
        }
        private static bool isMsSql2019()
        {
            return getServerData().StartsWith("15");
        }
        private static string getServerData()
        {
            // ServerVersion of the underlying connection, in major.minor.build form.
            return Global.gDBSQLServer.conserver.ServerVersion;
        }
        #endregion
        #region public Functions
        /// <summary>
        /// Gibt es diesen Backupnamen schon?
        /// </summary>
        /// <param name="backupname"></param>
        /// <returns></returns>
        public static bool BackupAlreadyExists(String backupname)
        {
            RecordSet rsTemp = new RecordSet();
            string sqlstring = "";
            // Quotes are doubled so the name fits inside the SQL string literal; a null name
            // becomes "".
            string sName = (backupname ?? "").Replace("'", "''");

            try
            {
                if (isMsSql2005() || isMsSql2008() || isMsSql2012() || isMsSql2014() || isMsSql2016() || isMsSql2017() || isMsSql2019())
                    sqlstring = "SELECT [name] FROM sys.backup_devices WHERE [name] = '" + sName + "'";
                else if (isMSSql2000())
                    sqlstring = "SELECT [name] FROM master.dbo.sysdevices WHERE [name] = '" + sName + "'";
                else
                    return false;

               
                rsTemp = new RecordSet(sqlstring, Global.gDBSQLServer);
                rsTemp.MoveFirst();

                // Returns true only when a device of exactly that name exists; any error gives
                // false.
                if (!rsTemp.EOF)
                    return true;

            }
            catch { }
            rsTemp.Close();
            return false;
        }


        /// <summary>
        /// Backuppfad abfragen. Muss mit Datenverzeichnis der SQLServer-Datenbank identisch sein.
        /// </summary>
        /// <returns>Pfad als String</returns>
        public static String GetBackupPath()
        {
            // Takes the first file of the current database and goes up two folder levels, e.g.
            // C:\SQL\DATA\banco.mdf gives C:\SQL\DATA and then C:\SQL. It then lists that folder's
            // subfolders on the server and returns C:\SQL\Backup\ if one is named backup.
            // Otherwise, or on any error, it returns "".
            RecordSet rsTemp = new RecordSet();
            string sqlstring = "";
            string fileName = "";
            string backupPath = "";

            try
            {
                if (isMsSql2005() || isMsSql2008() || isMsSql2012() || isMsSql2014() || isMsSql2016() || isMsSql2017() || isMsSql2019())
                    sqlstring = "SELECT physical_name FROM sys.database_files";
                else if (isMSSql2000())
                    sqlstring = "SELECT filename FROM dbo.sysfiles";
                else
                    return "";

                rsTemp = new RecordSet(sqlstring, Global.gDBSQLServer);
                rsTemp.MoveFirst();
                if (rsTemp.EOF) return "";

                if (isMSSql2000())
                    fileName = rsTemp.GetValue("filename");
                else
                    fileName = rsTemp.GetValue("physical_name");


                fileName = Path.GetDirectoryName(fileName);
                int pos = fileName.LastIndexOf(@"\");
                // A directory without a backslash makes pos -1 and Substring throw, which the
                // catch turns into "".
                fileName = fileName.Substring(0, pos);

                if (isMSSql2000())
                    sqlstring = "EXEC master.dbo.xp_dirtree '" + fileName.Replace("'", "''") + "'";
                else
                    sqlstring = "EXEC xp_subdirs '" + fileName.Replace("'", "''") + "'";

                rsTemp.Close();
                rsTemp = new RecordSet(sqlstring, Global.gDBSQLServer);
                rsTemp.MoveFirst();
                while (!rsTemp.EOF)
                {
                    // The match ignores case, but the returned path keeps the folder's own
                    // spelling.
                    if (rsTemp.GetValue("subdirectory").ToLower() == "backup")
                    {
                        backupPath = fileName + @"\" + rsTemp.GetValue("subdirectory") + @"\";
                        break;
                    }
                    rsTemp.MoveNext();
                }
            }
            catch { }
            rsTemp.Close();
            return backupPath;

        }

        /// <summary>
        /// BackupCommand erstellen
        /// für SQL-Server 2000 wird auch ein Backup-Manager erzeugt.
        /// </summary>
        /// <param name="sDBName">Name der DB</param>
        /// <param name="sDBSichern">Name der Sicherung, für SQL 2000 muss ein vorhandener Manager sein</param>
        /// <returns></returns>
        public static String GetBackupCommand(String sDBName, String sDBSichern)
        {
            try
            {
                // ] is doubled so each name stays one bracketed identifier.
                string sName = (sDBName ?? "").Replace("]", "]]");
                string sSichern = (sDBSichern ?? "").Replace("]", "]]");
                // WITH INIT overwrites earlier backup sets on the device, e.g. ("Banco", "Sich_1")
                // gives BACKUP DATABASE [Banco] TO [Sich_1] WITH INIT; the older server form also
                // names the backup set after the device.
                if (isMsSql2005() || isMsSql2008() || isMsSql2012() || isMsSql2014() || isMsSql2016() || isMsSql2017() || isMsSql2019())
                    return "BACKUP DATABASE [" + sName + "] TO [" + sSichern + "] WITH INIT";
                else if (isMSSql2000())
                    return "BACKUP DATABASE [" + sName + "] TO [" + sSichern + "] WITH INIT, NAME = [" + sSichern + "]";
                else
                    return "";
            }
            catch { return ""; }
        }
        /// <summary>
        /// Alle Backups des SQL-Servers holen
        /// </summary>
        /// <param name="sPrefix">Präfix der Sicherung, sonst werden alle Dateien geholt</param>
        /// <returns></returns>
        public static List<String> GetSQLServerBackups(String sPrefix)
        {
            RecordSet rsTemp = new RecordSet();
            List<string> list = new List<string>();
            string sqlstring = "";
            string sPre = (sPrefix ?? "").Replace("'", "''");

            try
            {
                string sSicherungsPfad = GetBackupPath();
                // Device names starting with the prefix are listed in descending name order; an
                // empty prefix matches all devices, and % or _ in the prefix act as LIKE
                // wildcards.
                if (isMsSql2005() || isMsSql2008() || isMsSql2012() || isMsSql2014() || isMsSql2016() || isMsSql2017() || isMsSql2019())
                    sqlstring = "SELECT * FROM sys.backup_devices WHERE [name] LIKE '" + sPre + "%' ORDER BY [name] DESC";
                else if (isMSSql2000())
                    sqlstring = "SELECT [name] FROM master.dbo.sysdevices WHERE [name] LIKE '" + sPre + "%' ORDER BY [name] DESC";
                else
                    return list;


                rsTemp = new RecordSet(sqlstring, Global.gDBSQLServer);
                rsTemp.MoveFirst();
                while (!rsTemp.EOF)
                {
                    list.Add(rsTemp.GetValue("name"));
                    rsTemp.MoveNext();
                }

            }
            catch { }
            rsTemp.Close();
            return list;
        }

        public static Boolean DeleteSQLServerBackup(string sFile)
        {
            try
            {
                // With 'delfile', sp_dropdevice removes the device and deletes its physical file;
                // any error returns false.
                string sqlstring = "EXEC sp_dropdevice N'" + (sFile ?? "").Replace("'", "''") + "', 'delfile'";
                Global.gDBSQLServer.Execute(sqlstring);
            }
            catch (Exception)
            { return false; }
            return true;
        }
        /// <summary>
        /// Gibt es Verbindungen auf die aktuelle DB?
        /// </summary>
        /// <returns></returns>
        public static Boolean CheckOpenConnections()
        {
            // Without a connection nothing is checked and false is returned; query errors are not
            // caught here and reach the caller.
            if (Global.gDBSQLServer == null) return false;

            // The check runs only when the database path contains ".alfsql7" after its first
            // character; any other path returns false.
            if (Global.gDBSQLServer.DBPath().IndexOf(".alfsql7") > 0)
            {
                // Connections of this process (the wizard's own, open on this database while it
                // checks) are left out, so only other programs count.
                string sqlstring = "SELECT DB_NAME(dbid) as DBName, COUNT(dbid) as NoOfConnections, loginame as LoginName FROM sys.sysprocesses WHERE dbid > 0 AND hostprocess <> HOST_ID() GROUP BY dbid, loginame";
                RecordSet rsTemp = new RecordSet(sqlstring, Global.gDBSQLServer);
                // The database name is the path's file name without extension, e.g.
                // ...\banco.alfsql7 gives banco, compared case-sensitively with each row; the
                // first match returns true.
                string DBName = Path.GetFileNameWithoutExtension(Global.gDBSQLServer.DBPath());
                rsTemp.MoveFirst();
                while (!rsTemp.EOF)
                {
                    if (rsTemp.GetValue("DBName") == DBName) return true;
                    rsTemp.MoveNext();
                }
            }
            return false;
        }
        #endregion
    }
}
