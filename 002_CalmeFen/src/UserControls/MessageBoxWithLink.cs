/*
 * Shows the message form with a clickable link under the text and a single OK button, returning
 * the dialog result after disposing the form.
 */
using System.Windows.Forms;

namespace UserControls
{
    public class MessageBoxWithLink
    {
        public static DialogResult Show(string text, string link)
        {
            UserControls.MessageBoxForm msgWithLink = new UserControls.MessageBoxForm();
            msgWithLink.linkLabel1.Text = link;
            msgWithLink.IsLinkVisible = true;
            msgWithLink.SetMessage(text, "OK");
            DialogResult result = msgWithLink.ShowDialog();
            msgWithLink.Dispose();
            return result;
        }
    }
}
