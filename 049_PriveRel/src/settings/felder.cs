/*
 * Holds the plugin's settings in static fields of felder and fills them from the plugin key/value
 * store and the database. getSettings is the entry point: it first reloads the discount rules
 * through getSkonto, then reads each named plugin value. When a value is empty it writes a default
 * back and uses it; otherwise it parses the value as an integer, or as a 0/nonzero flag. It also
 * reloads the own RegEx rules, the blacklist and the ledger-account rows for the current kMandant.
 * All state is static and shared, so readers see loaded values only after getSettings has run.
 */
using PriveRel.punkte;
using System;
using System.Collections.Generic;
using System.Data;

namespace PriveRel.settings
{
    internal class felder
    {
        #region Settings-Felder

        /// <summary>
        /// Keeps its previous value when the stored skontotage is not a number, because getSettings
        /// swallows that parse error.
        /// </summary>
        public static int skontotage = 0;
        public static bool rundungsdifferenz = false;
        public static bool workerBlacklist = false;
        public static bool teilZahlungen = false;
        public static int workFlows = 0;
        public static int kVorlageMailVersand = 0;
        public static int ausgang = 0;
        public static int importArt = 0;
        public static int bezahltAbgleichen = 0;
        /// <summary>
        /// Defaults to 7 (FeldRG) and CustomerFieldIndex to 5 (FeldKD) when the stored values are
        /// empty, and getSettings writes those defaults back.
        /// </summary>
        public static int InvoiceFieldIndex = 0;
        public static int CustomerFieldIndex = 0;
        /// <summary>
        /// bestellnr and extbestellnr both default to 4, read from FeldBest and FeldextBest.
        /// </summary>
        public static int bestellnr = 0;
        public static int extbestellnr = 0;
        public static int artikelmatching = 0;
        public static int mahngebuehr = 0;
        public static bool rueckbuchung = false;
        /// <summary>
        /// eigenesRegEx and skonto stay null until loaded, while SachKontenRahmenListe starts as an
        /// empty list and keeps its last contents if the account query returns no rows.
        /// </summary>
        public static List<ownRegExClass> eigenesRegEx = null;
        public static List<skontoRegeln> skonto = null;
        public static List<SKRData> SachKontenRahmenListe = new List<SKRData>();
        public static bool mahnKostenNegativbuchung = false;

        public static void getSkonto()
        {
            skonto = new List<skontoRegeln>();
            // The key carries the mandant, so kMandant 2 reads rows keyed 'Skonto2'; each
            // cPluginValue is a ';'-separated record whose field 0 is not used.
            DataTable table = PluginRunner.tool.getSQLResults("use eazybusiness; select cPluginValue,[key] from dbo.belmefenPlugins where cPluginName = '" + PluginRunner.plugin + "' and cPluginKey = 'Skonto" + PluginRunner.kMandant + "'");
            foreach (DataRow item in table.Rows)
            {
                string[] value = item[0].ToString().Split(';');
                // value[2] goes through float.Parse under the current culture, and value[3]
                // through an integer, so "0" gives false and any other integer true. A record with
                // fewer than six fields throws IndexOutOfRangeException, leaving skonto only
                // partly filled.
                skonto.Add(new skontoRegeln
                {
                    kZahlart = value[1],
                    skontovalue = float.Parse(value[2]),
                    ausgleich = Convert.ToBoolean(Convert.ToInt32(value[3])),
                    ausgleichZahlart = value[4],
                    SKRKonto = value[5]
                });
            }
        }
        #endregion

