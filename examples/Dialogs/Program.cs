/*
 * Each dialog runs modally in turn on the main thread. Every Show call blocks until the user
 * closes its dialog, and the result is printed before the next one opens. The profile value is
 * read last, once all dialogs are closed.
 */
using System;
using System.Windows.Forms;
using IDComponent.Utility;
using UserControls;

namespace DialogsExample
{
    /// <summary>
    /// Shows the UserControls dialogs one after the other, printing each result, then reads a
    /// value of the user profile through ConfigurationManager.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // This must run before any form or control is created, or those controls are drawn
            // without visual styles.
            Application.EnableVisualStyles();
            CalmeFen.Utility.ResourceDictionary.Resources.LoadResources(6);

            Console.WriteLine("OK: " + MessageBoxForm.Show("The backup set was saved."));
            Console.WriteLine("YesNoCancel: " + MessageBoxForm.Show("Replace the existing files?", "Restore", MessageBoxFormButtons.YesNoCancel));
            Console.WriteLine("LogOpenClose: " + MessageBoxForm.Show("3 files backed up, 0 failed.", "Backup", MessageBoxFormButtons.LogOpenClose));

            MessageBoxForm frmCustom = new MessageBoxForm();
#pragma warning disable 618
            // SetMessage is marked obsolete, so the CS0618 warning is silenced around this call
            // only; IsChecked is read only after ShowDialog has returned.
            frmCustom.SetMessage("Upgrade to the new version now?", "upgrade continue checkbox:Do not ask again");
#pragma warning restore 618
            Console.WriteLine("SetMessage: " + frmCustom.ShowDialog() + ", checked: " + frmCustom.IsChecked);

            Console.WriteLine("Link: " + MessageBoxWithLink.Show("Read about the new version:", "https://www.backupvendor.example/help/express-plugin.htm"));

            Console.WriteLine("Profile UserName: " + ConfigurationManager.Instance.GetUserProfileValue("UserName"));
        }
    }
}
