using System.Collections.Generic;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// The page numbers (from 1) to output, in the order they were added; Item(i) gives the i-th
    /// of them, counted from 0.
    /// </summary>
    internal class PageRange
    {
        private readonly List<int> m_Pages = new List<int>();

        internal void Add(int page)
        {
            m_Pages.Add(page);
        }

        /// <summary>
        /// Adds the pages from..to; from greater than to adds nothing.
        /// </summary>
        internal void Add(int from, int to)
        {
            for (int page = from; page <= to; page++)
                m_Pages.Add(page);
        }

        internal void Clear()
        {
            m_Pages.Clear();
        }

        internal int Count
        {
            get { return m_Pages.Count; }
        }

        internal int Item(int index)
        {
            return m_Pages[index];
        }
    }
}
