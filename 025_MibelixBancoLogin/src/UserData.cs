/*
 * Holds one user's record as read from the user database, with a plain get and set property over
 * each private field and ToString returning UserName, so a list that shows these objects shows the
 * names.
 */
namespace Mibelix.Banco.Login
{
    public class UserData
    {


        private int _UserID;
        private string _UserName;
        private string _DbPath;
        private int _DbId;
        private string _IniFile;

        /// <summary>
        /// Set by UserList.Fill to false when the row's Benutzertyp is 0 and to true for any other
        /// value.
        /// </summary>
        private bool _Eingeschr;
        /// <summary>
        /// Set by UserList.Fill to false when Procs.IsSqliteDB reports DbPath as a SQLite database,
        /// otherwise to true.
        /// </summary>
        private bool _ADO;
        /// <summary>
        /// After UserList.Fill, at most one loaded user has this set; UserList.SetAktiv moves it to
        /// the chosen user.
        /// </summary>
        private bool _Aktiv;


        private bool _HasPassword;
        

        private bool _PwdResetAllowed;


        private string _DbMail;

        /// <summary>
        /// Filled only for users with Benutzertyp 0; for every other user Fill leaves it null.
        /// </summary>
        private string _Rechte;


        public override string ToString()
        {
            return UserName;
        }

        public int UserID 
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public string UserName 
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        public string DbPath 
        {
            get { return _DbPath; }
            set { _DbPath = value; }
        }

        public string IniFile
        {
            get { return _IniFile; }
            set { _IniFile = value; }
        }

        public bool Eingeschr
        {
            get { return _Eingeschr; }
            set { _Eingeschr = value; }
        }

        public bool ADO
        {
            get { return _ADO; }
            set { _ADO = value; }
        }

        public bool Aktiv
        {
            get { return _Aktiv; }
            set { _Aktiv = value; }
        }

        public bool HasPassword
        {
            get { return _HasPassword; }
            set { _HasPassword = value; }
        }

        public bool PwdResetAllowed
        {
            get { return _PwdResetAllowed; }
            set { _PwdResetAllowed = value; }
        }



        public int DbId
        {
            get { return _DbId; }
            set { _DbId = value; }
        }

        public string DbMail
        {
            get { return _DbMail; }
            set { _DbMail = value; }
        }

        public string Rechte
        {
            get { return _Rechte; }
            set { _Rechte = value; }
        }

    }


}
