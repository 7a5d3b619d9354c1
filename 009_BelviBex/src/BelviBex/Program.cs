/*
 * Runs one bank-client action chosen on the command line and exits, showing unexpected errors in
 * message boxes. The first argument names the action and the optional second argument "user:N"
 * gives the user id, which defaults to 0. Each helper creates a fresh MibelixNet, sets its user id
 * and then calls one method on it. When that call returns true, the program enters a message loop
 * with no form. The exception is changepin, which reports success through the process exit code
 * and never starts the loop.
 */
using System;
using System.Windows.Forms;
using Mibelix.Banco.NetClient;
using System.Threading;

namespace BelviBex
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both settings must come before any window is created, so they run ahead of the error
            // hooks and every action.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            #region Fehlerbehandlung

            Application.ThreadException += new ThreadExceptionEventHandler(DoThreadException);
            try
            {
                // SetUnhandledExceptionMode throws InvalidOperationException once a control has
                // been created on the thread, and the empty catch lets startup continue without
                // the mode in that case.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }
            catch { }
            // This catches exceptions that ThreadException does not see, such as those thrown here
            // in Main before any message loop is running.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DoUnhandledException);

            #endregion

            if (args.Length != 0)
            {
                // With no "user:" argument the id stays 0 and is still passed to every action.
                int iUserId = 0;
                if (args.Length > 1 && args[1].StartsWith("user:", StringComparison.Ordinal))
                {
                    // For "user:7", Substring(5) removes the five-character prefix and leaves "7",
                    // so iUserId becomes 7.
                    iUserId = int.Parse(args[1].Substring(5));
                }
                if (args[0] == "einr")
                {
                    pEinr(iUserId);
                }
                else if (args[0] == "send")
                {
                    if (pSend(0, iUserId))
                    {
                        // Application.Run() without a form keeps the message loop running until
                        // Application.Exit or ExitThread is called, so the process stays alive
                        // after pSend returns true.
                        Application.Run();
                    }
                }
                else if (args[0] == "sendneu")
                {
                    if (pSend(5, iUserId))
                    {
                        Application.Run();
                    }
                }
                else if (args[0] == "sendax")
                {
                    if (pSend(256, iUserId))
                    {
                        Application.Run();
                    }
                }
                else if (args[0].Substring(0, 5) == "sync:")
                {
                    // For "sync:12", Substring(5) yields "12" and bank 12 is synchronized. Because
                    // the prefixes are compared only over their own length, the later "keysync:",
                    // "bankkeys:" and "changepin:" branches use 8, 9 and 10 characters.
                    int iBankID = int.Parse(args[0].Substring(5));
                    if (pSync(iBankID, iUserId))
                    {
                        Application.Run();
                    }
                }
                else if (args[0].Substring(0, 8) == "keysync:")
                {
                    int iBankID = int.Parse(args[0].Substring(8));
                    if (pBankKeysAndSync(iBankID, iUserId))
                    {
                        Application.Run();
                    }
                }
                else if (args[0].Substring(0, 9) == "bankkeys:")
                {
                    int iBankID = int.Parse(args[0].Substring(9));
                    if (pBankKeys(iBankID, iUserId))
                    {
                        Application.Run();
                    }
                }
                else if (args[0].Substring(0, 10) == "changepin:")
                {
                    int iBankID = int.Parse(args[0].Substring(10));
                    if (pChangePIN(iBankID, iUserId))
                    {
                        // Exit code 0 means ChangePIN returned true and 1 means false. No message
                        // loop is started, so Main returns at once.
                        Environment.ExitCode = 0;
                    }
                    else Environment.ExitCode = 1;
                }
                else if (args[0].Substring(0, 10) == "protokoll:")
                {
                    int iBankID = int.Parse(args[0].Substring(10));
                    if (pProtokoll(iBankID, iUserId))
                    {
                        Application.Run();
                    }
                }
            }
        }

        private static void pEinr(int UserId)
        {
            MibelixNet n = new MibelixNet();
            // The user id must be set on the new instance before the action runs, because each
            // helper builds its own MibelixNet.
            n.User.UserID = UserId;
            n.Einr();
        }

        private static bool pSend(int Status, int UserId)
        {
            MibelixNet n = new MibelixNet();
            n.User.UserID = UserId;
            return n.Send(Status);
        }
        private static bool pSync(int BankID, int UserId)
        {
            MibelixNet n = new MibelixNet();
            n.User.UserID = UserId;
            return n.Sync(BankID);
        }
        private static bool pBankKeys(int BankID, int UserId)
        {
            MibelixNet n = new MibelixNet();
            n.User.UserID = UserId;
            return n.SyncBankKeys(BankID,true);
        }
        private static bool pBankKeysAndSync(int BankID, int UserId)
        {
            MibelixNet n = new MibelixNet();
            n.User.UserID = UserId;
            return n.BankKeysAndSync(BankID);
        }

        private static bool pChangePIN(int BankID, int UserId)
        {
            MibelixNet n = new MibelixNet();
            n.User.UserID = UserId;
            return n.ChangePIN(BankID);
        }
        private static bool pProtokoll(int BankID, int UserId)
        {
            MibelixNet n = new MibelixNet();
            n.User.UserID = UserId;
            return n.Protokoll(BankID, true);
        }

        #region Fehlerbehandlung

        private static void DoThreadException(object sender, ThreadExceptionEventArgs t)
        {
            // Handles exceptions raised on the UI thread while a message loop is running and shows
            // the full exception text.
            MessageBox.Show("Fehler:\n" + t.Exception, "MibelixNet");
        }

        /// <summary>
        /// Some unhandled exceptions are converted by the CLR infrastructure. 
        /// This method is executed when a thread throws an uncaught exception.
        /// </summary>
        private static void DoUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so anything that is not an Exception is ignored
            // without a message.
            if (e.ExceptionObject is Exception)
            {
                MessageBox.Show("Fehler:\n" + (Exception)e.ExceptionObject, "MibelixNet");
            }
        }
        #endregion
    }
}
