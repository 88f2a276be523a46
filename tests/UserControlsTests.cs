/*
 * Tests the custom message box the way callers use it, through its static Show helpers.
 * WithNextDialog runs a call that blocks in a modal loop and passes the dialog it opened to a
 * second action, which inspects it and presses a button to end the call. The returned result is
 * then checked. Buttons sorts the buttons in pnl_Buttons by left edge, largest first, so captions
 * read right to left; Press clicks the first button with the given caption. Other tests cover
 * sizing to the text, the obsolete SetMessage word list with its checkbox, and the link variant.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using UserControls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// MessageBoxForm and MessageBoxWithLink, called as other code calls them.
    /// </summary>
    public class UserControlsTests
    {
        public UserControlsTests()
        {
            string strLocal = TestEnvironment.LocalPath;
        }

        /// <summary>Captions of the dialog's buttons, right to left.</summary>
        private static string[] Buttons(MessageBoxForm frm)
        {
            return TestEnvironment.Find<Panel>(frm, "pnl_Buttons").Controls.Cast<Button>().OrderByDescending(b => b.Left).Select(b => b.Text).ToArray();
        }

        private static void Press(MessageBoxForm frm, string strCaption)
        {
            TestEnvironment.Find<Panel>(frm, "pnl_Buttons").Controls.Cast<Button>().First(b => b.Text == strCaption).PerformClick();
        }

        /// <summary>
        /// Each row gives the captions from right to left, the caption to press, the result that
        /// press must return, and the summary heading, or null when it must be hidden. RetryCancel
        /// shows only Cancel. Locate returns OK, Close in the log set returns No, and Upgrade
        /// returns Yes.
        /// </summary>
        [Theory]
        [InlineData(MessageBoxFormButtons.OK, "Ok", "Ok", DialogResult.OK, null)]
        [InlineData(MessageBoxFormButtons.OKCancel, "Cancel,Ok", "Cancel", DialogResult.Cancel, null)]
        [InlineData(MessageBoxFormButtons.RetryCancel, "Cancel", "Cancel", DialogResult.Cancel, null)]
        [InlineData(MessageBoxFormButtons.YesNo, "No,Yes", "Yes", DialogResult.Yes, null)]
        [InlineData(MessageBoxFormButtons.YesNoCancel, "Cancel,No,Yes", "No", DialogResult.No, null)]
        [InlineData(MessageBoxFormButtons.LocateLogOpenClose, "Close,View Log,Locate", "Locate", DialogResult.OK, "Restore operation summary")]
        [InlineData(MessageBoxFormButtons.LogOpenClose, "Close,View Log", "Close", DialogResult.No, "Backup operation summary")]
        [InlineData(MessageBoxFormButtons.UpgradeContinue, "Continue,Upgrade", "Upgrade", DialogResult.Yes, null)]
        public void ShowLaysOutEachButtonSetAndReturnsThePressedResult(MessageBoxFormButtons buttons, string strCaptions, string strPress, DialogResult expected, string strHeading)
        {
            DialogResult result = DialogResult.None;
            MessageBoxForm shown = TestEnvironment.WithNextDialog<MessageBoxForm>(
                () => result = MessageBoxForm.Show("Three files were backed up.", "caption", buttons),
                frm =>
                {
                    // Both the button captions and the title label must be the same for every
                    // button set.
                    Assert.Equal(strCaptions, string.Join(",", Buttons(frm)));
                    Assert.Equal("ElmeRa", TestEnvironment.Find<Label>(frm, "lblBriveDorWin").Text);
                    Label lblHeading = TestEnvironment.Find<Label>(frm, "lblBkpSummary");
                    Assert.Equal(strHeading != null, lblHeading.Visible);
                    if (strHeading != null)
                    {
                        Assert.Equal(strHeading, lblHeading.Text);
                    }
                    Press(frm, strPress);
                });
            // After the call returns, the dialog must have been modal, topmost and without a
            // border.
            Assert.True(TestEnvironment.LastDialogWasModal);
            Assert.True(shown.TopMost);
            Assert.Equal(FormBorderStyle.None, shown.FormBorderStyle);
            Assert.Equal(expected, result);
        }

        [Fact]
        public void ShowSizesToTheTextAndRewrapsTallText()
        {
            int nShortHeight = 0;
            TestEnvironment.WithNextDialog<MessageBoxForm>(() => MessageBoxForm.Show("Short."), frm =>
            {
                nShortHeight = frm.Height;
                // A short message keeps the width of 369. The long one, the sentence repeated 40
                // times, makes the text label 450 wide and the form 475, which is 25 more than the
                // label. The form also grows taller, and the button panel must start below the
                // text so the two do not overlap.
                Assert.Equal(369, frm.Width);
                frm.Close();
            });
            string strLong = string.Join(" ", Enumerable.Repeat("A long message that needs many lines.", 40));
            TestEnvironment.WithNextDialog<MessageBoxForm>(() => MessageBoxForm.Show(strLong, "caption"), frm =>
            {
                Label lblText = TestEnvironment.Find<Label>(frm, "lblMessageText");
                Assert.Equal(450, lblText.Width);
                Assert.Equal(475, frm.Width);
                Assert.True(frm.Height > nShortHeight);
                Assert.True(TestEnvironment.Find<Panel>(frm, "pnl_Buttons").Top >= lblText.Bottom);
                frm.Close();
            });
        }

        [Fact]
        public void SetMessageAddsAButtonPerWordAndACheckbox()
        {
            MessageBoxForm frm = new MessageBoxForm();
#pragma warning disable 618
            // SetMessage is obsolete, which is why warning 618 is turned off around it. Each
            // lowercase word in the list adds one button: "ok" becomes OK, "view" becomes View and
            // "logopen" becomes View Log.
            frm.SetMessage("All the words.", "cancel no close yes ok continue upgrade authenticate view logopen locate");
            // In the order added, which is right to left; buttons of other widths overlap.
            Assert.Equal("Cancel,No,Close,Yes,OK,Continue,Upgrade,Authenticate,View,View Log,Locate",
                string.Join(",", TestEnvironment.Find<Panel>(frm, "pnl_Buttons").Controls.Cast<Button>().Select(b => b.Text)));

            // Words of the checkbox label add no button.
            frm = new MessageBoxForm();
            // Everything after "checkbox:" becomes the checkbox text, so its words add no buttons
            // and Upgrade is the only button.
            frm.SetMessage("Upgrade now?", "upgrade checkbox:Do not ask again");
#pragma warning restore 618
            Assert.Equal("Upgrade", string.Join(",", Buttons(frm)));
            CheckBox chk = TestEnvironment.Find<CheckBox>(frm, "checkBox1");
            Assert.Equal("Do not ask again", chk.Text);
            DialogResult result = DialogResult.None;
            TestEnvironment.WithNextDialog<MessageBoxForm>(() => result = frm.ShowDialog(), f =>
            {
                // The box is ticked while the dialog is open, and IsChecked must still report it
                // after the dialog closes. Pressing Upgrade must return Yes.
                chk.Checked = true;
                Press(f, "Upgrade");
            });
            Assert.Equal(DialogResult.Yes, result);
            Assert.True(frm.IsChecked);
        }

        [Fact]
        public void MessageBoxWithLinkShowsAndStartsItsLink()
        {
            string strLink = "https://www.backupvendor.example/help/link-test.htm";
            TestEnvironment.WatchLink(strLink);
            DialogResult result = DialogResult.None;
            TestEnvironment.WithNextDialog<MessageBoxForm>(() => result = MessageBoxWithLink.Show("Read more:", strLink), frm =>
            {
                LinkLabel lnk = TestEnvironment.Find<LinkLabel>(frm, "linkLabel1");
                Assert.True(lnk.Visible);
                Assert.Equal(strLink, lnk.Text);
                // The link label must sit below the message text.
                Assert.True(lnk.Top >= TestEnvironment.Find<Label>(frm, "lblMessageText").Bottom);
                // Clicking the label's first link must start the link and end the dialog with some
                // result other than None.
                TestEnvironment.Raise(lnk, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(lnk.Links[0]));
            });
            Assert.True(TestEnvironment.LinkOpened(strLink));
            Assert.NotEqual(DialogResult.None, result);

            // A second showing must offer an OK button that returns OK.
            TestEnvironment.WithNextDialog<MessageBoxForm>(() => result = MessageBoxWithLink.Show("Read more:", strLink), frm => Press(frm, "OK"));
            Assert.Equal(DialogResult.OK, result);
        }
    }
}
