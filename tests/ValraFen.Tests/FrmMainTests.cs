using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ValraFen;
using Xunit;

namespace ValraFen.Tests
{
    public class FrmMainTests
    {
        [Fact]
        public void FrmMain_ListsTheDllsOfRegisterConfig()
        {
            // Lower-case names: the program looks for the lower-case file name.
            string dir = Path.Combine(Path.GetTempPath(), "valrafen_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(typeof(frmMain).Assembly.Location, Path.Combine(dir, "netlib.dll"));
            File.WriteAllBytes(Path.Combine(dir, "badlib.dll"), new byte[] { 0x4D, 0x5A, 0x90, 0 });
            File.WriteAllText(Path.Combine(dir, "registerConfig.xml"),
                "<data><dll xmlns=\"codebase\">netlib.dll</dll><dll xmlns=\"codebase\">badlib.dll</dll>" +
                "<dll xmlns=\"codebase\">fehlt.dll</dll></data>");
            try
            {
                using (frmMain form = new frmMain())
                {
                    // The folder the user picks; the form loads registerConfig.xml from it.
                    ((TextBox)form.Controls.Find("txtPfadAktuell", true)[0]).Text = dir;
                    form.Show();

                    // The .NET assembly is listed and checked; a non-.NET DLL for regasm and a
                    // missing one are not.
                    CheckedListBox list = (CheckedListBox)form.Controls.Find("cbListDlls", true)[0];
                    Assert.Equal(new[] { "netlib.dll" }, list.Items.Cast<string>().ToArray());
                    Assert.Equal(1, list.CheckedItems.Count);
                    Assert.Equal("Gefundene DLLs", ((GroupBox)form.Controls.Find("groupBox1", true)[0]).Text);

                    // The info window shows name, version and path of the found DLLs.
                    using (frmShowAssemblyInfos infos = new frmShowAssemblyInfos())
                    {
                        infos.Show();
                        ListView lv = (ListView)infos.Controls.Find("lvInfos", true)[0];
                        Assert.Equal(1, lv.Items.Count);
                        Assert.Equal("ValraFen", lv.Items[0].SubItems[0].Text);
                        Assert.Equal("0.0.0.0", lv.Items[0].SubItems[1].Text);
                        Assert.Equal(Path.Combine(dir, "netlib.dll"), lv.Items[0].SubItems[2].Text.Replace('\\', '/'));
                    }
                }
            }
            finally
            {
                // The program writes its log beside the test host.
                File.Delete(logWriter.Path);
                Directory.Delete(dir, true);
            }
        }
    }
}
