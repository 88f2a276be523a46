/*
 * Paints a ButtonCtrl into a white bitmap after driving it through mouse, focus and enabled
 * changes, then reads three things from the pixels: the fill at the centre, whether the top-left
 * corner has the hover border colour, and whether the dotted frame colour appears on row 2. The
 * state left by one raised event carries into the next check, so each test's steps must keep their
 * order.
 */
using System.Drawing;
using System.Windows.Forms;
using ButtonCtrl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ButtonCtrl's painting in each state, read from a bitmap it is painted into.
    /// </summary>
    public class ButtonCtrlTests
    {
        /// <summary>
        /// HasDottedFrame looks for this colour, and a single pixel of it on the scanned row counts
        /// as a dotted frame.
        /// </summary>
        private static readonly Color DottedFrame = Color.FromArgb(80, 122, 134);

        private static Bitmap Paint(ButtonCtrl.ButtonCtrl btn)
        {
            Bitmap bmp = new Bitmap(btn.Width, btn.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // OnPaint is protected, so it is called through reflection with a clip covering
                // the whole control; any pixel it does not paint stays white from the Clear above.
                btn.GetType().GetMethod("OnPaint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(btn, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, btn.Width, btn.Height)) });
            }
            return bmp;
        }

        private static bool HasDottedFrame(Bitmap bmp)
        {
            // Only row 2 is scanned, skipping two pixels at each end, so the frame is seen only if
            // it crosses that row.
            for (int x = 2; x < bmp.Width - 2; x++)
            {
                if (bmp.GetPixel(x, 2).ToArgb() == DottedFrame.ToArgb())
                {
                    return true;
                }
            }
            return false;
        }

        private static void Check(ButtonCtrl.ButtonCtrl btn, Color fill, bool bRing, bool bDotted)
        {
            using (Bitmap bmp = Paint(btn))
            {
                Assert.Equal(fill.ToArgb(), bmp.GetPixel(btn.Width / 2, btn.Height / 2).ToArgb());
                // This is true only when the exact corner pixel matches the hover border colour of
                // the current CustomStyle, so changing that colour changes what counts as a ring.
                Assert.Equal(bRing, bmp.GetPixel(0, 0).ToArgb() == btn.CustomStyle.MouseHoverBorderColor.ToArgb());
                Assert.Equal(bDotted, HasDottedFrame(bmp));
            }
        }

        [Fact]
        public void PaintsEachState()
        {
            using (ButtonCtrl.ButtonCtrl btn = new ButtonCtrl.ButtonCtrl { Size = new Size(80, 26) })
            {
                Check(btn, CustomButtonColor.Default_Normal, false, false);
                TestEnvironment.Raise(btn, "OnMouseEnter");
                Check(btn, CustomButtonColor.Default_Normal, true, false);
                TestEnvironment.Raise(btn, "OnMouseDown");
                Check(btn, CustomButtonColor.Default_Click, false, true);
                TestEnvironment.Raise(btn, "OnMouseUp");
                Check(btn, CustomButtonColor.Default_Normal, false, false);
                TestEnvironment.Raise(btn, "OnEnter");
                // After OnEnter both the ring and the dotted frame are expected; after OnLeave and
                // then OnGotFocus the ring stays but the frame does not.
                Check(btn, CustomButtonColor.Default_Normal, true, true);
                TestEnvironment.Raise(btn, "OnLeave");
                TestEnvironment.Raise(btn, "OnGotFocus");
                Check(btn, CustomButtonColor.Default_Normal, true, false);
                btn.Enabled = false;
                // Disabled, the button is filled with a fixed grey and shows neither ring nor
                // frame.
                Check(btn, Color.FromArgb(157, 157, 157), false, false);
            }
        }

        [Fact]
        public void ColourSchemesApplyThroughCustomStyle()
        {
            using (ButtonCtrl.ButtonCtrl btn = new ButtonCtrl.ButtonCtrl { Size = new Size(80, 26) })
            {
                // All three colours are set, so the fill changes in both the normal and the
                // pressed state, and Check compares the corner against the new hover border
                // colour.
                btn.CustomStyle.NormalColor = CustomButtonColor.Upgrade_Normal;
                btn.CustomStyle.ClickColor = CustomButtonColor.Upgrade_Click;
                btn.CustomStyle.MouseHoverBorderColor = CustomButtonColor.Upgrade_MouseOverBorder;
                Check(btn, CustomButtonColor.Upgrade_Normal, false, false);
                TestEnvironment.Raise(btn, "OnMouseDown");
                Check(btn, CustomButtonColor.Upgrade_Click, false, true);
            }
        }
    }
}
