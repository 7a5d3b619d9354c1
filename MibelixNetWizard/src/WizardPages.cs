using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Mibelix.Wizard.Tests")]

namespace Mibelix.Banco.Wizard
{
    /// <summary>
    /// Page list of the wizard: order, step names, Forward captions, the visible and enabled
    /// flags and the current index. Plain C#, so the navigation rules need no WPF window.
    /// </summary>
    internal class WizardPages<T> where T : class
    {
        internal class Entry
        {
            public string Name;
            public T Page;
            public string Caption;
            public bool Visible = true;
            public bool Enabled = true;
        }

        private readonly List<Entry> mList = new List<Entry>();

        /// <summary>
        /// Index of the page shown, -1 while the list is empty.
        /// </summary>
        public int Current = -1;

        public int Count
        {
            get { return mList.Count; }
        }

        public Entry this[int index]
        {
            get { return mList[index]; }
        }

        public Entry CurrentEntry
        {
            get { return Current >= 0 && Current < mList.Count ? mList[Current] : null; }
        }

        /// <summary>
        /// The first page added becomes the current one.
        /// </summary>
        public void Add(string name, T page, string caption)
        {
            mList.Add(new Entry { Name = name, Page = page, Caption = caption });
            if (Current < 0) Current = 0;
        }

        public int IndexOf(string name)
        {
            return mList.FindIndex(e => e.Name == name);
        }

        /// <summary>
        /// The current index keeps pointing at the same page. When the current page itself goes,
        /// it points at the page before it, so the next page is the one that followed the removed one.
        /// </summary>
        public void RemoveAt(int index)
        {
            mList.RemoveAt(index);
            if (index <= Current && (Current > 0 || mList.Count == 0)) Current--;
        }

        public void RemoveAfter(int index)
        {
            for (int i = mList.Count - 1; i > index && i >= 0; i--) RemoveAt(i);
        }

        public void Clear()
        {
            mList.Clear();
            Current = -1;
        }

        /// <summary>
        /// Next visible, enabled page after index; -1 if there is none.
        /// </summary>
        public int Next(int index)
        {
            for (int i = index + 1; i < mList.Count; i++)
                if (mList[i].Visible && mList[i].Enabled) return i;
            return -1;
        }

        /// <summary>
        /// Previous visible, enabled page before index; -1 if there is none.
        /// </summary>
        public int Previous(int index)
        {
            for (int i = index - 1; i >= 0; i--)
                if (mList[i].Visible && mList[i].Enabled) return i;
            return -1;
        }

        /// <summary>
        /// The current page is the last one when no visible, enabled page follows it.
        /// </summary>
        public bool IsLast
        {
            get { return Next(Current) < 0; }
        }

        /// <summary>
        /// Page that Forward shows: the next one, and after the last page the first one again.
        /// </summary>
        public int ForwardTarget()
        {
            int i = Next(Current);
            return i < 0 ? Next(-1) : i;
        }
    }
}
