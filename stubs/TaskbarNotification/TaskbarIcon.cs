// Stand-in for the Hardcodet WPF tray icon (TaskbarIcon) that the Reminder (036) places in its
// window. Only the members the Reminder uses: TrayToolTip, the inherited ContextMenu and
// ShowBalloonTip. The icon itself is a WinForms NotifyIcon with a blank placeholder icon; the
// tool tip opens in a popup while the mouse is over the icon, the context menu on a right click.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Threading;
using Forms = System.Windows.Forms;

[assembly: XmlnsDefinition("http://www.hardcodet.net/taskbar", "Hardcodet.Wpf.TaskbarNotification")]

namespace Hardcodet.Wpf.TaskbarNotification
{
    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }

    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        private readonly Forms.NotifyIcon mIcon = new Forms.NotifyIcon();
        private readonly Popup mPopup = new Popup { Placement = PlacementMode.Mouse, AllowsTransparency = true };
        private readonly DispatcherTimer mPopupTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };

        public TaskbarIcon()
        {
            Visibility = Visibility.Collapsed;
            mIcon.Icon = System.Drawing.SystemIcons.Application;
            mIcon.Visible = true;
            mIcon.MouseMove += (s, e) => ShowTrayToolTip();
            mIcon.MouseUp += (s, e) =>
            {
                if (e.Button == Forms.MouseButtons.Right && ContextMenu != null)
                {
                    mPopup.IsOpen = false;
                    ContextMenu.Placement = PlacementMode.MousePoint;
                    ContextMenu.IsOpen = true;
                }
            };
            mPopupTimer.Tick += (s, e) => { mPopupTimer.Stop(); mPopup.IsOpen = false; };
            Dispatcher.ShutdownStarted += (s, e) => Dispose();
        }

        /// <summary>element shown as tool tip while the mouse is over the icon</summary>
        public UIElement TrayToolTip
        {
            get { return mPopup.Child; }
            set { mPopup.Child = value; }
        }

        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            mIcon.ShowBalloonTip(5000, title, message, (Forms.ToolTipIcon)symbol);
        }

        private void ShowTrayToolTip()
        {
            if (mPopup.Child == null || (ContextMenu != null && ContextMenu.IsOpen)) return;
            mPopup.IsOpen = true;
            mPopupTimer.Stop();
            mPopupTimer.Start();
        }

        public void Dispose()
        {
            mPopupTimer.Stop();
            mPopup.IsOpen = false;
            mIcon.Dispose();
        }
    }
}
