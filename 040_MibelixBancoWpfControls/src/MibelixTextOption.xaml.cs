/*
 * Wraps a labelled TextBox in a user control, passing most properties straight through to the
 * inner txtBox and lblTitel. The Modus setter switches the layout between a single-line entry and
 * a multi-line purpose text. In amount mode, txtBox_PreviewKeyDown filters keys so that only
 * digits, one comma and at most two decimal places get in. Text changes are re-raised through the
 * control's own TextChanged event, with the inner TextBox as sender.
 */
#pragma warning disable 1591

namespace Mibelix.Banco.WpfControls {
  using System;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;

  using Mibelix.Banco.Procs;

  public partial class MibelixTextOption : UserControl {

    public delegate void EntrySelectedEventHandler(object sender, Entry e);

    public enum eModus { mibelixTxtNormal, mibelixTxtVwz, mibelixTxtBetrag };

    public event EventHandler ButtonClick;
    public event TextChangedEventHandler TextChanged;
    public event EntrySelectedEventHandler EntrySelected;

    #region -> Variable

    /** Modus     */ private eModus mModus;

    /** "true" wenn geändert wurde und es ein Event durchreichen muss */
    private Boolean mNoChangeEvent;
    #endregion

    #region -> Konstruktor

    public MibelixTextOption() {
      mNoChangeEvent = false;
      mModus = eModus.mibelixTxtNormal;
      InitializeComponent();
      if ((mModus == eModus.mibelixTxtBetrag) & (txtBox.MaxLength == 0))
        this.MaxLength = 16;
    }
    #endregion

    #region -> Property

    /** CharacterCasing */
    public CharacterCasing CharacterCasing {
      get { return txtBox.CharacterCasing; }
      set { txtBox.CharacterCasing = value; }
    }

    /** Foreground */
    public Brush Foreground {
      get {
        return txtBox.Foreground;
      }
      set {
        txtBox.Foreground = value;
      }
    }

    /** IsReadOnly */
    public Boolean IsReadOnly {
      get { return txtBox.IsReadOnly; }
      set { txtBox.IsReadOnly = value; }
    }

    /** Länge der Textbox */
    public int MaxLength {
      get { return txtBox.MaxLength; }
      set { txtBox.MaxLength = value; }
    }

    /** Modus (siehe enum) */
    public eModus Modus {
      get {
        return mModus;
      }
      set {
        mModus = value;
        // Layout is only adjusted here, so a mode takes effect when it is assigned through this
        // property, not through the field set in the constructor.
        SetModus();
      }
    }

    /** SelectionLength */
    public int SelectionLength {
      get { return txtBox.SelectionLength; }
      set { txtBox.SelectionLength = value; }
    }

    /** SelectionStart */
    public int SelectionStart {
      get { return txtBox.SelectionStart; }
      set { txtBox.SelectionStart = value; }
    }

    /** Text - SChnittstelle zur Textbox "txtBox" (public) */
    public String Text {
      get {
        return txtBox.Text;
      }
      set {
        txtBox.Text = value;
      }
    }

    /** ContextMenu der Textbox */
    public System.Windows.Controls.ContextMenu TextBoxContextMenu {
      get {
        return txtBox.ContextMenu;
      }
      set {
        txtBox.ContextMenu = value;
      }
    }

    /** Titel - Schnittstelle zur Titelbox "lblTitel" */
    public String Titel {
      get {
        return lblTitel.Content.ToString();
      }
      set {
        lblTitel.Content = value;
      }
    }

    /** Titalforeground */
    public Brush TitelForeground {
      get {
        return lblTitel.Foreground;
      }
      set {
        lblTitel.Foreground = value;
      }
    }
    #endregion

    #region -> Methoden

    public void SetFocus() {
      txtBox.Focus();
    }

    private void SetModus() {
      // Normal and amount mode share the same single-line layout: no wrapping, and Return does not
      // insert a line break.
      if ((mModus == eModus.mibelixTxtNormal) | (mModus == eModus.mibelixTxtBetrag)) {
        txtBox.TextWrapping = TextWrapping.NoWrap;
        txtBox.AcceptsReturn = false;
      } else if (mModus == eModus.mibelixTxtVwz) {
        // Für Verwendungszweck
        txtBox.TextWrapping = TextWrapping.Wrap;
        txtBox.VerticalAlignment = VerticalAlignment.Stretch;
        // Purpose mode also overwrites whatever title was set before.
        lblTitel.Content = "Verwendungszweck";
        txtBox.AcceptsReturn = true;
      }
    }
    #endregion

    #region -> Events

    /// <summary>
    /// Forwards the inner TextChanged to subscribers of this control's TextChanged, passing the
    /// original TextBox sender and arguments.
    /// </summary>
    private void txtBox_TextChanged(object sender, TextChangedEventArgs e) {
      if (!mNoChangeEvent) {
        // Guard flag: if a subscriber changes the text while being notified, the nested
        // TextChanged sees true and is not forwarded again.
        mNoChangeEvent = true;
        if (TextChanged != null)
          TextChanged(sender, e);
      }
      // Reset in every case so the next edit after the forwarded one is passed on again.
      mNoChangeEvent = false;
    }

    private void txtBox_PreviewKeyDown(object sender, KeyEventArgs e) {

      // Filtering applies only in amount mode; in the other modes every key reaches the TextBox.
      if (mModus == eModus.mibelixTxtBetrag) {
        if ((e.Key == Key.Tab) || (e.Key == Key.Delete) || (e.Key == Key.Left)
             || (e.Key == Key.Right) || (e.Key == Key.Back)) {
          // Tastengruppe zum Löschen freigeben
        }
        else if ((e.Key == Key.OemComma) || (e.Key == Key.Decimal)) {
          // Allows a comma (main keyboard or numpad decimal) only when the text has none yet.
          if (txtBox.Text.Contains(","))
            e.Handled = true;
        }
        else if ((e.Key == Key.OemPlus) || (e.Key == Key.Add) || (e.Key == Key.OemMinus) ||
                 (e.Key == Key.Subtract) || (e.Key == Key.Multiply) || (e.Key == Key.Divide) ||
                 (e.Key == Key.Return)) {
          // Arithmetic keys and Return are swallowed, and focus stays in the box.
          e.Handled = true;
          txtBox.Focus();
        }
        else if (((e.Key >= Key.D0) && (e.Key <= Key.D9))
          || ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9))) {
          if (txtBox.Text.Contains(",")) {
            int n = txtBox.Text.IndexOf(',');
            // Blocks a digit typed right of the comma once two places exist: for "12,34" the comma
            // is at index 2 and 2 < 5 - 2, so with the caret at 3 or later the key is rejected;
            // for "12,3" (2 < 2 is false) it is accepted.
            if (n < (txtBox.Text.Length - 2))
              if (txtBox.SelectionStart > n)
                e.Handled = true;
          }
        }
        else {
          // Tab, Delete, the arrow keys and Backspace fall into the empty first branch above and
          // stay allowed.
          e.Handled = true; // Alle anderen Tasten abweisen
        }
      }
    }
    #endregion
  }
}

#pragma warning restore 1591
