using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BoniGateway;
using BoniGateway.ws;

namespace Bonigateway
{
    /// <summary>
    /// Common part of the credit-check request forms (private persons and companies): header,
    /// project choice, required fields, consent box, and the handling of the gateway's answer as
    /// vollauskunft does it. Each form sends its own request in sendRequest.
    /// </summary>
    public abstract class request_form : Form
    {
        public Form1 _mainForm;

        protected readonly VOPservice soap = new VOPservice();

        protected ComboBox cbx_projekt;
        private readonly List<TextBox> pflichtfelder = new List<TextBox>();
        private CheckBox checkBox1;
        private Button sendbutton;
        private Button btn_reset;

        protected request_form(Form1 form1, string headline, string sub)
        {
            _mainForm = form1;
            SuspendLayout();
            var panel1 = new Panel { BackColor = Color.White, Dock = DockStyle.Top, Size = new Size(800, 62) };
            panel1.Controls.Add(new PictureBox { Image = Properties.Resources.BELMEFEN_Trans_klein33prozent, Location = new Point(8, 6), Size = new Size(47, 51) });
            panel1.Controls.Add(new Label { Text = headline, AutoSize = true, ForeColor = Color.Maroon, Location = new Point(59, 7), Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold, GraphicsUnit.Point, 0) });
            panel1.Controls.Add(new Label { Name = "subtxt", Text = sub, AutoSize = true, Location = new Point(60, 27) });
            panel1.Controls.Add(new PictureBox { Image = Properties.Resources.schufa_65, Location = new Point(689, 9), Size = new Size(91, 42) });
            cbx_projekt = new ComboBox { Name = "cbx_projekt", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 76), Size = new Size(270, 21) };
            Controls.Add(new Label { Text = "Projekt", AutoSize = true, Location = new Point(18, 79) });
            checkBox1 = new CheckBox { Name = "checkBox1", AutoSize = true, Location = new Point(18, 330), Text = "Hiermit bestätige ich, dass ein berechtigtes Interesse der " + core.gw_firma + " zur Einholung dieser Auskunft besteht." };
            sendbutton = new Button { Name = "sendbutton", Text = "Prüfen", Enabled = false, Location = new Point(572, 360), Size = new Size(205, 40) };
            btn_reset = new Button { Name = "btn_reset", Text = "Zurücksetzen", Location = new Point(100, 290), Size = new Size(199, 23) };
            checkBox1.CheckedChanged += (s, e) => sendbutton.Enabled = checkBox1.Checked;
            sendbutton.Click += sendbutton_Click;
            btn_reset.Click += (s, e) => resetForm();
            Controls.AddRange(new Control[] { panel1, cbx_projekt, checkBox1, sendbutton, btn_reset });
            // Fields are added by the derived forms after this constructor, so no font scaling.
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(800, 420);
            FormBorderStyle = FormBorderStyle.None;
            Load += request_form_Load;
            ResumeLayout(false);
        }

        /// <summary>
        /// Adds a labelled text box in column 0 or 1 of the given row (row 0 holds the project).
        /// </summary>
        protected TextBox field(string name, string label, int col, int row, bool pflicht)
        {
            var tb = new TextBox { Name = name, Location = new Point(100 + col * 380, 76 + row * 26), Size = new Size(270, 20) };
            Controls.Add(new Label { Text = label + (pflicht ? " *" : ""), AutoSize = true, Location = new Point(18 + col * 380, 79 + row * 26) });
            Controls.Add(tb);
            if (pflicht) pflichtfelder.Add(tb);
            return tb;
        }

        /// <summary>
        /// The request of this form; the gateway answers every check with a schufaArray.
        /// </summary>
        protected abstract schufaArray sendRequest();

        public void resetForm()
        {
            foreach (Control c in Controls)
                if (c is TextBox)
                    c.Text = "";
            checkBox1.Checked = false;
        }

        private void request_form_Load(object sender, EventArgs e)
        {
            var dt = new DataTable();
            dt.Columns.Add("Display");
            dt.Columns.Add("Value");
            try
            {
                foreach (var p in _mainForm.Core.getProjekte("1"))
                    dt.Rows.Add(p.bezeichnung, p.userprojectid);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Projekte konnten nicht geladen werden : " + ex.Message);
            }
            cbx_projekt.DisplayMember = "Display";
            cbx_projekt.ValueMember = "Value";
            cbx_projekt.DataSource = dt;
            _mainForm.ShowSpinner(true);
        }

        private bool validateForm()
        {
            if (cbx_projekt.SelectedValue == null)
            {
                MessageBox.Show("Bitte ein Projekt auswählen");
                return false;
            }
            foreach (var tb in pflichtfelder)
                if (tb.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Bitte alle Pflichtfelder (*) ausfüllen");
                    tb.Focus();
                    return false;
                }
            return true;
        }

        private void sendbutton_Click(object sender, EventArgs e)
        {
            if (!validateForm())
                return;
            sendbutton.Enabled = false;
            try
            {
                _mainForm.ShowSpinner(false);
                var a = sendRequest();
                _mainForm.ShowSpinner(true);
                if (a.filterText != null && a.filterText.Length > 3)
                    MessageBox.Show(a.filterText);
                if (a.Error == null)
                {
                    var frm = new SaveFilePreview
                    {
                        FileName = a.nachbehandlungID + "_" + a.Vorname + "_" + a.Nachname,
                        PdfFile = Convert.FromBase64String(a.bPDF),
                        RequestId = Convert.ToInt32(a.nachbehandlungID)
                    };
                    _mainForm.SetCurrentResponse(frm, true);
                }
                else
                {
                    MessageBox.Show("Fehler beim Datenabruf : " + a.Error);
                }
            }
            catch (Exception ex)
            {
                _mainForm.ShowSpinner(true);
                MessageBox.Show("Fehler beim Datenabruf : " + ex.Message);
            }
            // A new request needs the consent again, as in vollauskunft.
            checkBox1.Checked = false;
        }
    }
}
