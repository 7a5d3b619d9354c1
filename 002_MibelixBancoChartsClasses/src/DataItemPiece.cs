/*
 * Holds one chart data piece, with its label, numeric value and exploded flag, exposed to COM only
 * through IDataItemPiece.
 */
using System;
using System.Runtime.InteropServices;
using Mibelix.Banco.Charts.Interfaces;

namespace Mibelix.Banco.Charts.Classes
{
	[ClassInterface(ClassInterfaceType.None)]
	public class DataItemPiece : IDataItemPiece
	{

		#region Constructor
		public DataItemPiece()
		{

		}
		#endregion Constructor
		#region Properties

		public string Text { get; set; }

		private double _value = 0.0;
		public double Value
		{
			get
			{
				// Rounds only on read, so the stored value keeps full precision; for example,
				// 3.14159 reads back as 3.14.
				return Math.Round(_value ,2);
			}
			set
			{
				_value = value;
			}
		}
		public bool Exploded { get; set; }

		#endregion
	}
}
