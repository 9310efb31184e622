/*
 * Wraps an owner-drawn Windows Forms list in details mode. Setting DataSource or ColumnNameMap
 * rebuilds all columns and items and then recolours them, while setting the colour map list or the
 * row and item colours only recolours. Item i always stands for table row i, and both recolouring
 * and the double-click event rely on that pairing. Changes made inside an already assigned table
 * show only after DataSource is set again. The draw handlers paint headers and cells from the
 * stored colours, and show a selected row in colour set 1 while selection is enabled.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LotusAPI;

namespace WELDEFEN.UIControls
{
    /// <summary>
    /// Shows a DataTable in an inner details list (View), one item per row in table order, with
    /// headers renamed by ColumnNameMap and rows coloured even/odd or by the first matching
    /// ColorMap. A double-clicked row is raised as a map of raw column name to cell text.
    /// </summary>
    public class ListView : UIControl
    {
        public delegate void ItemDoubleClickEventHandler(Dictionary<string, string> data);
        /// <summary>
        /// Each double-click raises a new dictionary keyed by the raw column names, not by the
        /// mapped header names.
        /// </summary>
        public event ItemDoubleClickEventHandler ItemDoubleClickEvent;

        DataTable m_table;
        /// <summary>
        /// May be null; a column without an entry keeps its raw name as the header.
        /// </summary>
        Dictionary<string, string> m_columnNameMap;
        /// <summary>
        /// Never null, because the setter replaces null with an empty list.
        /// </summary>
        List<ColorMap> m_colorMaps = new List<ColorMap>();
        Color m_headerBackColor = Color.FromArgb(0, 54, 66);
        Color m_headerForeColor = Color.FromArgb(218, 223, 225);
        Color m_itemForeColor = Color.FromArgb(239, 231, 212);
        Color m_rowColorEven = Color.FromArgb(0, 33, 44);
        Color m_rowColorOdd = Color.FromArgb(0, 44, 55);

        [Browsable(false)]
        public System.Windows.Forms.ListView View { get; } = new System.Windows.Forms.ListView();

        [Browsable(false)]
        public DataTable DataSource { get { return m_table; } set { m_table = value; Rebuild(); } }

        [Browsable(false)]
        public Dictionary<string, string> ColumnNameMap { get { return m_columnNameMap; } set { m_columnNameMap = value; Rebuild(); } }

        /// <summary>
        /// Editing the list in place does not recolour; call UpdateColor or assign the list again.
        /// </summary>
        [Browsable(false)]
        public List<ColorMap> ColorMaps { get { return m_colorMaps; } set { m_colorMaps = value ?? new List<ColorMap>(); UpdateColor(); } }

        /// <summary>
        /// When false, any selection is cleared as soon as it is made, and drawing ignores the
        /// selected state.
        /// </summary>
        [Category("WELDEFEN")]
        public bool EnableSelection { get; set; } = true;

        /// <summary>
        /// Headers are painted from these colours in DrawColumnHeader, so a change only needs a
        /// repaint.
        /// </summary>
        [Category("WELDEFEN")]
        public Color HeaderBackColor { get { return m_headerBackColor; } set { m_headerBackColor = value; View.Invalidate(); } }

        [Category("WELDEFEN")]
        public Color HeaderForeColor { get { return m_headerForeColor; } set { m_headerForeColor = value; View.Invalidate(); } }

        [Category("WELDEFEN")]
        public Color ItemForeColor { get { return m_itemForeColor; } set { m_itemForeColor = value; UpdateColor(); } }

        [Category("WELDEFEN")]
        public Color RowColorEven { get { return m_rowColorEven; } set { m_rowColorEven = value; UpdateColor(); } }

        [Category("WELDEFEN")]
        public Color RowColorOdd { get { return m_rowColorOdd; } set { m_rowColorOdd = value; UpdateColor(); } }

        /// <summary>
        /// Keeps the inner list's background equal to the content colour, so the empty area below
        /// the last row matches.
        /// </summary>
        public override Color ContentBackColor { get { return base.ContentBackColor; } set { base.ContentBackColor = View.BackColor = value; } }

        public ListView()
        {
            View.View = System.Windows.Forms.View.Details;
            View.FullRowSelect = true;
            View.MultiSelect = false;
            View.BorderStyle = BorderStyle.None;
            View.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            View.BackColor = ContentBackColor;
            // OwnerDraw is what raises DrawColumnHeader and DrawSubItem. Without it the handlers
            // below never run and the stock colours show.
            View.OwnerDraw = true;
            View.Dock = DockStyle.Fill;
            Controls.Add(View);

            View.DrawColumnHeader += (o, e) =>
            {
                using (var br = new SolidBrush(HeaderBackColor))
                    e.Graphics.FillRectangle(br, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, e.Bounds, HeaderForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            };
            // In details mode the sub-items draw the whole row; a selected row takes colour set 1.
            View.DrawSubItem += (o, e) =>
            {
                // A selected row is highlighted only while EnableSelection is set.
                bool sel = EnableSelection && e.Item.Selected;
                using (var br = new SolidBrush(sel ? ContentBackColor1 : e.Item.BackColor))
                    e.Graphics.FillRectangle(br, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.Font, e.Bounds, sel ? ForeColor1 : e.Item.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            };
            View.SelectedIndexChanged += (o, e) =>
            {
                if (!EnableSelection && View.SelectedIndices.Count > 0)
                    View.SelectedItems.Clear();
            };
            View.MouseDoubleClick += (o, e) =>
            {
                // A double-click on empty space hits no item and is ignored.
                var item = View.HitTest(e.Location).Item;
                if (item == null || m_table == null || ItemDoubleClickEvent == null)
                    return;
                // item.Index can be used as the row index only because Rebuild adds one item per
                // row in table order.
                var row = m_table.Rows[item.Index];
                var data = new Dictionary<string, string>();
                foreach (DataColumn c in m_table.Columns)
                    data[c.ColumnName] = row[c].ToString();
                ItemDoubleClickEvent(data);
            };
        }

        void Rebuild()
        {
            // BeginUpdate and EndUpdate suspend repainting while every column and item is
            // replaced.
            View.BeginUpdate();
            View.Items.Clear();
            View.Columns.Clear();
            if (m_table != null)
            {
                foreach (DataColumn c in m_table.Columns)
                {
                    string name;
                    if (m_columnNameMap == null || !m_columnNameMap.TryGetValue(c.ColumnName, out name))
                        name = c.ColumnName;
                    // The column key is the raw column name and the visible header text is the
                    // mapped name.
                    View.Columns.Add(c.ColumnName, name);
                }
                // Each row's first value becomes the item text and the remaining values become its
                // sub-items.
                View.Items.AddRange(m_table.Rows.Cast<DataRow>()
                    .Select(r => new ListViewItem(r.ItemArray.Select(v => v.ToString()).ToArray())).ToArray());
                // Each column fits the wider of its header and its longest cell.
                foreach (ColumnHeader h in View.Columns)
                    h.Width = View.Items.Cast<ListViewItem>().Select(i => i.SubItems[h.Index].Text).Append(h.Text)
                        .Max(t => TextRenderer.MeasureText(t, Font).Width) + 12;
            }
            View.EndUpdate();
            // Recolouring runs after EndUpdate because UpdateColor opens its own update block.
            UpdateColor();
        }

        /// <summary>
        /// Recolours every row: even/odd row colours first, then the first ColorMap whose
        /// ColumnName cell reads its Value.
        /// </summary>
        public void UpdateColor()
        {
            // With no table there are no items to colour.
            if (m_table == null)
                return;
            View.BeginUpdate();
            // The loop stops at the shorter of the item list and the table, so the two cannot be
            // indexed out of step.
            for (int i = 0; i < View.Items.Count && i < m_table.Rows.Count; i++)
            {
                var item = View.Items[i];
                // A map naming a column the table lacks is skipped. The cell text must equal Value
                // exactly, and the first match in list order wins.
                var map = m_colorMaps.FirstOrDefault(m => m_table.Columns.Contains(m.ColumnName) && m_table.Rows[i][m.ColumnName].ToString() == m.Value);
                // For example, with one map whose ColumnName is Result and whose Value is NG, any
                // row reading NG takes that map's colours. The other rows alternate, with row 0 in
                // the even colour and row 1 in the odd colour.
                item.BackColor = map != null ? map.BackColor : (i % 2 == 0 ? RowColorEven : RowColorOdd);
                item.ForeColor = map != null ? map.ForeColor : ItemForeColor;
            }
            View.EndUpdate();
        }
    }
}
