/*
 * Draws a stacked two-part column chart: a title, a summary line with both totals and their
 * percentages, and one column per entry in Items, each scaled against the largest total. Callers
 * fill Items with AddItem or empty it with Clear. OnPaint recomputes every position from the
 * current size, fonts and margins on each repaint, so no layout is kept between paints.
 */
using Abeo.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public partial class BiStackCounterChart : UserControl
    {
        /// <summary>
        /// One column's data; Count1 and Count2 are the two stacked parts.
        /// </summary>
        public class Item
        {
            public string Label { get; set; } = "";
            public int Count1 { get; set; } = 9;
            public int Count2 { get; set; } = 1;

            public Item() { }
            public Item(string label, int count1, int count2)
            {
                Label = label;
                Count1 = count1;
                Count2 = count2;
            }
            public int Total => Count1 + Count2;
            /// <summary>
            /// Count1's share of the column total. Math.Max keeps an all-zero item at 0 instead of
            /// dividing by zero; the defaults 9 and 1 give 90.
            /// </summary>
            public float Percent => Count1 * 100f / Math.Max(1, Total);
        }

        /// <summary>
        /// Re-declared so the inherited colors appear in the designer's ABEO category with the
        /// palette editor.
        /// </summary>
        [Category("ABEO")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        new public Color BackColor { get => base.BackColor; set => base.BackColor = value; }

        [Category("ABEO")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        new public Color ForeColor { get => base.ForeColor; set => base.ForeColor = value; }

        [Category("ABEO")]
        new public Font Font { get => base.Font; set => base.Font = value; }

        [Category("ABEO")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color BaseColor { get; set; } = SolarizedColor.Base0;

        [Category("ABEO")]
        public Font TitleFont { get; set; } = new Font("Segoe UI", 16, FontStyle.Bold);

        /// <summary>
        /// Pixel width of each bar. When a column slot is narrower than this, padding drops to zero
        /// and the bar can reach into the next slot.
        /// </summary>
        [Category("ABEO")]
        public int ColumnWidth { get; set; } = 32;

        [Category("ABEO")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color Color1 { get; set; } = NiceColor.Emerald;

        [Category("ABEO")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color Color2 { get; set; } = NiceColor.Alizarin;

        [Category("ABEO")]
        public string Label1 { get; set; } = "OK";

        [Category("ABEO")]
        public string Label2 { get; set; } = "NG";

        [Category("ABEO")]
        public string PercentFormat { get; set; } = "F1";

        [Category("ABEO")]
        public string Title { get; set; } = "Title";

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Item> Items { get; set; } = new List<Item>();

        public BiStackCounterChart()
        {
            InitializeComponent();

            // Double buffering, with all painting done in OnPaint, avoids flicker. ResizeRedraw
            // repaints the whole chart on every size change, since all layout depends on Width and
            // Height.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public void Clear()
        {
            Items.Clear();
            Invalidate();
        }

        /// <summary>
        /// Does not call Invalidate, so the new column appears only on the next repaint.
        /// </summary>
        public void AddItem(string label, int count1, int count2)
        {
            Items.Add(new Item(label, count1, count2));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            var lineHeight = Font.Height;
            var titleHeight = TitleFont.Height;

            var rect = new Rectangle(Margin.Left, Margin.Top, Width - Margin.Horizontal, titleHeight);
            TextRenderer.DrawText(g, Title, TitleFont, rect, ForeColor);


            // The baseline sits one text line above the bottom margin, leaving that line for the
            // column labels.
            var yAxis = Height - lineHeight - Margin.Bottom;
            using (var pen = new Pen(BaseColor, 2))
            {
                g.DrawLine(pen, Margin.Left, yAxis, Width - Margin.Horizontal, yAxis);
            }

            var sum1 = Items.Sum(x => x.Count1);
            var sum2 = Items.Sum(x => x.Count2);
            var total = Items.Sum(x => x.Total);

            // With no counts at all, both summary percentages come out as 0 instead of dividing by
            // zero.
            if (total == 0) total = 1;

            TextRenderer.DrawText(g, $"{Label1}: {sum1} ({(sum1 * 100f / total).ToString(PercentFormat)}%)   {Label2}: {sum2} ({(sum2 * 100f / total).ToString(PercentFormat)}%)",
                Font, new Rectangle(Margin.Left, Margin.Top + titleHeight, Width - Margin.Horizontal, lineHeight), ForeColor);


            if (Items.Count == 0) return;

            // Width is split evenly among the items. A 719-pixel control with 4-pixel side margins
            // and 3 items gives 711 / 3 = 237 per slot, and a 32-pixel bar is centred with (237 -
            // 32) / 2 = 102.5 pixels on each side.
            var columnSpacing = (float)(Width - Margin.Horizontal) / Items.Count;

            var columnPadding = Math.Max((columnSpacing - ColumnWidth) / 2, 0);

            var maxCount = Math.Max(1, Items.Max(x => x.Total));
            // Usable bar height. With it, the tallest bar's top lands four text lines plus the
            // title below the top margin, so the two text lines drawn above that bar still clear
            // the summary line.
            var height = Height - 5 * lineHeight - Margin.Vertical - titleHeight;

            using (var brush1 = new SolidBrush(Color1))
            using (var brush2 = new SolidBrush(Color2))
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var item = Items[i];
                    // A null entry is skipped but keeps its slot, leaving a gap.
                    if (item == null) continue;

                    var x = i * columnSpacing + Margin.Left;

                    var textRect = new Rectangle((int)x, yAxis, (int)columnSpacing, lineHeight);
                    TextRenderer.DrawText(g, item.Label, Font, textRect, ForeColor);

                    // Bars scale with integer division against the largest total: with height 150
                    // and maxCount 10, an item with total 4 and Count2 1 gets 60 and 15 pixels.
                    var total_height = item.Total * height / maxCount;
                    var ng_height = item.Count2 * height / maxCount;

                    var x1 = (int)(x + columnPadding);
                    // The full column is filled in Color1 first, then the Count2 part is painted
                    // over its lower end, so Color1 stays visible only for the Count1 share.
                    g.FillRectangle(brush1, new Rectangle(x1, yAxis - total_height, ColumnWidth, total_height));
                    g.FillRectangle(brush2, new Rectangle(x1, yAxis - ng_height, ColumnWidth, ng_height));

                    var percentText = item.Percent.ToString(PercentFormat) + "%";
                    var percentSize = TextRenderer.MeasureText(percentText, Font);
                    // The percent text sits two lines above the bar top and is centred in the slot
                    // by its measured width.
                    textRect.Y = yAxis - total_height - 2 * lineHeight;
                    textRect.X = (int)(x + (columnSpacing - percentSize.Width) / 2);
                    textRect.Width = percentSize.Width;
                    TextRenderer.DrawText(g, percentText, Font, textRect, ForeColor);

                    var totalText = item.Total.ToString();
                    var totalSize = TextRenderer.MeasureText(totalText, Font);
                    // The total goes one line lower, directly above the bar, reusing the percent
                    // text's X and width.
                    textRect.Y += lineHeight;
                    TextRenderer.DrawText(g, totalText, Font, textRect, ForeColor);
                }
            }
        }
    }
}
