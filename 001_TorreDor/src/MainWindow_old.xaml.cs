using System.Windows;
using System.Windows.Controls;

namespace TorreDor
{
    /// <summary>
    /// Interaction logic for MainWindow - Kopieren.xaml
    /// </summary>
    public partial class MainWindow_old : Window
    {

        /// <summary>
        /// Designer-generated constructor; the XAML holds only an empty grid.
        /// </summary>
        public MainWindow_old()
        {
            InitializeComponent();
        }

    }
}
