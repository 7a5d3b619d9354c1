/*
 * Wraps a DevExpress ribbon in a WinForms UserControl that is registered for COM, so a host can
 * drive it by name and receive its events. The host reads item, page and group names as delimited
 * strings, and enables, hides or selects entries by name. It receives ItemClicked with an item
 * name and SelectedPageChanging with the names of the old and new pages; during that callback it
 * can call setSelectedPageChangingAllowed(false) to cancel the change. Click handlers are attached
 * to every button at construction, and are attached again to the Start page groups after PriviFen
 * changes the ribbon. WndProc and ValidationHandler raise Enter, Leave and validation events from
 * window messages and child-control events.
 */
using System;
using System.Windows.Forms;
using Mibelix.Banco.Controls.Helpers;
using System.Runtime.InteropServices;
using DevExpress.XtraBars;
using Microsoft.VisualBasic;
using System.ComponentModel;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.Utils;
using System.Drawing;

namespace Mibelix.Banco.Controls.Controls
{
    [
        Guid("6801749E-8023-4147-97AF-3A05FABECAEC"),
        ComSourceInterfaces("Mibelix.Banco.Controls.Controls.__InteropUserControlRibbon"),
        ClassInterface(ClassInterfaceType.None),
        ComClass(UCRibbon.ClassId, UCRibbon.InterfaceId, UCRibbon.EventsId)
    ]
    public partial class UCRibbon : UserControl, _InteropUserControlRibbon
    {
        /// <summary>
        /// Holds the same value as the Guid attribute; the three ids together feed the ComClass
        /// attribute.
        /// </summary>
        public const string ClassId = "6801749E-8023-4147-97AF-3A05FABECAEC";
        public const string InterfaceId = "E7726B19-E532-499E-8F14-9C0248AFF76D";
        public const string EventsId = "6211049E-CF2F-4BD1-9610-419210B9505B";

        // ************ Start of ConnectionPoint implementation **************
        public event RibbonItemClickEventHandler ItemClicked;
        /// <summary>
        /// Receives the item's Name, which for items in the Start page groups has been replaced by
        /// their caption (see addFavEventHandler).
        /// </summary>
        public delegate void RibbonItemClickEventHandler(string item);
        public event RibbonSelectedPageChangingEventHandler SelectedPageChanging;
        /// <summary>
        /// Receives the Name of the page currently selected and the Name of the page being switched
        /// to.
        /// </summary>
        public delegate void RibbonSelectedPageChangingEventHandler(string pageFrom, string pageTo);
        // ************ End of ConnectionPoint implementation **************

        private int _SelectedPageChangingEventCounter = 0;
        /// <summary>
        /// Reset to true before each forwarded SelectedPageChanging; if it is false when the host's
        /// handler returns, the page change is cancelled.
        /// </summary>
        private bool _SelectedPageChangingAllowed = true;
        // ************ Start of ConnectionPoint implementation **************

        // Visible property
        public new bool Visible
        {
            // Passes straight through to the base Visible; declared with new so the member belongs
            // to this class.
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        // Enabled property
        public new bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        // color properties
        public int ForegroundColor
        {
            // Converts between System.Drawing.Color and an OLE color integer through
            // ActiveXControlHelpers, in both directions.
            get { return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor); }
            set { base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }
        // color properties
        public int BackgroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor); }
            set { base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }
        public override System.Drawing.Image BackgroundImage
        {
            // Always reports no image, whatever was assigned before.
            get { return null; }
            set
            {
                // A non-null image is discarded with a message box; assigning null is silently
                // accepted.
                if (!(null == value))
                {
                    MessageBox.Show("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", "Information");
                }
            }
        }

        // ************ End of ConnectionPoint implementation **************

        private void InteropUserControl_Click(object sender, System.EventArgs e)
        {
        }

        private void InteropUserControl_DblClick(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// After the base repaint, PriviFen.Refresh works on the ribbon and the Start page click
        /// wiring is redone, so any button now linked there reports clicks.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            Classes.PriviFen.Refresh(rb);
            addFavEventHandler();
        }

        public void AddAuto(string Text)
        {
            try
            {

                // Passes the large image list so that PriviFen can pick an icon for the added
                // entry; the click wiring is then redone for the Start page groups.
                Classes.PriviFen.AddAuto(rb, Text, ilstRibbonLarge);
                addFavEventHandler();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Ribbon.AddAuto");
            }
        }

