/*
 * Keeps an ordered list of Picture objects for COM callers and the print code. The list is
 * internal so ImageObject can iterate it directly, and CountEnabled counts only the pictures whose
 * Enabled flag is set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mibelix.Banco.Print.Drawing
{
    #region Interface

    [ComVisible(true), Guid("9e3f8c88-bc69-46b3-ab9a-fad84300641d")]
    public interface IPictures
    {
        Picture Add(Picture pic);

        int Count { get; }

        Picture this[int i] { get; }
    }

    #endregion

    #region Class

    /// <summary>
    /// Klasse zur Behandlung von Bilder-Listen
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class Pictures : IPictures
    {
        public int Count
        {
            get
            {
                return _images.Count;
            }
        }

        public Picture Add(Picture pic)
        {
            // No null or duplicate check; the same instance is returned so a caller can keep
            // configuring it.
            _images.Add(pic);
            return pic;
        }

        public Picture this[int i]
        {
            get
            {
                // An index outside 0 to Count - 1 throws from the list.
                return _images[i];
            }
        }

        internal int CountEnabled
        {
            get
            {
                int eCount = 0;
                foreach (Picture pic in _images)
                {
                    if (pic.Enabled) eCount++;
                }

                return eCount;
            }
        }

        internal List<Picture> _images = new List<Picture>();
    }

    #endregion
}
