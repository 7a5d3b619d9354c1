/*
 * Wizard page for the evaluation period and display options, reading and writing Global.gAusw
 * directly. A period is picked either through the ctlBereich control (rbBereich) or as from/to
 * dates (rbVon, with rbBis or rbToday for the end). The radio and picker handlers check rbVon
 * whenever a date or end option is touched, and they keep Darstellung in step with the granularity
 * buttons. Plausi validates the period, copies the options and opens the booking record set. It
 * then either runs the calculation (modChangeStart) or serialises the settings into
 * Global.gAuswData. SetDarstellung does the reverse when an existing evaluation is loaded.
 */
using System;
using Microsoft;
using Microsoft.CSharp;
using System.Drawing.Imaging;

using System.Windows;
using System.Windows.Controls;

using Mibelix.Banco.Option; //Global.gOptions.Settings .GetSetting .IsAllowed
using Mibelix.Banco.Wizard;
using Mibelix.Banco.Procs;

namespace Mibelix.Banco.Auswertung
{
    public partial class Zeitraum : MibelixWizardPage
    {
        /// <summary>
        /// Runs when a range is picked in ctlBereich: switches to range mode and stores the range.
        /// For "alle", the start is the account's first booking date instead of the control's start
        /// date.
        /// </summary>
        private void MenuClickHandler(string s, int i, string s2)
        {
            rbBereich.IsChecked = true;
            if (Global.gAusw == null) return;
            Global.gAusw.Bereich = ctlBereich.Bereich;
            if (Global.gAusw.Bereich == "alle")
                Global.gAusw.dVon = Global.GetFirstDateForKonto(Global.gAusw.KontoID);
            else
                Global.gAusw.dVon = ctlBereich.DatumVonAsDate;
            Global.gAusw.dBis = ctlBereich.DatumBisAsDate;
            Global.gAusw.Bereich = ctlBereich.Bereich;
        }

        /// <summary>
        /// The default range is the current calendar year until SetDarstellung or the user changes
        /// it.
        /// </summary>
        public Zeitraum()
        {
            InitializeComponent();
            ctlBereich.ButtonClick += new WpfWizControls.MibelixNetBereich.ButtonClickEventHandler(MenuClickHandler);
            ctlBereich.Bereich = "aktuelles Kalenderjahr";
        }

        public Grid GetGrid()
        {
            return this.grd;
        }


        // Methods

        public override bool OnLoad()
        {
            return true;
        }

