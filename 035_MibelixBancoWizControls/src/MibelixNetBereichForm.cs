/*
 * Exposes to COM, as an ActiveX control, a hosted WPF control that holds a range string and a
 * start and end date. The constructor builds the ElementHost and child, then installs process-wide
 * exception handlers that show message boxes. It also wires the same focus and validation
 * translation as the evaluation wrapper. The child's ButtonClick is re-raised as a COM event with
 * the same key, id and reserve arguments. All other public methods forward reads and writes to the
 * child's properties and methods.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Mibelix.Banco.WpfWizControls;
using Mibelix.Banco.Controls.Helpers;

namespace Mibelix.Banco.WizControls
{
    /// <summary>
    /// ComClass supplies the GUIDs below, ComSourceInterfaces names __InteropBereichControl as the
    /// event source, and ClassInterfaceType.None exposes only _InteropBereichControl to COM
    /// clients.
    /// </summary>
    [Microsoft.VisualBasic.ComClass(MibelixNetBereichForm.ClassId, MibelixNetBereichForm.InterfaceId, MibelixNetBereichForm.EventsId)]
    [ComSourceInterfaces(typeof (__InteropBereichControl))]
    [Guid("3EBC45C0-FDF5-44C8-A003-AD01152F9D09")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MibelixNetBereichForm : System.Windows.Forms.UserControl, _InteropBereichControl
    {
        public const string ClassId = "3EBC45C0-FDF5-44C8-A003-AD01152F9D09";
        public const string InterfaceId = "423F5870-8C3B-4E5F-A7EA-949D835A0AE6";
        public const string EventsId = "98038233-CAEC-486A-8F5B-CAE06C46A71A";

        /// <summary>
        /// Standard Win32 message ids; the two button values are matched against the WParam of
        /// WM_PARENTNOTIFY in WndProc.
        /// </summary>
        private const int WM_DESTROY = 0x0002;
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_PARENTNOTIFY = 0x0210;

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private Mibelix.Banco.WpfWizControls.MibelixNetBereich mibelixBereich;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// These delegate signatures set the shape of the COM events; ButtonClick carries the
        /// child's key, id and reserve values.
        /// </summary>
        public delegate void ButtonClickEventHandler(string Key, int ID, string Reserve);
        public delegate void ClickEventHandler();
        public delegate void DblClickEventHandler();

        #region Register/Unregister Methods
        /// <summary>
        /// Invoked during COM registration and unregistration with the type involved;
        /// ComRegistration does the registry work.
        /// </summary>
        [ComRegisterFunction()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void Register(Type t)
        {
            ComRegistration.RegisterControl(t);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction()]
        private static void Unregister(Type t)
        {
            ComRegistration.UnregisterControl(t);
        }
        #endregion

        /// <summary>
        /// InitializeComponent creates the WPF child, so it must run before the ButtonClick
        /// subscription below, which would otherwise dereference a null field.
        /// </summary>
        public MibelixNetBereichForm()
        {
            InitializeComponent();

            // Add any initialisation after the InitializeComponent() call
            // should wire up all events in our class to handlers so that we can then raise sink events back out of our ocx wrapper.
            Application. ThreadException += new System.Threading.ThreadExceptionEventHandler(DoThreadException);

            // SetUnhandledExceptionMode throws InvalidOperationException once a window exists on
            // the thread; the empty catch lets construction continue in that case.
            try
            {
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            }catch{};

            // AppDomain.UnhandledException reports exceptions that no code caught on any thread;
            // handling it does not keep the process from terminating.
            System.AppDomain.CurrentDomain.UnhandledException
                += new UnhandledExceptionEventHandler(DoUnhandledException);
    

            // The WinForms Click is subscribed on base because the public Click declared below
            // hides Control.Click with the COM event.
            this.DoubleClick += new EventHandler(InteropUserControl_DblClick);
            base.Click += new EventHandler(InteropUserControl_Click);
            this.LostFocus += new EventHandler(InteropUserControl_LostFocus);
            this.ControlAdded += new ControlEventHandler(InteropUserControl_ControlAdded);

            #region Hook up sub user controls events
            // Button clicks from the WPF child are passed to RaiseButtonClick, which re-raises
            // them as this control's ButtonClick.
            mibelixBereich.ButtonClick += new Mibelix.Banco.WpfWizControls.MibelixNetBereich.ButtonClickEventHandler(RaiseButtonClick);
            #endregion
            this.OnCreateControl();
        }

        private static void DoThreadException(System.Object sender, System.Threading.ThreadExceptionEventArgs t){
            // The message box shows the exception's full ToString text, including its stack trace,
            // titled with the class name.
            System.Windows.Forms.MessageBox.Show("Fehler ThreadException:\n" + t.Exception, "MibelixNetBereichForm");
        }

        private static void DoUnhandledException(System.Object sender, UnhandledExceptionEventArgs e){
            // ExceptionObject is typed object and can hold a thrown value that is not an
            // Exception; such values show no message.
            if (e.ExceptionObject is System.Exception){
                System.Windows.Forms. MessageBox.Show("Fehler UnhandledException:\n" + (System.Exception)e.ExceptionObject,
                    "MibelixNetBereichForm");
            }
        }

        /// <summary>
        /// DispIds 1 and 2 fix the dispatch ids COM clients use for Click and DblClick; ButtonClick
        /// has no explicit DispId.
        /// </summary>
        [DispId(1)]
        public new event ClickEventHandler Click;

        [DispId(2)]
        public event DblClickEventHandler DblClick;
        public event ButtonClickEventHandler ButtonClick;
    
        private void InteropUserControl_Click(object sender, EventArgs e){}

        private void InteropUserControl_DblClick(object sender, EventArgs e){}
    
        private void RaiseButtonClick(string Key, int ID, string Reserve)
        {
            // The null check is needed because an event with no subscribers is null; the three
            // values pass through as received.
            if (this.ButtonClick != null)
            {
                this.ButtonClick(Key, ID, Reserve);
            }
        }

        #region InteropForm ...
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // The focus translation matches the evaluation wrapper's WndProc; here WM_DESTROY also
            // forces a full garbage collection after disposing.
            if (m.Msg == WM_SETFOCUS){
                this.OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == WM_PARENTNOTIFY 
                && ((m.WParam.ToInt32() == WM_LBUTTONDOWN) || (m.WParam.ToInt32() == WM_RBUTTONDOWN)))
            {
                if (ContainsFocus == false){
                    this.OnEnter(EventArgs.Empty);
                }
            }
            else if (m.Msg == WM_DESTROY && this.IsDisposed == false && this.Disposing == false)
            {
                this.Dispose();
                System.GC.Collect();
            }
            base.WndProc(ref m);
        }
        private void InteropUserControl_ControlAdded(object sender, ControlEventArgs e){
            // Children added after the constructor subscribes get ValidationHandler; the
            // ElementHost was added earlier, in InitializeComponent.
            ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
        }
    
        internal void ValidationHandler(object sender, System.EventArgs e){
            // Stop us validating if we just have focus within the control
            if (this.ContainsFocus == true){
                return;
            }

            // Focus still inside, for example moving between fields of the WPF child, raises
            // nothing. Otherwise Leave always fires, and validation follows only when
            // CausesValidation is true.
            this.OnLeave(e);
            if (this.CausesValidation == true){
                System.ComponentModel.CancelEventArgs validatingEventArgs = new System.ComponentModel.CancelEventArgs();
                this.OnValidating(validatingEventArgs);
                if (validatingEventArgs.Cancel == true && this.ActiveControl != null){
                    this.ActiveControl.Focus();
                }
                else{
                    this.OnValidated(e);
                }
            }
        }
        #endregion

        #region Sub control calls

        public void Modus(int iModus){
            // The int is cast straight to the enum; C# does not check the value, so a number
            // outside its members is stored as is.
            mibelixBereich.Modus = (MibelixNetBereich.eModus)iModus;
        }
        public void SetBereich(string sBereich)
        {
            // SetBereich and GetBereich write and read the same string property on the WPF child.
            mibelixBereich.Bereich = sBereich;
        }
        public string GetBereich()
        {
            return mibelixBereich.Bereich;
        }
        /// <summary>
        /// Von and Bis return the child's start and end dates as DateTime values.
        /// </summary>
        public DateTime Von()
        {
            return mibelixBereich.DatumVonAsDate;
        }
        public DateTime Bis()
        {
            return mibelixBereich.DatumBisAsDate;
        }
        public void AktMonat(bool bAktMonat)
        {
            mibelixBereich.CurrentMonth = bAktMonat;
        }

        public void AddBereich(string sBereich)
        {
            mibelixBereich.AddBereich(sBereich);
        }
        public void AddBereichFromDate(DateTime dVon, DateTime dBis)
        {
            // Uses the child's AddBereich overload that takes a start and end date instead of a
            // string.
            mibelixBereich.AddBereich(dVon, dBis);
        }
        public void Close()
        {
            // Forwards to the child's Close; this UserControl itself is neither closed nor
            // disposed here.
            mibelixBereich.Close();
        }
		private void InteropUserControl_LostFocus(object sender, EventArgs e)
		{
			ActiveXControlHelpers.HandleFocus(this);
		}

        private void elementHost1_ChildChanged(object sender, ChildChangedEventArgs e)
        {

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is never assigned here and stays null; base.Dispose disposes the
            // ElementHost through the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the ElementHost is docked to fill and given the WPF child,
        /// then resumed without an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.mibelixBereich = new Mibelix.Banco.WpfWizControls.MibelixNetBereich();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.BackColor = System.Drawing.Color.White;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(500, 359);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.ChildChanged += new System.EventHandler<System.Windows.Forms.Integration.ChildChangedEventArgs>(this.elementHost1_ChildChanged);
            this.elementHost1.Child = this.mibelixBereich;
            // 
            // MibelixNetBereichForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "MibelixNetBereichForm";
            this.Size = new System.Drawing.Size(500, 359);
            this.ResumeLayout(false);
        }
    }
}
