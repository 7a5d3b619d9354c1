/*
 * Wraps a DevExpress NavBarControl in a WinForms UserControl exposed to COM, so a host can fill it
 * with groups and entries and learn which entry key the user picks. The host calls Clear, then
 * AddHeader for each group followed by AddText for that group's entries, because AddText appends
 * to the group most recently created. HeaderText, ItemText, ItemVisible and SelectItem later find
 * groups or entries by key. Clicks on enabled entries and automatic selection when a group opens
 * both end in fireItemClicked, which raises ItemClicked. The WndProc override and
 * ValidationHandler turn window messages and child events into Enter, Leave and validation events
 * for the host.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using Mibelix.Banco.Controls;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Mibelix.Banco.Controls.Helpers;



namespace Mibelix.Banco.Controls.Controls
{
	/// <summary>
	/// The three GUIDs given to ComClass are repeated below as ClassId, InterfaceId and EventsId
	/// and must stay equal to them.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), Guid("099B5846-3698-4285-B582-7BE9510CC3BA"), ComSourceInterfaces("Mibelix.Banco.Controls.Controls.__InteropUserControlNavBar"), Microsoft.VisualBasic.ComClass("099B5846-3698-4285-B582-7BE9510CC3BA", "2AEAAB7F-7765-4C7F-860B-1CDB39EE8021", "5488B119-876E-44AD-93FB-362D47CA1CA8")]
	public class EvtaLor : System.Windows.Forms.UserControl, _InteropUserControlNavBar
	{
      /// <summary>
      /// Raised with the Name of the clicked or auto-selected entry, which is the key passed to
      /// AddText.
      /// </summary>
      public event ItemClickEventHandler ItemClicked;

      public delegate void ItemClickEventHandler(string item);

      public const string ClassId = "099B5846-3698-4285-B582-7BE9510CC3BA";
		public const string InterfaceId = "2AEAAB7F-7765-4C7F-860B-1CDB39EE8021";
		public const string EventsId = "5488B119-876E-44AD-93FB-362D47CA1CA8";

      /// <summary>
      /// Group that AddText appends to. Each AddHeader call replaces it, so entries land in the
      /// latest group; it is null until the first AddHeader.
      /// </summary>
      private DevExpress.XtraNavBar.NavBarGroup mGroup = null;
      /// <summary>
      /// Last entry chosen through SelectItem; only that method reads or writes it.
      /// </summary>
      private DevExpress.XtraNavBar.NavBarItem mSelItem = null;
      /// <summary>
      /// Point size for every font built in AddHeader, AddText, HeaderText and ItemText. Changing
      /// it affects only groups and entries created or retitled afterwards.
      /// </summary>
      private int mFontSize = 10;
      /// <summary>
      /// Fill colour for selected or pressed links in navBar_CustomDrawLink; set through
      /// BackgroundColor.
      /// </summary>
      private Color mBackColor = Color.DarkOrange;
      /// <summary>
      /// Pressed text colour given to entries in AddText; set through ForegroundColor, so it
      /// reaches only entries added after the change.
      /// </summary>
      private Color mForeColor = Color.Black;

      /// <summary>
      /// When true, SelectItem and navBar_GroupExpanded collapse every group other than the target,
      /// except groups keyed "demo" or "banco8".
      /// </summary>
      private bool mOnlyOneGroupOpen = false;

      //Required by the Windows Form Designer
      private System.ComponentModel.IContainer components;

      private System.Windows.Forms.ImageList ilSmall;
      private System.Windows.Forms.ImageList ilLarge;
      private DevExpress.XtraNavBar.NavBarControl navBar;
      private DevExpress.XtraNavBar.NavBarItem navBarItem1;
      private DevExpress.XtraNavBar.NavBarItem navBarItem4;
      private DevExpress.XtraNavBar.NavBarGroup navBarGroup1;
      private DevExpress.XtraNavBar.NavBarItem navBarItem2;

      /// <summary>
      /// Called when the assembly is registered for COM; it passes this control's type to the
      /// shared helper.
      /// </summary>
      [ComRegisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
      private static void Register(Type t)
      {
         Mibelix.Banco.Controls.Helpers.ComRegistration.RegisterControl(t);
      }

      [EditorBrowsable(EditorBrowsableState.Never), ComUnregisterFunction]
      private static void Unregister(Type t)
      {
         Mibelix.Banco.Controls.Helpers.ComRegistration.UnregisterControl(t);
      }

      private void InteropUserControl_Click(object sender, System.EventArgs e)
      {

      }
      private void InteropUserControl_DblClick(object sender, System.EventArgs e)
      {

      }
      public new bool Visible
      {
         get
         {
            return base.Visible;
         }
         set
         {
            base.Visible = value;
         }
      }
      public new bool Enabled
      {
         get
         {
            return base.Enabled;
         }
         set
         {
            base.Enabled = value;
         }
      }
      /// <summary>
      /// Colours cross the COM boundary as OLE colour integers. The getter converts the control's
      /// ForeColor, while the setter stores into mForeColor, which AddText reads.
      /// </summary>
      public int ForegroundColor
      {
         get
         {
            return (Mibelix.Banco.Controls.Helpers.ActiveXControlHelpers.GetOleColorFromColor(this.ForeColor));
         }
         set
         {
            this.mForeColor = Mibelix.Banco.Controls.Helpers.ActiveXControlHelpers.GetColorFromOleColor(value);
         }
      }
      /// <summary>
      /// The setter stores into mBackColor, the highlight fill for selected links; the getter
      /// reports the control's BackColor.
      /// </summary>
      public int BackgroundColor
      {
         get
         {
            return (Mibelix.Banco.Controls.Helpers.ActiveXControlHelpers.GetOleColorFromColor(this.BackColor));
         }
         set
         {
            this.mBackColor = Mibelix.Banco.Controls.Helpers.ActiveXControlHelpers.GetColorFromOleColor(value);
         }
      }

      /// <summary>
      /// No image is ever stored. A non-null value only shows an information box, and the getter
      /// always returns null.
      /// </summary>
      public override System.Drawing.Image BackgroundImage
      {
         set
         {
            if (null != value)
            {
               System.Windows.Forms.MessageBox.Show("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", "Information");
            }
         }
         get
         {
            return (null);
         }
      }

      public int FontSize
      {
         get
         {
            return (mFontSize);
         }
         set
         {
            mFontSize = value;
         }
      }

      public bool OnlyOneGroupOpen
      {
         get
         {
            return (mOnlyOneGroupOpen);
         }
         set
         {
            mOnlyOneGroupOpen = value;
         }
      }

      public override void Refresh()
      {
         base.Refresh();
      }

      /// <summary>
      /// Detaches the click handler from each entry before emptying items and groups, so removed
      /// entries no longer route clicks to item_LinkClicked. This also removes the placeholder
      /// group and entries built in InitializeComponent.
      /// </summary>
      public void Clear()
      {
         foreach (DevExpress.XtraNavBar.NavBarItem item in navBar.Items)
         {
            item.LinkClicked -= new DevExpress.XtraNavBar.NavBarLinkEventHandler(item_LinkClicked);
         }
         navBar.Items.Clear();
         navBar.Groups.Clear();
      }

      /// <summary>
      /// Builds a small-icon group captioned text and named key, with an Arial font of mFontSize
      /// that is optionally bold, and makes it the target of later AddText calls. Groups keyed
      /// "demo" or "banco8" start expanded. Any exception is shown in a message box rather than
      /// thrown to the caller.
      /// </summary>
      public void AddHeader(string key, string text, string image, bool bold)
      {
         try
         {
            mGroup = new DevExpress.XtraNavBar.NavBarGroup(text);
            mGroup.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsText;
            mGroup.Appearance.Options.UseFont = true;
            mGroup.Name = key;
            if (bold)
            {
               System.Drawing.Font font = new Font("Arial", mFontSize, FontStyle.Bold);
               mGroup.Appearance.Font = font;
            }
            else
            {
               System.Drawing.Font font = new Font("Arial", mFontSize);
               mGroup.Appearance.Font = font;
            }
            // image is looked up by key in ilLarge. For example "Zahlung" gives index 1 from the
            // keys set in InitializeComponent, while an unknown key gives -1 and therefore no
            // image.
            int Index = ilLarge.Images.IndexOfKey(image);
            mGroup.LargeImageIndex = Index;
            if (key == "demo" || key == "banco8")
               mGroup.Expanded = true;
            navBar.Groups.Add(mGroup);
         }
         catch (Exception e)
         {
            System.Windows.Forms.MessageBox.Show(e.ToString(), "NavBar.AddHeader");
         }
      }

      /// <summary>
      /// Creates an entry named key and links it into mGroup, so AddHeader must be called first.
      /// Without it mGroup is null, the link step throws and the error goes to a message box.
      /// </summary>
      public void AddText(string key, string text, bool enabled)
      {
         try
         {
            DevExpress.XtraNavBar.NavBarItem item = navBar.Items.Add();
            item.Name = key;
            item.Caption = text;
            // Index 0 of ilSmall, the only image keyed there, marks every entry.
            item.SmallImageIndex = 0;
            item.Appearance.Options.UseFont = true;
            Font font = new Font("Arial", mFontSize);
            item.Appearance.Font = font;
            item.AppearancePressed.ForeColor = mForeColor;

            // Disabled entries are greyed and get no click handler. navBar_GroupExpanded also
            // checks for DarkGray to skip such entries, so this colour serves as the disabled
            // marker.
            if (!enabled)
            {
               item.Appearance.ForeColor = Color.DarkGray;
            }
            if (enabled)
               item.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(item_LinkClicked);

            mGroup.ItemLinks.Add(item);
         }
         catch (Exception e)
         {
            System.Windows.Forms.MessageBox.Show(e.ToString(), "NavBar.AddText");
         }
      }

      /// <summary>
      /// Retitles the first group whose Name equals key and rebuilds its font with the current
      /// mFontSize; an unknown key changes nothing.
      /// </summary>
      public void HeaderText(string key, string text, bool bold)
      {
         try
         {
            foreach (DevExpress.XtraNavBar.NavBarGroup group in navBar.Groups)
            {
               if (group.Name == key)
               {
                  group.Caption = text;
                  if (bold)
                  {
                     System.Drawing.Font font = new Font("Arial", mFontSize, FontStyle.Bold);
                     group.Appearance.Font = font;
                  }
                  else
                  {
                     System.Drawing.Font font = new Font("Arial", mFontSize);
                     group.Appearance.Font = font;
                  }
                  break;
               }
            }
         }
         catch (Exception e)
         {
            System.Windows.Forms.MessageBox.Show(e.ToString(), "NavBar.HeaderText");
         }
      }

      /// <summary>
      /// Same lookup as HeaderText, but over all entries instead of groups, matching the key given
      /// to AddText.
      /// </summary>
      public void ItemText(string key, string text, bool bold)
      {
         try
         {
            foreach (DevExpress.XtraNavBar.NavBarItem item in navBar.Items)
            {
               if (item.Name == key)
               {
                  item.Caption = text;
                  if (bold)
                  {
                     System.Drawing.Font font = new Font("Arial", mFontSize, FontStyle.Bold);
                     item.Appearance.Font = font;
                  }
                  else
                  {
                     System.Drawing.Font font = new Font("Arial", mFontSize);
                     item.Appearance.Font = font;
                  }
                  break;
               }
            }
         }
         catch (Exception e)
         {
            System.Windows.Forms.MessageBox.Show(e.ToString(), "NavBar.ItemText");
         }
      }

      /// <summary>
      /// Shows or hides the first entry named key; a key with no match is silently ignored.
      /// </summary>
      public void ItemVisible(string key, bool visible)
      {
         try
         {
            foreach (DevExpress.XtraNavBar.NavBarItem item in navBar.Items)
            {
               if (item.Name == key)
               {
                  item.Visible = visible;
                  break;
               }
            }
         }
         catch (Exception e)
         {
            System.Windows.Forms.MessageBox.Show(e.ToString(), "NavBar.ItemVisible");
         }
      }

      /// <summary>
      /// Selects the first link whose entry is named key and opens its group. SelectedLink is set
      /// before the group is expanded, so if navBar_GroupExpanded runs, it finds the selected link
      /// there and neither picks the first entry nor raises ItemClicked. SelectItem itself raises
      /// no ItemClicked.
      /// </summary>
      public void SelectItem(string key)
      {
         try
         {
            foreach (DevExpress.XtraNavBar.NavBarGroup group in navBar.Groups)
            {
               foreach (DevExpress.XtraNavBar.NavBarItemLink link in group.ItemLinks)
               {
                  DevExpress.XtraNavBar.NavBarItem item = link.Item;
                  if (item.Name == key)
                  {
                     mSelItem = item;
                     navBar.SelectedLink = link;
                     mSelItem.Appearance.Options.UseBackColor = true;

                     if (!group.Expanded) group.Expanded = true;

                     if (mOnlyOneGroupOpen)
                     {
                        foreach (DevExpress.XtraNavBar.NavBarGroup navGroup in navBar.Groups)
                        {
                           if (navGroup == group)
                           {
                              if (!group.Expanded) group.Expanded = true;
                           }
                           else if (navGroup.Name != "demo" && navGroup.Name != "banco8")
                              navGroup.Expanded = false;
                        }
                     }
                     // This break leaves only the inner loop, so the outer loop continues through
                     // the remaining groups. A key shared by entries in several groups ends with
                     // the one in the last such group selected.
                     break;
                  }
               }
            }
         }
         catch (Exception e)
         {
            System.Windows.Forms.MessageBox.Show(e.ToString(), "NavBar.SelectItem");
         }
      }

      /// <summary>
      /// Starts a new thread that carries the entry's Name to fireItemClicked, which posts back
      /// with BeginInvoke, so ItemClicked runs asynchronously rather than inside this handler. No
      /// thread is started while nobody is subscribed.
      /// </summary>
      private void item_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
      {
         try
         {
            if (null != ItemClicked)
            {
               string key = e.Link.Item.Name;

               ParameterizedThreadStart starter = new ParameterizedThreadStart(this.fireItemClicked);
               Thread t = new Thread(starter);
               t.Start(key);
            }
         }
         catch (Exception ex)
         {
            new ErrorHandler(ex);
         }
      }

      private void InteropUserControl_LostFocus(object sender, EventArgs e)
      {
         try
         {
            Mibelix.Banco.Controls.Helpers.ActiveXControlHelpers.HandleFocus(this);
         }
         catch
         {
            // Ignore exceptions here and do no handling.
         }
      }

      /// <summary>
      /// Hooks process-wide exception reporting before building the designer layout, then wires the
      /// click, focus-loss and child-added handlers. The static handlers are added again for every
      /// instance created. SetUnhandledExceptionMode throws once windows already exist, so its own
      /// empty catch lets construction continue.
      /// </summary>
      public EvtaLor()
      {
         try
         {
            System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(DoThreadException);
            try
            {
               System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }
            catch
            {
            }

            System.AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(DoUnhandledException);

            InitializeComponent();

            this.DoubleClick += new System.EventHandler(InteropUserControl_DblClick);
            this.Click += new System.EventHandler(InteropUserControl_Click);
            this.LostFocus += new System.EventHandler(InteropUserControl_LostFocus);

            // Each child added later gets ValidationHandler wired through the helper, so leaving a
            // child can raise this control's Leave and validation events.
            this.ControlAdded += new ControlEventHandler(InteropUserControl_ControlAdded);

            this.OnCreateControl();
         }
         catch (Exception e)
         {
            System.Windows.Forms.MessageBox.Show(e.ToString(), "NavBar_Konstruktor");
         }
      }

      /// <summary>
      /// Raises Enter when the window gets focus, or when a child reports a left or right button
      /// press while focus is elsewhere. Every message still reaches base.WndProc afterwards, and
      /// any exception is swallowed.
      /// </summary>
      [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
      protected override void WndProc(ref Message m)
      {
         try
         {
            if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
            {
               // Got focus !
               this.OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY && (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN))
            {
               // Got focus !
               if (!this.ContainsFocus)
               {
                  this.OnEnter(EventArgs.Empty);
               }
            }
            else if (m.Msg == 2 && !this.IsDisposed && !this.Disposing)
            {
               // During WM_DESTROY the finalizer may be called on another thread.
               base.Dispose();
            }

            base.WndProc(ref m);
         }
         catch
         {
            // Throwing is fatal at this stage.
         }
      }

      private void InteropUserControl_ControlAdded(object sender, ControlEventArgs e)
      {
         try
         {
            ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
         }
         catch
         {
            // Ignore exceptions here and do no handling.
         }
      }

      /// <summary>
      /// Runs when a child reports the event wired in InteropUserControl_ControlAdded. It acts only
      /// once focus has left the whole control, raising Leave and then Validating. If validation is
      /// cancelled it refocuses the active child; otherwise it raises Validated.
      /// </summary>
      internal void ValidationHandler(object sender, EventArgs e)
      {
         try
         {
            if (this.ContainsFocus)
               return;

            this.OnLeave(e);

            if (this.CausesValidation)
            {
               CancelEventArgs ce = new CancelEventArgs();
               this.OnValidating(ce);

               if (ce.Cancel && this.ActiveControl != null)
                  this.ActiveControl.Focus();
               else
               {
                  this.OnValidated(e);
               }
            }
         }
         catch
         {
            // Do nothing Ignore.
         }
      }

      public void disableItem(string item)
      {
      }

      public void enableItem(string item)
      {
      }

      public void setVisibleItem(string item, bool value)
      {
      }
      /// <summary>
      /// Reached on the worker thread from item_LinkClicked, or directly from navBar_GroupExpanded.
      /// parameter is the entry key and is turned back into a string with ToString. When called off
      /// the control's thread, the event is queued with BeginInvoke so subscribers run on the UI
      /// thread.
      /// </summary>
      private void fireItemClicked(object parameter)
      {
         MethodInvoker del = null;

         try
         {
            if (this.InvokeRequired)
            {
               this.BeginInvoke(del = delegate
               {
                  if (null != ItemClicked)
                     ItemClicked.Invoke(parameter.ToString());
               });
            }
            else if (null != ItemClicked)
            {
               ItemClicked.Invoke(parameter.ToString());
            }
         }
         catch (Exception e)
         {
            new ErrorHandler(e);
         }
      }

      /// <summary>
      /// Static, and subscribed once per constructed control, so one unhandled UI-thread exception
      /// shows one box per subscription.
      /// </summary>
      private static void DoThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
      {
         System.Windows.Forms.MessageBox.Show("Fehler:\n" + t.Exception, "EvtaLor");
      }


      /// <summary>
      /// Only Exception objects are shown; any other thrown object is ignored.
      /// </summary>
      private static void DoUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
      {
         if (e.ExceptionObject is System.Exception)
         {
            System.Windows.Forms.MessageBox.Show("Fehler:\n" + (Exception)e.ExceptionObject, "EvtaLor");
         }
      }

      /// <summary>
      /// A click on a group caption, outside its expand button, toggles that group, so the whole
      /// caption works as a toggle.
      /// </summary>
      private void navBar_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
      {
         try
         {
            DevExpress.XtraNavBar.NavBarHitInfo hitInfo = navBar.CalcHitInfo(e.Location);

            if (hitInfo.InGroupCaption && !hitInfo.InGroupButton)
               hitInfo.Group.Expanded = !hitInfo.Group.Expanded;
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Done at Load, after InitializeComponent: removes spacing between groups and links, lets a
      /// selected link stay highlighted and installs the custom link drawing.
      /// </summary>
      private void EvtaLor_Load(object sender, System.EventArgs e)
      {
         navBar.ExplorerBarGroupInterval = 0;
         navBar.ExplorerBarGroupOuterIndent = 0;
         navBar.LinkInterval = 0;
         navBar.AllowSelectedLink = true;
         ilLarge.TransparentColor = Color.FromArgb(239, 239, 239);
         navBar.CustomDrawLink += new DevExpress.XtraNavBar.ViewInfo.CustomDrawNavBarElementEventHandler(navBar_CustomDrawLink);
      }

      /// <summary>
      /// Paints selected or pressed links itself: it fills the bounds with mBackColor, draws any
      /// image as a 12 by 12 square inset 4 pixels, draws the caption, then sets Handled to skip
      /// default drawing. For link bounds at (0, 40), the icon covers (4, 44) to (16, 56). Links in
      /// other states use default drawing.
      /// </summary>
      private void navBar_CustomDrawLink(object sender, DevExpress.XtraNavBar.ViewInfo.CustomDrawNavBarElementEventArgs e)
      {
         try
         {
            // For other element types li is null; the resulting exception is swallowed below, and
            // default drawing is left in place.
            DevExpress.XtraNavBar.ViewInfo.NavLinkInfoArgs li = e.ObjectInfo as DevExpress.XtraNavBar.ViewInfo.NavLinkInfoArgs;
            if (li.State == DevExpress.Utils.Drawing.ObjectState.Selected || li.State == DevExpress.Utils.Drawing.ObjectState.Pressed)
            {
               e.Graphics.FillRectangle(new SolidBrush(this.mBackColor), e.ObjectInfo.Bounds);
               if (e.Image != null)
               {
                  li.ImageRectangle = new System.Drawing.Rectangle(li.Bounds.X + 4, li.Bounds.Y + 4, 12, 12);
                  e.Graphics.DrawImage(e.Image, li.ImageRectangle);
               }
               e.Appearance.DrawString(e.Cache, li.Link.Caption, li.CaptionRectangle);
               e.Handled = true;
            }
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Keeps navBar at the origin and the same size as the control, because its Anchor is None in
      /// InitializeComponent.
      /// </summary>
      private void EvtaLor_Resize(object sender, System.EventArgs e)
      {
         navBar.Left = 0;
         navBar.Top = 0;
         navBar.Size = Size;
      }

      /// <summary>
      /// Opening a group that does not hold the selected link selects its first entry and reports
      /// that key when the entry is enabled, unless the group is "demo" or "banco8". With
      /// OnlyOneGroupOpen, every other group is collapsed except "demo" and "banco8", which are
      /// forced open.
      /// </summary>
      private void navBar_GroupExpanded(object sender, DevExpress.XtraNavBar.NavBarGroupEventArgs e)
      {
         try
         {
            // Finds out whether the opened group already holds the selected link by comparing each
            // of its links with navBar.SelectedLink.
            bool isSelGroup = false;
            DevExpress.XtraNavBar.NavBarItemLink selItemLink = navBar.SelectedLink;
            foreach (DevExpress.XtraNavBar.NavBarItemLink link in e.Group.ItemLinks)
            {
               if (selItemLink == link)
               {
                  isSelGroup = true;
                  break;
               }
            }
            if (!isSelGroup && e.Group.Name != "demo" && e.Group.Name != "banco8")
            {
               if (mOnlyOneGroupOpen)
               {
                  foreach (DevExpress.XtraNavBar.NavBarGroup navGroup in navBar.Groups)
                  {
                     if (navGroup != e.Group)
                     {
                        if (navGroup.Name == "demo" || navGroup.Name == "banco8")
                           navGroup.Expanded = true;
                        else
                           navGroup.Expanded = false;
                     }
                  }
               }
               // An empty group throws here. The exception is swallowed, so nothing is selected or
               // reported, although other groups may already have been collapsed. A disabled
               // (greyed) first entry is neither selected nor reported, as it is not clickable.
               if (e.Group.ItemLinks[0].Item.Appearance.ForeColor != Color.DarkGray)
               {
                  navBar.SelectedLink = e.Group.ItemLinks[0];
                  fireItemClicked(e.Group.ItemLinks[0].Item.Name);
               }
            }
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Disposes designer components such as the two image lists only when called through
      /// Dispose(), not from the finalizer path.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer layout: loads both image lists from resources and builds the nav bar with one
      /// placeholder group and three placeholder entries. It wires GroupExpanded, MouseClick, Load
      /// and Resize. The key names set on ilLarge are the values AddHeader's image argument must
      /// match.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new global::System.ComponentModel.Container();
         global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Mibelix.Banco.Controls.Controls.EvtaLor));
         this.ilSmall = new global::System.Windows.Forms.ImageList(this.components);
         this.ilLarge = new global::System.Windows.Forms.ImageList(this.components);
         this.navBar = new global::DevExpress.XtraNavBar.NavBarControl();
         this.navBarGroup1 = new global::DevExpress.XtraNavBar.NavBarGroup();
         this.navBarItem2 = new global::DevExpress.XtraNavBar.NavBarItem();
         this.navBarItem1 = new global::DevExpress.XtraNavBar.NavBarItem();
         this.navBarItem4 = new global::DevExpress.XtraNavBar.NavBarItem();
         ((global::System.ComponentModel.ISupportInitialize)(this.navBar)).BeginInit();
         this.SuspendLayout();
         // 
         // ilSmall
         // 
         this.ilSmall.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmall.ImageStream")));
         this.ilSmall.TransparentColor = global::System.Drawing.Color.Transparent;
         this.ilSmall.Images.SetKeyName(0, "punkt2.png");
         // 
         // ilLarge
         // 
         this.ilLarge.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLarge.ImageStream")));
         this.ilLarge.TransparentColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(239)))), ((int)(((byte)(239)))));
         this.ilLarge.Images.SetKeyName(0, "Aufträge");
         this.ilLarge.Images.SetKeyName(1, "Zahlung");
         this.ilLarge.Images.SetKeyName(2, "nachrichten");
         this.ilLarge.Images.SetKeyName(3, "planung");
         this.ilLarge.Images.SetKeyName(4, "Sammel");
         this.ilLarge.Images.SetKeyName(5, "Übersicht");
         this.ilLarge.Images.SetKeyName(6, "Depot");
         this.ilLarge.Images.SetKeyName(7, "Zusatz");
         // 
         // navBar
         // 
         this.navBar.ActiveGroup = this.navBarGroup1;
         this.navBar.Anchor = System.Windows.Forms.AnchorStyles.None;
         this.navBar.Appearance.Item.Options.UseTextOptions = true;
         this.navBar.Appearance.Item.TextOptions.Trimming = global::DevExpress.Utils.Trimming.Character;
         this.navBar.Groups.AddRange(new global::DevExpress.XtraNavBar.NavBarGroup[] {
            this.navBarGroup1});
         this.navBar.Items.AddRange(new global::DevExpress.XtraNavBar.NavBarItem[] {
            this.navBarItem1,
            this.navBarItem4,
            this.navBarItem2});
         this.navBar.LargeImages = this.ilLarge;
         this.navBar.Location = new global::System.Drawing.Point(0, 0);
         this.navBar.LookAndFeel.SkinName = "Black";
         this.navBar.LookAndFeel.Style = global::DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
         this.navBar.Name = "navBar";
         this.navBar.OptionsNavPane.ExpandedWidth = 100;
         this.navBar.PaintStyleKind = global::DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
         this.navBar.Size = new global::System.Drawing.Size(119, 365);
         this.navBar.SmallImages = this.ilSmall;
         this.navBar.TabIndex = 5;
         this.navBar.Text = "navBarControl1";
         this.navBar.View = new global::DevExpress.XtraNavBar.ViewInfo.UltraFlatExplorerBarViewInfoRegistrator();
         this.navBar.GroupExpanded += new global::DevExpress.XtraNavBar.NavBarGroupEventHandler(this.navBar_GroupExpanded);
         this.navBar.MouseClick += new global::System.Windows.Forms.MouseEventHandler(this.navBar_MouseClick);
         // 
         // navBarGroup1
         // 
         this.navBarGroup1.Caption = "navBarGroup1";
         this.navBarGroup1.Expanded = true;
         this.navBarGroup1.GroupStyle = global::DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsText;
         this.navBarGroup1.ItemLinks.AddRange(new global::DevExpress.XtraNavBar.NavBarItemLink[] {
            new global::DevExpress.XtraNavBar.NavBarItemLink(this.navBarItem2)});
         this.navBarGroup1.Name = "navBarGroup1";
         // 
         // navBarItem2
         // 
         this.navBarItem2.Appearance.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
         this.navBarItem2.Appearance.Options.UseBackColor = true;
         this.navBarItem2.Appearance.Options.UseForeColor = true;
         this.navBarItem2.Caption = "navBarItem2";
         this.navBarItem2.Name = "navBarItem2";
         // 
         // navBarItem1
         // 
         this.navBarItem1.Caption = "navBarItem1";
         this.navBarItem1.Name = "navBarItem1";
         this.navBarItem1.SmallImageIndex = 0;
         // 
         // navBarItem4
         // 
         this.navBarItem4.Appearance.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
         this.navBarItem4.Appearance.BackColor2 = global::System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
         this.navBarItem4.Appearance.Options.UseBackColor = true;
         this.navBarItem4.Appearance.Options.UseFont = true;
         this.navBarItem4.Appearance.Options.UseImage = true;
         this.navBarItem4.AppearancePressed.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
         this.navBarItem4.AppearancePressed.Options.UseBackColor = true;
         this.navBarItem4.Caption = "navBarItem4";
         this.navBarItem4.Name = "navBarItem4";
         this.navBarItem4.SmallImageIndex = 0;
         // 
         // EvtaLor
         // 
         this.AutoScaleDimensions = new global::System.Drawing.SizeF(7F, 16F);
         this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = global::System.Drawing.Color.Transparent;
         this.Controls.Add(this.navBar);
         this.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point,
        ((byte)(0)));
         this.Margin = new global::System.Windows.Forms.Padding(3, 4, 3, 4);
         this.Name = "EvtaLor";
         this.Size = new global::System.Drawing.Size(174, 335);
         this.Load += new global::System.EventHandler(this.EvtaLor_Load);
         this.Resize += new global::System.EventHandler(this.EvtaLor_Resize);
         ((global::System.ComponentModel.ISupportInitialize)(this.navBar)).EndInit();
         this.ResumeLayout(false);
      }
   }
}
