/*
 * Holds HBCI parameter data: allowed business transactions with the versions they support and
 * their display texts, the user's accounts with their permitted transaction codes, and order data
 * for transfers. MibelixUPD builds one MibelixUPDKonto per segment in AddUPD, turning each listed
 * transaction code into a GVCodes value and skipping codes it can't parse. AddUPA writes the
 * customer ID into a static property that all instances share. GVErlaubt keeps a version list for
 * each transaction code; AddVersion grows it, and SupportsVersion and MaxVersion query it. The
 * remaining classes hold plain strings and nested value objects that are created along with their
 * owner.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Mibelix.Banco.Parser;

namespace Mibelix.Banco.Hbci
{
    /// <summary>
    /// Pairs one transaction code with the versions it supports. The constructor stores the first
    /// version, so the list is never empty after construction; further versions come in through
    /// AddVersion.
    /// </summary>
    public class GVErlaubt
    {
        /// <summary>
        /// m_Versionen is set by a field initializer, which runs before this body, so the Add here
        /// already has a list to write to.
        /// </summary>
        public GVErlaubt(GVCodes Code, int Version)
        {
            GVCode = Code;
            m_Versionen.Add(Version);
        }

        public GVCodes GVCode { get; set; }
        /// <summary>
        /// Not set by the constructor; it stays null until a caller assigns it.
        /// </summary>
        public string Kennung { get; set; }

        /// <summary>
        /// Skips versions that are already stored, so the list holds no duplicates: adding 3 twice
        /// leaves one 3.
        /// </summary>
        public void AddVersion(int version)
        {
            if (!SupportsVersion(version))
            {
                m_Versionen.Add(version);
            }
        }

        /// <summary>
        /// Linear scan over the stored versions; returns false only when no entry equals the
        /// requested version.
        /// </summary>
        public bool SupportsVersion(int version)
        {
            foreach(int i in m_Versionen)
            {
                if (i == version)return true;
            }
            return false;
        }

        /// <summary>
        /// Starts at 0 and keeps the largest entry, e.g. versions 4, 6 and 5 give 6. If every
        /// stored version is 0 or negative, the result is 0.
        /// </summary>
        public int MaxVersion()
        {
            int version = 0;
            foreach (int i in m_Versionen)
            {
                if (i > version) version = i;
            }
            return version;
        }

        List<int> m_Versionen = new List<int>();

        /// <summary>
        /// Maps the code to a German display text; codes without a case fall through to the empty
        /// string.
        /// </summary>
        public string Text()
        {
            switch (GVCode)
            {
                case GVCodes.HKAOM:
                    return "EU-Überweisung";
                case GVCodes.HKTAN:
                    return "TAN";
                case GVCodes.HKTSY:
                    return "TAN-Generator synchronisieren";
                case GVCodes.HKTAB:
                    return "TAN-Medien abrufen";
                case GVCodes.HKKDM:
                    return "Kundenmeldung";
                case GVCodes.HKAUB:
                    return "Auslandsüberweisung";
                case GVCodes.HKBSE:
                    return "Terminierte SEPA-Firmeneinzellastschrift";
                case GVCodes.HKCCM:
                    return "SEPA-Sammelüberweisung";
                case GVCodes.HKCCS:
                    return "SEPA-Überweisung";
                case GVCodes.HKCDB:
                    return "SEPA Dauerauftrag Bestandsabfrage";
                case GVCodes.HKCDE:
                    return "SEPA-Dauerauftrag einrichten";
                case GVCodes.HKCDL:
                    return "SEPA-Dauerauftrag löschen";
                case GVCodes.HKCME:
                    return "Terminierte SEPA-Sammelüberweisung";
                case GVCodes.HKCSB:
                    return "SEPA-Terminüberweisungs-Bestand abrufen";
                case GVCodes.HKCSE:
                    return "SEPA-Terminüberweisung einrichten";
                case GVCodes.HKCSL:
                    return "SEPA-Terminüberweisung löschen";
                case GVCodes.HKCUM:
                    return "SEPA-Überweisung auf ein Empfängerkonto";
                case GVCodes.HKDAB:
                    return "Bestand an Daueraufträgen abrufen";
                case GVCodes.HKDAE:
                    return "Dauerauftrag einreichen";
                case GVCodes.HKDME:
                    return "Terminierte SEPA-Sammellastschrift einreichen";
                case GVCodes.HKDSE:
                    return "Terminierte SEPA-Einzellastschrift einreichen";
                case GVCodes.HKEKA:
                    return "Kontoauszug abrufen";
                case GVCodes.HKKAU:
                    return "Übersicht Kontoauszüge abrufen";
                case GVCodes.HKKAZ:
                    return "Umsätze abrufen";
                case GVCodes.HKSPA:
                    return "SEPA-Kontoverbindung anfordern";
                case GVCodes.HKLAS:
                    return "Einzellastschrift";
                case GVCodes.HKSAL:
                    return "Saldo abrufen";
                case GVCodes.HKSLA:
                    return "Sammel-Lastschrift";
                case GVCodes.HKSUB:
                    return "Sammel-Überweisung";
                case GVCodes.HKTUB:
                    return "Bestand an Terminüberweisungen abrufen";
                case GVCodes.HKTUE:
                    return "Terminüberweisung einreichen";
                case GVCodes.HKUEB:
                    return "Einzelüberweisung";
                case GVCodes.HKPPD:
                    return "Prepaidkarte laden";
                case GVCodes.DKBUM:
                    return "Umsätze Bausparvertrag anfordern";
                case GVCodes.HKTUL:
                    return "Termin-Überweisung löschen";
                case GVCodes.HKPAE:
                    return "PIN online ändern";
                case GVCodes.HKQTG:
                    return "Quittung senden";
                case GVCodes.HKPSP:
                    return "PIN sperren";
                case GVCodes.HKPRO:
                    return "Statusprotokoll holen";
            }
            return "";
        }

        /// <summary>
        /// Static counterpart of Text for callers that have no instance. It uses the same texts but
        /// has no cases for HKTUL, HKPAE, HKQTG, HKPSP and HKPRO, so it returns the empty string
        /// for those five while Text names them.
        /// </summary>
        public static string GetGVText(GVCodes GVCode)
        {
            switch (GVCode)
            {
                case GVCodes.HKAOM:
                    return "EU-Überweisung";
                case GVCodes.HKTAN:
                    return "TAN";
                case GVCodes.HKTSY:
                    return "TAN-Generator synchronisieren";
                case GVCodes.HKTAB:
                    return "TAN-Medien abrufen";
                case GVCodes.HKKDM:
                    return "Kundenmeldung";
                case GVCodes.HKAUB:
                    return "Auslandsüberweisung";
                case GVCodes.HKBSE:
                    return "Terminierte SEPA-Firmeneinzellastschrift";
                case GVCodes.HKCCM:
                    return "SEPA-Sammelüberweisung";
                case GVCodes.HKCCS:
                    return "SEPA-Überweisung";
                case GVCodes.HKCDB:
                    return "SEPA Dauerauftrag Bestandsabfrage";
                case GVCodes.HKCDE:
                    return "SEPA-Dauerauftrag einrichten";
                case GVCodes.HKCDL:
                    return "SEPA-Dauerauftrag löschen";
                case GVCodes.HKCME:
                    return "Terminierte SEPA-Sammelüberweisung";
                case GVCodes.HKCSB:
                    return "SEPA-Terminüberweisungs-Bestand abrufen";
                case GVCodes.HKCSE:
                    return "SEPA-Terminüberweisung einrichten";
                case GVCodes.HKCSL:
                    return "SEPA-Terminüberweisung löschen";
                case GVCodes.HKCUM:
                    return "SEPA-Überweisung auf ein Empfängerkonto";
                case GVCodes.HKDAB:
                    return "Bestand an Daueraufträgen abrufen";
                case GVCodes.HKDAE:
                    return "Dauerauftrag einreichen";
                case GVCodes.HKDME:
                    return "Terminierte SEPA-Sammellastschrift einreichen";
                case GVCodes.HKDSE:
                    return "Terminierte SEPA-Einzellastschrift einreichen";
                case GVCodes.HKEKA:
                    return "Kontoauszug abrufen";
                case GVCodes.HKKAU:
                    return "Übersicht Kontoauszüge abrufen";
                case GVCodes.HKKAZ:
                    return "Umsätze abrufen";
                case GVCodes.HKSPA:
                    return "SEPA-Kontoverbindung anfordern";
                case GVCodes.HKLAS:
                    return "Einzellastschrift";
                case GVCodes.HKSAL:
                    return "Saldo abrufen";
                case GVCodes.HKSLA:
                    return "Sammel-Lastschrift";
                case GVCodes.HKSUB:
                    return "Sammel-Überweisung";
                case GVCodes.HKTUB:
                    return "Bestand an Terminüberweisungen abrufen";
                case GVCodes.HKTUE:
                    return "Terminüberweisung einreichen";
                case GVCodes.HKUEB:
                    return "Einzelüberweisung";
                case GVCodes.HKPPD:
                    return "Prepaidkarte laden";
                case GVCodes.DKBUM:
                    return "Umsätze Bausparvertrag anfordern";
            }
            return "";
        }
    }

    /// <summary>
    /// KundenID is static, so every instance shares it. Each instance keeps its own account
    /// list, and Clear empties only that list.
    /// </summary>
    public class MibelixUPD
    {
        public static string KundenID { get; set; }
        /// <summary>
        /// Set from the segment header by AddUPA. It is independent of MibelixUPDKonto.UPDVersion,
        /// which AddUPD doesn't fill.
        /// </summary>
        public int UPDVersion { get; set; }

        /// <summary>
        /// Getter only, so the list object can't be replaced; callers can still add or remove
        /// entries.
        /// </summary>
        public List<MibelixUPDKonto> Konten { get { return m_Konten; } }
        private readonly List<MibelixUPDKonto> m_Konten = new List<MibelixUPDKonto>();

        public void Clear()
        {
            m_Konten.Clear();
        }

        /// <summary>
        /// Writes the customer ID into the shared static property, so a later UPA for another
        /// customer overwrites it for every instance. The version comes from the Segmentnummer
        /// subelement of the segment header. Convert.ToInt32 returns 0 for null and throws
        /// FormatException on non-numeric text, and nothing here catches that.
        /// </summary>
        public void AddUPA(MibelixSegment seg)
        {
            KundenID = seg.GetValue(Elements.Kundenid);
            UPDVersion = Convert.ToInt32(seg.GetValue(Elements.Segmentkopf, SubElements.Segmentnummer));
        }

        /// <summary>
        /// Builds one account from a UPD segment and appends it to this instance's list. Calling this
        /// twice for the same account adds a second entry.
        /// </summary>
        public void AddUPD(MibelixSegment seg)
        {
            MibelixUPDKonto upd = new MibelixUPDKonto();
            upd.BLZ = seg.GetValue(Elements.Kontoverbindung, SubElements.Kreditinstitutcode);
            upd.Nummer = seg.GetValue(Elements.Kontoverbindung, SubElements.Kontonummer);
            upd.Unterkonto = seg.GetValue(Elements.Kontoverbindung, SubElements.Unterkontomerkmal);
            upd.Kontoinhaber.Add(seg.GetValue(Elements.NameEins));
            upd.Waehrung = seg.GetValue(Elements.Kontowaehrung);
            upd.KundenID = seg.GetValue(Elements.Kundenid);
            upd.Kontoproduktbezeichnung = seg.GetValue(Elements.Kontoproduktbezeichnung);

            // Walks the elements that ElementeFrom returns for the allowed-transactions position
            // and reads each one's Geschaeftsvorfall subelement as code text such as HKSAL.
            foreach (MibelixElement el in seg.ElementeFrom(Elements.ErlaubteGeschaeftsvorfaelle))
            {
                string gvcode = seg.GetSubElement(el, Elements.ErlaubteGeschaeftsvorfaelle, SubElements.Geschaeftsvorfall).Value;
                // Enum.Parse is case-sensitive and throws for names that aren't in GVCodes. The
                // empty catch skips those codes, and any exception from GVs.Add as well, so the
                // code is simply missing from GVs. Numeric text also parses, even to a number that
                // has no named member.
                try
                {
                    GVCodes newCode = (GVCodes)Enum.Parse(typeof(GVCodes), gvcode);
                    upd.GVs.Add(newCode, 0);
                }
                catch (Exception) { }
            }

            // Appended only after all fields and codes have been read, so a segment whose field
            // reads throw leaves the list unchanged.
            m_Konten.Add(upd);
        }
        
    }

    /// <summary>
    /// Plain account record; every property is null until assigned.
    /// </summary>
    public class MibelixKonto
    {
        public string Nummer { get; set; }
        public string BLZ { get; set; }
        public string Waehrung { get; set; }
        public string Unterkonto { get; set; }
        public string Iban { get; set; }
        public string BIC { get; set; }
        public string Name { get; set; }
        public string NationalesKontoVerbErlaubt { get; set; }
    }

    /// <summary>
    /// Adds UPD-specific data to an account. The GV list, the holder text and the limit amount are
    /// created with the object and exposed through getters only, so code fills them in place rather
    /// than replacing them.
    /// </summary>
    public class MibelixUPDKonto : MibelixKonto
    {
        public GVListe GVs { get { return m_GVs; } }
        GVListe m_GVs = new GVListe();
        
        public MibelixHbciText Kontoinhaber { get { return m_Kontoinhaber; } }
        MibelixHbciText m_Kontoinhaber = new MibelixHbciText();

        public MibelixBetrag LimitBetrag { get { return m_LimitBetrag; } }
        MibelixBetrag m_LimitBetrag = new MibelixBetrag();

        public string KundenID { get; set; }
        public string Kontoproduktbezeichnung { get; set; }
        public string LimitArt { get; set; }
        public string LimitTage { get; set; }
        public string Saldo { get; set; }
        public string TanVerfahren { get; set; }
        public string GvString { get; set; }
        public int TanSegmentVersion { get; set; }
        public int TanProzess { get; set; }
        public int UPDVersion { get; set; }
    }

    /// <summary>
    /// Amount kept as text together with its currency; nothing here parses or checks it.
    /// </summary>
    public class MibelixBetrag
    {
        public string Wert { get; set; }
        public string Waehrung { get; set; }
    }

    /// <summary>
    /// Order data for a transaction. Betrag and UeberweisungsBetrag are two separate MibelixBetrag
    /// objects, and Konto and EmpfaengerKonto are two separate accounts, all created with the
    /// instance. The owner's name is a plain string, while the recipient's is a MibelixHbciText.
    /// </summary>
    public class MibelixAuftragsDaten
    {
        public string DatumVon { get; set; }
        public string DatumBis { get; set; }
        public string VWZ { get; set; }
        public string EndToEndId { get; set; }
        public string Kennung { get; set; }

        public string Kontoinhaber { get; set; }
        public MibelixHbciText EmpfaengerKontoInhaber { get { return m_EmpfaengerKontoInhaber; } }
        MibelixHbciText m_EmpfaengerKontoInhaber = new MibelixHbciText();
        public MibelixBetrag Betrag { get { return m_LimitBetrag; } }
        MibelixBetrag m_LimitBetrag = new MibelixBetrag();
        public MibelixBetrag UeberweisungsBetrag { get { return m_UeberweisungsBetrag; } }
        MibelixBetrag m_UeberweisungsBetrag = new MibelixBetrag();
        public MibelixKonto Konto { get { return m_Konto; } }
        MibelixKonto m_Konto = new MibelixKonto();
        public MibelixKonto EmpfaengerKonto { get { return m_EmpfaengerKonto; } }
        MibelixKonto m_EmpfaengerKonto = new MibelixKonto();

        public string Mobilfunknummer { get; set; }
    }
}
