/*
 * Shows a finished perfLog in a two-column details list: InitializeComponent builds eleven fixed
 * labelled rows, then the constructor writes each value into the second column of its row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace PriveRel.performance
{

    public class ausgabe : Form
    {
        private IContainer components;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;

        public ausgabe(perfLog values)
        {
            InitializeComponent();                                 
            // Row indexes must follow the order of items added in InitializeComponent; reordering
            // either side puts values under the wrong labels.
            listView1.Items[0].SubItems[1].Text = values.umsaetze.ToString();                                 
            listView1.Items[1].SubItems[1].Text = values.Bestellungen.ToString();              
            listView1.Items[2].SubItems[1].Text = values.Kombinationen.ToString();
            listView1.Items[3].SubItems[1].Text = values.exactmatch.ToString();
            listView1.Items[4].SubItems[1].Text = values.containMatch.ToString();
            listView1.Items[5].SubItems[1].Text = values.kombiMatch.ToString();
            // Reads total seconds from the stopwatch, so startLog must have created it; stopping
            // it before this keeps the shown figure fixed.
            listView1.Items[6].SubItems[1].Text = values.laufzeit.Elapsed.TotalSeconds.ToString() + " Sekunden";
            listView1.Items[7].SubItems[1].Text = values.abfrageexact.ToString();
            listView1.Items[8].SubItems[1].Text = values.abfragecontain.ToString();
            listView1.Items[9].SubItems[1].Text = values.abfragekombi.ToString();
            // Gesamt is the sum of the three query counters, e.g. 3 exact + 5 contain + 2 kombi
            // shows 10.
            listView1.Items[10].SubItems[1].Text = (values.abfragekombi+values.abfrageexact+values.abfragecontain).ToString();
        }
        private void ausgabe_Load(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ListViewItem listViewItem1 = new ListViewItem(new string[] { "Umsätze", "" }, -1);
            ListViewItem listViewItem2 = new ListViewItem(new string[] { "Bestellungen", "" }, -1);
            ListViewItem listViewItem3 = new ListViewItem(new string[] { "Kombinationen", "" }, -1);
            ListViewItem listViewItem4 = new ListViewItem(new string[] { "Exakte Treffer", "" }, -1);
            ListViewItem listViewItem5 = new ListViewItem(new string[] { "Enthält Treffer", "" }, -1);
            ListViewItem listViewItem6 = new ListViewItem(new string[] { "Teilbetrag", "" }, -1);
            ListViewItem listViewItem7 = new ListViewItem(new string[] { "Laufzeit", "" }, -1);
            ListViewItem listViewItem8 = new ListViewItem(new string[] { "Abfrage Exact", "" }, -1);
            ListViewItem listViewItem9 = new ListViewItem(new string[] { "Abfrage enthält", "" }, -1);
            ListViewItem listViewItem10 = new ListViewItem(new string[] { "Abfrage Kombination", "" }, -1);
            ListViewItem listViewItem11 = new ListViewItem(new string[] { "Gesamt", "" }, -1);
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.GridLines = true;
            this.listView1.Items.AddRange(new ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11});
            this.listView1.Location = new System.Drawing.Point(12, 23);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(393, 309);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Art";
            this.columnHeader1.Width = 111;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Treffer";
            this.columnHeader2.Width = 208;
            // 
            // ausgabe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 367);
            this.Controls.Add(this.listView1);
            this.Name = "ausgabe";
            this.Text = "ausgabe";
            this.Load += new EventHandler(this.ausgabe_Load);
            this.ResumeLayout(false);
        }
    }
}
