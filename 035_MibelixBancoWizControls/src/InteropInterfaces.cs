/*
 * Declares the COM contracts for two controls. Two dual interfaces carry the methods that callers
 * invoke, and two dispatch-only interfaces carry Click and DblClick members, with ButtonClick
 * added on one. Each interface has a fixed GUID and each member a fixed DispId, so existing COM
 * clients keep binding only while these stay unchanged.
 */
namespace Mibelix.Banco.WizControls
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// With no InterfaceType attribute this interface is exposed as dual, so member order also
    /// fixes the vtable slots early-bound clients use; add new members only at the end.
    /// </summary>
    [ComVisible(true), Guid("423F5870-8C3B-4E5F-A7EA-949D835A0AE6")]
    public interface _InteropBereichControl
    {
        [DispId(1)]
        void Modus(int iModus);
        [DispId(2)]
        void SetBereich(string sBereich);
        [DispId(3)]
        string GetBereich();
        [DispId(4)]
        DateTime Von();
        [DispId(5)]
        DateTime Bis();
        [DispId(6)]
        void AktMonat(bool bAktMonat);
        [DispId(7)]
        void AddBereich(string sBereich);
        [DispId(8)]
        void AddBereichFromDate(DateTime dVon, DateTime dBis);
        [DispId(9)]
        void Close();
    }

    /// <summary>
    /// DispIds restart at 1 because each interface has its own dispatch numbering.
    /// </summary>
    [ComVisible(true), Guid("342DA6E0-DF0D-40C1-8C10-9961DD31F296")]
    public interface _InteropUserControl
    {
        [DispId(1)]
        string LoadStartAuswertung(Mibelix.Banco.Db.Connection db);
        [DispId(2)]
        string ChangeStartAuswertung(Mibelix.Banco.Db.Connection db);
        [DispId(3)]
        void ShowLegend(bool bShow);
        [DispId(4)]
        void BlackAndWhite(bool bBW);
        [DispId(5)]
        void ShowLabels(bool bShow);
        [DispId(6)]
        void ShowPercent(bool bShow);
        [DispId(7)]
        void ChartTypeAsInt(int iTyp);
        [DispId(8)]
        string DoAuswertung(Mibelix.Banco.Db.Connection db, string option);
        [DispId(9)]
        string AuswData();
    }

    /// <summary>
    /// Being dispatch-only, these members are reached solely through IDispatch by DispId, so
    /// declaration order has no vtable meaning.
    /// </summary>
    [ComVisible(true), Guid("98038233-CAEC-486A-8F5B-CAE06C46A71A"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __InteropBereichControl
    {
        [DispId(1)]
        void Click();
        [DispId(2)]
        void DblClick();
        [DispId(3)]
        void ButtonClick(string Key, int ID, string Reserve);
    }

    [ComVisible(true), Guid("10C8796F-A1D7-4DBD-A218-60B47256A958"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __InteropUserControl
    {
        [DispId(1)]
        void Click();
        [DispId(2)]
        void DblClick();
    }
}
