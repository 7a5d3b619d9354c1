/*
 * Minimal replacements for the WPF types, the wizard control and the dialog windows, so the
 * card-reader and chipTAN pages run in the tests without WPF. They record what the pages do
 * instead of showing it. MessageBox.Shown and Fenster.Log are static lists that the tests clear
 * themselves. The wizard keeps its pages and button states, the install window counts SetWizard
 * calls, and each window logs its creation, ShowDialog and Close. The XAML halves of the partial
 * pages hold controls that the tests read directly.
 */
using System.Collections.Generic;
using Mibelix.Banco.Db;
using Mibelix.Banco.Wizard;

namespace System.Windows
{
    /// <summary>
    /// Visible is the first member and so the default: a new element is visible unless it is set
    /// otherwise.
    /// </summary>
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Plain replacement of the WPF message box: keeps the texts shown.
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// Both Show overloads keep only the text. The caption is dropped.
        /// </summary>
        public static readonly List<string> Shown = new List<string>();

        public static void Show(string text)
        {
            Shown.Add(text);
        }

        public static void Show(string text, string caption)
        {
            Shown.Add(text);
        }
    }
}

namespace System.Windows.Input
{
    public enum Key
    {
        None
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
        public bool Handled { get; set; }
    }

    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// Plain replacements of the WPF controls of the pages: only the properties the pages use.
    /// </summary>
    public class UIElement
    {
        public Visibility Visibility { get; set; }
    }

    public class Grid : UIElement
    {
    }

    public class Label : UIElement
    {
        public object Content { get; set; }
    }

    public class TextBox : UIElement
    {
        /// <summary>
        /// The text starts as "" rather than null.
        /// </summary>
        public string Text { get; set; } = "";
    }

    public class RadioButton : UIElement
    {
        /// <summary>
        /// IsChecked is null until a page sets it, so an unset button is neither true nor false.
        /// </summary>
        public bool? IsChecked { get; set; }
    }

    /// <summary>
    /// Items holds plain objects, so the tests can add clsLeser rows directly.
    /// </summary>
    public class ItemCollection : List<object>
    {
    }

    public class ListBox : UIElement
    {
        public ItemCollection Items { get; } = new ItemCollection();
        /// <summary>
        /// -1 means that nothing is selected.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;
    }

    public class DataGridColumn
    {
        public Visibility Visibility { get; set; }
        public int DisplayIndex { get; set; }
    }

    /// <summary>
    /// DataGrid derives from ListBox to get Items and SelectedIndex.
    /// </summary>
    public class DataGrid : ListBox
    {
        public List<DataGridColumn> Columns { get; } = new List<DataGridColumn>();
        public DataGridColumn CurrentColumn { get; set; }

        public DataGrid(int iColumns)
        {
            // Each column's DisplayIndex starts equal to its position, for example 0 to 6 for the
            // 7-column reader grid.
            for (int i = 0; i < iColumns; i++) Columns.Add(new DataGridColumn { DisplayIndex = i });
        }
    }
}

namespace Mibelix.Banco.Wizard
{
    public class MibelixWizardPage
    {
        /// <summary>
        /// Both defaults return true, so a page that overrides neither, such as Manuel, always lets
        /// the wizard go on.
        /// </summary>
        public virtual bool OnLoad()
        {
            return true;
        }

        public virtual bool Plausi()
        {
            return true;
        }
    }

    /// <summary>
    /// Plain replacement of the wizard control: keeps the pages added and the button states.
    /// </summary>
    public class MibelixWizard
    {
        public readonly List<string> Pages = new List<string>();
        /// <summary>
        /// Buttons is keyed by button index and is filled only by EnableButton. Reading an index
        /// that was never set throws KeyNotFoundException.
        /// </summary>
        public readonly Dictionary<int, bool> Buttons = new Dictionary<int, bool>();
        public int WeiterClicks;

        /// <summary>
        /// Only the name is kept. The page and the caption are ignored.
        /// </summary>
        public void AddPage(string name, MibelixWizardPage page, string forwardCaption = "")
        {
            Pages.Add(name);
        }

        public void ChangeNextName(int index, string caption)
        {
        }

        public void EnableButton(int button, bool enabled)
        {
            Buttons[button] = enabled;
        }

        public void WeiterClick()
        {
            WeiterClicks++;
        }
    }
}

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Plain replacement of the WPF progress window.
    /// </summary>
    public class MibelixProgress
    {
        /// <summary>
        /// The arguments are ignored and the properties start at their defaults.
        /// </summary>
        public MibelixProgress(string Titel, string Text, bool bCancel)
        {
        }

        public double MinWidth { get; set; }
        public double Progress { get; set; }
        public string Text { get; set; }
        public bool Canceled { get; set; }

        public void Show()
        {
        }

        public void Close()
        {
        }
    }
}

namespace Mibelix.Banco.CardReader
{
    using System.Windows.Controls;

    /// <summary>
    /// The controls of the pages' XAML (the other half of each partial page class).
    /// </summary>
    public partial class AutoErkennung
    {
        internal Grid grd = new Grid();
        internal Label lblInfo = new Label();
        internal Label lblReader = new Label();
        internal DataGrid grdReaders = new DataGrid(7);
        /// <summary>
        /// lblTest starts hidden.
        /// </summary>
        internal Label lblTest = new Label { Visibility = System.Windows.Visibility.Hidden };
        internal TextBox txtT1 = new TextBox();
        internal TextBox txtT2 = new TextBox();

        /// <summary>
        /// When this runs, it collapses the reader grid's second column.
        /// </summary>
        private void InitializeComponent()
        {
            grdReaders.Columns[1].Visibility = System.Windows.Visibility.Collapsed;
        }
    }

