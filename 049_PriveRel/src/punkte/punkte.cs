/*
 * Lets the user edit a table of integer point weights kept as static fields on the values class.
 * When the form loads, each NumericUpDown is filled from its matching field. When Speichern is
 * clicked, every control is written back and the punkteChanged flag is set before the form closes.
 * Because the weights are static, any code reading values sees the new numbers as soon as the form
 * saves them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PriveRel.punkte

{
    public class changePunkte : Form
    {
        /// <summary>
        /// Static, so it outlives the form: after the dialog closes it is true only if Speichern
        /// was clicked, and stays false if the window was closed any other way.
        /// </summary>
        public static bool punkteChanged;

        private IContainer components;
        private Label label1;
        private Button Speichern;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private NumericUpDown vornameExact;
        private NumericUpDown vornameenth;
        private Label label8;
        private Label label9;
        private NumericUpDown nachnameent;
        private NumericUpDown nachnameexact;
        private NumericUpDown kundennummerent;
        private NumericUpDown kundennummerex;
        private NumericUpDown rgnrent;
        private NumericUpDown rgnrex;
        private NumericUpDown bestellnrent;
        private NumericUpDown bestellnrex;
        private NumericUpDown betrag;
        private NumericUpDown teilbetrag;
        private NumericUpDown extbestellnrcontains;
        private NumericUpDown extbestellnrexact;
        private Label label10;
        private Label label11;
        private NumericUpDown eindeutig;
        private NumericUpDown aehnlich;
        private Label label12;
        private NumericUpDown firmacont;
        private NumericUpDown firmaex;
        private Label label13;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private Label label14;
        private NumericUpDown kombipauftrag;
        private GroupBox groupBox5;
        private NumericUpDown kombiauftragbetrag;
        private Label label15;
        private Button button1;

        public changePunkte()
        {
            InitializeComponent();
            // Reset on every new instance so a save from an earlier dialog is not reported again.
            punkteChanged = false;
        }

        /// <summary>
        /// Assigning Value outside a control's Minimum and Maximum throws
        /// ArgumentOutOfRangeException, so a weight set elsewhere to, say, 16 for a 0–15 field, or
        /// to any negative number, makes loading fail.
        /// </summary>
        private void changePunkte_Load(object sender, EventArgs e)
        {
            eindeutig.Value = values.eindeutig;
            extbestellnrcontains.Value = values.extBestellNummerContains;
            extbestellnrexact.Value = values.extBestellNummerExact;
            vornameenth.Value = values.VorNameContains;
            vornameExact.Value = values.VorNameExact;
            nachnameent.Value = values.NameContains;
            nachnameexact.Value = values.NameExact;
            rgnrent.Value = values.RechnungsNummerContains;
            rgnrex.Value = values.RechnungsNummerExact;
            bestellnrent.Value = values.BestellNummerContains;
            bestellnrex.Value = values.BestellNummerExact;
            kundennummerent.Value = values.KundenNummerContains;
            kundennummerex.Value = values.KundenNummerExact;
            betrag.Value = values.GesamtBetrag;
            teilbetrag.Value = values.TeilBetrag;
            aehnlich.Value = values.aehnlich;
            firmacont.Value = values.FirmaContain;
            firmaex.Value = values.FirmaExact;

            // These two controls never set Maximum, so they keep the NumericUpDown default range
            // of 0 to 100; the defaults 40 and 25 fit.
            kombiauftragbetrag.Value = values.kombiauftragbetrag;
            kombipauftrag.Value = values.kombiauftragperson;
        }

        /// <summary>
        /// DecimalPlaces is left at its default of 0, so each decimal Value is a whole number and
        /// Convert.ToInt32 loses nothing; all twenty weights are stored before Close runs.
        /// </summary>
        private void Speichern_Click(object sender, EventArgs e)
        {
            values.eindeutig = Convert.ToInt32(eindeutig.Value);
            values.extBestellNummerContains = Convert.ToInt32(extbestellnrcontains.Value);
            values.extBestellNummerExact = Convert.ToInt32(extbestellnrexact.Value);
            values.VorNameContains = Convert.ToInt32(vornameenth.Value);
            values.VorNameExact = Convert.ToInt32(vornameExact.Value);
            values.NameContains = Convert.ToInt32(nachnameent.Value);
            values.NameExact = Convert.ToInt32(nachnameexact.Value);
            values.RechnungsNummerContains = Convert.ToInt32(rgnrent.Value);
            values.RechnungsNummerExact = Convert.ToInt32(rgnrex.Value);
            values.BestellNummerContains = Convert.ToInt32(bestellnrent.Value);
            values.BestellNummerExact = Convert.ToInt32(bestellnrex.Value);
            values.KundenNummerContains = Convert.ToInt32(kundennummerent.Value);
            values.KundenNummerExact = Convert.ToInt32(kundennummerex.Value);
            values.GesamtBetrag = Convert.ToInt32(betrag.Value);
            values.TeilBetrag = Convert.ToInt32(teilbetrag.Value);
            values.aehnlich = Convert.ToInt32(aehnlich.Value);
            punkteChanged = true;
            values.FirmaContain = Convert.ToInt32(firmacont.Value);
            values.FirmaExact = Convert.ToInt32(firmaex.Value);
            values.kombiauftragbetrag = Convert.ToInt32(kombiauftragbetrag.Value);
            values.kombiauftragperson = Convert.ToInt32(kombipauftrag.Value);
            Close();
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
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

        /// <summary>
        /// Each NumericUpDown is wrapped in BeginInit/EndInit and each container in
        /// SuspendLayout/ResumeLayout, so Maximum, Value and positions are applied as a batch after
        /// every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            Speichern = new Button();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            label6 = new Label();
            label7 = new Label();
            vornameExact = new NumericUpDown();
            vornameenth = new NumericUpDown();
            label8 = new Label();
            label9 = new Label();
            nachnameent = new NumericUpDown();
            nachnameexact = new NumericUpDown();
            kundennummerent = new NumericUpDown();
            kundennummerex = new NumericUpDown();
            rgnrent = new NumericUpDown();
            rgnrex = new NumericUpDown();
            bestellnrent = new NumericUpDown();
            bestellnrex = new NumericUpDown();
            betrag = new NumericUpDown();
            teilbetrag = new NumericUpDown();
            extbestellnrcontains = new NumericUpDown();
            extbestellnrexact = new NumericUpDown();
            label10 = new Label();
            label11 = new Label();
            eindeutig = new NumericUpDown();
            aehnlich = new NumericUpDown();
            label12 = new Label();
            firmacont = new NumericUpDown();
            firmaex = new NumericUpDown();
            label13 = new Label();
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            groupBox3 = new GroupBox();
            groupBox4 = new GroupBox();
            kombiauftragbetrag = new NumericUpDown();
            label15 = new Label();
            label14 = new Label();
            kombipauftrag = new NumericUpDown();
            groupBox5 = new GroupBox();
            button1 = new Button();
            vornameExact.BeginInit();
            vornameenth.BeginInit();
            nachnameent.BeginInit();
            nachnameexact.BeginInit();
            kundennummerent.BeginInit();
            kundennummerex.BeginInit();
            rgnrent.BeginInit();
            rgnrex.BeginInit();
            bestellnrent.BeginInit();
            bestellnrex.BeginInit();
            betrag.BeginInit();
            teilbetrag.BeginInit();
            extbestellnrcontains.BeginInit();
            extbestellnrexact.BeginInit();
            eindeutig.BeginInit();
            aehnlich.BeginInit();
            firmacont.BeginInit();
            firmaex.BeginInit();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            kombiauftragbetrag.BeginInit();
            kombipauftrag.BeginInit();
            groupBox5.SuspendLayout();
            SuspendLayout();

            // label1
            label1.AutoSize = true;
            label1.Location = new Point(15, 23);
            label1.Name = "label1";
            label1.Size = new Size(49, 13);
            label1.TabIndex = 0;
            label1.Text = "Vorname";

            // Speichern
            Speichern.Location = new Point(477, 372);
            Speichern.Name = "Speichern";
            Speichern.Size = new Size(75, 23);
            Speichern.TabIndex = 1;
            Speichern.Text = "Speichern";
            Speichern.UseVisualStyleBackColor = true;
            Speichern.Click += Speichern_Click;

            // label2
            label2.AutoSize = true;
            label2.Location = new Point(15, 49);
            label2.Name = "label2";
            label2.Size = new Size(59, 13);
            label2.TabIndex = 2;
            label2.Text = "Nachname";

            // label3
            label3.AutoSize = true;
            label3.Location = new Point(15, 23);
            label3.Name = "label3";
            label3.Size = new Size(112, 13);
            label3.TabIndex = 3;
            label3.Text = "KundenNummer/Ebay";

            // label4
            label4.AutoSize = true;
            label4.Location = new Point(16, 54);
            label4.Name = "label4";
            label4.Size = new Size(101, 13);
            label4.TabIndex = 4;
            label4.Text = "RechnungsNummer";

            // label5
            label5.AutoSize = true;
            label5.Location = new Point(15, 102);
            label5.Name = "label5";
            label5.Size = new Size(49, 13);
            label5.TabIndex = 5;
            label5.Text = "BestellNr";

            // label6
            label6.AutoSize = true;
            label6.Location = new Point(17, 19);
            label6.Name = "label6";
            label6.Size = new Size(38, 13);
            label6.TabIndex = 6;
            label6.Text = "Betrag";

            // label7
            label7.AutoSize = true;
            label7.Location = new Point(18, 52);
            label7.Name = "label7";
            label7.Size = new Size(58, 13);
            label7.TabIndex = 7;
            label7.Text = "Teil Betrag";

            // vornameExact
            vornameExact.Location = new Point(146, 18);
            vornameExact.Maximum = 10;
            vornameExact.Name = "vornameExact";
            vornameExact.Size = new Size(48, 20);
            vornameExact.TabIndex = 8;

            // vornameenth
            vornameenth.Location = new Point(221, 18);
            vornameenth.Maximum = 10;
            vornameenth.Name = "vornameenth";
            vornameenth.Size = new Size(48, 20);
            vornameenth.TabIndex = 9;

            // label8
            label8.AutoSize = true;
            label8.Location = new Point(158, 9);
            label8.Name = "label8";
            label8.Size = new Size(34, 13);
            label8.TabIndex = 10;
            label8.Text = "Exact";

            // label9
            label9.AutoSize = true;
            label9.Location = new Point(231, 9);
            label9.Name = "label9";
            label9.Size = new Size(40, 13);
            label9.TabIndex = 11;
            label9.Text = "Enthält";

            // nachnameent
            nachnameent.Location = new Point(221, 47);
            nachnameent.Maximum = 10;
            nachnameent.Name = "nachnameent";
            nachnameent.Size = new Size(48, 20);
            nachnameent.TabIndex = 13;

            // nachnameexact
            nachnameexact.Location = new Point(146, 47);
            nachnameexact.Maximum = 10;
            nachnameexact.Name = "nachnameexact";
            nachnameexact.Size = new Size(48, 20);
            nachnameexact.TabIndex = 12;

            // kundennummerent
            kundennummerent.Location = new Point(222, 21);
            kundennummerent.Maximum = 10;
            kundennummerent.Name = "kundennummerent";
            kundennummerent.Size = new Size(48, 20);
            kundennummerent.TabIndex = 15;

            // kundennummerex
            kundennummerex.Location = new Point(147, 21);
            kundennummerex.Maximum = 10;
            kundennummerex.Name = "kundennummerex";
            kundennummerex.Size = new Size(48, 20);
            kundennummerex.TabIndex = 14;

            // rgnrent
            rgnrent.Location = new Point(222, 47);
            rgnrent.Maximum = 15;
            rgnrent.Name = "rgnrent";
            rgnrent.Size = new Size(48, 20);
            rgnrent.TabIndex = 17;

            // rgnrex
            rgnrex.Location = new Point(147, 47);
            rgnrex.Maximum = 15;
            rgnrex.Name = "rgnrex";
            rgnrex.Size = new Size(48, 20);
            rgnrex.TabIndex = 16;

            // bestellnrent
            bestellnrent.Location = new Point(222, 100);
            bestellnrent.Maximum = 15;
            bestellnrent.Name = "bestellnrent";
            bestellnrent.Size = new Size(48, 20);
            bestellnrent.TabIndex = 19;

            // bestellnrex
            bestellnrex.Location = new Point(147, 100);
            bestellnrex.Maximum = 15;
            bestellnrex.Name = "bestellnrex";
            bestellnrex.Size = new Size(48, 20);
            bestellnrex.TabIndex = 18;

            // betrag
            betrag.Location = new Point(146, 19);
            betrag.Maximum = 10;
            betrag.Name = "betrag";
            betrag.Size = new Size(48, 20);
            betrag.TabIndex = 20;

            // teilbetrag
            teilbetrag.Location = new Point(146, 50);
            teilbetrag.Maximum = 10;
            teilbetrag.Name = "teilbetrag";
            teilbetrag.Size = new Size(48, 20);
            teilbetrag.TabIndex = 22;

            // extbestellnrcontains
            extbestellnrcontains.Location = new Point(222, 73);
            extbestellnrcontains.Maximum = 15;
            extbestellnrcontains.Name = "extbestellnrcontains";
            extbestellnrcontains.Size = new Size(48, 20);
            extbestellnrcontains.TabIndex = 25;

            // extbestellnrexact
            extbestellnrexact.Location = new Point(147, 73);
            extbestellnrexact.Maximum = 15;
            extbestellnrexact.Name = "extbestellnrexact";
            extbestellnrexact.Size = new Size(48, 20);
            extbestellnrexact.TabIndex = 24;

            // label10
            label10.AutoSize = true;
            label10.Location = new Point(15, 75);
            label10.Name = "label10";
            label10.Size = new Size(66, 13);
            label10.TabIndex = 23;
            label10.Text = "ext BestellNr";

            // label11
            label11.AutoSize = true;
            label11.Location = new Point(18, 26);
            label11.Name = "label11";
            label11.Size = new Size(66, 13);
            label11.TabIndex = 26;
            label11.Text = "Eindeutig ab";

            // eindeutig
            eindeutig.Location = new Point(149, 26);
            eindeutig.Maximum = 60;
            eindeutig.Name = "eindeutig";
            eindeutig.Size = new Size(48, 20);
            eindeutig.TabIndex = 27;

            // aehnlich
            aehnlich.Location = new Point(149, 52);
            aehnlich.Maximum = 60;
            aehnlich.Name = "aehnlich";
            aehnlich.Size = new Size(48, 20);
            aehnlich.TabIndex = 29;

            // label12
            label12.AutoSize = true;
            label12.Location = new Point(18, 52);
            label12.Name = "label12";
            label12.Size = new Size(57, 13);
            label12.TabIndex = 28;
            label12.Text = "Ähnlich ab";

            // firmacont
            firmacont.Location = new Point(221, 77);
            firmacont.Maximum = 10;
            firmacont.Name = "firmacont";
            firmacont.Size = new Size(48, 20);
            firmacont.TabIndex = 32;

            // firmaex
            firmaex.Location = new Point(146, 77);
            firmaex.Maximum = 10;
            firmaex.Name = "firmaex";
            firmaex.Size = new Size(48, 20);
            firmaex.TabIndex = 31;

            // label13
            label13.AutoSize = true;
            label13.Location = new Point(15, 79);
            label13.Name = "label13";
            label13.Size = new Size(32, 13);
            label13.TabIndex = 30;
            label13.Text = "Firma";

            // groupBox1
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(firmacont);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(firmaex);
            groupBox1.Controls.Add(vornameExact);
            groupBox1.Controls.Add(label13);
            groupBox1.Controls.Add(vornameenth);
            groupBox1.Controls.Add(nachnameexact);
            groupBox1.Controls.Add(nachnameent);
            groupBox1.Location = new Point(12, 25);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(281, 114);
            groupBox1.TabIndex = 33;
            groupBox1.TabStop = false;
            groupBox1.Text = "Personendaten";

            // groupBox2
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(label5);
            groupBox2.Controls.Add(kundennummerex);
            groupBox2.Controls.Add(kundennummerent);
            groupBox2.Controls.Add(rgnrex);
            groupBox2.Controls.Add(extbestellnrcontains);
            groupBox2.Controls.Add(rgnrent);
            groupBox2.Controls.Add(extbestellnrexact);
            groupBox2.Controls.Add(bestellnrex);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(bestellnrent);
            groupBox2.Location = new Point(12, 145);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(281, 126);
            groupBox2.TabIndex = 34;
            groupBox2.TabStop = false;
            groupBox2.Text = "Auftrag";
            groupBox2.Enter += groupBox2_Enter;

            // groupBox3
            groupBox3.Controls.Add(label6);
            groupBox3.Controls.Add(label7);
            groupBox3.Controls.Add(betrag);
            groupBox3.Controls.Add(teilbetrag);
            groupBox3.Location = new Point(12, 277);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(281, 80);
            groupBox3.TabIndex = 35;
            groupBox3.TabStop = false;
            groupBox3.Text = "Betrag";

            // groupBox4
            groupBox4.Controls.Add(kombiauftragbetrag);
            groupBox4.Controls.Add(label15);
            groupBox4.Controls.Add(label14);
            groupBox4.Controls.Add(kombipauftrag);
            groupBox4.Location = new Point(311, 25);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(238, 208);
            groupBox4.TabIndex = 36;
            groupBox4.TabStop = false;
            groupBox4.Text = "Kombinationen";

            // kombiauftragbetrag
            kombiauftragbetrag.Location = new Point(166, 61);
            kombiauftragbetrag.Name = "kombiauftragbetrag";
            kombiauftragbetrag.Size = new Size(58, 20);
            kombiauftragbetrag.TabIndex = 3;

            // label15
            label15.AutoSize = true;
            label15.Location = new Point(6, 63);
            label15.Name = "label15";
            label15.Size = new Size(87, 13);
            label15.TabIndex = 2;
            label15.Text = "Auftrag u. Betrag";

            // label14
            label14.AutoSize = true;
            label14.Location = new Point(6, 23);
            label14.Name = "label14";
            label14.Size = new Size(133, 13);
            label14.TabIndex = 1;
            label14.Text = "PersonenDaten u. Auftrag ";

            // kombipauftrag
            kombipauftrag.Location = new Point(166, 21);
            kombipauftrag.Name = "kombipauftrag";
            kombipauftrag.Size = new Size(58, 20);
            kombipauftrag.TabIndex = 0;

            // groupBox5
            groupBox5.Controls.Add(label11);
            groupBox5.Controls.Add(eindeutig);
            groupBox5.Controls.Add(label12);
            groupBox5.Controls.Add(aehnlich);
            groupBox5.Location = new Point(311, 252);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new Size(238, 105);
            groupBox5.TabIndex = 37;
            groupBox5.TabStop = false;
            groupBox5.Text = "Einstellungen";

            // button1
            button1.Location = new Point(396, 372);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 38;
            button1.Text = "RegEx";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;

            // changePunkte
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(560, 405);
            Controls.Add(button1);
            Controls.Add(groupBox5);
            Controls.Add(groupBox4);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(label9);
            Controls.Add(label8);
            Controls.Add(Speichern);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "changePunkte";
            Text = "Punkteverteilung ändern";
            Load += changePunkte_Load;
            vornameExact.EndInit();
            vornameenth.EndInit();
            nachnameent.EndInit();
            nachnameexact.EndInit();
            kundennummerent.EndInit();
            kundennummerex.EndInit();
            rgnrent.EndInit();
            rgnrex.EndInit();
            bestellnrent.EndInit();
            bestellnrex.EndInit();
            betrag.EndInit();
            teilbetrag.EndInit();
            extbestellnrcontains.EndInit();
            extbestellnrexact.EndInit();
            eindeutig.EndInit();
            aehnlich.EndInit();
            firmacont.EndInit();
            firmaex.EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            kombiauftragbetrag.EndInit();
            kombipauftrag.EndInit();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }



    /// <summary>
    /// Process-wide defaults, mostly in Exact and Contains pairs per field, with Exact set equal to
    /// or higher than Contains. The form edits every field except payPalTransActionFound and
    /// extraPunkteNameundBetrag, which only code can change.
    /// </summary>
    public class values
    {
        public static int NameExact = 10;
        public static int NameContains = 5;
        public static int FirmaExact = 10;
        public static int FirmaContain = 5;
        public static int VorNameExact = 10;
        public static int VorNameContains = 5;
        public static int KundenNummerExact = 5;
        public static int KundenNummerContains = 5;
        public static int BestellNummerExact = 15;
        public static int BestellNummerContains = 15;
        public static int extBestellNummerExact = 15;
        public static int extBestellNummerContains = 15;
        public static int RechnungsNummerExact = 15;
        public static int RechnungsNummerContains = 15;
        public static int GesamtBetrag = 5;
        public static int TeilBetrag = 5;
        /// <summary>
        /// Shown on the form as "Eindeutig ab" and "Ähnlich ab", each limited there to 0–60.
        /// </summary>
        public static int eindeutig = 30;
        public static int aehnlich = 10;
        public static int kombiauftragperson = 25;
        public static int kombiauftragbetrag = 40;
        public static int payPalTransActionFound = 30;
        public static int extraPunkteNameundBetrag = 0;
    }
}
