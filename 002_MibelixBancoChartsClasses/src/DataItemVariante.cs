/*
 * Holds one item's numeric values keyed by container value type, plus a number and text, and sorts
 * items by that number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;
using Mibelix.Banco.Charts.Interfaces;
using Mibelix.Banco.Charts.Enums;
using System.Drawing.Design;

namespace Mibelix.Banco.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DataItemVariante : IDataItemVariante, IComparable
    {
        Dictionary<EnumDataContainerValues, double> _dic = new Dictionary<EnumDataContainerValues, double>();

        public int Number { get; set; }
        public string Text { get; set; }

        public DataItemVariante()
        {
            // int.MaxValue makes unnumbered items sort after numbered ones in ascending order.
            this.Number = int.MaxValue;
            this.Text = "";
        }

        /// <summary>
        /// Dictionary.Add throws if the same type is added twice.
        /// </summary>
        public void add (EnumDataContainerValues type, double value)
        { _dic.Add(type, value); }

        public double get(EnumDataContainerValues type)
        {
            // A missing type yields double.MaxValue instead of throwing; stored values come back
            // rounded, e.g. 3.14159 becomes 3.14.
            if (!_dic.ContainsKey(type)) return double.MaxValue;
            return Math.Round(_dic[type], 2);
        }

        public int Count()
        { return _dic.Count; }

        public int CompareTo(object other)
        {
            // A non-DataItemVariante argument throws InvalidCastException; null throws
            // NullReferenceException.
            return Number.CompareTo(((DataItemVariante)other).Number);
        }
    }
}
