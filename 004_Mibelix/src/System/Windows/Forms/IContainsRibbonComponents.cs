/*
 * For ribbon parts that can enumerate all their child components.
 */
namespace System.Windows.Forms
{
    using System.Collections.Generic;
    using System.ComponentModel;

    internal interface IContainsRibbonComponents
    {
        IEnumerable<Component> GetAllChildComponents();
    }
}
