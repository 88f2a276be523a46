using System.Windows.Forms;

namespace CalmeFen.SQLServer
{
    /// <summary>
    /// Backup dialog of the MS SQL Server tile. This program holds none of its backup logic, so it
    /// only opens modally with its title and closes.
    /// </summary>
    public class SQLServerForm : Form
    {
        public SQLServerForm()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 200);
            this.Name = "SQLServerForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "MS SQL Server backup";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
