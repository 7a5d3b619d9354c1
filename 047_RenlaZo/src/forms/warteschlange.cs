/*
 * Lists the queued rows in a details ListView and keeps each row's upload task key in the item's
 * Tag. The upload button walks the items in list order, calls the export for each key and writes
 * the outcome into the last column, advancing the progress bar after each one.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace RenlaZo.forms
{
    /// <summary>
    /// Queue of invoice documents still to be uploaded (rows of rgExport.checkWarteschlange);
    /// "Übertragen" uploads them one by one through rgExport.uploadfromDB.
    /// </summary>
    public class warteschlange : Form
    {
        public static bool isOpened;

        private readonly DataTable rs;
        private readonly ListView lvQueue = new ListView();
        private readonly Button btnUpload = new Button();
        private readonly ProgressBar progressBar1 = new ProgressBar();
        private readonly rgExport export = new rgExport();

        public warteschlange(DataTable rs)
        {
            this.rs = rs;
            this.Text = "Warteschlange Rechnungsexport";
            this.ClientSize = new Size(640, 360);
            this.lvQueue.View = View.Details;
            this.lvQueue.FullRowSelect = true;
            this.lvQueue.Dock = DockStyle.Fill;
            foreach (var c in new[] { "Firma", "Art", "Rechnung", "Korrektur", "Versuche", "Status" })
            {
                this.lvQueue.Columns.Add(c, 100);
            }
            // Columns as read by checkWarteschlange: 2 cNameFirma, 4 cArt, 5 cRechnungsNr,
            // 6 kUploadTask, 11 cKorrekturNr, 14 nVersuch.
            foreach (DataRow r in rs.Rows)
            {
                // The sixth column starts empty and is filled in with the upload result later.
                var item = new ListViewItem(new[] { r[2].ToString(), r[4].ToString(), r[5].ToString(), r[11].ToString(), r[14].ToString(), "" });
                // Tag holds kUploadTask as a string, which the upload loop passes back to
                // uploadfromDB through item.Tag.ToString().
                item.Tag = r[6].ToString();
                this.lvQueue.Items.Add(item);
            }
            this.progressBar1.Dock = DockStyle.Bottom;
            // Math.Max keeps Maximum at 1 or more even when the queue has no rows.
            this.progressBar1.Maximum = Math.Max(1, rs.Rows.Count);
            this.btnUpload.Text = "Übertragen";
            this.btnUpload.Dock = DockStyle.Bottom;
            this.btnUpload.Click += new EventHandler(this.btnUpload_Click);
            this.Controls.Add(this.lvQueue);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnUpload);
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // The button stays disabled for the whole loop, so a second click cannot start another
            // pass while DoEvents processes messages.
            this.btnUpload.Enabled = false;
            this.progressBar1.Value = 0;
            foreach (ListViewItem item in this.lvQueue.Items)
            {
                item.SubItems[5].Text = this.export.uploadfromDB(item.Tag.ToString()) ? "übertragen" : "Fehler";
                this.progressBar1.PerformStep();
                // DoEvents lets the list and the progress bar repaint between uploads, since the
                // loop runs on the UI thread.
                Application.DoEvents();
            }
            this.btnUpload.Enabled = true;
        }
    }
}
