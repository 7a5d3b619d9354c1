/*
 * Reads MT940-style statement text into a list of MibelixUmsatz transactions, and writes records
 * from a RecordSet back out in the same tag-line form. For reading, a constructor passes the text
 * to doParse. doParse pulls lines through GetLine using the cursor fields mVon and mBis,
 * dispatches on each line's tag, and flushes the transaction being built into m_Umsaetze via
 * AddUmsatz; if it returns false, the constructor empties the list. Within one line, getSaldo,
 * SetUmsatzData and the scanning helpers share the character cursor mPos, so each helper starts
 * where the previous one stopped. For writing, ExportMT940 groups consecutive records into blocks
 * and builds each ":86:" text with SetStructuredData and FormatField86.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Mibelix.Banco.Db;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Parser
{
    public class MibelixMT940
    {
        /// <summary>
        /// Transactions collected by AddUmsatz and read through Umsaetze, Count and GetUmsatz.
        /// </summary>
        private List<MibelixUmsatz> m_Umsaetze;
        /// <summary>
        /// Start of the next unread line in the text passed to GetLine; mBis holds the position of
        /// the delimiter that ends that line. doParse resets both to 0 before each parse.
        /// </summary>
        private int mVon = 0;
        private int mBis = 0;
        /// <summary>
        /// Marker that getTag returns for a line that is "-" after trimming; doParse and
        /// GetRestLines compare against it to detect the end of a message.
        /// </summary>
        private string sEND = "END";
        /// <summary>
        /// Line separator picked by GetDelimeter. Every value it returns is two characters long,
        /// matching GetLine, which always moves two characters past the delimiter it found.
        /// </summary>
        private string m_Delimeter = "\r\n";
        /// <summary>
        /// Character position within the current line, shared by getSaldo, SetUmsatzData,
        /// GetBetrag, Read2NextAlpha and Read2NextNummeric; each one reads from it and leaves it
        /// after what it consumed.
        /// </summary>
        private int mPos = 0;
        /// <summary>
        /// Statement and page number from the latest ":28C:" line. AddUmsatz copies them onto each
        /// transaction added afterwards, and they carry over into later messages until the next
        /// ":28C:".
        /// </summary>
        private int mAuszugNr = 0;
        private int mSeitenNr = 0;
        /// <summary>
        /// Index read by the getUmsatz getter; GetUmsatz sets it just before reading.
        /// </summary>
        private int mIndex = 0;
        /// <summary>
        /// Read only by ExportMT940, to decide whether to show the missing bank code/account
        /// message; only the bool constructor sets it.
        /// </summary>
        private bool mbMT940Warn = false;

        public MibelixMT940()
        {
            m_Umsaetze = new List<MibelixUmsatz>();
        }

        public MibelixMT940(bool bWarn)
        {
            m_Umsaetze = new List<MibelixUmsatz>();
            mbMT940Warn = bWarn;
        }
        /// <summary>
        /// Parses the given text at once; if parsing fails, transactions added before the failure
        /// are discarded, so Count is 0.
        /// </summary>
        public MibelixMT940(string smt940)
        {
            m_Umsaetze = new List<MibelixUmsatz>();
            if (!Parse(smt940)) m_Umsaetze.Clear();
        }

        /// <summary>
        /// Reads the whole file at sFile with Encoding.Default and parses it the same way as the
        /// string constructor.
        /// </summary>
        public MibelixMT940(string sFile, bool bFile)
        {
            m_Umsaetze = new List<MibelixUmsatz>();
            StreamReader sr = new StreamReader(sFile, System.Text.Encoding.Default);
            if (sr != null)
            {
                string smt940 = sr.ReadToEnd();
                sr.Close();
                if (!Parse(smt940)) m_Umsaetze.Clear();
            }
        }

        /// <summary>
        /// Writes all remaining records of rs as MT940 blocks and returns the number of ":61:"
        /// transactions written. Each outer pass writes the header lines and an opening balance.
        /// The inner loop then writes one ":61:"/":86:" pair per record while booking date,
        /// statement and page stay the same, and the last record of the block supplies the closing
        /// balance. rs is left at EOF.
        /// </summary>
        public int ExportMT940(string sFile, RecordSet rs, string sKonto, string sBLZ, bool bMultiFile, string sKontoName)
        {
            int ilines = 0;
            string sLine = "";
            string sStructured = "";
            string sTime = "";
            string[] vwz = new string[14];
            string[] splits = new string[2];
            int ipos = 0;
            string sSaldo = "";
            string sAuszugNr = "";
            string sSeitenNr = "";
            string sBuchungsDatum = "";
            string sWertstellungDatum = "";
            string sWaehrung = "";
            bool bNext = true;
            string sAdd = "";
            // The second argument is the append flag: with bMultiFile false the output is appended
            // to an existing file, with true the file is overwritten.
            StreamWriter sw = new StreamWriter(sFile, !bMultiFile, Encoding.Default);
            // ipos only records that the bank code is shorter than 8 characters or the account is
            // empty, for the warning shown after the file is closed.
            if (sBLZ.Length < 8 || sKonto.Length==0) ipos++;
            while (!rs.EOF)
            {
                sw.WriteLine(":20:" + sKontoName);
                sw.WriteLine(":25:" + sBLZ + "/" + sKonto);
                sAuszugNr = rs.GetValue("AuszugNummer");
                sAdd = ":28C:" + sAuszugNr;
                sSeitenNr = rs.GetValue("SeitenNummer");
                // The page is appended only when it is neither "0" nor empty: statement 5 with
                // page 2 gives ":28C:5/2", and with page "0" just ":28C:5".
                if (sSeitenNr != null)
                {
                    if (sSeitenNr != "0" && sSeitenNr != "") sAdd += "/" + sSeitenNr;
                }
                sw.WriteLine(sAdd);
                // ilines counts transactions already written, so only the first block gets the
                // opening tag ":60F:" and later blocks get ":60M:".
                if (ilines == 0) sLine = ":60F:"; else sLine = ":60M:";
                sSaldo = rs.GetValue("SaldoVor");
                if (MibelixProcs.BetragWert(sSaldo) < 0) sLine += "D"; else sLine += "C";
                // Substring(2) drops the century, so a YYYYMMDD booking date becomes YYMMDD.
                sLine += rs.GetValue("BuchungsDatum").Substring(2);
                sBuchungsDatum = rs.GetValue("BuchungsDatum");
                sWaehrung = rs.GetValue("Währung");
                // A currency shorter than three characters falls back to EUR; the same currency is
                // reused for the block's closing balance.
                if (sWaehrung.Length < 3) sWaehrung = "EUR";
                sLine += sWaehrung + clsGlobal.MTBetrag(sSaldo);
                sw.WriteLine(sLine);
                bNext = true;
                while (bNext)
                {
                    sLine = ":61:";
                    sTime = rs.GetValue("WertstellungsDatum");
                    // Value date as YYMMDD, taken from the booking date when the record has none;
                    // the MMDD booking date follows from Substring(4).
                    if (sTime.Length == 0) sLine += rs.GetValue("BuchungsDatum").Substring(2); else sLine += sTime.Substring(2);
                    sLine += rs.GetValue("BuchungsDatum").Substring(4);
                    sSaldo = rs.GetValue("Betrag");
                    if (MibelixProcs.BetragWert(sSaldo) < 0) sLine += "D"; else sLine += "C";
                    sLine += clsGlobal.MTBetrag(sSaldo);
                    // The booking key is normalised by GetBuchungsKey, and an empty reference
                    // becomes "NONREF".
                    sLine += "N" + GetBuchungsKey(rs.GetValue("Buchungsschlüssel"));
                    sTime = rs.GetValue("Referenz");
                    sLine += ((sTime.Length > 0) ? sTime : "NONREF");
                    sw.WriteLine(sLine);
                    sStructured = SetStructuredData(rs);
                    sw.WriteLine(sStructured);
                    // The closing balance line is rebuilt from every record's SaldoNach but
                    // written only after the inner loop, so the last record of the block supplies
                    // it.
                    sSaldo = rs.GetValue("SaldoNach");
                    if (MibelixProcs.BetragWert(sSaldo) < 0) sLine = "D"; else sLine = "C";
                    sLine += rs.GetValue("BuchungsDatum").Substring(2);
                    sLine += sWaehrung;
                    sLine += clsGlobal.MTBetrag(sSaldo);
                    // The record is advanced before the checks, so they compare the next record
                    // against the values that opened the current block.
                    rs.MoveNext();
                    if (rs.GetValue("BuchungsDatum") != sBuchungsDatum || rs.EOF)
                    {
                        bNext = false;
                    }
                    // With a statement number other than "0", a change of statement or page number
                    // also closes the block, even when the booking date is unchanged.
                    if (sAuszugNr != "0")
                    {
                        if ((sAuszugNr != rs.GetValue("AuszugNummer") && sAuszugNr != "") || (sSeitenNr != rs.GetValue("SeitenNummer") && sSeitenNr != ""))
                        {
                            bNext = false;
                        }
                    }
                    ilines++;
                } // while Datum<=Datum
                // The last block ends with ":62F:", earlier ones with ":62M:", and every block is
                // closed by a "-" line.
                if (rs.EOF) sw.WriteLine(":62F:" + sLine); else sw.WriteLine(":62M:" + sLine);
                sw.WriteLine("-");
            } // while rs
            sw.Close();
            if (ipos > 0 && mbMT940Warn)
            {
                sLine = "Bitte beachten Sie, dass die Bankleitzahl und/oder Kontonummer fehlt oder ungültig ist." + Environment.NewLine;
                sLine += "Die MT940 Datei ist dadurch vermutlich syntaktisch nicht in Ordnung.";
                MessageBox.Show(sLine, "Export MT940: " + sKontoName, MessageBoxButtons.OK);
            }
            return ilines;

        }

        /// <summary>
        /// Returns the trimmed key when it is one of the listed three-letter codes, and "MSC"
        /// otherwise. The comparison is case-sensitive, so " TRF " gives "TRF" while "trf", "" or
        /// "XYZ" give "MSC".
        /// </summary>
        private string GetBuchungsKey(string sKey)
        {
            string sRet = sKey.Trim();
            switch (sRet)
            {
                case "BOE":
                    break;
                case "BRF":
                    break;
                case "CHG":
                    break;
                case "CHK":
                    break;
                case "CLR":
                    break;
                case "CMI":
                    break;
                case "CMN":
                    break;
                case "CMS":
                    break;
                case "CMT":
                    break;
                case "CMZ":
                    break;
                case "COL":
                    break;
                case "COM":
                    break;
                case "DCR":
                    break;
                case "DDT":
                    break;
                case "DIV":
                    break;
                case "EQA":
                    break;
                case "ECK":
                    break;
                case "FEX":
                    break;
                case "INT":
                    break;
                case "LBX":
                    break;
                case "LDP":
                    break;
                case "MSC":
                    break;
                case "RTI":
                    break;
                case "SEC":
                    break;
                case "STO":
                    break;
                case "TCK":
                    break;
                case "TRF":
                    break;
                case "VDA":
                    break;
                default:
                sRet = "MSC";
                    break;
            }
            return sRet;
        }
        /// <summary>
        /// Builds the ":86:" text for the current record as numbered "?nn" subfields and passes it
        /// to FormatField86 for wrapping. "?" is stripped from most values because it starts each
        /// subfield.
        /// </summary>
        private string SetStructuredData(RecordSet rs)
        {
            string sRet = "";
            string[] vwz = new string[14];
            string[] splits = new string[2];
            string sStructured = "";
            int ipos = 0;

            sStructured = rs.GetValue("GVCode");
            // A three-character business code other than "999" is kept; anything else is written
            // as "051".
            if (sStructured.Length == 3 && sStructured != "999") sRet = ":86:" + sStructured; else sRet = ":86:051";

            sStructured = rs.GetValue("Buchungstext").Replace("?", "");
            if (sStructured.Length > 0) sRet += "?00" + sStructured;

            sStructured = rs.GetValue("Primanota").Replace("?", "");
            if (sStructured.Length > 0) sRet += "?10" + sStructured;

            // Purpose text is split on tabs into at most 14 pieces: pieces 0–9 go to ?20–?29 and
            // pieces 10–13 to ?60–?63. Split returns at least one element, so an empty VWZ still
            // writes an empty ?20.
            sStructured = clsGlobal.RewriteVWZ(rs.GetValue("VWZ")).Replace("?", "");
            vwz = sStructured.Split('\t');
            int ilastpos = 0;
            for (int i = 0; i < 14; i++)
            {
                if (vwz.Count() > i)
                {
                    if (i + ipos < 10)
                    {
                        sRet += "?2" + (i + ipos).ToString() + vwz[i];
                        ilastpos = i + ipos;
                    }
                    else
                    {
                        sRet += "?6" + (i - 10).ToString() + vwz[i];
                        ilastpos = i + ipos;
                    }
                }
            }
            // ipos becomes the next free purpose slot. After three VWZ pieces (?20–?22), EREF+
            // goes to ?23, MREF+ to ?24 and CRED+ to ?25, each value cut to 22 characters; slots
            // from 10 on use ?60 onward.
            ipos = ilastpos + 1;

            sStructured = rs.GetValue("EndToEndID").Replace("?","");
            if (sStructured.Length > 0) 
            {
                if (ipos < 10) 
                {
                    if (sStructured.Length > 22) sRet += "?2" + ipos.ToString() + "EREF+" + sStructured.Substring(0, 22);
                    else sRet += "?2" + ipos.ToString() + "EREF+" + sStructured;
                }
                else 
                {
                    if (sStructured.Length > 22) sRet += "?6" + (ipos - 10).ToString() + "EREF+" + sStructured.Substring(0, 22);
                    else sRet += "?6" + (ipos - 10).ToString() + "EREF+" + sStructured;
                }
                ipos++;
            }
            sStructured = rs.GetValue("MandatsRef").Replace("?","");
            if (sStructured.Length > 0)
            {
                if (ipos < 10)
                {
                    if (sStructured.Length > 22) sRet += "?2" + ipos.ToString() + "MREF+" + sStructured.Substring(0, 22); 
                    else sRet += "?2" + ipos.ToString() + "MREF+" + sStructured;
                }
                else
                {
                    if (sStructured.Length > 22) sRet += "?6" + (ipos - 10).ToString() + "MREF+" + sStructured.Substring(0, 22); 
                    else sRet += "?6" + (ipos - 10).ToString() + "MREF+" + sStructured;
                }
               ipos++;
            }
            sStructured = rs.GetValue("GläubigerID");
            if (sStructured.Length > 0)
            {
                if (ipos < 10)
                {
                    if (sStructured.Length > 22) sRet += "?2" + ipos.ToString() + "CRED+" + sStructured.Substring(0, 22); 
                    else sRet += "?2" + ipos.ToString() + "CRED+" + sStructured;
                }
                else
                {
                    if (sStructured.Length > 22) sRet += "?6" + (ipos - 10).ToString() + "CRED+" + sStructured.Substring(0, 22); 
                    else sRet += "?6" + (ipos - 10).ToString() + "CRED+" + sStructured;
                }
                ipos++;
            }
            sStructured = rs.GetValue("BLZ_Konto").Replace("?", "");
            if (sStructured.Length > 0) sRet += "?30" + sStructured;

            sStructured=rs.GetValue("KontoNummer").Replace("?","");
            if (sStructured.Length>0) sRet += "?31" + sStructured;

            sStructured=rs.GetValue("Name").Replace("?","");
            // Without the DB_SPLIT separator, the name is cut to 54 characters and split at 27, so
            // a 40-character name gives 27 characters in ?32 and 13 in ?33. With the separator,
            // the first two parts go to ?32 and ?33, each cut to 27 characters, and further parts
            // are dropped.
            if (sStructured.IndexOf(clsGlobal.DB_SPLIT) < 0)
            {
                if (sStructured.Length > 54) sStructured = sStructured.Substring(0, 54);
                if (sStructured.Length > 27)
                {
                    sRet += "?32" + sStructured.Substring(0, 27);
                    sRet += "?33" + sStructured.Substring(27);
                }
                else
                {
                    sRet += "?32" + sStructured;
                }
            }
            else
            {
                splits = rs.GetValue("Name").Replace("?", "").Split(clsGlobal.DB_SPLIT);
                if (splits.Count() > 0)
                {
                    if (splits[0].Length > 27) splits[0] = splits[0].Substring(0, 27);
                    sRet += "?32" + splits[0];
                }
                if (splits.Count() > 1)
                {
                    if (splits[1].Length > 27) splits[1] = splits[1].Substring(0, 27);
                    sRet += "?33" + splits[1];
                }
            }
            return FormatField86(sRet);
        }
        /// <summary>
        /// Wraps a ":86:" text into at most six chunks of 65 characters after the ":86:" prefix;
        /// text shorter than 65 characters is returned unchanged. Substring throws once fewer than
        /// 65 characters remain, and the catch appends the rest, so the exception is the normal
        /// exit for the last short line. For 100 characters, one chunk is taken from position 4, i
        /// becomes 69, a newline follows, and the remaining 31 characters form the second line.
        /// </summary>
        private string FormatField86(string s86)
        {
            string sTemp = "";
            string sRet = "";
            int i=4, j=0, k=s86.Length, l=0;
            if (k < 65) return s86;
            sRet = ":86:";
            while (j < 6)
            {
                try 
                {
                    sTemp = s86.Substring(i, 65);
                    // When a later chunk ends with ':', it is cut before its last non-colon
                    // character and i advances by the same amount, so the cut characters begin the
                    // next line and no text is lost.
                    if (sTemp[sTemp.Length - 1] == ':' && j > 0) 
                    {
                        l = 64;
                        while (sTemp[l] == ':')
                        {
                            l--;
                        }
                        sTemp = sTemp.Substring(0, l);
                        i += l;
                    }
                    else i += 65;
                    sRet += sTemp;
                    if (k > i) 
                    {
                        // After the sixth line, remaining text is dropped, and a "?" among the
                        // last three characters is removed together with what follows it, so the
                        // output does not end in a partial subfield tag.
                        if (j == 5) 
                        {
                            try 
                            {
                                if (sRet.Substring(sRet.Length - 1) == "?") sRet = sRet.Substring(0, sRet.Length - 1);
                                else if (sRet.Substring(sRet.Length - 2, 1) == "?") sRet = sRet.Substring(0, sRet.Length - 2);
                                else if (sRet.Substring(sRet.Length - 3, 1) == "?") sRet = sRet.Substring(0, sRet.Length - 3);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            sRet += System.Environment.NewLine;
                        }
                    }
                    j++;
                }
                catch 
                 {
                    // The rest is appended as the last line, and a single trailing "?" is removed.
                    sRet += s86.Substring(i);
                    if (sRet.Substring(sRet.Length - 1) == "?") sRet = sRet.Substring(0, sRet.Length - 1);
                    break;
                }
             }
            return sRet;
        }
        public List<MibelixUmsatz> Umsaetze { get { return m_Umsaetze; } }
        /// <summary>
        /// Returns the transaction at ind through getUmsatz; an index outside the list makes the
        /// List indexer throw.
        /// </summary>
        public MibelixUmsatz GetUmsatz(int ind)
        {
            mIndex = ind;
            return getUmsatz;
        }
        /// <summary>
        /// The getter reads at mIndex, while the setter appends value to the list instead of
        /// storing it at mIndex.
        /// </summary>
        private MibelixUmsatz getUmsatz 
        { 
            get { return m_Umsaetze[mIndex]; }
            set { m_Umsaetze.Add(value); }
        }

        public int Count { get { return m_Umsaetze.Count; } }

        private bool Parse(string smt940)
        {
            bool ret = doParse(smt940);
            return ret;
        }
        /// <summary>
        /// Parses one or more messages, each starting at ":20:" and ending at a "-" line, and
        /// builds one MibelixUmsatz per ":61:" entry together with its ":86:" text. Returns false
        /// for input shorter than 5 characters, when no delimiter is found, when a message does not
        /// start with ":20:", or on any exception.
        /// </summary>
        private bool doParse(string smt940)
        {
            MibelixUmsatz clsUmsatz = new MibelixUmsatz();
            MibelixKonto clsKonto = new MibelixKonto();
            int imt940Ver = 1;
            string sLine = "";
            string sTemp = "";
            string sTag = "";
            string sReferenz = "";
            string sBezugsref = "";
            mVon = 0;
            mBis = 0;
            try
            {
                if (smt940.Length < 5) return false;
                m_Delimeter = GetDelimeter(smt940);
                if (m_Delimeter == "") return false;
                // A delimiter at the very start is skipped so that the first line is not empty.
                if (smt940.IndexOf(m_Delimeter) == 0) smt940 = smt940.Substring(m_Delimeter.Length);

                // erste Zeile ist die Tag-Zeile
                sLine = GetLine(smt940);
                // A first line starting with "{1:" is skipped, so the line after it must be the
                // ":20:" line. An empty or too-short line makes the Substring call throw, which
                // the catch turns into false.
                if (sLine.Substring(0, 3) == "{1:") sLine = GetLine(smt940);
                if (sLine.Substring(0, 4) != ":20:") return false;

                while (sLine != "")
                {
                    // GetLine returns null at the end of the text; this flushes the last
                    // transaction and ends parsing with success.
                    if (sLine == null)
                    {
                        AddUmsatz(clsUmsatz, clsKonto, sReferenz, sBezugsref);
                        return true;
                    }
                    if (sLine == "-")
                    {
                        // "-" ends a message; imt940Ver goes back to 1, so the line after it must
                        // be a ":20:" line.
                        imt940Ver = 1;
                        sLine = GetLine(smt940);
                        if (sLine == null)
                        {
                            AddUmsatz(clsUmsatz, clsKonto, sReferenz, sBezugsref);
                            return true;
                        }
                    }

                    sTag = getTag(sLine);
                    if (sTag == sEND)
                    {
                        AddUmsatz(clsUmsatz, clsKonto, sReferenz, sBezugsref);
                        return true;
                    }
                    // imt940Ver counts the lines handled in the current message.
                    if (imt940Ver == 1 && sTag != ":20:") return false;

                    switch (sTag)
                    {
                        case ":20:":
                            // A ":20:" that starts a new message flushes the pending transaction
                            // if it already has an amount, so closing balances read after the last
                            // ":86:" stay on that last transaction.
                            if (clsUmsatz.Betrag.Betrag != null)
                            {
                                AddUmsatz(clsUmsatz, clsKonto, sReferenz, sBezugsref);
                                clsUmsatz = new MibelixUmsatz();
                            }
                            sReferenz = sLine.Substring(4);
                            break;
                        case ":21:":
                            sBezugsref = sLine.Substring(4);
                            break;
                        // The account from ":25:" is used for every transaction flushed until the
                        // next ":25:".
                        case ":25:":
                            clsKonto = new MibelixKonto();
                            clsKonto = getKonto(sLine);
                            break;
                        // Sets the statement and page fields that AddUmsatz copies onto later
                        // transactions.
                        case ":28C:":
                            getAuszugData(clsUmsatz, sLine);
                            break;
                        // Balances are stored on the transaction being built, so an opening
                        // balance lands on the statement's first transaction and closing balances
                        // on its last. The M variants are marked as intermediate through the third
                        // argument.
                        case ":60F:":
                            clsUmsatz.SaldoVor = getSaldo(sLine, 5);
                            break;
                        case ":60M:":
                            clsUmsatz.SaldoVor = getSaldo(sLine, 5, true);
                            break;
                        case ":61:":
                            // ":61:" lines can wrap. The rest is read up to the next ":86:" or
                            // ":61:", and that line is handed back through sTemp so it becomes the
                            // next line processed.
                            sLine += GetRestLines(smt940, ref sTemp, ":86:",true);
                            SetUmsatzData(clsUmsatz, sLine);
                            sLine = sTemp;
                            break;
                        case ":62F:":
                            clsUmsatz.SaldoSchluss = getSaldo(sLine, 5);
                            break;
                        case ":62M:":
                            clsUmsatz.SaldoNach = getSaldo(sLine, 5, true);
                            break;
                        case ":64:":
                            // ":64:" and ":65:" have four-character tags, so their data starts at
                            // position 4.
                            clsUmsatz.SaldoValuta = getSaldo(sLine, 4);
                            break;
                        case ":65:":
                            clsUmsatz.SaldoValutaZukunft = getSaldo(sLine, 4);
                            break;
                        case ":86:":
                            // Characters 4–6 hold the business code. "999" marks free text, read
                            // up to the "-" marker, a ":61:" or a closing balance, and cut into
                            // 27-character pieces. Other codes are parsed as "?"-separated
                            // subfields read up to the next ":61:" or closing balance.
                            clsUmsatz.GVCode = sLine.Substring(4,3);
                            if (clsUmsatz.GVCode == "999")
                            {
                                sLine += GetRestLines(smt940, ref sTemp, "-", true);
                                getUnstructuredData(clsUmsatz, sLine);
                                sLine = sTemp;
                            }
                            else
                            {
                                sLine += GetRestLines(smt940,ref sTemp, ":61:",false);
                                getStructuredData(clsUmsatz, sLine);
                                sLine = sTemp;
                            }
                            break;
                    }
                    imt940Ver++;

                    // After ":61:" and ":86:", sLine already holds the line that stopped
                    // GetRestLines, so no new line is read. If that line is another ":61:", the
                    // current transaction is complete and is flushed before a new one starts.
                    if (sTag == ":61:" || sTag == ":86:") 
                        {
                            if (getTag(sLine) == ":61:")
                            {
                                AddUmsatz(clsUmsatz, clsKonto, sReferenz, sBezugsref);
                                clsUmsatz = new MibelixUmsatz();
                            }
                        }
                    else sLine = GetLine(smt940); // lese das nächste "Tag" als Zeile

                }
            }
            catch 
            {
                // Any exception, such as a line too short for a Substring, ends parsing with
                // false.
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns the text from mVon to the next delimiter and moves mVon past it; the last line
        /// runs to the end, and an empty result comes back as null. For "ab\r\ncd", the first call
        /// returns "ab" with mVon 4, the second "cd" with mVon 6, and the third null.
        /// </summary>
        private string GetLine(string s)
        {
            string sLine = "";
            mBis = s.IndexOf(m_Delimeter, mVon);
            // A delimiter right at mVon means an empty line: the search restarts one character
            // later and mVon skips the delimiter, so the empty line is not returned.
            if (mVon == mBis)
            {
                mBis = s.IndexOf(m_Delimeter, mVon+1);
                mVon += m_Delimeter.Length;
            }
            if (mBis > 0)
            {
                sLine = s.Substring(mVon, mBis - mVon);
                mVon = mBis + 2;
            }
            else 
            {
                sLine = s.Substring(mVon);
                mVon += sLine.Length;
            }
            if (sLine.Length == 0) return null; else return sLine;
        }
        /// <summary>
        /// Collects continuation lines until a line starting with sTag or a closing balance tag.
        /// The line that stops the loop is passed back through sTemp so the caller can process it
        /// next. Lines of up to three characters are appended unless they are the "-" end marker,
        /// because no other tag can fit in them.
        /// </summary>
        private string GetRestLines(string smt940, ref string sTemp, string sTag, bool bLast)
        {
            string sLine = "";
            string sRight = "";
            bool bNext = false;
            while (true)
            {
                sTemp = GetLine(smt940);
                // Continuation lines are joined without any separator. If the text ends before a
                // stopping line, GetLine returns null and sTemp.Length throws, which doParse turns
                // into false.
                if (sTemp.Length > 3) 
                { 
                    sRight = sTemp.Substring(0, 4);
                    // With bLast set, a new ":61:" line also stops collection, in addition to sTag
                    // and the closing balance tags.
                    if (bLast) bNext = (sRight == sTag || sRight == ":61:" || sRight == ":62F" || sRight == ":62M");
                    else bNext = (sRight == sTag || sRight == ":62F" || sRight == ":62M");
                    if (bNext) break;
                    sLine += sTemp;
                }
                else if (getTag(sTemp) == sEND) break;
                else sLine += sTemp;
            }
            return sLine;
        }
        /// <summary>
        /// Returns the tag at the start of a line: four characters when the fourth is ':', as in
        /// ":20:", otherwise five, as in ":28C:" or ":60F:". Lines too short give "", and a line
        /// that is "-" after trimming gives sEND.
        /// </summary>
        private string getTag(string sLine)
        {
            string sTag="";
            if (sLine.Trim() == "-") return sEND;
            if (sLine.Length < 4) return "";
            if (sLine.Substring(3, 1) == ":")
            {
                sTag = sLine.Substring(0, 4);
            }
            else 
            {
                if (sLine.Length < 5) return "";
                sTag = sLine.Substring(0, 5);
            }
            return sTag;
        }
        /// <summary>
        /// Prefers CRLF, then "@@". Otherwise, when characters 4 and 5 are equal, those two
        /// characters become the delimiter, on the assumption that a ":20:" tag comes first. An
        /// empty result makes doParse fail.
        /// </summary>
        private string GetDelimeter(string smt940)
        {
            if (smt940.IndexOf("\r\n") > -1) return "\r\n";
            if (smt940.IndexOf("@@") > -1) return "@@";
            if (smt940.Substring(4, 1) == smt940.Substring(5, 1)) return smt940.Substring(4, 2);
            return "";
        }
        /// <summary>
        /// Without "/", a line shorter than 26 characters holds an account number and a longer one
        /// an IBAN. With "/", the text before it is the bank code, and a non-digit last character
        /// means the last three characters are a currency: ":25:12345678/0123456789EUR" gives
        /// "12345678", "0123456789" and "EUR".
        /// </summary>
        private MibelixKonto getKonto(string sLine)
        {
            MibelixKonto clsKonto = new MibelixKonto();
            int iPos = sLine.IndexOf("/");
            if (iPos < 0)
            {
                if (sLine.Length < 26) clsKonto.Nummer = sLine.Substring(4); else clsKonto.IBAN = sLine.Substring(4);
            }
            else
            {
                clsKonto.BLZ = sLine.Substring(4, iPos - 4);
                if (clsGlobal.isNumeric(sLine.Substring(sLine.Length - 1))) clsKonto.Nummer = sLine.Substring(iPos + 1);
                else
                {
                    clsKonto.Nummer = sLine.Substring(iPos + 1, sLine.Length - iPos - 4);
                    clsKonto.Waehrung = sLine.Substring(sLine.Length - 3);
                }
            }
            return clsKonto;
        }
        /// <summary>
        /// Reads the text after ":28C:": "0" resets both numbers, "12/3" gives statement 12 and
        /// page 3, and "12" gives statement 12 with page 0. Non-numeric text, or a statement above
        /// 32767 without "/", makes Convert throw, so doParse returns false.
        /// </summary>
        private void getAuszugData(MibelixUmsatz ums, string sLine)
        {
            if (sLine.Substring(5) == "0")
            {
                mAuszugNr = 0;
                mSeitenNr = 0;
            }
            else
            {
                int iPos = sLine.IndexOf("/");
                if (iPos > 0)
                {
                    mAuszugNr = Convert.ToInt32(sLine.Substring(5, iPos - 5));
                    mSeitenNr = Convert.ToInt32(sLine.Substring(iPos + 1));
                }
                else
                {
                    mAuszugNr = Convert.ToInt16(sLine.Substring(5));
                    mSeitenNr = 0;
                }
            }
        }
        /// <summary>
        /// Reads a balance laid out as a D/C mark, a YYMMDD date, a three-letter currency and the
        /// amount, starting at pos. For ":60F:C" + YYMMDD + "EUR1234,56" with pos 5, the mark is
        /// "C", Read2NextAlpha takes the six date digits, the currency comes from pos + 7 and
        /// "1234,56" from pos + 10; a "D" mark prefixes "-".
        /// </summary>
        private MibelixSaldo getSaldo(string sLine, int pos, bool bZwischensaldo = false)
        {
            MibelixSaldo clsSaldo = new MibelixSaldo();
            mPos = pos;
            clsSaldo.Kennung = sLine.Substring(mPos++, 1);
            clsSaldo.Datum = clsGlobal.Date2HBCI(Read2NextAlpha(sLine), "YYMMDD", "");
            clsSaldo.Waehrung = sLine.Substring(pos + 1 + 6, 3);
            clsSaldo.Betrag = sLine.Substring(pos + 10);
            if (clsSaldo.Kennung == "D") clsSaldo.Betrag = "-" + clsSaldo.Betrag;
            clsSaldo.Zwischensaldo = bZwischensaldo;
            return clsSaldo;
        }
        /// <summary>
        /// All transactions flushed after one ":25:" share the same MibelixKonto instance.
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
        /// Parses a ":61:" line, including any continuation lines joined to it, by walking mPos
        /// forward from position 10.
        /// </summary>
        private void SetUmsatzData(MibelixUmsatz ums, string sLine)
        {
            mPos = 10;
            int iPos = 0;
            MibelixSaldo clsBetrag = new MibelixSaldo();
            ums.Wertstellungsdatum = clsGlobal.Date2HBCI(sLine.Substring(4, 6), "YYMMDD", "");
            // A digit after the six-digit value date starts an optional MMDD booking date, which
            // takes its year from the value date; otherwise the booking date equals the value
            // date.
            if (clsGlobal.isNumeric(sLine.Substring(10, 1)))
            {
                ums.Buchungsdatum = clsGlobal.Date2HBCI(sLine.Substring(10, 4), "MMDD", ums.Wertstellungsdatum.Substring(0, 4));
                mPos = 14;
            }
            else ums.Buchungsdatum = ums.Wertstellungsdatum;
            int iBuchMonat = Convert.ToInt16(ums.Buchungsdatum.Substring(4, 2));
            int iWertMonat = Convert.ToInt16(ums.Wertstellungsdatum.Substring(4, 2));
            int iJahr = 0;
            // Corrects the year across a year boundary: a January or February booking date with a
            // December value date moves to the next year, and a December booking date with a
            // January or February value date moves to the previous year.
            if (iBuchMonat < 3 && iWertMonat == 12)
            {
                iJahr = Convert.ToInt16(ums.Wertstellungsdatum.Substring(0, 4)) + 1;
                ums.Buchungsdatum = iJahr.ToString() + ums.Buchungsdatum.Substring(4, 4);
            }
            else if (iBuchMonat == 12 && iWertMonat < 3)
            {
                iJahr = Convert.ToInt16(ums.Wertstellungsdatum.Substring(0, 4)) - 1;
                ums.Buchungsdatum = iJahr.ToString() + ums.Buchungsdatum.Substring(4, 4);
            }
            // The letters before the amount form the mark, such as "C", "D" or "RD". A two-letter
            // mark with "R" in either position keeps only the other letter, so "RD" becomes "D"
            // and the amount becomes negative.
            clsBetrag.Kennung = Read2NextNummeric(sLine);
            if (clsBetrag.Kennung.Length == 2)
            {
                if (clsBetrag.Kennung[0] == 'R') clsBetrag.Kennung = clsBetrag.Kennung.Substring(1);
                else if (clsBetrag.Kennung[1] == 'R') clsBetrag.Kennung = clsBetrag.Kennung.Substring(0, 1);
            }
            // For "...C123,45NTRFNONREF//BANK", the amount is "123,45", "N" goes to Konstant,
            // "TRF" to Buchungskey, "NONREF" to Ref and "BANK" to BankRef. Without "//", the whole
            // rest becomes Ref.
            clsBetrag.Betrag = GetBetrag(sLine);
            if (clsBetrag.Kennung == "D") clsBetrag.Betrag = "-" + clsBetrag.Betrag;
            clsBetrag.Konstant = sLine.Substring(mPos++, 1);
            ums.Betrag = clsBetrag;
            ums.Buchungskey = sLine.Substring(mPos, 3);
            mPos += 3;
            iPos = sLine.IndexOf("//");
            if (iPos < 0)
            {
                ums.Ref = sLine.Substring(mPos);
            }
            else
            {
                ums.Ref = sLine.Substring(mPos, iPos - mPos);
                ums.BankRef = sLine.Substring(iPos + 2);
            }
        }
        /// <summary>
        /// Stores each "?nn" subfield of a structured ":86:" text by its two-digit key; unknown
        /// keys are skipped and texts under 8 characters ignored. For ":86:166?00TEXT?20ABC", key
        /// 00 sets Buchungstext to "TEXT" and key 20 adds "ABC" to PurposeText.
        /// </summary>
        private void getStructuredData(MibelixUmsatz ums, string sLine)
        {
            if (sLine.Length < 8) return;
            string sDelim = "";
            string sKey = "";
            string sValue = "";
            bool bNext = true;
            int iEnd = 0;
            int iPos = sLine.IndexOf("?");
            // "?" is the delimiter when it appears at positions 1–8; otherwise the line's first
            // character is used.
            if (iPos > 0 && iPos < 9) sDelim = "?"; else sDelim = sLine.Substring(0, 1);
            while (bNext)
            {
                iPos++;
                sKey = sLine.Substring(iPos, 2);
                // A key that is not two digits is skipped by searching forward for the next "?"
                // that is followed by two digits.
                if (!clsGlobal.isNumeric(sKey.Substring(0, 2)))
                {
                    for (int i = iPos; i < sLine.Length; i++)
                    {
                        if (sLine[i] == '?')
                        {
                            if (clsGlobal.isNumeric(sLine.Substring(i + 1, 2)))
                            {
                                iPos = i + 1;
                                sKey = sLine.Substring(iPos, 2);
                                break;
                            }
                        }
                    }
                }
                // The value runs to the next delimiter or to the end of the text.
                iEnd = sLine.IndexOf(sDelim, iPos);
                if (iEnd < 0) iEnd = sLine.Length;
                try
                {
                    sValue = sLine.Substring(iPos + 2, iEnd - iPos - 2);
                    switch (sKey)
                    {
                        case "00":
                            ums.Buchungstext = sValue;
                            break;
                        case "10":
                            ums.Primanota = sValue;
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
                        case "29":
                            ums.PurposeText.Add(clsGlobal.decodeChars(sValue));
                            break;
                        case "30":
                            ums.GegenKonto.BLZ = sValue;
                            break;
                        case "31":
                            ums.GegenKonto.Nummer = sValue;
                            break;
                        case "32":
                        case "33":
                            ums.Recipient.Add(clsGlobal.decodeChars(sValue));
                            break;
                        case "34":
                            ums.Key = sValue;
                            break;
                        case "60":
                        case "61":
                        case "62":
                        case "63":
                            ums.PurposeText.Add(clsGlobal.decodeChars(sValue));
                            break;
                    }
                    iPos = iEnd;
                    if (iEnd == sLine.Length) bNext = false;
                }
                catch
                {
                    // If any Substring fails, the whole text without ":86:" becomes a single
                    // purpose line and the loop ends.
                    sLine = sLine.Replace(":86:", "");
                    ums.PurposeText.Add(clsGlobal.decodeChars(sLine));
                    bNext = false;
                }
            }
            clsGlobal.CheckSEPAVWZ(ums);
        }
        /// <summary>
        /// Removes a leading ":86:999" and splits the rest into 27-character purpose lines: 60
        /// characters give pieces of 27, 27 and 6, and a length that is a multiple of 27 ends with
        /// an empty piece.
        /// </summary>
        private void getUnstructuredData(MibelixUmsatz ums, string sLine)
        {
            if (sLine.Substring(0, 7) == ":86:999") sLine = sLine.Substring(7);
            string sPart = "";
            int iCount = sLine.Length / 27 + 1;
            for (int i = 0; i < iCount; i++)
            {
                if (i == iCount - 1) sPart = sLine.Substring(i * 27, sLine.Length - i * 27);
                else sPart = sLine.Substring(i * 27, 27);
                ums.PurposeText.Add(sPart);
            }
        }
        /// <summary>
        /// Reads the digits at mPos, appends ",", skips one separator character and reads the
        /// decimal digits, leaving mPos on the next character. "123,45N" gives "123,45" and "100,N"
        /// gives "100,".
        /// </summary>
        private string GetBetrag(string sLine)
        {
            string sRet = "";
            int i = 0;
            for (int j = 0; j < 2; j++)
            {
                for (i = mPos; i < sLine.Length; i++)
                {
                    if (clsGlobal.isNumeric(sLine.Substring(i, 1))) sRet += sLine.Substring(i, 1);
                    else break;
                }
                if (j == 0)
                {
                    sRet += ",";
                    mPos = i + 1;
                }
                else mPos = i;
            }
            return sRet;
        }
        /// <summary>
        /// Collects digits from mPos up to the first non-digit and leaves mPos on that character.
        /// </summary>
        private string Read2NextAlpha(string sLine)
        {
            string sRet = "";
            int i = 0;
            for (i = mPos; i < sLine.Length; i++)
            {
                if (clsGlobal.isNumeric(sLine.Substring(i, 1))) sRet += sLine.Substring(i, 1);
                else break;
            }
            mPos = i;
            return sRet;
        }
        /// <summary>
        /// Collects non-digits from mPos up to the first digit and leaves mPos on that digit.
        /// </summary>
        private string Read2NextNummeric(string sLine)
        {
            string sRet = "";
            int i = 0;
            for (i = mPos; i < sLine.Length; i++)
            {
                if (!clsGlobal.isNumeric(sLine.Substring(i, 1))) sRet += sLine.Substring(i, 1);
                else break;
            }
            mPos = i;
            return sRet;
        }
    }
}
