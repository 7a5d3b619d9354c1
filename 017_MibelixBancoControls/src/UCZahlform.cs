/*
 * The constructor builds one WPF payment form, docks it in an ElementHost and subscribes to its
 * events. Afterwards the payment members read, write or call the member of the same name on that
 * form, and only Modus and Typ need a cast between enum types. Events go the other way, from the
 * WPF form out to whichever host handlers are attached.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Mibelix.Banco.Controls.Helpers;
using Mibelix.Banco.Db;
using WpfZahlform = Mibelix.Banco.WpfControls.MibelixZahlform;

namespace Mibelix.Banco.Controls
{
  /// <summary>
  /// Zahlungsart für COM-Hosts, gleiche Werte wie MibelixZahlform.MibelixZahlTyp.
  /// </summary>
  [ComVisible(true)]
  public enum MibelixZahlTyp
  {
    /// <summary>
    /// These numbers must equal those of the WPF enum, since Typ converts by casting, which keeps
    /// the numeric value: Last = 1 here becomes whatever the WPF enum names 1.
    /// </summary>
    Gut = 0,
    Last = 1,
    Umb = 2,
    LastBasis = 3,
    LastCor1 = 4,
    LastFirmen = 5
  }

  /// <summary>
  /// Modus der Zahlform für COM-Hosts, gleiche Werte wie MibelixZahlform.MibelixZahlModus.
  /// </summary>
  [ComVisible(true)]
  public enum MibelixZahlModus
  {
    /// <summary>
    /// Gaps such as Ausland = 7 and Freischalt = 99 are values in their own right; a cast carries
    /// any number across, even one neither enum names, so renumbering here changes what the WPF
    /// form receives.
    /// </summary>
    Ueberw = 0,
    Dauer = 1,
    Termin = 2,
    Last = 3,
    Umbuch = 4,
    Ausland = 7,
    Offline = 10,
    Split = 20,
    Wiederk = 30,
    EmpfZahl = 50,
    Sammel = 55,
    SAMassen = 60,
    Rechnung = 70,
    Freischalt = 99
  }

  /// <summary>
  /// Die WPF-Zahlform (MibelixZahlform aus MibelixWpfControls) als ActiveX-Steuerelement: ein
  /// WinForms-UserControl, das sie in einem ElementHost zeigt und jedes Mitglied von
  /// _InteropUserControl an sie weitergibt. Ihr ButtonClick ("send", "save", "clear", "split",
  /// "KatChanged") sowie Klick und Doppelklick gehen als Ereignisse von __InteropUserControl an den Host.
  /// </summary>
  [Guid(UCZahlform.ClassId), ClassInterface(ClassInterfaceType.None),
   ComSourceInterfaces(typeof(__InteropUserControl)), ComVisible(true)]
  public class UCZahlform : UserControl, _InteropUserControl
  {
    /// <summary>
    /// Also used by the Guid attribute of the class, so COM hosts find the control under this
    /// identifier; a new value makes it a different COM class.
    /// </summary>
    public const string ClassId = "BB4CAF89-FB9F-47DF-B7E0-1EFDB71DCEC5";

    // ************ Start of ConnectionPoint implementation **************
    public new event ClickEventHandler Click;
    /// <summary>
    /// Click is declared with new and hides Control.Click, so the host sees a parameter-less event
    /// that the constructor raises on the WPF form's left mouse-button-up, not on a WinForms click.
    /// </summary>
    public delegate void ClickEventHandler();
    public event DblClickEventHandler DblClick;
    public delegate void DblClickEventHandler();
    public event ButtonClickEventHandler ButtonClick;
    /// <summary>
    /// Key, ID and Reserve pass unchanged from the WPF form's ButtonClick through Zahl_ButtonClick.
    /// </summary>
    public delegate void ButtonClickEventHandler(string Key, int ID, string Reserve);
    // ************ End of ConnectionPoint implementation **************

    private ElementHost mHost;
    private WpfZahlform mZahl;

    /// <summary>
    /// Runs when the assembly is registered for COM, and Unregister when it is unregistered; both
    /// hand the type to ComRegistration.
    /// </summary>
    [ComRegisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
    private static void Register(Type t)
    {
      ComRegistration.RegisterControl(t);
    }

    [ComUnregisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
    private static void Unregister(Type t)
    {
      ComRegistration.UnregisterControl(t);
    }

    public UCZahlform()
    {
      // An exception while building the form or host goes to ErrorHandler and does not leave the
      // constructor, so a COM host still receives a control instance.
      try
      {
        mZahl = new WpfZahlform();
        mZahl.ButtonClick += new WpfZahlform.ButtonClickEventHandler(Zahl_ButtonClick);
        // The anonymous handlers ignore the WPF event arguments and raise the COM event only when
        // a handler is attached, since an event without subscribers is null.
        mZahl.MouseLeftButtonUp += delegate { if (Click != null) Click(); };
        mZahl.MouseDoubleClick += delegate { if (DblClick != null) DblClick(); };
        mHost = new ElementHost();
        // Fill docking makes the hosted WPF form follow the size the COM host gives the control.
        mHost.Dock = DockStyle.Fill;
        mHost.Child = mZahl;
        this.Controls.Add(mHost);
      }
      catch (Exception ex)
      {
        new ErrorHandler(ex);
      }
    }

    private void Zahl_ButtonClick(string Key, int ID, string Reserve)
    {
      if (ButtonClick != null)
        ButtonClick(Key, ID, Reserve);
    }

    /// <summary>
    /// COM hosts pass colors as OLE color integers; the helpers convert them to and from the
    /// UserControl's own ForeColor, not a member of the WPF form.
    /// </summary>
    public int ForegroundColor
    {
      get { return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor); }
      set { base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
    }

    public int BackgroundColor
    {
      get { return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor); }
      set { base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
    }

    /// <summary>
    /// The host's Connection goes to the WPF form unchanged, and the returned bool is that form's
    /// result.
    /// </summary>
    public bool Init(Connection conn) { return mZahl.Init(conn); }
    public void Clear() { mZahl.Clear(); }
    public bool CheckAutoEPay() { return mZahl.CheckAutoEPay(); }

    public MibelixZahlModus Modus
    {
      // Example: a host setting Ausland (7) gives the WPF form the WPF enum value 7, and reading
      // casts 7 back to Ausland.
      get { return (MibelixZahlModus)mZahl.Modus; }
      set { mZahl.Modus = (WpfZahlform.MibelixZahlModus)value; }
    }
    public MibelixZahlTyp Typ
    {
      get { return (MibelixZahlTyp)mZahl.Typ; }
      set { mZahl.Typ = (WpfZahlform.MibelixZahlTyp)value; }
    }
    /// <summary>
    /// Read-only: the host can ask whether the user changed the form but cannot set it.
    /// </summary>
    public bool UserChanged { get { return mZahl.UserChanged; } }

    /// <summary>
    /// From here on, each property gets and sets the member of the same name on the WPF form with
    /// no conversion, so a value the host writes reaches that form as it is.
    /// </summary>
    public string Betrag { get { return mZahl.Betrag; } set { mZahl.Betrag = value; } }
    public string EmpfBLZ { get { return mZahl.EmpfBLZ; } set { mZahl.EmpfBLZ = value; } }
    public string EmpfName { get { return mZahl.EmpfName; } set { mZahl.EmpfName = value; } }
    public string EmpfKontoNr { get { return mZahl.EmpfKontoNr; } set { mZahl.EmpfKontoNr = value; } }
    public string EndToEndId { get { return mZahl.EndToEndId; } set { mZahl.EndToEndId = value; } }
    public int Kategorie { get { return mZahl.Kategorie; } set { mZahl.Kategorie = value; } }
    public string Vwz { get { return mZahl.Vwz; } set { mZahl.Vwz = value; } }
    public string AusfDatum { get { return mZahl.AusfDatum; } set { mZahl.AusfDatum = value; } }
    public string EndDatum { get { return mZahl.EndDatum; } set { mZahl.EndDatum = value; } }
    public string TextSchl { get { return mZahl.TextSchl; } set { mZahl.TextSchl = value; } }
    public string Währung { get { return mZahl.Währung; } set { mZahl.Währung = value; } }
    public int Turnus { get { return mZahl.Turnus; } set { mZahl.Turnus = value; } }
    public bool Manuell { get { return mZahl.Manuell; } set { mZahl.Manuell = value; } }
    public string Notiz { get { return mZahl.Notiz; } set { mZahl.Notiz = value; } }
    public int EmpfID { get { return mZahl.EmpfID; } set { mZahl.EmpfID = value; } }
    public int ZahlID { get { return mZahl.ZahlID; } set { mZahl.ZahlID = value; } }
    public string MandatsRef { get { return mZahl.MandatsRef; } set { mZahl.MandatsRef = value; } }
    public int KontoId { get { return mZahl.KontoId; } set { mZahl.KontoId = value; } }
    public string DTAZV { get { return mZahl.DTAZV; } set { mZahl.DTAZV = value; } }
    public string GlaeubigerId { get { return mZahl.GlaeubigerId; } set { mZahl.GlaeubigerId = value; } }
  }
}
