/*
 * Options page for the reminder's RunInTray flag and lead time. Init copies the current values
 * into the check box and combo box and only then sets mbLoaded. Because of that, change events
 * raised while the controls are being filled do not write back. After loading, every change goes
 * straight to clsReminder, whose setters persist it to Remind.ini.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Procs;
using System.ComponentModel;

namespace Mibelix.Banco.Reminder
{
	public partial class Optionen : MibelixWizardPage
	{
        private bool mbLoaded = false;
        private clsReminder mReminder;
        private MibelixWizard mWiz;

        public Optionen()
		{
			this.InitializeComponent();
		}

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool Plausi()
        {
            return true;
        }

        public override bool OnLoad()
        {
            return true;
        }

        public void Init(MibelixWizard wiz, clsReminder remind)
        {
            try
            {
                mWiz = wiz;

                mReminder = remind;
                chkRunInTray.IsChecked = remind.RunInTray;
                // The combo index is used directly as the number of lead days. ReadRemindIni
                // accepts 0 to 14 and resets anything else to 0.
                cboReminder.SelectedIndex = remind.Vorlauf;


                mbLoaded = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler:\n" + ex.ToString(), "Reminder_InitOptionen");
            }
        }

        /// <summary>
        /// Drops the reminder reference when the page closes. Change handlers must not run after
        /// this, since they dereference mReminder.
        /// </summary>
        private void MibelixWizardPage_Closing(object sender, CancelEventArgs e)
        {
            mReminder = null;
        }

        private void chkRunInTray_Checked(object sender, RoutedEventArgs e)
        {
            if (mbLoaded)
            {
                mReminder.RunInTray = (bool)chkRunInTray.IsChecked;
            }
        }

        private void cboReminder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mbLoaded) mReminder.Vorlauf = cboReminder.SelectedIndex;
        }

	}
}
