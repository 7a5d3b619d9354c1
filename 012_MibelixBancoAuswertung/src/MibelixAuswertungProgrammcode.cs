/*
 * Holds the shared state of one evaluation (the gAusw data, the gChart chart, the gDB connection
 * and recordsets) and turns it to and from a saved parameter string. FillParameters splits a
 * NUL-separated string into gAusw fields, applies the chart settings and loads the accounts.
 * GetDataFromParameters builds the same layout back, and SaveAuswertung stores it in the Daten
 * table together with per-cell SQL and key strings. The SQL class builds select strings for
 * Umsätze and UmsZusatz from an account id, a date range and gAusw's accounts and Kostenstelle.
 * gDB, gAusw and gChart must be assigned before these methods run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
 
using Mibelix.Banco.Db;
using Mibelix.Banco.Option;
using Mibelix.Banco.Procs;

using monthCalendar = System.Windows.Controls.Calendar;

namespace Mibelix.Banco.Auswertung
{
		public static class Global
    {
				/// <summary>
				/// Reserved negative row keys; SaveAuswertung writes each row's RowKey into the
				/// saved key string.
				/// </summary>
				public const int ROWKEY_SALDO = -2;
				public const int ROWKEY_EMPTY = -3;
				public const int ROWKEY_SUMME = -4;
				public const int ROWKEY_ZWISCH_SALDO = -5;
				
				public const string RESULT_OK  = "OK";
				public const string RESULT_NOK = "";

        /// <summary>
        /// Members are stored as their integer in field 2 of the parameter string and cast back in
        /// FillParameters, so reordering them changes what saved evaluations mean; Kontostand = 1
        /// is the default when that field is missing.
        /// </summary>
        public enum eVariante { EinAus = 0, Kontostand, KategorieVergleich, KategorieUmsätze,
                                EmpfängerVergleich, EmpfängerUmsätze, Suche, Umsätze,
				                        KategorieEmpfänger, EmpfängerKategorie, Ein, Aus, Auswahl, Standard };
        /// <summary>
        /// SaveAuswertung picks the Daten row to write by this mode, and OpenUmsatzRecordset stays
        /// silent in modStart.
        /// </summary>
        public enum eModus { modNormal = 0, modZeitraum, modAuswahl, modChange, modStart, modChangeStart };
        public static MibelixAuswertung gfrmAusw = null;
        public static AuswData gAusw = null;
        public static eVariante gVariante;
        public static eModus gModus;

        public static Connection gDB;
        /// <summary>
        /// OpenUmsatzRecordset closes the previous recordset before replacing it; UpdateUmsZusatz
        /// uses its own local rsUms and rsZus instead of these.
        /// </summary>
        public static RecordSet rsUms = null;
        public static RecordSet rsZus = null;
        public static MibelixKonten gKonten;
        public static DateTime gMinDateVon = DateTime.MinValue;
        public static DateTime gMinDateBis = DateTime.MinValue;

        public static Mibelix.Banco.Charts.Controls.UCBanco7Chart gChart;

				/// <summary>
				/// Loads every account from gDB into gKonten and copies each into gAusw as a
				/// clsKonto, in the order gKonten.Items returns them.
				/// </summary>
				public static void FillKonten()
				{
						gKonten = new MibelixKonten();
						gKonten.Fill(gDB);
						// -1 is the same value FillParameters uses when no account field is given;
						// the SQL builders turn any negative id into the subselect over konten
						// with nr <> -1.
						gAusw.KontoID = -1;
						clsKonto kto = new clsKonto();
						foreach (KontoDaten item in gKonten.Items)
						{
								kto = new clsKonto();
								kto.KontoID = item.KontoID;
								kto.Kontoname = item.KontoName;
								kto.Saldo = item.Saldo;
								gAusw.KontoSet(kto);
						}
				}
				
				/// <summary>
				/// Completes UmsZusatz rows of Typ 0 that have an empty Buchungsdatum. Both date
				/// columns are set from the first 8 characters of BuchungsID, and Betrag is copied
				/// from the Umsätze row with the same BuchungsID and KontoID. All writes happen
				/// inside one transaction on gDB.
				/// </summary>
				public static void UpdateUmsZusatz()
				{
						RecordSet rsZus = new RecordSet("Select * from UmsZusatz where Typ = 0 and Buchungsdatum = ''", gDB);
						try
						{
								string sBuchID = "";
								if (rsZus.RecordCount > 0)
								{
										// The notice is shown only for more than 100 rows, before
										// the wait cursor is set.
										if (rsZus.RecordCount > 100)
												MessageBox.Show("Bitte beachten Sie, dass die Umsatzdaten einmalig geprüft werden. \n" +
																				"Dies kann bis zu einer Minute dauern.");
										Mouse.OverrideCursor = Cursors.Wait;

										// Transaction-Begin
										gDB.BeginTrans();
										RecordSet rsUms = new RecordSet("Select * from Umsätze", gDB);
										rsZus.MoveFirst();
										while (!rsZus.EOF)
										{
												// A BuchungsID shorter than 8 characters throws
												// here, which ends the loop in the catch block.
												sBuchID = rsZus.GetValue("BuchungsID").Substring(0, 8);
												rsZus.SetValue("Buchungsdatum", sBuchID);
												rsZus.SetValue("AuswDatum", sBuchID);

												rsUms.MoveFirst();
												// Single quotes in BuchungsID are doubled so the
												// string literal in the filter stays closed; the
												// filter replaces the one from the previous row.
												rsUms.Filter("BuchungsID = '" + rsZus.GetValue("BuchungsID").Replace("'", "''") + "' AND KontoID = " + rsZus.GetLong("KontoID"));
												rsUms.MoveFirst();
												// Without a matching Umsätze row, Betrag is left as
												// it was.
												if (!rsUms.EOF)
														rsZus.SetValue("Betrag", rsUms.GetValue("Betrag"));

												rsZus.MoveNext();
										}
								}
								// All changed rows are written in one Update call before the
								// commit.
								rsZus.Update();
								// Transaction-End
								gDB.CommitTrans();
								rsZus.Close();
						}
						catch
						{
								// On failure the rows written so far are still committed and the
								// recordset closed; errors from this are swallowed, so the caller
								// never sees an exception.
								try
								{
										// Transaction-End
										gDB.CommitTrans();
										rsZus.Close();
								}
								catch { }
						}
						// Runs on both the success and the failure path, so the wait cursor is
						// always cleared.
						Mouse.OverrideCursor = null;
				}
				/// <summary>
				/// Decodes a NUL-separated string in the layout GetDataFromParameters writes: 0
				/// name, 1 KontoID, 2 variant, 3 Darstellung, 4 and 5 dates, 6 AnzeigeUms, 7
				/// selection, 9 Bereich, 10 accounts, 11 graph settings, 12 BisString, 13 to 16
				/// flags and 17 Kostenstelle. Missing trailing fields get defaults. Field 8 is not
				/// read, and NoSaldo comes from the graph settings rather than field 18. An empty
				/// sData leaves gAusw unchanged.
				/// </summary>
				public static void FillParameters(string sData)
        {
					if (sData != "")
					{
							string[] parms = sData.Split('\0');
							gAusw.Name = (parms.Length > 0) ? parms[0] : "Neue Auswertung";
							gAusw.KontoID = (parms.Length <= 1) ? -1 : Convert.ToInt16(parms[1]);
							// A missing variant defaults to 1 (Kontostand) and a missing
							// Darstellung to 12.
							gAusw.Variante = (eVariante)((parms.Length <= 2) ? 1 : Convert.ToInt16(parms[2]));
							gAusw.Darstellung = (parms.Length <= 3) ? 12 : Convert.ToInt16(parms[3]);
							// The dates were written with ToShortDateString, so they are read back
							// through the string-to-HBCI-to-date conversion; a missing field gives
							// the current time.
							gAusw.dVon = (parms.Length > 4) ? MibelixProcs.ConvHBCI2Date(MibelixProcs.ConvDateString2HBCI(parms[4])) : DateTime.Now;
							gAusw.dBis = (parms.Length > 5) ? MibelixProcs.ConvHBCI2Date(MibelixProcs.ConvDateString2HBCI(parms[5])) : DateTime.Now;
							gAusw.AnzeigeUms = (parms.Length > 6) ? GetAsBool(parms[6]) : false;
							// The selection is tab-separated. For the three Kategorie variants the
							// entries are parsed as Int16 ids and anything non-numeric is skipped,
							// so "3\t7\t" gives ids 3 and 7. All other variants keep each
							// non-blank entry as a name. When field 7 is empty, the previous lists
							// stay in place.
							if (parms.Length > 7 && parms[7].Length > 0)
							{
									gAusw.AuswahlIDs = new List<int>();
									gAusw.AuswahlNamen = new List<string>();
									Int16 iVal = 0;
									foreach (string sVal in parms[7].Split('\t'))
									{
											if (gAusw.Variante == eVariante.KategorieEmpfänger ||
													gAusw.Variante == eVariante.KategorieVergleich ||
													gAusw.Variante == eVariante.KategorieUmsätze)
											{
													if (Int16.TryParse(sVal, out iVal))
															gAusw.AuswahlIDs.Add(iVal);
											}
											else
											{
													if (sVal.Trim().Length > 0)
															gAusw.AuswahlNamen.Add(sVal);
											}
									}
							}
							// With a '~' in the field, a first part of "-1" gives the range text
							// "dd.MM.yyyy - dd.MM.yyyy" from dVon and dBis, and any other first
							// part takes the text after the '~'. Without a '~', the whole field is
							// used.
							if (parms.Length > 9)
							{
									string[] bereich = parms[9].Split('~');
									if (bereich.Length > 1)
									{
											if (bereich[0] == "-1")
													gAusw.Bereich = gAusw.dVon.ToString("dd.MM.yyyy") + " - " + gAusw.dBis.ToString("dd.MM.yyyy");
											else
													gAusw.Bereich = bereich[1];
									}
									else
									{
										gAusw.Bereich = (parms.Length > 9) ? parms[9] : "";
									}
							}
							// An empty Bereich becomes the current calendar year. A value shorter
							// than 3 characters is treated as a preset index, so "4" becomes
							// "letzte 30 Tage".
							if (gAusw.Bereich == "")
								gAusw.Bereich = "aktuelles Kalenderjahr";
							else if (gAusw.Bereich.Length < 3)
								GetBereichFromIndex();

							// GraphSettings must be assigned before SetChartLookAndFeel, which
							// parses it.
							gAusw.GraphSettings = (parms.Length > 11) ? parms[11] : "";
							SetChartLookAndFeel();
							// An existing BisString wins; field 12 is used only when the current
							// value is null or empty.
							if (gAusw.BisString == "" || gAusw.BisString == null)
									gAusw.BisString = (parms.Length > 12) ? parms[12] : "";
							// AktMonth defaults to true when absent; the other flags default to
							// false.
							gAusw.AktMonth = (parms.Length > 13) ? GetAsBool(parms[13]) : true;
							gAusw.Umbuchung = (parms.Length > 14) ? GetAsBool(parms[14]) : false;
							gAusw.HauptKatSumme = (parms.Length > 15) ? GetAsBool(parms[15]) : false;
							gAusw.EinzelKto = (parms.Length > 16) ? GetAsBool(parms[16]) : false;

							// Without field 10 this is an array with one empty entry, so the
							// length check below passes and the loop adds no account.
							gAusw.AuswKonto = (parms.Length <= 10) ? "".Split(' ') : parms[10].Split(';');
							// Konten auffüllen
							if (gAusw.KontoID != -1 && gAusw.AuswKonto.Length > 0)
							{
								gKonten = new MibelixKonten();
								gKonten.Fill(gDB);
								string sKtoNr = "";
								clsKonto kto = new clsKonto();
								KontoDaten dat = new KontoDaten();
								gAusw.KontenClear();
								for (int ii = 0; ii < gAusw.AuswKonto.Length; ii++)
								{
									sKtoNr = gAusw.AuswKonto[ii].Trim();
									if (sKtoNr != "")
									{
										// A non-numeric entry throws in Convert.ToInt16; ids that
										// gKonten does not know return null and are skipped.
										dat = gKonten.ItemById(Convert.ToInt16(sKtoNr));
										if (dat != null)
										{
											kto = new clsKonto();
											kto.KontoID = dat.KontoID;
											kto.Kontoname = dat.KontoName;
											kto.Saldo = dat.Saldo;
											gAusw.KontoSet(kto);
											if (gAusw.Waehrung == "")
												gAusw.Waehrung = dat.KontoWährung;
										}
									}

								}
							}
							else
							{
								// alle Konten auffüllen
								FillKonten();
							}
							// Kostenstelle is -1 when field 17 is absent, and 0 when it is present
							// but unparsable, because TryParse resets its out value. The SQL
							// builders filter only on values above 0, so both mean no filter.
							Int16 iKst = -1;
							if (parms.Length > 17) Int16.TryParse(parms[17], out iKst);
							gAusw.Kostenstelle = iKst;
					}
				}
				
        /// <summary>
        /// Maps preset indexes 0 to 11 to their display text; any other number, or text that is not
        /// a number, falls back to the current calendar year.
        /// </summary>
        private static void GetBereichFromIndex()
        {
						try
						{
								switch (Convert.ToInt16(gAusw.Bereich))
								{
										case 11  : gAusw.Bereich = "alle"; break;
										case 0	 : gAusw.Bereich = "aktuelles Kalenderjahr"; break;
										case 1	 : gAusw.Bereich = "letztes Kalenderjahr"; break;
										case 2	 : gAusw.Bereich = "aktueller Monat"; break;
										case 3	 : gAusw.Bereich = "letzter Monat"; break;
										case 4	 : gAusw.Bereich = "letzte 30 Tage"; break;
										case 5	 : gAusw.Bereich = "aktuelles Quartal"; break;
										case 6	 : gAusw.Bereich = "letztes Quartal"; break;
										case 7	 : gAusw.Bereich = "letzte 3 Monate"; break;
										case 8	 : gAusw.Bereich = "letzte 6 Monate"; break;
										case 9	 : gAusw.Bereich = "letzte 9 Monate"; break;
										case 10	 : gAusw.Bereich = "letzte 12 Monate"; break;
										default  : gAusw.Bereich = "aktuelles Kalenderjahr"; break;
								}
						}
						catch
						{
								gAusw.Bereich = "aktuelles Kalenderjahr";
						}
        }
				/// <summary>
				/// Accepts FALSCH/FALSE/WAHR/TRUE in any case and "0"/"1". Anything else goes
				/// through Convert.ToBoolean, and a parse failure gives false. A null argument
				/// throws at ToUpper, outside the try.
				/// </summary>
				private static bool GetAsBool(string s)
				{
						string sLoc = s.ToUpper();
						if (sLoc == "FALSCH")
								return false;
						else if (sLoc == "FALSE")
								return false;
						else if (sLoc == "WAHR")
								return true;
						else if (sLoc == "TRUE")
								return true;
						else if (sLoc == "0")
								return false;
						else if (sLoc == "1")
								return true;
						else
						{
								try
								{
                    return Convert.ToBoolean(s);
								}
								catch
                {
                    return false;
                }
						}
				}

				public static void SetChartBackground()
        {
            try
            {
								// The first two characters of the setting are dropped and the rest
								// is parsed as hex. Casting the uint to int keeps the ARGB bit
								// pattern, so "0xFF336699" gives FF336699 = 4281558681, then
								// -13408615, an opaque colour.
								int iVal = (int)Convert.ToUInt32(MibelixOption.GetSetting(MibelixOption.mibelixSettings.selColor).Substring(2), 16);
                System.Drawing.Color cColor;
								cColor = new System.Drawing.Color();
								cColor = System.Drawing.Color.FromArgb(iVal);
								// FromArgb followed by ToArgb returns the same integer, so the
								// chart receives the parsed value.
								gChart.BackgroundColorAreaAsRgb = cColor.ToArgb();
            }
            catch
            {
                // On a parse failure the raw setting is shown and the chart background stays
                // unchanged.
                string sVal = MibelixOption.GetSetting(MibelixOption.mibelixSettings.selColor);
                System.Windows.Forms.MessageBox.Show("Backcolor: " + sVal, "SetChartBackground");
            }
        }

        /// <summary>
        /// An empty GraphSettings gives the default look. Otherwise the semicolon fields are read
        /// as 2 chart type, 3 ("0" means BlackAndWhite), 4 legend, 5 labels, 7 NurSumme and 8
        /// NoSaldo. Fewer than six fields throw and the catch restores the defaults. ShowPercent is
        /// only reset on the default paths, so a stored string keeps its previous value.
        /// </summary>
        public static void SetChartLookAndFeel()
        {
					try
					{
							SetChartBackground();
							if (gAusw.GraphSettings == "")
							{
									gChart.BlackAndWhite = false;  //chk3DLook
									gChart.ShowLegend = false;     //rbShowLegend
									gChart.ShowLabels = false;     //rbShowLabels
									gChart.ShowPercent = false;    //rbShowPercent
									gChart.ChartTypeAsInt = 0;     //cbGraphType
							}
							else
							{
									string[] sVal = gAusw.GraphSettings.Split(';');
									// 0=reserviert
									// 1=reserviert
									// 2=cbType
									// 3=chk3DLook
									// 4=rbShowLegend
									// 5=rbShowLabels

									gChart.BlackAndWhite = (sVal[3] == "0") ? true : false;
									gChart.ShowLegend = GetAsBool(sVal[4]);
									gChart.ShowLabels = GetAsBool(sVal[5]);
									gChart.ChartTypeAsInt = Convert.ToInt16(sVal[2]);
									if (sVal.Length > 7)
										gAusw.NurSumme = (sVal[7] == "1") ? true : false;
									if (sVal.Length > 8)
										gAusw.NoSaldo = (sVal[8] == "1") ? true : false;
                  // Keeps the form's NoSaldo checkbox in step when the form exists.
                  if (gfrmAusw != null)
                    gfrmAusw.vo.chkNoSaldo.IsChecked = gAusw.NoSaldo;
							}
					}
					catch
					{
							gChart.BlackAndWhite = false;  //chk3DLook
							gChart.ShowLegend = false;     //rbShowLegend
							gChart.ShowLabels = false;     //rbShowLabels
							gChart.ShowPercent = false;    //rbShowPercent
							gChart.ChartTypeAsInt = 0;     //cbGraphType
					}
        }

        /// <summary>
        /// Writes the nine-field counterpart read by SetChartLookAndFeel, with field 3 inverted in
        /// the same way ("0" = BlackAndWhite). Field 6 is always "0" and ShowPercent is not stored.
        /// </summary>
        public static void GetChartLookAndFeel()
        {

						string[] sVal = new string[9];
						sVal[0] = "0"; // not used
						sVal[1] = "1"; // not used
						sVal[2] = ( gChart.ChartTypeAsInt).ToString();//cbGraphType "0";
						sVal[3] = ( gChart.BlackAndWhite ) ? "0" : "1";// chk3DLook
						sVal[4] = ( gChart.ShowLegend ) ? "1" : "0";//rbShowLegend
						sVal[5] = ( gChart.ShowLabels ) ? "1" : "0";// rbShowLabels
						sVal[6] = "0";// war bisher loShowAmounts 
						sVal[7] = ( gAusw.NurSumme ) ? "1" : "0";   // war bisher mnuDisplayMonthSumme
						sVal[8] = ( gAusw.NoSaldo ) ? "1" : "0";
						gAusw.GraphSettings = string.Join(";", sVal);
        }

				/// <summary>
				/// Builds the label for the period starting at von. 1 gives month name and year, 12
				/// the year, 365 the day, and 52 the German calendar week. Any other value gives
				/// the quarter, so von in August gives ((8-1)/3)+1 = 3, "Quartal 3 - yy".
				/// </summary>
				public static string Zeitabschnitt(DateTime von, int iInterval)
				{
						switch (iInterval)
						{
								case 1:
										return string.Format("{0:MMMM yy}", von);
								case 12:
										return string.Format("{0:yyyy}", von);
								case 365:
										return string.Format("{0:dd-MM-yy}", von);
								case 52:
									System.Globalization.CultureInfo tcInfo = new System.Globalization.CultureInfo("de-DE");
									System.Globalization.Calendar c = tcInfo.Calendar;
									System.Globalization.CalendarWeekRule e = tcInfo.DateTimeFormat.CalendarWeekRule;
									System.DayOfWeek f = tcInfo.DateTimeFormat.FirstDayOfWeek;
									// Week rule and first weekday come from the de-DE culture
									// regardless of the current culture.
									int week = c.GetWeekOfYear(von, e, f);

									string res = "KW " + week.ToString();
									// A week of 52 or more in January belongs to the previous
									// year, so the year is taken from 8 days earlier, which falls
									// in December.
									if (week >= 52 && von.Month == 1)
										res = res + string.Format(" - {0:yy}", von.AddDays(-8));
									else
										res = res + string.Format(" - {0:yy}", von);
									return res;
						}

						int quartal = ((von.Month - 1) / 3) + 1;
						return "Quartal " + quartal.ToString() + string.Format(" - {0:yy}", von);
				}

				/// <summary>
				/// Replaces the shared rsUms with the rows chosen by MakeSelectString and returns
				/// whether any exist. The empty-result message depends on gAusw.KontoID, not on
				/// iKontoID, and is suppressed when bShow is false or in modStart.
				/// </summary>
				public static bool OpenUmsatzRecordset(int iKontoID, DateTime dVon, DateTime dBis, bool bShow = true)
        {
						if (rsUms != null && rsUms.State() > 0)
								rsUms.Close();
						rsUms = new RecordSet(SQL.MakeSelectString(iKontoID, dVon, dBis), gDB);
						if (rsUms.RecordCount > 0)
								return true;
						else
						{
								if (bShow && gModus != eModus.modStart)
								{
									if (gAusw.KontoID > 0)
										System.Windows.Forms.MessageBox.Show("Zu diesem Konto gibt es keine Umsätze!", WizardTitle);
									else
										System.Windows.Forms.MessageBox.Show("In diesem Zeitraum (" + dVon.ToShortDateString() + " bis " + dBis.ToShortDateString() +
												") gibt es keine Umsätze!", WizardTitle);
								}
								return false;
						}

        }

				/// <summary>
				/// The value is read by the column name written as the expression text. With no row
				/// or a null value the result is DateTime.MinValue, which callers can test for.
				/// </summary>
				public static DateTime GetFirstDateForKonto(int iKontoID)
				{
						string s = SQL.MakeMinString(iKontoID);
						RecordSet RSMinDate = new RecordSet(s, gDB);
						RSMinDate.MoveFirst();
						if (!RSMinDate.EOF)
						{
								if (RSMinDate.GetValue("MIN (Buchungsdatum)") != null)
										return Convert.ToDateTime(
												MibelixProcs.ConvHBCI2Date(RSMinDate.GetValue("MIN (Buchungsdatum)"))
												);
						}
						return DateTime.MinValue;
				}
				/// <summary>
				/// Same as GetFirstDateForKonto, using MakeMaxString; MinValue means there are no
				/// bookings.
				/// </summary>
				public static DateTime GetLastDateForKonto(int iKontoID)
				{
						string s = SQL.MakeMaxString(iKontoID);
						RecordSet RSMaxDate = new RecordSet(s, gDB);
						RSMaxDate.MoveFirst();
						if (!RSMaxDate.EOF)
						{
								if (RSMaxDate.GetValue("MAX (Buchungsdatum)") != null)
										return Convert.ToDateTime(
												MibelixProcs.ConvHBCI2Date(RSMaxDate.GetValue("MAX (Buchungsdatum)"))
												);
						}
						return DateTime.MinValue;
				}
				
				/// <summary>
				/// Earliest booking date over all accounts, with no account or Kostenstelle
				/// restriction.
				/// </summary>
				public static DateTime GetDateFirstUmsatz()
				{
						string s = "Select MIN (Buchungsdatum) from Umsätze";
						RecordSet RSMinDate = new RecordSet(s, gDB);
						RSMinDate.MoveFirst();
						if (!RSMinDate.EOF)
						{
								if (RSMinDate.GetValue("MIN (Buchungsdatum)") != null)
										return Convert.ToDateTime(
												MibelixProcs.ConvHBCI2Date(RSMinDate.GetValue("MIN (Buchungsdatum)"))
												);
						}
						return DateTime.MinValue;
				}

				/// <summary>
				/// Stores the current evaluation in Daten. The fields are the parameter string plus
				/// CRLF and the cell texts, the per-cell SQL string, and a key string. Datum is the
				/// latest booking date for gAusw.KontoID. Any failure is reported in a message box
				/// and not rethrown.
				/// </summary>
				public static void SaveAuswertung()
        {
            try
            {
							string sData = GetDataFromParameters();
							string sKey = "";
							string sZusatz = "";
							// Fills sKey and sZusatz through ref; both start empty because
							// GetAuswSQL_Key only appends.
							string sAuswSql = GetAuswSQL_Key(ref sKey, ref sZusatz);
							int iRows = gAusw.cData.mRows.Count;
							int iCols = gAusw.cData.Columns;

							// The key begins "horizontal sum;vertical sum;gLastBuchID", followed
							// by a tab and the per-row keys.
							sKey = gAusw.cData.SumHoriz().ToString() + ";" + gAusw.cData.SumVert().ToString() +
								";" + gLastBuchID + "\t" + sKey;
							sData = sData + "\r\n" + sZusatz;
							string s = "SELECT * FROM Daten";
							// Start modes store a single row of type 2 and reuse it; normal mode
							// reads no row, so a new one is always added; other modes read the
							// whole table and overwrite its first row.
							if (gModus == eModus.modChangeStart || gModus == eModus.modStart)
									s += " WHERE Typ = " + 2;
							else if (gModus == eModus.modNormal)
									s += " WHERE 1 = 0";
							RecordSet rs = new RecordSet(s, gDB);
							rs.MoveFirst();
							if (rs.EOF)
							{
									RecordSet rsTmp = new RecordSet();
									// A new row gets the highest existing ID plus 1.
									Int32 iMaxID = (rsTmp.GetMax("ID", "Daten", gDB) + 1);
									rs.AddNew();
									rs.SetLong("ID", iMaxID);
									if (gModus == eModus.modChangeStart || gModus == eModus.modStart)
											rs.SetLong("Typ", 2);
									else
											rs.SetLong("Typ", 1);
							}
							rs.SetValue("Titel", gAusw.Name);
							rs.SetValue("SQL", sAuswSql);
							rs.SetValue("KEY", sKey);
							rs.SetValue("Daten", sData);
							// With no bookings this stores the HBCI form of DateTime.MinValue.
							rs.SetValue("Datum", MibelixProcs.ConvDate2HBCI(GetLastDateForKonto(gAusw.KontoID)));
							rs.Update();
							rs.Close();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Konnte Auswertung nicht speichern" +
                    Environment.NewLine + e.Message, "Auswertung speichern");
            }
        }

				/// <summary>
				/// Reverses FillParameters. GetChartLookAndFeel runs first so GraphSettings matches
				/// the chart. The 19 values are joined with NUL: index 8 is always empty and index
				/// 18 holds NoSaldo. Booleans are written as "True"/"False", which GetAsBool reads
				/// back.
				/// </summary>
				public static string GetDataFromParameters()
				{
							string sAuswahl = GetAuswahl();
							string sKonten = GetKonten();
							GetChartLookAndFeel();
							string[] sValue = new string[]{
									gAusw.Name,
									gAusw.KontoID.ToString(),
									((int)gAusw.Variante).ToString(),
									gAusw.Darstellung.ToString(),
									gAusw.dVon.ToShortDateString(),
									gAusw.dBis.ToShortDateString(),
									gAusw.AnzeigeUms.ToString(),
									sAuswahl,
									"",
									gAusw.Bereich,
									sKonten,
									gAusw.GraphSettings,
									gAusw.BisString,
									gAusw.AktMonth.ToString(),
									gAusw.Umbuchung.ToString(),
									gAusw.HauptKatSumme.ToString(),
									gAusw.EinzelKto.ToString(),
									gAusw.Kostenstelle.ToString(),
									gAusw.NoSaldo.ToString()
							};
							return string.Join("\0", sValue);
				}

        /// <summary>
        /// For each row, cell values are joined by NUL, Zusatz rows end with CRLF and SQL rows with
        /// a tab. Each SQL cell is "SQL;SQLZusatz;Filter", and each key entry is "RowKey;0;RowData"
        /// plus a tab. With 2 rows and 3 columns, sSQL holds two tab-ended rows with two NUL
        /// separators each.
        /// </summary>
        private static string GetAuswSQL_Key(ref string sKey, ref string sZusatz)
        {
            string sSQL = "";
            for (int i = 0; i < gAusw.cData.mRows.Count; i++)
            {
                sZusatz = sZusatz + gAusw.Data(i, 0);
                sSQL += gAusw.cData.mRows[i].Data(0).SQL;
                sSQL += ";" + gAusw.cData.mRows[i].Data(0).SQLZusatz;
                sSQL += ";" + gAusw.cData.mRows[i].Data(0).Filter;
                sKey += gAusw.cData.mRows[i].RowKey + ";0;" + gAusw.cData.mRows[i].RowData + "\t";
                for (int j = 1; j < gAusw.cData.Columns; j++)
                {
                    sZusatz = sZusatz + "\0" + gAusw.Data(i, j);
                    sSQL += "\0" + gAusw.cData.mRows[i].Data(j).SQL;
                    sSQL += ";" + gAusw.cData.mRows[i].Data(j).SQLZusatz;
                    sSQL += ";" + gAusw.cData.mRows[i].Data(j).Filter;
                }
                sZusatz = sZusatz + "\r\n";
                sSQL += "\t";
            }
            return sSQL;
        }

        /// <summary>
        /// Joins the account ids with ';' and no trailing separator, so ids 3 and 5 give "3;5"; no
        /// accounts give "". FillParameters splits field 10 the same way.
        /// </summary>
        private static string GetKonten()
        {
            string sRet = "";
            foreach (clsKonto kto in gAusw.Konten)
            {
                sRet = sRet + kto.KontoID.ToString() + ";";
            }

            if (sRet.Length > 0)
                sRet = sRet.Substring(0, sRet.Length - 1);

            return sRet;
        }

        /// <summary>
        /// Each entry is followed by a tab. Empfänger variants write names and Kategorie variants
        /// write ids, matching how FillParameters reads them back; every other variant writes "".
        /// </summary>
        private static string GetAuswahl()
        {
            string sRet = "";
            switch (gAusw.Variante)
            {
								case eVariante.EmpfängerVergleich:
								case eVariante.EmpfängerUmsätze:
								case eVariante.EmpfängerKategorie:
									foreach (string s in gAusw.AuswahlNamen)
									{
											sRet = sRet + s + "\t";
									}
									break;

								case eVariante.KategorieVergleich:
								case eVariante.KategorieUmsätze:
								case eVariante.KategorieEmpfänger:
									foreach (int i in gAusw.AuswahlIDs)
									{
											sRet = sRet + i.ToString() + "\t";
									}
									break;
            }
            return sRet;
        }

				/// <summary>
				/// Wizard wird mit neuen Parametern initialisiert
				/// </summary>
				/// <param name="sData"></param>
				public static void ChangeAuswertung(string sData)
				{
						// Only delegates, so an empty sData leaves the current evaluation
						// unchanged.
						FillParameters(sData);
				}

				#region ***** WriteProtokoll *****
				public static string sCurUserPath = "";
				private static StreamWriter sr = null;
				/// <summary>
				/// Opens the file in append mode for every call and closes it again, so each line
				/// is written at once. sCurUserPath must be set first, because an empty path makes
				/// the StreamWriter constructor throw.
				/// </summary>
				public static void WriteProtokoll(string sText)
				{
						sr = new StreamWriter(sCurUserPath, true);
						sr.WriteLine(DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss : ") + sText);
						sr.Close();
				}
				#endregion

				public static string WizardTitle = "Auswertungs-Assistent";
				public static string gResult = "";
				public static string gAuswData = "";
				public static bool gbBudget = false;
				/// <summary>
				/// Written into the saved key by SaveAuswertung.
				/// </summary>
				public static string gLastBuchID = "";
				public static bool bOK = false;
		}

    /// <summary>
    /// Every builder reads Global.gAusw for the account list and Kostenstelle, so it must be
    /// assigned before any call.
    /// </summary>
    public static class SQL
    {

				/// <summary>
				/// iKontoNr &gt; 0 selects one account, &lt; 0 selects all accounts whose konten nr
				/// is not -1, and 0 uses the accounts in gAusw.Konten. With a date, AuswDatum is
				/// limited to the inclusive HBCI string range and rows are ordered by BuchungsID;
				/// without one there is no date limit and the order is AuswDatum. Example: 0 with
				/// accounts 3 and 5 gives "([KontoID] = 3 OR [KontoID] = 5)".
				/// </summary>
				public static string MakeSelectString(int iKontoNr, DateTime von, DateTime bis)
        {
						// eigene Auswahl
					string sRet = "";
					if (von > DateTime.MinValue)
					{
							if (iKontoNr > 0)
								sRet = "SELECT * FROM [Umsätze] WHERE [KontoID] = " + iKontoNr +
									" AND [AuswDatum] >= '" + MibelixProcs.ConvDate2HBCI(von) + "' AND [AuswDatum] <= '" + MibelixProcs.ConvDate2HBCI(bis) + "' ";
							else if (iKontoNr < 0)
                sRet = "SELECT * FROM [Umsätze] WHERE " + MakeNullKontoSelectString() +
                  " AND [AuswDatum] >= '" + MibelixProcs.ConvDate2HBCI(von) + "' AND [AuswDatum] <= '" + MibelixProcs.ConvDate2HBCI(bis) + "' ";
              else
                sRet = "SELECT * FROM [Umsätze] WHERE " + MakeKontoSelectString() +
                  " AND [AuswDatum] >= '" + MibelixProcs.ConvDate2HBCI(von) + "' AND [AuswDatum] <= '" + MibelixProcs.ConvDate2HBCI(bis) + "' ";
						
						  // Kostenstelle values of 0 or below add no filter.
						  if (Global.gAusw.Kostenstelle > 0)
						     sRet = sRet + " AND Kostenstelle = " + Global.gAusw.Kostenstelle.ToString();
							sRet += " ORDER BY [BuchungsID]";
					}
					else
					{
							if (iKontoNr > 0)
								sRet = "SELECT * FROM [Umsätze] WHERE [KontoID] = " + iKontoNr;
							else if (iKontoNr < 0)
                sRet = "SELECT * FROM [Umsätze] WHERE " + MakeNullKontoSelectString();
              else
                sRet = "SELECT * FROM [Umsätze] WHERE " + MakeKontoSelectString();
							if (Global.gAusw.Kostenstelle > 0)
								sRet = sRet + " AND Kostenstelle = " + Global.gAusw.Kostenstelle.ToString();
							sRet += " ORDER BY [AuswDatum]";
					}
					return sRet;
        }

        public static string MakeKontoSelectString()
        {
            string sRet = "(";
            foreach (clsKonto kto in Global.gAusw.Konten)
            {
                sRet = sRet + "[KontoID] = " + kto.KontoID + " OR ";
            }
            // Cuts the trailing " OR " (4 characters) left by the loop.
            if (sRet.Length > 4)
                sRet = sRet.Substring(0, sRet.Length - 4);
            sRet += ")";
            return sRet;
        }

        public static string MakeNullKontoSelectString()
        {
            return " Umsätze.kontoid in (select id from konten where nr <> -1) ";
        }

        /// <summary>
        /// Adds the KATEGORIE condition in front of ORDER BY, or at the end if there is none. It
        /// relies on the input already having a WHERE clause, as every MakeSelectString result
        /// does.
        /// </summary>
        public static string MakeSelectString_Umbuchung(string sql)
        {
            int i = sql.IndexOf("ORDER BY");
            if (i < 0)
                return sql + " AND [KATEGORIE] <> -2";
            else
                return sql.Replace("ORDER BY", "AND [KATEGORIE] <> -2 ORDER BY");
        }

        /// <summary>
        /// Same account and date logic as MakeSelectString for UmsZusatz. Here the dates pass
        /// through ToShortDateString and ConvDateString2HBCI before the comparison.
        /// </summary>
        public static string MakeSelectStringZusatz(int iKontoNr, DateTime von, DateTime bis)
        {
						string sRet = "";
						// von = DateTime.MinValue - wenn KontoID = 0, aus Zeitraum mit NurOffeneZahlungen "Alle" gewählt
						if (von > DateTime.MinValue)
						{
								if (iKontoNr > 0)
                    sRet = "SELECT * FROM [UmsZusatz] WHERE [KontoID] = " + iKontoNr +
                        " AND [AuswDatum] >= '" + MibelixProcs.ConvDateString2HBCI(von.ToShortDateString()) + "' AND [AuswDatum] <= '" + MibelixProcs.ConvDateString2HBCI(bis.ToShortDateString()) + "'";
								else if (iKontoNr < 0)
                    sRet = "SELECT * FROM [UmsZusatz] WHERE " + MakeNullKontoZusatzSelectString() +
                      " AND [AuswDatum] >= '" + MibelixProcs.ConvDateString2HBCI(von.ToShortDateString()) + "' AND [AuswDatum] <= '" + MibelixProcs.ConvDateString2HBCI(bis.ToShortDateString()) + "'";
                else
                    sRet = "SELECT * FROM [UmsZusatz] WHERE " + MakeKontoSelectString() +
                      " AND [AuswDatum] >= '" + MibelixProcs.ConvDateString2HBCI(von.ToShortDateString()) + "' AND [AuswDatum] <= '" + MibelixProcs.ConvDateString2HBCI(bis.ToShortDateString()) + "'";

								if (Global.gAusw.Kostenstelle > 0)
										sRet = sRet + " AND Kostenstelle = " + Global.gAusw.Kostenstelle.ToString();
								sRet += " ORDER BY [BuchungsID]";
						}
						else
						{
								if (iKontoNr > 0)
										sRet = "SELECT * FROM [UmsZusatz] WHERE [KontoID] = " + iKontoNr;
								else if (iKontoNr < 0)
									  sRet = "SELECT * FROM [UmsZusatz] WHERE " + MakeNullKontoZusatzSelectString();
                else
                    sRet = "SELECT * FROM [UmsZusatz] WHERE " + MakeKontoSelectString();

								if (Global.gAusw.Kostenstelle > 0)
										sRet = sRet + " AND Kostenstelle = " + Global.gAusw.Kostenstelle.ToString();

								sRet += " ORDER BY [AuswDatum]";
						}
						return sRet;
				}

        public static string MakeNullKontoZusatzSelectString()
        {
            return " UmsZusatz.kontoid in (select id from konten where nr <> -1) ";
				}

        /// <summary>
        /// Same three-way account choice as MakeSelectString, without any date or Kostenstelle
        /// filter.
        /// </summary>
        public static string MakeMinString(int iKontoNr)
        {
            string sRet = "";
            if (iKontoNr > 0)
                sRet = "SELECT MIN (Buchungsdatum) FROM [Umsätze] WHERE [KontoID] = " + iKontoNr;
            else if (iKontoNr < 0)
                sRet = "SELECT MIN (Buchungsdatum) FROM [Umsätze] WHERE " + MakeNullKontoSelectString();
            else
                sRet = "SELECT MIN (Buchungsdatum) FROM [Umsätze] WHERE " + MakeKontoSelectString();
            return sRet;
        }

        /// <summary>
        /// Counterpart of MakeMinString for the latest booking date.
        /// </summary>
        public static string MakeMaxString(int iKontoNr)
        {
            string sRet = "";
            if (iKontoNr > 0)
                sRet = "SELECT MAX (Buchungsdatum) FROM [Umsätze] WHERE [KontoID] = " + iKontoNr;
            else if (iKontoNr < 0)
                sRet = "SELECT MAX (Buchungsdatum) FROM [Umsätze] WHERE " + MakeNullKontoSelectString();
            else
                sRet = "SELECT MAX (Buchungsdatum) FROM [Umsätze] WHERE " + MakeKontoSelectString();
            return sRet;
        }

    }

}
