/*
 * Runs the borderless main window of the plug-in. The constructor loads the resource dictionary
 * and writes the local backup path into two files in the startup folder. Painting draws a
 * gradient, a frame and two dashed separators. Pressing on the bare form drags the window through
 * Win32 messages. The picture boxes act as buttons: shared handlers tell them apart by control
 * Name and swap normal, hover and pressed images. On release they close or minimize the form or
 * open a modal SQL, Exchange or SharePoint form. The help icon opens a menu for online help or an
 * error report.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text;
using CalmeFen.ExchServer;
using CalmeFen.SharePointServer;
using CalmeFen.SQLServer;
using CalmeFen.Utility;

namespace CalmeFen
{
    public partial class MainUI : Form
    {
        #region Fields

        /// <summary>
        /// Sent together from MainUI_MouseDown, these values make Windows treat a press in the
        /// client area as a press on the title bar. That starts a window move, which this form
        /// needs because it has no border or caption.
        /// </summary>
        public const Int32 WM_NCLBUTTONDOWN = 0xA1;
        public const Int32 HT_CAPTION = 0x2;

        /// <summary>
        /// Holds the file name read from the resource key "IBLocalAppPathFName" in the constructor;
        /// it stays empty until that lookup runs.
        /// </summary>
        private string IBLOCAL_PATH_FILE_NAME = String.Empty;

        #endregion

        #region Public Functions

        /// <summary>
        /// Releases the mouse capture the form takes on a button press, so the caption message sent
        /// next can start the move.
        /// </summary>
        [DllImport("user32.dll")]
        /*
         * <summary>
         * Provides CalmeFen.MainUI.ReleaseCapture method.
         * </summary>
         * 
         * <returns>
         *          Returns CalmeFen.MainUI.ReleaseCapture as bool.
         * </returns>
         */
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Sends a message synchronously to a window handle; here it is called from
        /// MainUI_MouseDown with the caption hit-test values.
        /// </summary>
        [DllImport("user32.dll")]
        /*
         * <summary>
         * Provides CalmeFen.MainUI.SendMessage method.
         * </summary>
         * 
         * <returns>
         *          Returns CalmeFen.MainUI.SendMessage as Int32.
         * </returns>
         */
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);

        #endregion

        #region Constructors

        /*
         * <summary>
         * Parameterless Constructor
         * </summary>
         */
        public MainUI()
        {
            // Creates the designer's controls and wires their handlers; MainUI_Load later replaces
            // the texts, logo and icon set there.
            InitializeComponent();

            //This disables form flicker
            SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            // Turns on buffered painting; ResizeRedraw, set just above, repaints the whole surface
            // on resize so the gradient is redrawn at the new size.
            SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            // With UserPaint and AllPaintingInWmPaint, the background is painted inside WM_PAINT,
            // so OnPaintBackground and the controls draw in one pass.
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.SupportsTransparentBackColor | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);

            //Read Resources.
            ResourceDictionary.Resources.LoadResources(6);

            // Must come after LoadResources, because GetResource reads from the dictionary that
            // call fills.
            IBLOCAL_PATH_FILE_NAME = ResourceDictionary.Resources.GetResource("IBLocalAppPathFName");

            //Writes the Backup data Location into files in the ExpPlugin Root folder.
            String LocalPath = String.Empty;
            // Both paths are filled by reference; only LocalPath is written out below.
            String AppDataPath = String.Empty;

            Util.GetLocalandAppDataPath(ref LocalPath, ref AppDataPath);

            // Writes the same LocalPath twice into the startup folder: as Unicode under the
            // resource-named file, then as ASCII in IBLocalService.txt.
            Util.File_WriteAppend(Application.StartupPath, IBLOCAL_PATH_FILE_NAME, LocalPath, false, false, 0, Encoding.Unicode);
            Util.File_WriteAppend(Application.StartupPath, "IBLocalService.txt", LocalPath, false, false, 0, Encoding.ASCII);
        }

        #endregion

        #region Events

        /// <summary>
        /// Any exception here is swallowed, so a failed paint leaves the background partly drawn
        /// rather than ending the program.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                Rectangle rect = new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
                LinearGradientBrush TopBrush = new LinearGradientBrush(rect, Color.FromArgb(251, 253, 254), Color.FromArgb(232, 240, 246), LinearGradientMode.Vertical);

                // Fills only when the client area has a positive size.
                if (rect.Width > 0 && rect.Height > 0)  //rect is not empty
                    e.Graphics.FillRectangle(TopBrush, rect);
                TopBrush.Dispose();

                Graphics grx = e.Graphics;

                // Starts one pixel outside the form and is one pixel larger. DrawRoundedRectangle
                // then insets it by the pen width. On an 810x490 form, (-1,-1,811,491) becomes
                // (0,0,809,489), so the frame lands on the outermost pixels.
                rect = new Rectangle(-1, -1, this.Width + 1, this.Height + 1);
                Pen fram = new Pen(Color.FromArgb(120, 150, 166));

                // A corner size of 1 makes the corners practically square; the transparent fill
                // leaves the gradient visible.
                DrawRoundedRectangle(grx, rect, 1, fram, Color.Transparent);
                fram.Dispose();

                // Dash lengths are in multiples of the pen width; with a 1-pixel pen this gives
                // 20-pixel dashes and 20-pixel gaps.
                float[] dashValues = { 20, 20, 20, 20 };
                fram = new Pen(Color.FromArgb(199, 232, 247));
                fram.DashPattern = dashValues;
                // The lines at y 165 and y 300 fall between the title block, the description label
                // at y 210 and the button row at y 335.
                grx.DrawLine(fram, 30, 165, 780, 165);
                grx.DrawLine(fram, 30, 300, 780, 300);
                fram.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one closed path from four corner arcs, which the path joins with straight edges,
        /// then fills and strokes it. CornerRadius is used as the arc's width and height. The
        /// caller's pen is changed here, because its caps are set to round.
        /// </summary>
        private void DrawRoundedRectangle(System.Drawing.Graphics gfx, System.Drawing.Rectangle Bounds, int CornerRadius, System.Drawing.Pen DrawPen, System.Drawing.Color FillColor)
        {
            try
            {
                // Insets by the pen width rounded up, so the stroke stays inside Bounds; a width
                // of 1.5 gives an inset of 2.
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = System.Drawing.Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);

                DrawPen.StartCap = DrawPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;

                System.Drawing.Drawing2D.GraphicsPath gfxPath = new System.Drawing.Drawing2D.GraphicsPath();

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
            catch { }
        }

        /// <summary>
        /// Fires only for presses on the form itself, because child controls receive their own
        /// events. No button is checked, so any mouse button starts a drag.
        /// </summary>
        private void MainUI_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ReleaseCapture();

                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The switch compares against the designer Name strings, so renaming a control stops its
        /// image swap. pictLogo is wired to these handlers but has no case, so its image never
        /// changes here.
        /// </summary>
        private void pictImage_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {                
                switch ((sender as PictureBox).Name)
                {
                    case "pict_Close":
                        (sender as PictureBox).Image = Properties.Resources.close_clk;
                        break;

                    case "pict_Min":
                        (sender as PictureBox).Image = Properties.Resources.minimize_clk;
                        break;

                    case "pictSQLBackup":
                        (sender as PictureBox).Image = Properties.Resources.sqlserver_clk;
                        break;

                    case "pictExchangeBackup":
                        (sender as PictureBox).Image = Properties.Resources.exchangeserver_clk;
                        break;

                    case "pictSharePointBackup":
                        (sender as PictureBox).Image = Properties.Resources.sharepointserver_clk;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// MouseUp goes to the box that got the press. Each case first restores the normal image,
        /// then acts. Exceptions are written to the trace file through Util rather than shown.
        /// </summary>
        private void pictImage_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                SQLServerForm frmSQLServer = null;
                ExchForm frmExch = null;
                SharePointForm frmSharePoint = null;

                switch ((sender as PictureBox).Name)
                {
                    case "pict_Close":
                        (sender as PictureBox).Image = Properties.Resources.close_nor;
                        // MouseUp goes to the box that got the press, so the form closes or
                        // minimizes only when the button is released over that box.
                        if ((sender as PictureBox).ClientRectangle.Contains(e.Location))
                            this.Close();
                        break;
                    
                    case "pict_Min":
                        (sender as PictureBox).Image = Properties.Resources.minimize_nor;
                        if ((sender as PictureBox).ClientRectangle.Contains(e.Location))
                            this.WindowState = FormWindowState.Minimized;
                        break;

                    case "pictSQLBackup":
                        (sender as PictureBox).Image = Properties.Resources.sqlserver_nor;
                        pictSQLBackup.Image = Properties.Resources.sqlserver_nor;

                        // ShowDialog blocks until the child form closes, so the main form stays
                        // inactive meanwhile; a form shown this way is not disposed on close,
                        // hence the Dispose after it.
                        frmSQLServer = new SQLServerForm();
                        frmSQLServer.ShowDialog();
                        frmSQLServer.Dispose();
                        break;
                    
                    case "pictExchangeBackup":
                        (sender as PictureBox).Image = Properties.Resources.exchangeserver_nor;

                        frmExch = new ExchForm();
                        frmExch.ShowDialog();
                        frmExch.Dispose();

                        break;

                    case "pictSharePointBackup":
                        (sender as PictureBox).Image = Properties.Resources.sharepointserver_nor;
                        frmSharePoint = new SharePointForm();
                        frmSharePoint.ShowDialog();
                        frmSharePoint.Dispose();
                        break;
                }
            }
            catch (Exception ex)
            {
                new Util(Util.GetLocalPath(), Application.StartupPath).Write_Trace("Error in MainUI.pictImage_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// MouseHover fires only after the pointer rests on the box, so the hover image appears
        /// after a short delay, not on entry.
        /// </summary>
        private void pictImage_MouseHover(object sender, EventArgs e)
        {
            try
            {
                switch ((sender as PictureBox).Name)
                {
                    case "pict_Close":
                        (sender as PictureBox).Image = Properties.Resources.close_ovr;
                        break;

                    case "pict_Min":
                        (sender as PictureBox).Image = Properties.Resources.minimize_ovr;
                        break;

                    case "pictSQLBackup":
                        (sender as PictureBox).Image = Properties.Resources.sqlserver_ovr;
                        break;

                    case "pictExchangeBackup":
                        (sender as PictureBox).Image = Properties.Resources.exchangeserver_ovr;
                        break;

                    case "pictSharePointBackup":                        
                        (sender as PictureBox).Image = Properties.Resources.sharepointserver_ovr;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Also restores the normal image when the pointer is dragged off a pressed box.
        /// </summary>
        private void pictImage_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                switch ((sender as PictureBox).Name)
                {
                    case "pict_Close":
                        (sender as PictureBox).Image = Properties.Resources.close_nor;
                        break;

                    case "pict_Min":
                        (sender as PictureBox).Image = Properties.Resources.minimize_nor;
                        break;

                    case "pictSQLBackup":
                        (sender as PictureBox).Image = Properties.Resources.sqlserver_nor;
                        break;

                    case "pictExchangeBackup":
                        (sender as PictureBox).Image = Properties.Resources.exchangeserver_nor;
                        break;

                    case "pictSharePointBackup":
                        (sender as PictureBox).Image = Properties.Resources.sharepointserver_nor;
                        break;
                }
            }
            catch
            {
            }
        }

        private void pictHelp_MouseHover(object sender, EventArgs e)
        {
            try
            {
                pictHelp.Image = Properties.Resources.mainhelp_ovr;
            }
            catch
            { 
            }
        }

        private void pictHelp_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                pictHelp.Image = Properties.Resources.mainhelp_nor;
            }
            catch
            { 
            }
        }

        private void pictHelp_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                pictHelp.Image = Properties.Resources.mainhelp_clk;
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Shows the menu at the help icon's bottom-right corner. The icon sits at (743,12) and is
        /// 13x14, so the menu opens at client point (756,26) converted to screen coordinates. A
        /// right-click also opens the menu, through the ContextMenuStrip set on the icon.
        /// </summary>
        private void pictHelp_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                pictHelp.Image = Properties.Resources.mainhelp_nor;

                Point p = this.PointToScreen(pictHelp.Location);
                contextMenuHelp.Show(p.X + pictHelp.Width, p.Y + pictHelp.Height);
            }
            catch
            { 
            }
        }

        private void mnuSendErrorReport_Click(object sender, EventArgs e)
        {
            try
            {
                // Opened modally and disposed once the user closes it; errors are swallowed.
                SendErrorReport objFrmSendErrorReport = new SendErrorReport();
                objFrmSendErrorReport.ShowDialog();
                objFrmSendErrorReport.Dispose();
            }
            catch
            { 
            }
        }

        private void mnuOnlineHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts the resource-supplied link through the shell; if it fails to open,
                // nothing is reported.
                Process.Start(ResourceDictionary.Resources.GetResource("HELPDEFAULTLINK"));
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Runs after the constructor and before the form is first shown, so the designer texts and
        /// images never appear. The window title is a fixed literal, the label title comes from the
        /// "Title" resource, and the description ends with the app-name resource.
        /// </summary>
        private void MainUI_Load(object sender, EventArgs e)
        {
            try
            {
                String strAppName = ResourceDictionary.Resources.GetResource("BriveDorElmeRa");

                pictLogo.Image = Properties.Resources.idexpress_main_logo;
                Icon = Properties.Resources.id_formicon;

                this.Text = "BriveDor Express Plug-in";
                lblTitle.Text = ResourceDictionary.Resources.GetResource("Title");
                lblDescription.Text = "Backup MS SQL, MS Exchange, MS SharePoint Server data to the temporary storage device provided by " + strAppName;
            }
            catch
            {
            }
        }
        #endregion
    }
}
