/*
 * Pairs a title with a page number; ToString returns the title, which list controls display by
 * default.
 */
#region

using System.Windows.Forms;

#endregion

namespace Mibelix.Banco.Print
{
    class NaviListItem
    {
        private string _mTitle;
        private int _mPageNumber;

        public string Text
        {
            get { return _mTitle; }
            set { _mTitle = value; }
        }

        public int PageNumber
        {
            get { return _mPageNumber; }
            set { _mPageNumber = value; }
        }
        /// <summary>
        /// Returns null while Text is unset, since _mTitle starts null.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
