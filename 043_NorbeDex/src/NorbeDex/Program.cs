using System;
using System.Windows.Forms;
using NorbeDex.Properties;

namespace NorbeDex
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(DoThreadException);
            try { Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException); } catch { }
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DoUnhandledException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Application.Run(new frmMain());
            }
            catch (Exception ex)
            {
#if DEBUG
                if (MessageBox.Show("Beim Programmunterbruch ist folgender Fehler aufgetreten: " + ex.ToString(), "BanCo-Ticker", MessageBoxButtons.AbortRetryIgnore) == DialogResult.Retry)
                {
                    Application.Restart();
                }
#endif
            }
        }

        private static void DoThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
        {
            MessageBox.Show("Fehler:\n" + t.Exception, "BanCo-Ticker");
        }

        private static void DoUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is System.Exception)
            {
                MessageBox.Show("Fehler:\n" + (System.Exception)e.ExceptionObject, "BanCo-Ticker");
            }
        }
    }
}
