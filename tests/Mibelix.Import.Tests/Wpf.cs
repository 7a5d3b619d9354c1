/*
 * Provides small versions of the WPF enums, controls, brushes, bindings, dialogs and a progress
 * window under their usual namespaces, so window code compiles and runs without a display. Most
 * state sits in plain properties. The behaviour lies in the setters of ToggleButton.IsChecked,
 * Selector.SelectedIndex and ContentControl.Content, which raise events, and PerformClick and
 * Klick go through those setters so handlers run in the same order as for a user action.
 * MessageBox.Shown, MessageBox.Antwort and OpenFileDialog.NextFile are static and shared by every
 * caller in the process, so a test sets them before driving the code, and no code in this file
 * clears them.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

// Plain replacements of the WPF types that 024's windows and pages, the wizard of MibelixNetWizard
// and MibelixProgress use, so that their source runs under Mono (no WPF). They keep the state the
// code reads back and raise the events WPF raises: Checked/Unchecked when IsChecked changes (radio
// buttons of one group uncheck each other), SelectionChanged, Loaded when a page's content is put
// into the wizard, Click on PerformClick. Message boxes are collected and answered with Antwort.

namespace System.Windows
{
    public enum Visibility { Visible, Hidden, Collapsed }

    public enum MessageBoxButton { OK, OKCancel, YesNoCancel, YesNo }

    public enum MessageBoxImage { None, Hand, Question, Exclamation, Asterisk }

    public enum MessageBoxResult { None, OK, Cancel, Yes, No }

    public enum TextAlignment { Left, Right, Center, Justify }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
        }
    }

    public struct FontWeight
    {
    }

    public static class FontWeights
    {
        public static readonly FontWeight Bold = new FontWeight();
    }

    public static class MessageBox
    {
        /// <summary>
        /// Every Show call appends one entry made of the caption, a colon, a space and the text;
        /// with the default empty caption an entry starts with ": ".
        /// </summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>
        /// Answer for every button set other than OK; it stays in force across calls until it is
        /// assigned again.
        /// </summary>
        public static MessageBoxResult Antwort = MessageBoxResult.OK;

        public static MessageBoxResult Show(string text, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None)
        {
            Shown.Add(caption + ": " + text);
            // A plain OK box answers OK whatever Antwort holds.
            if (button == MessageBoxButton.OK) return MessageBoxResult.OK;
            // Antwort left at OK is read as consent, so YesNo and YesNoCancel boxes get Yes while
            // OKCancel falls through and gets OK. Example: Antwort = OK with YesNo gives Yes;
            // Antwort = No with YesNo gives No.
            if (Antwort == MessageBoxResult.OK && button != MessageBoxButton.OKCancel) return MessageBoxResult.Yes;
            return Antwort;
        }
    }

    public class Style
    {
        public Style()
        {
        }

        public Style(Type targetType)
        {
        }

        public List<Setter> Setters { get; } = new List<Setter>();
    }

    public class Setter
    {
        public Setter(object property, object value)
        {
        }
    }

    public class FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
        public Visibility Visibility { get; set; }
        public Thickness Margin { get; set; }
        public string Name { get; set; }
        public double MinWidth { get; set; }

        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Internal, so only code in this assembly fires Loaded; ContentControl.Content calls it
        /// when content is assigned.
        /// </summary>
        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Window : Controls.ContentControl
    {
        /// <summary>
        /// The XAML puts the page's grid into the window, which is never shown: it is not loaded.
        /// </summary>
        protected override bool LaedtInhalt
        {
            get { return false; }
        }

        /// <summary>
        /// Set once by Close; the guard there makes a second Close return without raising Closed
        /// again.
        /// </summary>
        public bool IsClosed { get; private set; }

        /// <summary>
        /// Each window instance gets its own Dispatcher, so handlers attached through one window
        /// are not seen by another; nothing here raises its UnhandledException.
        /// </summary>
        public Threading.Dispatcher Dispatcher { get; } = new Threading.Dispatcher();

        public event EventHandler Closed;

        public void Show()
        {
        }

        /// <summary>
        /// Returns true at once without blocking, so code after a modal call carries on as if the
        /// dialog had been accepted.
        /// </summary>
        public bool? ShowDialog()
        {
            return true;
        }

        public void Close()
        {
            // Repeated Close calls are no-ops, so Closed handlers run at most once per window.
            if (IsClosed) return;
            IsClosed = true;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Threading
{
    public delegate void DispatcherUnhandledExceptionEventHandler(object sender, DispatcherUnhandledExceptionEventArgs e);

    public class DispatcherUnhandledExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
        public bool Handled { get; set; }
    }

    public class Dispatcher
    {
        /// <summary>
        /// Declared so handlers can attach; no member in this file raises it.
        /// </summary>
        public event DispatcherUnhandledExceptionEventHandler UnhandledException;
    }
}

namespace System.Windows.Documents
{
    internal static class Leer
    {
    }
}

namespace System.Windows.Input
{
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        /// <summary>
        /// Channels are stored exactly as given; FromRgb adds full opacity, e.g. FromRgb(128, 128,
        /// 128) gives A = 255 and R = G = B = 128.
        /// </summary>
        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public static class Brushes
    {
        /// <summary>
        /// Static readonly single instances, so code can compare a Foreground against these fields
        /// by reference.
        /// </summary>
        public static readonly Brush Black = new SolidColorBrush(Color.FromRgb(0, 0, 0));
        public static readonly Brush Red = new SolidColorBrush(Color.FromRgb(255, 0, 0));
        public static readonly Brush Gray = new SolidColorBrush(Color.FromRgb(128, 128, 128));
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
    }

    public class Binding
    {
        /// <summary>
        /// Keeps only the path text and an optional converter; nothing in this class evaluates the
        /// path against data.
        /// </summary>
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; }
        public IValueConverter Converter { get; set; }
    }
}

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class ItemCollection : List<object>
    {
    }

    public class ContentControl : FrameworkElement
    {
        private object mContent;

        /// <summary>
        /// Window overrides this to false; every other content control here keeps true and loads
        /// its content.
        /// </summary>
        protected virtual bool LaedtInhalt
        {
            get { return true; }
        }

        /// <summary>
        /// Content that enters the window tree (the wizard shows a page) is loaded, as in WPF.
        /// </summary>
        public object Content
        {
            get { return mContent; }
            set
            {
                mContent = value;
                // Loaded fires on every assignment, including reassigning the same element, but
                // only when the value is a FrameworkElement; strings and null are stored without
                // any event.
                if (LaedtInhalt) (value as FrameworkElement)?.RaiseLoaded();
            }
        }
    }

    public class UserControl : ContentControl
    {
    }

    public class Panel : FrameworkElement
    {
        /// <summary>
        /// A plain list: adding a child raises no Loaded, unlike setting ContentControl.Content.
        /// </summary>
        public List<object> Children { get; } = new List<object>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Border : FrameworkElement
    {
    }

    public class Image : FrameworkElement
    {
        public event MouseButtonEventHandler MouseUp;
    }

    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// Objects whose only role is their identity, used as property keys handed to Setter.
        /// </summary>
        public static readonly object TextAlignmentProperty = new object();
        public static readonly object ForegroundProperty = new object();

        public string Text { get; set; } = "";
        public Brush Foreground { get; set; }
        public FontWeight FontWeight { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Label : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        public void PerformClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ToggleButton : ContentControl
    {
        /// <summary>
        /// Starts unchecked as false, not null.
        /// </summary>
        private bool? mChecked = false;

        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;
        public event RoutedEventHandler Click;

        public virtual bool? IsChecked
        {
            get { return mChecked; }
            set
            {
                // Assigning the current value raises nothing. Null counts as a change and, not
                // being true, raises Unchecked: false to null raises Unchecked, null to true
                // raises Checked.
                if (mChecked == value) return;
                mChecked = value;
                if (value == true) Checked?.Invoke(this, new RoutedEventArgs());
                else Unchecked?.Invoke(this, new RoutedEventArgs());
            }
        }

        public virtual void PerformClick()
        {
            // True becomes false, while false and null both become true; Click fires after the
            // Checked or Unchecked handler has run.
            IsChecked = IsChecked != true;
            Click?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Lets RadioButton raise Click without the base toggle, because a C# event can only be
        /// invoked inside the class that declares it.
        /// </summary>
        protected void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class CheckBox : ToggleButton
    {
    }

    public class RadioButton : ToggleButton
    {
        /// <summary>
        /// Each button starts in a group of its own, so checking it affects no other button until
        /// Gruppe is called.
        /// </summary>
        private List<RadioButton> mGruppe = new List<RadioButton>();

        /// <summary>
        /// What GroupName or the common panel does in WPF.
        /// </summary>
        public static void Gruppe(params RadioButton[] rb)
        {
            // One list copied from the array is shared by all members. Calling Gruppe again with
            // some of them gives those a new list, while the rest keep the old list, which still
            // contains them.
            List<RadioButton> g = new List<RadioButton>(rb);
            foreach (RadioButton r in rb) r.mGruppe = g;
        }

        public override bool? IsChecked
        {
            get { return base.IsChecked; }
            set
            {
                // The base setter runs first, so Checked fires on this button before its siblings
                // raise Unchecked; a button already true raises no Checked but still clears its
                // siblings.
                base.IsChecked = value;
                if (value != true) return;
                // Siblings are set through their own setter with false, which returns before this
                // loop, so the recursion stops after one level.
                foreach (RadioButton r in mGruppe)
                    if (r != this) r.IsChecked = false;
            }
        }

        public override void PerformClick()
        {
            // Unlike ToggleButton, a click never unchecks a radio button, and Click fires even
            // when it was already checked.
            IsChecked = true;
            RaiseClick();
        }
    }

    public class ComboBoxItem : ContentControl
    {
        public object Tag { get; set; }
    }

    public class Selector : FrameworkElement
    {
        /// <summary>
        /// -1 stands for no selection.
        /// </summary>
        private int mIndex = -1;

        public ItemCollection Items { get; } = new ItemCollection();

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            // An index at or beyond the current item count reads as -1, so shrinking Items hides
            // the selection without raising SelectionChanged.
            get { return mIndex < Items.Count ? mIndex : -1; }
            set
            {
                // Compares against the stored index, not the clamped one, and does not check the
                // value against Items; setting the same index twice raises SelectionChanged once.
                if (mIndex == value) return;
                mIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public object SelectedItem
        {
            get { return SelectedIndex < 0 ? null : Items[SelectedIndex]; }
            // IndexOf picks the first equal item, and an item not in the list gives -1, which
            // clears the selection.
            set { SelectedIndex = Items.IndexOf(value); }
        }
    }

    public class ComboBox : Selector
    {
    }

    public class ListBox : Selector
    {
    }

    public class DataGrid : Selector
    {
        public List<DataGridColumn> Columns { get; } = new List<DataGridColumn>();
        public Style RowStyle { get; set; }

        public event MouseButtonEventHandler PreviewMouseUp;

        /// <summary>
        /// Selects the row before raising PreviewMouseUp, so a handler sees the clicked row in
        /// SelectedIndex and SelectedItem; clicking the already selected row raises only
        /// PreviewMouseUp.
        /// </summary>
        public void Klick(int row)
        {
            SelectedIndex = row;
            PreviewMouseUp?.Invoke(this, new MouseButtonEventArgs());
        }
    }

    public class DataGridRow
    {
        public static readonly object BackgroundProperty = new object();
    }

    public enum DataGridLengthUnitType { Auto, Pixel, SizeToCells, SizeToHeader, Star }

    public struct DataGridLength
    {
        public DataGridLength(double value, DataGridLengthUnitType type)
        {
        }
    }

    public class DataGridColumn
    {
        public object Header { get; set; }
        public Visibility Visibility { get; set; }
        public DataGridLength Width { get; set; }
        public bool IsReadOnly { get; set; }
        public Style CellStyle { get; set; }
    }

    public class DataGridBoundColumn : DataGridColumn
    {
        public Binding Binding { get; set; }
        public Style ElementStyle { get; set; }
    }

    public class DataGridTextColumn : DataGridBoundColumn
    {
    }

    public class DataGridCheckBoxColumn : DataGridBoundColumn
    {
    }

    public class DatePicker : FrameworkElement
    {
        public DateTime? SelectedDate { get; set; }
    }
}

namespace Microsoft.Win32
{
    /// <summary>
    /// The file "chosen" is the one a test puts into NextFile; null stands for cancel.
    /// </summary>
    public class OpenFileDialog
    {
        /// <summary>
        /// ShowDialog reads it but never clears it, so every dialog returns the same file until it
        /// is assigned again.
        /// </summary>
        public static string NextFile;

        public string DefaultExt { get; set; }
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public bool Multiselect { get; set; }
        public string FileName { get; set; }

        public string[] FileNames
        {
            // Always a one-element array, even with Multiselect set, and after a cancel that
            // element is null.
            get { return new[] { FileName }; }
        }

        public bool? ShowDialog()
        {
            // Overwrites any preset FileName on each call; the result is true exactly when
            // NextFile is not null.
            FileName = NextFile;
            return NextFile != null;
        }
    }
}

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// The progress window of MibelixNetOption (a WPF window): keeps the last progress and text.
    /// </summary>
    public class MibelixProgress : System.Windows.Window
    {
        /// <summary>
        /// Only Text is taken from the arguments; Titel and bCancel are not stored.
        /// </summary>
        public MibelixProgress(string Titel, string Text, bool bCancel)
        {
            this.Text = Text;
        }

        /// <summary>
        /// Plain flag that nothing here sets, so code polling it reads false until a caller assigns
        /// it.
        /// </summary>
        public bool Canceled { get; set; }
        public double Progress { get; set; }
        public string Text { get; set; }
    }
}
