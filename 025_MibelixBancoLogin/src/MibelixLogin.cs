using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.Login
{
    /// <summary>
    /// Anmeldung an MIBELIX-BanCo über das Benutzerverzeichnis UserDat7.udb: Login zeigt das
    /// Anmelde-Fenster (beim ersten Start den Assistenten für den ersten Benutzer), ChangeUser den
    /// Benutzerwechsel. Der angemeldete Benutzer wird der aktive, seine Einstellungs-Datei und
    /// seine Rechte gelten ab dann für MibelixOption. LoginX, HasPassword, ChangePath und
    /// UserLocal arbeiten ohne Fenster.
    /// </summary>
    [ComVisible(true), Guid("90709304-EDF1-4BFD-9AF1-D5F2CCA03F38")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MibelixLogin : ILoginHelper
    {
        public bool Login(ref int UserID, ref string UserName, ref string DbPath)
        {
            Procs.DoLog("Login");
            UserList.Fill();
            UserData user;
            if (UserList.Items.Count == 0)
            {
                bool bDemo;
                if (!Assistent(out bDemo)) return false;
                // Demo-Daten: angemeldet, aber ohne Benutzer und Datenbank
                if (bDemo)
                {
                    UserID = 0;
                    DbPath = "";
                    return true;
                }
                UserList.Fill();
                user = UserList.UserById(UserList.MaxID);
            }
            else
            {
                user = AktiverUser();
                // Ohne Fenster nur bei automatischer Anmeldung eines Benutzers ohne Passwort
                if (!MibelixOption.GetFlag(MibelixOption.mibelixFlags.mibelixFlgLoginAuto) || Procs.PasswordExists(user))
                    user = Anmeldefenster();
            }
            return Gewaehlt(user, ref UserID, ref UserName, ref DbPath);
        }

        /// <summary>
        /// Die Fenster in eigenen Methoden, damit Login ohne Fenster auch dort läuft, wo es kein
        /// WPF gibt (Mono).
        /// </summary>
        private static bool Assistent(out bool bDemo)
        {
            Wizard wiz = new Wizard(true);
            wiz.ShowDialog();
            bDemo = wiz.DemoDaten;
            return wiz.Result;
        }

        private static UserData Anmeldefenster()
        {
            UserChange dlg = new UserChange(true);
            dlg.ShowDialog();
            return dlg.User;
        }

        /// <summary>
        /// Aufruf von MibelixNetClient: wie LoginX, das Passwort an letzter Stelle.
        /// </summary>
        public bool Login(ref int UserID, ref string UserName, ref string DbPath, ref string Password)
        {
            return LoginX(ref UserID, ref UserName, ref Password, ref DbPath);
        }

        /// <summary>
        /// Anmeldung ohne Fenster: der Benutzer mit diesem Namen (ohne Namen der mit dieser UserID,
        /// ohne beide der aktive), dessen Datenbank da ist und dessen Passwort stimmt.
        /// </summary>
        public bool LoginX(ref int UserID, ref string UserName, ref string Password, ref string DbPath)
        {
            UserList.Fill();
            UserData user = !string.IsNullOrEmpty(UserName) ? UserList.UserByName(UserName) : UserID != 0 ? UserList.UserById(UserID) : AktiverUser();
            if (user == null || !File.Exists(user.DbPath)) return false;
            if (Procs.PasswordExists(user) && !Procs.CheckPassword(ref user, Password)) return false;
            return Anmelden(user, ref UserID, ref UserName, ref DbPath);
        }

        public bool Connect(int hWnd, int Program)
        {
            Procs.DoLog("Connect " + Program);
            return true;
        }

        /// <summary>
        /// Abmelden: die Rechte des Benutzers gelten nicht mehr.
        /// </summary>
        public bool Disconnect()
        {
            MibelixOption.ParseRights(null);
            UserList.Clear();
            return true;
        }

        /// <summary>
        /// Neuer Pfad der Datenbank des Benutzers im Benutzerverzeichnis.
        /// </summary>
        public bool ChangePath(int UserID, string newPath)
        {
            Connection conn = null;
            RecordSet rs = Procs.FindUser(ref conn, UserID);
            if (rs == null) return false;
            rs.SetValue("Pfad", newPath);
            rs.Update();
            rs.Close();
            conn.Close();
            UserList.Fill();
            return true;
        }

        /// <summary>
        /// Benutzer wechseln; modus "Neu": Assistent für einen weiteren Benutzer, "Loeschen": einen
        /// Benutzer löschen (danach ist niemand neu angemeldet), "Demo": aus den Demo-Daten zu
        /// einem der Benutzer, sonst zu einem der anderen Benutzer.
        /// </summary>
        public bool ChangeUser(string modus, ref int UserID, ref string UserName, ref string DbPath)
        {
            UserList.Fill();
            UserData user;
            if (modus == "Neu")
            {
                Wizard wiz = new Wizard(false);
                wiz.ShowDialog();
                if (!wiz.Result) return false;
                UserList.Fill();
                user = UserList.UserById(UserList.MaxID);
            }
            else
            {
                UserChange dlg = new UserChange(modus == "Demo");
                dlg.DeleteUser = modus == "Loeschen";
                dlg.ShowDialog();
                if (dlg.DeleteUser) return dlg.User != null;
                user = dlg.User;
            }
            return Gewaehlt(user, ref UserID, ref UserName, ref DbPath);
        }

        public bool HasPassword(int UserID)
        {
            UserList.Fill();
            UserData user = UserList.UserById(UserID);
            return user != null && Procs.PasswordExists(user);
        }

        public bool ZeigeOptionen(string Funktion)
        {
            return MibelixOption.ShowOptions(Funktion);
        }

        /// <summary>
        /// Name und Datenbank des aktiven Benutzers, ohne Anmeldung.
        /// </summary>
        public bool UserLocal(ref string Modus, ref string Name, ref string Pfad)
        {
            UserList.Fill();
            UserData user = AktiverUser();
            if (user == null) return false;
            Name = user.UserName;
            Pfad = user.DbPath;
            return true;
        }

        private static UserData AktiverUser()
        {
            return UserList.Items.FirstOrDefault(u => u.Aktiv) ?? UserList.Items.FirstOrDefault();
        }

        /// <summary>
        /// Nach der Wahl im Fenster; fehlt die Datenbank, kann sie in DbNotFound gesucht werden.
        /// </summary>
        private static bool Gewaehlt(UserData user, ref int UserID, ref string UserName, ref string DbPath)
        {
            if (user == null) return false;
            if (!File.Exists(user.DbPath) && !DbSuchen(user)) return false;
            return Anmelden(user, ref UserID, ref UserName, ref DbPath);
        }

        private static bool DbSuchen(UserData user)
        {
            DbNotFound dlg = new DbNotFound(false);
            dlg.User = user;
            dlg.ShowDialog();
            return dlg.Result;
        }

        private static bool Anmelden(UserData user, ref int UserID, ref string UserName, ref string DbPath)
        {
            if (!user.Aktiv) UserList.SetAktiv(user);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, user.IniFile);
            MibelixOption.ParseRights(user.Rechte);
            UserID = user.UserID;
            UserName = user.UserName;
            DbPath = user.DbPath;
            Procs.DoLog("Angemeldet: " + user.UserName + " " + user.DbPath);
            return true;
        }
    }
}
