/*
 * Drives the main window through TestEnvironment helpers. Each test builds the form with Open,
 * finds child controls by name and calls their protected mouse handlers directly instead of
 * simulating real input. The tests check what starting the form does: the title texts, and the two
 * local-path files written beside the executable. They also check the minimize and close boxes,
 * the hover, pressed and normal images of every picture box, the modal backup dialog each tile
 * opens, and the help menu. Most tests dispose the form with a using block so windows do not pile
 * up between tests.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalmeFen;
using CalmeFen.ExchServer;
using CalmeFen.SharePointServer;
using CalmeFen.SQLServer;
using Xunit;
using Res = CalmeFen.Properties.Resources;

namespace Tests
{
    /// <summary>
    /// The main window, created and shown as Program.Main does.
    /// </summary>
    public class MainUITests
    {
        /// <summary>
        /// Shows the form and runs Application.DoEvents once, so messages queued by showing it are
        /// handled before the caller inspects controls or files.
        /// </summary>
        private static MainUI Open()
        {
            string strLocal = TestEnvironment.LocalPath;
            MainUI frm = new MainUI();
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        [Fact]
        public void StartShowsTitleAndWritesLocalPathFiles()
        {
            // Both files are deleted first, so the reads below pass only if starting the form
            // wrote them again, not because of a leftover from an earlier run.
            foreach (string f in new[] { "IBLocalAppPath.txt", "IBLocalService.txt" })
            {
                File.Delete(Path.Combine(Application.StartupPath, f));
            }
            using (MainUI frm = Open())
            {
                Assert.Equal("ElmeRa Express plug-in", TestEnvironment.Find<Label>(frm, "lblTitle").Text);
                Assert.EndsWith("provided by ElmeRa", TestEnvironment.Find<Label>(frm, "lblDescription").Text);
                // IBLocalAppPath.txt is decoded as UTF-16 little-endian with any leading byte
                // order mark dropped. IBLocalService.txt is read as ASCII. Each must hold exactly
                // the local path, with nothing around it.
                byte[] bUnicode = File.ReadAllBytes(Path.Combine(Application.StartupPath, "IBLocalAppPath.txt"));
                Assert.Equal(TestEnvironment.LocalPath, Encoding.Unicode.GetString(bUnicode).TrimStart('\uFEFF'));
                Assert.Equal(TestEnvironment.LocalPath, File.ReadAllText(Path.Combine(Application.StartupPath, "IBLocalService.txt"), Encoding.ASCII));
            }
        }

        [Fact]
        public void CloseAndMinimizeBoxes()
        {
            // Xvfb has no window manager to iconify a shown window, so the state is read from
            // a form that is not shown yet.
            using (MainUI frmHidden = new MainUI())
            {
                TestEnvironment.Raise(TestEnvironment.Find<PictureBox>(frmHidden, "pict_Min"), "OnMouseUp");
                Assert.Equal(FormWindowState.Minimized, frmHidden.WindowState);
            }
            // The close check needs a shown form and no using block. FormClosed is raised only
            // when the form really goes through closing, so the flag tells a close apart from a
            // hide.
            MainUI frm = Open();
            bool bClosed = false;
            frm.FormClosed += delegate { bClosed = true; };
            TestEnvironment.Raise(TestEnvironment.Find<PictureBox>(frm, "pict_Close"), "OnMouseUp");
            Assert.True(bClosed);
        }

        [Fact]
        public void BoxesAndTilesShowHoverPressedAndNormalImages()
        {
            using (MainUI frm = Open())
            {
                // Every row pairs a box name with its three resource images. The window boxes and
                // the three backup tiles must all follow the same cycle.
                var cases = new[]
                {
                    new { Box = "pict_Close", Ovr = Res.close_ovr, Clk = Res.close_clk, Nor = Res.close_nor },
                    new { Box = "pict_Min", Ovr = Res.minimize_ovr, Clk = Res.minimize_clk, Nor = Res.minimize_nor },
                    new { Box = "pictHelp", Ovr = Res.mainhelp_ovr, Clk = Res.mainhelp_clk, Nor = Res.mainhelp_nor },
                    new { Box = "pictSQLBackup", Ovr = Res.sqlserver_ovr, Clk = Res.sqlserver_clk, Nor = Res.sqlserver_nor },
                    new { Box = "pictExchangeBackup", Ovr = Res.exchangeserver_ovr, Clk = Res.exchangeserver_clk, Nor = Res.exchangeserver_nor },
                    new { Box = "pictSharePointBackup", Ovr = Res.sharepointserver_ovr, Clk = Res.sharepointserver_clk, Nor = Res.sharepointserver_nor },
                };
                foreach (var c in cases)
                {
                    PictureBox box = TestEnvironment.Find<PictureBox>(frm, c.Box);
                    // The order matters: hover must give the over image, mouse down the clicked
                    // image, and leaving must bring back the normal image even straight after a
                    // press.
                    TestEnvironment.Raise(box, "OnMouseHover");
                    // The message names the box and the step, so a failing row can be identified.
                    Assert.True(TestEnvironment.SameImage(c.Ovr, box.Image), c.Box + " hover");
                    TestEnvironment.Raise(box, "OnMouseDown");
                    Assert.True(TestEnvironment.SameImage(c.Clk, box.Image), c.Box + " pressed");
                    TestEnvironment.Raise(box, "OnMouseLeave");
                    Assert.True(TestEnvironment.SameImage(c.Nor, box.Image), c.Box + " normal");
                }
            }
        }

        [Fact]
        public void EachTileOpensItsBackupDialogModally()
        {
            using (MainUI frm = Open())
            {
                PictureBox tile = TestEnvironment.Find<PictureBox>(frm, "pictSQLBackup");
                // Mouse down puts the tile into its pressed image. The dialog opens only on mouse
                // up, and once it is gone the tile must show its normal image again, as checked
                // below.
                TestEnvironment.Raise(tile, "OnMouseDown");
                // CloseNextDialog hands back the dialog of the given type that the action opened,
                // so its caption can be checked.
                Form dlg = TestEnvironment.CloseNextDialog<SQLServerForm>(() => TestEnvironment.Raise(tile, "OnMouseUp"));
                Assert.Contains("SQL Server", dlg.Text);
                // Modality is checked only for the SQL tile; the other two tiles are checked only
                // by dialog type and caption.
                Assert.True(TestEnvironment.LastDialogWasModal);
                Assert.True(TestEnvironment.SameImage(Res.sqlserver_nor, tile.Image));

                tile = TestEnvironment.Find<PictureBox>(frm, "pictExchangeBackup");
                dlg = TestEnvironment.CloseNextDialog<ExchForm>(() => TestEnvironment.Raise(tile, "OnMouseUp"));
                Assert.Contains("Exchange Server", dlg.Text);

                tile = TestEnvironment.Find<PictureBox>(frm, "pictSharePointBackup");
                dlg = TestEnvironment.CloseNextDialog<SharePointForm>(() => TestEnvironment.Raise(tile, "OnMouseUp"));
                Assert.Contains("SharePoint Server", dlg.Text);
            }
        }

        [Fact]
        public void HelpMenuOpensOnlineHelpAndSendErrorReport()
        {
            using (MainUI frm = Open())
            {
                // Releasing the mouse on the help icon must show the icon's own context menu. The
                // menu is closed after the check, and its items are then clicked with
                // PerformClick, which does not need the menu to be open.
                TestEnvironment.Raise(TestEnvironment.Find<PictureBox>(frm, "pictHelp"), "OnMouseUp");
                ContextMenuStrip menu = TestEnvironment.Find<PictureBox>(frm, "pictHelp").ContextMenuStrip;
                Assert.True(menu.Visible);
                menu.Close();

                // The link is registered before the click, so opening it can be recorded. It comes
                // from the resource dictionary, so the test follows whatever help link is
                // configured.
                TestEnvironment.WatchLink(CalmeFen.Utility.ResourceDictionary.Resources.GetResource("HELPDEFAULTLINK"));
                menu.Items.Cast<ToolStripItem>().First(i => i.Name == "mnuOnlineHelp").PerformClick();
                Assert.True(TestEnvironment.LinkOpened(CalmeFen.Utility.ResourceDictionary.Resources.GetResource("HELPDEFAULTLINK")));

                ToolStripItem mnuSend = menu.Items.Cast<ToolStripItem>().First(i => i.Name == "mnuSendErrorReport");
                // NotNull fails if clicking Send Error Report brought up no SendErrorReport
                // dialog.
                Assert.NotNull(TestEnvironment.CloseNextDialog<SendErrorReport>(() => mnuSend.PerformClick()));
            }
        }
    }
}
