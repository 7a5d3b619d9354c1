/*
 * Window whose ShowMe and HideMe start the "showMe" and "hideMe" storyboards from its resources on
 * itself; FindResource throws if either key is missing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.WpfWizControls
{
    /// <summary>
    /// Interaction logic for MibelixGridOptions.xaml
    /// </summary>
    public partial class MibelixGridOptions : Window
    {
        public MibelixGridOptions()
        {
            InitializeComponent();
        }

        public void ShowMe()
        {
           ((System.Windows.Media.Animation.Storyboard)this.FindResource("showMe")).Begin(this);
        }
        public void HideMe()
        {
            ((System.Windows.Media.Animation.Storyboard)this.FindResource("hideMe")).Begin(this);
        }


    }
}
