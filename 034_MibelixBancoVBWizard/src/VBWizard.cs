/*
 * Exposes a COM-creatable class that opens modal wizard forms chosen by name and holds a small
 * tag/value string store. Start and ExportUmsaetze both empty the store, remember any non-null
 * connection in mDB, then show a form. Errors are shown in a message box instead of being thrown
 * to the COM caller. SetValue, GetValue, Count and Clear work on two index-aligned lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Mibelix.Banco.Db;
using Mibelix.Banco.Charts.Controls;

namespace Mibelix.Banco.VBWizard
{
    [Guid("5210B42A-5E27-4A4B-AF61-5B9566D7485E"),
    ClassInterface(ClassInterfaceType.None),
    ComVisible(true),
    ProgId("GarviMex")]
    public class VBWizard:IWizardHelper
    {
        /// <summary>
        /// iTag and iValue are parallel: iTag[i] names iValue[i]. Only SetValue and ClearItems
        /// change them, so their counts stay equal.
        /// </summary>
        IList<string> iTag;
        IList<string> iValue;
        int iPos=0;
        /// <summary>
        /// Keeps the last non-null connection, so a later call with db null reuses it. It stays
        /// null until one is supplied.
        /// </summary>
        Connection mDB = null;

        public VBWizard()
        {
            iTag = new List<string>();
            iValue = new List<string>();
            ClearItems();
         }

        /// <summary>
        /// Returns DoStartWizard's result, or "" when no case sets one or an exception was caught
        /// and shown.
        /// </summary>
        public string Start(string sWizard, Connection db=null, string option="")
        {
            string sResult = "";
            try
            {
                // Values stored before a run are discarded here, so GetValue cannot see them
                // afterwards.
                iTag = new List<string>();
                iValue = new List<string>();
                ClearItems();

                if (db != null)
                    mDB = db;

                // A null option from COM is turned into "" so the Contains and IndexOf checks in
                // DoStartWizard do not throw.
                if (option == null) option = "";

                sResult = DoStartWizard(sWizard, option, null);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message,"Start Wizard");
            }
            return sResult;
        }

        public void ExportUmsaetze(Connection db, string sParam, string sID, int KontoID)
        {
            try
            {
                iTag = new List<string>();
                iValue = new List<string>();
                ClearItems();

                if (db != null)
                    mDB = db;

                // mDB may come from an earlier call when db is null.
                Mibelix.Banco.Export.MibelixExport frmExport = new Mibelix.Banco.Export.MibelixExport(sParam, mDB,sID, KontoID);
                // With "clipboard" anywhere in sParam, the form is built but never shown. A null
                // sParam throws here and is reported in the message box.
                if(sParam.IndexOf("clipboard")<0)
                    frmExport.ShowDialog();
                frmExport.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Export Umsätze");
            }
        }

        /// <summary>
        /// Matches sWizard exactly and case-sensitively. Each case builds its form, shows it
        /// modally unless the option asks for a silent run, reads Result, then closes it.
        /// </summary>
        private string DoStartWizard(string sWizard, string option, UCBanco7Chart mChart)                       
        {
            string sResult = "";

            switch(sWizard)
            {
                case "Archiv":
                    Mibelix.Banco.Archiv.MibelixArchiv frmArchiv = new Mibelix.Banco.Archiv.MibelixArchiv(option);
                    frmArchiv.ShowDialog();
                    sResult = frmArchiv.Result;
                    frmArchiv.Close();
                    break;

                case "CTInstall":
                    Mibelix.Banco.CardReader.MibelixCTInstall frmInstall = new Mibelix.Banco.CardReader.MibelixCTInstall();
                    frmInstall.ShowDialog();
                    frmInstall.Close();
                    break;

                case "Backup":
                    Mibelix.Banco.Backup.MibelixBackup frmBackup = new Mibelix.Banco.Backup.MibelixBackup(option);
                    // Only the exact option "backup_auto" skips the dialog. Result is still read
                    // afterwards.
                    if (option != "backup_auto")
                    {
                        frmBackup.ShowDialog();
                    }
                    sResult = frmBackup.Result.ToString();
                    frmBackup.Close();
                    break;

                case "Export":
                    Mibelix.Banco.Export.MibelixExport frmExport = new Mibelix.Banco.Export.MibelixExport(option, mDB);
                    // Any option containing "sofort" or "auto", such as "export_auto", skips both
                    // ShowDialog and Close.
                    if (!option.Contains("sofort") && !option.Contains("auto"))
                    {
                        frmExport.ShowDialog();
                        frmExport.Close();
                    }
                    break;

                case "Import":
                    Mibelix.Banco.Import.MibelixImport frmImport = new Mibelix.Banco.Import.MibelixImport(mDB, option);
                    if (option.IndexOf("tan") < 0)  //nicht für FinWS-Pfad
                    {
                        frmImport.ShowDialog();
                    }
                    sResult = frmImport.Result.ToString();
                    frmImport.Close();
                    break;

                case "SQLConvert":
                    Mibelix.Banco.SQLConvert.MibelixSQLConvert frmConvert = new Mibelix.Banco.SQLConvert.MibelixSQLConvert(mDB);
                    frmConvert.ShowDialog();
                    sResult = frmConvert.Result.ToString();
                    frmConvert.Close();
                    break;

                case "chipTAN":
                    Mibelix.Banco.Chipcard.MibelixChipTANUSB frmChip = new Mibelix.Banco.Chipcard.MibelixChipTANUSB(mDB, option);
                    frmChip.ShowDialog();
                    sResult = frmChip.Result;
                    frmChip.Close();
                    break;

                // An unknown wizard name opens nothing and returns "".
                default:
                    break;
            }
            return sResult;
        }

        //Excel Helper
        public void SetValue(string Tag, string value)
        {
            // A repeated tag is appended rather than replaced.
            iTag.Add(Tag);
            iValue.Add(value);
        }

        public string GetValue(string Tag)
        {
            // Returns the value of the first matching tag. An unknown tag gives index -1, and the
            // resulting ArgumentOutOfRangeException reaches the caller.
            return iValue[iTag.IndexOf(Tag)];
        }

        public int Count()
        {
            return iTag.Count();
        }

        public void Clear()
        {
            ClearItems();
        }
        
        private void ClearItems()
        {
            iTag.Clear();
            iValue.Clear();
        }

    }
}
