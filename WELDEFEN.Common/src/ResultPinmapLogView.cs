/*
 * A user control docked to the bottom of its parent that puts a result counter and result grid in
 * the left column, a pin map in the middle column and a log view in the right column, and lets the
 * user change its height by dragging its top edge. The refresh methods read OK/NG counts and the
 * latest result rows from a database and push them into the counter and grid. The async variant
 * runs its queries off the UI thread and sends the updates back through BeginInvoke. The mouse
 * handlers share the drag fields below: hovering near the top edge arms a drag, a left press
 * records where it started, later moves call ResizeFromTop, and releasing the button ends it.
 */
namespace WELDEFEN.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Drawing;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Abeo.Controls;
    using LotusAPI;
    using LotusAPI.Controls;
    using LotusAPI.Data;
    using LotusAPI.HW;
    using LotusAPI.HW.UI;

    /// <summary>
    /// Layout: Counter + DataGrid (left) | PinMapView (middle) | LogView (right).
    /// Top resize handle via mouse drag + Designer-friendly properties.
    /// </summary>
    public class ResultPinmapLogView : UserControl
    {
        #region Fields

        /// <summary>
        /// Set by OnMouseMove while the pointer is within ResizeMargin pixels of the top edge;
        /// OnMouseDown starts a drag only while it is true.
        /// </summary>
        private bool _hoverTopEdge;
        private bool _resizing;
        /// <summary>
        /// Holds a screen coordinate rather than a client one, because the control moves under the
        /// pointer while it is resized.
        /// </summary>
        private int _dragStartMouseY;
        private int _origTop;
        private int _origHeight;

        private TableLayoutPanel layout;
        private ResultCounterView counter;
        private LogView logview;
        private AdvancedDataGrid dgv;
        private PinMapView ioview;

        private IContainer components = null;

        #endregion

        #region Constructors

        public ResultPinmapLogView()
        {
            InitializeComponent();
            // Docked to the bottom, so the parent keeps it against its lower edge and a drag on
            // the top edge mainly changes its height.
            Dock = DockStyle.Bottom;
        }

        #endregion

        #region Properties

        [Category("WELDEFEN"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        /// <summary>
        /// LogView 표시
        /// </summary>
        public LogView LogView { get => logview; }

        [Category("WELDEFEN"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        public ResultCounterView Counter { get => counter; }

        [Category("WELDEFEN"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        public PinMapView IOMap { get => ioview; }

        [Category("WELDEFEN"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        /// <summary>
        /// 테스트 결과를 표시하기 위한 DataGrid 뷰
        /// </summary>
        public AdvancedDataGrid DataGrid { get => dgv; }

        [Category("WELDEFEN")]
        /// <summary>
        /// TestResult 데이터그리드 너비
        /// </summary>
        public int DataGridWidth { get => (int)layout.ColumnStyles[0].Width; set => layout.ColumnStyles[0].Width = value; }

        /// <summary>
        /// Column 1 is an absolute 400 px column; the log view column takes whatever width remains
        /// as a percent column.
        /// </summary>
        [Category("WELDEFEN")]
        /// <summary>
        /// IOMap 뷰 너비
        /// </summary>
        public int IOMapWidth { get => (int)layout.ColumnStyles[1].Width; set => layout.ColumnStyles[1].Width = value; }

        // ===== Designer-friendly resize properties =====

        private object _pinmap = null;

        /// <summary>
        /// 상단 리사이즈 핸들로 잡을 수 있는 영역(px)
        /// </summary>
        public int ResizeMargin { get; set; } = 10;

        /// <summary>
        /// 최소 높이(px)
        /// </summary>
        public int MinimumHeight { get; set; } = 128;

        /// <summary>
        /// 상단 드래그 리사이즈 활성화
        /// </summary>
        public bool EnableTopResize { get; set; } = true;

        #endregion

        #region Methods

        /// <summary>
        /// 로그 뷰 초기화
        /// </summary>
        public void InitLogView()
        {
            // Nothing in the constructor registers this logger, so messages reach the log view
            // only after this has been called.
            Logger.Add(new LogViewLogger(this.logview));
        }

        /// <summary>
        /// 핀맵 초기화 
        /// </summary>
        /// <param name="pins"></param>
        public void SetPinMap(PinMap pins)
        {
            ioview.SetPinmap(pins);
            // Kept as object and cast back in GetPinMap, which returns null until this has been
            // called.
            _pinmap = pins;
        }

        public PinMap GetPinMap() => _pinmap as PinMap;

        /// <summary>
        /// 데이터 그리드뷰 결과 출력을 위한 컬러맵핑
        /// </summary>
        /// <param name="colors"></param>
        public void SetResultColorMap(List<ColorMap> colors) => dgv.ColorMaps = colors;

        /// <summary>
        /// 데이터베이스 결과를 데이터그리드에 표시
        /// </summary>
        /// <param name="query"></param>
        /// <param name="reset_time"></param>
        /// <param name="col_names"></param>
        /// <param name="res_cnt"></param>
        public void UpdateDataView(CommonQuery query, string reset_time, string[] col_names, int res_cnt)
        {
            // The counters are updated before the grid, so if the counter update throws, the grid
            // is not refreshed either; all failures are swallowed and the previous display stays.
            try
            {
                counter.UpdateCounters(query, reset_time);
                DataTable dt = query.GetLastRecords(res_cnt, col_names);
                dgv.SetDataSource(dt);

            }
            catch
            {
            }
        }

        /// <summary>
        /// 데이터베이스 결과를 데이터그리드에 표시
        /// </summary>
        /// <param name="query"></param>
        /// <param name="reset_time"></param>
        public void UpdateDataView(CommonQuery query, string reset_time)
        {
            try
            {
                counter.UpdateCounters(query, reset_time);
                // Fixed variant: the 10 latest rows with six preset columns.
                DataTable dt = query.GetLastRecords(10, new[] { "ID", "DATE", "MODEL", "BODY_NO", "SEQ_NO", "RESULT" });
                dgv.SetDataSource(dt);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 테스트 결과 데이터그리드 뷰와 카운터를 async 방식으로 갱신
        /// </summary>
        public async Task UpdateDataViewAsync(
            DbEngine engine,
            string[] recentColumns,
            int recentCount = 10,
            int resetHour = 0)
        {
            try
            {
                // With resetHour 6 this is the latest 06:00:00 not in the future, and the counts
                // cover results from that time on.
                DateTime start = DateTime.Today.AddHours(resetHour);
                // Example: called at 05:30 with resetHour 6, today 06:00 is still in the future,
                // so start moves back to 06:00 yesterday.
                if (start > DateTime.Now) start = start.AddDays(-1);
                // Built from start's date and the padded hour, giving text such as "yyyy-MM-dd
                // 06:00:00" that the queries compare against the DATE column.
                string datetime_str = start.ToString("yyyy-MM-dd") + " " + resetHour.ToString("00") + ":00:00";

                // 1. OK/NG 카운터 쿼리 (경량)
                int ok_cnt = Convert.ToInt32(
                    await engine.ExecuteScalarAsync(
                        $"SELECT COUNT(*) FROM RESULT WHERE RESULT='OK' AND DATE >= '{datetime_str}'")
                        .ConfigureAwait(false));
                // Runs after the OK query finishes. Because of ConfigureAwait(false), execution
                // may continue on a pool thread, which is why the controls are then updated
                // through BeginInvoke.
                int ng_cnt = Convert.ToInt32(
                    await engine.ExecuteScalarAsync(
                        $"SELECT COUNT(*) FROM RESULT WHERE RESULT='NG' AND DATE >= '{datetime_str}'")
                        .ConfigureAwait(false));

                // Posts the update to the UI thread without waiting for it. If the control handle
                // does not exist yet, the call throws and the catch ends the whole refresh.
                counter.BeginInvoke((Action)(() => counter.UpdateCounters(ok_cnt, ng_cnt)));

                // 2. 최근 N건 DataGridView 쿼리 (async)
                var dt = new DataTable();
                // Selects the newest recentCount rows by taking IDs in descending order.
                var query = engine.NewQuery()
                    .Select(recentColumns)
                    .From("RESULT")
                    .OrderBy("ID", false)
                    .Limit(recentCount)
                    .ToSql();

                using (var dr = await engine.ExecuteReaderAsync(query)
                    .ConfigureAwait(false))
                {
                    // The table is filled completely before the reader is disposed. The grid
                    // receives the filled table later on the UI thread, since BeginInvoke returns
                    // at once.
                    dt.Load(dr);
                    dgv.BeginInvoke((Action)(() =>
                    {
                        dgv.SetDataSource(dt);
                    }));
                }
            }
            catch
            {
                // 무시
            }
        }

        #endregion

        #region UI Handlers

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!EnableTopResize) return;

            // During a drag the resize goes on even when the pointer leaves the top margin;
            // Capture keeps mouse events coming from outside the control.
            if (_resizing)
            {
                ResizeFromTop(e);
            }
            else
            {
                _hoverTopEdge = e.Y >= 0 && e.Y <= ResizeMargin;
                Cursor = _hoverTopEdge ? Cursors.SizeNS : Cursors.Default;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!EnableTopResize) return;

            if (e.Button == MouseButtons.Left && _hoverTopEdge)
            {
                _resizing = true;
                Capture = true;
                // Together with the original Top and Height, this is the reference point from
                // which ResizeFromTop measures each move.
                _dragStartMouseY = Cursor.Position.Y;
                _origTop = Top;
                _origHeight = Height;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Not gated by EnableTopResize, so a drag that has already started still ends if the
            // feature is switched off mid-drag.
            if (_resizing && e.Button == MouseButtons.Left)
            {
                _resizing = false;
                Capture = false;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // The resize cursor stays while dragging, even after the pointer leaves the control.
            if (!_resizing) Cursor = Cursors.Default;
            _hoverTopEdge = false;
        }

        private void ResizeFromTop(MouseEventArgs e)
        {
            int currentScreenY = Cursor.Position.Y;
            int deltaY = currentScreenY - _dragStartMouseY;

            // Example: Top 400 and Height 271 dragged up by 50 px gives Top 350 and Height 321, so
            // the bottom edge stays at 671.
            int newTop = _origTop + deltaY;
            int newHeight = _origHeight - deltaY;

            // Enforce minimum height
            if (newHeight < MinimumHeight)
            {
                // Keeps the bottom edge fixed. Example: Top 400 and Height 200 dragged down by 100
                // gives Height 100, so diff is 28, Height becomes 128 and Top becomes 472, which
                // still gives a bottom of 600.
                int diff = MinimumHeight - newHeight;
                newHeight = MinimumHeight;
                newTop = newTop - diff;
            }

            // Enforce parent bounds
            if (Parent != null)
            {
                // Keeps the control inside the parent's client area. Overshoot past the top
                // shrinks the height, and overshoot at the bottom grows it, but never below
                // MinimumHeight.
                int minTop = 0;
                int maxTop = Math.Max(0, Parent.ClientSize.Height - newHeight);
                if (newTop < minTop)
                {
                    int over = minTop - newTop;
                    newTop = minTop;
                    newHeight = Math.Max(MinimumHeight, newHeight - over);
                }
                else if (newTop > maxTop)
                {
                    int under = newTop - maxTop;
                    newTop = maxTop;
                    newHeight = Math.Max(MinimumHeight, newHeight + under);
                }
            }

            // Suspends layout so that the new position and size are applied in a single layout
            // pass.
            SuspendLayout();
            try
            {
                SetBounds(Left, newTop, Width, newHeight);
            }
            finally
            {
                ResumeLayout();
            }
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 is 64 px high and holds the counter, with the grid below it. The pin map and the
        /// log view each span both rows.
        /// </summary>
        private void InitializeComponent()
        {
            layout = new TableLayoutPanel();
            counter = new ResultCounterView();
            dgv = new AdvancedDataGrid();
            logview = new LogView();
            ioview = new PinMapView();
            layout.SuspendLayout();
            SuspendLayout();
            // 
            // layout
            // 
            layout.BackColor = Color.FromArgb(0, 22, 33);
            layout.ColumnCount = 3;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 600F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 400F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.Controls.Add(counter, 0, 0);
            layout.Controls.Add(dgv, 0, 1);
            layout.Controls.Add(logview, 2, 0);
            layout.Controls.Add(ioview, 1, 0);
            layout.Dock = DockStyle.Fill;
            layout.Location = new Point(0, 2);
            layout.Margin = new Padding(0);
            layout.Name = "layout";
            layout.RowCount = 1;
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 64F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.Size = new Size(1495, 269);
            layout.TabIndex = 0;
            // 
            // counter
            // 
            counter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            counter.BackColor = Color.FromArgb(0, 44, 55);
            counter.BackColorNG = Color.FromArgb(0, 44, 55);
            counter.BackColorOK = Color.FromArgb(0, 44, 55);
            counter.BackColorTOTAL = Color.FromArgb(0, 44, 55);
            counter.CounterFont = new Font("Segoe UI", 22F, FontStyle.Bold);
            counter.ForeColorNG = Color.FromArgb(231, 76, 60);
            counter.ForeColorOK = Color.FromArgb(48, 204, 113);
            counter.ForeColorTOTAL = Color.FromArgb(129, 148, 150);
            counter.LabelFont = new Font("Segoe UI", 14F, FontStyle.Bold);
            counter.Location = new Point(0, 0);
            counter.Margin = new Padding(0);
            counter.Name = "counter";
            counter.PercentNumberFormat = "F3";
            counter.Size = new Size(600, 64);
            counter.TabIndex = 0;
            // 
            // dgv
            // 
            dgv.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgv.BackColor = Color.FromArgb(0, 33, 44);
            dgv.CellBorderColor = Color.FromArgb(0, 22, 33);
            dgv.CellColorMode = true;
            dgv.CellTextPadding = 3;
            dgv.ColumnBorderOnly = false;
            dgv.DataSource = null;
            dgv.ExpandLastColumn = true;
            dgv.Font = new Font("Segoe UI", 12F);
            dgv.ForeColor = Color.FromArgb(146, 161, 162);
            dgv.HeaderBackColor = Color.FromArgb(0, 54, 67);
            dgv.HeaderFont = new Font("Segoe UI Semibold", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dgv.HeaderForeColor = Color.FromArgb(146, 161, 162);
            dgv.ItemBackColorEven = Color.FromArgb(0, 54, 67);
            dgv.ItemBackColorOdd = Color.FromArgb(0, 43, 55);
            dgv.ItemForeColorEven = Color.FromArgb(146, 161, 162);
            dgv.ItemForeColorOdd = Color.FromArgb(146, 161, 162);
            dgv.Location = new Point(0, 64);
            dgv.Margin = new Padding(0);
            dgv.Name = "dgv";
            dgv.NumberFormat = "F3";
            dgv.SelectionColor = Color.FromArgb(0, 22, 33);
            dgv.ShowHeader = true;
            dgv.ShowSelection = false;
            dgv.Size = new Size(600, 205);
            dgv.StretchRows = false;
            dgv.TabIndex = 3;
            dgv.UniformColumnSize = false;
            // 
            // logview
            // 
            logview.BackColor = Color.FromArgb(0, 33, 44);
            logview.BorderStyle = BorderStyle.None;
            logview.ColorDateTime = Color.FromArgb(85, 110, 118);
            logview.ColorDebug = Color.FromArgb(98, 123, 131);
            logview.ColorError = Color.FromArgb(229, 59, 39);
            logview.ColorFatal = Color.FromArgb(218, 66, 129);
            logview.ColorInfo = Color.FromArgb(0, 142, 212);
            logview.ColorNormal = Color.FromArgb(146, 161, 162);
            logview.ColorSuccess = Color.FromArgb(39, 174, 96);
            logview.ColorTrace = Color.FromArgb(98, 123, 131);
            logview.ColorWarning = Color.FromArgb(186, 135, 0);
            logview.DateTimeFormat = LogDateTimeFormat.Time;
            logview.Dock = DockStyle.Fill;
            logview.Font = new Font("Consolas", 9F);
            logview.ForeColor = Color.FromArgb(146, 161, 162);
            logview.LineBuffer = 1000;
            logview.Location = new Point(1002, 0);
            logview.Margin = new Padding(2, 0, 0, 0);
            logview.Name = "logview";
            logview.ReadOnly = true;
            layout.SetRowSpan(logview, 2);
            logview.ShowDateTime = true;
            logview.Size = new Size(493, 269);
            logview.TabIndex = 4;
            logview.Text = "";
            logview.UpdateInterval = 100;
            // 
            // ioview
            // 
            ioview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ioview.BackColor = Color.FromArgb(0, 33, 44);
            ioview.Font = new Font("Segoe UI Semibold", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ioview.ForeColorON = Color.FromArgb(0, 54, 67);
            ioview.HeaderBackColor = Color.FromArgb(0, 43, 55);
            ioview.HeaderForecolor = Color.FromArgb(254, 245, 226);
            ioview.HighlightColor = Color.FromArgb(0, 141, 212);
            ioview.ItemBorderColor = Color.FromArgb(0, 54, 67);
            ioview.ItemBorderThickness = 1;
            ioview.Location = new Point(602, 0);
            ioview.Margin = new Padding(2, 0, 0, 0);
            ioview.Name = "ioview";
            layout.SetRowSpan(ioview, 2);
            ioview.RWColor = Color.FromArgb(46, 204, 113);
            ioview.Size = new Size(398, 269);
            ioview.TabIndex = 5;
            // 
            // ResultPinmapLogView
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(0, 22, 33);
            Controls.Add(layout);
            Font = new Font("Segoe UI", 12F);
            Name = "ResultPinmapLogView";
            Padding = new Padding(0, 2, 0, 0);
            Size = new Size(1495, 271);
            layout.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
