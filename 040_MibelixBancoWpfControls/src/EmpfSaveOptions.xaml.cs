/*
 * Shows save choices in a popup and stores them as shared option flags. On load, the combined
 * automatic-saving flags check either the Alwa or the Neve choice. SaveOptions writes those flags
 * back, and the close button saves first when SaveOnClose is set, then raises PopupClose.
 */
using System.Windows;
using System.Windows.Controls;
using Mibelix.Banco.Option;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaction logic for EmpfSaveOptions.xaml
    /// </summary>
    public partial class EmpfSaveOptions : UserControl
    {
        public delegate void PopCloseDelegate();
        public event PopCloseDelegate PopupClose;
       
        public EmpfSaveOptions()
        {
            InitializeComponent();
        }

        bool _SaveOnClose;
        public bool SaveOnClose
        {
            get { return _SaveOnClose; }
            set { _SaveOnClose = value; }
        }

        public bool SaveThisEmpf
        {
            get
            {
                // True when either the Once or the Alwa choice is checked.
                return ((optEmpfOnce.IsChecked.Value) | (optEmpfAlwa.IsChecked.Value));
            }
        }

        public void SaveOptions()
        {
            // All three flags are set or cleared together from the Alwa choice alone, so choosing
            // Once leaves the flags cleared.
            MibelixOption.SetFlag((MibelixOption.mibelixFlags.Automat_Saving | 
                MibelixOption.mibelixFlags.Automat_Save_Succ |
                MibelixOption.mibelixFlags.Automat_Save_Fail
                ), optEmpfAlwa.IsChecked.Value);
        }

        private void cmdPopClose_Click(object sender, RoutedEventArgs e)
        {
            // Saving runs before PopupClose is raised, so its handlers already see the updated
            // flags.
            if (SaveOnClose) SaveOptions();
            if (PopupClose != null) PopupClose();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.Automat_Saving | 
                MibelixOption.mibelixFlags.Automat_Save_Succ |
                MibelixOption.mibelixFlags.Automat_Save_Fail
                ))
                optEmpfAlwa.IsChecked = true;
            else
                optEmpfNeve.IsChecked = true;
        }
    }
}
