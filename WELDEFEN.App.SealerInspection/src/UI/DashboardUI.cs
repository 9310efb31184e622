/*
 * Builds the dashboard page from period buttons, three counter labels and a graph with an OK and
 * an NG series. Each button calls ShowDashboard with its own index. ShowDashboard loads that
 * period's per-bucket table and the OK/NG totals, refills both series sorted by X, and marks the
 * pressed button. ShowTodayDashboard opens period 0.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LotusAPI.Controls.Graph;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// Dashboard page: OK/NG/Total counters and an OK and NG count graph for today (per hour), this
    /// week (per weekday, Mon = 1), this month (per day) or this year (per month).
    /// </summary>
    public class DashboardUI : UserControl
    {
        static readonly string[] PeriodNames = { "오늘", "이번 주", "이번 달", "올해" };
        static readonly string[] AxisNames = { "시간", "요일 (월=1)", "일", "월" };
        static readonly string[] WeekDays = { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };

        WELDEFEN.UIControls.Button[] m_buttons;
        WELDEFEN.UIControls.Label m_lblOK = PageStyle.Counter(PageStyle.OK);
        WELDEFEN.UIControls.Label m_lblNG = PageStyle.Counter(PageStyle.NG);
        WELDEFEN.UIControls.Label m_lblTotal = PageStyle.Counter(PageStyle.Dim);
        GraphView m_graph = new GraphView();
        Series m_okSeries = new Series() { Name = "OK", Color = PageStyle.OK, ShowLine = true, LineWidth = 2F, Symbol = Symbol.Circle, FillSymbol = true, SymbolSize = 8F };
        Series m_ngSeries = new Series() { Name = "NG", Color = PageStyle.NG, ShowLine = true, LineWidth = 2F, Symbol = Symbol.Circle, FillSymbol = true, SymbolSize = 8F };

        public DashboardUI()
        {
            BackColor = PageStyle.Back;
            // Each lambda captures its own index i, which is the period number.
            m_buttons = PeriodNames.Select((name, i) => PageStyle.Button(name, (o, e) => ShowDashboard(i))).ToArray();

            var counters = new TableLayoutPanel { Dock = DockStyle.Top, Height = 110, ColumnCount = 3, RowCount = 1 };
            for (int i = 0; i < 3; ++i) counters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            counters.Controls.Add(m_lblOK, 0, 0);
            counters.Controls.Add(m_lblNG, 1, 0);
            counters.Controls.Add(m_lblTotal, 2, 0);

            m_graph.Dock = DockStyle.Fill;
            m_graph.BackColor = PageStyle.Content;
            m_graph.Color = PageStyle.Text;
            m_graph.ForeColor = PageStyle.Dim;
            m_graph.Font = PageStyle.Font;
            m_graph.ShowLegend = true;
            m_graph.Xaxis.EnableGrid = m_graph.Yaxis.EnableGrid = true;
            m_graph.Xaxis.Color = m_graph.Yaxis.Color = Color.FromArgb(129, 148, 150);
            m_graph.Xaxis.GridColor = m_graph.Yaxis.GridColor = Color.FromArgb(85, 110, 118);
            m_graph.Yaxis.Text = "개수";
            m_graph.Series.Add(m_okSeries);
            m_graph.Series.Add(m_ngSeries);

            Controls.Add(m_graph);
            Controls.Add(counters);
            Controls.Add(PageStyle.Toolbar(m_buttons));
        }

        public void ShowTodayDashboard()
        {
            ShowDashboard(0);
        }

        /// <summary>
        /// period: 0 today, 1 this week, 2 this month, 3 this year. The counters come from the
        /// OK/NG split of the same range.
        /// </summary>
        private void ShowDashboard(int period)
        {
            try
            {
                DateTime now = DateTime.Now;
                // Days from today back to the period's first day. For the week that is Monday: a
                // Wednesday gives -2 and a Sunday -6. For the month it is the 1st (the 15th gives
                // -14), for the year 1 January, and 0 for today.
                int start_day_offset = period == 1 ? -(((int)now.DayOfWeek + 6) % 7) : period == 2 ? 1 - now.Day : period == 3 ? 1 - now.DayOfYear : 0;
                DataTable table = period == 1 ? DbUtils.GetDashboardThisWeek() : period == 2 ? DbUtils.GetDashboardThisMonth()
                    : period == 3 ? DbUtils.GetDashboardThisYear() : DbUtils.GetDashboardToday();
                DataTable split = DbUtils.GetDashboardPieChart(start_day_offset);

                int ok = 0, ng = 0;
                // A null table leaves both counts at 0; rows whose Result is neither OK nor NG are
                // ignored.
                foreach (DataRow row in split?.Rows.Cast<DataRow>() ?? Enumerable.Empty<DataRow>())
                {
                    if (row["Result"].ToString() == "OK") ok = Convert.ToInt32(row["Count"]);
                    else if (row["Result"].ToString() == "NG") ng = Convert.ToInt32(row["Count"]);
                }
                m_lblOK.Text = "OK\n" + ok;
                m_lblNG.Text = "NG\n" + ng;
                m_lblTotal.Text = "합계\n" + (ok + ng);

                m_okSeries.Clear();
                m_ngSeries.Clear();
                // Points are sorted by X so each line runs left to right.
                var points = (table?.Rows.Cast<DataRow>() ?? Enumerable.Empty<DataRow>())
                    .Select(r => new { X = TimeToX(period, r["Time"].ToString()), OK = Convert.ToDouble(r["OK"]), NG = Convert.ToDouble(r["NG"]) })
                    .OrderBy(p => p.X);
                foreach (var p in points)
                {
                    m_okSeries.Add(p.X, p.OK);
                    m_ngSeries.Add(p.X, p.NG);
                }
                m_graph.Text = PeriodNames[period];
                m_graph.Xaxis.Text = AxisNames[period];
                m_graph.AutoScaleAxes();
                m_graph.Invalidate();

                // Only the button of the shown period stays checked.
                for (int i = 0; i < m_buttons.Length; ++i) m_buttons[i].Checked = i == period;
            }
            catch (Exception ex)
            {
                // Any failure, such as a Time value TimeToX cannot parse, is logged and leaves the
                // page as far as it was updated.
                LotusAPI.Logger.Error(ex.Message);
            }
        }

        // Time is "07h" per hour, "Mon".."Sun" per weekday, "05" per day or month.
        private static double TimeToX(int period, string time)
        {
            // Weekday names map to 1..7 from Mon, and an unknown name gives 0. Other periods parse
            // the number after removing a trailing 'h', so "07h" gives 7.
            if (period == 1) return Array.IndexOf(WeekDays, time) + 1;
            return int.Parse(time.TrimEnd('h'));
        }
    }
}
