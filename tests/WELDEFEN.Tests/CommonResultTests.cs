/*
 * Checks the WELDEFEN.Common result layer end to end: HTML and JSON builders, localized texts,
 * limit verdicts on registration stages, saving a result into its folder tree, and the WinForms
 * views that show counters, charts, grids, logs, point clouds and video frames. Shared helpers
 * build throwaway SQLite RESULT databases under one temporary folder, find controls by name or
 * private field, render controls to bitmaps and count pixel colours. UI tests that need a live
 * message loop run on a fresh STA thread and pump messages until a condition holds or ten seconds
 * pass.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LotusAPI;
using LotusAPI.Data;
using LotusAPI.Robotics;
using WELDEFEN.Common;
using Xunit;

namespace WELDEFEN.Tests
{
    /// <summary>WELDEFEN.Common: reports, result views, web panels, result saving.</summary>
    public class CommonResultTests
    {
        /// <summary>
        /// One folder per test run, named with a GUID so parallel or repeated runs never share
        /// files; every database, language file, result tree and frame sequence below is created
        /// inside it.
        /// </summary>
        static readonly string Tmp = Path.Combine(Path.GetTempPath(), "weldefen-common-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Yields each child, then that child's descendants, before moving to the next child, so
        /// nested controls inside panels and cards are found at any depth.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Single throws when no control or more than one control has the name, so a renamed or
        /// duplicated designer control fails the test at once.
        /// </summary>
        static T Child<T>(Control c, string name) where T : Control => (T)All(c).Single(x => x.Name == name);

        /// <summary>
        /// Reads a private instance field by reflection; a missing name makes GetField return null
        /// and the call throws, which flags a renamed field.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Renders the whole control off screen at its current size; the caller owns and disposes
        /// the bitmap.
        /// </summary>
        static Bitmap Draw(Control c)
        {
            var bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            return bmp;
        }

        /// <summary>A RESULT table (ID, DATE, MODEL, BODY_NO, SEQ_NO, RESULT) holding the given (date, result) rows.</summary>
        static DbEngine ResultDb(params (string date, string res)[] rows)
        {
            // ResultDb may be called several times per test, so each call makes a new database
            // file instead of sharing one.
            Directory.CreateDirectory(Tmp);
            string file = Path.Combine(Tmp, Guid.NewGuid().ToString("N") + ".db");
            // The connection is disposed before DbEngine opens the file, so only the engine holds
            // it afterwards.
            using (var conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE RESULT (ID INTEGER PRIMARY KEY, DATE TEXT, MODEL TEXT, BODY_NO TEXT, SEQ_NO TEXT, RESULT TEXT)", conn).ExecuteNonQuery();
                // Rows are inserted in argument order, so IDs run 1, 2, 3 and so on, BODY_NO runs
                // B0, B1 and SEQ_NO runs 0, 1; tests that check newest-first order rely on this.
                int i = 0;
                foreach (var r in rows)
                {
                    var cmd = new SQLiteCommand("INSERT INTO RESULT (DATE, MODEL, BODY_NO, SEQ_NO, RESULT) VALUES (@d, 'M1', @b, @s, @r)", conn);
                    cmd.Parameters.AddWithValue("@d", r.date);
                    cmd.Parameters.AddWithValue("@b", "B" + i);
                    cmd.Parameters.AddWithValue("@s", (i++).ToString());
                    cmd.Parameters.AddWithValue("@r", r.res);
                    cmd.ExecuteNonQuery();
                }
            }
            return new DbEngine(file);
        }

        // ---- HTML and JSON building ----

        [Fact]
        public void ResultBuilder_BuildsPageWithHeadingAndLimitColouredCells()
        {
            var wb = new WebBuilder();
            // With format F1, 1.26 prints as 1.3 and 9.04 as 9.0, which the cell assertions below
            // match.
            var rb = new ResultBuilder().SetNumberFormat("F1");
            rb.Begin(wb).Text(wb, "Gap");
            wb.Table(t =>
            {
                rb.InitTable(t).SetHeaders("Item", "Value", "Res").Begin();
                // FormatValue colours only the text of a value cell, while FormatResult fills the
                // verdict cell's background; passing true or false picks the OK or NG colour.
                t.Text("P1").Num(1.26, s => rb.FormatValue(s, true)).Text("OK", s => rb.FormatResult(s, true));
                t.Text("P2").Num(9.04, s => rb.FormatValue(s, false)).Text("NG", s => rb.FormatResult(s, false));
            });
            string html = wb.Build();

            Assert.StartsWith("<!doctype html>", html);
            Assert.Contains("<style>body{background-color:#003344;}</style>", html);
            Assert.Contains(">Gap</span>", html);
            Assert.Contains("<th style=\"border:1px solid #006677;background-color:#004455;color:#9aa;font-weight:700;font-size:14px;padding:3px;\">Value</th>", html);
            // the wrong value keeps the cell background and turns its text NG red; the verdict cell is filled
            Assert.Matches("<td style=\"[^\"]*color:#e74c3c\">9.0</td>", html);
            Assert.Matches("<td style=\"[^\"]*color:#eed\">1.3</td>", html);
            Assert.Matches("<td style=\"[^\"]*background-color:#e74c3c;[^\"]*\">NG</td>", html);
            Assert.Matches("<td style=\"[^\"]*background-color:#2ecc71;[^\"]*\">OK</td>", html);
            // Splitting on the row tag gives one more piece than there are rows, so the minus one
            // counts the header row plus the two data rows.
            Assert.Equal(3, html.Split(new[] { "<tr>" }, StringSplitOptions.None).Length - 1);   // header and two rows
        }

        [Fact]
        public void MessageBuilder_BuildsNestedJsonMessages()
        {
            // A null entry in the array of builders becomes an empty object, and a null Json array
            // becomes a JSON null, as the expected string shows.
            var msg = new MessageBuilder().Type("set_counters")
                .Set("value", m => m.Set("ok", 3).Set("ng", 1))
                .Set("rows", new Action<MessageBuilder>[] { m => m.Set("res", "OK"), null })
                .Set("names", new[] { "a", "b" })
                .Set("none", (Json[])null);
            Assert.Equal("{\"type\":\"set_counters\",\"value\":{\"ok\":3,\"ng\":1},\"rows\":[{\"res\":\"OK\"},{}],\"names\":[\"a\",\"b\"],\"none\":null}", msg.ToString());
        }

        [Fact]
        public void Resource_LocalizesMessageTexts()
        {
            string dir = Path.Combine(Tmp, "lang");
            Directory.CreateDirectory(dir);
            // Only Msg_UpdatingCounter gets a translation, so the second assertion checks that a
            // key missing from the file keeps its default English text.
            File.WriteAllText(Path.Combine(dir, "WELDEFEN.Common.MsgText.json"), "{\"Msg_UpdatingCounter\":{\"DisplayName\":\"카운터 갱신 중...\"}}");
            // Resource.Txt is static and shared by every test, so the original is saved here and
            // put back in the finally block.
            var before = Resource.Txt;
            try
            {
                // Type info is loaded from the folder first; Localize then applies the loaded
                // display names to Resource.Txt.
                TypeUtils.LoadTypeInfo(dir);
                Resource.Localize();
                Assert.Equal("카운터 갱신 중...", Resource.Txt.Msg_UpdatingCounter);
                Assert.Equal("Invalid camera setting file", Resource.Txt.Err_InvalidCameraSettingFile);
            }
            finally
            {
                Resource.Txt = before;
            }
        }

        /// <summary>
        /// Builds a stage whose pose is X given, Y -1, Z 0.5, Rx 0, Ry 0, Rz 0.2, with translation
        /// limits of -5..5 and rotation limits of -1..1; an X of 7.5 therefore breaks only the X
        /// limit.
        /// </summary>
        static RegistrationResult Stage(string name, double x, double fit, double ovl)
        {
            var r = new RegistrationResult { Name = name, Matrix = new RobotPose(x, -1, 0.5, 0, 0, 0.2).Matrix, Fitness = fit, Overlap = ovl };
            r.Limit = new ShiftLimit(-5, 5, -5, 5, -5, 5, -1, 1, -1, 1, -1, 1);
            return r;
        }

        [Fact]
        public void WebResultBuilder_TagsEachAxisAndStageAgainstItsLimits()
        {
            // The null middle entry checks that a missing stage becomes a JSON null row instead of
            // throwing.
            var stages = new[] { Stage("coarse", 1.234, 0.3, 0.9), null, Stage("fine", 7.5, 0.9, 0.9) };
            var tab = WebResultBuilder.GetResultTable("Body", stages);
            // The expected rows show the stage limits at work: fitness 0.3 is tagged ok while 0.9
            // is not, and X 7.50 fails, so the fine stage's overall ok is false while coarse
            // passes on every axis.
            Assert.Equal("{\"name\":\"Body\",\"cols\":[\"Name\",\"X\",\"Y\",\"Z\",\"Rx\",\"Ry\",\"Rz\",\"Fit\",\"Ovl\"],\"rows\":["
                + "{\"Name\":\"coarse\",\"X\":\"1.23\",\"X_ok\":true,\"Y\":\"-1.00\",\"Y_ok\":true,\"Z\":\"0.50\",\"Z_ok\":true,"
                + "\"Rx\":\"0.00\",\"Rx_ok\":true,\"Ry\":\"0.00\",\"Ry_ok\":true,\"Rz\":\"0.20\",\"Rz_ok\":true,\"Fit\":\"0.30\",\"Fit_ok\":true,\"Ovl\":\"0.90\",\"Ovl_ok\":true,\"ok\":true},"
                + "null,"
                + "{\"Name\":\"fine\",\"X\":\"7.50\",\"X_ok\":false,\"Y\":\"-1.00\",\"Y_ok\":true,\"Z\":\"0.50\",\"Z_ok\":true,"
                + "\"Rx\":\"0.00\",\"Rx_ok\":true,\"Ry\":\"0.00\",\"Ry_ok\":true,\"Rz\":\"0.20\",\"Rz_ok\":true,\"Fit\":\"0.90\",\"Fit_ok\":false,\"Ovl\":\"0.90\",\"Ovl_ok\":true,\"ok\":false}]}",
                tab.ToString(0));
            // Building the table also leaves the verdict on the stage itself, so LimitOK on the
            // fine stage reads false afterwards.
            Assert.False(stages[2].LimitOK);

            // the older builder gives the same rows inside a one-entry list
            var old = WebResuiltBuilder.GetResultTable("Body", stages);
            Assert.Equal("fine", old[0]["rows"][2]["Name"].GetString());
            Assert.False(old[0]["rows"][2]["X_ok"].GetBool(true));
            // The null stage stays a null row here too.
            Assert.True(old[0]["rows"][1].IsNull);
        }

        [Fact]
        public void ResultBuilderExtensions_AddRegistrationResultWithShiftVerdict()
        {
            var wb = new WebBuilder();
            var rb = new ResultBuilder();
            var stage = Stage("front", 7.5, 0.3, 0.9);
            // CheckLimit is called first so the stage carries its verdicts before the extension
            // writes the tables.
            stage.CheckLimit();
            wb.Begin(rb).AddResult(rb, stage);
            string html = wb.Build();

            // The stage name appears upper-cased in the page heading.
            Assert.Contains(">FRONT</span>", html);
            // fitness and overlap pass; the shift fails on X only
            Assert.Matches("<td style=\"[^\"]*background-color:#2ecc71;[^\"]*\">OK</td></tr></tbody></table>\\s*<table", html);
            Assert.Matches("<td style=\"[^\"]*color:#e74c3c\">7.50</td>", html);
            Assert.Matches("<td style=\"[^\"]*color:#eed\">-1.00</td>", html);
            // Dropping the closing body and html tags lets the pattern anchor on the end of the
            // last table, whose final row must be the NG verdict from X = 7.5.
            Assert.Matches("<td style=\"[^\"]*background-color:#e74c3c;[^\"]*\">NG</td></tr></tbody></table>\\s*$", html.Replace("</body>", "").Replace("</html>", "").TrimEnd());
        }

        [Fact]
        public void ResultRenderer_DrawsShiftTableColouredByLimits()
        {
            // Canvas comes from the Abeo.Controls library; a fixed 900 by 300 size keeps the pixel
            // counts below stable.
            using (var canvas = new Abeo.Controls.Canvas { Size = new Size(900, 300), BackColor = Color.Black })
            {
                var renderer = new ResultRenderer { Canvas = canvas, FontTable = new Font(FontFamily.GenericSansSerif, 12) };
                var limit = new ShiftLimit(-5, 5, -5, 5, -5, 5, -1, 1, -1, 1, -1, 1);
                renderer.Clear();
                // A shift of 1 on X, Y and Z lies inside the ±5 limits, so only OK cell
                // backgrounds should appear.
                renderer.AddTable("Shift", new System.Collections.Generic.List<ResultRenderer.ShiftItem>
                {
                    new ResultRenderer.ShiftItem("in", new RobotPose(1, 1, 1, 0, 0, 0).Matrix, limit),
                });
                using (var bmp = Draw(canvas))
                {
                    Assert.True(Count(bmp, renderer.ColorCellBackOK) > 50);
                    Assert.Equal(0, Count(bmp, renderer.ColorCellBackNG));
                    // More than 50 pixels allows for antialiasing; zero NG pixels means no cell
                    // was judged out of limit.
                    Assert.True(Count(bmp, Color.Magenta) > 50);   // the table's refresh outline
                }
                // A second AddTable under the same title with X = 9 breaks the ±5 limit, and the
                // next drawing must show NG cell backgrounds.
                renderer.AddTable("Shift", new System.Collections.Generic.List<ResultRenderer.ShiftItem>
                {
                    new ResultRenderer.ShiftItem("out", new RobotPose(9, 1, 1, 0, 0, 0).Matrix, limit),
                });
                using (var bmp = Draw(canvas)) Assert.True(Count(bmp, renderer.ColorCellBackNG) > 50);
            }
        }

        // ---- Web panels ----

        [Fact]
        public void WebPanels_ResultTableJsonAndPagesAskedFor()
        {
            // The rear stage is null, so its row carries dashes and empty tags while front is
            // judged against its limits.
            var table = WebUtils.GetResultTable("Registration", new (string, RegistrationResult)[] { ("front", Stage("front", 7.5, 0.3, 0.9)), ("rear", null) });
            // This panel prints pose values with one decimal and fitness and overlap with two; the
            // front name is tagged ng because its X of 7.5 fails while fitness and overlap pass.
            Assert.Equal("{\"title\":\"Registration\",\"cols\":[\"name\",\"fit\",\"ovl\",\"x\",\"y\",\"z\",\"rx\",\"ry\",\"rz\"],\"rows\":[{"
                + "\"name\":{\"value\":\"front\",\"tag\":\"ng\"},\"fit\":{\"value\":\"0.30\",\"tag\":\"ok\"},\"ovl\":{\"value\":\"0.90\",\"tag\":\"ok\"},"
                + "\"x\":{\"value\":\"7.5\",\"tag\":\"ng\"},\"y\":{\"value\":\"-1.0\",\"tag\":\"ok\"},\"z\":{\"value\":\"0.5\",\"tag\":\"ok\"},"
                + "\"rx\":{\"value\":\"0.0\",\"tag\":\"ok\"},\"ry\":{\"value\":\"0.0\",\"tag\":\"ok\"},\"rz\":{\"value\":\"0.2\",\"tag\":\"ok\"}},"
                + "{\"name\":{\"value\":\"rear\",\"tag\":\"\"},\"fit\":{\"value\":\"-\",\"tag\":\"\"},\"ovl\":{\"value\":\"-\",\"tag\":\"\"},"
                + "\"x\":{\"value\":\"-\",\"tag\":\"\"},\"y\":{\"value\":\"-\",\"tag\":\"\"},\"z\":{\"value\":\"-\",\"tag\":\"\"},"
                + "\"rx\":{\"value\":\"-\",\"tag\":\"\"},\"ry\":{\"value\":\"-\",\"tag\":\"\"},\"rz\":{\"value\":\"-\",\"tag\":\"\"}}]}",
                table.ToString(0));
            // ResultRow takes a (name, value, passed) tuple and returns a one-key object whose tag
            // is ok for true.
            Assert.Equal("{\"L\":{\"value\":\"1.2\",\"tag\":\"ok\"}}", WebUtils.ResultRow(("L", "1.2", true)).ToString(0));

            var batches = new System.Collections.Generic.List<string>();
            // Log events arrive on another thread, so the handler takes a lock on the list and the
            // test waits up to five seconds for the first batch.
            using (var web = new WebLogger(20))
            {
                web.LogEvent += logs => { lock (batches) batches.AddRange(logs.Select(l => l.level + " " + l.message)); };
                web.Log(LogLevel.Warn, DateTime.Now, "pin stuck");
                Assert.True(System.Threading.SpinWait.SpinUntil(() => { lock (batches) return batches.Count > 0; }, 5000));
                // Each logged entry is turned into "level message", so the warning reads as "Warn
                // pin stuck".
                Assert.Equal("Warn pin stuck", batches[0]);
            }

            var page = new WebBuilder();
            page.AddText("NG", s => s.Fg("#e74c3c"));
            using (var dock = new WELDEFEN.Common.WorkCell.DockContentWebView2())
            using (var card = new ViewCardWebView2())
            {
                // The dock content's first control is its WebView2; the card's view is found by
                // its name webview.
                var view = (Microsoft.Web.WebView2.WinForms.WebView2)dock.Controls[0];
                var cardView = Child<Microsoft.Web.WebView2.WinForms.WebView2>(card, "webview");
                int tried = 0;
                view.CoreWebView2InitializationCompleted += (s, e) => tried++;
                cardView.CoreWebView2InitializationCompleted += (s, e) => tried++;
                dock.Navigate(page);
                card.Navigate(page);
                // Navigate leaves both views on about:blank, which the test expects where the
                // browser runtime cannot start.
                Assert.Equal(new Uri("about:blank"), view.Source);
                Assert.Equal(new Uri("about:blank"), cardView.Source);
                // the browser cannot start here: let both attempts end before the views go
                var end = DateTime.Now.AddSeconds(10);
                // Messages are pumped until both initialization events fire or ten seconds pass,
                // so no start attempt is still running when the views are disposed.
                while (tried < 2 && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }

                // both panels sit in shown windows and paint there without an exception
                var errors = new System.Collections.Generic.List<Exception>();
                // Errors raised while painting are routed to Application.ThreadException on the UI
                // thread, so they are collected here instead of failing silently.
                System.Threading.ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
                Application.ThreadException += onError;
                var form = new Form();
                try
                {
                    form.Controls.Add(card);
                    form.Show();
                    dock.Show();
                    // Refresh forces a synchronous paint of each window and view; DoEvents then
                    // drains any messages left.
                    foreach (Control c in new Control[] { form, dock, card, cardView, view }) c.Refresh();
                    Application.DoEvents();
                }
                finally
                {
                    Application.ThreadException -= onError;
                    form.Dispose();
                }
                Assert.Empty(errors);
            }
        }

        // ---- Result saving ----

        class BodyModel : ModelConfigBase
        {
            /// <summary>
            /// ResultBase needs a concrete model; Init does nothing because the test sets Name
            /// directly.
            /// </summary>
            public override void Init()
            {
            }
        }

        class BodyResult : ResultBase
        {
            public BodyResult(ModelConfigBase model, string dir) : base(model, dir)
            {
            }

            /// <summary>
            /// SaveDB is left empty so Save writes only files and touches no database.
            /// </summary>
            public override void SaveDB()
            {
            }
        }

        [Fact]
        public void ResultBase_SavesIntoOkNgDateModelFolders_AndCycleContextTimesTheCycle()
        {
            string root = Path.Combine(Tmp, "results");
            var model = new BodyModel { Name = "SEDAN" };
            // OK = false sends the output under NG, and the body number ab-12 turns up as AB12 in
            // the folder and file names.
            var result = new BodyResult(model, root) { BodyNo = "ab-12", SeqNo = "7", OK = false, Date = new DateTime(2026, 12, 13, 8, 30, 5) };
            result.ScreenShot = new Bitmap(4, 4);
            var cloud = new LotusAPI.MV.Pointcloud(new[] { new LotusAPI.Math.Point3f(0, 0, 1), new LotusAPI.Math.Point3f(1, 0, 1) });
            result.Clouds["front"] = cloud;
            result.RegResults["front"] = Stage("front", 1, 0.3, 0.9);
            // Setting Scene on the registration result makes Save write a front_scene.ply next to
            // the cloud files.
            result.RegResults["front"].Scene = cloud;

            var ctx = new CycleContext_<BodyModel, BodyResult>();
            // GetResult throws before Init has given the context a result.
            Assert.Throws<Exception>(() => ctx.GetResult());
            ctx.Init(result);
            ctx.Start();
            // Waiting at least 50 ms gives a measurable cycle; the range below allows 0.04 s for
            // timer rounding and up to 5 s for a slow machine.
            System.Threading.SpinWait.SpinUntil(() => ctx.CycleTimer.ElapsedMilliseconds >= 50);
            Assert.True(ctx.ShouldSave);
            ctx.End();
            Assert.InRange(ctx.CycleTimeSec, 0.04, 5);
            // A second End without a new Start throws.
            Assert.Throws<Exception>(() => ctx.End());
            Assert.Same(model, ctx.GetModel());

            ctx.GetResult().Save();
            // The folder path is verdict, then the date as yyyyMMdd, then the model, then date and
            // time, sequence number and cleaned body number, all taken from the result's fields.
            string dir = root + "/NG/20261213/SEDAN/20261213_083005_7_AB12";
            Assert.True(File.Exists(dir + "/SEDAN_20261213_083005_7_AB12.jpg"));
            // The screenshot is also copied into a flat TOTAL_NG folder per date, so all NG
            // screenshots of a day sit together.
            Assert.True(File.Exists(root + "/TOTAL_NG/20261213/SEDAN_20261213_083005_7_AB12.jpg"));
            Assert.True(File.Exists(dir + "/front_wc.ply"));
            Assert.True(File.Exists(dir + "/front.jpg"));
            Assert.True(File.Exists(dir + "/front_scene.ply"));
            // result.cbor is read back through Json.ReadFromFile, which shows body number and
            // registration fitness round-trip.
            var saved = Json.ReadFromFile(dir + "/result.cbor");
            Assert.Equal("ab-12", saved["BodyNo"].GetString());
            Assert.Equal(0.3, saved["RegResults"]["front"]["Fitness"].GetDouble());

            // Reset clears ShouldSave, so a cycle that was not started again is not saved.
            ctx.Reset();
            Assert.False(ctx.ShouldSave);
        }

        // ---- Result controls ----

        [Fact]
        public void ResultCounterView_CountsResultsSinceResetWithPercentages()
        {
            // The day of the latest 06:00 reset: yesterday until 06:00 has come.
            string day = DateTime.Now.AddHours(-6).ToString("yyyy-MM-dd");
            // With a 06:00 reset, the 05:59 row falls before the window and is not counted,
            // leaving 3 OK and 1 NG: 75% and 25% of 4.
            var db = ResultDb((day + " 05:59:00", "OK"), (day + " 06:00:00", "OK"), (day + " 07:00:00", "OK"),
                (day + " 08:00:00", "OK"), (day + " 09:00:00", "NG"));
            using (var view = new ResultCounterView())
            {
                view.UpdateCounters(new CommonQuery(db), "06:00");
                Assert.Equal(new[] { "3", "1", "4" }, new[] { "lbl_OKCnt", "lbl_NGCnt", "lbl_TotalCnt" }.Select(n => Child<Label>(view, n).Text));
                Assert.Equal("OK [75.000%]", Child<Label>(view, "lbl_OK").Text);
                Assert.Equal("NG [25.000%]", Child<Label>(view, "lbl_NG").Text);

                // With zero OK and zero NG the view shows OK as 100% instead of dividing by zero.
                view.UpdateCounters(0, 0);
                Assert.Equal("OK [100%]", Child<Label>(view, "lbl_OK").Text);
            }
        }

        [Fact]
        public void BiStackCounterChart_DrawsStackedOkNgBars()
        {
            // A 4 px margin on each side leaves 292 px, split into two 146 px slots for the two
            // items.
            using (var chart = new BiStackCounterChart { Size = new Size(300, 300), Margin = new Padding(4), ColumnWidth = 40 })
            {
                // Item A has 3 OK and 1 NG, a total of 4, the largest total; B has 0 OK and 2 NG.
                chart.AddItem("A", 3, 1);
                chart.AddItem("B", 0, 2);
                using (var bmp = Draw(chart))
                {
                    // The baseline sits one font height plus the 4 px margin above the bottom; the
                    // bar height subtracts five font heights, 8 px of margins and the title font
                    // height.
                    int yAxis = chart.Height - chart.Font.Height - 4;
                    int height = chart.Height - 5 * chart.Font.Height - 8 - chart.TitleFont.Height;
                    // slot width 146: column A centred at 4 + 73, B at 150 + 73; the largest total (4) fills the bar height
                    Func<int, int, int> at = (x, y) => bmp.GetPixel(x, y).ToArgb();
                    // The NG part (Alizarin) is drawn at the bottom: for A it fills 1 of 4 units,
                    // a quarter of the height, and the OK part (Emerald) fills up to the top of
                    // the bar.
                    Assert.Equal(NiceColorArgb("Alizarin"), at(77, yAxis - 2));
                    Assert.Equal(NiceColorArgb("Alizarin"), at(77, yAxis - height / 4 + 2));
                    Assert.Equal(NiceColorArgb("Emerald"), at(77, yAxis - height / 4 - 2));
                    Assert.Equal(NiceColorArgb("Emerald"), at(77, yAxis - height + 2));
                    Assert.NotEqual(NiceColorArgb("Emerald"), at(77, yAxis - height - 2));
                    // B's 2 NG of the largest total 4 fill half the bar height, and nothing of
                    // that colour is drawn above.
                    Assert.Equal(NiceColorArgb("Alizarin"), at(223, yAxis - height / 2 + 2));
                    Assert.NotEqual(NiceColorArgb("Alizarin"), at(223, yAxis - height / 2 - 2));
                }
            }
        }

        /// <summary>
        /// Looks up a public static colour field by name on NiceColor so the test compares against
        /// the exact palette value.
        /// </summary>
        static int NiceColorArgb(string name) => ((Color)typeof(Abeo.Controls.NiceColor).GetField(name).GetValue(null)).ToArgb();

        [Fact]
        public void CycleInfoView_DrawsLabelColumnAndValues()
        {
            // Items lists one row per line; "MODEL|Model" names a key with a shown label, and BODY
            // shows its key as the label.
            using (var view = new CycleInfoView { Size = new Size(200, 60), Items = "MODEL|Model\nBODY" })
            {
                view.SetValue("BODY", "1234");
                // NONE matches no item; the call must not throw and nothing is drawn for it.
                view.SetValue("NONE", "x");
                using (var bmp = Draw(view))
                {
                    // two rows of 30 px; the label column is as wide as the longest name plus 6 px
                    Assert.Equal(SolarizedArgb("Base1"), bmp.GetPixel(2, 15).ToArgb());
                    Assert.Equal(SolarizedArgb("Base01"), bmp.GetPixel(150, 30).ToArgb());
                    // Value text colour appears only in the second row, where BODY has a value;
                    // the first row has no value set and shows none.
                    Assert.Contains(Enumerable.Range(100, 100).SelectMany(x => Enumerable.Range(31, 28).Select(y => bmp.GetPixel(x, y).ToArgb())),
                        c => c == SolarizedArgb("Base03"));
                    Assert.DoesNotContain(Enumerable.Range(100, 100).SelectMany(x => Enumerable.Range(1, 28).Select(y => bmp.GetPixel(x, y).ToArgb())),
                        c => c == SolarizedArgb("Base03"));
                }
            }
        }

        /// <summary>
        /// Same lookup as NiceColorArgb, on SolarizedColor.
        /// </summary>
        static int SolarizedArgb(string name) => ((Color)typeof(Abeo.Controls.SolarizedColor).GetField(name).GetValue(null)).ToArgb();

        [Fact]
        public void ShiftOffsetResultViewCard_ColoursShiftAgainstLimitAndShowsVerdict()
        {
            using (var card = new ShiftOffsetResultViewCard())
            {
                var limit = new ShiftLimit(-5, 5, -5, 5, -5, 5, -1, 1, -1, 1, -1, 1);
                // X 12 and Rz 3 break the ±5 and ±1 limits; the other axes stay inside, so only
                // those two cells get the NG colour.
                card.SetShift(new RobotPose(12, 1, 0, 0, 0, 3).Matrix, limit);
                card.SetFitness(0.2, true);
                card.SetOffset(new ShiftOffset { DZ = 2.5 });
                card.SetResult(false);

                Func<string, Label> cell = n => Child<Label>(card, n);
                Color ng = card.ShiftOffset.ItemColor_NG, ok = card.ShiftOffset.ItemColor_OK;
                // Shift values are printed with three decimals.
                Assert.Equal(new[] { "12.000", "1.000", "0.000", "0.000", "0.000", "3.000" },
                    new[] { "X", "Y", "Z", "Rx", "Ry", "Rz" }.Select(a => cell("shift" + a).Text));
                Assert.Equal(new[] { ng, ok, ok, ok, ok, ng }, new[] { "X", "Y", "Z", "Rx", "Ry", "Rz" }.Select(a => cell("shift" + a).BackColor));
                Assert.Equal("2.500", cell("offsetZ").Text);
                Assert.Equal(ok, cell("fit").BackColor);
                Assert.Equal("NG", card.ResultLabel.Text);
                Assert.Equal(card.ColorNG, card.ResultLabel.BackColor);

                // Reset sets the verdict and the shift cells back to "--".
                card.Reset();
                Assert.Equal("--", card.ResultLabel.Text);
                Assert.Equal("--", cell("shiftX").Text);
            }
        }

        /// <summary>Runs a test body on a fresh UI thread: an earlier test may have ended the message loop of the test thread.</summary>
        static void OnUiThread(Action body)
        {
            // An exception thrown on the worker thread is captured with its stack trace and
            // rethrown on the test thread after Join, so xUnit reports it as the test's failure.
            System.Runtime.ExceptionServices.ExceptionDispatchInfo error = null;
            var t = new System.Threading.Thread(() =>
            {
                try { body(); }
                catch (Exception e) { error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e); }
            });
            // WinForms controls and their message loop need a single-threaded apartment.
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            t.Join();
            error?.Throw();
        }

        static void Pump(Func<bool> cond)
        {
            // Pumps messages for up to ten seconds so posted updates and BeginInvoke calls run,
            // then fails if the condition still does not hold.
            var end = DateTime.Now.AddSeconds(10);
            while (!cond() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(cond());
        }

        [Fact]
        public void ResultSignalLogView_ShowsCountersRecentResultsLogAndPins()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // The row dated 2000-01-01 is outside today's window, so counters should see 2 OK and
            // 1 NG among today's 3 rows.
            var db = ResultDb(("2000-01-01 10:00:00", "OK"), (today + " 10:00:00", "OK"), (today + " 10:01:00", "NG"), (today + " 10:02:00", "OK"));
            OnUiThread(() =>
            {
                using (var form = new Form { Size = new Size(1200, 400) })
                {
                    var view = new ResultSignalLogView();
                    form.Controls.Add(view);
                    form.Show();
                    // Any RESULT cell equal to NG is painted red with white text.
                    view.SetResultColorMap(new System.Collections.Generic.List<ColorMap> { new ColorMap { ColumnName = "RESULT", Value = "NG", BackColor = Color.Red, ForeColor = Color.White } });
                    var pins = new LotusAPI.HW.PinMap();
                    pins.Pins.Add(new LotusAPI.HW.PinInfo(LotusAPI.HW.PinFunc.INPUT, 0, "START"));
                    pins.Pins.Add(new LotusAPI.HW.PinInfo(LotusAPI.HW.PinFunc.OUTPUT, 0, "OK"));
                    view.SetPinMap(pins);
                    view.SetPinColorMap(new System.Collections.Generic.Dictionary<string, Color> { { "OK", Color.Blue } });
                    view.InitLogView();

                    // The last argument limits the grid to the 2 newest rows, which must be IDs 4
                    // and 3; the grid fills asynchronously, hence the pump.
                    view.UpdateDataViewAsync(db, new[] { "ID", "MODEL", "RESULT" }, 2).Wait();
                    var dgv = Field<DataGridView>(view, "dgv");
                    Pump(() => dgv.RowCount == 2);
                    var counter = Field<ResultCounterView>(view, "counter");
                    Assert.Equal(new[] { "2", "1", "3" }, new[] { "lbl_OKCnt", "lbl_NGCnt", "lbl_TotalCnt" }.Select(n => Field<Label>(counter, n).Text));
                    Assert.Equal(new[] { "4", "3" }, new[] { 0, 1 }.Select(r => dgv.Rows[r].Cells["ID"].Value.ToString()));

                    // InitLogView hooks the view into the logger, so these messages reach the log
                    // list box.
                    Logger.Info("shown in the log view");
                    Logger.Error("shown too");
                    var log = Field<ListBox>(view, "logview");
                    Pump(() => log.Items.Count > 0);
                    Application.DoEvents();
                    Assert.Contains(log.Items.Cast<object>(), x => x.ToString().EndsWith("shown in the log view"));
                    Pump(() => log.Items.Cast<object>().Any(x => x.ToString().EndsWith("shown too")));

                    // Grid row 1 is ID 3, the NG row, so its RESULT cell must be red while the
                    // pixels just above it, in the OK row, must not.
                    var cell = dgv.GetCellDisplayRectangle(dgv.Columns["RESULT"].Index, 1, false);
                    using (var bmp = Draw(dgv))
                    {
                        Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(cell.X + 3, cell.Y + 3).ToArgb());
                        Assert.NotEqual(Color.Red.ToArgb(), bmp.GetPixel(cell.X + 3, cell.Y - 3).ToArgb());
                    }
                    // The output pin named OK is mapped to blue and drawn toward the right edge;
                    // the input pin START on the left has no colour mapping.
                    var io = Field<Control>(view, "ioview");
                    using (var bmp = Draw(io))
                    {
                        Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(io.Width - 4, io.Font.Height + 10).ToArgb());
                        Assert.NotEqual(Color.Blue.ToArgb(), bmp.GetPixel(4, io.Font.Height + 10).ToArgb());
                    }

                    // Before today's reset hour the counts run from yesterday's.
                    string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                    // A reset hour of 23 counts from yesterday 23:00 until 23:00 today has passed,
                    // so the 23:30 NG row from yesterday counts as 1 before then and 0 after.
                    view.UpdateDataViewAsync(ResultDb((yesterday + " 23:30:00", "NG")), new[] { "ID", "MODEL", "RESULT" }, 2, 23).Wait();
                    Pump(() => Field<Label>(counter, "lbl_TotalCnt").Text == (DateTime.Now.Hour < 23 ? "1" : "0"));
                }
            });
        }

        [Fact]
        public void ResultPinmapLogView_ShowsLastRecordsCountersPinsAndEveryLogLevel()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            var db = ResultDb(("2000-01-01 10:00:00", "NG"), (today + " 10:00:00", "OK"), (today + " 10:01:00", "NG"), (today + " 10:02:00", "OK"));
            OnUiThread(() =>
            {
                using (var form = new Form { Size = new Size(1400, 400) })
                {
                    var view = new ResultPinmapLogView();
                    form.Controls.Add(view);
                    form.Show();
                    // With a 00:00 reset the counters cover only today's three rows, while the
                    // grid lists every record, newest first.
                    view.UpdateDataView(new CommonQuery(db), "00:00");
                    Assert.Equal(new[] { "ID", "DATE", "MODEL", "BODY_NO", "SEQ_NO", "RESULT" }, view.DataGrid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                    Assert.Equal(new[] { "4", "3", "2", "1" }, view.DataGrid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ID"].Value.ToString()));
                    Assert.Equal(new[] { "2", "1", "3" }, new[] { "lbl_OKCnt", "lbl_NGCnt", "lbl_TotalCnt" }.Select(n => Child<Label>(view.Counter, n).Text));

                    var pins = new LotusAPI.HW.PinMap();
                    pins.Pins.Add(new LotusAPI.HW.PinInfo(LotusAPI.HW.PinFunc.OUTPUT, 3, "NG"));
                    // No pin map is set until SetPinMap, and the getter then returns the same
                    // instance.
                    Assert.Null(view.GetPinMap());
                    view.SetPinMap(pins);
                    Assert.Same(pins, view.GetPinMap());

                    view.InitLogView();
                    Logger.Error("pin map view error");
                    Pump(() => view.LogView.Items.Cast<object>().Any(x => x.ToString().EndsWith("pin map view error")));
                }
            });
        }

        /// <summary>
        /// Counts every pixel whose ARGB equals the colour exactly, so antialiased edges are not
        /// counted.
        /// </summary>
        static int Count(Bitmap bmp, Color c) => Enumerable.Range(0, bmp.Width).Sum(x => Enumerable.Range(0, bmp.Height).Count(y => bmp.GetPixel(x, y).ToArgb() == c.ToArgb()));

        [Fact]
        public void ViewCards_ShowImagesCloudsGraphsAndScenes()
        {
            using (var form = new Form { Size = new Size(1400, 500) })
            {
                var image = new ImageViewCard { Dock = DockStyle.Left, Width = 300 };
                var cloud = new ViewCard3DSimple { Dock = DockStyle.Left, Width = 300 };
                var lz = new ViewCardLZ { Dock = DockStyle.Left, Width = 400 };
                var scene = new ViewCardSceneViewer { Dock = DockStyle.Left, Width = 300 };
                form.Controls.AddRange(new Control[] { image, cloud, lz, scene });
                form.Show();

                using (var bmp = new Bitmap(40, 30))
                {
                    using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Lime);
                    image.SetImage(LotusAPI.MV.Image.FromBitmap(bmp));
                }
                // The image card keeps the bitmap in its PictureBox named iv; the centre pixel of
                // the 40 by 30 image must still be lime.
                Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)Child<PictureBox>(image, "iv").Image).GetPixel(20, 15).ToArgb());

                cloud.Init("card");
                // Fifty points run diagonally with Y repeating every 7; the range 40 to 50 allows
                // for points that land on the same pixel.
                cloud.GetPCV().Add(new LotusAPI.MV.Pointcloud(Enumerable.Range(0, 50).Select(i => new LotusAPI.Math.Point3f(i, i % 7, 0)).ToArray()), Color.Red);
                // The added yellow point must cover several pixels, so it is drawn larger than a
                // single pixel.
                cloud.GetPCV().AddPoint(new LotusAPI.Math.Point3f(25, 3, 0), Color.Yellow);
                var pcv = Child<Control>(cloud, "pcv");
                using (var bmp = Draw(pcv))
                {
                    Assert.InRange(Count(bmp, Color.Red), 40, 50);
                    Assert.True(Count(bmp, Color.Yellow) > 4);
                }
                // Reset removes the clouds, so the next drawing has no red pixels.
                cloud.Reset();
                using (var bmp = Draw(pcv)) Assert.Equal(0, Count(bmp, Color.Red));

                Assert.Equal("X-Axis", lz.Graph.Xaxis.Text);
                lz.Graph.Series.Add(new LotusAPI.Controls.Graph.Series { Name = "height", Color = Color.Red, LineWidth = 3 });
                lz.Graph.Series[0].Add(-0.5, -0.5);
                lz.Graph.Series[0].Add(0.5, 0.5);
                using (var bmp = Draw(lz.Graph)) Assert.True(Count(bmp, Color.Red) > 20);

                scene.Render();   // no viewer before Init: nothing happens
                scene.Init("scene");
                // Init gives the viewer the key passed in; Render then runs on a live viewer.
                Assert.Equal("scene", scene.GetViewer().Key);
                scene.Render();
            }
        }

        [Fact]
        public void VideoViewer_OpensFrameSequenceAndSeeksThroughErrorIndicator()
        {
            string dir = Path.Combine(Tmp, "video");
            Directory.CreateDirectory(dir);
            for (int i = 0; i < 11; i++)
            {
                using (var bmp = new Bitmap(8, 8))
                using (var g = Graphics.FromImage(bmp))
                {
                    // Frame i has a red level of i times 20, so each frame can be told apart by
                    // one pixel.
                    g.Clear(Color.FromArgb(i * 20, 0, 0));
                    bmp.Save(Path.Combine(dir, $"f_{i:000}.png"));
                }
            }
            using (var form = new Form { Size = new Size(700, 500) })
            {
                var viewer = new VideoViewer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                // The printf-style %03d pattern matches f_000.png to f_010.png.
                viewer.OpenVideo(Path.Combine(dir, "f_%03d.png"));
                Assert.Equal(11, viewer.FrameCount);
                // At 25 fps each frame lasts 40 ms, so 11 frames give 440 ms.
                Assert.Equal(440, viewer.TotalTimeMs, 6);   // 11 frames at 25 fps
                Assert.Equal("0/11", Child<Label>(viewer, "lbl_FramePos").Text);

                var bar = Child<ErrorIndicator>(viewer, "errIndicator");
                // An NG interval from 0.4 to 0.6 of the bar is drawn in Alizarin along the bottom
                // of the indicator.
                bar.Intervals.Add(new ErrorIndicator.Interval(ErrorIndicator.Interval.IntervalType.NG, 0.4f, 0.6f));
                // OnMouseClick is protected, so it is invoked by reflection to click the middle of
                // the bar.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, bar.Width / 2, 5, 0) });
                // A click at 0.5 lands on frame 5 of 11; 5 frames of 40 ms give 200 ms, and frame
                // 5 has red level 100.
                Assert.Equal("5/11", Child<Label>(viewer, "lbl_FramePos").Text);
                Assert.Equal("00:00:00.200", Child<Label>(viewer, "lbl_Time").Text);
                var shown = (Bitmap)Child<PictureBox>(viewer, "iv").Image;
                Assert.Equal(100, shown.GetPixel(4, 4).R);
                using (var bmp = Draw(bar))
                {
                    int y = bar.Height - 3;
                    Assert.Equal(NiceColorArgb("Alizarin"), bmp.GetPixel(bar.Width / 2 + 10, y).ToArgb());
                    Assert.NotEqual(NiceColorArgb("Alizarin"), bmp.GetPixel(bar.Width / 5, y).ToArgb());
                }

                // A frame that can't be read stops playback after one error.
                File.WriteAllText(Path.Combine(dir, "f_006.png"), "not an image");
                typeof(VideoViewer).GetMethod("bt_Play_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewer, new object[] { null, EventArgs.Empty });
                // User.Answer prepares to answer the error dialog, so the tick does not block on a
                // modal box; waiting on it confirms the dialog appeared.
                var err = User.Answer("DialogUtilsMessage");
                typeof(VideoViewer).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewer, new object[] { null, EventArgs.Empty });
                err.Wait();
                // After the failed read the playback timer is disabled, so playback stops instead
                // of raising the error again on every tick.
                Assert.False(Field<Timer>(viewer, "tmr").Enabled);

                // A position of 1.0 seeks to the last frame, index 10 of 11.
                viewer.SetPosition(1.0);
                Assert.Equal("10/11", Child<Label>(viewer, "lbl_FramePos").Text);
            }
        }
    }
}
