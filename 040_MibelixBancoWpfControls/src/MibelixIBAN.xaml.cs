/*
 * A WPF user control for entering an IBAN, either as a German domestic split (4-character prefix,
 * 8-character bank code, account number) or as the prefix plus one free field for foreign numbers.
 * Text joins the visible fields and uppercases them. Setting Text goes through SetIBAN, which
 * splits a valid IBAN back into the fields while mbNoCheck holds validation back. TextChanged
 * handlers call CheckIBAN, which colors the fields once enough characters exist. Losing focus
 * calls MakeIBAN, which asks SepaCheck to compute IBAN and BIC from bank code and account.
 * PreviewKeyDown handlers move focus between boxes when the caret reaches an edge.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Mibelix.Banco.Sepa;

namespace Mibelix.Banco.WpfControls {

    public partial class MibelixIBAN : UserControl {

        /// <summary>
        /// Shared by BLZSelected and IBANSelected; for IBANSelected the Entry carries only the BIC
        /// set in MakeIBAN.
        /// </summary>
        public delegate void EntrySelectedEventHandler(object sender, Entry e);
        /// <summary>
        /// Signature of MoveNext, raised by Return in the account box.
        /// </summary>
        public delegate void MoveNextEventHandler();

        /// <summary>
        /// Forwarded from txtBLZ's own EntrySelected event.
        /// </summary>
        public event EntrySelectedEventHandler BLZSelected;
        /// <summary>
        /// Raised only after MakeIBAN has computed an IBAN.
        /// </summary>
        public event EntrySelectedEventHandler IBANSelected;
        public event MoveNextEventHandler MoveNext;

        /// <summary>
        /// True while the domestic layout is shown; the IsInland setter returns early when the
        /// value is unchanged.
        /// </summary>
        private bool mIsInland = true;
        /// <summary>
        /// When true, clearing the prefix does not fall back to the domestic layout, and non-IBAN
        /// input is kept in the foreign field.
        /// </summary>
        private bool mNurAusland = false;
        /// <summary>
        /// Raised by SetIBAN so field assignments it makes do not trigger validation;
        /// txtKonto_TextChanged also clears it.
        /// </summary>
        private bool mbNoCheck = false;
        private Entry mBLZSel = new Entry();

        public MibelixIBAN() {
            InitializeComponent();
            // The FocusHandled flag of the inner event is ignored by the forwarding handler.
            txtBLZ.EntrySelected += new MibelixText.EntrySelectedEventHandler(txtBLZ_EntrySelected);
        }

        /// <summary>
        /// Replaces the whole value through Text, so a pasted IBAN is split across the fields.
        /// </summary>
        private void Paste(object sender, ExecutedRoutedEventArgs e) {
            if (Clipboard.ContainsText()) Text = Clipboard.GetText();
        }

        private void txtBLZ_EntrySelected(object sender, Entry e, ref bool FocusHandled) {
            EntrySelectedEventHandler handler = BLZSelected;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Passed straight through to the bank code box.
        /// </summary>
        public Mibelix.Banco.Db.Connection DataSourceBLZ {
            get { return txtBLZ.DataSource; }
            set { txtBLZ.DataSource = value; }
        }

        /// <summary>
        /// Read from the prefix box only, but written to three boxes; txtIbanAusland is not
        /// included.
        /// </summary>
        public bool Lastschrift {
            get { return txtIBAN.Lastschrift; }
            set {
                txtIBAN.Lastschrift = value;
                txtBLZ.Lastschrift = value;
                txtKonto.Lastschrift = value;
            }
        }

        public bool NurAusland {
            get { return mNurAusland; }
            set {
                if (mNurAusland && !value) IsInland = true;
                mNurAusland = value;
                if (mIsInland && mNurAusland) IsInland = false;
            }
        }

        public void SetFocus() {
            txtIBAN.SetFocus();
        }

        /// <summary>
        /// Example: prefix "de12", bank code "12345678", account "0123456789" gives
        /// "DE12123456780123456789"; in foreign mode only prefix and txtIbanAusland are joined.
        /// </summary>
        public string Text {
            get {
                if (IsInland) {
                    return (txtIBAN.Text + txtBLZ.Text + txtKonto.Text).ToUpper();
                } else {
                    return (txtIBAN.Text + txtIbanAusland.Text).ToUpper();
                }
            }
            set {
                SetIBAN(value);
            }
        }

        /// <summary>
        /// Switching layouts also moves the text, so no digits are lost when the prefix changes
        /// between DE and other countries.
        /// </summary>
        private bool IsInland {
            get { return mIsInland; }
            set {
                if (value == mIsInland) return;
                mIsInland = value;
                if (value) {
                    txtBLZ.Visibility = Visibility.Visible;
                    txtKonto.Visibility = Visibility.Visible;
                    txtIbanAusland.Visibility = Visibility.Hidden;
                    // Splits only when longer than 8: "123456780123456789" gives bank code
                    // "12345678" and account "0123456789"; shorter text leaves both boxes as they
                    // were.
                    if (txtIbanAusland.Text.Length > 8) {
                        txtKonto.Text = txtIbanAusland.Text.Substring(8);
                        txtBLZ.Text = txtIbanAusland.Text.Substring(0, 8);
                    }
                    txtBLZ.AutoComplete = eAutoCompleteModus.BLZ;
                } else {
                    txtIbanAusland.Visibility = Visibility.Visible;
                    txtBLZ.Visibility = Visibility.Collapsed;
                    txtKonto.Visibility = Visibility.Collapsed;
                    // Reverse direction: bank code and account are joined into the foreign field.
                    txtIbanAusland.Text = txtBLZ.Text + txtKonto.Text;
                    // Example: ActualWidth 300 and prefix width 60 give 230; the result is clamped
                    // to 50..400.
                    double width = ActualWidth - txtIBAN.Width - 10d;
                    if (width < 50d) width = 50d;
                    else if (width > 400d) width = 400d;
                    txtIbanAusland.Width = width;
                    if (mNurAusland) txtIbanAusland.Titel = " oder nur Kontonummer";
                    else txtIbanAusland.Titel = "Bankleitzahl/Kontonummer";
                }
            }
        }

        /// <summary>
        /// Blank input clears all four boxes. A value that is neither an IBAN nor accepted while
        /// NurAusland is set leaves the fields unchanged. Setting txtKonto fires its TextChanged,
        /// which clears mbNoCheck and validates, so a domestic split still gets checked.
        /// </summary>
        private void SetIBAN(string iban) {
            mbNoCheck = true;
            if (string.IsNullOrWhiteSpace(iban)) {
                txtIBAN.Text = "";
                txtBLZ.Text = "";
                txtKonto.Text = "";
                txtIbanAusland.Text = "";
            } else {
                // Removes spaces so a grouped "DE12 1234 5678 ..." is accepted.
                iban = iban.Replace(" ", "");
                if (SepaCheck.IsIBAN(iban)) {
                    txtIBAN.Text = iban.Substring(0, 4);
                    if (iban.StartsWith("DE")) {
                        IsInland = true;
                        // Bank code is characters 4..11 and the account the 10 characters after
                        // it.
                        txtBLZ.Text = iban.Length > 4 ? iban.Substring(4, 8) : "";
                        txtKonto.Text = iban.Length > 12 ? iban.Substring(12, 10) : "";
                    } else {
                        IsInland = false;
                        txtIbanAusland.Text = iban.Substring(4);
                    }
                } else if (mNurAusland) {
                    txtIbanAusland.Text = iban;
                }
            }
            mbNoCheck = false;
        }

        /// <summary>
        /// Two characters decide the layout ("DE" means domestic). At four characters the value is
        /// checked and focus advances if the caret sits at the end with no selection. Below three
        /// characters the hint popup opens. Below two, the layout falls back to domestic unless
        /// NurAusland is set.
        /// </summary>
        private void txtIBAN_TextChanged(object sender, TextChangedEventArgs e) {
            if (txtIBAN.Text.Length > 1) {
                IsInland = txtIBAN.Text.StartsWith("DE");
                if (txtIBAN.Text.Length == 4) {
                    CheckIBAN();
                    if (txtIBAN.SelectionLength == 0 && txtIBAN.SelectionStart == 4) {
                        if (IsInland) txtBLZ.SetFocus();
                        else txtIbanAusland.SetFocus();
                    }
                }
                if (txtIBAN.Text.Length < 3) {
                    popHinweis.IsOpen = true;
                }
            } else {
                IsInland = !NurAusland;
            }
        }

        private void txtBLZ_TextChanged(object sender, TextChangedEventArgs e) {
            // Auto-advances to the account box once the eighth bank code character is typed at the
            // end.
            if (IsInland && txtBLZ.Text.Length == 8 && txtBLZ.SelectionLength == 0 && txtBLZ.SelectionStart == 8) {
                txtKonto.SetFocus();
            }
            CheckIBAN();
        }

        private void txtKonto_TextChanged(object sender, TextChangedEventArgs e) {
            // Any account change re-enables checking, including one made inside SetIBAN.
            mbNoCheck = false;
            CheckIBAN();
        }

        /// <summary>
        /// The error popup is closed first, even when checking is suppressed. Nothing is recolored
        /// until the minimum lengths are met: domestic prefix 4, bank code 8, account 9; foreign
        /// prefix 4, rest 11.
        /// </summary>
        private void CheckIBAN() {
            string iban = Text;
            string error = "";
            popUp.IsOpen = false;
            if (mbNoCheck) return;
            if (IsInland) {
                if (txtIBAN.Text.Length < 4 || txtBLZ.Text.Length < 8 || txtKonto.Text.Length < 9) return;
            } else {
                if (txtIBAN.Text.Length < 4 || txtIbanAusland.Text.Length < 11) return;
            }
            if (SepaCheck.CheckIBANBIC(iban, ref error)) ShowOk();
            else ShowError();
        }

        /// <summary>
        /// Marks every box red and shows both lblError and the popup.
        /// </summary>
        private void ShowError() {
            txtIBAN.Foreground = Brushes.Red;
            txtBLZ.Foreground = Brushes.Red;
            txtKonto.Foreground = Brushes.Red;
            txtIbanAusland.Foreground = Brushes.Red;
            lblError.Visibility = Visibility.Visible;
            popUp.IsOpen = true;
        }

        /// <summary>
        /// Only the colors are reset; the popup is closed at the start of CheckIBAN.
        /// </summary>
        private void ShowOk() {
            txtIBAN.Foreground = Brushes.Black;
            txtBLZ.Foreground = Brushes.Black;
            txtKonto.Foreground = Brushes.Black;
            txtIbanAusland.Foreground = Brushes.Black;
        }

        private void txtKonto_LostFocus(object sender, RoutedEventArgs e) {
            MakeIBAN();
        }

        /// <summary>
        /// Runs only in domestic mode with an 8-character bank code, a prefix not of length 4 and
        /// more than two account characters. So a complete typed prefix such as "DE12" is never
        /// recomputed, while "DE" with a bank code and account "123" is.
        /// </summary>
        private void MakeIBAN() {
            if (!IsInland) return;
            if (txtBLZ.Text.Length != 8 || txtIBAN.Text.Length == 4) return;
            if (txtKonto.Text.Length <= 2) return;

            string bic = "";
            string iban = "";
            SepaCheck.GetIBANandBICFromKonto(txtBLZ.Text, txtKonto.Text, ref iban, ref bic);
            if (!string.IsNullOrEmpty(iban)) {
                // Goes through SetIBAN, which re-splits the computed IBAN into the boxes.
                Text = iban;
                Entry entry = new Entry();
                entry.BIC = bic;
                EntrySelectedEventHandler handler = IBANSelected;
                if (handler != null) handler(this, entry);
            } else {
                ShowError();
            }
        }

        /// <summary>
        /// Left or Backspace at position 0 jumps to the end of the bank code. Return raises
        /// MoveNext without marking the key handled.
        /// </summary>
        private void txtKonto_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Left || e.Key == Key.Back) {
                if (txtKonto.SelectionStart == 0) {
                    txtBLZ.SetFocus();
                    txtBLZ.SelectionStart = txtBLZ.Text.Length;
                    e.Handled = true;
                }
            } else if (e.Key == Key.Return) {
                MoveNextEventHandler handler = MoveNext;
                if (handler != null) handler();
            }
        }

        /// <summary>
        /// Left and Backspace at the start go back to the prefix, and Right at the end goes to the
        /// account. Return moves to the account only in domestic mode.
        /// </summary>
        private void txtBLZ_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Left) {
                if (txtBLZ.SelectionStart == 0) {
                    txtIBAN.SetFocus();
                    txtIBAN.SelectionStart = txtIBAN.Text.Length;
                    e.Handled = true;
                }
            } else if (e.Key == Key.Right) {
                if (txtBLZ.SelectionStart == txtBLZ.Text.Length) {
                    txtKonto.SetFocus();
                    txtKonto.SelectionStart = 0;
                    e.Handled = true;
                }
            } else if (e.Key == Key.Back) {
                if (txtBLZ.SelectionStart == 0) {
                    txtIBAN.SetFocus();
                    txtIBAN.SelectionStart = txtIBAN.Text.Length;
                    e.Handled = true;
                }
            } else if (e.Key == Key.Return) {
                if (mIsInland) {
                    txtKonto.SetFocus();
                }
            }
        }

        private void txtIBAN_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Right) {
                if (txtIBAN.SelectionStart == txtIBAN.Text.Length) {
                    txtBLZ.SetFocus();
                    txtBLZ.SelectionStart = 0;
                    e.Handled = true;
                }
            } else if (e.Key == Key.V && Keyboard.IsKeyDown(Key.LeftCtrl)) {
                if (Clipboard.ContainsText()) Text = Clipboard.GetText();
            }
        }

        private void txtBLZ_LostFocus(object sender, RoutedEventArgs e) {
            // Uppercases before MakeIBAN, which reads the bank code text.
            txtBLZ.Text = txtBLZ.Text.ToUpper();
            MakeIBAN();
        }

        private void txtIBAN_LostFocus(object sender, RoutedEventArgs e) {
            try {
                // StaysOpen is reset before closing, because the GotFocus handler sets it true.
                // Any exception here, including from MakeIBAN, is swallowed.
                popHinweis.StaysOpen = false;
                popHinweis.IsOpen = false;
                txtIBAN.Text = txtIBAN.Text.ToUpper();
                MakeIBAN();
            } catch {
            }
        }

        /// <summary>
        /// Copies the combined, uppercased value, not only the prefix box.
        /// </summary>
        private void mnuCopy_Click(object sender, RoutedEventArgs e) {
            Clipboard.SetText(Text);
        }

        private void mnuPaste_Click(object sender, RoutedEventArgs e) {
            if (Clipboard.ContainsText()) Text = Clipboard.GetText();
        }

        private void mnuBLZCopy_Click(object sender, RoutedEventArgs e) {
            Clipboard.SetText(txtBLZ.Text);
        }

        private void mnuBLZPaste_Click(object sender, RoutedEventArgs e) {
            if (Clipboard.ContainsText()) txtBLZ.Text = Clipboard.GetText();
        }

        private void mnuKtoCopy_Click(object sender, RoutedEventArgs e) {
            Clipboard.SetText(txtKonto.Text);
        }

        private void mnuKtoPaste_Click(object sender, RoutedEventArgs e) {
            if (Clipboard.ContainsText()) txtKonto.Text = Clipboard.GetText();
        }

        /// <summary>
        /// Opens the context menu by hand on right click; a missing ContextMenu throws
        /// NullReferenceException, which the empty catch swallows.
        /// </summary>
        private void txtIBAN_MouseDown(object sender, MouseButtonEventArgs e) {
            try {
                if (e.RightButton == MouseButtonState.Pressed) {
                    txtIBAN.ContextMenu.IsOpen = true;
                }
            } catch {
            }
        }

        /// <summary>
        /// The NurAusland hint always shows; the domestic hint shows only while the prefix is empty
        /// or "DE".
        /// </summary>
        private void txtIBAN_GotFocus(object sender, RoutedEventArgs e) {
            if (mNurAusland) {
                lblHinweis.Text = "Bitte geben Sie eine IBAN ein. Falls Sie nur eine Kontonummer haben, geben Sie diese bitte im zweiten Feld ein und lassen Sie das Feld 'IBAN' leer.";
                popHinweis.StaysOpen = true;
                popHinweis.IsOpen = true;
            } else if (txtIBAN.Text == "" || txtIBAN.Text == "DE") {
                lblHinweis.Text = "Bitte geben Sie eine IBAN ein. Bei deutschen Konten können Sie auch nur Bankleitzahl und Kontonummer in den entsprechenden Feldern eingeben und die IBAN wird automatisch berechnet. Über das Kontextmenü (rechte Maustaste) können Sie die IBAN kopieren oder einfügen.";
                popHinweis.StaysOpen = true;
                popHinweis.IsOpen = true;
            }
        }

        /// <summary>
        /// Below 25 times the font size in width, the grid height follows the control with a 5 or 3
        /// unit margin; wider controls use automatic height (NaN).
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
            if (e.NewSize.Width < txtBLZ.FontSize * 25d) {
                if (e.NewSize.Height > 30d) {
                    grdMain.Height = e.NewSize.Height - 5d;
                } else if (e.NewSize.Height > 10d) {
                    grdMain.Height = e.NewSize.Height - 3d;
                }
            } else {
                grdMain.Height = double.NaN;
            }

            // Example: width 560 minus prefix 60 minus 10 gives 490, reduced to 440. Width 700
            // gives 630, which is capped to 550.
            double width = e.NewSize.Width - txtIBAN.Width - 10d;
            if (width < 50d) width = 50d;
            else if (width > 600d) width = 550d;
            else if (width > 400d) width -= 50d;
            txtIbanAusland.Width = width;
        }

        /// <summary>
        /// Left or Backspace at position 0 returns to the end of the prefix box.
        /// </summary>
        private void txtIbanAusland_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Left) {
                if (txtIbanAusland.SelectionStart == 0) {
                    txtIBAN.SetFocus();
                    txtIBAN.SelectionStart = txtIBAN.Text.Length;
                    e.Handled = true;
                }
            } else if (e.Key == Key.Back) {
                if (txtIbanAusland.SelectionStart == 0) {
                    txtIBAN.SetFocus();
                    txtIBAN.SelectionStart = txtIBAN.Text.Length;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Validates on every change; CheckIBAN waits for at least 11 characters here.
        /// </summary>
        private void txtIbanAusland_TextChanged(object sender, TextChangedEventArgs e) {
            CheckIBAN();
        }
    }
}
