// Stand-in for the outside library LotusAPI (LotusAPI.Robotics.ShiftOffsetView), written from this
// project's callers. A grid of labels: for X..Rz the shift (coloured OK/NG against its limit) and the
// offset, then the fitness and overlap with their verdict colours. The SHIFT and OFFSET header
// buttons raise their events.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace LotusAPI.Robotics
{
    public class ShiftOffsetView : UserControl
    {
        private static readonly string[] s_axes = { "X", "Y", "Z", "Rx", "Ry", "Rz" };
        private readonly TableLayoutPanel m_table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 9 };
        private readonly Label[] m_shift = new Label[6];
        private readonly Label[] m_offset = new Label[6];
        private readonly Label m_fit;
        private readonly Label m_ovl;
        private readonly Label m_fitName;
        private readonly Label m_ovlName;
        private Color m_itemBack = Color.White;
        private Color m_itemFore = Color.Black;

        public event EventHandler ShiftButtonClickEvent;
        public event EventHandler OffsetButtonClickEvent;

        public Color ItemColor_OK { get; set; } = Color.LimeGreen;
        public Color ItemColor_NG { get; set; } = Color.Red;
        public string ItemNumberFormat { get; set; } = "F3";
        public string LabelFit { get => m_fitName.Text; set => m_fitName.Text = value; }
        public string LabelOvl { get => m_ovlName.Text; set => m_ovlName.Text = value; }
        public Font TextFont { get => m_table.Font; set => m_table.Font = value; }

        public Color ItemBackColor
        {
            get => m_itemBack;
            set { m_itemBack = value; Reset(); }
        }

        public Color ItemForeColor
        {
            get => m_itemFore;
            set { m_itemFore = value; Reset(); }
        }

        public ShiftOffsetView()
        {
            for (int c = 0; c < 3; c++) m_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, c == 0 ? 20 : 40));
            for (int r = 0; r < 9; r++) m_table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / 9));
            var btShift = new Button { Name = "btShift", Text = "SHIFT", Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat };
            var btOffset = new Button { Name = "btOffset", Text = "OFFSET", Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat };
            btShift.Click += (s, e) => ShiftButtonClickEvent?.Invoke(this, e);
            btOffset.Click += (s, e) => OffsetButtonClickEvent?.Invoke(this, e);
            m_table.Controls.Add(btShift, 1, 0);
            m_table.Controls.Add(btOffset, 2, 0);
            for (int i = 0; i < 6; i++)
            {
                m_table.Controls.Add(Cell("name" + s_axes[i], s_axes[i]), 0, i + 1);
                m_table.Controls.Add(m_shift[i] = Cell("shift" + s_axes[i], ""), 1, i + 1);
                m_table.Controls.Add(m_offset[i] = Cell("offset" + s_axes[i], ""), 2, i + 1);
            }
            m_table.Controls.Add(m_fitName = Cell("nameFit", "FIT"), 0, 7);
            m_table.Controls.Add(m_fit = Cell("fit", ""), 1, 7);
            m_table.Controls.Add(m_ovlName = Cell("nameOvl", "OVL"), 0, 8);
            m_table.Controls.Add(m_ovl = Cell("ovl", ""), 1, 8);
            m_table.SetColumnSpan(m_fit, 2);
            m_table.SetColumnSpan(m_ovl, 2);
            Controls.Add(m_table);
            Reset();
        }

        private static Label Cell(string name, string text) => new Label
        {
            Name = name, Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight, Margin = new Padding(1),
        };

        private string Num(double v) => v.ToString(ItemNumberFormat, CultureInfo.InvariantCulture);

        private void Show(Label l, string text, Color back)
        {
            l.Text = text;
            l.BackColor = back;
            l.ForeColor = m_itemFore;
        }

        // Clears every value back to "--".
        public void Reset()
        {
            foreach (var l in m_shift) Show(l, "--", m_itemBack);
            foreach (var l in m_offset) Show(l, "--", m_itemBack);
            Show(m_fit, "--", m_itemBack);
            Show(m_ovl, "--", m_itemBack);
        }

        public void SetOffset(ShiftOffset offset)
        {
            if (offset == null) return;
            double[] v = { offset.DX, offset.DY, offset.DZ, offset.DRx, offset.DRy, offset.DRz };
            for (int i = 0; i < 6; i++) Show(m_offset[i], Num(v[i]), m_itemBack);
        }

        // Each component is coloured against its own [min, max]; without a limit all are OK.
        public void SetShiftPose(RobotPose pose, ShiftLimit limit)
        {
            double[] v = { pose.X, pose.Y, pose.Z, pose.Rx, pose.Ry, pose.Rz };
            double[] min = limit == null ? null : new[] { limit.X_min, limit.Y_min, limit.Z_min, limit.Rx_min, limit.Ry_min, limit.Rz_min };
            double[] max = limit == null ? null : new[] { limit.X_max, limit.Y_max, limit.Z_max, limit.Rx_max, limit.Ry_max, limit.Rz_max };
            for (int i = 0; i < 6; i++)
            {
                bool ok = limit == null || (v[i] >= min[i] && v[i] <= max[i]);
                Show(m_shift[i], Num(v[i]), ok ? ItemColor_OK : ItemColor_NG);
            }
        }

        public void SetFitness(double fitness, bool ok) => Show(m_fit, Num(fitness), ok ? ItemColor_OK : ItemColor_NG);

        public void SetOverlap(double overlap, bool ok) => Show(m_ovl, Num(overlap), ok ? ItemColor_OK : ItemColor_NG);
    }
}
