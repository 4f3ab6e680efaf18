namespace SongRelocateR
{
    partial class Update
    {
        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(12, 12);
            this.labelVersion.Name = "labelVersion";
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(297, 65);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 30);
            this.buttonClose.Text = "閉じる";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // Update
            // 
            this.ClientSize = new System.Drawing.Size(384, 107);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Update";
            this.Text = "アップデート";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Button buttonClose;
    }
}
