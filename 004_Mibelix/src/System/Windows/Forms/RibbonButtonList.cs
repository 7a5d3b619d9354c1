/*
 * Designer helpers that tell the shared item-collection designer which Ribbon owns the edited
 * element and which item list to edit: a button list's Buttons or a button's DropDownItems.
 */
namespace System.Windows.Forms
{
    class RibbonButtonListDesigner : RibbonElementWithItemCollectionDesigner
    {
        public override Ribbon Ribbon
        {
            get
            {
                // Returns null when the designed component is of another type, or when its Owner
                // is not a Ribbon.
                if (this.Component is RibbonButtonList)
                    return (this.Component as RibbonButtonList).Owner as Ribbon;
                return null;
            }
        }

        public override RibbonItemCollection Collection
        {
            get
            {
                if (this.Component is RibbonButtonList)
                    return (this.Component as RibbonButtonList).Buttons;
                return null;
            }
        }
    }

    class RibbonButtonDesigner : RibbonElementWithItemCollectionDesigner
    {
        public override Ribbon Ribbon
        {
            get
            {
                if (this.Component is RibbonButton)
                    return (this.Component as RibbonButton).Owner as Ribbon;
                return null;
            }
        }

        public override RibbonItemCollection Collection
        {
            get
            {
                if (this.Component is RibbonButton)
                    return (this.Component as RibbonButton).DropDownItems;
                return null;
            }
        }

        protected override void AddButton(object sender, System.EventArgs e)
        {
            // Only defers to the base designer, so adding an item works the same as in the other
            // collection designers.
            base.AddButton(sender, e);
        }
    }
}
