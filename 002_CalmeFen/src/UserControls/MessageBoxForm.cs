/*
 * Shows a borderless, always-on-top modal dialog with a message, a header caption and a
 * right-aligned row of flat buttons, and returns which button closed it. The static Show overloads
 * create a form, size the message label to its wrapped text, stack the button panel beneath it,
 * add the buttons for the chosen set, run ShowDialog and dispose the form. SetMessage does the
 * same layout on an existing instance from a text button list, and can also add a link and a check
 * box whose state IsChecked reports afterwards. Buttons carry a DialogResult, and the click
 * handlers wired to them set the form's result and close it. The form paints its own tiled header
 * and rounded border and can be dragged by clicking anywhere on it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ButtonCtrl;
using CalmeFen.Properties;


namespace UserControls
{
    /// <summary>
    /// Used as a replacement message box: callers either use the static Show methods or create an
    /// instance, set it up with SetMessage and call ShowDialog themselves, as MessageBoxWithLink
    /// does.
    /// </summary>
    public class MessageBoxForm : Form
    {
        #region User defined Declarations and Variables
        /// <summary>
        /// Win32 message for a left click in a non-client area; MouseDown sends it with HT_CAPTION
        /// so Windows starts a title-bar drag on this borderless form.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        /// <summary>
        /// Created with every instance but added to the form only when SetMessage is given a button
        /// list containing "checkbox"; IsChecked reads it either way.
        /// </summary>
        CheckBox newCheckBox = new CheckBox();
        #endregion
        #region Constructor
        /// <summary>
        /// Only builds the designer controls; no buttons exist until Show or SetMessage adds them
        /// to pnl_Buttons.
        /// </summary>
        public MessageBoxForm()
        {
            InitializeComponent();
        }                
        #endregion

        #region Properties
        /// <summary>
        /// Read after ShowDialog returns to learn whether the user ticked the check box SetMessage
        /// added; false unless ticked or set.
        /// </summary>
        public bool IsChecked
        {
            get { return newCheckBox.Checked; }
            set { newCheckBox.Checked = value; }
        }
        #endregion
        #region Public Methods

		// Display a message box with specified text. And no caption.
		public static DialogResult Show(string text)
		{
			// Delegates to the three-argument overload with an empty caption and a single Ok
			// button.
			return Show(text, string.Empty,MessageBoxFormButtons.OK);
		}
		
		// Display a message box with specified text and caption.
		public static DialogResult Show(string text, string caption)
		{
			return Show(text, caption,MessageBoxFormButtons.OK); 
		}
		
		// Display a message box with specified text, caption, and buttons.
		public static DialogResult Show(string text, string caption, MessageBoxFormButtons buttons)
		{
            // Any exception while building or showing the dialog is swallowed and reported as
            // DialogResult.Ignore, a value none of the buttons here returns.
            try
            {
			    MessageBoxForm msgBox = new MessageBoxForm();
			    msgBox.lblMessageText.Text = text;
                msgBox.lblBriveDorWin.Text = caption;
                // Height is first measured at the designer width of 329 pixels; the result drives
                // the whole vertical layout below.
                msgBox.lblMessageText.Height = CalcLabelHeight(msgBox.lblMessageText);
                // Text taller than 250 pixels at the narrow width is re-wrapped at 450 pixels, and
                // the form, close box and button panel are widened to match, so long messages grow
                // wider before growing taller.
                if (msgBox.lblMessageText.Height > 250)
                {
                    msgBox.lblMessageText.Width = 450;
                    msgBox.lblMessageText.Height = CalcLabelHeight(msgBox.lblMessageText);
                    msgBox.Width = 475;
                    msgBox.pic_Close.Left = msgBox.Right - 25;
                    msgBox.pnl_Buttons.Width = 435;
                }
                // The panel sits 15 pixels under the message and the form ends 10 pixels under the
                // panel: with the designer label at Y 67 and height 44, the panel top is 126, its
                // bottom 165 and the form height 175.
                msgBox.pnl_Buttons.Top = msgBox.lblMessageText.Bottom + 15;
                msgBox.Height = msgBox.pnl_Buttons.Bottom+10;

                // Running count of buttons added; each AddButton call uses it to place its button
                // one slot further left, so the first button added ends up rightmost.
                int nTotalBtns = 0;

                // Cancel is added first so it is rightmost; for YesNoCancel the row reads Yes, No,
                // Cancel from left to right, and for OKCancel it reads Ok, Cancel.
                if (buttons == MessageBoxFormButtons.OKCancel ||
                    buttons == MessageBoxFormButtons.RetryCancel ||
                   buttons == MessageBoxFormButtons.YesNoCancel)
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "Cancel", DialogResult.Cancel, nTotalBtns);
                }

                if (buttons == MessageBoxFormButtons.YesNo
                   || buttons == MessageBoxFormButtons.YesNoCancel)
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "No", DialogResult.No, nTotalBtns);
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "Yes", DialogResult.Yes, nTotalBtns);
                }

               
                // Close returns No, View Log Yes and Locate OK, so callers tell the three apart by
                // those results; the summary label is placed 3 pixels below the message label's
                // top edge.
                if (buttons == MessageBoxFormButtons.LocateLogOpenClose)
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "Close", DialogResult.No, nTotalBtns);
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "View Log", DialogResult.Yes, nTotalBtns);
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "Locate", DialogResult.OK, nTotalBtns);
                    msgBox.lblBkpSummary.Text = "Restore operation summary";
                    msgBox.lblBkpSummary.Location = new Point(msgBox.lblMessageText.Location.X, msgBox.lblMessageText.Location.Y + 3);
                    msgBox.lblBkpSummary.Show();
                }

                // Same as the set above without Locate, and with the backup wording on the summary
                // label.
                if (buttons == MessageBoxFormButtons.LogOpenClose)
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "Close", DialogResult.No, nTotalBtns);
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "View Log", DialogResult.Yes, nTotalBtns);
                    msgBox.lblBkpSummary.Text = "Backup operation summary";
                    msgBox.lblBkpSummary.Location = new Point(msgBox.lblMessageText.Location.X, msgBox.lblMessageText.Location.Y + 3);
                    msgBox.lblBkpSummary.Show();
                }

                if (buttons == MessageBoxFormButtons.OK || buttons == MessageBoxFormButtons.OKCancel)
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "Ok", DialogResult.OK, nTotalBtns);
                }

                // Continue returns No and Upgrade Yes, with Upgrade placed left of Continue.
                if (buttons == MessageBoxFormButtons.UpgradeContinue)
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "Continue", DialogResult.No, nTotalBtns);
                    nTotalBtns = nTotalBtns + 1;
                    AddButton(msgBox, "Upgrade", DialogResult.Yes, nTotalBtns);
                }
                
			    // Blocks until a button handler or the close box closes the form; the form is
			    // disposed here, so callers only get the result.
			    DialogResult result = msgBox.ShowDialog();
                msgBox.Dispose();
                return result;
            }
            catch
            {
                return DialogResult.Ignore;
            }
		}
        
        /// <summary>
        /// Fills then outlines a rounded rectangle. The bounds shrink by the pen width rounded up
        /// so the stroke stays inside them: for a 1-pixel pen the rectangle (-1, -1, W+1, H+1)
        /// passed by Paint becomes (0, 0, W-1, H-1). CornerRadius is the width and height of the
        /// ellipse each corner arc is cut from. Exceptions are ignored, leaving whatever was
        /// already drawn.
        /// </summary>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);

                DrawPen.StartCap = DrawPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                GraphicsPath gfxPath = new GraphicsPath();

                // Quarter arcs go clockwise from the top-left corner (start angles 180, 270, 0,
                // 90); the path joins consecutive arcs with straight edges and CloseAllFigures
                // adds the last edge back to the first arc.
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();

                SolidBrush fillBrush = new SolidBrush(FillColor);
                gfx.FillPath(fillBrush, gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
                fillBrush.Dispose();
                gfxPath.Dispose();
            }
            catch
            { }
        }
        #endregion

        #region Events
        /// <summary>
        /// Tiles the header image across the full width at the image's own height, then draws a
        /// rounded border around the whole form with a transparent fill so only the outline covers
        /// the background. Painting errors are swallowed.
        /// </summary>
        private void MessageBoxForm_Paint(object sender, PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;
            try
            {
                Image imgTile = Resources.ide_msgbox_hedbg;

                TextureBrush tileBrush = new TextureBrush(imgTile, WrapMode.Tile);
                Rectangle backRec = new Rectangle(0, 0, Width, imgTile.Height);
                gfx.FillRectangle(tileBrush, backRec);
                // One pixel larger on each side than the client area, so after the inflate in
                // DrawRoundedRectangle the outline runs along the form's edge.
                Rectangle borderRect = new Rectangle(-1, -1, Width + 1, Height + 1);
                Pen borderPen = new Pen(Color.FromArgb(120, 150, 166));
                DrawRoundedRectangle(gfx, borderRect, 8, borderPen, Color.Transparent);
                borderPen.Dispose();
                tileBrush.Dispose();
                imgTile.Dispose();
            }
            catch
            { }

        }
        /// <summary>
        /// Releasing the mouse capture and sending a caption hit to the window makes Windows drag
        /// the form as though its title bar were pressed, since FormBorderStyle.None leaves it
        /// without one.
        /// </summary>
        private void MessageBoxForm_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
            catch
            { }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Measures wrapped text at the label's current client width with unlimited height, so only
        /// the number of wrapped lines decides the result. The result is never below one font line,
        /// even for empty text, plus the label's top and bottom padding; on an exception it returns
        /// 0.
        /// </summary>
        private static int CalcLabelHeight(Label lbl)
        {
            try
            {
                Size proposedSize = new Size(lbl.ClientSize.Width, int.MaxValue);
                proposedSize = TextRenderer.MeasureText(lbl.Text, lbl.Font, proposedSize, TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak);
                int lineHeight = proposedSize.Height;
                if (lineHeight < lbl.Font.Height)
                    lineHeight = lbl.Font.Height;
                return lineHeight + lbl.Padding.Vertical;
            }
            catch
            {
                return 0;
            }
        }


        /// <summary>
        /// Creates one flat, white-captioned button whose click copies its DialogResult to the
        /// form, adds it to the panel and sets its Left from its slot number. With a 326-pixel
        /// panel and 75-pixel buttons, slot 1 sits at 326-75-10 = 241 and slot 2 at 326-150-20 =
        /// 156, leaving a 10-pixel gap per slot from the right.
        /// </summary>
        private static void AddButton(MessageBoxForm msgBox, string strBtnCaption, DialogResult dlgResult, int nTotalBtns)
        {
            try
            {
                ButtonCtrl.ButtonCtrl btn;
                btn = new ButtonCtrl.ButtonCtrl();
                btn.Text = strBtnCaption;
                btn.AutoSize = true;
                btn.FlatStyle = FlatStyle.Popup;
                btn.FlatAppearance.BorderSize = 0;
                btn.FlatAppearance.MouseDownBackColor = Color.Transparent;
                btn.FlatAppearance.MouseOverBackColor = Color.Transparent;
                btn.FlatAppearance.BorderColor = Color.FromArgb(217, 230, 241);
                btn.FlatStyle = FlatStyle.Flat;
                btn.ForeColor = Color.White;
                btn.Font = new Font("Arial", 13f, FontStyle.Bold, GraphicsUnit.Pixel);
                btn.DialogResult = dlgResult;
                btn.Click += new EventHandler(msgBox.btnNewButton_Click);
                msgBox.pnl_Buttons.Controls.Add(btn);
                btn.Left = msgBox.pnl_Buttons.Width - btn.Width * nTotalBtns - 10 * nTotalBtns;
            }
            catch
            {

            }


        }
        /// <summary>
        /// Instance form of AddButton used by SetMessage: same look and placement, but the click
        /// handler is picked by name from strClickEvent, and a name not listed in the switch adds
        /// no handler.
        /// </summary>
        private void AddButton(string strBtnCaption, DialogResult dlgResult, int nTotalBtns, string strClickEvent)
        {
            try
            {
                // The flat button control, as in the static AddButton: a plain Button would show
                // its white caption on the light form.
                ButtonCtrl.ButtonCtrl btn;
                btn = new ButtonCtrl.ButtonCtrl();
                btn.Text = strBtnCaption;
                btn.AutoSize = true;
                btn.FlatStyle = FlatStyle.Popup;
                btn.FlatAppearance.BorderSize = 0;
                btn.FlatAppearance.MouseDownBackColor = Color.Transparent;
                btn.FlatAppearance.MouseOverBackColor = Color.Transparent;
                btn.FlatAppearance.BorderColor = Color.FromArgb(217, 230, 241);
                btn.FlatStyle = FlatStyle.Flat;
                btn.ForeColor = Color.White;
                btn.Font = new Font("Arial", 13f, FontStyle.Bold, GraphicsUnit.Pixel);
                btn.DialogResult = dlgResult;
                // View and Close reuse the Yes and No handlers, while Continue, Upgrade and
                // Authenticate set No, Yes and Yes, matching the DialogResult passed in.
                switch (strClickEvent)
                {
                    case "CancelClick": btn.Click += new EventHandler(btnCancel_Click); break;
                    case "NoClick": btn.Click += new EventHandler(btnNo_Click); break;
                    case "YesClick": btn.Click += new EventHandler(btnYes_Click); break;
                    case "OkClick": btn.Click += new EventHandler(btnOk_Click); break;
                    case "ContinueClick": btn.Click += new EventHandler(btnContinue_Click); break;
                    case "UpgradeClick": btn.Click += new EventHandler(btnUpgrade_Click); break;
                    case "ViewClick": btn.Click += new EventHandler(btnYes_Click); break;
                    case "CloseClick": btn.Click += new EventHandler(btnNo_Click); break;
                    case "AuthenticateClick": btn.Click += new EventHandler(btnAuthenticate_Click); break;
                    default: break;
                }
                pnl_Buttons.Controls.Add(btn);
                btn.Left = pnl_Buttons.Width - btn.Width * nTotalBtns - 10 * nTotalBtns;
            }
            catch
            {

            }


        }

        /// <summary>
        /// Shared handler for buttons from the static AddButton: copies the clicked button's
        /// DialogResult to the form and closes it, which ends ShowDialog with that result; a sender
        /// that is not a Button is ignored.
        /// </summary>
        private void btnNewButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender is Button)
                {
                    Button btn = sender as Button;
                    this.DialogResult = btn.DialogResult;
                    Close();
                }

            }
            catch
            {

            }
        }
        /// <summary>
        /// Each fixed-result handler sets one DialogResult and closes the form; the results match
        /// the DialogResult values SetMessage gives the buttons they are attached to.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
            catch
            {

            }
        }
        private void btnNo_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.No;
                Close();
            }
            catch
            {

            }
        }
        private void btnYes_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Yes;
                Close();
            }
            catch
            {

            }
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Continue is reported as No, the same result as the No and Close buttons.
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.No;
                Close();
            }
            catch
            {

            }
        }
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Yes;
                Close();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Authenticate also ends the dialog with Yes, so callers cannot tell it from Yes or
        /// Upgrade by the result alone.
        /// </summary>
        private void btnAuthenticate_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Yes;
                Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Must be set before SetMessage, which reads it to decide whether to show linkLabel1
        /// between the message and the buttons.
        /// </summary>
        public bool IsLinkVisible { get; set; }

        /// <summary>
        /// Lays out an existing instance from a text button list instead of the enum. Everything
        /// before the first colon selects buttons by case-insensitive substring match, and
        /// everything after it becomes the check box caption. For example, "OK,CheckBox:Remember"
        /// adds an OK button and a check box labelled Remember. Buttons are added in a fixed order,
        /// Cancel first and so rightmost, whatever order the words come in.
        /// </summary>
        [Obsolete("This method is obsolete. Use MessageBoxForm.Show instead.")]
        public void SetMessage(string strMessage, string strButtons)
        {
            try
            {
                // The full string is kept because the button list below is cut at the colon but
                // the check box caption comes from after it.
                string strSave = strButtons;
                if (strButtons.Contains(":"))
                {
                    strButtons = strButtons.Substring(0, strButtons.IndexOf(":"));
                }
                
                lblMessageText.Text = strMessage;
                lblMessageText.Height = CalcLabelHeight(lblMessageText);
                if (lblMessageText.Height > 250)
                {
                    lblMessageText.Width = 450;
                    lblMessageText.Height = CalcLabelHeight(lblMessageText);
                    this.Width = 475;
                    pic_Close.Left = this.Right - 25;
                    pnl_Buttons.Width = 435;
                }
                // With a link, the link label goes 5 pixels under the message and the button panel
                // 15 pixels under the link instead of under the message.
                if (IsLinkVisible)
                {
                    linkLabel1.Visible = true;
                    linkLabel1.Location = new Point(lblMessageText.Left, lblMessageText.Bottom + 5);
                    pnl_Buttons.Top = linkLabel1.Bottom + 15;
                }
                else
                {
                    pnl_Buttons.Top = lblMessageText.Bottom + 15;
                }
                this.Height = pnl_Buttons.Bottom+10;

                int nTotalBtns = 0;

                // Each test is an independent substring match on the lowered list, so one string
                // can add several buttons: "YesNo" adds No then Yes, giving Yes, No from left to
                // right.
                if (strButtons.Trim().ToLower().Contains("cancel"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("Cancel", DialogResult.Cancel, nTotalBtns, "CancelClick");
                }

                if (strButtons.Trim().ToLower().Contains("no"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("No", DialogResult.No, nTotalBtns, "NoClick");
                }
                if (strButtons.Trim().ToLower().Contains("close"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("Close", DialogResult.No, nTotalBtns, "CloseClick");
                }

                if (strButtons.Trim().ToLower().Contains("yes"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("Yes", DialogResult.Yes, nTotalBtns, "YesClick");
                }
                if (strButtons.Trim().ToLower().Contains("ok"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("OK", DialogResult.OK, nTotalBtns, "OkClick");
                }

                if (strButtons.Trim().ToLower().Contains("continue"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("Continue", DialogResult.No, nTotalBtns, "ContinueClick");
                }
                if (strButtons.Trim().ToLower().Contains("upgrade"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("Upgrade", DialogResult.Yes, nTotalBtns, "UpgradeClick");
                }
                if (strButtons.Trim().ToLower().Contains("authenticate"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("Authenticate", DialogResult.Yes, nTotalBtns, "AuthenticateClick");
                }
                if (strButtons.Trim().ToLower().Contains("view"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("View", DialogResult.Yes, nTotalBtns, "ViewClick");
                }
                // Adds a View Log button returning Yes and shows the summary label with its
                // designer text unless the locate test below replaces it.
                if (strButtons.Trim().ToLower().Contains("logopen"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("View Log", DialogResult.Yes, nTotalBtns, "ViewClick");
                    lblBkpSummary.Location = new Point(lblMessageText.Location.X, lblMessageText.Location.Y + 3);
                    lblBkpSummary.Show();
                }
                if (strButtons.Trim().ToLower().Contains("locate"))
                {
                    nTotalBtns = nTotalBtns + 1;
                    AddButton("Locate", DialogResult.OK, nTotalBtns, "LocateClick");
                    lblBkpSummary.Text = "Restore operation summary";
                    lblBkpSummary.Location = new Point(lblMessageText.Location.X, lblMessageText.Location.Y + 3);
                    lblBkpSummary.Show();
                }

                // The check box test runs on the cut list, so "checkbox" must come before the
                // colon; with no colon the caption falls back to "CheckBox1".
                if (strButtons.Trim().ToLower().Contains("checkbox"))
                {
                    string strChkLbl = string.Empty;
                    strButtons = strSave;
                    if (strButtons.Trim().ToLower().Contains("checkbox"))
                    {
                        
                        if (strButtons.Contains(":"))
                        {
                            strChkLbl = strButtons.Substring(strButtons.IndexOf(':')+1);
                        }
                        else
                        {
                            strChkLbl = "CheckBox1";
                        }
                    }
                    
                    newCheckBox.AutoSize = true;
                    
                    newCheckBox.BackColor = System.Drawing.Color.Transparent;
                    newCheckBox.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
                    // Placed one pixel under the button panel, and the form height becomes panel
                    // bottom plus 30 instead of plus 10 to make room for it.
                    newCheckBox.Location = new System.Drawing.Point(lblMessageText.Left, pnl_Buttons.Bottom + 1);
                    newCheckBox.Name = "checkBox1";
                    newCheckBox.Size = new System.Drawing.Size(85, 19);
                    newCheckBox.TabIndex = 3;
                    newCheckBox.Text = strChkLbl;
                    newCheckBox.UseVisualStyleBackColor = false;

                    this.Controls.Add(newCheckBox);
                    this.Height = pnl_Buttons.Bottom + 30;
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Closing from the close picture with no result set ends ShowDialog with Cancel, as
        /// Windows Forms does for a modal form closed without a DialogResult.
        /// </summary>
        private void pic_Close_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch
            { }
        }
        /// <summary>
        /// Sets the header label from Util.ProductName when the form is first shown; a failure
        /// leaves the label as it was.
        /// </summary>
        private void MessageBoxForm_Load(object sender, EventArgs e)
        {
            try
            { 
               lblBriveDorWin.Text = CalmeFen.Util.ProductName;
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Hands the link text to Process.Start, which opens it through the shell, then closes the
        /// dialog; if starting fails the exception is swallowed and the dialog stays open.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(this.linkLabel1.Text);
                this.Close();
            }
            catch
            { }
        }        
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer container owning components such as imageList1; Dispose releases it along with
        /// the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label lblBriveDorWin;
        private ImageList imageList1;
        private PictureBox pict_MessageIcon;
        private Panel pnl_Buttons;
        private Label lblMessageText;
        private PictureBox pic_Close;
        private Label lblBkpSummary;
        /// <summary>
        /// Internal rather than private so MessageBoxWithLink in the same assembly can set the link
        /// text.
        /// </summary>
        internal LinkLabel linkLabel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: a borderless, topmost, centred form of 369 by 218 with the
        /// summary label, link label and close picture hidden; Show and SetMessage then resize and
        /// move these controls from the positions set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxForm));
            this.lblBriveDorWin = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pict_MessageIcon = new System.Windows.Forms.PictureBox();
            this.pnl_Buttons = new System.Windows.Forms.Panel();
            this.lblMessageText = new System.Windows.Forms.Label();
            this.pic_Close = new System.Windows.Forms.PictureBox();
            this.lblBkpSummary = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pict_MessageIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).BeginInit();
            this.SuspendLayout();
            // 
            // lblBriveDorWin
            // 
            this.lblBriveDorWin.AutoSize = true;
            this.lblBriveDorWin.BackColor = System.Drawing.Color.Transparent;
            this.lblBriveDorWin.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBriveDorWin.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.lblBriveDorWin.Location = new System.Drawing.Point(12, 12);
            this.lblBriveDorWin.Name = "lblBriveDorWin";
            this.lblBriveDorWin.Size = new System.Drawing.Size(53, 19);
            this.lblBriveDorWin.TabIndex = 77;
            this.lblBriveDorWin.Text = "BriveDor";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Error");
            this.imageList1.Images.SetKeyName(1, "Information");
            this.imageList1.Images.SetKeyName(2, "Question");
            this.imageList1.Images.SetKeyName(3, "Warning");
            // 
            // pict_MessageIcon
            // 
            this.pict_MessageIcon.BackColor = System.Drawing.Color.Transparent;
            this.pict_MessageIcon.Location = new System.Drawing.Point(285, 12);
            this.pict_MessageIcon.Name = "pict_MessageIcon";
            this.pict_MessageIcon.Size = new System.Drawing.Size(28, 28);
            this.pict_MessageIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pict_MessageIcon.TabIndex = 76;
            this.pict_MessageIcon.TabStop = false;
            this.pict_MessageIcon.Visible = false;
            // 
            // pnl_Buttons
            // 
            this.pnl_Buttons.BackColor = System.Drawing.Color.Transparent;
            this.pnl_Buttons.Location = new System.Drawing.Point(22, 159);
            this.pnl_Buttons.Name = "pnl_Buttons";
            this.pnl_Buttons.Size = new System.Drawing.Size(326, 39);
            this.pnl_Buttons.TabIndex = 75;
            // 
            // lblMessageText
            // 
            this.lblMessageText.BackColor = System.Drawing.Color.Transparent;
            this.lblMessageText.ForeColor = System.Drawing.Color.Black;
            this.lblMessageText.Location = new System.Drawing.Point(16, 67);
            this.lblMessageText.Name = "lblMessageText";
            this.lblMessageText.Size = new System.Drawing.Size(329, 44);
            this.lblMessageText.TabIndex = 74;
            this.lblMessageText.Text = "Message";
            // 
            // pic_Close
            // 
            this.pic_Close.BackColor = System.Drawing.Color.Transparent;
            this.pic_Close.Image = ((System.Drawing.Image)(resources.GetObject("pic_Close.Image")));
            this.pic_Close.Location = new System.Drawing.Point(348, 12);
            this.pic_Close.Name = "pic_Close";
            this.pic_Close.Size = new System.Drawing.Size(9, 10);
            this.pic_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Close.TabIndex = 73;
            this.pic_Close.TabStop = false;
            this.pic_Close.Visible = false;
            this.pic_Close.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pic_Close_MouseUp);
            // 
            // lblBkpSummary
            // 
            this.lblBkpSummary.AutoSize = true;
            this.lblBkpSummary.BackColor = System.Drawing.Color.Transparent;
            this.lblBkpSummary.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBkpSummary.ForeColor = System.Drawing.Color.Black;
            this.lblBkpSummary.Location = new System.Drawing.Point(20, 40);
            this.lblBkpSummary.Name = "lblBkpSummary";
            this.lblBkpSummary.Size = new System.Drawing.Size(169, 15);
            this.lblBkpSummary.TabIndex = 79;
            this.lblBkpSummary.Text = "Interactive backup summary";
            this.lblBkpSummary.Visible = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(19, 117);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(312, 38);
            this.linkLabel1.TabIndex = 80;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "linkLabel1";
            this.linkLabel1.Visible = false;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // MessageBoxForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(239, 243, 250);
            this.ClientSize = new System.Drawing.Size(369, 218);
            this.ControlBox = false;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.lblBkpSummary);
            this.Controls.Add(this.lblBriveDorWin);
            this.Controls.Add(this.pict_MessageIcon);
            this.Controls.Add(this.pnl_Buttons);
            this.Controls.Add(this.lblMessageText);
            this.Controls.Add(this.pic_Close);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MessageBoxForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MessageBoxForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MessageBoxForm_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MessageBoxForm_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pict_MessageIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
