/*
 * User control whose Text property reads and writes ttText from its XAML, so callers set the
 * tooltip message without reaching into the inner element.
 */
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.Reminder
{
    /// <summary>
    /// Interaktionslogik für ToolTip.xaml
    /// </summary>
    public partial class ToolTip : UserControl
    {
        public ToolTip()
        {
            InitializeComponent();
        }

        public string Text {
            get {
                return ttText.Text;
            }
            set {
                ttText.Text = value;
            }
        }

    }
}
