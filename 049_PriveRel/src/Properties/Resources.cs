using System.Drawing;

namespace PriveRel.Properties
{
    /// <summary>
    /// Images of the plug-in. The artwork is not in the sources: blank placeholders.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap export
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
