/*
 * Block object that holds only a style number, added through Block.AddSpacer.
 */
using System.Windows.Forms;

using Mibelix.Banco.Print.Drawing;
using Mibelix.Banco.Print.Design;

namespace Mibelix.Banco.Print.Objects
{
	internal class SpacerObject : BlockObject
	{
		public SpacerObject(int style)
		{
			Style = style;
		}
	}
}
