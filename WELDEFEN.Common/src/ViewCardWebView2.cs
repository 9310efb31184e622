/*
 * A WinForms card that pairs a title label with a WebView2 browser, hosts a local web page in it
 * and exchanges JSON messages with that page. When the control loads, the browser core is started.
 * Once it is ready, the SourceDir folder is mapped to the virtual host "app" and the browser
 * navigates to IndexFilePath; when that page's DOM first loads, the log forwarder is attached.
 * Messages from the page arrive as {type, value} and are raised through MsgReceivedEvent, while
 * the Set* helpers build typed messages and post them through SendMessage. WebLogger queues log
 * entries and hands them out in timed batches, and WebUtils builds result tables that check
 * registration poses against their limits.
 */
using Abeo.Controls;
using Abeo.Controls.Design;
using LotusAPI;
using LotusAPI.Data;
using LotusAPI.HW;
using LotusAPI.Math;
using LotusAPI.Robotics;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public class ViewCardWebView2 : UserControl
    {
        /// <summary>
        /// Handler for page messages: type is the message's "type" string and data is its "value"
        /// node, passed as-is for the subscriber to read with the Json accessors.
        /// </summary>
        public delegate void MsgReceivedEventHandler(object sender, string type, Json data);

        private FlatLabel lbl;
        private Microsoft.Web.WebView2.WinForms.WebView2 webview;
        private IContainer components = null;

        public ViewCardWebView2()
        {
            InitializeComponent();
            // The browser control cannot paint under Mono (no user32): it stays hidden there.
            if (Type.GetType("Mono.Runtime") != null) webview.Visible = false;

            // SourceDir and IndexFilePath are read when initialization completes, so they must be
            // set before then. SetupVirtualHost logs its own errors, and this catch drops anything
            // else.
            webview.CoreWebView2InitializationCompleted += (s, ev) => { try { SetupVirtualHost(SourceDir); } catch { } };
            // The Load handler starts the browser core and subscribes to page messages.
            Load += ViewCardWebView2_Load;
        }

        [Category("WELDEFEN"), Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
        public Color LabelForeColor { get => lbl.ForeColor; set => lbl.ForeColor = value; }
        [Category("WELDEFEN"), Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
        public override Color BackColor { get => base.BackColor; set => base.BackColor = value; }
        [Category("WELDEFEN"), Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
        public override Color ForeColor { get => base.ForeColor; set => base.ForeColor = value; }
        [Category("WELDEFEN")]
        public string Label { get => lbl.Text; set => lbl.Text = value; }
        [Category("WELDEFEN")]
        public Font LabelFont { get => lbl.Font; set { lbl.Font = value; lbl.Height = lbl.Font.Height; } }
        [Category("WELDEFEN")]
        public bool LabelVisible { get => _labelVisible; set => _labelVisible = lbl.Visible = value; }
        [Category("WELDEFEN")]
        public event EventHandler TitleDoubleClickEvent = null;
        private bool _labelVisible = true;
        [Category("WELDEFEN")]
        public string SourceDir { get; set; } = "web";
        [Category("WELDEFEN")]
        public string IndexFilePath { get; set; } = "src/dashboard/index.html";
        /// <summary>
        /// JSON형태로 WebBrowser와 문자열 통신. 
        /// 1. type은 문자열 형태로 전달함.
        /// 2. value는 Json 형태로 전달되며 Json.String(), Json.Int(),... 등을 사용해서 어떤 타입으로 전달받을지 지정함.
        /// 3. { "type":"iomap", "value":{ "names": [], "modes": [], "values": [] } }
        /// </summary>
        public event MsgReceivedEventHandler MsgReceivedEvent = null;

        /// <summary>
        /// Holds the WebLogger made by InitLogger; _logger_connected turns true once its batches
        /// are wired to the page.
        /// </summary>
        private object _logger = null;
        private bool _logger_connected = false;
        /// <summary>
        /// Creates and registers one WebLogger with the global Logger. Repeat calls, and calls in
        /// the designer, do nothing. Entries are only buffered until ConnectLogger runs on the
        /// first page load, so this must be called before that load for the page to get logs.
        /// </summary>
        public void InitLogger()
        {
            if (DesignMode) return;
            if (_logger_connected) return;
            if (_logger != null) return;

            WebLogger wl = new WebLogger();
            _logger = wl;
            LotusAPI.Logger.Add(wl);
        }
        /// <summary>
        /// Hooks the WebLogger batch event once. It returns early if InitLogger has not run, and
        /// pageloaded then unsubscribes, so in that case no later page load connects it.
        /// </summary>
        private void ConnectLogger()
        {
            if (DesignMode) return;
            if (_logger_connected) return;
            WebLogger wl = _logger as WebLogger;
            if (wl == null) return;

            // Each batch becomes two messages: "log", whose value is an array of {l, t, m}
            // objects, then "log_count" with the batch size. For example, three queued entries
            // give array items 0..2 and a log_count of 3. The handler runs on the timer thread,
            // and SendMessage moves the posting onto the UI thread.
            wl.LogEvent += async (logs) =>
            {
                try
                {
                    MessageBuilder mb = new MessageBuilder();
                    mb.Type("log");
                    var arr = new Json();
                    for (int i = 0; i < logs.Count; i++)
                    {
                        var (level, date, message) = logs[i];
                        var log = new MessageBuilder();
                        log.Set("l", level.ToString());
                        // Millisecond precision keeps entries from the same second in order on the
                        // page.
                        log.Set("t", date.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                        log.Set("m", message);
                        arr[i] = log.ToJson();
                    }
                    mb.Set("value", arr);
                    await SendMessage(mb.ToJson());
                    //
                    // Log Message Count display
                    //
                    await SendMessage(new MessageBuilder().Type("log_count").Set("value", logs.Count).ToJson());
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            };
            _logger_connected = true;
        }

        #region JS와 Json 메시지 통신

        private async void ViewCardWebView2_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // Page messages are only subscribed after the core exists, so nothing is handled
                // before initialization finishes.
                await webview.EnsureCoreWebView2Async();
                webview.WebMessageReceived += async (s, ev) =>
                {
                    try
                    {
                        // The page must post a JSON object with a string "type"; parse or lookup
                        // failures land in the catch and are logged.
                        Json msg = Json.FromString(ev.WebMessageAsJson);
                        string type = msg["type"].GetString();
                        // Messages with an empty type are dropped.
                        if (type == "") return;
                        // This type is handled here by opening the browser's developer tools and
                        // is never forwarded to subscribers.
                        if (type == "open_dev_tool")
                        {
                            webview.CoreWebView2.OpenDevToolsWindow();
                            return;
                        }

                        // BeginInvoke queues the event on the control's thread and returns at
                        // once, so subscribers run after this handler has finished.
                        BeginInvoke(new Action(() =>
                        {
                            MsgReceivedEvent?.Invoke(this, type, msg["value"]);
                        }));
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex.Message);
                    }
                };
            }
        }
        /// <summary>
        /// Web 화면과 메시지 교환.
        /// </summary>
        public Task SendMessage(Json msg)
        {
            // Off the UI thread, the post is queued with BeginInvoke. Either way the returned Task
            // is already complete, so awaiting it does not wait for delivery. Messages sent before
            // CoreWebView2 exists are not posted.
            Action a = new Action(() =>
            {
                if (webview.CoreWebView2 != null)
                {
                    try
                    {
                        webview.CoreWebView2.PostWebMessageAsJson(msg.ToString(0));
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex.Message);
                    }
                }
            });
            if (webview.InvokeRequired)
            {
                webview.BeginInvoke(a);
            }
            else
            {
                a();
            }
            return Task.CompletedTask;
        }
        /// <summary>Web 화면과 메시지 교환</summary>
        public Task SendMessage(Action<MessageBuilder> mb)
        {
            // The builder callback runs inside the queued action, so captured values are read when
            // it executes on the UI thread, not when SendMessage is called.
            Action a = new Action(() =>
            {
                if (webview.CoreWebView2 != null)
                {
                    try
                    {
                        MessageBuilder msg = new MessageBuilder();
                        mb(msg);
                        webview.CoreWebView2.PostWebMessageAsJson(msg.ToString());
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex.Message);
                    }
                }
            });
            if (webview.InvokeRequired)
            {
                webview.BeginInvoke(a);
            }
            else
            {
                a();
            }
            return Task.CompletedTask;
        }

        #endregion JS와 Json 메시지 통신

        #region WebView 컨트롤

        /// <summary>
        /// Maps dir to host "app" with resource access allowed, hooks pageloaded, then navigates to
        /// IndexFilePath. If the core is not ready, the resulting exception is logged instead of
        /// thrown.
        /// </summary>
        public void SetupVirtualHost(string dir)
        {
            try
            {
                webview.CoreWebView2.SetVirtualHostNameToFolderMapping("app", dir, CoreWebView2HostResourceAccessKind.Allow);
                // Subscribing before Navigate ensures the first DOMContentLoaded of that
                // navigation is seen.
                webview.CoreWebView2.DOMContentLoaded += pageloaded;
                webview.CoreWebView2.Navigate("http://app/" + IndexFilePath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
        }
        /// <summary>
        /// Connects the logger on the first DOM load, then unsubscribes itself so later navigations
        /// do not run it again.
        /// </summary>
        private void pageloaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            // Log Event 설정
            ConnectLogger();
            webview.CoreWebView2.DOMContentLoaded -= pageloaded;
        }

        /// <summary>
        /// With the core ready, the HTML loads at once. Otherwise a one-shot handler is registered
        /// and Source is set to about:blank, which starts initialization; the HTML is loaded when
        /// the core becomes ready.
        /// </summary>
        public void NavigateToString(string html)
        {
            if (webview.CoreWebView2 != null)
            {
                webview.CoreWebView2.NavigateToString(html);
            }
            else
            {
                EventHandler<CoreWebView2InitializationCompletedEventArgs> onReady = null;
                onReady = (s, ev) =>
                {
                    // The handler removes itself first so it cannot fire again on a later
                    // initialization.
                    webview.CoreWebView2InitializationCompleted -= onReady;
                    if (webview.CoreWebView2 != null) webview.CoreWebView2.NavigateToString(html);
                };
                webview.CoreWebView2InitializationCompleted += onReady;
                webview.Source = new Uri("about:blank");
            }
        }

        #endregion WebView 컨트롤

        #region WebView 메시지 함수

        /// <summary>
        /// A null builder is ignored; otherwise its built HTML is loaded through NavigateToString.
        /// </summary>
        public void Navigate(WebBuilder wb)
        {
            if (wb == null) return;
            NavigateToString(wb.Build());
        }

        /// <summary>
        /// The Set* helpers each post one message of the form {"type": ..., "value": ...} through
        /// the builder overload of SendMessage.
        /// </summary>
        public async Task SetModel(string name)
        {
            await SendMessage(mb =>
            {
                mb.Type("set_model_name");
                mb.Set("value", name);
            });
        }

        public async Task SetBodyNo(string body_no)
        {
            await SendMessage(mb =>
            {
                mb.Type("set_body_no");
                mb.Set("value", body_no);
            });
        }

        public async Task SetSeqNo(string seq_no)
        {
            await SendMessage(mb =>
            {
                mb.Type("set_seq_no");
                mb.Set("value", seq_no);
            });
        }

        public async Task SetPinMap(PinMap pinmap)
        {
            await SendMessage(mb =>
            {
                mb.Type("set_pinmap");
                mb.Set("value", (object)pinmap);
            });
        }

        /// <summary>
        /// The value is {name, iomap}, with iomap built from the pin map's public instance members.
        /// </summary>
        public async Task SetPinMap(string name, PinMap pinmap)
        {
            await SendMessage(mb =>
            {
                mb.Type("set_pinmap");
                mb.Set("value", new Json
                {
                    ["name"] = name,
                    ["iomap"] = JsonUtils.ToJson(pinmap, BindingFlags.Public | BindingFlags.Instance)
                });
            });
        }

        /// <summary>
        /// Unlike most messages, name and value sit at the top level beside type, not under a
        /// nested value object.
        /// </summary>
        public async Task SetInputPin(string name, bool value)
        {
            await SendMessage(mb =>
            {
                mb.Type("set_input_pin");
                mb.Set("name", name);
                mb.Set("value", value);
            });
        }

        public async Task SetOutputPin(string name, bool value)
        {
            await SendMessage(mb =>
            {
                mb.Type("set_output_pin");
                mb.Set("name", name);
                mb.Set("value", value);
            });
        }

        /// <summary>
        /// The pin's function picks the input or output message; a pin with any other function
        /// sends nothing.
        /// </summary>
        public async Task SetPin(PinInfo pin, bool value)
        {
            if (pin.Function == PinFunc.Input) await SetInputPin(pin.Name, value);
            else if (pin.Function == PinFunc.Output) await SetOutputPin(pin.Name, value);
        }

        /// <summary>
        /// No value is sent; the message type alone carries the mode.
        /// </summary>
        public async Task SetMode(bool is_auto)
        {
            await SendMessage(mb =>
            {
                mb.Type(is_auto ? "set_auto_mode" : "set_manual_mode");
            });
        }

        /// <summary>
        /// The value is {id, name, tag}, so the page can find the cell by table index and item
        /// name.
        /// </summary>
        public async Task SetResultTag(int table_index, string item_name, string tag)
        {
            await SendMessage(mb =>
            {
                mb.Type("set_result_tag");
                mb.Set("value", new Json
                {
                    ["id"] = table_index,
                    ["name"] = item_name,
                    ["tag"] = tag
                });
            });
        }

        public async Task SetModelMaker(ModelMaker mm)
        {
            await SendMessage(mb => mb.Type("make_model_set_state").Set("value", mm.GetState()));
        }

        /// <summary>
        /// Builds today's statistics from three reads: OK/NG counts posted as set_counters, today's
        /// rows as set_history, and per-hour sums as set_hourly. Any failure is logged and skips
        /// the remaining steps.
        /// </summary>
        public async Task SetHistory(DbEngine db)
        {
            try
            {
                // DATE is compared as text with today's "yyyy-MM-dd 00:00:00", which matches only
                // when rows store dates in that same sortable form.
                string datetime_str = $"{DateTime.Now:yyyy-MM-dd} 00:00:00";
                int ok_cnt = Convert.ToInt32(await db.ExecuteScalarAsync($"SELECT COUNT(*) FROM RESULT WHERE RESULT='OK' AND DATE >= '{datetime_str}'"));
                int ng_cnt = Convert.ToInt32(await db.ExecuteScalarAsync($"SELECT COUNT(*) FROM RESULT WHERE RESULT='NG' AND DATE >= '{datetime_str}'"));
                await SendMessage(b => b.Type("set_counters").Set("value", new Json { ["ok"] = ok_cnt, ["ng"] = ng_cnt }));

                var query = db.NewQuery()
                    .Select("ID", "DATE", "MODEL", "BODY_NO", "SEQ_NO", "RESULT")
                    .From("RESULT")
                    .Where("DATE", ">=", datetime_str)
                    .OrderBy("ID", false);
                using (var r = await query.ExecuteReaderAsync())
                {
                    Json table = new Json();
                    // Column keys match the row fields below; rows are appended at indexes 0, 1, 2
                    // and so on.
                    table["cols"] = new Json { [0] = "time", [1] = "model", [2] = "body", [3] = "seq", [4] = "res" };
                    var rows = table["rows"];
                    int idx = 0;
                    while (r.Read())
                    {
                        var ri = rows[idx++];
                        // Keeps the clock part of DATE: "13:05:42.123" after the space becomes
                        // "13:05:42". A value without a space, or with fewer than eight characters
                        // after it, throws and ends SetHistory.
                        ri["time"] = r.GetString(1).Split(' ')[1].Substring(0, 8);
                        ri["model"] = r.GetString(2);
                        ri["body"] = r.GetString(3);
                        ri["seq"] = r.GetString(4);
                        ri["res"] = r.GetString(5);
                    }
                    await SendMessage(b => b.Type("set_history").Set("value", table));
                }
                // strftime('%H') gives a two-digit hour text per row; hours with no results
                // produce no group.
                var hourly = db.NewQuery()
                    .Select("strftime('%H', DATE) as HOUR",
                    "SUM(CASE WHEN RESULT='OK' THEN 1 ELSE 0 END) as OK_CNT",
                    "SUM(CASE WHEN RESULT='NG' THEN 1 ELSE 0 END) as NG_CNT")
                    .From("RESULT")
                    .Where("DATE", ">=", datetime_str)
                    .GroupBy("HOUR")
                    .OrderBy("HOUR", true);
                using (var r = await hourly.ExecuteReaderAsync())
                {
                    Json htable = new Json();
                    while (r.Read())
                    {
                        // Convert turns the hour text, e.g. "09", into 9, which becomes the htable
                        // key holding that hour's ok and ng sums.
                        int hour = Convert.ToInt32(r[0]);
                        int ok = Convert.ToInt32(r[1]);
                        int ng = Convert.ToInt32(r[2]);
                        htable[hour]["ok"] = ok;
                        htable[hour]["ng"] = ng;
                    }
                    await SendMessage(b => b.Type("set_hourly").Set("value", htable));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
        }

        /// <summary>
        /// Puts the given tables at indexes 0..n-1 in argument order and posts them as set_result;
        /// with no arguments an empty Json is sent.
        /// </summary>
        public async Task SetResult(params Json[] result_tables)
        {
            try
            {
                MessageBuilder mb = new MessageBuilder();
                mb.Type("set_result");
                Json tbl = new Json();
                for (int i = 0; i < result_tables.Length; i++) tbl[i] = result_tables[i];
                mb.Set("value", tbl);

                await SendMessage(mb.ToJson());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
        }

        #endregion WebView 메시지 함수

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The webview is added before the label, so the docked label takes the
        /// top strip and the webview fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl = new FlatLabel();
            this.webview = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((ISupportInitialize)this.webview).BeginInit();
            this.SuspendLayout();
            //
            // lbl
            //
            this.lbl.BackColor = Color.Transparent;
            this.lbl.Dock = DockStyle.Top;
            this.lbl.FlatStyle = FlatStyle.Flat;
            this.lbl.Font = new Font("Segoe UI Semibold", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbl.ForeColor = Color.FromArgb(146, 161, 162);
            this.lbl.Location = new Point(1, 0);
            this.lbl.Name = "lbl";
            this.lbl.RuntimeEditable = true;
            this.lbl.Size = new Size(498, 24);
            this.lbl.TabIndex = 3;
            this.lbl.Text = "RESULT";
            this.lbl.TextAlign = ContentAlignment.MiddleCenter;
            //
            // webview
            //
            this.webview.AllowExternalDrop = true;
            this.webview.BackColor = Color.FromArgb(0, 33, 44);
            this.webview.CreationProperties = null;
            this.webview.DefaultBackgroundColor = Color.FromArgb(0, 44, 55);
            this.webview.Dock = DockStyle.Fill;
            this.webview.ForeColor = Color.FromArgb(0, 44, 55);
            this.webview.Location = new Point(1, 24);
            this.webview.Name = "webview";
            this.webview.Size = new Size(498, 367);
            this.webview.TabIndex = 4;
            this.webview.ZoomFactor = 1D;
            //
            // ViewCardWebView2
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(0, 66, 77);
            this.Controls.Add(this.webview);
            this.Controls.Add(this.lbl);
            this.Font = new Font("Segoe UI", 14F);
            this.Margin = new Padding(0);
            this.Name = "ViewCardWebView2";
            this.Padding = new Padding(1, 0, 1, 1);
            this.Size = new Size(500, 392);
            ((ISupportInitialize)this.webview).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// An ILogger that only queues entries; a timer hands them out in batches, so callers on any
    /// thread never block on the page.
    /// </summary>
    public class WebLogger : ILogger, IDisposable
    {
        /// <summary>
        /// Each flush passes a new list, so a subscriber may keep it after the call.
        /// </summary>
        public delegate void LogHandler(List<(LogLevel level, DateTime date, string message)> logs);
        public event LogHandler LogEvent;

        public LogTimeFormat DateTimeFormat { get; set; }
        public bool ShowDateTime { get; set; }

        private readonly ConcurrentQueue<(LogLevel level, DateTime date, string message)> _queue = new ConcurrentQueue<(LogLevel level, DateTime date, string message)>();
        private readonly System.Timers.Timer _flushTimer;

        /// <summary>
        /// Elapsed fires on a thread-pool thread every flushIntervalMs, 100 ms by default.
        /// AutoReset repeats it, and the timer starts right away.
        /// </summary>
        public WebLogger(int flushIntervalMs = 100)
        {
            _flushTimer = new System.Timers.Timer(flushIntervalMs);
            _flushTimer.Elapsed += (s, e) => Flush();
            _flushTimer.AutoReset = true;
            _flushTimer.Start();
        }

        public void Log(LogLevel level, DateTime date, string message)
        {
            // ConcurrentQueue lets any thread enqueue without locking.
            _queue.Enqueue((level, date, message));
        }

        /// <summary>
        /// With no subscriber, entries stay queued. Once more than 1,000,000 are waiting, the timer
        /// is stopped and the queue emptied.
        /// </summary>
        private void Flush()
        {
            if (LogEvent == null)
            {
                // Display 연결이 없을때 혹시 모를 Log양 제한
                if (_queue.Count > 1000000)
                {
                    _flushTimer.Stop();
                    while (_queue.TryDequeue(out _)) { }
                }
                return;
            }

            var batch = new List<(LogLevel level, DateTime date, string message)>();
            // Drains what is queued now; entries added during the drain may join this batch or
            // wait for the next tick.
            while (_queue.TryDequeue(out var log))
            {
                batch.Add(log);
            }
            // Empty ticks raise no event.
            if (batch.Count > 0)
            {
                LogEvent?.Invoke(batch); // 해당 List가 Task로 보내지면 해당 List는 GC 걸릴때까지 전송중에 탈취 당하지 않음.
            }
        }

        /// <summary>
        /// The timer is stopped before the last Flush, so the remaining entries go out once, on the
        /// calling thread.
        /// </summary>
        public void Dispose()
        {
            _flushTimer?.Stop();
            _flushTimer?.Dispose();
            Flush();
        }
    }

    public static class WebUtils
    {
        /// <summary>
        /// Each tuple becomes row[name] = {value, tag}; a repeated name overwrites the earlier
        /// entry.
        /// </summary>
        public static Json ResultRow(params (string name, string value, string tag)[] values)
        {
            Json row = new Json();
            for (int i = 0; i < values.Length; i++)
            {
                var (name, value, tag) = values[i];
                row[name] = new Json { ["value"] = value, ["tag"] = tag };
            }
            return row;
        }
        /// <summary>
        /// Same as above, but the tag is "ok" for true and "ng" for false.
        /// </summary>
        public static Json ResultRow(params (string name, string value, bool ok)[] values)
        {
            Json row = new Json();
            for (int i = 0; i < values.Length; i++)
            {
                var (name, value, ok) = values[i];
                row[name] = new Json { ["value"] = value, ["tag"] = ok ? "ok" : "ng" };
            }
            return row;
        }
        /// <summary>
        /// Builds a titled table. TLH only switches the column labels between t/l/h and x/y/z; the
        /// same pose values fill both. A null result gives a row of "-" with empty tags. An
        /// exception leaves tbl as a new empty Json, since the builder's output is only assigned at
        /// the end.
        /// </summary>
        public static Json GetResultTable(string table_name, (string item_name, RegistrationResult res)[] results, bool TLH = false)
        {
            Json tbl = new Json();
            try
            {
                ResultTableBuilder builder = new ResultTableBuilder();
                builder.Title(table_name);

                string[] columns = TLH
                    ? new[] { "name", "fit", "ovl", "t", "l", "h", "rt", "rl", "rh" }
                    : new[] { "name", "fit", "ovl", "x", "y", "z", "rx", "ry", "rz" };

                builder.Columns(columns);

                foreach (var (item_name, res) in results)
                {
                    if (res == null)
                    {
                        builder.Row(
                            (columns[0], item_name, ""),
                            (columns[1], "-", ""),
                            (columns[2], "-", ""),
                            (columns[3], "-", ""),
                            (columns[4], "-", ""),
                            (columns[5], "-", ""),
                            (columns[6], "-", ""),
                            (columns[7], "-", ""),
                            (columns[8], "-", "")
                        );
                        continue;
                    }

                    // LimitMatrix is used when present; otherwise the registration matrix is
                    // checked.
                    Matrix44d mat = res.LimitMatrix == null ? res.Matrix : res.LimitMatrix;
                    RobotPose pose = new RobotPose(mat);
                    var limit = res.Limit;
                    bool limit_ok = limit.IsInLimit(pose);
                    // Lower fitness is better and higher overlap is better. For example, Fitness
                    // 0.35 with MaxFitness 0.5 shows "0.35" tagged ok.
                    bool fit_ok = res.Fitness <= res.MaxFitness;
                    bool ovl_ok = res.Overlap >= res.MinOverlap;
                    // The three checks are written back onto res, so callers see the flags after
                    // this call.
                    res.LimitOK = limit_ok;
                    res.FitnessOK = fit_ok;
                    res.OverlapOK = ovl_ok;

                    // Each axis tag uses inclusive bounds. For example, X = 120.04 with limits
                    // -100..100 shows "120.0" tagged ng.
                    builder.Row(
                        (columns[0], res.Name, res.OK),
                        (columns[1], $"{res.Fitness:F2}", res.FitnessOK),
                        (columns[2], $"{res.Overlap:F2}", res.OverlapOK),
                        (columns[3], $"{pose.X:F1}", pose.X <= limit.X_max && pose.X >= limit.X_min),
                        (columns[4], $"{pose.Y:F1}", pose.Y <= limit.Y_max && pose.Y >= limit.Y_min),
                        (columns[5], $"{pose.Z:F1}", pose.Z <= limit.Z_max && pose.Z >= limit.Z_min),
                        (columns[6], $"{pose.Rx:F1}", pose.Rx <= limit.Rx_max && pose.Rx >= limit.Rx_min),
                        (columns[7], $"{pose.Ry:F1}", pose.Ry <= limit.Ry_max && pose.Ry >= limit.Ry_min),
                        (columns[8], $"{pose.Rz:F1}", pose.Rz <= limit.Rz_max && pose.Rz >= limit.Rz_min)
                        );
                }

                tbl = builder.Build();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
            return tbl;
        }


        /// <summary>
        /// Accumulates one table Json. Build returns that same object, so Row calls made after
        /// Build still change it.
        /// </summary>
        public class ResultTableBuilder
        {
            private Json _t = new Json();
            private int _rowIdx = 0;
            private string[] _cols = null;

            public ResultTableBuilder Title(string value)
            {
                _t["title"] = value;
                return this;
            }

            public ResultTableBuilder Name(string value)
            {
                _t["name"] = value;
                return this;
            }

            public ResultTableBuilder Columns(params string[] values)
            {
                _cols = values;
                _t["cols"] = values;
                return this;
            }

            public ResultTableBuilder Row(params (string name, string value, bool ok)[] values)
            {
                // Each Row call takes the next index: the first row is 0 and the second is 1.
                var row = _t["rows"][_rowIdx++];
                for (int i = 0; i < values.Length; i++)
                {
                    var (name, value, ok) = values[i];
                    row[name] = new Json { ["value"] = value, ["tag"] = ok ? "ok" : "ng" };
                }
                return this;
            }
            public ResultTableBuilder Row(params (string name, string value, string tag)[] values)
            {
                var row = _t["rows"][_rowIdx++];
                for (int i = 0; i < values.Length; i++)
                {
                    var (name, value, tag) = values[i];
                    row[name] = new Json { ["value"] = value, ["tag"] = tag };
                }
                return this;
            }

            public Json Build()
            {
                return _t;
            }
        }
    }
}
