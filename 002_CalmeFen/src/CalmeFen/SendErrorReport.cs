/*
 * A borderless WinForms dialog collects an email address, a contact number, an optional ticket
 * number and a message. It sends them, together with system details, log file contents and locale
 * settings, as a URL-encoded form POST. Send validates the fields, saves the email and contact
 * number to the user profile and starts a BackgroundWorker. DoWork fills the GetSystemSettings
 * template, appends the logs read through Util.ReadLogFile and the GetSystemRegionalInfo output,
 * then calls SendReport, which passes through ExecutePost's retries into HttpPost.
 * RunWorkerCompleted restores the UI and hides the form. The constructor must run first, because
 * it resolves the paths and builds the objUtil helper that the other methods use.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;

namespace CalmeFen
{
    /// <summary>
    /// Most methods wrap their whole body in try/catch, so failures are logged through
    /// objUtil.Write_Trace or silently ignored rather than raised; the HTTP methods report failure
    /// only through their bool result.
    /// </summary>
    public class SendErrorReport : System.Windows.Forms.Form
    {
        #region Variables
        /// <summary>
        /// LCTYPE selectors for the Win32 GetLocaleInfo call; GetSystemRegionalInfo passes several
        /// of them, and each one selects a single locale field such as the decimal separator or the
        /// short date pattern.
        /// </summary>
        private const uint LOCALE_SYSTEM_DEFAULT = 0x400;
        private const uint LOCALE_SDECIMAL = 0xE;
        public const int LOCALE_ILANGUAGE = 0x1;
        public const int LOCALE_SLANGUAGE = 0x2;
        public const int LOCALE_SENGLANGUAGE = 0x1001;
        public const int LOCALE_SABBREVLANGNAME = 0x3;
        public const int LOCALE_SNATIVELANGNAME = 0x4;
        public const int LOCALE_STHOUSAND = 0xF;
        public const int LOCALE_SDATE = 0x1D;
        public const int LOCALE_STIME = 0x1E;
        public const int LOCALE_SSHORTDATE = 0x1F;
        public const int LOCALE_SLONGDATE = 0x20;
        public const int LOCALE_STIMEFORMAT = 0x1003;
        public const int LOCALE_ICOUNTRY = 0x5;
        public const int LOCALE_SCOUNTRY = 0x6;
        public const int LOCALE_SENGCOUNTRY = 0x1002;
        public const int LOCALE_SABBREVCTRYNAME = 0x7;
        public const int LOCALE_SNATIVECTRYNAME = 0x8;
        public const int LOCALE_IGEOID = 0x5B;
        /// <summary>
        /// Sent together in SendErrorReport_MouseDown so that a press anywhere on the form is
        /// handled as a press on a title bar, which lets the borderless form be dragged.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        //-------------------
        private const int VER_NT_WORKSTATION = 1;
        /// <summary>
        /// Compared against OSVERSIONINFOEX.wProductType in GetOSProductType.
        /// </summary>
        private const int VER_NT_DOMAIN_CONTROLLER = 2;
        private const int VER_NT_SERVER = 3;
        /// <summary>
        /// Bit tested in wSuiteMask; when it is set, GetOSProductType puts "sbs" in front of the
        /// server or domain controller result.
        /// </summary>
        private const int VER_SUITE_SMALLBUSINESS = 1;

        /// <summary>
        /// Filled from the numeric "Id" resource with short.Parse; a non-numeric value throws
        /// inside the constructor's try.
        /// </summary>
        private int IDRIVEAPPLICATION = 0;
        /// <summary>
        /// Base folder for the per-user data. Paths are built as LOCALPATH + IBCOMMON + "\\", so
        /// the constructor's fallback gives it a trailing backslash.
        /// </summary>
        private string LOCALPATH = string.Empty;
        /// <summary>
        /// Startup folder of the application; IBShpTrace.txt is looked up below this folder instead
        /// of LOCALPATH.
        /// </summary>
        private string FILEPATHNAME = string.Empty;
        /// <summary>
        /// Runs the report upload off the UI thread; it is created and wired in the constructor and
        /// started from btnSend_Click.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgSendErrorReport;
        /// <summary>
        /// Product label placed at the start of the mail subject built in btnSend_Click.
        /// </summary>
        private string strPortable = string.Empty;
        private string strPortablePath = string.Empty;
        /// <summary>
        /// Helper for profile reads and writes, log reading and tracing; the constructor creates it
        /// with the resolved paths.
        /// </summary>
        private Util objUtil;
        /// <summary>
        /// Subfolder under LOCALPATH that holds the profile file, the trace files and the stored
        /// proxy password file.
        /// </summary>
        private string IBCOMMON = string.Empty;
        /// <summary>
        /// File name of the profile that the ReadUserProfile and WriteUserProfile calls use.
        /// </summary>
        private string IBWINIDRIVEINI = string.Empty;
        /// <summary>
        /// Profile section that holds the per-account keys read or written here: UserName,
        /// EmailUserName, EmailSendErrRep, ContactNoSendErrRep and SessionFile.
        /// </summary>
        private string ELMERAIDRIVE = string.Empty;
        private string SCHDATAFILE = string.Empty;
        /// <summary>
        /// Read in the Load handler; when it is non-empty, textBox_UserName_KeyDown suppresses key
        /// presses.
        /// </summary>
        private string strUserName = string.Empty;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMessageTitle;
        private System.Windows.Forms.PictureBox pictHelp;
        private System.Windows.Forms.PictureBox pic_Close;
        private System.Windows.Forms.Label lblEmailId;
        private System.Windows.Forms.TextBox textBox_EmailId;
        private System.Windows.Forms.Label lblContactNo;
        private System.Windows.Forms.TextBox textBox_ContactNo;
        private System.Windows.Forms.Label lblTicketNo;
        private System.Windows.Forms.TextBox textBox_TicketNo;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.TextBox textBox_Message;
        private System.Windows.Forms.Label lblErrorMessage;
        private ButtonCtrl.ButtonCtrl btnSend;
        private System.Windows.Forms.ToolTip toolTips;
        private System.Windows.Forms.ContextMenuStrip Menu_Empty;
        #endregion

        #region Native methods
        /// <summary>
        /// Used with ReleaseCapture to start a window drag; the return value is ignored.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Returns the system default language ID, which GetSystemRegionalInfo uses for the
        /// "CodePage" request.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetSystemDefaultLangID")]
        private static extern ushort GetSystemDefaultLangID();

        /// <summary>
        /// Returns the current user's default locale, which GetSystemRegionalInfo uses for any
        /// request other than "CodePage".
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetUserDefaultLCID")]
        private static extern ushort GetUserDefaultLCID();

        /// <summary>
        /// Writes the requested locale field into lpLCData. It returns the number of characters
        /// written, counting the terminating null, or 0 on failure.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetLocaleInfo")]
        private static extern int GetLocaleInfo(uint Locale, uint LCType, [Out] System.Text.StringBuilder lpLCData, int cchData);

        /// <summary>
        /// Fills osVersionInfo; it requires dwOSVersionInfoSize to be set to the size of the
        /// structure before the call.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetVersionEx")]
        private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        /// <summary>
        /// Managed mirror of the Win32 OSVERSIONINFOEX structure. The fields are laid out in
        /// declaration order and must keep that order and those sizes for GetVersionEx to fill them
        /// correctly.
        /// </summary>
        private struct OSVERSIONINFOEX
        {
            /// <summary>
            /// Must hold Marshal.SizeOf of this struct before the call; GetOSProductType sets it.
            /// </summary>
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            /// <summary>
            /// Marshalled as a fixed inline buffer of 128 characters for the service pack string.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            /// <summary>
            /// Suite flags; GetOSProductType checks only the VER_SUITE_SMALLBUSINESS bit.
            /// </summary>
            public short wSuiteMask;
            /// <summary>
            /// Product type: workstation, domain controller or server, matching the VER_NT_*
            /// constants above.
            /// </summary>
            public byte wProductType;
            public byte wReserved;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Any exception in the body is swallowed, so the steps after the failing one are skipped
        /// and their fields keep their defaults (for example, a non-numeric "Id" resource leaves
        /// the paths empty and the worker not created).
        /// </summary>
        public SendErrorReport()
        {
            try
            {
                InitializeComponent();
                // The resource names resolve the profile file name, the profile section and the
                // common subfolder used for every path below.
                IBWINIDRIVEINI = Utility.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                ELMERAIDRIVE = Utility.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                IBCOMMON = Utility.ResourceDictionary.Resources.GetResource("IBCOMMON");
                IDRIVEAPPLICATION = short.Parse(Utility.ResourceDictionary.Resources.GetResource("Id"));
                SCHDATAFILE = Utility.ResourceDictionary.Resources.GetResource("schDataFile");

                // Compared after removing spaces and lowercasing, so "Evnonia Backup" matches.
                if (Util.ProductName.Trim().Replace(" ", "").ToLower().Equals("evnoniabackup"))
                {
                    strPortable = Util.ProductName;
                }
                else
                {
                    strPortable = Utility.ResourceDictionary.Resources.GetResource("STRPORTABLE");
                }

                // Reset before assignment; GetLocalPath and the startup path then supply the real
                // values.
                strPortablePath = Utility.ResourceDictionary.Resources.GetResource("STRPORTABLEPATH");
                LOCALPATH = FILEPATHNAME = string.Empty;
                LOCALPATH = Util.GetLocalPath();
                FILEPATHNAME = System.Windows.Forms.Application.StartupPath;
                // Builds the helper with the unverified paths; it is replaced after the empty-path
                // fallbacks below.
                objUtil = new Util(LOCALPATH, FILEPATHNAME);

                // When no local path is known, the executable's folder plus a trailing backslash
                // is used, so that LOCALPATH + IBCOMMON still forms a valid path.
                if (string.IsNullOrEmpty(LOCALPATH))
                {
                    LOCALPATH = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\";
                }
                if (string.IsNullOrEmpty(FILEPATHNAME))
                {
                    FILEPATHNAME = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\";
                }
                // Rebuilt so that Util receives the paths after the fallbacks have been applied.
                objUtil = new Util(LOCALPATH, FILEPATHNAME);

                // Creates the common folder up front, because profile writes, trace files and the
                // proxy password file are all addressed inside it.
                if (!System.IO.Directory.Exists(LOCALPATH + IBCOMMON + "\\"))
                {
                    System.IO.Directory.CreateDirectory(LOCALPATH + IBCOMMON + "\\");
                }

                // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised on the thread
                // that started the worker, which here is the UI thread that handles Send.
                bgSendErrorReport = new System.ComponentModel.BackgroundWorker();
                bgSendErrorReport.DoWork += new System.ComponentModel.DoWorkEventHandler(bgSendErrorReport_DoWork);
                bgSendErrorReport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgSendErrorReport_RunWorkerCompleted);
            }
            catch
            {
            }
        }

        #endregion

        #region On Paint
        /// <summary>
        /// Paints a vertical gradient over the client area, then a one-pixel outer border, then a
        /// thin filled bar below the title; any drawing error is ignored.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                // A zero-size client area, for example while minimized, skips the fill below.
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
                System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, System.Drawing.Color.FromArgb(251, 253, 254), System.Drawing.Color.FromArgb(232, 240, 246), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                if (rectangle.Width > 0 && rectangle.Height > 0)
                {
                    e.Graphics.FillRectangle(linearGradientBrush, rectangle);
                }
                linearGradientBrush.Dispose();

                System.Drawing.Graphics gfx = e.Graphics;
                // Starts one pixel outside the form. DrawRoundedRectangle insets it by the pen
                // width (1), giving (0, 0, Width - 1, Height - 1), so the outline sits on the
                // outermost pixels.
                rectangle = new System.Drawing.Rectangle(-1, -1, this.Width + 1, this.Height + 1);
                System.Drawing.Pen penBorder = new System.Drawing.Pen(System.Drawing.Color.FromArgb(120, 150, 166));
                DrawRoundedRectangle(gfx, rectangle, 1, penBorder, System.Drawing.Color.Transparent);
                penBorder.Dispose();

                // Separator bar under the title. With the 1-pixel inset it becomes (16, 51, Width
                // - 32, 4); at a width of 569 that is 537 pixels wide.
                rectangle = new System.Drawing.Rectangle(15, 50, this.Width - (15 + 15), 6);
                penBorder = new System.Drawing.Pen(System.Drawing.Color.FromArgb(146, 192, 222));
                DrawRoundedRectangle(gfx, rectangle, 1, penBorder, System.Drawing.Color.FromArgb(146, 192, 222));
                penBorder.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a closed path from four corner arcs, fills it with FillColor, then strokes it
        /// with DrawPen so the outline lies on top. Transparent leaves only the outline.
        /// </summary>
        private void DrawRoundedRectangle(System.Drawing.Graphics gfx, System.Drawing.Rectangle Bounds, int CornerRadius, System.Drawing.Pen DrawPen, System.Drawing.Color FillColor)
        {
            try
            {
                // Pen width rounded up, for example 1.0 gives 1; the bounds are shrunk by this
                // amount on every side so the stroke stays inside the requested rectangle.
                int strokeOffset = Convert.ToInt32(System.Math.Ceiling(DrawPen.Width));
                Bounds = System.Drawing.Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);
                // Changes the caller's pen; every caller disposes that pen right after the call.
                DrawPen.StartCap = DrawPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                System.Drawing.Drawing2D.GraphicsPath gfxPath = new System.Drawing.Drawing2D.GraphicsPath();
                // AddArc takes a bounding box, so CornerRadius is the arc's diameter; the arcs run
                // clockwise from top-left to bottom-left.
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                // Joins the last arc back to the first, so the straight edges come from the gaps
                // between the arcs.
                gfxPath.CloseAllFigures();
                System.Drawing.SolidBrush fillBrush = new System.Drawing.SolidBrush(FillColor);
                gfx.FillPath(fillBrush, gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
                fillBrush.Dispose();
                gfxPath.Dispose();
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Lets the user drag the borderless form by pressing anywhere on its surface.
        /// </summary>
        private void SendErrorReport_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Mouse capture must be released first; otherwise the form keeps the mouse and the
                // simulated caption press does not start a move.
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_MouseDown: " + ex.Message);
            }
        }

        /// <summary>
        /// Filters typed characters in the contact number box; text that is pasted is not checked
        /// here.
        /// </summary>
        private void textBox_ContactNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            try
            {
                // Lets through digits, control keys such as Backspace, and ( ) - + / \; any other
                // character is marked handled and dropped.
                e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) &&
                                               e.KeyChar != '(' && e.KeyChar != ')' &&
                                               e.KeyChar != '-' && e.KeyChar != '+' &&
                                               e.KeyChar != '/' && e.KeyChar != '\\';
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.textBox_ContactNo_KeyPress: " + ex.Message);
            }
        }

        private bool ValidateMailId(string strMailId)
        {
            int iAtCharPos = 0;
            string strAfterAt = string.Empty;

            try
            {
                // A result of -1 (no '@') or 0 (leading '@') both fail the check below.
                iAtCharPos = strMailId.IndexOf('@');
                //------- '@' character is missing or in the first position
                if (iAtCharPos <= 0)
                {
                    return false;
                }
                //------- '@' character is in the end position
                if (iAtCharPos + 1 == strMailId.Length)
                {
                    return false;
                }

                //------- '.' character is in the first position after '@' character
                strAfterAt = strMailId.Substring(iAtCharPos + 1, 1);
                // The character right after '@' is checked on its own, so a domain beginning with
                // a dot is rejected before the wider dot search.
                if (strAfterAt == ".")
                {
                    return false;
                }

                //------- '.' does not found after '@' character
                strAfterAt = strMailId.Substring(iAtCharPos + 1);
                if (!strAfterAt.Contains("."))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.ValidateMailId: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks the fields in a fixed order: email empty, email format, message empty. The first
        /// failure shows its text in lblErrorMessage, puts focus on that box and returns false.
        /// </summary>
        private bool ValidateLogMail()
        {
            try
            {
                //------- Validate Email Id
                if (string.IsNullOrEmpty(textBox_EmailId.Text.Trim()))
                {

                    lblErrorMessage.Text = "Enter your email address";
                    lblErrorMessage.Visible = true;
                    textBox_EmailId.Focus();
                    return false;
                }
                //----------- Validate Email Id format ---------
                if (!ValidateMailId(textBox_EmailId.Text.Trim()))
                {
                    lblErrorMessage.Text = "Enter a valid email address.";
                    lblErrorMessage.Visible = true;
                    textBox_EmailId.Focus();
                    return false;
                }

                //------------ Validate Description ----------------
                if ((string.IsNullOrEmpty(textBox_Message.Text)) || (string.IsNullOrEmpty(textBox_Message.Text.Trim())))
                {
                    lblErrorMessage.Text = "Enter your feedback / query. ";
                    lblErrorMessage.Visible = true;
                    textBox_Message.Focus();
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.ValidateLogMail: " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Builds the URL-encoded form body and posts it with bProxy false, so the profile's proxy
        /// settings are not applied. It returns ExecutePost's result; the response text is
        /// discarded.
        /// </summary>
        private bool SendReport(string strToEmailId, string strFromEmailId, string strSubject, string strContent)
        {
            string strSendData = string.Empty;
            string NearestServerName;
            try
            {
                // Semicolon separators become commas, for example "a;b" becomes "a,b", before the
                // list is encoded.
                strToEmailId = strToEmailId.Replace(";", ",");
                strSendData = "EMAIL=" + HttpUtility.UrlEncode(strToEmailId);
                strSendData = strSendData + "&SUBJECT=" + HttpUtility.UrlEncode(strSubject);
                strSendData = strSendData + "&CONTENT=" + HttpUtility.UrlEncode(strContent);
                strSendData = strSendData + "&user_email=" + HttpUtility.UrlEncode(strFromEmailId);
                // The POST runs https first and then http, each attempt made by HttpPost.
                if (ExecutePost("webdav.backupvendor.example", "/cgi-bin/Notify_unicode?", strSendData, false, "POST", out NearestServerName))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.SendEmail: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Makes up to four HttpPost calls. The first two use the caller's proxy setting. Only when
        /// bProxy is true, two more follow without the proxy. The first success returns true, and
        /// sNearestServerName then holds that call's response text; when every call fails it
        /// returns false and sNearestServerName is "".
        /// </summary>
        public bool ExecutePost(string sServerAddress, string sCgiPath, string sParam, bool bProxy, string sRequestMethod, out string sNearestServerName)
        {
            // The out value is reset before each attempt, so after a failed attempt it never keeps
            // text from an earlier call.
            try
            {

                sNearestServerName = "";

                // The https attempt comes first; http is tried only when the https attempt fails.
                if (!HttpPost(sServerAddress, sCgiPath, sParam, bProxy, "https://", sRequestMethod, out sNearestServerName))
                {
                    sNearestServerName = "";

                    if (!HttpPost(sServerAddress, sCgiPath, sParam, bProxy, "http://", sRequestMethod, out sNearestServerName))
                    {
                        // The two attempts without the proxy run only when the caller asked for
                        // the proxy; with bProxy false, two failures end the method.
                        if (bProxy)
                        {
                            bProxy = false;
                            sNearestServerName = "";

                            if (!HttpPost(sServerAddress, sCgiPath, sParam, bProxy, "https://", sRequestMethod, out sNearestServerName))
                            {
                                sNearestServerName = "";

                                if (!HttpPost(sServerAddress, sCgiPath, sParam, bProxy, "http://", sRequestMethod, out sNearestServerName))
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch
            {
                // The out parameter must be assigned on every path, including this catch.
                sNearestServerName = "";
                return false;
            }
        }

        public bool HttpPost(string strServer, string sPagePath, string PostData, bool bProxy, string sHttps, string sRequestMethod, out string sOutData)
        {
            string strURL = string.Empty;
            System.IO.Stream httpReqStream = null;
            System.Net.HttpWebRequest httpRequest = null;
            string sProxyPort = string.Empty;

            try
            {

                sOutData = "";
                strURL = sHttps + strServer + sPagePath;
                // Clears only the SSL 3.0 flag from the process-wide protocol set; other flags
                // stay as they are, and the change affects every later request in the process.
                System.Net.ServicePointManager.SecurityProtocol &= ~System.Net.SecurityProtocolType.Ssl3;
                httpRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(strURL);

                // With bProxy true, the proxy host, port and user are read from the profile's
                // "Proxy" section, and the password from the ibpwtemptxt file in the common
                // folder.
                if (bProxy)
                {
                    string sProxyServer = string.Empty;
                    string sProxyUser = string.Empty;
                    string sProxyPassword = string.Empty;
                    int iProxyPort = 0;

                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ref sProxyServer);
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", ref sProxyPort);
                    // A port that cannot be parsed makes int.Parse throw; the catch then returns
                    // false for this attempt.
                    iProxyPort = int.Parse(Util.ConvertToType("Int32", sProxyPort));
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyUser", ref sProxyUser);
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\", "ibpwtemptxt", ref sProxyPassword);

                    // A blank stored password stays blank, so the credential step below is
                    // skipped.
                    if (sProxyPassword.Trim() != "")
                    {
                        sProxyPassword = Util.DecryptPwd(sProxyPassword);
                    }

                    // The WebProxy is set only when both host and port were found; otherwise the
                    // request keeps its default proxy.
                    if (sProxyServer != "" && sProxyPort != "")
                    {
                        httpRequest.Proxy = new System.Net.WebProxy(sProxyServer, iProxyPort);
                    }
                    // Credentials go onto whatever proxy the request then holds, which is the
                    // profile's proxy when the step above set one.
                    if (sProxyUser != "" && sProxyPassword != "")
                    {
                        httpRequest.Proxy.Credentials = new System.Net.NetworkCredential(sProxyUser, sProxyPassword);
                    }
                }

                // The method text is compared case-insensitively; any value other than "GET" is
                // sent as POST.
                if (sRequestMethod.ToUpper() == "GET")
                {
                    httpRequest.Method = "GET";
                }
                else
                {
                    httpRequest.Method = "POST";
                }

                // Only POST carries a body; with GET, PostData is not sent at all and is not
                // appended to the URL.
                if (sRequestMethod.ToUpper() != "GET")
                {
                    // ContentLength must be the UTF-8 byte count, not the character count. The
                    // body is URL-encoded, so it is ASCII and the two counts match.
                    System.Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(PostData);

                    httpRequest.ContentType = "application/x-www-form-urlencoded";
                    httpRequest.ContentLength = bytes.Length;
                    httpReqStream = httpRequest.GetRequestStream();
                    httpReqStream.Write(bytes, 0, bytes.Length);
                    httpReqStream.Flush();
                    httpReqStream.Close();
                    // Set to null once closed, so the finally block closes the stream only when
                    // writing the body threw.
                    httpReqStream = null;
                }

                // GetResponse throws a WebException for error status codes and network failures,
                // which sends control to the catch and a false result.
                using (System.Net.HttpWebResponse httpResponse = (System.Net.HttpWebResponse)httpRequest.GetResponse())
                {
                    using (System.IO.Stream httpRespStream = httpResponse.GetResponseStream())
                    {
                        using (System.IO.StreamReader httpReader = new System.IO.StreamReader(httpRespStream, System.Text.Encoding.UTF8))
                        {
                            sOutData = httpReader.ReadToEnd();
                        }
                    }
                }
                return true;

            }
            catch
            {
                // The out parameter is reset to "" so that callers see an empty string on failure.
                sOutData = "";
                return false;
            }
            finally
            {
                if (httpReqStream != null)
                {
                    httpReqStream.Flush();
                    httpReqStream.Close();
                }
                // Abort runs on both success and failure, after the response has been read, so
                // that the request's connection is not left open.
                if (httpRequest != null)
                {
                    httpRequest.Abort();
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread after DoWork has ended, whether DoWork finished or logged an
        /// exception; it re-enables Send and hides the dialog.
        /// </summary>
        private void bgSendErrorReport_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                btnSend.Enabled = true;
                // Hides the form rather than closing it, so the form instance and its field values
                // stay alive.
                this.Hide();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.bgSendErrorReport_RunWorkerCompleted: " + ex.Message);
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Receives the array built in btnSend_Click in the order email, contact, subject and
        /// message, builds the full report text and sends it.
        /// </summary>
        private void bgSendErrorReport_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string strUserFeedback = string.Empty;
            string strGetData = string.Empty;
            string strsubject = string.Empty;
            string strEmailId = string.Empty;
            string strContactNo = string.Empty;
            string strSessionLogFile = string.Empty;
            try
            {
                string[] args = (string[])e.Argument;
                // Rebuilds the helper if the constructor failed before creating it, because every
                // step below uses it.
                if (objUtil == null)
                {
                    objUtil = new Util(LOCALPATH, FILEPATHNAME);
                }
                strEmailId = args[0];
                strContactNo = args[1];
                strsubject = args[2];
                strUserFeedback = args[3];

                // GetSystemSettings returns a template whose {0} and {1} take the email and
                // contact number. When it fails it returns "", and the report then starts with the
                // newline and the user's text.
                strGetData = string.Format(GetSystemSettings(), strEmailId, strContactNo) + '\n' + strUserFeedback;

                // Each log that exists is appended under its own header through ReadLogFile, with
                // the same arguments except the last one, which is 2 for the product trace and the
                // session log and 1 for the others. A missing file is skipped.
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + "TraceFile.txt"))
                {
                    strGetData = strGetData + string.Format("\n\n----------{0}TraceFile--------------", Util.ProductName);
                    strGetData = strGetData + '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + "TraceFile.txt", '\n', 20 * 1024, 2);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + "ExchangeVSS_Trace.txt"))
                {
                    strGetData = strGetData + "\n\n----------ExchangeVSSTrace--------------";
                    strGetData = strGetData + '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + "ExchangeVSS_Trace.txt", '\n', 20 * 1024, 1);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + "ExchBackupTrace.txt"))
                {
                    strGetData = strGetData + "\n\n----------ExchBackupTrace--------------";
                    strGetData = strGetData + '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + "ExchBackupTrace.txt", '\n', 20 * 1024, 1);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + "SQLBackupTraceFile.txt"))
                {
                    strGetData = strGetData + "\n\n----------SQLBackupTraceFile--------------";
                    strGetData = strGetData + '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + "SQLBackupTraceFile.txt", '\n', 20 * 1024, 1);
                }

                // The session log path comes from the profile's SessionFile key. File.Exists
                // returns false for an empty or missing path, so that section is left out.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SessionFile", ref strSessionLogFile);
                if (System.IO.File.Exists(strSessionLogFile))
                {
                    strGetData = strGetData + string.Format("\n\n----------{0}LogFile----------------", Util.ProductName);
                    strGetData = strGetData + '\n' + objUtil.ReadLogFile(strSessionLogFile, '\n', 20 * 1024, 2);
                }

                // This trace is looked up under FILEPATHNAME, the startup folder, not under
                // LOCALPATH.
                if (System.IO.File.Exists(FILEPATHNAME + "\\" + IBCOMMON + "\\" + "IBShpTrace.txt"))
                {
                    strGetData = strGetData + "\n\n----------SystemStateBackupTrace--------------";
                    strGetData = strGetData + '\n' + objUtil.ReadLogFile(FILEPATHNAME + "\\" + IBCOMMON + "\\" + "IBShpTrace.txt", '\n', 20 * 1024, 1);
                }

                // Appends user locale details ("Regional") and then the system language details
                // ("CodePage"); each block is left out when GetSystemRegionalInfo returns only
                // whitespace or "".
                strGetData = strGetData + "\nStandards and format details:";
                //-------------- System region and codepage
                string strRegCodepg = GetSystemRegionalInfo("Regional");

                if (!string.IsNullOrEmpty(strRegCodepg.Trim()))
                {
                    strGetData = strGetData + '\n' + strRegCodepg;
                }

                strGetData = strGetData + "\n\nLanguage for non-Unicode programs:";
                string strLocaleInfo = GetSystemRegionalInfo("CodePage");
                if (!string.IsNullOrEmpty(strLocaleInfo.Trim()))
                {
                    strGetData = strGetData + '\n' + strLocaleInfo;
                }
                //--------------
                strGetData = strGetData + "\n\n\nRelease Date : " + Util.GetReleaseDate();
                // The sender address is read again from the text box, not taken from args[0].
                SendReport("support@backupvendor.example", textBox_EmailId.Text.Trim(), strsubject, strGetData);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.bgSendErrorReport_DoWork: " + ex.Message);
            }
        }

        /// <summary>
        /// Validates the input, builds the subject, locks the button and starts the background
        /// send; the worker's completion handler undoes the UI changes.
        /// </summary>
        private void btnSend_Click(object sender, System.EventArgs e)
        {
            try
            {
                //--------------------------
                string strSubject = string.Empty;
                // A message left from an earlier attempt is hidden before the new validation runs.
                lblErrorMessage.Visible = false;

                //-- Validate the data entered
                if (!ValidateLogMail())
                {
                    // On a validation failure, the message and focus set by ValidateLogMail stay
                    // in place.
                    return;
                }
                //-------------------------------------
                if (string.IsNullOrEmpty(textBox_TicketNo.Text.Trim()))
                {
                    // With no ticket number, the subject is the product label followed by "
                    // plug-in user feedback".
                    strSubject = strPortable + " plug-in user feedback";
                }
                else
                {
                    // A ticket such as "123" gives strPortable + " plug-in Ticket :123".
                    strSubject = strPortable + " plug-in Ticket :" + textBox_TicketNo.Text.Trim();
                }
                //------------------------------------
                string[] arguments = new string[] { textBox_EmailId.Text.Trim(), textBox_ContactNo.Text.Trim(), strSubject, textBox_Message.Text.Trim() };
                //--------------------------------------
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The error label doubles as the status line while the worker runs.
                lblErrorMessage.Text = "Sending the feedback report ...";
                lblErrorMessage.Visible = true;
                // Stays disabled until RunWorkerCompleted re-enables it, so RunWorkerAsync, which
                // throws while the worker is busy, cannot be started a second time from here.
                btnSend.Enabled = false;

                //---------------
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmailSendErrRep", textBox_EmailId.Text.Trim());
                // The email and contact number are saved before sending so that the Load handler
                // can fill them in next time; the worker then starts with the arguments array.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ContactNoSendErrRep", textBox_ContactNo.Text.Trim());
                //-------------------
                bgSendErrorReport.RunWorkerAsync(arguments);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.btnSend_Click: " + ex.Message);
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Builds "label: value" lines for eight locale fields. "CodePage" (any casing) reads the
        /// system default language, and any other value reads the user's locale. A field whose
        /// lookup returns 0 is left out.
        /// </summary>
        private string GetSystemRegionalInfo(string sInfoType)
        {
            try
            {
                ushort iLCID = 0;
                string strRegionsInfo = string.Empty;
                // Get the language/locale identifier
                if (string.Equals(sInfoType.ToLower(), "CodePage".ToLower()))
                {
                    // The 16-bit language ID is passed where GetLocaleInfo expects a locale ID.
                    iLCID = GetSystemDefaultLangID();
                }
                else
                {
                    iLCID = GetUserDefaultLCID();
                }

                // A single 256-character buffer is reused; each call overwrites its start, and
                // iRet bounds the part that is read.
                System.Text.StringBuilder pwcBuffer = new System.Text.StringBuilder(256);
                // iRet counts the terminating null, so Substring(0, iRet - 1) drops it; for
                // example a decimal "." gives iRet 2 and keeps 1 character.
                int iRet = GetLocaleInfo(iLCID, LOCALE_ILANGUAGE, pwcBuffer, pwcBuffer.Capacity);
                if (iRet > 0)
                {
                    strRegionsInfo = strRegionsInfo + "Locale ID: " + pwcBuffer.ToString().Substring(0, iRet - 1) + '\n';
                }

                iRet = GetLocaleInfo(iLCID, LOCALE_SCOUNTRY, pwcBuffer, pwcBuffer.Capacity);
                if (iRet > 0)
                {
                    // Country and its abbreviation share one line: "Country: X  (ABB)" followed by
                    // a newline.
                    strRegionsInfo = strRegionsInfo + "Country: " + pwcBuffer.ToString().Substring(0, iRet - 1) + "  ";
                }

                iRet = GetLocaleInfo(iLCID, LOCALE_SABBREVCTRYNAME, pwcBuffer, pwcBuffer.Capacity);
                if (iRet > 0)
                {
                    strRegionsInfo = strRegionsInfo + "(" + pwcBuffer.ToString().Substring(0, iRet - 1) + ")" + '\n';
                }

                iRet = GetLocaleInfo(iLCID, LOCALE_SLANGUAGE, pwcBuffer, pwcBuffer.Capacity);
                if (iRet > 0)
                {
                    strRegionsInfo = strRegionsInfo + "Language: " + pwcBuffer.ToString().Substring(0, iRet - 1) + '\n';
                }

                iRet = GetLocaleInfo(iLCID, LOCALE_SDECIMAL, pwcBuffer, pwcBuffer.Capacity);
                if (iRet > 0)
                {
                    strRegionsInfo = strRegionsInfo + "Decimal: " + pwcBuffer.ToString().Substring(0, iRet - 1) + '\n';
                }

                iRet = GetLocaleInfo(iLCID, LOCALE_STHOUSAND, pwcBuffer, pwcBuffer.Capacity);
                if (iRet > 0)
                {
                    strRegionsInfo = strRegionsInfo + "Thousands: " + pwcBuffer.ToString().Substring(0, iRet - 1) + '\n';
                }

                iRet = GetLocaleInfo(iLCID, LOCALE_STIMEFORMAT, pwcBuffer, pwcBuffer.Capacity);
                if (iRet > 0)
                {
                    strRegionsInfo = strRegionsInfo + "Time Format: " + pwcBuffer.ToString().Substring(0, iRet - 1) + '\n';
                }

                iRet = GetLocaleInfo(iLCID, LOCALE_SSHORTDATE, pwcBuffer, pwcBuffer.Capacity);
                if (iRet > 0)
                {
                    // The last field gets no trailing newline, because the caller adds its own
                    // separators.
                    strRegionsInfo = strRegionsInfo + "Short Date: " + pwcBuffer.ToString().Substring(0, iRet - 1);
                }

                // Returns "" when every lookup failed, which the caller treats as no section.
                return strRegionsInfo;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.GetSystemRegionalInfo: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>   
        /// Returns the OS Product type e.g. workstation, server, domain controller for Windows 7, 8, 2008, 2012   
        /// </summary>   
        ///   
        /// <returns>OS Product type e.g. workstation, server, domain controller</returns>   
        public string GetOSProductType()
        {
            // Returns "workstation", "domaincontroller", "sbsdomaincontroller", "server",
            // "sbsserver", or "" when GetVersionEx fails or the product type is unknown.
            try
            {
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();

                // Version             
                osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
                // The size field must be set before this call, or GetVersionEx rejects the
                // structure and returns false.
                if (!GetVersionEx(ref osVersionInfo))
                {
                    return string.Empty;
                }

                if (osVersionInfo.wProductType == VER_NT_WORKSTATION)
                    return "workstation";
                else if (osVersionInfo.wProductType == VER_NT_DOMAIN_CONTROLLER)
                {
                    // For domain controllers and servers, the small-business suite bit adds the
                    // "sbs" prefix.
                    if ((osVersionInfo.wSuiteMask & VER_SUITE_SMALLBUSINESS) == VER_SUITE_SMALLBUSINESS)
                        return "sbsdomaincontroller";
                    else
                        return "domaincontroller";
                }
                else if (osVersionInfo.wProductType == VER_NT_SERVER)
                {
                    if ((osVersionInfo.wSuiteMask & VER_SUITE_SMALLBUSINESS) == VER_SUITE_SMALLBUSINESS)
                        return "sbsserver";
                    else
                        return "server";
                }
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.GetOSProductType: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the report header as a format string with {0} for the email and {1} for the
        /// contact number, which DoWork fills with string.Format; it returns "" on any exception.
        /// </summary>
        private string GetSystemSettings()
        {
            string strIEVersion = string.Empty;
            string OSName = string.Empty;
            string OSBit = string.Empty;
            string OSVersion = string.Empty;
            string strisProxyEnable = string.Empty;
            string strGetData = string.Empty;
            string strAppVersion = string.Empty;
            object objRegKeyValue = null;
            try
            {
                strAppVersion = Util.GetAppVersion();

                // The machine-wide value is tried first, and the per-user value only when that
                // read returns null; if both are null, the version stays "".
                objRegKeyValue = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\Internet Explorer", "Version");
                if (objRegKeyValue != null)
                {
                    strIEVersion = objRegKeyValue.ToString();
                }
                else
                {
                    objRegKeyValue = Util.ReadFromRegistry("HKEY_CURRENT_USER", @"SOFTWARE\Microsoft\Internet Explorer", "Version");
                    if (objRegKeyValue != null)
                    {
                        strIEVersion = objRegKeyValue.ToString();
                    }
                }

                string strOSAttribute = string.Empty;
                // Util.GetOSVersion's label is turned into a display name. For "Vista", "7" and
                // "8", GetOSProductType separates client from server editions; an unknown label
                // leaves the name empty.
                switch (Util.GetOSVersion())
                {
                    case "XP":
                        OSName = "Microsoft Windows XP";
                        break;
                    case "2003":
                        OSName = "Microsoft Windows 2003";
                        break;
                    case "Vista":
                        strOSAttribute = GetOSProductType().ToLower().Trim();
                        if (strOSAttribute == "workstation")
                        {
                            OSName = "Microsoft Windows Vista";
                        }
                        else
                        {
                            OSName = "Windows Server 2008";
                        }
                        break;
                    case "2008":
                        OSName = "Microsoft Windows 2008";
                        break;
                    case "7":
                        // For "7", a small-business result is mapped to SBS 2011, any other
                        // non-workstation result to 2008 R2, and "" from GetOSProductType also
                        // falls into the 2008 R2 branch.
                        strOSAttribute = GetOSProductType().ToLower().Trim();
                        if (strOSAttribute == "workstation")
                        {
                            OSName = "Microsoft Windows 7";
                        }
                        else if (strOSAttribute == "sbsdomaincontroller" || strOSAttribute == "sbsserver")
                        {
                            OSName = "Windows Server 2011 SBS";
                        }
                        else
                        {
                            OSName = "Windows Server 2008 R2";
                        }
                        break;
                    case "8":
                        strOSAttribute = GetOSProductType().ToLower().Trim();
                        if (strOSAttribute == "workstation")
                        {
                            OSName = "Microsoft Windows 8";
                        }
                        else
                        {
                            OSName = "Windows Server 2012";
                        }
                        break;
                    default:
                        OSName = string.Empty;
                        break;
                }
                //---------------
                OSBit = Convert.ToString(Util.getOSArchitecture()).Trim() + " Bit";
                OSVersion = System.Environment.OSVersion.Version.ToString().Trim();
                // Each header line ends with '\n', and the last line is followed by a blank line
                // before the user's own text.
                strGetData = "<<< Feedback from " + Util.ProductName + " - version: " + strAppVersion + ">>>\n";
                strGetData = strGetData + "Operating system:  " + OSName + " " + OSBit + " - version: " + OSVersion + '\n';
                strGetData = strGetData + "Browser: Internet Explorer version  " + strIEVersion + '\n';
                strGetData = strGetData + "Proxy server? " + strisProxyEnable + '\n';
                // These placeholders are filled in DoWork with the email and contact number.
                strGetData = strGetData + "E-mail address: {0}" + '\n';
                strGetData = strGetData + "Contact phone number: {1}" + '\n';
                strGetData = strGetData + "Technical issues/comments/suggestions:" + '\n' + '\n';

                return strGetData;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.GetSystemSettings: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Closes the form for real, unlike the send path, which only hides it.
        /// </summary>
        private void pic_Close_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.pic_Close_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Places the form near the screen corner and fills the email and contact number from the
        /// profile.
        /// </summary>
        private void SendErrorReport_Load(object sender, System.EventArgs e)
        {
            string strTmp = string.Empty;
            try
            {

                // Sits 10 pixels inside the bottom-right of the primary screen's working area;
                // with a right edge of 1920 and a width of 569, Left is 1341.
                this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - this.Width - 10;
                this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 10;

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                //----------- When the proxy user and the account user are different, use the EmailUserName value
                strTmp = string.Empty;
                // EmailUserName counts only if it contains '@'; when it does, the saved email and
                // contact number from earlier reports are not loaded.
                objUtil.ReadUserProfile(LOCALPATH + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmailUserName", ref strTmp);
                if (!string.IsNullOrEmpty(strTmp) && strTmp.Contains("@"))
                {
                    textBox_EmailId.Text = strTmp;
                }
                else
                {
                    // This branch falls back to the values btnSend_Click saved earlier; an empty
                    // value leaves the box as it is.
                    strTmp = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmailSendErrRep", ref strTmp);
                    if (!string.IsNullOrEmpty(strTmp))
                    {
                        textBox_EmailId.Text = strTmp;
                    }
                    //--------------
                    strTmp = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ContactNoSendErrRep", ref strTmp);
                    if (!string.IsNullOrEmpty(strTmp))
                    {
                        textBox_ContactNo.Text = strTmp;
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_Load: " + ex.Message);
            }
        }

        /// <summary>
        /// Blocks typing in a user-name box once a user name has been read from the profile.
        /// </summary>
        private void textBox_UserName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(strUserName))
                {
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.textBox_UserName_KeyDown: " + ex.Message);
            }
        }

        /// <summary>
        /// Processes pending window messages each time the form moves.
        /// </summary>
        private void SendErrorReport_Move(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_Move: " + ex.Message);
            }

        }

        /// <summary>
        /// The close icon shows its pressed image on press, its hover image on hover, and its
        /// normal image on release or leave; errors only leave the image unchanged.
        /// </summary>
        private void pic_Close_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                pic_Close.Image = Properties.Resources.close_clk;
            }
            catch (Exception)
            {
            }
        }

        private void pic_Close_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                pic_Close.Image = Properties.Resources.close_nor;
            }
            catch (Exception)
            {
            }
        }

        private void pic_Close_MouseHover(object sender, System.EventArgs e)
        {
            try
            {
                pic_Close.Image = Properties.Resources.close_ovr;
            }
            catch (Exception)
            {
            }
        }

        private void pic_Close_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                pic_Close.Image = Properties.Resources.close_nor;
            }
            catch (Exception)
            {
            }
        }

        private void pictHelp_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                pictHelp.Image = Properties.Resources.mainhelp_clk;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// On release, the help icon goes back to its hover image and the SENDERREPORTHELP resource
        /// is passed to Process.Start, which opens it through the shell.
        /// </summary>
        private void pictHelp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                pictHelp.Image = Properties.Resources.mainhelp_ovr;
                System.Diagnostics.Process.Start(Utility.ResourceDictionary.Resources.GetResource("SENDERREPORTHELP"));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SendErrorReport.pictHelp_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// The help icon follows the same image states as the close icon: hover image on hover,
        /// normal image on leave.
        /// </summary>
        private void pictHelp_MouseHover(object sender, System.EventArgs e)
        {
            try
            {
                pictHelp.Image = Properties.Resources.mainhelp_ovr;
            }
            catch (Exception)
            {
            }
        }

        private void pictHelp_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                pictHelp.Image = Properties.Resources.mainhelp_nor;
            }
            catch (Exception)
            {
            }
        }

        #region Designer

        /// <summary>
        /// Disposing the container also disposes the tooltip and context menu, which were created
        /// with it.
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
        /// The form has no border, no control box and no taskbar entry, and it uses manual start
        /// position so the Load handler's placement holds. The email, contact and ticket boxes are
        /// limited to 64 characters, and the tab order runs from email to Send.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendErrorReport));
            this.lblMessageTitle = new System.Windows.Forms.Label();
            this.pictHelp = new System.Windows.Forms.PictureBox();
            this.pic_Close = new System.Windows.Forms.PictureBox();
            this.lblEmailId = new System.Windows.Forms.Label();
            this.textBox_EmailId = new System.Windows.Forms.TextBox();
            this.lblContactNo = new System.Windows.Forms.Label();
            this.textBox_ContactNo = new System.Windows.Forms.TextBox();
            this.lblTicketNo = new System.Windows.Forms.Label();
            this.textBox_TicketNo = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.textBox_Message = new System.Windows.Forms.TextBox();
            this.lblErrorMessage = new System.Windows.Forms.Label();
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.Menu_Empty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnSend = new ButtonCtrl.ButtonCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessageTitle
            // 
            this.lblMessageTitle.AutoSize = true;
            this.lblMessageTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblMessageTitle.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMessageTitle.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.lblMessageTitle.Location = new System.Drawing.Point(15, 20);
            this.lblMessageTitle.Name = "lblMessageTitle";
            this.lblMessageTitle.Size = new System.Drawing.Size(140, 19);
            this.lblMessageTitle.TabIndex = 65;
            this.lblMessageTitle.Text = "Send error report";
            // 
            // pictHelp
            // 
            this.pictHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictHelp.Image = Properties.Resources.mainhelp_nor;
            this.pictHelp.Location = new System.Drawing.Point(522, 12);
            this.pictHelp.Name = "pictHelp";
            this.pictHelp.Size = new System.Drawing.Size(13, 14);
            this.pictHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictHelp.TabIndex = 76;
            this.pictHelp.TabStop = false;
            this.pictHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // pic_Close
            // 
            this.pic_Close.BackColor = System.Drawing.Color.Transparent;
            this.pic_Close.Image = Properties.Resources.close_nor;
            this.pic_Close.Location = new System.Drawing.Point(544, 12);
            this.pic_Close.Name = "pic_Close";
            this.pic_Close.Size = new System.Drawing.Size(13, 14);
            this.pic_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Close.TabIndex = 75;
            this.pic_Close.TabStop = false;
            this.pic_Close.MouseLeave += new System.EventHandler(this.pic_Close_MouseLeave);
            this.pic_Close.Click += new System.EventHandler(this.pic_Close_Click);
            this.pic_Close.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pic_Close_MouseDown);
            this.pic_Close.MouseHover += new System.EventHandler(this.pic_Close_MouseHover);
            this.pic_Close.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pic_Close_MouseUp);
            // 
            // lblEmailId
            // 
            this.lblEmailId.AutoSize = true;
            this.lblEmailId.BackColor = System.Drawing.Color.Transparent;
            this.lblEmailId.Location = new System.Drawing.Point(16, 69);
            this.lblEmailId.Name = "lblEmailId";
            this.lblEmailId.Size = new System.Drawing.Size(88, 15);
            this.lblEmailId.TabIndex = 68;
            this.lblEmailId.Text = "Email address";
            // 
            // textBox_EmailId
            // 
            this.textBox_EmailId.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_EmailId.Location = new System.Drawing.Point(18, 88);
            this.textBox_EmailId.MaxLength = 64;
            this.textBox_EmailId.Name = "textBox_EmailId";
            this.textBox_EmailId.Size = new System.Drawing.Size(534, 21);
            this.textBox_EmailId.TabIndex = 60;
            // 
            // lblContactNo
            // 
            this.lblContactNo.AutoSize = true;
            this.lblContactNo.BackColor = System.Drawing.Color.Transparent;
            this.lblContactNo.Location = new System.Drawing.Point(16, 122);
            this.lblContactNo.Name = "lblContactNo";
            this.lblContactNo.Size = new System.Drawing.Size(68, 15);
            this.lblContactNo.TabIndex = 69;
            this.lblContactNo.Text = "Contact No";
            // 
            // textBox_ContactNo
            // 
            this.textBox_ContactNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_ContactNo.Location = new System.Drawing.Point(18, 141);
            this.textBox_ContactNo.MaxLength = 64;
            this.textBox_ContactNo.Name = "textBox_ContactNo";
            this.textBox_ContactNo.Size = new System.Drawing.Size(534, 21);
            this.textBox_ContactNo.TabIndex = 61;
            this.textBox_ContactNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ContactNo_KeyPress);
            // 
            // lblTicketNo
            // 
            this.lblTicketNo.AutoSize = true;
            this.lblTicketNo.BackColor = System.Drawing.Color.Transparent;
            this.lblTicketNo.Location = new System.Drawing.Point(16, 175);
            this.lblTicketNo.Name = "lblTicketNo";
            this.lblTicketNo.Size = new System.Drawing.Size(230, 15);
            this.lblTicketNo.TabIndex = 70;
            this.lblTicketNo.Text = "Trouble ticket number (if created already)";
            // 
            // textBox_TicketNo
            // 
            this.textBox_TicketNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_TicketNo.Location = new System.Drawing.Point(18, 194);
            this.textBox_TicketNo.MaxLength = 64;
            this.textBox_TicketNo.Name = "textBox_TicketNo";
            this.textBox_TicketNo.Size = new System.Drawing.Size(534, 21);
            this.textBox_TicketNo.TabIndex = 62;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.Location = new System.Drawing.Point(16, 228);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(58, 15);
            this.lblMessage.TabIndex = 71;
            this.lblMessage.Text = "Message";
            // 
            // textBox_Message
            // 
            this.textBox_Message.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_Message.Location = new System.Drawing.Point(18, 247);
            this.textBox_Message.Multiline = true;
            this.textBox_Message.Name = "textBox_Message";
            this.textBox_Message.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox_Message.Size = new System.Drawing.Size(534, 116);
            this.textBox_Message.TabIndex = 63;
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.AutoSize = true;
            this.lblErrorMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblErrorMessage.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.lblErrorMessage.Location = new System.Drawing.Point(15, 381);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new System.Drawing.Size(62, 15);
            this.lblErrorMessage.TabIndex = 72;
            this.lblErrorMessage.Text = "Sending...";
            this.lblErrorMessage.Visible = false;
            // 
            // toolTips
            // 
            this.toolTips.ShowAlways = true;
            // 
            // Menu_Empty
            // 
            this.Menu_Empty.Name = "Menu_Empty";
            this.Menu_Empty.Size = new System.Drawing.Size(61, 4);
            // 
            // btnSend
            // 
            this.btnSend.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSend.BackColor = System.Drawing.Color.Transparent;
            this.btnSend.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSend.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnSend.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnSend.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSend.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(213, 228, 239);
            this.btnSend.FlatAppearance.BorderSize = 0;
            this.btnSend.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSend.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSend.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSend.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSend.Location = new System.Drawing.Point(471, 376);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 26);
            this.btnSend.TabIndex = 64;
            this.btnSend.Text = "&Send";
            this.btnSend.UseVisualStyleBackColor = false;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // SendErrorReport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(569, 411);
            this.ControlBox = false;
            this.Controls.Add(this.lblErrorMessage);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.textBox_Message);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.textBox_TicketNo);
            this.Controls.Add(this.lblTicketNo);
            this.Controls.Add(this.textBox_ContactNo);
            this.Controls.Add(this.lblContactNo);
            this.Controls.Add(this.textBox_EmailId);
            this.Controls.Add(this.lblEmailId);
            this.Controls.Add(this.lblMessageTitle);
            this.Controls.Add(this.pictHelp);
            this.Controls.Add(this.pic_Close);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "SendErrorReport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SendErrorReport";
            this.Load += new System.EventHandler(this.SendErrorReport_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SendErrorReport_MouseDown);
            this.Move += new System.EventHandler(this.SendErrorReport_Move);
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
