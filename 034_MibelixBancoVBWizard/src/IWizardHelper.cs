/*
 * Declares the COM dispatch interface a late-bound client uses to open a named wizard, run
 * ExportUmsaetze, and store or read tag/value string pairs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using Mibelix.Banco.Db;

namespace Mibelix.Banco.VBWizard
{
    [Guid("A0FC9098-BCC7-49B9-A0A5-B37470664755"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWizardHelper
    {
        /// <summary>
        /// Callers bind through IDispatch by these fixed DispIds, so changing an id breaks existing
        /// callers.
        /// </summary>
        [DispId(0x60040000)]
        String Start(string sWizard, Connection db, string sOption);

        [DispId(0x60040001)]
        void SetValue(string Tag, string Value);

        [DispId(0x60040002)]
        string GetValue(string Tag);

        [DispId(0x60040003)]
        int Count();

        [DispId(0x60040004)]
        void Clear();

        [DispId(0x60040005)]
        void ExportUmsaetze(Connection db, string sParam, string sID, int KontoID);
    }
}
