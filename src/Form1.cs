/*
 * Main window whose text boxes and check boxes are bound to Settings.Default with
 * OnPropertyChanged, so each edit goes into the settings at once, closing saves them, and the
 * button removes empty folders under Path.
 */
using System;
using System.Windows.Forms;
using SongRelocateR.Properties;

namespace SongRelocateR
{
    /// <summary>
    /// メインウィンドウ(設定と空フォルダの削除)
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 移動先フォルダの空フォルダを削除
        /// </summary>
        private void buttonEmptyFolderDelete_Click(object sender, EventArgs e)
        {
            // Path is read at click time, so a folder typed just before the click is the one
            // cleaned.
            Program.EmptyFolderDelete(Settings.Default.Path);
        }

        /// <summary>
        /// 次回の起動とコマンドラインでの再配置のために設定を保存
        /// </summary>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.Default.Save();
        }
    }
}
