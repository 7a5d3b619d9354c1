/*
 * Holds a name, an integer ID, a parent value, a flags integer and the Einnahme switch as plain
 * settable properties, none of them validated.
 */
using System;

namespace Mibelix.Banco.Auswertung
{
	public class clsKostenstellen
	{
		#region Property Declarations

		/// <summary>
		/// Name stays null until it is set, while ID, Parent and Flags start at zero and Einnahme
		/// starts false.
		/// </summary>
		private string _name = null;
		private int _ID;
		private int _parent;
		private int _flags = 0;
		private bool _einnahme = false;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		public int Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public int Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		public bool Einnahme
		{
			get { return _einnahme; }
			set { _einnahme = value; }
		}

		#endregion
	}
}
