/*
 * Loads the return status keys and their names from the current client database, and turns the
 * return feature on only when that load yields rows. returnRMAStatusText then looks names up in
 * the loaded list.
 */
using RenlaZo.forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace RenlaZo
{
    public class RMA
    {
        public db dbconn = new db();

        /// <summary>
        /// Stays null until getRMAStatis runs, so lookups need that call first.
        /// </summary>
        public List<RMA_STATIS> RMA_STATUS_CODES;

        public void initRMA()
        {
            if (Core.neueJTLWawi)
            {
                if (getRMAStatis())
                {
                    Core.RMA_ENABLED = true;
                }
            }
        }
         
        public RMA_STATIS returnRMAStatusText(int kRMStatus)
        {
            // Find gives the first entry with this key, or null when none matches.
            return RMA_STATUS_CODES.Find(x => x.statusCode == kRMStatus);
        }
        /// <summary>
        /// Holt die verfügbaren RMA - Statisekeys und die dazugehörigen Namen
        /// </summary>
        /// <returns></returns>
        public bool getRMAStatis()
        {
            bool gotData = false;
            var rs = dbconn.getSQLResults("use " + userClass.mandDB + "; select * from dbo.tRMStatusSprache", false);
            RMA_STATUS_CODES = new List<RMA_STATIS>();
            foreach (DataRow dr in rs.Rows)
            {
                // Column 0 holds the key and column 2 the name.
                RMA_STATUS_CODES.Add(new RMA_STATIS() { statusCode = Convert.ToInt32(dr[0].ToString()), StatusName = dr[2].ToString() });
            }
            if (RMA_STATUS_CODES.Count > 0)
            {
                gotData = true;
            }

            return gotData;
        }



    }

    public class RMA_STATIS
    {
        public int lvGrpIndex;
        public int statusCode;
        public string StatusName;
    }
} // end namespace
