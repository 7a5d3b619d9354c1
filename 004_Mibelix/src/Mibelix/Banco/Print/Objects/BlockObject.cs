/*
 * Holds the style number and optional id shared by block objects. Drawing code picks a design
 * style from the number, such as "header" plus Style.
 */
namespace Mibelix.Banco.Print.Objects
{
    public class BlockObject
    {
        private int m_Style;

        private string m_Id;

        public BlockObject()
        {
        }

        public BlockObject(int style)
        {
            Style = style;
        }

        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// True once Id is non-null, and an empty string counts.
        /// </summary>
        public bool IsInRegion
        {
            get { return (Id != null); }
        }

        public int Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }
    }
}
