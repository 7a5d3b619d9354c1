using BoniGateway;
using BoniGateway.ws;

namespace Bonigateway
{
    /// <summary>
    /// Company check for reselling logins (getSCHUFAB2BReselling), shown instead of
    /// request_b2b_kurz when the login has a reselling project.
    /// </summary>
    public class request_b2b_kurz_reselling : request_b2b_kurz
    {
        public request_b2b_kurz_reselling(Form1 form1) : base(form1, "SCHUFA Bonitätsprüfung (Reselling)")
        {
            Name = "request_b2b_kurz_reselling";
            Text = "request_b2b_kurz_reselling";
        }

        /// <summary>
        /// The reselling request has no owner fields and sets no maximum score (0).
        /// </summary>
        protected override schufaArray sendRequest()
        {
            return soap.getSCHUFAB2BReselling(core.gw_user, core.gw_pwd, cbx_projekt.SelectedValue.ToString(), "B2B",
                a_firma.Text, "", a_strasse.Text, a_plz.Text, a_ort.Text, "DE", "", "", tb_card.Text, 0);
        }
    }
}
