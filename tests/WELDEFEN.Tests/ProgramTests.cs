/*
 * Drives the running main form through the shared App fixture to check its startup layout,
 * title-bar dragging and model loading. Each test reaches private fields and handlers by name, and
 * touches controls only inside m_app.Invoke. The model-loading test swaps in its own model
 * settings file and Global.Models, answers the two message dialogs the load raises, and restores
 * both in finally so the other tests of the "App" collection find the original models.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WELDEFEN.App.SealerInspection;
using Xunit;

namespace WELDEFEN.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so these tests never act on the
    /// shared form at the same time as the screen tests.
    /// </summary>
    [Collection("App")]
    public class ProgramTests
    {
        readonly App m_app;
        public ProgramTests(App app) { m_app = app; }

        [Fact]
        public void Start_ShowsMainFormWithPagesStatusBarAndAutoMode()
        {
            var main = m_app.Main;
            Assert.Equal("FormMain", main.GetType().Name);
            m_app.Invoke(() =>
            {
                var home = m_app.Field<Control>(main, "m_uiHome");
                // At startup the home page must be the first control of the centre panel.
                Assert.Same(home, m_app.Field<Control>(main, "panelCenterUI").Controls[0]);
                foreach (var page in new[] { "m_uiLog", "m_uiDatabase", "m_uiDashboard" })
                    Assert.NotNull(m_app.Field<Control>(main, page));
                // Startup is in auto mode, shown by a blinking auto/manual label, with the
                // settings button hidden.
                Assert.True(m_app.Field<bool>(main, "m_isAuto"));
                var mode = m_app.Field<WELDEFEN.UIControls.BlinkingLabel>(main, "btAutoManual");
                Assert.True(mode.EnableBlinking);
                Assert.False(m_app.Field<Control>(main, "btSettings").Visible);
                var bar = m_app.Field<Abeo.Controls.ZeroCode.FlatStatusBar>(main, "statusbar");
                foreach (var item in new[] { "CTL", "CAM1", "CAM2", "CAP" })
                    Assert.Contains(item, bar.StatusItems.Items);
            });
        }

        [Fact]
        public void TitleBar_DragMovesTheWindow()
        {
            var main = m_app.Main;
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var start = m_app.Invoke(() => main.Location);
            m_app.Invoke(() =>
            {
                // The handler is called directly: a left-button move to (10,10), then to (30,25),
                // then a move with no button held, which must not shift the window any further.
                var move = main.GetType().GetMethod("lblTitle_MouseMove", flags);
                move.Invoke(main, new object[] { null, new MouseEventArgs(MouseButtons.Left, 0, 10, 10, 0) });
                move.Invoke(main, new object[] { null, new MouseEventArgs(MouseButtons.Left, 0, 30, 25, 0) });
                move.Invoke(main, new object[] { null, new MouseEventArgs(MouseButtons.None, 0, 30, 25, 0) });
            });
            // The expected position is the start shifted by the pointer's travel: (30-10, 25-10)
            // gives 20 right and 15 down.
            App.Wait(() => m_app.Invoke(() => main.Location) == new Point(start.X + 20, start.Y + 15));

            // Puts the window back so later tests see it where it started.
            m_app.Invoke(() => main.Location = start);
        }

        [Fact]
        public void LoadModels_WithRoisButNoSampleFolders_ReportsEmptyFoldersAndStillLoadsModelImage()
        {
            // The model folder gets a model image and a timing file but no sample folders.
            string dir = Global.GetModelDataPath() + "/NoSamples", file = Global.GetModelSettingPath();
            Directory.CreateDirectory(dir);
            using (var bmp = new Bitmap(8, 8)) bmp.Save(dir + "/model.png", ImageFormat.Png);
            File.WriteAllText(dir + "/timing.json", "[[100]]");
            var savedModels = Global.Models;
            var savedFile = File.ReadAllText(file);
            // One model, number 91, with a single empty ROI, stands in for the real settings while
            // the test runs.
            File.WriteAllText(file, "[{\"ModelName\":\"NoSamples\",\"CarNumber\":91,\"ROIs\":[{}]}]");
            try
            {
                m_app.Invoke(() => Global.Models = new List<ModelConfig>());
                var loaded = new ManualResetEventSlim();
                // BeginInvoke rather than Invoke leaves the test thread free to answer, through
                // User.Answer, the two dialogs the load shows on the UI thread; one dialog must
                // name each camera.
                m_app.Main.BeginInvoke((Action)(() => { Global.LoadModelConfig(); loaded.Set(); }));
                Assert.Contains("Camera1", User.Answer("DialogUtilsMessage").Result);
                Assert.Contains("Camera2", User.Answer("DialogUtilsMessage").Result);
                // Up to ten seconds for the load to finish once both dialogs are dismissed.
                Assert.True(loaded.Wait(10000));
                Assert.False(Global.Models.Single().ModelImage.IsEmpty);
            }
            finally
            {
                File.WriteAllText(file, savedFile);
                m_app.Invoke(() => Global.Models = savedModels);
                Directory.Delete(dir, true);
            }
        }
    }
}
