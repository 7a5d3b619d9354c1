using System.Runtime.InteropServices;

namespace Mibelix.Banco.Db
{
    // 26.11.12 - IConHelper.Vacuum dazu
    // 28.05.18 - InsertColumn, GetTables

    ///<summary>
    ///Interface IConHelper
    ///</summary>
    [Guid("ECFCA615-22AD-4D49-B25E-6EB215950D98")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IConHelper
    {
        ///<summary>
        ///Transaktionen
        ///</summary>
        [DispId(0x60030006)]
        void BeginTrans();

        ///<summary>
        ///Transaktionen
        ///</summary>
        [DispId(0x60030007)]
        void CommitTrans();

        ///<summary>
        ///DB Verbindung schließen
        ///</summary>
        [DispId(0x60030001)]
        void Close();

        ///<summary>
        ///liefert den Namen der Datenbank vom Aktuell geöffneten DB-Connection Objekt
        ///</summary>
        [DispId(0x60030002)]
        string DBPath();

        ///<summary>
        ///SQL Server
        ///</summary>
        ///<param name="SQL"></param>
        [DispId(0x60030003)]
        bool Execute(string SQL);

        ///<summary>
        ///eine entleerte DB komprimieren
        ///</summary>
        [DispId(0x60030004)]
        void Komprimieren();

        ///<summary>
        ///change password, Password wird mit SQLITE_HAS_CODEC verwendet
        ///</summary>
        ///<param name="sPassword"></param>
        [DispId(0x60030005)]
        bool ChangePassword(string sPassword);

        ///<summary>
        ///DB-Verbindung öffnen
        ///</summary>
        ///<param name="db"></param>
        ///<param name="password"></param>
        [DispId(0x60030000)]
        void Open(string db, string password);

        ///<summary>
        ///Transaktionen
        ///</summary>
        [DispId(0x60030008)]
        void RollbackTrans();

        ///<summary>
        ///liefert zurück, ob eine DB aktiv ist
        ///</summary>
        [DispId(0x60030009)]
        int State();

        ///<summary>
        ///eine Datei in der Größe sichern
        ///</summary>
        [DispId(0x60030010)]
        bool Vacuum();

        ///<summary>
        ///liefert die Tabellen in der DB
        ///</summary>
        ///<returns></returns>
        [DispId(0x60030011)]
        string GetTables();

        //17.05.18
        ///<summary>
        ///fügt ein Column zwischen die vorhandenen ein
        ///</summary>
        [DispId(0x60030012)]
        bool InsertColumn(string sTable, string sColumn, bool bString = true);
    }
    public enum eDBType
    { // 16.08.08
        Sqlite,
        Access,
        SQL_Server,
        // Namen der Aufrufer für dieselben Werte
        SQLite = Sqlite,
        MSSQLite = Sqlite,
        SQLSERVER = SQL_Server,
        // Firebird wird von Connection nicht geöffnet; der Wert kommt daher nie vor.
        Firebird = 3
    }
    public enum eDbServerType
    {
        MsSqlSrv2000 = 0,
        MsSqlSrv2005 = 0x1,
        MsSqlSrv2008 = 0x2
    }
}
