using System.Windows;

namespace Mibelix.Banco.Wizard
{
    /// <summary>
    /// One wizard page. The page window is never shown itself: MibelixWizard moves its content
    /// (the Grid grd) into the wizard while the page is current and back when it leaves. The host
    /// closes the page windows when it ends.
    /// </summary>
    public class MibelixWizardPage : Window
    {
        /// <summary>
        /// Called each time the wizard shows the page, after the buttons are set.
        /// </summary>
        public virtual bool OnLoad()
        {
            return true;
        }

        /// <summary>
        /// Called before the wizard leaves the page through Forward or Finish; false keeps it on the page.
        /// </summary>
        public virtual bool Plausi()
        {
            return true;
        }
    }
}
