using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BoniGateway.ws;

namespace BoniGateway
{
    /// <summary>
    /// The gateway login, kept for the whole program in static fields, and the calls that only need
    /// the login.
    /// </summary>
    public class core
    {
        public static string gw_user = "";
        public static string gw_pwd = "";
        public static string gw_firma = "";
        public static bool gw_login;

        private readonly VOPservice soap = new VOPservice();

        /// <summary>
        /// Asks for user and password and checks them with the gateway. Only an accepted login
        /// is kept; gw_login tells the caller whether there is one.
        /// </summary>
        public void getLogin()
        {
            gw_login = false;
            using (var dlg = new login())
            {
                if (dlg.ShowDialog() != DialogResult.OK) return;
                try
                {
                    var la = soap.getGatewayLogin(dlg.a_user.Text, dlg.a_pwd.Text);
                    if (la != null && la.Error == null)
                    {
                        gw_user = dlg.a_user.Text;
                        gw_pwd = dlg.a_pwd.Text;
                        gw_firma = la.firma ?? "";
                        gw_login = true;
                    }
                    else
                    {
                        MessageBox.Show("Anmeldung fehlgeschlagen : " + la?.Error, "Anmeldung");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Gateway nicht erreichbar : \r\n" + ex.Message, "Anmeldung");
                }
            }
        }

        /// <summary>
        /// Names of the extra products booked for this login. Empty when the gateway cannot be
        /// asked.
        /// </summary>
        public List<string> productList()
        {
            var list = new List<string>();
            try
            {
                foreach (var p in soap.getProductInformation(gw_user, gw_pwd))
                    list.Add(p.name);
            }
            catch (Exception)
            {
            }

            return list;
        }

        /// <summary>
        /// The login's projects of the given kinds ("1" = credit checks).
        /// </summary>
        public projectZeile[] getProjekte(string arten)
        {
            return soap.getProject(gw_user, gw_pwd, arten);
        }
    }
}
