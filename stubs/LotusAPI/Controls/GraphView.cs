// Stand-in for the outside library LotusAPI (LotusAPI.Controls.Graph), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LotusAPI.Controls.Graph
{
    public enum Symbol { None, Circle, Square, Cross, X }

    // One data series, drawn as a line and/or symbols.
    public partial class Series
    {
        private readonly List<PointF> m_points = new List<PointF>();
        internal GraphView Owner;

        public string Name { get; set; } = "";
        public Color Color { get; set; } = Color.RoyalBlue;
        public bool ShowLine { get; set; } = true;
        public DashStyle LineType { get; set; } = DashStyle.Solid;
        public float LineWidth { get; set; } = 1;
        public Symbol Symbol { get; set; }
        public float SymbolSize { get; set; } = 5;
        public bool FillSymbol { get; set; }
        public Rectangle LegendBounds { get; set; }

        public void Add(double x, double y)
        {
            lock (m_points) m_points.Add(new PointF((float)x, (float)y));
            Owner?.Redraw();
        }

        public void Clear()
        {
            lock (m_points) m_points.Clear();
            Owner?.Redraw();
        }

        internal PointF[] GetPoints()
        {
            lock (m_points) return m_points.ToArray();
        }
    }

    public class SeriesCollection : Collection<Series>
    {
        private readonly GraphView m_owner;

        internal SeriesCollection(GraphView owner)
        {
            m_owner = owner;
        }

        protected override void InsertItem(int index, Series item)
        {
            item.Owner = m_owner;
            base.InsertItem(index, item);
            m_owner.Redraw();
        }
    }

    // A graph axis: visible range, ticks, grid and title.
    public class Axis
    {
        public string Text { get; set; } = "";
        public float Min { get; set; } = -1;
        public float Max { get; set; } = 1;
        public Color Color { get; set; } = Color.Gray;
        public float LineWidth { get; set; } = 1;
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Font NumberFont { get; set; } = SystemFonts.DefaultFont;
        public bool EnableGrid { get; set; } = true;
        public Color GridColor { get; set; } = Color.LightGray;
        public DashStyle GridDashStyle { get; set; } = DashStyle.Dot;
        public float GridLineWidth { get; set; } = 1;
        public int MinorTickCount { get; set; } = 5;
        public bool RotateText { get; set; }
        public bool FlipTextSide { get; set; }

        internal float Range { get { return Max > Min ? Max - Min : 1; } }

        // A 1-2-5 step giving about five major ticks.
        internal float Step()
        {
            double raw = Range / 5.0;
            double mag = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(raw)));
            double n = raw / mag;
            return (float)((n < 1.5 ? 1 : n < 3 ? 2 : n < 7 ? 5 : 10) * mag);
        }

        internal float TitleAngle { get { return RotateText ? (FlipTextSide ? -90 : 90) : 0; } }
    }

    // Line/point graph with axes, grid, title and legend.
    public partial class GraphView : Control
    {
        public GraphView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Series = new SeriesCollection(this);
        }

        public SeriesCollection Series { get; }
        public Axis Xaxis { get; } = new Axis();
        public Axis Yaxis { get; } = new Axis();
        public bool AxisEqual { get; set; }
        public float BorderWidth { get; set; } = 1;
        public Color Color { get; set; } = Color.Black;
        public Font TitleFont { get; set; } = SystemFonts.DefaultFont;
        public bool ShowLegend { get; set; } = true;
        public Font LegendFont { get; set; } = SystemFonts.DefaultFont;
        public int LegendLineLength { get; set; } = 50;
        public int LegendSpacingX { get; set; } = 20;
        public int LegendSpacingY { get; set; } = 6;

        // The visible data window: X from Xaxis.Min, Y from Yaxis.Min.
        public RectangleF CurrentROI
        {
            get { return new RectangleF(Xaxis.Min, Yaxis.Min, Xaxis.Max - Xaxis.Min, Yaxis.Max - Yaxis.Min); }
            set
            {
                Xaxis.Min = value.Left;
                Xaxis.Max = value.Right;
                Yaxis.Min = value.Top;
                Yaxis.Max = value.Bottom;
                Redraw();
            }
        }

        // Fits both axes to the data of all series, with a 5% margin.
        public void AutoScaleAxes()
        {
            float x0 = float.MaxValue, x1 = float.MinValue, y0 = float.MaxValue, y1 = float.MinValue;
            foreach (var s in Series)
            {
                foreach (var p in s.GetPoints())
                {
                    x0 = System.Math.Min(x0, p.X); x1 = System.Math.Max(x1, p.X);
                    y0 = System.Math.Min(y0, p.Y); y1 = System.Math.Max(y1, p.Y);
                }
            }
            if (x0 > x1) return;
            Fit(Xaxis, x0, x1);
            Fit(Yaxis, y0, y1);
            Redraw();
        }

        private static void Fit(Axis a, float min, float max)
        {
            float pad = (max - min) * 0.05f;
            if (pad <= 0) pad = System.Math.Max(1, System.Math.Abs(min) * 0.05f);
            a.Min = min - pad;
            a.Max = max + pad;
        }

        internal void Redraw()
        {
            if (!IsHandleCreated || IsDisposed) return;
            if (InvokeRequired) BeginInvoke((Action)Invalidate);
            else Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float top = 4;
            using (var fore = new SolidBrush(ForeColor))
            {
                if (ShowTitle && !string.IsNullOrEmpty(Text))
                {
                    g.DrawString(Text, TitleFont, fore, 4, top);
                    top += TitleFont.GetHeight(g) + 2;
                }
                if (ShowLegend)
                    top = DrawLegend(g, top, fore);

                float left = g.MeasureString("-00000", Yaxis.NumberFont).Width + Yaxis.Font.GetHeight(g) + 6;
                float bottom = Height - Xaxis.NumberFont.GetHeight(g) - Xaxis.Font.GetHeight(g) - 6;
                var plot = new RectangleF(left, top + 4, Width - left - MarginRight, bottom - top - 4);
                if (plot.Width < 10 || plot.Height < 10) return;

                float sx = plot.Width / Xaxis.Range, sy = plot.Height / Yaxis.Range;
                if (AxisEqual) sx = sy = System.Math.Min(sx, sy);
                Func<float, float> mx = v => Clamp(plot.Left + (v - Xaxis.Min) * sx);
                Func<float, float> my = v => Clamp(plot.Bottom - (v - Yaxis.Min) * sy);

                DrawXAxis(g, plot, mx, fore);
                DrawYAxis(g, plot, my, fore);

                var state = g.Save();
                g.SetClip(plot);
                foreach (var s in Series)
                    DrawSeries(g, s, mx, my);
                DrawEntities(g, mx, my);
                g.Restore(state);

                using (var pen = new Pen(Color, BorderWidth))
                    g.DrawRectangle(pen, plot.X, plot.Y, plot.Width, plot.Height);
            }
        }

        private static float Clamp(float v)
        {
            return System.Math.Max(-100000f, System.Math.Min(100000f, v));
        }

        private float DrawLegend(Graphics g, float top, Brush fore)
        {
            float x = 4, h = LegendFont.GetHeight(g) + LegendSpacingY;
            foreach (var s in Series)
            {
                float w = LegendLineLength + 4 + g.MeasureString(s.Name, LegendFont).Width;
                if (x > 4 && x + w > Width)
                {
                    x = 4;
                    top += h;
                }
                float cy = top + h / 2;
                using (var pen = new Pen(s.Color, s.LineWidth) { DashStyle = s.LineType })
                    g.DrawLine(pen, x, cy, x + LegendLineLength, cy);
                DrawSymbol(g, s, x + LegendLineLength / 2f, cy);
                g.DrawString(s.Name, LegendFont, fore, x + LegendLineLength + 4, top + LegendSpacingY / 2f);
                s.LegendBounds = new Rectangle((int)x, (int)top, (int)w, (int)h);
                x += w + LegendSpacingX;
            }
            return top + h;
        }

        private void DrawXAxis(Graphics g, RectangleF plot, Func<float, float> mx, Brush fore)
        {
            Axis a = Xaxis;
            float step = a.Step();
            using (var grid = new Pen(a.GridColor, a.GridLineWidth) { DashStyle = a.GridDashStyle })
            using (var pen = new Pen(a.Color, a.LineWidth))
            {
                for (float t = (float)System.Math.Ceiling(a.Min / step) * step; t <= a.Max; t += step)
                {
                    float px = mx(t);
                    if (a.EnableGrid) g.DrawLine(grid, px, plot.Top, px, plot.Bottom);
                    g.DrawLine(pen, px, plot.Bottom, px, plot.Bottom + 5);
                    string num = t.ToString("G5");
                    float w = g.MeasureString(num, a.NumberFont).Width;
                    g.DrawString(num, a.NumberFont, fore, px - w / 2, plot.Bottom + 5);
                }
                for (float t = (float)System.Math.Ceiling(a.Min * a.MinorTickCount / step) * step / a.MinorTickCount;
                    a.MinorTickCount > 0 && t <= a.Max; t += step / a.MinorTickCount)
                    g.DrawLine(pen, mx(t), plot.Bottom, mx(t), plot.Bottom + 2);
            }
            DrawTitle(g, a, plot.Left + plot.Width / 2, Height - a.Font.GetHeight(g) / 2 - 2, fore);
        }

        private void DrawYAxis(Graphics g, RectangleF plot, Func<float, float> my, Brush fore)
        {
            Axis a = Yaxis;
            float step = a.Step();
            using (var grid = new Pen(a.GridColor, a.GridLineWidth) { DashStyle = a.GridDashStyle })
            using (var pen = new Pen(a.Color, a.LineWidth))
            {
                for (float t = (float)System.Math.Ceiling(a.Min / step) * step; t <= a.Max; t += step)
                {
                    float py = my(t);
                    if (a.EnableGrid) g.DrawLine(grid, plot.Left, py, plot.Right, py);
                    g.DrawLine(pen, plot.Left - 5, py, plot.Left, py);
                    string num = t.ToString("G5");
                    SizeF sz = g.MeasureString(num, a.NumberFont);
                    g.DrawString(num, a.NumberFont, fore, plot.Left - 5 - sz.Width, py - sz.Height / 2);
                }
                for (float t = (float)System.Math.Ceiling(a.Min * a.MinorTickCount / step) * step / a.MinorTickCount;
                    a.MinorTickCount > 0 && t <= a.Max; t += step / a.MinorTickCount)
                    g.DrawLine(pen, plot.Left - 2, my(t), plot.Left, my(t));
            }
            DrawTitle(g, a, a.Font.GetHeight(g) / 2 + 2, plot.Top + plot.Height / 2, fore);
        }

        private static void DrawTitle(Graphics g, Axis a, float cx, float cy, Brush fore)
        {
            SizeF sz = g.MeasureString(a.Text, a.Font);
            var state = g.Save();
            g.TranslateTransform(cx, cy);
            g.RotateTransform(a.TitleAngle);
            g.DrawString(a.Text, a.Font, fore, -sz.Width / 2, -sz.Height / 2);
            g.Restore(state);
        }

        private static void DrawSeries(Graphics g, Series s, Func<float, float> mx, Func<float, float> my)
        {
            PointF[] pts = s.GetPoints();
            for (int i = 0; i < pts.Length; i++)
                pts[i] = new PointF(mx(pts[i].X), my(pts[i].Y));
            if (s.ShowLine && pts.Length > 1)
            {
                using (var pen = new Pen(s.Color, s.LineWidth) { DashStyle = s.LineType })
                    g.DrawLines(pen, pts);
            }
            foreach (var p in pts)
                DrawSymbol(g, s, p.X, p.Y);
        }

        private static void DrawSymbol(Graphics g, Series s, float x, float y)
        {
            if (s.Symbol == Symbol.None) return;
            float r = s.SymbolSize / 2;
            var rect = new RectangleF(x - r, y - r, s.SymbolSize, s.SymbolSize);
            using (var pen = new Pen(s.Color))
            using (var brush = new SolidBrush(s.Color))
            {
                switch (s.Symbol)
                {
                    case Symbol.Circle:
                        if (s.FillSymbol) g.FillEllipse(brush, rect); else g.DrawEllipse(pen, rect);
                        break;
                    case Symbol.Square:
                        if (s.FillSymbol) g.FillRectangle(brush, rect); else g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                        break;
                    case Symbol.Cross:
                    case Symbol.X:
                        g.DrawLine(pen, x - r, y - r, x + r, y + r);
                        g.DrawLine(pen, x - r, y + r, x + r, y - r);
                        break;
                }
            }
        }
    }
}
