using System.Collections.Generic;
using Mibelix.Banco.Print;
using Mibelix.Banco.Print.Drawing;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Base for page builders; subclasses fill Pages, keyed by page number, from CreatePages.
    /// </summary>
    internal abstract class BasePageBuilder
    {
        /// <summary>
        /// A collection of pages which is necessary for mutlipage prints
        /// </summary>
        readonly Dictionary<int, DrawPage> m_Pages = new Dictionary<int, DrawPage>();
        public Dictionary<int, DrawPage> Pages {
            get { return m_Pages;}
        }

        /// <summary>
        /// Does nothing here; startPageNumber is the number a subclass would give its first page.
        /// </summary>
        public virtual void CreatePages(int startPageNumber)
        {

        }
    }
}
