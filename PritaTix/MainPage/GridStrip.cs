/*
 * Recolors a WinForms menu by overriding five paint hooks of ToolStripProfessionalRenderer. Each
 * hook fills or strokes with one of three fixed colors, and item text and layout are left to the
 * base renderer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PritaTix.MainPage
{
    public static class GridStrip
    {
        /// <summary>
        /// 系統列選單的繪製: dark menu background for the WhiteSmoke item texts, a lighter bar
        /// under the item the mouse is over, and a thin grid line around the menu.
        /// </summary>
        public class GridStripRenderer : ToolStripProfessionalRenderer
        {
            static readonly Color Back = Color.FromArgb(30, 30, 30);
            /// <summary>
            /// Used only for an item that is both Selected and Enabled, so disabled items never
            /// light up.
            /// </summary>
            static readonly Color Hover = Color.FromArgb(70, 70, 70);
            static readonly Color Line = Color.FromArgb(90, 90, 90);

            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                using (SolidBrush b = new SolidBrush(Back))
                {
                    e.Graphics.FillRectangle(b, e.AffectedBounds);
                }
            }

            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
                using (Pen p = new Pen(Line))
                {
                    // Width - 1 and Height - 1 because DrawRectangle strokes to the right and
                    // bottom edges inclusively; full size would put those lines outside the strip.
                    e.Graphics.DrawRectangle(p, 0, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
                }
            }

            protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
            {
                using (SolidBrush b = new SolidBrush(Back))
                {
                    // Covers the image margin column with the menu background so it doesn't stand
                    // out.
                    e.Graphics.FillRectangle(b, e.AffectedBounds);
                }
            }

            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                using (SolidBrush b = new SolidBrush(e.Item.Selected && e.Item.Enabled ? Hover : Back))
                {
                    // Drawn from Point.Empty at the item's Size because this hook paints in the
                    // item's own coordinates.
                    e.Graphics.FillRectangle(b, new Rectangle(Point.Empty, e.Item.Size));
                }
            }

            protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
            {
                // Set before the base call so submenu arrows match the WhiteSmoke texts.
                e.ArrowColor = Color.WhiteSmoke;
                base.OnRenderArrow(e);
            }
        }
    }
}
