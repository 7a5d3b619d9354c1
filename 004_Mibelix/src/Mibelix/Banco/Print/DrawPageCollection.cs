namespace Mibelix.Banco.Print
{
	using System.Collections.Generic;
	using Mibelix.Banco.Print.Drawing;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Provides a collection of pages, numbered from 1.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class DrawPageCollection: IDrawPageCollection
	{
		/// <summary>
		/// Map of all DrawPages.
		/// </summary>
		private readonly Dictionary<int,DrawPage> _dict = new Dictionary<int,DrawPage>();

		/// <summary>
		/// Retrives a page with specified page number.
		/// </summary>
		/// <param name="pageNumber">The number of the page.</param>
		/// <returns>The DrawPage.</returns>
		public DrawPage Item(int pageNumber)
		{
			// An unknown page number throws KeyNotFoundException.
			return _dict[pageNumber];
		}

		/// <summary>
		/// Adds a page.
		/// </summary>
		/// <param name="page">The page.</param>
		internal void Add(DrawPage page)
		{
			// The new page is numbered one above the highest page number held, so with pages 1 and 2 held it becomes page 3.
			_dict.Add(MaxPageNumber() + 1,page);
		}

		/// <summary>
		/// Gets the highest page number held, or 0 if there are no pages.
		/// </summary>
		/// <returns>The highest page number.</returns>
		private int MaxPageNumber()
		{
			int max = 0;
			foreach (int key in _dict.Keys)
			{
				if (key > max)
					max = key;
			}
			return max;
		}

		/// <summary>
		/// Removes a page.
		/// </summary>
		/// <param name="pageNumber">The number of the page.</param>
		public void Remove(int pageNumber)
		{
			// An unknown number is ignored, and later page numbers are not shifted down.
			_dict.Remove(pageNumber);
		}

		/// <summary>
		/// Gets the count of pages.
		/// </summary>
		/// <value>The count of pages.</value>
		public int Count
		{
			get
			{
				return _dict.Count;
			}
		}

		/// <summary>
		/// Gets the last page.
		/// </summary>
		/// <value>The last page.</value>
		public DrawPage LastPage
		{
			get
			{
				// The last page is the one with the highest page number.
				if (_dict.Count > 0)
					return _dict[MaxPageNumber()];
				else
					return null;
			}
		}

		/// <summary>
		/// Removes all pages.
		/// </summary>
		internal void Clear()
		{
			_dict.Clear();
		}
	}
}
