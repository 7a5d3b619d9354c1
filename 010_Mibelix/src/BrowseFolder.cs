/*
 * Shows a modal folder picker and returns its selected path, whatever the dialog's result.
 */
using System.Windows.Forms;

static class BrowseFolder
{
    public static string Browse(string Prompt)
    {
        FolderBrowserDialog getFolder = new FolderBrowserDialog();
        getFolder.ShowDialog();
        return getFolder.SelectedPath;
    }
}
