using System;
using System.Windows;
using System.Windows.Threading;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Fortschritts-Fenster (0 bis 100) mit Text und, falls gewünscht, der Taste Abbrechen.
    /// </summary>
    public partial class MibelixProgress : Window
    {
        public delegate void CancelHandler();
        /// <summary>
        /// Wird beim Klick auf Abbrechen ausgelöst.
        /// </summary>
        public event CancelHandler Cancel;

        private bool mCanceled = false;

        public MibelixProgress(string Titel, string Text) : this(Titel, Text, false)
        {
        }

        public MibelixProgress(string Titel, string Text, bool bCancel)
        {
            InitializeComponent();
            Title = Titel;
            lblText.Text = Text;
            if (!bCancel) cmdCancel.Visibility = Visibility.Collapsed;
        }

        public double Progress
        {
            get { return pbProgress.Value; }
            set { pbProgress.Value = value; Refresh(); }
        }

        public string Text
        {
            get { return lblText.Text; }
            set { lblText.Text = value; Refresh(); }
        }

        public bool Canceled
        {
            get { return mCanceled; }
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            mCanceled = true;
            cmdCancel.IsEnabled = false;
            if (Cancel != null) Cancel();
        }

        /// <summary>
        /// Die Aufrufer arbeiten im UI-Thread weiter: hier zeichnet sich das Fenster neu und nimmt
        /// einen Klick auf Abbrechen an.
        /// </summary>
        private void Refresh()
        {
            Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }
    }
}
