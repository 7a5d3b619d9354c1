using System.ComponentModel.Design;
using System.Windows.Forms.Design.Behavior;

namespace System.Windows.Forms {
    /// <summary>
    /// The RibbonItemGroupDesigner provides the design functionality for 
    /// a <see cref="RibbonItemGroup"/> within the designer host.
    /// </summary>  
    internal class RibbonItemGroupDesigner : RibbonElementWithItemCollectionDesigner {

        /// <summary>
        /// Gets the Ribbon that owns the item group
        /// </summary>
        public override Ribbon Ribbon {
            // Null when the component is not a RibbonItemGroup, so callers must handle a missing
            // owner.
            get {
                if (Component is RibbonItemGroup) {
                    return ((RibbonItemGroup)Component).Owner;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the ribbon item collection
        /// </summary>
        public override RibbonItemCollection Collection {
            // Null for any other component type; otherwise the group's Items collection.
            get {

                if (Component is RibbonItemGroup) {
                    return ((RibbonItemGroup)Component).Items;
                }

                return null;
            }
        }
    }
}
