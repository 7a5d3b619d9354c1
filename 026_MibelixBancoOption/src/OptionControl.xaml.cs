/*
 * Binds a checkbox to one stored option flag of MibelixOption. The check state is read from the
 * store when Flag is assigned, when the parameterised constructor runs and on load. It is written
 * back either at once through the check handlers when AutoSave is on, or in a batch when Save is
 * called. _wasChecked mirrors the last value read or written, so the handlers write only on a real
 * change. A flag whose integer value is not positive turns off every read and write.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Interaction logic for OptionControl.xaml
    /// </summary>
    public partial class OptionControl : CheckBox
    {
        public OptionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Controls built here start with AutoSave off, so their changes reach the store only
        /// through Save, as OptionTable.Save does. Assigning Flag already loads the stored state,
        /// so the following GetFlag call loads it a second time.
        /// </summary>
        public OptionControl(MibelixOption.mibelixFlags flag, string Text)
        {
            InitializeComponent();
            Flag = flag;
            GetFlag();
            this.Content = Text;
            AutoSave = false;
        }

        #region Properties
        public static readonly DependencyProperty FlagProperty =
            DependencyProperty.Register("Flag", typeof(MibelixOption.mibelixFlags),typeof(OptionControl));
        private bool _wasChecked;

        public static readonly DependencyProperty AutoSaveProperty =
            DependencyProperty.Register("AutoSave", typeof(bool), typeof(OptionControl), new PropertyMetadata(true));

        public Boolean AutoSave
        {
            get { return (Boolean)GetValue(AutoSaveProperty); }
            set { SetValue(AutoSaveProperty, value); }
        }
               
        /// <summary>
        /// Assigning a flag immediately pulls its stored value into IsChecked.
        /// </summary>
        public MibelixOption.mibelixFlags Flag
        {
            get 
            {
                return (MibelixOption.mibelixFlags)GetValue(FlagProperty); 
            }
            set
            {
                SetValue(FlagProperty, value);
                GetFlag();
            }
        }
        #endregion
        #region Spezial
        public void Save()
        {
            if ((int)Flag > 0)
            {
                MibelixOption.SetFlag(Flag, (bool)IsChecked);
                _wasChecked = (bool)IsChecked;
            }
        }

        /// <summary>
        /// _wasChecked is assigned before IsChecked, so a check handler fired by the change already
        /// sees matching state and writes nothing back.
        /// </summary>
        private void GetFlag()
        {
            if ((int)Flag > 0)
            {
                _wasChecked = MibelixOption.GetFlag(Flag);
                IsChecked = _wasChecked;
            }
        }
        
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (AutoSave && _wasChecked && ((int)Flag > 0))
            {
                MibelixOption.SetFlag(Flag, false);
                _wasChecked = false;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!_wasChecked && AutoSave && ((int)Flag > 0))
            {
                MibelixOption.SetFlag(Flag, true);
                _wasChecked = true;
            }
        }

        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            GetFlag();
        }
        #endregion
    }
}
