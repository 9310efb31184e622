// Stand-in for the outside control library Abeo.Controls (AdvancedDataGrid), written from this
// project's callers. A read-only grid over a DataTable: header and alternating row colours,
// numbers in NumberFormat, and the colours of the first ColorMap whose column cell reads its value.
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LotusAPI;

namespace Abeo.Controls
{
    public class AdvancedDataGrid : DataGridView
    {
        private List<ColorMap> m_colorMaps = new List<ColorMap>();

        public AdvancedDataGrid()
        {
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            EnableHeadersVisualStyles = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public Color CellBorderColor { get => GridColor; set => GridColor = value; }
        public bool CellColorMode { get; set; }
        public int CellTextPadding { get; set; }
        public bool ColumnBorderOnly { get; set; }
        public bool ExpandLastColumn { get; set; }
        public bool StretchRows { get; set; }
        public bool UniformColumnSize { get; set; }
        public bool ShowSelection { get; set; } = true;
        public string NumberFormat { get; set; } = "F3";
        public Color SelectionColor { get; set; } = SystemColors.Highlight;
        public Color HeaderBackColor { get; set; } = SystemColors.Control;
        public Color HeaderForeColor { get; set; } = SystemColors.ControlText;
        public Font HeaderFont { get; set; }
        public Color ItemBackColorEven { get; set; } = Color.White;
        public Color ItemBackColorOdd { get; set; } = Color.White;
        public Color ItemForeColorEven { get; set; } = Color.Black;
        public Color ItemForeColorOdd { get; set; } = Color.Black;
        public bool ShowHeader { get => ColumnHeadersVisible; set => ColumnHeadersVisible = value; }
        public new Color BackColor { get => BackgroundColor; set => BackgroundColor = value; }

        public List<ColorMap> ColorMaps
        {
            get => m_colorMaps;
            set { m_colorMaps = value ?? new List<ColorMap>(); Invalidate(); }
        }

        public void SetDataSource(DataTable dt)
        {
            DataSource = dt;
            ColumnHeadersDefaultCellStyle.BackColor = HeaderBackColor;
            ColumnHeadersDefaultCellStyle.ForeColor = HeaderForeColor;
            if (HeaderFont != null) ColumnHeadersDefaultCellStyle.Font = HeaderFont;
            if (ExpandLastColumn && Columns.Count > 0) Columns[Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0) return;
            bool even = e.RowIndex % 2 == 0;
            e.CellStyle.BackColor = even ? ItemBackColorEven : ItemBackColorOdd;
            e.CellStyle.ForeColor = even ? ItemForeColorEven : ItemForeColorOdd;
            e.CellStyle.SelectionBackColor = ShowSelection ? SelectionColor : e.CellStyle.BackColor;
            e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
            if (e.Value is double || e.Value is float)
            {
                e.Value = System.Convert.ToDouble(e.Value).ToString(NumberFormat);
                e.FormattingApplied = true;
            }
            var row = Rows[e.RowIndex];
            var map = m_colorMaps.FirstOrDefault(m => Columns.Contains(m.ColumnName)
                && (row.Cells[m.ColumnName].Value?.ToString() ?? "") == m.Value
                && (!CellColorMode || Columns[e.ColumnIndex].Name == m.ColumnName));
            if (map != null)
            {
                e.CellStyle.BackColor = e.CellStyle.SelectionBackColor = map.BackColor;
                e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor = map.ForeColor;
            }
        }
    }
}
