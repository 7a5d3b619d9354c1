/*
 * Queues workflows for a changed order and, separately, loads an optional plugin. workFlowQueue
 * reads every workflow registered for event 3 in the database named by userClass.mandDB and wraps
 * each one in a jtlWorkflows object. For each workflow it then builds one INSERT into
 * tWorkflowQueue, with the order key as object key, a start time one minute ahead and status 1,
 * and passes all the inserts to db in a single call. ZAAbgleich's constructor creates an instance
 * of a type from a plugins DLL when that file exists, passing connection values and a value read
 * from the current user's registry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using RenlaZo;
using Microsoft.Win32;


namespace RenlaZo
{
    public class workFlowQueue 
    {
        private db dbconn = new db();
        public void insertWorkFlowAuftragGeandert(int kBestellung)
        {
            DataTable wfflows = dbconn.getSQLResults("use " + userClass.mandDB + ";select kWorkflow,cName from dbo.tWorkflow where nEvent = 3", false);
            //findet alle WF
            List<RenlaZo.jtlWorkflows> WFCommands = new List<jtlWorkflows>();
     

            // When no workflow matches, nothing is queued and no write reaches the database.
            if (wfflows.Rows.Count > 0)
            {
                foreach(DataRow row in wfflows.Rows)
                {
                    // kWorkflow goes through a string, so a non-numeric value would throw
                    // FormatException.
                    jtlWorkflows newWorkFlow = new jtlWorkflows() {cName = row[1].ToString(),kWorkflow = Convert.ToInt32(row[0].ToString()) };
                    WFCommands.Add(newWorkFlow);
                }

                if (WFCommands.Count > 0)
                {
                    List<SqlCommand> sqls = new List<SqlCommand>();
                    foreach (jtlWorkflows w in WFCommands)
                    {
                        string sql = "";
                        // nEvent comes from the jtlWorkflows default of 3, which matches the query
                        // filter; kWorkflow and kBestellung are written into the text as numbers.
                        sql = sql + " INSERT INTO [" + userClass.mandDB + "].[dbo].[tWorkflowQueue] ([nEvent],[kWorkflow],[kObjektPk],[kBenutzer],[dStartDate],[nStatus])"
                             + "     VALUES ( "
                             /*nEvent*/ + w.nEvent
                             /*kWorkflow*/ + " ," + w.kWorkflow
                            /*kObjektPk*/ + "," + kBestellung
                            /*kBenutzer*/ + ",@kBenutzer"
                           /*dStartDate*/+ ",@dStartDate"
                           /*nStatus*/ + ",1);";

                        SqlCommand cmd = new SqlCommand();
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        // A null userID is sent as DBNull, so the column gets NULL.
                        cmd.Parameters.AddWithValue("@kBenutzer", (object)userClass.userID ?? DBNull.Value);
                        // Example: a call at 10:00 stores a dStartDate of 10:01 local time.
                        cmd.Parameters.AddWithValue("@dStartDate", DateTime.Now.AddMinutes(1));
                        sqls.Add(cmd);

                    }
                    if (sqls.Count > 0)
                    {
                        // The whole list goes to db in one call, along with the name
                        // "torvezoDefault".
                        dbconn.insertCommandListTransaction(sqls, "torvezoDefault");
                    }
                }

            }
            


        }

    }   

    /// <summary>
    /// kBenutzer is filled from userClass.userID each time an instance is created, not when a row
    /// is read.
    /// </summary>
    public class jtlWorkflows
    {
        /// <summary>
        /// Gets sets the associated Workflow name.
        /// </summary>
        public string cName;
        /// <summary>
        /// Gets sets the associated WorkflowID.
        /// </summary>
        public int kWorkflow;
        /// <summary>
        /// Gets sets the JTL-Benutzer.
        /// </summary>
        public int kBenutzer = Convert.ToInt32(userClass.userID);
        /// <summary>
        /// Gets sets the triggerd Event.
        /// </summary>
        public int nEvent = 3;
        /// <summary>
        /// gets sets Status of Workflow.
        /// </summary>
        public int nStatus = 1;
    }




    public class ZAAbgleich
    {
        /// <summary>
        /// The path is captured when the field is initialized, before the constructor body checks
        /// Exists.
        /// </summary>
        FileInfo finfo = new System.IO.FileInfo(Core.WorkingDir + "/plugins/PriveRel.dll");
        public object MIBELIXPlugin;
        public bool pluginLoaded = false;
        tools tool = new tools();

        public ZAAbgleich()
        {
            if (this.finfo.Exists)
            {
                Type type = System.Reflection.Assembly.LoadFrom(Core.WorkingDir + "/plugins/PriveRel.dll").GetType("pluginInfo.run");
                // CreateSubKey opens the key and creates it if it is missing.
                RegistryKey written = Registry.CurrentUser.CreateSubKey(@"Software\TorveZo\");
                // The constructor arguments must match an overload of the plugin type that takes
                // these three values; a registry value that is not a byte array makes the cast
                // throw InvalidCastException.
                MIBELIXPlugin = Activator.CreateInstance(type, new object[] {db.globalConnString,db.database,Core.StringEntschluesseln((System.Byte[]) written.GetValue("key4"), false) });
                // pluginLoaded stays false when the DLL is absent, so callers can test it before
                // they use MIBELIXPlugin.
                pluginLoaded = true;

                               
            }




        }


    }
}
