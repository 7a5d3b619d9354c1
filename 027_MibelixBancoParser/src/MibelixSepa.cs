/*
 * Reads SEPA payment XML into MibelixAuftrag orders and writes such orders back out as SEPA
 * credit-transfer or direct-debit XML. Orders sit in two lists, index 0 for credit transfers and 1
 * for direct debits, and the eGutLast property picks the list that Count, Auftrag, Add and every
 * builder helper work on. Parse loads the text into sepaDoc, reads the first PmtMtd and walks all
 * elements in document order, carrying account, date and name state forward until each transaction
 * element is stored. GenerateXML and GenerateXMLSammel pick a builder by format and version. The
 * builder sets the shared namespace xNS and the current order aktAuftrag, which the element
 * helpers read, so both must be set before any helper runs.
 */
using System;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Mibelix.Banco.Parser
{
    public class MibelixSepa
    {
        /// <summary>
        /// Version numbers run from 3 to 11 in release order, so the code compares them with &lt;
        /// and &gt;; for example anlage_3_2_5 (5) &lt; anlage_3_2_6 (6). New members must keep this
        /// ordering, or the comparisons in GenerateXML, GetSEPAHeader, AddAuftrageber and
        /// AddPaymentLast change meaning.
        /// </summary>
        public enum mibelixXMLVersion
        {
            anlage_3_2_3 = 3,
            anlage_3_2_4 = 4,
            anlage_3_2_5 = 5,
            anlage_3_2_6 = 6,
            anlage_3_2_7 = 7,
            anlage_3_2_8 = 8,
            anlage_3_2_9 = 9,
            anlage_3_3_0 = 10,
            anlage_3_3_1 = 11
        };

        /// <summary>
        /// Only standard is handled by getXMLGut and GetXMLLast; container and EpcIso fall through
        /// both switches and produce an empty string.
        /// </summary>
        public enum mibelixXMLFormat
        {
            standard,
            container,
            EpcIso
        };

        /// <summary>
        /// Cast to int, the first member is 0 and the second is 1. These are the indexes into
        /// m_Auftraege for credit transfers and direct debits.
        /// </summary>
        public enum mibelixGutLastKennung
        {
            mibelixParserGutschrift,
            mibelixParserLastschrift

        };

        /// <summary>
        /// Used both for the xmlns:xsi declaration and as the namespace of every schemaLocation
        /// attribute the builders write.
        /// </summary>
        const string SEPA_XML_SCHEMA = "http://www.w3.org/2001/XMLSchema-instance";
        const string SEPA_DECLARATION = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
        /// <summary>
        /// Two order lists indexed by (int)eGutLast: [0] holds credit transfers and [1] holds
        /// direct debits. They are created once in Init and only appended to by Parse and Add.
        /// Nothing here clears them, so a second parse adds to the orders already there.
        /// </summary>
        List<MibelixAuftrag>[] m_Auftraege;
        /// <summary>
        /// The order the element helpers read from. Each builder sets it to the first order for the
        /// group header and PmtInf block, then to each order in turn while adding transactions.
        /// </summary>
        MibelixAuftrag aktAuftrag;

        /// <summary>
        /// Per-instance counter appended to each message id. It is pre-incremented, so the first id
        /// built on an instance ends in 1.
        /// </summary>
        int iSEPAMessageSequence = 0;
        /// <summary>
        /// Index read by getAuftrag; Auftrag sets it just before the read.
        /// </summary>
        int mIndex = 0;

        /// <summary>
        /// Set by GenerateXMLSammel; it affects the Grpg, PmtInfId and BtchBookg output. Nothing
        /// here sets it back to false, so later GenerateXML calls on the same instance also see
        /// true.
        /// </summary>
        bool mbSammel = false;
        /// <summary>
        /// True for anlage_3_2_7 and later. It is passed to clsGlobal.GetSEPACoding with every name
        /// and purpose text written out.
        /// </summary>
        bool bUmlaute = false;
        /// <summary>
        /// Running number stored as DateiNr on each parsed order. It is raised when a new payment
        /// block or account starts after the list already holds orders; see the parse methods.
        /// </summary>
        int mDateiNr = 0;
        /// <summary>
        /// Creditor id last found in a CdtrSchmeId element during a debit parse. It is used for
        /// transactions that carry no creditor id of their own.
        /// </summary>
        string mGID = "";
        /// <summary>
        /// Set through DoConvertUmlaute; when false, ConvertUmlaute returns its input unchanged.
        /// </summary>
        bool bConvertUmlaute = false;

        /// <summary>
        /// Chooses the list used by Count, Auftrag, Add and the builder helpers. Parse sets it from
        /// PmtMtd, and getXMLGut and GetXMLLast set it before building, so it changes as a side
        /// effect of those calls.
        /// </summary>
        public mibelixGutLastKennung eGutLast { get; set; }
        /// <summary>
        /// Namespace shared with all element helpers. Each builder sets it before creating
        /// elements, and ParseLastschrift sets it from the root for GetGlaubigeID's fallback
        /// lookup.
        /// </summary>
        private XNamespace xNS;
        /// <summary>
        /// Holds the last loaded document while parsing, or the last built document while
        /// generating; each builder replaces it.
        /// </summary>
        private XDocument sepaDoc;

        public mibelixXMLVersion xmlVersion { get; set; }

        public mibelixXMLFormat xmlFormat { get; set; }

        public MibelixSepa()
        {
            Init();
        }

        /// <summary>
        /// Parses immediately, so DoConvertUmlaute cannot be set first and names are kept as read.
        /// The parse result is not returned; check Count to see whether orders were read.
        /// </summary>
        public MibelixSepa(string sXML)
        {
            Init();
            Parse(sXML);
        }

        void Init()
        {
            // Both lists must exist before Count, Add or Parse run, since all of them index
            // m_Auftraege directly.
            m_Auftraege = new List<MibelixAuftrag>[2];
            m_Auftraege[0] = new List<MibelixAuftrag>();
            m_Auftraege[1] = new List<MibelixAuftrag>();
            sepaDoc = new XDocument();
        }

        public int Count
        {
            get
            {
                // Counts only the list chosen by eGutLast. The result therefore depends on the
                // last Parse or build call as well as on explicit sets.
                return m_Auftraege[(int)eGutLast].Count;
            }
        }

        /// <summary>
        /// Reads from the list chosen by eGutLast. An index outside 0..Count-1 throws from the List
        /// indexer.
        /// </summary>
        public MibelixAuftrag Auftrag(int ind)
        {
            mIndex = ind;
            return getAuftrag;
        }

        /// <summary>
        /// The getter reads at mIndex. The setter appends a new entry rather than replacing the
        /// entry at mIndex.
        /// </summary>
        MibelixAuftrag getAuftrag
        {
            get
            {
                return m_Auftraege[(int)eGutLast][mIndex];
            }
            set
            {
                m_Auftraege[(int)eGutLast].Add(value);
            }
        }

        /// <summary>
        /// Returns the internal array, so callers change the stored lists directly.
        /// </summary>
        public List<MibelixAuftrag>[] Auftraege
        {
            get
            {
                return m_Auftraege;
            }
        }

        public void Add(MibelixAuftrag auftrag)
        {
            m_Auftraege[(int)eGutLast].Add(auftrag);
        }

        /// <summary>
        /// Write-only. It must be set before Parse to affect the debtor or creditor name, the payee
        /// name and the purpose text read from the XML.
        /// </summary>
        public bool DoConvertUmlaute
        {
            set
            {
                bConvertUmlaute = value;
            }
        }

        /// <summary>
        /// bUmlaute is true for anlage_3_2_7 and later; for example anlage_3_2_6 gives false and
        /// anlage_3_3_0 gives true. Returns an empty string when both lists are empty or when the
        /// format or version has no builder.
        /// </summary>
        public string GenerateXML(mibelixXMLFormat Format, mibelixXMLVersion Version)
        {
            xmlFormat = Format;
            xmlVersion = Version;
            bUmlaute = Version > mibelixXMLVersion.anlage_3_2_6;
            return GetXML();
        }

        /// <summary>
        /// Same as GenerateXML, but first marks the output as a batch. mbSammel stays set on this
        /// instance afterward.
        /// </summary>
        public string GenerateXMLSammel(mibelixXMLFormat Format, mibelixXMLVersion Version)
        {
            mbSammel = true;
            xmlFormat = Format;
            xmlVersion = Version;
            bUmlaute = Version > mibelixXMLVersion.anlage_3_2_6;
            return GetXML();
        }

        /// <summary>
        /// Loads the document with DTD processing prohibited and no resolver, so inline DTDs and
        /// external entities are not processed; whitespace between elements is skipped. The first
        /// PmtMtd element decides the direction: "TRF" parses as credit transfer into list 0, "DD"
        /// as direct debit into list 1. A missing PmtMtd, any other value, or any exception while
        /// loading or parsing returns false.
        /// </summary>
        public bool Parse(string sXML)
        {
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true };
                using (XmlReader reader = XmlReader.Create(new StringReader(sXML), settings))
                {
                    sepaDoc = XDocument.Load(reader);
                }
                // Descendants runs in document order, so the first PmtMtd found decides the
                // direction, even if later blocks carry the other method.
                var paymentMethodElement = sepaDoc.Descendants().Where(p => p.Name.LocalName == "PmtMtd");
                if (paymentMethodElement.Count() == 0) return false;
                if (paymentMethodElement.ElementAt(0).Value == "TRF")
                {
                    eGutLast = mibelixGutLastKennung.mibelixParserGutschrift;
                    return ParseUeberweisung(sXML);
                }
                else if (paymentMethodElement.ElementAt(0).Value == "DD")
                {
                    eGutLast = mibelixGutLastKennung.mibelixParserLastschrift;
                    return ParseLastschrift(sXML);
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Walks every element of sepaDoc in document order, so Parse must have loaded it first.
        /// Values from the group header and the current PmtInf block (execution date, debtor name,
        /// debtor account) are held in locals and copied onto each CdtTrfTxInf transaction as it is
        /// stored. Returns false as soon as NbOfTxs is 0, a PmtTpInf code is not SEPA, or any step
        /// throws. Orders already added stay in the list.
        /// </summary>
        bool ParseUeberweisung(string sXML)
        {
            MibelixAuftrag auftrag = new MibelixAuftrag();
            MibelixKonto konto = new MibelixKonto();
            int descendants = 0;
            double total = 0;
            double betrag = 0;
            string akttype = "";
            string sequenceType = "";
            string ausfDatum = "";
            string auftragGeber = "";
            bool AccBIC = false;
            bool AccIBAN = false;

            try
            {
                foreach (XElement element in sepaDoc.Descendants())
                {
                    // The root namespace is read again for each element; it is the same value
                    // every time.
                    xNS = sepaDoc.Root.Name.Namespace;
                    switch (element.Name.LocalName)
                    {
                        case "NbOfTxs":
                            // Convert.ToInt16 throws for values above 32767 or for non-numeric
                            // text, and the catch turns that into false. The NbOfTxs in the group
                            // header and the one in each PmtInf are both checked, so a zero in a
                            // later block returns false after earlier orders were stored.
                            descendants = Convert.ToInt16(element.Value.ToString());
                            if (descendants == 0) return false;
                            break;
                        case "PmtInf":
                            break;
                        case "PmtTpInf":
                            // GetInnerText returns the first Cd below PmtTpInf in document order;
                            // any other value ends the parse.
                            akttype = GetInnerText(element, "Cd");
                            if (akttype != "SEPA") return false;
                            break;

                        case "SeqTp":
                            sequenceType = element.Value;
                            break;

                        case "ReqdExctnDt":
                            // YYYY-MM-DD becomes YYYYMMDD.
                            ausfDatum = element.Value.Replace("-", "");
                            break;

                        case "Dbtr":
                            // Value joins the text of all child elements of Dbtr, not just its
                            // name element.
                            auftragGeber = ConvertUmlaute(element.Value);
                            break;

                        // DbtrAcct and DbtrAgt may come in either order. Whichever comes first in
                        // a block starts a new MibelixKonto; the other one sees its flag set and
                        // fills the same object. A new account after at least one stored order
                        // raises mDateiNr. Example: block 1 stores its first order and mDateiNr
                        // goes from 0 to 1. In block 2, DbtrAcct sees AccBIC false (it was reset
                        // after that order) and a list count of 1, so mDateiNr becomes 2.
                        case "DbtrAcct":
                            if (!AccBIC)
                            {
                                konto = new MibelixKonto();
                                if (m_Auftraege[(int)eGutLast].Count > 0)
                                    mDateiNr++;

                            }

                            konto.IBAN = GetInnerText(element, "IBAN");
                            AccIBAN = true;
                            break;

                        // Counterpart of DbtrAcct; a block with only DbtrAgt still gets its own
                        // account object.
                        case "DbtrAgt":
                            if (!AccIBAN)
                            {
                                konto = new MibelixKonto();
                                if (m_Auftraege[(int)eGutLast].Count > 0)
                                    mDateiNr++;
                            }

                            konto.BIC = GetInnerText(element, "BIC");
                            AccBIC = true;
                            break;

                        case "PmtInfId":
                            // Cut to 35 characters, so a 40-character id keeps its first 35.
                            auftrag.PmtInfId = element.Value;
                            if (auftrag.PmtInfId.Length > 35)
                                auftrag.PmtInfId = auftrag.PmtInfId.Substring(0, 35);
                            break;

                        // A new MsgId starts a new order object. The message id and the payment info
                        // id are carried into every later stored transaction.
                        case "MsgId":
                            auftrag = new MibelixAuftrag();
                            auftrag.MsgId = element.Value;
                            break;

                        case "CdtTrfTxInf":
                            // Reads the amount, payee, IBAN, BIC and purpose from this
                            // transaction's own subtree. The outer loop still visits the element's
                            // children afterward, so a child whose name is in this switch is
                            // processed again.
                            GetAuftragData(element, auftrag);
                            betrag = Convert.ToDouble(auftrag.Betrag.Betrag);
                            // Orders with zero or negative amounts are dropped, and they do not
                            // reset the account flags.
                            if (betrag > 0)
                            {
                                total += betrag;
                                auftrag.Konto = konto;
                                // mDateiNr is still 0 when no account element has raised it, as in
                                // the first block, so the first stored order gets 1.
                                if (mDateiNr < 1) mDateiNr = 1;
                                auftrag.DateiNr = mDateiNr;
                                auftrag.SequenceTyp = sequenceType;
                                auftrag.AusfDatum = ausfDatum;
                                auftrag.AuftragGeber = auftragGeber;

                                m_Auftraege[(int)eGutLast].Add(auftrag);
                                // The next order starts with the same MsgId and PmtInfId. That way
                                // every transaction in a block carries them, even though those
                                // elements appear only once.
                                auftrag = new MibelixAuftrag { MsgId = auftrag.MsgId, PmtInfId = auftrag.PmtInfId };
                                // Resetting the flags lets the next account element start a new
                                // MibelixKonto. Later orders in the same block that have no new
                                // account element share the current konto object.
                                AccBIC = false;
                                AccIBAN = false;
                            }

                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same walk as ParseUeberweisung for direct debits, with creditor elements in place of
        /// debtor ones and ReqdColltnDt as the date. It adds two things: the local instrument code
        /// from PmtTpInf is stored as AuftragTyp, and the creditor id from CdtrSchmeId is kept in
        /// mGID. Returns false on NbOfTxs 0, a non-SEPA PmtTpInf code or any exception, keeping
        /// orders already added.
        /// </summary>
        bool ParseLastschrift(string sXML)
        {
            MibelixAuftrag auftrag = new MibelixAuftrag();
            MibelixKonto konto = new MibelixKonto();
            int descendants = 0;
            double total = 0;
            double betrag = 0;
            string akttype = "";
            string sequenceType = "";
            string ausfDatum = "";
            string auftragGeber = "";
            bool AccBIC = false;
            bool AccIBAN = false;
            bool isPmt = false;
            bool isTxsInf = false;
            string localInst = "";

            try
            {
                // mGID is cleared so that an id from an earlier parse is not carried into this
                // one.
                mGID = "";
                eGutLast = mibelixGutLastKennung.mibelixParserLastschrift;

                xNS = sepaDoc.Root.Name.Namespace;
                foreach (XElement element in sepaDoc.Descendants())
                {
                    switch (element.Name.LocalName)
                    {
                        case "NbOfTxs":
                            descendants = Convert.ToInt16(element.Value.ToString());
                            if (descendants == 0) return false;
                            break;
                        case "PmtInf":
                            // A new payment block starts a new order that keeps only MsgId. isPmt
                            // marks that this block's PmtTpInf should raise mDateiNr.
                            auftrag = new MibelixAuftrag { MsgId = auftrag.MsgId };
                            isPmt = true;
                            isTxsInf = false;
                            break;
                        case "PmtTpInf":
                            // Trace for two blocks with one order each, with CdtrAcct before
                            // CdtrAgt. In block 1, PmtTpInf raises mDateiNr from 0 to 1, CdtrAcct
                            // sees an empty list, and the order gets 1. In block 2, PmtTpInf
                            // raises it to 2, and CdtrAcct, with one order already in the list,
                            // raises it to 3, which the second order gets.
                            if (isPmt) mDateiNr++;
                            isPmt = false;
                            akttype = GetInnerText(element, "Cd");
                            if (akttype != "SEPA") return false;
                            // Only direct children are searched, and only the first LclInstrm is
                            // used. Without one, localInst keeps its value from an earlier block,
                            // or stays empty.
                            foreach (XElement xE in element.Elements())
                            {
                                if (xE.Name.LocalName == "LclInstrm")
                                {
                                    localInst = GetInnerText(xE, "Cd");
                                    break;
                                }
                            }

                            break;

                        case "SeqTp":
                            sequenceType = element.Value;
                            break;

                        case "ReqdColltnDt":
                            ausfDatum = element.Value.Replace("-", "");
                            break;

                        case "Cdtr":
                            auftragGeber = ConvertUmlaute(element.Value);
                            break;

                        case "CdtrAcct":
                            // Same account handling as DbtrAcct and DbtrAgt in ParseUeberweisung,
                            // including the mDateiNr step.
                            if (!AccBIC)
                            {
                                konto = new MibelixKonto();
                                if (m_Auftraege[(int)eGutLast].Count > 0)
                                    mDateiNr++;

                            }

                            konto.IBAN = GetInnerText(element, "IBAN");
                            AccIBAN = true;
                            break;

                        case "CdtrAgt":
                            if (!AccIBAN)
                            {
                                konto = new MibelixKonto();
                                if (m_Auftraege[(int)eGutLast].Count > 0)
                                    mDateiNr++;
                            }
                            konto.BIC = GetInnerText(element, "BIC");
                            AccBIC = true;
                            break;

                        case "PmtInfId":
                            auftrag.PmtInfId = element.Value;
                            if (auftrag.PmtInfId.Length > 35)
                                auftrag.PmtInfId = auftrag.PmtInfId.Substring(0, 35);
                            break;

                        case "MsgId":
                            // Unlike the transfer parse, MsgId is set on the current order instead
                            // of starting a new one. The PmtInf and transaction steps then carry
                            // it into each later order.
                            auftrag.MsgId = element.Value;
                            break;

                        case "CdtrSchmeId":
                            // CdtrSchmeId is visited at block level and also inside each
                            // transaction, after DrctDbtTxInf has been handled, so mGID holds the
                            // most recently seen creditor id.
                            mGID = GetGlaubigeID(element);
                            break;
                        case "DrctDbtTxInf":
                            // GetAuftragData also looks for a creditor id inside the transaction
                            // and falls back to mGID.
                            GetAuftragData(element, auftrag);
                            betrag = Convert.ToDouble(auftrag.Betrag.Betrag);
                            if (betrag > 0)
                            {
                                total += betrag;
                                auftrag.Konto = konto;
                                // As in the transfer parse, the first stored order gets at least
                                // 1; isPmt is cleared here too.
                                if (mDateiNr < 1)
                                {
                                    isPmt = false;
                                    mDateiNr = 1;
                                }
                                auftrag.DateiNr = mDateiNr;
                                auftrag.SequenceTyp = sequenceType;
                                auftrag.AusfDatum = ausfDatum;
                                auftrag.AuftragGeber = auftragGeber;
                                // localInst is the LclInstrm code from the latest PmtTpInf.
                                auftrag.AuftragTyp = localInst;

                                m_Auftraege[(int)eGutLast].Add(auftrag);
                                auftrag = new MibelixAuftrag { MsgId = auftrag.MsgId, PmtInfId = auftrag.PmtInfId };
                                AccBIC = false;
                                AccIBAN = false;
                            }

                            break;
                        default:
                            break;
                    }

                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the full text of the first descendant, in document order, whose local name is
        /// sTag, ignoring its namespace. Returns an empty string when there is none. Only elements
        /// below the given one are checked, not the element itself.
        /// </summary>
        private string GetInnerText(XElement element, string sTag)
        {
            string innerText = "";

            foreach (XElement xE in element.Descendants())
            {
                if (xE.Name.LocalName == sTag)
                {
                    innerText = xE.Value;
                    return innerText;
                }
            }

            return innerText;
        }

        /// <summary>
        /// Like GetInnerText, but a match inside an AmdmntInfDtls element is skipped. This keeps a
        /// name inside mandate amendment details from being taken as the payee name.
        /// </summary>
        private string GetInnerText_Empfänger(XElement element, string sTag)
        {
            string innerText = "";

            foreach (XElement xE in element.Descendants())
            {
                if (xE.Name.LocalName == sTag)
                {
                    if (xE.Ancestors().Any(a => a.Name.LocalName == "AmdmntInfDtls"))
                        continue;

                    innerText = xE.Value;
                    return innerText;
                }
            }

            return innerText;
        }

        /// <summary>
        /// Searches the descendants of element for Id elements. An Id is accepted when it starts
        /// with DE and clsGlobal.isAlpha accepts its characters 4 to 6, or when it contains SEPA
        /// after its first character; in both cases every SEPA is removed. Any other Id resets the
        /// result, and the search goes on. When nothing matched, it falls back to the first Id
        /// below DrctDbtTx/CdtrSchmeId/Id/PrvtId. Any exception is swallowed, and the current
        /// result, possibly empty, is returned.
        /// </summary>
        private string GetGlaubigeID(XElement element)
        {
            string innerText = "";
            string cntr = "";

            try
            {
                foreach (XElement xE in element.Descendants())
                {
                    if (xE.Name.LocalName == "Id")
                    {
                        innerText = xE.Value;
                        // For an Id of 7 characters or fewer, cntr is not updated and keeps the
                        // value from the previous longer Id, or stays empty.
                        if (innerText.Length > 7)
                            cntr = innerText.Substring(4, 3);
                        if (innerText.IndexOf("DE") == 0 && clsGlobal.isAlpha(cntr))
                        {
                            innerText = innerText.Replace("SEPA", "");
                            break;
                        }
                        // Example: "XSEPA" gives index 1, so the result is "X". An Id that starts
                        // with SEPA gives index 0 and is rejected here.
                        if (innerText.IndexOf("SEPA") > 0)
                        {
                            innerText = innerText.Replace("SEPA", "");
                            break;
                        }
                        else innerText = "";
                    }
                }
                if (innerText == "")
                {
                    // Element matches only direct children in xNS. If DrctDbtTx is missing, the
                    // chained Element call on null throws, and the catch returns the empty result.
                    XElement schemeElement = element.Element(xNS + "DrctDbtTx").Element(xNS + "CdtrSchmeId");
                    if (schemeElement != null)
                        schemeElement = schemeElement.Element(xNS + "Id").Element(xNS + "PrvtId");
                    if (schemeElement != null)
                    {
                        foreach (XElement xE in schemeElement.Descendants())
                        {
                            if (xE.Name.LocalName == "Id")
                            {
                                innerText = xE.Value;
                                return innerText;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return innerText;
        }

        /// <summary>
        /// Replaces German umlauts and sharp s with two-letter spellings when bConvertUmlaute is
        /// set; for example "Müßig" becomes "Muessig". All other characters are copied unchanged.
        /// </summary>
        string ConvertUmlaute(string sIn)
        {
            if (!bConvertUmlaute) return sIn;

            StringBuilder strBld = new StringBuilder();
            int i = 0;

            for (i = 0; i < sIn.Length; i++)
            {
                char c = sIn[i];
                switch (c)
                {
                    case 'Ä':
                        strBld.Append("AE");
                        break;
                    case 'ä':
                        strBld.Append("ae");
                        break;
                    case 'Ö':
                        strBld.Append("OE");
                        break;
                    case 'ö':
                        strBld.Append("oe");
                        break;
                    case 'Ü':
                        strBld.Append("UE");
                        break;
                    case 'ü':
                        strBld.Append("ue");
                        break;
                    case 'ß':
                        strBld.Append("ss");
                        break;
                    default:
                        strBld.Append(c);
                        break;
                }
            }
            return strBld.ToString();

        }

        /// <summary>
        /// Fills the amount, payee and purpose fields of auftrag from one transaction element. The
        /// currency is always set to EUR, whatever the Ccy attribute says. For debits it also reads
        /// the mandate id, the signature date (as YYYYMMDD) and the creditor id. BIC and IBAN are
        /// the first ones found anywhere in the transaction's subtree.
        /// </summary>
        private void GetAuftragData(XElement element, MibelixAuftrag auftrag)
        {
            // InstdAmt's decimal point becomes a comma, e.g. "100.00" becomes "100,00". The parse
            // methods convert this string back to a number.
            auftrag.Betrag.Betrag = GetInnerText(element, "InstdAmt").Replace(".", ",");
            auftrag.Betrag.Waehrung = "EUR";
            if (eGutLast == mibelixGutLastKennung.mibelixParserLastschrift)
            {
                auftrag.Mandatsref = GetInnerText(element, "MndtId");
                auftrag.DtOfSgntr = GetInnerText(element, "DtOfSgntr").Replace("-", "");
                string sGID = GetGlaubigeID(element);
                // A transaction-level id replaces mGID, so it is also used by later transactions
                // that have none.
                if (sGID != "") mGID = sGID;
                auftrag.GläubigerID = mGID;
            }
            auftrag.GegenKonto.BIC = GetInnerText(element, "BIC");
            // The name comes from the first Nm that is not inside AmdmntInfDtls.
            auftrag.Empfaenger = ConvertUmlaute(GetInnerText_Empfänger(element, "Nm"));
            auftrag.GegenKonto.IBAN = GetInnerText(element, "IBAN");
            auftrag.Verwendungszweck = ConvertUmlaute(GetInnerText(element, "Ustrd"));
            // Purp's full text, which includes the text of any child code element.
            auftrag.PurposeCode = GetInnerText(element, "Purp");
            auftrag.EndToEndID = GetInnerText(element, "EndToEndId");
        }

        /// <summary>
        /// Gibt den XML-Code zurück
        /// </summary>
        /// <returns>XML als String</returns>
        string GetXML()
        {
            // Credit transfers take precedence: when both lists hold orders, only list 0 is
            // written. When both are empty, the result is an empty string.
            if (m_Auftraege[0].Count > 0)
                return getXMLGut();
            else if (m_Auftraege[1].Count > 0)
                return GetXMLLast();
            else
                return "";
        }

        string getXMLGut()
        {
            // Points every helper at list 0, then dispatches by version. anlage_3_2_6 to
            // anlage_3_2_9 share one builder, and any format other than standard returns an empty
            // string.
            eGutLast = mibelixGutLastKennung.mibelixParserGutschrift;
            switch (xmlFormat)
            {
                case mibelixXMLFormat.standard:
                    switch (xmlVersion)
                    {
                        case mibelixXMLVersion.anlage_3_2_3:
                            return getXMLGut_Standard_323();
                        case mibelixXMLVersion.anlage_3_2_4:
                            return getXMLGut_Standard_324();
                        case mibelixXMLVersion.anlage_3_2_5:
                            return getXMLGut_Standard_325();
                        case mibelixXMLVersion.anlage_3_2_6:
                        case mibelixXMLVersion.anlage_3_2_7:
                        case mibelixXMLVersion.anlage_3_2_8:
                        case mibelixXMLVersion.anlage_3_2_9:
                            return getXMLGut_Standard_326();
                        case mibelixXMLVersion.anlage_3_3_0:
                            return getXMLGut_Standard_330();
                        case mibelixXMLVersion.anlage_3_3_1:
                            return getXMLGut_Standard_331();
                    }
                    break;
            }
            return "";
        }

        /// <summary>
        /// Builds a pain.001.001.02 document: Document &gt; pain.001.001.02 &gt; GrpHdr, plus one
        /// PmtInf holding one CdtTrfTxInf per order. The control sum is the sum of all amounts. The
        /// group header and PmtInf data come from the first order only. One message id is made per
        /// call and reused as PmtInfId and as every EndToEndId. Any exception, including one from
        /// an empty list, returns an empty string.
        /// </summary>
        private string getXMLGut_Standard_323()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                // The header and PmtInf helpers read aktAuftrag, so it must be set before
                // GetSEPAHeader runs.
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    // Betrag is read with the current culture, as in the parse methods.
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }

                xNS = XNamespace.Get("urn:sepade:xsd:pain.001.001.02");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                // The xmlns attribute makes xNS the default namespace, so elements are written
                // without a prefix.
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:sepade:xsd:pain.001.001.02 pain.001.001.02.xsd")
                        )
                    );
                // Called once, so the header, PmtInfId and every EndToEndId share one id.
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "pain.001.001.02");
                // GrpHdr is added first, and the PmtInf from AddAuftrageber is appended after it
                // in the same parent.
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageber(sMSGID, dTotal));
                sepaDoc.Root.Add(doc);
                // Moves to the PmtInf element, so transactions go inside it after the block-level
                // fields.
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    // aktAuftrag moves to each order in turn; after the loop it is the last order.
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPayment(sMSGID));
                }
            }
            catch
            {
                return "";
            }

            // XDocument.ToString leaves out the declaration, so the declaration is written first,
            // followed by CRLF and the document text passed through clsGlobal.RemoveWhitespace.
            string sRead = sepaDoc.Declaration.ToString() + "\r\n" + clsGlobal.RemoveWhitespace(sepaDoc.ToString());
            return sRead;
        }

        /// <summary>
        /// Same as the anlage_3_2_3 builder but with the urn:swift pain.001.002.02 namespace and
        /// schema location. The pain.001.001.02 element is created inside the root up front and
        /// then looked up.
        /// </summary>
        private string getXMLGut_Standard_324()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }
                xNS = XNamespace.Get("urn:swift:xsd:$pain.001.002.02");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:swift:xsd:$pain.001.002.02 pain.001.002.02.xsd"),
                            new XElement(xNS + "pain.001.001.02")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                var doc = sepaDoc.Root.Element(xNS + "pain.001.001.02");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageber(sMSGID, dTotal));
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPayment(sMSGID));
                }
            }
            catch
            {
                return "";
            }

            string sRead = sepaDoc.Declaration.ToString() + "\r\n" + clsGlobal.RemoveWhitespace(sepaDoc.ToString());
            return sRead;
        }

        /// <summary>
        /// Same flow as before, but with the pain.001.002.03 namespace and a CstmrCdtTrfInitn
        /// element. AddAuftrageber is called with bNbOfTxs true, so PmtInf also carries NbOfTxs and
        /// CtrlSum.
        /// </summary>
        private string getXMLGut_Standard_325()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }
                xNS = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:pain.001.002.03");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:pain.001.002.03 pain.001.002.03.xsd")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "CstmrCdtTrfInitn");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageber(sMSGID, dTotal, true));
                sepaDoc.Root.Add(doc);
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPayment(sMSGID));
                }
            }
            catch
            {
                return "";
            }

            string sRead = sepaDoc.Declaration.ToString() + "\r\n" + clsGlobal.RemoveWhitespace(sepaDoc.ToString());
            return sRead;
        }

        /// <summary>
        /// Used for anlage_3_2_6 through anlage_3_2_9. It is identical to the anlage_3_2_5 builder
        /// except for the pain.001.003.03 namespace and schema location.
        /// </summary>
        private string getXMLGut_Standard_326()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }
                xNS = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:pain.001.003.03");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:pain.001.003.03 pain.001.003.03.xsd")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "CstmrCdtTrfInitn");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageber(sMSGID, dTotal, true));
                sepaDoc.Root.Add(doc);
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPayment(sMSGID));
                }
            }
            catch
            {
                return "";
            }

            string sRead = sepaDoc.Declaration.ToString() + "\r\n" + clsGlobal.RemoveWhitespace(sepaDoc.ToString());
            return sRead;
        }

        /// <summary>
        /// Same as the anlage_3_2_6 builder, with the pain.001.001.03 namespace.
        /// </summary>
        private string getXMLGut_Standard_330()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }
                xNS = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:pain.001.001.03");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03 pain.001.001.03.xsd")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "CstmrCdtTrfInitn");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageber(sMSGID, dTotal, true));
                sepaDoc.Root.Add(doc);
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPayment(sMSGID));
                }
            }
            catch
            {
                return "";
            }

            string sRead = sepaDoc.Declaration.ToString() + "\r\n" + clsGlobal.RemoveWhitespace(sepaDoc.ToString());
            return sRead;
        }

        /// <summary>
        /// Produces the same output as the anlage_3_3_0 builder, with the same namespace, schema
        /// location and helpers. Only xmlVersion differs, and no helper in the credit path treats
        /// anlage_3_3_1 differently from anlage_3_3_0.
        /// </summary>
        private string getXMLGut_Standard_331()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }
                xNS = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:pain.001.001.03");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03 pain.001.001.03.xsd")
                        )
                );
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "CstmrCdtTrfInitn");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageber(sMSGID, dTotal, true));
                sepaDoc.Root.Add(doc);
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPayment(sMSGID));
                }
            }
            catch
            {
                return "";
            }

            string sRead = sepaDoc.Declaration.ToString() + "\r\n" + clsGlobal.RemoveWhitespace(sepaDoc.ToString());
            return sRead;
        }
        /// <summary>
        /// Gibt den Lastschrift-XML-Code zurück
        /// </summary>
        /// <returns>XML als String</returns>
        string GetXMLLast()
        {
            // Points the helpers at the debit list. The version dispatch mirrors getXMLGut.
            eGutLast = mibelixGutLastKennung.mibelixParserLastschrift;
            switch (xmlFormat)
            {
                case mibelixXMLFormat.standard:
                    switch (xmlVersion)
                    {
                        case mibelixXMLVersion.anlage_3_2_3:
                            return GetXMLLast_Standard_323();
                        case mibelixXMLVersion.anlage_3_2_4:
                            return GetXMLLast_Standard_324();
                        case mibelixXMLVersion.anlage_3_2_5:
                            return GetXMLLast_Standard_325();
                        case mibelixXMLVersion.anlage_3_2_6:
                        case mibelixXMLVersion.anlage_3_2_7:
                        case mibelixXMLVersion.anlage_3_2_8:
                        case mibelixXMLVersion.anlage_3_2_9:
                            return GetXMLLast_Standard_326();
                        case mibelixXMLVersion.anlage_3_3_0:
                            return GetXMLLast_Standard_330();
                        case mibelixXMLVersion.anlage_3_3_1:
                            return GetXMLLast_Standard_331();
                    }
                    break;
            }
            return "";
        }
        /// <summary>
        /// Builds a pain.008.001.01 direct-debit document the same way as the credit builders,
        /// using AddAuftrageberLast and AddPaymentLast. Unlike them, it returns null on any
        /// exception, and it returns sepaDoc.ToString() directly, which has no XML declaration.
        /// </summary>
        private string GetXMLLast_Standard_323()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }
                xNS = XNamespace.Get("urn:sepade:xsd:pain.008.001.01");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:sepade:xsd:pain.008.001.01 pain.008.001.01.xsd"),
                            new XElement(xNS + "pain.008.001.01")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                XElement xE = sepaDoc.Root.Element(xNS + "pain.008.001.01");
                GetSEPAHeader(xE, sMSGID, dTotal);
                xE.Add(AddAuftrageberLast(sMSGID, dTotal));
                xE = xE.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    xE.Add(AddPaymentLast(sMSGID));
                }
            }
            catch
            {
                return null;
            }

            string sRead = sepaDoc.ToString();
            return sRead;
        }

        /// <summary>
        /// Same as anlage_3_2_3, but with the urn:swift pain.008.002.01 namespace; the inner
        /// element keeps the name pain.008.001.01.
        /// </summary>
        private string GetXMLLast_Standard_324()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }
                xNS = XNamespace.Get("urn:swift:xsd:$pain.008.002.01");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:swift:xsd:$pain.008.002.01 pain.008.002.01.xsd"),
                            new XElement(xNS + "pain.008.001.01")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                XElement xE = sepaDoc.Root.Element(xNS + "pain.008.001.01");
                GetSEPAHeader(xE, sMSGID, dTotal);
                xE.Add(AddAuftrageberLast(sMSGID, dTotal));
                xE = xE.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    xE.Add(AddPaymentLast(sMSGID));
                }
            }
            catch
            {
                return null;
            }

            string sRead = sepaDoc.ToString();
            return sRead;
        }

        /// <summary>
        /// From this version on, the root holds CstmrDrctDbtInitn, PmtInf carries NbOfTxs and
        /// CtrlSum, and AddPaymentLast writes the Othr/SchmeNm form of the creditor id.
        /// </summary>
        private string GetXMLLast_Standard_325()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }
                xNS = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:pain.008.002.02");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:pain.008.002.02 pain.008.002.02.xsd")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "CstmrDrctDbtInitn");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageberLast(sMSGID, dTotal, true));
                sepaDoc.Root.Add(doc);
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPaymentLast(sMSGID));
                }
            }
            catch
            {
                return null;
            }

            string sRead = sepaDoc.ToString();
            return sRead;
        }

        /// <summary>
        /// Used for anlage_3_2_6 through anlage_3_2_9, with the pain.008.003.02 namespace;
        /// otherwise it works like the anlage_3_2_5 builder.
        /// </summary>
        private string GetXMLLast_Standard_326()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }

                xNS = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:pain.008.003.02");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:pain.008.003.02 pain.008.003.02.xsd")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "CstmrDrctDbtInitn");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageberLast(sMSGID, dTotal, true));
                sepaDoc.Root.Add(doc);
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPaymentLast(sMSGID));
                }
            }
            catch
            {
                return null;
            }

            string sRead = sepaDoc.ToString();
            return sRead;
        }

        /// <summary>
        /// Works like the anlage_3_2_6 builder, with the pain.008.001.02 namespace.
        /// </summary>
        private string GetXMLLast_Standard_330()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }

                xNS = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:pain.008.001.02");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02 pain.008.001.02.xsd")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "CstmrDrctDbtInitn");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageberLast(sMSGID, dTotal, true));
                sepaDoc.Root.Add(doc);
                doc = doc.Element(xNS + "PmtInf");
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPaymentLast(sMSGID));
                }
            }
            catch
            {
                return null;
            }

            string sRead = sepaDoc.ToString();
            return sRead;
        }

        /// <summary>
        /// Same namespace as anlage_3_3_0. The creditor id, however, is written once in PmtInf from
        /// the first order instead of in each transaction, and the transactions come from
        /// AddPaymentLast3_1.
        /// </summary>
        private string GetXMLLast_Standard_331()
        {
            int iAnzahl = m_Auftraege[(int)eGutLast].Count();
            double dTotal = 0;
            try
            {
                aktAuftrag = m_Auftraege[(int)eGutLast][0];
                for (int i = 0; i < iAnzahl; i++)
                {
                    dTotal += Convert.ToDouble(m_Auftraege[(int)eGutLast][i].Betrag.Betrag);
                }

                xNS = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:pain.008.001.02");
                var xNSI = XNamespace.Get(SEPA_XML_SCHEMA);
                sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                        new XElement(xNS + "Document",
                            new XAttribute("xmlns", xNS),
                            new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
                            new XAttribute(xNSI + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02 pain.008.001.02.xsd")
                        )
                    );
                string sMSGID = GetSEPAMessageID();
                var doc = new XElement(xNS + "CstmrDrctDbtInitn");
                GetSEPAHeader(doc, sMSGID, dTotal);
                doc.Add(AddAuftrageberLast(sMSGID, dTotal, true));
                sepaDoc.Root.Add(doc);
                doc = doc.Element(xNS + "PmtInf");
                // Must run before the loop, because aktAuftrag is still the first order here and
                // the loop moves it. Appending here places CdtrSchmeId after ChrgBr and before the
                // transactions.
                doc.Add(SetGlauebigerID());
                for (int i = 0; i < iAnzahl; i++)
                {
                    aktAuftrag = m_Auftraege[(int)eGutLast][i];
                    doc.Add(AddPaymentLast3_1(sMSGID));
                }
            }
            catch
            {
                return null;
            }

            string sRead = sepaDoc.ToString();
            return sRead;
        }

        private string GetSEPAMessageID()
        {
            // Joins "MSGID", the current date through clsGlobal.FormatDateOut,
            // DateTime.Now.ToLongTimeString() and the incremented counter. The time text follows
            // the current culture. Two calls within the same second still differ by the counter.
            string sMSGID = "MSGID" + clsGlobal.FormatDateOut(DateTime.Now.ToShortDateString(), "YYYY-MM-DD") + DateTime.Now.ToLongTimeString() + ++iSEPAMessageSequence;

            return sMSGID;
        }

        /// <summary>
        /// Adds GrpHdr to xE and fills it with the message id, the creation time, the transaction
        /// count of the current list, the control sum and the initiating party. Grpg is written
        /// only for anlage_3_2_3 and anlage_3_2_4, and only when bGrpg is true. Returns the GrpHdr
        /// element.
        /// </summary>
        private XElement GetSEPAHeader(XElement xE, string sMSGID, double dCtrlSum, bool bGrpg = true)
        {
            xE.Add(new XElement(xNS + "GrpHdr"));
            XElement doc = xE.Element(xNS + "GrpHdr");

            if (doc != null)
            {
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "MsgId", sMSGID }));
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "CreDtTm", clsGlobal.GetSEPADate(DateTime.Now) + "T" + clsGlobal.GetSEPATime(DateTime.Now) + ".000Z" }));
                // Each order in the current list becomes one transaction, so the list count is the
                // transaction count.
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "NbOfTxs", m_Auftraege[(int)eGutLast].Count().ToString() }));
                // The sum is formatted by clsGlobal.FormatOut with 2 as the argument, and any
                // comma is replaced by a dot.
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "CtrlSum", clsGlobal.FormatOut(dCtrlSum.ToString(), 2).Replace(",", ".") }));
                if (xmlVersion < mibelixXMLVersion.anlage_3_2_5)
                {
                    // This reduces to mbSammel || version != anlage_3_2_3. So anlage_3_2_3 without
                    // batch mode writes GRPD, while anlage_3_2_3 in batch mode and anlage_3_2_4 in
                    // either mode write MIXD.
                    if (mbSammel || (xmlVersion != mibelixXMLVersion.anlage_3_2_3 && !mbSammel))
                    {
                        if (bGrpg)
                            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "Grpg", "MIXD" }));
                    }
                    else
                    {
                        if (bGrpg)
                            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "Grpg", "GRPD" }));
                    }
                }
                // The initiating party is the first order's getAuftragGeber(0), coded and trimmed.
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "InitgPty", "Nm", clsGlobal.GetSEPACoding(aktAuftrag.getAuftragGeber(0), bUmlaute).Trim() }));
            }
            return doc;
        }

        /// <summary>
        /// Builds the credit-transfer PmtInf block from aktAuftrag, which callers set to the first
        /// order. PmtInfId (the message id) is left out only for anlage_3_2_3 in batch mode.
        /// BtchBookg is written from anlage_3_2_5 on; it is true only in batch mode with the
        /// AUFTRAEGE_GET_BTCHBOOKG option set, and false otherwise. NbOfTxs and CtrlSum repeat the
        /// header values when bNbOfTxs is true.
        /// </summary>
        private XElement AddAuftrageber(string sMSGID, double dCtrlSum, bool bNbOfTxs = false)
        {
            XElement doc = new XElement(xNS + "PmtInf");
            if (xmlVersion != mibelixXMLVersion.anlage_3_2_3 || !mbSammel)
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "PmtInfId", sMSGID }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "PmtMtd", "TRF" }));
            if (xmlVersion > mibelixXMLVersion.anlage_3_2_4)
            {
                if (mbSammel)
                {
                    if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.AUFTRAEGE_GET_BTCHBOOKG))
                        doc.Add(clsGlobal.CreateElement(xNS, new string[] { "BtchBookg", "true" }));
                    else
                        doc.Add(clsGlobal.CreateElement(xNS, new string[] { "BtchBookg", "false" }));
                }
                else
                    doc.Add(clsGlobal.CreateElement(xNS, new string[] { "BtchBookg", "false" }));
            }
            if (bNbOfTxs)
            {
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "NbOfTxs", m_Auftraege[(int)eGutLast].Count().ToString() }));
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "CtrlSum", clsGlobal.FormatOut(dCtrlSum.ToString(), 2).Replace(",", ".") }));
            }
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "PmtTpInf", "SvcLvl", "Cd", "SEPA" }));
            // The execution date is reformatted to YYYY-MM-DD, as is the debit collection date in
            // AddAuftrageberLast.
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "ReqdExctnDt", clsGlobal.FormatDateOut(aktAuftrag.AusfDatum, "YYYY-MM-DD") }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "Dbtr", "Nm", clsGlobal.GetSEPACoding(aktAuftrag.getAuftragGeber(0), bUmlaute).Trim() }));
            // The debtor account and agent come from Konto.Nummer and Konto.BLZ of the first
            // order.
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "DbtrAcct", "Id", "IBAN", aktAuftrag.Konto.Nummer }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "DbtrAgt", "FinInstnId", "BIC", aktAuftrag.Konto.BLZ }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "ChrgBr", "SLEV" }));
            return doc;
        }

        /// <summary>
        /// Direct-debit counterpart of AddAuftrageber: PmtMtd DD, no BtchBookg, and a PmtTpInf with
        /// service level SEPA, local instrument CORE (left out for anlage_3_2_3) and the first
        /// order's SeqTp. The creditor name, account and agent come from the first order.
        /// </summary>
        private XElement AddAuftrageberLast(string sMSGID, double dCtrlSum, bool bNbOfTxs = false)
        {
            XElement doc = new XElement(xNS + "PmtInf");

            if (xmlVersion != mibelixXMLVersion.anlage_3_2_3 || !mbSammel)
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "PmtInfId", sMSGID }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "PmtMtd", "DD" }));
            if (bNbOfTxs)
            {
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "NbOfTxs", m_Auftraege[(int)eGutLast].Count().ToString() }));
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "CtrlSum", clsGlobal.FormatOut(dCtrlSum.ToString(), 2).Replace(",", ".") }));
            }
            XElement doc2 = new XElement(xNS + "PmtTpInf");
            doc2.Add(clsGlobal.CreateElement(xNS, new string[] { "SvcLvl", "Cd", "SEPA" }));
            if (xmlVersion != mibelixXMLVersion.anlage_3_2_3)
                doc2.Add(clsGlobal.CreateElement(xNS, new string[] { "LclInstrm", "Cd", "CORE" }));
            // SeqTp comes from the first order only, so all transactions in the block are written
            // under it.
            doc2.Add(clsGlobal.CreateElement(xNS, new string[] { "SeqTp", aktAuftrag.SequenceTyp }));
            doc.Add(doc2);
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "ReqdColltnDt", clsGlobal.FormatDateOut(aktAuftrag.AusfDatum, "YYYY-MM-DD") }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "Cdtr", "Nm", clsGlobal.GetSEPACoding(aktAuftrag.getAuftragGeber(0), bUmlaute).Trim() }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "CdtrAcct", "Id", "IBAN", aktAuftrag.Konto.Nummer }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "CdtrAgt", "FinInstnId", "BIC", aktAuftrag.Konto.BLZ }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "ChrgBr", "SLEV" }));
            return doc;
        }

        string GetVWZAsString(int iMaxLength)
        {
            string sVWZ = aktAuftrag.getVerwendungszweck(0);
            int iCount = aktAuftrag.getVWZCount();
            for (int i = 1; i < iCount; i++)
            {
                sVWZ += " " + aktAuftrag.getVerwendungszweck(i);
            }
            if (sVWZ.Length > iMaxLength)
                sVWZ = sVWZ.Substring(0, iMaxLength);
            return sVWZ;
        }

        /// <summary>
        /// Builds one CdtTrfTxInf from aktAuftrag. It writes the message id as EndToEndId, the
        /// amount under Amt, the creditor agent (only when GegenKonto.BLZ is non-empty), the
        /// creditor name and IBAN, and RmtInf (only when the trimmed purpose is non-empty).
        /// </summary>
        private XElement AddPayment(string sMSGID)
        {
            XElement doc = new XElement(xNS + "CdtTrfTxInf");
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "PmtId", "EndToEndId", sMSGID }));
            doc.Add(CreateCurrencyElement(clsGlobal.FormatOut(aktAuftrag.Betrag.Betrag, 2)));
            if (aktAuftrag.GegenKonto.BLZ.Length > 0)
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "CdtrAgt", "FinInstnId", "BIC", aktAuftrag.GegenKonto.BLZ }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "Cdtr", "Nm", clsGlobal.GetSEPACoding(aktAuftrag.getEmpfaenger(0), bUmlaute) }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "CdtrAcct", "Id", "IBAN", aktAuftrag.GegenKonto.Nummer }));

            string sVWZ = GetVWZAsString(147).Trim();
            if (sVWZ.Length > 0)
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "RmtInf", "Ustrd", clsGlobal.GetSEPACoding(GetVWZAsString(147), bUmlaute) }));
            return doc;
        }

        /// <summary>
        /// Builds one DrctDbtTxInf from aktAuftrag. It writes the EndToEndId, the amount, the
        /// mandate data with AmdmntInd false, the creditor scheme id in the version's form, the
        /// debtor agent when GegenKonto.BLZ is set, and the debtor name, IBAN and purpose.
        /// </summary>
        private XElement AddPaymentLast(string sMSGID)
        {
            XElement doc = new XElement(xNS + "DrctDbtTxInf");
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "PmtId", "EndToEndId", sMSGID }));
            doc.Add(CreateCurrencyElementLast(clsGlobal.FormatOut(aktAuftrag.Betrag.Betrag, 2)));
            XElement doc2 = new XElement(xNS + "DrctDbtTx");
            XElement doc3 = new XElement(xNS + "MndtRltdInf");
            doc3.Add(clsGlobal.CreateElement(xNS, new string[] { "MndtId", aktAuftrag.Mandatsref }));
            doc3.Add(clsGlobal.CreateElement(xNS, new string[] { "DtOfSgntr", aktAuftrag.DtOfSgntr }));
            doc3.Add(clsGlobal.CreateElement(xNS, new string[] { "AmdmntInd", "false" }));
            doc2.Add(doc3);
            XElement doc4;
            // Before anlage_3_2_5 the id sits under OthrId with IdTp SEPA; later versions use Othr
            // with SchmeNm/Prtry SEPA. ElementAt(Count - 2) takes the element directly above the
            // innermost Id, so the index assumes the descendants form one chain. For the four
            // descendants Id, PrvtId, OthrId, Id it is index 2.
            if (xmlVersion < mibelixXMLVersion.anlage_3_2_5)
            {
                doc3 = new XElement(clsGlobal.CreateElement(xNS, new string[] { "CdtrSchmeId", "Id", "PrvtId", "OthrId", "Id", aktAuftrag.GläubigerID }));
                doc4 = doc3.Descendants().ElementAt(doc3.Descendants().Count() - 2);
                doc4.Add(clsGlobal.CreateElement(xNS, new string[] { "IdTp", "SEPA" }));
            }
            else
            {
                doc3 = new XElement(clsGlobal.CreateElement(xNS, new string[] { "CdtrSchmeId", "Id", "PrvtId", "Othr", "Id", aktAuftrag.GläubigerID }));
                doc4 = doc3.Descendants().ElementAt(doc3.Descendants().Count() - 2);
                doc4.Add(clsGlobal.CreateElement(xNS, new string[] { "SchmeNm", "Prtry", "SEPA" }));
            }

            doc2.Add(doc3);
            doc.Add(doc2);

            // DbtrAgt is left out when GegenKonto.BLZ is empty.
            if (aktAuftrag.GegenKonto.BLZ.Length > 0)
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "DbtrAgt", "FinInstnId", "BIC", aktAuftrag.GegenKonto.BLZ }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "Dbtr", "Nm", clsGlobal.GetSEPACoding(aktAuftrag.getEmpfaenger(0), bUmlaute) }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "DbtrAcct", "Id", "IBAN", aktAuftrag.GegenKonto.Nummer }));

            string sVWZ = GetVWZAsString(147).Trim();
            if (sVWZ.Length > 0)
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "RmtInf", "Ustrd", clsGlobal.GetSEPACoding(sVWZ, bUmlaute) }));

            return doc;
        }

        /// <summary>
        /// Same as AddPaymentLast, but without a CdtrSchmeId inside DrctDbtTx; the anlage_3_3_1
        /// builder writes it once at PmtInf level instead.
        /// </summary>
        private XElement AddPaymentLast3_1(string sMSGID)
        {
            XElement doc = new XElement(xNS + "DrctDbtTxInf");
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "PmtId", "EndToEndId", sMSGID }));
            doc.Add(CreateCurrencyElementLast(clsGlobal.FormatOut(aktAuftrag.Betrag.Betrag, 2)));
            XElement doc2 = new XElement(xNS + "DrctDbtTx");
            XElement doc3 = new XElement(xNS + "MndtRltdInf");
            doc3.Add(clsGlobal.CreateElement(xNS, new string[] { "MndtId", aktAuftrag.Mandatsref }));
            doc3.Add(clsGlobal.CreateElement(xNS, new string[] { "DtOfSgntr", aktAuftrag.DtOfSgntr }));
            doc3.Add(clsGlobal.CreateElement(xNS, new string[] { "AmdmntInd", "false" }));
            doc2.Add(doc3);

            doc.Add(doc2);

            if (aktAuftrag.GegenKonto.BLZ.Length > 0)
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "DbtrAgt", "FinInstnId", "BIC", aktAuftrag.GegenKonto.BLZ }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "Dbtr", "Nm", clsGlobal.GetSEPACoding(aktAuftrag.getEmpfaenger(0), bUmlaute) }));
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "DbtrAcct", "Id", "IBAN", aktAuftrag.GegenKonto.Nummer }));

            string sVWZ = GetVWZAsString(147).Trim();
            if (sVWZ.Length > 0)
                doc.Add(clsGlobal.CreateElement(xNS, new string[] { "RmtInf", "Ustrd", clsGlobal.GetSEPACoding(sVWZ, bUmlaute) }));

            return doc;
        }

        /// <summary>
        /// Builds the CdtrSchmeId element with the Id/PrvtId/Othr/Id tree of the first order's
        /// creditor id. Like AddPaymentLast, it adds SchmeNm/Prtry "SEPA" under the second-to-last
        /// descendant, the Othr element.
        /// </summary>
        private XElement SetGlauebigerID()
        {
            XElement doc = new XElement(xNS + "CdtrSchmeId");
            doc.Add(clsGlobal.CreateElement(xNS, new string[] { "Id", "PrvtId", "Othr", "Id", aktAuftrag.GläubigerID }));
            XElement doc2 = doc.Descendants().ElementAt(doc.Descendants().Count() - 2);
            doc2.Add(clsGlobal.CreateElement(xNS, new string[] { "SchmeNm", "Prtry", "SEPA" }));
            return doc;
        }

        /// <summary>
        /// Wraps the amount in Amt/InstdAmt with Ccy EUR and turns any comma into a dot, e.g.
        /// "12,50" becomes "12.50".
        /// </summary>
        private XElement CreateCurrencyElement(string sText)
        {
            XElement doc = new XElement(xNS + "Amt", new XElement(xNS + "InstdAmt", new XAttribute("Ccy", "EUR"), sText.Replace(",", ".")));
            return doc;
        }

        /// <summary>
        /// Writes InstdAmt directly, without the Amt wrapper used for transfers. A value with
        /// neither a dot nor a comma gets a trailing dot, so "12" becomes "12.", before it passes
        /// through MibelixProcs.BetragWert and Betrag2String. Commas in the result become dots.
        /// </summary>
        private XElement CreateCurrencyElementLast(string sText)
        {
            if (sText.IndexOf('.') < 0 && sText.IndexOf(',') < 0)
                sText = sText + ".";
            XElement doc = new XElement(xNS + "InstdAmt", new XAttribute("Ccy", "EUR"),
                MibelixProcs.Betrag2String(MibelixProcs.BetragWert(sText)).Replace(",", "."));
            return doc;
        }

    }
}
