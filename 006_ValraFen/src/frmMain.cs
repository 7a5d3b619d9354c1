/*
 * Lists the DLLs named in a registerConfig.xml and registers or unregisters the checked ones
 * through regasm, regsvr32 and, for network folders, CasPol, running each tool as a hidden child
 * process on a BackgroundWorker. DoFrmLoad handles an optional command-line argument and then
 * calls loadRegAsmAndShowDLLs. That method uses dllsToSearch to read the XML and builds filePaths,
 * listBefehle, isValidNetAssembly and the list box items in one shared index order that every
 * later step relies on. btnRegister_Click picks the mode and starts bgW. Its DoWork hands each
 * checked DLL to a helper that appends command text and tool output to cmdAusgaben and sets
 * fehlerCommandExecute on failure. bgW_RunWorkerCompleted logs that output, shows error or
 * success, writes file versions to the registry only after a clean run, and exits when started
 * from the command line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading;

namespace ValraFen
   {
   public partial class frmMain : Form
      {
      #region Deklaration
      
      /// <summary>
      /// Multi unregisters each checked DLL and then registers it again, Register only registers,
      /// and Unregister only unregisters; the value comes from the command-line argument or from
      /// the modifier keys held when the register button is clicked.
      /// </summary>
      public enum Mode 
        { Register = 0, 
          Unregister = 1, 
          Multi = 2 
      }
      /// <summary>
      /// Set from the drive type of the chosen folder in loadRegAsmAndShowDLLs; Netzwerk adds a
      /// CasPol FullTrust step before registering, and it is also the starting value because it is
      /// 0 and the field is static.
      /// </summary>
      public enum Version 
        { 
          Netzwerk = 0, 
          Einplatz = 1 
      }
      /// <summary>
      /// Chosen at the end of loadRegAsmAndShowDLLs from the loaded DLL paths; only values 0 and 1
      /// make a successful run write file versions to the registry, while value 2 skips that step.
      /// </summary>
      public enum MIBELIXProgramm 
        { 
          OPTIFI = 0, 
          BAS = 1, 
          BANCO = 2 
      }
      /// <summary>
      /// Reassigned by the detection loop only when filePaths has at least one entry; with no DLLs
      /// found it keeps its previous value.
      /// </summary>
      public static MIBELIXProgramm programm;
      /// <summary>
      /// Static, so the value from the last folder load stays until loadRegAsmAndShowDLLs sets it
      /// again; a drive type other than network or fixed leaves it unchanged.
      /// </summary>
      public static Version version;       
      /// <summary>
      /// Startup folder, used as the DLL folder when no pathsettings argument has filled the text
      /// box.
      /// </summary>
      private string programmPfad = Application.StartupPath;
      // DLL Pfade
      public static List<string> filePaths = new List<string>();
      // DLL Befehle
      private string output, outputCasPol;
      /// <summary>
      /// These fields and output/outputCasPol hold only the most recent command's text; each helper
      /// overwrites them before appending the non-empty parts to cmdAusgaben, so they carry nothing
      /// from one command to the next.
      /// </summary>
      private string inputCasPol, fehlerCasPol;
      /// <summary>
      /// Separator appended after every regasm and regsvr32 block so the collected output shows
      /// where each command ends.
      /// </summary>
      private string ende    = "------------------------------------------------------------------------------------";
      private string input, fehler;
      /// <summary>
      /// Set in loadRegAsmAndShowDLLs; pathCasPol is assigned only when the folder counts as
      /// network, and the worker calls setPolicies only in that case.
      /// </summary>
      private string pathRegasm, pathCasPol, fileDestSvr;
      /// <summary>
      /// Reset on each register click and set by any helper whose tool writes to stderr
      /// (registerDLL ignores text containing RA0000), whose regsvr32 run exits with a non-zero
      /// code, or whose process fails to start; bgW_RunWorkerCompleted reads it to choose between
      /// the error and success paths.
      /// </summary>
      private bool fehlerCommandExecute = false;
      /// <summary>
      /// Starts as Multi and is overwritten by DoFrmLoad, dllsToSearch, loadRegAsmAndShowDLLs and
      /// btnRegister_Click; the click sets it last, so its choice is the one the worker uses.
      /// </summary>
      Mode mode = Mode.Multi;
      /// <summary>
      /// Set to true once a non-empty argument reaches DoFrmLoad and never reset; it makes the load
      /// start registration at once, suppresses the success message box and makes the completion
      /// handler exit the application.
      /// </summary>
      private bool IsCommandLine = false;
      /// <summary>
      /// Filled in parallel by the loader, paths and commands, for files whose load failed with an
      /// exception whose Source is mscorlib.
      /// </summary>
      private List<string> dllsAndererLaufzeit = new List<string>();
      private List<string> dllsBefehlAndererLaufzeit = new List<string>();
      /// <summary>
      /// Holds one command per DLL. dllsToSearch first fills it in XML order, and
      /// loadRegAsmAndShowDLLs then replaces it with the entries of the files actually found, so
      /// listBefehle[i] belongs to filePaths[i]. It must be empty before a reload because
      /// dllsToSearch appends to it.
      /// </summary>
      private List<string> listBefehle = new List<string>();
      /// <summary>
      /// Collects the header, command lines, tool output and separators of the current run; it is
      /// cleared at each register click, filled by the worker's helpers and joined into one log
      /// entry on completion.
      /// </summary>
      public static List<string> cmdAusgaben = new List<string>();
      /// <summary>
      /// One flag per filePaths entry, true when its name was added to cbListDlls; the worker and
      /// updateRegistryKey skip entries whose flag is false.
      /// </summary>
      public static bool[] isValidNetAssembly;
      /// <summary>
      /// Get the passed keystroke Combination.
      /// </summary>
      public Keys pressedKeys
      {
         // Compared with == in btnRegister_Click, so only Shift alone or Control alone changes the
         // mode, and Shift+Control matches neither; in GUI runs each click overwrites it with
         // Control.ModifierKeys.
         get;
         set;
      }
      private string commandLineArguments
      {
         // Holds the argument with every leading and trailing '/' and '-' removed, so "/r" becomes
         // "r"; it is matched whole against a, path, r and d and searched for pathsettings.
         get;
         set;
      }
      #endregion Deklaration

      #region Konstruktoren
      /// <summary>
      /// Interactive start: the Load event later runs DoFrmLoad with an empty argument, so the form
      /// loads its DLL list without starting registration.
      /// </summary>
      public frmMain()
         {
         InitializeComponent();
         this.StartPosition = FormStartPosition.CenterScreen;
         }      
      /// <summary>
      /// Command-line start: the form is minimised and hidden, and DoFrmLoad runs inside the
      /// constructor, so with a non-empty argument the list is loaded and registration starts
      /// before the constructor returns.
      /// </summary>
      public frmMain( String arg )
         {         


         InitializeComponent();
         this.WindowState = FormWindowState.Minimized;
         this.Hide();
         this.Visible = false;
         this.StartPosition = FormStartPosition.CenterScreen;

         this.DoFrmLoad( arg );
         }
      #endregion Konstruktoren

      #region eventhandler für frmMain
      /// <summary>
      /// Passes an empty argument, so DoFrmLoad neither reparses arguments nor changes
      /// IsCommandLine.
      /// </summary>
      private void frmMain_Load( object sender, EventArgs e )
         {
         this.DoFrmLoad( "" );
         }

      /// <summary>
      /// Parses the optional argument, restarts the log, sets the title and status, fills the DLL
      /// list and, for command-line runs, triggers registration at once; errors from loading the
      /// list are logged and shown, and any other error is shown as the full exception text.
      /// </summary>
      private void DoFrmLoad( String arg )
         {
         try
            {
            if( !string.IsNullOrEmpty( arg ) )
               {
               this.IsCommandLine = true;

               commandLineArguments = arg.Trim( new char[] { '/', '-' } );
               String dllPath       = "";              

               if( IsCommandLine )
                  {
                  // Only these exact values switch the mode; "path" and any other text leave it at
                  // Multi, and matching is case-sensitive, so "R" does not select Register.
                  switch( commandLineArguments )
                     {
                     case "a":
                        mode = Mode.Multi;
                        break;
                     case "path":
                         mode = Mode.Multi;
                         break;
                     case "r":
                        mode= Mode.Register;
                        break;
                     case "d":
                        mode = Mode.Unregister;
                        break;

                     }
                  // Example: /pathsettings=C:\App\registerConfig.xml is trimmed to
                  // pathsettings=C:\App\registerConfig.xml; removing spaces, pathsettings and =
                  // gives C:\App\registerConfig.xml, and GetDirectoryName puts C:\App into the
                  // text box, which loadRegAsmAndShowDLLs then scans.
                  if (commandLineArguments.Contains("pathsettings"))
                  {
                      mode = Mode.Multi;
                      dllPath = commandLineArguments.Replace("pathsettings", "");
                      dllPath = commandLineArguments.Replace(" ", "");
                      dllPath = dllPath.Replace("pathsettings", "");
                      dllPath = dllPath.Replace("=", "");

                      txtPfadAktuell.Text = Path.GetDirectoryName(dllPath);
                  }
                  }
               }

            // Neues Log für den Durchlauf erstellen.
            logWriter.Path = Path.Combine( Application.StartupPath , @"ValraFen.log" );
            if( File.Exists( logWriter.Path ) )
               {
               File.Delete( logWriter.Path );
               }

            // Endanwender-Version für die Titelleiste im Dialogfenster.
            // Aus den Assemblyattributen auslesen
            this.Text = "ValraFen - " + Assembly.GetExecutingAssembly().GetName().Version;
            #region Log Ausgaben
            // Logs the same assembly version that the title bar shows.
            Log.WriteValue( "Versionssnummer: ", Assembly.GetExecutingAssembly().GetName().Version.ToString() );
            #endregion Log Ausgaben

            // Statusausgabe auf leer.
            this.lblVorgang.Text = "";
            // Wenn kein Pfad übergeben wurde, dann den Startpfad setzen.
            if( string.IsNullOrEmpty( this.txtPfadAktuell.Text ) )
               {
               this.txtPfadAktuell.Text = programmPfad;
               }

            #region Log Ausgaben
            // Because + binds before ??, the fallback covers the whole concatenation, which is
            // never null; the entry shows the startup path even when a pathsettings argument has
            // set the text box.
            Log.WriteValue( "Pfad aktuell: "+programmPfad??"" );
            #endregion Log Ausgaben

            try
               {
                // Must run before the register call below, because it fills cbListDlls, checks
                // every item and sets pathRegasm, fileDestSvr and pathCasPol, which the worker's
                // helpers use.
                this.loadRegAsmAndShowDLLs();

               if( this.IsCommandLine )
                  {
                  // Called with a null sender and null arguments, which the handler does not use;
                  // once the worker ends, the completion handler exits the application.
                  this.btnRegister_Click( null, null );
                  }
               else
                  {
                  #region Log Ausgaben

                  Log.WriteValue( "Tool manuell ohne commandozeilen gestartet." );

                  #endregion Log Ausgaben
                  }
               }
            catch (System.Exception LoadRegAsmAndShowDLLsEx)
               {
               #region Log Ausgaben

               Log.Write( "Fehler frmMain_Load()" );
               Log.Write(LoadRegAsmAndShowDLLsEx.Message );
               Log.Write(LoadRegAsmAndShowDLLsEx.StackTrace );

               // This message box also halts command-line runs until someone confirms it.
               MessageBox.Show(LoadRegAsmAndShowDLLsEx.Message);

               #endregion Log Ausgaben
               }
            }
         catch (System.Exception frmMainDoFrmLoadEx)
            {
                // Catches errors outside the list loading, such as those from the log path or the
                // argument parsing.
                MessageBox.Show(frmMainDoFrmLoadEx.ToString());
            }            
         }
      /// <summary>
      /// Prepares a run: clears the status, requires at least one checked item, resets cmdAusgaben
      /// with a header, chooses the mode and starts bgW; list selection is switched off while the
      /// worker reads the checked states.
      /// </summary>
      private void btnRegister_Click( object sender, EventArgs e )
         {
            Log.WriteValue("Button DLL Registrieren geklickt.");

            if (pictureBox1.Image != null)
            {
                pictureBox1.Image = null;
            }
            lblVorgang.Text = "";
            // The report button and info icon stay disabled until bgW_RunWorkerCompleted enables
            // them again.
            btnShowReport.Enabled = false;
            showInfo.Enabled     = false;

            // Cleared here so that an error from a previous run does not mark this one as failed.
            this.fehlerCommandExecute = false;

            //Prüfung ob checkgelistboxpunkte angewählt sind
            bool atLeastOneChecked = false;
            // The loop only decides whether anything is checked; the worker reads each item's
            // state itself.
            for (int i = 0; i < cbListDlls.Items.Count; i++)
            {
               if (cbListDlls.GetItemCheckState(i) == CheckState.Checked)
                  {
                      atLeastOneChecked = true;
                     }
               }

            //Befehlausgaben clear
            cmdAusgaben.Clear();
            // These four header entries are written even when nothing is checked and no worker
            // starts.
            cmdAusgaben.Add( System.Environment.OSVersion.VersionString );
            cmdAusgaben.Add( System.Environment.NewLine );
            cmdAusgaben.Add( "Datum: "+ System.DateTime.Now.ToString() );
            cmdAusgaben.Add( System.Environment.NewLine ); 


            if( atLeastOneChecked )
               {
               try
                  {

                   this.Cursor = Cursors.WaitCursor;
                   try
                      { 
                       // A missing or failing progress image is only logged, so the run still
                       // starts.
                       pictureBox1.Image = ValraFen.Properties.Resources.progress; 
                      }
                      catch (System.Exception StatusAusgabePictureBox1Exeption)
                      { 
                          Log.Write(StatusAusgabePictureBox1Exeption.Message);
                      }
                  lblVorgang.Text = "Registrierung wird durchgeführt...";
                  btnRegister.Enabled = false;

                    // Starts from Multi so that a mode left by an earlier click does not carry
                    // over; only the branches below change it.
                    this.mode = Mode.Multi;
                  // In command-line runs the argument decides again, and pressedKeys is not read
                  // from the keyboard, so it keeps whatever value it already has.
                  if( this.IsCommandLine )
                     {
                      //Modus je nach Argumentübergabe bestimmen.
                      switch( commandLineArguments )
                        {
                          case "a":
                          this.mode = Mode.Multi;
                          break;
                          case "r":
                          this.mode = Mode.Register;
                          break;
                          case "d":
                          this.mode = Mode.Unregister;
                          break;
                        }
                     }
                        else
                        {
                            // Read at click time, so holding Shift or Control while clicking
                            // chooses the mode.
                            this.pressedKeys = Control.ModifierKeys;
                        }
                  // Checked after the argument switch, so a matching pressedKeys value overrides
                  // the mode taken from the argument.
                  if( this.pressedKeys == Keys.Shift )
                     {
                      this.mode = Mode.Unregister;
                      lblVorgang.Text = "Deregistrierung wird durchgeführt...";
                     }
                  if( this.pressedKeys == Keys.Control )
                     {
                      this.mode = Mode.Register;
                      lblVorgang.Text = "Registrierung wird durchgeführt...";
                     }
                  // Hintergrundprozess für das Registrierungsverfahren starten,
                  // damit die Benutzeroberfläche in dieser Zeit trotzdem bedienbar ist.
                  if( !bgW.IsBusy )
                     {
                      //buttons nicht änderbar machen
                      cbListDlls.SelectionMode = SelectionMode.None;
                      // Returns at once; bgW_DoWork runs on a pool thread, and
                      // bgW_RunWorkerCompleted later restores the buttons, cursor and list
                      // selection.
                      bgW.RunWorkerAsync();
                     }
                  }
               catch (System.Exception BtnRegisterClickEx)
                   { 
                       Log.Write(BtnRegisterClickEx.Message); 
                       Log.Write(BtnRegisterClickEx.StackTrace );
                       MessageBox.Show(BtnRegisterClickEx.StackTrace); 
                   }
               }
            
            // With an empty list no message appears; the cleared status and the header in
            // cmdAusgaben are the only effects.
            if( !atLeastOneChecked && cbListDlls.Items.Count > 0 )
                {
                    MessageBox.Show( "Bitte mindestens eine DLL auswählen.", "DLL auswählen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                }
            }

      /// <summary>
      /// Diese Methode vergibt permanent Berechtigungen für die DLLs auf der lokalen Maschine.
      /// </summary>
      private void setPolicies(string dllName)
      {
          try
          {
              // pathCasPol is only assigned for network folders, and the worker only calls this
              // method in that case.
              if (this.pathCasPol != "")
              {

                  // Quoting keeps a path that contains spaces together as a single -url argument.
                  dllName = "\"" + dllName + "\"";

                  Process cmd = new Process();
                  cmd.StartInfo.FileName = this.pathCasPol;
                  // CasPol switches: -pp off suppresses the confirmation prompt, -machine edits
                  // machine-level policy, and -addgroup All_Code adds a code group under All_Code
                  // with a URL condition for this file and the FullTrust permission set.
                  cmd.StartInfo.Arguments = "-pp off -machine -addgroup All_Code -url " + dllName + " FullTrust";
                  // UseShellExecute must be false for the stream redirection below to be allowed.
                  cmd.StartInfo.UseShellExecute = false;
                  cmd.StartInfo.CreateNoWindow = true;
                  cmd.StartInfo.RedirectStandardOutput = true;
                  cmd.StartInfo.RedirectStandardError = true;
                  cmd.StartInfo.RedirectStandardInput = true;
                  cmd.Start();

                  this.inputCasPol = "- - - - - - - - - SetPolicies - - - - - - - - -" + Environment.NewLine + "Befehl: " + this.pathCasPol + " -pp off -machine -addgroup All_Code -url " + dllName + " FullTrust";
                  // Both streams are read to the end before WaitForExit, so the method blocks
                  // until the tool has finished and closed its output.
                  this.outputCasPol = cmd.StandardOutput.ReadToEnd();
                  this.fehlerCasPol = cmd.StandardError.ReadToEnd();
                  cmd.WaitForExit();

                  // inputCasPol has just been given a non-empty text, so the command line is
                  // always recorded; output and error text are added only when present.
                  if (this.inputCasPol != "")
                  {
                      cmdAusgaben.Add(this.inputCasPol);
                  }
                  if (this.outputCasPol != "")
                  {
                      cmdAusgaben.Add(this.outputCasPol);
                  }
                  // Any stderr text from CasPol marks the whole run as failed.
                  if (this.fehlerCasPol != "")
                  {
                      cmdAusgaben.Add(this.fehlerCasPol);
                      this.fehlerCommandExecute = true;
                  }
                  cmdAusgaben.Add("- - - - - - - - - SetPoliciesEnd - - - - - - - - -");
              }
          }
          catch (System.Exception setPoliciesCasPolEx)
          {
              Log.Write(setPoliciesCasPolEx.Message);
              Log.Write(setPoliciesCasPolEx.StackTrace);
              MessageBox.Show(setPoliciesCasPolEx.StackTrace);
              // Ein Befehl, der nicht startet, ist ein Fehler: im Bericht zeigen.
              cmdAusgaben.Add(setPoliciesCasPolEx.Message);
              this.fehlerCommandExecute = true;
          }
      }

      /// <summary>
      /// Runs regasm on one file with the switch taken from listBefehle; for example, path
      /// C:\App\X.dll with command codebase gives the arguments "C:\App\X.dll" /codebase, and an
      /// empty command still appends a lone slash.
      /// </summary>
      private void registerDLL(string dllPath, string dllRegisterBefehl)
         {
          try
            {
            // pathRegasm is set in loadRegAsmAndShowDLLs before any run can start, so this guard
            // skips only when that path is empty.
            if( this.pathRegasm != "" )
               {

               dllPath = "\"" + dllPath + "\"";

               Process cmd = new Process();
               cmd.StartInfo.FileName = this.pathRegasm;
               var regSwitch = " /" + dllRegisterBefehl;
               cmd.StartInfo.Arguments = dllPath + regSwitch;
               cmd.StartInfo.UseShellExecute = false;
               cmd.StartInfo.CreateNoWindow = true;
               cmd.StartInfo.RedirectStandardOutput = true;
               cmd.StartInfo.RedirectStandardError = true;
               cmd.StartInfo.RedirectStandardInput = true;
               cmd.Start();

               this.input = "Befehl: " + this.pathRegasm + " " + dllPath + regSwitch + Environment.NewLine;
               this.output = cmd.StandardOutput.ReadToEnd();
               this.fehler = cmd.StandardError.ReadToEnd();
               cmd.WaitForExit();

               if (this.input != "")
                  {
                      cmdAusgaben.Add( this.input );
                  }
               if( this.output != "" )
                  {
                      cmdAusgaben.Add( this.output );
                  }
               if( this.fehler != "" )
                  {
                  // Stderr text containing RA0000 is neither recorded nor counted as an error; any
                  // other stderr text is both.
                  if (this.fehler.Contains("RA0000"))
                  {
                  }
                  else
                  {
                      cmdAusgaben.Add(this.fehler);
                      this.fehlerCommandExecute = true;
                  }
                   
                  }
               // The separator is added even when output and error are empty, so each command
               // forms its own block.
               cmdAusgaben.Add( ende );
               }
            }
         catch (System.Exception registerDLLEx)
            {
             Log.Write(registerDLLEx.Message);
             Log.Write(registerDLLEx.StackTrace);
             MessageBox.Show(registerDLLEx.StackTrace);
             // Ein Befehl, der nicht startet, ist ein Fehler: im Bericht zeigen.
             cmdAusgaben.Add(registerDLLEx.Message);
             this.fehlerCommandExecute = true;
            }
         }

      /// <summary>
      /// Runs regsvr32 silently (/s) for one file. The worker strips regsvr and | from the command
      /// to get the switch, so regsvr|i gives /s  /i "C:\App\X.dll", and a plain regsvr gives /s
      /// "C:\App\X.dll".
      /// </summary>
      private void DoRegsvr32(string dllPath, string dllRegisterBefehl)
      {
        try
        {
            if (this.pathRegasm != "")
            {

                dllPath = "\"" + dllPath + "\"";

                Process cmd = new Process();
                // fileDestSvr is set in loadRegAsmAndShowDLLs together with pathRegasm.
                cmd.StartInfo.FileName = this.fileDestSvr;
                var regSwitch = " /" + dllRegisterBefehl + " ";
                if (string.IsNullOrEmpty(dllRegisterBefehl))
                {
                    regSwitch = "";
                }
                cmd.StartInfo.Arguments = "/s " + regSwitch + dllPath;
                cmd.StartInfo.UseShellExecute = false;
                cmd.StartInfo.CreateNoWindow = true;
                cmd.StartInfo.RedirectStandardOutput = true;
                cmd.StartInfo.RedirectStandardError = true;
                cmd.StartInfo.RedirectStandardInput = true;
                cmd.Start();

                this.input = "Befehl: " + this.fileDestSvr + " /s " + regSwitch + dllPath + Environment.NewLine;
                this.output = cmd.StandardOutput.ReadToEnd();
                this.fehler = cmd.StandardError.ReadToEnd();
                cmd.WaitForExit();

                if (this.input != "")
                  {
                      cmdAusgaben.Add( this.input );
                  }
                if( this.output != "" )
                  {
                      cmdAusgaben.Add( this.output );
                  }
                // With /s regsvr32 shows no dialog, so the exit code is checked as well as stderr;
                // a non-zero code adds the stderr text, even if empty, and marks the run as
                // failed.
                if (this.fehler != "" || cmd.ExitCode != 0)
                {
                        cmdAusgaben.Add(this.fehler);
                        this.fehlerCommandExecute = true;
                    
                }
                cmdAusgaben.Add( ende );
            }
        }
        catch (System.Exception registerDLLEx)
         {
             Log.Write(registerDLLEx.Message);
             Log.Write(registerDLLEx.StackTrace);
             MessageBox.Show(registerDLLEx.StackTrace);
             // Ein Befehl, der nicht startet, ist ein Fehler: im Bericht zeigen.
             cmdAusgaben.Add(registerDLLEx.Message);
             this.fehlerCommandExecute = true;
         }
      }

      /// <summary>
      /// Unregisters one file with regsvr32 /u /s; dllRegisterBefehl is not used, so any switch in
      /// the command entry plays no part in unregistering.
      /// </summary>
      private void UnDoRegsvr32(string dllPath, string dllRegisterBefehl)
      {
          try
          {
              if (this.pathRegasm != "")
              {

                  dllPath = "\"" + dllPath + "\"";

                  Process cmd = new Process();
                  cmd.StartInfo.FileName = this.fileDestSvr;
                  cmd.StartInfo.Arguments = "/u /s " + dllPath;
                  cmd.StartInfo.UseShellExecute = false;
                  cmd.StartInfo.CreateNoWindow = true;
                  cmd.StartInfo.RedirectStandardOutput = true;
                  cmd.StartInfo.RedirectStandardError = true;
                  cmd.StartInfo.RedirectStandardInput = true;
                  cmd.Start();

                  this.input = "Befehl: " + this.fileDestSvr + " /u /s " + dllPath + Environment.NewLine;
                  this.output = cmd.StandardOutput.ReadToEnd();
                  this.fehler = cmd.StandardError.ReadToEnd();
                  cmd.WaitForExit();

                  if (this.input != "")
                  {
                      cmdAusgaben.Add(this.input);
                  }
                  if (this.output != "")
                  {
                      cmdAusgaben.Add(this.output);
                  }
                  if (this.fehler != "")
                  {
                      cmdAusgaben.Add(this.fehler);
                      this.fehlerCommandExecute = true;
                  }
                  cmdAusgaben.Add(ende);
              }
          }
          catch (System.Exception registerDLLEx)
          {
              Log.Write(registerDLLEx.Message);
              Log.Write(registerDLLEx.StackTrace);
              MessageBox.Show(registerDLLEx.StackTrace);
              // Ein Befehl, der nicht startet, ist ein Fehler: im Bericht zeigen.
              cmdAusgaben.Add(registerDLLEx.Message);
              this.fehlerCommandExecute = true;
          }
      }

      /// <summary>
      /// Reads the DLL list. Each child of the root data element gives a file name or full path as
      /// its inner text, and its namespace URI is appended to listBefehle as the command in the
      /// same order; for example, &lt;dll xmlns="codebase"&gt;X.dll&lt;/dll&gt; gives X.dll with
      /// command codebase. Any failure, such as a missing file or a missing data element, returns
      /// null.
      /// </summary>
      private string[] dllsToSearch()
      {
        try
          {
          string[] dlls;
          // Default config location: registerConfig.xml inside the folder shown in the text box.
          string pathConfig = this.txtPfadAktuell.Text + @"\registerConfig.xml";

          if (this.IsCommandLine)
          {
              // Repeats the argument-to-mode mapping of DoFrmLoad; btnRegister_Click sets the mode
              // again before the worker runs.
              switch (this.commandLineArguments)
              {
                  case "a":
                      this.mode = Mode.Multi;
                      break;
                  case "path":
                      this.mode = Mode.Multi;
                      break;
                  case "r":
                      this.mode = Mode.Register;
                      break;
                  case "d":
                      this.mode = Mode.Unregister;
                      break;
              }

              // Example: pathsettings=C:\App\registerConfig.xml loses its = and becomes
              // pathsettingsC:\App\registerConfig.xml, and the Replace after this block removes
              // pathsettings, leaving C:\App\registerConfig.xml; spaces in the argument are kept.
              if (this.commandLineArguments.Contains("pathsettings"))
              {
                  pathConfig = this.commandLineArguments.Replace("pathsettings", "");
                  pathConfig = this.commandLineArguments.Replace(" ", "");
                  pathConfig = this.commandLineArguments.Replace("=", "");
              }
              // For arguments without pathsettings this changes nothing, so the default config
              // path stays in use.
              pathConfig = pathConfig.Replace("pathsettings", "");
          }


          XmlDocument xDoc = new XmlDocument();
          // XmlDocument.Load throws for a missing or malformed file, and the catch below turns
          // that into a null return.
          xDoc.Load(pathConfig);
          XmlNode node = xDoc.SelectSingleNode("data");
          XmlNodeList childNodeList = node.ChildNodes;
          dlls = new string[childNodeList.Count];
         
          for (int i = 0; i < childNodeList.Count; i++)
          {
              Console.WriteLine(childNodeList.Item(i).InnerText);
              dlls[i] = childNodeList.Item(i).InnerText;
              listBefehle.Add(childNodeList.Item(i).NamespaceURI);
          }

          return dlls;
          }
        catch (System.Exception)
          {
          // Callers get null instead of an exception; loadRegAsmAndShowDLLs then throws on
          // dlls.Length, and its callers catch, log and show that error.
          return null;
          }
         }

      /// <summary>
      /// Runs regasm /unregister on one DLL; unlike registerDLL it has no empty-path guard and no
      /// RA0000 exception, so any stderr text marks the run as failed.
      /// </summary>
      private void unregisterDLL( string dllName )
         {

          try
            {
                dllName = "\"" + dllName + "\"";

                Process cmd = new Process();
                cmd.StartInfo.FileName = this.pathRegasm;
                cmd.StartInfo.Arguments = dllName + " /unregister";
                cmd.StartInfo.UseShellExecute = false;
                cmd.StartInfo.CreateNoWindow = true;
                cmd.StartInfo.RedirectStandardOutput = true;
                cmd.StartInfo.RedirectStandardError = true;
                cmd.StartInfo.RedirectStandardInput = true;
                cmd.Start();

                this.input = "Befehl: " + this.pathRegasm + " " + dllName + " /unregister" + Environment.NewLine;
                this.output = cmd.StandardOutput.ReadToEnd();
                this.fehler = cmd.StandardError.ReadToEnd();
                cmd.WaitForExit();

                if (this.input != "")
                {
                    cmdAusgaben.Add(this.input);
                }
                if (this.output != "")
                {
                    cmdAusgaben.Add(this.output);
                }
                if (this.fehler != "")
                {
                    cmdAusgaben.Add(this.fehler);
                    this.fehlerCommandExecute = true;
                }
                cmdAusgaben.Add(ende);
            }
         catch (System.Exception unregisterDLLEx)
          {
             Log.Write(unregisterDLLEx.Message);
             Log.Write(unregisterDLLEx.StackTrace);
             MessageBox.Show(unregisterDLLEx.StackTrace);
             // Ein Befehl, der nicht startet, ist ein Fehler: im Bericht zeigen.
             cmdAusgaben.Add(unregisterDLLEx.Message);
             this.fehlerCommandExecute = true;
          }
         }

      /// <summary>
      /// Cancelling while the worker is busy keeps the form and process alive until every queued
      /// command has finished; otherwise Application.Exit ends the message loop.
      /// </summary>
      private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
      {
          if (bgW.IsBusy)
          {
              e.Cancel = true;
          }
          if (!this.bgW.IsBusy)
          {
              // Anwendung korrekt beenden.
              Application.Exit();
          }
      }
      /// <summary>
      /// Runs on a pool thread. Index i walks cbListDlls, filePaths, listBefehle and
      /// isValidNetAssembly together, which works because the loader fills all four in the same
      /// order. Each helper runs its tool synchronously, so the commands for one DLL finish in
      /// order before the next DLL starts.
      /// </summary>
      private void bgW_DoWork(object sender, DoWorkEventArgs e)
         {
            for (int i = 0; i < cbListDlls.Items.Count; i++)
            {
                if (cbListDlls.GetItemCheckState(i) == CheckState.Checked)
                {
                    if (isValidNetAssembly[i])
                    {
                        switch (mode)
                        {
                            case Mode.Multi:
                                // Network folders get the CasPol FullTrust group before
                                // registration.
                                if (version == Version.Netzwerk)
                                {
                                    this.setPolicies(filePaths[i]);
                                }
                                // A command containing regsvr sends the DLL to regsvr32, and any
                                // other command is a regasm switch; Multi first unregisters with
                                // the matching tool and then registers.
                                if (listBefehle[i].Contains("regsvr"))
                                {
                                    this.UnDoRegsvr32(filePaths[i], "");
                                }
                                else
                                {
                                    this.unregisterDLL(filePaths[i]);
                                }
                                if (listBefehle[i].Contains("regsvr"))
                                {
                                    // Example: regsvr|i becomes |i and then i, which is passed as
                                    // the regsvr32 switch.
                                    var regSwitch = listBefehle[i].Replace("regsvr", "");
                                      regSwitch = regSwitch.Replace("|","");
                                    this.DoRegsvr32(filePaths[i], regSwitch );
                                }
                                else
                                {
                                    this.registerDLL(filePaths[i], listBefehle[i]);
                                }
                                break;
                            // Register mode skips the unregister step.
                            case Mode.Register:
                                if (version == Version.Netzwerk)
                                {
                                    this.setPolicies(filePaths[i]);
                            }
                                if (listBefehle[i].Contains("regsvr"))
                                {
                                        var regSwitch = listBefehle[i].Replace("regsvr", "");
                                        regSwitch = regSwitch.Replace("|", "");
                                        this.DoRegsvr32(filePaths[i], regSwitch);
                                }
                                else
                                {
                                    this.registerDLL(filePaths[i], listBefehle[i]);
                                }
                                break;
                            case Mode.Unregister:
                                if (isValidNetAssembly[i])
                                {
                                    if (listBefehle[i].Contains("regsvr"))
                                    {
                                        this.UnDoRegsvr32(filePaths[i], "");
                                    }
                                    else
                                    {
                                        this.unregisterDLL(filePaths[i]);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
         }
      /// <summary>
      /// Runs on the UI thread after the worker: logs all collected output, reports error or
      /// success, updates the registry only on success, re-enables the controls and ends
      /// command-line runs.
      /// </summary>
      private void bgW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
         {
            // Hintergrundprozess beenden sobald erfolgreich beendet.
            if (bgW.IsBusy)
            {
                this.bgW.CancelAsync();
                this.bgW.Dispose();
            }
            btnRegister.Enabled = true;
            this.Cursor = Cursors.Default;

            String BefehlsAusgabe = "";
            // Joins the non-empty entries of cmdAusgaben into one log entry, each followed by a
            // newline; index 0 starts the text, replacing the empty string.
            for (int i = 0; i < cmdAusgaben.Count; i++)
            {
                if (cmdAusgaben[i] != "" && i == 0)
                {
                    BefehlsAusgabe = cmdAusgaben[i] + Environment.NewLine;
                }
                if (cmdAusgaben[i] != "" && i > 0)
                {
                    BefehlsAusgabe = BefehlsAusgabe + cmdAusgaben[i] + Environment.NewLine;
                }
            }
            Log.Write(BefehlsAusgabe);



            // A single failed command anywhere in the run turns the whole run into an error, and
            // then no registry values are written.
            if (this.fehlerCommandExecute)
            {
               if( mode == Mode.Multi || mode == Mode.Register )
                  {
                  lblVorgang.Text = "Fehler bei der Registrierung.";
                  }
                if( mode == Mode.Unregister )
                  {
                  lblVorgang.Text = "Fehler bei Deregistrierung.";
                  }

                pictureBox1.Image = ValraFen.Properties.Resources.noOk;
                // Unlike the success message, these dialogs also appear in command-line runs, so
                // such a run waits for the user before it exits.
                MessageBox.Show( "Fehler bei der Registrierung.", "DLL Registrierung", MessageBoxButtons.OK, MessageBoxIcon.Error );
                dlgCmdAusgaben dlgCmdMessageBox = new dlgCmdAusgaben();
                    
                dlgCmdMessageBox.StartPosition = FormStartPosition.CenterParent;
                dlgCmdMessageBox.ShowDialog();

                }

            // Keine Update Registry Keys bei Fehlerfall
            if (!this.fehlerCommandExecute)
            {
                // Only program values 0 and 1 store file versions; for value 2 only the status and
                // icon change.
                if (programm == MIBELIXProgramm.OPTIFI || programm == MIBELIXProgramm.BAS)
                {
                    this.updateRegistryKey();
                }
                if( mode == Mode.Multi || mode == Mode.Register )
                  {
                      lblVorgang.Text = "Registrierung erfolgreich abgeschlossen.";
                  }
                if( mode == Mode.Unregister )
                  {
                       lblVorgang.Text = "Deregistrierung erfolgreich abgeschlossen.";
                  }
                pictureBox1.Image = ValraFen.Properties.Resources.ok;

                // Command-line runs skip this message so that they can exit without user input.
                if(!this.IsCommandLine)
                  {
                  MessageBox.Show( "Erfolgreich abgeschlossen.", "DLL Registrierung", MessageBoxButtons.OK, MessageBoxIcon.Information );
                  }
               }

            // Restores the list selection that btnRegister_Click switched off.
            cbListDlls.SelectionMode = SelectionMode.One;
            btnShowReport.Enabled = true;
            showInfo.Enabled = true;

            // The command-line run ends here, after the output has been logged and any registry
            // values written.
            if( this.IsCommandLine )
               {
               Application.Exit();
               }
         }
      /// <summary>
      /// Ignored while the worker runs, so the checked states it reads stay unchanged; the status,
      /// icon and report button are cleared because they describe the previous run. The loader also
      /// calls this handler to check every item.
      /// </summary>
      private void btnSelectAll_Click(object sender, EventArgs e)
         {
            if( !this.bgW.IsBusy )
               {
                if (pictureBox1.Image != null) pictureBox1.Image = null;
                this.lblVorgang.Text    = "";
                this.btnShowReport.Enabled = false;
                // Alle DLLs auswählen.
                for (int i = 0; i < this.cbListDlls.Items.Count; i++)
                  {
                  this.cbListDlls.SetItemChecked(i,true);
                  }
               }
         }

      /// <summary>
      /// Same guard and reset as btnSelectAll_Click, but unchecks every item.
      /// </summary>
      private void btnDeSelectAll_Click(object sender, EventArgs e)
         {
            if( !this.bgW.IsBusy )
               { 
                if (pictureBox1.Image != null) pictureBox1.Image = null;
                this.lblVorgang.Text = "";
                this.btnShowReport.Enabled = false;
                // Alle DLLs abwählen.
                for (int i = 0; i < this.cbListDlls.Items.Count; i++)
                  {
                  this.cbListDlls.SetItemChecked(i,false);
                  }
               }
         }
      /// <summary>
      /// Lets the user pick another DLL folder. The list box, filePaths and listBefehle are cleared
      /// first because the loader and dllsToSearch append to them; without that, indices would
      /// shift against the list box.
      /// </summary>
      private void btnFolderBrowserDialog_Click(object sender, EventArgs e)
         {
            if( !this.bgW.IsBusy )
               {
               // Ordner auswählen, in dem die DLLs liegen.
               // Gefundene DLLs entsprechend registrieren.
               FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
               folderBrowser.Description = "Bitte wählen Sie den Pfad aus, in der die DLLs liegen.";
               folderBrowser.ShowNewFolderButton = false;

               if( folderBrowser.ShowDialog() == DialogResult.OK )
                  {
                   this.cbListDlls.Items.Clear();
                   filePaths.Clear();
                   this.listBefehle.Clear();

                   this.txtPfadAktuell.Text = folderBrowser.SelectedPath;

                   #region Log Ausgaben
                   // As in DoFrmLoad, ?? applies to the whole concatenation, so the fallback never
                   // takes effect.
                   Log.WriteValue("Pfad aktuell: "+ this.txtPfadAktuell.Text??"");
                   #endregion Log Ausgaben

                  try
                     {
                     Log.Write("Try loadRegAsmAndShowDLLs()");
                     this.loadRegAsmAndShowDLLs();
                     Log.Write("Try loadRegAsmAndShowDLLs() erfolgreich");
                     }
                  catch (System.Exception LoadRegAsmAndShowDllEx)
                     {
                      #region Log Ausgaben
                      Log.Write("Fehler bei loadRegAsmAndShowDLLs");
                      Log.Write(LoadRegAsmAndShowDllEx.Message);
                      Log.Write(LoadRegAsmAndShowDllEx.StackTrace);
                      Log.Write(LoadRegAsmAndShowDllEx.Source);
                      MessageBox.Show(LoadRegAsmAndShowDllEx.Message);
                      #endregion Log Ausgaben
                     }
                  }
               }
         }
      /// <summary>
      /// Builds the DLL list for the folder in the text box: it classifies the drive, reads
      /// registerConfig.xml, collects the files that exist, aligns commands with them, fills
      /// cbListDlls with every item checked, resolves tool paths and picks programm. It expects
      /// filePaths and listBefehle to be empty on entry.
      /// </summary>
      private void loadRegAsmAndShowDLLs()
      {
          // Reset to Multi; btnRegister_Click decides the mode actually used later.
          this.mode = Mode.Multi;
          String path = this.txtPfadAktuell.Text;

          #region Einplatz-, Netzwerk- und Laufwerksversion

          /*
           * Versionserkennung, getrennte Konfiguration für Netzwerk- und Einplatzversion.
           * "Netzwerk" wird verwendet wenn der Pfad auf ein Netzlaufwerk zeigt, oder ein UNC-Pfad ist.
           * Das ist für die Frontend-Version (GARROLOR-BAS, GARROLOR-OPTIFI) gedacht, die liegen normal auf Netzlaufwerken.            
           * 
           * "Einplatz" wird verwendet wenn der Pfad auf eine lokale Festplatte zeigt.
           * 
           * Einplatzversion: lokale Daten auf lokalem Fileserver z.B. Banco, BAS-SCAN       
           * Netzwerkversion: Server auf lokalem Server, Clients zeigen auf Server z.B. BAS, Optifi, BAS-SCAN(Netzwerk)
           */
          try
             {
              // Path.GetPathRoot of C:\App gives C:\, which DriveInfo accepts; a UNC root such as
              // \\server\share makes the constructor throw, and the catch below handles it.
              DriveInfo allDrives = new DriveInfo(Path.GetPathRoot(this.txtPfadAktuell.Text));
              if (allDrives.DriveType == DriveType.Network)
                 {
                 version = Version.Netzwerk;
                 Log.Write( "Version: Netzwerk" );
                 }

              // Drive types other than Network and Fixed, such as removable drives, leave version
              // at its previous value.
              if (allDrives.DriveType == DriveType.Fixed)
                 {
                 version = Version.Einplatz;
                 Log.Write ("Version: Einplatz" );
                 }
             }
          catch (System.Exception RAsMAsSDLLsEx)
             {
             Log.Write ("Fehler LoadRegAsmAndShowDLLs()");
             Log.Write (RAsMAsSDLLsEx.Message);
             Log.Write (RAsMAsSDLLsEx.StackTrace);
             // Es muss ein Pfad verwendet werden in dem Laufwerke genutzt werden. Fehlermeldung: 
             if (RAsMAsSDLLsEx.Message == "Das Objekt muss ein Stammverzeichnis (C:\\) oder ein Laufwerksbuchstabe (C) sein.")
                {
                // The message text is compared literally, so this only matches the German runtime
                // message; otherwise version keeps its previous value, which starts as Netzwerk.
                version = Version.Netzwerk;
                }
             }
            #endregion Einplatz-, Netzwerk- und Laufwerksversion

            // Ein paar Millisekunden warten lassen, damit die Tooloberfläche gut sichtbar aufgebaut wird.
            Thread.Sleep( 900 );

            // Standard DLLs die registriert werden müssen.
            // Anmerkung: Hier nur die Schnittstellen Dlls, keine Application Dlls
            string[] dlls = this.dllsToSearch();
            // Collects the command of each file actually added so that listBefehle can later be
            // replaced with the same indices as filePaths.
            List<string> befehleGefunden = new List<string>();

            /*
            * Die DLLs die von der XML Datei übernommen werden.
            * Die Standard DLLs, die in die Initialisierungsdatei eingetragen sind übernehmen.
            */
            for (int i = 0; i < dlls.Length; i++)
            {
                if (!string.IsNullOrEmpty(dlls[i]))
                {
                    // An entry containing a backslash is treated as a full path and loaded
                    // directly; if the file is missing, the only result is a message and a log
                    // entry.
                    if (dlls[i].ToLower().Contains(@"\"))
                    {
                        if (File.Exists(dlls[i]))
                        {
                            Log.WriteValue("Lade DLL: " + dlls[i]);
                            // LoadFrom serves as a check that the file is a loadable assembly; the
                            // returned Assembly is not used further.
                            Assembly a = Assembly.LoadFrom(dlls[i]);
                            filePaths.Add( dlls[i] );
                            befehleGefunden.Add( listBefehle[i] );
                            Log.WriteValue( "Lade DLL: " + dlls[i] + " erfolgreich." );
                        }
                        else
                        {
                            MessageBox.Show("Die DLL '" + dlls[i] + "'wurde nicht gefunden. Bitte setzen Sie sich mit dem MIBELIX-Support in Verbindung.");
                            Log.WriteValue("DLL: " + dlls[i] + " nicht gefunden.");
                        }
                    }
                }
                //DLLs im Einplatzpfad ausgeben kleine oder grosse schreibweise

                if( File.Exists( path+@"\"+dlls[i].ToLower() ) )
                  {
                  try
                     {
                     Log.WriteValue( "Lade DLL: " + dlls[i] );
                     // If the file loads, it is added with its command. A file that cannot be
                     // loaded as an assembly in this runtime, such as a native DLL, lands in the
                     // catch; if the exception source is mscorlib and the command contains regsvr,
                     // the file is still added, so native DLLs reach regsvr32.
                     Assembly t = Assembly.LoadFrom( path+@"\"+dlls[i] );
                     filePaths.Add( path+@"\"+dlls[i] );
                     befehleGefunden.Add( listBefehle[i] );
                     Log.WriteValue( "Lade DLL: " + dlls[i] + " erfolgreich.");
                     }
                  catch (System.Exception loadDllEx)
                     {
                     Log.WriteValue( "Fehler beim Laden der DLL: " + dlls[i] );
                     Log.Write( loadDllEx.Message );
                     Log.Write( loadDllEx.Source );
                     Log.Write( loadDllEx.StackTrace );
                     if( loadDllEx.Source == "mscorlib" )
                        {
                        dllsAndererLaufzeit.Add( path+@"\"+dlls[i] );
                        dllsBefehlAndererLaufzeit.Add( listBefehle[i] );
                        if( listBefehle[i].Contains( "regsvr" ) )
                           {
                           filePaths.Add( path+@"\"+dlls[i] );
                           befehleGefunden.Add( listBefehle[i] );
                           }
                        }
                     }
                  }
               }
            // From here on, listBefehle[i] is the command for filePaths[i].
            listBefehle.Clear();
            listBefehle.AddRange(befehleGefunden);
            if (filePaths != null)
            {
                Log.WriteValue("filePaths Count: " + filePaths.Count);
            }
            // Sized to filePaths, one flag per found file.
            isValidNetAssembly = new Boolean[filePaths.Count];

           this.txtPfadAktuell.Text = path;
           this.txtPfadAktuell.SelectionStart = this.txtPfadAktuell.Text.Length;
           this.txtPfadAktuell.ScrollToCaret();

           // Die gefundenen DLLs ohne Verzeichnis in die ListBox eintragen.
           for (int i = 0; i < filePaths.Count; i++)
           {
               try
               {
                   // Only the file name is shown, and list item i still corresponds to
                   // filePaths[i]; a failing Add marks that entry false, so the worker skips it.
                   cbListDlls.Items.Add(Path.GetFileName(filePaths[i]));
                   isValidNetAssembly[i] = true;
               }
               catch 
               {
                   isValidNetAssembly[i] = false;
               }
           }



            // Nach dem Laden Auswählen durchführen.
            btnSelectAll_Click(null, null);

            // RegAsm-Pfad generieren
            this.pathRegasm = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory() + "regasm.exe";
            #region Log Ausgaben
            // GetRuntimeDirectory returns the folder of the runtime this process runs on, ending
            // in a backslash, so the regasm path above matches this process's runtime version.
            Log.WriteValue("pathRegasm: ", pathRegasm??"");
            #endregion Log Ausgaben
            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            // regsvr32 is taken from the Windows system folder.
            this.fileDestSvr = Path.Combine(folderPath, @"regsvr32.exe");
            #region Log Ausgaben
            Log.WriteValue("fileDestSvr: ", this.fileDestSvr 
                                            ?? "");
            #endregion Log Ausgaben
            // CasPol is only resolved for network folders, matching the worker's CasPol call.
            if( version == Version.Netzwerk)
            {
                // Pfad für CasPol
                this.pathCasPol = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory() + "CasPol.exe";
                #region Log Ausgaben
                Log.WriteValue("pathCasPol: ", pathCasPol??"");
                #endregion Log Ausgaben
            }


           // The length of the group caption changes, so the info icon is moved to sit after it: x
           // 145 for the longer empty-list caption and x 113 for the found caption.
           if(cbListDlls.Items.Count == 0)
             {
             groupBox1.Text = "Keine DLLs gefunden";
             }
           else
             {
             groupBox1.Text = "Gefundene DLLs";
             }
           if(groupBox1.Text == "Keine DLLs gefunden")
             {
             showInfo.Location = new Point(145, -3);
             }
           if(groupBox1.Text == "Gefundene DLLs")
             {
             showInfo.Location = new Point(113, -3);
             }

           // Programm anhand der DLL-Pfade zuordnen
           System.Text.RegularExpressions.Regex regBas = new System.Text.RegularExpressions.Regex("Mibelix.Bas");
           // regBanco ignores case and regBas does not; in both patterns the dot matches any
           // character.
           System.Text.RegularExpressions.Regex regBanco  = new System.Text.RegularExpressions.Regex("Mibelix.Banco", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

           Boolean foundGARROLOR    = false;
           Boolean foundBanco  = false;

           // Each pattern assigns programm only on its first match, and value 0 is set only while
           // neither pattern has matched. Example: if the first path matches regBanco and the
           // second matches regBas, programm is 2 after the first path and 1 after the second, so
           // the later first match wins.
           for( int i = 0; i < filePaths.Count; i++ )
              {
              System.Text.RegularExpressions.Match m = regBas.Match( filePaths[i] );
              System.Text.RegularExpressions.Match m2 = regBanco.Match(filePaths[i]);

              if (m2.Success && foundBanco==false)
                {
                programm = MIBELIXProgramm.BANCO;
                foundBanco = true;
                }
              if (m.Success && foundGARROLOR == false)
                {
                programm = MIBELIXProgramm.BAS;
                foundGARROLOR = true;
                }
              if(foundGARROLOR == false && foundBanco == false)
                {
                programm = MIBELIXProgramm.OPTIFI; 
                }
              }

           Console.WriteLine(programm);
      }
      /// <summary>
      /// Ignored while the worker runs, like closing the form.
      /// </summary>
      private void btnExitProgramm_Click(object sender, EventArgs e)
         {
             if (!this.bgW.IsBusy)
               {
               Application.Exit();
               }
         }
      /// <summary>
      /// Changing the selection clears the last result display, except while the worker runs.
      /// </summary>
      private void cbListDlls_SelectedIndexChanged(object sender, EventArgs e)
         {
            if( !this.bgW.IsBusy )
               {
                if (pictureBox1.Image != null) pictureBox1.Image = null;
                this.lblVorgang.Text = "";
                this.btnShowReport.Enabled = false;
               }
         }

      /// <summary>
      /// Opens dlgCmdAusgaben modally; only bgW_RunWorkerCompleted enables this button.
      /// </summary>
      private void btnShowReport_Click(object sender, EventArgs e)
         {
                dlgCmdAusgaben dlgCmdMessageBox = new dlgCmdAusgaben();
                dlgCmdMessageBox.StartPosition = FormStartPosition.CenterParent;
                dlgCmdMessageBox.ShowDialog();            
         }

      /// <summary>
      /// Opens frmShowAssemblyInfos modally; the icon is disabled while a run is in progress.
      /// </summary>
      private void showInfo_MouseClick(object sender, MouseEventArgs e)
         {
             frmShowAssemblyInfos showInfos = new frmShowAssemblyInfos();
             showInfos.StartPosition = FormStartPosition.CenterParent;
             showInfos.ShowDialog();
         }

      /// <summary>
      /// Alle Registry Keys für die DLLs updaten.
      /// </summary>
      private void updateRegistryKey()
         {
             if (programm == MIBELIXProgramm.BAS)
             {
                 RegistryKey rkComp = null;
                   try
                      {
                        // OpenSubKey returns null for a missing key, so GetSubKeyNames throws and
                        // the catch creates the key instead.
                        rkComp = Registry.LocalMachine.OpenSubKey("SOFTWARE\\MIBELIX AG\\MIBELIX-BAS", true);
                        rkComp.GetSubKeyNames();  
                      }
                   catch
                      {
                      rkComp = Registry.LocalMachine.CreateSubKey("SOFTWARE\\MIBELIX AG\\MIBELIX-BAS", RegistryKeyPermissionCheck.Default);
                      }
                 // indexCheckItems rises with i, so the checked state read belongs to list item i.
                 int indexCheckItems    = 0;

                 for( int i = 0; i < isValidNetAssembly.Length; i++ )
                    {
                    try 
                       {
                        if (i < isValidNetAssembly.Length)
                        {
                            // Entries that are flagged invalid or unchecked are skipped; each
                            // entry has its own try, so a failing version read or write is logged
                            // and the remaining entries are still written.
                            if (isValidNetAssembly[i] && cbListDlls.GetItemCheckState(indexCheckItems) == CheckState.Checked && i < isValidNetAssembly.Length)
                            {

                                {
                            FileVersionInfo fvi                      = FileVersionInfo.GetVersionInfo( filePaths[i] );
                            rkComp.SetValue( Path.GetFileName( filePaths[i] ), fvi.FileVersion, RegistryValueKind.String );
                            Log.Write( "UpdateRegistry: " + fvi.FileName );
                               }
                            }
                        }
                       }
                    catch (System.Exception)
                       {
                        Log.Error("Fehler UpdateRegistryKeyBas");
                       }
                    //for cb checkedchange
                    indexCheckItems++;
                 }
             }

             // Same registry update for program value 0 under its own subkey; here the loop runs
             // over the list items, with i kept equal to j.
             if (programm == MIBELIXProgramm.OPTIFI)
             {
                 RegistryKey rkComp = null;
                 try
                 {
                     rkComp = Registry.LocalMachine.OpenSubKey("SOFTWARE\\MIBELIX AG\\MIBELIX-OPTIFI", true);
                     rkComp.GetSubKeyNames();
                 }
                 catch
                 {
                     rkComp = Registry.LocalMachine.CreateSubKey("SOFTWARE\\MIBELIX AG\\MIBELIX-OPTIFI", RegistryKeyPermissionCheck.Default);
                 }
                 int i = 0;
                 for (int j = 0; j < cbListDlls.Items.Count; j++)
                 {
                     try
                     {
                             {
                                 if (j < isValidNetAssembly.Length)
                                 {
                                     if (isValidNetAssembly[j] && cbListDlls.GetItemCheckState(i) == CheckState.Checked)
                                     {
                                         {
                                             FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(filePaths[j]);
                                             rkComp.SetValue(Path.GetFileName(filePaths[j]), fvi.FileVersion, RegistryValueKind.String);
                                             Log.Write("UpdateRegistry: " + fvi.FileName);
                                         }
                                     }
                                 }
                             }
                     }
                     catch (System.Exception)
                     {
                         Log.Error("Fehler UpdateRegistryKeyOptifi");
                     }
                     i++;
                 }
             }
         }

      /// <summary>
      /// The hand cursor is set on the whole form while the pointer is over the info icon and is
      /// reset when it leaves.
      /// </summary>
      private void showInfo_MouseHover(object sender, EventArgs e)
         {
         this.Cursor = Cursors.Hand;
         }

      private void showInfo_MouseLeave(object sender, EventArgs e)
         {
         this.Cursor = Cursors.Default;
         }
      #endregion eventhandler für frmMain
      }
   }
