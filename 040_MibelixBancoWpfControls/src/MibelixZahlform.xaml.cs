/*
 * Implements a WPF input form for one payment whose layout, defaults and checks depend on two
 * enums: Modus (Ueberw, Dauer, Termin, Last, Umbuch, Ausland, Offline, Split and others) and Typ.
 * A host calls Init with a database connection first; Init opens the bank-code database, loads
 * categories and accounts and fills the combo boxes. The host then sets Modus, Typ and KontoId,
 * and the Modus and Typ setters call Refresh to show or hide rows and set titles. Field values go
 * in and out through string properties, several of which pack or normalise data (Betrag, Vwz,
 * MandatsRef, DTAZV). The Send, Save and Split buttons run CheckInhalt; Send and Save also run
 * AskIfOk, which may open a confirmation dialog and call SaveEmpf to store the recipient and a
 * default payment in the Empfänger and Zahlungen tables, before ButtonClick tells the host which
 * action to carry out.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Mibelix.Banco.Comm;
using Mibelix.Banco.Db;
using Mibelix.Banco.Hbci;
using Mibelix.Banco.Option;
using Mibelix.Banco.Parser;
using Mibelix.Banco.Procs;
using Mibelix.Banco.Sepa;
using Mibelix.Banco.WpfControls;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaktionslogik für MibelixZahlform.xaml
    /// </summary>
    public partial class MibelixZahlform : UserControl
    {
        #region ButtonClickEventHandler
        /// <summary>
        /// Signature of the host notification. In this code Key is one of "clear", "send", "save",
        /// "split" or "KatChanged", ID is the category ID for "KatChanged" and 0 otherwise, and
        /// Reserve is always an empty string.
        /// </summary>
        public delegate void ButtonClickEventHandler(string Key, int ID, string Reserve);

        /// <summary>
        /// Raised only after the matching button handler has passed its checks; every raise site
        /// tests for null first, so the control works without a subscriber.
        /// </summary>
        public event ButtonClickEventHandler ButtonClick = null;
        #endregion
        #region MibelixZahlTyp and MibelixZahlModus
        /// <summary>
        /// MibelixZahlTyp
        /// </summary>
        public enum MibelixZahlTyp
        {
            /// <summary>
            /// Gut is forced by the Modus setter for Ueberw, Dauer and Termin. Last (1) is a
            /// separate value from the three direct-debit variants: Refresh and SaveEmpf treat it
            /// as a debit flag, and zeigeLastschriftArt shows "Firmen" for it. Umb combined with
            /// Modus Offline selects the offline account-to-account path.
            /// </summary>
            Gut = 0,
            Last = 1,
            Umb = 2,
            LastBasis = 3,
            LastCor1 = 4,
            LastFirmen = 5
        }
        /// <summary>
        /// MibelixZahlModus
        /// </summary>
        public enum MibelixZahlModus
        {
            /// <summary>
            /// The numeric values matter. CheckInhalt requires an account for values 0 to 7 (Ueberw
            /// to Ausland, with 5 and 6 unused), and Refresh forces the currency box to "EUR" for 0
            /// to 4, so renumbering changes validation and currency handling.
            /// </summary>
            Ueberw = 0,
            Dauer = 1,
            Termin = 2,
            Last = 3,
            Umbuch = 4,
            Ausland = 7,
            Offline = 10,
            Split = 20,
            Wiederk = 30,
            EmpfZahl = 50,
            Sammel = 55,
            SAMassen = 60,
            Rechnung = 70,
            Freischalt = 99
        }
        #endregion
        /// <summary>
        /// Holds the record set bound to whichever lookup grid was filled last (recipients,
        /// accounts or banks); each lookup replaces it with a new one.
        /// </summary>
        RecordSet mRsGrid = null;
        /// <summary>
        /// Main database, set by Init and used by every query, lookup dialog and SaveEmpf.
        /// </summary>
        Connection mDbConn;
        /// <summary>
        /// Bank-code database opened by OpenBLZDb. It serves the IBAN and BIC boxes, the bank grid
        /// and the static SepaCheck lookup.
        /// </summary>
        Connection mBLZConn;

        /// <summary>
        /// mModus starts at Ueberw (0). The Modus setter relayouts only on a change, so a first
        /// assignment of Ueberw does not run Refresh; setting Typ always does. FillEmpfById also
        /// writes mModus directly.
        /// </summary>
        MibelixZahlModus mModus;
        /// <summary>
        /// Paired with mModus in almost every layout and validation decision; mnuLastArt_Click
        /// changes it without calling Refresh.
        /// </summary>
        MibelixZahlTyp mTyp;
        int mKategorie;
        /// <summary>
        /// Set by Refresh when the repeat/date row is shown; CheckInhalt runs CheckDatum only when
        /// it is true.
        /// </summary>
        bool mbTurnusVisible = false;
        /// <summary>
        /// Set by Refresh for direct-debit layouts; CheckInhalt then runs CheckLastschrift instead
        /// of CheckAusland.
        /// </summary>
        bool mbLastschrift = false;
        /// <summary>
        /// ID of the ordering account; 0 means none chosen, which CheckInhalt rejects in modes 0 to
        /// 7.
        /// </summary>
        int mKontoId;
        /// <summary>
        /// Set to true by the TextChanged handlers of amount and purpose. The Betrag and Vwz
        /// setters and Clear reset it afterwards, so only user typing leaves it true.
        /// </summary>
        bool mUserChanged = false;
        /// <summary>
        /// 0 means no stored recipient, in which case SaveEmpf searches by IBAN or name or creates
        /// one. For offline Umb and account lookups it holds the target account's ID.
        /// </summary>
        int mEmpfID = 0;
        /// <summary>
        /// ID of the Zahlungen row the form was filled from; 0 makes SaveEmpf and FillEmpfById look
        /// up a payment by recipient instead.
        /// </summary>
        int mZahlID = 0;
        /// <summary>
        /// Bank name and town from the bank-code lookup or the stored recipient; SaveEmpf writes
        /// both to the Empfänger row.
        /// </summary>
        string mEmpfBankName = "";
        string mEmpfBankOrt = "";
        /// <summary>
        /// First IBAN offered by the E.Pay dialog when CheckAutoEPay started it.
        /// </summary>
        string mAutoEPayIban = "";
        /// <summary>
        /// Backing value of GlaeubigerId; it may hold an ID the label does not display.
        /// </summary>
        string mGlaeubigerID = "";
        /// <summary>
        /// Read from an option in Init; Refresh turns name autocompletion off entirely when it is
        /// false.
        /// </summary>
        bool mbAutoComplete = true;
        /// <summary>
        /// Created in Init; txtName_EntrySelected, FillEmpfById and the KontoId setter use these
        /// objects without creating them, so Init must have run first.
        /// </summary>
        MibelixKategorien mKats;
        MibelixKonten mKonten;
        /// <summary>
        /// Only indices 1 to 4 are read or written by DTAZV and Clear. cmdAusWeisung_Click hands
        /// the array to frmWeisungen and replaces the reference with the dialog's array on OK.
        /// </summary>
        string[] mAuslandWeisung = new string[] { "", "", "", "", "", "", "", "" }; // 7 Weisungscodes, Index 0 frei, dann 1 - 7
        /// <summary>
        /// Extra instruction text stored with the Weisung codes in the DTAZV record.
        /// </summary>
        string mAuslandZusatz = "";
        /// <summary>
        /// Height of the notes row as defined in XAML, kept so Refresh can restore it after modes
        /// that collapse the row to 0 (SAMassen, Freischalt).
        /// </summary>
        GridLength mRowNotizHeight;

        #region Initialisierung und Öffnen
        /// <summary>
        /// Registers the dispatcher exception handler, builds the XAML tree, captures the notes-row
        /// height, defaults both date pickers and forwards cash-discount events from the amount box
        /// to the purpose text.
        /// </summary>
        public MibelixZahlform()
        {
            // Abfangen unbehandelter Ausnahmen
            this.Dispatcher.UnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);
            // Unhooks the handler when the control leaves the tree; UserControl_Loaded removes and
            // re-adds it, so a reload never registers it twice.
            this.Unloaded += (s, e) => this.Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
            // Initialisierung
            InitializeComponent();
            // Has to follow InitializeComponent, because RowNotiz exists only after the XAML has
            // been loaded.
            mRowNotizHeight = RowNotiz.Height;
            dtpAusfDatum.SelectedDate = DateTime.Now;
            dtpDatumBis.SelectedDate = DateTime.Now;
            // When the amount box reports a discount, pVwzZeigeSkonto may append a note with the
            // percentage to the purpose text.
            txtBetrag.SkontoAbzug += new MibelixText.SkontoEventHandler(txtBetrag_SkontoAbzug);
        }
        private void txtBetrag_SkontoAbzug(string skonto)
        {
            pVwzZeigeSkonto(skonto);
        }
        /// <summary>
        /// The dispatcher belongs to the UI thread, so while this handler is registered it also
        /// catches unhandled exceptions from other elements on that thread. Setting Handled keeps
        /// the application running after the message box.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string msg = "Ein Fehler ist aufgetreten:\n" + e.Exception.ToString();
            MessageBox.Show(msg, "WPF Zahlform", MessageBoxButton.OK, MessageBoxImage.Error);
            e.Handled = true;
        }
        /// <summary>
        /// Applies an entry chosen from the name autocompletion. Offline Umb copies only account
        /// data, Ausland reloads the whole record from the database, and every other mode copies
        /// the payment fields from the entry.
        /// </summary>
        private void txtName_EntrySelected(object sender, Entry e, ref bool FocusHandled)
        {
            try
            {
                // Only name, IBAN, BIC and ID are taken; FocusHandled stays false, so the
                // autocomplete control decides where focus goes.
                if (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Umb)
                {
                    // WPF-Zahlform offline, Umbuchung: ganz normales Verhalten
                    txtName.Text = e.Name;
                    txtIBAN.Text = e.IBAN;
                    txtBIC.Text = e.BIC;
                    mEmpfID = e.ID;
                }
                else if (mModus == MibelixZahlModus.Ausland)
                {
                    // Loads from the database rather than from the entry, so the stored DTAZV memo
                    // and address columns fill the foreign-payment fields.
                    FillEmpfById(e.ID, e.ZahlId);
                }
                else
                {
                    // Copies the full payment template. Vwz and MandatsRef go through their
                    // setters, which split tab-packed values into lines and mandate parts.
                    txtBetrag.Text = e.Betrag;
                    txtBIC.Text = e.BIC;
                    txtIBAN.Text = e.IBAN;
                    Vwz = e.Vwz;
                    txtNotiz.Text = e.Notiz;
                    txtReferenz.Text = e.Ref;
                    txtTextSchl.Text = e.TextSchl;
                    MandatsRef = e.MandRef;
                    mEmpfID = e.ID;
                    mZahlID = e.ZahlId;
                    mKategorie = e.KatId;
                    // Needs mKats from Init to turn the category ID into a display name.
                    txtKategorie.Text = mKats.NameByID(mKategorie);
                    txtBetrag.Skonto = e.Skonto;                
                    mEmpfBankName = e.BankName;
                    mEmpfBankOrt = e.Ort;
                    // Focus moves to the amount, and FocusHandled tells the caller that focus has
                    // already been placed.
                    txtBetrag.SetFocus();
                    FocusHandled = true;
                }
            }
            catch (Exception ex)
            {
                // Fields assigned before the failure keep their new values.
                MessageBox.Show(ex.ToString(), "Name_EntrySelected");
            }
        }
        #endregion
        /// <summary>
        /// Empty string when no date is picked; otherwise the picker date is converted by
        /// MibelixProcs, and the setter converts back the same way.
        /// </summary>
        public string AusfDatum
        {
            get
            {
                if (!dtpAusfDatum.SelectedDate.HasValue)
                    return "";
                else
                    return MibelixProcs.ConvDate2HBCI(dtpAusfDatum.SelectedDate.Value);
            }
            set { dtpAusfDatum.SelectedDate = MibelixProcs.ConvHBCI2Date(value); }
        }
        /// <summary>
        /// The getter parses the box text into a number and formats it again, so callers get a
        /// normalised amount string, or "" for a blank box.
        /// </summary>
        public string Betrag
        {
            get
            {
                if (string.IsNullOrWhiteSpace(txtBetrag.Text))
                {
                    return ("");
                }
                else
                {
                    double dBetragDb = MibelixProcs.BetragWert(txtBetrag.Text);
                    return (MibelixProcs.Betrag2String(dBetragDb));
                }
            }
            // Strips everything but digits, dots and commas, and treats a lone dot as the decimal
            // separator. Example: "EUR 12.50" becomes "12.50", then "12,50", before
            // FormatBetragOut. "1.234,50" contains both signs and is left unchanged. A minus sign
            // is removed by the filter.
            set
            {
                //  pruefe Betrag auf sinniges input
                if (string.IsNullOrWhiteSpace(value))
                {
                    txtBetrag.Text = "";
                }
                else
                {
                    string filtered;
                    filtered = Regex.Replace(value, "[^0-9.,]", string.Empty);
                    if (filtered.Contains('.') && !(filtered.Contains(',')))
                    {
                        filtered = filtered.Replace('.', ',');
                    }
                    txtBetrag.Text = MibelixProcs.FormatBetragOut(filtered);
                }
                // Writing txtBetrag.Text fires txtBetrag_TextChanged, which sets mUserChanged;
                // resetting it here marks the value as set by code.
                mUserChanged = false;
            }
        }
        /// <summary>
        /// Runs only when the AutoEPay option is on and ScanAutoEPay finds data. It returns true
        /// once the user agreed and the dialog has been shown, whatever the dialog's own result.
        /// </summary>
        public bool CheckAutoEPay()
        {
            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptAutoEPay))
            {
                MibelixEPay epay = new MibelixEPay();
                if (epay.ScanAutoEPay())
                {
                    // The last argument ties the question to the same option flag that enables the
                    // check.
                    if (MibelixOption.MsgBox("In der Zwischenablage wurden Kontodaten gefunden. Möchten Sie jetzt die E.Pay-Funktion starten, um diese Daten ins Zahlungsformular zu übernehmen?", "E.Pay: Kontodaten gefunden", MessageBoxButton.YesNo, MibelixOption.mibelixFlags.gcOptAutoEPay) == MessageBoxResult.Yes)
                    {
                        ShowEPay(epay);
                        // Stores the first entry of the dialog's IBAN list.
                        mAutoEPayIban = epay.cboIBAN.Items[0].ToString();
                        epay = null;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The getter builds the foreign-payment record only in Ausland mode and returns "" in
        /// every other mode or on any exception. The setter parses such a record back into the
        /// fields. SaveEmpf stores this string in the Memo and Zusatz columns, and FillEmpfById
        /// reads it back.
        /// </summary>
        public string DTAZV  // Dateneinträge für den Auslandsüberweisungsträger
        {
            get
            {
                try
                {
                    if (mModus == MibelixZahlModus.Ausland)
                    {
                        MibelixDTAZVDaten daten = new MibelixDTAZVDaten();
                        // Goes through the Betrag and Währung properties, so the amount is
                        // normalised and the currency comes from the currency box, which Währung
                        // returns only in Ausland mode.
                        daten.Betrag.Betrag = Betrag;
                        daten.Betrag.Waehrung = Währung;
                        daten.GegenKonto.IBAN = EmpfKontoNr;
                        daten.GegenKonto.BIC = EmpfBLZ;
                        daten.VWZ.Add(Vwz);
                        // Ordering-account data is filled only when the accounts are loaded and
                        // mKontoId matches one; otherwise those parts keep the record's defaults.
                        if (mKonten != null)
                        {
                            KontoDaten konto = mKonten.ItemById(mKontoId);
                            if (konto != null)
                            {
                                daten.Konto.IBAN = konto.IBAN;
                                daten.Konto.BIC = konto.BIC;
                                daten.Konto.BLZ = konto.BLZ_Konto;
                                daten.Konto.Nummer = konto.KontoNummer;
                                daten.Konto.Waehrung = konto.KontoWährung;
                                // Tab characters are removed from the account holder name.
                                daten.Auftraggeber.Name = konto.Inhaber.Replace("\t", "");
                            }
                        }
                        // With no date picked, Value throws, and the catch below turns that into
                        // an empty result.
                        daten.AusfDatum = dtpAusfDatum.SelectedDate.Value;
                        daten.Empfaenger.Name = txtName.Text;
                        daten.Empfaenger.Strasse = txtAusEmpfStr.Text;
                        daten.Empfaenger.Ort = txtAusEmpfOrt.Text;
                        daten.Empfaenger.Land = txtAusEmpfLand.Text;
                        daten.GegenBank.Name = txtAusBankNam.Text;
                        daten.GegenBank.Strasse = txtAusBankStr.Text;
                        daten.GegenBank.Ort = txtAusBankOrt.Text;
                        daten.GegenBank.Land = txtAusBankLand.Text;
                        daten.Auftraggeber.Strasse = txtAusAuftStr.Text;
                        daten.Auftraggeber.Ort = txtAusAuftOrt.Text;
                        // The originator's country is fixed to "DE"; the popup has no field for
                        // it.
                        daten.Auftraggeber.Land = "DE";
                        // The boxes hold full menu headers; only their first two characters are
                        // stored as the code. Texts shorter than two characters give an empty
                        // code.
                        if (txtAusEntgelt.Text.Length > 1)
                            daten.Entgelt = txtAusEntgelt.Text.Substring(0, 2);
                        else 
                            daten.Entgelt = "";
                        if (txtAusZahlungsart.Text.Length > 1) 
                            daten.Zahlungsart = txtAusZahlungsart.Text.Substring(0, 2);
                        else
                            daten.Zahlungsart = "";
                        // Only Weisung keys 1 to 4 are passed on, matching what the setter
                        // restores.
                        daten.ZahlungsartCls.Weisungsschluessel1 = mAuslandWeisung[1];
                        daten.ZahlungsartCls.Weisungsschluessel2 = mAuslandWeisung[2];
                        daten.ZahlungsartCls.Weisungsschluessel3 = mAuslandWeisung[3];
                        daten.ZahlungsartCls.Weisungsschluessel4 = mAuslandWeisung[4];
                        daten.ZahlungsartCls.Zusatz = mAuslandZusatz;
                       
                        MibelixDTAZV parser = new MibelixDTAZV(daten);
                        return (parser.DTAZV);
                    }
                    return ("");
                }
                catch
                {
                    return ("");
                }
            }
            set
            {
                try
                {
                    // An empty value leaves every field unchanged.
                    if (!string.IsNullOrEmpty(value))
                    {
                        MibelixDTAZV parser = new MibelixDTAZV(value, false);       // ohne Default-Inhalte: Modus soll explizit anders gesetzt werden
                        if (parser.Data != null)
                        {
                            // Assigned through properties: the Betrag setter normalises the
                            // amount, the Vwz setter splits lines, and Währung writes the currency
                            // box directly.
                            Betrag = parser.Data.Betrag.Betrag.Trim();
                            Währung = parser.Data.Betrag.Waehrung.Trim();
                            EmpfKontoNr = parser.Data.GegenKonto.IBAN.Trim();
                            EmpfBLZ = parser.Data.GegenKonto.BIC.Trim();
                            Vwz = parser.Data.VWZ.GetAll('\0').Trim();                            
                            dtpAusfDatum.SelectedDate = parser.Data.AusfDatum;
                            txtAusBankNam.Text = parser.Data.GegenBank.Name.Trim();
                            txtAusBankStr.Text = parser.Data.GegenBank.Strasse.Trim();
                            txtAusBankOrt.Text = parser.Data.GegenBank.Ort.Trim();
                            txtAusBankLand.Text = parser.Data.GegenBank.Land.Trim();
                            txtAusEmpfStr.Text = parser.Data.Empfaenger.Strasse.Trim();
                            txtAusEmpfOrt.Text = parser.Data.Empfaenger.Ort.Trim();
                            txtAusEmpfLand.Text = parser.Data.Empfaenger.Land.Trim();
                            txtAusAuftStr.Text = parser.Data.Auftraggeber.Strasse.Trim();
                            txtAusAuftOrt.Text = parser.Data.Auftraggeber.Ort.Trim();

                            // Selects the first charges menu entry whose header starts with the
                            // stored code; if none matches, the box keeps its previous text. An
                            // empty code matches the first entry, because StartsWith("") is true.
                            foreach (MenuItem mnu in txtAusEntgelt.ContextMenu.Items)
                            {
                                if (mnu.Header.ToString().StartsWith(parser.Data.Entgelt))
                                {
                                    txtAusEntgelt.Text = mnu.Header.ToString();
                                    break;
                                }
                            }
                            // Same header matching for the payment-type box.
                            foreach (MenuItem mnu in txtAusZahlungsart.ContextMenu.Items)
                            {
                                if (mnu.Header.ToString().StartsWith(parser.Data.Zahlungsart))
                                {
                                    txtAusZahlungsart.Text = mnu.Header.ToString();
                                    break;
                                }
                            }
                            // Restores Weisung keys 1 to 4 and the extra text into the fields that
                            // cmdAusWeisung_Click edits and the getter reads.
                            mAuslandWeisung[1] = parser.Data.ZahlungsartCls.Weisungsschluessel1;
                            mAuslandWeisung[2] = parser.Data.ZahlungsartCls.Weisungsschluessel2;
                            mAuslandWeisung[3] = parser.Data.ZahlungsartCls.Weisungsschluessel3;
                            mAuslandWeisung[4] = parser.Data.ZahlungsartCls.Weisungsschluessel4;
                            mAuslandZusatz = parser.Data.ZahlungsartCls.Zusatz.Trim();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Fields assigned before the exception keep their new values.
                    MessageBox.Show("Fehler beim Auslesen der Auslands-Zahlungs-Daten DTAZV:\n" + ex.ToString(), "DTAZV");
                }
            }
            
        }
        /// <summary>
        /// Reads and writes the BIC box.
        /// </summary>
        public string EmpfBLZ
        {
            get { return txtBIC.Text; }
            set { txtBIC.Text = value; }
        }
        public int EmpfID
        {
            get { return mEmpfID; }
            set { mEmpfID = value; }
        }
        /// <summary>
        /// Reads and writes the IBAN box.
        /// </summary>
        public string EmpfKontoNr
        {
            get { return txtIBAN.Text; }
            set { txtIBAN.Text = value; }
        }
        public string EmpfName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }
        /// <summary>
        /// Returns "" unless the end-date picker is checked and holds a date.
        /// </summary>
        public string EndDatum
        {
            get
            {
                if (dtpDatumBis.IsChecked)
                {
                    if (!dtpDatumBis.SelectedDate.HasValue)
                        return "";
                    else
                        return MibelixProcs.ConvDate2HBCI(dtpDatumBis.SelectedDate.Value);
                }
                else
                {
                    return "";
                }
            }
            // Only an eight-character value is parsed and checks the picker; any other length
            // unchecks it and keeps the old date.
            set { if (value.Length == 8) { dtpDatumBis.SelectedDate = MibelixProcs.ConvHBCI2Date(value); dtpDatumBis.IsChecked = true; } else dtpDatumBis.IsChecked = false; }
        }
        /// <summary>
        /// Maps to the reference box, which SaveEmpf stores as EndToEndId.
        /// </summary>
        public string EndToEndId
        {
            get { return txtReferenz.Text; }
            set { txtReferenz.Text = value; }
        }
        /// <summary>
        /// Any value is stored, but the label shows it only when SepaCheck accepts it; Init assigns
        /// "" so the placeholder text appears.
        /// </summary>
        public string GlaeubigerId
        {
            get { return mGlaeubigerID; }
            set
            {
                mGlaeubigerID = value;
                if (SepaCheck.CheckGlaubigerID(value))
                    tbGID.Text = value;
                else
                    tbGID.Text = "noch keine ID gewählt";

            }
        }
        /// <summary>
        /// The setter shows the category name only when mKats exists, so a value set before Init
        /// keeps the ID without a label.
        /// </summary>
        public int Kategorie
        {
            get { return mKategorie; }
            set
            {
                mKategorie = value;
                if (mKats != null)
                    txtKategorie.Text = mKats.NameByID(mKategorie);
            }
        }
        /// <summary>
        /// Besides storing the ID, it pre-fills mode-specific fields: the target offline account
        /// for offline Umb, or the originator address for Ausland. Both branches read
        /// mKonten.Items, so Init must have run.
        /// </summary>
        public int KontoId
        {
            get { return mKontoId; }
            set
            {
                mKontoId = value;
                if (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Umb)
                {
                    // Argument 0 means any offline account other than the ordering account itself.
                    if (mKonten.Items.Count > 0)
                        FillOfflineUmbKonto(0);
                }
                else if (mModus == MibelixZahlModus.Ausland)
                {
                    if (mKonten.Items.Count > 0)
                        FillAuslandAuftraggeber(value);
                }
            }
        }
        /// <summary>
        /// Packs the mandate reference, mandate date and sequence into one string separated by
        /// tabs. The date part is empty when no mandate date is picked.
        /// </summary>
        public string MandatsRef
        {
            get
            {
                string strDate = "";
                if (dtpMandat.SelectedDate.HasValue)
                {
                    strDate = MibelixProcs.ConvDate2HBCI(dtpMandat.SelectedDate.Value);
                }
                return (txtMandatsRef.Text + '\t' + strDate + '\t' + txtSequenz.Sequenz);
            }
            set
            {
                // Example: "M-1" with no tab sets the reference to "M-1", the date to today and
                // leaves the sequence unchanged. An empty value changes nothing.
                if (!string.IsNullOrEmpty(value))
                {
                    string[] parts = value.Split('\t');
                    txtMandatsRef.Text = parts[0];
                    DateTime dMand = DateTime.Today;
                    if (parts.Length > 1)
                    {
                        dMand = MibelixProcs.ConvHBCI2Date(parts[1]);
                    }
                    dtpMandat.SelectedDate = dMand;
                    if (parts.Length > 2)
                    {
                        txtSequenz.Sequenz = parts[2];
                    }
                }
            }
        }
        /// <summary>
        /// Index 0 is "online" and 1 is "manuell", as added by Init.
        /// </summary>
        public bool Manuell
        {
            get { return (cboManuell.SelectedIndex > 0); }
            set { if (value) cboManuell.SelectedIndex = 1; else cboManuell.SelectedIndex = 0; }
        }
        /// <summary>
        /// Unchecks the real-time box on every assignment. On a real change it derives Typ from the
        /// mode, pre-fills the foreign-payment originator, rebuilds the layout and refills the
        /// repeat list.
        /// </summary>
        public MibelixZahlModus Modus
        {
            get { return mModus; }
            set
            {
                chkEchtzeit.IsChecked = false; // Echtzeit-Checkbox zurücksetzen
                if (mModus != value)
                {
                    mModus = value;
                    if (mModus == MibelixZahlModus.Ueberw || mModus == MibelixZahlModus.Dauer || mModus == MibelixZahlModus.Termin)
                    {
                        mTyp = MibelixZahlTyp.Gut;
                    }
                    else if (mModus == MibelixZahlModus.Last)
                    {
                        // Keeps a debit variant the user already chose and falls back to LastBasis
                        // only for other types.
                        if (mTyp != MibelixZahlTyp.LastBasis && mTyp != MibelixZahlTyp.LastCor1 && mTyp != MibelixZahlTyp.LastFirmen)
                            mTyp = MibelixZahlTyp.LastBasis;
                    }
                    else if (mModus == MibelixZahlModus.Ausland)
                    {
                        FillAuslandAuftraggeber(mKontoId);
                    }
                    // Refresh runs before FillTurnus, and FillTurnus then rebuilds the list for
                    // the new mode. Its SelectedIndex change updates the date titles for the new
                    // mode.
                    Refresh();
                    FillTurnus();
                }
            }
        }
        public string Notiz
        {
            get { return txtNotiz.Text; }
            set { txtNotiz.Text = value; }
        }
        public string Sequenz
        {
            get { return txtSequenz.Text; }
            set { txtSequenz.Text = value; }
        }
        /// <summary>
        /// Returns the box text only when it has four characters and is not "NONE"; anything else
        /// gives "", which SaveEmpf stores as such.
        /// </summary>
        public string TextSchl
        {
            get
            {
                if (txtTextSchl.Text.Length != 4 || txtTextSchl.Text == "NONE")
                    return ("");
                else
                    return (txtTextSchl.Text);
            }
            set
            {
                txtTextSchl.Text = value;
            }
        }
        /// <summary>
        /// In Ueberw mode the repeat combo is ignored: 99 means the real-time box is shown and
        /// checked, otherwise 0. Other modes return the selected clsTurnus value; the list labels
        /// in FillTurnus pair positive values with months and negative ones with weeks.
        /// </summary>
        public int Turnus
        {
            get
            {
                if (mModus == MibelixZahlModus.Ueberw)
                {
                    //  nur Überweisungen können als Echtzeit-Überweisung gekennzeichnet werden
                    if (cmdchkEcht.IsVisible == true && chkEchtzeit.IsChecked.Value == true)
                    {
                        return (99);
                    }
                    else {
                        return (0);
                    }
                }
                else
                {
                    clsTurnus item = cboTurnus.SelectedItem as clsTurnus;
                    if (item != null)
                        return (item.Turnus);
                    else
                        return (0);
                }
            }
            // 99 in Ueberw mode checks the real-time box. Any other value unchecks it and selects
            // the first list item with that value; an unknown value leaves the selection as it
            // was.
            set
            {
                if (mModus == MibelixZahlModus.Ueberw && value == 99)
                {
                    chkEchtzeit.IsChecked = true;
                }
                else
                {
                    chkEchtzeit.IsChecked = false;
                    foreach (object o in cboTurnus.Items)
                    {
                        clsTurnus t = o as clsTurnus;
                        if (t.Turnus == value)
                        {
                            cboTurnus.SelectedItem = o;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unlike Modus, the setter relayouts even when the value is unchanged, and in offline Umb
        /// it pre-fills the target account.
        /// </summary>
        public MibelixZahlTyp Typ
        {
            get { return mTyp; }
            set
            {
                mTyp = value;
                Refresh();
                if (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Umb)
                    FillOfflineUmbKonto(0);
            }
        }
        /// <summary>
        /// True after the user edited amount or purpose since the last programmatic set or Clear.
        /// </summary>
        public bool UserChanged { get { return mUserChanged; } }
        /// <summary>
        /// The getter turns each "\r\n" pair into a tab; lone "\n" characters stay as they are.
        /// </summary>
        public string Vwz
        {
            get
            {
                string mytxt = this.txtVwz.Text.Replace("\r\n", "\t");
                return mytxt;
            }
            // Puts one tab-separated part per line only if all parts fit. Example: with Lines = 3,
            // "a\tb\tc" has 2 tabs, so 3 > 2 and the tabs become line breaks. "a\tb\tc\td" has 3
            // tabs, so 3 <= 3 and they become spaces.
            set
            {
                //  7.0.1.1: Vergabe von NewLines für den PDF-Zahlungsträger übernommen
                if (txtVwz.Lines == 1)
                    txtVwz.Text = value.Replace('\t', ' ');
                else if (txtVwz.Lines <= MibelixProcs.CountChar(value, '\t'))
                    txtVwz.Text = value.Replace('\t', ' ');
                else
                    txtVwz.Text = value.Replace('\t', '\n');
                // Assigning the text fired txtVwz_TextChanged; resetting here marks the value as
                // set by code.
                mUserChanged = false;
            }
        }
        /// <summary>
        /// Outside Ausland the getter returns "EUR" whatever the currency box holds.
        /// </summary>
        public string Währung
        {
            get
            {
                if (mModus == MibelixZahlModus.Ausland)
                {
                    return (txtWährung.Text);
                }
                else
                    return ("EUR");
            }
            set
            {
                txtWährung.Text = value;
            }
        }
        public int ZahlID
        {
            get { return mZahlID; }
            set { mZahlID = value; }
        }
        /// <summary>
        /// Löscht Daten des Formulars:
        /// </summary>
        public void Clear()
        {
            try
            {
                // Felder löschen
                txtBetrag.Text = "";
                txtBIC.Text = "";
                txtIBAN.Text = "";
                txtKategorie.Text = "";
                txtMandatsRef.Text = "";
                txtName.Text = "";
                txtNotiz.Text = "";
                txtReferenz.Text = "";
                txtSequenz.Text = "";
                txtTextSchl.Text = "";
                txtVwz.Text = "";
                mKategorie = 0;
                lblBankName.Content = "";
                
                txtAusAuftOrt.Text = "";
                txtAusAuftStr.Text = "";
                txtAusBankLand.Text = "";
                txtAusBankNam.Text = "";
                txtAusBankOrt.Text = "";
                txtAusBankStr.Text = "";
                txtAusEmpfLand.Text = "";
                txtAusEmpfOrt.Text = "";
                txtAusEmpfStr.Text = "";
                mAuslandWeisung[1]="";
                mAuslandWeisung[2]="";
                mAuslandWeisung[3]="";
                mAuslandWeisung[4]="";
                mAuslandZusatz = "";
                txtName.SetFocus();
                mEmpfID = 0;
                mZahlID = 0;
                // Comes after the text assignments, because those fire the TextChanged handlers
                // that set the flag.
                mUserChanged = false;
                chkEchtzeit.IsChecked = false;
                if ( popKat.IsOpen ) popKat.IsOpen = false;
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_Clear");
            }
        }
        /// <summary>
        /// Initialisieren der Controls, DB angeben
        /// </summary>
        public bool Init(Connection conn)
        {
            try
            {
                GlaeubigerId = "";
                OpenBLZDb();
                FillTurnus();
                cboManuell.Items.Add("online");
                cboManuell.Items.Add("manuell");
                cboManuell.SelectedIndex = 0;
                mDbConn = conn;
                txtName.DataSource = conn;
                txtName.AutoComplete = eAutoCompleteModus.Name;
                txtKategorie.DataSource = conn;
                txtKategorie.AutoComplete = eAutoCompleteModus.Kat;
                // The second argument is passed as true; categories feed the category popup and
                // the name lookups.
                mKats = new MibelixKategorien(conn, true);   // Kategorien für ContextMenu der Kategorie TextBox laden
                mKonten = new MibelixKonten();
                mKonten.Fill(conn);
                mbAutoComplete = MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptAutoComplete);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ShowEmpfaenger");
                return false;
            }
        }
        /// <summary>
        /// Eingegebene Empfänger- und Zahlungsdaten in der Datenbank speichern
        /// </summary>
        public bool SaveEmpf()
        {
            try
            {
                // bSkonto controls whether the amount is stored, bVwz whether purpose, category,
                // text key and reference are stored, and bStatMatch forces a new Zahlungen row
                // each time.
                bool bSkonto = MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptEmpfNeuSkonto);
                bool bVwz = MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptZahlungNeuVwz);
                bool bStatMatch = MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptEmpfNeuPassMatch);
                bool bNeu = false;
                //
                // Müssen Empfängerdaten gespeichert werden?
                //
                if (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Umb)
                    return false;
                //
                // leere Empfänger werden nicht eingetragen
                //
                if (mModus != MibelixZahlModus.Offline)
                {
                    // Both name and IBAN must be blank to block; either one alone is enough to
                    // store a recipient.
                    if (string.IsNullOrWhiteSpace(EmpfName) && string.IsNullOrWhiteSpace(EmpfKontoNr))
                    {
                        MessageBox.Show("Empfänger leer", "Zahlform_SaveEmpfänger");
                        return false;
                    }
                    // Umbuch targets are accounts, not recipients, so nothing is stored.
                    if (mModus == MibelixZahlModus.Umbuch)
                        return false;
                }
                // SucheEmpfaenger opens this record set; when it finds a match, that row stays
                // current and receives the updates below.
                RecordSet rs = new RecordSet();
                try
                {
                    string strKN = EmpfKontoNr;
                    string strBLZ = EmpfBLZ;
                    if (mEmpfID == 0)
                    {
                        if (SucheEmpfaenger(EmpfName, strKN, rs))
                        {
                            mEmpfID = rs.GetLong("ID");
                        }
                        else
                        {
                            // The query for ID 0 gives an empty set to add to. The new ID is the
                            // table maximum plus one; example: a maximum of 41 gives 42.
                            bNeu = true;
                            // Neuer Empfänger
                            rs.Open("SELECT * FROM Empfänger WHERE ID = 0", mDbConn);
                            RecordSet rsp = new RecordSet();
                            mEmpfID = rsp.GetMax("ID", "Empfänger", mDbConn) + 1;
                            rsp = null;
                            rs.AddNew();
                            rs.SetLong("ID", mEmpfID);
                            rs.SetValue("KontoNummer", strKN);
                            rs.SetValue("Bankleitzahl", strBLZ);
                            rs.SetLong("BankLand",280);
                            
                        }
                    }
                    else
                    {
                        // beabsichtigter Update
                        rs.Open("SELECT * FROM Empfänger WHERE ID = " + mEmpfID.ToString(), mDbConn);
                        if (rs.GetValue("KontoNummer") != strKN || rs.GetValue("Bankleitzahl") != strBLZ)
                        {
                            // Bezugsgröße geändert: bei Nein wird ein neuer Empfänger angelegt
                            if (MessageBox.Show("Möchten Sie den aktuellen Empfänger ändern?", "Empfänger ändern", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                rs.AddNew();
                                RecordSet rsp = new RecordSet();
                                mEmpfID = rsp.GetMax("ID", "Empfänger", mDbConn) + 1;
                                rsp = null;
                                rs.SetLong("ID", mEmpfID);
                                rs.SetLong("BankLand", 280);
                            }
                            rs.SetValue("KontoNummer", strKN);
                            rs.SetValue("Bankleitzahl", strBLZ);
                        }
                    }
                    // These writes go to whichever row is current: found, new or existing. Typ is
                    // set to 2 here and changed to 10 for Ausland, the value FillEmpfById accepts
                    // as foreign.
                    rs.SetLong("Typ", 2);
                    rs.SetValue("BankName", mEmpfBankName);
                    rs.SetValue("BankOrt", mEmpfBankOrt);
                    rs.SetValue("Name", EmpfName);
                    rs.SetValue("Datum", MibelixProcs.TodayHbci());
                    // Each save increases Anzahl by one.
                    rs.SetLong("Anzahl", rs.GetLong("Anzahl") + 1);
                    if (bSkonto) rs.SetValue("Betrag", MibelixProcs.FormatBetrag(Betrag)); else rs.SetValue("Betrag", "");
                    if (bVwz) rs.SetValue("VWZ", Vwz); else rs.SetValue("VWZ", "");
                    // Any of the debit types, or Modus Last, stores the packed mandate string.
                    if (mModus==MibelixZahlModus.Last || mTyp==MibelixZahlTyp.Last || mTyp==MibelixZahlTyp.LastBasis || mTyp==MibelixZahlTyp.LastCor1 || mTyp== MibelixZahlTyp.LastFirmen)
                    {
                        rs.SetValue("MandatsRef", MandatsRef);
                    }
                    else if (mModus == MibelixZahlModus.Ausland)
                    {
                        rs.SetLong("Typ", 10);
                        // The full foreign-payment record goes into Memo, which FillEmpfById
                        // parses back through the DTAZV setter.
                        rs.SetValue("Memo", DTAZV);
                    }
                    rs.Update();
                    rs.Close();
                    rs = null;
                    //   für Split-Buchung die letzte Zahlung als neue Default-Zahlung eintragen;
                    //   bei Rechnung kann Kalkulation hinterlegt sein
                    if (mModus != MibelixZahlModus.Wiederk && (bSkonto || bVwz))
                    {
                        bool bUpdate = true;
                        RecordSet rsZ = new RecordSet();
                        // A new recipient or the option forces a fresh Zahlungen row with ID =
                        // maximum + 1.
                        if (bStatMatch || bNeu)
                        {
                            // Neue Zahlung anlegen
                            RecordSet rsp = new RecordSet();
                            int Temp = rsp.GetMax("ID", "Zahlungen", mDbConn) + 1;
                            rsp = null;
                            rsZ.Open("SELECT * FROM Zahlungen WHERE ID = 0", mDbConn);
                            rsZ.AddNew();
                            rsZ.SetLong("ID", Temp);
                            rsZ.SetLong("Typ", 0);
                            rsZ.SetLong("EmpfID", mEmpfID);
                        }
                        else
                        {
                            // Otherwise the row is taken by mZahlID, or else the Typ 0 rows of the
                            // recipient are searched.
                            if (mZahlID != 0)
                                rsZ.Open("Select * from Zahlungen where Typ = 0 AND ID = " + mZahlID.ToString(), mDbConn);
                            else
                                rsZ.Open("Select * from Zahlungen where Typ = 0 AND EmpfID = " + mEmpfID.ToString(), mDbConn);
                            if (rsZ.State() == 1)
                            {
                                if ((rsZ.EOF))
                                {
                                    // Kein Datensatz vorhanden: neu anlegen
                                    RecordSet rsp = new RecordSet();
                                    int Temp = rsp.GetMax("ID", "Zahlungen", mDbConn) + 1;
                                    rsp = null;
                                    rsZ.AddNew();
                                    rsZ.SetLong("ID", Temp);
                                    rsZ.SetLong("Typ", 0);
                                    rsZ.SetLong("EmpfID", mEmpfID);
                                }
                                else
                                {
                                    // pruefen, ob mehrere Zahlungen für den Empfaenger gibt
                                    int mCount = rsZ.RecordCount;
                                    // With several default payments for the recipient none is
                                    // overwritten; example: two matching rows leave bUpdate false
                                    // and mZahlID unchanged.
                                    if (mCount > 1)
                                    {
                                        bUpdate = false;
                                    }
                                    else {
                                        // Nur eine Zahlung angelegt: bisherige Zahlung wird durch Neue überschrieben
                                        rsZ.MoveFirst();
                                    }
                                }
                            }
                        }
                        // Disabled options write empty values, so an existing template loses
                        // amount or purpose instead of keeping stale data.
                        if (bUpdate)
                        {
                            if (bSkonto)
                            {
                                rsZ.SetValue("Währung", Währung);
                                rsZ.SetValue("Betrag", MibelixProcs.FormatBetrag(Betrag));
                            }
                            else
                            {
                                rsZ.SetValue("Währung", "");
                                rsZ.SetValue("Betrag", "");
                            }
                            if (bVwz)
                            {
                                rsZ.SetValue("Vwz", Vwz);
                                rsZ.SetLong("Kategorie", Kategorie);
                                rsZ.SetValue("TextSchl", TextSchl);
                                rsZ.SetValue("EndToEndId", EndToEndId);
                            }
                            else
                            {
                                rsZ.SetValue("Vwz", "");
                                rsZ.SetLong("Kategorie", 0);
                                rsZ.SetValue("TextSchl", "");
                                rsZ.SetValue("EndToEndId", "");
                            }
                            rsZ.SetValue("Notiz", Notiz);
                            rsZ.SetValue("Datum", MibelixProcs.TodayHbci());
                            if (mModus == MibelixZahlModus.Ausland)
                            {
                                rsZ.SetValue("Zusatz", DTAZV);
                            }
                            rsZ.Update();
                            // The saved row's ID is kept, so a later save updates the same row.
                            mZahlID = rsZ.GetLong("ID");
                        }
                        rsZ.Close();
                        rsZ = null;
                    }
                    // Returns true even when an existing default payment was left untouched
                    // because of duplicates.
                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "SaveEmpf");
                    return (false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "SaveEmpf");
                return false;
            }
        }
        #region Anzeige und Verdecken diversen Informationen
        /// <summary>
        /// Empfängernamen + alle Informationen in den RecordSet mRsGrid einlesen, Eintragsdaten
        /// sind in grdEmpf zu sehen und können durch Click in grdEmpf_SelectionChanged in 
        /// die entsprechenden TextBoxen kopiert werden
        /// </summary>
        private void ShowEmpfaenger()
        {
            try
            {
                mRsGrid = new RecordSet("SELECT * FROM Empfänger", mDbConn);
                if (mRsGrid.RecordCount == 0)
                {
                    MessageBox.Show("RecordCount = 0", "ShowEmpfaenger");
                    return;
                }
                grdEmpf.ItemsSource = mRsGrid.DataSource().DefaultView;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ShowEmpfaenger");
            }
        }
        /// <summary>
        /// Konten für Umbuchungen anzeigen
        /// </summary>
        private void ShowKonten()
        {
            try
            {
                if (mModus == MibelixZahlModus.Umbuch)
                    mRsGrid = new RecordSet("SELECT * FROM Konten", mDbConn);
                else
                    mRsGrid = new RecordSet("SELECT * FROM Konten WHERE KontoTyp = " + 2.ToString(), mDbConn);
                if (mRsGrid.RecordCount == 0)
                {
                    MessageBox.Show("Es sind keine Konten für eine Umbuchung vorhanden.", MsgTitel);
                    return;
                }
                grdKonten.ItemsSource = mRsGrid.DataSource().DefaultView;
                grdKonten.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ShowKonten");
            }
        }
        #endregion
        #region Hilfsprozeduren
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, after showing a message
        /// and focusing the field. Besides validating, it closes the category popup and may
        /// reformat the amount and change the BIC through CheckIban.
        /// </summary>
        private bool CheckInhalt()
        {
            //
            //  Form-Check: ist alles OK? Werden Benutzereingaben benötigt?
            //

            try
            {
                if (popKat.IsOpen)
                    popKat.IsOpen = false;
                // Kontoauswahl
                if (((int)mModus >= 0 && (int)mModus <= 7) && mKontoId == 0)
                {
                    MessageBox.Show("Bitte wählen Sie ein Konto für die Ausführung.", MsgTitel);
                    return (false);
                }
                //
                // Empfänger leer
                //
                if (mModus != MibelixZahlModus.Offline && mModus != MibelixZahlModus.Split && mModus != MibelixZahlModus.EmpfZahl)
                {
                    if ((txtName.Text.Length == 0))
                    {
                        if (mModus == MibelixZahlModus.Last || mTyp==MibelixZahlTyp.Last)
                            MessageBox.Show("Bitte geben Sie einen gültigen Namen des Zahlungspflichtigen ein.", MsgTitel);
                        else
                            MessageBox.Show("Bitte geben Sie einen gültigen Empfänger-Namen ein.", MsgTitel);
                        txtName.SetFocus();
                        return (false);
                    }
                }
                //
                // Verwendungszweck
                //
                if (mModus != MibelixZahlModus.Offline && mModus != MibelixZahlModus.Split)
                {
                    if ((txtVwz.Text.Length == 0))
                    {
                        MessageBox.Show("Bitte geben Sie einen Verwendungszweck ein.", MsgTitel);
                        txtVwz.SetFocus();
                        return (false);
                    }
                }
                // IBAN and BIC are checked only in the modes that require a name.
                if (mModus != MibelixZahlModus.Offline && mModus != MibelixZahlModus.Split && mModus != MibelixZahlModus.EmpfZahl)
                {
                    //
                    // IBAN prüfen
                    //
                    if (CheckIban() == false)
                        return false;
                }
                //
                // Betrag prüfen
                //
                double dBetrag = MibelixProcs.BetragWert(txtBetrag.Text);
                // A zero amount (for example an empty or unparsable box) is refused except in
                // EmpfZahl.
                if (dBetrag == 0.0 && mModus != MibelixZahlModus.EmpfZahl)
                {
                    MessageBox.Show("Bitte geben Sie einen gültigen Betrag ein.", MsgTitel);
                    txtBetrag.SetFocus();
                    return (false);
                }
                if (dBetrag != 0)
                {
                    //
                    //   7.1.1: bei 0 EUR soll der Betrag nicht überschrieben werden (wichtig für Mehrfachempfänger von Dauerauftrag)
                    //
                    txtBetrag.Text = MibelixProcs.FormatBetragOut(dBetrag);
                }
                //
                // Datum prüfen
                //
                if (mbTurnusVisible)
                {
                    if (CheckDatum() == false)
                        return (false);
                }
                //
                // Test Lastschriftdaten: muss hier stehen wegen CheckDatum
                //
                if (mbLastschrift)
                {
                    if (CheckLastschrift() == false)
                        return (false);
                }
                else if (mModus == MibelixZahlModus.Ausland)
                {
                    if (CheckAusland() == false)
                        return (false);
                }
                //
                // Plausibilitätsprüfung bei Echtzeit-Überweisung
                //
                if (mModus == MibelixZahlModus.Ueberw && chkEchtzeit.IsChecked==true)
                {
                    if (MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.gcFunEchtzeit) == false)
                    {
                        chkEchtzeit.Focus();
                        return false;
                    }
                }
                return (true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_Clear");
                return (false);
            }
        }
        /// <summary>
        /// Checks currency length, originator address and recipient address, and requires the
        /// bank's name and address only when the BIC is invalid. The foreign-payment popup is
        /// opened before focusing, so the field is visible.
        /// </summary>
        private bool CheckAusland()
        {
            try
            {
                // The currency must have exactly three characters; its content is not checked
                // further.
                if (txtWährung.Text.Length !=3)
                {
                    MessageBox.Show("Bitte geben Sie eine gültige Währung ein.", MsgTitel);
                    txtWährung.SetFocus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtAusAuftStr.Text))
                {
                    MessageBox.Show("Bitte geben Sie eine Auftraggeber-Straße ein.", MsgTitel);
                    popAusland.IsOpen = true;
                    txtAusAuftStr.SetFocus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtAusAuftOrt.Text))
                {
                    MessageBox.Show("Bitte geben Sie einen Auftraggeber-Ort ein.", MsgTitel);
                    popAusland.IsOpen = true;
                    txtAusAuftOrt.SetFocus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtAusEmpfLand.Text) || string.IsNullOrWhiteSpace(txtAusEmpfOrt.Text) || string.IsNullOrWhiteSpace(txtAusEmpfStr.Text))
                {
                    MessageBox.Show("Bitte geben Sie alle Empfänger-Daten ein.", MsgTitel);
                    popAusland.IsOpen = true;
                    txtAusEmpfStr.SetFocus();
                    return false;
                }
                // A valid BIC makes the bank name and address optional.
                if (!SepaCheck.IsBIC(EmpfBLZ))
                {
                    if (string.IsNullOrWhiteSpace(txtAusBankLand.Text) || string.IsNullOrWhiteSpace(txtAusBankOrt.Text) || string.IsNullOrWhiteSpace(txtAusBankStr.Text) || string.IsNullOrWhiteSpace(txtAusBankNam.Text))
                    {
                        MessageBox.Show("Bitte geben Sie alle Daten des Empfänger-Kreditinstituts oder eine gültige BIC ein.", MsgTitel);
                        popAusland.IsOpen = true;
                        txtAusBankNam.SetFocus();
                        return false;
                    }
                }
                return (true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_Clear");
                return (false);
            }
        }
        /// <summary>
        /// For new payments (not Wiederk or Sammel) it ensures a creditor ID and a four-character
        /// sequence. Every debit then needs a mandate reference, and a mandate date in the future
        /// must be confirmed.
        /// </summary>
        private bool CheckLastschrift()
        {
            try
            {

                if (mModus != MibelixZahlModus.Wiederk && mModus!=MibelixZahlModus.Sammel)
                {
                    // bei neuer Zahlung Werte holen
                    // Gläubiger-ID suchen
                    if (string.IsNullOrWhiteSpace(GlaeubigerId)) 
                    {
                        clsGlaeubigerID gids = new clsGlaeubigerID();
                        gids.Load(mDbConn);
                        GlaeubigerId = gids.GetIDByKonto(mKontoId);
                        if (string.IsNullOrWhiteSpace(GlaeubigerId) || !(SepaCheck.CheckGlaubigerID(GlaeubigerId)))
                        {
                            // besteht keine oder eine ungültige ID -> Dialog aufrufen
                            frmGID frmGids = new frmGID(mDbConn, GlaeubigerId);
                            frmGids.ShowDialog();
                            if (frmGids.Result)
                            {
                                GlaeubigerId = frmGids.GlaeubigerID;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    
                    if (txtSequenz.Sequenz.Length!=4)
                    {
                        MessageBox.Show("Bitte wählen Sie eine gültige Sequenz.", MsgTitel);
                        txtSequenz.SetFocus();
                        return false;
                    }
                }
                if (string.IsNullOrWhiteSpace(txtMandatsRef.Text))
                {
                    MessageBox.Show("Bitte geben Sie eine gültige Mandatsreferenz ein.", MsgTitel);
                    txtMandatsRef.SetFocus();
                    return false;
                }
                // Without a mandate date, Value throws, and the catch below reports it and returns
                // false.
                if (dtpMandat.SelectedDate.Value > DateTime.Today)
                {
                    if (MessageBox.Show("Das Ausstellungsdatum des Mandats liegt in der Zukunft. Dies wird in der Regel vom Institut abgelehnt. Möchen Sie das Datum trotzdem übernehmen?", MsgTitel, MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        // After a No, focus goes to the sequence box rather than the date picker.
                        txtSequenz.SetFocus();
                        return false;
                    }
                }
                return (true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_Clear");
                return (false);
            }
        }
        /// <summary>
        /// Requires an execution date, then applies mode-specific Yes/No warnings. Manuell and
        /// Wiederk skip the warnings.
        /// </summary>
        private bool CheckDatum()
        {
            IInputElement el = Keyboard.FocusedElement;
            if (el is System.Windows.Controls.Primitives.DatePickerTextBox)
            {
                // Das Datum wurde nur durch den Keyboard-Focus des Lost Focus nicht gesetzt
                // und wird im Folgenden nicht richtig erkannt. Abhilfe scheint zu sein,
                // aus dem Control auszufocussieren -> txtName erhält den Focus
                txtName.SetFocus();
            }
            if (dtpAusfDatum.SelectedDate.HasValue == false)
            {
                MessageBox.Show("Bitte wählen Sie ein Ausführungsdatum.", MsgTitel);
                dtpAusfDatum.SetFocus();
                return (false);
            }
            else
            {
                if (Manuell || mModus == MibelixZahlModus.Wiederk)
                {
                    // kein weiterer Test bei manueller Verarbeitung und Wiederkehrender Zahlung
                }
                else
                {
                    if (mModus == MibelixZahlModus.Offline)
                    {
                        // Offline bookings more than nine days ahead need confirmation; example:
                        // today + 9 passes, today + 10 asks.
                        if (dtpAusfDatum.SelectedDate > DateTime.Today.AddDays(9))
                        {
                            if (MessageBox.Show("Das Datum liegt mehr als 10 Tage in der Zukunft.\nMöchten Sie das Datum trotzdem übernehmen?", MsgTitel, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                dtpAusfDatum.SetFocus();
                                return (false);
                            }
                        }
                    }
                    else if (mModus == MibelixZahlModus.Rechnung)
                    {
                        // Rechnung, die in der Vergangenheit liegt
                        if (dtpAusfDatum.SelectedDate < DateTime.Today)
                        {
                            if (MessageBox.Show("Das Datum liegt in der Vergangenheit.\nMöchten Sie das Datum trotzdem übernehmen?", MsgTitel, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                dtpAusfDatum.SetFocus();
                                return (false);
                            }
                        }

                    }
                    else if (mModus == MibelixZahlModus.Ausland)
                    {
                        // Auslandszahlung, die in der Vergangenheit liegt
                        if (dtpAusfDatum.SelectedDate < DateTime.Today)
                        {
                            if (MessageBox.Show("Das Ausführungsdatum darf nicht in der Vergangenheit liegen.\nMöchten Sie das Datum trotzdem übernehmen?", MsgTitel, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                dtpAusfDatum.SetFocus();
                                return (false);
                            }
                        }
                    }
                    else
                    {
                        // Other online modes ask whenever the date is before tomorrow, so today's
                        // date triggers the question.
                        if (dtpAusfDatum.SelectedDate < DateTime.Today.AddDays(1))
                        {
                            if (MessageBox.Show("Für die Online-Ausführung wird in den meisten Fällen mindestens ein Tag Vorlaufzeit benötigt.\nMöchten Sie das Datum trotzdem übernehmen?", MsgTitel, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                dtpAusfDatum.SetFocus();
                                return (false);
                            }
                        }
                    }
                }
                return (true);
            }
        }
        // Prueft ob der Empfaenger in der Datenbank steht
        private bool SucheEmpfaenger(string Name, string IBAN, RecordSet rs)
        {
            if (!string.IsNullOrWhiteSpace(IBAN))
            {
                rs.Open("SELECT * FROM Empfänger WHERE Kontonummer = '" + IBAN.Replace("'", "''") + "'", mDbConn);
                return (!rs.EOF);
            }
            else
            {
                rs.Open("SELECT * FROM Empfänger WHERE Name = '" + (Name ?? "").Replace("'", "''") + "'", mDbConn);
                return (!rs.EOF);
            }
        }
        /// <summary>
        /// In Ausland mode a value that is not an IBAN skips all checks. Otherwise it checks
        /// length, validates German IBANs and offers the BIC derived from them, or validates other
        /// IBANs and the entered BIC separately. Returns false only where the user declines or
        /// cancels.
        /// </summary>
        private bool CheckIban()
        {
            string strIBAN = EmpfKontoNr;
            string strBIC = EmpfBLZ;

            if (mModus == MibelixZahlModus.Ausland && !SepaCheck.IsIBAN(strIBAN))
            {
                // keine Prüfung bei Auslandszahlung ohne IBAN
            }
            else
            {
                if (strIBAN.Length < 10)     // IBAN mit mind. 10 Stellen
                {
                    MessageBox.Show("Die IBAN ist zu kurz. Bitte geben Sie eine gültige IBAN ein.");
                    txtIBAN.SetFocus();
                    return false;
                }
                else if (strIBAN.StartsWith("DE"))
                {
                    // Prüfung der DE-IBAN
                    if (strIBAN.Length < 22)
                    {
                        MessageBox.Show("Die IBAN ist zu kurz. Bitte geben Sie eine gültige IBAN ein.");
                        txtIBAN.SetFocus();
                        return false;
                    }
                    // CheckIBANBIC may return a BIC through strBIC, which is compared below; a
                    // failed check can be overridden by answering Yes.
                    if (SepaCheck.CheckIBANBIC(strIBAN, ref strBIC) == false)
                    {
                        if (MessageBox.Show("Die IBAN ist ungültig.\n" + SepaCheck.ErrorText + "\nMöchten Sie diese IBAN trotzdem verwenden?", "IBAN ungültig", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            txtIBAN.SetFocus();
                            return (false);
                        }
                    }
                    // ermittelte BIC mit der eingegebenen BIC vergleichen
                    if (!string.IsNullOrWhiteSpace(strBIC))
                    {
                        // Derived BICs shorter than eight characters are not compared.
                        if (strBIC.Length > 7)
                        {
                            if (strBIC != EmpfBLZ)
                            {
                                // stimmen alternativen?
                                if (strBIC.Length == 11 && EmpfBLZ.Length == 8 && strBIC.EndsWith("XXX") && (EmpfBLZ == strBIC.Substring(0, 8)))
                                {
                                    // 11 -> 8
                                }
                                else if (strBIC.Length == 8 && EmpfBLZ.Length == 11 && EmpfBLZ.EndsWith("XXX") && (strBIC == EmpfBLZ.Substring(0, 8)))
                                {
                                    // 8 -> 11
                                }
                                else {
                                    // Korrektur zur Auswahl anbieten
                                    MessageBoxResult mbr = MessageBox.Show("Sie verwenden die BIC " + EmpfBLZ + ".\nKorrekt wäre die BIC " + strBIC + ".\nSoll die BIC geändert werden?", "BIC ungültig", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                    // Cancel stops with focus on the BIC, Yes replaces the entered
                                    // BIC, and No keeps it and continues.
                                    if (mbr == MessageBoxResult.Cancel)
                                    {
                                        txtBIC.SetFocus();
                                        return false;
                                    }
                                    if (mbr == MessageBoxResult.Yes)
                                    {
                                        EmpfBLZ = strBIC;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // generische IBAN
                    if (SepaCheck.CheckIBANBIC(strIBAN, ref strBIC) == false)
                    {
                        if (MessageBox.Show("Die IBAN ist ungültig.\n" + SepaCheck.ErrorText + "\nMöchten Sie diese IBAN trotzdem verwenden?", "IBAN ungültig", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            txtIBAN.SetFocus();
                            return (false);
                        }
                    }
                    // strBIC is reset to the entered BIC, so the value derived from the IBAN is
                    // not used; any change CheckBIC makes to it is not written back to the box.
                    strBIC = EmpfBLZ;   // angegebene BIC prüfen
                    if (!string.IsNullOrEmpty(strBIC))
                    {
                        if (SepaCheck.CheckBIC(ref strBIC,strIBAN) == false)
                        {
                            if (MessageBox.Show("Die BIC ist ungültig.\n" + SepaCheck.ErrorText + "\nMöchten Sie diese BIC trotzdem verwenden?", "BIC ungültig", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                txtBIC.SetFocus();
                                return (false);
                            }
                        }
                    }
                }
            }
            return (true);
        }
        /// <summary>
        /// Fills the form from an Empfänger row and, unless zahlId is -1, from a Zahlungen row.
        /// Rows with Typ 10 or 3 are treated as foreign payments: their stored record is parsed,
        /// and the form switches to Ausland.
        /// </summary>
        private void FillEmpfById(int empfId, int zahlId)
        {
            try
            {
                bool bIsDTAZV = false;
                RecordSet rs = new RecordSet("SELECT * FROM Empfänger WHERE ID = " + empfId.ToString(), mDbConn);
                if (rs.RecordCount > 0)
                {
                    int iZahlArt = rs.GetLong("Typ");
                    if (iZahlArt == 10 || iZahlArt == 3)
                    {
                        // Street and town are cleared first, so the DTAZV values, or else the
                        // table columns, fill them.
                        txtAusEmpfStr.Text = "";
                        txtAusEmpfOrt.Text = "";
                        string msg = rs.GetValue("Memo");
                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            DTAZV = msg;
                            bIsDTAZV = true;
                            if (mModus != MibelixZahlModus.Ausland)
                            {
                                // Sets the field directly rather than through Modus, so the
                                // real-time reset, FillAuslandAuftraggeber and FillTurnus are not
                                // run here; only Refresh runs.
                                mModus = MibelixZahlModus.Ausland;
                                Refresh();
                            }
                        }
                        // Table columns fill only the fields the parsed record left empty.
                        if (txtAusEmpfStr.Text == "")
                            txtAusEmpfStr.Text = rs.GetValue("Strasse");
                        if (txtAusEmpfOrt.Text == "")
                            txtAusEmpfOrt.Text = rs.GetValue("Ort");
                        if (txtAusBankNam.Text == "")
                            txtAusBankNam.Text = rs.GetValue("BankName");
                        if (txtAusBankOrt.Text == "")
                            txtAusBankOrt.Text = rs.GetValue("BankOrt");
                    }
                    txtName.Text = rs.GetValue("Name");
                    txtIBAN.Text = rs.GetValue("Kontonummer");
                    txtBIC.Text = rs.GetValue("Bankleitzahl");
                    mEmpfBankName = rs.GetValue("BankName");
                    mEmpfBankOrt = rs.GetValue("BankOrt");
                    txtBetrag.Skonto = rs.GetValue("Skonto");
                    // Goes through the MandatsRef setter, which splits the packed reference, date
                    // and sequence.
                    MandatsRef = rs.GetValue("MandatsRef");
                    mEmpfID = empfId;
                    rs.Close();
                    rs = null;
                    RecordSet rsZ = null;
                    if (zahlId > 0) //ID des Datensatzes der Tabelle Zahlungen
                    {
                        rsZ = new RecordSet("SELECT * FROM Zahlungen WHERE ID = " + zahlId.ToString(), mDbConn);
                    }
                    // -1 fills only the recipient, 0 searches by recipient, and a positive ID that
                    // finds no row falls back to the recipient search.
                    if (zahlId != -1) {
                        if (zahlId == 0 || rsZ == null || rsZ.EOF) {
                            // Zahlung über den Empfänger suchen; -1 = nur den Empfänger ausfüllen
                            rsZ = new RecordSet("SELECT * FROM Zahlungen WHERE EmpfId = " + mEmpfID.ToString(), mDbConn);
                        }
                        if (rsZ != null && !rsZ.EOF) {
                            // Zahlungsdatensatz vorhanden, Inhalte laden
                            txtBetrag.Text = rsZ.GetValue("Betrag");
                            Vwz = rsZ.GetValue("Vwz");
                            txtTextSchl.Text = rsZ.GetValue("TextSchl");
                            txtReferenz.Text = rsZ.GetValue("EndToEndId");
                            mKategorie = rsZ.GetLong("Kategorie");
                            txtKategorie.Text = mKats.NameByID(mKategorie);
                            // For foreign recipients the Zusatz column is parsed again, which
                            // overrides values taken from Memo. A Notiz with at least six
                            // tab-separated parts holds recipient country, bank name suffix, bank
                            // street, bank country, payment type and charges in that order.
                            if (bIsDTAZV)
                            {
                                DTAZV = rsZ.GetValue("Zusatz");
                                string mNote = rsZ.GetValue("Notiz");
                                txtWährung.Text = rsZ.GetValue("Währung");
                                if (mNote.Contains('\t'))
                                {
                                    string[] sTabber=mNote.Split('\t');
                                    if (sTabber.Length>5)
                                    {
                                        txtAusEmpfLand.Text = sTabber[0];
                                        // This part is appended to the bank name already present.
                                        txtAusBankNam.Text += sTabber[1];
                                        txtAusBankStr.Text = sTabber[2];
                                        txtAusBankLand.Text = sTabber[3];
                                        txtAusZahlungsart.Text = sTabber[4];
                                        txtAusEntgelt.Text = sTabber[5];
                                    }
                                }
                                else
                                {
                                    txtNotiz.Text = mNote;
                                }
                            }
                            else
                            {
                                txtNotiz.Text = rsZ.GetValue("Notiz");
                            }
                            
                        }
                        rsZ.Close();
                        rsZ = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields assigned before the failure keep their new values.
                MessageBox.Show(ex.Message, "FillEmpfById");
            }
        }
        #endregion
        #region Ereignisprozeduren
        /// <summary>
        /// Control auf der Seite verschieben: Controls anpassen mit ResizeControls
        /// </summary>
        private void UserControl_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            try {
                if (e.NewSize.Width < 1.5 * e.NewSize.Height)
                {
                    grdMain.Height = e.NewSize.Width / 1.5;
                }
                else
                {
                    grdMain.Height = e.NewSize.Height;
                }
                // ResizeControls reads the control's ActualHeight, not the grid height set here.
                ResizeControls();
            } 
            catch (Exception ex)
            {
                MessageBox.Show("UserControl_SizeChanged: " + ex.ToString(), "WPF-Zahlform");
            }
        }
        /// <summary>
        /// Empf.-Nachschlag wird geöffnet: bei Umbuchungen die Kontenliste, sonst die Empfängerliste
        /// </summary>
        private void txtName_ButtonClick(object sender, EventArgs e)
        {
            if (mModus == MibelixZahlModus.Umbuch || (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Umb))
            {
                if (grdKonten.Visibility != Visibility.Visible)
                    ShowKonten();
                else
                    grdKonten.Visibility = Visibility.Collapsed;
            }
            else
            {
                frmEmpfListe frmListe = new frmEmpfListe(mDbConn, mKats, true); // nur Eintrag, nicht laden
                frmListe.ShowDialog();
                if (frmListe.Result)
                {
                    FillEmpfById(frmListe.EmpfId, frmListe.ZahlId);
                }
            }
        }
        private void txtName_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        /// <summary>
        /// Clears the form before notifying the host, so the host sees an empty form.
        /// </summary>
        private void cmdClear_Click(object sender, RoutedEventArgs e)
        {
            //
            //  Formular wird gelöscht: alle gemachten Eingaben löschen und Click-Ereignis an MutterForm weiterleiten
            //

            try
            {
                Clear();
                if (ButtonClick != null)
                    ButtonClick("clear", 0, "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_Clear");
            }
        }
        /// <summary>
        /// Host notification and clearing happen only after both the checks and the confirmation
        /// succeed. Split mode keeps the contents after sending.
        /// </summary>
        private void cmdSend_Click(object sender, RoutedEventArgs e)
        {
            //
            //  Formular wird gesendet (Senden-Button wird geklickt):
            //  Click-Ereignis wird weitergeleitet
            //
            try
            {
                if (CheckInhalt())
                {
                    if (AskIfOk(true))
                    {
                        if (ButtonClick != null)
                            ButtonClick("send", 0, "");
                        if (mModus != MibelixZahlModus.Split)
                            Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_Send");
            }
        }
        /// <summary>
        /// Same sequence as sending but with key "save", and the form is cleared in every mode.
        /// </summary>
        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            //
            //   Formular wird gespeichert
            //
            try
            {
                if (CheckInhalt())
                {
                    if (AskIfOk(false))
                    {
                        // wenn der Benutzer so will, werden die Daten in der Datenbank gespeichert
                        if (ButtonClick != null)
                            ButtonClick("save", 0, "");
                        Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_Save");
            }
        }
        /// <summary>
        /// Decides whether the action may go ahead and may store the recipient on the way.
        /// Rechnung, Sammel and Wiederk store it silently when gcOptEmpfNeuNoDlg is set; Split,
        /// SAMassen and EmpfZahl proceed at once. Offline and the remaining modes may show a
        /// confirmation dialog whose result is returned. Any other path ends in the final silent
        /// save and true.
        /// </summary>
        private bool AskIfOk(bool bSend)
        {
            //
            //   der Benutzer kann die eingegebenen Daten prüfen und ggfs noch ändern
            //
            try
            {
                if (mModus == MibelixZahlModus.Rechnung || mModus==MibelixZahlModus.Sammel || mModus==MibelixZahlModus.Wiederk)
                {
                    if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptEmpfNeuNoDlg))                    
                        SaveEmpf();
                    return (true);
                }
                else if (mModus == MibelixZahlModus.Split || mModus==MibelixZahlModus.SAMassen || mModus==MibelixZahlModus.EmpfZahl)
                {
                    return (true);
                }
                else if (mModus == MibelixZahlModus.Offline)
                {
                    // Offline-Buchung
                    if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptOffNeuPopIt))
                    {
                        // Shows the account ID when no account matches; the dialog is still
                        // created with the looked-up value.
                        if (mKonten.ItemById(mKontoId)==null)
                            MessageBox.Show(" KontoId = " + KontoId.ToString(),"AskIfOk");
                        frmZahlungOffNeu frmZahlung = new frmZahlungOffNeu(mKonten.ItemById(mKontoId), this);
                        frmZahlung.ShowDialog();
                        // Eingegebene Empfaengerdaten speichern
                        if (frmZahlung.Result && frmZahlung.SaveThisEmpf)
                            SaveEmpf();
                        return (frmZahlung.Result);
                    }
                }
                else
                {
                    if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptZahlungNeuPopIt))
                    {
                        if (mKonten.ItemById(mKontoId) == null) 
                            MessageBox.Show(" KontoId = " + KontoId.ToString(),"AskIfOk");
                        frmZahlungNeu frmZahlung = new frmZahlungNeu(mKonten.ItemById(mKontoId), this, bSend);
                        frmZahlung.ShowDialog();
                        // Eingegebene Empfaengerdaten speichern
                        if (frmZahlung.Result && frmZahlung.SaveThisEmpf == true)
                            SaveEmpf();
                        return (frmZahlung.Result);
                    }
                    // When sending from an account whose SecModus is not PushTAN,
                    // gcOptSenden3TanInfo makes the same dialog appear even with the confirmation
                    // option off.
                    if (bSend)
                    {
                        if (mKonten.ItemById(mKontoId).SecModus != HbSecModus.PushTAN)
                        {
                            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptSenden3TanInfo))
                            {
                                frmZahlungNeu frmZahlung = new frmZahlungNeu(mKonten.ItemById(mKontoId), this, bSend);
                                frmZahlung.ShowDialog();
                                // Eingegebene Empfaengerdaten speichern
                                if (frmZahlung.Result && frmZahlung.SaveThisEmpf)
                                    SaveEmpf();
                                return (frmZahlung.Result);
                            }
                        }
                    }
                }
                // Reached by Offline without its dialog option and by other modes without a
                // dialog; the recipient is stored silently when this option is on.
                if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptEmpfNeuNoDlg))
                {
                    SaveEmpf();
                }
                return (true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(),"AskIfOk");
                return (false);
            }
        }
        /// <summary>
        /// Control auf der Seite verschieben: Controls anpassen
        /// </summary>
        private void ResizeControls()
        {
            try
            {
                if (mModus == MibelixZahlModus.SAMassen)
                {
                    if (this.ActualHeight < 150)
                    {
                        RowVwz.Height = new GridLength(1, GridUnitType.Star);
                        txtVwz.Lines = 1;
                    }
                    else if (this.ActualHeight < 200)
                    {
                        RowVwz.Height = new GridLength(1.7, GridUnitType.Star);
                        txtVwz.Lines = 2;
                    }
                    else if (this.ActualHeight < 250)
                    {
                        RowVwz.Height = new GridLength(2.4, GridUnitType.Star);
                        txtVwz.Lines = 3;
                    }
                    else
                    {
                        RowVwz.Height = new GridLength(3, GridUnitType.Star);
                        txtVwz.Lines = 4;
                    }
                }
                else
                {
                    if (this.ActualHeight < 250)
                    {
                        RowVwz.Height = new GridLength(1, GridUnitType.Star);
                        txtVwz.Lines = 1;
                    }
                    else if (this.ActualHeight < 300 || this.ActualWidth > 850)
                    {
                        RowVwz.Height = new GridLength(1.7, GridUnitType.Star);
                        txtVwz.Lines = 2;
                    }
                    else if (this.ActualHeight < 350 || this.ActualWidth > 850)
                    {
                        RowVwz.Height = new GridLength(2.4, GridUnitType.Star);
                        txtVwz.Lines = 3;
                    }
                    else
                    {
                        RowVwz.Height = new GridLength(3, GridUnitType.Star);
                        txtVwz.Lines = 4;
                    }
                }
                // Hint font: 8 below width 550, 10 below 650, else 12.
                if (this.ActualWidth < 550)
                {
                    tbAuslandHinweis.FontSize = 8;
                }
                else if (this.ActualWidth < 650)
                {
                    tbAuslandHinweis.FontSize = 10;
                }
                else
                {
                    tbAuslandHinweis.FontSize = 12;
                }

                ResizeTurnus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "WPF-Zahlform_ResizeControls");
            }
        }
        /// <summary>
        /// Rebuilds the repeat list for the current mode. Dauer has no "einmalig"; Termin, and Last
        /// while cboManuell is on index 0, get only "einmalig"; the other modes get all entries.
        /// Before Init fills cboManuell its index is -1, so Last gets the full list.
        /// </summary>
        private void FillTurnus()
        {
            //
            //  füllen der Turnus-Combobox
            //
            cboTurnus.Items.Clear();
            if (mModus != MibelixZahlModus.Dauer)
                // "einmalig" gibt es beim Dauerauftrag nicht
                cboTurnus.Items.Add(new clsTurnus() { Text = "einmalig", Turnus = 0 });
            if (mModus != MibelixZahlModus.Termin && (mModus!=MibelixZahlModus.Last || cboManuell.SelectedIndex!=0))
            {
                // kein Turnus für Terminüberweisung
                cboTurnus.Items.Add(new clsTurnus() { Text = "jeden Monat", Turnus = 1 });
                cboTurnus.Items.Add(new clsTurnus() { Text = "jeden 2. Monat", Turnus = 2 });
                cboTurnus.Items.Add(new clsTurnus() { Text = "jeden 3. Monat", Turnus = 3 });
                cboTurnus.Items.Add(new clsTurnus() { Text = "jedes Halbjahr", Turnus = 6 });
                cboTurnus.Items.Add(new clsTurnus() { Text = "jedes Jahr", Turnus = 12 });
                cboTurnus.Items.Add(new clsTurnus() { Text = "jede Woche", Turnus = -1 });
                cboTurnus.Items.Add(new clsTurnus() { Text = "jede 2. Woche", Turnus = -2 });
                cboTurnus.Items.Add(new clsTurnus() { Text = "jede 4. Woche", Turnus = -4 });           
            }
            // Selecting index 0 fires cboTurnus_SelectionChanged, which updates the date titles;
            // for Dauer the first entry is "jeden Monat".
            cboTurnus.SelectedIndex = 0;
        }
        /// <summary>
        /// Font size is half the IBAN row height, clamped to 8–22, then divided by 1.5 when above
        /// 9. Example: a row of 30 gives 15, then 10; a row of 60 gives 30, clamped to 22, then
        /// about 14.7; a row of 14 keeps 8.
        /// </summary>
        private void ResizeTurnus()
        {
            // Schriftgrösse des Calendars anpassen
            double mHeight = RowIBAN.ActualHeight;
            double mSize = 8;
            if (mHeight > 14)
            {
                mSize = mHeight / 2;
            }
            if (mSize < 8) mSize = 8;
            if (mSize > 22) mSize = 22;
            double mWidth = mSize / 1.80;
            if (mSize > 9) mSize = mSize / 1.5;
            dtpAusfDatum.FontSize = mSize;
            dtpDatumBis.FontSize = mSize;
        }
        // Schließt die Deutsche BLZ-Datenbank an, wenn sie vorhanden ist
        private void OpenBLZDb()
        {
            try
            {
                string dbName = MibelixOption.GetSetting(MibelixOption.mibelixSettings.gcOptPfadBanken) + "blz.ai7";
                mBLZConn = new Connection(dbName);
                // BLZDatenbank is set on the SepaCheck type itself, so the connection applies to
                // every SepaCheck check in the process.
                SepaCheck.BLZDatenbank = mBLZConn;     // BIC zur Bankleitzahl (IBAN-/BIC-Prüfung)
                txtIBAN.DataSourceBLZ = mBLZConn;
                txtIBAN.BLZSelected += new MibelixIBAN.EntrySelectedEventHandler(txtIBAN_BLZSelected);
                txtIBAN.IBANSelected += new MibelixIBAN.EntrySelectedEventHandler(txtIBAN_IBANSelected);
                txtBIC.AutoComplete = eAutoCompleteModus.BIC;
                txtBIC.DataSource = mBLZConn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "BLZ-Datenbank öffnen");
            }
        }
        // nach Eintrag der IBAN kann die BIC vernünftig belegt werden
        private void txtIBAN_IBANSelected(object sender, Entry e)
        {
            txtBIC.Text = e.BIC;
        }
        // nach Eintrag der BLZ kann die BIC vernünftig belegt werden
        private void txtIBAN_BLZSelected(object sender, Entry e)
        {
            txtBIC.Text = e.BIC;
            lblBankName.Content = e.Name + " " + e.Ort;
            mEmpfBankName = e.Name;
            mEmpfBankOrt = e.Ort;
        }
        //
        // Form wird für Modus-Änderung aufbereitet
        //
        private void Refresh()
        {
            bool bSetLastschrift = false;
            //
            //  Turnus-Anzeige setzen
            // 
            if (mModus != MibelixZahlModus.Ueberw && mModus != MibelixZahlModus.Split && mModus != MibelixZahlModus.EmpfZahl && mModus != MibelixZahlModus.Sammel
                    && mModus != MibelixZahlModus.SAMassen && mModus != MibelixZahlModus.Umbuch && mModus != MibelixZahlModus.Freischalt)
            {
                mbTurnusVisible = true;
                rowTurnus.Height = new GridLength(1.1, GridUnitType.Star);
                grdTurnus.Visibility = Visibility.Visible;
                cboTurnus.Visibility = Visibility.Visible;
                if (cboTurnus.Items.Count == 0)
                    FillTurnus();
                // Termin has no repeat choice, so its column is collapsed and only the date stays
                // visible.
                if (mModus == MibelixZahlModus.Termin)
                {
                    colTurnus.Width = new GridLength(0);

                }
                else
                {
                    colTurnus.Width = new GridLength(1, GridUnitType.Star);
                }
                // Offline Umb is locked to the first entry, "einmalig".
                if (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Umb)
                {
                    cboTurnus.IsEnabled = false;
                    cboTurnus.SelectedIndex = 0;
                }
                else
                {
                    cboTurnus.IsEnabled = true;
                }
            }
            else
            {
                rowTurnus.Height = new GridLength(0);
                mbTurnusVisible = false;
                grdTurnus.Visibility = Visibility.Collapsed;
            }
            // Defaults are restored before the mode branches, so changes made for an earlier mode
            // do not persist.
            cmdSplit.Visibility = Visibility.Collapsed;
            tbSave.Text = "Speichern";

            grdRef.Visibility = Visibility.Visible;
            RowNotiz.Height = mRowNotizHeight;
            expAusland.Visibility = Visibility.Collapsed;
            txtWährung.Visibility = Visibility.Collapsed;
            txtBetrag.Offline = false;

            if (mModus == MibelixZahlModus.SAMassen)    // SAMassen-Zahlung ist wie die übliche alte WPF-Zahlung zu sehen
            {
                RowName.Height = new GridLength(0);
                RowIBAN.Height = new GridLength(0);
                RowRef.Height = new GridLength(0);
                RowNotiz.Height = new GridLength(0);
                RowLas.Height = new GridLength(0);
                ColButtons.Width = new GridLength(0);
                // In SAMassen only Typ Last turns on the debit checks and colours.
                mbLastschrift = mTyp == MibelixZahlTyp.Last;
                bSetLastschrift = mbLastschrift;
            }
            else
            {
                //
                //  Lastschrifteinträge
                //
                if (mModus == MibelixZahlModus.Last || (mTyp == MibelixZahlTyp.Last && mModus != MibelixZahlModus.Offline && mModus != MibelixZahlModus.Split))
                {
                    mbLastschrift = true;
                    bSetLastschrift = true;
                    RowLas.Height = new GridLength(1, GridUnitType.Star);
                    grdLas.Visibility = Visibility.Visible;
                    if (mModus == MibelixZahlModus.Sammel || mModus == MibelixZahlModus.Wiederk)
                    {
                        cmdGID.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        cmdGID.Visibility = Visibility.Visible;
                    }
                    RowName.Height = new GridLength(1, GridUnitType.Star);
                    RowIBAN.Height = new GridLength(1, GridUnitType.Star);
                    RowRef.Height = new GridLength(1, GridUnitType.Star);
                    ColButtons.Width = new GridLength(110);
                    txtName.Titel = "Name des Zahlungspflichtigen";
                    txtTextSchl.Visibility = Visibility.Collapsed;
                    txtLastArt.Visibility = Visibility.Visible;
                    txtSequenz.Visibility = Visibility.Visible;
                    dtpMandat.Visibility = Visibility.Visible;
                    // Shows the debit variant from mTyp; Typ Last (1) and Gut fall into the last
                    // branch and show "Firmen".
                    zeigeLastschriftArt();
                }
                else
                {
                    mbLastschrift = false;
                    cmdGID.Visibility = Visibility.Collapsed;
                    RowName.Height = new GridLength(1, GridUnitType.Star);
                    RowIBAN.Height = new GridLength(1, GridUnitType.Star);
                    RowRef.Height = new GridLength(1, GridUnitType.Star);
                    RowLas.Height = new GridLength(0);
                    grdLas.Visibility = Visibility.Collapsed;

                    if (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Umb)
                    {
                        txtName.Titel = "Umbuchung auf Konto (Konto-Name)";
                    }
                    else if (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Gut)
                    {
                        txtName.Titel = "Einzahler-Name";
                    }
                    else
                    {
                        txtName.Titel = "Empfänger-Name";
                    }

                    txtTextSchl.Visibility = Visibility.Visible;
                    txtLastArt.Visibility = Visibility.Collapsed;
                    ColButtons.Width = new GridLength(110);
                    // nur bei Offline- und Split-Buchung kann Eingang gebucht sein
                    if ((mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Last) || (mModus == MibelixZahlModus.Split && mTyp == MibelixZahlTyp.Last))
                    {
                        bSetLastschrift = true;
                    }
                    if (mModus == MibelixZahlModus.Offline || mModus==MibelixZahlModus.Freischalt)
                    {
                        RowRef.Height = new GridLength(0);
                        txtBetrag.Offline = true;
                    }
                    else if (mModus == MibelixZahlModus.Split)
                    {
                        RowIBAN.Height = new GridLength(0);
                        RowRef.Height = new GridLength(0);
                        tbSend.Text = "Neu";
                        tbSave.Text = "Ändern";
                    }
                    else if (mModus == MibelixZahlModus.EmpfZahl)
                    {
                        RowIBAN.Height = new GridLength(0);
                        RowName.Height = new GridLength(0);
                    }
                    else if (mModus == MibelixZahlModus.Ausland)
                    {
                        grdRef.Visibility = Visibility.Collapsed;
                        expAusland.Visibility = Visibility.Visible;
                        txtWährung.Visibility = Visibility.Visible;
                        // Hidden, not Collapsed, so the combo keeps its column space.
                        cboTurnus.Visibility = Visibility.Hidden;
                        // Empty charges and payment-type boxes get the first menu entry by calling
                        // the menu click handlers directly.
                        if (txtAusEntgelt.Text.Length==0)
                        {
                            mnuAuslandEntgelt_Click(txtAusEntgelt.ContextMenu.Items[0], new RoutedEventArgs());
                        }
                        if (txtAusZahlungsart.Text.Length==0)
                        {
                            mnuAuslandZahlArt_Click(txtAusZahlungsart.ContextMenu.Items[0], new RoutedEventArgs());
                        }
                    }
                }
            }
            //
            // Textbox Color for Lastschrift
            //
            SetLastschrift(bSetLastschrift);
            //
            //  Button Absenden anzeigen oder ausblenden
            //
            if (mModus == MibelixZahlModus.EmpfZahl || mModus == MibelixZahlModus.Sammel || mModus == MibelixZahlModus.Wiederk || mModus == MibelixZahlModus.Rechnung)
            {
                cmdSend.Visibility = Visibility.Collapsed;
            }
            else if (mModus == MibelixZahlModus.Offline)
            {
                cmdSend.Visibility = Visibility.Collapsed;
                cmdSplit.Visibility = Visibility.Visible;
                tbSave.Text = "Buchen";
            }
            else
            {
                cmdSend.Visibility = Visibility.Visible;
            }

            if (mModus == MibelixZahlModus.Rechnung ||mModus==MibelixZahlModus.Wiederk || mModus==MibelixZahlModus.Ausland || mModus==MibelixZahlModus.Offline)
            {
                colManuell.Width = new GridLength(0);
            }
            else
            {
                colManuell.Width = new GridLength(1, GridUnitType.Star);
            }

            if (mModus == MibelixZahlModus.Ausland)
            {
                txtIBAN.NurAusland = true;
                txtBetrag.Titel = "Betrag";
                spAuslandHinweis.Visibility = Visibility.Visible;
                // The taller top row makes room for the foreign-payment hint.
                RowTop.Height = new GridLength(25);
                txtName.MaxLength = 70;
            }
            else
            {
                txtIBAN.NurAusland = false;
                txtName.MaxLength = 140;
                RowTop.Height = new GridLength(5);
                spAuslandHinweis.Visibility = Visibility.Collapsed;
                if ((int)mModus >= 0 && (int)mModus <= 4)  // Überw, Dauer, Termin, Last, Umbuch, NICHT Ausland: also Euro
                    txtWährung.Text = "EUR";
                // Modes above 4 keep whatever the currency box holds; example: "USD" left from a
                // foreign payment gives the title "Betrag in USD" in Offline mode.
                if (!string.IsNullOrWhiteSpace(txtWährung.Text) && txtWährung.Text != "EUR")
                    txtBetrag.Titel = "Betrag in " + txtWährung.Text;
                else
                    txtBetrag.Titel = "Betrag in Euro";
            }
            // AutoComplete für txtName übernehmen
            if (mbAutoComplete)
            {
                if (mModus == MibelixZahlModus.Offline && mTyp == MibelixZahlTyp.Umb)
                {
                    txtName.AutoComplete = eAutoCompleteModus.UmbOff;
                }
                else if (mModus == MibelixZahlModus.Umbuch)
                {
                    txtName.AutoComplete = eAutoCompleteModus.Umbuch;
                }
                else
                {
                    txtName.AutoComplete = eAutoCompleteModus.Name;
                }
            }
            else
                txtName.AutoComplete = eAutoCompleteModus.None;
            if (mModus == MibelixZahlModus.Freischalt)
            {
                ColButtons.Width = new GridLength(0);
                RowNotiz.Height = new GridLength(0);
                txtName.IsEnabled = false;
                txtIBAN.IsEnabled = false;
                txtBIC.IsEnabled = false;
                txtBetrag.IsEnabled = false;
                txtVwz.IsEnabled = false;
            }
            // The real-time checkbox is shown only for Ueberw, matching the Turnus getter, which
            // reads it only in that mode.
            if (mModus == MibelixZahlModus.Ueberw)
            {
                cmdchkEcht.Visibility=Visibility.Visible;
            }
            else
            {
                // nur für Überweisungen vorgesehen
                cmdchkEcht.Visibility=Visibility.Collapsed;
            }
            if (mModus == MibelixZahlModus.Wiederk || mModus == MibelixZahlModus.Sammel)
            {
                // Für Sammellastschrift und Wiederholung werden Lastschriftart und Sequenz nicht angezeigt
                txtLastArt.Visibility = Visibility.Hidden;
                txtSequenz.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Passes the debit flag to every input box and colours the background: the first brush for
        /// debits, the second otherwise.
        /// </summary>
        private void SetLastschrift(bool bLastschrift)
        {
            //
            //  Textboxes rot, wenn Lastschrift
            //
            txtBetrag.Lastschrift = bLastschrift;
            txtBIC.Lastschrift = bLastschrift;
            txtIBAN.Lastschrift = bLastschrift;
            txtKategorie.Lastschrift = bLastschrift;
            txtName.Lastschrift = bLastschrift;
            txtNotiz.Lastschrift = bLastschrift;
            txtReferenz.Lastschrift = bLastschrift;
            txtTextSchl.Lastschrift = bLastschrift;
            txtVwz.Lastschrift = bLastschrift;
            if (bLastschrift)
                grdMain.Background=new SolidColorBrush(Color.FromArgb(255,255,196,196));
            else
                grdMain.Background=new SolidColorBrush(Color.FromArgb(255, 255, 229, 193));
        }
        #endregion
        /// <summary>
        /// Opens the E.Pay dialog on demand, without the clipboard check that CheckAutoEPay does.
        /// </summary>
        private void cmdEPay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MibelixEPay epay = new MibelixEPay();
                ShowEPay(epay);

                epay = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_EPay");
            }
        }
        /// <summary>
        /// Copies only the non-blank dialog fields and only when the dialog was confirmed and the
        /// gcFunEPay function is allowed; fields left blank keep their current values.
        /// </summary>
        private void ShowEPay(MibelixEPay epay)
        {
            epay.ShowDialog();
            if (epay.Result)
            {
                if (MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.gcFunEPay))
                {
                    if (!string.IsNullOrWhiteSpace(epay.cboEmpf.Text))
                        txtName.Text = epay.cboEmpf.Text;
                    if (!string.IsNullOrWhiteSpace(epay.cboIBAN.Text))
                        txtIBAN.Text = epay.cboIBAN.Text;
                    if (!string.IsNullOrWhiteSpace(epay.cboBetrag.Text))
                        txtBetrag.Text = epay.cboBetrag.Text.Trim();
                    if (!string.IsNullOrWhiteSpace(epay.cboBIC.Text))
                        txtBIC.Text = epay.cboBIC.Text;
                    if (!string.IsNullOrWhiteSpace(epay.txtVWZ.Text))
                        txtVwz.Text = epay.txtVWZ.Text;
                }
            }
        }
        /// <summary>
        /// Toggles the category popup and rebuilds the tree from mKats on each opening.
        /// </summary>
        private void txtKategorie_ButtonClick(object sender, EventArgs e)
        {
            if (popKat.IsOpen)
                popKat.IsOpen = false;
            else
            {
                mKats.Show(tvKat, false, true);   // keine Bearbeitung, alle Kategorien
                popKat.IsOpen = true;
            }
        }
        /// <summary>
        /// Opens the creditor-ID dialog with the current ID; only a confirmed result replaces it,
        /// through the setter that updates the label.
        /// </summary>
        private void cmdGID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                frmGID FrmGid = new frmGID(mDbConn, GlaeubigerId);
                FrmGid.ShowDialog();
                if (FrmGid.Result)
                {
                    GlaeubigerId = FrmGid.GlaeubigerID;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Gläubiger-ID anzeigen");
            }
        }
        private void txtSequenz_ButtonClick(object sender, EventArgs e)
        {
            ShowContextMenu(sender);
        }
        /// <summary>
        /// The first four characters of the menu header become the sequence, the length
        /// CheckLastschrift requires.
        /// </summary>
        private void mnuSequenz_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            txtSequenz.Sequenz = mnu.Header.ToString().Substring(0, 4);
        }

        // Click-Handler für das ContextMenu des Zahlungsartfeldes
        private void mnuAuslandZahlArt_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            txtAusZahlungsart.Text = mnu.Header.ToString();
            txtAusZahlungsart.ToolTip = mnu.Header.ToString();

        }
        // Click-Handler für das ContextMenu des Entgeltfeldes
        private void mnuAuslandEntgelt_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            txtAusEntgelt.Text = mnu.Header.ToString();
            txtAusEntgelt.ToolTip = mnu.Header.ToString();

        }
        // Click-Handler für das ContextMenu der Lastschriftart
        private void mnuLastArt_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            txtLastArt.Text = mnu.Header.ToString();
            if (txtLastArt.Text=="Basis")
                mTyp=MibelixZahlTyp.LastBasis;
            else if (txtLastArt.Text.Substring(0,4)=="Cor1")
                mTyp=MibelixZahlTyp.LastCor1;
            else if (txtLastArt.Text=="Firmen")
                mTyp=MibelixZahlTyp.LastFirmen;
        }
        private void mnuTextSchl_Click(object sender, RoutedEventArgs e)
        {
            //
            //  Click auf das ContextMenu der TextSchlüssel - Auswahl
            //
            MenuItem mnu = sender as MenuItem;
            txtTextSchl.Text = mnu.Header.ToString();
        }
        private void mnuWaehrung_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            txtWährung.Text = mnu.Header.ToString();
        }
        /// <summary>
        /// Only the first two characters of the country header are kept.
        /// </summary>
        private void mnuAusEmpfLand_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            txtAusEmpfLand.Text = mnu.Header.ToString().Substring(0,2);

        }
        private void mnuAusBankLand_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            txtAusBankLand.Text = mnu.Header.ToString().Substring(0, 2);
        }
        /// <summary>
        /// Index 0 outside Dauer is the single-payment case: the end date is hidden and the date
        /// title depends on the mode. Any other entry, or any entry in Dauer, shows the end date
        /// and a "first date" title.
        /// </summary>
        private void cboTurnus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboTurnus.SelectedIndex==0 && mModus != MibelixZahlModus.Dauer)
            {
                // einmalig: 
                dtpDatumBis.Visibility=Visibility.Hidden;
                if (mModus == MibelixZahlModus.Offline)
                    dtpAusfDatum.Titel = "Buchungsdatum";
                else if (mModus == MibelixZahlModus.Rechnung)
                    dtpAusfDatum.Titel = "Fällig am";
                else
                    dtpAusfDatum.Titel = "Ausführungsdatum";

            }
            else
            {
                dtpDatumBis.Visibility=Visibility.Visible;
                if (mModus == MibelixZahlModus.Wiederk)
                {
                    if (mTyp == MibelixZahlTyp.Gut)
                        dtpAusfDatum.Titel = "Erstmalig";
                    else
                        dtpAusfDatum.Titel = "Erster Einzug";   
                }
                else
                    dtpAusfDatum.Titel="Erstmals";
            }
        }
        /// <summary>
        /// Toggles the bank grid; each opening reloads the whole bleit7 table from the bank
        /// database into mRsGrid.
        /// </summary>
        private void txtBIC_ButtonClick(object sender, EventArgs e)
        {
            //
            // BIC-Cell Button Down - Banken-Recordset aufbauen und anzeigen
            //
            if (grdBanken.Visibility == Visibility.Hidden)
            {
                mRsGrid = new RecordSet("SELECT * FROM bleit7", mBLZConn);
                grdBanken.ItemsSource = mRsGrid.DataSource().DefaultView;
                grdBanken.Visibility = Visibility.Visible;
            }
            else
                grdBanken.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Copies the chosen recipient into the form, then fetches text key and reference from its
        /// Typ 0 payment with the same amount, or else from the one with the highest Datum.
        /// </summary>
        private void grdEmpf_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //
            //  Auswahl aus der Empfängerliste übernehmen
            //
            DataRowView row = grdEmpf.SelectedItem as DataRowView;
            if (row!=null)
            {
                txtName.Text = row["Name"].ToString();
                txtBetrag.Text = row["Betrag"].ToString();
                txtVwz.Text = row["Vwz"].ToString();
                txtIBAN.Text = row["Kontonummer"].ToString();
                txtBIC.Text = row["Bankleitzahl"].ToString();
                mEmpfID = (int)row["ID"];
                RecordSet rs = new RecordSet();
                rs.Open("SELECT * FROM Zahlungen WHERE EmpfID = " + mEmpfID.ToString() + " AND Typ = 0 AND Betrag = '" + row["Betrag"].ToString().Replace("'", "''")  + "'",mDbConn);
                if (rs.EOF)
                {
                    rs.Close();
                    rs.Open("SELECT * FROM Zahlungen WHERE EmpfID = " + mEmpfID + " AND Typ = 0 ORDER BY Datum DESC",mDbConn);
                }
                if (!(rs.EOF))
                {
                    txtTextSchl.Text = rs.GetValue("TextSchl");
                    txtReferenz.Text = rs.GetValue("EndToEndId");
                }
                rs.Close();
                rs = null;

                grdEmpf.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Takes the BIC and bank name from the chosen bank row and hides the grid.
        /// </summary>
        private void grdBanken_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //
            // Übernahme der BIC aus der grdBanken-Datenquelle
            //
            DataRowView row = grdBanken.SelectedItem as DataRowView;
            if (row != null)
            {
                txtBIC.Text = row["BIC"].ToString();
                lblBankName.Content = row["Bezeichnung"].ToString();
                grdBanken.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Übernahme des Kontos aus der Kontenliste (Umbuchung)
        /// </summary>
        private void grdKonten_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRowView row = grdKonten.SelectedItem as DataRowView;
            if (row != null)
            {
                if (mModus == MibelixZahlModus.Umbuch)
                    txtName.Text = row["Name"].ToString();
                else
                    txtName.Text = row["Kontoname"].ToString();
                txtIBAN.Text = row["IBAN"].ToString();
                txtBIC.Text = row["BIC"].ToString();
                mEmpfID = (int)row["ID"];
                grdKonten.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Split-Buchung wird gestartet.
        /// </summary>
        private void cmdSplit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CheckInhalt())
                {
                    // Daten an MutterForm übergeben
                    if (ButtonClick != null)
                        ButtonClick("split", 0, "");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Zahlform_Split");
            }
        }
        /// <summary>
        /// Passt die Anzeige der Lastschriftart an
        /// </summary>
        private void zeigeLastschriftArt()
        {
            if (mTyp== MibelixZahlTyp.LastBasis)
            {
                txtLastArt.Text = "Basis";
            }
            else if (mTyp == MibelixZahlTyp.LastCor1)
            {
                txtLastArt.Text = "Cor1/Eil";
            }
            else
            {
                txtLastArt.Text = "Firmen";
            }
        }
        /// <summary>
        /// Opens the box's context menu at the box; the empty catch ignores a sender without a
        /// menu.
        /// </summary>
        private void txtLastArt_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                MibelixText txt = sender as MibelixText;
                System.Windows.Controls.ContextMenu mnu = txt.ContextMenu;
                mnu.PlacementTarget = txt;
                mnu.IsOpen = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Rebuilds the repeat list, because Last offers repeats only when "manuell" is chosen.
        /// </summary>
        private void cboManuell_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FillTurnus();
        }
        private void imgInfoReferenz_MouseUp(object sender, MouseButtonEventArgs e)
        {

            popInfo.IsOpen = !popInfo.IsOpen;
        }
        /// <summary>
        /// The popup takes the control's width and its height, capped at 500.
        /// </summary>
        private void expAusland_Expanded(object sender, RoutedEventArgs e)
        {
            popAusland.Width = this.ActualWidth;
            if ( this.ActualHeight < 500 )
                popAusland.Height = this.ActualHeight;
            else
                popAusland.Height = 500;
            popAusland.IsOpen = true;
        }
        private void expAusland_Collapsed(object sender, RoutedEventArgs e)
        {
            popAusland.IsOpen = false;
        }
        private void cmdAusPopClose_Click(object sender, RoutedEventArgs e)
        {
            popAusland.IsOpen = false;
        }
        private void txtAusZahlungsart_ButtonClick(object sender, EventArgs e)
        {
            ShowContextMenu(sender);
        }
        private void txtAusEntgelt_ButtonClick(object sender, EventArgs e)
        {
            ShowContextMenu(sender);
        }
        /// <summary>
        /// Shared by the menu buttons. If the sender is not a MibelixText or has no context menu,
        /// the exception is swallowed and nothing opens.
        /// </summary>
        private void ShowContextMenu(object sender)
        {
            try
            {
                MibelixText txt = sender as MibelixText;
                System.Windows.Controls.ContextMenu mnu = txt.ContextMenu;
                mnu.PlacementTarget = txt;
                mnu.IsOpen = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Title for validation messages; modes without their own text get "Zahlung".
        /// </summary>
        private string MsgTitel
        {
            get {
                if (mModus == MibelixZahlModus.Ueberw)
                    return ("Überweisung");
                else if (mModus == MibelixZahlModus.Last)
                    return ("Lastschrift");
                else if (mModus == MibelixZahlModus.Dauer)
                    return ("Dauerauftrag");
                else if (mModus == MibelixZahlModus.Termin)
                    return ("Terminüberweisung");
                else if (mModus == MibelixZahlModus.Offline)
                    return ("Offline-Buchung");
                else if (mModus == MibelixZahlModus.Split)
                    return ("Splitbuchung");
                else if (mModus == MibelixZahlModus.Rechnung)
                    return ("Rechnung");
                else
                    return ("Zahlung");
            }
        }

        /// <summary>
        /// Takes the selected category, notifies the host with "KatChanged" and closes the popup. A
        /// selection that is not a KategorieDaten makes the cast throw, the empty catch ignores it,
        /// and the popup stays open.
        /// </summary>
        private void tvKat_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                System.Windows.Controls.TreeView tv = sender as System.Windows.Controls.TreeView;
                KategorieDaten kat = (KategorieDaten)tv.SelectedItem;
                txtKategorie.Text = kat.Name;
                mKategorie = kat.ID;
                if (ButtonClick != null)
                    ButtonClick("KatChanged", mKategorie, "");
                popKat.IsOpen = false;
            }
            catch
            { }
        }

        /// <summary>
        /// Enter sets the category without raising KatChanged or closing the popup.
        /// </summary>
        private void tvKat_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key== Key.Return)
            {
                if (tvKat.SelectedItem is KategorieDaten)
                {
                    KategorieDaten kat = (KategorieDaten)tvKat.SelectedItem;
                    if (kat != null)
                    {
                        txtKategorie.Text = kat.Name;
                        mKategorie = kat.ID;
                    }
                }
            }
        }


        /// <summary>
        /// An entry without a name keeps the box text but still sets the ID and notifies the host.
        /// </summary>
        private void txtKategorie_EntrySelected(object sender, Entry e, ref bool FocusHandled)
        {
            if (!string.IsNullOrEmpty(e.Name))
                txtKategorie.Text = e.Name;
            mKategorie = e.KatId;
            if (ButtonClick != null) ButtonClick("KatChanged", mKategorie, "");
        }

        /// <summary>
        /// The Enter key moves on to the mandate reference when the debit fields are shown,
        /// otherwise to the notes.
        /// </summary>
        private void txtReferenz_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (grdLas.Visibility == Visibility.Visible)
                    txtMandatsRef.SetFocus();
                else if (txtNotiz.Visibility == Visibility.Visible)
                    txtNotiz.SetFocus();
                e.Handled = true;
            }
        }

        private void txtBIC_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtBetrag.SetFocus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// While the amount calculator is open, Enter is left to the calculator.
        /// </summary>
        private void txtBetrag_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!(txtBetrag.RechnerOpen))
                {
                    txtVwz.SetFocus();
                    e.Handled = true;
                }
            }
        }

        private void txtNotiz_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtKategorie.SetFocus();
                e.Handled = true;
            }
        }

        private void txtKategorie_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (txtName.Visibility == Visibility.Visible)
                    txtName.SetFocus();
                else
                    txtBetrag.SetFocus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// In a multi-line, non-empty purpose box, Enter inserts a line break; otherwise it moves
        /// to the reference, or to the notes when the reference grid is hidden.
        /// </summary>
        private void txtVwz_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (txtVwz.Text == "" || txtVwz.Lines==1)
                {
                    if (grdRef.Visibility == Visibility.Visible)
                    {
                        txtReferenz.SetFocus();
                    }
                    else
                        txtNotiz.SetFocus();
                    e.Handled = true;
                }
            }
        }

        private void txtMandatsRef_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtNotiz.SetFocus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Loads the bank parameter data for the ordering account, then checks Dauer dates: in
        /// manual mode the first date must be after today, and online Dauer returns false without a
        /// message.
        /// </summary>
        private bool pCheckDate()
        {
            KontoDaten konto = mKonten.ItemById(mKontoId);
            if (konto != null)
            {
                MibelixBPDLoaderFile Loader = new MibelixBPDLoaderFile();   // öffnet die ausgewählte BPD
                Loader.SetBpdPath(MibelixOption.GetSetting(MibelixOption.mibelixSettings.gcOptPfadBPD));
                Loader.Load(konto.BLZ_Bank, konto.HBCIVersion);
                string strHBCI = MibelixBPD.HbciVersion;
            }
            if (mModus == MibelixZahlModus.Dauer)
            {
                if (Manuell)
                {
                    // Prüfung der Fälligkeit: es sollte nicht für die Vergangenheit gebucht werden
                    if (dtpAusfDatum.SelectedDate.Value <= DateTime.Today)
                    {
                        MessageBox.Show("Das erstmalige Datum liegt nicht in der Zukunft.", "Erstmaliges Datum ungültig");
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// With the option on, appends a discount note to the purpose. It starts a new line when
        /// the box has more lines than line breaks, otherwise it adds a space. Example: two lines,
        /// text without a line break, discount "2" appends "\nBETRAG ABZGL 2 % SKONTO".
        /// </summary>
        private void pVwzZeigeSkonto(string skonto)
        {
            if (MibelixOption.GetFlag(MibelixOption.mibelixFlags.gcOptZahlungNeuSkontoVw))
            {
                if (txtVwz.Lines>1)
                {
                    int Lines = MibelixProcs.CountChar(txtVwz.Text, '\n');
                    if (Lines<txtVwz.Lines)
                    {
                        txtVwz.Text = txtVwz.Text + "\nBETRAG ABZGL " + skonto + " % SKONTO";
                    }
                    else
                        txtVwz.Text = txtVwz.Text + " BETRAG ABZGL " + skonto + " % SKONTO";
                }
                else
                    txtVwz.Text = txtVwz.Text + " BETRAG ABZGL " + skonto + " % SKONTO";
            }
        }
        /// <summary>
        /// Enter quittiert den Empfaenger
        /// </summary>
        private void txtName_PreKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtIBAN.SetFocus();
                e.Handled = true;
            }
        }
        private void txtWährung_ButtonClick(object sender, EventArgs e)
        {
            ShowContextMenu(sender);
        }
        /// <summary>
        /// Versucht Daten aus der PicIt-App zu übernehmen
        /// </summary>
        private void cmdPicIt_Click(object sender, RoutedEventArgs e)
        {
            if (MibelixOption.IsAllowed(MibelixOption.mibelixFunctions.gcFunPicIt))
            {
                MibelixComm comm = new MibelixComm();
                comm.Modus = mibelixCommModus.PicItRead;
                comm.Send();
                if (comm.Result == mibelixCommResult.OK)
                {
                    this.EmpfName = comm.PicIt.Name;
                    this.Betrag = comm.PicIt.Betrag;
                    this.EmpfKontoNr = comm.PicIt.Konto;
                    this.EmpfBLZ = comm.PicIt.BLZ;
                    this.Vwz = comm.PicIt.VWZ[0] + " " + comm.PicIt.VWZ[1] + " " + comm.PicIt.VWZ[2] + " " + comm.PicIt.VWZ[3];
                }
            }


        }

        private void txtTextSchl_ButtonClick(object sender, EventArgs e)
        {
            ShowContextMenu(sender);
        }

        /// <summary>
        /// Re-registers the exception handler removed by Unloaded, restores today's dates only when
        /// none is set, and applies the configured default discount on every load.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
            this.Dispatcher.UnhandledException += OnDispatcherUnhandledException;
            if (dtpAusfDatum.SelectedDate == null)
            {
                dtpAusfDatum.SelectedDate = DateTime.Now;
                dtpDatumBis.SelectedDate = DateTime.Now;
            }
            string skonto = MibelixOption.GetSetting(MibelixOption.mibelixSettings.gcOptStdSkonto);
            if (!string.IsNullOrWhiteSpace(skonto))
                txtBetrag.Skonto = skonto;
        }

        private void txtIBAN_MoveNext()
        {
            txtBIC.SetFocus();
        }

        /// <summary>
        /// Keeps only digits, comma, dot and minus. Assigning the filtered text fires this handler
        /// again, but that pass changes nothing, so the recursion stops. Example: "12,50 €" becomes
        /// "12,50". Every change, including one made by code, sets mUserChanged.
        /// </summary>
        private void txtBetrag_TextChanged(object sender, TextChangedEventArgs e)
        {
            mUserChanged = true;
            string txt = "";
            foreach (char c in txtBetrag.Text)
            {
                switch (c)
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case ',':
                    case '.':
                    case '-': txt = txt + c; break;
                    default: break;
                }
            }
            if (txt != txtBetrag.Text)
                txtBetrag.Text = txt;

        }

        private void txtVwz_TextChanged(object sender, TextChangedEventArgs e)
        {
            mUserChanged = true;
        }
        /// <summary>
        /// Bei Offline-Umbuchung das erste passende Offline-Konto als Gegenkonto eintragen
        /// </summary>
        private void FillOfflineUmbKonto(int KontoId)
        {
            if (mKonten != null)
            {
                mEmpfID = 0;
                foreach (KontoDaten konto in mKonten.Items)
                {
                    if (konto.KontoTyp == mibelixKontoTyp.Offline)
                    {
                        if ((KontoId == 0 || konto.KontoID == KontoId) && konto.KontoID != mKontoId)
                        {
                            EmpfName = konto.KontoName;
                            EmpfKontoNr = konto.IBAN;
                            EmpfBLZ = konto.BIC;
                            mEmpfID = konto.KontoID;
                            break;
                        }
                    }
                }
                if (mEmpfID == 0 && mTyp == MibelixZahlTyp.Umb)
                {
                    MessageBox.Show("Es sind keine weiteren Offline-Konten für eine Umbuchung vorhanden.", MsgTitel);
                }
            }
        }
        /// <summary>
        /// Auftraggeber-Anschrift für Auslandszahlungen aus dem Konto übernehmen
        /// </summary>
        private void FillAuslandAuftraggeber(int KontoId)
        {
            if (mKonten != null)
            {
                KontoDaten konto = mKonten.ItemById(KontoId);
                if (konto != null)
                {
                    txtAusAuftStr.Text = konto.Strasse;
                    txtAusAuftOrt.Text = konto.Ort;
                }
            }
        }
        private void imgInfoAusland_MouseUp(object sender, MouseButtonEventArgs e)
        {
            popInfoAusland.IsOpen = !popInfoAusland.IsOpen;
        }
        private void imgInfoAusland_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void txtAusEmpfLand_ButtonClick(object sender, EventArgs e)
        {
            ShowContextMenu(sender);
        }
        /// <summary>
        /// Closes the foreign-payment popup while the modal dialog is open and reopens it
        /// afterwards. Codes and extra text are replaced only on OK.
        /// </summary>
        private void cmdAusWeisung_Click(object sender, RoutedEventArgs e)
        {
            popAusland.IsOpen = false;
            frmWeisungen frmWeis = new frmWeisungen();
            frmWeis.Weisung = mAuslandWeisung;
            frmWeis.Zusatz = mAuslandZusatz;
            frmWeis.ShowDialog();
            if (frmWeis.Result)
            {
                mAuslandWeisung = frmWeis.Weisung;
                mAuslandZusatz = frmWeis.Zusatz;
            }
            popAusland.IsOpen = true;
        }
    }
}
