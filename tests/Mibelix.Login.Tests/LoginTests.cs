/*
 * Each test gets fresh folders from TestDaten and its own MibelixLogin, and Dispose logs out
 * before those folders are removed. Most tests first register a user as the wizard would: a copy
 * of the template, a password, and an entry in the register through Procs and UserList. They then
 * log in through LoginX. The tests check results both of the login and of the process-wide
 * MibelixOption state it leaves behind, such as the ini path and rights. Because UserList is
 * reloaded with Fill, each read of NextDbName, MaxID or UserById follows a fresh Fill.
 */
using System.IO;
using Mibelix.Banco.Db;
using Mibelix.Banco.Login;
using Mibelix.Banco.Option;
using Xunit;

namespace Mibelix.Login.Tests
{
    /// <summary>
    /// Anmeldung ohne Fenster (MibelixLogin) über das Benutzerverzeichnis UserDat7.udb, und was
    /// die Seiten des Assistenten über Procs tun.
    /// </summary>
    public class LoginTests : System.IDisposable
    {
        /// <summary>
        /// The constructor points the MibelixOption path settings at new, empty temporary folders,
        /// so the user register of one test never sees another test's users.
        /// </summary>
        private readonly TestDaten mT = new TestDaten();
        private readonly MibelixLogin mLogin = new MibelixLogin();

        public void Dispose()
        {
            // Logging out comes first, so the session no longer refers to the test's database when
            // TestDaten deletes the folders.
            mLogin.Disconnect();
            mT.Dispose();
        }

        /// <summary>
        /// Wie UserDat.NeueDatenbank: Kopie der Vorlage, Passwort setzen, Benutzer eintragen.
        /// </summary>
        private string NeuerBenutzer(string sName, string sPwd)
        {
            // NextDbName, MaxID and NextIniName are read from the register as last filled, so Fill
            // must come first. With an empty register the new database is HbDat001.alfdb7 and the
            // new ID is MaxID + 1 = 1, which the first test asserts.
            UserList.Fill();
            string db = UserList.NextDbName;
            File.Copy(TestDaten.Vorlage, db);
            Assert.True(Procs.ChangePassword(db, sPwd, false, sName));
            Assert.True(Procs.AddUser(UserList.MaxID + 1, sName, db, UserList.NextIniName));
            return db;
        }

        /// <summary>
        /// MibelixLogin.LoginX takes all four values by reference, so the wrapper starts with ID 0
        /// and an empty path and returns what the login wrote into them.
        /// </summary>
        private bool LoginX(string sName, string sPwd, out int id, out string db)
        {
            id = 0;
            db = "";
            return mLogin.LoginX(ref id, ref sName, ref sPwd, ref db);
        }

        [Fact]
        public void NewUser_FromTemplateWithPassword_LogsInAndGetsHisSettingsAndRights()
        {
            string db = NeuerBenutzer("Anna", "geheim");

            Assert.True(File.Exists(mT.Alle + "UserDat7.udb"));
            Assert.Equal(mT.Daten + "HbDat001.alfdb7", db);
            // Both a wrong password and an empty one are refused for a user whose database has a
            // password.
            Assert.False(LoginX("Anna", "falsch", out int id, out string pfad));
            Assert.False(LoginX("Anna", "", out id, out pfad));
            Assert.True(LoginX("Anna", "geheim", out id, out pfad));

            Assert.Equal(1, id);
            Assert.Equal(db, pfad);
            // A successful login also sets the process-wide ini path to the user's option file,
            // BanCoUser001.aop7 for user 1.
            Assert.Equal(mT.Daten + "BanCoUser001.aop7", MibelixOption.GetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei));
            Assert.True(MibelixOption.HasRight(MibelixOption.mibelixRights.mibelixRigAdmin));
            UserList.Fill();
            Assert.True(UserList.UserById(1).Aktiv);

            // Abmelden: die Rechte gelten nicht mehr
            mLogin.Disconnect();
            Assert.False(MibelixOption.HasRight(MibelixOption.mibelixRights.mibelixRigSicht));
        }

        [Fact]
        public void ChangePassword_OldOneIsRefused_NewOneAccepted()
        {
            string db = NeuerBenutzer("Anna", "");
            // With an empty password HasPassword reports false and any password is accepted, as
            // "beliebig" shows.
            Assert.False(mLogin.HasPassword(1));
            Assert.True(LoginX("Anna", "beliebig", out int id, out string pfad));

            // Once a password is set on the database, the empty password that worked before is
            // refused.
            Assert.True(Procs.ChangePassword(db, "neu", false, "Anna"));

            Assert.True(mLogin.HasPassword(1));
            Assert.False(LoginX("Anna", "", out id, out pfad));
            Assert.True(LoginX("Anna", "neu", out id, out pfad));
        }

        [Fact]
        public void LoginWithoutName_TakesTheUserOfTheIdOrTheActiveOne_AndNeedsHisDatabase()
        {
            string db = NeuerBenutzer("Anna", "");
            // An empty name still logs in, as user 1, while a name not in the register is refused.
            Assert.True(LoginX("", "", out int id, out string pfad));
            Assert.Equal(1, id);
            Assert.False(LoginX("Otto", "", out id, out pfad));

            // With the user's database file gone, the same login that worked now fails.
            File.Delete(db);
            Assert.False(LoginX("Anna", "", out id, out pfad));
        }

