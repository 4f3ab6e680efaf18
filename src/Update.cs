/*
 * Checks for a newer release while the window is built: the constructor downloads a version string
 * from UpdateURL, trims it, parses it as a Version and compares it with the running assembly's
 * version. A failed download or parse is written to the console and leaves updateState at 2.
 */
using System;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using SongRelocateR.Properties;

namespace SongRelocateR
{
    /// <summary>
    /// アップデートの確認
    /// </summary>
    public partial class Update : Form
    {
        /// <summary>
        /// 0:新しいバージョンがある 1:最新版 2:確認に失敗
        /// </summary>
        public int updateState = 2;

        public Update()
        {
            InitializeComponent();
            Version Current = Assembly.GetExecutingAssembly().GetName().Version;
            try
            {
                //公開されているバージョンを取得
                using (WebClient Client = new WebClient())
                {
                    Version Latest = new Version(Client.DownloadString(Settings.Default.UpdateURL).Trim());
                    labelVersion.Text = "新しいバージョン " + Latest + " が公開されています。\n" +
                        "現在のバージョン: " + Current;
                    // Only a strictly higher published version gives 0; an equal one gives 1.
                    updateState = Latest > Current ? 0 : 1;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("アップデートの確認に失敗しました[" + e.Message + "]");
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
