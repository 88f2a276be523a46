using System.Windows.Forms;

namespace CalmeFen.ExchServer
{
    /// <summary>
    /// Backup dialog of the MS Exchange Server tile. This program holds none of its backup logic, so it
    /// only opens modally with its title and closes.
    /// </summary>
    public class ExchForm : Form
    {
        public ExchForm()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 200);
            this.Name = "ExchForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "MS Exchange Server backup";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
