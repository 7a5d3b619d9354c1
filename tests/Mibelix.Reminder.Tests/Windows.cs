using System;

namespace System.Windows
{
    /// <summary>
    /// Plain replacement of the WPF MessageBox for Mono (no WPF): clsReminder only shows errors
    /// with it; the text goes to the error output instead of a window.
    /// </summary>
    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
        }

        public static void Show(string messageBoxText, string caption)
        {
            Console.Error.WriteLine(caption + ": " + messageBoxText);
        }
    }
}
