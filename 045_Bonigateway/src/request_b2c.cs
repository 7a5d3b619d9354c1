using BoniGateway;
using BoniGateway.ws;

namespace Bonigateway
{
    /// <summary>
    /// SCHUFA credit check of a private person (getSCHUFAB2C).
    /// </summary>
    public class request_b2c : request_form
    {
        public System.Windows.Forms.ComboBox a_geschlecht;
        public System.Windows.Forms.TextBox a_vorname;
        public System.Windows.Forms.TextBox a_nachname;
        public System.Windows.Forms.TextBox a_geb;
        public System.Windows.Forms.TextBox a_strasse;
        public System.Windows.Forms.TextBox a_plz;
        public System.Windows.Forms.TextBox a_ort;
        public System.Windows.Forms.TextBox a_warenkorb;

        public request_b2c(Form1 form1) : this(form1, "SCHUFA Bonitätsprüfung")
        {
        }

        protected request_b2c(Form1 form1, string sub) : base(form1, "Privatpersonen", sub)
        {
            a_geschlecht = new System.Windows.Forms.ComboBox { Name = "a_geschlecht", DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(480, 76), Size = new System.Drawing.Size(270, 21) };
            a_geschlecht.Items.AddRange(new object[] { "Herr", "Frau" });
            a_geschlecht.SelectedIndex = 0;
            Controls.Add(new System.Windows.Forms.Label { Text = "Anrede", AutoSize = true, Location = new System.Drawing.Point(398, 79) });
            Controls.Add(a_geschlecht);
            a_vorname = field("a_vorname", "Vorname", 0, 1, true);
            a_nachname = field("a_nachname", "Nachname", 1, 1, true);
            a_geb = field("a_geb", "Geburtsdatum", 0, 2, true);
            a_strasse = field("a_strasse", "Strasse", 1, 2, true);
            a_plz = field("a_plz", "PLZ", 0, 3, true);
            a_ort = field("a_ort", "Ort", 1, 3, true);
            a_warenkorb = field("a_warenkorb", "Warenkorb", 0, 4, true);
            Name = "request_b2c";
            Text = "request_b2c";
        }

        /// <summary>
        /// Gender is sent as the index of the choice (0 = Herr, 1 = Frau), as the ERP coupling
        /// sets it; there is no differing delivery address.
        /// </summary>
        protected override schufaArray sendRequest()
        {
            return soap.getSCHUFAB2C(core.gw_user, core.gw_pwd, cbx_projekt.SelectedValue.ToString(), "B2C",
                a_vorname.Text, a_nachname.Text, a_geschlecht.SelectedIndex.ToString(), a_geb.Text, a_strasse.Text,
                a_plz.Text, a_ort.Text, "", "", "", a_warenkorb.Text, "0", "", "", "", "", "DE", "", "", "1");
        }
    }
}