        public static void getSettings()
        {
            // Runs outside any try, so a malformed discount row stops getSettings before any other
            // setting is read.
            getSkonto();
            // A non-numeric skontotage is caught here, so the field keeps its old value and
            // nothing is written back.
            try
            {
                string skonto = PluginRunner.tool.getPluginValue("skontotage", "");
                if (skonto == "")
                {
                    PluginRunner.tool.setPluginValue("skontotage", "0");
                    // The stored value is "0" and this run uses 0 as well, so every load sees the
                    // same discount days.
                    skontotage = 0;
                }
                else
                {
                    skontotage = Convert.ToInt32(skonto);
                }
            }
            catch (Exception)
            {

            }
            try
            {
                // Unlike skontotage, a parse failure here resets the amount to 0 instead of
                // keeping the old value.
                values.extraPunkteNameundBetrag = Convert.ToInt32(PluginRunner.tool.getPluginValue("ExtraPersonBetrag", "0"));
            }
            catch (Exception)
            {
                values.extraPunkteNameundBetrag = 0;
            }

            string eindeutig = PluginRunner.tool.getPluginValue("Eindeutig", "");
            // An empty Eindeutig writes no default and leaves values.eindeutig unchanged.
            if (eindeutig != "")
            {
                PriveRel.punkte.values.eindeutig = Convert.ToInt32(eindeutig);
            }

            // The key is per mandant, for example "ZEMail2" for kMandant 2.
            string zahlungseingangMail = PluginRunner.tool.getPluginValue("ZEMail" + PluginRunner.kMandant + "", "");
            if (zahlungseingangMail == "")
            {
                PluginRunner.tool.setPluginValue("ZEMail" + PluginRunner.kMandant + "", "0");
                kVorlageMailVersand = 0;
            }
            else
            {
                kVorlageMailVersand = Convert.ToInt32(zahlungseingangMail);
            }

            blacklist.abrufen.getBlackliste();

            // The list is rebuilt on every call, and its key 'RegEx' is shared by all mandants.
            eigenesRegEx = null;
            eigenesRegEx = new List<ownRegExClass>();
            DataTable table = PluginRunner.tool.getSQLResults("use eazybusiness; select cPluginValue,[key] from dbo.belmefenPlugins where cPluginName = '" + PluginRunner.plugin + "' and cPluginKey = 'RegEx'");
            foreach (DataRow item in table.Rows)
            {
                string[] value = item[0].ToString().Split(';');
                // Fields map as 1 pattern, 2 punkte, 3 replacewith and 4 art, so each record needs
                // at least five fields.
                eigenesRegEx.Add(new ownRegExClass
                {
                    art = value[4],
                    pattern = value[1],
                    punkte = Convert.ToInt32(value[2]),
                    replacewith = value[3]
                });
            }

            // From here on, each setting follows one rule: empty means store and use the default,
            // otherwise Convert.ToInt32 runs with no try. A non-numeric stored value therefore
            // throws out of getSettings and leaves every later setting at its previous value.
            string KundenNummerzahl = PluginRunner.tool.getPluginValue("FeldKD", "");
            if (KundenNummerzahl == "")
            {
                PluginRunner.tool.setPluginValue("FeldKD", "5");
                CustomerFieldIndex = 5;
            }
            else
            {
                CustomerFieldIndex = Convert.ToInt32(KundenNummerzahl);
            }

            string rgnrzahl = PluginRunner.tool.getPluginValue("FeldRG", "");
            if (rgnrzahl == "")
            {
                PluginRunner.tool.setPluginValue("FeldRG", "7");
                InvoiceFieldIndex = 7;
            }
            else
            {
                InvoiceFieldIndex = Convert.ToInt32(rgnrzahl);
            }

            string bestellnrzahl = PluginRunner.tool.getPluginValue("FeldBest", "");
            if (bestellnrzahl == "")
            {
                PluginRunner.tool.setPluginValue("FeldBest", "4");
                bestellnr = 4;
            }
            else
            {
                bestellnr = Convert.ToInt32(bestellnrzahl);
            }
            string artikel = PluginRunner.tool.getPluginValue("Artikel", "");
            if (artikel == "")
            {
                PluginRunner.tool.setPluginValue("Artikel", "0");
                artikelmatching = 0;
            }
            else
            {
                artikelmatching = Convert.ToInt32(artikel);
            }
            string bestellnrzahlex = PluginRunner.tool.getPluginValue("FeldextBest", "");
            if (bestellnrzahlex == "")
            {
                PluginRunner.tool.setPluginValue("FeldextBest", "4");
                extbestellnr = 4;
            }
            else
            {
                extbestellnr = Convert.ToInt32(bestellnrzahlex);
            }

            string mahnstr = PluginRunner.tool.getPluginValue("Mahngebuehr", "");
            if (mahnstr == "")
            {
                PluginRunner.tool.setPluginValue("Mahngebuehr", "0");
                mahngebuehr = 0;
            }
            else
            {
                mahngebuehr = Convert.ToInt32(mahnstr);
            }
            string zahlungabgleichen = PluginRunner.tool.getPluginValue("BezahltAbgleichen", "");
            if (zahlungabgleichen == "")
            {
                PluginRunner.tool.setPluginValue("BezahltAbgleichen", "0");
                bezahltAbgleichen = 0;
            }
            else
            {
                bezahltAbgleichen = Convert.ToInt32(zahlungabgleichen);
            }

            string importartstr = PluginRunner.tool.getPluginValue("ImportArt", "");
            // A value above 1 is reset to 0 and stored, so "3" becomes 0, while negative values
            // pass through. The empty check comes first, so Convert never sees "".
            if (importartstr == "" || Convert.ToInt32(importartstr) > 1)
            {
                PluginRunner.tool.setPluginValue("ImportArt", "0");
                importArt = 0;
            }
            else
            {
                importArt = Convert.ToInt32(importartstr);
            }

            string zahlungsausgang = PluginRunner.tool.getPluginValue("Zahlungsausgang", "");
            if (zahlungsausgang == "")
            {
                PluginRunner.tool.setPluginValue("Zahlungsausgang", "0");
                ausgang = 0;
            }
            else
            {
                ausgang = Convert.ToInt32(zahlungsausgang);
            }
            string workflowspiel = PluginRunner.tool.getPluginValue("workFlow", "");

            if (workflowspiel == "")
            {
                PluginRunner.tool.setPluginValue("workFlow", "0");
                workFlows = 0;
            }
            else
            {
                workFlows = Convert.ToInt32(workflowspiel);
            }
            string mahnkostennegativ = PluginRunner.tool.getPluginValue("mahnKostenNegativ", "");
            if (mahnkostennegativ == "")
            {
                PluginRunner.tool.setPluginValue("mahnKostenNegativ", "0");
                mahnKostenNegativbuchung = false;
            }
            else
            {
                // Any nonzero integer counts as true, so a stored "2" sets the flag.
                mahnKostenNegativbuchung = Convert.ToBoolean(Convert.ToInt32(mahnkostennegativ));
            }
            string rundungsDifferenzStr = PluginRunner.tool.getPluginValue("rundungsdifferenz", "");

            if (rundungsDifferenzStr == "")
            {
                PluginRunner.tool.setPluginValue("rundungsdifferenz", "0");
                rundungsdifferenz = false;
            }
            else
            {
                rundungsdifferenz = Convert.ToBoolean(Convert.ToInt32(rundungsDifferenzStr));
            }
            // The union all adds one row per tFirma with nType 0, kZahlungsart 0, SKR and Skonto
            // NULL and cName '', so every firm also gets a fallback row after the mandant's own
            // rows. The mandant rows always come from eazybusiness, whatever dbName is.
            string SQL = "use " + PluginRunner.dbName + ";" +
                "select [kFirma],[nType],ISNULL(dbo.tZahlungsart.[kZahlungsart],0),[SKR],[Skonto],[cName] " +
                "from [eazybusiness].[dbo].[belmefenSachkontenRahmen] " +
                "LEFT JOIN dbo.tZahlungsart on dbo.tZahlungsart.kZahlungsart = eazybusiness.dbo.belmefenSachkontenRahmen.kZahlungsart " +
                "where [kMandant] = " + PluginRunner.kMandant + " " +
                "union all " +
                "select [kFirma],0,0,NULL,NULL,'' as cName from " + PluginRunner.dbName + ".[dbo].[tFirma]";
            DataTable tabelle = PluginRunner.tool.getSQLResults(SQL);
            if (tabelle.Rows.Count > 0)
            {
                SachKontenRahmenListe = new List<SKRData>();
                foreach (DataRow item in tabelle.Rows)
                {
                    SKRData data = new SKRData();
                    data.kFirma = Convert.ToInt32(item[0].ToString());
                    data.nType = Convert.ToInt32(item[1].ToString());
                    // ISNULL in the query already turns an unmatched join into 0, and the IsNull
                    // check also maps a database null to 0.
                    data.kZahlungsart = item.IsNull(2) == false ? Convert.ToInt32(item[2].ToString()) : 0;
                    data.nameZahlart = item[5].ToString();
                    // A NULL SKR, as in the fallback rows, becomes "" because DBNull.ToString
                    // returns an empty string.
                    data.SKR = item[3].ToString();
                    // A NULL or unparseable Skonto leaves data.skonto at 0, since TryParse sets
                    // its out value to 0 on failure.
                    double.TryParse(item[4].ToString(), out data.skonto);
                    SachKontenRahmenListe.Add(data);
                }
            }
            string teilzahlungsstr = PluginRunner.tool.getPluginValue("teilzahlung", "");
            // This is the same default-or-parse rule with the branches swapped, so an empty value
            // stores "0" and sets teilZahlungen to false.
            if (teilzahlungsstr != "")
            {
                teilZahlungen = Convert.ToBoolean(Convert.ToInt32(teilzahlungsstr));
            }
            else
            {
                PluginRunner.tool.setPluginValue("teilzahlung", "0");
                teilZahlungen = false;
            }

            string workerblack = PluginRunner.tool.getPluginValue("WorkerBlacklist", "");
            // This is the last setting read, so it is updated only if every earlier parse
            // succeeded.
            if (workerblack == "")
            {
                PluginRunner.tool.setPluginValue("WorkerBlacklist", "0");
                workerBlacklist = false;
            }
            else
            {
                workerBlacklist = Convert.ToBoolean(Convert.ToInt32(workerblack));
            }
        }
    }
}
