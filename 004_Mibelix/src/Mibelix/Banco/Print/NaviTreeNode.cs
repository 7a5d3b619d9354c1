using System.Windows.Forms;
using Mibelix.Banco.Print.Objects;

namespace Mibelix.Banco.Print
{
    /// <summary>
    /// Node of the preview's navigation tree for one block.
    /// </summary>
    internal class NaviTreeNode : TreeNode
    {
        private readonly Block m_Block;

        internal NaviTreeNode(Block block) : base(block.Name)
        {
            m_Block = block;
        }

        internal Block Block
        {
            get { return m_Block; }
        }

        /// <summary>
        /// Page (from 1) on which the block starts, as laid out last; 0 before that.
        /// </summary>
        internal int PageNumber
        {
            get { return m_Block.StartPage; }
        }
    }
}