        [Fact]
        public void RestrictedUser_ChecksThePasswordOfHisRow_AndGetsOnlyHisRights()
        {
            // Datenbank mit Passwort des Administrators und einem Benutzer mit eingeschränkten Rechten
            string db = mT.Datenbank("HbDat001.alfdb7");
            // The database password "admin" belongs to the administrator; the row added below is
            // the user "Kasse" with its own rights text.
            Assert.True(Procs.ChangePassword(db, "admin", false, "Chef"));
            Connection c = new Connection(db, "");
            RecordSet rs = new RecordSet("SELECT * FROM Benutzer", c);
            rs.AddNew();
            rs.SetLong("ID", 1);
            rs.SetValue("Name", "Kasse");
            rs.SetLong("Typ", 1);
            // The rights text holds level 2 and the name, then "kasse1" after a NUL. That is the
            // password CheckBenutzerPwd and LoginX accept for Kasse, while "admin" is refused for
            // this user.
            rs.SetValue("Rechte", "Mibelix-BanCo-Rights:2@Kasse\0kasse1");
            rs.Update();
            c.Close();

            // Seite Users: die Benutzer der Datenbank, Passwort des gewählten, eintragen
            UserData user = new UserData { DbPath = db, UserName = "Kasse" };
            Assert.True(Procs.SQLHasUser(user));
            System.Collections.ArrayList namen = new System.Collections.ArrayList();
            Procs.FillBenutzer(db, namen);
            Assert.Equal(new object[] { "Kasse" }, namen.ToArray());
            Assert.False(Procs.CheckBenutzerPwd(user, "admin"));
            Assert.True(Procs.CheckBenutzerPwd(user, "kasse1"));
            UserList.Fill();
            // This call passes an extra true argument, which the single-user registrations above
            // do not pass.
            Assert.True(Procs.AddUser(UserList.MaxID + 1, "Kasse", db, mT.Daten + "BanCoUser001.aop7", true));

            Assert.False(LoginX("Kasse", "admin", out int id, out string pfad));
            Assert.True(LoginX("Kasse", "kasse1", out id, out pfad));
            // The Kasse login grants the Buch right but not the Admin right.
            Assert.True(MibelixOption.HasRight(MibelixOption.mibelixRights.mibelixRigBuch));
            Assert.False(MibelixOption.HasRight(MibelixOption.mibelixRights.mibelixRigAdmin));
        }

        [Fact]
        public void ExistingDatabaseWithoutPassword_IsRegisteredUnderTheNameItHolds()
        {
            // Seite Pfade: vorhandene Datenbank ohne Benutzer mit eingeschränkten Rechten
            string db = mT.Datenbank("Alt.alfdb7");
            // The template database gets no Benutzer row, only the name in Optionen, which
            // CheckPwdAndAddUser then uses.
            TestDaten.Execute(db, "UPDATE Optionen SET Benutzer = 'Berta'");
            UserList.Fill();
            UserData user = new UserData { DbPath = db };

            // No user row exists, so SQLHasUser is false, and registration takes the name "Berta"
            // from Optionen.
            Assert.False(Procs.SQLHasUser(user));
            Assert.True(Procs.CheckPwdAndAddUser(ref user));

            Assert.Equal("Berta", user.UserName);
            // The register was empty, so the new entry gets the first option file,
            // BanCoUser001.aop7.
            Assert.Equal(mT.Daten + "BanCoUser001.aop7", user.IniFile);
            UserList.Fill();
            Assert.Equal(db, UserList.UserByName("Berta").DbPath);
        }

        [Fact]
        public void ChangePath_StoresTheNewDatabase_UnknownUserIsRefused()
        {
            NeuerBenutzer("Anna", "");
            string neu = mT.Datenbank("Umzug.alfdb7");

            // ChangePath succeeds only for a registered ID. ID 7 does not exist and is refused.
            Assert.True(mLogin.ChangePath(1, neu));
            Assert.False(mLogin.ChangePath(7, neu));

            string modus = "", name = "", pfad = "";
            // UserLocal returns user 1 with the path just stored.
            Assert.True(mLogin.UserLocal(ref modus, ref name, ref pfad));
            Assert.Equal("Anna", name);
            Assert.Equal(neu, pfad);
        }

        [Fact]
        public void WithoutMultiUserLicence_OnlyTheFirstUserOfTheRegisterIsLoaded()
        {
            // Two users are written to the register, but Fill loads only the first. MaxID
            // therefore stays 1, and Bernd cannot log in.
            NeuerBenutzer("Anna", "");
            string db = mT.Datenbank("HbDat002.alfdb7");
            Assert.True(Procs.AddUser(2, "Bernd", db, mT.Daten + "BanCoUser002.aop7"));

            UserList.Fill();

            Assert.Single(UserList.Items);
            Assert.Equal(1, UserList.MaxID);
            Assert.False(LoginX("Bernd", "", out int id, out string pfad));
        }
    }
}
