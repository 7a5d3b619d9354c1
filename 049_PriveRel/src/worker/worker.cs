using System;
using System.Collections.Generic;

namespace PriveRel.worker
{
    /// <summary>
    /// Unattended run of the payment matching (TorveZoWorker): fetch the finAPI transactions of
    /// the worker accounts when finAPI is the import, load the open transactions and orders,
    /// score each transaction and book the ones that are clear. Blacklisted transactions are left
    /// out; with the WorkerBlacklist setting they are marked as not to be booked.
    /// </summary>
    public class worker
    {
        public ALFmain main;

        public void Init(string dbConn, string kUser, string kMandant, string dbName, string vLizenz, bool workerMode)
        {
            main = new ALFmain(dbConn, kUser, kMandant, dbName, vLizenz, workerMode);
            main.worker = true;
            main.initSettings();
            if (settings.felder.importArt == 1)
            {
                try
                {
                    using (var finApi = new import.finAPIImport(true))
                    {
                        finApi.Show();
                        finApi.SaveUmsaetze(DateTime.Now.AddDays(-7).Date, true);
                    }
                }
                catch (Exception)
                {
                }
            }
            main.getImportedEntrys(true);
            foreach (umsaetze umsatz in ALFmain.umsatzliste ?? new List<umsaetze>())
            {
                if (umsatz.verbucht || umsatz.BELMEFENZahlung)
                {
                    continue;
                }
                if (blacklist.checkBlackliste.istInBlackliste(umsatz))
                {
                    umsatz.blackListEntry = true;
                    umsatz.blacklist = blacklist.checkBlackliste.blackListSKR(umsatz);
                    if (settings.felder.workerBlacklist)
                    {
                        umsatz.verbucht = main.umsatzNichtVerbuchen(umsatz, 3);
                    }
                    continue;
                }
                umsatz.positivBuchung = new List<buchungsDaten>();
                umsatz.negativBuchung = new List<buchungsDaten>();
                main.compareItems(umsatz);
            }
            main.writeBackPayments(true);
            main.flushDatatoEmpty();
        }
    }
}