        /// <summary>
        /// Lets PriviFen apply stored settings to the ribbon, then rewires the Start page groups;
        /// any failure is shown to the user instead of being thrown to the host.
        /// </summary>
        public void LoadSettings()
        {
            try
            {
                Classes.PriviFen.LoadSettings(rb);
                addFavEventHandler();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Ribbon.AddAuto");
            }
        }

        /// <summary>
        /// Hands focus handling to ActiveXControlHelpers; any exception it throws is swallowed.
        /// </summary>
        private void InteropUserControl_LostFocus(object sender, System.EventArgs e)
        {
            try
            {
                ActiveXControlHelpers.HandleFocus(this);
            }
            catch
            {
            }
        }

        // Windows.Forms InteropUserControl "Control Template"
        public UCRibbon()
        {
            // Any failure during construction, including failures in InitializeComponent, is shown
            // in a message box, and the partly built control is returned.
            try
            {
                // --------- UnhandledException -----------
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(DoThreadException);
                try
                {
                    // This call throws once a window has already been created on the thread, so
                    // the empty catch lets construction continue in that case.
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                }
                catch
                {
                }
                // Both handlers are registered each time an instance is constructed.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DoUnhandledException);
                //------------------------------------------

                // set fonts
                Classes.PriviFen.SetFont();
                // PriviFen.SetFont runs before this call, so it takes effect before any designer
                // control is created.
                InitializeComponent();
                this.DoubleClick += new System.EventHandler(this.InteropUserControl_DblClick);
                this.Click += new System.EventHandler(this.InteropUserControl_Click);
                this.LostFocus += new System.EventHandler(this.InteropUserControl_LostFocus);
                // This needs to be done because of recursive validation issue in VBA
                this.ControlAdded += new ControlEventHandler(InteropUserControl_ControlAdded);
                // Creation is triggered here, before init fills the image lists and attaches the
                // click handlers.
                this.OnCreateControl();
                init();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Ribbon_Konstruktor");
            }
        }
        // This catches the G6 activation bug
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            try
            {
                // Raises Enter when the window receives keyboard focus directly.
                if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
                {
                    this.OnEnter(System.EventArgs.Empty);
                }
                else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY && ((int)m.WParam == ActiveXControlHelpers.WM_LBUTTONDOWN || (int)m.WParam == ActiveXControlHelpers.WM_RBUTTONDOWN))
                {
                    // A left or right click on a child window raises Enter, but only if focus is
                    // not already inside this control.
                    if (!(this.ContainsFocus))
                    {
                        this.OnEnter(System.EventArgs.Empty);
                    }
                }
                else if (m.Msg == 2 && !this.IsDisposed && !this.Disposing)
                {
                    // Message 2 is WM_DESTROY; the control disposes itself before the base window
                    // procedure sees the message.
                    this.Dispose();
                }

