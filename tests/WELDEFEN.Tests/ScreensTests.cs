/*
 * Writes inspection results through the program's own InspectionResult.SaveDB, then drives each
 * page through its private handlers and fields and checks what it shows. AddResult feeds every
 * test: it picks a second with no row yet, saves the row and creates result.jpg, screenshot.jpg
 * and Inspect/0_1.jpg in the row's result folder, which the Home and viewer tests later tell apart
 * by width. Page calls the main form's side-button handler to switch pages, and each test that
 * leaves Home, opens the viewer or changes mode puts it back in finally. The signal-map test also
 * exchanges line messages through Line on m_app.Port.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WELDEFEN.App.SealerInspection;
using WELDEFEN.App.SealerInspection.UI;
using Xunit;
using UIListView = WELDEFEN.UIControls.ListView;

namespace WELDEFEN.Tests
{
    /// <summary>Home, Log, Database and Dashboard pages and the result viewer, fed through the program's own DB rows.</summary>
    [Collection("App")]
    public class ScreensTests
    {
        /// <summary>
        /// Covers public and private, instance and static members, so the same helpers reach
        /// private fields and the static viewer field on Global.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// Rows not marked newest are placed 1, 2, 3… seconds before this time, counted by s_n
        /// across every test of the class.
        /// </summary>
        static readonly DateTime s_base = DateTime.Now;
        static int s_n;
        readonly App m_app;
        public ScreensTests(App app) { m_app = app; }

        /// <summary>
        /// A misspelt name fails here with a NullReferenceException, since GetMethod and GetField
        /// return null when nothing matches.
        /// </summary>
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);
        static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);
        static FormImageView Viewer => (FormImageView)typeof(Global).GetField("FormResultView", Any).GetValue(null);
        HomeUI Home => m_app.Field<HomeUI>(m_app.Main, "m_uiHome");
        /// <summary>
        /// Passes the named button as sender, as a real click on that button would.
        /// </summary>
        void Page(string button) => m_app.Invoke(() => Call(m_app.Main, "sideButton_Click", Get<Control>(m_app.Main, button), null));
        /// <summary>
        /// Calls the protected OnClick so the control's Click handlers run without mouse input.
        /// </summary>
        static void Click(Control c) => typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
        static void DoubleClick(System.Windows.Forms.ListView v, int row)
        {
            var b = v.Items[row].Bounds;
            // Aims 3 px inside the row's left edge at half its height so hit testing finds that
            // row; bounds (0,20,100,16) give the point (3,28).
            typeof(Control).GetMethod("OnMouseDoubleClick", Any).Invoke(v, new object[] { new MouseEventArgs(MouseButtons.Left, 2, b.X + 3, b.Y + b.Height / 2, 0) });
        }
        /// <summary>
        /// Exact equality holds because AddResult truncates its times to whole seconds; First
        /// throws when the row isn't listed.
        /// </summary>
        static int RowOf(UIListView lv, DateTime t) => lv.DataSource.Rows.IndexOf(lv.DataSource.Rows.Cast<DataRow>().First(r => Convert.ToDateTime(r[DbUtils.COL_DATE]) == t));
        /// <summary>
        /// The record is looked up by its time formatted to the second, which is why every result
        /// needs its own second.
        /// </summary>
        static string DirOf(DateTime t) => DbUtils.GetRecordByDate(t.ToString("yyyy-MM-dd HH:mm:ss")).Rows[0][DbUtils.COL_RESULT_DIR].ToString();
        /// <summary>
        /// Takes the number on the label's second line: "X\n12" gives 12.
        /// </summary>
        static int Count(Control label) => int.Parse(label.Text.Split('\n')[1]);

        /// <summary>Writes a result row the way a cycle does (InspectionResult.SaveDB) and fills its folder with images; returns its time.</summary>
        static DateTime AddResult(string model, bool ok, bool newest = false)
        {
            // A model with one ROI over an empty region is all InspectionResult is given here.
            var m = new ModelConfig { ModelName = model, CarNumber = 7 };
            m.ROIs.Add(new ROIConfig { Region = new LotusAPI.MV.RectangleRegion() });
            // rows are looked up by their second, so each takes a free one: older rows count back from s_base
            Func<DateTime, DateTime> sec = d => d.AddTicks(-(d.Ticks % TimeSpan.TicksPerSecond));
            Func<DateTime, bool> taken = d => DbUtils.GetRecordByDate(d.ToString("yyyy-MM-dd HH:mm:ss")).Rows.Count > 0;
            DateTime t;
            // Newest rows use the current second and retry every 50 ms until a free second comes;
            // older rows step one more second back from s_base each try, with no wait.
            while (taken(t = newest ? sec(DateTime.Now) : sec(s_base.AddSeconds(-++s_n))))
                Thread.Sleep(newest ? 50 : 0);
            new InspectionResult(1, m) { OK = ok, Time = t }.SaveDB();
            string dir = DirOf(t);
            Directory.CreateDirectory(dir + "/Inspect");
            // Only "Inspect/0_1.jpg" starts with "I", so it is 32×24 and the other two are 64×48.
            foreach (var f in new[] { "result.jpg", "screenshot.jpg", "Inspect/0_1.jpg" })
                using (var b = f.StartsWith("I") ? new Bitmap(32, 24) : new Bitmap(64, 48))
                {
                    using (var g = Graphics.FromImage(b)) g.Clear(ok ? Color.Green : Color.Red);
                    b.Save(dir + "/" + f, ImageFormat.Jpeg);
                }
            return t;
        }

        [Fact]
        public void Home_CountsSinceReset_HistoryNGColoured_DoubleClickOpensResult_Images()
        {
            var main = m_app.Main;
            var home = Home;
            // Counts are read before adding, so the test checks the increase and not absolute
            // values.
            int ok0 = DbUtils.GetOKCountSinceReset(), ng0 = DbUtils.GetNGCountSinceReset();
            var okT = AddResult("HomeCar", true, true);
            var ngT = AddResult("HomeCar", false, true);
            try
            {
                m_app.Invoke(() =>
                {
                    // After the refresh OK, NG and total must each grow: with ok0 5 and ng0 3 the
                    // expected values are 6, 4 and 10.
                    Call(main, "UpdateDataStuffs");
                    Assert.Equal(new[] { ok0 + 1, ng0 + 1, ok0 + ng0 + 2 }, new[] { home.OKCount, home.NGCount, int.Parse(Get<Control>(home, "lblTotalCount").Text) });
                    var hist = Get<UIListView>(home, "lvHistory");
                    Assert.Equal("결과", hist.View.Columns[DbUtils.COL_RESULT].Text);
                    // The NG row carries this red background and the OK row does not.
                    Assert.Equal(Color.FromArgb(229, 59, 39), hist.View.Items[RowOf(hist, ngT)].BackColor);
                    Assert.NotEqual(Color.FromArgb(229, 59, 39), hist.View.Items[RowOf(hist, okT)].BackColor);
                    DoubleClick(hist.View, RowOf(hist, ngT));
                    Assert.True(Viewer.Visible);
                    // The viewer's title ends with the folder of the row that was double-clicked.
                    Assert.EndsWith(DirOf(ngT), Viewer.Text);

                    // the model image shows the newest result's result.jpg, the live image the camera frame
                    Call(main, "DisplayLastModel");
                    Call(main, "DisplayLiveImage", LotusAPI.MV.Image.FromBitmap(new Bitmap(80, 60)), 1, 0.0);
                    // Width 64 is a result.jpg from AddResult; 80 is the frame just passed to
                    // DisplayLiveImage.
                    Assert.Equal(64, Get<WELDEFEN.UIControls.ImageView>(home, "imageView2").Image.Width);
                    Assert.Equal(80, Get<WELDEFEN.UIControls.ImageView>(home, "imageView1").Image.Width);
                                    });
            }
            finally
            {
                m_app.Invoke(() => Viewer.Close());
            }
        }

        [Fact]
        public void Home_SignalMap_LightsLineSignals_SendsDoOnlyInManual_CtrlSimulatesDi()
        {
            var main = m_app.Main;
            var home = Home;
            var map = m_app.Field<UIListView>(home, "lvSignalMap");
            Func<string, ListViewItem> row = n => map.View.Items.Cast<ListViewItem>().First(i => i.Text == n);
            // A signal counts as lit when its row has this background colour.
            Func<string, bool> lit = n => m_app.Invoke(() => row(n).BackColor == Color.FromArgb(134, 150, 0));
            Action<string> dbl = n => m_app.Invoke(() => DoubleClick(map.View, row(n).Index));
            // Shows the signal map and switches the form from auto to manual; the handler toggles,
            // so the finally block switches back only if still manual.
            m_app.Invoke(() => { Call(home, "btSignalMap_Click", null, null); Call(main, "autoManual_DoubleClick", null, null); });
            try
            {
                using (var line = new Line(m_app.Port))
                {
                    // ST lights VISION_START; RY must be answered with RY0, after which both
                    // VISION_START and KEEP_ALIVE go dark.
                    line.Send("ST");
                    App.Wait(() => lit("VISION_START"));
                    line.Send("RY");
                    Assert.True(line.WaitFor("RY0"));
                    App.Wait(() => !lit("VISION_START") && !lit("KEEP_ALIVE"));

                    // In manual mode double-clicking OK sends OK on the line, and the light goes
                    // out again afterwards.
                    dbl("OK");
                    Assert.True(line.WaitFor("OK"));
                    App.Wait(() => !lit("OK"));
                    Assert.False(lit("KEEP_ALIVE"));

                    // The answer is set up before the double-click so it catches the dialog;
                    // VISION_START is not sent, and a message mentioning DO appears instead.
                    var refused = User.Answer("DialogUtilsMessage");
                    dbl("VISION_START");
                    Assert.Contains("DO", refused.Result);

                    // Back in auto mode the OK row is refused with a message and nothing reaches
                    // the line within 500 ms.
                    m_app.Invoke(() => Call(main, "autoManual_DoubleClick", null, null));
                    refused = User.Answer("DialogUtilsMessage");
                    dbl("OK");
                    Assert.Contains("자동 모드", refused.Result);
                    Assert.Null(line.Reply(500));

                    // a cycle start clears the profile graph's three series
                    var profile = home.GraphView.Series;
                    // A point is added first so that the clear on the next ST can be seen.
                    m_app.Invoke(() => profile[0].Add(1, 1));
                    line.Send("ST");
                    App.Wait(() => m_app.Invoke(() => profile.Count == 3 && profile.All(x => ((PointF[])Call(x, "GetPoints")).Length == 0)));
                    // ED ends the cycle that ST opened, and the line must receive NG.
                    line.Send("ED");
                    Assert.True(line.WaitFor("NG"));
                }

                // Ctrl+double-click on a DI plays it as if received (the keyboard state is set in Mono's X11 driver)
                var sm = m_app.Field<SMSignal>(main, "m_sm");
                var keys = Get<byte[]>(typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", Any).GetValue(null), "key_state_table");
                // State and error count are saved because the simulated DI moves the state
                // machine; they are written back after the check.
                var state = sm.CurrentState;
                int errors = sm.ErrorCount;
                // The key is released in finally so a failing double-click never leaves it held
                // for later tests.
                keys[0x11] = 0x80;
                try { dbl("CAR_TYPE"); }
                finally { keys[0x11] = 0; }
                Assert.Equal(SMSignal.State.MD, sm.CurrentState);
                sm.CurrentState = state;
                sm.ErrorCount = errors;
            }
            finally
            {
                m_app.Invoke(() =>
                {
                    if (!m_app.Field<bool>(main, "m_isAuto")) Call(main, "autoManual_DoubleClick", null, null);
                    Call(home, "btGraph_Click", null, null);
                });
            }
        }

        [Fact]
        public void LogPage_ShowsLoggerLines_SameViewServesHomeMiniLog()
        {
            var log = m_app.Field<LogUI>(m_app.Main, "m_uiLog");
            Func<string, bool> shown = s => m_app.Invoke(() => log.LogView.Items.Cast<object>().Any(x => x.ToString().Contains(s)));
            try
            {
                Page("btLog");
                // One LogView is shared: on the Log page its parent is the log page, on Home it
                // moves into Home.LogPanel.
                Assert.Same(log, m_app.Invoke(() => log.LogView.Parent));
                LotusAPI.Logger.Info("log-page-line");
                App.Wait(() => shown("log-page-line"));
                Page("btHome");
                Assert.Same(Home.LogPanel, m_app.Invoke(() => log.LogView.Parent));
                LotusAPI.Logger.Warn("mini-log-line");
                App.Wait(() => shown("mini-log-line"));
            }
            finally
            {
                Page("btHome");
            }
        }

        [Fact]
        public void DatabasePage_DayRecordsFilteredByModelAndResult_ResultFolderOnlyWithShowImagePath()
        {
            // Two older rows with different models and results give each filter something to drop.
            var okT = AddResult("DbCarA", true);
            var ngT = AddResult("DbCarB", false);
            var db = m_app.Field<DatabaseUI>(m_app.Main, "m_uiDatabase");
            var lv = m_app.Field<UIListView>(db, "m_lvRecords");
            var model = new ModelConfig { ModelName = "DbCarA" };
            bool showPath = Global.Settings.ShowImagePath;
            Func<string, ComboBox> combo = n => Get<ComboBox>(db, n);
            Func<DateTime, bool> has = t => lv.DataSource.Rows.Cast<DataRow>().Any(r => Convert.ToDateTime(r[DbUtils.COL_DATE]) == t);
            // The model is added so the model filter can select it.
            Global.Models.Add(model);
            try
            {
                Page("btDatabase");
                m_app.Invoke(() =>
                {
                    Assert.True(has(okT) && has(ngT));
                    // Headers are the column names mapped through ColumnNameMap, and the result
                    // folder column stays hidden while ShowImagePath is off.
                    Assert.Equal(lv.DataSource.Columns.Cast<DataColumn>().Select(c => DbUtils.ColumnNameMap[c.ColumnName]), lv.View.Columns.Cast<ColumnHeader>().Select(h => h.Text));
                    Assert.DoesNotContain(DbUtils.COL_RESULT_DIR, lv.View.Columns.Cast<ColumnHeader>().Select(h => h.Name));

                    combo("m_cbModel").SelectedItem = "DbCarA";
                    Assert.True(has(okT) && !has(ngT));
                    // Index 0 is used to undo each filter before the next one is tried.
                    combo("m_cbModel").SelectedIndex = 0;
                    combo("m_cbResult").SelectedItem = "NG";
                    Assert.True(!has(okT) && has(ngT) && lv.DataSource.Rows.Cast<DataRow>().All(r => r[DbUtils.COL_RESULT].ToString() == "NG"));
                    combo("m_cbResult").SelectedIndex = 0;
                    // Yesterday's single day hides today's rows; period index 1 widens the range
                    // so both return.
                    Get<DateTimePicker>(db, "m_dtDay").Value = DateTime.Today.AddDays(-1);
                    Assert.False(has(okT));
                    combo("m_cbPeriod").SelectedIndex = 1;
                    Assert.True(has(okT) && has(ngT));

                    // With ShowImagePath on, selecting the day again reloads the list, and the
                    // result folder column now appears.
                    Global.Settings.ShowImagePath = true;
                    combo("m_cbPeriod").SelectedIndex = 0;
                    Get<DateTimePicker>(db, "m_dtDay").Value = DateTime.Today;
                    Assert.Equal("결과 폴더", lv.View.Columns[DbUtils.COL_RESULT_DIR].Text);
                    DoubleClick(lv.View, RowOf(lv, okT));
                    Assert.True(Viewer.Visible);
                    Assert.EndsWith(DirOf(okT), Viewer.Text);
                });
            }
            finally
            {
                Global.Settings.ShowImagePath = showPath;
                Global.Models.Remove(model);
                m_app.Invoke(() => Viewer.Close());
                Page("btHome");
            }
        }

        [Fact]
        public void DashboardPage_TodayWeekMonthYear_CountsAndGraphFromDashboardQueries()
        {
            var dash = m_app.Field<DashboardUI>(m_app.Main, "m_uiDashboard");
            var buttons = m_app.Field<WELDEFEN.UIControls.Button[]>(dash, "m_buttons");
            // Sums the Y values of a series' points, for comparing the graph with the labels.
            Func<string, double> sum = s => ((PointF[])Call(Get<object>(dash, s), "GetPoints")).Sum(p => p.Y);
            // Selects period button i, then checks the graph sums and the total label agree with
            // the OK and NG labels, and returns those two counts.
            Func<int, int[]> show = i => m_app.Invoke(() =>
            {
                Click(buttons[i]);
                Assert.True(buttons[i].Checked);
                int ok = Count(Get<Control>(dash, "m_lblOK")), ng = Count(Get<Control>(dash, "m_lblNG"));
                Assert.Equal(new[] { ok, ng, ok + ng }, new[] { (int)sum("m_okSeries"), (int)sum("m_ngSeries"), Count(Get<Control>(dash, "m_lblTotal")) });
                return new[] { ok, ng };
            });
            try
            {
                Page("btDashboard");
                // Counts for all four periods are taken before adding rows.
                var before = Enumerable.Range(0, 4).Select(show).ToArray();
                AddResult("DashCar", true);
                AddResult("DashCar", false);
                AddResult("DashCar", false);
                // Each period contains the new rows, so each gains exactly one OK and two NG.
                for (int i = 0; i < 4; ++i)
                    Assert.Equal(new[] { before[i][0] + 1, before[i][1] + 2 }, show(i));
            }
            finally
            {
                Page("btHome");
            }
        }

        [Fact]
        public void ResultViewer_ListsResultScreenshotAndInspectImages_CloseHides_MissingFolderBlank()
        {
            var t = AddResult("ViewCar", true);
            var viewer = Viewer;
            var files = Get<ListBox>(viewer, "m_lbFiles");
            var view = Get<WELDEFEN.UIControls.ImageView>(viewer, "m_view");
            try
            {
                m_app.Invoke(() =>
                {
                    // Opens the viewer from the record found by the row's time.
                    Global.ShowResult(DbUtils.GetRecordByDate(t.ToString("yyyy-MM-dd HH:mm:ss")));
                    Assert.True(viewer.Visible);
                    // Files are listed in this order and the first one is shown at once, 64 px
                    // wide.
                    Assert.Equal(new[] { "result.jpg", "screenshot.jpg", "Inspect/0_1.jpg" }, files.Items.Cast<string>());
                    Assert.Equal(64, view.Image.Width);
                    // Selecting the third entry shows the 32 px Inspect image.
                    files.SelectedIndex = 2;
                    Assert.Equal(32, view.Image.Width);
                    viewer.Close();
                    // Close hides the form without disposing it, so the same Global viewer can be
                    // shown again.
                    Assert.False(viewer.Visible || viewer.IsDisposed);
                    // A folder that doesn't exist leaves the list empty and no image shown.
                    viewer.ShowResult(DirOf(t) + "/missing");
                    Assert.Empty(files.Items);
                    Assert.Null(view.Image);
                });
            }
            finally
            {
                m_app.Invoke(() => viewer.Close());
            }
        }
    }
}
