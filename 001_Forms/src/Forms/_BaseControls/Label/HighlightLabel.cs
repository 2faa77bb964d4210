/*
 * Highlights a label while the mouse is over it. On enter it saves the border style and back color
 * and switches to a 3D border and a fixed color. On leave it restores the saved values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Forms._BaseControls.Label
{
    public class HighlightLabel : System.Windows.Forms.Label
    {
        private Color _backcolorCache;
        private BorderStyle _borderstyleCache;

        public HighlightLabel()
        {
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);

            // The values are saved again on every enter, so changes made outside hover are kept.
            // Changes made during hover are overwritten on leave.
            _borderstyleCache = BorderStyle;
            _backcolorCache = BackColor;

            BorderStyle = BorderStyle.Fixed3D;
            BackColor = Color.FromArgb(216, 223, 229);
        }


        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);

            BorderStyle = _borderstyleCache;
            BackColor = _backcolorCache;
        }

    }
}
