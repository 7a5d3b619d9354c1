/*
 * Plain mutable record holding one category's ID, name and list of sums, with no logic of its own.
 */
namespace Mibelix.Banco.Auswertung
{
    using System.Collections.Generic;

    public class clsKatAusw
    {
        #region "Eigenschaften"
        int _ID;
        string _KatName;
        List<double> _dSumme;
        public int ID { get { return _ID; } set { _ID = value; } }
        public string KatName { get { return _KatName; } set { _KatName = value; } }
        /// <summary>
        /// The list stays null until a caller assigns one, and the getter hands out that same list
        /// instance.
        /// </summary>
        public List<double> dSumme { get { return _dSumme; } set { _dSumme = value; } }
        #endregion
    }
}
