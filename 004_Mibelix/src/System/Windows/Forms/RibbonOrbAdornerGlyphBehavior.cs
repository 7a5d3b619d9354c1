/*
 * Adds no members beyond an empty constructor, so base Behavior handling applies.
 */
using System.Windows.Forms.Design.Behavior;

namespace System.Windows.Forms
{
    public class RibbonOrbAdornerGlyphBehavior : Behavior
    {
        public RibbonOrbAdornerGlyphBehavior()
        {
        }
    }
}
