/*
 * Shows the progress of a run over a list of items: the bar's maximum is the item count, and the
 * caller calls Step1 or Step2 once per item. Each step advances the bar by one, shows a count such
 * as 3/10, lets the window repaint and take clicks, and tells the caller whether to go on.
 */
using System;
using System.Windows.Forms;

namespace SongRelocateR
{
    /// <summary>
    /// 再配置と空フォルダ削除の進捗ウィンドウ
    /// </summary>
    public partial class ProgressBar : Form
    {
        //キャンセルされたか
        private bool Canceled = false;

        /// <param name="Items">処理するファイルまたはフォルダ</param>
        public ProgressBar(string[] Items)
        {
            InitializeComponent();
            progressBar1.Maximum = Items.Length;
        }

        /// <summary>
        /// ファイル移動を1つ進める
        /// </summary>
        /// <returns>続けるかどうか(キャンセルされたら false)</returns>
        public bool Step1()
        {
            return Step("ファイルを移動しています");
        }

        /// <summary>
        /// 空フォルダ削除を1つ進める
        /// </summary>
        /// <returns>続けるかどうか(キャンセルされたら false)</returns>
        public bool Step2()
        {
            return Step("空フォルダを削除しています");
        }

        private bool Step(string Message)
        {
            progressBar1.PerformStep();
            label1.Text = Message + " " + progressBar1.Value + "/" + progressBar1.Maximum;
            //メッセージループの外でも描画とキャンセルのクリックを処理する
            Application.DoEvents();
            // Canceled is never reset, so after one click every later step on this window returns
            // false.
            return !Canceled;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Canceled = true;
        }
    }
}
