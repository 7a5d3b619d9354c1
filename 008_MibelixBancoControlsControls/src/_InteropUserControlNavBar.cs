/*
 * Declares the COM surface of a navigation bar control: a contract interface that hosts call by
 * fixed DispId, and a separate event interface that hosts implement to be notified. Headers and
 * items are added with a key string through AddHeader and AddText, and later calls such as
 * HeaderText, ItemText, SelectItem and ItemVisible refer to them by that same key.
 */
using System;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

using DevExpress.XtraNavBar;

namespace Mibelix.Banco.Controls.Controls
{
    /// <summary>
    /// Contract Interface
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("2AEAAB7F-7765-4C7F-860B-1CDB39EE8021")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface _InteropUserControlNavBar
    {
        /// <summary>
        /// DispIds 1 to 15 are the numbers that late-bound callers bind to, so renumbering or
        /// reusing one breaks hosts that are already compiled, and each new member needs an unused
        /// number.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        bool Visible { get; set; }

        [System.Runtime.InteropServices.DispId(2)]
        bool Enabled { get; set; }

        /// <summary>
        /// Colors cross the COM boundary as plain integers, not as Color values.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        int ForegroundColor { get; set; }

        [System.Runtime.InteropServices.DispId(4)]
        int BackgroundColor { get; set; }

        [System.Runtime.InteropServices.DispId(5)]
        System.Drawing.Image BackgroundImage { get; set; }

        [System.Runtime.InteropServices.DispId(6)]
        void Refresh();

        /// <summary>
        /// The image is passed here as a string, unlike BackgroundImage, which takes an Image
        /// object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        void AddHeader(string key, string text, string image, bool bold);

        [System.Runtime.InteropServices.DispId(8)]
        void AddText(string key, string text, bool enabled);

        [System.Runtime.InteropServices.DispId(9)]
        void Clear();

        [System.Runtime.InteropServices.DispId(10)]
        void HeaderText(string key, string text, bool bold);

        [System.Runtime.InteropServices.DispId(11)]
        void ItemText(string key, string text, bool bold);

        [System.Runtime.InteropServices.DispId(12)]
        Int32 FontSize { get; set; }

        [System.Runtime.InteropServices.DispId(13)]
        void SelectItem(string key);

        [System.Runtime.InteropServices.DispId(14)]
        void ItemVisible(string key, Boolean visible);

        [System.Runtime.InteropServices.DispId(15)]
        bool OnlyOneGroupOpen { get; set; }
    }

    /// <summary>
    /// Event interface: hosts receive ItemClicked through IDispatch, matched by its DispId.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("5488B119-876E-44AD-93FB-362D47CA1CA8")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface __InteropUserControlNavBar
    {
        /// <summary>
        /// This DispId 1 is separate from the contract's DispId 1, because each interface numbers
        /// its own members.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        void ItemClicked(string item);
    }
}
