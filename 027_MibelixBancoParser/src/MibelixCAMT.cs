/*
 * Parses bank statement XML in the ISO 20022 camt.052 and camt.053 formats into a list of
 * MibelixUmsatz records, and writes records from a RecordSet back out as a camt.053 file. On
 * import, doParseCAMTFromFile or a constructor hands the text to doParseCAMT. That method cuts it
 * into Document blocks with GetNextXMLBlock, using the mPos cursor. Each block goes to
 * ParseCAMT052 or ParseCAMT053, which use GetUmsatzDaten or GetUmsatzDaten053 to fill one record
 * per entry or transaction and append it to m_Umsaetze. On export, Export stores the RecordSet's
 * connection in m_DB and the namespace in xNSCamt before calling the element builders, because
 * those builders depend on both. Parsed records accumulate across calls until Close empties the
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;
using System.Xml.Linq;
using System.Linq;
using System.Windows.Forms;

namespace Mibelix.Banco.Parser
{
    /// <summary>
    /// One instance holds the records of every parse run on it. The export members share the
    /// namespace, document and connection fields set by Export.
    /// </summary>
    public class MibelixCAMT : IConHelper
	{
		/// <summary>
		/// XML Schema instance namespace, used by Export for the xsi prefix and the schemaLocation
		/// attribute.
		/// </summary>
		const string SEPA_XML_SCHEMA = "http://www.w3.org/2001/XMLSchema-instance";
		const string SEPA_DECLARATION = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
		/// <summary>
		/// Account filter. An empty value lets every account through. Otherwise ParseCAMT052 and
		/// ParseCAMT053 stop a block at an Acct whose IBAN differs from this one.
		/// </summary>
		private string		_IBAN			= "";
		/// <summary>
		/// Set at the start of Export. Every builder method prefixes element names with it, so the
		/// builders only give camt.053 elements after Export has assigned it.
		/// </summary>
		private XNamespace	xNSCamt;
		private XDocument	sepaDoc;
		/// <summary>
		/// Assigned by Export and used by GetAccount and GetKontoInfo for their queries.
		/// </summary>
		private Connection  m_DB;
		/// <summary>
		/// Parse calls only append to this list. Close is the only place that empties it.
		/// </summary>
		private List<MibelixUmsatz>  m_Umsaetze;
		/// <summary>
		/// Character offset in the CAMT text where GetNextXMLBlock starts its next search.
		/// doParseCAMT resets it to 0 for each new text.
		/// </summary>
		int		mPos				= 0;
		/// <summary>
		/// Set for each block from the root element's namespace. The parsers match elements by
		/// local name.
		/// </summary>
		XNamespace xNS;

		public MibelixCAMT()
		{
			Init();
		}

		/// <summary>
		/// The bool result of the parse is discarded, so a caller can only inspect Count or
		/// Umsaetze afterwards.
		/// </summary>
		public MibelixCAMT(string sCAMT)
		{
			Init();
			doParseCAMT(sCAMT);
		}

		public MibelixCAMT(string sCAMT, string IBAN)
		{
			Init();
			// The filter must be set before parsing because the parse methods read _IBAN while
			// they walk Acct elements.
			_IBAN = IBAN;
			doParseCAMT(sCAMT);
		}

		/// <summary>
		/// Every constructor calls this, so m_Umsaetze exists before any parse or accessor runs.
		/// </summary>
		private void Init()
		{
			m_Umsaetze = new List<MibelixUmsatz>();
		}

		/// <summary>
		/// Empties the record list so that a later parse on the same instance starts with no
		/// records.
		/// </summary>
		public void Close()
		{
			m_Umsaetze.Clear();
		}

		public int GetUmsatzCount()
		{
			return this.Count;
		}

		public int Count
		{
			get {return m_Umsaetze.Count;}
		}


		/// <summary>
		/// Zero-based index into the parsed records. An index outside 0..Count-1 throws from
		/// List&lt;T&gt;.
		/// </summary>
		public MibelixUmsatz Umsatz(int iUms)
		{
			return m_Umsaetze[iUms];
		}

		/// <summary>
		/// gibt eine Liste mit den geparsten Umsätzen zurück
		/// </summary>
		public List<MibelixUmsatz> Umsaetze
		{
			// Returns the live list the parser appends to, so changes a caller makes affect this
			// instance.
			get {return m_Umsaetze;}
		}

		/// <summary>
		/// Reads the whole file as UTF-8. A missing or unreadable file ends up in the catch and
		/// gives false instead of an exception.
		/// </summary>
		public bool doParseCAMTFromFile(string sFile)
		{
			try
			{
				using (StreamReader SR = new StreamReader(sFile, System.Text.Encoding.UTF8))
				{
					string sCAMT = SR.ReadToEnd();
					return this.doParseCAMT(sCAMT);
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Works block by block. A block with neither a report group nor a statement group, or any
		/// exception, returns false. Records from blocks parsed before that point stay in
		/// m_Umsaetze. The results of ParseCAMT052 and ParseCAMT053 are not checked.
		/// </summary>
		public bool doParseCAMT(string sCAMT)
		{
			// Declared outside the loop and only ever set to true, so once one block is a
			// statement, every later block in the same text is parsed with ParseCAMT053.
			bool bCAMT053 = false;
			string sCAMTBlock = "";
			XDocument sepaXDoc;
			MibelixUmsatz ums = new MibelixUmsatz();

			try
			{
			// When the text mentions UTF-8, it is turned back into bytes with the system default
			// code page and decoded again as UTF-8. Text that was read as UTF-8 already does not
			// give valid bytes both ways and stays as it is.
			if (sCAMT.IndexOf("UTF-8") > -1) 
				try { sCAMT = new UTF8Encoding(false, true).GetString(Encoding.GetEncoding(Encoding.Default.CodePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback).GetBytes(sCAMT)); }
				catch (ArgumentException) { }

			// Without this reset, a second call on the same instance would start searching at the
			// end offset of the previous text.
			mPos = 0;
			// A text with no complete Document block gives "" at once, so the loop is skipped and
			// the method returns true with no new records.
			sCAMTBlock = this.GetNextXMLBlock(sCAMT);
			while (sCAMTBlock != "")
			{
				// Malformed XML in a block throws here, and the outer catch turns that into false.
				sepaXDoc = XDocument.Parse(sCAMTBlock);
				xNS = sepaXDoc.Root.Name.Namespace;

				// BkToCstmrAcctRpt is the camt.052 account report group and BkToCstmrStmt the
				// camt.053 statement group.
				IEnumerable<XElement> xE = from p in sepaXDoc.Descendants() where p.Name.LocalName == "BkToCstmrAcctRpt" select p;
				if (xE.Count() == 0)
				{
					xE = from p in sepaXDoc.Descendants() where p.Name.LocalName == "BkToCstmrStmt" select p;
					if (xE.Count() == 0)
						return false;
					bCAMT053 = true;
				}

				// xE keeps every Rpt, or every Stmt, in the block, so documents with several
				// reports or statements are parsed in one call.
				xE = from p in sepaXDoc.Descendants() where p.Name.LocalName == "Rpt" select p;
				if (xE.Count() == 0)
				{
					xE = from p in sepaXDoc.Descendants() where p.Name.LocalName == "Stmt" select p;
					if (xE.Count() == 0)
						return false;
					bCAMT053 = true;
				}

				// Each block starts with a fresh record, which the parse method fills and replaces
				// as entries are added.
				ums = new MibelixUmsatz();

				if (bCAMT053)
					ParseCAMT053(xE, ums);
				else
					ParseCAMT052(xE, ums);

				sCAMTBlock = this.GetNextXMLBlock(sCAMT);
			}
			}

			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Walks only the direct children of each Rpt. Account data is kept in locals and copied
		/// into every record, and a record is added each time an entry or transaction yields an
		/// amount.
		/// </summary>
		private bool ParseCAMT052(IEnumerable<XElement> xE, MibelixUmsatz ums)
		{
			string sIBAN = "";
			string sBIC = "";
			string sWaehrung = "";
			string sBetrag = "";
			string sVorSaldo = "";
			string sDate = "";
			string sVorDate = "";

			// Every record starts with "NONREF" as its reference. The same value is set on each
			// replacement record after an add.
			ums.Ref = "NONREF";
			
			try
			{			
				foreach (XElement XElement in xE.Elements())
				{
					switch (XElement.Name.LocalName)
					{
						case "Acct":
							// Only the first non-empty value is kept, even across several Rpt
							// elements in xE.
							if (sIBAN == "") sIBAN = clsGlobal.GetInnerText(XElement,"IBAN");
							if (sBIC == "")  sBIC  = clsGlobal.GetInnerText(XElement,"BIC");
							if (sWaehrung == "")  sWaehrung  = clsGlobal.GetInnerText(XElement,"Ccy");
							// Returning here ends only this block. doParseCAMT then moves on to
							// the next Document block, and records already added stay in the list.
							if (_IBAN != null && _IBAN != "" && _IBAN != sIBAN)
							{
								return true;
							}
							break;

						case "Bal":
							// A Bal is read while the opening balance is still empty or no other
							// balance has been stored. Once a PRCD balance and one other balance
							// have both been seen, later Bal elements are skipped.
							if (ums.SaldoVor.Betrag == "" || sVorSaldo == "")
								{
									// The decimal point becomes a comma, so "1234.56" turns into
									// "1234,56". The minus sign is added only for a nonzero DBIT
									// amount, so "0,00" stays unsigned.
									sBetrag = clsGlobal.GetInnerText(XElement,"Amt").Replace('.', ',');
									if (MibelixProcs.BetragWert(sBetrag) != 0)
										if (clsGlobal.GetInnerText(XElement,"CdtDbtInd") == "DBIT") 
											sBetrag = "-" + sBetrag;
									// Dashes are removed, turning YYYY-MM-DD into YYYYMMDD.
									sVorDate = clsGlobal.GetInnerText(XElement,"Dt").Replace("-","");
									// Only a PRCD balance is written to the record. Any other code
									// is kept in the locals sVorSaldo and sDate.
									if (clsGlobal.GetInnerText(XElement,"Cd") == "PRCD")
									{
										ums.SaldoVor.Betrag = sBetrag;
										ums.SaldoVor.Datum = sVorDate;
										ums.SaldoVorAsString = sBetrag;
									}
									else
									{
										sVorSaldo = sBetrag;
										sDate = sVorDate;
									}
								}
							break;

						case "AcctSvcrRef":
							ums.BankRef = XElement.Value;
							break;

						// GetUmsatzDaten scans every element below the entry. If it finds no
						// amount, the same record stays open and is filled further by the
						// following elements.
						case "Ntry":
							GetUmsatzDaten(XElement, ums);
							ums.Konto.IBAN = sIBAN;
							ums.Konto.BIC = sBIC;
							ums.Konto.Waehrung = sWaehrung;

							if (ums.Betrag.Betrag != null)
							{
								m_Umsaetze.Add(ums);
								ums = new MibelixUmsatz();
								ums.Ref = "NONREF";
							}
							break;

						// The account data is set before the call here, so GetUmsatzDaten's final
						// copy into Konto_IBAN sees it.
						case "TxDtls":
							ums.Konto.IBAN = sIBAN;
							ums.Konto.BIC = sBIC;
							ums.Konto.Waehrung = sWaehrung;
							GetUmsatzDaten(XElement, ums);
							if (ums.Betrag.Betrag != null)
							{
								m_Umsaetze.Add(ums);
								ums = new MibelixUmsatz();
								ums.Ref = "NONREF";
							}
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
		/// Unlike ParseCAMT052, this walks all descendants of each Stmt, so Acct, LglSeqNb, Bal and
		/// Ntry are found at any depth. Values read in an entry are kept in locals and shared by
		/// every TxDtls record of that entry.
		/// </summary>
		private bool ParseCAMT053(IEnumerable<XElement> xE, MibelixUmsatz ums)
		{
			string sIBAN = "";
			string sBIC = "";
			string sWaehrung = "";
			string sBetrag = "";
			string sVorSaldo = "";
			string sDate = "";
			string sVorDate = "";
			string sVorSaldoDate = "";
			string sNr = "";
			bool bCredit = false;
			string currElementName = "";
			// Records whether the current entry produced at least one record through its TxDtls.
			// If it did not, the entry itself becomes a single record.
			bool bTxDtls = false;

			ums.Ref = "NONREF";

			try
			{			
				foreach (XElement XElement in xE.Descendants())
				{
					currElementName = XElement.Name.LocalName;
					switch (XElement.Name.LocalName)
					{
						case "Acct":
							if (sIBAN == "") sIBAN = clsGlobal.GetInnerText(XElement,"IBAN");
							if (sBIC == "")  sBIC  = clsGlobal.GetInnerText(XElement,"BIC");
							if (sWaehrung == "")  sWaehrung  = clsGlobal.GetInnerText(XElement,"Ccy");
							if (_IBAN != null && _IBAN != "" && _IBAN != sIBAN)
							{
								return true;
							}
							break;

						// A number of 9 characters or fewer is kept as is. For a longer number
						// starting with "20", the first four characters are dropped ("2099000045"
						// → "000045"). Otherwise the last nine are kept ("1234567890123" →
						// "567890123").
						case "LglSeqNb":
							sNr = XElement.Value;
							if (sNr.Length > 9)
								if (sNr.Substring(0, 2) != "20")
									ums.StatementNumber = sNr.Substring(sNr.Length - 9, 9);
								else
									ums.StatementNumber = sNr.Substring(4);
							else
								ums.StatementNumber = sNr;
							break;

						// The same balance rule as in ParseCAMT052, except that the date of a
						// non-PRCD balance goes to sVorSaldoDate.
						case "Bal":
							if (ums.SaldoVor.Betrag == "" || sVorSaldo == "")
								{
									sBetrag = clsGlobal.GetInnerText(XElement,"Amt").Replace('.', ',');
									if (MibelixProcs.BetragWert(sBetrag) != 0)
										if (clsGlobal.GetInnerText(XElement,"CdtDbtInd") == "DBIT") 
											sBetrag = "-" + sBetrag;
									sVorDate = clsGlobal.GetInnerText(XElement,"Dt").Replace("-","");
									if (clsGlobal.GetInnerText(XElement,"Cd") == "PRCD")
									{
										ums.SaldoVor.Betrag = sBetrag;
										ums.SaldoVor.Datum = sVorDate;
										ums.SaldoVorAsString = sBetrag;
									}
									else
									{
										sVorSaldo = sBetrag;
										sVorSaldoDate = sVorDate;
									}
								}
							break;

						// The entry's descendants are visited in document order. NtryDtls is
						// reached before its own children, so TxDtls records get the amount, sign
						// and dates read from earlier in the entry.
						case "Ntry":
							bTxDtls = false;
							foreach (XElement xE1 in XElement.Descendants())
							{
								if (xE1.Name.LocalName == "Amt")
								{
									// An Amt without a Ccy attribute throws here. The catch then
									// returns false, which ends this block's parsing.
									sWaehrung = xE1.Attribute("Ccy").Value;
									// The amount text is looked up from the entry element, not
									// from xE1.
									sBetrag = clsGlobal.GetInnerText(XElement,"Amt").Replace('.', ',');
								}
								else if (xE1.Name.LocalName == "CdtDbtInd")
								{
									// The last indicator seen decides bCredit. For a debit, a
									// minus is added to the amount: "12,50" becomes "-12,50".
									bCredit = (xE1.Value == "CRDT");
									if (!bCredit)
										sBetrag = "-" + sBetrag;
								}
								else if (xE1.Name.LocalName == "BookgDt")
								{
									sVorDate = clsGlobal.GetInnerText(xE1, "Dt").Replace("-", "");
								}
								else if (xE1.Name.LocalName == "ValDt")
								{
									sDate = clsGlobal.GetInnerText(xE1, "Dt").Replace("-", "");
								}
								else if (xE1.Name.LocalName == "NtryDtls")
								{
									foreach (XElement xE2 in xE1.Descendants())
									{
										if (xE2.Name.LocalName == "TxDtls")
										{
											bTxDtls = true;
											ums.Konto.IBAN = sIBAN;
											ums.Konto.BIC = sBIC;
											ums.Konto.Waehrung = sWaehrung;
											// When this leaves Betrag null, blank or a lone "-",
											// the checks below use the entry amount. For example,
											// a debit TxDtls without AmtDtls gets "-" from the
											// final negation there and is then replaced by
											// "-12,50".
											GetUmsatzDaten053(xE2, ums, bCredit);
											ums.Buchungsdatum = sVorDate;
											ums.Wertstellungsdatum = sDate;
											// Betrag-Ermittlung fehlgeschlagen?
											if (ums.Betrag.Betrag == null)
												ums.Betrag.Betrag = sBetrag;
											else if (ums.Betrag.Betrag.Trim().Length < 1) 
												ums.Betrag.Betrag = sBetrag;
											else if (ums.Betrag.Betrag.Trim() == "-")
												ums.Betrag.Betrag = sBetrag;

											ums.BetragAsString = ums.Betrag.Betrag;
											m_Umsaetze.Add(ums);
											// A new record is needed so the next TxDtls of the
											// same entry does not overwrite the one just added.
											ums = new MibelixUmsatz();
											ums.Ref = "NONREF";
										}
									}
								}
							}
							if (!bTxDtls)
							{
								ums.Konto.IBAN = sIBAN;
								ums.Konto.BIC = sBIC;
								ums.Konto.Waehrung = sWaehrung;
								GetUmsatzDaten053(XElement, ums, bCredit);
								ums.Buchungsdatum = sVorDate;
								ums.Wertstellungsdatum = sDate;
								// The same fallback to the entry amount as in the TxDtls branch,
								// written as one condition.
								if (ums.Betrag.Betrag == null || ums.Betrag.Betrag.Trim().Length < 1 || ums.Betrag.Betrag.Trim() == "-")
									ums.Betrag.Betrag = sBetrag;
								ums.BetragAsString = ums.Betrag.Betrag;
								m_Umsaetze.Add(ums);
								ums = new MibelixUmsatz();
								ums.Ref = "NONREF";
							}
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
		/// Searches case-insensitively from mPos for "&lt;Document" and "&lt;/Document&gt;" and
		/// returns the text between them, closing tag included. For
		/// "&lt;Document&gt;x&lt;/Document&gt;" at mPos 0: iStart 0, iEnd 11, length 11 + 11 = 22,
		/// and mPos becomes 22.
		/// </summary>
		private string GetNextXMLBlock(string sCAMT)
		{
			string sRetVal = "";
			int iStart = 0;
			int iEnd = 0;
			try
			{
				iStart = sCAMT.IndexOf("<Document", mPos, StringComparison.CurrentCultureIgnoreCase);
				iEnd = sCAMT.IndexOf("</Document>", mPos, StringComparison.CurrentCultureIgnoreCase);
				// No opening tag, no closing tag, or a closing tag before the opening one gives
				// "", which ends doParseCAMT's loop.
				if (iStart > -1 && iEnd > 0 && iEnd > iStart)
				{
					sRetVal = sCAMT.Substring(iStart, (iEnd - iStart) + 11);
					mPos = iEnd + 11; // length of </Document>
				}
			}
			catch
			{
				sRetVal = "";
			}

			return sRetVal;
		}

		/// <summary>
		/// Fills one record from all descendants of an entry or transaction, then picks the
		/// counterparty from the credit flag and the presence of RtrInf, and copies the results
		/// into the flat string properties.
		/// </summary>
		private void GetUmsatzDaten(XElement element, MibelixUmsatz ums)
		{
			bool bCredit = false;
			bool bCrSet = false;
			string sBeguenstigterName_Eigen = "";
			string sVeranlasserName_Eigen = "";
			string sEndBeneficiaryName = "";
			string sUltimateDebitorName = "";
			string sCreditorIBAN = "";
			string sCreditorBIC = "";
			string sDebitorIBAN = "";
			string sDebitorBIC = "";
			bool bUeberweisung = false;
			string sGlaeubigerID = "";
			string SEPAVWZ;
			string sPaymInf;
			string[] sCatg = new string[4];

			foreach (XElement XElement in element.Descendants())
			{
				switch (XElement.Name.LocalName)
				{
					case "Amt":
						// Only the first Amt found below the element sets the amount and currency.
						// A missing Ccy attribute throws to the caller's catch.
						if (string.IsNullOrEmpty(ums.Betrag.Betrag))
						{
							ums.Betrag.Betrag = XElement.Value.Replace('.', ',');
							ums.Betrag.Waehrung = XElement.Attribute("Ccy").Value;
							ums.BetragAsString = ums.Betrag.Betrag;
							ums.Währung = ums.Betrag.Waehrung;
						}
						break;

					// The first indicator decides the sign. CRDT marks a credit. Any other value
					// negates a non-zero amount once, and bCrSet blocks a second negation from
					// repeated indicators.
					case "CdtDbtInd":
						if (XElement.Value == "CRDT" && !bCrSet)
						{
							bCredit = true;
							bCrSet = true;
						}
						else if (ums.Betrag.Betrag.Trim().Length > 0 && !bCrSet && ums.Betrag.Betrag != "0,00")
						{
							bCrSet = true;
							ums.Betrag.Betrag = "-" + ums.Betrag.Betrag;
							ums.BetragAsString = "-" + ums.BetragAsString;
						}
						break;

					case "BookgDt":
						ums.Buchungsdatum = clsGlobal.GetInnerText(XElement,"Dt").Replace("-","");
						break;

					case "ValDt":
						ums.Wertstellungsdatum = clsGlobal.GetInnerText(XElement,"Dt").Replace("-","");
						break;

					case "AcctSvcrRef":
						ums.BankRef = XElement.Value;
						break;

					case "NtryDtls":
						// Party names, accounts and agents are read by path below NtryDtls. The
						// creditor identifier is taken from Cdtr and, when that is empty, from
						// Dbtr.
						sVeranlasserName_Eigen   = clsGlobal.GetInnerText(XElement, "Dbtr", "Nm");
						sUltimateDebitorName   = clsGlobal.GetInnerText(XElement, "UltmtDbtr", "Nm");
						sDebitorIBAN     = clsGlobal.GetInnerText(XElement, "DbtrAcct", "Id", "IBAN");
						sDebitorBIC      = clsGlobal.GetInnerText(XElement, "DbtrAgt", "FinInstnId", "BIC");
						sBeguenstigterName_Eigen   = clsGlobal.GetInnerText(XElement, "Cdtr", "Nm");
						sEndBeneficiaryName   = clsGlobal.GetInnerText(XElement, "UltmtCdtr", "Nm");
						sCreditorIBAN    = clsGlobal.GetInnerText(XElement, "CdtrAcct", "Id", "IBAN");
						sCreditorBIC     = clsGlobal.GetInnerText(XElement, "CdtrAgt", "FinInstnId", "BIC");
						sGlaeubigerID = clsGlobal.GetInnerText(XElement, "Cdtr", "Id", "PrvtId", "Othr", "Id");
						if (sGlaeubigerID == "") sGlaeubigerID = clsGlobal.GetInnerText(XElement, "Dbtr", "Id", "PrvtId", "Othr", "Id");
						// Line breaks in the unstructured purpose become spaces, and the result
						// replaces PurposeText.
						SEPAVWZ  = clsGlobal.GetInnerVWZ(XElement, "TxDtls", "RmtInf", "Ustrd").Replace('\r', ' ').Replace('\n', ' ');
						ums.PurposeText = new MibelixHbciText(SEPAVWZ);
						break;

					case "Refs":
                        ums.MandatsRef = clsGlobal.GetInnerText(XElement, "MndtId");
						ums.EndToEndID = clsGlobal.GetInnerText(XElement, "EndToEndId");
						break;

					case "BkTxCd":
                        // The proprietary code is split on '+': "NDDT+105+1234" gives Buchungskey
                        // "NDDT", GVCode "105" and Primanota "1234". Split always returns at least
                        // one element.
                        sPaymInf = clsGlobal.GetInnerText(XElement, "Prtry", "Cd");
						sCatg = sPaymInf.Split('+');
						if (sCatg.Count() > 0) ums.Buchungskey = sCatg[0];
						if (sCatg.Count() > 1) ums.GVCode = sCatg[1];
						if (sCatg.Count() > 2) ums.Primanota = sCatg[2];
						break;

					case "AddtlNtryInf":
						ums.Buchungstext = XElement.Value;
						break;

					case "RtrInf":
						// Any RtrInf element sets bUeberweisung, which swaps the party choice
						// below.
						bUeberweisung = true;
						break;
				}
			}

			ums.GlaubigerID = sGlaeubigerID;

			// With RtrInf, a credit takes the creditor side and a debit the debtor side. Without
			// it, a credit takes the debtor (payer) side and a debit the creditor side. An
			// ultimate party's name is added only when it is non-empty and differs from the main
			// name.
			if (bUeberweisung)
			{
				if (bCredit)
				{
					ums.Recipient.Add(sBeguenstigterName_Eigen);
					if (sEndBeneficiaryName.Length > 0 && sBeguenstigterName_Eigen != sEndBeneficiaryName)
						ums.Recipient.Add(sEndBeneficiaryName);
					ums.GegenKonto.IBAN = sCreditorIBAN;
					ums.GegenKonto.BIC = sCreditorBIC;
				}
				else
				{
					ums.Recipient.Add(sVeranlasserName_Eigen);
					if (sUltimateDebitorName.Length > 0 && sVeranlasserName_Eigen != sUltimateDebitorName)
						ums.Recipient.Add(sUltimateDebitorName);
					ums.GegenKonto.IBAN = sDebitorIBAN;
					ums.GegenKonto.BIC = sDebitorBIC;
				}
			}
			else
			{
				if (bCredit && ums.GVCode != "198")
				{
					ums.Recipient.Add(sVeranlasserName_Eigen);
					if (sUltimateDebitorName.Length > 0 && sVeranlasserName_Eigen != sUltimateDebitorName)
						ums.Recipient.Add(sUltimateDebitorName);
					ums.GegenKonto.IBAN = sDebitorIBAN;
					ums.GegenKonto.BIC = sDebitorBIC;
				}
                else if (bCredit)
                {
                    ums.Recipient.Add(sVeranlasserName_Eigen);
                    if (sUltimateDebitorName.Length > 0 && sVeranlasserName_Eigen != sUltimateDebitorName)
                        ums.Recipient.Add(sUltimateDebitorName);
                    ums.GegenKonto.IBAN = sDebitorIBAN;
                    ums.GegenKonto.BIC = sDebitorBIC;
                }
				else
				{
					ums.Recipient.Add(sBeguenstigterName_Eigen);
					if (sEndBeneficiaryName.Length > 0 && sBeguenstigterName_Eigen != sEndBeneficiaryName)
						ums.Recipient.Add(sEndBeneficiaryName);
					ums.GegenKonto.IBAN = sCreditorIBAN;
					ums.GegenKonto.BIC = sCreditorBIC;
				}
			}
			// Flat copies used by string-based consumers. Names and purpose lines are joined with
			// tabs.
			ums.Gegenkonto_IBAN = ums.GegenKonto.IBAN;
			ums.Gegenkonto_BIC = ums.GegenKonto.BIC;
			ums.Konto_IBAN = ums.Konto.IBAN;
			ums.NameAsString = ums.Recipient.GetAll('\t');
			ums.VWZAsString  = ums.PurposeText.GetAll('\t');
		}

		/// <summary>
		/// Reads only the direct children of a TxDtls, or of an Ntry without one. bCredit is passed
		/// by value, so changes made here do not reach the caller's flag.
		/// </summary>
		private void GetUmsatzDaten053(XElement element, MibelixUmsatz ums, bool bCredit)
		{
			string sPaymInf = "";
			bool bCrSet = false;
			bool bRealCredit = false;
			string[] sCatg = new string[4];
			string sBeguenstigterName_Eigen = "";
			string sVeranlasserName_Eigen = "";
			string sEndBeneficiaryName = "";
			string sUltimateDebitorName = "";
			string sCreditorIBAN = "";
			string sCreditorBIC = "";
			string sDebitorIBAN = "";
			string sDebitorBIC = "";
			bool bUeberweisung = false;
			string sGlaeubigerID = "";
			string SEPAVWZ;

			foreach (XElement XElement in element.Elements())
			{
				switch (XElement.Name.LocalName)
				{
					case "AmtDtls":
						// Only the first AmtDtls/TxAmt/Amt fills an empty amount. No currency is
						// read here.
						if (string.IsNullOrEmpty(ums.Betrag.Betrag))
							ums.Betrag.Betrag = clsGlobal.GetInnerText(XElement, "TxAmt", "Amt").Replace('.', ',');
						break;

					case "CdtDbtInd":
						// bCrSet records that an indicator was present. bRealCredit records that
						// the sign has already been settled, either as credit or by negating here.
						// Negation happens only when the amount came before the indicator.
						bCrSet = true;
						if (XElement.Value == "CRDT" && !bRealCredit)
						{
							bCredit = true;
							bRealCredit = true;
						}
						else if (!string.IsNullOrEmpty(ums.Betrag.Betrag) && ums.Betrag.Betrag.Trim().Length > 0 && !bRealCredit && ums.Betrag.Betrag != "0,00")
						{
							bRealCredit = true;
							ums.Betrag.Betrag = "-" + ums.Betrag.Betrag;
							ums.BetragAsString = "-" + ums.BetragAsString;
						}
						break;

					case "RmtInf":
						sPaymInf = "";
						// The text of each element below RmtInf is concatenated without separators
						// and added to PurposeText as one line.
						foreach (XElement xE1 in XElement.Descendants())
						{
							sPaymInf = sPaymInf + xE1.Value;
						}
						ums.PurposeText.Add(sPaymInf);
						break;

					case "AcctSvcrRef":
						ums.BankRef = XElement.Value;
						break;

					case "RltdPties":
						sVeranlasserName_Eigen = clsGlobal.GetInnerText(XElement, "Dbtr", "Nm");
						sUltimateDebitorName = clsGlobal.GetInnerText(XElement, "UltmtDbtr", "Nm");
						sDebitorIBAN   = clsGlobal.GetInnerText(XElement, "DbtrAcct", "Id", "IBAN");
						sDebitorBIC = clsGlobal.GetInnerText(XElement, "DbtrAgt", "FinInstnId", "BIC");
						sBeguenstigterName_Eigen = clsGlobal.GetInnerText(XElement, "Cdtr", "Nm");
						sEndBeneficiaryName = clsGlobal.GetInnerText(XElement, "UltmtCdtr", "Nm");
						sCreditorIBAN  = clsGlobal.GetInnerText(XElement, "CdtrAcct", "Id", "IBAN");
						sCreditorBIC  = clsGlobal.GetInnerText(XElement, "CdtrAgt", "FinInstnId", "BIC");
						sGlaeubigerID = clsGlobal.GetInnerText(XElement, "Cdtr", "Id", "PrvtId", "Othr", "Id");
						// Same fallback as in GetUmsatzDaten: the Cdtr identifier first, then the
						// Dbtr one.
						if (sGlaeubigerID == "") sGlaeubigerID = clsGlobal.GetInnerText(XElement, "Dbtr", "Id", "PrvtId", "Othr", "Id");
						break;

					case "Refs":
                        ums.MandatsRef = clsGlobal.GetInnerText(XElement, "MndtId");
						ums.EndToEndID = clsGlobal.GetInnerText(XElement, "EndToEndId");
						break;

					case "BkTxCd":
						sPaymInf = clsGlobal.GetInnerText(XElement, "Prtry", "Cd");
						sCatg = sPaymInf.Split('+');
						if (sCatg.Count() > 0) ums.Buchungskey = sCatg[0];
						if (sCatg.Count() > 1) ums.GVCode = sCatg[1];
						if (sCatg.Count() > 2) ums.Primanota = sCatg[2];
						break;

					case "AddtlNtryInf":
						ums.Buchungstext = XElement.Value;
						break;

					case "RtrInf":
						bUeberweisung = true;
						break;
				}
			}
			ums.GlaubigerID = sGlaeubigerID;
			// When TxDtls carries no indicator, or its indicator came before the amount, and the
			// entry is not a credit, the amount is negated here. "0,00" stays unsigned.
			if ((!bCrSet || !bRealCredit) && !bCredit && ums.Betrag.Betrag != "0,00")
				ums.Betrag.Betrag = "-" + ums.Betrag.Betrag;

			// Same party choice as in GetUmsatzDaten, except that there is no GVCode check for
			// credits.
			if (bUeberweisung)
			{
				if (bCredit)
				{
					ums.Recipient.Add(sBeguenstigterName_Eigen);
					if (sEndBeneficiaryName.Length > 0 && sBeguenstigterName_Eigen != sEndBeneficiaryName)
						ums.Recipient.Add(sEndBeneficiaryName);
					ums.GegenKonto.IBAN = sCreditorIBAN;
					ums.GegenKonto.BIC = sCreditorBIC;
				}
				else
				{
					ums.Recipient.Add(sVeranlasserName_Eigen);
					if (sUltimateDebitorName.Length > 0 && sVeranlasserName_Eigen != sUltimateDebitorName)
						ums.Recipient.Add(sUltimateDebitorName);
					ums.GegenKonto.IBAN = sDebitorIBAN;
					ums.GegenKonto.BIC = sDebitorBIC;
				}
			}
			else
			{
				if (bCredit)
				{
					ums.Recipient.Add(sVeranlasserName_Eigen);
					if (sUltimateDebitorName.Length > 0 && sVeranlasserName_Eigen != sUltimateDebitorName)
						ums.Recipient.Add(sUltimateDebitorName);
					ums.GegenKonto.IBAN = sDebitorIBAN;
					ums.GegenKonto.BIC = sDebitorBIC;
				}
				else
				{
					ums.Recipient.Add(sBeguenstigterName_Eigen);
					if (sEndBeneficiaryName.Length > 0 && sBeguenstigterName_Eigen != sEndBeneficiaryName)
						ums.Recipient.Add(sEndBeneficiaryName);
					ums.GegenKonto.IBAN = sCreditorIBAN;
					ums.GegenKonto.BIC = sCreditorBIC;
				}
			}
			// When no "SVWZ" tag is present, the joined purpose is prefixed so that "Rent" becomes
			// "SVWZ:Rent", and PurposeText is rebuilt as that single text before CheckSEPAVWZ runs
			// on the record.
			SEPAVWZ = ums.PurposeText.GetAll(' ');
			if (SEPAVWZ.IndexOf("SVWZ") < 0)
			{
				SEPAVWZ = "SVWZ:" + SEPAVWZ;
				ums.PurposeText = new MibelixHbciText(SEPAVWZ);
			}
			clsGlobal.CheckSEPAVWZ(ums);
			ums.Gegenkonto_IBAN = ums.GegenKonto.IBAN;
			ums.Gegenkonto_BIC = ums.GegenKonto.BIC;
			ums.Konto_IBAN = ums.Konto.IBAN;
			ums.NameAsString = ums.Recipient.GetAll('\t');
			ums.VWZAsString  = ums.PurposeText.GetAll('\t');
		}

		/// <summary>
		/// Writes the rows of rs as one camt.053 statement. The first row gives the statement
		/// number, the account and the opening balance, and the last row the closing balance.
		/// Returns the number of Ntry elements written. An empty rs returns 0 without touching the
		/// file.
		/// </summary>
		public int Export(string sFile, RecordSet rs, string sKonto, string sBLZ, bool bMultiFile, Connection DB)
		{
			int iRetVal = 0;
			string Decl = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
			
			if (rs.RecordCount < 1) 
				return 0;
			
			m_DB = DB;

			XElement xE;
			
			try
			{
				xNSCamt = XNamespace.Get("urn:iso:std:iso:20022:tech:xsd:camt.053.001.02");
				XNamespace xInst = XNamespace.Get(SEPA_XML_SCHEMA);
				// The message id and the creation time are each computed once and reused in GrpHdr
				// and Stmt.
				string sMSGID = GetCAMTMessageID();
				string sCreDtTm = GetCAMTCrdDtTmID();

				// XDocument.ToString omits this declaration, which is why Decl is written
				// separately below.
				sepaDoc = new XDocument(new XDeclaration("1.0", "UTF-8", "true"),
										new XElement(xNSCamt + "Document",
											new XAttribute("xmlns", xNSCamt),
											new XAttribute(XNamespace.Xmlns + "xsi", SEPA_XML_SCHEMA),
											new XAttribute(xInst + "schemaLocation", "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02 camt.053.001.02.xsd")));

				xE = new XElement(xNSCamt + "BkToCstmrStmt");

				GetCAMTHeader(xE, sMSGID, sCreDtTm);

				rs.MoveFirst();
				xE.Add(new XElement(xNSCamt + "Stmt"));
				sepaDoc.Root.Add(xE);
				// From here xE is the Stmt element. Children are added in the order Id, LglSeqNb,
				// CreDtTm, Acct, two Bal elements, then one Ntry per row.
				xE = xE.Element(xNSCamt + "Stmt");

				xE.Add(clsGlobal.CreateElement(xNSCamt, "Id", "camt053_ONLINEALF"));
				xE.Add(clsGlobal.CreateElement(xNSCamt, "LglSeqNb", rs.GetValue("AuszugNummer")));
				xE.Add(clsGlobal.CreateElement(xNSCamt, "CreDtTm", sCreDtTm));
				// GetAccount returns null when no account row is found, and XContainer.Add ignores
				// null, so Acct is then missing.
				xE.Add(GetAccount(rs.GetLong("KontoID")));
				GetBalance(xE, rs);
				// GetBalance leaves the cursor on the last row, so the row walk must start again
				// from the first row.
				rs.MoveFirst();
				while (!rs.EOF)
				{
					xE.Add(GetTransaction(rs));
					iRetVal++;
					rs.MoveNext();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "CAMT Export");
			}
			// The second argument is the append flag: bMultiFile false appends to an existing
			// file, true overwrites it.
			StreamWriter SW = new StreamWriter(sFile, !bMultiFile, System.Text.Encoding.UTF8);
			if (sepaDoc.ToString().IndexOf(Decl) < 0)
				SW.Write(Decl + Environment.NewLine);

			SW.Write(clsGlobal.RemoveWhitespace(sepaDoc.ToString()));
			SW.Close();

			return iRetVal;
		}

		private string GetCAMTMessageID()
		{
			// Gives "CAMT52_" followed by yyyyMMddHHmmss from the local clock and "__ALFAG".
			return "CAMT52_" + System.DateTime.Now.ToString("yyyyMMdd") + System.DateTime.Now.ToString("HHmmss") + "__ALFAG";
		}

		private string GetCAMTCrdDtTmID()
		{
			// Local date and time with a fixed "+01:00" offset, not one derived from the machine's
			// time zone.
			return System.DateTime.Now.ToString("yyyy-MM-dd") + "T" + System.DateTime.Now.ToString("HH:mm:ss") + "+01:00";
		}

		/// <summary>
		/// Adds GrpHdr with the message id, creation time and single-page pagination (PgNb 1,
		/// LastPgInd true). Export ignores the returned element.
		/// </summary>
		private XElement GetCAMTHeader(XElement xE, string sMSGID, string sCreDtTm)
		{
			xE.Add(new XElement(xNSCamt + "GrpHdr"));
			XElement xE1 = xE.Element(xNSCamt + "GrpHdr");

			if (xE1 != null)
			{
				xE1.Add(clsGlobal.CreateElement(xNSCamt, "MsgId", sMSGID));
				xE1.Add(clsGlobal.CreateElement(xNSCamt, "CreDtTm", sCreDtTm));
				xE1.Add(new XElement(xNSCamt + "MsgPgntn"));
				XElement xE2 = xE1.Element(xNSCamt + "MsgPgntn");
				xE2.Add(clsGlobal.CreateElement(xNSCamt, "PgNb", "1"));
				xE2.Add(clsGlobal.CreateElement(xNSCamt, "LastPgInd", "true"));
			}

			return xE1;
		}

		/// <summary>
		/// Looks up the account joined with its bank data. The owner name is written only when
		/// non-empty after trimming, and BIC plus bank name go under Svcr/FinInstnId.
		/// </summary>
		private XElement GetAccount(int KontoID)
		{
			RecordSet rs = new RecordSet("Select * from Konten, BankDaten where Konten.BankID = Bankdaten.ID and Konten.ID = " + KontoID.ToString(), m_DB);
			rs.MoveFirst();
			if (rs.EOF)
				return null;

			XElement xE = new XElement(xNSCamt + "Acct");
			xE.Add(clsGlobal.CreateElement(xNSCamt, "Id", "IBAN", rs.GetValue("IBAN")));
			xE.Add(clsGlobal.CreateElement(xNSCamt, "Ccy", rs.GetValue("Kontowährung")));
			string sName = rs.GetValue("Name").Trim();
			if (sName != "")
				xE.Add(clsGlobal.CreateElement(xNSCamt, "Ownr", "Nm", sName));
			xE.Add(new XElement(xNSCamt + "Svcr"));
			XElement xE1 = xE.Element(xNSCamt + "Svcr");
			xE1.Add(new XElement(xNSCamt + "FinInstnId"));
			xE1 = xE1.Element(xNSCamt + "FinInstnId");
			xE1.Add(clsGlobal.CreateElement(xNSCamt, "BIC", rs.GetValue("BIC")));
			xE1.Add(clsGlobal.CreateElement(xNSCamt, "Nm", rs.GetValue("BankName").Trim()));

			rs.Close();
			return xE;
		}

		/// <summary>
		/// Writes two Bal elements: PRCD from the first row's SaldoVor and CLBD from the last row's
		/// SaldoNach, each dated with that row's Buchungsdatum.
		/// </summary>
		private void GetBalance(XElement xE, RecordSet rs)
		{
			int i = 0;
			string sBetrag = "";
			string sCdtDbtInd = "";

			while (i < 2)
			{
				XElement xE1 = new XElement(xNSCamt + "Bal");
				if (i == 0)
				{
					rs.MoveFirst();
					xE1.Add(clsGlobal.CreateElement(xNSCamt, "Tp", "CdOrPrtry", "Cd", "PRCD"));
					sBetrag = rs.GetValue("SaldoVor");
				}
				else
				{
					rs.MoveLast();
					xE1.Add(clsGlobal.CreateElement(xNSCamt, "Tp", "CdOrPrtry", "Cd", "CLBD"));
					sBetrag = rs.GetValue("SaldoNach");
				}
				xE1.Add(CreateCurrencyElement(sBetrag));
				// The sign is carried only by the indicator: "-250,00" becomes Amt "250.00" with
				// DBIT.
				sCdtDbtInd = (sBetrag.IndexOf('-') > -1 ? "DBIT" : "CRDT");
				xE1.Add(clsGlobal.CreateElement(xNSCamt, "CdtDbtInd", sCdtDbtInd));
				xE1.Add(clsGlobal.CreateElement(xNSCamt, "Dt", "Dt", MibelixProcs.ConvHBCI2Date(rs.GetValue("Buchungsdatum")).ToString("yyyy-MM-dd")));
				xE.Add(xE1);

				i++;
			}
		}

		/// <summary>
		/// Builds one Ntry from the current row. The counterparty for a credit is written as
		/// Dbtr/DbtrAcct under RltdPties, the same paths GetUmsatzDaten053 reads for a credit.
		/// KontoNummer is written as IBAN and BLZ_Konto as BIC, after stripping NUL characters.
		/// </summary>
		private XElement GetTransaction(RecordSet rs)
		{
			string sBetrag = "";
			string sCdtDbtInd = "";
			string sKundenname = "";
			string Kontonr = "";
			string VWZ = "";
			string sBLZ = "";
			string sGID = "";
			XElement xE1, xE2;

			XElement xE = new XElement(xNSCamt + "Ntry");
			if (xE != null)
			{
				sBetrag = rs.GetValue("Betrag");
				sCdtDbtInd = (sBetrag.IndexOf('-') > -1 ? "DBIT" : "CRDT");
				// For a credit, the EndToEndId goes into PmtId on the entry. For a debit, it goes
				// with the mandate reference into TxDtls/Refs.
				if (sCdtDbtInd == "CRDT")
				{
					string EndToEndID = rs.GetValue("EndToEndID");
					if (EndToEndID != "")
					{
						xE.Add(clsGlobal.CreateElement(xNSCamt, "PmtId", "EndToEndId", EndToEndID));
					}
				}

				xE.Add(CreateCurrencyElement(sBetrag));
				xE.Add(clsGlobal.CreateElement(xNSCamt, "CdtDbtInd", sCdtDbtInd));
				xE.Add(clsGlobal.CreateElement(xNSCamt, "Sts", "BOOK")); 
				xE.Add(clsGlobal.CreateElement(xNSCamt, "BookgDt", "Dt", MibelixProcs.ConvHBCI2Date(rs.GetValue("Buchungsdatum")).ToString("yyyy-MM-dd")));
				xE.Add(clsGlobal.CreateElement(xNSCamt, "ValDt",   "Dt", MibelixProcs.ConvHBCI2Date(rs.GetValue("Wertstellungsdatum")).ToString("yyyy-MM-dd")));

				// An empty BkTxCd is placed on the entry. The filled code is added inside TxDtls
				// by GetBankTransactionCode.
				xE.Add(new XElement(xNSCamt + "BkTxCd"));
				xE.Add(new XElement(xNSCamt + "NtryDtls"));

				xE1 = xE.Element(xNSCamt + "NtryDtls");

				xE1.Add(new XElement(xNSCamt + "TxDtls"));
				xE2 = xE1.Element(xNSCamt + "TxDtls");
				if (sCdtDbtInd == "DBIT")
				{
					string sEndID = rs.GetValue("EndToEndID");
					string sManID = rs.GetValue("Mandatsref");
					if (sEndID != "" || sManID != "")
					{
						xE2.Add(new XElement(xNSCamt + "Refs"));
						XElement xERefs = xE2.Element(xNSCamt + "Refs");
						if (sEndID != "")
							xERefs.Add(clsGlobal.CreateElement(xNSCamt, "EndToEndId", sEndID));
						if (sManID != "")
							xERefs.Add(clsGlobal.CreateElement(xNSCamt, "MndtId", sManID));
					}
				}

				xE2.Add(GetBankTransactionCode(rs));

				if (sCdtDbtInd == "CRDT")
				{
					XElement xE3;
					sKundenname = rs.GetValue("Name").Trim();
					Kontonr = rs.GetValue("KontoNummer").Trim();
					Kontonr = Kontonr.Trim('\0');
					sBLZ = rs.GetValue("BLZ_Konto").Trim();
					sBLZ = sBLZ.Trim('\0');

					if (sKundenname != "" || Kontonr != "" || sBLZ != "")
					{
						xE2.Add(new XElement(xNSCamt + "RltdPties"));
						XElement xERltdPties = xE2.Element(xNSCamt + "RltdPties");

						if (sKundenname != "")
						{
							xERltdPties.Add(clsGlobal.CreateElement(xNSCamt, "Dbtr", "Nm", sKundenname));
						}
						if (Kontonr != "")
						{
							xE3 = new XElement(xNSCamt + "DbtrAcct");
							xE3.Add(clsGlobal.CreateElement(xNSCamt, "Id", "IBAN", Kontonr));
							xERltdPties.Add(xE3);
						}
						if (sBLZ != "")
						{
							xE2.Add(new XElement(xNSCamt + "RltdAgts"));
							XElement xERltdAgts = xE2.Element(xNSCamt + "RltdAgts");
							XElement xE4 = new XElement(xNSCamt + "DbtrAgt");
							xE4.Add(clsGlobal.CreateElement(xNSCamt, "FinInstnId", "BIC", sBLZ));
							xERltdAgts.Add(xE4);
						}
					}
				}
				else
				{
					XElement xE3;
					sKundenname = rs.GetValue("Name").Trim();
					Kontonr = rs.GetValue("KontoNummer").Trim();
					Kontonr = Kontonr.Trim('\0');
					sBLZ = rs.GetValue("BLZ_Konto").Trim();
					sBLZ = sBLZ.Trim('\0');

					if (sKundenname != "" || Kontonr != "" || sBLZ != "")
					{
						xE2.Add(new XElement(xNSCamt + "RltdPties"));
						XElement xERltdPties = xE2.Element(xNSCamt + "RltdPties");

						if (sKundenname != "")
						{
							xERltdPties.Add(clsGlobal.CreateElement(xNSCamt, "Cdtr", "Nm", sKundenname));
						}

						sGID = rs.GetValue("GläubigerID").Trim();
						if (sGID != "")
						{
							// Without a written name no Cdtr element exists yet, so one is added
							// for the identifier.
							XElement xECdtr = xERltdPties.Element(xNSCamt + "Cdtr");
							if (xECdtr == null)
							{
								xECdtr = new XElement(xNSCamt + "Cdtr");
								xERltdPties.Add(xECdtr);
							}
							// Writes the creditor identifier under Cdtr/Id/PrvtId/Othr/Id, the
							// path the parsers read into GlaubigerID.
							xECdtr.Add(clsGlobal.CreateElement(xNSCamt, "Id", "PrvtId", "Othr", "Id", sGID));
						}

						if (Kontonr != "")
						{
							xE3 = new XElement(xNSCamt + "CdtrAcct");
							xE3.Add(clsGlobal.CreateElement(xNSCamt, "Id", "IBAN", Kontonr));
							xERltdPties.Add(xE3);
						}
						if (sBLZ != "")
						{
							xE2.Add(new XElement(xNSCamt + "RltdAgts"));
							XElement xERltdAgts = xE2.Element(xNSCamt + "RltdAgts");
							XElement xE4 = new XElement(xNSCamt + "CdtrAgt");
							xE4.Add(clsGlobal.CreateElement(xNSCamt, "FinInstnId", "BIC", sBLZ));
							xERltdAgts.Add(xE4);
						}
					}
				}

                // A purpose longer than 140 characters is split into 140-character Ustrd parts.
                // For 300 characters: 0–139, 140–279, then 280–299, after which length becomes 300
                // − 420 = −120 and the loop stops. For exactly 280 characters there are two parts.
                VWZ = rs.GetValue("VWZ").Trim();
				if (VWZ.Length > 140)
                {
                    int length = 140;
                    int i = 0;
                    xE2.Add(new XElement(xNSCamt + "RmtInf"));
                    XElement xERmtInf = xE2.Element(xNSCamt + "RmtInf");
                    while (length > 0)
                    {
                        xERmtInf.Add(clsGlobal.CreateElement(xNSCamt, "Ustrd", VWZ.Substring(i * 140, length)));
                        i++;
                        length = VWZ.Length > 140 * (i + 1) ? 140 : VWZ.Length - i * 140;
                    }
                }
                else
					xE2.Add(clsGlobal.CreateElement(xNSCamt, "RmtInf", "Ustrd", VWZ));

				// Booking text is written last. The parsers read AddtlNtryInf into Buchungstext.
				xE.Add(clsGlobal.CreateElement(xNSCamt, "AddtlNtryInf", rs.GetValue("BuchungsText")));
			}
			return xE;
		}

		/// <summary>
		/// Builds the proprietary code that the parsers split on '+'. GV "166" and Primanota "9310"
		/// give "NTRF+166+9310". An empty GV gives "NTRF++9310", which splits into an empty GVCode.
		/// An empty Primanota gives "NTRF+166". Both empty give "NTRF++".
		/// </summary>
		private XElement GetBankTransactionCode(RecordSet rs)
		{
			XElement xE = new XElement(xNSCamt + "BkTxCd");
			XElement xE1 = new XElement(xNSCamt + "Prtry");

			// NTRF for an amount without '-', NDDT for a negative one.
			string Codierung = rs.GetValue("Betrag").IndexOf('-') < 0 ? "NTRF" : "NDDT";
			string GVCode = rs.GetValue("GVCode");
			string Primanota = rs.GetValue("Primanota");
			if (GVCode != "" && Primanota != "")
				Codierung = Codierung + "+" + GVCode + "+" + Primanota;
			else if (GVCode == "")
				Codierung = Codierung + "++" + Primanota;
			else if (Primanota == "")
				Codierung = Codierung + "+" + GVCode;

			xE1.Add(clsGlobal.CreateElement(xNSCamt, "Cd", Codierung));
			xE1.Add(clsGlobal.CreateElement(xNSCamt, "Issr", "ZKA"));

			xE.Add(xE1);
			return xE;
		}

		/// <summary>
		/// For a creditor the row's BLZ_Konto and KontoNummer are used. Otherwise the BIC and
		/// BLZ_Konto columns of the account row are looked up through GetKontoInfo.
		/// </summary>
		private XElement GetAgent(RecordSet rs, bool bCreditor)
		{
			string sElement = bCreditor ? "CdtrAgt" : "DbtrAgt";

			string sBLZ = bCreditor ? rs.GetValue("BLZ_Konto") : GetKontoInfo(rs.GetLong("KontoID"), "BIC");
			string sKontonr = bCreditor ? rs.GetValue("KontoNummer") : GetKontoInfo(rs.GetLong("KontoID"), "BLZ_Konto");

			XElement xE = new XElement(xNSCamt + sElement);

			xE.Add(new XElement(xNSCamt + "FinInstnId"));
			xE.Add(new XElement(xNSCamt + "BIC", sBLZ));
			xE.Add(new XElement(xNSCamt + "ClrSysMmbId"));
			XElement xE1 = xE.Element(xNSCamt + "ClrSysMmbId");
			xE1.Add(clsGlobal.CreateElement(xNSCamt, "ClrSysId", "Cd", "DEBLZ"));
			xE1.Add(clsGlobal.CreateElement(xNSCamt, "MmbId", sKontonr));

			return xE;
		}

		/// <summary>
		/// Returns the named column of the account with this ID, or "" when no row matches.
		/// </summary>
		private string GetKontoInfo(long KontoID, string sInfo)
		{
			RecordSet rs = new RecordSet("Select * from Konten where ID = " + KontoID.ToString(), m_DB);
			rs.MoveFirst();
			if (rs.EOF)
				return "";

			string sRetVal = rs.GetValue(sInfo);
			rs.Close();
			return sRetVal;
		}

		/// <summary>
		/// Removes every '-' and turns commas into points, so "-12,50" becomes "12.50". The
		/// currency is always EUR, and the sign is left to the CdtDbtInd element.
		/// </summary>
		private XElement CreateCurrencyElement(string sText)
		{
			sText = sText.Replace("-", "");
			XElement xE = new XElement(xNSCamt + "Amt", new XAttribute("Ccy", "EUR"), sText.Replace(",", "."));

			return xE;
		}
	}
}
