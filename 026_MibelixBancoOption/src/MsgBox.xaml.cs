/*
 * Builds the dialog's buttons at run time from a MessageBoxButton choice and reports the clicked
 * one as Result. Each case presets Result to the answer of the button marked IsCancel, so closing
 * the window without a button returns that answer. Escape clicks that same button, which gives the
 * same result. The second constructor only reveals the option control.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Meldungs-Fenster mit den Tasten von MessageBoxButton; mit Flag zeigt es dazu die Option,
    /// deren Änderung sofort gespeichert wird. Schließen ohne Taste gibt Abbrechen bzw. Nein.
    /// </summary>
    public partial class MsgBox : Window
    {
        private MessageBoxResult mResult;

        public MsgBox(MessageBoxButton button)
        {
            InitializeComponent();
            switch (button)
            {
                // With OK alone, the single button is both default and cancel, so Enter, Escape
                // and closing the window all give OK.
                case MessageBoxButton.OK:
                    AddButton("_OK", MessageBoxResult.OK, true, true);
                    mResult = MessageBoxResult.OK;
                    break;
                case MessageBoxButton.OKCancel:
                    AddButton("_OK", MessageBoxResult.OK, true, false);
                    AddButton("_Abbrechen", MessageBoxResult.Cancel, false, true);
                    mResult = MessageBoxResult.Cancel;
                    break;
                case MessageBoxButton.YesNo:
                    AddButton("_Ja", MessageBoxResult.Yes, true, false);
                    AddButton("_Nein", MessageBoxResult.No, false, true);
                    mResult = MessageBoxResult.No;
                    break;
                // Any other value, YesNoCancel included, gets three buttons here. No is neither
                // default nor cancel, so only a click on it returns No.
                default:
                    AddButton("_Ja", MessageBoxResult.Yes, true, false);
                    AddButton("_Nein", MessageBoxResult.No, false, false);
                    AddButton("_Abbrechen", MessageBoxResult.Cancel, false, true);
                    mResult = MessageBoxResult.Cancel;
                    break;
            }
        }

        public MsgBox(MessageBoxButton button, MibelixOption.mibelixFlags flag) : this(button)
        {
            optFlag.Visibility = Visibility.Visible;
        }

        public MessageBoxResult Result
        {
            get { return mResult; }
        }

        private void AddButton(string text, MessageBoxResult result, bool isDefault, bool isCancel)
        {
            Button b = new Button();
            b.Content = text;
            b.MinWidth = 75;
            b.Margin = new Thickness(6, 0, 0, 0);
            b.IsDefault = isDefault;
            b.IsCancel = isCancel;
            // The handler captures this button's own result, so each button writes its answer
            // before the window closes.
            b.Click += delegate { mResult = result; Close(); };
            spButtons.Children.Add(b);
        }
    }
}