        /// <summary>
        /// Validation when leaving the page. A custom range whose end precedes its start is
        /// rejected with a message, and focus goes to the start picker. With rbToday, the end
        /// becomes today's date whatever the picker holds.
        /// </summary>
        public override bool Plausi()
        {
            BereichAuswerten();
            if ((bool)rbBereich.IsChecked)
            {
                Global.gAusw.Bereich = ctlBereich.Bereich;
            }
            else
            {
                dtVon.DisplayDate = (DateTime)dtVon.SelectedDate;
                dtBis.DisplayDate = (DateTime)dtBis.SelectedDate;
                if (dtBis.SelectedDate < dtVon.SelectedDate)
                {
                    MessageBox.Show("Das Enddatum liegt vor dem Startdatum. Bitte den Zeitraum anpassen.", "Auswertung", MessageBoxButton.OK);
                    dtVon.Focus();
                    return false;
                }
                Global.gAusw.Bereich = "";
                Global.gAusw.dVon = (DateTime)dtVon.SelectedDate;
                if ((bool)rbToday.IsChecked)
                    Global.gAusw.dBis = System.DateTime.Now.Date;
                else
                    Global.gAusw.dBis = (DateTime)dtBis.SelectedDate;
            }
            Global.UpdateUmsZusatz();
            Global.gAusw.Umbuchung = (bool)chkUmbuch.IsChecked;
            Global.gAusw.EinzelKto = (bool)chkEinzelKto.IsChecked;
            Global.gAusw.Notizen = (bool)chkNotiz.IsChecked;
            Global.gAusw.AktMonth = (bool)chkThisMonth.IsChecked;
            // BisString records the end mode for SetDarstellung: empty for range mode, "1" for a
            // fixed end date, otherwise the rbToday label such as "Bis aktueller Monat".
            if ((bool)rbVon.IsChecked)
            {
                Global.gAusw.BisString = rbToday.IsChecked == true ? rbToday.Content.ToString() : "1";
            }
            else
                Global.gAusw.BisString = "";

            // The notes choice is also kept as an option flag, which Init reads back as the
            // default for chkNotiz.
            Mibelix.Banco.Option.MibelixOption.SetFlag(MibelixOption.mibelixFlags.Notizen, (bool)chkNotiz.IsChecked);

            // In modChangeStart, the calculation's result decides success. A record set failure is
            // tolerated only for Kontostand, which is opened with false as its last argument. In
            // other modes Kontostand skips opening altogether.
            if (Global.gModus == Global.eModus.modChangeStart)
            {
                if (!Global.OpenUmsatzRecordset(Global.gAusw.KontoID, Global.gAusw.dVon, Global.gAusw.dBis, Global.gAusw.Variante != Global.eVariante.Kontostand))
                {
                    if (Global.gAusw.Variante != Global.eVariante.Kontostand)
                        return false;
                }
                return Berechnung.DoAuswertung();
            }
            else
            {
                if (Global.gAusw.Variante != Global.eVariante.Kontostand)
                {
                    if (Global.OpenUmsatzRecordset(Global.gAusw.KontoID, Global.gAusw.dVon, Global.gAusw.dBis, true) == false) return false;
                }
                // For a custom range, Bereich is replaced by both dates formatted dd.MM.yyyy and
                // joined with " - ", so the stored record and captions show the explicit period.
                if ((bool)rbVon.IsChecked)
                    Global.gAusw.Bereich = ((DateTime)dtVon.SelectedDate).ToString("dd.MM.yyyy") + " - " + ((DateTime)dtBis.SelectedDate).ToString("dd.MM.yyyy");
                Global.gAusw.Name  = txtAuswName.Text;
                SetAuswDataString();
                return true;
            }

        }

        /// <summary>
        /// Reverses Plausi for a loaded evaluation. A non-empty BisString means a custom range: "1"
        /// selects rbBis, any other value rbToday. Otherwise the range control gets the stored
        /// Bereich, and if the current-month option is on, its click handler is replayed to pass it
        /// on. Each granularity button's Checked handler writes Darstellung back and relabels
        /// rbToday; unknown codes fall back to monthly.
        /// </summary>
        public void SetDarstellung()
        {
            chkThisMonth.IsChecked = Global.gAusw.AktMonth;
            chkEinzelKto.IsChecked = Global.gAusw.EinzelKto;
            chkUmbuch.IsChecked = Global.gAusw.Umbuchung;
            txtAuswName.Text = Global.gAusw.Name;
            if (Global.gAusw.BisString != "" && Global.gAusw.BisString != null)
            {
                dtVon.SelectedDate = Global.gAusw.dVon;
                dtBis.SelectedDate = Global.gAusw.dBis;
                rbVon.IsChecked = true;
                if (Global.gAusw.BisString == "1")
                    rbBis.IsChecked = true;
                else
                    rbToday.IsChecked = true;
            }
            else
            {
                ctlBereich.Bereich = Global.gAusw.Bereich;
                if ((bool)chkThisMonth.IsChecked)
                    chkThisMonth_Click(null, null);
            }
            switch (Global.gAusw.Darstellung)
            {
                case 1:
                    rbMonth.IsChecked = true;
                    break;
                case 3:
                    rbQuart.IsChecked = true;
                    break;
                case 12:
                    rbYear.IsChecked = true;
                    break;
                case 52:
                    rbWeek.IsChecked = true;
                    break;
                case 365:
                    rbDay.IsChecked = true;
                    break;
                default:
                    rbMonth.IsChecked = true;  // Default
                    break;
            }
        }

