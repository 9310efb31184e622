// Stand-in for the outside control library Abeo.Controls (Canvas and its drawing engine), written from
// this project's callers. The engine draws texts and tables into the canvas's bitmap, one item under
// the other unless SameLine puts the next one beside the last; a table's callback is called with a
// Refresh event right after the table is drawn and with a Click event when the table is clicked.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Abeo.Controls
{
    public enum MouseEventType { Refresh, Click }

    public class CanvasMouseEvent
    {
        public MouseEventType Type { get; internal set; }
        public Point Location { get; internal set; }
    }

    public class DrawContext
    {
        public CanvasMouseEvent MouseEvent { get; internal set; }
        public Graphics Graphics { get; internal set; }
        public Rectangle CurrentBounds { get; internal set; }
    }

    // Colours and alignment of a table cell. A style made with a [min, max] range writes numbers
    // outside it in ForeColorNG.
    public class CellStyle
    {
        public const TextFormatFlags FormatAlignCenter = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color ForeColorNG { get; set; }
        public double Min { get; set; } = double.NegativeInfinity;
        public double Max { get; set; } = double.PositiveInfinity;
        public TextFormatFlags TextAlignment { get; set; }

        public CellStyle(Color backColor, Color foreColor, TextFormatFlags textAlignment = TextFormatFlags.VerticalCenter | TextFormatFlags.Left)
        {
            BackColor = backColor;
            ForeColor = ForeColorNG = foreColor;
            TextAlignment = textAlignment;
        }

        public CellStyle(double min, double max, Color backColor, Color foreColor, Color foreColorNG,
            TextFormatFlags textAlignment = TextFormatFlags.VerticalCenter | TextFormatFlags.Right)
            : this(backColor, foreColor, textAlignment)
        {
            Min = min;
            Max = max;
            ForeColorNG = foreColorNG;
        }

        // A copy with another range.
        public CellStyle MakeClone(double min, double max)
        {
            var c = (CellStyle)MemberwiseClone();
            c.Min = min;
            c.Max = max;
            return c;
        }

        internal Color TextColor(object value)
        {
            if (value is IConvertible && !(value is string) && !(value is DBNull))
            {
                double v = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (v < Min || v > Max) return ForeColorNG;
            }
            return ForeColor;
        }
    }

    public class DrawingEngine
    {
        private readonly Canvas m_canvas;
        private readonly List<(Rectangle bounds, Action<DrawContext> callback)> m_regions = new List<(Rectangle, Action<DrawContext>)>();
        private Font m_font = SystemFonts.DefaultFont;
        private int m_left, m_bottom;
        private Rectangle m_last;
        private int m_sameLine = -1;

        internal Bitmap Bitmap { get; private set; }
        public string NumberFormat { get; set; } = "F3";
        public int CellPadding { get; set; } = 4;

        internal DrawingEngine(Canvas canvas)
        {
            m_canvas = canvas;
        }

        // Starts a new drawing on the background colour, with the given left and top margins.
        public void Begin(Color background, int marginX, int marginY)
        {
            Bitmap?.Dispose();
            Bitmap = new Bitmap(System.Math.Max(1, m_canvas.ClientSize.Width), System.Math.Max(1, m_canvas.ClientSize.Height));
            using (var g = Graphics.FromImage(Bitmap)) g.Clear(background);
            m_regions.Clear();
            m_left = marginX;
            m_bottom = marginY;
            m_last = new Rectangle(marginX, marginY, 0, 0);
            m_sameLine = -1;
            m_canvas.Invalidate();
        }

        public void SetFont(Font font)
        {
            m_font = font;
        }

        // The next item goes to the right of the last one, spacing pixels away.
        public void SameLine(int spacing)
        {
            m_sameLine = spacing;
        }

        // Leaves an empty line.
        public void LineBreak()
        {
            m_bottom += m_font.Height;
        }

        private Rectangle Place(Size size)
        {
            var r = m_sameLine >= 0 ? new Rectangle(m_last.Right + m_sameLine, m_last.Top, size.Width, size.Height)
                : new Rectangle(m_left, m_bottom, size.Width, size.Height);
            m_sameLine = -1;
            m_last = r;
            m_bottom = System.Math.Max(m_bottom, r.Bottom);
            return r;
        }

        private Graphics Begun()
        {
            if (Bitmap == null) Begin(m_canvas.BackColor, 0, 0);
            return Graphics.FromImage(Bitmap);
        }

        public void Text(string text, Color color)
        {
            using (var g = Begun())
            {
                var r = Place(TextRenderer.MeasureText(g, text ?? "", m_font));
                TextRenderer.DrawText(g, text ?? "", m_font, r, color, TextFormatFlags.Left);
            }
            m_canvas.Invalidate();
        }

        private string CellText(object v) => v is double || v is float ? Convert.ToDouble(v).ToString(NumberFormat) : v?.ToString() ?? "";

        // styleDictionary keys are Point(row, column).
        public void Table(DataTable dt, Color borderColor, bool show_header = true, int thickness = 1,
            CellStyle headerStyle = null, CellStyle cellStyle = null,
            Dictionary<Point, CellStyle> styleDictionary = null, Action<DrawContext> mouseCallback = null)
        {
            if (dt == null) return;
            headerStyle = headerStyle ?? new CellStyle(SystemColors.Control, SystemColors.ControlText);
            cellStyle = cellStyle ?? new CellStyle(Color.White, Color.Black);
            using (var g = Begun())
            {
                int cols = dt.Columns.Count, pad = CellPadding;
                int rowH = m_font.Height + 2 * pad;
                var widths = Enumerable.Range(0, cols).Select(c =>
                    dt.Rows.Cast<DataRow>().Select(r => CellText(r[c]))
                      .Concat(show_header ? new[] { dt.Columns[c].ColumnName } : new string[0])
                      .Select(t => TextRenderer.MeasureText(g, t, m_font).Width + 2 * pad).DefaultIfEmpty(2 * pad).Max()).ToArray();
                int rows = dt.Rows.Count + (show_header ? 1 : 0);
                var bounds = Place(new Size(widths.Sum(), rows * rowH));
                int y = bounds.Top;
                using (var pen = new Pen(borderColor, thickness))
                {
                    for (int r = -1; r < dt.Rows.Count; r++)
                    {
                        if (r < 0 && !show_header) continue;
                        int x = bounds.Left;
                        for (int c = 0; c < cols; c++)
                        {
                            var cell = new Rectangle(x, y, widths[c], rowH);
                            object value = r < 0 ? dt.Columns[c].ColumnName : dt.Rows[r][c];
                            CellStyle st = r < 0 ? headerStyle : styleDictionary != null && styleDictionary.TryGetValue(new Point(r, c), out var s) ? s : cellStyle;
                            using (var b = new SolidBrush(st.BackColor)) g.FillRectangle(b, cell);
                            var text = Rectangle.Inflate(cell, -pad, 0);
                            TextRenderer.DrawText(g, r < 0 ? (string)value : CellText(value), m_font, text, r < 0 ? st.ForeColor : st.TextColor(value), st.TextAlignment);
                            g.DrawRectangle(pen, cell);
                            x += widths[c];
                        }
                        y += rowH;
                    }
                }
                if (mouseCallback != null)
                {
                    m_regions.Add((bounds, mouseCallback));
                    mouseCallback(new DrawContext { MouseEvent = new CanvasMouseEvent { Type = MouseEventType.Refresh }, Graphics = g, CurrentBounds = bounds });
                }
            }
            m_canvas.Invalidate();
        }

        internal void Click(Point p)
        {
            foreach (var (bounds, callback) in m_regions.ToArray())
            {
                if (!bounds.Contains(p)) continue;
                using (var g = Graphics.FromImage(Bitmap))
                    callback(new DrawContext { MouseEvent = new CanvasMouseEvent { Type = MouseEventType.Click, Location = p }, Graphics = g, CurrentBounds = bounds });
            }
        }
    }

    // Shows what its Painter draws.
    public class Canvas : UserControl
    {
        public DrawingEngine Painter { get; }
        // Colours of the scroll bar (set by the designer).
        public Color ScrollbarThumbColor { get; set; } = Color.Gray;
        public Color ScrollbarTrackColor { get; set; } = Color.LightGray;

        public Canvas()
        {
            Painter = new DrawingEngine(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (Painter.Bitmap != null) e.Graphics.DrawImageUnscaled(Painter.Bitmap, 0, 0);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && Painter.Bitmap != null) Painter.Click(e.Location);
        }
    }
}
