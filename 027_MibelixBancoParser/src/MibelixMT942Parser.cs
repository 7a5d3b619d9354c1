/*
 * Parses MT942-style text made of tagged lines (:20:, :25:, :28C:, :61:, :86: and others) into a
 * list of MibelixUmsatz transactions. A constructor hands the text, or a file's content, to
 * doParse, which pulls lines one at a time through GetLine, whose cursor lives in mVon and mBis,
 * and dispatches on each line's tag. A :61: line and a :86: line each take in their continuation
 * lines through GetRestLines. SetUmsatzData cuts the :61: fields apart with a second cursor, mPos,
 * and the :86: text goes to getStructuredData or getUnstructuredData, after which CheckSEPAVWZ
 * regroups the purpose text by keywords such as SVWZ and EREF. Reference, account and statement
 * values are held in locals and fields until AddUmsatz stamps them onto each finished transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Mibelix.Banco.Parser
{
    public class Mt942Parser
    {
        /// <summary>
        /// Finished transactions in input order; Transactions hands out this same list.
        /// </summary>
        private List<MibelixUmsatz> m_Umsaetze;
        /// <summary>
        /// mVon is the index where the next GetLine call starts reading, and mBis is where the
        /// current line's delimiter was found; doParse resets both to zero before reading.
        /// </summary>
        private int mVon = 0;
        private int mBis = 0;
        /// <summary>
        /// Sentinel returned by getTag for a "-" line. Real tags start with ':', so getTag never
        /// produces this value from any other line.
        /// </summary>
        private string sEND = "ENDE";

        /// <summary>
        /// Line separator, replaced by GetDelimeter at the start of each parse. Every value it can
        /// take is two characters long, which GetLine relies on when it steps past a delimiter.
        /// </summary>
        private string m_Delimeter = "\r\n";
        /// <summary>
        /// Read position inside the current :61: text, shared by SetUmsatzData, GetBetrag and
        /// Read2NextNummeric, each of which moves it forward.
        /// </summary>
        private int mPos = 0;

        /// <summary>
        /// Statement and page numbers from the last :28C: line; AddUmsatz copies them onto every
        /// transaction added afterwards.
        /// </summary>
        private int mAuszugNr = 0;
        private int mSeitenNr = 0;

        private int mIndex = 0;

        public Mt942Parser()
        {
            m_Umsaetze = new List<MibelixUmsatz>();
        }

        /// <summary>
        /// Parses at once. Parse's true/false result is not kept, so after an exception inside
        /// doParse the list holds whatever transactions were added before it.
        /// </summary>
        public Mt942Parser(string smt942)
        {
            m_Umsaetze = new List<MibelixUmsatz>();

            Parse(smt942);
        }

        /// <summary>
        /// Reads the whole file with Encoding.Default and parses it the same way; the bool only
        /// selects this overload and is not read.
        /// </summary>
        public Mt942Parser(string sFile, bool bFile)
        {
            m_Umsaetze = new List<MibelixUmsatz>();

            StreamReader clsSR = new StreamReader(sFile, Encoding.Default);

            if (clsSR != null)
            {
                string sContent = clsSR.ReadToEnd();

                clsSR.Close();

                Parse(sContent);
            }
        }


        /// <summary>
        /// Returns the parser's own list rather than a copy, so changes made by the caller show up
        /// in Count and GetTransaction.
        /// </summary>
        public List<MibelixUmsatz> Transactions
        { get { return m_Umsaetze; } }

        /// <summary>
        /// Goes through getUmsatz with mIndex; an index outside 0..Count-1 throws from the List
        /// indexer.
        /// </summary>
        public MibelixUmsatz GetTransaction(int ind)
        {
            mIndex = ind;
            return getUmsatz;
        }

        private MibelixUmsatz getUmsatz
        {
            get { return m_Umsaetze[mIndex]; }
            set { m_Umsaetze.Add(value); }
        }

        public int Count
        { get { return m_Umsaetze.Count; } }

        private bool Parse(string smt942)
        {
            bool bExit = doParse(smt942);

            return bExit;
        }

        /// <summary>
        /// The current transaction ums is added and replaced when a :20: arrives after it got an
        /// amount, or when a :61: follows a :61: or :86: block. At the end of input the pending one
        /// is added unconditionally, so a report without :61: lines still yields one entry. Any
        /// exception ends with false, but transactions already added stay in the list.
        /// </summary>
        private bool doParse(string smt942)
        {
            MibelixUmsatz ums = new MibelixUmsatz();
            MibelixKonto clsKto = new MibelixKonto();

            string sLine = "";
            string sTemp = "";
            string sTag = "";
            string sRef = "";
            string sBankRef = "";

            // Resets the line cursor so GetLine starts at the beginning of the text.
            mVon = 0; mBis = 0;

            try
            {
                if (smt942.Length < 5) return false;

                m_Delimeter = GetDelimeter(smt942);
                if (m_Delimeter == "") return false;

                // A leading delimiter is cut off so the first line read is a tag line; the
                // shortened string is what every later GetLine call reads.
                if (smt942.IndexOf(m_Delimeter) == 0) smt942 = smt942.Substring(m_Delimeter.Length);

                sLine = GetLine(smt942);

                // The first line must start with :20:, :25:, a :60 tag or a :61 tag, otherwise
                // nothing is parsed. A first line shorter than four characters throws here and
                // also ends with false.
                if (sLine.Substring(0,4) != ":20:" &&
                    sLine.Substring(0,4) != ":25:" &&
                    sLine.Substring(0,3) != ":60" &&
                    sLine.Substring(0,3) != ":61") return false;

                
                // GetLine returns null rather than an empty string when the text is used up, so
                // this loop is left only through the returns inside it or an exception.
                while (sLine != "")
                {
                    if (sLine == null)
                    { 
                        AddUmsatz(ums, clsKto, sRef, sBankRef); 
                        return true; 
                    }

                    // A "-" closes a message. The line after it is read so that a following
                    // message in the same text is parsed too, and if nothing follows, the pending
                    // transaction is added.
                    if (sLine == "-")
                    {
                        sLine = GetLine(smt942);

                        if (sLine == null) 
                        { 
                            AddUmsatz(ums, clsKto, sRef, sBankRef); 
                            return true; 
                        }
                    }

                    sTag = getTag(sLine);

                    if (sTag == sEND) 
                    { 
                        AddUmsatz(ums, clsKto, sRef, sBankRef); 
                        return true; 
                    }

                    switch (sTag)
                    {
                        // :20: starts a new message. If the current transaction already holds an
                        // amount, it is added first, while sRef still holds the previous message's
                        // reference, and then replaced so the new message's lines don't write into
                        // the stored object.
                        case ":20:":   if (ums.Betrag.Betrag != null)
                                       {
                                           AddUmsatz(ums, clsKto, sRef, sBankRef);
                                           ums = new MibelixUmsatz();
                                       }

                                       sRef = sLine.Substring(4);
                                       break;

                        case ":21:":   sBankRef = sLine.Substring(4);
                                       break;

                        // getKonto returns null for a line without '/', and that null is stamped
                        // onto later transactions as their account.
                        case ":25:":   clsKto = getKonto(sLine);
                                       break;

                        // :28C: only updates mAuszugNr and mSeitenNr; ums is not touched.
                        case ":28C:":  getAuszugData(ums, sLine);
                                       break;

                        case ":34F:":
                                       break;

                        case ":13D:":
                                       break;

                        // The :61: line absorbs its continuation lines up to the next :86: or
                        // :61:. The stopping line comes back in sTemp and becomes the current
                        // line, so it is not read twice.
                        case ":61:":   sLine = sLine + GetRestLines(smt942, ref sTemp, ":86:", true);
                                       SetUmsatzData(ums, sLine);
                                       sLine = sTemp;
                                       break;

                        // The three characters after ":86:" are the transaction code: "999"
                        // selects the free-text path, and any other code selects the subfield
                        // path.
                        case ":86:":   ums.GVCode = sLine.Substring(4, 3);

                                       if (ums.GVCode == "999")
                                       {
                                           // Free text is joined up to a "-" and, because bLast is
                                           // set, also stops at :61:, :90D or :90C.
                                           sLine = sLine + GetRestLines(smt942, ref sTemp, "-", true);
                                           getUnstructuredData(ums, sLine);
                                           sLine = sTemp;
                                       }
                                       else
                                       {
                                           // Structured text stops at the next :61:, :90D, :90C or
                                           // "-"; as with :61:, the stopping line is carried on
                                           // through sTemp.
                                           sLine = sLine + GetRestLines(smt942, ref sTemp, ":61:", false);
                                           getStructuredData(ums, sLine);
                                           sLine = sTemp;
                                       }
                                       break;

                        case ":90D:":
                                       break;

                                       
                        case ":90C:":
                                       break;
                    }

                    // After :61: or :86:, sLine already holds the line that ended the block, so no
                    // new line is read. When that line is a :61:, the current transaction is
                    // complete and is added before a fresh one takes the new :61:. Any other tag
                    // only needs the next line, and a null falls through to the end handling at
                    // the top of the loop.
                    if (sLine != null)
                    {
                        if (sTag == ":61:" || sTag == ":86:")
                        {
                            if (getTag(sLine) == ":61:")
                            {
                                AddUmsatz(ums, clsKto, sRef, sBankRef);
                                ums = new MibelixUmsatz();
                            }
                        }
                        else sLine = GetLine(smt942);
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
        /// Returns the text from mVon to the next delimiter and moves mVon past it, or returns null
        /// at the end. When mVon already sits on a delimiter, one empty line is skipped. Example
        /// with "\r\n" on "A\r\nB": the first call finds mBis = 1, returns "A" and sets mVon to 3;
        /// the second finds no delimiter, returns "B" and sets mVon to 4; the third returns null.
        /// </summary>
        private string GetLine(string s)
        {
            string sRet = "";

            mBis = s.IndexOf(m_Delimeter, mVon);

            if (mVon == mBis)
            {
                mBis = s.IndexOf(m_Delimeter, mVon+1);
                mVon = mVon + m_Delimeter.Length;
            }

            // mBis is -1 once no delimiter follows, and the rest of the text is then the last
            // line.
            if (mBis > 0)
            {
                sRet = s.Substring(mVon, mBis - mVon);

                // The fixed step of two matches every delimiter GetDelimeter can return.
                mVon = mBis + 2;
            }
            else
            {
                sRet = s.Substring(mVon);
                mVon = mVon + sRet.Length;
            }

            if (sRet.Length == 0) return null;

            return sRet;
        }

        /// <summary>
        /// Joins the following lines without separators until one starts with sTag, :90D or :90C,
        /// or, when bLast is set, :61:, or is the "-" end marker. The line that stopped the loop is
        /// left in sTemp, or null at the end.
        /// </summary>
        private string GetRestLines(string smt942, ref string sTemp, string sTag, bool bLast)
        {
            string sRet = "";
            string sTag2 = "";
            bool bEND = false;

            while (true)
            {
                sTemp = GetLine(smt942);

                if (sTemp == null) break;

                // Lines of up to three characters can't hold a four-character tag, so only the "-"
                // check applies to them; any other short line is appended.
                if (sTemp.Length > 3)
                {
                    sTag2 = sTemp.Substring(0, 4);

                    if (bLast) bEND = (sTag2 == sTag || sTag2 == ":61:" || sTag2 == ":90D" || sTag2 == ":90C");
                    else bEND = (sTag2 == sTag || sTag2 == ":90D" || sTag2 == ":90C");

                    if (bEND) break;

                    sRet = sRet + sTemp;
                }
                else if (getTag(sTemp) == sEND) break;
                else sRet = sRet + sTemp;
            }

            return sRet;
        }

        /// <summary>
        /// A tag is four characters when the fourth is ':' (":20:", ":61:") and five otherwise
        /// (":28C:", ":90D:"). A line under four characters, or under five without that colon,
        /// gives an empty tag, and a line that trims to "-" gives sEND.
        /// </summary>
        private string getTag(string sLine)
        {
            string sRet = "";

            if (sLine.Trim() == "-") return sEND;
            else if (sLine.Length < 4) return "";
            else
            {
                if (sLine.Substring(3, 1) == ":") sRet = sLine.Substring(0, 4);
                else
                {
                    if (sLine.Length < 5) return "";
                    sRet = sLine.Substring(0, 5);
                }
            }
            return sRet;
        }

        /// <summary>
        /// Picks the line separator: "\r\n" if it occurs anywhere, else "@@", else the two
        /// characters at index 4 and 5 when they are equal. An empty result makes doParse stop with
        /// false, and a text shorter than six characters that reaches the last test throws there.
        /// </summary>
        private string GetDelimeter(string smt942)
        {
            if (smt942.IndexOf("\r\n") > -1) return "\r\n";

            else if (smt942.IndexOf("@@") > -1) return "@@";

            else if (smt942.Substring(4, 1) == smt942.Substring(5,1)) return smt942.Substring(4,2);
            
            else return "";
        }

        /// <summary>
        /// Splits the ":25:" content at the first '/': bank code before it, account after it, and
        /// the last three characters are taken as currency when the line does not end in a digit.
        /// Example ":25:12345678/0123456789EUR": pos = 12, BLZ "12345678", Nummer from index 13
        /// with length 26 - 12 - 4 = 10 gives "0123456789", Waehrung "EUR".
        /// </summary>
        private MibelixKonto getKonto(string sLine)
        {
            MibelixKonto clsKto = new MibelixKonto();

            int pos = sLine.IndexOf("/");

            if (pos < 0) return null;


            clsKto.BLZ = sLine.Substring(4, pos-4);

            if (clsGlobal.isNumeric(sLine.Substring(sLine.Length-1))) clsKto.Nummer = sLine.Substring(pos + 1);
            else
            {
                clsKto.Nummer = sLine.Substring(pos + 1, sLine.Length - pos - 4);
                clsKto.Waehrung = sLine.Substring(sLine.Length - 3);
            }

            return clsKto;
        }

        /// <summary>
        /// Reads the statement number after ":28C:", with an optional page number after '/'.
        /// Example ":28C:5/2": pos = 6, mAuszugNr 5, mSeitenNr 2. The value "0" sets both to zero.
        /// Without '/', the number goes through Convert.ToInt16, so non-digits or values above
        /// 32767 throw and doParse returns false.
        /// </summary>
        private void getAuszugData(MibelixUmsatz ums, string sLine)
        {
            if (sLine.Substring(5) == "0")
            {
                mAuszugNr = 0; mSeitenNr = 0;
            }
            else
            {
                int pos = sLine.IndexOf("/");

                if (pos > 0)
                {
                    mAuszugNr = Convert.ToInt32(sLine.Substring(5, pos - 5));
                    mSeitenNr = Convert.ToInt32(sLine.Substring(pos + 1));
                }
                else
                {
                    mAuszugNr = Convert.ToInt16(sLine.Substring(5));
                    mSeitenNr = 0;
                }
            }
        }

        private MibelixSaldo getSaldo(string sLine, int pos, bool bZwischensaldo = false)
        {
            MibelixSaldo clsSaldo = new MibelixSaldo();

            mPos = pos;

            clsSaldo.Kennung = sLine.Substring(mPos++, 1);
            clsSaldo.Datum = clsGlobal.Date2HBCI(Read2NextAlpha(sLine), "YYMMDD", "");

            clsSaldo.Waehrung = sLine.Substring(pos + 1 + 6, 3);
            clsSaldo.Betrag = sLine.Substring(pos + 10);

            clsSaldo.Zwischensaldo = bZwischensaldo;

            return clsSaldo;
        }

        /// <summary>
        /// Copies the account, the references and the current statement and page numbers onto ums,
        /// then stores that object itself, so callers create a new MibelixUmsatz before filling
        /// further fields.
        /// </summary>
        private void AddUmsatz(MibelixUmsatz ums, MibelixKonto clsKto, string Referenz, string Bezugsref)
        {
            ums.Konto = clsKto;
            ums.Auftragsreferenz = Referenz;
            ums.RelatedReference = Bezugsref;
            ums.Statement = mAuszugNr;
            ums.Seite = mSeitenNr;

            m_Umsaetze.Add(ums);
        }

        /// <summary>
        /// Cuts the joined :61: text apart in this order: value date at 4–9, an optional four-digit
        /// booking date, the mark, the amount, one character into Konstant, a three-character key,
        /// then the reference and, after "//", the bank reference. Because continuation lines were
        /// appended without separators, BankRef also carries their text.
        /// </summary>
        private void SetUmsatzData(MibelixUmsatz ums, string sLine)
        {
            mPos = 10;
            int pos = 0;
            MibelixSaldo clsSaldo = new MibelixSaldo();

            // The converted dates are read below as a four-digit year at 0–3, the month at 4–5 and
            // MMDD at 4–7.
            ums.Wertstellungsdatum = clsGlobal.Date2HBCI(sLine.Substring(4, 6), "YYMMDD", "");

            // A digit at index 10 means a booking date MMDD follows, which takes its year from the
            // value date and moves the cursor to 14. Without it, the booking date equals the value
            // date and reading continues at 10.
            if (clsGlobal.isNumeric(sLine.Substring(10, 1)))
            {
                ums.Buchungsdatum = clsGlobal.Date2HBCI(sLine.Substring(10, 4), "MMDD", ums.Wertstellungsdatum.Substring(0,4));
                mPos = 14;
            }
            else ums.Buchungsdatum = ums.Wertstellungsdatum;

            int BDatum = 0;
            int WDatum = 0;

            BDatum = Convert.ToInt16(ums.Buchungsdatum.Substring(4,2));
            WDatum = Convert.ToInt16(ums.Wertstellungsdatum.Substring(4,2));

            

            // Moves the booking year across a year end. A booking month below 3 against a December
            // value date gets the following year, and a December booking against a value month
            // below 3 gets the previous one. Example: a value date in December of year Y with
            // booking month 01 gives year Y+1.
            if (BDatum < 3 && WDatum == 12) ums.Buchungsdatum = (Convert.ToInt16(ums.Wertstellungsdatum.Substring(0, 4)) +1 ) .ToString() + ums.Buchungsdatum.Substring(4,4);
            else if (BDatum == 12 && WDatum < 3) ums.Buchungsdatum = (Convert.ToInt16(ums.Wertstellungsdatum.Substring(0, 4)) - 1).ToString() + ums.Buchungsdatum.Substring(4, 4);


            // Read2NextNummeric collects the non-digit characters before the amount, such as "D"
            // or "RC", and leaves mPos on the first digit.
            clsSaldo.Kennung = Read2NextNummeric(sLine);
            clsSaldo.Betrag = GetBetrag(sLine);
            // GetBetrag leaves mPos on the character just after the decimals, which is taken here;
            // the post-increment steps past it so the three-character key follows.
            clsSaldo.Konstant = sLine.Substring(mPos++, 1);

            ums.Betrag = clsSaldo;
            ums.Buchungskey = sLine.Substring(mPos, 3);
            mPos = mPos + 3;

            // IndexOf searches the whole joined text, not just from mPos.
            pos = sLine.IndexOf("//");

            if (pos < 0) 
            {
                ums.Ref = sLine.Substring(mPos);
            }
            else
            {
                ums.Ref = sLine.Substring(mPos, pos - mPos);
                ums.BankRef = sLine.Substring(pos + 2);
            }
            
            
        }

        /// <summary>
        /// Splits the :86: text into two-digit subfield codes and their data. The delimiter is '?'
        /// when its first occurrence lies at index 1 to 7, as it does at index 7 after ":86:" and a
        /// three-character code; otherwise the line's first character is used. Example
        /// "?20ABC?21DEF": code "20" gets "ABC", code "21" gets "DEF", and the loop ends when no
        /// delimiter follows. Codes not listed are dropped.
        /// </summary>
        private void getStructuredData(MibelixUmsatz ums, string sLine)
        {
            string sDelimeter = "";
            string sUSCode = "";
            string sData = "";
            bool bBreak = true;

            int pos = 0;
            int pos2 = 0;

            pos = sLine.IndexOf("?");

            if (pos > 0 && pos < 8) sDelimeter = "?";
            else sDelimeter = sLine.Substring(0, 1);

            while (bBreak)
            {
                pos++;

                sUSCode = sLine.Substring(pos, 2);

                // A code that isn't two digits means the '?' belonged to the text, so the scan
                // jumps to the next '?' followed by two digits.
                if (!clsGlobal.isNumeric(sUSCode.Substring(0, 2)))
                {
                    for (int LinePos = pos; LinePos < sLine.Length; LinePos++)
                    {
                        if (sLine[LinePos] == '?' && clsGlobal.isNumeric(sLine.Substring(LinePos + 1, 2)))
                        {
                            pos = LinePos + 1;
                            sUSCode = sLine.Substring(pos, 2);
                            break;
                        }
                    }
                }

                pos2 = sLine.IndexOf(sDelimeter, pos);
                                
                if (pos2 < 0) pos2 = sLine.Length;

                // Data runs from after the two-digit code to the next delimiter or the end of the
                // line, so a delimiter inside the data cuts it short.
                sData = sLine.Substring(pos+2, pos2 - pos-2);

                switch (sUSCode)
                {
                    case "00":  ums.Buchungstext = sData;
                                break;
                    case "10":  ums.Primanota = sData;
                                break;
                    case "20":  
                    case "21":  
                    case "22":  
                    case "23":  
                    case "24":  
                    case "25":  
                    case "26":  
                    case "27":  
                    case "28":  
                    case "29":  ums.PurposeText.Add(clsGlobal.decodeChars(sData));
                                break;
                    case "30":  ums.GegenKonto.BLZ = sData;
                                break;
                    case "31":  ums.GegenKonto.Nummer = sData;
                                break;
                    case "32":  ums.Recipient.Add(clsGlobal.decodeChars(sData));
                                break;
                    case "33":  ums.Recipient.Add(clsGlobal.decodeChars(sData));
                                break;
                    case "34":  ums.Key = sData;
                                break;
                    case "35":  break;

                    case "60":
                    case "61":
                    case "62":
                    case "63":  ums.PurposeText.Add(clsGlobal.decodeChars(sData));
                                break;
                }

                pos = pos2;

                if (pos2 == sLine.Length) bBreak = false;
            }

            CheckSEPAVWZ(ums);
        }

        
        /// <summary>
        /// Strips ":86:999" and splits the rest into 27-character pieces, with the last piece
        /// taking what remains. Example: 60 characters give 60 / 27 + 1 = 3 pieces of 27, 27 and 6
        /// characters; a length that is a multiple of 27, including zero, ends with an empty piece.
        /// </summary>
        private void getUnstructuredData(MibelixUmsatz ums, string sLine)
        {
            string sVWZ = "";

            if (sLine.Substring(0,7) == ":86:999") sLine = sLine.Substring(7);

            int lines = sLine.Length / 27 + 1;

            

            for (int i = 0; i < lines; i++)
            {
                if (i == lines - 1) 
                    sVWZ = sLine.Substring(i * 27, sLine.Length - i * 27);
                else
                    sVWZ = sLine.Substring(i * 27, 27);

                ums.PurposeText.Add(sVWZ);
            }
        }

        /// <summary>
        /// Reads digits from mPos up to the first non-digit, appends ',', skips that one character
        /// and reads the decimal digits. Example with mPos on "1234,56N": the result is "1234,56"
        /// and mPos ends on 'N'.
        /// </summary>
        private string GetBetrag(string sLine)
        {
            string sBetrag = "";
            int LineBetragsEnde = 0;

            for (int i = 0; i < 2; i++)
            {
                LineBetragsEnde = mPos;

                for (; LineBetragsEnde < sLine.Length; LineBetragsEnde++)
                {
                    if (clsGlobal.isNumeric(sLine.Substring(LineBetragsEnde, 1))) sBetrag = sBetrag + sLine.Substring(LineBetragsEnde, 1);

                    else break;
                }

                if (i == 0)
                {
                    sBetrag = sBetrag + ",";
                    mPos = LineBetragsEnde + 1;
                }

                else mPos = LineBetragsEnde;
            }

            return sBetrag;
        }

        private string Read2NextAlpha(string sLine)
        {
            string sWert = "";

            int LineAlphEnde = 0;

            LineAlphEnde = mPos;

            for (; LineAlphEnde < sLine.Length; LineAlphEnde++)
            {
                if (clsGlobal.isNumeric(sLine.Substring(LineAlphEnde, 1))) sWert = sWert + sLine.Substring(LineAlphEnde, 1);

                else break;
            }
            mPos = LineAlphEnde;

            return sWert;
        }

        /// <summary>
        /// Collects the characters from mPos up to the next digit and leaves mPos on that digit.
        /// </summary>
        private string Read2NextNummeric(string sLine)
        {
            string sRet = "";

            int LineAlphEnde = 0;

            LineAlphEnde = mPos;

            for (; LineAlphEnde < sLine.Length; LineAlphEnde++) 
            {
                if (!clsGlobal.isNumeric(sLine.Substring(LineAlphEnde, 1))) sRet = sRet + sLine.Substring(LineAlphEnde, 1);

                else break;
            }
            mPos = LineAlphEnde;

            return sRet;
        }

        /// <summary>
        /// The purpose lines are joined by GetAll with ' '. If none of the keywords is found, two
        /// fixed phrases are removed and the joined text becomes the purpose text. Otherwise the
        /// character after the first keyword found is the delimiter, e.g. '+' in "SVWZ+"; keywords
        /// are checked in the listed order, not by position. SplitSEPA then gives each keyword's
        /// text its own entry, and entries are read as tag and value.
        /// </summary>
        internal static void CheckSEPAVWZ(MibelixUmsatz ums)
        {
            string Data = ums.PurposeText.GetAll(' ');
            string Delimeter = "";
            int pos = -1;

            pos = Data.IndexOf("SVWZ");
            if (pos < 0) pos = Data.IndexOf("EREF");
            if (pos < 0) pos = Data.IndexOf("IBAN");
            if (pos < 0) pos = Data.IndexOf("KREF");
            if (pos < 0) pos = Data.IndexOf("ABWA");
            if (pos < 0) pos = Data.IndexOf("ABWE");
            if (pos < 0) pos = Data.IndexOf("CRED");
            if (pos < 0) pos = Data.IndexOf("MREF");
            if (pos < 0) pos = Data.IndexOf("BNAM");

            if (pos < 0)
            {
                Data = Data.Replace("Referenz NOTPROVIDED", "");
                Data = Data.Replace("Verwendungszweck", "");
                
                ums.PurposeText = new MibelixHbciText(Data);

                return;
            }

            string sTag = "";
            string sInhalt = "";
            string sCode = "";

            MibelixHbciText clsvwz = new MibelixHbciText();

            Delimeter = Data.Substring(pos + 4, 1);

            MibelixHbciText clsTemp = new MibelixHbciText(Data);
                        
            SplitSEPA(ref clsTemp, "IBAN" + Delimeter);
            SplitSEPA(ref clsTemp, "BIC" + Delimeter);
            SplitSEPA(ref clsTemp, "TAN1" + Delimeter);
            SplitSEPA(ref clsTemp, "BNAM" + Delimeter);
            SplitSEPA(ref clsTemp, "SVWZ" + Delimeter);
            SplitSEPA(ref clsTemp, "EREF" + Delimeter);
            SplitSEPA(ref clsTemp, "KREF" + Delimeter);
            SplitSEPA(ref clsTemp, "MREF" + Delimeter);
            SplitSEPA(ref clsTemp, "CRED" + Delimeter);
            SplitSEPA(ref clsTemp, "PURP" + Delimeter);
            SplitSEPA(ref clsTemp, "MDAT" + Delimeter);
            SplitSEPA(ref clsTemp, "SQTP" + Delimeter);
            SplitSEPA(ref clsTemp, "DDAT" + Delimeter);
            SplitSEPA(ref clsTemp, "ABWA" + Delimeter);
            SplitSEPA(ref clsTemp, "ABWE" + Delimeter);

            int cnt = clsTemp.Count;
            int pos2 = -1;

            for (int i = 0; i < cnt; i++)
            {
                sInhalt = clsTemp.Get;

                pos2 = sInhalt.IndexOf(Delimeter);

                // A delimiter at index 3 or 4 marks a three-letter tag such as BIC or a
                // four-letter one, so an ordinary line with the delimiter there is read as a tag
                // too; every other entry goes to the purpose text.
                if (pos2 > 2 && pos2 < 5)
                {
                    sTag = sInhalt.Substring(0, pos2);
                    sCode = sInhalt.Substring(pos2 + 1);

                    switch (sTag)
                    {
                        case "IBAN":
                            // IBAN, BIC and the first recipient line are only filled when still
                            // empty, so values already set are kept; spaces are removed from IBAN
                            // and BIC.
                            if (ums.GegenKonto.IBAN == "" || ums.GegenKonto.IBAN == null) ums.GegenKonto.IBAN = sCode.Replace(" ", "");
                            break;
                        case "BIC":
                            if (ums.GegenKonto.BIC == "" || ums.GegenKonto.BIC == null) ums.GegenKonto.BIC = sCode.Replace(" ", "");
                            break;
                        case "BNAM":
                            if (ums.Recipient.GetFirst() == "" || ums.Recipient.GetFirst() == null) ums.Recipient.SetText(0, sCode); 
                            break;
                        case "SVWZ":
                            clsvwz.Add(sCode);
                            break;
                        case "EREF":
                            ums.EndToEndID = sCode;
                            break;
                        case "MREF":
                            ums.MandatsRef = sCode;
                            break;
                        case "CRED":
                            ums.GlaubigerID = sCode;
                            break;
                        case "KREF":
                            // KREF replaces the reference taken from the :61: line.
                            ums.Ref = sCode;
                            break;

                        default:
                            // Other four-letter tags are collected in SEPADaten as "TAG:value"
                            // followed by clsGlobal.DB_SPLIT, while other three-letter ones go to
                            // the purpose text.
                            if (sTag.Length == 4)
                                ums.SEPADaten = ums.SEPADaten + sTag + ":" + sCode + clsGlobal.DB_SPLIT;
                            else
                                clsvwz.Add(sCode);
                            break;

                    }
                }
                else
                {
                    clsvwz.Add(sInhalt);
                }
            }

            ums.PurposeText = clsvwz;
        }

        /// <summary>
        /// Walks the entries from GetFirst through GetNext until an empty string and splits only
        /// the first entry that contains sKennung after its start. The tail from sKennung is
        /// appended as a new last entry, and the entry is cut before pos - 1, dropping the
        /// character just ahead of the keyword. Example: "xx SVWZ+abc EREF+def" with "SVWZ+" gives
        /// "xx" and "SVWZ+abc EREF+def"; the later "EREF+" call splits the second entry into
        /// "SVWZ+abc" and "EREF+def".
        /// </summary>
        private static void SplitSEPA(ref MibelixHbciText sHBCI, string sKennung)
        {
            int pos = 0;
            int LineNumber = 0;

            string s = sHBCI.GetFirst();

            while (s != "")
            {
                pos = s.IndexOf(sKennung);

                if (pos > 0)
                {
                    sHBCI.Add(s.Substring(pos));
                    sHBCI.SetText(LineNumber, s.Substring(0, pos - 1));
                    break;
                }

                s = sHBCI.GetNext();
                LineNumber++;
            }
        }

        private string MTBetrag(string sBetrag)
        {
            if (sBetrag.Length < 1) return "";
            else if (sBetrag.Substring(0, 1) == "-") return sBetrag.Substring(1);
            else return sBetrag;
        }
    }

    /// <summary>
    /// Amount of a transaction as SetUmsatzData fills it: Kennung holds the mark before the amount,
    /// Betrag the amount as text with ',' before the decimals, and Konstant the character that
    /// follows it.
    /// </summary>
    public class MibelixSaldo
    {
        public string Kennung { get; set; }
        public string Datum { get; set; }
        public string BuchungsDatum { get; set; }
        public string Waehrung { get; set; }
        public string Betrag { get; set; }
        public string Konstant { get; set; }
        public bool Zwischensaldo { get; set; }

        public MibelixSaldo() { }
    }
}
