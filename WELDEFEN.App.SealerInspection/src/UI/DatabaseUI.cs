/*
 * Shows result records in a list view with filters for period, day, model and result. Every filter
 * change runs RefreshRecords, which runs the matching DbUtils query and passes the table to
 * SetDataSource. SetDataSource may drop the result-folder column and fills in the totals.
 * InitModels resets the filters while m_updating keeps their change events from querying.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LotusAPI;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// Database page: the result records of a day (or this week, month, year), filtered by model
    /// and result; double-clicking a row opens its result folder in the result viewer.
    /// </summary>
    public class DatabaseUI : UserControl
    {
        ComboBox m_cbPeriod = PageStyle.Combo("선택일", "이번 주", "이번 달", "올해");
        DateTimePicker m_dtDay = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 140, Font = PageStyle.Font };
        ComboBox m_cbModel = PageStyle.Combo("All");
        ComboBox m_cbResult = PageStyle.Combo("All", "OK", "NG");
        System.Windows.Forms.Label m_lblCount = PageStyle.Caption("");
        WELDEFEN.UIControls.ListView m_lvRecords = new WELDEFEN.UIControls.ListView();
        /// <summary>
        /// True while InitModels sets the filters, so their change handlers return without
        /// querying.
        /// </summary>
        bool m_updating = false;

        public DatabaseUI()
        {
            BackColor = PageStyle.Back;
            m_lvRecords.Dock = DockStyle.Fill;
            m_lvRecords.Font = PageStyle.Font;
            m_lvRecords.ContentBackColor = PageStyle.Content;
            m_lvRecords.HeaderBackColor = PageStyle.Header;
            m_lvRecords.HeaderForeColor = Color.FromArgb(218, 223, 225);
            m_lvRecords.ItemForeColor = PageStyle.Text;
            m_lvRecords.RowColorEven = PageStyle.Back;
            m_lvRecords.RowColorOdd = PageStyle.Content;
            m_lvRecords.EnableSelection = true;
            m_lvRecords.ColumnNameMap = DbUtils.ColumnNameMap;
            // Rows whose result column is NG are drawn in the NG colour.
            m_lvRecords.ColorMaps = new List<ColorMap>()
            {
                new ColorMap() { ColumnName = DbUtils.COL_RESULT, Value = "NG", ForeColor = PageStyle.Back, BackColor = PageStyle.NG }
            };
            // Like Home's history: the row is looked up again by its Date value.
            m_lvRecords.ItemDoubleClickEvent += HomeUI.OpenResult;

            Controls.Add(m_lvRecords);
            Controls.Add(PageStyle.Toolbar(PageStyle.Caption("기간"), m_cbPeriod, m_dtDay,
                PageStyle.Caption("차종"), m_cbModel, PageStyle.Caption("결과"), m_cbResult, m_lblCount));

            m_cbPeriod.SelectedIndexChanged += (o, e) => RefreshRecords();
            m_dtDay.ValueChanged += (o, e) => RefreshRecords();
            m_cbModel.SelectedIndexChanged += (o, e) => RefreshRecords();
            m_cbResult.SelectedIndexChanged += (o, e) => RefreshRecords();
        }

        /// <summary>
        /// Fills the model filter from Global.Models and puts every filter back to today / All
        /// without querying; the caller sets the data source next.
        /// </summary>
        public void InitModels()
        {
            m_updating = true;
            m_cbModel.Items.Clear();
            m_cbModel.Items.Add("All");
            // Each model name is listed once after All.
            m_cbModel.Items.AddRange(Global.Models.Select(x => x.ModelName).Distinct().ToArray());
            m_cbModel.SelectedIndex = m_cbResult.SelectedIndex = m_cbPeriod.SelectedIndex = 0;
            m_dtDay.Value = DateTime.Today;
            m_dtDay.Enabled = true;
            m_updating = false;
        }

        public void SetDataSource(DataTable dt)
        {
            // When ShowImagePath is off, the result-folder column is removed from the table
            // itself, not only hidden.
            if (dt != null && !Global.Settings.ShowImagePath && dt.Columns.Contains(DbUtils.COL_RESULT_DIR))
                dt.Columns.Remove(DbUtils.COL_RESULT_DIR);
            m_lvRecords.DataSource = dt;
            // OK and NG count the rows whose result column equals exactly that text; rows with any
            // other value count only in the total.
            m_lblCount.Text = dt == null ? "" : string.Format("합계 {0}  OK {1}  NG {2}", dt.Rows.Count,
                dt.Select(DbUtils.COL_RESULT + "='OK'").Length, dt.Select(DbUtils.COL_RESULT + "='NG'").Length);
        }

        private void RefreshRecords()
        {
            if (m_updating) return;
            string result = m_cbResult.Text, model = m_cbModel.Text;
            // The day picker only applies to the single-day period.
            m_dtDay.Enabled = m_cbPeriod.SelectedIndex == 0;
            switch (m_cbPeriod.SelectedIndex)
            {
                case 1: SetDataSource(DbUtils.GetThisWeekRecords(result, model)); break;
                case 2: SetDataSource(DbUtils.GetThisMonthRecords(result, model)); break;
                case 3: SetDataSource(DbUtils.GetThisYearRecords(result, model)); break;
                // The chosen day is passed as an offset from today, so yesterday is -1; the model
                // and result texts are passed as shown, including All.
                default: SetDataSource(DbUtils.GetDayRecords((m_dtDay.Value.Date - DateTime.Today).Days, result, model)); break;
            }
        }
    }
}
