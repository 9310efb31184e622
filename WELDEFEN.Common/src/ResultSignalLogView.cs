/*
 * A bottom-docked panel that shows OK/NG counters, a grid of recent results, an IO pin map and a
 * live log side by side. Callers set the pin and color maps once, then call an UpdateDataView
 * overload or UpdateDataViewAsync to refresh the counters and grid. The async version builds its
 * own SQL counts and recent-row query. It then posts both UI updates through BeginInvoke, because
 * its awaits may resume off the UI thread. An exception in any overload ends that refresh without
 * being rethrown.
 */
using Abeo.Controls;
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.Data;
using LotusAPI.HW;
using LotusAPI.HW.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public partial class ResultSignalLogView : UserControl
    {
        public ResultSignalLogView()
        {
            InitializeComponent();

            this.Dock = DockStyle.Bottom;
        }

        public void InitLogView()
        {
            // Sends logger output at the listed levels into the log pane.
            Logger.Add(new LogViewLogger(logview), LogLevel.Info | LogLevel.Debug | LogLevel.Audit | LogLevel.Warning | LogLevel.Error | LogLevel.Fatal);
        }

        public void SetPinMap(PinMap pins)
        {
            ioview.SetPinMap(pins, true);
            // Kept as object and cast back in GetPinMap, which returns null until this runs.
            _pinmap = pins;
        }

        public PinMap GetPinMap()
        {
            return _pinmap as PinMap;
        }

        object _pinmap = null;

        public void SetPinColorMap(Dictionary<string, Color> pin_colors)
        {
            ioview.SetPinColorMap(pin_colors);
        }

        public void SetResultColorMap(List<ColorMap> colors)
        {
            dgv.ColorMaps = colors;
        }

        public void UpdateDataView(CommonQuery query, string reset_time, string[] col_names, int res_cnt)
        {
            try
            {
                counter.UpdateCounters(query, reset_time);

                // Fills the grid with the newest res_cnt records, limited to the given columns.
                DataTable dt = query.GetLastRecords(res_cnt, col_names);

                dgv.SetDataSource(dt);
            }
            catch
            {
            }
        }

        public void UpdateDataView(CommonQuery query, string reset_time)
        {
            try
            {
                counter.UpdateCounters(query, reset_time);

                // Uses fixed defaults: ten rows and a set list of result columns.
                DataTable dt = query.GetLastRecords(10, new string[] { "ID", "DATE", "MODEL", "BODY_NO", "SEQ_NO", "RESULT" });

                dgv.SetDataSource(dt);
            }
            catch
            {
            }
        }

        public async Task UpdateDataViewAsync(DbEngine engine, string[] recentColumns, int recentCount = 10, int resetHour = 0)
        {
            try
            {
                // The cutoff is the most recent reset hour; resetHour 6 gives today's date followed
                // by 06:00:00, or yesterday's date when it is not yet 06:00.
                var cutoff = DateTime.Today.AddHours(resetHour);
                if (DateTime.Now < cutoff) cutoff = cutoff.AddDays(-1);
                var datetime_str = $"{cutoff.ToString("yyyy-MM-dd")} {resetHour.ToString("00")}:00:00";
                // ConfigureAwait(false) lets the code after these awaits run on a pool thread.
                // That is why the counter and grid updates below go through BeginInvoke.
                var ok_cnt = Convert.ToInt32(
                    await engine.ExecuteScalarAsync($"SELECT COUNT(*) FROM RESULT WHERE RESULT='OK' AND DATE >= '{datetime_str}'").ConfigureAwait(false));
                var ng_cnt = Convert.ToInt32(
                    await engine.ExecuteScalarAsync($"SELECT COUNT(*) FROM RESULT WHERE RESULT='NG' AND DATE >= '{datetime_str}'").ConfigureAwait(false));
                counter.BeginInvoke(new Action(() =>
                {
                    counter.UpdateCounters(ok_cnt, ng_cnt);
                }));

                DataTable dt = new DataTable();

                // Orders by ID descending and limits to recentCount, so the grid gets the newest
                // rows first.
                var query = engine.NewQuery().Select(recentColumns).From("RESULT").OrderBy("ID", false).Limit(recentCount).ToSql();
                using (DbDataReader dr = await engine.ExecuteReaderAsync(query).ConfigureAwait(false))
                {
                    // The whole result is copied into dt before the reader is disposed. This lets
                    // the queued grid update use dt after the using block ends.
                    dt.Load(dr);

                    dgv.BeginInvoke(new Action(() =>
                    {
                        dgv.SetDataSource(dt);
                    }));
                }
            }
            catch
            {
            }
        }
    }
}
