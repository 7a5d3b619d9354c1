/*
 * Starts the worker application: it loads the core, reads auto-login values and runs the main
 * window with the core's worker info. It shows a message box if loading fails or the window
 * throws.
 */
using System;
using System.Windows.Forms;

namespace TorveZoWorker
{
    static class Program
    {
        public static validateAssembly initDLL = new validateAssembly();
        public static RenlaZo.Core core = new RenlaZo.Core();


        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {


            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // getAutoLoginValues runs only after loadCore(true) reports success, so workerInfo is
            // read only from a loaded core.
            if (core.loadCore(true))
            {
                core.workerInfo.getAutoLoginValues();
                try
                {
                    Application.Run(new mainWindow(core.workerInfo));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }

            }
            else
            {
                MessageBox.Show("Worker kann nicht gestartet werden");
            }
        }
    }
}