        /// <summary>
        /// Copies the chosen period into Global.gAusw. Returns false when "alle" finds no booking
        /// date for the account (either bound is DateTime.MinValue) or when a custom start lies
        /// after its end.
        /// </summary>
        private bool BereichAuswerten()
        {
            if (rbBereich.IsChecked == true)
            {
                Global.gAusw.Bereich = ctlBereich.Bereich;
                if (ctlBereich.Bereich == "alle")
                {
                    Global.gAusw.dVon = Global.GetFirstDateForKonto(Global.gAusw.KontoID);
                    Global.gAusw.dBis = Global.GetLastDateForKonto(Global.gAusw.KontoID);
                    if (Global.gAusw.dVon == System.DateTime.MinValue || Global.gAusw.dBis == System.DateTime.MinValue)
                        return false;
                }
                else
                {
                    Global.gAusw.dVon = ctlBereich.DatumVonAsDate;
                    Global.gAusw.dBis = ctlBereich.DatumBisAsDate;
                }
            }
            else
            {
                Global.gAusw.Bereich = "";
                Global.gAusw.dVon = (DateTime)dtVon.SelectedDate;
                Global.gAusw.dBis = (DateTime)dtBis.SelectedDate;
                if (Global.gAusw.dVon > Global.gAusw.dBis)
                    return false;
            }

            return true;

        }

        /// <summary>
        /// Serialises the evaluation into a semicolon-separated record that
        /// MibelixAuswertung.AuswData exposes. The fields are: name, variant number, Darstellung,
        /// -1/0 for a custom range, Bereich, both dates, KontoID, account list, five 1/0 flags,
        /// three selection lists, Kostenstelle, three more flags, graph settings and BisString,
        /// then a closing semicolon.
        /// </summary>
        private void SetAuswDataString()
        {
            string sHelp = "";
            Global.gAuswData = Global.gAusw.Name + ";";
            Global.gAuswData += ((int)Global.gAusw.Variante).ToString() + ";";
            Global.gAuswData += Global.gAusw.Darstellung.ToString() + ";";
            Global.gAuswData += ((bool)rbVon.IsChecked ? "-1;" : "0;");
            Global.gAuswData += Global.gAusw.Bereich + ";";
            // Dates pass through the HBCI conversion and back to a date string.
            Global.gAuswData += MibelixProcs.ConvHBCI2DateString(MibelixProcs.ConvDate2HBCI(Global.gAusw.dVon)) + ";";
            Global.gAuswData += MibelixProcs.ConvHBCI2DateString(MibelixProcs.ConvDate2HBCI(Global.gAusw.dBis)) + ";";
            Global.gAuswData += Global.gAusw.KontoID.ToString() + ";";
            // Every account ID is followed by a colon, the trailing one included: IDs 4 and 7 give
            // "4:7:".
            foreach (clsKonto Konto in Global.gAusw.Konten)
            {
                sHelp += Konto.KontoID + ":";
            }
            Global.gAuswData += sHelp + ";";

            Global.gAuswData += (Global.gAusw.Umbuchung == true ? "1;" : "0;");
            Global.gAuswData += (Global.gAusw.NullAnzeigen == true ? "1;" : "0;");
            Global.gAuswData += (Global.gAusw.EinzelKto == true ? "1;" : "0;");
            Global.gAuswData += (Global.gAusw.HauptKatSumme == true ? "1;" : "0;");
            Global.gAuswData += (Global.gAusw.Notizen == true ? "1;" : "0;");

            sHelp = "";
            string sHelp2 = "";
            string sHelp3 = "";
            int clk;
            // The three lists are joined with "~" and aligned on AuswahlIDs; a missing name or
            // level list gives an empty slot per entry. Example: IDs 10 and 20 with no names build
            // "10~20~" and "~~", which become "10~20" and "~" once the last tilde is cut.
            if (Global.gAusw.AuswahlIDs != null)
            {
                for (clk = 0; clk < Global.gAusw.AuswahlIDs.Count; clk++)
                {
                    sHelp += Global.gAusw.AuswahlIDs.Count > clk ? Global.gAusw.AuswahlIDs[clk].ToString() + "~" : "0~";
                    if (Global.gAusw.AuswahlNamen != null)
                        sHelp2 += Global.gAusw.AuswahlNamen.Count > clk ? Global.gAusw.AuswahlNamen[clk].ToString() + "~" : "~";
                    else
                        sHelp2 += "~";
                    if (Global.gAusw.OutlineLevel != null)
                        sHelp3 += Global.gAusw.OutlineLevel.Count > clk ? Global.gAusw.OutlineLevel[clk].ToString() + "~" : "0~";
                    else
                        sHelp3 += "~";
                }
                if (sHelp.Length > 0)
                    sHelp = sHelp.Substring(0, sHelp.Length - 1);
                if (sHelp2.Length > 0)
                    sHelp2 = sHelp2.Substring(0, sHelp2.Length - 1);
                if (sHelp3.Length > 0)
                    sHelp3 = sHelp3.Substring(0, sHelp3.Length - 1);
            }
            Global.gAuswData += sHelp + ";";
            Global.gAuswData += sHelp2 + ";";
            Global.gAuswData += sHelp3 + ";";
            Global.gAuswData += Global.gAusw.Kostenstelle + ";";
            Global.gAuswData += Global.gAusw.AnzeigeUms == true ? "1;" : "0;";
            Global.gAuswData += Global.gAusw.AktMonth == true ? "1;" : "0;";
            Global.gAuswData += Global.gAusw.NoSaldo == true ? "1;" : "0;";
            // Look and feel is gathered right before GraphSettings is read. Its semicolons become
            // "~" so the settings stay a single field of the record.
            Global.GetChartLookAndFeel();
            Global.gAuswData += Global.gAusw.GraphSettings.Replace(";", "~");

            Global.gAuswData += ";" + Global.gAusw.BisString + ";";

        }

