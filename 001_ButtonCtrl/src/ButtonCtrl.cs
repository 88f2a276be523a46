/*
 * Draws a flat Windows Forms button whose look follows a recorded interaction state. The mouse,
 * keyboard, focus and Enabled overrides each call the base handler and then set enmEventType.
 * OnPaint reads that state and picks a fill color from CustomStyle. When a pen exists (Hover or
 * Enter), it first fills the whole control with the hover border color. It then fills an inset
 * rectangle, adds a dotted frame for Click or Enter, and draws the centered text. The brush and
 * pen are created and disposed inside each paint, and the paint and event overrides swallow any
 * exception.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace ButtonCtrl
{
    public class ButtonCtrl : Button
    {
        #region "Event调用"
        /// <summary>
        /// Current visual state, written only by the input, focus and Enabled overrides and read
        /// only by OnPaint. Normal is the enum's zero value, so a new button starts in Normal.
        /// </summary>
        private EventType enmEventType;
        /// <summary>
        /// Hover and Enter fill the same way, but Enter also gets the dotted frame. Click uses
        /// ClickColor with the frame, and Disable uses a fixed gray.
        /// </summary>
        private enum EventType
        {
            Normal,
            Hover,
            Enter,
            Click,
            Disable
        }
        #endregion

        #region "Variable Declaration"

        /// <summary>
        /// Created in OnPaint only for Hover and Enter, and set back to null at the end of that
        /// paint. Whether it is null decides if the outer border fill is drawn.
        /// </summary>
        private Pen myPen;
        /// <summary>
        /// Background brush for the inset rectangle, created fresh by the switch in each OnPaint
        /// and disposed at its end.
        /// </summary>
        private Brush brush;

        /// <summary>
        /// Container made by InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Shows the style in the property grid as an expandable node, and makes the designer
        /// serialize its three colors rather than the object reference.
        /// </summary>
        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CustomButtonStyle CustomStyle { get; set; }

        #region "Constructor & Destructor"
        //'Constructor
        public ButtonCtrl()
        {
            // Must run first so that components exists before Dispose can be called.
            InitializeComponent();

            // Draws through an off-screen buffer, so the layered fills in OnPaint do not flicker.
            this.DoubleBuffered = true;
            this.AutoSize = false;
            //Button背景设置为透明
            this.BackColor = System.Drawing.Color.Transparent;
            this.ForeColor = System.Drawing.Color.White;

            //'设置按钮边框填充的颜色为透明
            this.FlatAppearance.BorderSize = 0;
            // With no border and transparent press and hover colors, the base flat painting adds
            // no tint under the custom drawing.
            this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.FlatStyle = FlatStyle.Flat;

            // Each button gets its own style object, and Color is a struct, so later changes to
            // the CustomButtonColor fields do not reach buttons that already exist.
            CustomButtonStyle style = new CustomButtonStyle();
            style.NormalColor = CustomButtonColor.Default_Normal;
            style.ClickColor = CustomButtonColor.Default_Click;
            style.MouseHoverBorderColor = CustomButtonColor.Default_MouseHoverBorder;

            CustomStyle = style;
        }
        #endregion

        #region "Private Functions"
        //'绘制圆角矩形，修改边框线宽会影响到按钮背景形状的原因是Pen的StartCap和EndCap没有设置
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, System.Drawing.Pen DrawPen, Color FillColor)
        {
            // Setting DrawPen.StartCap throws when the pen is null, which it is outside Hover and
            // Enter, so the catch skips the fill in those states.
            try
            {
                DrawPen.StartCap = LineCap.Round;
                DrawPen.EndCap = LineCap.Round;

                // The path traces the four straight edges of Bounds and is filled, not stroked, so
                // the pen only serves as the null gate.
                GraphicsPath gfxPath = new GraphicsPath();

                gfxPath.AddLine(Bounds.X, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y);
                gfxPath.AddLine(Bounds.X + Bounds.Width, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height);
                gfxPath.AddLine(Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y + Bounds.Height);
                gfxPath.AddLine(Bounds.X, Bounds.Y + Bounds.Height, Bounds.X, Bounds.Y);

                gfxPath.CloseAllFigures();

                // The fill uses the style's hover border color. The inset rectangle that OnPaint
                // draws next covers all but a 2-pixel edge, and that edge becomes the visible
                // border.
                System.Drawing.SolidBrush borderBrush = new System.Drawing.SolidBrush(this.CustomStyle.MouseHoverBorderColor);
                gfx.FillPath(borderBrush, gfxPath);
                borderBrush.Dispose();
                gfxPath.Dispose();
            }
            catch { }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                // Base painting goes first, so the custom fills and text land on top of it. If
                // CustomStyle is null, the reads below throw, the catch swallows the exception,
                // and only the base drawing remains.
                base.OnPaint(pe);

                // Worked example: a 100x30 button gives rect (2,2,96,26), which leaves a 2-pixel
                // strip of shapeRect around it for the border color.
                Rectangle rect = new Rectangle(2, 2, this.Width - 4, this.Height - 4);
                Rectangle shapeRect = new Rectangle(0, 0, this.Width, this.Height);
                
                // The switch assigns a brush in every branch, so it is never null by the time of
                // the fill and dispose below.
                switch (enmEventType)
                {
                    case EventType.Normal:
                        this.brush = new SolidBrush(this.CustomStyle.NormalColor);
                        break;
                    case EventType.Hover:
                    case EventType.Enter:
                        this.brush = new SolidBrush(this.CustomStyle.NormalColor);
                        // The only place a pen is made, which is why only Hover and Enter show the
                        // colored border.
                        this.myPen = new Pen(this.CustomStyle.MouseHoverBorderColor);
                        break;
                    case EventType.Click:
                        this.brush = new SolidBrush(this.CustomStyle.ClickColor);
                        break;
                    case EventType.Disable:
                        this.brush = new SolidBrush(Color.FromArgb(157, 157, 157));
                        break;
                    default:
                        this.brush = new SolidBrush(this.CustomStyle.NormalColor);
                        break;
                }

                //'绘制背景外形
                DrawRoundedRectangle(pe.Graphics, shapeRect, 4, this.myPen, Color.Transparent);
                //'绘制背景图形
                pe.Graphics.FillRectangle(this.brush, rect);

                // The dotted frame is drawn on the same inset rectangle, so it sits just inside
                // the border strip.
                if (enmEventType == EventType.Click || enmEventType == EventType.Enter)
                {
                    //'设置虚线框式样
                    System.Drawing.Pen framePen = new Pen(Color.FromArgb(80, 122, 134));
                    framePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    //'绘制
                    pe.Graphics.DrawRectangle(framePen, rect);
                    framePen.Dispose();
                }
                //'Draw Text On Button
                //'must use "| TextFormatFlags.WordBreak", because Single-line text does not show mnemonic underline character if FORMFLAGS.NO_PREFIX is not specified
                TextFormatFlags textFormat = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
                // The text is drawn last, over the full client area, so no fill covers it.
                TextRenderer.DrawText(pe.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, textFormat);

                // Disposing and nulling the pen means the next paint passes null, and so skips the
                // border, unless that paint is again Hover or Enter.
                if (this.myPen != null)
                {
                    this.myPen.Dispose();
                    this.myPen = null;
                }
                // Both GDI objects are released each paint. If an earlier step throws, the catch
                // skips this release.
                this.brush.Dispose();
                this.brush = null;
            }
            catch
            {
                /* To avoid draw error report every time*/
            }
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            try
            {
                base.OnMouseEnter(e);
                // This only records the state. The new look appears on the next paint.
                enmEventType = EventType.Hover;
            }
            catch { }
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            try
            {
                base.OnMouseLeave(e);
                enmEventType = EventType.Normal;
            }
            catch { }
        }
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            try
            {
                base.OnMouseDown(mevent);
                // Pressing shows ClickColor with the dotted frame until OnMouseUp resets the
                // state.
                enmEventType = EventType.Click;


            }
            catch { }
        }
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            try
            {
                base.OnMouseUp(mevent);
                // The state returns to Normal, not Hover, even if the pointer is still over the
                // button. Invalidate repaints at once with that look.
                enmEventType = EventType.Normal;
                Invalidate();
            }
            catch { }
        }
        protected override void OnEnter(EventArgs e)
        {
            try
            {
                base.OnEnter(e);
                // OnGotFocus checks for this state and keeps it, so focus that arrives through
                // Enter shows the dotted frame.
                enmEventType = EventType.Enter;
            }
            catch { }
        }
        protected override void OnLeave(EventArgs e)
        {
            try
            {
                base.OnLeave(e);
                // Leaving the control clears both the hover and the frame look.
                enmEventType = EventType.Normal;
            }
            catch { }
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            try
            {
                base.OnEnabledChanged(e);
                // Enabled true always resets to Normal, whatever the state was before the button
                // was disabled.
                if (this.Enabled == false)
                {
                    enmEventType = EventType.Disable;
                }
                else
                {
                    enmEventType = EventType.Normal;
                }
                this.Invalidate();
                // Paints the button now, so the disabled or enabled look is drawn at once even if
                // the caller blocks straight after changing Enabled; no other message is handled.
                this.Update();
            }

            catch { }
        }
        protected override void OnGotFocus(EventArgs e)
        {
            try
            {
                base.OnGotFocus(e);
                // Focus paints the hover look. If OnEnter has already run, its Enter state stays,
                // so the dotted frame shows.
                if (enmEventType != EventType.Enter)
                    enmEventType = EventType.Hover;
            }
            catch { }
        }
        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            try
            {
                base.OnKeyUp(kevent);
                // Releasing a key ends the pressed look that OnKeyPress set.
                enmEventType = EventType.Normal;

            }
            catch { }
        }
        protected override void OnLostFocus(EventArgs e)
        {
            try
            {
                base.OnLostFocus(e);
                // Losing focus clears the hover or Enter look that the focus handlers set.
                enmEventType = EventType.Normal;
            }
            catch { }
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            try
            {
                base.OnKeyPress(e);
                // A key press shows the pressed look until the matching OnKeyUp.
                enmEventType = EventType.Click;
            }
            catch { }
        }
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose (disposing true) and only once
            // InitializeComponent has created it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Creates an empty container. No components are added to it here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
