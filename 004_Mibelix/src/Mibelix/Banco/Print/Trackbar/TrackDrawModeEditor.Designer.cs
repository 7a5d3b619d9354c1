using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Mibelix.Banco.Print.Trackbar
{
  internal class TrackDrawModeEditor : UITypeEditor
  {
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      TrackBarOwnerDrawParts Parts = TrackBarOwnerDrawParts.None;
      
      if (!(value is TrackBarOwnerDrawParts) || provider == null)
        return value;

      IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

      if (service == null)
        return value;


      CheckedListBox opts = new CheckedListBox();
      opts.BorderStyle = BorderStyle.None;
      opts.CheckOnClick = true;

      opts.Items.Add("Ticks", (((FusionTrackBar)context.Instance).OwnerDrawParts & TrackBarOwnerDrawParts.Ticks) == TrackBarOwnerDrawParts.Ticks);
      opts.Items.Add("Thumb", (((FusionTrackBar)context.Instance).OwnerDrawParts & TrackBarOwnerDrawParts.Thumb) == TrackBarOwnerDrawParts.Thumb);
      opts.Items.Add("Channel", (((FusionTrackBar)context.Instance).OwnerDrawParts & TrackBarOwnerDrawParts.Channel) == TrackBarOwnerDrawParts.Channel);

      service.DropDownControl(opts);

      IEnumerator myEnumerator = opts.CheckedItems.GetEnumerator();
      
      while (myEnumerator.MoveNext())
      {
        object cki = myEnumerator.Current;
        Parts |= (TrackBarOwnerDrawParts)Enum.Parse(typeof(TrackBarOwnerDrawParts), cki.ToString());
      }
      opts.Dispose();
      service.CloseDropDown();
      return Parts;
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }
  }  
}
