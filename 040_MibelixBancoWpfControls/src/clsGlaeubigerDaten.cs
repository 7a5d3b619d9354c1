/*
 * Tracks a creditor's linked account IDs as a single colon-separated string such as "3:7:12".
 * AddKonto and RemoveKonto rewrite that string, and HasKonto checks whether an ID is in it.
 * Matching compares whole strings, so ID 3 does not match "30".
 */
using System;

namespace Mibelix.Banco.WpfControls
{
	public class clsGlaeubigerDaten
	{

		private string _GlaeubigerID;
		public string GlaeubigerID
		{
			get {
				return _GlaeubigerID;
			}
			set {
				_GlaeubigerID = value;
			}
		}

		private string _Name;
		public string Name
		{
			get {
				return _Name;
			}
			set {
				_Name = value;
			}
		}

		private string _Konten;
		public string Konten
		{
			get {
				return _Konten;
			}
			set {
				_Konten = value;
			}
		}

		/// <summary>
		/// When the list is empty, Konten becomes the bare ID. Otherwise ":id" is appended only if
		/// the ID is missing, so the list holds no duplicates. Any exception is swallowed, which
		/// leaves Konten unchanged.
		/// </summary>
		public void AddKonto(Int64 KontoID)
		{
			try
			{
				string sz;
				sz = KontoID.ToString();
				if (!string.IsNullOrEmpty(this.Konten))
				{
					if (!this.HasKonto(KontoID))
					{
						this.Konten = this.Konten + ":" + sz;
					}
				}
				else
				{
					this.Konten = sz;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Removes every occurrence of the ID. Each later element is shifted left, the array
		/// shrinks, and j steps back so the moved element is checked too. For example, "3:3:7" with
		/// ID 3 becomes "7".
		/// </summary>
		public void RemoveKonto(int KontoID)
		{
			Int64 j;
			Int64 k;
			string[] mylist = null;
			string sz;

			if (!string.IsNullOrEmpty(this.Konten))
			{
				j = 0;
				k = 0;
				mylist = null;
				sz = KontoID.ToString();
				mylist = this.Konten.Split(':');
				int myStringLength = mylist.Length - 1;
				for (j = 0; j <= myStringLength; j++)
				{
					if ((mylist[j] == sz))
					{
						if (j < myStringLength)
						{
							for (k = j; k <= myStringLength - 1; k++)
							{
								mylist[k] = mylist[k + 1];
							}
						}
						myStringLength = myStringLength - 1;
						if (myStringLength >= 0)
						{
							System.Array.Resize(ref mylist, myStringLength + 1);
							j = j - 1;
						}
					}
				}

				// Once every element is removed, myStringLength is -1 and Konten becomes the empty
				// string.
				if (myStringLength >= 0)
				{
					this.Konten = string.Join(":", mylist);
				}
				else
				{
					this.Konten = "";
				}
			}
		}

		public bool HasKonto(long KontoID)
		{
			bool ret = false;
			long i = 0;
			string[] mylist = null;
			string sz = null;

			sz = Convert.ToString(KontoID);
			if (string.IsNullOrEmpty(this.Konten))
			{
				return ret;
			}
			mylist = this.Konten.Split(':');
			for (i = 0; i <= mylist.Length - 1; i++)
			{
				if ((mylist[i] == sz))
				{
					ret = true;
					return ret;
				}
			}
			return ret;
		}
	}

}
