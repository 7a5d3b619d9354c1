using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RenlaZo
{
    /// <summary>
    /// Rechte die von Jtl abgefragt werden können
    /// </summary>
    public class JtlRechte
    {
        /// <summary>
        /// Hier sind die aktuellen Rechte im DC vermerkt. Diese sollen auch der Jtl entsprechen.
        /// Falls mehr Rechte dazu kommen, können diese hier aktualisiert werden.
        /// </summary>
        public enum Rechte
        {
            /// <summary>
            /// These values must equal kRecht in dbo.tRechte. Every member is added to the IN list
            /// of the rights query automatically, e.g. "197,329,331".
            /// </summary>
            MahnungErstellen = 197, //Rechteliste/RG Forderungsmanagent Exportieren
            KontoAbruf = 329, //Rechteliste/ TorveZo Kontoabruf
            ZahlungBearbeiten = 331 //Rechteliste/ TorveZo Zahlungsmodul
        }

        private readonly bool _isAdmin;
        private readonly DataTable _rechteTab;
        /// <summary>
        /// Stays true unless the count query returns exactly "0" or reading the rights fails.
        /// </summary>
        private readonly bool _mandRecht = true;//Wenn ein User nicht im Mandanten hinterlegt ist, hat er auch kein Rechte

        /// <summary>
        /// Standardkonstruktor. Holt sich alle benötigten Daten
        /// die später auch für die Rechtevergabe benötigt werden
        /// </summary>
        public JtlRechte()
        {
            try
            {
                var list = new List<int>();
                foreach (int recht in Enum.GetValues(typeof(Rechte)))
                {
                    list.Add(recht);
                }
                string idrechte = string.Join(",", list);

                var db = new DatabaseAccess();
                //Wurde der User im Mandanten gefunden? if nicht, Fehlerabbruch ,nicht viel Rechte
                string query = $@"
                    use eazybusiness;

                    select  
                        count(kMandant)
                    from    
                        dbo.tBenutzerFirma
                    where   
                        kBenutzer = {userClass.userID}
                        and kMandant = {userClass.mandID}";
                // A user with no tBenutzerFirma row for this mandant gets no rights at all. The
                // constructor stops here, before the admin check.
                if (db.getSingleSQLResult(query) == "0")
                {
                    _mandRecht = false;
                    return;
                }
                //Admin, der darf Alles
                string queryIsAdmin =
                    @"
                    use eazybusiness;

                    select 
                        max(benutzerGruppe.nIsAdmin) as nIsAdmin
                    from
                        dbo.tbenutzer as benutzer
                        inner join dbo.tRechtBenutzerGruppenZuordnung as gruppenzuordnung
                            on benutzer.kBenutzer = gruppenZuordnung.kBenutzer
                        inner join dbo.tRechtBenutzerGruppe as benutzerGruppe
                            on gruppenzuordnung.kRechtBenutzerGruppe = benutzerGruppe.kRechtBenutzerGruppe
                    where
                        benutzer.kBenutzer = " + userClass.userID
                    + @"
                    group by    
                        benutzer.kBenutzer";
                // Admin when any of the user's groups has nIsAdmin = 1. The rights table is then
                // never loaded.
                if (db.getSingleSQLResult(queryIsAdmin) == "1")
                {
                    _isAdmin = true;
                }

                //Eigentliche Rechteholung
                if (!_isAdmin)
                {
                    string queryRechteTab =
                        @"
                        use  eazybusiness

                        select
                            rechte.kRecht,
                            max(rechte.nAktiv) as nAktiv,
                            benutzer.kBenutzer
                        from
                            dbo.tbenutzer as benutzer
                            inner join dbo.tRechtBenutzerGruppenZuordnung as gruppenzuordnung
                                on benutzer.kBenutzer = gruppenZuordnung.kBenutzer
                            inner join dbo.tRechte as rechte    
                                on gruppenzuordnung.kRechtBenutzerGruppe = rechte.kRechtBenutzerGruppe
                        where   
                            benutzer.kBenutzer = " + userClass.userID + @"
                            and rechte.kRecht in (" + idrechte + ")"
                        + @"
                        group by
                            kRecht,
                            benutzer.kBenutzer";
                    _rechteTab = db.getSQLResults(queryRechteTab);
                }
            }
            catch (Exception e)
            {
                _mandRecht = false;
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Teste ob der aktuelle Benutzer einen bestimmten Recht besitzt
        /// </summary>
        /// <param name="recht">Welches Recht liegt vor?</param>
        /// <returns>true, falls der Benutzer das gegebene Recht besitzt</returns>
        public bool GetRecht(Rechte recht)
        {
            // The mandant check comes first, so an admin without a mandant row still gets false.
            if (!_mandRecht)
            {
                return false;
            }
            if (_isAdmin)
            {
                return true;
            }
            // A right counts only if its row is active (nAktiv = 1). A missing row means no right.
            foreach (DataRow t in _rechteTab.Rows)
            {
                if (t[0].ToString() == ((int)recht).ToString()//kRecht ist der recht
                    && t[1].ToString() == "1")//Aktivrecht mit 1 versehen
                {
                    return true;
                }
            }

            return false;
        }
    }
}
