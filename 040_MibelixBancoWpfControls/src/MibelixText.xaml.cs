/*
 * Provides a labelled text entry for banking forms whose mode decides how input is filtered, how
 * the field is laid out and what its side button does. A database connection backs the completion.
 * Each keystroke passes through PreviewKeyDown and PreviewTextInput, which reject or rewrite
 * characters for the current mode and arm completion. The TextChanged that follows runs
 * DoAutoComplete, which queries the connection, fills the popup list and writes the first match
 * into the box with the added tail selected. Picking a list entry, or typing a complete
 * eight-character bank code, raises EntrySelected with an Entry for the host. The mNoChangeEvent
 * flag, shared by the key and text handlers, stops text written from code and deletions from
 * setting off completion again; SizeChanged derives all font sizes and divider positions from the
 * control height.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.WpfControls
{
    /// <summary>
    /// Interaction logic for MibelixText.xaml
    /// </summary>
    public partial class MibelixText : UserControl
    {

        /// <summary>
        /// Subscribers receive the chosen or looked-up Entry. During an Enter press, setting
        /// FocusHandled to true stops PreKeyDown from being raised for that key.
        /// </summary>
        public delegate void EntrySelectedEventHandler(object sender, Entry e, ref bool FocusHandled);
        /// <summary>
        /// Selects per-field behaviour. SetModus uses it for wrapping, title and divider lines,
        /// PreviewKeyDown and PreviewTextInput use it to decide which characters are accepted, and
        /// Image_MouseUp uses it to decide what the side button opens.
        /// </summary>
        public enum eModus
        {
            mibelixTxtNormal = 0,
            mibelixTxtVwz = 1,
            mibelixTxtBetrag = 2,
            mibelixTxtTextSchl = 3,
            mibelixTxtBlz = 4,
            mibelixTxtBic = 5,
            mibelixTxtReferenz = 6,
            mibelixTxtKonto = 7,
            mibelixTxtIban = 8
        }

        /// <summary>
        /// Raised only for Enter in the inner box, after any popup selection, and only when that
        /// selection left FocusHandled false.
        /// </summary>
        public delegate void PreKeyDownEventHandler(object sender, KeyEventArgs e);

        /// <summary>
        /// Carries the discount string that the calculator popup reports.
        /// </summary>
        public delegate void SkontoEventHandler(string skonto);

        /// <summary>
        /// Backing delegate for ButtonClick. Image_MouseUp raises it only in modes that have no
        /// built-in button action (not Betrag, Vwz or TextSchl).
        /// </summary>
        private EventHandler ButtonClickHandler = null;

        // handle button clicks ourselves 
        public event EventHandler ButtonClick
        {
            add { ButtonClickHandler += value; }
            remove { ButtonClickHandler -= value; }
        }

        /// <summary>
        /// Raised from the inner box's change handler with the inner sender and arguments, and
        /// skipped while mNoChangeEvent is set.
        /// </summary>
        private TextChangedEventHandler TextChangedHandler = null;

        public new event TextChangedEventHandler
          TextChanged
        {
            add { TextChangedHandler += value; }
            remove { TextChangedHandler -= value; }
        }

        /// <summary>
        /// Raised by SelectEntry, by Kat completion for the first match's category, and by the
        /// eight-character BLZ lookup in txtBox_TextChanged.
        /// </summary>
        private EntrySelectedEventHandler EntrySelectedHandler = null;

        public event EntrySelectedEventHandler EntrySelected
        {
            add { EntrySelectedHandler += value; }
            remove { EntrySelectedHandler -= value; }
        }

        private PreKeyDownEventHandler PreKeyDownHandler = null;

        public event PreKeyDownEventHandler PreKeyDown
        {
            add { PreKeyDownHandler += value; }
            remove { PreKeyDownHandler -= value; }
        }


        /// <summary>
        /// Forwarded to only while Rechner_SkontoAbzug is subscribed, which happens when the
        /// calculator is opened from the button, not from operator keys.
        /// </summary>
        private SkontoEventHandler mSkontoEventHandler = null;

        public event SkontoEventHandler SkontoAbzug
        {
            add { mSkontoEventHandler += value; }
            remove { mSkontoEventHandler -= value; }
        }

        public MibelixText()
        {
            InitializeComponent();
            if (mModus == eModus.mibelixTxtBetrag && txtBox.MaxLength == 0)
                MaxLength = 16;
        }

        /// <summary>
        /// Current mode; it is changed through the Modus property so that SetModus runs.
        /// </summary>
        eModus mModus = eModus.mibelixTxtNormal;
        eAutoCompleteModus mAutoComplete = eAutoCompleteModus.None;
        bool mAutoSize = false;

        /// <summary>
        /// Category list created lazily on the first Kat completion and then reused for the
        /// lifetime of the control.
        /// </summary>
        Procs.MibelixKategorien mKats = null;
        /// <summary>
        /// Also limits Enter: without completion, Enter is swallowed once LineCount exceeds mLines
        /// - 1.
        /// </summary>
        int mLines = 1; // Entry Field or Multiline (VWZ)
        /// <summary>
        /// When true, the next txtBox_TextChanged skips completion, the character counter,
        /// subscribers and the BLZ lookup. It is set while DoAutoComplete rewrites the text, so the
        /// nested change does nothing, and it is preset by Back and Delete so a deletion is not
        /// completed straight back.
        /// </summary>
        bool mNoChangeEvent = false;

        private bool mbLastschrift = false;
        /// <summary>
        /// Switches the stroke of four lines between two colours; lnIBAN_3 keeps whatever stroke it
        /// already has.
        /// </summary>
        public bool Lastschrift
        {
            get { return mbLastschrift; }
            set
            {
                mbLastschrift = value;
                if (value) {
                    lnHor.Stroke = System.Windows.Media.Brushes.LightCoral;
                    lnVer.Stroke = System.Windows.Media.Brushes.LightCoral;
                    lnIBAN_1.Stroke = System.Windows.Media.Brushes.LightCoral;
                    lnIBAN_2.Stroke = System.Windows.Media.Brushes.LightCoral;
                }
                else {
                    lnHor.Stroke = System.Windows.Media.Brushes.Orange;
                    lnVer.Stroke = System.Windows.Media.Brushes.Orange;
                    lnIBAN_1.Stroke = System.Windows.Media.Brushes.Orange;
                    lnIBAN_2.Stroke = System.Windows.Media.Brushes.Orange;
                }
            }
        }

        /// <summary>
        /// Armed by every key in txtBox_PreviewKeyDown and cleared once completion has run, so text
        /// assigned from code while no key is pending does not start a completion.
        /// </summary>
        bool mbDoAutoComp = false;
        private bool mOffline = false;

        Connection mDataSource;
        public Connection DataSource
        {
            get { return mDataSource; }
            set { mDataSource = value; }
        }

        public System.Windows.Media.Brush Foreground
        {
            get { return txtBox.Foreground; }
            set { txtBox.Foreground = value; }
        }

        public CharacterCasing CharacterCasing
        {
            get { return txtBox.CharacterCasing; }
            set { txtBox.CharacterCasing = value; }
        }

        /// <summary>
        /// Setting the mode reapplies wrapping, title, button images and divider lines through
        /// SetModus.
        /// </summary>
        public eModus Modus
        {
            get { return mModus; }
            set
            {
                mModus = value;
                SetModus();
            }
        }

        public eAutoCompleteModus AutoComplete
        {
            get { return mAutoComplete; }
            set
            {
                mAutoComplete = value;
            }
        }

        /// <summary>
        /// Also goes through SetModus; a Vwz field only gets its multi-line setup when Lines is not
        /// 1.
        /// </summary>
        public int Lines
        {
            get { return mLines; }
            set
            {
                mLines = value;
                SetModus();
            }
        }

        public string Titel
        {
            get { return lblTitel.Content.ToString(); }
            set { lblTitel.Content = value; }
        }

        public System.Windows.Media.Brush TitelForeground
        {
            get { return lblTitel.Foreground; }
            set { lblTitel.Foreground = value; }
        }

        public string SubTitel
        {
            get { return lblSubtitel.Content.ToString(); }
            set { lblSubtitel.Content = value; }
        }

        /// <summary>
        /// Maps between four-letter sequence codes and the German labels shown in the box. The
        /// getter returns any four-character text unchanged, maps the three known labels to their
        /// codes ("Wiederkehrend" gives "RCUR"), and turns every other text, including "Einmalig",
        /// into "OOFF". The setter shows "Einmalig" for any unknown code.
        /// </summary>
        public string Sequenz
        {
            get
            {
                if (txtBox.Text.Length == 4)
                    return txtBox.Text;
                if (txtBox.Text == "Erstmalig")
                    return "FRST";
                if (txtBox.Text == "Wiederkehrend")
                    return "RCUR";
                if (txtBox.Text == "Letztmalig")
                    return "FNAL";

                return "OOFF";
            }
            set
            {
                if (value == "FRST")
                    txtBox.Text = "Erstmalig";
                else if (value == "RCUR")
                    txtBox.Text = "Wiederkehrend";
                else if (value == "FNAL")
                    txtBox.Text = "Letztmalig";
                else
                    txtBox.Text = "Einmalig";
            }
        }

        public string Text
        {
            get { return txtBox.Text; }
            set { txtBox.Text = value; }
        }

        public ContextMenu TextBoxContextMenu
        {
            get { return txtBox.ContextMenu; }
            set { txtBox.ContextMenu = value; }
        }

        public bool IsReadOnly
        {
            get { return txtBox.IsReadOnly; }
            set { txtBox.IsReadOnly = value; }
        }

        /// <summary>
        /// The button sits in grid column 1, which is set to width 22 or 0 so the box takes the
        /// freed space. The image itself is hidden rather than collapsed.
        /// </summary>
        public bool ShowButton
        {
            get
            {
                return (imgButton.Visibility == System.Windows.Visibility.Visible);
            }
            set
            {
                if (value)
                {
                    imgButton.Visibility = System.Windows.Visibility.Visible;
                    grdMain.ColumnDefinitions[1].Width = new GridLength(22);
                }
                else
                {
                    imgButton.Visibility = System.Windows.Visibility.Hidden;
                    grdMain.ColumnDefinitions[1].Width = new GridLength(0);
                }
            }
        }

        /// <summary>
        /// Returns an empty string instead of null when no tooltip is set.
        /// </summary>
        public string ButtonToolTip
        {
            get
            {
                if (imgButton.ToolTip != null)
                    return imgButton.ToolTip.ToString();
                else
                    return "";
            }
            set { imgButton.ToolTip = value; }
        }

        public bool AutoSize
        {
            get { return mAutoSize; }
            set { mAutoSize = value; }
        }

        public int MaxLength
        {
            get { return txtBox.MaxLength; }
            set { txtBox.MaxLength = value; }
        }

        public int SelectionLength
        {
            get { return txtBox.SelectionLength; }
            set { txtBox.SelectionLength = value; }
        }

        public int SelectionStart
        {
            get { return txtBox.SelectionStart; }
            set { txtBox.SelectionStart = value; }
        }

        /// <summary>
        /// Passes through to the embedded calculator control.
        /// </summary>
        public string Skonto
        {
            get { return Rechner.Skonto; }
            set { Rechner.Skonto = value; }
        }

        public bool PopupIsOpen
        {
            get { return popUp.IsOpen; }
            set { popUp.IsOpen = value; }
        }

        public bool RechnerOpen
        {
            get { return popRechner.IsOpen; }
        }

        public bool Offline
        {
            get { return mOffline; }
            set { mOffline = value; }
        }

        /// <summary>
        /// Any error while focusing is shown in a message box instead of propagating.
        /// </summary>
        public void SetFocus()
        {
            try
            {
                txtBox.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "SetFocus");
            }
        }

        /// <summary>
        /// Applies the current mode and line count. The first test wins for single-line fields, so
        /// a Vwz field with Lines of 1 stays unwrapped and keeps its title. Blz shows one divider,
        /// Konto two and Iban three; every other mode hides all three.
        /// </summary>
        private void SetModus()
        {
            if (mModus == eModus.mibelixTxtNormal || mLines == 1 || mModus == eModus.mibelixTxtBetrag || mModus == eModus.mibelixTxtTextSchl)
            {
                txtBox.TextWrapping = TextWrapping.NoWrap;
                txtBox.AcceptsReturn = false;
            }
            else if (mModus == eModus.mibelixTxtVwz)
            {
                txtBox.TextWrapping = TextWrapping.Wrap;
                txtBox.VerticalAlignment = VerticalAlignment.Stretch; 
                txtBox.MaxLines = mLines;
                lblTitel.Content = "Verwendungszweck";
                txtBox.AcceptsReturn = true;
                imgButton.Visibility = System.Windows.Visibility.Collapsed;
                imgVwz.Visibility = System.Windows.Visibility.Visible;
            }

            // Betrag swaps the plain button image for the calculator image; Image_MouseUp then
            // toggles the calculator for this mode.
            if (mModus == eModus.mibelixTxtBetrag)
            {
                imgButton.Visibility = System.Windows.Visibility.Collapsed;
                imgRechner.Visibility = System.Windows.Visibility.Visible;
            }

            if (mModus == eModus.mibelixTxtBlz)
            {
                lnIBAN_1.Visibility = System.Windows.Visibility.Visible;
                lnIBAN_2.Visibility = System.Windows.Visibility.Hidden;
                lnIBAN_3.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (mModus == eModus.mibelixTxtKonto)
            {
                lnIBAN_1.Visibility = System.Windows.Visibility.Visible;
                lnIBAN_2.Visibility = System.Windows.Visibility.Visible;
                lnIBAN_3.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (mModus == eModus.mibelixTxtIban)
            {
                lnIBAN_1.Visibility = System.Windows.Visibility.Visible;
                lnIBAN_2.Visibility = System.Windows.Visibility.Visible;
                lnIBAN_3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                lnIBAN_1.Visibility = System.Windows.Visibility.Hidden;
                lnIBAN_2.Visibility = System.Windows.Visibility.Hidden;
                lnIBAN_3.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Doubles single quotes so a search text can sit inside the quoted SQL literals built
        /// below; for example O'Neil becomes O''Neil. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string s)
        {
            return s == null ? s : s.Replace("'", "''");
        }

        /// <summary>
        /// Opens rs with a prefix LIKE query on the table that belongs to the completion mode. A
        /// mode without a branch here leaves rs unopened, so its RecordCount decides what
        /// DoAutoComplete shows.
        /// </summary>
        private void FindAndOpenRS(RecordSet rs, string SuchText)
        {
            SuchText = EscapeSql(SuchText);
            if (mAutoComplete == eAutoCompleteModus.BLZ)
            {
                if (mDataSource != null)
                    rs.Open("SELECT * FROM bleit7 WHERE BLZ Like '" + SuchText + "%'", mDataSource);
            }
            else if (mAutoComplete == eAutoCompleteModus.Name)
            {
                // When the search ends in an umlaut, the query also matches the whole text
                // recased, so "Mü" also finds names that start with "MÜ". The whole string changes
                // case, not only the last letter.
                string sText = "";
                if (SuchText.EndsWith("ä") || SuchText.EndsWith("ö") || SuchText.EndsWith("ü"))
                    sText = " OR Name Like '" + SuchText.ToUpper() + "%'";
                else if (SuchText.EndsWith("Ä") || SuchText.EndsWith("Ö") || SuchText.EndsWith("Ü"))
                    sText = " OR Name Like '" + SuchText.ToLower() + "%'";
                rs.OpenSearch("SELECT * FROM Empfänger WHERE Name Like '" + SuchText + "%'" + sText, mDataSource);
            }
            else if (mAutoComplete == eAutoCompleteModus.Kat)
            {
                rs.Open("SELECT * FROM Kategorien WHERE Kategorie Like '" + SuchText + "%'", mDataSource);
            }
            else if (mAutoComplete == eAutoCompleteModus.Umbuch)
            {
                // Transfer accounts match on either Name or KontoName; UmbOff below matches on
                // KontoName only.
                rs.OpenSearch("SELECT * FROM Konten WHERE Name Like '" + SuchText + "%' OR KontoName Like '" + SuchText + "%'", mDataSource);
            }
            else if (mAutoComplete == eAutoCompleteModus.UmbOff)
            {
                rs.OpenSearch("SELECT * FROM Konten WHERE KontoName Like '" + SuchText + "%'", mDataSource);
            }
        }

        /// <summary>
        /// True for the top-row digit keys and for the numeric keypad digits.
        /// </summary>
        private bool KeyIsNumeric(Key k)
        {
            if ((k >= Key.D0 && k <= Key.D9) || (k >= Key.NumPad0 && k <= Key.NumPad9))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Accepts A to Z plus four OEM keys.
        /// </summary>
        private bool KeyIsLetter(Key k)
        {
            if (k >= Key.A && k <= Key.Z)
                return true;
            else if (k == Key.Oem1 || k == Key.Oem3 || k == Key.Oem7 || k == Key.Oem4)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Accepts the divide, space, question, plus and minus keys and one OEM key.
        /// </summary>
        private bool KeyIsSepaValid(Key k)
        {
            if (k == Key.Divide || k == Key.Space || k == Key.OemQuestion
                || k == Key.OemPlus || k == Key.OemMinus || k == Key.Oem6)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Runs completion for the current text. It searches the connection, builds Entry objects
        /// for the popup list, writes the first match's remaining characters into the box and opens
        /// or closes the popup depending on whether anything matched. It does nothing when
        /// AutoComplete is None.
        /// </summary>
        private void DoAutoComplete()
        {
            try
            {
                if (mAutoComplete != eAutoCompleteModus.None)
                {
                    int sel = txtBox.SelectionStart;
                    int len = txtBox.SelectionLength;
                    string sSuch = "";
                    // With no selection the whole text is searched. With a selection, only the
                    // text before SelectionStart is searched, so a selected completion tail is
                    // ignored.
                    if (len == 0)
                    {
                        sSuch = txtBox.Text;
                    }
                    else
                    {
                        sSuch = txtBox.Text.Substring(0, sel);
                    }
                    if (sSuch.Length > 0)
                    {
                        txtSearch.Text = sSuch;
                        RecordSet rs0 = null;
                        RecordSet rs = new RecordSet();
                        Procs.MibelixKonten Konten = null;
                        FindAndOpenRS(rs, sSuch);
                        // A single recipient match switches the list to that recipient's payments
                        // from Zahlungen, looked up by its ID.
                        if (mAutoComplete == eAutoCompleteModus.Name)
                        {
                            if (rs.RecordCount == 1)
                            {
                                int id = rs.GetLong("ID");
                                rs0 = new RecordSet("SELECT * FROM Zahlungen WHERE EmpfId = " + id.ToString(), mDataSource);
                            }
                        }
                        else if (mAutoComplete == eAutoCompleteModus.Kat)
                        {
                            if (mKats == null)
                                mKats = new Procs.MibelixKategorien(mDataSource);
                        }
                        else if (mAutoComplete == eAutoCompleteModus.UmbOff)
                        {
                            Konten = new Procs.MibelixKonten(mDataSource, Procs.mibelixKontoTyp.nurOffline);
                        }

                        // Fills the list from rs or, for a single recipient, from rs0. Each pass
                        // adds one entry and stops at end of data; ii counts passes from 0 to 18,
                        // so at most 19 entries are listed.
                        if (rs.RecordCount > 0)
                        {
                            List<Entry> ae = new List<Entry>();
                            int ii = 0;
                            Entry e;
                            do
                            {
                                if (rs0 == null)
                                {
                                    // Umbuch and UmbOff entries are built with the account list,
                                    // which stays null for Umbuch. Other modes get the category
                                    // list, which stays null outside Kat.
                                    if (Konten != null || mAutoComplete == eAutoCompleteModus.Umbuch)
                                        e = new Entry(mAutoComplete, rs, Konten);
                                    else
                                        e = new Entry(mAutoComplete, rs, mKats);
                                    ae.Add(e);
                                    rs.MoveNext();
                                    if (rs.EOF)
                                        break;
                                }
                                else
                                { // we've got "Zahlungen" here
                                    e = new Entry(mAutoComplete, rs, rs0);
                                    ae.Add(e);
                                    rs0.MoveNext();
                                    if (rs0.EOF)
                                        break;
                                }
                                ii++;

                            } while (ii < 19);

                            lstPopup.ItemsSource = ae;
                            lstPopup.SelectedIndex = 0;
                            lstPopup.Visibility = System.Windows.Visibility.Visible;

                            // Inline completion: typing "Mül" with "Müller" as the first entry
                            // gives "Müller" with SelectionStart 3 and "ler" selected, so the next
                            // keystroke overwrites the suggestion. The typed part keeps the user's
                            // casing, and a length of 99 selects to the end of any shorter tail.
                            if (ae[0].MainText.Length > sSuch.Length)
                            {
                                txtBox.Text = sSuch + ae[0].MainText.Substring(sSuch.Length);
                                txtBox.SelectionStart = sSuch.Length;
                                txtBox.SelectionLength = 99;
                            }

                            // For categories, the host learns the first match's KatId at once
                            // through a new Entry that carries only that ID; the FocusHandled
                            // result is ignored.
                            if (mAutoComplete == eAutoCompleteModus.Kat)
                            {
                                if (ae[0].KatId > 0)
                                {
                                    Entry ex = new Entry();
                                    ex.KatId = ae[0].KatId;
                                    bool b = false;
                                    EntrySelectedHandler(this, ex, ref b);
                                }
                            }
                            popUp.IsOpen = true;
                        }
                        else
                        {
                            // When nothing matches, the list is cleared and the popup closed; an
                            // empty search only closes the popup.
                            popUp.IsOpen = false;
                            lstPopup.ItemsSource = null;
                        }
                    }
                    else
                    {
                        popUp.IsOpen = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a database error, is shown in a message box and completion
                // stops.
                MessageBox.Show(ex.ToString(), "DoAutoComplete");
            }
        }

        /// <summary>
        /// Copies the selected entry's field into the box according to the mode: Name for Name and
        /// Kat, BLZ for BLZ, BIC for BIC. Other modes keep the text. Nothing happens when no list
        /// item is selected, and the text write raises TextChanged like any other change.
        /// </summary>
        private void SelectEntry(ref bool FocusHandled)
        {
            Entry e = (Entry)lstPopup.SelectedItem;
            if (e != null)
            {
                if (mAutoComplete == eAutoCompleteModus.Name)
                    txtBox.Text = e.Name;
                else if (mAutoComplete == eAutoCompleteModus.BLZ)
                    txtBox.Text = e.BLZ;
                else if (mAutoComplete == eAutoCompleteModus.BIC)
                    txtBox.Text = e.BIC;
                else if (mAutoComplete == eAutoCompleteModus.Kat)
                    txtBox.Text = e.Name;

                // call subscriber method insert data from "Entry"
                if (EntrySelectedHandler != null)
                    EntrySelectedHandler(this, e, ref FocusHandled);

                popUp.IsOpen = false;
            }
        }

        /// <summary>
        /// Compares against "0" and "9" with culture rules, so a single digit passes. The comma
        /// also counts as numeric so that it reaches the Betrag decimal checks.
        /// </summary>
        private bool IsNumeric(string s)
        {
            if (String.Compare(s, "0") >= 0 && String.Compare(s, "9") <= 0)
                return true;
            else if (s == ",")
                return true;
            return false;
        }

        /// <summary>
        /// Matches only ASCII letters, so umlauts and ß fall through to IsSepaValid.
        /// </summary>
        private bool IsLetter(string s)
        {
            Regex regex = new Regex("^[a-zA-Z]+$");
            return regex.IsMatch(s);
        }

        /// <summary>
        /// True when the text contains any of these punctuation marks, an umlaut or ß.
        /// </summary>
        private bool IsSepaValid(string s)
        {
            Regex regex = new Regex("[/?+\\-\\.():&*$%äÄöÖüÜß]");
            return regex.IsMatch(s);
        }

        /// <summary>
        /// Referenz fields accept only this narrower set besides digits and ASCII letters.
        /// </summary>
        private bool IsReferenzValid(string s)
        {
            Regex regex = new Regex("[/?+\\-\\.():]");
            return regex.IsMatch(s);
        }

        /// <summary>
        /// Reacts to every change of the inner box: it runs armed completion, updates the Vwz
        /// character counter, notifies subscribers and, for an eight-character BLZ, looks up the
        /// bank and reports it. The whole body is skipped while mNoChangeEvent is set.
        /// </summary>
        private void txtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!mNoChangeEvent)
                {
                    // Set before any work so the text writes made by DoAutoComplete raise a nested
                    // change that does nothing.
                    mNoChangeEvent = true;
                    if (mbDoAutoComp)
                    {
                        DoAutoComplete();
                        mbDoAutoComp = false;
                    }
                    if (mModus == eModus.mibelixTxtVwz)
                    {
                        // For example, 40 characters give "Verwendungszweck - noch 100 von 140
                        // Zeichen"; texts of 0 or 1 character show the plain title.
                        int textlen = txtBox.Text.Length;
                        if (textlen > 1)
                            lblTitel.Content = "Verwendungszweck - noch " + (140 - textlen).ToString() 
                                + " von 140 Zeichen";
                        else
                            lblTitel.Content = "Verwendungszweck";
                    }

                    // call subscriber method text changed
                    if (TextChangedHandler != null)
                        TextChangedHandler(sender, e);

                    // BIC Suche aus BLZ
                    if (mAutoComplete == eAutoCompleteModus.BLZ && txtBox.Text.Length == 8)
                    {
                        // Looks up the exact code, only when both a subscriber and a connection
                        // exist, and hands the bank name, city and BIC to the host. No match
                        // raises nothing.
                        if (EntrySelectedHandler != null && mDataSource != null)
                        {
                            RecordSet ebs = new RecordSet("SELECT * FROM bleit7 WHERE BLZ = '" + EscapeSql(txtBox.Text) + "'", mDataSource);
                            if (!ebs.EOF)
                            {
                                Entry eb = new Entry();
                                eb.BLZ = txtBox.Text;
                                eb.Name = ebs.GetValue("Bezeichnung");
                                eb.Ort = ebs.GetValue("Ort");
                                eb.BIC = ebs.GetValue("BIC");
                                bool b = false;
                                EntrySelectedHandler(this, eb, ref b);
                            }
                        }
                    }
                }
                // Cleared after every change, including one that a Back or Delete key preset, so
                // suppression lasts for a single change.
                mNoChangeEvent = false;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "MibelixText_TextChanged");
            }
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Height > 14)
            {
                double SchriftGröße;
                if (mModus == eModus.mibelixTxtVwz)
                {
                    if (mLines == 1)
                    {
                        SchriftGröße = e.NewSize.Height / 2;
                        txtBox.Height = Double.NaN;
                        txtBox.VerticalAlignment = VerticalAlignment.Stretch;
                    }
                    else if (mLines == 2)
                    {
                        SchriftGröße = e.NewSize.Height / (mLines * 1.7);
                        txtBox.Height = e.NewSize.Height - SchriftGröße;
                        txtBox.VerticalAlignment = VerticalAlignment.Top;
                    }
                    else if (mLines == 3)
                    {
                        SchriftGröße = e.NewSize.Height / (mLines * 1.6);
                        txtBox.Height = e.NewSize.Height - SchriftGröße;
                        txtBox.VerticalAlignment = VerticalAlignment.Top;
                    }
                    else
                    {
                        SchriftGröße = e.NewSize.Height / (mLines * 1.5);
                        txtBox.Height = e.NewSize.Height - SchriftGröße;
                        txtBox.VerticalAlignment = VerticalAlignment.Top;
                    }
                }
                else
                    SchriftGröße = e.NewSize.Height / 2;

                // Clamped to the range 8 to 24. Title and subtitle use the size divided by 1.8, so
                // 20 gives about 11.1.
                if (SchriftGröße < 8)
                    SchriftGröße = 8;
                if (SchriftGröße > 24)
                {
                    SchriftGröße = 24;
                }

                lblTitel.FontSize = SchriftGröße / 1.8;
                lblSubtitel.FontSize = lblTitel.FontSize;
                txtBox.FontSize = SchriftGröße;
                txtBox.FontStretch = System.Windows.FontStretches.SemiExpanded;
                // The tiled background repeats every 0.558 font sizes across and 1.2 font sizes
                // down, starting at (4, 3).
                lineBrush.Viewport = new System.Windows.Rect(4, 3, SchriftGröße * 0.558, SchriftGröße * 1.2);
                // Dividers sit 2.2 font sizes apart from an offset of 5, about four cells of the
                // 0.558-wide pattern; at size 20 they fall at x = 49, 93 and 137.
                lnIBAN_1.X1 = 5 + SchriftGröße * 2.2;
                lnIBAN_1.X2 = 5 + SchriftGröße * 2.2;
                lnIBAN_2.X1 = 5 + SchriftGröße * 4.4;
                lnIBAN_2.X2 = 5 + SchriftGröße * 4.4;
                lnIBAN_3.X1 = 5 + SchriftGröße * 6.6;
                lnIBAN_3.X2 = 5 + SchriftGröße * 6.6;

                // The width fits MaxLength characters: 12 + MaxLength × size × 0.55, plus the
                // button image width when the button is shown. MaxLength 16 at size 20 gives 188.
                if (mAutoSize)
                {
                    if (ShowButton)
                        txtBox.Width = 12 + ((txtBox.MaxLength * SchriftGröße) * 0.55) + imgButton.Width;
                    else
                        txtBox.Width = 12 + ((txtBox.MaxLength * SchriftGröße) * 0.55);
                    this.Width = txtBox.Width;
                }
            }
        }

        /// <summary>
        /// Betrag toggles the calculator and binds it to this control. Its handlers are removed
        /// before being added, so repeated openings never subscribe twice. Vwz and TextSchl open
        /// their menus, and any other mode raises ButtonClick.
        /// </summary>
        private void Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (mModus == eModus.mibelixTxtBetrag) {
                popRechner.IsOpen = !popRechner.IsOpen;
                Rechner.txtBox = this;
                if (popRechner.IsOpen) {
                    Rechner.Close -= Rechner_Close;
                    Rechner.Close += Rechner_Close;
                    Rechner.SkontoAbzug -= Rechner_SkontoAbzug;
                    Rechner.SkontoAbzug += Rechner_SkontoAbzug;
                }
            }
            else if (mModus == eModus.mibelixTxtVwz) {
                ShowVwzContextMenu();
            }
            else if (mModus == eModus.mibelixTxtTextSchl) {
                ShowTextSchlContextMenu();
            }
            else if (ButtonClickHandler != null) {
                ButtonClickHandler(this, e);
            }
        }

        /// <summary>
        /// Relays the calculator's discount to this control's SkontoAbzug subscribers, if any.
        /// </summary>
        private void Rechner_SkontoAbzug(string skonto)
        {
            if (mSkontoEventHandler != null)
                mSkontoEventHandler(skonto);
        }

        /// <summary>
        /// The calculator asks to close; only the popup is hidden and the box text stays as the
        /// calculator left it.
        /// </summary>
        private void Rechner_Close(object sender, EventArgs e)
        {
            popRechner.IsOpen = false;
        }

        /// <summary>
        /// Runs before the box applies a key, and every key arms completion. In Betrag mode it
        /// filters comma, period and minus and sends operators to the calculator. The key chain
        /// that follows runs for every mode, so Enter in an amount field reaches the calculator and
        /// then the Enter handling too.
        /// </summary>
        private void txtBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            mbDoAutoComp = true;
            if (mModus == eModus.mibelixTxtBetrag)
            {
                if (e.Key == Key.Tab || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Back)
                {
                    // Do nothing
                }
                else if (e.Key == Key.OemComma || e.Key == Key.Decimal)
                {
                    // A second comma is rejected. A comma key with no comma present passes through
                    // to PreviewTextInput.
                    if (txtBox.Text.Contains(","))
                        e.Handled = true;
                }
                else if (e.Key == Key.OemPeriod)
                {
                    // The period key inserts a comma at the caret instead, so "12" with the caret
                    // at 2 becomes "12,". When a comma is already present, the key is only
                    // swallowed.
                    if (!txtBox.Text.Contains(","))
                    {
                        int pos = txtBox.SelectionStart;
                        if (pos == 0)
                            txtBox.Text = "," + txtBox.Text;
                        else if (pos == txtBox.Text.Length)
                            txtBox.Text = txtBox.Text + ",";
                        else
                            txtBox.Text = txtBox.Text.Substring(0, pos) + "," + txtBox.Text.Substring(pos);
                        txtBox.SelectionStart = pos + 1;
                    }
                    e.Handled = true;
                }
                else if ((Offline && (e.Key == Key.OemMinus || e.Key == Key.Subtract)))
                {
                    // Offline, minus marks the amount negative by prefixing "-" once. Further
                    // minus presses are swallowed rather than sent to the calculator.
                    if (!txtBox.Text.Contains("-"))
                    {
                        txtBox.Text = "-" + txtBox.Text;
                        txtBox.SelectionStart = txtBox.SelectionStart + 1;
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.OemPlus || e.Key == Key.Add || e.Key == Key.OemMinus || e.Key == Key.Subtract
                    || e.Key == Key.Multiply || e.Key == Key.Divide || e.Key == Key.Return)
                {
                    // Operators and Enter are handed to the calculator, which opens bound to this
                    // control. Only Close is subscribed here, not SkontoAbzug.
                    Rechner.txtBox = this;
                    Rechner.KeyPressed(e.Key);
                    popRechner.IsOpen = true;
                    Rechner.Close -= Rechner_Close;
                    Rechner.Close += Rechner_Close;
                    e.Handled = true;
                    txtBox.Focus();
                }
            }
            // Down moves focus into the open popup list so the arrow keys can pick an entry.
            if (e.Key == Key.Down)
            {
                if (popUp.IsOpen)
                {
                    lstPopup.Focus();
                }
            }
            else if (e.Key == Key.Return)
            {
                bool bb = false;
                // In completion modes Enter takes the highlighted entry. Otherwise Enter is
                // swallowed once the box already has mLines lines, so a single-line field never
                // gets a line break.
                if (mAutoComplete != eAutoCompleteModus.None)
                {
                    SelectEntry(ref bb);
                }
                else
                {
                    if (txtBox.LineCount > mLines - 1)
                        e.Handled = true;
                }

                // still not handled by selectentry above...
                if (!bb)
                {
                    // call subscriber method prekeydown - hand eventargs for "enter pressed"
                    if (PreKeyDownHandler != null)
                        PreKeyDownHandler(this, e);
                }
            }
            else if (e.Key == Key.Back)
            {
                // Back suppresses the next change only when something will actually be removed,
                // meaning a selection or a character before the caret, so the deletion is not
                // completed straight back.
                if (mAutoComplete != eAutoCompleteModus.None && !txtBox.IsReadOnly
                    && (txtBox.SelectionLength > 0 || txtBox.SelectionStart > 0))
                    mNoChangeEvent = true;
            }
            else if (e.Key == Key.Delete)
            {
                // Delete does the same when there is a selection or a character after the caret.
                if (mAutoComplete != eAutoCompleteModus.None && !txtBox.IsReadOnly
                    && (txtBox.SelectionLength > 0 || txtBox.SelectionStart < txtBox.Text.Length))
                    mNoChangeEvent = true;
            }
            else if (e.Key == Key.Tab)
            {
                // Tab closes the popup and makes it close on outside clicks from then on.
                popUp.StaysOpen = false;
                popUp.IsOpen = false;
            }
        }

        /// <summary>
        /// A click on a list item takes it just like Enter; the FocusHandled result is not used
        /// here.
        /// </summary>
        private void lstPopup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bool bb = false; 
            SelectEntry(ref bb);
        }

        /// <summary>
        /// Enter in the list selects the entry and hides the list; DoAutoComplete makes the list
        /// visible again on its next match.
        /// </summary>
        private void lstPopup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                bool bb = false;
                SelectEntry(ref bb);
                lstPopup.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// When the focus leaves an amount field, the text is normalised through BetragWert and
        /// FormatBetragOut. This is skipped while the calculator popup is open, since it still
        /// edits this box, and for blank text.
        /// </summary>
        private void txtBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (mModus == eModus.mibelixTxtBetrag && !popRechner.IsOpen)
            {
                if (!string.IsNullOrWhiteSpace(txtBox.Text))
                {
                    double betr = Procs.MibelixProcs.BetragWert(txtBox.Text);
                    txtBox.Text = Procs.MibelixProcs.FormatBetragOut(betr);
                }
            }
        }

        private void lstPopup_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Rebuilds the control's own context menu with placeholder items. Each header starts with
        /// its token and shows today's value, and mnuVwz_Click inserts the token. Any error, such
        /// as a missing ContextMenu, is swallowed and no menu opens.
        /// </summary>
        private void ShowVwzContextMenu()
        {
            try
            {
                ContextMenu c = this.ContextMenu;
                int mon = System.DateTime.Today.Month;
                int jahr = System.DateTime.Today.Year;
                string monstr = mon.ToString();
                string jahrstr = jahr.ToString();
                // December rolls over to January of the next year for the "next month" items.
                int mnp1 = mon + 1;
                int jarp1 = jahr;
                if (mnp1 > 12)
                {
                    mnp1 = 1;
                    jarp1 = jahr + 1;
                }
                // Integer division: month 5 gives quarter (5 + 2) / 3 = 2, month 6 gives half year
                // (6 + 5) / 6 = 1, and month 7 gives half year 2.
                int qua = (mon + 2) / 3;
                int hj = (mon + 5) / 6;

                c.Items.Clear();
                c.Items.Add(new System.Windows.Controls.Label
                {
                    Content = "Platzhalter einfügen",
                    FontWeight = System.Windows.FontWeights.Bold
                });
                c.Items.Add(new MenuItem { Header = "@DATUMLAN@ = Datum lang (" + System.DateTime.Today.ToString("dd. MMMM yyyy") + ")" });
                c.Items.Add(new MenuItem { Header = "@DATUMK@ = Datum kurz (" + System.DateTime.Today.ToShortDateString() + ")" });
                c.Items.Add(new Separator());
                c.Items.Add(new MenuItem { Header = "@JJ@ = Aktuelles Jahr lang (" + jahrstr + ")" });
                // Substring(2, 2) keeps the last two digits of a four-digit year.
                c.Items.Add(new MenuItem { Header = "@J@ = Aktuelles Jahr kurz (" + jahrstr.Substring(2, 2) + ")" });
                c.Items.Add(new Separator());
                c.Items.Add(new MenuItem { Header = "@MONATLA@ = Monat lang (" + new CultureInfo("de-DE").DateTimeFormat.MonthNames[mon - 1] + ")" });
                c.Items.Add(new MenuItem { Header = "@M@ = Monat kurz (" + monstr + ")" });
                c.Items.Add(new MenuItem { Header = "@M/J@ = Monat/Jahr kurz (" + monstr + "/" + jahrstr.Substring(2, 2) + ")" });
                c.Items.Add(new Separator());
                c.Items.Add(new MenuItem { Header = "@MONAT+1@ = nächster Monat lang (" + new CultureInfo("de-DE").DateTimeFormat.MonthNames[mnp1 - 1] + ")" });
                c.Items.Add(new MenuItem { Header = "@M+1@ = nächster Monat kurz (" + mnp1.ToString() + ")" });
                c.Items.Add(new MenuItem { Header = "@M+1/JJ@ = nächster Monat inkl. Jahr kurz (" + mnp1.ToString() + "/" + jarp1.ToString().Substring(2, 2) + ")" });
                c.Items.Add(new MenuItem { Header = "@MONAT+1 JJJJ@ = nächster Monat inkl. Jahr lang (" + new CultureInfo("de-DE").DateTimeFormat.MonthNames[mnp1 - 1] + " " + jarp1.ToString() + ")" });
                c.Items.Add(new Separator());
                c.Items.Add(new MenuItem { Header = "@Q@ = Quartal (" + qua.ToString() + ")" });
                c.Items.Add(new MenuItem { Header = "@H@ = Halbjahr (" + hj.ToString() + ")" });

                // The items are new on every opening, so each one gets the click handler exactly
                // once.
                foreach (var it in c.Items)
                {
                    if (it is MenuItem)
                        ((MenuItem)it).Click += mnuVwz_Click;
                }
                c.PlacementTarget = txtBox;
                c.IsOpen = true;
            }
            catch { }
        }

        /// <summary>
        /// Offers purpose codes. The first four characters of each header are the code that
        /// mnuTextSchl_Click writes into the box.
        /// </summary>
        private void ShowTextSchlContextMenu()
        {
            try
            {
                ContextMenu c = this.ContextMenu;
                c.Items.Clear();
                c.Items.Add(new System.Windows.Controls.Label
                {
                    Content = "Textschlüssel wählen",
                    FontWeight = System.Windows.FontWeights.Bold
                });
                c.Items.Add(new MenuItem { Header = "NONE (Gutschrift)" });
                c.Items.Add(new MenuItem { Header = "SALA (Lohn/Gehalt)"});
                c.Items.Add(new MenuItem { Header = "PENS (Rente)" });
                c.Items.Add(new MenuItem { Header = "CBFF (VL)" });                
                c.Items.Add(new MenuItem { Header = "CBFR (Alters-VL)" });
                c.Items.Add(new MenuItem { Header = "CHAR (Spende)" });

                foreach (var it in c.Items) {
                    if (it is MenuItem)
                        ((MenuItem)it).Click += mnuTextSchl_Click;
                }
                c.PlacementTarget = txtBox;
                c.IsOpen = true;
            }
            catch { }
        }

        private void mnuTextSchl_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            // For example, "SALA (Lohn/Gehalt)" gives "SALA".
            txtBox.Text = mnu.Header.ToString().Substring(0, 4);
        }

        private void mnuVwz_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            string hd = mnu.Header.ToString();
            // The search for the closing '@' starts at index 1, so "@M/J@ = ..." gives 4 and the
            // token "@M/J@". Only an index above 1, meaning at least one character between the two
            // '@', is used.
            int id = hd.IndexOf('@', 1);
            if (id > 1)
            {
                string s = hd.Substring(0, id + 1);
                // A selection is replaced by the token; otherwise the token is inserted at the
                // caret.
                if (txtBox.SelectionLength > 0)
                {
                    txtBox.SelectedText = s;
                }
                else
                {
                    txtBox.Text = txtBox.Text.Insert(txtBox.CaretIndex, s);
                }
            }
        }

        /// <summary>
        /// Filters typed text for the current mode after the key handling; setting Handled drops
        /// the input. Tests run in this order: digit or comma, ASCII letter, Referenz rules, Betrag
        /// period, then punctuation and umlauts. Anything else is dropped in every mode.
        /// </summary>
        private void txtBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (IsNumeric(e.Text))
            {
                if (mModus == eModus.mibelixTxtBetrag)
                {
                    if (txtBox.Text.Contains(","))
                    {
                        // Blocks a third decimal. In "12,34" the comma is at 2 and 2 < 3, so a
                        // digit typed after it with no selection is dropped. In "12,3" the test 2
                        // < 2 fails, so the digit is accepted. Digits before the comma are never
                        // blocked.
                        int pos = txtBox.Text.IndexOf(',');
                        if (pos < txtBox.Text.Length - 2)
                        {
                            if (txtBox.SelectionStart > pos && txtBox.SelectionLength == 0)
                            {
                                e.Handled = true; // no more than two decimals
                            }
                        }
                    }
                }
                else if (mModus == eModus.mibelixTxtKonto || mModus == eModus.mibelixTxtBlz
                    || mModus == eModus.mibelixTxtIban || mModus == eModus.mibelixTxtBic)
                {
                    // Numeric account fields take digits but not the comma that IsNumeric also
                    // lets through.
                    if (e.Text == ",")
                        e.Handled = true;
                }
            }
            else if (IsLetter(e.Text))
            {
                // Letters are dropped in Betrag, Blz and Konto; Bic and Iban accept them.
                if (mModus == eModus.mibelixTxtBetrag || mModus == eModus.mibelixTxtBlz
                    || mModus == eModus.mibelixTxtKonto) // no Alpha in BankAccount or BLZ or Amount
                    e.Handled = true;
            }
            else if (mModus == eModus.mibelixTxtReferenz)
            {
                // Referenz reaches this point for any text that is neither a digit, a comma nor an
                // ASCII letter.
                if (!IsReferenzValid(e.Text))
                {
                    e.Handled = true;
                }
            }
            else if (mModus == eModus.mibelixTxtBetrag && e.Text == ".")
            {
                // A period that reaches text input in an amount field becomes a comma at the
                // caret, the same way as in the key handler.
                if (!txtBox.Text.Contains(","))
                {
                    int pos = txtBox.SelectionStart;
                    if (pos == 0)
                        txtBox.Text = "," + txtBox.Text;
                    else if (pos == txtBox.Text.Length)
                        txtBox.Text = txtBox.Text + ",";
                    else
                        txtBox.Text = txtBox.Text.Substring(0, pos) + "," + txtBox.Text.Substring(pos);
                    txtBox.SelectionStart = pos + 1;
                }
                e.Handled = true;
            }
            else if (IsSepaValid(e.Text))
            {
                // Punctuation, umlauts and ß are dropped in the numeric modes and allowed in
                // Normal, Vwz and TextSchl.
                if (mModus == eModus.mibelixTxtBetrag || mModus == eModus.mibelixTxtBlz
                    || mModus == eModus.mibelixTxtBic || mModus == eModus.mibelixTxtKonto || mModus == eModus.mibelixTxtIban) // no other chars in amount
                    e.Handled = true;
            }
            else
                e.Handled = true; // Allow no other
        }

        private void txtBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// In a read-only box a click acts like the side button: it opens the calculator or the
        /// mode's menu, or raises ButtonClick.
        /// </summary>
        private void txtBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (txtBox.IsReadOnly)
            {
                Image_MouseUp(sender, e);
            }
        }

        private void txtBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (txtBox.IsReadOnly)
            {
                Image_MouseUp(sender, e);
            }
        }
    }
}
