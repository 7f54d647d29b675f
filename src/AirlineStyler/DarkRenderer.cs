/*
 * Draws menus in a fixed dark palette. DarkColors supplies the professional renderer's background,
 * border and highlight colours, and the text override picks each item's label colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VELBELIX.AirlineStyler
{
    /// <summary>
    /// Menu renderer for dark mode: the greys resetDefaultStyle gives the window.
    /// </summary>
    public class DarkRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Passing the colour table to the base constructor makes every drawing step of
        /// ToolStripProfessionalRenderer use these colours.
        /// </summary>
        public DarkRenderer() : base(new DarkColors())
        {
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // The selected item gets light Gainsboro text and all others get DarkGray. The colour
            // is set before the base class draws the text.
            e.TextColor = e.Item.Selected ? Color.Gainsboro : Color.DarkGray;
            base.OnRenderItemText(e);
        }

        /// <summary>
        /// Two colours cover every override. Back is used for the menu bar, drop-downs and image
        /// margin, so their gradients draw flat. Selected is used for borders, highlighted and
        /// pressed items, and separators.
        /// </summary>
        private class DarkColors : ProfessionalColorTable
        {
            private static readonly Color Back = Color.FromArgb(31, 30, 30);
            private static readonly Color Selected = Color.FromArgb(64, 63, 62);

            public override Color MenuStripGradientBegin => Back;
            public override Color MenuStripGradientEnd => Back;
            public override Color ToolStripDropDownBackground => Back;
            public override Color ImageMarginGradientBegin => Back;
            public override Color ImageMarginGradientMiddle => Back;
            public override Color ImageMarginGradientEnd => Back;
            public override Color MenuBorder => Selected;
            public override Color MenuItemBorder => Selected;
            public override Color MenuItemSelected => Selected;
            public override Color MenuItemSelectedGradientBegin => Selected;
            public override Color MenuItemSelectedGradientEnd => Selected;
            public override Color MenuItemPressedGradientBegin => Selected;
            public override Color MenuItemPressedGradientEnd => Selected;
            public override Color SeparatorDark => Selected;
        }
    }
}
