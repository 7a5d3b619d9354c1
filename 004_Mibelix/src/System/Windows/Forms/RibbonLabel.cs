/*
 * Ribbon item that shows one line of unwrapped text. Its width is zero for empty text, otherwise
 * the positive LabelWidth, otherwise the measured text plus 6 pixels. Its height is 16 plus the
 * owner's vertical item margin. Painting hands both the background and the text to the owner's
 * renderer.
 */
namespace System.Windows.Forms
{
  using System.ComponentModel;
  using System.Drawing;

  internal class RibbonLabel : RibbonItem
  {
    private const int spacing = 3;
    private int _labelWidth;

    protected virtual int MeasureHeight()
    {
      // A margin of 2 at top and 2 at bottom gives 20, the same as the fallback used when there is
      // no owner.
      return Owner != null ? 16 + Owner.ItemMargin.Vertical : 20;
    }

    public override Size MeasureSize(object sender, RibbonElementMeasureSizeEventArgs e)
    {
      // A hidden label takes no space unless it is sited in design mode.
      if (!Visible && (Site == null || !Site.DesignMode))
      {
        return new Size(0, 0);
      }

      // This font is used only when there is no owner whose font could be taken.
      Font f = new Font("Microsoft Sans Serif", 8);
      if (Owner != null)
      {
        f = Owner.Font;
      }

      // Text measuring 40 pixels with LabelWidth 0 gives 46. A LabelWidth of 80 gives 80 whatever
      // the text.
      var width = string.IsNullOrEmpty(this.Text)
        ? 0
        : (_labelWidth > 0)
          ? _labelWidth
          : e.Graphics.MeasureString(this.Text, f).ToSize().Width + 6;
      SetLastMeasuredSize(new Size(width, this.MeasureHeight()));

      return LastMeasuredSize;
    }

    public override void OnPaint(object sender, RibbonElementPaintEventArgs e)
    {
      if (Owner != null)
      {
        Owner.Renderer.OnRenderRibbonItem(new RibbonItemRenderEventArgs(this.Owner, e.Graphics, Bounds, this));

        StringFormat stringFormat = new StringFormat();
        // TextAlignment is cast directly, so its numeric values must line up with StringAlignment.
        stringFormat.Alignment = (StringAlignment)TextAlignment;
        stringFormat.LineAlignment = StringAlignment.Center;
        stringFormat.Trimming = StringTrimming.None;
        stringFormat.FormatFlags |= StringFormatFlags.NoWrap;

        // The text is inset 3 pixels at left and right and by the owner's item margin at top and
        // bottom.
        Rectangle textBounds = Rectangle.FromLTRB(Bounds.Left + spacing, Bounds.Top + Owner.ItemMargin.Top,
          Bounds.Right - 3, Bounds.Bottom - Owner.ItemMargin.Bottom);

        Owner.Renderer.OnRenderRibbonItemText(new RibbonTextEventArgs(Owner, e.Graphics, Bounds, this,
          textBounds, this.Text, stringFormat));
      }
    }
    public override void SetBounds(Rectangle bounds)
    {
      base.SetBounds(bounds);
    }

    [Description("Sets the width of the label portion of the control")]
    [DefaultValue(0)]
    public int LabelWidth
    {
      get { return _labelWidth; }
      set
      {
        _labelWidth = value;
        // The owner is notified because the new width feeds MeasureSize.
        NotifyOwnerRegionsChanged();
      }
    }
  }
}
