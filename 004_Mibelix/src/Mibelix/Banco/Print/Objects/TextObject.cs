namespace Mibelix.Banco.Print.Objects
{
    /// <summary>
    /// Text-Objekt
    /// </summary>
    internal class TextObject : BlockObject
    {
        /// <summary>
        /// Text-Eigenschaft
        /// </summary>
        private string m_Text = "";

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="style">ID des Styles</param>
        /// <param name="text">Text</param>
        internal TextObject(int style, string text)
        {
            // Sets Style directly instead of passing it to the base constructor.
            this.Style = style;
            // A null text replaces the empty default, so Text can then be null.
            this.Text = text;
        }

        public string Text { get { return m_Text; } set { m_Text = value; } }
    }
}
