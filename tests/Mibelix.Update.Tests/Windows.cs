namespace System.Windows
{
    /// <summary>
    /// Plain replacement of WPF's message box for Mono: keeps the last text.
    /// </summary>
    public static class MessageBox
    {
        public static string LastText;

        public static void Show(string sText)
        {
            LastText = sText;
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
        public event System.Action Cancel;

        public MibelixProgress(string Titel, string Text)
        {
        }

        public double Progress { get; set; }

        public void Close()
        {
        }
    }
}
