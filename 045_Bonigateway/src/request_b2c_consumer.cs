using BoniGateway;
using BoniGateway.ws;

namespace Bonigateway
{
    /// <summary>
    /// Consumercheck of a private person (getConsumerInfo), offered when the login has that
    /// product. Same fields as request_b2c.
    /// </summary>
    public class request_b2c_consumer : request_b2c
    {
        public request_b2c_consumer(Form1 form1) : base(form1, "VELVENEX-ConsumerCheck")
        {
            Name = "request_b2c_consumer";
            Text = "request_b2c_consumer";
        }

        /// <summary>
        /// The chosen project goes where request_b2c sends it (risikolevel); blacklist check on,
        /// online request.
        /// </summary>
        protected override schufaArray sendRequest()
        {
            return soap.getConsumerInfo(core.gw_user, core.gw_pwd, cbx_projekt.SelectedValue.ToString(), "CC",
                a_vorname.Text, a_nachname.Text, a_geschlecht.SelectedIndex.ToString(), a_geb.Text, a_strasse.Text,
                a_plz.Text, a_ort.Text, "", "", "", a_warenkorb.Text, "0", "", "", "", "", "DE", "", "1", "0");
        }
    }
}
