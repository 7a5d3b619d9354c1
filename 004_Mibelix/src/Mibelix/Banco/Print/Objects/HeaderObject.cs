/*
 * Block object with left text and right text, which DoDrawHeader draws in font 1 and font 2 on a
 * single band.
 */
namespace Mibelix.Banco.Print.Objects
{
    class HeaderObject : BlockObject
    {
        /// <summary>
        /// Chains to the three-argument constructor with an empty right text.
        /// </summary>
        internal HeaderObject(int style, string text)
            : this(style, text, "")
        { }

        private string m_Text = "";

        private string m_Text2 = "";

        internal HeaderObject(int style,string text,string text2)
        {
            Style = style;
            m_Text = text;
            m_Text2 = text2;
        }

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        
        public string Text2
        {
            get { return m_Text2; }
            set { m_Text2 = value; }
        }

    }
}
