/*
 * Block object that carries a Pictures collection for printing, with a filtered view of only the
 * enabled pictures.
 */
using Mibelix.Banco.Print.Drawing;

namespace Mibelix.Banco.Print.Objects
{
    /// <summary>
    /// Image-Objekt
    /// </summary>
    internal class ImageObject : BlockObject
    {
        /// <summary>
        /// Bilder-Eigenschaft
        /// </summary>
        private Drawing.Pictures m_Pictures;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="style">ID des Styles</param>
        /// <param name="pics">Pictures-Objekt</param>
        internal ImageObject(int style, Drawing.Pictures pics)
            : base(style)
        {
            this.Pictures = pics;
        }

        public Pictures Pictures { get { return m_Pictures; } set { m_Pictures = value; } }

        internal Pictures EnabledPictures
        {
            get
            {
                // Builds a new collection on each call holding the same Picture instances in their
                // original order; disabling a picture later does not change an earlier result, and
                // a null Pictures throws here.
                Pictures pics = new Pictures();
                foreach (Picture pic in this.Pictures._images)
                {
                    if (pic.Enabled) pics.Add(pic);
                }

                return pics;
            }
        }
    }
}
