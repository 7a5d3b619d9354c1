using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Scraping.Wizard
{
    /// <summary>
    /// Start.xaml: introduction to the teach-in.
    /// </summary>
    public partial class Start : MibelixWizardPage
    {
        public Start()
        {
            InitializeComponent();
        }
    }
}
