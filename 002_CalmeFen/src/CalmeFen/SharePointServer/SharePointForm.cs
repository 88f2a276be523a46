using System.Windows.Forms;

namespace CalmeFen.SharePointServer
{
    /// <summary>
    /// Backup dialog of the MS SharePoint Server tile. This program holds none of its backup logic, so it
    /// only opens modally with its title and closes.
    /// </summary>
    public class SharePointForm : Form
    {
        public SharePointForm()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 200);
            this.Name = "SharePointForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "MS SharePoint Server backup";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
