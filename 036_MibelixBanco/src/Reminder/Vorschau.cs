/*
 * Wizard page listing upcoming, not yet due orders. Init binds its list view to the reminder's
 * Vorschau list.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using Mibelix.Banco.Wizard;
using System.Windows;

namespace Mibelix.Banco.Reminder
{
	public partial class Vorschau : MibelixWizardPage
	{
        private clsReminder mReminder;

		public Vorschau()
		{
			this.InitializeComponent();
		}

        public void Init(clsReminder remind)
        {
            try
            {
                mReminder = remind;
                // ReadRemindDat assigns a newly sorted list to Vorschau, so this binding has to be
                // set again after every reread, as the main window's timer does.
                lvVorschau.ItemsSource = remind.Vorschau;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler:\n" + ex.ToString(), "Reminder_InitVorschau");
            }
        }

        public Grid GetGrid()
        {
            return grd;
        }

        public override bool OnLoad()
        {
            return true;
        }

        public override bool Plausi()
        {
            return true;
        }

        private void MibelixWizardPage_Closing(object sender, CancelEventArgs e)
        {
            mReminder = null;
        }

	}
}
