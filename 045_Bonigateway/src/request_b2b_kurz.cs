using BoniGateway;
using BoniGateway.ws;

namespace Bonigateway
{
    /// <summary>
    /// SCHUFA short credit check of a company (getSCHUFAB2B); owner name and birthday are
    /// optional.
    /// </summary>
    public class request_b2b_kurz : request_form
    {
        public System.Windows.Forms.TextBox a_firma;
        public System.Windows.Forms.TextBox a_vorname;
        public System.Windows.Forms.TextBox a_nachname;
        public System.Windows.Forms.TextBox a_geb;
        public System.Windows.Forms.TextBox a_strasse;
        public System.Windows.Forms.TextBox a_plz;
        public System.Windows.Forms.TextBox a_ort;
        public System.Windows.Forms.TextBox tb_card;

        public request_b2b_kurz(Form1 form1) : this(form1, "SCHUFA Bonitätsprüfung")
        {
        }

        protected request_b2b_kurz(Form1 form1, string sub) : base(form1, "Firmen", sub)
        {
            a_firma = field("a_firma", "Firma", 1, 0, true);
            a_vorname = field("a_vorname", "Vorname", 0, 1, false);
            a_nachname = field("a_nachname", "Nachname", 1, 1, false);
            a_geb = field("a_geb", "Geburtsdatum", 0, 2, false);
            a_strasse = field("a_strasse", "Strasse", 1, 2, true);
            a_plz = field("a_plz", "PLZ", 0, 3, true);
            a_ort = field("a_ort", "Ort", 1, 3, true);
            tb_card = field("tb_card", "Warenkorb", 0, 4, true);
            Name = "request_b2b_kurz";
            Text = "request_b2b_kurz";
        }

        protected override schufaArray sendRequest()
        {
            return soap.getSCHUFAB2B(core.gw_user, core.gw_pwd, cbx_projekt.SelectedValue.ToString(), "B2B",
                a_firma.Text, "", a_strasse.Text, a_plz.Text, a_ort.Text, "DE", "", "", tb_card.Text,
                a_vorname.Text, a_nachname.Text, a_geb.Text);
        }
    }
}
