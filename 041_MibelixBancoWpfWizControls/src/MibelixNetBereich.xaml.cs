using System;
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.WpfWizControls
{
    /// <summary>
    /// Date-range picker: the button shows the chosen range and opens the list of ranges; choosing
    /// one sets Bereich and raises ButtonClick with its name and its position in the list.
    /// </summary>
    public partial class MibelixNetBereich : UserControl
    {
        public event ButtonClickEventHandler ButtonClick;

        private eModus mModus = eModus.Normal;

        public MibelixNetBereich() : this(false)
        {
        }

        public MibelixNetBereich(bool bCurrentMonth)
        {
            InitializeComponent();
            foreach (string s in Bereiche)
                AddBereich(s);
            mCurrentMonth = bCurrentMonth;
            Bereich = Bereiche[0];
        }

        /// <summary>
        /// Name of the chosen range; setting it works out its dates.
        /// </summary>
        public string Bereich
        {
            get { return mBereich; }
            set
            {
                GetBereich(value ?? "", mCurrentMonth);
                Anzeigen();
            }
        }

        /// <summary>
        /// Whether the "letzte n Monate" include the current month.
        /// </summary>
        public bool CurrentMonth
        {
            get { return mCurrentMonth; }
            set
            {
                mCurrentMonth = value;
                Bereich = mBereich;
            }
        }

        public eModus Modus
        {
            get { return mModus; }
            set
            {
                mModus = value;
                lblDatum.Visibility = mModus == eModus.Kompakt ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Adds a range to the list: a name GetBereich knows or a text "dd.MM.yyyy - dd.MM.yyyy".
        /// </summary>
        public void AddBereich(string sBereich)
        {
            MenuItem mi = new MenuItem();
            mi.Header = sBereich;
            mi.Click += mnuBereich_Click;
            mnuBereich.Items.Add(mi);
        }

        public void AddBereich(DateTime dVon, DateTime dBis)
        {
            AddBereich(BereichText(dVon, dBis));
        }

        public void Close()
        {
            mnuBereich.IsOpen = false;
        }

        private void Anzeigen()
        {
            btnBereich.Content = mBereich;
            lblDatum.Text = mBereich == "alle" ? "" : BereichText(mVon, mBis);
        }

        private void btnBereich_Click(object sender, RoutedEventArgs e)
        {
            mnuBereich.PlacementTarget = btnBereich;
            mnuBereich.IsOpen = true;
        }

        private void mnuBereich_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            Bereich = mi.Header.ToString();
            ButtonClickEventHandler d = ButtonClick;
            if (d != null)
                d(mBereich, mnuBereich.Items.IndexOf(mi), "");
        }
    }
}
