/*
 * Fills a three-column list (name, version, path) with one row per entry in frmMain.filePaths when
 * the dialog loads, and the Ok button closes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace ValraFen
{
    /// <summary>
    /// Zeigt Name, Version und Pfad der gefundenen DLLs (frmMain.filePaths).
    /// </summary>
    public partial class frmShowAssemblyInfos : Form
    {
        public frmShowAssemblyInfos()
        {
            InitializeComponent();
        }

        #region Ereignisprozeduren

        private void frmShowAssemblyInfos_Load(object sender, EventArgs e)
        {
            foreach (string path in frmMain.filePaths)
            {
                string name, version;
                try
                {
                    // GetAssemblyName reads the manifest without loading the assembly and throws
                    // for a file that is not a .NET assembly, which sends that file to the catch
                    // branch.
                    AssemblyName assemblyName = AssemblyName.GetAssemblyName(path);
                    name = assemblyName.Name;
                    version = assemblyName.Version.ToString();
                }
                catch (System.Exception)
                {
                    // Keine .NET-Assembly (z.B. für regsvr32): Dateiname und Dateiversion.
                    name = Path.GetFileName(path);
                    // A null FileVersion, from a file without a version resource, becomes an empty
                    // column.
                    version = FileVersionInfo.GetVersionInfo(path).FileVersion ?? "";
                }
                // The order of the values must match the columns colName, colVersion and colPfad.
                lvInfos.Items.Add(new ListViewItem(new string[] { name, version, path }));
            }
        }

        private void btnCloseDialog_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
