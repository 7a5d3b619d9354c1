/*
 * Holds a chart type string and an integer ID as plain settable properties, with no validation.
 */
using System;

namespace Mibelix.Banco.Auswertung {
    public class clsChartType {
        #region Property Declarations

        /// <summary>
        /// Type stays null until it is assigned.
        /// </summary>
        private string _chartType = null;
        private int _ID;

        public string Type {
            get { return _chartType; }
            set { _chartType = value; }
        }

        public int ID {
            get { return _ID; }
            set { _ID = value; }
        }

        #endregion
    }
}
