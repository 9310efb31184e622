/*
 * Checks the program's daily reset, its per-day log file, its closing sequence and its camera
 * connection handling. The tests drive FormMain through reflection on private members and through
 * the global settings, registry and capture thread. Camera tests write a camera setting file that
 * points file cameras at folders holding a solid image in the Paint colour, then connect them with
 * InitCameras. They judge the live view by its size and by one pixel near the lower-right corner.
 * DropCameras runs in finally, so the next test starts with no camera setting file. Close tests
 * answer the program's prompts in advance with User.Confirm and User.Permit.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using LotusAPI;
using WELDEFEN.App.SealerInspection;
using WELDEFEN.App.SealerInspection.UI;
using Xunit;

namespace WELDEFEN.Tests
{
    /// <summary>Daily reset, day log file, closing and cameras.</summary>
    [Collection("App")]
    public class LifecycleTests
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Every test image is filled with this colour; LiveIs compares the live view against it.
        /// </summary>
        static readonly Color Paint = Color.FromArgb(200, 100, 30);
        readonly App m_app;
        FormMain Main => m_app.Main;
        string Dir(string name) => Path.Combine(m_app.Root, name);
        string LogPath => m_app.ResultDir + "/Logs/Log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";

        public LifecycleTests(App app) { m_app = app; }

        string ReadLog()
        {
            // FileShare.ReadWrite lets the test read the log while the program still has it open
            // for writing.
            using (var r = new StreamReader(new FileStream(LogPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return r.ReadToEnd();
        }

        // A folder holding one solid-colour image of 64x96.
        string Folder(string name, string file = "a.png")
        {
            string dir = Dir(name);
            Directory.CreateDirectory(dir);
            using (var b = new Bitmap(64, 96))
            {
                using (var g = Graphics.FromImage(b)) g.Clear(Paint);
                b.Save(dir + "/" + file, ImageFormat.Png);
            }
            return dir;
        }

        void WriteCameras(params string[] cams) => File.WriteAllText(Global.GetCameraSettingPath(), "[" + string.Join(",", cams) + "]");
        static string Cam(string name, string dir, string format = "MONO_8") => $"{{\"Name\":\"{name}\",\"ImageFolder\":\"{dir}\",\"PixelFormat\":\"{format}\"}}";

        void ConnectCameras()
        {
            m_app.Invoke(() => Main.InitCameras());
            // Every configured camera must be connected and capture started; the wait allows up to
            // 20 s.
            App.Wait(() => Global.CaptureThread.Started && Global.CaptureThread.Cameras.All(c => c.IsConnected), 20000);
        }

        void DropCameras()
        {
            m_app.Invoke(() => { Main.DisconnectAllCams(); Main.SetCamState(1, false); Main.SetCamState(2, false); });
            File.Delete(Global.GetCameraSettingPath());
        }

        /// <summary>
        /// The image is cloned on the UI thread, so the test can inspect it while the view keeps
        /// updating. The result is null when no image is shown.
        /// </summary>
        Bitmap LiveImage() => m_app.Invoke(() => (Bitmap)m_app.Field<WELDEFEN.UIControls.ImageView>(m_app.Field<HomeUI>(Main, "m_uiHome"), "imageView1").Image?.Clone());

        bool LiveIs(int w, int h)
        {
            using (var b = LiveImage())
                return b != null && b.Width == w && b.Height == h && b.GetPixel(w - 3, h - 3).ToArgb() == Paint.ToArgb();
        }

        [Fact]
        public void DailyReset_AtResetTime_RefreshesCountsAndPrunesOldDayFolders()
        {
            string day(int d) => DateTime.Today.AddDays(d).ToString("yyyyMMdd");
            string r = m_app.ResultDir;
            // With ResultKeepDayCount 2, the folders from three days ago under OK and NG go,
            // including nested x. The folder from two days ago, the non-date NG/misc and the
            // unknown top folder Other stay.
            var old = new[] { $"{r}/OK/{day(-3)}/x", $"{r}/NG/{day(-3)}" };
            var kept = new[] { $"{r}/OK/{day(-2)}", $"{r}/NG/misc", $"{r}/Other/{day(-3)}" };
            foreach (var d in old.Concat(kept)) Directory.CreateDirectory(d);
            int keep = Global.Settings.ResultKeepDayCount;
            string time = Global.Settings.ResetTime;
            var home = m_app.Field<HomeUI>(Main, "m_uiHome");
            try
            {
                Global.Settings.ResultKeepDayCount = 2;
                // Leaves at least 5 s before the minute changes, so the reset time set below is
                // still the current minute when checked.
                App.Wait(() => DateTime.Now.Second < 55);
                m_app.Invoke(() =>
                {
                    Global.Settings.ResetTime = DateTime.Now.ToString("HH:mm");
                    // 999 in both counters makes the refresh visible.
                    home.OKCount = home.NGCount = 999;
                });
                App.Wait(() => !Directory.Exists($"{r}/OK/{day(-3)}") && m_app.Invoke(() => home.OKCount != 999), 5000);
                Assert.False(Directory.Exists(old[1]));
                Assert.All(kept, d => Assert.True(Directory.Exists(d)));
                // After the reset, the counters equal the database counts since the reset.
                m_app.Invoke(() => Assert.Equal((DbUtils.GetOKCountSinceReset(), DbUtils.GetNGCountSinceReset()), (home.OKCount, home.NGCount)));
            }
            finally
            {
                Global.Settings.ResultKeepDayCount = keep;
                m_app.Invoke(() => Global.Settings.ResetTime = time);
                Directory.Delete($"{r}/Other", true);
                // These kept folders are empty, so a non-recursive delete is enough.
                Directory.Delete($"{r}/OK/{day(-2)}");
                Directory.Delete($"{r}/NG/misc");
            }
        }

        [Fact]
        public void ResetTime_InvalidValue_KeepsClockAndRegistry()
        {
            string time = Global.Settings.ResetTime;
            // "25:61" is rejected: both the reset clock and the registry keep the previous time,
            // and "07:00" is only the default when the key is unset.
            Global.Settings.ResetTime = "25:61";
            Assert.Equal(time, Global.ResetClock.SetTime);
            Assert.Equal(time, LotusAPI.Registry.GetStringValue("ResetTime", "07:00"));
        }

        [Fact]
        public void DayLogFile_ReceivesLoggerOutputOnceAfterDateChange()
        {
            m_app.Invoke(() =>
            {
                // An old stored date makes the tick handler see a date change and move to today's
                // log file.
                typeof(FormMain).GetField("currentDateString", Any).SetValue(Main, "19990101");
                typeof(FormMain).GetMethod("timer_logDateChanger_Tick", Any).Invoke(Main, new object[] { null, null });
            });
            // The GUID makes the line unique, so Single shows it was written once.
            string text = "day log " + Guid.NewGuid();
            Logger.Info(text);
            Assert.Single(ReadLog().Split('\n'), l => l.Contains(text));
        }

        void Closing(FormClosingEventArgs e) => m_app.Invoke(() => typeof(FormMain).GetMethod("FormMain_FormClosing", Any).Invoke(Main, new object[] { Main, e }));

        [Fact]
        public void Close_RefusedAtEitherPrompt_KeepsProgramRunning()
        {
            // The first prompt is refused; its text must contain "종료".
            var asked = User.Confirm(false);
            m_app.Invoke(() => Main.Close());
            Assert.Contains("종료", asked.Result);
            var e = new FormClosingEventArgs(CloseReason.UserClosing, false);
            // The confirmation is accepted but the permission prompt gets a wrong answer, so
            // closing is cancelled.
            User.Confirm(true);
            var permit = User.Permit("wrong");
            Closing(e);
            permit.Wait();
            Assert.True(e.Cancel);
            Assert.True(m_app.Invoke(() => Main.Visible && !Main.IsDisposed));
            // The controller server's started flag is still set.
            Assert.True((bool)m_app.Field<ThreadSafeFlag>(Global.ControllerServer, "started"));
        }

        [Fact]
        public void Close_Accepted_StopsCaptureControllerAndCameras()
        {
            WriteCameras(Cam("C1", Folder("close")));
            try
            {
                ConnectCameras();
                var e = new FormClosingEventArgs(CloseReason.UserClosing, false);
                User.Confirm(true);
                // Unlike the "wrong" answer above, Permit() with no value lets closing go ahead.
                User.Permit();
                Closing(e);
                Assert.False(e.Cancel);
                Assert.False(Global.CaptureThread.Started);
                Assert.False(Global.CaptureThread.Cameras[0].IsConnected);
                // A refused connection shows the controller listener is closed.
                Assert.Throws<SocketException>(() => new TcpClient().Connect("127.0.0.1", m_app.Port));
                App.Wait(() => !m_app.Status<bool>("CAP"));
            }
            finally
            {
                // Restarts the controller through its private initializer; a keep-alive answered
                // with RY1 confirms it.
                m_app.Invoke(() => typeof(FormMain).GetMethod("InitController", Any).Invoke(Main, null));
                using (var line = new Line(m_app.Port))
                {
                    line.Send("RY");
                    Assert.True(line.WaitFor("RY1"));
                }
                // Left listening again for the next test (the server waits 5 s after a client drops).
                App.Wait(() => m_app.Field<TcpListener>(Global.ControllerServer, "m_listener")?.Server?.IsBound == true);
                DropCameras();
            }
        }

        [Fact]
        public void Cameras_ConnectTogetherOnRetry_BayerFrameShownInFileColours()
        {
            // A unique folder that does not exist yet, so camera 2 fails on the first attempt.
            string late = Dir("late" + Guid.NewGuid().ToString("N"));
            WriteCameras(Cam("C1", Folder("bayer"), "BAYER_BGGR8"), Cam("C2", late));
            try
            {
                m_app.Invoke(() => Main.InitCameras());
                // Waits for a log line naming the missing folder followed by a quote.
                App.Wait(() => ReadLog().Contains(late + "'"));
                // The failed attempt must not use the one camera that did connect.
                bool partial = Global.CaptureThread.Started || Global.CaptureThread.Cameras.Any(c => c.IsConnected);
                // Creating the folder with an image lets the retry connect both cameras.
                Folder(Path.GetFileName(late));
                // The live image shows the Bayer file at its full 64x96 size in the file's colour.
                App.Wait(() => Global.CaptureThread.Started && m_app.Status<bool>("CAM1") && m_app.Status<bool>("CAM2") && m_app.Status<bool>("CAP") && LiveIs(64, 96), 20000);
                Assert.False(partial);
            }
            finally
            {
                DropCameras();
            }
        }

        [Fact]
        public void Cameras_Binning_HalvesResolution()
        {
            WriteCameras(Cam("C1", Folder("bin"), "BAYER_GBRG8"));
            Global.Settings.UseCameraBinning = true;
            try
            {
                ConnectCameras();
                // Binning halves each side of the 64x96 image to 32x48.
                Assert.Equal(new Size(32, 48), Global.CaptureThread.Cameras[0].Resolution);
                App.Wait(() => LiveIs(32, 48));
            }
            finally
            {
                Global.Settings.UseCameraBinning = false;
                DropCameras();
            }
        }

        [Fact]
        public void Cameras_DisconnectEvent_StopsCaptureAndReconnectsArray()
        {
            string dir = Folder("lost");
            // The folder holds two images, a.png and b.png.
            Folder("lost", "b.png");
            WriteCameras(Cam("C1", dir));
            try
            {
                ConnectCameras();
                var cam = Global.CaptureThread.Cameras[0];
                // Deleting one of the two images must make the camera be reported lost; a new,
                // connected camera object then replaces it.
                File.Delete(dir + "/b.png");
                App.Wait(() => Global.CaptureThread.Cameras[0] != cam && Global.CaptureThread.Cameras[0].IsConnected
                    && Global.CaptureThread.Started && m_app.Status<bool>("CAM1") && m_app.Status<bool>("CAP"));
                Assert.False(cam.IsConnected);
                // The log names the lost camera by its signature.
                Assert.Contains(cam.DeviceInfo.Signature + " lost", ReadLog());
            }
            finally
            {
                DropCameras();
            }
        }
    }
}
