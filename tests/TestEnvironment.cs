using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Shared set-up: a private local data folder (the program's local path lives under it), the
    /// application's resources, a recorder of started links, and helpers to drive controls.
    /// </summary>
    static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "backend-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string OpenedLinksFile = Path.Combine(Root, "opened.txt");

        static TestEnvironment()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            // Mono starts a link as a program found on PATH when one has its name, before it
            // asks the desktop's opener; WatchLink puts a recorder there.
            Directory.CreateDirectory(Path.Combine(Root, "bin"));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
            CalmeFen.Utility.ResourceDictionary.Resources.LoadResources(6);
        }

        /// <summary>The program's local path, with IBCOMMON under it.</summary>
        public static string LocalPath
        {
            get { return CalmeFen.Util.GetLocalPath(); }
        }

        public static string Common
        {
            get { return LocalPath + "IBCOMMON\\"; }
        }

        /// <summary>Records in OpenedLinksFile each start of the link strLink.</summary>
        public static void WatchLink(string strLink)
        {
            string strFile = Path.Combine(Root, "bin", strLink.Replace("://", ":/"));
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, "#!/bin/sh\necho '" + strLink + "' >> '" + OpenedLinksFile + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x '" + strFile + "'").WaitForExit();
        }

        /// <summary>True when the link watched by WatchLink was started.</summary>
        public static bool LinkOpened(string strLink)
        {
            return PumpUntil(() => File.Exists(OpenedLinksFile) && File.ReadAllLines(OpenedLinksFile).Contains(strLink), 3000);
        }

        public static T Find<T>(Control parent, string strName) where T : Control
        {
            return (T)parent.Controls.Find(strName, true)[0];
        }

        /// <summary>Raises a protected On... event method of a control, as the mouse would.</summary>
        public static void Raise(Control ctrl, string strMethod, EventArgs e = null)
        {
            if (e == null && (strMethod == "OnMouseDown" || strMethod == "OnMouseUp"))
            {
                e = new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0);
            }
            ctrl.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e == null ? typeof(EventArgs) : e.GetType() }, null)
                .Invoke(ctrl, new object[] { e ?? EventArgs.Empty });
        }

        /// <summary>True when two images show the same colour in their middle.</summary>
        public static bool SameImage(Image a, Image b)
        {
            return a.Size == b.Size && ((Bitmap)a).GetPixel(a.Width / 2, a.Height / 2) == ((Bitmap)b).GetPixel(b.Width / 2, b.Height / 2);
        }

        /// <summary>
        /// Runs action, which opens a modal dialog, and closes the first dialog of type T that
        /// shows; returns it, or null when none showed within the time.
        /// </summary>
        public static T CloseNextDialog<T>(Action action) where T : Form
        {
            return WithNextDialog<T>(action, f => f.Close());
        }

        /// <summary>
        /// Runs action, which opens a modal dialog, and hands the first dialog of type T that
        /// shows to onShown, which must close it; returns it, or null when none showed in time.
        /// </summary>
        public static T WithNextDialog<T>(Action action, Action<T> onShown) where T : Form
        {
            LastDialogWasModal = false;
            T found = null;
            Timer timer = new Timer { Interval = 200 };
            int nTicks = 0;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                    {
                        found = (T)f;
                    }
                }
                if (found != null || ++nTicks > 50)
                {
                    timer.Stop();
                    if (found != null)
                    {
                        LastDialogWasModal = found.Modal;
                        onShown(found);
                    }
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return found;
        }

        public static bool LastDialogWasModal;

        /// <summary>Pumps messages until done() or the time runs out.</summary>
        public static bool PumpUntil(Func<bool> done, int nMilliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(nMilliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return done();
        }
    }
}