        /// <summary>
        /// Passes the current-month option on to the range control.
        /// </summary>
        private void chkThisMonth_Click(object sender, RoutedEventArgs e)
        {
            ctlBereich.CurrentMonth = (bool)chkThisMonth.IsChecked;
        }

        /// <summary>
        /// The granularity buttons set Darstellung (365 day, 52 week, 1 month, 3 quarter, 12 year)
        /// and relabel rbToday to match.
        /// </summary>
        private void rbDay_Checked(object sender, RoutedEventArgs e)
        {
            rbToday.Content = "Bis aktueller Tag";
            if (Global.gAusw != null) Global.gAusw.Darstellung = 365;
        }

        private void rbWeek_Checked(object sender, RoutedEventArgs e)
        {
            rbToday.Content = "Bis aktuelle Woche";
            Global.gAusw.Darstellung = 52;
        }

        private void rbMonth_Checked(object sender, RoutedEventArgs e)
        {
            rbToday.Content = "Bis aktueller Monat";
            Global.gAusw.Darstellung = 1;
        }

        private void rbQuart_Checked(object sender, RoutedEventArgs e)
        {
            rbToday.Content = "Bis aktuelles Quartal";
            Global.gAusw.Darstellung = 3;
        }

        private void rbYear_Checked(object sender, RoutedEventArgs e)
        {
            rbToday.Content = "Bis aktuelles Jahr";
            Global.gAusw.Darstellung = 12;
        }

        /// <summary>
        /// Choosing either end option implies the custom from/to mode.
        /// </summary>
        private void rbToday_Checked(object sender, RoutedEventArgs e)
        {
            rbVon.IsChecked = true;
        }

        private void rbBis_Checked(object sender, RoutedEventArgs e)
        {
            rbVon.IsChecked = true;
        }

        private void dtVon_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void dtBis_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Any picker change switches to the custom from/to mode, including changes made from code,
        /// as in Init and SetDarstellung.
        /// </summary>
        private void dtVon_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            rbVon.IsChecked = true;
        }

        private void dtBis_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            rbVon.IsChecked = true;
        }
    }
}
