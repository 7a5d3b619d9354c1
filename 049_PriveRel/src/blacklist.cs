using System;
using System.Collections.Generic;
using System.Data;

namespace PriveRel
{
    /// <summary>
    /// One blacklist entry (plugin value "Blacklist" + kMandant, a ';'-separated record like the
    /// skonto and RegEx rules, field 0 unread): field 1 the kind (IBAN, Name, Vzweck or Zahlart),
    /// field 2 the value, field 3 the ledger account and field 4 the export text the excluded
    /// transaction is marked with.
    /// </summary>
    public class blacklist
    {
        public string art;
        public string wert;
        public string cSKR;
        public string bezeichnung;

        public static List<blacklist> eintraege = new List<blacklist>();

        public static class abrufen
        {
            public static void getBlackliste()
            {
                var liste = new List<blacklist>();
                DataTable table = PluginRunner.tool.getSQLResults("use eazybusiness; select cPluginValue,[key] from dbo.belmefenPlugins where cPluginName = '" + PluginRunner.plugin + "' and cPluginKey = 'Blacklist" + PluginRunner.kMandant + "'");
                foreach (DataRow item in table.Rows)
                {
                    string[] value = item[0].ToString().Split(';');
                    if (value.Length > 4)
                    {
                        liste.Add(new blacklist { art = value[1], wert = value[2], cSKR = value[3], bezeichnung = value[4] });
                    }
                }
                eintraege = liste;
            }
        }

        public static class checkBlackliste
        {
            /// <summary>
            /// The entry that excludes the transaction: its IBAN equal, or its payer name or
            /// purpose containing the value (case ignored). null when none does.
            /// </summary>
            public static blacklist blackListSKR(umsaetze umsatz)
            {
                return eintraege.Find(x => x.wert.Length > 0 && (
                    (x.art == "IBAN" && string.Equals((umsatz.KTONUMMER ?? "").Replace(" ", ""), x.wert.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)) ||
                    (x.art == "Name" && (umsatz.Name ?? "").IndexOf(x.wert, StringComparison.OrdinalIgnoreCase) >= 0) ||
                    (x.art == "Vzweck" && (umsatz.Vzweck ?? "").IndexOf(x.wert, StringComparison.OrdinalIgnoreCase) >= 0)));
            }

            public static bool istInBlackliste(umsaetze umsatz)
            {
                return blackListSKR(umsatz) != null;
            }

            /// <summary>
            /// The order is paid with a payment method on the list (value kZahlungsart).
            /// </summary>
            public static bool istInBlacklisteZahlungsart(bestellungen bestellung)
            {
                return eintraege.Exists(x => x.art == "Zahlart" && x.wert == bestellung.kZahlungsart.ToString());
            }
        }
    }

    /// <summary>
    /// Login at the credit gateway (BoniGateway); the credit limit reset needs it.
    /// </summary>
    public class gatewayUser
    {
        public bool checkLogin(string user, string pwd)
        {
            try
            {
                BoniGateway.ws.loginArray login = new BoniGateway.ws.VOPservice().getGatewayLogin(user, pwd);
                return login != null && login.Error == null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
