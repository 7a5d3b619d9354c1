/*
 * Gives MibelixEPay just enough of the WPF, Win32 dialog and generated XAML surface to compile and
 * run in tests. Message boxes, the clipboard and the file dialog keep their data in static fields
 * that a test can read or preset. FlowDocument rebuilds its symbol list from Blocks on every call,
 * so pointers and ranges see the current paragraphs. A TextPointer is only a document and an
 * offset into that list.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using System.Windows.Documents;

// Plain replacements of the few WPF types that 040's MibelixEPay, MibelixSepaSequenz and
// clsGlaeubigerID use, so that their source runs under Mono (no WPF). The text model follows
// WPF's: a FlowDocument is a row of symbols (element start, characters, element end), a
// TextPointer an offset in it, and TextRange.Text ends each paragraph with "\r\n".

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Collects what would be shown, so a test can see error boxes.
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// Static and never cleared here, so entries build up across tests unless a test clears the
        /// list.
        /// </summary>
        public static readonly List<string> Shown = new List<string>();

        public static void Show(string text, string caption = "")
        {
            // Caption Fehler and text x give "Fehler: x"; an empty caption leaves a leading colon.
            Shown.Add(caption + ": " + text);
        }
    }

    public static class Clipboard
    {
        /// <summary>
        /// Starts empty rather than null, so GetText before any SetText returns an empty string.
        /// </summary>
        private static string mText = "";

        public static string GetText()
        {
            return mText;
        }

        public static void SetText(string text)
        {
            mText = text;
        }
    }

    public class Window
    {
        public void Close()
        {
        }
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
        }
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// Items, SelectedIndex and the Text an editable combo box shows for the selected item.
    /// </summary>
    public class ComboBox
    {
        /// <summary>
        /// Keeps the last value set even when it is out of range, so an index set before its item
        /// is added takes effect once Items grows.
        /// </summary>
        private int mIndex = -1;

        public List<object> Items { get; } = new List<object>();
        public string Text { get; set; } = "";

        public int SelectedIndex
        {
            // Reports -1 when the stored index is at or past the end of Items.
            get { return mIndex < Items.Count ? mIndex : -1; }
            set
            {
                mIndex = value;
                // Text is copied only for an index inside Items; setting -1 leaves the typed text
                // as it is.
                if (value >= 0 && value < Items.Count)
                    Text = Items[value].ToString();
            }
        }
    }

    public class TextBox
    {
        public string Text { get; set; } = "";

        public void AppendText(string text)
        {
            Text += text;
        }
    }

    public class Label
    {
        public System.Windows.Media.Brush Background { get; set; }
    }

    public class Button
    {
        public event RoutedEventHandler Click;

        public void PerformClick()
        {
            // Handlers run before PerformClick returns; with no handler attached, nothing happens.
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class RichTextBox
    {
        public FlowDocument Document { get; } = new FlowDocument();

        public TextRange Selection
        {
            get { return new TextRange(Document.ContentStart, Document.ContentStart); }
        }
    }
}

namespace System.Windows.Documents
{
    public enum LogicalDirection { Backward, Forward }

    public enum TextPointerContext { None, Text, EmbeddedElement, ElementStart, ElementEnd }

    public static class TextElement
    {
        public static readonly object BackgroundProperty = new object();
    }

    public class Block
    {
    }

    public class Inline
    {
    }

    public class Run : Inline
    {
        public Run(string text)
        {
            // A null text becomes empty, so Symbols can add its characters without a check.
            Text = text ?? "";
        }

        public string Text { get; }
    }

    public class Paragraph : Block
    {
        public Paragraph(Inline inline)
        {
            Inlines.Add(inline);
        }

        public List<Inline> Inlines { get; } = new List<Inline>();
    }

    public class FlowDocument
    {
        public List<Block> Blocks { get; } = new List<Block>();

        public TextPointer ContentStart
        {
            get { return new TextPointer(this, 0); }
        }

        public TextPointer ContentEnd
        {
            // The end offset equals the symbol count, one past the last symbol.
            get { return new TextPointer(this, Symbols().Count); }
        }

        /// <summary>
        /// '\u0001' stands for an element start, '\u0002' for a run end, '\u0003' for a paragraph end.
        /// </summary>
        internal List<char> Symbols()
        {
            // Example: one paragraph holding the Run AB yields start, start, A, B, run end,
            // paragraph end. That is six symbols, so ContentEnd sits at offset 6.
            List<char> s = new List<char>();
            foreach (Block b in Blocks)
            {
                s.Add('\u0001');
                // The casts accept only Paragraph blocks holding Run inlines; anything else throws
                // InvalidCastException.
                foreach (Inline i in ((Paragraph)b).Inlines)
                {
                    s.Add('\u0001');
                    s.AddRange(((Run)i).Text);
                    s.Add('\u0002');
                }
                s.Add('\u0003');
            }
            return s;
        }
    }

    public class TextPointer
    {
        internal readonly FlowDocument Doc;
        internal readonly int Offset;

        internal TextPointer(FlowDocument doc, int offset)
        {
            Doc = doc;
            Offset = offset;
        }

        public TextPointerContext GetPointerContext(LogicalDirection direction)
        {
            List<char> s = Doc.Symbols();
            // The direction is not used: the symbol at the offset, looking forward, decides the
            // context, and an offset at or past the end gives None.
            if (Offset >= s.Count)
                return TextPointerContext.None;
            if (s[Offset] == '\u0001')
                return TextPointerContext.ElementStart;
            if (s[Offset] == '\u0002' || s[Offset] == '\u0003')
                return TextPointerContext.ElementEnd;
            return TextPointerContext.Text;
        }

        public int GetTextRunLength(LogicalDirection direction)
        {
            return GetTextInRun(direction).Length;
        }

        public string GetTextInRun(LogicalDirection direction)
        {
            List<char> s = Doc.Symbols();
            StringBuilder sb = new StringBuilder();
            for (int i = Offset; i < s.Count && s[i] > '\u0003'; i++)
                sb.Append(s[i]);
            return sb.ToString();
        }

        public TextPointer GetPositionAtOffset(int offset)
        {
            int o = Offset + offset;
            // Positions from 0 up to and including the symbol count are valid; any other position
            // gives null.
            return o < 0 || o > Doc.Symbols().Count ? null : new TextPointer(Doc, o);
        }

        public TextPointer GetNextContextPosition(LogicalDirection direction)
        {
            if (Offset >= Doc.Symbols().Count)
                return null;
            int run = GetTextRunLength(direction);
            // Steps over a whole text run, or over one marker when there is no text. From offset 2
            // in the example above, the run AB moves the pointer to 4.
            return new TextPointer(Doc, Offset + (run > 0 ? run : 1));
        }
    }

    public class TextRange
    {
        public TextRange(TextPointer start, TextPointer end)
        {
            // Swapping keeps Start at the lower offset, so Text reads forward whichever order the
            // pointers were given in.
            Start = start.Offset <= end.Offset ? start : end;
            End = start.Offset <= end.Offset ? end : start;
        }

        public TextPointer Start { get; }
        public TextPointer End { get; }

        public string Text
        {
            get
            {
                List<char> s = Start.Doc.Symbols();
                StringBuilder sb = new StringBuilder();
                for (int i = Start.Offset; i < End.Offset && i < s.Count; i++)
                {
                    // Paragraph ends become \r\n and the other markers are dropped, so the whole
                    // example document reads AB\r\n.
                    if (s[i] == '\u0003')
                        sb.Append("\r\n");
                    else if (s[i] > '\u0003')
                        sb.Append(s[i]);
                }
                return sb.ToString();
            }
        }

        public void ApplyPropertyValue(object property, object value)
        {
        }
    }
}

namespace Microsoft.Win32
{
    /// <summary>
    /// The file "chosen" is the one a test puts into NextFile; null stands for cancel.
    /// </summary>
    public class OpenFileDialog
    {
        public static string NextFile;

        public string DefaultExt { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// NextFile stays set after the call, so later dialogs return the same file until a test
        /// changes it.
        /// </summary>
        public bool? ShowDialog()
        {
            FileName = NextFile;
            return NextFile != null;
        }
    }
}

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// What the build generates from MibelixEPay.xaml: the named controls and the button wiring.
    /// </summary>
    public partial class MibelixEPay
    {
        internal RichTextBox rtbText;
        internal ComboBox cboEmpf, cboIBAN, cboBIC, cboBetrag;
        internal TextBox txtVWZ;
        internal Label lblEmpf, lblIBAN, lblBIC, lblBetrag, lblVWZ;
        internal Button btnAdd, btnReplace, btnPdfAdd, btnPdfReplace, btnOK, btnCancel;

        /// <summary>
        /// Creates every named control and wires each of the six buttons to its click handler; all
        /// these fields are null until this has run.
        /// </summary>
        private void InitializeComponent()
        {
            rtbText = new RichTextBox();
            cboEmpf = new ComboBox();
            cboIBAN = new ComboBox();
            cboBIC = new ComboBox();
            cboBetrag = new ComboBox();
            txtVWZ = new TextBox();
            lblEmpf = new Label();
            lblIBAN = new Label();
            lblBIC = new Label();
            lblBetrag = new Label();
            lblVWZ = new Label();
            btnAdd = new Button();
            btnAdd.Click += btnAdd_Click;
            btnReplace = new Button();
            btnReplace.Click += btnReplace_Click;
            btnPdfAdd = new Button();
            btnPdfAdd.Click += btnPdfAdd_Click;
            btnPdfReplace = new Button();
            btnPdfReplace.Click += btnPdfReplace_Click;
            btnOK = new Button();
            btnOK.Click += btnOK_Click;
            btnCancel = new Button();
            btnCancel.Click += btnCancel_Click;
        }
    }
}
