/*
 * Runs a test body on its own STA thread while a Windows Forms timer on that thread polls for
 * visible modal forms. Each such form is answered once, either by the handler registered for its
 * type through Answer, or by being closed and recorded in Unexpected. Run first points the option
 * settings at a fresh temporary folder, then waits for the thread, asserts that no unexpected
 * dialog appeared, rethrows the body's exception and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Mibelix.Banco.Option;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mibelix.Controls.Tests
{
    /// <summary>
    /// Runs a test on its own UI thread with fresh option files in a temporary folder, answers the
    /// dialogs the test expects and closes (and reports) any other, so no test waits on a window.
    /// </summary>
    internal class Ui
    {
        /// <summary>
        /// Keyed by the exact runtime type (f.GetType()), so a handler for a base form type does
        /// not catch its subclasses; a second Answer for the same type replaces the first.
        /// </summary>
        private readonly Dictionary<Type, Action<Form>> answers = new Dictionary<Type, Action<Form>>();
        /// <summary>
        /// A form is added here before its handler runs, so neither a tick during the handler nor a
        /// later tick answers it twice.
        /// </summary>
        private readonly HashSet<Form> handled = new HashSet<Form>();
        public readonly List<string> Unexpected = new List<string>();

        public Ui Answer<T>(Action<T> answer) where T : Form
        {
            answers[typeof(T)] = f => answer((T)f);
            return this;
        }

        public void Run(Action body)
        {
            string dir = Path.Combine(Path.GetTempPath(), "controls_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Daten"));
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetPathAllUser, dir);
            MibelixOption.SetSetting(MibelixOption.mibelixSettings.mibelixSetIniDatei, Path.Combine(dir, "BanCoUser.aop7"));
            Exception error = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                // A Windows Forms timer ticks on the thread that created it, and only while that
                // thread pumps messages, as a modal dialog's loop or WaitFor does.
                timer.Tick += (s, e) => AnswerDialogs();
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
            // Windows Forms needs a single-threaded apartment for its UI thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            try
            {
                if (!thread.Join(TimeSpan.FromMinutes(2)))
                    throw new TimeoutException("UI did not finish");
                // Checked before the body's exception is rethrown, so an unexpected dialog is
                // reported first.
                Assert.Empty(Unexpected);
                // Capture keeps the body's original stack trace when the exception crosses back to
                // the test thread.
                if (error != null)
                    ExceptionDispatchInfo.Capture(error).Throw();
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        private void AnswerDialogs()
        {
            // ToList takes a snapshot, because answering or closing a form changes
            // Application.OpenForms while it is being enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !handled.Contains(f)).ToList())
            {
                handled.Add(f);
                Action<Form> answer;
                if (answers.TryGetValue(f.GetType(), out answer))
                {
                    answer(f);
                }
                else
                {
                    // Records the title followed by the texts of every nested control, so the
                    // failure message shows what the dialog said.
                    Unexpected.Add(f.Text + ": " + string.Join(" ", All(f).Select(c => c.Text)));
                    // Closing ends the modal loop, so the ShowDialog call inside the body returns
                    // instead of blocking the test.
                    f.Close();
                }
            }
        }

        /// <summary>Lets the UI thread work until the condition holds or the seconds have passed.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 5)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                // DoEvents lets the answer timer tick and pending UI work run; on timeout the loop
                // just ends without error, so callers must check the condition themselves.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Depth-first pre-order without the parent itself: a panel holding a button yields the
        /// panel, then the button.
        /// </summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c))
                    yield return child;
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by Name; with no match the index [0] throws, and among
            // duplicates the first match wins.
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
