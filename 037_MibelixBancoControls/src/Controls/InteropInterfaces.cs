/*
 * Declares the COM contracts for a ribbon control and a toolstrip control. Two interfaces list the
 * properties and methods a COM caller can use on each control, and two dispatch-only interfaces
 * declare the callbacks named ItemClicked and SelectedPageChanging. No implementation is shown;
 * the fixed GUIDs and DispIds make up the identity COM clients bind to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;

namespace Mibelix.Banco.Controls.Controls
{
    /// <summary>
    /// The GUID is the interface's COM identity. Changing it leaves registered clients unable to
    /// find the interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("E7726B19-E532-499E-8F14-9C0248AFF76D")]
    public interface _InteropUserControlRibbon
    {
        /// <summary>
        /// DispIds 1 to 6 match those on the toolstrip interface, so both interfaces expose the
        /// same dispatch numbers for their shared members.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        bool Visible { get; set; }

        [System.Runtime.InteropServices.DispId(2)]
        bool Enabled { get; set; }

        [System.Runtime.InteropServices.DispId(3)]
        int ForegroundColor { get; set; }

        [System.Runtime.InteropServices.DispId(4)]
        int BackgroundColor { get; set; }

        [System.Runtime.InteropServices.DispId(5)]
        System.Drawing.Image BackgroundImage { get; set; }

        [System.Runtime.InteropServices.DispId(6)]
        void Refresh();

        /// <summary>
        /// Members from here on have no DispId, so their dispatch numbers are assigned
        /// automatically. This interface has the default dual type, so inserting or reordering
        /// members shifts vtable slots for early-bound clients.
        /// </summary>
        void AddAuto(string Text);
        void LoadSettings();
        string getAvailableItems(string delimiter);
        string getAvailablePages(string delimiter);
        string getAvailablePageGroups(string page, string delimiter);


        void disableItem(string item);
        void enableItem(string item);

        void setVisibleItem(string item, bool value);
        void setVisiblePage(string item, bool value);
        void setVisiblePageGroup(string page, string group, bool value);

        void selectPage(string page);
        void setSelectedPageChangingAllowed(bool value);
    }


    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("139AAF1E-1FD8-4930-B985-789C8026CAA6")]
    public interface _InteropUserControlToolStrip
    {
        [System.Runtime.InteropServices.DispId(1)]
        bool Visible { get; set; }

        [System.Runtime.InteropServices.DispId(2)]
        bool Enabled { get; set; }

        [System.Runtime.InteropServices.DispId(3)]
        int ForegroundColor { get; set; }

        [System.Runtime.InteropServices.DispId(4)]
        int BackgroundColor { get; set; }

        [System.Runtime.InteropServices.DispId(5)]
        System.Drawing.Image BackgroundImage { get; set; }

        [System.Runtime.InteropServices.DispId(6)]
        void Refresh();

        [System.Runtime.InteropServices.DispId(7)]
        string LastItemClicked { get; set; }

        /// <summary>
        /// Declared as int, so any handle stored here is limited to 32 bits.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        int Hwnd { get; set; }

        string getAvailableItems(string delimiter);

        void disableItem(string item);
        void enableItem(string item);

        void setVisibleItem(string item, bool value);
        void setText(string item, string text);
        void setValue(string item, int value);
    }


    /// <summary>
    /// InterfaceIsIDispatch means callers reach these members only through IDispatch by DispId, not
    /// by vtable slot. The DispIds therefore must stay stable.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("6211049E-CF2F-4BD1-9610-419210B9505B")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface __InteropUserControlRibbon
    {
        [System.Runtime.InteropServices.DispId(1)]
        void ItemClicked(string item);

        /// <summary>
        /// Passes the names of both the current page and the target page.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        void SelectedPageChanging(string pageFrom, string pageTo);
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("EF102F7A-6660-4972-9678-6D3DE9D571F2")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface __InteropUserControlToolStrip
    {
        /// <summary>
        /// Unlike the ribbon callback, this one carries no item name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        void ItemClicked();
    }
}
