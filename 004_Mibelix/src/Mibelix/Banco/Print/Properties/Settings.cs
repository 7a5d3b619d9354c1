/*
 * Typed, per-user settings stored by ApplicationSettingsBase: each property reads and writes its
 * value under its own name, and the default string is converted to the property's type when no
 * stored value exists.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Mibelix.Banco.Print.Properties
{
    /// <summary>
    /// User settings of the preview window: place, size, splitter, window state and zoom (-1 is
    /// automatic zoom). UpgradeRequired ("true"/"false") takes over the settings of an earlier
    /// version once.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single shared instance so it can be used from several threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("50, 50")]
        public Point PreviewLocation
        {
            get { return (Point)this["PreviewLocation"]; }
            set { this["PreviewLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1024, 768")]
        public Size PreviewSize
        {
            get { return (Size)this["PreviewSize"]; }
            set { this["PreviewSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public int PreviewSplitterDistance
        {
            get { return (int)this["PreviewSplitterDistance"]; }
            set { this["PreviewSplitterDistance"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Maximized")]
        public FormWindowState PreviewWindowState
        {
            get { return (FormWindowState)this["PreviewWindowState"]; }
            set { this["PreviewWindowState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public int PreviewZoom
        {
            get { return (int)this["PreviewZoom"]; }
            set { this["PreviewZoom"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("true")]
        public string UpgradeRequired
        {
            get { return (string)this["UpgradeRequired"]; }
            set { this["UpgradeRequired"] = value; }
        }
    }
}
