/*
 * Runs a form test body on a new STA thread and, on that thread, starts a Windows Forms timer that
 * every 50 ms answers modal forms it has not seen before. A Windows Forms timer ticks only while
 * its thread pumps messages, which a modal dialog's loop does, so each dialog is answered from
 * inside its own loop. When the body ends, an exception it threw is raised again on the caller's
 * thread with its original stack trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace BoniGateway.Tests
{
    /// <summary>
    /// Runs a test body on its own STA thread and answers the program's modal dialogs meanwhile:
    /// the login dialog gets the given user and password, message boxes are noted and confirmed.
    /// </summary>
    internal class UiDriver
    {
        private readonly string user;
        private readonly string pwd;
        /// <summary>
        /// Forms already answered. A form stays in OpenForms and stays modal until its loop ends,
        /// so without this set a later tick would answer it a second time.
        /// </summary>
        private readonly HashSet<Form> handled = new HashSet<Form>();
        /// <summary>
        /// Each confirmed message box as "title: text", for tests to check.
        /// </summary>
        public readonly List<string> Messages = new List<string>();

        public UiDriver(string user, string pwd)
        {
            this.user = user;
            this.pwd = pwd;
        }

        public void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                // Created on the body's thread, so its ticks arrive there and may touch the forms.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => Answer();
                timer.Start();
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits at most two minutes, so a dialog that is never closed ends the test with a
            // timeout instead of hanging.
            if (!thread.Join(TimeSpan.FromMinutes(2)))
                throw new TimeoutException("UI did not finish");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        private void Answer()
        {
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !handled.Contains(f)).ToList())
            {
                handled.Add(f);
                // The login dialog gets user and password and is submitted through its accept
                // button.
                if (f is login l)
                {
                    l.a_user.Text = user;
                    l.a_pwd.Text = pwd;
                    ((Button) l.AcceptButton).PerformClick();
                }
                else
                {
                    // Mono's message box keeps its text in msgbox_text.
                    var text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    // If the field does not exist, GetValue is skipped and only "title: " is
                    // noted.
                    Messages.Add(f.Text + ": " + text?.GetValue(f));
                    // Setting DialogResult on a modal form closes it and gives OK to whoever
                    // opened it.
                    f.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}
