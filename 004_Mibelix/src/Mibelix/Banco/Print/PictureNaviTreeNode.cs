using Mibelix.Banco.Print.Drawing;
using Mibelix.Banco.Print.Objects;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Node for a single picture of a block; its check box switches the picture on or off.
    /// </summary>
    internal class PictureNaviTreeNode : NaviTreeNode
    {
        private readonly Picture m_Picture;

        internal PictureNaviTreeNode(Block block, Picture picture) : base(block)
        {
            m_Picture = picture;
            Text = picture.Text;
        }

        internal Picture Picture
        {
            get { return m_Picture; }
        }
    }
}