                // Any exception, including one from the base window procedure, is swallowed so
                // that it never reaches the host's message loop.
                base.WndProc(ref m);
            }
            catch
            {
            }
        }

        // This ensures that the UserControl doesn't do it's own internal, premature validation processing
        private void InteropUserControl_ControlAdded(object sender, ControlEventArgs e)
        {
            try
            {
                // Attaches ValidationHandler to the newly added child through
                // ActiveXControlHelpers, so that events on each child can run the leave and
                // validation sequence below.
                ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
            }
            catch
            {
            }
        }
        // This ensures that the UserControl doesn't do it's own internal, premature validation processing
        internal void ValidationHandler(object sender, System.EventArgs e)
        {
            // Runs only when focus has left the whole control: it raises Leave, and then, if
            // CausesValidation is set, raises Validating. A cancel returns focus to ActiveControl
            // (when there is one) and skips Validated.
            try
            {
                // G6 Kill focus / lost focus 
                if ((this.ContainsFocus))
                    return;
                this.OnLeave(e);

                if (this.CausesValidation)
                {
                    System.ComponentModel.CancelEventArgs validationEventArgs = new System.ComponentModel.CancelEventArgs();
                    this.OnValidating(validationEventArgs);
                    if (validationEventArgs.Cancel && (this.ActiveControl != null))
                        this.ActiveControl.Focus();
                    else
                    {
                        this.OnValidated(e);
                    }
                }
            }
            catch
            {
            }
        }

        public string getAvailableItems(string delimiter)
        {
            // Only BarButtonItem names are listed, so mnuRemove, mnuLeft and mnuRechts never
            // appear. Each name is followed by the delimiter, which gives for example
            // "Import;Drucken;...;SQL;" with a trailing delimiter. If an error occurs, the text
            // built so far is returned.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            try
            {
                foreach (BarItem item in rb.Items)
                {
                    if (item is BarButtonItem)
                    {
                        sb.Append(item.Name + delimiter);
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
            return sb.ToString();
        }

        public string getAvailablePages(string delimiter)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            try
            {
                // Lists page Names in ribbon order, for example
                // "rbPageStart|rbPageDatei|...|rbPageHilfe|" with a trailing delimiter.
                foreach (DevExpress.XtraBars.Ribbon.RibbonPage rbp in rb.Pages)
                {
                    sb.Append(rbp.Name + delimiter);
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
            return sb.ToString();
        }

        public string getAvailablePageGroups(string page, string delimiter)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            try
            {
                // An unknown page name yields an empty string, because findPage returns null.
                DevExpress.XtraBars.Ribbon.RibbonPage p = findPage(page);
                if (!(null == p))
                {
                    foreach (DevExpress.XtraBars.Ribbon.RibbonPageGroup group in p.Groups)
                    {
                        sb.Append(group.Name + delimiter);
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively; an unknown name is ignored silently.
        /// </summary>
        public void disableItem(string item)
        {
            try
            {
                BarButtonItem bbi = findItem(item);
                if (!(null == bbi))
                {
                    bbi.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        public void enableItem(string item)
        {
            try
            {
                BarButtonItem bbi = findItem(item);
                if (!(null == bbi))
                {
                    bbi.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        public void setVisibleItem(string item, bool value)
        {
            try
            {
                BarButtonItem bbi = findItem(item);
                if (!(null == bbi))
                {
                    // true maps to Always and false to Never, so the item is either always shown
                    // or hidden entirely.
                    bbi.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        public void setVisiblePage(string page, bool value)
        {
            try
            {
                DevExpress.XtraBars.Ribbon.RibbonPage p = findPage(page);
                if (!(null == p))
                {
                    p.Visible = value;
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        public void setVisiblePageGroup(string page, string group, bool value)
        {
            try
            {
                // If the page name is unknown, findGroup reports the error itself and returns
                // null, so nothing changes.
                DevExpress.XtraBars.Ribbon.RibbonPageGroup grp = findGroup(page, group);
                if (!(null == grp))
                {
                    grp.Visible = value;
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        public void selectPage(string page)
        {
            try
            {
                // The result of the lookup, null included, is assigned to SelectedPage without a
                // check.
                rb.SelectedPage = findPage(page);
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        /// <summary>
        /// Intended to be called by the host from inside its SelectedPageChanging handler, because
        /// the flag is reset to true just before that handler runs.
        /// </summary>
        public void setSelectedPageChangingAllowed(bool value)
        {
            _SelectedPageChangingAllowed = value;
        }

        private void init()
        {
            try
            {
                // Runs once from the constructor: it fills the image lists, then attaches
                // item_ItemClick to every BarButtonItem in rb.Items.
                Classes.PriviFen.fillImageLists(ilstRibbonSmall, ilstRibbonLarge);
                addEventHandler();
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        private void addEventHandler()
        {
            // Unlike addFavEventHandler, this does not remove an existing handler first, so each
            // extra call would attach item_ItemClick once more.
            foreach (var item in rb.Items)
            {
                if (item is BarButtonItem)
                {
                    ((BarButtonItem)item).ItemClick += new ItemClickEventHandler(item_ItemClick);
                }
            }
        }

        private void addFavEventHandler()
        {

            // Groups are picked by position on the first page; in the designer layout, index 2 is
            // Favoriten, 0 is rbSystem and 1 is rbBasic.
            DevExpress.XtraBars.Ribbon.RibbonPageGroup favGrp = rb.Pages[0].Groups[2];

            try
            {
                foreach (object x in favGrp.ItemLinks)
                {
                    // A link that is not a BarButtonItemLink fails this cast, and the empty catch
                    // then skips the rest of that group.
                    DevExpress.XtraBars.BarButtonItemLink bbil = (DevExpress.XtraBars.BarButtonItemLink)x;
                    if (!(null == bbil))
                    {
                        DevExpress.XtraBars.BarButtonItem bbi = bbil.Item;
                        // Setting Name to the caption changes what ItemClicked reports and what
                        // findItem matches; for example, Uebersicht becomes "Übersicht".
                        bbi.Name = bbi.Caption;
                        // The handler is removed before it is added, so repeated calls leave
                        // exactly one subscription per item.
                        bbi.ItemClick -= new ItemClickEventHandler(item_ItemClick);
                        bbi.ItemClick += new ItemClickEventHandler(item_ItemClick);
                    }
                }
            }
            catch
            {
            }

            DevExpress.XtraBars.Ribbon.RibbonPageGroup startGrp = rb.Pages[0].Groups[0];

            try
            {
                foreach (object x in startGrp.ItemLinks)
                {
                    DevExpress.XtraBars.BarButtonItemLink bbil = (DevExpress.XtraBars.BarButtonItemLink)x;
                    if (!(null == bbil))
                    {
                        DevExpress.XtraBars.BarButtonItem bbi = bbil.Item;
                        bbi.Name = bbi.Caption;
                        bbi.ItemClick -= new ItemClickEventHandler(item_ItemClick);
                        bbi.ItemClick += new ItemClickEventHandler(item_ItemClick);
                    }
                }
            }
            catch
            {
            }

            DevExpress.XtraBars.Ribbon.RibbonPageGroup systemGrp = rb.Pages[0].Groups[1];

            try
            {
                foreach (object x in systemGrp.ItemLinks)
                {
                    DevExpress.XtraBars.BarButtonItemLink bbil = (DevExpress.XtraBars.BarButtonItemLink)x;
                    if (!(null == bbil))
                    {
                        DevExpress.XtraBars.BarButtonItem bbi = bbil.Item;
                        bbi.Name = bbi.Caption;
                        bbi.ItemClick -= new ItemClickEventHandler(item_ItemClick);
                        bbi.ItemClick += new ItemClickEventHandler(item_ItemClick);
                    }
                }
            }
            catch
            {
            }
        }

        private DevExpress.XtraBars.Ribbon.RibbonPage findPage(string name)
        {
            try
            {
                // Returns the first page whose Name matches exactly, or null.
                foreach (DevExpress.XtraBars.Ribbon.RibbonPage p in rb.Pages)
                {
                    if (p.Name.Equals(name))
                    {
                        return p;
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
            return null;
        }

        private DevExpress.XtraBars.BarButtonItem findItem(string name)
        {
            try
            {
                // Considers BarButtonItems only and returns the first one whose Name matches
                // exactly.
                foreach (BarItem item in rb.Items)
                {
                    if (item is BarButtonItem)
                    {
                        if (item.Name.Equals(name))
                        {
                            return (BarButtonItem)item;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
            return null;
        }

        private DevExpress.XtraBars.Ribbon.RibbonPageGroup findGroup(string page, string name)
        {
            try
            {
                // For an unknown page, findPage returns null and reading Groups throws; the catch
                // passes that exception to ErrorHandler and null is returned.
                foreach (DevExpress.XtraBars.Ribbon.RibbonPageGroup g in findPage(page).Groups)
                {
                    if (g.Name.Equals(name))
                    {
                        return g;
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
            return null;
        }

        private void item_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The customization button is handled inside the control and is never forwarded to
                // the host.
                if (e.Item.Name == "Anpassen")
                {
                    AnpassenClick();
                    return;
                }

                if (!(null == ItemClicked))
                {
                    String itemvar = e.Item.Name;
                    // Because Ende's caption is "Beenden", the caption renaming would report
                    // "Beenden"; this maps it back to the designer name "Ende".
                    if (itemvar == "Beenden") itemvar = "Ende";

                    System.Threading.ParameterizedThreadStart starter = new System.Threading.ParameterizedThreadStart(fireItemClicked);
                    System.Threading.Thread thread = new System.Threading.Thread(starter);

                    // The thread is neither joined nor tracked, so the click handler returns
                    // before the host sees the event.
                    thread.Start(itemvar);
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }

        }

        // Methodenaufruf innerhalb Thread wegen Fehler "Das Ereignis verwendet einen nicht unterstützen Parametertyp"
        private void fireItemClicked(Object parameter)
        {
            try
            {
                // On the worker thread this is true once the control's handle exists, so the
                // host's event runs later on the UI thread through BeginInvoke.
                if (this.InvokeRequired)
                {
                    System.Windows.Forms.MethodInvoker _fireItemClicked = new System.Windows.Forms.MethodInvoker(() => { this.ItemClicked(parameter.ToString()); });
                    this.BeginInvoke(_fireItemClicked);
                }
                else
                {
                    ItemClicked(parameter.ToString());
                }

            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        private void rb_SelectedPageChanging(object sender, DevExpress.XtraBars.Ribbon.RibbonPageChangingEventArgs e)
        {
            try
            {
                if (!(null == SelectedPageChanging))
                {
                    // Only events with an even count are forwarded: with counter 0 the event is
                    // sent, with 1 it is skipped, with 2 it is sent again. The counter advances
                    // only while the host is subscribed.
                    if (_SelectedPageChangingEventCounter % 2 == 0)
                    {
                        _SelectedPageChangingAllowed = true;
                        // The host may veto the change during this call; a veto cancels the
                        // ribbon's page switch.
                        SelectedPageChanging(rb.SelectedPage.Name, e.Page.Name);

                        if (!_SelectedPageChangingAllowed)
                        {
                            e.Cancel = true;
                        }
                    }
                    _SelectedPageChangingEventCounter++;
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex);
            }
        }

        private void rb_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The ribbon is placed at (0,0) in this control, so the point relative to this
                // control matches the ribbon's own coordinates.
                RibbonHitInfo hi = rb.CalcHitInfo(this.PointToClient(Control.MousePosition));
                if (hi.HitTest == RibbonHitTest.ItemLink)
                {
                    if (hi.Item is BarButtonItemLink)
                    {
                        BarButtonItemLink bbil = (BarButtonItemLink)hi.Item;
                        Rectangle r = bbil.Bounds;
                        // Draws a gray frame, shifted one pixel left, straight onto the ribbon
                        // window; it is not stored, so the next repaint removes it.
                        r.Offset(-1, 0);
                        Graphics g = Graphics.FromHwnd(rb.Handle);
                        g.DrawRectangle(Pens.Gray, r);
                        g.Dispose();
                    }
                }

            }
            catch
            {
            }
        }

        private void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            try
            {
                if (!(null == e.SelectedControl))
                {
                    RibbonHitInfo hi = rb.CalcHitInfo(this.PointToClient(Control.MousePosition));
                    if (!(null == hi))
                    {
                        if (hi.HitTest == RibbonHitTest.ItemLink)
                        {
                            // Only enabled button links get a tooltip; disabled items and other
                            // hit areas leave e.Info unset.
                            if ((hi.Item is BarButtonItemLink) && (hi.Item.Enabled))
                            {
                                ToolTipControlInfo ti = new ToolTipControlInfo();
                                ti.Object = hi;
                                ti.SuperTip = hi.Item.GetSuperTip();
                                ti.ToolTipLocation = ToolTipLocation.Fixed;
                                // Places the tooltip 25 pixels below the item's bottom edge. For
                                // example, bounds with top 10 and height 60 give y = 95 in control
                                // coordinates, which is then converted to screen coordinates.
                                ti.ToolTipPosition = this.PointToScreen(new Point(hi.Item.Bounds.Left, hi.Item.Bounds.Top + hi.Item.Bounds.Height + 25));
                                ti.ToolTipType = ToolTipType.SuperTip;
                                e.Info = ti;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void AnpassenClick()
        {
            try
            {

                // Only a positive dialog result applies changes: the ribbon is refreshed first, so
                // that rewiring sees the new links, and then the image lists are refilled.
                Customization.frmCustom dlg = new Customization.frmCustom();
                dlg.ShowDialog();
                if (dlg.Result)
                {
                    Classes.PriviFen.Refresh(rb);
                    addFavEventHandler();
                    Classes.PriviFen.fillImageLists(ilstRibbonSmall, ilstRibbonLarge);
                }
            }
            catch
            {
            }
        }

        private void rb_DoubleClick(object sender, EventArgs e)
        {
            // Takes the minimized state from PriviFen.IsMinimized instead of toggling it locally.
            rb.Minimized = Classes.PriviFen.IsMinimized;
        }

        private static void DoThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
        {
            // Shows any exception raised on a UI thread in a message box titled "PriviFen".
            System.Windows.Forms.MessageBox.Show("Fehler:\n" + t.Exception, "PriviFen");
        }

        private static void DoUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Exception objects that are not of type Exception are ignored without a message.
            if (e.ExceptionObject is Exception)
            {
                System.Windows.Forms.MessageBox.Show("Fehler:\n" + (Exception)e.ExceptionObject, "PriviFen");
            }
        }

        [ComRegisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
        private static void Register(Type t)
        {
            // Runs when the assembly is registered for COM, and hands the type to ComRegistration.
            ComRegistration.RegisterControl(t);
        }
        [ComUnregisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
        private static void Unregister(Type t)
        {
            // The counterpart of Register, called when the assembly is unregistered for COM.
            ComRegistration.UnregisterControl(t);
        }
    }

}
