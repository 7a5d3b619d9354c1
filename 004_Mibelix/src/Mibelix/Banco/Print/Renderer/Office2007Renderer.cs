/*
 * Supplies the preview ribbon's tool strip look: the renderer takes a private colour table in
 * which five fixed colours cover strip gradients, borders and button states, and every colour not
 * overridden keeps the ProfessionalColorTable default.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Mibelix.Banco.Print.Renderer
{
    /// <summary>
    /// Tool strip renderer in the blue Office 2007 colours of the preview ribbon.
    /// </summary>
    internal class Office2007Renderer : ToolStripProfessionalRenderer
    {
        internal Office2007Renderer() : base(new Office2007ColorTable())
        {
            // Gives the tool strips rounded corners.
            RoundedEdges = true;
        }

        private class Office2007ColorTable : ProfessionalColorTable
        {
            private static readonly Color Light = Color.FromArgb(227, 239, 255);
            private static readonly Color Dark = Color.FromArgb(175, 210, 255);
            private static readonly Color Hot = Color.FromArgb(255, 231, 162);
            private static readonly Color Pressed = Color.FromArgb(255, 171, 63);
            private static readonly Color Border = Color.FromArgb(101, 147, 207);

            /// <summary>
            /// Strip backgrounds run from Light to Dark; Light also fills the middle stop.
            /// </summary>
            public override Color ToolStripGradientBegin { get { return Light; } }
            public override Color ToolStripGradientMiddle { get { return Light; } }
            public override Color ToolStripGradientEnd { get { return Dark; } }
            /// <summary>
            /// The same Border colour outlines the strip and selected buttons.
            /// </summary>
            public override Color ToolStripBorder { get { return Border; } }
            public override Color MenuStripGradientBegin { get { return Light; } }
            public override Color MenuStripGradientEnd { get { return Dark; } }
            /// <summary>
            /// Begin and end match, so hovered and pressed buttons get a flat fill instead of a
            /// gradient.
            /// </summary>
            public override Color ButtonSelectedGradientBegin { get { return Hot; } }
            public override Color ButtonSelectedGradientEnd { get { return Hot; } }
            public override Color ButtonPressedGradientBegin { get { return Pressed; } }
            public override Color ButtonPressedGradientEnd { get { return Pressed; } }
            public override Color ButtonSelectedBorder { get { return Border; } }
        }
    }
}
