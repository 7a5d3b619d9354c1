/*
 * Starts the Windows Forms application only if no other process with the same name is running. It
 * then opens frmMain and passes the first command-line argument when that argument is non-empty.
 */
namespace ValraFen
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // The list includes the current process, so a count above one means another process
            // shares this name.
            Process[] processesByName = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            if (processesByName.Length > 1)
            {
                // The dialog offers only OK, so Exit runs after it closes and Main returns without
                // starting a message loop.
                if (MessageBox.Show("Das Programm ist bereits gestartet.", "ValraFen", MessageBoxButtons.OK, MessageBoxIcon.Hand) == DialogResult.OK)
                {
                    Application.Exit();
                }
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                string dir = "";
                if (args != null)
                {
                    if (args.Length != 0)
                    {
                        dir = args[0];
                    }
                    // An empty first argument is handled the same as no argument.
                    if (string.IsNullOrEmpty(dir))
                    {
                        Application.Run(new frmMain());
                    }
                    else
                    {
                        Application.Run(new frmMain(dir));
                    }
                }
                else
                {
                    Application.Run(new frmMain());
                }
            }
        }
    }
}
