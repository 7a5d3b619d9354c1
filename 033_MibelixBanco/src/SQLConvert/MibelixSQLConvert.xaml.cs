/*
 * Runs a two-page wizard that converts the open database to SQL Server: the Start page only
 * informs, and the Vorschau page does the work when its Plausi is called. The connection and the
 * outcome are shared through the static Global class, so Global.gDB must be set before conversion
 * runs, and Result reads the value Plausi leaves behind. Plausi first exports to an Access file,
 * then runs an external converter on it, then rewrites certain stored values through a new
 * connection and renames columns on the server.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Mibelix.Banco.SQLConvert
{
    using Mibelix.Banco.Db;
    using Mibelix.Banco.Export;
    using Mibelix.Banco.Option;
    using Mibelix.Banco.Wizard;
    using System.IO;

    public partial class MibelixSQLConvert : Window
    {
        /// <summary>
        /// Both pages are created with the window and closed with it in Window_Closed.
        /// </summary>
        public Vorschau v = new Vorschau();
        public Start s = new Start();

        /// <summary>
        /// Leaves Global.gDB as it is, so a connection must already be set there before the
        /// conversion page runs.
        /// </summary>
        public MibelixSQLConvert()
        {
            InitializeComponent();

            Init();
        }

        public MibelixSQLConvert(string sDBFile)
        {
            InitializeComponent();
            // Opens a new connection to the given file with the shared password and makes it the
            // one the conversion uses.
            Global.gDB = new Mibelix.Banco.Db.Connection(sDBFile, Mibelix.Banco.Db.Connection.DBPasswort);

            Init();
        }

        public MibelixSQLConvert(Mibelix.Banco.Db.Connection db)
        {
            InitializeComponent();
            Global.gDB = db;

            Init();
        }

        public int Result
        {
            // Set to 0 when conversion starts and to 1 only after it has finished successfully.
            get { return Mibelix.Banco.SQLConvert.Global.gResult; }
        }
        public string ResultString
        {
            get { return Mibelix.Banco.SQLConvert.Global.gsResult; }
        }


        // Maus auf den Schließen-Button geklickt
        private void OnWizardCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }
        // Maus auf den weiter-Button geklickt
        private void OnWizardForwardClick(object sender, EventArgs e)
        {
        }
        // maus auf den Übernehmen-Button geklickt
        private void OnWizardFinishClick(object sender, EventArgs e)
        {
            this.Close();
        }
        // das Fenster wird geschlossen
        private void Window_Closed(object sender, EventArgs e)
        {
            v.Close();
            s.Close();
        }
        private void Init()
        {
            wiz.BtnCloseClicked += new EventHandler(OnWizardCloseClick);
            wiz.BtnForwardClicked += new EventHandler(OnWizardForwardClick);
            wiz.BtnFinishClicked += new EventHandler(OnWizardFinishClick);

            // Any exception escaping a handler on this window's dispatcher is shown in a message
            // box and marked handled, so the application keeps running.
            this.Dispatcher.UnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);


            GetPaths();
            // Pages are added in wizard order, Start before Vorschau.
            wiz.AddPage("Start", s, "");
            wiz.AddPage("Vorschau", v, "_Konvertieren");
            // Stored so other code can reach this window through Global.
            Global.gfrm = this;
        }
        private void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string sMessage = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();
            MessageBox.Show(sMessage, "SQL Server Konvertierungs-Assistent", MessageBoxButton.OK, MessageBoxImage.Error);
            e.Handled = true;
        }
        private void GetPaths()
        {
        }

        private delegate void UpdateProgressBarDelegate(System.Windows.DependencyProperty dp, Object value);

    }
    public partial class Vorschau : MibelixWizardPage
    {
        public Vorschau()
        {
            InitializeComponent();
        }
        public Grid GetGrid()
        {
            return grd;
        }
        public override bool OnLoad()
        {
            return true;
        }
        /// <summary>
        /// Wraps the value in double quotes and escapes inner quotes with a backslash, so a path
        /// with spaces stays one argument: a"b becomes "a\"b".
        /// </summary>
        private static string QuoteArgument(string sValue)
        {
            return "\"" + sValue.Replace("\"", "\\\"") + "\"";
        }
        public override bool Plausi()
        {
            try
            {
                Global.gResult = 0;
                // All three files sit beside the source database: for dir\Banco.ext the paths
                // become dir\Banco.mdb, dir\Banco.alfsql7 and dir\AdoExport.log.
                string sMdbPath = Path.GetDirectoryName(Global.gDB.DBPath()) + "\\" + Path.GetFileNameWithoutExtension(Global.gDB.DBPath()) + ".mdb";  
                string sSqlPath = Path.GetDirectoryName(Global.gDB.DBPath()) + "\\" + Path.GetFileNameWithoutExtension(Global.gDB.DBPath()) + ".alfsql7";
                string sLog = Path.GetDirectoryName(Global.gDB.DBPath()) + "\\AdoExport.log";
                int ExitCode = 0;
  
                
                lst.Visibility = Visibility.Visible;
                lst.Items.Add("Ihre Datenbank wird in das Access-Format konvertiert");

                MibelixADOExport adoExport = new MibelixADOExport(Global.gDB, sMdbPath);
                // Runs the export modally, so the next step starts only after that window has
                // closed; any non-empty ResultString counts as failure.
                adoExport.ShowDialog();
                string sError = adoExport.ResultString;

                if (sError != "")
                {
                    lst.Items.Add(sError);
                    return false;
                }



                lst.Items.Add("Die Konvertierung in das Access-Format wurde erfolgreich abgeschlossen");
                lst.Items.Add("Die Access-Datenbank wird auf den SQL-Server übertragen");

                
                
                try
                {

             


                    string sKonPath = Option.MibelixOption.GetSetting(Option.MibelixOption.mibelixSettings.sPathBanco) + "MibelixDbKonverter.exe";
                    System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                    info.FileName = sKonPath;
                    // The converter reads the Access file, writes to the .alfsql7 path that is
                    // later opened as the server connection, and logs to sLog.
                    info.Arguments = "-mdbpath " + QuoteArgument(sMdbPath) + " -dbserverpath " + QuoteArgument(sSqlPath) + " -logpath " + QuoteArgument(sLog);
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(info);

                    // Get process Id.
                    int id = p.Id;

                    // A second handle to the same process is used for waiting; the calling thread
                    // blocks until the converter exits, and the exit code is then read from the
                    // first handle.
                    System.Diagnostics.Process p2 = System.Diagnostics.Process.GetProcessById(id);

                    // Wait until the process passes back an exit code.
                    p2.WaitForExit();
                    ExitCode = p.ExitCode;
                }
                catch (Exception exp)
                {
                    lst.Items.Add(exp.Message); 
                    return false;
                }

                // An exit code of 0 or below means the converter did not finish; only 1 or more
                // lets the conversion continue.
                if(1 > ExitCode)
                {
                    lst.Items.Add("SQL-Konverter wurde abgebrochen");
                    return false;
                }


                lst.Items.Add("Die Übertragung auf den SQL-Server wurde erfolgreich abgeschlossen");
                lst.Items.Add("Die Daten werden auf dem SQL-Server bearbeitet");

                Mibelix.Banco.Db.Connection cn = new Mibelix.Banco.Db.Connection(sSqlPath);
                Mibelix.Banco.Db.RecordSet dt = new Mibelix.Banco.Db.RecordSet("Select * from Daten", cn);
                dt.MoveFirst();
                string sValue = "";
                int nTyp = 0;
                while (!dt.EOF)
                {
                    nTyp = (int)dt.GetLong("Typ");
                    // Only rows with these Typ values are rewritten: in each, § becomes a tab and
                    // # becomes a null character in three columns, and the row is saved before
                    // moving on.
                    if (nTyp == 1 ||
                        nTyp == 2 ||
                        nTyp == 6 ||
                        nTyp == 9 ||
                        nTyp == 109
                        )
                    {
                        sValue = dt.GetValue("Daten");
                        sValue = sValue.Replace('§', '\t');
                        sValue = sValue.Replace('#', '\0');
                        dt.SetValue("Daten", sValue);

                        sValue = dt.GetValue("SQLBefehl");
                        sValue = sValue.Replace('§', '\t');
                        sValue = sValue.Replace('#', '\0');
                        dt.SetValue("SQLBefehl", sValue);

                        sValue = dt.GetValue("Schluessel");
                        sValue = sValue.Replace('§', '\t');
                        sValue = sValue.Replace('#', '\0');
                        dt.SetValue("Schluessel", sValue);

                        dt.Update();
                    }
                    dt.MoveNext();
                }
                dt.Close();

                dt = new Mibelix.Banco.Db.RecordSet("Select * from Benutzer", cn);
                dt.MoveFirst();
                sValue = "";
                nTyp = 0;
                while (!dt.EOF)
                {
                    // Every user row gets the same § and # replacement in its Rechte column.
                    sValue = dt.GetValue("Rechte");
                    sValue = sValue.Replace('§', '\t');
                    sValue = sValue.Replace('#', '\0');
                    dt.SetValue("Rechte", sValue);

                    dt.Update();
                    dt.MoveNext();
                }


                lst.Items.Add("Die Datenbank Spalten werden bearbeitet");

                // Columns are renamed only after the loops above, which still read them by their
                // old names such as SQLBefehl and Schluessel.
                cn.Execute("sp_rename 'dbo.Aufträge.MibelixMemo', 'Memo', 'COLUMN';");
                cn.Execute("sp_rename 'dbo.Aufträge.TANNummer', 'TAN', 'COLUMN'");
                cn.Execute("sp_rename 'dbo.Bankdaten.TANNummer', 'TAN', 'COLUMN'");
                cn.Execute("sp_rename 'dbo.Bestand.MibelixMemo', 'Memo', 'COLUMN';");
                cn.Execute("sp_rename 'dbo.Daten.SQLBefehl', 'SQL', 'COLUMN';");
                cn.Execute("sp_rename 'dbo.Daten.Schluessel', 'Key', 'COLUMN';");
                cn.Execute("sp_rename 'dbo.Empfänger.MibelixMemo', 'Memo', 'COLUMN';");
                cn.Execute("sp_rename 'dbo.Kategorien.Anzahl', 'Count', 'COLUMN';");
                cn.Execute("sp_rename 'dbo.Optionen.Konvert', 'Convert', 'COLUMN';");





            }
            catch (Exception x)
            {
                // Failures outside the converter's own try block land here; they are listed, shown
                // in a message box, and leave gResult at 0.
                lst.Items.Add("Ein Fehler ist aufgetreten:"); 
                lst.Items.Add(x.Message);
                System.Windows.MessageBox.Show(x.Message, "Konvert Datenbank nach SQL-Server");
                return false;
            }
            lst.Items.Add("Konvertierung erfolgreich"); 
            // The source connection is closed only on success.
            Mibelix.Banco.SQLConvert.Global.gDB.Close();
            Mibelix.Banco.SQLConvert.Global.gResult = 1;
            return true;
        }
    }
    public static class Global
    {

        public static Mibelix.Banco.Db.Connection gDB;
        public static MibelixSQLConvert gfrm;

        public static int gResult = 0;
        public static string gsResult = "";
    }
}
