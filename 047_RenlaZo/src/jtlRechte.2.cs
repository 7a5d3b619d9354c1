/*
 * Loads the current user's permissions once, at construction, and answers permission checks from
 * that stored state. The constructor runs three queries in order: first whether the user belongs
 * to the current company, then whether they are an admin, and only for non-admins, which of the
 * enum's rights are active. getRecht reads the three fields the constructor set: mandRecht,
 * isAdmin and RechteTab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RenlaZo
{
    public class jtlRechte
    {
        #region enums

        /// <summary>
        /// Member values are kRecht keys, and the constructor puts every member into the query's IN
        /// list, so a new member is looked up automatically.
        /// </summary>
        public enum rechte
        {
            MahnungErstellen = 197,
            KontoAbruf = 329,
            ZahlungBearbeiten = 331
        };

        #endregion enums

        public db dbConn;
        public bool isAdmin = false;
        public DataTable RechteTab;

        /// <summary>
        /// Starts true and becomes false when the company count comes back as "0" or reading the rights fails.
        /// </summary>
        public bool mandRecht = true;

        public jtlRechte()
        {
            try
            {
                List<int> recs = new List<int>();
                foreach (rechte recht in Enum.GetValues(typeof(rechte)))
                {
                    recs.Add((int) recht);
                }
                // With the current members this gives "197,329,331".
                string rechtIDs = String.Join(",", recs);
                this.dbConn = new db();
                string sqlRechte = "use eazybusiness; select count(kMandant) from eazybusiness.dbo.tBenutzerFirma where kBenutzer = " + userClass.userID + " and kMandant = " +
                                   userClass.mandID;
                // A count of "0" means no tBenutzerFirma row links this user to this company; the
                // early return leaves isAdmin false and RechteTab unset.
                if (this.dbConn.getSingleSQLResult(sqlRechte) == "0")
                {
                    this.mandRecht = false;
                    return;
                }

                sqlRechte = "use eazybusiness";
                sqlRechte +=
                    " select max(nIsAdmin) as nIsAdmin  from  eazybusiness.[dbo].[tbenutzer] inner join ";
                sqlRechte +=
                    "              [dbo].[tRechtBenutzerGruppenZuordnung] ON eazybusiness.[dbo].[tbenutzer].kBenutzer = [dbo].[tRechtBenutzerGruppenZuordnung].kBenutzer inner join ";
                sqlRechte +=
                    "              [dbo].[tRechtBenutzerGruppe] ON [dbo].[tRechtBenutzerGruppenZuordnung].[kRechtBenutzerGruppe] = [dbo].[tRechtBenutzerGruppe].kRechtBenutzerGruppe ";
                sqlRechte += "              where eazybusiness.dbo.tbenutzer.kBenutzer =  " + userClass.userID +
                             " group by eazybusiness.[dbo].[tbenutzer].kBenutzer ";
                // The user counts as admin only if the max of nIsAdmin over their groups comes
                // back as "1"; any other result, including no row, leaves isAdmin false.
                if (dbConn.getSingleSQLResult(sqlRechte) == "1")
                {
                    this.isAdmin = true;
                }

                // Admins skip loading RechteTab, because getRecht returns true for them before it
                // reads the table.
                if (!this.isAdmin)
                {
                    string sql = "use  eazybusiness";
                    sql +=
                        "  select kRecht, max(nAktiv) as nAktiv, [eazybusiness].[dbo].[tbenutzer].kBenutzer from  [eazybusiness].[dbo].[tbenutzer] inner join ";
                    sql +=
                        "  [dbo].[tRechtBenutzerGruppenZuordnung] ON eazybusiness.[dbo].[tbenutzer].kBenutzer = [dbo].[tRechtBenutzerGruppenZuordnung].kBenutzer inner join";
                    sql +=
                        "  [dbo].[tRechte] on [dbo].[tRechtBenutzerGruppenZuordnung].[kRechtBenutzerGruppe] = [dbo].[tRechte].[kRechtBenutzerGruppe] ";
                    // Grouping by kRecht with max(nAktiv) gives one row per right, which is active
                    // if any of the user's groups has it active.
                    sql += "   where eazybusiness.dbo.tbenutzer.kBenutzer = " + userClass.userID + " and kRecht in (" +
                           rechtIDs +
                           ") group by kRecht, eazybusiness.[dbo].[tbenutzer].kBenutzer";
                    this.RechteTab = this.dbConn.getSQLResults(sql, false);
                }
            }
            catch (Exception)
            {
                // Any exception makes getRecht return false for every right.
                this.mandRecht = false;
            }
        }

        /// <summary>
        /// Prüft tRechte (ob aktiv) des Users
        /// </summary>
        public bool getRecht(rechte recht)
        {
            // These checks must come before the loop, since RechteTab is only filled for
            // non-admins who passed the company check.
            if (!this.mandRecht)
            {
                return false;
            }

            if (this.isAdmin)
            {
                return true;
            }


            foreach (DataRow r in RechteTab.Rows)
            {
                // Column 0 is kRecht and column 1 is nAktiv, both compared as strings; for
                // example, ZahlungBearbeiten matches a row ("331", "1"), and a right with no row
                // gives false.
                if (r[0].ToString() == ((int) recht).ToString() && r[1].ToString() == "1")
                    return true;
            }

            return false;
        }
    }
}
