using System.Windows;

namespace Mibelix.Banco.Export
{
	/// <summary>
	/// Maps an input element to a point, as used for drag-and-drop placement.
	/// </summary>
	public delegate System.Windows.Point GetDragDropPosition(IInputElement inEl);
}
