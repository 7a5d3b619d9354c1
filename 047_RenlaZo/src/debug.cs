/*
 * Static debugging helpers. The output flag, on by default, gates the message box and the debug
 * file, while openDebugText always shows a modal dialog.
 */
using RenlaZo.forms;
using System.IO;
using System.Windows.Forms;

namespace RenlaZo
{
    public static class debug
    {
        public static bool output = true;
        public static void debugMessageBox(string text)
        {
            if (debug.output)
            {
                MessageBox.Show(text);
            }
        }
        public static void openDebugText(string Text)
        {
            CopyClipBoardDebug cf = new CopyClipBoardDebug(Text);
            cf.ShowDialog();
        }
        public static void debugFile(string text, string zeile)
        {
            if (debug.output)
            {
                string filename = ".\\debug.txt";
                // Appends zeile, a blank line and then text to debug.txt in the current working
                // directory, creating the file if needed.
                File.AppendAllText(filename, zeile + "\r\n\r\n" + text + "\r\n");
            }
        }
    }
}
