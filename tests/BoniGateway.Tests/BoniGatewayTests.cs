/*
 * Drives the gateway program's forms against a GatewayService on a loopback port that is free when
 * each test starts, with one account line giving user, password and firm. The constructor points
 * the program's web-service setting at that gateway and clears the static login state in core, so
 * every test starts logged out. Each test runs its form code through UiDriver, which fills in the
 * login dialog and confirms message boxes. The message texts it collects serve both as assertions
 * and as failure text. The last test sets up its own HttpListener to check that a gzip-compressed
 * reply comes back as the original PDF bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Bonigateway;
using Bonigateway._forms;
using BoniGatewayService;
using Xunit;

namespace BoniGateway.Tests
{
    /// <summary>
    /// The program against the gateway stand-in on a free loopback port.
    /// </summary>
    public class BoniGatewayTests : IDisposable
    {
        private readonly GatewayService gateway;

        public BoniGatewayTests()
        {
            // Port 0 lets the system pick a free port. The probe is stopped at once so that the
            // gateway can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            // One account line with fields separated by semicolons; the tests rely on its first
            // three fields as user, password and firm name.
            gateway = new GatewayService(port, new[] { "pruefer;Geheim1;Prüf GmbH;7=K0815=Zentrale;1=Onlineshop;" });
            gateway.Start();
            Properties.Settings.Default["BoniGateway_ws_VOPservice"] = gateway.Url;
            // core keeps the login in static fields, so a login from an earlier test would
            // otherwise carry over.
            core.gw_login = false;
            core.gw_user = core.gw_pwd = core.gw_firma = "";
        }

        public void Dispose()
        {
            gateway.Dispose();
        }

        [Theory]
        [InlineData("Geheim1", true)]
        [InlineData("geheim1", false)]
        public void GetLogin_KeepsOnlyALoginTheGatewayAccepts(string pwd, bool accepted)
        {
            // The gateway compares the password case by case, so geheim1 must be refused.
            var ui = new UiDriver("pruefer", pwd);
            ui.Run(() => new core().getLogin());

            // On refusal, all three static fields keep the empty values set in the constructor,
            // and exactly one failure message is shown.
            Assert.Equal(accepted, core.gw_login);
            Assert.Equal(accepted ? "Prüf GmbH" : "", core.gw_firma);
            Assert.Equal(accepted ? "pruefer" : "", core.gw_user);
            Assert.Equal(accepted ? 0 : 1, ui.Messages.Count(m => m.Contains("Anmeldung fehlgeschlagen")));
        }

        [Fact]
        public void Vollauskunft_ListsTheHits_AndWritesTheChosenReportToTemp()
        {
            // The report is expected under this fixed name in the temp folder. It is deleted first
            // so that a file from an earlier run cannot pass the test.
            var pdf = Path.Combine(Path.GetTempPath(), "VollauskunftBeispielHandelKG.pdf");
            File.Delete(pdf);
            var ui = new UiDriver("pruefer", "Geheim1");
            ui.Run(() =>
            {
                var form1 = new Form1();
                form1.Show();
                // Showing Form1 asks for a login, which UiDriver answers, so gw_login is already
                // true here.
                Assert.True(core.gw_login);
                Menu(form1, "vollauskunftToolStripMenuItem").PerformClick();
                // The menu item puts a vollauskunft control as the first child of panel1; Find
                // with false searches only panel1's direct children.
                var voll = (vollauskunft) form1.Controls.Find("panel1", false)[0].Controls[0];
                voll.a_name.Text = "Beispiel Handel KG";
                voll.a_strasse.Text = "Hafenstr. 3";
                voll.a_plz.Text = "20457";
                voll.a_ort.Text = "Hamburg";
                ((ComboBox) voll.Controls.Find("cbx_kennziffer", true)[0]).SelectedIndex = 1;
                ((ComboBox) voll.Controls.Find("cbx_intresse", true)[0]).SelectedIndex = 1;
                ((Button) voll.Controls.Find("searchbutton", true)[0]).PerformClick();

                var hits = voll.lv_rsList.Items.Cast<ListViewItem>().ToList();
                // The gateway answers this search with three hits, all starting with the name
                // searched for. The first hit's subitems must be exactly these six texts.
                Assert.Equal(3, hits.Count);
                Assert.Equal(new[] { "Beispiel Handel KG", "Hafenstr. 3", "20457", "Hamburg", "aktiv", "100" },
                    hits[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.All(hits, h => Assert.StartsWith("Beispiel Handel KG", h.Text));

                // With a hit selected and checkBox1 ticked, sendbutton fetches the report, after
                // which the save menu item must be enabled.
                hits[0].Selected = true;
                ((CheckBox) voll.Controls.Find("checkBox1", true)[0]).Checked = true;
                ((Button) voll.Controls.Find("sendbutton", true)[0]).PerformClick();
                Assert.True(Menu(form1, "speichernToolStripMenuItem").Enabled);
                form1.Close();
            });

            // The messages collected by UiDriver become the failure text, so a refused request
            // shows why the PDF is missing.
            Assert.True(File.Exists(pdf), string.Join("\n", ui.Messages));
            Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(pdf), 0, 4));
        }

        [Fact]
        public void GetPdfFromUrl_GivesThePdfOfACompressedReply()
        {
            // The same free-port probe, here for a separate HttpListener that serves the report
            // link.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint) probe.LocalEndpoint).Port + "/bericht.pdf";
            probe.Stop();
            var pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n");
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(url.Substring(0, url.LastIndexOf('/') + 1));
                server.Start();
                // a web server compresses the reply when the request accepts gzip
                server.BeginGetContext(r =>
                {
                    var ctx = server.EndGetContext(r);
                    var body = new MemoryStream();
                    // If the request offers gzip, the body is compressed and flagged with
                    // Content-Encoding. GetPdfFromUrl must then unpack it for the bytes to equal
                    // pdf.
                    if ((ctx.Request.Headers["Accept-Encoding"] ?? "").Contains("gzip"))
                    {
                        ctx.Response.AddHeader("Content-Encoding", "gzip");
                        // leaveOpen true keeps body usable after the GZipStream is disposed;
                        // disposing it writes the gzip trailer.
                        using (var gz = new System.IO.Compression.GZipStream(body, System.IO.Compression.CompressionMode.Compress, true))
                            gz.Write(pdf, 0, pdf.Length);
                    }
                    else
                        body.Write(pdf, 0, pdf.Length);
                    ctx.Response.ContentType = "application/pdf";
                    // The length of what is actually sent, which is the compressed size when gzip
                    // was used.
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body.ToArray(), 0, (int) body.Length);
                    ctx.Response.Close();
                }, null);

                byte[] bytes = null;
                var ui = new UiDriver("pruefer", "Geheim1");
                // The call runs on UiDriver's STA thread, and the bytes are passed out through the
                // captured local.
                ui.Run(() => bytes = new Form1().GetPdfFromUrl(url));

                Assert.Equal(pdf, bytes);
            }
        }

        /// <summary>
        /// Finds a menu item by name anywhere in the main menu, submenus included; First throws if
        /// no item has that name.
        /// </summary>
        private static ToolStripItem Menu(Form form, string name)
        {
            return Items(form.MainMenuStrip.Items).First(i => i.Name == name);
        }

        /// <summary>
        /// Walks depth-first, giving each item before the items of its own dropdown and recursing
        /// into every ToolStripDropDownItem.
        /// </summary>
        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem i in items)
            {
                yield return i;
                if (i is ToolStripDropDownItem d)
                    foreach (var c in Items(d.DropDownItems))
                        yield return c;
            }
        }
    }
}
