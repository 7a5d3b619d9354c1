/*
 * Labelled ComboBox user control that exposes the inner cboBox's items, selection and text and
 * passes its SelectionChanged on. On resize it scales fonts and the combo height from the
 * control's height.
 */
#pragma warning disable 1591

namespace Mibelix.Banco.WpfControls {
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;

  public partial class MibelixZahlCombo : UserControl {

    #region -> Konstruktor

    /// <summary>
    /// Subscribers receive the inner ComboBox as sender, not this control.
    /// </summary>
    public MibelixZahlCombo() {
      InitializeComponent();
    }
    #endregion

    #region -> Event
    public event SelectionChangedEventHandler SelectionChanged;
    #endregion

    #region -> Property

    public ItemCollection Items {
      get { return cboBox.Items; }
    }

    /** Gibt den in das entsprechende Zahlform-Feld einzutragenden Wert zurück. */
    public int SelectedIndex {
      get { return cboBox.SelectedIndex; }
      set { cboBox.SelectedIndex = value; }
    }

    /** Gibt den in das entsprechende Umsatz-Feld einzutragenden Wert zurück. */
    public object SelectedItem {
      get { return cboBox.SelectedItem; }
      set { cboBox.SelectedItem = value; }
    }

    /** Gibt den angezeigten Text zurück. */
    public String Text {
      get {
        return cboBox.Text;
      }
      set {
        cboBox.Text = value;
      }
    }

    public String Titel {
      get {
        return lblTitel.Content.ToString();
      }
      set {
        lblTitel.Content = value;
      }
    }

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
      // Any exception from focusing is shown in a message box instead of being passed up.
      try {
        cboBox.Focus();
      }
      catch (Exception ex) {
        MessageBox.Show(ex.ToString(), "SetFocus");
      }
    }
    #endregion

    #region -> Events

    private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
      double d;
      // Heights of 12 or less leave all sizes unchanged. Otherwise d is half the height, clamped
      // to 8..24. Example: height 30 gives d = 15, label font 15/1.8 ≈ 8.33, combo font 15/1.3 ≈
      // 11.54, combo height 18. Height 100 clamps d to 24, which gives a combo height of 28.8.
      if (e.NewSize.Height > 12) {
        d = e.NewSize.Height / 2;
        if (d < 8)
          d = 8;
        if (d > 24) {
          d = 24;
        }
        lblTitel.FontSize = d / 1.8;
        lblSubtitel.FontSize = lblTitel.FontSize;
        cboBox.FontSize = d / 1.3;
        cboBox.Height = d * 1.2;
      }
    }

    private void cboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      if (SelectionChanged != null)
        SelectionChanged(sender, e);
    }
    #endregion
  }
}

#pragma warning restore 1591
