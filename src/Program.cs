/*
 * Moves audio files named on the command line into a folder layout built from their tags, then
 * either exits or opens the main window. Main upgrades saved settings and calls Relocate for each
 * argument, and ends the process if any call returns true; otherwise a named mutex allows one
 * window instance, an optional update form is shown, and Form1 runs. Relocate expands a path with
 * MakeFileList, reads each audio file's tags through the mp3infp wrapper around the native
 * mp3infp.dll, and passes them to MoveFile, which cleans the tag values, fills the <Track>-style
 * placeholders in the configured folder and rename rules, and moves the file, adding a numbered
 * suffix on a name clash. EmptyFolderDelete removes subfolders that hold no files. Both loops
 * report to a ProgressBar form and stop early when its step call returns false.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using SongRelocateR.Properties;

namespace SongRelocateR
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            #region 設定の更新

            //アップグレードが行われたか
            if (Settings.Default.IsVersionDefault)
            {
                Console.WriteLine("***バージョンが変わったので前のバージョンの設定の読み込みをします***");
                Settings.Default.Upgrade();
                Settings.Default.IsVersionDefault = false;
                Settings.Default.Save();
            }
            #endregion

            // Becomes true if any argument's Relocate returns true. Such a run ends here without
            // the main window; with no arguments, or with only failed or cancelled ones, it falls
            // through to the GUI.
            bool MoveFlag = false;
            foreach (string arg in args)
            {
                if (Relocate(arg))
                    MoveFlag = true;
            }
            if (MoveFlag)
                Environment.Exit(0);
            // WaitOne(0) tries to take the named mutex without waiting, so a second window
            // instance warns and returns. The relocation above runs before this check and is not
            // limited by it.
            Mutex mutex = new Mutex(false, "SongRelocateR");
            if (!mutex.WaitOne(0, false))
            {
                MessageBox.Show("すでに起動しています。", "SongRelocateR", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            //アップデートチェック
            if (Settings.Default.UpdateCheck)
            {
                Console.WriteLine("アップデートをチェック");
                Update frmUpdate = new Update();
                // The form is shown only when updateState is 0; any other value disposes it
                // unshown.
                if (frmUpdate.updateState == 0) frmUpdate.Show();
                else frmUpdate.Dispose();
            }
            Application.Run(new Form1());

            // Reached after Application.Run returns, that is, once the main form has closed.
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// 曲再配置プログラム
        /// </summary>
        /// <param name="Path">指定されたパス</param>
        public static bool Relocate(string Path)
        {
            string[] Files;
            mp3infp fileinfo;
            // Returns false if the list cannot be built or the user cancels, and true after every
            // file has been handled, even if single moves failed, because MoveFile reports
            // failures only to the console.
            try
            {
                //ファイルリストの作成(指定が1ファイルだったら1ファイルになる)
                Files = MakeFileList(Path);
            }
            catch (Exception)
            {
                Console.WriteLine("ファイルリストの取得に失敗しました");
                return false;
            }

            // The progress form gets the whole list and Step1 runs once per file, non-audio files
            // included, so progress counts every file.
            ProgressBar prog = new ProgressBar(Files);
            prog.Show();

            //ファイルの取得 & 再配置
            foreach (string File in Files)
            {
                Console.WriteLine("    ->対象ファイル:" + File);
                string efile;
                efile = System.IO.Path.GetExtension(File).ToLower();
                // The extension is lower-cased first, so ".MP3" matches; only these twelve
                // extensions are read with mp3infp, and any other file is only logged.
                if (efile == ".mp3" || efile == ".mp2" || efile == ".mp1" ||
                    efile == ".vqf" || efile == ".wav" || efile == ".avi" ||
                    efile == ".wma" || efile == ".wmv" || efile == ".asf" ||
                    efile == ".ogg" || efile == ".ape" || efile == ".mp4")
                {
                    fileinfo = new mp3infp(File);
                    Console.WriteLine("      |トラック     = " + fileinfo.Track);
                    Console.WriteLine("      |タイトル     = " + fileinfo.Title);
                    Console.WriteLine("      |アーティスト = " + fileinfo.Artist);
                    Console.WriteLine("      |アルバム     = " + fileinfo.Album);
                    Console.WriteLine("      |年           = " + fileinfo.Year);
                    Console.WriteLine("      |ジャンル     = " + fileinfo.Genre);
                    MoveFile(fileinfo);
                }
                else Console.WriteLine("      音楽ファイルではありません\n");
                // A false return means cancel; files already moved stay where they are.
                if (!prog.Step1())
                {
                    prog.Close();
                    Console.WriteLine("キャンセルされました。\n");
                    return false;
                }
            }
            prog.Close();
            return true;
        }
        /// <summary>
        /// ファイルリストの作成
        /// </summary>
        /// <param name="Path">指定されたパス</param>
        /// <returns>ファイルリスト</returns>
        private static string[] MakeFileList(string Path)
        {
            // An existing file yields a one-element array; any other path is treated as a folder,
            // and every file in it and in all its subfolders is returned. A path that is neither
            // makes GetFiles throw, which the callers catch.
            string[] Files;
            //指定がファイルの場合
            if (System.IO.File.Exists(Path))
            {
                Files = new string[1];
                Files[0] = Path;
                return Files;
            }

            Files = Directory.GetFiles(Path, "*", System.IO.SearchOption.AllDirectories);
            return Files;
        }

        /// <summary>
        /// タグを基にファイルを移動させる関数
        /// </summary>
        /// <param name="FileInfo">mp3タグ</param>
        private static void MoveFile(mp3infp FileInfo)
        {
            string DestFolder, DestPath;
            // Tag values lose every character that is invalid in a file name before substitution,
            // so a title "A/B" becomes "A_B" and adds no folder level, while the rule strings from
            // settings are not cleaned, so their backslashes form subfolders.
            Tag FileTag = new Tag();

            //アンダーバー化
            FileTag.Track = ReplaceUnderBar(FileInfo.Track);
            FileTag.Title = ReplaceUnderBar(FileInfo.Title);
            FileTag.Artist = ReplaceUnderBar(FileInfo.Artist);
            FileTag.Album = ReplaceUnderBar(FileInfo.Album);
            FileTag.Year = ReplaceUnderBar(FileInfo.Year);
            FileTag.Genre = ReplaceUnderBar(FileInfo.Genre);

            //トラック番号の二桁化
            if (FileTag.Track.Length == 1)
                FileTag.Track = "0" + FileTag.Track;

            // Track was padded just above only when it is one character long, so "7" becomes "07"
            // while "12" stays. With Path "D:\Music" and FolderRule "<Artist>\<Album>", the folder
            // becomes "D:\Music\" plus the cleaned artist, a backslash and the cleaned album.
            DestFolder = Settings.Default.Path + "\\" + Settings.Default.FolderRule;

            //リネームのオンオフ
            if (Settings.Default.RenameOnOff)
                DestPath = Settings.Default.Path + "\\" +
                    Settings.Default.FolderRule + "\\" +
                    Settings.Default.RenameRule + Path.GetExtension(FileInfo.FilePath);
            else
                DestPath = Settings.Default.Path + "\\" +
                    Settings.Default.FolderRule + "\\" +
                    Path.GetFileName(FileInfo.FilePath);

            //値の置き換え
            DestPath = ReplaceStr(DestPath, FileTag);
            // With renaming on, the name is RenameRule plus the source extension, e.g. rule
            // "<Track> <Title>", track "07", title "Song" and source "x.mp3" give "07 Song.mp3";
            // with renaming off the source file name is kept.
            DestFolder = ReplaceStr(DestFolder, FileTag);

            Console.WriteLine("      移動前のパス = " + FileInfo.FilePath);
            Console.WriteLine("      移動後のパス = " + DestPath);

            try
            {
                // An exact, case-sensitive string comparison; a file already at its computed path
                // is left alone.
                if (FileInfo.FilePath != DestPath)
                {
                    // The folder is made first because File.Move does not create missing folders;
                    // CreateDirectory makes every missing level and does nothing if the folder
                    // exists.
                    Directory.CreateDirectory(DestFolder);
                    System.IO.File.Move(FileInfo.FilePath, DestPath);
                    Console.WriteLine("      処理 = 成功(ファイル移動あり)\n");
                }
                else
                    Console.WriteLine("      処理 = 成功(ファイル移動なし)\n");
            }
            catch (Exception e)
            {
                // Only a target file that already exists leads to the suffix retry, whatever
                // language the runtime's message is in; every other error leaves the file where it is.
                Console.WriteLine("      エラー[" + e.Message + "]");
                //エラーが既に存在する場合(=かぶり時)名前を変えて再度処理
                if (System.IO.File.Exists(DestPath))
                {
                    // On a name clash the file gets a numbered suffix starting at 2, e.g.
                    // "Song.mp3" becomes "Song (2).mp3", then "Song (3).mp3". An IOException
                    // moves on to the next number only while that name is taken too; any other ends
                    // the loop as a failure.
                    int Suffix = 2;
                    string NewDestPath = "";
                    while (true) //無限ループ
                    {
                        try
                        {
                            //表示上は(2)とかになる
                            NewDestPath = Path.GetDirectoryName(DestPath) + "\\" +
                                Path.GetFileNameWithoutExtension(DestPath) + " (" + Suffix++ + ")" +
                                Path.GetExtension(DestPath);
                            // Each retry moves from the original path again, since the failed Move
                            // left the file there, and Suffix was already advanced while the name
                            // was built.
                            System.IO.File.Move(FileInfo.FilePath, NewDestPath);
                            Console.WriteLine("      処理 = 成功(ファイル名重複回避)\n");
                            break;
                        }
                        catch (IOException)
                        {
                            //かぶり以外のエラーなら失敗
                            if (!System.IO.File.Exists(NewDestPath))
                            {
                                Console.WriteLine("      処理 = 失敗\n");
                                // Leaving here keeps a failure that is not a name clash from
                                // repeating forever.
                                break;
                            }
                        }
                    }
                }
                else
                    Console.WriteLine("      処理 = 失敗\n");
            }
        }

        /// <summary>
        /// アンダーバー化関数
        /// </summary>
        /// <param name="str">Sorceの文字列</param>
        /// <returns>Destinationの文字列</returns>
        private static string ReplaceUnderBar(string str)
        {
            // Replaces each character from GetInvalidFileNameChars with '_'. A null input would
            // throw on Replace, but the mp3infp constructor fills every empty or null field with a
            // default first.
            string Destination = str;
            foreach (char InvalidChar in Path.GetInvalidFileNameChars())
                Destination = Destination.Replace(InvalidChar, '_');
            return Destination;
        }

        /// <summary>
        /// 文字置き換えメソッド
        /// </summary>
        private static string ReplaceStr(string str, Tag Tag1)
        {
            // Placeholders match case-sensitively; any other text in angle brackets stays as
            // written.
            str = str.Replace("<Track>", Tag1.Track);
            str = str.Replace("<Title>", Tag1.Title);
            str = str.Replace("<Artist>", Tag1.Artist);
            str = str.Replace("<Album>", Tag1.Album);
            str = str.Replace("<Year>", Tag1.Year);
            str = str.Replace("<Genre>", Tag1.Genre);
            return str;
        }

        /// <summary>
        /// 空フォルダを削除する関数
        /// </summary>
        /// <param name="Path">削除するフォルダ</param>
        /// <returns>
        /// 成功したかどうか
        /// </returns>
        public static bool EmptyFolderDelete(string Path)
        {
            Console.Write("****空フォルダの削除****\n");
            // GetDirectories lists every level below Path up front; Path itself is not in the list
            // and is never deleted.
            string[] Folders;
            try
            {
                Folders = Directory.GetDirectories(Path, "*", System.IO.SearchOption.AllDirectories);
            }
            catch (Exception)
            {
                Console.WriteLine("フォルダリストの作成に失敗しました");
                return false;
            }

            ProgressBar prog = new ProgressBar(Folders);
            prog.Show();
            foreach (string Folder in Folders)
            {
                try
                {
                    // MakeFileList counts files at every depth, so a folder with only empty
                    // subfolders counts as empty and is deleted together with them. When a parent
                    // comes before its subfolders in the list, those entries no longer exist,
                    // GetFiles throws, and they are logged as failures.
                    if (MakeFileList(Folder).Length == 0)
                    {
                        Directory.Delete(Folder, true);
                        Console.WriteLine("    ->削除されたフォルダ:" + Folder);
                    }
                }
                catch (Exception)
                {
                    Console.WriteLine("    ->削除に失敗したフォルダ:" + Folder);
                }
                // Step2 runs once per folder; a false return cancels and makes the method return
                // false.
                if (!prog.Step2())
                {
                    prog.Close();
                    return false;
                }
            }
            prog.Close();
            return true;
        }

        /// <summary>
        /// タグのインナークラス
        /// </summary>
        class Tag
        {
            public string Track;
            public string Title;
            public string Artist;
            public string Album;
            public string Year;
            public string Genre;
        }
    }

    /// <summary>
    /// Reads one file's tag fields through the native library at construction and leaves every
    /// field non-empty, using placeholder text where a tag is missing.
    /// </summary>
    class mp3infp
    {
        [System.Runtime.InteropServices.DllImport("mp3infp.dll")]
        public static extern bool mp3infp_Load(IntPtr hWnd, String szFileName);
        [System.Runtime.InteropServices.DllImport("mp3infp.dll")]
        public extern static FileType mp3infp_GetType();
        [System.Runtime.InteropServices.DllImport("mp3infp.dll")]
        public static extern bool mp3infp_GetValue(string szValueName, out IntPtr buf);

        /// <summary>
        /// Explicit values 7 to 9 leave 6 unnamed, so if GetType returns 6 its ToString is "6",
        /// which matches neither UNKNOWN nor MP3 and goes to the branch without the "_v2" names.
        /// </summary>
        public enum FileType
        {
            UNKNOWN,
            MP3,
            WAV,
            AVI,
            VQF,
            WMA,
            OGG = 7,
            APE = 8,
            MP4 = 9
        };

        public mp3infp(string File)
        {
            FilePath = File;
            mp3infp_Load(File);
            IntPtr IP;
            // The allocated address is kept in Buffer because IP is overwritten by every GetValue
            // out parameter, and only Buffer is freed below. The out pointers come from the
            // library, and PtrToStringAnsi copies their text into managed strings.
            IP = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            IntPtr Buffer = IP;
            //フォーマットの判別

            if (mp3infp_GetType().ToString() != "UNKNOWN")
            {
                if (mp3infp_GetType().ToString() == "MP3")
                {
                    //タイトル
                    mp3infp_GetValue("INAM_v2", out IP);
                    Title = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //アーティスト
                    mp3infp_GetValue("IART_v2", out IP);
                    Artist = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //アルバム
                    mp3infp_GetValue("IPRD_v2", out IP);
                    Album = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //年
                    mp3infp_GetValue("ICRD_v2", out IP);
                    Year = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //ジャンル
                    mp3infp_GetValue("IGNR_v2", out IP);
                    Genre = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //トラック
                    mp3infp_GetValue("TRACK_v2", out IP);
                    Track = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);
                }
                else
                {
                    //タイトル
                    mp3infp_GetValue("INAM", out IP);
                    Title = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //アーティスト
                    mp3infp_GetValue("IART", out IP);
                    Artist = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //アルバム
                    mp3infp_GetValue("IPRD", out IP);
                    Album = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //年
                    mp3infp_GetValue("ICRD", out IP);
                    Year = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //ジャンル
                    mp3infp_GetValue("IGNR", out IP);
                    Genre = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);

                    //トラック
                    mp3infp_GetValue("TRACK", out IP);
                    Track = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(IP);
                }
            }
            //確保したバッファの解放
            System.Runtime.InteropServices.Marshal.FreeHGlobal(Buffer);
            // Track falls back to "00", which is already two characters, so MoveFile's padding
            // leaves it unchanged.
            if (string.IsNullOrEmpty(Track))
                Track = "00";
            if (string.IsNullOrEmpty(Title))
                Title = "不明なタイトル";
            if (string.IsNullOrEmpty(Artist))
                Artist = "不明なアーティスト";
            if (string.IsNullOrEmpty(Album))
                Album = "不明なアルバム";
            if (string.IsNullOrEmpty(Year))
                Year = "不明な年";
            if (string.IsNullOrEmpty(Genre))
                Genre = "不明なジャンル";
        }
        public static bool mp3infp_Load(string szFileName)
        {
            // Loads the file without a window handle.
            return mp3infp_Load(IntPtr.Zero, szFileName);
        }
        /// <summary>
        /// The path given to the constructor, unchanged; MoveFile uses it as the source of the move
        /// and for its extension and file name.
        /// </summary>
        public string FilePath;
        public string Title;
        public string Artist;
        public string Album;
        public string Year;
        public string Genre;
        public string Track;
    }
}
