/*
 * Ribbon item with a drop-down button: its bounds, its pressed, selected and visible states, and
 * the items it drops down.
 */
namespace System.Windows.Forms
{
    using System.Drawing;

    internal interface IDropDownRibbonItem
    {
        Rectangle DropDownButtonBounds { get; }
        bool DropDownButtonPressed { get; }
        bool DropDownButtonSelected { get; }
        bool DropDownButtonVisible { get; }

        RibbonItemCollection DropDownItems { get; }
    }
}
