/*
 * Ribbon container exposing its selectable items and its content area bounds.
 */
namespace System.Windows.Forms
{
    using System.Collections.Generic;
    using System.Drawing;

    internal interface IContainsSelectableRibbonItems
    {
        Rectangle GetContentBounds();
        IEnumerable<RibbonItem> GetItems();
    }
}
