/*
 * Holds the three colors OnPaint reads: fill, hover border and pressed fill.
 */
using System.Drawing;

namespace ButtonCtrl
{
    public class CustomButtonStyle
    {
        public Color NormalColor { get; set; }
        public Color MouseHoverBorderColor { get; set; }
        public Color ClickColor { get; set; }
    }
}
