/*
 * Runs full inspection cycles against the program with file-backed cameras and synthetic bead
 * images. CycleRig, a class fixture, overrides registry settings, draws the frames, writes camera
 * and model JSON, loads it and opens one controller Line. Its Run method replays controller
 * signals and returns the OK or NG reply. The tests read private state such as m_crrResult, the
 * banner label and the page panel through reflection. They also check the database row, result
 * folders, sample folders and registry counters the program writes. Dispose restores what the
 * constructor changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LotusAPI;
using WELDEFEN.App.SealerInspection;
using Xunit;

namespace WELDEFEN.Tests
{
    /// <summary>
    /// File cameras started by the program (camera 1: a 30 px bright bead, camera 2: a 6 px dark
    /// bead, both vertical at x=160 of 320x240 frames, 20 fps); models with one ROI at 100 ms across
    /// x=160 (bead width limits 10..200 px): Wide (car 71, camera 1, section 1), Narrow (car 72,
    /// camera 2, section 0), and NoRoi (car 73) without ROIs; one controller link. Dispose puts
    /// cameras, models and registry back.
    /// </summary>
    public sealed class CycleRig : IDisposable
    {
        public readonly App App;
        public readonly Line Line;
        /// <summary>
        /// Registry values from before the rig, keyed by name and written back in Dispose.
        /// </summary>
        readonly Dictionary<string, int> m_saved = new Dictionary<string, int>();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the model file as it
        /// was before the rig overwrites it.
        /// </summary>
        readonly string m_models = File.ReadAllText(Global.GetModelSettingPath());
        readonly List<ModelConfig> m_oldModels = Global.Models;
        static readonly string[] Names = { "Wide", "Narrow", "NoRoi" };

        public CycleRig(App app)
        {
            App = app;
            // Each tuple is (name, default when unset, test value). CaptureFPS 20 matches the 20
            // fps cameras, SampleHistoryCount 2 and SampleSaveInterval 100 are relied on by the
            // sampling tests.
            foreach (var kv in new[] { ("CaptureFPS", 5, 20), ("MaxSamplingTime", 60, 2), ("MaxTimingError", 20, 50), ("SampleHistoryCount", 5, 2), ("SampleSaveInterval", 10, 100) })
            {
                m_saved[kv.Item1] = Registry.GetIntValue(kv.Item1, kv.Item2);
                Registry.SetValue(kv.Item1, kv.Item3);
            }
            // Camera 1 sees a 30 px bead of grey 230 on 20; camera 2 sees a 6 px bead of grey 20
            // on 230.
            Bead(app.Root + "/cam1/f.png", 30, 20, 230);
            Bead(app.Root + "/cam2/f.png", 6, 230, 20);
            // One entry per camera, with serial numbers 1 and 2 and its image folder, in 8-bit
            // mono.
            File.WriteAllText(Global.GetCameraSettingPath(), "[" + string.Join(",", new[] { 1, 2 }.Select(i =>
                $"{{\"Name\":\"Cam{i}\",\"SerialNumber\":\"{i}\",\"ImageFolder\":\"{app.Root}/cam{i}\",\"PixelFormat\":\"MONO_8\"}}")) + "]");
            app.Invoke(() => app.Main.InitCameras());
            // Both camera indicators and the capture indicator must be on before models are
            // loaded; the wait allows up to 20 s.
            App.Wait(() => app.Status<bool>("CAM1") && app.Status<bool>("CAM2") && app.Status<bool>("CAP"), 20000);

            // The ROI's region runs from (160,40) to (160,200), 80 px wide, so it lies across the
            // vertical bead at x=160. CameraIndex is 0-based.
            string roi(int cam, int sec) => $"[{{\"CameraIndex\":{cam},\"Timing\":100,\"SectionID\":{sec},\"Region\":{{\"P1\":{{\"X\":160,\"Y\":40}},\"P2\":{{\"X\":160,\"Y\":200}},\"Width\":80}},"
                + "\"VizRegion\":{\"P1\":{\"X\":160,\"Y\":40},\"P2\":{\"X\":160,\"Y\":200},\"Width\":10},\"Detector\":{\"Step\":10}}]";
            // Index i belongs to model i: Wide uses camera index 0 in section 1, Narrow uses
            // camera index 1 in section 0, and NoRoi has an empty list.
            var rois = new[] { roi(0, 1), roi(1, 0), "[]" };
            for (int i = 0; i < 3; i++)
            {
                string dir = Global.GetModelDataPath() + "/" + Names[i];
                Bead(dir + "/Camera1/0000_0000.png", 30, 20, 230);
                Bead(dir + "/Camera2/0000_0000.png", 6, 230, 20);
                // With width 0, FillRectangle draws nothing, so model.png is a plain frame of grey
                // 128.
                Bead(dir + "/model.png", 0, 128, 128);
                // One timing list per camera, each holding 100 ms.
                File.WriteAllText(dir + "/timing.json", "[[100],[100]]");
            }
            // The original list stays in m_oldModels; LoadModelConfig then fills the program's
            // list from the file written below.
            Global.Models = new List<ModelConfig>();
            // Car numbers come from 71 + i: Wide 71, Narrow 72, NoRoi 73.
            File.WriteAllText(Global.GetModelSettingPath(), "[" + string.Join(",", Enumerable.Range(0, 3).Select(i =>
                $"{{\"ModelName\":\"{Names[i]}\",\"CarNumber\":{71 + i},\"ROIs\":{rois[i]}}}")) + "]");
            app.Invoke(() => Global.LoadModelConfig());
            // Opened last, so no signal arrives before cameras and models are set up.
            Line = new Line(app.Port);
        }

        /// <summary>A 320x240 frame of colour bg with a vertical bead of the given width and colour at x=160.</summary>
        public static void Bead(string file, int width, int bg, int fg)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var bmp = new Bitmap(320, 240))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(bg, bg, bg));
                using (var b = new SolidBrush(Color.FromArgb(fg, fg, fg)))
                    g.FillRectangle(b, 160 - width / 2, 0, width, 240);
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// Sends the signals (space separated) as the line controller does; after the last
        /// SEALER_ON, waits until the program measured an ROI or took 3 samples. Returns the
        /// program's verdict, OK or NG.
        /// </summary>
        public string Run(string signals)
        {
            var list = signals.Split(' ');
            for (int i = 0; i < list.Length; i++)
            {
                Line.Send(list[i]);
                // The wait happens only after the last TR. For "ST MD71 TR TF TR" that is index 4.
                // A list with no TR gives -1 and never waits.
                if (i == Array.LastIndexOf(list, "TR"))
                    App.Wait(() =>
                    {
                        var r = App.Field<InspectionResult>(App.Main, "m_crrResult");
                        // The ?. turns a missing image list into a false comparison, so only a
                        // measured ROI or 3 or more section images end the wait.
                        return r != null && (r.InspectedROICount > 0 || r.CrrSectionImages?.Count >= 3);
                    });
            }
            // Replies that are neither OK nor NG are skipped. A null reply ends the loop, and Run
            // returns null.
            for (string r; (r = Line.Reply(20000)) != null;)
                if (r == "OK" || r == "NG") return r;
            return null;
        }

        public void Dispose()
        {
            // The link closes first, so no signal reaches the program during teardown.
            Line.Dispose();
            App.Main.DisconnectAllCams();
            File.Delete(Global.GetCameraSettingPath());
            File.WriteAllText(Global.GetModelSettingPath(), m_models);
            Global.Models = m_oldModels;
            App.Main.SetCamState(1, false);
            App.Main.SetCamState(2, false);
            // Deletes the three model data folders recursively, including their reference images.
            foreach (var n in Names) Directory.Delete(Global.GetModelDataPath() + "/" + n, true);
            foreach (var kv in m_saved) Registry.SetValue(kv.Key, kv.Value);
        }
    }

    /// <summary>
    /// The rig is built once for this class and shared by all its tests, which also run serially
    /// with the other "App" collection classes.
    /// </summary>
    [Collection("App")]
    public class InspectionCycleTests : IClassFixture<CycleRig>
    {
        readonly CycleRig m_rig;
        readonly App m_app;
        public InspectionCycleTests(CycleRig rig) { m_rig = rig; m_app = rig.App; }

        /// <summary>
        /// Goes two private fields deep: the home page control, then its result label.
        /// </summary>
        WELDEFEN.UIControls.Label BannerLabel() => m_app.Field<WELDEFEN.UIControls.Label>(m_app.Field<Control>(m_app.Main, "m_uiHome"), "lblStatusResult");

        string Banner() => m_app.Invoke(() =>
        {
            var l = BannerLabel();
            // Gives the first text line plus " green" or " red" for the two verdict colours; any
            // other back colour adds nothing.
            return l.Text.Split('\n')[0] + (l.ContentBackColor == Color.FromArgb(134, 200, 0) ? " green" : l.ContentBackColor == Color.FromArgb(229, 59, 39) ? " red" : "");
        });

        /// <summary>The result folder in the model's last Results row, once its result.jpg is written.</summary>
        string ResultFolder(string verdict, string model)
        {
            var row = DbUtils.GetLastRecords(1, "All", model).Rows[0];
            Assert.Equal(verdict, row["Result"].ToString());
            string dir = row["RessultDir"].ToString();
            // The folder must lie under ResultDir/verdict/today as yyyyMMdd/model/.
            Assert.StartsWith(m_app.ResultDir + "/" + verdict + "/" + DateTime.Now.ToString("yyyyMMdd") + "/" + model + "/", dir);
            // result.jpg is written asynchronously, so the test waits up to 20 s.
            App.Wait(() => File.Exists(dir + "/result.jpg"), 20000);
            return dir;
        }

        [Fact]
        public void AutoCycle_MeasuresBeadSendsVerdictWritesRowAndFolder()
        {
            // Narrow bead, ended by VISION_END: NG.
            Assert.Equal("NG", m_rig.Run("ST MD72 TR TF ED"));
            // The 6 px bead is under the 10 px minimum bead width, so the Narrow result is NG.
            Assert.Equal("NG red", Banner());
            // Wide bead, VISION_END never comes: the auto-end timer ends the cycle, OK.
            Assert.Equal("OK", m_rig.Run("ST MD71 TR TF TR"));
            Assert.Equal("OK green", Banner());
            foreach (var (verdict, model) in new[] { ("NG", "Narrow"), ("OK", "Wide") })
            {
                string dir = ResultFolder(verdict, model);
                // The screenshot shows the banner in the verdict's colour.
                var at = m_app.Invoke(() => m_app.Main.PointToClient(BannerLabel().PointToScreen(new Point(8, BannerLabel().Height / 2))));
                using (var shot = new Bitmap(dir + "/screenshot.jpg"))
                {
                    var c = shot.GetPixel(at.X, at.Y);
                    // JPEG changes exact colours, so only coarse limits are checked: green needs G
                    // > 150 and R < 180, red needs R > 180 and G < 110.
                    Assert.True(verdict == "OK" ? c.G > 150 && c.R < 180 : c.R > 180 && c.G < 110, c.ToString());
                }
                Assert.NotEmpty(Directory.GetFiles(dir + "/Inspect", "*.jpg"));
            }
        }

        [Fact]
        public void AutoCycle_FrameDroppedByOneCamera_MeasuresTheOtherAndCountsItsRoisNg()
        {
            // Narrow's ROI is on camera 2, at 100 ms of section 0.
            foreach (var signal in new[] { "ST", "MD72", "TR" }) m_rig.Line.Send(signal);
            InspectionResult r = null;
            // Waits until the cycle has measured its first ROI, then keeps that result object.
            App.Wait(() => (r = m_app.Field<InspectionResult>(m_app.Main, "m_crrResult")) != null && r.InspectedROICount > 0);
            var frame = LotusAPI.MV.Image.FromFile(m_app.Root + "/cam2/f.png");
            // The private frame handler is called directly with an image list in which one
            // camera's entry is null.
            var received = m_app.Main.GetType().GetMethod("CameraCaptureThread_ImageReceived", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            m_app.Invoke(() =>
            {
                int measured = r.InspectedROICount, segments = r.SegmentResults.Count;
                // Camera 1 missing, camera 2 present: Narrow's ROI on camera 2 is measured, so the
                // count rises by one.
                received.Invoke(m_app.Main, new object[] { new List<LotusAPI.MV.Image> { null, frame }, 1000, 100.0 });
                Assert.Equal(measured + 1, r.InspectedROICount);
                // With camera 2's frame missing, two segment results are added and the last one is
                // false.
                received.Invoke(m_app.Main, new object[] { new List<LotusAPI.MV.Image> { frame, null }, 1001, 100.0 });
                Assert.Equal(segments + 2, r.SegmentResults.Count);
                Assert.False(r.SegmentResults.Last());
            });
            Assert.Equal("NG", m_rig.Run("TF ED"));
        }

        [Fact]
        public void Sampling_UnknownCarAndModelWithoutRois_SaveSamplesAndKeepHistory()
        {
            // Car 79 matches no model; its samples go under Model_79.
            string unknown = m_app.SampleDir + "/Model_79";
            // Seeds five old folders, 20000101_000000 through 20000105_000000.
            for (int d = 1; d <= 5; d++)
                Directory.CreateDirectory(unknown + "/2000010" + d + "_000000");
            Assert.Equal("NG", m_rig.Run("ST MD79 TR TF ED"));
            Assert.Equal("NG", m_rig.Run("ST MD73 TR TF ED"));
            foreach (var key in new[] { unknown, m_app.SampleDir + "/NoRoi" })
            {
                string dir = null;
                // The new folder is the one without the seeded prefix that already has
                // timing.json.
                App.Wait(() => Directory.Exists(key) && (dir = Directory.GetDirectories(key).FirstOrDefault(x => !x.Contains("/2000") && File.Exists(x + "/timing.json"))) != null, 20000);
                var timings = JsonUtils.Read<List<List<double>>>(Json.ReadFromFile(dir + "/timing.json"), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                Assert.Single(timings);
                // One timing list with at least three entries, matching the three samples Run
                // waits for.
                Assert.True(timings[0].Count >= 3);
                // Camera 2 is written last.
                App.Wait(() => Directory.GetFiles(dir + "/Camera2", "*.png").Length == timings[0].Count);
                Assert.Equal(timings[0].Count, Directory.GetFiles(dir + "/Camera1", "*.png").Length);
            }
            // A cycle of a model without ROIs writes no Results row.
            Assert.Empty(DbUtils.GetLastRecords(1, "All", "NoRoi").Rows);
            // SampleHistoryCount = 2: the newest old folder and the new one stay.
            var left = Directory.GetDirectories(unknown).Select(Path.GetFileName).OrderBy(x => x).ToArray();
            Assert.Equal(2, left.Length);
            // Five seeded folders plus one new: only 20000105_000000 and the new folder remain,
            // and the seeded name sorts first.
            Assert.Equal("20000105_000000", left[0]);
        }

        [Fact]
        public void Sampling_ModelWithRois_SavesEverySampleSaveIntervalCycles()
        {
            // SampleSaveInterval = 100; the model's cycle counter is set just under it.
            string dir = m_app.SampleDir + "/Narrow";
            // The per-model cycle counter starts at 99.
            Registry.SetValue("Sample", "Narrow", 99);
            Assert.Equal("NG", m_rig.Run("ST MD72 TR TF ED"));
            App.Wait(() => Registry.GetIntValue("Sample", "Narrow", 0) == 100);
            // The cycle that brings the counter to 100 saves no samples.
            Assert.False(Directory.Exists(dir));
            Assert.Equal("NG", m_rig.Run("ST MD72 TR TF ED"));
            // The next cycle reaches the interval: the counter returns to 0 and exactly one sample
            // folder appears.
            App.Wait(() => Registry.GetIntValue("Sample", "Narrow", -1) == 0, 20000);
            Assert.Single(Directory.GetDirectories(dir));
        }

        [Fact]
        public void Cycle_FromAnotherPage_EndsOnHomeWithOneVerdict()
        {
            var main = m_app.Main;
            // Calls the protected OnClick of btLog on the UI thread, which puts another page in
            // the centre panel.
            m_app.Invoke(() => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(m_app.Field<Control>(main, "btLog"), new object[] { EventArgs.Empty }));
            Assert.NotSame(m_app.Field<Control>(main, "m_uiHome"), m_app.Invoke(() => m_app.Field<Control>(main, "panelCenterUI").Controls[0]));
            // Two sealer sections, ended by ED.
            Assert.Equal("OK", m_rig.Run("ST MD71 TR TF TR TF ED"));
            Assert.Equal("OK green", Banner());
            // After the cycle the home page is back in the centre panel.
            Assert.Same(m_app.Field<Control>(main, "m_uiHome"), m_app.Invoke(() => m_app.Field<Control>(main, "panelCenterUI").Controls[0]));
            // EndCycle stopped the auto-end timer: no second verdict.
            Assert.Null(m_rig.Line.Reply(2500));
        }

        [Fact]
        public void SignalOrder_OutOfOrderForcesNgUnlessVisionPass()
        {
            // SEALER_ON before CAR_TYPE, then CAR_TYPE after SEALER_ON: two order errors.
            Assert.Equal("NG", m_rig.Run("ST TR MD71 TR TF TR TF ED"));
            Assert.Equal("NG red", Banner());
            // With VisionPass on, the same signal order gives OK. The finally block turns it off
            // again.
            Registry.SetValue("VisionPass", true);
            try
            {
                Assert.Equal("OK", m_rig.Run("ST TR MD71 TR TF TR TF ED"));
                Assert.Equal("OK green", Banner());
            }
            finally { Registry.SetValue("VisionPass", false); }
        }
    }
}
