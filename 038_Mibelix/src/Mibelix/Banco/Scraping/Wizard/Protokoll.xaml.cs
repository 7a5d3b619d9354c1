using Mibelix.Banco.Wizard;

namespace Mibelix.Banco.Scraping.Wizard
{
    /// <summary>
    /// Protokoll.xaml: preview of the control file recorded on the page Anmelden; changes made here are sent.
    /// </summary>
    public partial class Protokoll : MibelixWizardPage
    {
        public Protokoll()
        {
            InitializeComponent();
        }

        public override bool OnLoad()
        {
            txtXml.Text = Anmelden.m_xmlContent ?? "";
            return true;
        }

        public override bool Plausi()
        {
            Anmelden.m_xmlContent = txtXml.Text;
            return true;
        }
    }
}