    public partial class Protokoll
    {
        internal Grid grd = new Grid();
        internal Label lblInfo = new Label();
        internal ListBox lstReaders = new ListBox();
        internal Label lblProtokoll = new Label();
        internal RadioButton rbCTAPI = new RadioButton();
        internal RadioButton rbPCSC = new RadioButton();

        private void InitializeComponent()
        {
        }
    }

    public class Timeout : Testing.Fenster
    {
        /// <summary>
        /// The constructor ignores T1 and T2, so both times stay "" until ShowDialog fills them
        /// from OkTimes.
        /// </summary>
        public string Time1 = "";
        public string Time2 = "";

        /// <summary>
        /// How the user leaves the dialog: OK with these times, or (null) cancelling, after which WPF
        /// gives DialogResult false and Time1/Time2 stay empty.
        /// </summary>
        public static string[] OkTimes;

        public Timeout(string T1, string T2)
        {
        }

        /// <summary>
        /// This hides Fenster.ShowDialog. The base call still logs "ShowDialog Timeout", and the
        /// result is true only when OkTimes is set, which then needs at least two entries.
        /// </summary>
        public new bool? ShowDialog()
        {
            base.ShowDialog();
            DialogResult = OkTimes != null;
            if (OkTimes != null)
            {
                Time1 = OkTimes[0];
                Time2 = OkTimes[1];
            }
            return DialogResult;
        }
    }

    public class Manuel : MibelixWizardPage
    {
    }

    /// <summary>
    /// Plain replacement of the card-reader wizard window: its wizard and pages.
    /// </summary>
    public class MibelixCTInstall : Testing.Fenster
    {
        public MibelixWizard wiz = new MibelixWizard();
        public AutoErkennung ae = new AutoErkennung();
        public Manuel m = new Manuel();
        /// <summary>
        /// Counts how often the pages ask the window to rebuild the wizard.
        /// </summary>
        public int SetWizardCalls;

        public void SetWizard()
        {
            SetWizardCalls++;
        }
    }
}

namespace Mibelix.Banco.Chipcard
{
    using System.Windows.Controls;

    public partial class Protokoll
    {
        internal Grid grd = new Grid();
        internal Label lblInfo = new Label();
        internal ListBox lstReaders = new ListBox();
        internal Label lblProtokoll = new Label();
        internal RadioButton rbCTAPI = new RadioButton();
        internal RadioButton rbPCSC = new RadioButton();

        private void InitializeComponent()
        {
        }
    }

    public class MibelixChipTANUSB : Testing.Fenster
    {
        public MibelixChipTANUSB(Connection db, string option) : base(db, option)
        {
        }

        /// <summary>
        /// A fixed result for callers that read it after the dialog.
        /// </summary>
        public string Result = "chipTAN-Ergebnis";
    }
}

namespace Testing
{
    /// <summary>
    /// Plain replacement of a wizard window: records its creation (with the database and option it
    /// gets), ShowDialog and Close in Log.
    /// </summary>
    public class Fenster
    {
        /// <summary>
        /// The entries read "new &lt;type&gt; &lt;db or -&gt; &lt;option&gt;", "ShowDialog
        /// &lt;type&gt;" and "Close &lt;type&gt;".
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        public bool? DialogResult;

        public Fenster()
        {
            // GetType gives the runtime type, so each subclass logs its own name.
            Log.Add("new " + GetType().Name);
        }

        public Fenster(Connection db, string option)
        {
            // A null db logs "-" and any other logs "db". A null option adds nothing after the
            // space, so new MibelixImport(conn, null) logs "new MibelixImport db ".
            Log.Add("new " + GetType().Name + " " + (db == null ? "-" : "db") + " " + option);
        }

        public bool? ShowDialog()
        {
            Log.Add("ShowDialog " + GetType().Name);
            // DialogResult stays null unless a subclass sets it, as Timeout does.
            return DialogResult;
        }

        public void Close()
        {
            Log.Add("Close " + GetType().Name);
        }
    }
}

namespace Mibelix.Banco.Archiv
{
    public class MibelixArchiv : Testing.Fenster
    {
        /// <summary>
        /// A null database is passed, so the log shows "-" for it.
        /// </summary>
        public MibelixArchiv(string option) : base(null, option)
        {
        }

        public string Result = "comp";
    }
}

namespace Mibelix.Banco.Backup
{
    public class MibelixBackup : Testing.Fenster
    {
        /// <summary>
        /// A null database is passed, so creating it with "backup_auto" logs "new MibelixBackup -
        /// backup_auto".
        /// </summary>
        public MibelixBackup(string option) : base(null, option)
        {
        }

        public int Result = 1;
    }
}

namespace Mibelix.Banco.Export
{
    public class MibelixExport : Testing.Fenster
    {
        public MibelixExport(string option, Connection db) : base(db, option)
        {
        }

        /// <summary>
        /// For example, "clipboard", "17" and 3 become the option "clipboard 17 3".
        /// </summary>
        public MibelixExport(string option, Connection db, string sID, int KontoID) : base(db, option + " " + sID + " " + KontoID)
        {
        }
    }
}

namespace Mibelix.Banco.Import
{
    public class MibelixImport : Testing.Fenster
    {
        public MibelixImport(Connection db, string option) : base(db, option)
        {
        }

        public int Result = 2;
    }
}

namespace Mibelix.Banco.SQLConvert
{
    public class MibelixSQLConvert : Testing.Fenster
    {
        /// <summary>
        /// The option is empty, so the log line ends with a space after "db" or "-".
        /// </summary>
        public MibelixSQLConvert(Connection db) : base(db, "")
        {
        }

        public int Result = 0;
    }
}

namespace Mibelix.Banco.Charts.Controls
{
    public class UCBanco7Chart
    {
    }
}
