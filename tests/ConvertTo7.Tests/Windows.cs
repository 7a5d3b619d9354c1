namespace System.Windows
{
    /// <summary>
    /// Plain replacement of the WPF window for Mono (no WPF).
    /// </summary>
    public class Window
    {
        public Window Owner { get; set; }

        public void Close()
        {
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }
}

namespace ConvertTo7
{
    /// <summary>
    /// What MainWindow.xaml gives the window.
    /// </summary>
    public partial class MainWindow
    {
        private Textfeld txtLog = new Textfeld();

        private void InitializeComponent()
        {
        }
    }

    public class Textfeld
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Plain replacement of the path dialog: as if cancelled.
    /// </summary>
    public class frmPfade : System.Windows.Window
    {
        public string CurUser { get; set; }
        public string AllUser { get; set; }
        public bool Result { get; private set; }

        public bool? ShowDialog()
        {
            return Result;
        }
    }
}
