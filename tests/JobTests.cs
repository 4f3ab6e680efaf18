/*
 * Runs the program end to end on throwaway folders: each test gets its own temp Root, writes MP3
 * files with chosen tags, points the shared Settings.Default at a destination, then calls
 * Program.Relocate or drives the real windows and checks where files end up. A timer helper lets a
 * test act from inside a running relocation, and the last test starts the program as a separate
 * process to check its saved settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SongRelocateR.Properties;
using Xunit;

namespace SongRelocateR.Tests
{
    // 1つのクラスにまとめて、Settings.Default とウィンドウを使うテストを順に実行する
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A new GUID folder per test instance; xUnit builds a fresh instance for each test, and
        /// Dispose removes the whole tree afterwards.
        /// </summary>
        private readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }

        private string NewFolder(string Name)
        {
            // Creates Root too if needed and returns the full path, so tests can put files
            // straight into it.
            return Directory.CreateDirectory(Path.Combine(Root, Name)).FullName;
        }

        /// <summary>
        /// ID3v2.3 タグ(フレームID と値の組)と MPEG フレームを持つ MP3 を書く
        /// </summary>
        private static void WriteMp3(string FilePath, params string[] Frames)
        {
            // Frames must come in ID and text pairs; for example "TIT2", "Song" gives one frame.
            List<byte> Tag = new List<byte>();
            for (int i = 0; i < Frames.Length; i += 2)
            {
                byte[] Text = Encoding.ASCII.GetBytes(Frames[i + 1]);
                Tag.AddRange(Encoding.ASCII.GetBytes(Frames[i]));
                // Four size bytes, big-endian, then two flag bytes and a text encoding byte of 0;
                // the size counts that encoding byte, so "Song" gives 5, and a single byte only
                // holds texts under 255 bytes.
                Tag.AddRange(new byte[] { 0, 0, 0, (byte)(Text.Length + 1), 0, 0, 0 });
                Tag.AddRange(Text);
            }
            List<byte> Data = new List<byte>();
            // With no frames no tag is written at all, leaving a file of audio frames only.
            if (Tag.Count > 0)
            {
                // The tag size fills the low two of four 7-bit size bytes; for example a 200-byte
                // tag gives 1 and 72, which works for tags under 16384 bytes.
                Data.AddRange(new byte[] { (byte)'I', (byte)'D', (byte)'3', 3, 0, 0, 0, 0, (byte)(Tag.Count >> 7), (byte)(Tag.Count & 0x7f) });
                Data.AddRange(Tag);
            }
            // Four equal 417-byte frames follow the tag, each starting with the same three header
            // bytes and padded with zeros.
            for (int i = 0; i < 4; i++)
            {
                byte[] Frame = new byte[417];
                Frame[0] = 0xFF; Frame[1] = 0xFB; Frame[2] = 0x90;
                Data.AddRange(Frame);
            }
            File.WriteAllBytes(FilePath, Data.ToArray());
        }

        private static void UseSettings(string Dest, bool RenameOnOff)
        {
            // Settings.Default is shared by all tests, so each relocation test sets all four
            // values it depends on.
            Settings.Default.Path = Dest;
            Settings.Default.FolderRule = "<Artist>\\<Album>";
            Settings.Default.RenameOnOff = RenameOnOff;
            Settings.Default.RenameRule = "<Track> <Title> (<Year> <Genre>)";
        }

        // 次の Relocate の最初の Step1 で実行 (Mono の Timer は 15ms 待つ)
        private static void AtFirstStep(Action Action)
        {
            // A WinForms timer ticks from the message queue, so the action runs on this thread
            // only when messages are next pumped, as Step does with Application.DoEvents.
            Timer Once = new Timer { Interval = 1 };
            Once.Tick += (sender, e) => { Once.Stop(); Action(); };
            Once.Start();
            // Sleeping past the interval makes the tick already due before Relocate starts.
            System.Threading.Thread.Sleep(20);
        }

        [Fact]
        public void RelocateMovesMusicFilesByTheirTags()
        {
            string Source = NewFolder("source"), Dest = NewFolder("dest");
            Directory.CreateDirectory(Path.Combine(Source, "sub"));
            WriteMp3(Path.Combine(Source, "a.mp3"), "TIT2", "Song", "TPE1", "AC/DC", "TALB", "Live", "TRCK", "3", "TYER", "1999", "TCON", "Rock");
            WriteMp3(Path.Combine(Source, "sub", "b.mp3"));
            File.WriteAllText(Path.Combine(Source, "c.txt"), "text");
            UseSettings(Dest, true);

            Assert.True(Program.Relocate(Source));

            // AC/DC shows the slash replaced by an underscore, and track 3 is padded to 03.
            Assert.True(File.Exists(Path.Combine(Dest, "AC_DC", "Live", "03 Song (1999 Rock).mp3")));
            // b.mp3, found in a subfolder, has no tags, so each field takes its default text and
            // the track becomes 00.
            Assert.True(File.Exists(Path.Combine(Dest, "不明なアーティスト", "不明なアルバム", "00 不明なタイトル (不明な年 不明なジャンル).mp3")));
            // Only the text file stays; the emptied sub folder is not listed because only files
            // are checked.
            Assert.Equal(new[] { Path.Combine(Source, "c.txt") }, Directory.GetFiles(Source, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void RelocateKeepsTheNameWhenRenameIsOffLeavesAFileAtItsTargetAndFailsOnAMissingPath()
        {
            string Source = NewFolder("source"), Dest = NewFolder("dest");
            WriteMp3(Path.Combine(Source, "own name.mp3"), "TPE1", "Artist", "TALB", "Album");
            UseSettings(Dest, false);
            string Target = Path.Combine(Dest, "Artist", "Album", "own name.mp3");

            // With renaming off, the file keeps its own name under Artist\Album.
            Assert.True(Program.Relocate(Path.Combine(Source, "own name.mp3")));
            Assert.True(File.Exists(Target));
            // Relocating the destination itself leaves the placed file where it is, with no
            // numbered copy.
            Assert.True(Program.Relocate(Dest));
            Assert.Equal(new[] { Target }, Directory.GetFiles(Dest, "*", SearchOption.AllDirectories));
            // A path that does not exist makes Relocate return false.
            Assert.False(Program.Relocate(Path.Combine(Source, "missing")));
        }

        [Fact]
        public void NameClashGetsANumberedSuffix()
        {
            string Source = NewFolder("source"), Dest = NewFolder("dest");
            WriteMp3(Path.Combine(Source, "1.mp3"), "TIT2", "Same", "TRCK", "12");
            WriteMp3(Path.Combine(Source, "2.mp3"), "TIT2", "Same", "TRCK", "12");
            UseSettings(Dest, true);

            Assert.True(Program.Relocate(Source));

            string Folder = Path.Combine(Dest, "不明なアーティスト", "不明なアルバム");
            Assert.True(File.Exists(Path.Combine(Folder, "12 Same (不明な年 不明なジャンル).mp3")));
            // The second file with the same target name gets " (2)" before the extension.
            Assert.True(File.Exists(Path.Combine(Folder, "12 Same (不明な年 不明なジャンル) (2).mp3")));
            Assert.Empty(Directory.GetFiles(Source));
        }

        [Fact]
        public void NameClashWithAMissingSourceFails()
        {
            string Source = NewFolder("source"), Dest = NewFolder("dest");
            WriteMp3(Path.Combine(Source, "1.mp3"));
            WriteMp3(Path.Combine(Source, "2.mp3"));
            UseSettings(Dest, true);
            // 1つめの移動の後、残りを消す
            AtFirstStep(() =>
            {
                // Both untagged files map to the same target, so after the first move the second
                // has to take a numbered name for a source that is already gone.
                foreach (string File in Directory.GetFiles(Source))
                    System.IO.File.Delete(File);
            });
            // 止まらなければ10秒後に元ファイルを戻す
            using (new System.Threading.Timer(State => { WriteMp3(Path.Combine(Source, "1.mp3")); WriteMp3(Path.Combine(Source, "2.mp3")); }, null, 10000, -1))
                Program.Relocate(Source);

            // If Relocate were still running after 10 seconds, the timer would restore both
            // sources and more files would reach Dest, so one file shows the run stopped at the
            // missing source.
            Assert.Single(Directory.GetFiles(Dest, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void CancelStopsRelocationAtOnce()
        {
            string Source = NewFolder("source"), Dest = NewFolder("dest");
            for (int i = 0; i < 3; i++)
                WriteMp3(Path.Combine(Source, i + ".mp3"), "TIT2", "Song" + i);
            UseSettings(Dest, true);
            // 実行中の進捗ウィンドウのキャンセルをクリック
            AtFirstStep(() =>
            {
                // Application.OpenForms finds the progress window Relocate has open, and
                // PerformClick runs its cancel handler on this thread.
                foreach (Form Window in Application.OpenForms)
                    if (Window is ProgressBar)
                        ((Button)Window.Controls.Find("buttonCancel", true)[0]).PerformClick();
            });

            Assert.False(Program.Relocate(Source));

            // One of the three files is moved before the first step sees the cancel, so two stay.
            Assert.Equal(2, Directory.GetFiles(Source).Length);
        }

        [Fact]
        public void MainWindowKeepsATypedRule()
        {
            // The GUID keeps the rule from matching any value saved by an earlier run.
            string Rule = "<Genre>\\" + Guid.NewGuid();
            Form1 Window = new Form1();
            Window.Show();
            Window.Controls.Find("textBoxFolderRule", true)[0].Text = Rule;
            // Closing raises FormClosed, which saves; Reload then reads the saved value back,
            // showing the binding put the typed text into the settings.
            Window.Close();

            Settings.Default.Reload();
            Assert.Equal(Rule, Settings.Default.FolderRule);
        }

        [Fact]
        public void MainWindowDeletesFoldersHoldingNoFile()
        {
            string Dest = NewFolder("dest");
            Directory.CreateDirectory(Path.Combine(Dest, "empty", "deeper"));
            Directory.CreateDirectory(Path.Combine(Dest, "kept", "empty"));
            File.WriteAllText(Path.Combine(Dest, "kept", "song.mp3"), "");
            Settings.Default.Path = Dest;
            Form1 Window = new Form1();
            Window.Show();

            ((Button)Window.Controls.Find("buttonEmptyFolderDelete", true)[0]).PerformClick();
            Window.Dispose();

            // Both empty and its empty child are gone, as is kept\empty, while kept stays because
            // it holds a file.
            Assert.Equal(new[] { Path.Combine(Dest, "kept") }, Directory.GetDirectories(Dest, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void UpdateIsShownOnlyForANewerVersion()
        {
            string VersionFile = Path.Combine(NewFolder("server"), "version.txt");
            // A file URI lets WebClient read the version text from disk.
            Settings.Default.UpdateURL = new Uri(VersionFile).AbsoluteUri;
            File.WriteAllText(VersionFile, "99.0\n");
            // Trim drops the trailing newline before 99.0 is parsed.
            Assert.Equal(0, new Update().updateState);
            File.WriteAllText(VersionFile, typeof(Update).Assembly.GetName().Version.ToString());
            Assert.NotEqual(0, new Update().updateState);
            // 何も応答しないアドレス
            Settings.Default.UpdateURL = "http://localhost:1/version.txt";
            // Nothing answers on port 1, so the download throws and the state stays at 2.
            Assert.NotEqual(0, new Update().updateState);
        }

        [Fact]
        public void FirstStartCarriesTheSettingsOver()
        {
            string Home = NewFolder("home"), Empty = NewFolder("empty");
            Func<string> Start = () =>
            {
                // Runs the built program under mono with an empty folder as its argument, so it
                // starts from the command line with nothing to move.
                ProcessStartInfo Info = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\" \"" + Empty + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = Encoding.UTF8
                };
                // A fresh HOME gives the process no saved user settings, as on a first start.
                Info.EnvironmentVariables["HOME"] = Home;
                Info.EnvironmentVariables["LANG"] = "C.UTF-8";
                // Removed so that HOME alone decides where the settings are stored, which is where
                // the test looks for user.config.
                Info.EnvironmentVariables.Remove("XDG_DATA_HOME");
                using (Process Started = Process.Start(Info))
                {
                    string Output = Started.StandardOutput.ReadToEnd();
                    Started.WaitForExit();
                    return Output;
                }
            };

            Assert.Contains("バージョンが変わった", Start());
            // The second start finds the settings written by the first, so the message does not
            // appear again.
            Assert.DoesNotContain("バージョンが変わった", Start());
            string Config = File.ReadAllText(Directory.GetFiles(Home, "user.config", SearchOption.AllDirectories)[0]);
            // The saved file holds the default folder rule, XML-escaped, so values left at their
            // defaults were written out rather than saved empty.
            Assert.Contains("&lt;Artist&gt;\\&lt;Album&gt;", Config);
        }
    }
}
