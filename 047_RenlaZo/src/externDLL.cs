/*
 * Bridges to the external document-output library. Invoice preview and dunning print call the
 * static JTLWAWI_EXTERN with connection data from rgExport.dll, and the static JTL_AUSGABE flag
 * can turn output off.
 */
using JTLwawiExtern;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace RenlaZo
{
    public class externDLL
    {
        public DatabaseAccess dbconn = new DatabaseAccess();
        public static CJTLwawiExtern JTLWAWI_EXTERN;

        /// <summary>
        /// When false, both output methods return early without calling the library.
        /// </summary>
        public static bool JTL_AUSGABE;

        public externDLLData dll;
        public void externDLLInit()
        {
            this.dll = rgExport.dll;
        }
        /// <summary>
        /// As a MarshalByRefObject it can be called across application domains. Load errors come
        /// back as InvalidOperationException, with the original as inner exception.
        /// </summary>
        internal class ProxyDomain : MarshalByRefObject
        {
            public void GetAssembly(string AssemblyPath)
            {
                try
                {
                    Assembly.LoadFrom(AssemblyPath);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Opens the invoice in the viewer and returns the library's result. A formular above 0
        /// overwrites the shared form number, which also affects later calls. Disabled output and
        /// exceptions both return 1; an exception first shows the error and two stack traces.
        /// </summary>
        public int testeRechnung(int kRechnung,int formular = 0)
        {
            List<int> l = new List<int>();
            l.Add(kRechnung);

            if (formular > 0)
            {
                rgExport.dll.rechnungsFormular = formular;
            }

            try
            {
                if (JTL_AUSGABE == false)
                {
                    return 1;
                }
                return JTLWAWI_EXTERN.JTL_Ausgabe(rgExport.dll.server, rgExport.dll.dbname, rgExport.dll.user, rgExport.dll.pass, Convert.ToInt32(userClass.userID), Convert.ToInt32(rgExport.dll.rechnungsFormular), l, Ausgabe.VorlagenTypen.VorlagentypRechnung, Ausgabe.AusgabeModus.AusgabemodusViewer);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                debug.openDebugText(ex.StackTrace);
                debug.openDebugText(System.Environment.StackTrace);
                return 1;
            }
        }

        /// <summary>
        /// Prints dunning letters for the given positions with the given template. Returns true
        /// only when the library result is below 1. A prior DLL error, disabled output or an
        /// exception returns false, and exceptions are logged.
        /// </summary>
        public Boolean JTL_AusgabeDruckeMahnung(IList<int> positionen, int druckvorlage)
        {
            Boolean bReturn = false;
            try
            {
                if (Core.errorExternDLL)
                {
                    return bReturn;
                }
                else
                {
                    Core.externDLL.externDLLInit();
                    
                    int rechnungsDruckVorlage = druckvorlage;
                    if (JTL_AUSGABE == false)
                    {
                        return false;
                    }

                    if(JTLWAWI_EXTERN.JTL_Ausgabe(rgExport.dll.server, rgExport.dll.dbname, rgExport.dll.user, rgExport.dll.pass, Convert.ToInt32(userClass.userID), rechnungsDruckVorlage, positionen, Ausgabe.VorlagenTypen.VorlagentypMahnungA4, Ausgabe.AusgabeModus.AusgabemodusDrucker) < 1)
                    {
                        bReturn = true;
                    }
                }

            }
            catch (Exception ex)
            {
                dbconn.logExceptions(ex, false, "ExternDLLJTLAusgabeDruckeMahnung", "0");
            }

            return bReturn;
        }

    }
}
