/*
 * Opens a folder picker and returns the chosen path. The Prompt argument is not used.
 */
using System.Windows.Forms;
using Mibelix.Banco.NetClient;

static class BrowseFolder
   {
   public static string Browse(string Prompt)
      {
      string s;
      FolderBrowserDialog fbd = new FolderBrowserDialog();
      fbd.ShowDialog();
      s = fbd.SelectedPath;
      return s;
      }
   }
