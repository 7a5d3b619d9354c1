using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// Plain replacement of WPF's message box for Mono: answers None, as if closed.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string sText, string sTitel = "", MessageBoxButton button = MessageBoxButton.OK)
        {
            return MessageBoxResult.None;
        }
    }

    public enum MessageBoxButton { OK, YesNoCancel }

    public enum MessageBoxResult { None, Yes, No }
}

namespace System.Windows.Input
{
    public static class Mouse
    {
        public static object OverrideCursor;
    }

    public static class Cursors
    {
        public static object Wait;
    }
}

namespace Mibelix.Banco.Backup
{
    /// <summary>
    /// Plain replacement of the wizard window for Mono (no WPF): the pages that Backup and Restore
    /// report to, the user list of the Benutzer page, and the lines shown on the progress page.
    /// </summary>
    public class MibelixBackup
    {
        public double Width = 600;
        public Benutzer b = new Benutzer();
        public Fortschritt f = new Fortschritt();

        public void ChangePath(string sPath)
        {
        }
    }

    public class Benutzer
    {
        public Liste grdBenutzer = new Liste();
    }

    public class Liste
    {
        public List<clsBenutzer> Items = new List<clsBenutzer>();
    }

    public class Fortschritt
    {
        public List<string> Zeilen = new List<string>();

        public void ShowProgress(string sText)
        {
            Zeilen.Add(sText);
        }
    }
}

namespace Mibelix.Banco.Option
{
    /// <summary>
    /// Plain replacement of 026's progress window (a WPF window).
    /// </summary>
    public class MibelixProgress
    {
        public MibelixProgress(string Titel, string Text)
        {
        }

        public double MinWidth { get; set; }
        public double Progress { get; set; }
        public string Text { get; set; }

        public void Show()
        {
        }

        public void Close()
        {
        }
    }
}
