/*
 * Exposes a hosted WPF evaluation control to COM as an ActiveX control, by wrapping it in a
 * WinForms UserControl. InitializeComponent builds an ElementHost that fills the control and holds
 * the WPF child. Every public method after the constructor forwards to that child. WndProc, the
 * LostFocus and ControlAdded handlers and ValidationHandler turn native focus and mouse messages
 * into the Enter, Leave, Validating and Validated events.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Mibelix.Banco.Db;
using Mibelix.Banco.Controls.Helpers;

namespace Mibelix.Banco.WizControls
{
    #region Helper Classes
    /// <summary>
    /// Exception type that carries a message and an inner exception; the Serializable attribute
    /// lets it be serialized with its data.
    /// </summary>
    [Serializable()]public class ComRegistrationException: Exception
    {
        public ComRegistrationException() {}
        public ComRegistrationException(string message, Exception inner): base(message, inner) {}
    }
    #endregion
    /// <summary>
    /// ComSourceInterfaces names the event interface and ComClass supplies the three GUIDs below.
    /// ClassInterfaceType.None stops a class interface from being generated, so COM clients see
    /// only the implemented _InteropUserControl interface.
    /// </summary>
    [ComSourceInterfaces(typeof(__InteropUserControl))]
    [Guid("50341062-91F9-4AE7-90A2-EF1825F5A3EC")]
    [Microsoft.VisualBasic.ComClass(MibelixNetAuswForm.ClassId, MibelixNetAuswForm.InterfaceId, MibelixNetAuswForm.EventsId)]
    [ClassInterface(ClassInterfaceType.None)]
    public class MibelixNetAuswForm : System.Windows.Forms.UserControl, _InteropUserControl
    {
        /// <summary>
        /// ClassId repeats the value of the Guid attribute above, so both identify the same COM
        /// class.
        /// </summary>
        public const string ClassId = "50341062-91F9-4AE7-90A2-EF1825F5A3EC";
        public const string InterfaceId = "342DA6E0-DF0D-40C1-8C10-9961DD31F296";
        public const string EventsId = "10C8796F-A1D7-4DBD-A218-60B47256A958";

        /// <summary>
        /// Standard Win32 message ids used by WndProc; WM_LBUTTONDOWN and WM_RBUTTONDOWN are
        /// compared against the WParam of WM_PARENTNOTIFY.
        /// </summary>
        private const int WM_DESTROY = 0x0002;
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_PARENTNOTIFY = 0x0210;

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private Mibelix.Banco.WpfWizControls.MibelixAuswForm mibelixAusw;
        private System.ComponentModel.IContainer components = null;

        #region Register/Unregister Methods
        /// <summary>
        /// Called by COM registration tooling such as regasm with the type being registered; the
        /// registry work is done by ComRegistration.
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
        /// InitializeComponent must run first so the hosted WPF control exists before any
        /// forwarding method dereferences it; OnCreateControl is then invoked directly.
        /// </summary>
        public MibelixNetAuswForm()
        {
            InitializeComponent();
            this.LostFocus += new EventHandler(InteropUserControl_LostFocus);
            this.ControlAdded += new ControlEventHandler(InteropUserControl_ControlAdded);
            this.OnCreateControl();
        }

        #region InteropForm ...
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SETFOCUS){
                this.OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == WM_PARENTNOTIFY 
                && ((m.WParam.ToInt32() == WM_LBUTTONDOWN) || (m.WParam.ToInt32() == WM_RBUTTONDOWN)))
            {
                // A left or right mouse press on a child, reported through WM_PARENTNOTIFY, raises
                // Enter only when focus is not already inside, so repeated clicks within the
                // control do not raise Enter again.
                if (ContainsFocus == false){
                    this.OnEnter(EventArgs.Empty);
                }
            }
            else if (m.Msg == WM_DESTROY && this.IsDisposed == false && this.Disposing == false)
            {
                // On WM_DESTROY the control disposes itself once; the IsDisposed and Disposing
                // checks prevent a second Dispose, and base.WndProc below still receives the
                // message.
                this.Dispose();
            }
            base.WndProc(ref m);
        }
        private void InteropUserControl_ControlAdded(object sender, ControlEventArgs e)
        {
            // Only children added after the constructor subscribes get ValidationHandler; the
            // ElementHost is added earlier, inside InitializeComponent.
            ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
        }
    
        internal void ValidationHandler(object sender, System.EventArgs e)
        {
            // Stop us validating if we just have focus within the control
            if (this.ContainsFocus == true){
                return;
            }

            // Trace: focus has left, CausesValidation is true and a Validating handler sets
            // Cancel. If ActiveControl is non-null it gets focus back and Validated is skipped. If
            // ActiveControl is null, Validated is still raised.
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

        /// <summary>
        /// Each public method below forwards one call to the hosted WPF control and returns its
        /// result unchanged; none of them checks db or the other arguments.
        /// </summary>
        public string LoadStartAuswertung(Mibelix.Banco.Db.Connection db)
        {
            return mibelixAusw.LadeStartAuswertung(db);
        }
        public string ChangeStartAuswertung(Mibelix.Banco.Db.Connection db)
        {
            return mibelixAusw.ChangeStartAuswertung(db);
        }
        public void ChartTypeAsInt(int iTyp)
        {
            mibelixAusw.ChartTypeAsInt(iTyp);
        }
        public void ShowLegend(bool bShow)
        {
            mibelixAusw.ShowLegend(bShow);
        }
        public void BlackAndWhite(bool bBW)
        {
            mibelixAusw.BlackAndWhite(bBW);
        }
        public void ShowLabels(bool bShow)
        {
            mibelixAusw.ShowLabels(bShow);
        }
        public void ShowPercent(bool bShow)
        {
            mibelixAusw.ShowPercent(bShow);
        }
        public string DoAuswertung(Mibelix.Banco.Db.Connection db, string option)
        {
            return mibelixAusw.DoAuswertung(db, option);
        }
        public string AuswData()
        {
            return mibelixAusw.AuswData;
        }
		private void InteropUserControl_LostFocus(object sender, EventArgs e)
		{
			ActiveXControlHelpers.HandleFocus(this);
		}

        private void elementHost1_ChildChanged(object sender, ChildChangedEventArgs e)
        {

        }

        /// <summary>
        /// components is never assigned in this class, so it stays null; the ElementHost is
        /// disposed by base.Dispose through the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the ElementHost is docked to fill the 500 by 359 control and
        /// given the WPF child. Layout then resumes without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.mibelixAusw = new Mibelix.Banco.WpfWizControls.MibelixAuswForm();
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
            this.elementHost1.Child = this.mibelixAusw;
            // 
            // MibelixNetAuswForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "MibelixNetAuswForm";
            this.Size = new System.Drawing.Size(500, 359);
            this.ResumeLayout(false);
        }
	}
}
