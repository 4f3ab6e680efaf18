namespace SongRelocateR
{
    partial class Form1
    {
        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.labelPath = new System.Windows.Forms.Label();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.labelFolderRule = new System.Windows.Forms.Label();
            this.textBoxFolderRule = new System.Windows.Forms.TextBox();
            this.checkBoxRenameOnOff = new System.Windows.Forms.CheckBox();
            this.textBoxRenameRule = new System.Windows.Forms.TextBox();
            this.checkBoxUpdateCheck = new System.Windows.Forms.CheckBox();
            this.buttonEmptyFolderDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(12, 15);
            this.labelPath.Name = "labelPath";
            this.labelPath.Text = "移動先フォルダ:";
            // 
            // textBoxPath
            // 
            this.textBoxPath.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::SongRelocateR.Properties.Settings.Default, "Path", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxPath.Location = new System.Drawing.Point(150, 12);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(270, 19);
            // 
            // labelFolderRule
            // 
            this.labelFolderRule.AutoSize = true;
            this.labelFolderRule.Location = new System.Drawing.Point(12, 40);
            this.labelFolderRule.Name = "labelFolderRule";
            this.labelFolderRule.Text = "フォルダのルール:";
            // 
            // textBoxFolderRule
            // 
            this.textBoxFolderRule.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::SongRelocateR.Properties.Settings.Default, "FolderRule", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxFolderRule.Location = new System.Drawing.Point(150, 37);
            this.textBoxFolderRule.Name = "textBoxFolderRule";
            this.textBoxFolderRule.Size = new System.Drawing.Size(270, 19);
            // 
            // checkBoxRenameOnOff
            // 
            this.checkBoxRenameOnOff.AutoSize = true;
            this.checkBoxRenameOnOff.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SongRelocateR.Properties.Settings.Default, "RenameOnOff", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxRenameOnOff.Location = new System.Drawing.Point(12, 63);
            this.checkBoxRenameOnOff.Name = "checkBoxRenameOnOff";
            this.checkBoxRenameOnOff.Text = "ファイル名のルール:";
            // 
            // textBoxRenameRule
            // 
            this.textBoxRenameRule.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::SongRelocateR.Properties.Settings.Default, "RenameRule", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBoxRenameRule.Location = new System.Drawing.Point(150, 62);
            this.textBoxRenameRule.Name = "textBoxRenameRule";
            this.textBoxRenameRule.Size = new System.Drawing.Size(270, 19);
            // 
            // checkBoxUpdateCheck
            // 
            this.checkBoxUpdateCheck.AutoSize = true;
            this.checkBoxUpdateCheck.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SongRelocateR.Properties.Settings.Default, "UpdateCheck", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxUpdateCheck.Location = new System.Drawing.Point(12, 91);
            this.checkBoxUpdateCheck.Name = "checkBoxUpdateCheck";
            this.checkBoxUpdateCheck.Text = "起動時にアップデートを確認する";
            // 
            // buttonEmptyFolderDelete
            // 
            this.buttonEmptyFolderDelete.Location = new System.Drawing.Point(270, 86);
            this.buttonEmptyFolderDelete.Name = "buttonEmptyFolderDelete";
            this.buttonEmptyFolderDelete.Size = new System.Drawing.Size(150, 30);
            this.buttonEmptyFolderDelete.Text = "空フォルダを削除";
            this.buttonEmptyFolderDelete.Click += new System.EventHandler(this.buttonEmptyFolderDelete_Click);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(432, 128);
            this.Controls.Add(this.buttonEmptyFolderDelete);
            this.Controls.Add(this.checkBoxUpdateCheck);
            this.Controls.Add(this.textBoxRenameRule);
            this.Controls.Add(this.checkBoxRenameOnOff);
            this.Controls.Add(this.textBoxFolderRule);
            this.Controls.Add(this.labelFolderRule);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.labelPath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Form1";
            this.Text = "SongRelocateR";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Label labelFolderRule;
        private System.Windows.Forms.TextBox textBoxFolderRule;
        private System.Windows.Forms.CheckBox checkBoxRenameOnOff;
        private System.Windows.Forms.TextBox textBoxRenameRule;
        private System.Windows.Forms.CheckBox checkBoxUpdateCheck;
        private System.Windows.Forms.Button buttonEmptyFolderDelete;
    }
}
