/*
 * Holds a count and a text value as a plain settable pair, with no validation or behavior.
 */
using DevExpress.XtraEditors.Repository;
using System;
using System.Windows.Forms;

namespace Mibelix.Banco.Controls.Classes
{
    class clsAuto
    {
        int count;
        /// <summary>
        /// Stays null until Text is assigned, while count starts at zero.
        /// </summary>
        string text;

        public Int32 Count
        {
            get { return count; }
            set { count = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }
}
