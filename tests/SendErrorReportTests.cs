/*
 * Exercises the error report dialog. Open first writes a whole profile file into the shared
 * folder, because the form reads the saved e-mail and phone from it when it is built, and then
 * shows the form and pumps messages. Type fills the four text boxes, and Send is clicked with
 * PerformClick. The outcome is read from the reports file, which holds one JSON object per line.
 * That file persists across tests, so each test counts its lines before sending and looks only at
 * lines added after. Further tests cover ExecutePost on its own, the validation messages,
 * prefilling, key filtering in the phone box, and the help and close icons.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalmeFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Help > Send Error Report. The send goes to the support server's stand-in that
    /// stubs/support_setup.sh starts; its reports file is SUPPORT_DIR/reports.jsonl.
    /// </summary>
    public class SendErrorReportTests
    {
        /// <summary>
        /// A fixed folder is used when SUPPORT_DIR is unset. This path has to match the folder the
        /// receiving server writes its reports to.
        /// </summary>
        private static readonly string ReportsFile = Path.Combine(Environment.GetEnvironmentVariable("SUPPORT_DIR") ?? "/tmp/backupvendor-support", "reports.jsonl");

        private static string Profile
        {
            // Common is joined to the name with no separator, so it must already end with a
            // directory separator.
            get { return TestEnvironment.Common + "ibwinidrive.ini"; }
        }

        private static SendErrorReport Open(string strProfile)
        {
            // The folder is created first because File.WriteAllText creates no folders. The
            // profile is replaced whole, so keys from an earlier test cannot leak into the next
            // one.
            Directory.CreateDirectory(TestEnvironment.Common);
            File.WriteAllText(Profile, strProfile);
            SendErrorReport frm = new SendErrorReport();
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        private static string[] Reports()
        {
            // A missing file counts as zero reports, so the first send of a run still shows up as
            // one new line.
            return File.Exists(ReportsFile) ? File.ReadAllLines(ReportsFile) : new string[0];
        }

        private static void Type(SendErrorReport frm, string strEmail, string strPhone, string strTicket, string strMessage)
        {
            TestEnvironment.Find<TextBox>(frm, "textBox_EmailId").Text = strEmail;
            TestEnvironment.Find<TextBox>(frm, "textBox_ContactNo").Text = strPhone;
            TestEnvironment.Find<TextBox>(frm, "textBox_TicketNo").Text = strTicket;
            TestEnvironment.Find<TextBox>(frm, "textBox_Message").Text = strMessage;
        }

        [Fact]
        public void SendPostsTheReportAndSavesTheContact()
        {
            // The trace file is written in UTF-16 with bare newline line ends. Its first line must
            // later appear in the report's CONTENT straight after the trace marker line.
            File.WriteAllText(TestEnvironment.Common + "TraceFile.txt", "trace line one\ntrace line two\n", Encoding.Unicode);
            // Counted before sending, so Skip below leaves only the lines this send added.
            int nBefore = Reports().Length;
            using (SendErrorReport frm = Open("[ElmeRaDrive]\r\nUserName=someone\r\n"))
            {
                Type(frm, "user@example.org", "+1 (555) 0100", "T-42", "The backup stops.");
                TestEnvironment.Find<Button>(frm, "btnSend").PerformClick();
                // A successful send ends by hiding the form. PumpUntil keeps handling messages
                // until that happens and reports whether it did. Afterwards the Send button must
                // be enabled again and the cursor back to default, so any busy state set during
                // the send has to be undone.
                Assert.True(TestEnvironment.PumpUntil(() => !frm.Visible));
                Assert.True(TestEnvironment.Find<Button>(frm, "btnSend").Enabled);
                Assert.Equal(Cursors.Default, frm.Cursor);
            }
            string[] reports = Reports().Skip(nBefore).ToArray();
            Assert.Single(reports);
            // Each line is read as a flat map of strings. The subject is the title followed by "
            // Ticket :" and the typed ticket, so T-42 gives a subject ending in "Ticket :T-42".
            var fields = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<System.Collections.Generic.Dictionary<string, string>>(reports[0]);
            Assert.Equal("ElmeRa Express plug-in Ticket :T-42", fields["SUBJECT"]);
            // EMAIL carries a fixed address that does not depend on the form. The address the user
            // typed goes into user_email and into the CONTENT text.
            Assert.Equal("support@backupvendor.example", fields["EMAIL"]);
            Assert.Equal("user@example.org", fields["user_email"]);
            Assert.Contains("E-mail address: user@example.org", fields["CONTENT"]);
            Assert.Contains("Contact phone number: +1 (555) 0100", fields["CONTENT"]);
            Assert.Contains("The backup stops.", fields["CONTENT"]);
            Assert.Contains("----------ElmeRaTraceFile--------------\ntrace line one", fields["CONTENT"]);

            // Only a successful send saves the e-mail and phone to the profile, under
            // EmailSendErrRep and ContactNoSendErrRep.
            string strProfile = File.ReadAllText(Profile);
            Assert.Contains("EmailSendErrRep=user@example.org", strProfile);
            Assert.Contains("ContactNoSendErrRep=+1 (555) 0100", strProfile);
            // Built directly rather than through Open, so the profile the send just wrote is kept.
            // Because it has UserName but no EmailUserName, a new form fills both boxes back in
            // from the saved values.
            using (SendErrorReport frm = new SendErrorReport())
            {
                frm.Show();
                Assert.Equal("user@example.org", TestEnvironment.Find<TextBox>(frm, "textBox_EmailId").Text);
                Assert.Equal("+1 (555) 0100", TestEnvironment.Find<TextBox>(frm, "textBox_ContactNo").Text);
            }
        }

        [Fact]
        public void PostFallsBackToPlainHttpAndFailsWhenEveryTryFails()
        {
            using (SendErrorReport frm = new SendErrorReport())
            using (System.Net.HttpListener listener = new System.Net.HttpListener())
            {
                string strOut;
                // A host that cannot be resolved makes ExecutePost return false and set the output
                // to an empty string, not to null.
                Assert.False(frm.ExecutePost("nohost.invalid", "/cgi-bin/Notify_unicode?", "a=1", false, "POST", out strOut));
                Assert.Equal("", strOut);

                // HTTPS to localhost fails (nothing listens there, or the support stand-in's
                // certificate names another host), so only the HTTP try can reach this server.
                listener.Prefixes.Add("http://localhost:80/");
                listener.Start();
                // The listener answers exactly one request with the body "near". A true result
                // with that text shows that ExecutePost falls back to plain HTTP and passes back
                // the response body.
                listener.BeginGetContext(ar =>
                {
                    System.Net.HttpListenerContext ctx = listener.EndGetContext(ar);
                    byte[] bytes = Encoding.UTF8.GetBytes("near");
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }, null);
                Assert.True(frm.ExecutePost("localhost", "/plain", "a=1", false, "POST", out strOut));
                Assert.Equal("near", strOut);
            }
        }

        /// <summary>
        /// Each row must show only the first check that fails. When both fields are empty, the
        /// e-mail message comes first. An address is refused if it has no "@", nothing before it,
        /// nothing after it, a domain starting with a dot, or no dot in the domain. A message made
        /// only of spaces counts as empty, and its error text ends with a space.
        /// </summary>
        [Theory]
        [InlineData("", "msg", "Enter your email address")]
        [InlineData("user.example.org", "msg", "Enter a valid email address.")]
        [InlineData("@example.org", "msg", "Enter a valid email address.")]
        [InlineData("user@", "msg", "Enter a valid email address.")]
        [InlineData("user@.org", "msg", "Enter a valid email address.")]
        [InlineData("user@example", "msg", "Enter a valid email address.")]
        [InlineData("", "", "Enter your email address")]
        [InlineData("user@example.org", "  ", "Enter your feedback / query. ")]
        public void SendShowsTheFirstFailedCheckAndSendsNothing(string strEmail, string strMessage, string strError)
        {
            int nBefore = Reports().Length;
            using (SendErrorReport frm = Open(""))
            {
                Type(frm, strEmail, "", "", strMessage);
                TestEnvironment.Find<Button>(frm, "btnSend").PerformClick();
                // The condition is never met, so this simply handles messages for the whole time
                // limit. Any report the click sent would have time to arrive before the count is
                // compared.
                TestEnvironment.PumpUntil(() => false, 300);
                Label lblError = TestEnvironment.Find<Label>(frm, "lblErrorMessage");
                Assert.True(lblError.Visible);
                Assert.Equal(strError, lblError.Text);
                Assert.True(frm.Visible);
            }
            Assert.Equal(nBefore, Reports().Length);
            // A failed check leaves the profile untouched, so the contact is never saved.
            Assert.DoesNotContain("EmailSendErrRep", File.ReadAllText(Profile));
        }

        [Fact]
        public void OpeningPrefillsFromTheProfile()
        {
            // EmailUserName with an "@" wins, and the saved phone is then not filled in.
            using (SendErrorReport frm = Open("[ElmeRaDrive]\r\nEmailUserName=owner@example.org\r\nEmailSendErrRep=saved@example.org\r\nContactNoSendErrRep=123\r\n"))
            {
                Assert.Equal("owner@example.org", TestEnvironment.Find<TextBox>(frm, "textBox_EmailId").Text);
                Assert.Equal("", TestEnvironment.Find<TextBox>(frm, "textBox_ContactNo").Text);
            }
            // Without an "@" the e-mail and phone saved by the last send are filled in.
            using (SendErrorReport frm = Open("[ElmeRaDrive]\r\nEmailUserName=owner\r\nEmailSendErrRep=saved@example.org\r\nContactNoSendErrRep=123\r\n"))
            {
                Assert.Equal("saved@example.org", TestEnvironment.Find<TextBox>(frm, "textBox_EmailId").Text);
                Assert.Equal("123", TestEnvironment.Find<TextBox>(frm, "textBox_ContactNo").Text);
            }
        }

        [Fact]
        public void PhoneBoxAcceptsOnlyDigitsControlKeysAndPhoneSigns()
        {
            // The phone box's KeyPress handler refuses a character by setting Handled. It accepts
            // digits, brackets, hyphen, plus, slash, backslash and backspace, and it refuses
            // letters, space, dot and hash.
            using (SendErrorReport frm = Open(""))
            {
                TextBox txtPhone = TestEnvironment.Find<TextBox>(frm, "textBox_ContactNo");
                foreach (char ch in "0123456789()-+/\\\b")
                {
                    KeyPressEventArgs e = new KeyPressEventArgs(ch);
                    TestEnvironment.Raise(txtPhone, "OnKeyPress", e);
                    Assert.False(e.Handled, "accepts " + ch);
                }
                foreach (char ch in "a .#")
                {
                    KeyPressEventArgs e = new KeyPressEventArgs(ch);
                    TestEnvironment.Raise(txtPhone, "OnKeyPress", e);
                    Assert.True(e.Handled, "refuses " + ch);
                }
            }
        }

        [Fact]
        public void HelpIconOpensItsLinkAndCloseBoxCloses()
        {
            using (SendErrorReport frm = Open(""))
            {
                // The link comes from the resource dictionary under SENDERREPORTHELP. It is
                // registered before the mouse-up so opening it is recorded.
                string strLink = CalmeFen.Utility.ResourceDictionary.Resources.GetResource("SENDERREPORTHELP");
                TestEnvironment.WatchLink(strLink);
                TestEnvironment.Raise(TestEnvironment.Find<PictureBox>(frm, "pictHelp"), "OnMouseUp");
                Assert.True(TestEnvironment.LinkOpened(strLink));

                bool bClosed = false;
                frm.FormClosed += delegate { bClosed = true; };
                // This close icon reacts to OnClick, whereas the main window's boxes react to
                // mouse up.
                TestEnvironment.Raise(TestEnvironment.Find<PictureBox>(frm, "pic_Close"), "OnClick");
                Assert.True(bClosed);
            }
        }
    }
}
