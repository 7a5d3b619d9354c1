/*
 * Shows a marquee wait dialog until mainWindow.isBusy turns false, then closes itself. On load it
 * starts a background thread that checks the flag once per second. When the flag clears, that
 * thread disables the timer if one exists and marshals Close onto the UI thread.
 */
using System;
using System.Windows.Forms;

namespace TorveZoWorker
{
    public partial class waitstop : Form
    {
        private System.Timers.Timer _timer;
        public int TimerWaitCount = 3000;

        public waitstop()
        {
            InitializeComponent();
        }

        private void waitstop_Load(object sender, EventArgs e)
        {
            progressBar1.Step = 1;
            progressBar1.Maximum = 100;
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.PerformStep();

            System.Threading.Thread tr = new System.Threading.Thread(checkStop);
            tr.Start();
        }

        /// <summary>
        /// Each busy check sleeps one second and then calls itself again, so every second of
        /// waiting adds one stack frame on this thread.
        /// </summary>
        private void checkStop()
        {
            if (!mainWindow.isBusy)
            {
                System.Diagnostics.Debug.WriteLine("istrum");
                if (_timer != null)
                {
                    _timer.Enabled = false;
                }
                try
                {
                    // Close must run on the UI thread, so it goes through Invoke. The caught
                    // exceptions cover a form that is already disposed or has no handle yet.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        this.Close();
                    }));
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }

            }
            else
            {
                System.Diagnostics.Debug.WriteLine("zZZzz...");
                System.Threading.Thread.Sleep(1000);
                checkStop();
            }
        }
    }
}
