/*
 * Wraps a Banco login. It stores the root folder, and Login makes that folder the process's
 * working directory, runs MibelixLogin and copies the user ID, name and path into the properties.
 */
using System;
using System.IO;

namespace Mibelix.Banco.NetClient
{
    public class clsUser
    {
        private Mibelix.Banco.Login.MibelixLogin login;

        public string UserName { get; set; }
        public string Pfad { get; set; }
        public int UserID { get; set; }

        private bool mbLoggedIn = false;
        private string gsPathBanCoRoot = "";

        public clsUser(string BanCoPath)
        {
            gsPathBanCoRoot = BanCoPath;
        }
        /// <summary>
        /// Passes the current UserID into MibelixLogin.Login by reference. Only on success does it
        /// take back the ID, name and path, and it discards the password output. An exception
        /// returns false, with its message appended to log.
        /// </summary>
        public bool Login(out string log)
        {
            log = "";
            if (mbLoggedIn)
                return true;

            try
            {
                int userid = 0;
                userid = UserID;
                string userName="";
                string pfad="";
                string pwd = "";
                // This changes the working directory for the whole process, not just for this
                // object.
                Directory.SetCurrentDirectory(gsPathBanCoRoot);

                log += " Login Start ";
                login = new Mibelix.Banco.Login.MibelixLogin();
                log += " LoginUser";
                if (login.Login(ref userid, ref userName, ref pfad, ref pwd))
                {
                    UserID = userid;
                    Pfad = pfad;
                    UserName = userName;
                    return true;
                }
                else
                    return false;

            }
            catch (Exception ex)
            {
                log += "\n Fehler: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Uses the login object created by Login, so calling Logout before Login throws
        /// NullReferenceException.
        /// </summary>
        public void Logout()
        {
            login.Disconnect();
        }

    }
}
