/*
 * Reads bank statements, recipient lists, mandates, categories, payment orders, open items and TAN
 * lists from files into shared Global lists for a later import step. Each public Parse* entry
 * stores the file name and dispatches on Global.gFormat to a format reader. The CSV readers first
 * locate the header row, then let CheckCSV detect the delimiter and map header names to column
 * indexes in Global.gCSVFields. After that they split each data row with SplittLine and copy the
 * mapped columns into model objects. QIF and OFX are read line by line by their leading codes or
 * tags, while MT940, CAMT, DTAZV and SEPA XML text is handed whole to separate parsers. Static
 * fields (bZuord, mHeader, mbLF, mbCheckBetragType, mLaufNr) carry state between header detection,
 * mapping and row reading, so CheckCSV must run before the row readers; progress text accumulates
 * in Global.gsResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Db;
using System.Text.RegularExpressions;
using Mibelix.Banco.Sepa;
using Mibelix.Banco.Option;
using Microsoft.Win32;

namespace Mibelix.Banco.Import
{
    public static class Import
    {
        /// <summary>
        /// When set, CheckCSV loads the header name lists from the configuration file and maps
        /// header columns to field indexes. When clear, CheckCSV only checks the delimiter and
        /// Global.gCSVFields keeps whatever mapping it already holds.
        /// </summary>
        public static bool mbAllocateFields { get; set; }

        /// <summary>
        /// True after the last CSV check could not map the columns that the current import mode
        /// needs and opened the manual field-assignment page instead. The Parse* entries then skip
        /// their count message, because no rows were read.
        /// </summary>
        public static bool Zuordnung
        {
            get { return bZuord; }
        }

        /// <summary>
        /// Entry point for transaction files. It switches the multi-line joining of ReadLine back
        /// on (header detection may turn it off again), forces the balance option on and starts an
        /// empty gUms, then runs the reader chosen by Global.gFormat. Formats missing from the
        /// switch leave rv false. On success without pending manual mapping it removes repeated
        /// closing balances and converts DEM amounts before reporting the count.
        /// </summary>
        public static bool ParseUms(string sFile)
        {
            mbLF = true;
            mFile = sFile;
            bool rv = false;
            Global.gOptions.Saldo = true;
            Global.gUms = new List<MibelixUmsatz>();
            switch (Global.gFormat)
            {
                case Global.eFormat.CSV: rv = ParseUmsCSV(sFile);
                    break;

                case Global.eFormat.QIF: rv = ParseUmsQIF(sFile);
                    break;

                case Global.eFormat.OFX: rv = ParseUmsOFX(sFile);
                    break;

                case Global.eFormat.MT940: rv = ParseUmsMT940(sFile);
                    break;

                case Global.eFormat.CAMT: rv = ParseUmsCAMT(sFile);
                    break;

            }
            // The count is logged whether or not the reader succeeded, so a failed parse shows 0
            // here.
            Global.gsResult = Global.gsResult + Environment.NewLine + "ParseUms Count " + Global.gUms.Count.ToString();

            // When bZuord is set, ParseUmsCSV returned true only because the assignment page was
            // opened and no rows were read, so the balance and currency steps are skipped. Every
            // reader here returns true only with at least one entry in gUms, so CheckUmsSaldo can
            // safely read gUms[0].
            if (rv && !bZuord) 
            {
                CheckUmsSaldo();
                Global.gsResult = Global.gsResult + Environment.NewLine + "CheckUmsSaldo Count " + Global.gUms.Count.ToString();

                string sWaehr = "";
                // CheckUmsWaehrung converts in place and relabels each converted entry as EUR, so
                // a second call would find nothing left to convert.
                if (CheckUmsWaehrung()) sWaehr = Environment.NewLine + Environment.NewLine + "DEM-Beträge wurden in EUR-Beträge umgerechnet.";
                
                // In screenscraping mode no dialog may block, so the count goes to gsResult
                // instead. The "no transactions" box below is suppressed in that mode for the same
                // reason.
                if (Global.gImport != Global.eImport.Screenscraping) MessageBox.Show("Es wurden " + Global.gUms.Count().ToString() + " Umsatzzeilen gefunden.", Global.gName); 
                else Global.gsResult = Global.gsResult + Environment.NewLine + "Es wurden " + Global.gUms.Count().ToString() + " Umsatzzeilen gefunden";
            }
            else if (!rv && Global.gImport != Global.eImport.Screenscraping) MessageBox.Show("Es wurden keine Umsätze gefunden!", Global.gName);

            return rv;
        }

        /// <summary>
        /// Steps in order: GetCSVHeaderLine positions the reader after the header row and sets
        /// mHeader, mbLF and mbCheckBetragType; CheckCSV finds the delimiter and maps the columns;
        /// AddUmsaetze reads the rows. The result is true only if at least one row was accepted, or
        /// if manual mapping is pending.
        /// </summary>
        private static bool ParseUmsCSV(string sFile)
        {
            Global.gsResult = "Ums parsen";

            using (StreamReader sr = GetStreamReader(sFile))
            {
                // GetStreamReader has already shown a message when the file could not be opened.
                if (sr == null) return false;
                Global.gsResult = Global.gsResult + Environment.NewLine + "Header ermitteln";
                // The euro sign is replaced before any matching, so a header such as "Betrag (€)"
                // is compared against the name lists as "Betrag (EUR)".
                string sLine = GetCSVHeaderLine(sr).Replace("€", "EUR");
                Global.gsResult = Global.gsResult + Environment.NewLine + "Header: " + sLine;

                // An empty header line ends the import before delimiter detection, because
                // FindDelimeter would have nothing to work on.
                if (sLine.Length < 1) return false;

                if (!CheckCSV(sLine, sr)) return false;

                // Mapping is pending on the assignment page, so no rows are read. Returning true
                // keeps ParseUms from showing the "no transactions" message.
                if (bZuord) return true;

                // AddUmsaetze also clears this list, so it holds only rows from this pass.
                Global.gUms = new List<MibelixUmsatz>();

                Global.gsResult = Global.gsResult + Environment.NewLine + "Umsätze lesen";

                // With mHeader set, the reader is rewound, so AddUmsaetze starts at the header row
                // itself. That row goes through AddUmsatz like any data row and is kept only if it
                // passes the booking-date check and yields an amount. For recognised layouts the
                // reader stays right after the header row.
                if (mHeader)
                {
                    // DiscardBufferedData must come before the seek. Without it the reader would
                    // keep returning characters it had already buffered from the old position.
                    sr.DiscardBufferedData();
                    sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                    sr.BaseStream.Position = 0;
                }

                AddUmsaetze(sr);                
            }
            return Global.gUms.Count > 0;
        }

        /// <summary>
        /// Reads the first 15 lines (missing lines become "", so the index checks below cannot fail
        /// at end of file) and compares fixed marker texts at fixed line positions to recognise
        /// export layouts that put preamble lines before the header. It picks the 1-based number of
        /// the header line, with 1 and mHeader set for unknown layouts. It then rewinds, reads that
        /// many lines and returns the last one, leaving the reader just after the header.
        /// </summary>
        private static string GetCSVHeaderLine(StreamReader sr)
        {
            string[] sLine = new string[15];
            int iHeaderLine = 0;
            // Both flags are reset on every call, so a layout recognised in an earlier import does
            // not affect this file.
            mHeader = false;
            mbCheckBetragType = false;
            // When this loop ends iHeaderLine is 15; every branch of the chain below overwrites
            // it.
            for(iHeaderLine = 0; iHeaderLine < 15 ; iHeaderLine++)
            {
                if (!sr.EndOfStream)
                {
                    sLine[iHeaderLine] = sr.ReadLine();
                    Global.gsResult = Global.gsResult + Environment.NewLine + sLine[iHeaderLine];
                }
                else sLine[iHeaderLine] = "";
            }

            if (sLine[0].IndexOf("Kontoinhaber") > -1 && sLine[2].IndexOf("Plus Konto online") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kontoinhaber") > -1 && sLine[2].IndexOf("Girokonto Nr.") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kontoinhaber") > -1 && sLine[2].IndexOf("Festgeld Nr.") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kontoinhaber") > -1 && sLine[2].IndexOf("Plus Sparbrief Nr") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kontoinhaber") > -1 && sLine[2].IndexOf("Direkt-Sparplan Nr") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kontoinhaber") > -1 && sLine[2].IndexOf("Sparkonto Nr") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kontoinhaber") > -1 && sLine[2].IndexOf("Volkswagen VISA Card") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kontoinhaber") > -1 && sLine[2].IndexOf("Audi VISA Card") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kreditkarte:") > -1 && sLine[0].IndexOf("******") > -1)
            {
                if (sLine[2].IndexOf("seit der letzten Abrechnung") > -1) iHeaderLine = 7;
                else iHeaderLine = 8;
            }
            else if (sLine[1].IndexOf("Umsätze Girokonto") > -1 && sLine[2].IndexOf("Neuer Kontostand") > -1) iHeaderLine = 5;
            else if (sLine[2].IndexOf("Umsätze Tagesgeld PLUS-Konto") > -1) iHeaderLine = 6;
            else if (sLine[0].IndexOf("Umsätze Top-Zinskonto") > -1 && sLine[2].IndexOf("Letzter Kontostand") > -1) iHeaderLine = 5;
            else if (sLine[0].IndexOf("Umsatzanzeige vom") > -1) iHeaderLine = 7;
            else if (sLine[0].IndexOf("Kontoumsätze netbank") > -1) iHeaderLine = 11;
            else if (sLine[2].IndexOf("Kontonummer:") > -1 && sLine[3].IndexOf("Kontowährung:") > -1) iHeaderLine = 10;
            else if (sLine[0].IndexOf("Umsatzauskunft - gebuchte Umsätze") > -1) iHeaderLine = 9;
            else if (sLine[0].IndexOf("Umsatzauskunft - Sparkonto") > -1) iHeaderLine = 8;
            else if (sLine[0].IndexOf("Umsatzauskunft - Tagesgeldkonto") > -1) iHeaderLine = 8;
            else if (sLine[0].IndexOf("Umsätze persönliches Konto") > -1) iHeaderLine = 5;
            else if (sLine[0].IndexOf("Kartennummer(n)") > -1 && sLine[1].IndexOf("Servicekartennummer(n)") > -1)
            {
                // This layout switches off multi-line joining in ReadLine. Each physical line is
                // then one row, even when it has fewer delimiters than the header.
                mbLF = false;
                iHeaderLine = 4;
            }
            else if (sLine[0].IndexOf("Kreditkarte:") > -1 && sLine[2].IndexOf("Zeitraum:") > -1 && sLine[3].IndexOf("Saldo:") > -1 && sLine[4].IndexOf("Datum:") > -1)
            {
                iHeaderLine = 7;
            }
            else if (sLine[1].IndexOf("Transaktionsansicht") > -1 && sLine[3].IndexOf("Kontonummer") > -1 && sLine[5].IndexOf("Kontoname") > -1 && sLine[6].IndexOf("Kontotyp") > -1)
            {
                // In this layout the sign of an amount comes from a separate type column.
                // GetBetrag negates the amount of rows whose type is "LASTSCHRIFT" while this flag
                // is set.
                mbCheckBetragType = true;
                iHeaderLine = 13;
            }
            else if (sLine[0].IndexOf("Kontoauszug bis") > -1) iHeaderLine = 12;
            else if (sLine[0].IndexOf("Kontodetails anzeigen") > -1 && sLine[2].IndexOf("Produkt ID") > -1) iHeaderLine = 11;
            else if (sLine[1].IndexOf("Kontodetails anzeigen") > -1 && sLine[3].IndexOf("Produkt ID") > -1) iHeaderLine = 12;
            else if (sLine[0].IndexOf("Kontonummer:;") > -1 && sLine[4].IndexOf("Kontostand vom") > -1) iHeaderLine = 7;
            else
            {
                // Fallback for unknown files: the first line is the header, and mHeader tells
                // ParseUmsCSV to rewind before reading rows.
                mHeader = true;
                iHeaderLine = 1;
            }

            sr.DiscardBufferedData();
            sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            sr.BaseStream.Position = 0;

            string sHeaderLine = "";
            for(int i = 0; i < iHeaderLine; i++) sHeaderLine = sr.ReadLine(); 
            return sHeaderLine;
        }

        /// <summary>
        /// Reads QIF records into gUms. It also starts a fresh category list, which AddQIFKat fills
        /// if the file contains a category section. Only the first entry's Konto.ID is set to the
        /// account chosen in the import form.
        /// </summary>
        private static bool ParseUmsQIF(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;
                Global.gUms = new List<MibelixUmsatz>();
                Global.gKategorie = new List<MibelixKategorieDaten>();

                AddUmsaetzeQIF(sr);
            }

            if (Global.gUms.Count() > 0)
                Global.gUms[0].Konto.ID = Global.gfrmImport.k.GetKontoID("", "");

            return Global.gUms.Count() > 0;
        }

        /// <summary>
        /// Detects the delimiter in the header line; a single space from FindDelimeter means
        /// detection failed and the check returns false. With mbAllocateFields set, it loads the
        /// header name lists and maps the columns. If the required columns are missing it opens the
        /// field page, sets bZuord and still returns true, so callers stop without reading rows and
        /// without an error.
        /// </summary>
        private static bool CheckCSV(string sLine, StreamReader sr)
        {
            // Reset on every check, so a pending mapping from an earlier file does not suppress
            // this file's messages.
            bZuord = false;
            string tr = Global.FindDelimeter(sLine);

            if (tr == " ")
            {
                if (Global.gImport == Global.eImport.Screenscraping)
                {
                    MessageBox.Show("CSV Import nicht möglich: Trennzeichen", Global.gName);
                    Global.gsResult = Global.gsResult + Environment.NewLine + "Das Trennzeichen konnte nicht ermittelt werden";
                    // In screenscraping mode the first 15 raw lines are appended to gsResult for
                    // diagnosis. Read errors there are swallowed because the method returns false
                    // anyway.
                    try
                    {
                        sr.DiscardBufferedData();
                        sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                        sr.BaseStream.Position = 0;
                        for (int i = 0; i < 15; i++)
                            Global.gsResult = Global.gsResult + Environment.NewLine + sr.ReadLine();
                    }
                    catch { }
                }
                else
                {
                    MessageBox.Show("Das Trennzeichen konnte nicht ermittelt werden", Global.gName);
                    Global.gsResult = Global.gsResult + Environment.NewLine + "Das Trennzeichen konnte nicht ermittelt werden";
                }
                return false;
            }

            Global.gsResult = Global.gsResult + Environment.NewLine + "Trennzeichen <" + tr + ">";

            if (mbAllocateFields)
            {
                // Without the configuration file there are no header name lists to compare
                // against, so the import stops here.
                if (!Global.LoadHeadersFromConfig())
                {
                    if (Global.gImport == Global.eImport.Screenscraping)
                        MessageBox.Show("CSV Import nicht möglich: Konfigurationsdatei", Global.gName);
                    else MessageBox.Show("Konnte CSV-Konfigurationsdatei nicht öffnen", Global.gName);
                    Global.gsResult = Global.gsResult + Environment.NewLine + "Konnte CSV-Konfigurationsdatei nicht öffnen";
                    return false;
                }

                if (!AllocateCSVFields(sLine, tr))
                {
                    // InsertField(true) adds the manual assignment page. bZuord then makes
                    // ParseUms and the other Parse* entries return right after this check and skip
                    // their count dialog.
                    Global.gfrmImport.InsertField(true);
                    bZuord = true;

                    if (Global.gImport == Global.eImport.Screenscraping)
                        MessageBox.Show("CSV Import nicht möglich: Felder", Global.gName);
                    else MessageBox.Show("Konnte CSV-Felder nicht zuweisen", Global.gName);
                    Global.gsResult = Global.gsResult + Environment.NewLine + "Konnte CSV-Felder nicht zuweisen";

                    // This returns true rather than false so that callers take their "return true
                    // when bZuord" path and end the parse as pending, not as failed.
                    return true;
                }

                // Automatic mapping succeeded, so the manual field page is removed and the profile
                // option is turned off.
                Global.gfrmImport.RemovePage("Felder");
                Global.gOptions.Profil = false;
                Global.gsResult = Global.gsResult + Environment.NewLine + "CSV-Felder zugewiesen";
            }
            return true;
        }

        /// <summary>
        /// Clears the field map and column count, then splits the upper-cased header with quotes
        /// removed. SplittLine is called with counting on, so gAnzahlCSVFields ends up as the
        /// header's column count. For each non-empty name it stores the column index in the field
        /// whose name list contains it; a later column of the same kind overwrites an earlier one.
        /// Finally it checks that the columns the current Global.gImport mode needs were found.
        /// </summary>
        private static bool AllocateCSVFields(string sLine, string sTrenn)
        {
            bool rv = false;
            int iCount = 0;

            Global.gCSVFields.Clear();
            Global.gAnzahlCSVFields = 0;
            string[] sFields = SplittLine(sLine.ToUpper().Replace("\"", ""), true);

            for (iCount = 0; iCount < sFields.Count(); iCount++)
            {
                // SplittLine writes "" into the slot after the last field and leaves the rest of
                // its array null, so the first null marks the end of the header.
                if (sFields[iCount] == null) break;
                
                sFields[iCount] = sFields[iCount].Trim();

                if (iCount < 1 && sFields.Count() > 0)
                {
                    if (sFields[iCount].Length > 0)
                    {
                        if (sFields[iCount][0] > 127)
                        {
                            string sTemp = "";
                            for (int j = 0; j < sFields[iCount].Length; j++)
                            {
                                if (sFields[iCount][j] > 127) continue;
                                sTemp += sFields[iCount][j].ToString();
                            }
                            sFields[iCount] = sTemp;
                        }
                    }
                }
        
                // An empty column name keeps its index position but maps to no field.
                if(sFields[iCount] == "") continue;

                // The BLZ test is separate from the chain below. A name listed both as BLZ and as
                // another field therefore sets both indexes.
                if (Global.sBLZ.Contains(sFields[iCount]))
                {
                    Global.gCSVFields.BLZ = iCount; 
                }

                // A name recognised as BIC is not tested against any later list. Every other name
                // goes on to the account test and the long else-if chain.
                if (Global.sBIC.Contains(sFields[iCount]))
                {
                    Global.gCSVFields.BIC = iCount;
                }
                else
                {
                    // The account number test is also separate, so a name that is in the account
                    // list can still match the IBAN or a later list as well.
                    if (Global.sKtoNr.Contains(sFields[iCount]))
                    { 
                        Global.gCSVFields.Konto = iCount;
                    }

                    if (Global.sIBAN.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.IBAN = iCount;
                    }
                    else if (Global.sBetrag.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Betrag = iCount;
                    }
                    else if (Global.sBetrag_Typ.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Betrag_Typ = iCount;
                    }
                    else if (Global.sHaben.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Haben = iCount;
                    }
                    else if (Global.sSoll.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Soll = iCount;
                    }
                    else if (Global.sSoll_Haben.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Soll_Haben = iCount;
                    }
                    else if (Global.sBuchDat.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.BuchDat = iCount;
                    }
                    else if (Global.sWertDat.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.WertDat = iCount;
                    }
                    else if (Global.sWaeh.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Waehrung = iCount;
                    }
                    else if (Global.sSaldoVor.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.SaldoVor = iCount;
                    }
                    else if (Global.sSaldoNach.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.SaldoNach = iCount;
                    }
                    else if (Global.sName1.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Name1 = iCount;
                    }
                    else if (Global.sName2.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Name2 = iCount;
                    }
                    else if (Global.sBuchText.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.BuchText = iCount;
                    }
                    else if (Global.sKategorie.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Kat = iCount;
                    }
                    else if (Global.sUnterKategorie.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.UnterKat = iCount;
                    }
                    else if (Global.sKategorieName.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.KatName = iCount;
                    }
                    else if (Global.sBankName.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.BankName = iCount;
                    }
                    else if (Global.sBankOrt.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.BankOrt = iCount;
                    }
                    else if (Global.sStrasse.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Strasse = iCount;
                    }
                    else if (Global.sOrt.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Ort = iCount;
                    }
                    else if (Global.sTelefon.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Telefon = iCount;
                    }
                    else if (Global.sEinnahmen.Contains(sFields[iCount]))
                    {
                        Global.gCSVFields.Einnahmen = iCount;
                    }
                    else
                    {
                        // The due-date test stands apart from the date chain that follows, so one
                        // column can set both Faellig and Datum.
                        if (Global.sFaellig.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Faellig = iCount;
                        }

                        if (Global.sDatum.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Datum = iCount;
                        }
                        else if (Global.sLfdNr.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.LfdNr = iCount;
                        }
                        else if (Global.sErstmal.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Erstmal = iCount;
                        }
                        else if (Global.sLetztmal.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Letztmal = iCount;
                        }
                        else if (Global.sTurnus.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Turnus = iCount;
                        }
                        else if (Global.sTextSchl.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.TextSchl = iCount;
                        }
                        else if (Global.sGruppe.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Gruppe = iCount;
                        }
                        else if (Global.sNotiz.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Notiz = iCount;
                        }
                        else if (Global.sMandat.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Mandatsref = iCount;
                        }
                        else if (Global.sSequenz.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Sequenz = iCount;
                        }
                        else if (Global.sDateOfSig.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.DtOfSgntr = iCount;
                        }
                        else if (Global.sGID.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.GID = iCount;
                        }
                        else if (Global.sTyp.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.Typ = iCount;
                        }
                        else if (Global.sVWZ.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.VWZIndex[0] = iCount;
                        }
                        else if (Global.sSplitName.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.split_name = iCount;
                        }
                        else if (Global.sSplitVWZ.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.split_vwz = iCount;
                        }
                        else if (Global.sSplitKat.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.split_Kat = iCount;
                        }
                        else if (Global.sSplitUnterKat.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.split_UnterKat = iCount;
                        }
                        else if (Global.sSplitBetrag.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.split_Betrag = iCount;
                        }
                        else if (Global.sBelegNr.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.beleg_nr = iCount;
                        }
                        else if (Global.sSSCKonto.Contains(sFields[iCount]))
                        {
                            Global.gCSVFields.SSCKonto = iCount;
                        }
                        else if ((Regex.IsMatch(sFields[iCount], @"VWZ*") && !Regex.IsMatch(sFields[iCount], @"SEPA-VWZ*")) ||
                                 Regex.IsMatch(sFields[iCount], @"VERWEND*") || Regex.IsMatch(sFields[iCount], @"ZWECK*") || Regex.IsMatch(sFields[iCount], @"BESCHREIBUNG*") || 
                                    Regex.IsMatch(sFields[iCount],@"UMSATZTEXT*"))
                        {
                            // Fallback for purpose-text columns that are not in sVWZ. The patterns
                            // have no anchors and * repeats only the last letter, so "VWZ*"
                            // matches any name containing "VW", "ZWECK*" any name containing
                            // "ZWEC", and names containing "SEPA-VW" are excluded from the first
                            // pattern.
                            Int32 VWZ_Nr =-1;
                            String VWZ_Texte ="";
                            // suche Nummer nach VWZ1 was evt nach VWZ12 vorkommen kann.
                            Int32 VWZ_Size = 3;
                           
                            // Looks for a trailing number by trying the last 3, then 2, then 1
                            // characters. Example: "VWZ12" tries "Z12" (fails), then "12"
                            // (parses), giving 12. "VWZ 1" tries "Z 1", then " 1", which is
                            // trimmed to "1", giving 1. A name with no trailing digits keeps -1
                            // and is ignored.
                            while(VWZ_Size > 0)
                            {                        
                               VWZ_Texte = sFields[iCount].Substring(sFields[iCount].Length- VWZ_Size).Trim();
                                            
                                if (!Int32.TryParse(VWZ_Texte, out VWZ_Nr)) 
                                    VWZ_Nr=-1;
                                else 
                                  break;
                            
                             VWZ_Size --;                
                            }

                            // Only numbers 0 to 13 are accepted. The column takes the first free
                            // slot (value -1) in VWZIndex, so slots fill in header order, not by
                            // the number. Example: if the header has "VWZ2" before "VWZ1", "VWZ2"
                            // gets the lower slot.
                            if (VWZ_Nr > -1 && VWZ_Nr < 14)
                            {

                                for (int vwz_index = 0; vwz_index < 14; vwz_index++)
                                {
                                    if (Global.gCSVFields.VWZIndex[vwz_index] > -1) continue;
                                    Global.gCSVFields.VWZIndex[vwz_index] = iCount;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // With no amount column, the debit/credit indicator column is used as the amount
            // column.
            if (Global.gCSVFields.Betrag < 0 && Global.gCSVFields.Soll_Haben > -1) Global.gCSVFields.Betrag = Global.gCSVFields.Soll_Haben;
            // Required columns per import mode. The two transaction modes need an amount, debit,
            // credit or indicator column, plus a booking or value date. Recipients need name and
            // account. Mandates need a name plus either account or IBAN together with BLZ or BIC,
            // or a mandate reference. Payments need account or IBAN. Categories need the income
            // column. Open items need name and amount. Any other mode returns false.
            if (Global.gImport == Global.eImport.Starmoney || Global.gImport == Global.eImport.Screenscraping)
            {
                if ((Global.gCSVFields.Betrag > -1 || Global.gCSVFields.Haben > -1 || Global.gCSVFields.Soll > -1 || Global.gCSVFields.Soll_Haben > -1) 
                    && (Global.gCSVFields.BuchDat > -1 || Global.gCSVFields.WertDat > -1)) rv = true;
            }
            else if (Global.gImport == Global.eImport.Empfänger)
            {
                if (Global.gCSVFields.Name1 > -1 && Global.gCSVFields.Konto > -1) rv = true;
            }
            else if (Global.gImport == Global.eImport.Mandat)
            {
                if (Global.gCSVFields.Name1 > -1 && (((Global.gCSVFields.Konto > -1 || Global.gCSVFields.IBAN > -1) && (Global.gCSVFields.BLZ > -1 || Global.gCSVFields.BIC > -1)) || Global.gCSVFields.Mandatsref > -1)) rv = true;
            }
            else if (Global.gImport == Global.eImport.Zahlung)
            {
                if (Global.gCSVFields.Konto > -1 || Global.gCSVFields.IBAN > -1) rv = true;
            }
            else if (Global.gImport == Global.eImport.Kategorien)
            {
                if (Global.gCSVFields.Einnahmen > -1) rv = true;
            }
            else if (Global.gImport == Global.eImport.OPOS)
            {
                if (Global.gCSVFields.Name1 > -1 && Global.gCSVFields.Betrag > -1) rv = true;
            }

            return rv;
        }

        public static void ResetUnallocatedFields()
        {
        }

        /// <summary>
        /// Reads data rows until end of stream. The split marker lines toggle bBatch; inside a
        /// marker batch, each plain row becomes a split of the last entry through AddZusatz. When a
        /// split-amount column is mapped, rows with a non-empty split amount are grouped by running
        /// number instead. Progress is updated from characters read against stream length. Returns
        /// the number of entries in gUms.
        /// </summary>
        private static int AddUmsaetze(StreamReader sr)
        {
            Global.gUms.Clear();
            bool bBatch = false;
            bool bBatchUms = false;
            int i = 0;

            if (sr.EndOfStream) return 0;

            string zeile = sr.ReadLine();
            string[] sFields = new string[Global.gAnzahlCSVFields];
            
            MibelixKonto konto = new MibelixKonto();
            // Outside screenscraping, every entry gets this same MibelixKonto object, filled from
            // the account chosen in the import form. The category recordset is opened here and
            // updated after the loop under the same condition, so the two places must stay in
            // step.
            if (Global.gImport != Global.eImport.Screenscraping)
            {
                int kid = Global.gfrmImport.k.GetKontoID("", "");
                konto.ID = kid;
                konto.Nummer = Global.gKonten.ItemById(kid).KontoNummer;
                konto.BLZ = Global.gKonten.ItemById(kid).BLZ_Konto;
                Global.grsKat = new RecordSet("Select * from Kategorien", Global.gDB);
            }

            double dLen = sr.BaseStream.Length;
            double dLenR = 0;
            Global.NewProgress("Lese Umsätze", "", true);
            // Leading empty lines are skipped. ReadLine is used here, so multi-line joining
            // already applies to the first data row.
            while (zeile == "")
                if (!sr.EndOfStream) zeile = ReadLine(sr); else break;
            
            Global.gsResult = Global.gsResult + Environment.NewLine + "Zeile: " + zeile;
            // The loop runs while a line is pending or the stream has more. Empty lines in the
            // middle are skipped by the inner check rather than ending the read.
            while (zeile != "" || !sr.EndOfStream)
            {

                if (zeile != "")
                {
                    // dLenR counts characters while dLen is the stream length in bytes, so the
                    // percentage is only approximate for multi-byte text.
                    dLenR += zeile.Length;
                    if (zeile == Global.UMS_SPLIT_START || zeile == Global.UMS_SPLIT_END)
                    {
                        bBatch = zeile == Global.UMS_SPLIT_START;
                    }
                    else
                    {
                        sFields = SplittLine(zeile, false);
        
                        // Split-column grouping. The first row with a split amount creates a
                        // parent entry (AddUmsatz with bLfdNr records its running number in
                        // mLaufNr) plus one split. Later rows add a new parent only when their
                        // running number differs. Example: running numbers 5, 5, 6 give a parent
                        // for 5 with two splits, then a parent for 6 with one. A row with an empty
                        // split amount ends the group.
                        if (Global.gCSVFields.split_Betrag > -1 && sFields.Count() >= Global.gCSVFields.split_Betrag)
                        {
                            if (sFields[Global.gCSVFields.split_Betrag].Trim() != "")
                            {
                                if (!bBatch)
                                {
                                    bBatch = true;
                                    AddUmsatz(sFields, konto, true);
                                    AddStarmoneyZusatz(sFields, konto);
                                }
                                else
                                {
                                    if (mLaufNr != sFields[Global.gCSVFields.LfdNr].Trim()) AddUmsatz(sFields, konto, true);
                                    AddStarmoneyZusatz(sFields, konto);
                                }
                                bBatchUms = true;
                            }
                            else // kein Splitt
                            {
                                bBatch = false;
                                mLaufNr = "";
                                bBatchUms = false;
                            }
                        }

                        // Rows handled as split rows are not added again here. Otherwise a row
                        // becomes its own entry, or a split of the last entry inside a marker
                        // batch.
                        if (!bBatchUms)
                        {
                            if (!bBatch)
                            {
                                if (AddUmsatz(sFields, konto)) i = i + 1;
                            }
                            else AddZusatz(sFields, konto);

                            // Only accepted entries increase i, so while i is a multiple of 10
                            // (including 0) the progress bar is refreshed for every row.
                            if (i % 10 == 0)
                                Global.gfrmImport.SetProgress(dLenR * 100 / dLen, i.ToString() + " Umsätze gelesen");
                        }
                    }
                }
                // ReadLine may consume several physical lines when a field contains a line break.
                zeile = sr.EndOfStream ? "" : ReadLine(sr);
            }
            Global.CloseProgress();
            if (Global.gImport != Global.eImport.Screenscraping) Global.grsKat.Update();
            return Global.gUms.Count();
        }

        /// <summary>
        /// With mbLF set, ReadLine keeps appending physical lines while the row has fewer than
        /// gAnzahlCSVFields - 1 delimiters. Quotes are replaced by spaces during joining, and at
        /// most gAnzahlCSVFields extra lines are read. Any exception, such as reading past the end,
        /// stops the joining and returns what was collected so far.
        /// </summary>
        private static string ReadLine(StreamReader sr)
        {
            string szreadline = sr.ReadLine();
            
            if (mbLF)
                try
                {
                    //Fehler CSV- Import, wenn in einem Verwendungszweck ein </CR> vorkommt.
                    //1. Feldanzahl in ReadLine für CSV ermitteln                                       --- abgelegt in Global.gAnzahlCSVFields ---
                    //2. wenn Trennzeichen-Anzahl in einer gelesenen Zeile nicht der Feldanzahl entspr. gleich wenn weniger
                    //    Mehrzeiler annehmen: 
                    //        zeile = zeile + sr.ReadLine();   
                    //        und solange dasselbe bis Trennzeichen-Anzahl in zeile = Feldanzahl.

                    int count = szreadline.Count(x => x == Global.gTrennzeichen[0]);
                    // Example with 5 header columns and ';' as delimiter: 4 delimiters are needed.
                    // The row a;b;"text has 2, so the next line more";c;d is appended without a
                    // line break, giving a;b; textmore ;c;d with 4 delimiters, and joining stops.
                    bool trenncount_I_e_fields = (count < (Global.gAnzahlCSVFields - 1)); //  Feld mit Mehrzeiligen CDATA

                    int cou = 0;
                    while (trenncount_I_e_fields)
                    {
                        szreadline = szreadline.Replace('"', ' '); // " entfernen durch Mehrzeiligkeit ergeben sich " am Zeilenanfang und Zeilenende
                        szreadline += sr.ReadLine().Replace('"', ' ');

                        count = szreadline.Count(x => x == Global.gTrennzeichen[0]);

                        trenncount_I_e_fields = (count < (Global.gAnzahlCSVFields - 1));
                        cou++;
                        if (cou > Global.gAnzahlCSVFields) break;
                    }
                }
                catch (Exception ) { }
            return szreadline;
        }

        /// <summary>
        /// QIF lines start with a one-character code, and values accumulate in u until a '^' line
        /// ends the record. D is the date, T the amount, P the payee, M the memo, N the reference,
        /// A a note, L a category or transfer, and S, E and $ a split's category, memo and amount.
        /// bAll marks that the record has content besides the date. A record is kept only with a
        /// non-empty date and amount.
        /// </summary>
        private static int AddUmsaetzeQIF(StreamReader sr)
        {
            int i = 0;
            bool bAll = false;

            string zeile = sr.ReadLine();
            string strVerw = "";

            Global.gUms.Clear();
            MibelixUmsatz u = new MibelixUmsatz();
            MibelixUmsatzSplit s = new MibelixUmsatzSplit();
            Global.grsKat = new RecordSet("Select * from Kategorien", Global.gDB);
            double dLen = sr.BaseStream.Length;
            double dLenR = 0;
            Global.NewProgress("Lese Umsätze", "", true);
            while (!sr.EndOfStream)
            {
                dLenR += zeile.Length;
                if (zeile.Length > 0)
                {
                    switch (zeile[0])
                    {
                        case '!':
                            // AddQIFKat reads to the end of the stream, so any transactions after
                            // a category section are not read.
                            if (zeile.ToUpper() == "!TYPE:CAT") AddQIFKat(sr);
                            break;

                        case 'D':
                            // QIF has one date per record, so the same value is used as the value
                            // date.
                            u.Buchungsdatum = Global.ConvQIFDate2HBCI(zeile.Substring(1));
                            u.Wertstellungsdatum = u.Buchungsdatum;
                            break;

                        case 'T':
                            u.Betrag.Betrag = Global.ConvQIFBetrag2HBCI(zeile.Substring(1));
                            bAll = true;
                            break;
 
                        case 'P':
                            u.Empf.Add(zeile.Substring(1));
                            bAll = true;
                            break;

                        case 'M':
                            u.VWZ.Add(zeile.Substring(1));
                            bAll = true;
                            break;

                        case 'N':
                            u.Bezugsreferenz = zeile.Substring(1);
                            bAll = true;
                            break;

                        case 'A':
                            u.Notiz += zeile.Substring(1);
                            bAll = true;
                            break;

                        case 'L':
                            if (zeile.Length > 1)
                            {
                                // "L[Name]" marks a transfer to another account. An
                                // opening-balance record stores its amount as the previous balance
                                // instead; this relies on the P line coming before the L line.
                                // Otherwise the category is -2 and the target account is looked up
                                // by name, with Substring(2, Length - 3) stripping the brackets.
                                // Example: "L[Savings]" gives "Savings".
                                if (zeile[1] == '[') //ist Umbuchung
                                {
                                    if (u.Empf.GetFirst() == "Opening Balance")
                                    {
                                        u.SaldoVor.Betrag = u.Betrag.Betrag;
                                    }
                                    else
                                    {
                                        u.Kategorie = -2;
                                        strVerw = zeile.Substring(2, zeile.Length - 3);
                                        u.GegenKonto.ID = GetKontoIDFromName(strVerw);
                                    }
                                }
                                else //normale Kategorie
                                {
                                    u.KategorieString = zeile.Substring(1);
                                    u.Kategorie = Global.GetKatID(u.KategorieString, u.Betrag.Betrag, false);
                                }
                                bAll = true;
                            }
                            break;

                        case 'S':
                            s.KatName = zeile.Substring(1);
                            s.KatID = Global.GetKatID(s.KatName, s.Betrag.Betrag, true);
                            bAll = true;
                            break;

                        case 'E':
                            s.VWZ.Add(zeile.Substring(1));
                            bAll = true;
                            break;

                        case '$':
                            s.Betrag.Betrag = Global.ConvQIFBetrag2HBCI(zeile.Substring(1));
                            // A split is added only when its amount is non-zero and differs from
                            // the record total. Example: a single split of 25,00 in a 25,00 record
                            // is not stored, and the next S line overwrites the same split object.
                            if (s.Betrag.Betrag != u.Betrag.Betrag && Procs.MibelixProcs.BetragWert(s.Betrag.Betrag) != 0)
                            {
                                u.Add(s);
                                s = new MibelixUmsatzSplit();
                            }
                            else bAll = true;
                            break;

                        case '^':              // Ende gefunden
                            // Records without a payee, amount, memo or similar line are discarded,
                            // and u is renewed either way for the next record.
                            if (bAll)
                            {
                                if (u.Buchungsdatum != null && u.Betrag.Betrag != null)
                                {
                                    if (u.Buchungsdatum != "" && u.Betrag.Betrag != "")
                                    {
                                        Global.gUms.Add(u);
                                        i = i + 1;
                                        bAll = false;
                                    }
                                }
                            }
                            u = new MibelixUmsatz();
                            break;
                    }
                }
                try 
                {
                    // Any exception from the progress update closes the progress display and ends
                    // reading, returning the records read so far.
                    if (i % 10 == 0) 
                        Global.gfrmImport.SetProgress(dLenR * 100 / dLen, i.ToString() + " Umsätze gelesen");
                }
                catch
                {
                    Global.CloseProgress();
                    return i;
                }
                zeile = sr.ReadLine();
            }
            // The loop stops as soon as the last line has been read, before processing it. This
            // handles a closing '^' on that final line.
            if (zeile == "^" && bAll)
            {
                if (u.Buchungsdatum != null && u.Betrag.Betrag != null)
                {
                    if (u.Buchungsdatum != "" && u.Betrag.Betrag != "")
                    {
                        Global.gUms.Add(u);
                        i = i + 1;
                    }
                }
            }
            Global.CloseProgress();
            return i;

        }

        /// <summary>
        /// Linear search by exact, case-sensitive account name. Returns the first match's ID, or 0
        /// when none matches.
        /// </summary>
        private static int GetKontoIDFromName(string sKontoName)
        {
            int iKontoID = 0;

            for (int i = 0; i < Global.gKonten.Items.Count; i++)
            {
                if (Global.gKonten.Items[i].KontoName == sKontoName)
                {
                    iKontoID = Global.gKonten.Items[i].KontoID;
                    break;
                }
            }
            return iKontoID;
        }

        private static void AddQIFKat(StreamReader sr)
        {
            Global.gbHasQIFKat = true;
            string zeile = sr.ReadLine();
            bool bAll = false;
            MibelixKategorieDaten k = new MibelixKategorieDaten();
            Global.gKategorie.Clear();

            while (!sr.EndOfStream)
            {
                // An empty line is skipped.
                if (zeile.Length > 0) switch (zeile[0])
                {
                    case 'N': 
                        bAll = true;
                        k.Name = zeile.Substring(1);
                        break;

                    case 'I':
                        bAll = true;
                        k.Einnahme = true;
                        break;

                    case 'E':
                        bAll = true;
                        k.Einnahme = false;
                        break;

                    case '^':
                        if (bAll)
                        {
                            Global.gKategorie.Add(k);
                            k = new MibelixKategorieDaten();
                            bAll = false;
                        }
                        break;

                    case '!':
                        break;

                }
                zeile = sr.ReadLine();
            }
            // As in the transaction reader, a '^' on the last line is handled after the loop.
            if (zeile == "^" && bAll) Global.gKategorie.Add(k);
        }

        /// <summary>
        /// Builds one MibelixUmsatz from a split row using the mapped column indexes; any field
        /// whose column is unmapped becomes "". The entry is added only when CheckBuchungsdatum
        /// accepts the booking date and the amount is non-empty, and its Seite is set to its
        /// position in gUms. Any exception is logged to gsResult and the row is dropped.
        /// </summary>
        private static bool AddUmsatz(string[] sUms, MibelixKonto cKto, bool bLfdNr = false)
        {
            try
            {
                // Screenscraping with a configured account: the row's account column must end with
                // the same digits as gsSSCKonto.
                if (Global.gImport == Global.eImport.Screenscraping && Global.gsSSCKonto != "" && Global.gCSVFields.SSCKonto > -1)
                {
                    Global.gsLog += "Check Konto, ";
                    try
                    {
                        string ss = sUms.Count() >= Global.gCSVFields.SSCKonto && Global.gCSVFields.SSCKonto > -1 ? sUms[Global.gCSVFields.SSCKonto].Trim() : "";
                        // Compares the characters after the last 'x' with a tail of gsSSCKonto of
                        // the same length. Example: "12xxxx3456" gives "3456", compared with the
                        // last 4 characters of gsSSCKonto. Without an 'x' the whole value is
                        // compared. If gsSSCKonto is shorter than that tail, Substring throws and
                        // the row is rejected.
                        int i = ss.LastIndexOf("x") + 1;
                        int iLen = ss.Length - i;
                        ss = ss.Substring(i);
                        Global.gsLog += "Compare : '" + ss + "' and '" + Global.gsSSCKonto.Substring(Global.gsSSCKonto.Length - iLen) + "', ";
                        if (ss != Global.gsSSCKonto.Substring(Global.gsSSCKonto.Length - iLen))
                        {
                            Global.gsLog += "Will not Import Ums\r\n";
                            return false;
                        }
                    }
                    catch { Global.gsLog += "Will not Import Ums\r\n"; return false; }
                    Global.gsLog += "Import Ums\r\n";
                }
                short i2 = 0;
                // SplittLine always returns a 170-slot array, so sUms.Count() is 170 in the guards
                // below. The guards therefore only rule out indexes of -1 or above 169. A mapped
                // column past the row's end reads null, so calling Trim on it throws and the row
                // is dropped in the catch below.
                int iCount = sUms.Count() + 1;

                MibelixUmsatz u = new MibelixUmsatz();

                // Every entry gets the same MibelixKonto object passed in by AddUmsaetze.
                u.Konto = cKto;

                u.GegenKonto.Nummer = sUms.Count() > Global.gCSVFields.Konto && Global.gCSVFields.Konto > -1 ? sUms[Global.gCSVFields.Konto].Trim().Replace("'", "") : "";
                u.GegenKonto.BLZ = sUms.Count() > Global.gCSVFields.BLZ && Global.gCSVFields.BLZ > -1 ? sUms[Global.gCSVFields.BLZ].Trim() : "";
               
                // mögliches Minus am Anfang entfernen bei S&H oder evt Gleiblei
                if (Global.gCSVFields.Soll_Haben > 0)
                {
                    // Runs only when the indicator column is not column 0. Every hyphen is removed
                    // from both date fields before conversion, so a date written with hyphens
                    // reaches ConvertDate2HBCI as digits only.
                    if (sUms.Count() > Global.gCSVFields.BuchDat && Global.gCSVFields.BuchDat > -1)
                    {
                        if (sUms[Global.gCSVFields.BuchDat].IndexOf("-") > -1)
                        {
                            sUms[Global.gCSVFields.BuchDat] = sUms[Global.gCSVFields.BuchDat].Replace("-", "");
                        }
                    }
                    if (sUms.Count() > Global.gCSVFields.WertDat && Global.gCSVFields.WertDat > -1)
                    {
                        if (sUms[Global.gCSVFields.WertDat].IndexOf("-") > -1)
                        {
                            sUms[Global.gCSVFields.WertDat] = sUms[Global.gCSVFields.WertDat].Replace("-", "");
                        }
                    }
                }

                u.Buchungstext = sUms.Count() > Global.gCSVFields.BuchText && Global.gCSVFields.BuchText > -1 ? sUms[Global.gCSVFields.BuchText].Trim().Replace("'", "") : "";

                u.Buchungsdatum = sUms.Count() > Global.gCSVFields.BuchDat && Global.gCSVFields.BuchDat > -1 ? Global.ConvertDate2HBCI(sUms[Global.gCSVFields.BuchDat].Trim()) : "";
                u.Wertstellungsdatum = sUms.Count() > Global.gCSVFields.WertDat && Global.gCSVFields.WertDat > -1 ? Global.ConvertDate2HBCI(sUms[Global.gCSVFields.WertDat].Trim()) : "";
                // When neither date column gives a value, the raw Datum column is used
                // unconverted.
                if (u.Buchungsdatum == "" && u.Wertstellungsdatum == "")
                    u.Buchungsdatum = sUms.Count() > Global.gCSVFields.Datum && Global.gCSVFields.Datum > -1 ? sUms[Global.gCSVFields.Datum].Trim() : "";
                // GetBetrag writes cleaned amount values back into sUms, so later reads of those
                // columns see the cleaned text.
                u.Betrag.Betrag = GetBetrag(sUms);
                if (iCount < 5) Global.gsResult = Global.gsResult + Environment.NewLine + iCount.ToString() + ".Betrag: " + u.Betrag.Betrag;
                u.Betrag.Waehrung = sUms.Count() > Global.gCSVFields.Waehrung && Global.gCSVFields.Waehrung > -1 ? sUms[Global.gCSVFields.Waehrung].Trim() : "";
                u.SaldoVor.Betrag = sUms.Count() > Global.gCSVFields.SaldoVor && Global.gCSVFields.SaldoVor > -1 ? Global.BetragBereinigen(sUms[Global.gCSVFields.SaldoVor]) : "";
                u.SaldoNach.Betrag = sUms.Count() > Global.gCSVFields.SaldoNach && Global.gCSVFields.SaldoNach > -1 ? Global.BetragBereinigen(sUms[Global.gCSVFields.SaldoNach]) : "";
                u.Empf.Add(sUms.Count() > Global.gCSVFields.Name1 && Global.gCSVFields.Name1 > -1 ? sUms[Global.gCSVFields.Name1].Trim() : "");
                u.Empf.Add(sUms.Count() > Global.gCSVFields.Name2 && Global.gCSVFields.Name2 > -1 ? sUms[Global.gCSVFields.Name2].Trim() : "");

                // VWZIndex is filled from slot 0 without gaps, so the first -1 ends the list of
                // purpose columns.
                for (int no_vwz = 0; no_vwz < Global.gCSVFields.VWZIndex.Count(); no_vwz++)
                {
                    if (Global.gCSVFields.VWZIndex[no_vwz] < 0)
                        break;
                    if (sUms.Count() > Global.gCSVFields.VWZIndex[no_vwz])
                        u.VWZ.Add(CleanVWZ(sUms[Global.gCSVFields.VWZIndex[no_vwz]]));
                }

                // Buchungstext is set again here, this time keeping apostrophes. It becomes the
                // purpose text when no purpose column produced any.
                u.Buchungstext = sUms.Count() > Global.gCSVFields.BuchText && Global.gCSVFields.BuchText > -1 ? sUms[Global.gCSVFields.BuchText].Trim() : "";
                if (u.VWZ.Count == 0 && u.Buchungstext != "")
                    u.VWZ.Add(u.Buchungstext);

                u.KategorieString = sUms.Count() >= Global.gCSVFields.KatName && Global.gCSVFields.KatName > -1 ? sUms[Global.gCSVFields.KatName] : "";
                
                // With both category and subcategory columns (outside screenscraping), the names
                // are joined with "~" before lookup. Example: "Auto" and "Tanken" give
                // "Auto~Tanken"; an empty subcategory looks up "Auto" alone; both empty give
                // category 0. Without both columns, a category column is read as a number and a
                // name column is looked up.
                if (Global.gCSVFields.Kat > -1 && Global.gCSVFields.UnterKat > -1 && Global.gImport != Global.eImport.Screenscraping)
                {
                    if(sUms[Global.gCSVFields.Kat] == "" && sUms[Global.gCSVFields.UnterKat] == "") u.Kategorie = 0;
                    else if(sUms[Global.gCSVFields.UnterKat] == "")
                        u.Kategorie = sUms.Count() > Global.gCSVFields.Kat ? Global.GetKatID(sUms[Global.gCSVFields.Kat], u.Betrag.Betrag, true) : 0;
                    else
                        u.Kategorie = sUms.Count() > Global.gCSVFields.Kat ? Global.GetKatID(sUms[Global.gCSVFields.Kat] + "~" + sUms[Global.gCSVFields.UnterKat], u.Betrag.Betrag, true) : 0;
                }
                else
                {
                    if (Global.gCSVFields.Kat > -1)
                    {
                        if (Int16.TryParse(sUms[Global.gCSVFields.Kat], out i2)) u.Kategorie = i2;
                        else u.Kategorie = 0;
                    }
                    else
                    {
                        if (u.KategorieString != "" && Global.gImport != Global.eImport.Screenscraping) u.Kategorie = Global.GetKatID(u.KategorieString, u.Betrag.Betrag, true);
                        else u.Kategorie = 0;
                    }
                }
                u.Notiz = sUms.Count() >= Global.gCSVFields.Notiz && Global.gCSVFields.Notiz > -1 ? sUms[Global.gCSVFields.Notiz].Trim() : "";
                u.GVCode = sUms.Count() >= Global.gCSVFields.TextSchl && Global.gCSVFields.TextSchl > -1 ? sUms[Global.gCSVFields.TextSchl].Trim() : "";
                // When the booking date is not 8 characters long, the value date is used if it is
                // 8 characters long.
                if (u.Buchungsdatum.Length != 8)
                {
                    if (u.Wertstellungsdatum.Length == 8) u.Buchungsdatum = u.Wertstellungsdatum;
                }
                // This runs before the acceptance check, so mLaufNr changes even for a parent row
                // that is then rejected.
                if (bLfdNr) mLaufNr = sUms[Global.gCSVFields.LfdNr].Trim();
                if (Global.CheckBuchungsdatum(u.Buchungsdatum) && u.Betrag.Betrag != "")
                {
                    u.Seite = Global.gUms.Count;
                    Global.gUms.Add(u);
                    return true;
                }
                else
                {
                    Global.gsResult = Global.gsResult + Environment.NewLine + "Buch: " + u.Buchungsdatum + ", Betrag: " + u.Betrag.Betrag;
                }
            }
            catch (Exception e)
            {
                Global.gsResult = Global.gsResult + Environment.NewLine + "Catch: " + e.Message;
            }
            return false;
        }

        /// <summary>
        /// Adds one split with amount, two name lines and purpose lines to the last entry in gUms.
        /// All errors are swallowed; with gUms empty, the index -1 throws and the row is lost.
        /// </summary>
        private static void AddZusatz(string[] sUms, MibelixKonto cKto)
        {
            try
            {
                MibelixUmsatz u = Global.gUms[Global.gUms.Count - 1];
                MibelixUmsatzSplit s = new MibelixUmsatzSplit();
                s.Betrag.Betrag = GetBetrag(sUms);
                s.Name.Add(sUms.Count() >= Global.gCSVFields.Name1 && Global.gCSVFields.Name1 > -1 ? sUms[Global.gCSVFields.Name1].Trim() : "");
                s.Name.Add(sUms.Count() >= Global.gCSVFields.Name2 && Global.gCSVFields.Name2 > -1 ? sUms[Global.gCSVFields.Name2].Trim() : "");

                for (int no_vwz = 0; no_vwz < Global.gCSVFields.VWZIndex.Count(); no_vwz++)
                {
                    if (Global.gCSVFields.VWZIndex[no_vwz] < 0)
                        break;
                    if (sUms.Count() > Global.gCSVFields.VWZIndex[no_vwz])
                        s.VWZ.Add(CleanVWZ(sUms[Global.gCSVFields.VWZIndex[no_vwz]]));
                }
            
                u.Add(s);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a split from the split columns: name, cleaned split amount, and a category looked
        /// up as "Kat/UnterKat". This uses '/' as the separator, while AddUmsatz uses '~'. Errors
        /// are swallowed as in AddZusatz.
        /// </summary>
        private static void AddStarmoneyZusatz(string[] sUms, MibelixKonto cKto)
        {
            try
            {
                MibelixUmsatz u = Global.gUms[Global.gUms.Count - 1];
                MibelixUmsatzSplit s = new MibelixUmsatzSplit();
                s.Name.Add(sUms.Count() >= Global.gCSVFields.split_name && Global.gCSVFields.split_name > -1 ? sUms[Global.gCSVFields.split_name].Trim() : "");
                s.Betrag.Betrag = sUms.Count() >= Global.gCSVFields.split_Betrag && Global.gCSVFields.split_Betrag > -1 ? Global.BetragBereinigen(sUms[Global.gCSVFields.split_Betrag]) : "";
                string sKat = sUms.Count() >= Global.gCSVFields.split_Kat && Global.gCSVFields.split_Kat > -1 ? sUms[Global.gCSVFields.split_Kat] : "";
                string sUKat = sUms.Count() >= Global.gCSVFields.split_UnterKat && Global.gCSVFields.split_UnterKat > -1 ? sUms[Global.gCSVFields.split_UnterKat] : "";
                s.KatID = Global.GetKatID(sKat + "/" + sUKat, s.Betrag.Betrag, true);
                u.Add(s);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Without an amount column, a non-zero debit value is forced negative; if the result is
        /// still empty or "0,00", the credit column is converted. With an amount column, an "S"
        /// indicator forces a minus before conversion. If that yields empty or "0,00", the debit
        /// and credit columns are tried again. Cleaned values are written back into sUms. On an
        /// exception the text found so far is returned.
        /// </summary>
        private static string GetBetrag(string[] sUms)
        {
            string sBetrag = "";
            try
            {
                if (Global.gCSVFields.Betrag < 0)
                {
                    if (Global.gCSVFields.Soll > -1)
                    {
                        sUms[Global.gCSVFields.Soll] = Global.BetragBereinigen(sUms[Global.gCSVFields.Soll]);
                        if (Procs.MibelixProcs.BetragWert(sUms[Global.gCSVFields.Soll].Trim()) != 0)
                        {
                            // Example: debit "12,50" gives "-12,50", while "-12,50" stays as it
                            // is.
                            sBetrag = sUms[Global.gCSVFields.Soll].Trim().IndexOf("-") < 0 ? "-" + sUms[Global.gCSVFields.Soll].Trim() : sUms[Global.gCSVFields.Soll].Trim();
                        }
                    }
                    if ((sBetrag == "0,00" || sBetrag == "") && Global.gCSVFields.Haben > -1)
                    {
                        sUms[Global.gCSVFields.Haben] = Global.BetragBereinigen(sUms[Global.gCSVFields.Haben]);
                        sBetrag = Global.ConvQIFBetragToHBCI(sUms[Global.gCSVFields.Haben].Trim());
                    }
                }
                else
                {
                    sUms[Global.gCSVFields.Betrag] = Global.BetragBereinigen(sUms[Global.gCSVFields.Betrag]);
                    if (Global.gCSVFields.Soll_Haben > -1)
                    {
                        // Example: amount "12,50" with indicator "S" becomes "-12,50" before
                        // ConvQIFBetragToHBCI. Any other indicator leaves the sign unchanged.
                        if (sUms[Global.gCSVFields.Soll_Haben].Trim() == "S" && sUms[Global.gCSVFields.Betrag].IndexOf("-") < 0)
                            sUms[Global.gCSVFields.Betrag] = "-" + sUms[Global.gCSVFields.Betrag];
                    }
                    sBetrag = Global.ConvQIFBetragToHBCI(sUms[Global.gCSVFields.Betrag]);
                }

                if (sBetrag == "0,00" || sBetrag == "")
                {
                    if (Global.gCSVFields.Soll > -1)
                    {
                        sUms[Global.gCSVFields.Soll] = Global.BetragBereinigen(sUms[Global.gCSVFields.Soll]);
                        if (Procs.MibelixProcs.BetragWert(sUms[Global.gCSVFields.Soll].Trim()) != 0)
                        {
                            sBetrag = sUms[Global.gCSVFields.Soll].Trim().IndexOf("-") < 0 ? "-" + sUms[Global.gCSVFields.Soll].Trim() : sUms[Global.gCSVFields.Soll].Trim();
                        }
                    }
                    if ((sBetrag == "0,00" || sBetrag == "") && Global.gCSVFields.Haben > -1)
                    {
                        sUms[Global.gCSVFields.Haben] = Global.BetragBereinigen(sUms[Global.gCSVFields.Haben]);
                        sBetrag = Global.ConvQIFBetragToHBCI(sUms[Global.gCSVFields.Haben].Trim());
                    }
                }

                // This flag is set only by the layout recognised in GetCSVHeaderLine with the type
                // column. A type of "LASTSCHRIFT", compared in upper case, prefixes the amount
                // with a minus.
                if (mbCheckBetragType)
                {
                    if (Global.gCSVFields.Betrag_Typ > -1)
                    {
                        switch (sUms[Global.gCSVFields.Betrag_Typ].ToUpper())
                        {
                            case "LASTSCHRIFT":
                                sBetrag = "-" + sBetrag;
                                break;
                        }
                    }
                }
            }
            catch (Exception)                
            {
                Global.gsResult = Global.gsResult + Environment.NewLine + "GetBetrag:";
            }

            return sBetrag;
        }

        /// <summary>
        /// The whole file goes to MibelixMT940, and gUms is replaced by its list. With automatic
        /// account selection, the account of every entry must resolve to a known account, or the
        /// parse fails.
        /// </summary>
        private static bool ParseUmsMT940(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;
                string strDatei = sr.ReadToEnd();
                MibelixMT940 mt940 = new MibelixMT940(strDatei);
                Global.gUms = mt940.Umsaetze;

                if (Global.gbAutoKonto) if (!CheckAutoKontoUms()) return false;
            }
            return Global.gUms.Count > 0;
        }

        /// <summary>
        /// The whole file goes to MibelixCAMT, and gUms is replaced by its list. No account check
        /// is made here.
        /// </summary>
        private static bool ParseUmsCAMT(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;
                string strDatei = sr.ReadToEnd();
                MibelixCAMT camt = new MibelixCAMT(strDatei);
                Global.gUms = camt.Umsaetze;
            }
            return Global.gUms.Count > 0;
        }

        /// <summary>
        /// Reads OFX transactions into gUms, then sets the first entry's Konto.ID to the account
        /// chosen in the import form.
        /// </summary>
        private static bool ParseUmsOFX(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;
                Global.gUms = new List<MibelixUmsatz>();
                Global.gKategorie = new List<MibelixKategorieDaten>();
                AddUmsaetzeOFX(sr);
            }
            if (Global.gUms.Count() > 0)
                Global.gUms[0].Konto.ID = Global.gfrmImport.k.GetKontoID("", "");

            return Global.gUms.Count() > 0;
       }

        /// <summary>
        /// Treats each line as an SGML-style tag with its value after the '&gt;'. STMTTRN starts a
        /// new entry, and /STMTTRN adds it when date and amount are set. CURDEF is stored on
        /// whichever entry object is current at that point. Lines after the first are trimmed of
        /// tabs only, because GetOFXTag needs '&lt;' as the very first character.
        /// </summary>
        private static int AddUmsaetzeOFX(StreamReader sr)
        {
            int i = 0;
            bool bAll = false;
            string Tag_Inhalt = "";
            int pos = 0;

            Global.gUms.Clear();

            MibelixUmsatz u = new MibelixUmsatz();

            string zeile = sr.ReadLine();
            double dLen = sr.BaseStream.Length;
            double dLenR = 0;
            Global.NewProgress("Lese Umsätze", "", true);
            while (!sr.EndOfStream)
            {
                dLenR += zeile.Length;
                if (zeile.Length > 0)
                {
                    Tag_Inhalt = GetOFXTag(zeile, ref pos);

                    if (Tag_Inhalt == "BANKID") //ist Banleitzahl
                    { }
                    else if (Tag_Inhalt == "ACCTID") //ist Kontonummer
                    { }
                    else if (Tag_Inhalt == "CURDEF") //ist Währung
                    {
                        u.Betrag.Waehrung = zeile.Substring(pos + 1);
                    }
                    else if (Tag_Inhalt == "STMTTRN") // neue Bewegung
                    {
                        u = new MibelixUmsatz();
                        bAll = false;
                    }
                    else if (Tag_Inhalt == "DTPOSTED")
                    {
                        // Keeps the first eight digits of the OFX date-time (year, month, day) and
                        // drops any time and zone part.
                        u.Buchungsdatum = zeile.Substring(pos + 1, 8);
                    }
                    else if (Tag_Inhalt == "DTAVAIL")
                    {
                        u.Wertstellungsdatum = zeile.Substring(pos + 1, 8);
                    }
                    else if (Tag_Inhalt == "TRNAMT")
                    {
                        // OFX amounts have a decimal point, e.g. "-19.99".
                        u.Betrag.Betrag = Global.ConvQIFBetrag2HBCI(zeile.Substring(pos + 1));
                    }
                    else if (Tag_Inhalt == "NAME")
                    {
                        u.Empf.Add(zeile.Substring(pos + 1));
                    }
                    else if (Tag_Inhalt == "MEMO")
                    {
                        u.VWZ.Add(zeile.Substring(pos + 1));
                    }
                    else if (Tag_Inhalt == "/STMTTRN")
                    {
                        if (u.Buchungsdatum != "" && u.Betrag.Betrag != "")
                        {
                            Global.gUms.Add(u);
                            i = i + 1;
                        }
                    }
                }
                // As in the CSV reader, the progress bar is refreshed on every line while i is a
                // multiple of 10.
                if (i % 10 == 0) 
                    Global.gfrmImport.SetProgress(dLenR * 100 / dLen, i.ToString() + " Umsätze gelesen");
                zeile = sr.ReadLine().Trim(new char[] { '\t' });

            }
            Global.CloseProgress();
            return i;
        }

        /// <summary>
        /// Returns the tag name between '&lt;' and the first '&gt;' and sets iPos to that '&gt;'.
        /// Example: "&lt;TRNAMT&gt;-19.99" returns "TRNAMT" with iPos 7, so the caller's
        /// Substring(8) is "-19.99". A closing STMTTRN anywhere in the line returns "/STMTTRN"; a
        /// line not starting with '&lt;', or an empty line, returns "". In those cases iPos keeps
        /// its old value.
        /// </summary>
        private static string GetOFXTag(string sLine, ref int iPos)
        {
            try
            {
                if (sLine[0] != '<') return "";

                if (sLine.IndexOf("</STMTTRN>") > -1) return "/STMTTRN";

                iPos = sLine.IndexOf('>');
                if (iPos < 0) return "";

                return sLine.Substring(1, iPos - 1);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// One TAN found in the file: Index is the zero-padded index text, iIndex its number for
        /// sorting, and bOK is true only for a six-digit TAN.
        /// </summary>
        public class clsTAN
        {
            public int iIndex { get; set; }
            public string Index { get; set; }
            public string TAN { get; set; }
            public bool bOK { get; set; }
        }

        /// <summary>
        /// Filled by ParseTAN and written by WriteToDB.WriteTANsToDB after the user confirms.
        /// </summary>
        public static List<clsTAN> mTANs = new List<clsTAN>();

        /// <summary>
        /// Lets the user pick a file, parses it and shows a summary. With exactly one entry, the
        /// short message is used whatever mNOKTans is. The write happens only on OK, and any
        /// exception returns false.
        /// </summary>
        public static bool ImportTAN()
        {
            try
            {
                mTANs = new List<Import.clsTAN>();
                string sFile = "";
                if (!GetTANImportFile(out sFile)) return false;
                ParseTAN(sFile);
                if (mTANs.Count > 0)
                {
                    string sMsg = "Es wurden " + mTANs.Count.ToString() + " gültige TANs";
                    if (mTANs.Count < 2) sMsg = "Es wurde eine TAN gefunden.";
                    else if (mNOKTans > 0)
                    {
                        if (mNOKTans < 2) sMsg += " und eine fehlerhafte TAN gefunden.";
                        else sMsg = sMsg + " und " + mNOKTans.ToString() + " fehlerhafte TANs gefunden.";
                    }
                    else sMsg += " gefunden.";
                    sMsg = sMsg + Environment.NewLine + "Um diese zu importieren, klicken Sie auf 'OK'.";
                    if (MessageBox.Show(sMsg, "Import TAN", MessageBoxButton.OKCancel) == MessageBoxResult.OK) WriteToDB.WriteTANsToDB();

                }
                else
                {
                    MessageBox.Show("Es wurden keine TAN gefunden.", "Import TAN", MessageBoxButton.OKCancel);
                    return false;
                }
            }
            catch (Exception) { return false; }
            return true;
        }

        /// <summary>
        /// Scans each line character by character. Each run of digits collects in mInhalt and is
        /// passed to LoadTAN when a non-digit or the line end finishes it. mIndex carries over
        /// between lines, so an index applies to all following TANs until the next index. The list
        /// is sorted at the end; OrderBy is stable, so TANs with the same index keep their file
        /// order. Exceptions, including an unopenable file, return false.
        /// </summary>
        public static bool ParseTAN(string sFile)
        {
            short intB;
            string zeile;
                   
            try
            {
                mTANs = new List<clsTAN>();
                intB = 0;

                using (StreamReader sr = GetStreamReader(sFile))
                {
                    mIndex = "";
                    mInhalt = "";
                    mNOKTans = 0;

                    zeile = "";
                    if (!sr.EndOfStream) zeile = sr.ReadLine();

                    while (!sr.EndOfStream || zeile != "")
                    {
                        if (zeile == null) break;

                        foreach (char ch in zeile.ToCharArray())
                        {
                            // Example: the line "1 123456 234567" gives the index "001" and then
                            // two valid TANs under it.
                            if (Int16.TryParse(ch.ToString(), out intB))
                            {
                                mInhalt += ch.ToString();
                            }
                            else
                            {
                                if (mInhalt != "")
                                {
                                    LoadTAN();
                                    mInhalt = "";
                                }
                            }
                        }
                        if (mInhalt != "") LoadTAN();
                         mInhalt = "";
                        zeile  = sr.ReadLine();
                    }

                }

                mTANs = mTANs.OrderBy(si => si.iIndex).ToList();
            }
            catch (Exception) { return false; }
            return true;
        }
        
        private static string mInhalt = "";
        private static string mIndex = "";
        private static int mNOKTans = 0;

        /// <summary>
        /// A run of 1–3 digits with a value of 1..999 is taken as the index for the following TANs,
        /// zero-padded to 3 characters (e.g. "7" becomes "007"). Any other run, including "0" or
        /// "000", is taken as a TAN; before the first index it is dropped. Only 6-digit runs count
        /// as valid; others count towards mNOKTans.
        /// </summary>
        private static void LoadTAN()
        {
            // Runs too long to fit in Int32 fail the parse below and are dropped without counting
            // as faulty.
            int iValue = 0;
            
            //Index eingelesen
            if (Int32.TryParse(mInhalt, out iValue))
            {
                if (mInhalt.Length < 4 && iValue > 0 && iValue < 1000)
                {
                    mIndex = mInhalt.PadLeft(3, '0');
                }

                else
                {
                    iValue = 0;
                    int.TryParse(mInhalt, out iValue);

                    clsTAN sTan = new clsTAN();

                    // A six-digit run is always below 1000000, and leading zeros count towards the
                    // six. Example: "012345" is a valid TAN.
                    if (mIndex != "" && iValue < 1000000 && mInhalt.Length == 6)
                    {
                        sTan.Index = mIndex;
                        sTan.iIndex = Int32.TryParse(mIndex, out iValue) ? iValue : 0;
                        sTan.TAN = mInhalt;
                        sTan.bOK = true;
                    }
                    else if (mIndex != "" && mInhalt != "")
                    {
                        sTan.Index = mIndex;
                        sTan.iIndex = Int32.TryParse(mIndex, out iValue) ? iValue : 0;
                        sTan.TAN = mInhalt;
                        sTan.bOK = false;
                        mNOKTans++;
                    }
                    // TAN is still null only when no index has been read yet, so such runs are
                    // dropped.
                    if (sTan.TAN != null) mTANs.Add(sTan);
                }
            }
        }

        /// <summary>
        /// Opens a single-file dialog in the folder above gsPathAppData, using the global filter
        /// and default extension. Returns false when the dialog is cancelled.
        /// </summary>
        private static bool GetTANImportFile(out string sFile)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = Global.gDefaultExtension;
            dlg.Filter = Global.gFilter;

            string strDrive = System.IO.Directory.GetDirectoryRoot(Global.gsPathAppData).Trim('\\');

            dlg.InitialDirectory = Path.GetDirectoryName(Global.gsPathAppData);
            dlg.Multiselect = false;

            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                sFile = dlg.FileName;
                return true;
            }
            else
            {
                sFile = "";
                return false;
            }
        }

        /// <summary>
        /// Accepted spellings of the SEPA sequence types, in upper case, which GetSequenz maps to
        /// the four codes. Example: "E" and "FIRST" map to "FRST", and "1" maps to "OOFF".
        /// </summary>
        public static string[] Seq_FRST = new string[] { "ERSTMALIG", "FRST", "E", "FIRST" };
        public static string[] Seq_OOFF = new string[] { "EINMALIG", "OOFF", "1" };
        public static string[] Seq_RCUR = new string[] { "WIEDERKEHREND", "RCUR", "W" };
        public static string[] Seq_FNAL = new string[] { "LETZTMALIG", "FNAL", "L", "FINAL", "LAST" };

        /// <summary>
        /// Only CSV is handled; any other format returns false without a message.
        /// </summary>
        public static bool ParseEmpf(string sFile)
        {
            mFile = sFile;
            bool rv = false;
            switch (Global.gFormat)
            {
                case Global.eFormat.CSV: rv = ParseEmpfCSV(sFile);
                    break;

            }
            if (rv && !bZuord) MessageBox.Show("Es wurden " + Global.gEmpf.Count().ToString() + " Empfängerzeilen gefunden.", Global.gName);

            return rv;
        }

        /// <summary>
        /// The header must be the first line. The result is true even when no rows follow.
        /// </summary>
        private static bool ParseEmpfCSV(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;

                string sLine = sr.ReadLine();

                if (!CheckCSV(sLine, sr)) return false;

                if (bZuord) return true;

                Global.gEmpf = new List<Empfaenger>();

                AddEmpfaenger(sr);
            }
            return true;
        }

        /// <summary>
        /// Reads recipient rows until the first empty line or end of stream. Rows are split by
        /// SplittLine without multi-line joining. Every row is added, and the OK flags are set to
        /// true without any check here. Returns the number of rows added.
        /// </summary>
        private static int AddEmpfaenger(StreamReader sr)
        {
            string strIBAN = "";
            string strBIC = "";
            string strKto = "";
            string strBLZ = "";
            int i = 0;

            Global.gEmpf.Clear();

            Empfaenger e = new Empfaenger();
         
            string zeile = sr.ReadLine();

            int iFieldNA = Global.gAnzahlCSVFields;
            string[] sEmpf = new string[Global.gAnzahlCSVFields];
            // BIC values are trimmed of spaces and NUL characters.
            char[] chrTrim = new char[] {' ','\0'};
            

            while (zeile != "")
            {
                e = new Empfaenger();
                sEmpf = SplittLine(zeile, false);

                // Slots within the header width that SplittLine left null are set to "", so Trim
                // cannot throw for short rows. Columns mapped beyond gAnzahlCSVFields are not
                // covered.
                for (int j = 0; j < iFieldNA; j++)
                {
                    if (sEmpf[j] == null) sEmpf[j] = "";
                }

                e.Name1 = sEmpf.Count() > Global.gCSVFields.Name1 && Global.gCSVFields.Name1 > -1 ? sEmpf[Global.gCSVFields.Name1].Trim() : "";
                e.Name2 = sEmpf.Count() > Global.gCSVFields.Name2 && Global.gCSVFields.Name2 > -1 ? sEmpf[Global.gCSVFields.Name2].Trim() : "";

                strKto = sEmpf.Count() > Global.gCSVFields.Konto && Global.gCSVFields.Konto > -1 ? sEmpf[Global.gCSVFields.Konto].Trim() : "";
                strBLZ = sEmpf.Count() > Global.gCSVFields.BLZ && Global.gCSVFields.BLZ > -1 ? sEmpf[Global.gCSVFields.BLZ].Trim() : "";
                strIBAN = sEmpf.Count() > Global.gCSVFields.IBAN && Global.gCSVFields.IBAN > -1 ? sEmpf[Global.gCSVFields.IBAN].Trim() : "";
                strBIC = sEmpf.Count() > Global.gCSVFields.BIC && Global.gCSVFields.BIC > -1 ? sEmpf[Global.gCSVFields.BIC].Trim(chrTrim) : "";

                // A valid BIC is taken first. If characters 5 and 6 of the BIC are "DE", the IBAN
                // must pass IsIBAN; for other countries the IBAN is taken as given. Without a
                // valid BIC, the IBAN must pass IsIBAN.
                if (SepaCheck.IsBIC(strBIC)) e.BIC = strBIC;

                if (!string.IsNullOrEmpty(e.BIC))
                {
                    if (e.BIC.Substring(4, 2) == "DE")
                    {
                        if (SepaCheck.IsIBAN(strIBAN)) e.IBAN = strIBAN;
                    }
                    else
                    {
                        e.IBAN = strIBAN;
                    }
                }
                else
                {
                    if (SepaCheck.IsIBAN(strIBAN)) e.IBAN = strIBAN;
                }

                // Missing parts are filled in. A BIC is derived from the IBAN; with a BIC only,
                // the IBAN stays empty; with neither, both come from BLZ and account number. The
                // blank strings passed by ref receive the helper's output, which is used as is.
                if (e.IBAN != null && e.BIC == null)
                {
                    strBIC = "".PadRight(12, ' ');
                    SepaCheck.CheckIBANBIC(strIBAN, ref strBIC);
                    e.BIC = strBIC;
                }
                else if (e.IBAN == null && e.BIC != null)
                {
                    e.IBAN = "";
                    e.BIC = strBIC;
                }
                else if (e.IBAN == null && e.BIC == null)
                {
                    strIBAN = "".PadRight(35, ' ');
                    strBIC = "".PadRight(12, ' ');
                    SepaCheck.GetIBANandBICFromKonto(strBLZ, strKto, ref strIBAN, ref strBIC);
                    e.IBAN = strIBAN;
                    e.BIC = strBIC;
                }
                // An IBAN starting with "DE" marks a domestic recipient and any other prefix a
                // foreign one. An IBAN of length 0 or 1 leaves Typ unchanged.
                if (e.IBAN.Length > 1)
                    e.Typ = e.IBAN.Substring(0, 2) == "DE" ? (int)MibelixEmpfRecord.MibelixEmpfTyp.Inländer : (int)MibelixEmpfRecord.MibelixEmpfTyp.Ausländer;

                e.Bankname = sEmpf.Count() > Global.gCSVFields.BankName && Global.gCSVFields.BankName > -1 ? sEmpf[Global.gCSVFields.BankName].Trim() : "";
                e.Bankort = sEmpf.Count() > Global.gCSVFields.BankOrt && Global.gCSVFields.BankOrt > -1 ? sEmpf[Global.gCSVFields.BankOrt].Trim() : "";

                for(int no_vwz = 0; no_vwz < Global.gCSVFields.VWZIndex.Count()  ; no_vwz ++)
                {
                    if (Global.gCSVFields.VWZIndex[no_vwz] < 0)
                        break;
                    if (sEmpf.Count() > Global.gCSVFields.VWZIndex[no_vwz])
                        e.VWZ.Add(CleanVWZ(sEmpf[Global.gCSVFields.VWZIndex[no_vwz]]));
                }

                e.Strasse = sEmpf.Count() > Global.gCSVFields.Strasse && Global.gCSVFields.Strasse > -1 ? sEmpf[Global.gCSVFields.Strasse].Trim() : "";
                e.Ort = sEmpf.Count() > Global.gCSVFields.Ort && Global.gCSVFields.Ort > -1 ? sEmpf[Global.gCSVFields.Ort].Trim() : "";
                e.Telefon = sEmpf.Count() > Global.gCSVFields.Telefon && Global.gCSVFields.Telefon > -1 ? sEmpf[Global.gCSVFields.Telefon].Trim() : "";
                e.Betrag = sEmpf.Count() > Global.gCSVFields.Betrag && Global.gCSVFields.Betrag > -1 ? sEmpf[Global.gCSVFields.Betrag].Trim() : "";
                e.Währung = sEmpf.Count() > Global.gCSVFields.Waehrung && Global.gCSVFields.Waehrung > -1 ? sEmpf[Global.gCSVFields.Waehrung].Trim() : "";
                e.Mandatsref = sEmpf.Count() > Global.gCSVFields.Mandatsref && Global.gCSVFields.Mandatsref > -1 ? sEmpf[Global.gCSVFields.Mandatsref].Trim() : "";
                e.DtOfSgntr = sEmpf.Count() > Global.gCSVFields.DtOfSgntr && Global.gCSVFields.DtOfSgntr > -1 ? sEmpf[Global.gCSVFields.DtOfSgntr].Trim() : "";
                e.Sequenz = sEmpf.Count() > Global.gCSVFields.Sequenz && Global.gCSVFields.Sequenz > -1 ? sEmpf[Global.gCSVFields.Sequenz].Trim() : "";
                if (e.Sequenz != "") e.Sequenz = GetSequenz(e.Sequenz);

                e.bAdd = true;
                e.BICOK = true;
                e.IBANOK = true;
                e.MandatOK = true;
                Global.gEmpf.Add(e);
                i++;
                zeile = sr.EndOfStream ? "" : sr.ReadLine();
            }

            return i;
        }

        /// <summary>
        /// The XML case does nothing, so rv stays false and the "none found" message appears.
        /// </summary>
        public static bool ParseMandat(string sFile)
        {
            mFile = sFile;
            bool rv = false;
            switch (Global.gFormat)
            {
                case Global.eFormat.CSV: rv = ParseMandatCSV(sFile);
                    break;
                case Global.eFormat.XML:
                    break;

            }
            if (rv && !bZuord) MessageBox.Show("Es wurden " + Global.gMandat.Count().ToString() + " Mandatsreferenzen gefunden.", Global.gName);
            else if (!rv) MessageBox.Show("Es wurden keine Mandatsreferenzen gefunden!", Global.gName);

            return rv;
        }

        /// <summary>
        /// The header is the first line. The result is true only when at least one mandate was
        /// kept.
        /// </summary>
        private static bool ParseMandatCSV(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;

                string sLine = sr.ReadLine();

                if (!CheckCSV(sLine, sr)) return false;

                if (bZuord) return true;

                Global.gMandat = new List<Mandat>();

                AddMandat(sr);
            }
            return Global.gMandat.Count > 0;
        }

        /// <summary>
        /// Reads mandate rows with the joining ReadLine until an empty line or end of stream. IBAN
        /// and BIC are validated separately and filled in like recipients. A mandate is kept only
        /// with both a reference and a sequence type. Any exception, including a signature date
        /// that does not convert to a number, shows the failing line and stops with the mandates
        /// read so far.
        /// </summary>
        private static int AddMandat(StreamReader sr)
        {
            string strIBAN = "";
            string strBIC = "";
            string strKto = "";
            string strBLZ = "";
            int i = 0;

            Global.gMandat.Clear();

            Mandat m = new Mandat();

            string zeile = ReadLine(sr);

            string[] sMandat = new string[Global.gAnzahlCSVFields];
            try
            {
                while (zeile != "")
                {
                    m = new Mandat();
                    sMandat = SplittLine(zeile, false);

                    m.Name1 = sMandat.Count() > Global.gCSVFields.Name1 && Global.gCSVFields.Name1 > -1 ? sMandat[Global.gCSVFields.Name1].Trim() : "";
                    m.Name2 = sMandat.Count() > Global.gCSVFields.Name2 && Global.gCSVFields.Name2 > -1 ? sMandat[Global.gCSVFields.Name2].Trim() : "";

                    strKto = sMandat.Count() > Global.gCSVFields.Konto && Global.gCSVFields.Konto > -1 ? sMandat[Global.gCSVFields.Konto].Trim() : "";
                    strBLZ = sMandat.Count() > Global.gCSVFields.BLZ && Global.gCSVFields.BLZ > -1 ? sMandat[Global.gCSVFields.BLZ].Trim() : "";
                    strIBAN = sMandat.Count() > Global.gCSVFields.IBAN && Global.gCSVFields.IBAN > -1 ? sMandat[Global.gCSVFields.IBAN].Trim() : "";
                    strBIC = sMandat.Count() > Global.gCSVFields.BIC && Global.gCSVFields.BIC > -1 ? sMandat[Global.gCSVFields.BIC].Trim() : "";

                    if (SepaCheck.IsIBAN(strIBAN)) m.IBAN = strIBAN;
                    if (SepaCheck.IsBIC(strBIC)) m.BIC = strBIC;

                    if (m.IBAN != null && m.BIC == null)
                    {
                        strBIC = "".PadRight(12, ' ');
                        SepaCheck.CheckIBANBIC(strIBAN, ref strBIC);
                        m.BIC = strBIC;
                    }
                    else if (m.IBAN == null && m.BIC != null)
                    {
                        m.IBAN = "";
                        m.BIC = strBIC;
                    }
                    else if (m.IBAN == null && m.BIC == null)
                    {
                        strIBAN = "".PadRight(35, ' ');
                        strBIC = "".PadRight(12, ' ');
                        SepaCheck.GetIBANandBICFromKonto(strBLZ, strKto, ref strIBAN, ref strBIC);
                        m.IBAN = strIBAN;
                        m.BIC = strBIC;
                    }

                    m.Mandatsref = sMandat.Count() > Global.gCSVFields.Mandatsref && Global.gCSVFields.Mandatsref > -1 ? sMandat[Global.gCSVFields.Mandatsref].Trim() : "";
                    m.DtOfSgntr = sMandat.Count() > Global.gCSVFields.DtOfSgntr && Global.gCSVFields.DtOfSgntr > -1 ? sMandat[Global.gCSVFields.DtOfSgntr].Trim() : "";
                    m.Sequenz = sMandat.Count() > Global.gCSVFields.Sequenz && Global.gCSVFields.Sequenz > -1 ? sMandat[Global.gCSVFields.Sequenz].Trim() : "";
                    if (m.Sequenz != "") m.Sequenz = GetSequenz(m.Sequenz);
                    if (m.DtOfSgntr != "")
                    {
                        // When the converted signature date, read as a number, is below 20000000,
                        // it is cleared rather than kept.
                        if (Convert.ToInt32(Procs.MibelixProcs.ConvDateString2HBCI(m.DtOfSgntr)) < 20000000) m.DtOfSgntr = "";

                    }
                    if (m.Mandatsref != "" && m.Sequenz != "")
                    {
                        Global.gMandat.Add(m);
                        i++;
                    }
                    zeile = sr.EndOfStream ? "" : ReadLine(sr);
                }
            }
            catch (Exception e)
             {
                 MessageBox.Show("Ein Fehler ist aufgetreten\r\n" + zeile + Environment.NewLine + e.Message, "AddMandat");
             }

            return i;
        }

        /// <summary>
        /// Starts a fresh category list before dispatching, so a failed parse leaves it empty.
        /// </summary>
        public static bool ParseKategorie(string sFile)
        {
            mFile = sFile;
            bool rv = false;
            Global.gKategorie = new List<Mibelix.Banco.Parser.MibelixKategorieDaten>();
            switch (Global.gFormat)
            {
                case Global.eFormat.CSV: rv = ParseKategorieCSV(sFile);
                    break;

                case Global.eFormat.QIF: rv = ParseKategorieQIF(sFile);
                    break;

            }
            if (rv && !bZuord) MessageBox.Show("Es wurden " + Global.gKategorie.Count().ToString() + " Kategorien gefunden.", Global.gName);

            return rv;
        }

        private static bool ParseKategorieCSV(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;

                Encoding m_Encoding = sr.CurrentEncoding;

                string sLine = sr.ReadLine();

                if (!CheckCSV(sLine, sr)) return false;

                if (bZuord) return true;

                AddKategorie(sr);
            }

            return true;
        }

        /// <summary>
        /// AddQIFKat reads the whole file as a category section, including its first line.
        /// </summary>
        private static bool ParseKategorieQIF(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;
                AddQIFKat(sr);
            }

            return true;
        }

        /// <summary>
        /// Quotes are removed from whole lines and each line is split on the first delimiter
        /// character. Unlike SplittLine, a quoted field that contains the delimiter is therefore
        /// split. Every line is added, even with an empty name, until an empty line or end of
        /// stream.
        /// </summary>
        private static int AddKategorie(StreamReader sr)
        {
            int i = 0;

            Global.gKategorie.Clear();

            MibelixKategorieDaten k = new MibelixKategorieDaten();

            string zeile = sr.ReadLine().Replace("\"", "");

            string[] sKat = new string[Global.gAnzahlCSVFields];

            while (zeile != "")
            {
                k = new MibelixKategorieDaten();
                sKat = zeile.Split(Global.gTrennzeichen[0]);

                k.Einnahme = sKat.Count() > Global.gCSVFields.Einnahmen && Global.gCSVFields.Einnahmen > -1 ? Global.IsKatEinnahme(sKat[Global.gCSVFields.Einnahmen]) : false;
                k.Name = sKat.Count() > Global.gCSVFields.Kat && Global.gCSVFields.Kat > -1 ? sKat[Global.gCSVFields.Kat].Trim() : "";

                Global.gKategorie.Add(k);

                i++;
                zeile = sr.EndOfStream ? "" : sr.ReadLine().Replace("\"", "");
            }

            return i;
        }

        /// <summary>
        /// Dispatches by format without any message of its own; each reader reports its own
        /// failures.
        /// </summary>
        public static bool ParseZahlung(string sFile)
        {
            mFile = sFile;
            bool rv = false;
            switch (Global.gFormat)
            {
                case Global.eFormat.CSV: rv = ParseZahlungCSV(sFile);
                    break;

                case Global.eFormat.XML: rv = ParseZahlungXML(sFile);
                    break;

                case Global.eFormat.DTAZV: rv = ParseZahlungDTAZV(sFile);
                    break;
            }

            return rv;
        }

        /// <summary>
        /// The whole file goes to MibelixDTAZV. The result is true only when the amount and the
        /// counterpart's IBAN and BIC are all present. Any exception is shown and returns false.
        /// </summary>
        private static bool ParseZahlungDTAZV(string sFile)
        {
            try
            {
                using (StreamReader sr = GetStreamReader(sFile))
                {
                    if (sr == null) return false;

                    string strDatei = sr.ReadToEnd();
                    MibelixDTAZV dtazv = new MibelixDTAZV(strDatei, true);
                    Global.gDTAZVData = dtazv.Data;
                    if (string.IsNullOrEmpty(Global.gDTAZVData.Betrag.Betrag)) return false;
                    if (string.IsNullOrEmpty(Global.gDTAZVData.GegenKonto.IBAN) ||
                        string.IsNullOrEmpty(Global.gDTAZVData.GegenKonto.BIC)) return false;
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Ein Fehler ist aufgetreten:\r\n" + e.Message, "Import DTAZV");
                return false;
            }
        }

        /// <summary>
        /// After CheckCSV the reader is rewound, so AddZahlung starts at the header row. That row
        /// is kept only if its amount cell still has text after ClearBetrag. All rows go into
        /// gAuftraege[0]; gAuftraege[1] stays empty.
        /// </summary>
        private static bool ParseZahlungCSV(string sFile)
        {

            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;

                string sLine = sr.ReadLine();

                if (!CheckCSV(sLine, sr)) return false;

                if (bZuord) return true;

                Global.gAuftraege = new List<MibelixAuftrag>[2];
                Global.gAuftraege[0] = new List<MibelixAuftrag>();
                Global.gAuftraege[1] = new List<MibelixAuftrag>();
                sr.DiscardBufferedData();
                sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                sr.BaseStream.Position = 0;
                AddZahlung(sr);
            }

            return true;
        }

        /// <summary>
        /// Copies the mapped columns of each row into a MibelixAuftrag until an empty line or end
        /// of stream. Date columns pass through ConvDateString2HBCI, and the sequence type through
        /// GetSequenz. When there is no IBAN column but an account column exists, the IBAN and BIC
        /// come from GetIBANandBICFromKonto. An account column that holds a valid IBAN is moved
        /// into the IBAN, with the BLZ column used as BIC.
        /// </summary>
        private static int AddZahlung(StreamReader sr)
        {
            int i = 0;
            MibelixAuftrag a = new MibelixAuftrag();

            string zeile = sr.ReadLine();

            string[] sAP = new string[Global.gAnzahlCSVFields];

            while (zeile != "")
            {
                a = new MibelixAuftrag();
                sAP = SplittLine(zeile, false);

                a.Empfaenger = sAP.Count() > Global.gCSVFields.Name1 && Global.gCSVFields.Name1 > -1 ? sAP[Global.gCSVFields.Name1].Trim() : "";
                a.GegenKonto.BLZ = sAP.Count() > Global.gCSVFields.BLZ && Global.gCSVFields.BLZ > -1 ? sAP[Global.gCSVFields.BLZ].Trim().Replace(" ", "") : "";
                a.GegenKonto.Nummer = sAP.Count() > Global.gCSVFields.Konto && Global.gCSVFields.Konto > -1 ? sAP[Global.gCSVFields.Konto].Trim() : "";
                a.GegenKonto.BIC = sAP.Count() > Global.gCSVFields.BIC && Global.gCSVFields.BIC > -1 ? sAP[Global.gCSVFields.BIC].Trim() : "";
                a.GegenKonto.IBAN = sAP.Count() > Global.gCSVFields.IBAN && Global.gCSVFields.IBAN > -1 ? sAP[Global.gCSVFields.IBAN].Replace(" ", "") : "";
                a.Betrag.Betrag = sAP.Count() > Global.gCSVFields.Betrag && Global.gCSVFields.Betrag > -1 ? sAP[Global.gCSVFields.Betrag].Trim() : "";
                a.Betrag.Waehrung = sAP.Count() > Global.gCSVFields.Waehrung && Global.gCSVFields.Waehrung > -1 ? sAP[Global.gCSVFields.Waehrung].Trim() : "";
                a.Turnus = sAP.Count() > Global.gCSVFields.Turnus && Global.gCSVFields.Turnus > -1 ? sAP[Global.gCSVFields.Turnus].Trim() : "";
                a.TextSchl = sAP.Count() > Global.gCSVFields.TextSchl && Global.gCSVFields.TextSchl > -1 ? sAP[Global.gCSVFields.TextSchl].Trim() : "";
                a.Turnus = sAP.Count() > Global.gCSVFields.Turnus && Global.gCSVFields.Turnus > -1 ? sAP[Global.gCSVFields.Turnus].Trim() : "";
                a.AusfDatum = sAP.Count() > Global.gCSVFields.Datum && Global.gCSVFields.Datum > -1 ? Procs.MibelixProcs.ConvDateString2HBCI(sAP[Global.gCSVFields.Datum].Trim()) : "";
                a.Faellig = sAP.Count() > Global.gCSVFields.Faellig && Global.gCSVFields.Faellig > -1 ? Procs.MibelixProcs.ConvDateString2HBCI(sAP[Global.gCSVFields.Faellig].Trim()) : "";
                a.Mandatsref = sAP.Count() > Global.gCSVFields.Mandatsref && Global.gCSVFields.Mandatsref > -1 ? sAP[Global.gCSVFields.Mandatsref].Trim() : "";
                a.DtOfSgntr = sAP.Count() > Global.gCSVFields.DtOfSgntr && Global.gCSVFields.DtOfSgntr > -1 ? Procs.MibelixProcs.ConvDateString2HBCI(sAP[Global.gCSVFields.DtOfSgntr].Trim()) : "";
                a.SequenceTyp = sAP.Count() > Global.gCSVFields.Sequenz && Global.gCSVFields.Sequenz > -1 ? sAP[Global.gCSVFields.Sequenz].Trim().ToUpper() : "";
                if (a.SequenceTyp != "") a.SequenceTyp = GetSequenz(a.SequenceTyp);
                a.GläubigerID = sAP.Count() > Global.gCSVFields.GID && Global.gCSVFields.GID > -1 ? sAP[Global.gCSVFields.GID].Trim() : "";
                a.AuftragTyp = sAP.Count() > Global.gCSVFields.Typ && Global.gCSVFields.Typ > -1 ? sAP[Global.gCSVFields.Typ].Trim() : "";
                a.EmpfBankName = sAP.Count() > Global.gCSVFields.BankName && Global.gCSVFields.BankName > -1 ? sAP[Global.gCSVFields.BankName].Trim() : "";
                a.EmpfBankOrt = sAP.Count() > Global.gCSVFields.BankOrt && Global.gCSVFields.BankOrt > -1 ? sAP[Global.gCSVFields.BankOrt].Trim() : "";
                a.LfdNr = sAP.Count() > Global.gCSVFields.LfdNr && Global.gCSVFields.LfdNr > -1 ? sAP[Global.gCSVFields.LfdNr].Trim() : "";
                a.Turnus = sAP.Count() > Global.gCSVFields.Turnus && Global.gCSVFields.Turnus > -1 ? sAP[Global.gCSVFields.Turnus].Trim() : "";
                a.ErstmalsAusf = sAP.Count() > Global.gCSVFields.Erstmal && Global.gCSVFields.Erstmal > -1 ? Procs.MibelixProcs.ConvDateString2HBCI(sAP[Global.gCSVFields.Erstmal].Trim()) : "";
                a.LetztmalsAusf = sAP.Count() > Global.gCSVFields.Letztmal && Global.gCSVFields.Letztmal > -1 ? Procs.MibelixProcs.ConvDateString2HBCI(sAP[Global.gCSVFields.Letztmal].Trim()) : "";

                for (int no_vwz = 0; no_vwz < Global.gCSVFields.VWZIndex.Count(); no_vwz++)
                {
                    if (Global.gCSVFields.VWZIndex[no_vwz] < 0)
                        break;

                    a.Verwendungszweck = sAP[Global.gCSVFields.VWZIndex[no_vwz]];
                }

                if (Global.gCSVFields.IBAN < 0 && Global.gCSVFields.Konto > -1 && Global.gCSVFields.IBAN != Global.gCSVFields.Konto)
                {
                    string strIBAN = "";
                    string strBIC = "";
                    a.GegenKonto.IBAN = SepaCheck.GetIBANandBICFromKonto(a.GegenKonto.BLZ, a.GegenKonto.Nummer, ref strIBAN, ref strBIC);
                    a.GegenKonto.BIC = strBIC;
                }
                if (SepaCheck.IsIBAN(a.GegenKonto.Nummer) && a.GegenKonto.IBAN == "")
                {
                    a.GegenKonto.IBAN = a.GegenKonto.Nummer;
                    a.GegenKonto.BIC = a.GegenKonto.BLZ;
                }

                // cleanbetrag von allem ausser punkt,zahl,komma
                a.Betrag.Betrag = ClearBetrag(a.Betrag.Betrag);
                

                // ClearBetrag keeps only digits, '.' and ','. Example: "-12,50 EUR" becomes
                // "12,50", so the sign is lost. A header cell "BETRAG" becomes "" and the row is
                // skipped here.
                if (a.Betrag.Betrag != "")
                {
                    Global.gAuftraege[0].Add(a);
                    i++;
                }
                zeile = sr.EndOfStream ? "" : sr.ReadLine();
            }
            return i;
        }

        /// <summary>
        /// sFile may list several SEPA XML files separated by '§'. All of them are parsed into one
        /// MibelixSepa before checking.
        /// </summary>
        private static bool ParseZahlungXML(string sFile)
        {
            // sFile may hold several paths separated by '§'; empty parts, such as after a trailing
            // '§', are skipped. With pass-through enabled, files that mix accounts are refused
            // first. All files are parsed into one MibelixSepa, and its two order groups replace
            // gAuftraege. The import fails when no orders exist, when every order lacks an amount,
            // when creditor IDs conflict, or when automatic account selection fails.
            string[] sDateien = sFile.Split('§');
            string strDatei = "";

            MibelixSepa sepa = new MibelixSepa();
            sepa.DoConvertUmlaute = Global.gbConvertUmlaute;
            if (Global.gOptions.XMLPassThrough)
            {
                if (IsMultiLogMultiKonto(sDateien)) return false;
            }
            foreach (string s in sDateien)
            {
                if (s != "")
                {
                    using (StreamReader sr = GetStreamReader(s))
                    {
                        if (sr == null) return false;
                        strDatei = sr.ReadToEnd();
                        sepa.Parse(strDatei);
                    }
                }
            }

            Global.gAuftraege = new List<MibelixAuftrag>[2];
            Global.gAuftraege[0] = new List<MibelixAuftrag>();
            Global.gAuftraege[1] = new List<MibelixAuftrag>();

            Global.gAuftraege = sepa.Auftraege;

            // Group 1 is the one whose entries carry creditor IDs, and the checks in
            // CheckMultipleGlaubigerIDAllowed look only at that group.
            if (Global.gAuftraege[0].Count == 0 && Global.gAuftraege[1].Count == 0)
            {
                MessageBox.Show("Es wurde keine Einzelaufträge gefunden", "Import Zahlungen");
                return false;
            }

            // k counts orders with an empty amount; if that is every order, the file is refused.
            int k = 0;
            for (int i = 0; i < 2; i++)
            {
                foreach (MibelixAuftrag a in Global.gAuftraege[i])
                {
                    if (a.Betrag.Betrag == "") k++;
                }
            }
            if (k == Global.gAuftraege[0].Count + Global.gAuftraege[1].Count)
            {
                MessageBox.Show("Bitte beachten Sie, dass es sind keine Aufträge mit eine Betrag > 0!", "Import Zahlungen");
                return false;
            }

            if (!CheckMultipleGlaubigerIDAllowed(0)) return false;

            // CheckAutoKonto reads [0] of the first non-empty group, which the count check above
            // guarantees exists.
            if (Global.gbAutoKonto) if (!CheckAutoKonto()) return false;
            return true;
        }

        /// <summary>
        /// For each file, compares the 22 characters after the &lt;IBAN&gt; tag that follows each
        /// &lt;PmtInf&gt; with those after the next &lt;PmtInf&gt;. The first difference shows a
        /// message and returns true. A file that cannot be opened also returns true, so
        /// pass-through stops.
        /// </summary>
        private static bool IsMultiLogMultiKonto(string[] sFiles)
        {
            string sData = "";
            int iPos = 0;
            int iPos2 = 0;
            string sCheck = "";
            foreach (string s in sFiles)
            {
                if (s != "")
                {
                    using (StreamReader sr = GetStreamReader(s))
                    {
                        if (sr == null) return true;
                        sData = sr.ReadToEnd();
                        iPos = sData.IndexOf("<PmtInf>");
                        while (iPos > 0)
                        {
                            iPos2 = sData.IndexOf("<IBAN>", iPos);
                            sCheck = sData.Substring(iPos2 + 6, 22);
                            iPos = sData.IndexOf("<PmtInf>", iPos + 10);
                            if (iPos > 0)
                            {
                                iPos2 = sData.IndexOf("<IBAN>", iPos);
                                if (sCheck != sData.Substring(iPos2 + 6, 22))
                                {
                                    MessageBox.Show("Die Datei '" + s + "' enthält mehrere logische Dateien für verschiedene Konten und kann nicht an der Bank weitergelietet werden.", "SEPA-XML-Datei nach Import unverändert an Bank senden");
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Allowed outright when the multiple-creditor-ID option is enabled. Otherwise it refuses
        /// group 1 when it mixes different non-empty creditor IDs. It also refuses when the first
        /// order's ID differs from the ID stored for account 0, if both are non-empty. Any
        /// exception counts as allowed.
        /// </summary>
        private static bool CheckMultipleGlaubigerIDAllowed(int iTyp)
        {
            if (MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.Mehrere_GläubigerIDs, false)) return true;
            try
            {
                if (IsMultiGlaeubigerID(iTyp))
                {
                    MessageBox.Show("Sie versuchen eine Datei mit mehreren Gläubiger-IDs zu importieren." + Environment.NewLine + Environment.NewLine +
                                    "Sie können nur in der Business-Version Dateien mit mehreren Gläubiger-IDs importieren.", "Import");
                    return false;
                }
                if (Global.gAuftraege[1].Count < 1) return true;

                MibelixAuftrag a = Global.gAuftraege[1][0];
                string gid = Global.gGlaeubigerID.GetIDByKonto(0);
                if (a.GläubigerID != "" && a.GläubigerID != gid && gid != "")
                {
                    MessageBox.Show("Sie versuchen eine Datei mit Gläubiger-ID '" + a.GläubigerID + "' zu importieren, haben aber bereits diese Gläubiger-ID hinterlegt: '" + gid + "'." + Environment.NewLine + Environment.NewLine +
                                    "Sie können nur in der Business-Version mit mehreren Gläubiger-IDs pro Datenbank arbeiten.", "Import");
                    return false;
                }
            }
            catch { }
            return true;
        }

        /// <summary>
        /// The first non-null ID becomes the reference, even if it is empty; an empty reference is
        /// then replaced by the next non-empty ID. Example: IDs "", "A", "A", "B" return true at
        /// "B"; IDs "A", "", "A" return false.
        /// </summary>
        private static bool IsMultiGlaeubigerID(int iTyp)
        {
            string gid = "";
            foreach (MibelixAuftrag a in Global.gAuftraege[1])
            {
                if (gid != "" && gid != a.GläubigerID && a.GläubigerID != "")
                {
                    return true;
                }
                if (gid == "" && a.GläubigerID != null) gid = a.GläubigerID;
            }
            return false;
        }

        private static void CheckIBANsandBICs()
        {
            string strIBAN = "";
            string strBIC = "";
            string sError = "";
            foreach (MibelixAuftrag a in Global.gAuftraege[1])
            {
                strIBAN = a.GegenKonto.IBAN;
                strBIC = a.GegenKonto.BIC;
                if (!SepaCheck.CheckIBANBIC(strIBAN, ref strBIC))
                {
                    sError = SepaCheck.GetErrorText();
                }
            }
        }

        /// <summary>
        /// Looks up the account of the first order in the first non-empty group, then looks up
        /// again each time IBAN or BIC differs from the previous order. The IDs are joined with '§'
        /// and split into gsKontoID, which ends with an empty element. Example: IDs 3 then 5 give
        /// "3§5§", that is {"3","5",""}. An account seen again after a different one is added
        /// again, and any unknown account fails with a message.
        /// </summary>
        private static bool CheckAutoKonto()
        {
            int iAuf = Global.gAuftraege[0].Count > 0 ? 0 : 1;
            string strIBAN = Global.gAuftraege[iAuf][0].Konto.IBAN;
            string strBIC = Global.gAuftraege[iAuf][0].Konto.BIC;
            int kto = Global.gfrmImport.k.GetKontoID(strBIC, strIBAN);
            if (kto.Equals(0))
            {
                MessageBox.Show("Die IBAN >" + strIBAN + "< und die BIC >" + strBIC + "< wurde nicht gefunden!" + Environment.NewLine + "Bitte ein Konto aus der Liste auswählen.", "Zahlungen importieren");
                return false;
            }
            string kidString = kto.ToString() + "§";
            foreach (MibelixAuftrag a in Global.gAuftraege[iAuf])
            {
                if (strIBAN != a.Konto.IBAN || strBIC != a.Konto.BIC)
                {
                    strIBAN = a.Konto.IBAN;
                    strBIC = a.Konto.BIC;
                    kto = Global.gfrmImport.k.GetKontoID(strBIC, strIBAN);
                    if (kto.Equals(0))
                    {
                        MessageBox.Show("Die IBAN >" + strIBAN + "< und die BIC >" + strBIC + "< wurde nicht gefunden!" + Environment.NewLine + "Bitte ein Konto aus der Liste auswählen.", "Zahlungen importieren");
                        return false;
                    }
                    kidString = kidString + kto.ToString() + "§";
                }
            }
            Global.gsKontoID = kidString.Split('§');
            return true;
        }

        /// <summary>
        /// Starts the ID list with "0§", then looks up the account whenever the key changes, using
        /// IBAN and BIC or, without an IBAN, account number and BLZ. Account numbers longer than 10
        /// characters lose their last two before lookup. Example: "123456789012" becomes
        /// "1234567890". Konto.ID is set on the entry where the lookup happened. One account with
        /// ID 4 gives {"0","4",""}.
        /// </summary>
        private static bool CheckAutoKontoUms()
        {
            string strIBAN = "";
            string strBIC = "";
            int kto = 0;
            string kidString = kto.ToString() + "§";  
 
            foreach (MibelixUmsatz u in Global.gUms)
            {
                if (u.Konto != null)
                {
                    if ((u.Konto.IBAN != null && (strIBAN != u.Konto.IBAN || strBIC != u.Konto.BIC)) ||
                        (u.Konto.IBAN == null && (strIBAN != u.Konto.Nummer || strBIC != u.Konto.BLZ)))
                    {
                        if (u.Konto.IBAN == null)
                        {
                            strIBAN = u.Konto.Nummer;
                            if (strIBAN.Length > 10) strIBAN = strIBAN.Substring(0, strIBAN.Length - 2);
                            strBIC = u.Konto.BLZ;
                        }
                        else
                        {
                            strIBAN = u.Konto.IBAN;
                            strBIC = u.Konto.BIC;
                        }
                        kto = Global.gfrmImport.k.GetKontoID(strBIC, strIBAN);
                        if (kto.Equals(0))
                        {
                            if(u.Konto.IBAN == null) MessageBox.Show("Die Kontonummer >" + strIBAN + "< und die Bankleitzahl >" + strBIC + "< wurde nicht gefunden!" + Environment.NewLine + "Bitte ein Konto aus der Liste auswählen.", "Umsätze importieren");
                            else MessageBox.Show("Die IBAN >" + strIBAN + "< und die BIC >" + strBIC + "< wurde nicht gefunden!" + Environment.NewLine + "Bitte ein Konto aus der Liste auswählen.", "Umsätze importieren");
                            return false;
                        }
                        u.Konto.ID = kto;                        
                        kidString = kidString + kto.ToString() + "§";
                    }
                }
                else
                {
                    // An entry without a Konto cannot be matched, so automatic selection is
                    // abandoned and the user must pick an account.
                    MessageBox.Show("Das Konto konnte nicht automatisch ermittelt werden!" + Environment.NewLine + "Bitte ein Konto aus der Liste auswählen.", "Umsätze importieren");
                    return false;
                }
            }
            Global.gsKontoID = kidString.Split('§');
            return true;
        }

        private static string ClearBetrag(string sBetrag)
        {
            return Regex.Replace(sBetrag, @"[^0-9.,]", "");
        }

        public static bool ParseOPOS(string sFile)
        {
            mFile = sFile;
            bool rv = false;
            Global.gOPOS = new List<OPOS>();
            switch (Global.gFormat)
            {
                case Global.eFormat.CSV: rv = ParseOPOSCSV(sFile);
                    break;
            }
            if (rv && !bZuord) MessageBox.Show("Es wurden " + Global.gOPOS.Count().ToString() + " offene Posten gefunden.", Global.gName);
            return rv;
        }

        private static bool ParseOPOSCSV(string sFile)
        {
            using (StreamReader sr = GetStreamReader(sFile))
            {
                if (sr == null) return false;

                string sLine = sr.ReadLine();

                if (!CheckCSV(sLine, sr)) return false;

                if (bZuord) return true;

                AddOPOS(sr);
            }

            return true;
        }

        /// <summary>
        /// The caller's ReadLine already consumed the header. Rows are kept only with both an
        /// amount and a name, and reading stops at the first empty line or end of stream.
        /// </summary>
        private static int AddOPOS(StreamReader sr)
        {
            int i = 0;

            Global.gOPOS.Clear();

            OPOS a = new OPOS();

            string zeile = sr.ReadLine();

            string[] sAP = new string[Global.gAnzahlCSVFields];

            while (zeile != "")
            {
                a = new OPOS();
                sAP = SplittLine(zeile, false);

                a.Name = sAP.Count() > Global.gCSVFields.Name1 && Global.gCSVFields.Name1 > -1 ? sAP[Global.gCSVFields.Name1].Trim() : "";
                a.BelegNr = sAP.Count() > Global.gCSVFields.beleg_nr && Global.gCSVFields.beleg_nr > -1 ? sAP[Global.gCSVFields.beleg_nr].Trim() : "";
                a.Datum = sAP.Count() > Global.gCSVFields.Datum && Global.gCSVFields.Datum > -1 ? sAP[Global.gCSVFields.Datum].Trim() : "";
                a.Faellig = sAP.Count() > Global.gCSVFields.Faellig && Global.gCSVFields.Faellig > -1 ? sAP[Global.gCSVFields.Faellig].Trim() : "";
                a.Betrag = sAP.Count() > Global.gCSVFields.Betrag && Global.gCSVFields.Betrag > -1 ? sAP[Global.gCSVFields.Betrag].Trim() : "";
                a.Währung = sAP.Count() > Global.gCSVFields.Waehrung && Global.gCSVFields.Waehrung > -1 ? sAP[Global.gCSVFields.Waehrung].Trim() : "";

                for (int no_vwz = 0; no_vwz < Global.gCSVFields.VWZIndex.Count(); no_vwz++)
                {
                    if (Global.gCSVFields.VWZIndex[no_vwz] < 0)
                        break;
                    if (sAP.Count() > Global.gCSVFields.VWZIndex[no_vwz])
                        a.VWZ.Add(CleanVWZ(sAP[Global.gCSVFields.VWZIndex[no_vwz]]));
                }

                if (a.Betrag != "" && a.Name != "")
                {
                    Global.gOPOS.Add(a);
                    i++;
                }
                zeile = sr.EndOfStream ? "" : sr.ReadLine();
            }
            return i;
        }

        /// <summary>
        /// Splits a row into at most 169 fields plus a terminating "" slot in a 170-slot array; the
        /// remaining slots stay null, and a longer row throws. A quoted field ends at a quote
        /// followed by the delimiter, and inner quotes are removed. With bAnzFields each field adds
        /// one to gAnzahlCSVFields. Example with ';': "a;b";c; gives {"a;b", "c", ""}. The trailing
        /// empty field is not counted, while a;;b gives three fields including an empty one.
        /// </summary>
        private static string[] SplittLine(string s, bool bAnzFields = false)
        {
            string[] sFields = new string[170];
            int FIndex = 0;
            int iPos = 0;

            while (s != "")
            {
                if (bAnzFields) Global.gAnzahlCSVFields++;
                FIndex++;
                if (s.Substring(0, 1) == "\"")
                {
                    iPos = s.IndexOf("\"" + Global.gTrennzeichen, 1);
                    if (iPos > -1)
                    {
                        sFields[FIndex - 1] = s.Substring(1, iPos - 1).Replace("\"", "");
                        // s now starts at the delimiter after the closing quote. That delimiter is
                        // skipped below, so the next pass starts at the following field.
                        s = s.Substring(iPos + 1);
                        //wenn kein Trennzeichen

                        if (Global.gTrennzeichen == "")
                        {
                            // With no delimiter, quoted fields follow each other directly, so the
                            // rest is advanced to the next opening quote.
                            iPos = s.IndexOf("\"");
                            s = s.Substring(iPos);
                        }

                        else
                        {
                            if (s[0] == Global.gTrennzeichen[0]) s = s.Substring(1);
                            else if (s == "") return sFields;
                        }
                    }
                    else
                    {
                        sFields[FIndex - 1] = s.Replace("\"", "");
                        s = "";
                    }
                }
                else
                {
                    //wenn kein Trennzeichen

                    if (Global.gTrennzeichen == "")
                    {
                        sFields[FIndex - 1] = s;
                        s = "";
                    }
                    else
                    {
                        iPos = s.IndexOf(Global.gTrennzeichen);
                        if (iPos > -1)
                        {
                            sFields[FIndex - 1] = s.Substring(0, iPos);
                            s = s.Substring(iPos + 1);
                        }
                        else
                        {
                            sFields[FIndex - 1] = s;
                            s = "";
                        }
                    }
                }
            }
            // This "" marks the end of the fields for readers that stop at the first empty or null
            // slot.
            sFields[FIndex] = "";
            return sFields;

        }

        /// <summary>
        /// Opens the file as UTF-8 when gbUTF8 is set, otherwise with Encoding.Default. This
        /// StreamReader constructor still switches encoding when the file starts with a byte-order
        /// mark. On failure it shows a message and returns null, which every caller checks.
        /// </summary>
        private static StreamReader GetStreamReader(string sFile)
        {
            try
            {
                if (Global.gbUTF8) return new StreamReader(sFile, Encoding.UTF8);
                return new StreamReader(sFile, Encoding.Default);
            }
            catch
            {
                MessageBox.Show("Konnte die Importdatei nicht öffnen. Bitte überprüfen Sie, ob die Datei bereits geöffnet ist", "Import");
                return null;
            }
        }

        /// <summary>
        /// Each Parse* entry stores its file name here.
        /// </summary>
        private static string mFile = "";
        /// <summary>
        /// Running number of the current parent entry in a split-column group, set by AddUmsatz
        /// when bLfdNr is true and cleared when a row without a split amount follows.
        /// </summary>
        private static string mLaufNr = "";
        /// <summary>
        /// Backing field of Zuordnung, reset by every CheckCSV call.
        /// </summary>
        private static bool bZuord = false;
        private static bool mHeader = false;
        /// <summary>
        /// Multi-line joining in ReadLine; ParseUms turns it on and one header layout turns it off.
        /// </summary>
        private static bool mbLF = true;
        /// <summary>
        /// Set only for the layout whose amount sign comes from a type column, and read by
        /// GetBetrag.
        /// </summary>
        private static bool mbCheckBetragType = false;

        /// <summary>
        /// When consecutive entries carry the same closing balance text, the earlier one's balance
        /// is cleared if the later entry has an amount, so only the last of a run keeps it.
        /// Example: 100, 100, 90 becomes "", 100, 90. The balances are compared as text, so
        /// "100,00" and "100.00" count as different.
        /// </summary>
        private static void CheckUmsSaldo()
        {
            string strSaldo = Global.gUms[0].SaldoNach.Betrag;
            string strTmp = "";
            
            for (int i = 1; i < Global.gUms.Count; i++)
            {
                strTmp = Global.gUms[i].SaldoNach.Betrag;
                if (strTmp == strSaldo)
                {
                    if (Global.gUms[i].Betrag.Betrag != "") Global.gUms[i - 1].SaldoNach.Betrag = "";
                }
                strSaldo = strTmp;
            }          
        }

        /// <summary>
        /// Converts DEM amounts and balances to EUR in place. Example: 100 DEM becomes
        /// 51.12918811962185. The text form comes from double.ToString in the current culture.
        /// Returns whether any DEM transaction was found.
        /// </summary>
        private static bool CheckUmsWaehrung()
        {
            // Only Betrag, SaldoVor and SaldoSchluss are converted; SaldoNach stays as read.
            double mDMinEuroEiner = 1 / 1.95583;
            bool bGefunden = false;
            double dBetrag = 0;            

            foreach (MibelixUmsatz u in Global.gUms)
            {
                if (u.Betrag.Waehrung == "DEM")
                {
                    bGefunden = true;
                    dBetrag = Procs.MibelixProcs.BetragWert(u.Betrag.Betrag) * mDMinEuroEiner;
                    u.Betrag.Betrag = dBetrag.ToString();
                    u.Betrag.Waehrung = "EUR";

                    if (u.SaldoVor.Betrag != "")
                    {
                        dBetrag = Procs.MibelixProcs.BetragWert(u.SaldoVor.Betrag) * mDMinEuroEiner;
                        u.SaldoVor.Betrag = dBetrag.ToString();
                        u.SaldoVor.Waehrung = "EUR";
                    }

                    if (u.SaldoSchluss.Betrag != "")
                    {
                        dBetrag = Procs.MibelixProcs.BetragWert(u.SaldoSchluss.Betrag) * mDMinEuroEiner;
                        u.SaldoSchluss.Betrag = dBetrag.ToString();
                        u.SaldoSchluss.Waehrung = "EUR";
                    }
                }
            }
            return bGefunden;
        }

        /// <summary>
        /// Replaces each "&lt;BR&gt;" (upper case only) with a tab. Example: "Rent&lt;BR&gt;May"
        /// becomes "Rent\tMay".
        /// </summary>
        private static string CleanVWZ(string sVWZ)
        {
            return sVWZ.Replace("<BR>", '\t'.ToString());
        }

        /// <summary>
        /// Upper-cases the input and checks the lists in the order OOFF, RCUR, FNAL, FRST,
        /// returning the first matching code. Example: "w" gives "RCUR". Unmatched input comes back
        /// unchanged in its original case, so "monthly" stays "monthly". A null input throws inside
        /// the try and returns "".
        /// </summary>
        public static string GetSequenz(string seq)
        {
            int i = -1;
            try
            {
                string sSeq = seq.ToUpper();

                if ((i = Array.IndexOf<string>(Import.Seq_OOFF, sSeq)) > -1) seq = "OOFF";
                else if ((i = Array.IndexOf<string>(Seq_RCUR, sSeq)) > -1) seq = "RCUR";
                else if ((i = Array.IndexOf<string>(Seq_FNAL, sSeq)) > -1) seq = "FNAL";
                else if ((i = Array.IndexOf<string>(Seq_FRST, sSeq)) > -1) seq = "FRST";
            }
            catch { return ""; }
            return seq;
        }
    }
}
