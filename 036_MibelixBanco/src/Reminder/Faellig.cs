using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Reminder
{
	public partial class Faellig : MibelixWizardPage
	{
        private clsReminder mReminder;
        private MainWindow mWin;

		public Faellig()
		{
			this.InitializeComponent();
		}

        /// <summary>
        /// Shows the orders due within the lead days. Like Vorschau, this must be called again
        /// after every ReadRemindDat, because that read replaces the list.
        /// </summary>
        public void Init(MainWindow win, clsReminder remind)
        {
            try
            {
                mWin = win;
                mReminder = remind;
                lvFaellig.ItemsSource = remind.FaelligeAuftraege;
                lblTitel.Content = "Fällige Aufträge: " + remind.FaelligeAuftraege.Count.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler:\n" + ex.ToString(), "Reminder_InitFaellig");
            }
        }

        public Grid GetGrid()
        {
            return grd;
        }

        /// <summary>
        /// Removes the selected order from Remind.dat; the lists are read again.
        /// </summary>
        private void btnErledigt_Click(object sender, RoutedEventArgs e)
        {
            var ad = lvFaellig.SelectedItem as clsAuftragsDaten;
            if (ad == null) return;
            mReminder.RemoveAuftragAndWrite(ad.ID);
            Init(mWin, mReminder);
        }

        /// <summary>
        /// Hides the window in the tray; the reload timer opens it again while orders are due.
        /// </summary>
        private void btnSpaeter_Click(object sender, RoutedEventArgs e)
        {
            mWin.ToTray("Sie werden an die fälligen Aufträge erneut erinnert.", false);
        }

        private void MibelixWizardPage_Closing(object sender, CancelEventArgs e)
        {
            mReminder = null;
        }

	}
}
