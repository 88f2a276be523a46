namespace CalmeFen
{
    partial class MainUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainUI));
            this.lblTitle2 = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pict_Close = new System.Windows.Forms.PictureBox();
            this.pict_Min = new System.Windows.Forms.PictureBox();
            this.pictSQLBackup = new System.Windows.Forms.PictureBox();
            this.pictExchangeBackup = new System.Windows.Forms.PictureBox();
            this.pictSharePointBackup = new System.Windows.Forms.PictureBox();
            this.pictLogo = new System.Windows.Forms.PictureBox();
            this.pictHelp = new System.Windows.Forms.PictureBox();
            this.contextMenuHelp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuOnlineHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSendErrorReport = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pict_Close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict_Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSQLBackup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictExchangeBackup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSharePointBackup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).BeginInit();
            this.contextMenuHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle2
            // 
            this.lblTitle2.AutoSize = true;
            this.lblTitle2.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle2.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTitle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(78)))), ((int)(((byte)(78)))));
            this.lblTitle2.Location = new System.Drawing.Point(303, 113);
            this.lblTitle2.Name = "lblTitle2";
            this.lblTitle2.Size = new System.Drawing.Size(225, 21);
            this.lblTitle2.TabIndex = 49;
            this.lblTitle2.Text = "Initial backup for large data";
            // 
            // lblDescription
            // 
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblDescription.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(78)))), ((int)(((byte)(78)))));
            this.lblDescription.Location = new System.Drawing.Point(100, 210);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(568, 57);
            this.lblDescription.TabIndex = 48;
            this.lblDescription.Text = "Backup MS SQL, MS Exchange, MS SharePoint Server data to the temporary storage de" +
    "vice provided by ElmeRa";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 37F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lblTitle.Location = new System.Drawing.Point(203, 55);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(413, 42);
            this.lblTitle.TabIndex = 47;
            this.lblTitle.Text = "ElmeRa Express plug-in";
            // 
            // pict_Close
            // 
            this.pict_Close.BackColor = System.Drawing.Color.Transparent;
            this.pict_Close.Image = global::CalmeFen.Properties.Resources.close_nor;
            this.pict_Close.Location = new System.Drawing.Point(785, 12);
            this.pict_Close.Name = "pict_Close";
            this.pict_Close.Size = new System.Drawing.Size(13, 14);
            this.pict_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pict_Close.TabIndex = 53;
            this.pict_Close.TabStop = false;
            this.pict_Close.MouseLeave += new System.EventHandler(this.pictImage_MouseLeave);
            this.pict_Close.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseDown);
            this.pict_Close.MouseHover += new System.EventHandler(this.pictImage_MouseHover);
            this.pict_Close.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseUp);
            // 
            // pict_Min
            // 
            this.pict_Min.BackColor = System.Drawing.Color.Transparent;
            this.pict_Min.Image = global::CalmeFen.Properties.Resources.minimize_nor;
            this.pict_Min.Location = new System.Drawing.Point(766, 12);
            this.pict_Min.Name = "pict_Min";
            this.pict_Min.Size = new System.Drawing.Size(13, 14);
            this.pict_Min.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pict_Min.TabIndex = 53;
            this.pict_Min.TabStop = false;
            this.pict_Min.MouseLeave += new System.EventHandler(this.pictImage_MouseLeave);
            this.pict_Min.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseDown);
            this.pict_Min.MouseHover += new System.EventHandler(this.pictImage_MouseHover);
            this.pict_Min.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseUp);
            // 
            // pictSQLBackup
            // 
            this.pictSQLBackup.BackColor = System.Drawing.Color.Transparent;
            this.pictSQLBackup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictSQLBackup.Image = global::CalmeFen.Properties.Resources.sqlserver_nor;
            this.pictSQLBackup.Location = new System.Drawing.Point(28, 335);
            this.pictSQLBackup.Name = "pictSQLBackup";
            this.pictSQLBackup.Size = new System.Drawing.Size(240, 120);
            this.pictSQLBackup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictSQLBackup.TabIndex = 54;
            this.pictSQLBackup.TabStop = false;
            this.pictSQLBackup.MouseLeave += new System.EventHandler(this.pictImage_MouseLeave);
            this.pictSQLBackup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseDown);
            this.pictSQLBackup.MouseHover += new System.EventHandler(this.pictImage_MouseHover);
            this.pictSQLBackup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseUp);
            // 
            // pictExchangeBackup
            // 
            this.pictExchangeBackup.BackColor = System.Drawing.Color.Transparent;
            this.pictExchangeBackup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictExchangeBackup.Image = global::CalmeFen.Properties.Resources.exchangeserver_nor;
            this.pictExchangeBackup.Location = new System.Drawing.Point(285, 335);
            this.pictExchangeBackup.Name = "pictExchangeBackup";
            this.pictExchangeBackup.Size = new System.Drawing.Size(240, 120);
            this.pictExchangeBackup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictExchangeBackup.TabIndex = 54;
            this.pictExchangeBackup.TabStop = false;
            this.pictExchangeBackup.MouseLeave += new System.EventHandler(this.pictImage_MouseLeave);
            this.pictExchangeBackup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseDown);
            this.pictExchangeBackup.MouseHover += new System.EventHandler(this.pictImage_MouseHover);
            this.pictExchangeBackup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseUp);
            // 
            // pictSharePointBackup
            // 
            this.pictSharePointBackup.BackColor = System.Drawing.Color.Transparent;
            this.pictSharePointBackup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictSharePointBackup.Image = global::CalmeFen.Properties.Resources.sharepointserver_nor;
            this.pictSharePointBackup.Location = new System.Drawing.Point(542, 335);
            this.pictSharePointBackup.Name = "pictSharePointBackup";
            this.pictSharePointBackup.Size = new System.Drawing.Size(240, 120);
            this.pictSharePointBackup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictSharePointBackup.TabIndex = 54;
            this.pictSharePointBackup.TabStop = false;
            this.pictSharePointBackup.MouseLeave += new System.EventHandler(this.pictImage_MouseLeave);
            this.pictSharePointBackup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseDown);
            this.pictSharePointBackup.MouseHover += new System.EventHandler(this.pictImage_MouseHover);
            this.pictSharePointBackup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseUp);
            // 
            // pictLogo
            // 
            this.pictLogo.BackColor = System.Drawing.Color.Transparent;
            this.pictLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictLogo.Image = global::CalmeFen.Properties.Resources.main;
            this.pictLogo.Location = new System.Drawing.Point(50, 45);
            this.pictLogo.Name = "pictLogo";
            this.pictLogo.Size = new System.Drawing.Size(115, 92);
            this.pictLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictLogo.TabIndex = 54;
            this.pictLogo.TabStop = false;
            this.pictLogo.MouseLeave += new System.EventHandler(this.pictImage_MouseLeave);
            this.pictLogo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseDown);
            this.pictLogo.MouseHover += new System.EventHandler(this.pictImage_MouseHover);
            this.pictLogo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictImage_MouseUp);
            // 
            // pictHelp
            // 
            this.pictHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictHelp.ContextMenuStrip = this.contextMenuHelp;
            this.pictHelp.Image = global::CalmeFen.Properties.Resources.mainhelp_nor;
            this.pictHelp.Location = new System.Drawing.Point(743, 12);
            this.pictHelp.Name = "pictHelp";
            this.pictHelp.Size = new System.Drawing.Size(13, 14);
            this.pictHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictHelp.TabIndex = 66;
            this.pictHelp.TabStop = false;
            this.pictHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // contextMenuHelp
            // 
            this.contextMenuHelp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOnlineHelp,
            this.mnuSendErrorReport});
            this.contextMenuHelp.Name = "contextMenuHelp";
            this.contextMenuHelp.Size = new System.Drawing.Size(162, 48);
            // 
            // mnuOnlineHelp
            // 
            this.mnuOnlineHelp.BackColor = System.Drawing.Color.Transparent;
            this.mnuOnlineHelp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mnuOnlineHelp.Image = global::CalmeFen.Properties.Resources.help;
            this.mnuOnlineHelp.Name = "mnuOnlineHelp";
            this.mnuOnlineHelp.Size = new System.Drawing.Size(161, 22);
            this.mnuOnlineHelp.Text = "Online Help";
            this.mnuOnlineHelp.Click += new System.EventHandler(this.mnuOnlineHelp_Click);
            // 
            // mnuSendErrorReport
            // 
            this.mnuSendErrorReport.BackColor = System.Drawing.Color.Transparent;
            this.mnuSendErrorReport.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mnuSendErrorReport.Image = global::CalmeFen.Properties.Resources.errorreport;
            this.mnuSendErrorReport.Name = "mnuSendErrorReport";
            this.mnuSendErrorReport.Size = new System.Drawing.Size(161, 22);
            this.mnuSendErrorReport.Text = "Send Error Report";
            this.mnuSendErrorReport.Click += new System.EventHandler(this.mnuSendErrorReport_Click);
            // 
            // MainUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(810, 490);
            this.ControlBox = false;
            this.Controls.Add(this.pictHelp);
            this.Controls.Add(this.pictSharePointBackup);
            this.Controls.Add(this.pictExchangeBackup);
            this.Controls.Add(this.pictLogo);
            this.Controls.Add(this.pictSQLBackup);
            this.Controls.Add(this.pict_Min);
            this.Controls.Add(this.pict_Close);
            this.Controls.Add(this.lblTitle2);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblTitle);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ElmeRa Express Plug-in";
            this.Load += new System.EventHandler(this.MainUI_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainUI_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pict_Close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict_Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSQLBackup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictExchangeBackup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSharePointBackup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).EndInit();
            this.contextMenuHelp.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTitle2;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox pict_Close;
        private System.Windows.Forms.PictureBox pict_Min;
        private System.Windows.Forms.PictureBox pictSQLBackup;
        private System.Windows.Forms.PictureBox pictExchangeBackup;
        private System.Windows.Forms.PictureBox pictSharePointBackup;
        private System.Windows.Forms.PictureBox pictLogo;
        private System.Windows.Forms.PictureBox pictHelp;
        private System.Windows.Forms.ContextMenuStrip contextMenuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuOnlineHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuSendErrorReport;

    }
}
