/*
 * Entry window that prepares the environment and routes the user. The constructor locates the
 * external libraries, checks the minimum installed version and then initializes shared state,
 * closing the window when either check fails. On load it asks for the consent status; if consent
 * exists, it hides itself and opens the own-accounts or third-party window modally. Otherwise the
 * user picks one of them through the radio buttons. Every routing path closes this window once the
 * dialog returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.IO;
using Microsoft.Win32;


namespace TorreDor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The install root with a trailing backslash, or empty when the libraries sit next to the
        /// program; the assembly resolver puts it in front of file names.
        /// </summary>
        string mBanCoPath = "";

        /// <summary>
        /// CheckPath must run first: it registers the assembly resolver and sets the directories
        /// that the Mibelix libraries used by CheckVersion and Init are loaded from.
        /// </summary>
        public MainWindow()
        {
            try
            {
                InitializeComponent();
                if (CheckPath())
                {
                    // Okay

                    if (CheckVersion())
                    {
                        // Runs only after both the path check and the version check succeed.
                        Global.Init();
                    }
                    else
                        this.Close();
                }
                else
                    this.Close();
            }
            catch (Exception ex)
            { 
                MessageBox.Show(ex.Message, "TorreDor");
            }
        }

        private void rbEigene_Checked(object sender, RoutedEventArgs e)
        {
            // Hidden first so only the dialog shows; the Close after ShowDialog returns ends the
            // main window as well.
            this.Hide();
            TorreDor.Eigene EigeneWnd = new Eigene();
            EigeneWnd.ShowDialog();
            this.Close();
        }

        private void rbFremde_Checked(object sender, RoutedEventArgs e)
        {
            this.Hide();
            Fremde FremdeWnd = new Fremde();
            FremdeWnd.ShowDialog();
            this.Close();

        }

        /// <summary>
        /// When the status check throws, the message is shown and the window stays open for a
        /// manual choice. EigeneKonten is tested first, so when both flags are set the own-accounts
        /// window opens.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Global.SendCommDSGCheck())
                {
                    if (Global.EigeneKonten)
                    {
                        this.Hide();
                        EigeneVorhanden EigeneVorhandenWnd = new EigeneVorhanden();
                        EigeneVorhandenWnd.ShowDialog();
                        this.Close();
                    }
                    else
                    {
                        this.Hide();
                        FremdeVorhanden FremdeVorhandenWnd = new FremdeVorhanden();
                        FremdeVorhandenWnd.ShowDialog();
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "TorreDor Load");
            }
        }

        /// <summary>
        /// True if MibelixNetComm.dll sits next to this program; mBanCoPath then stays empty, so
        /// the resolver builds bare file names. Otherwise the install root comes from the registry.
        /// </summary>
        private bool CheckPath()
        {
            try
            {
                // AppDomain-Event, falls der root der Module im Pfad nicht gefunden wird
                AppDomain currentDomain = AppDomain.CurrentDomain;
                // Registered before any Mibelix type is touched, so loads that fail on the normal
                // probe path reach the handler.
                currentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);

                //***************************************************************************
                //  Pfad aus BaseDirectory
                //***************************************************************************

                string s = AppDomain.CurrentDomain.BaseDirectory + "MibelixNetComm.dll";
                if (File.Exists(s))
                    return true;


                //***************************************************************************
                //  Registry
                //***************************************************************************


                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MIBELIX AG\MIBELIX-BanCo7\Path");
                string Pfad = key.GetValue("Root").ToString();
                // Ensures that file names appended later form valid paths under the root.
                if (!Pfad.EndsWith("\\"))
                    Pfad += "\\";

                if (string.IsNullOrEmpty(Pfad))
                {
                    // Default
                    Pfad = AppDomain.CurrentDomain.BaseDirectory;
                }


                if (System.IO.Directory.Exists(Pfad))
                {
                    mBanCoPath = Pfad;
                    // The current directory is also moved to the install root.
                    Directory.SetCurrentDirectory(mBanCoPath);
                    return true;
                }

                MessageBox.Show("MIBELIX-BanCo 7 ist nicht installiert. Die Fernwartung kann deshalb nicht ausgeführt werden.", "Fernwartung");
                return false;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "CheckPath");
                return false;
            }
        }



        private System.Reflection.Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Root zu MibelixNetComm hinzufügen
            String f = "";

            // This test must come before the next one, since a resources name also starts with the
            // plain library name and would otherwise be mapped to the main DLL.
            if (args.Name.StartsWith("MibelixNetComm.resource"))
                return null;

            if (args.Name.StartsWith("MibelixNetComm"))
            {
                f = mBanCoPath + "MibelixNetComm.dll";
            }
            else
            {
                int i = args.Name.IndexOf(",");
                f = mBanCoPath + (i >= 0 ? args.Name.Substring(0, i) : args.Name) + ".dll";
            }

            if (!File.Exists(f))
                return null;
            
            return System.Reflection.Assembly.LoadFrom(f);

        }

        private bool CheckVersion()
        {

            // Prüfung MIBELIX-BanCo-Version
            // 7.4.1

            string s = Mibelix.Banco.Option.MibelixOption.GetSetting(Mibelix.Banco.Option.MibelixOption.mibelixSettings.Version);
            Version v;
            // A parsable string is compared numerically, so "7.10.0" passes even though it sorts
            // below "7.4.1" as text. Otherwise it falls back to a culture-sensitive string
            // comparison; for example "7.5 beta" fails to parse but compares greater than "7.4.1"
            // and passes.
            if (Version.TryParse(s, out v) ? v >= new Version(7, 4, 1) : string.Compare(s, "7.4.1") >= 0)
            {
                // Okay
                return true;
            }
            else
                MessageBox.Show("Um diese Fernwartung nutzen zu können, muss auf Ihrem PC wegen der DSGVO mindestens Version 7.4.1 installiert sein.", "Fernwartung");
                return false;
        }

    }
}
