using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PriveRel
{
    /// <summary>
    /// Result of the amount comparison: punkte, and the skonto when the payment plus the order's
    /// skonto gives the order value.
    /// </summary>
    public class betragMatching
    {
        public int punkte;
        public buchungSkonto skonto;
    }

    /// <summary>
    /// Result of a transaction id or item number search: the points and the id found.
    /// </summary>
    public class PayPalTransActionId
    {
        public int returnPunkte;
        public string TransactionID = "";
    }

    public class payPalMatching : PayPalTransActionId
    {
    }

    /// <summary>
    /// Scores the fields of an order against a transaction's payer name and purpose with the
    /// weights of punkte.values. A field "exact" stands as a whole word in the text, "contains"
    /// is found inside the text once both are reduced to letters and digits. With log set, the
    /// comparisons and hits are counted in ALFmain.performancelog.
    /// </summary>
    public static class matchClass
    {
        private static bool isWord(string text, string value)
        {
            return Regex.IsMatch(text, @"(?<![\p{L}\p{N}])" + Regex.Escape(value) + @"(?![\p{L}\p{N}])", RegexOptions.IgnoreCase);
        }

        private static string reduce(string text)
        {
            return Regex.Replace(text ?? "", @"[^\p{L}\p{N}]", "").ToUpperInvariant();
        }

        private static void count(bool log, bool exact, bool contains, bool kombi, bool hit)
        {
            performance.perfLog logData = log ? ALFmain.performancelog.logData : null;
            if (logData == null)
            {
                return;
            }
            if (exact)
            {
                logData.abfrageexact++;
                if (hit) logData.exactmatch++;
            }
            if (contains)
            {
                logData.abfragecontain++;
                if (hit) logData.containMatch++;
            }
            if (kombi)
            {
                logData.abfragekombi++;
                if (hit) logData.kombiMatch++;
            }
        }

        private static int score(string text, string value, int exact, int contains, bool log)
        {
            text = text ?? "";
            value = value.Trim();
            if (reduce(value).Length == 0)
            {
                return 0;
            }
            bool exactHit = isWord(text, value);
            count(log, true, false, false, exactHit);
            if (exactHit)
            {
                return exact;
            }
            bool containsHit = reduce(text).Contains(reduce(value));
            count(log, false, true, false, containsHit);
            return containsHit ? contains : 0;
        }

        /// <summary>
        /// A name, company or mail address in the text. Names shorter than minLaenge score nothing.
        /// </summary>
        public static int getMatchPerson(string text, string name, int exact, int contains, int minLaenge, bool log)
        {
            if (string.IsNullOrWhiteSpace(name) || name.Trim().Length < minLaenge)
            {
                return 0;
            }
            return score(text, name, exact, contains, log);
        }

        /// <summary>
        /// An order, invoice, customer or external order number (art) in the purpose. Values
        /// shorter than three characters score nothing. When the number itself is not found, the
        /// own RegEx rules of that kind rewrite the purpose and score their points on a hit.
        /// </summary>
        public static int getMatch(string vzweck, string wert, int exact, int contains, string art, int laenge, bool log)
        {
            if (string.IsNullOrWhiteSpace(wert) || laenge < 3)
            {
                return 0;
            }
            int result = score(vzweck, wert, exact, contains, log);
            if (result == 0 && settings.felder.eigenesRegEx != null)
            {
                foreach (settings.ownRegExClass regel in settings.felder.eigenesRegEx.FindAll(x => x.art == art))
                {
                    try
                    {
                        if (isWord(Regex.Replace(vzweck ?? "", regel.pattern, regel.replacewith ?? ""), wert.Trim()) && regel.punkte > result)
                        {
                            result = regel.punkte;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The amount: the open amount paid in full scores gesamt (a debit also when it equals the
        /// order value). With skontoPruefen, a payment that gives the order value together with the
        /// order's skonto scores gesamt and carries that skonto. A part of the open amount scores
        /// teil only when the order already has bisherigePunkte of at least values.aehnlich.
        /// </summary>
        public static betragMatching getMatchTeilbetrag(string betrag, string betragOffen, bestellungen bestellung, int gesamt, int teil, int bisherigePunkte, bool log, bool skontoPruefen = false)
        {
            var result = new betragMatching();
            if (!double.TryParse(betrag, NumberStyles.Float, CultureInfo.InvariantCulture, out double zahlung) || !double.TryParse(betragOffen, NumberStyles.Float, CultureInfo.InvariantCulture, out double offen))
            {
                return result;
            }
            double.TryParse(bestellung.Betrag, NumberStyles.Float, CultureInfo.InvariantCulture, out double auftragswert);
            long cent = (long)Math.Round(Math.Abs(zahlung) * 100);
            if (cent == (long)Math.Round(offen * 100) || (zahlung < 0 && cent == (long)Math.Round(auftragswert * 100)))
            {
                result.punkte = gesamt;
            }
            else if (skontoPruefen && bestellung.BetragSkonto > 0 && cent + (long)Math.Round(bestellung.BetragSkonto * 100) == (long)Math.Round(auftragswert * 100))
            {
                result.punkte = gesamt;
                result.skonto = new buchungSkonto { maxSkonto = bestellung.BetragSkonto };
                result.skonto.fWert = result.skonto.ausgerechnet = bestellung.BetragSkonto.ToString("F2", CultureInfo.InvariantCulture);
            }
            else if (zahlung > 0 && cent < (long)Math.Round(offen * 100) && bisherigePunkte >= punkte.values.aehnlich)
            {
                result.punkte = teil;
            }
            count(log, false, false, true, result.punkte > 0);
            return result;
        }

        /// <summary>
        /// A transaction id: every run of at least laenge letters and digits in quelle (the id
        /// itself or an order note) that the purpose holds.
        /// </summary>
        public static payPalMatching getMatchPayPalTransactionID(string vzweck, string quelle, int punkte, int laenge, bool log)
        {
            var result = new payPalMatching();
            string text = reduce(vzweck);
            foreach (Match id in Regex.Matches(quelle ?? "", "[A-Za-z0-9]{" + laenge + ",}"))
            {
                if (text.Contains(id.Value.ToUpperInvariant()))
                {
                    result.returnPunkte = punkte;
                    result.TransactionID = id.Value;
                    break;
                }
            }
            count(log, true, false, false, result.returnPunkte > 0);
            return result;
        }

        /// <summary>
        /// An item number: a number of laenge digits in the purpose that one of the order's lines
        /// or its purpose names.
        /// </summary>
        public static PayPalTransActionId getMatchEbayArtikel(string vzweck, bestellungen bestellung, int punkte, int laenge, bool log)
        {
            var result = new PayPalTransActionId();
            var texte = new List<string> { bestellung.cVerwendungszweck ?? "" };
            if (bestellung.einzelArtikel != null)
            {
                texte.AddRange(bestellung.einzelArtikel.ConvertAll(x => x.cName ?? ""));
            }
            foreach (Match nummer in Regex.Matches(vzweck ?? "", @"(?<!\d)\d{" + laenge + @"}(?!\d)"))
            {
                if (texte.Exists(x => isWord(x, nummer.Value)))
                {
                    result.returnPunkte = punkte;
                    result.TransactionID = nummer.Value;
                    break;
                }
            }
            count(log, true, false, false, result.returnPunkte > 0);
            return result;
        }
    }
}
