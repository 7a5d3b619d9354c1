using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.Procs
{
    /// <summary>
    /// Liste der Konten aus den Tabellen Konten und BankDaten, sortiert nach Nr.
    /// </summary>
    public class MibelixKonten
    {
        private List<KontoDaten> mItems = new List<KontoDaten>();

        public MibelixKonten()
        {
        }

        /// <summary>
        /// Liest nur die Konten, deren Kontotyp einen der Typen im Filter hat.
        /// </summary>
        public MibelixKonten(Connection db, mibelixKontoTyp Filter)
        {
            Fill(db);
            mItems.RemoveAll(k => (k.KontoTyp & Filter) == 0);
        }

        public List<KontoDaten> Items
        {
            get { return mItems; }
        }

        public void Fill(Connection db)
        {
            mItems.Clear();
            RecordSet rs = new RecordSet("SELECT * FROM Konten WHERE Nr >= 0 ORDER BY Nr", db);
            RecordSet rsBank = new RecordSet("SELECT * FROM BankDaten", db);
            rs.MoveFirst();
            while (!rs.EOF)
            {
                KontoDaten k = new KontoDaten(rs.GetValue("Kontonummer"), rs.GetValue("Kontoname"), rs.GetLong("ID"));
                k.KontoTyp = (mibelixKontoTyp)rs.GetLong("Kontotyp");
                k.BankID = rs.GetLong("BankID");
                k.KontoWährung = rs.GetValue("Kontowährung");
                k.BLZ_Konto = rs.GetValue("BLZ_Konto");
                k.UnterKonto = rs.GetValue("Unterkonto");
                k.Inhaber = rs.GetValue("Name");
                k.IBAN = rs.GetValue("IBAN");
                k.BIC = rs.GetValue("BIC");
                k.Strasse = rs.GetValue("Strasse");
                k.Ort = rs.GetValue("Ort");
                k.Saldo = rs.GetValue("Saldo");
                k.SaldoStand = MibelixProcs.ConvHBCI2Date(rs.GetValue("SaldoDatum"));
                k.SaldoAbruf = rs.GetValue("SaldoAbruf");
                k.UmsStand = rs.GetValue("UmsStand");
                k.Flags = rs.GetLong("Flags");
                k.KontoFlags = rs.GetLong("KontoFlags");
                k.Medien = rs.GetValue("Medien");
                if (rsBank.Find("ID", k.BankID.ToString()))
                {
                    k.BLZ_Bank = rsBank.GetValue("Bankleitzahl");
                    k.BankName = rsBank.GetValue("BankName");
                    k.KundenID = rsBank.GetValue("KundenID");
                    k.Benutzer = rsBank.GetValue("Benutzerkennung");
                    k.HBCIVersion = rsBank.GetLong("HBCIVersion");
                    k.SecModus = (HbSecModus)rsBank.GetLong("Sicherheitsmodus");
                }
                mItems.Add(k);
                rs.MoveNext();
            }
            rsBank.Close();
            rs.Close();
        }

        /// <summary>
        /// Liefert das Konto mit der ID oder null.
        /// </summary>
        public KontoDaten ItemById(int KontoID)
        {
            return mItems.Find(k => k.KontoID == KontoID);
        }

        /// <summary>
        /// Füllt die ComboBox mit den Konten, deren Kontotyp einen der Typen im Filter hat und für
        /// die der Benutzer das Recht hat. Geschlossene Konten (KontoFlags Bit 0) nur mit
        /// bGeschlossene. Das Recht ist ein Wert von MibelixOption.mibelixRights; geprüft wird
        /// über MibelixOption.HasRight(Recht, KontoID), die zum Typ des Werts gehört.
        /// </summary>
        public void Anzeige(ComboBox cbo, bool bGeschlossene, mibelixKontoTyp Filter, Enum Recht)
        {
            MethodInfo hasRight = Recht.GetType().DeclaringType?.GetMethod("HasRight", new[] { Recht.GetType(), typeof(int) });
            cbo.Items.Clear();
            foreach (KontoDaten k in mItems)
            {
                if ((k.KontoTyp & Filter) == 0) continue;
                if (!bGeschlossene && (k.KontoFlags & 1) != 0) continue;
                if (hasRight != null && !(bool)hasRight.Invoke(null, new object[] { Recht, k.KontoID })) continue;
                cbo.Items.Add(k);
            }
        }
    }
}
