// Stand-in for the outside library LotusAPI (graph overlay entities: lines, rectangles, circles,
// text drawn over the series in graph coordinates), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using LotusAPI.Controls.Graph;
using LotusAPI.Math;

namespace LotusAPI.Controls.Graph
{
    public partial class Series
    {
        public Series()
        {
        }

        public Series(string name, Color color)
        {
            Name = name;
            Color = color;
        }

        // A line width of 0 draws the symbols only.
        public Series(string name, Color color, float lineWidth, float symbolSize, Symbol symbol) : this(name, color)
        {
            LineWidth = lineWidth;
            ShowLine = lineWidth > 0;
            SymbolSize = symbolSize;
            Symbol = symbol;
        }

        public Series(string name, Color color, float lineWidth, Symbol symbol, System.Drawing.Drawing2D.DashStyle lineType) : this(name, color)
        {
            LineWidth = lineWidth;
            Symbol = symbol;
            LineType = lineType;
        }

        public void Add(Point2f p) => Add(p.X, p.Y);

        public void AddRange(IEnumerable<Point2f> points)
        {
            foreach (var p in points) Add(p.X, p.Y);
        }
    }

    public partial class GraphView
    {
        private readonly List<Entity> m_entities = new List<Entity>();

        public abstract class Entity
        {
            public Color LineColor { get; set; } = Color.White;
            public float LineWidth { get; set; } = 1;
            internal abstract void Draw(Graphics g, Func<float, float> mx, Func<float, float> my, Font font);
        }

        public class LineEntity : Entity
        {
            public Point2f P1 { get; set; }
            public Point2f P2 { get; set; }

            internal override void Draw(Graphics g, Func<float, float> mx, Func<float, float> my, Font font)
            {
                using (var pen = new Pen(LineColor, LineWidth))
                    g.DrawLine(pen, mx(P1.X), my(P1.Y), mx(P2.X), my(P2.Y));
            }
        }

        public class RectangleEntity : Entity
        {
            public Rect2f Rectangle { get; set; }
            public Color FillColor { get; set; } = Color.Empty;

            internal override void Draw(Graphics g, Func<float, float> mx, Func<float, float> my, Font font)
            {
                float x0 = mx(Rectangle.Left), x1 = mx(Rectangle.Right), y0 = my(Rectangle.Top), y1 = my(Rectangle.Bottom);
                if (!FillColor.IsEmpty)
                    using (var brush = new SolidBrush(FillColor))
                        g.FillRectangle(brush, System.Math.Min(x0, x1), System.Math.Min(y0, y1), System.Math.Abs(x1 - x0), System.Math.Abs(y1 - y0));
                using (var pen = new Pen(LineColor, LineWidth))
                    g.DrawRectangle(pen, System.Math.Min(x0, x1), System.Math.Min(y0, y1), System.Math.Abs(x1 - x0), System.Math.Abs(y1 - y0));
            }
        }

        public class CircleEntity : Entity
        {
            public Point2f Center { get; set; }
            public float Radius { get; set; }

            internal override void Draw(Graphics g, Func<float, float> mx, Func<float, float> my, Font font)
            {
                float x0 = mx(Center.X - Radius), x1 = mx(Center.X + Radius), y0 = my(Center.Y - Radius), y1 = my(Center.Y + Radius);
                using (var pen = new Pen(LineColor, LineWidth))
                    g.DrawEllipse(pen, System.Math.Min(x0, x1), System.Math.Min(y0, y1), System.Math.Abs(x1 - x0), System.Math.Abs(y1 - y0));
            }
        }

        public class TextEntity : Entity
        {
            public Point2f Position { get; set; }
            public string Text { get; set; } = "";

            internal override void Draw(Graphics g, Func<float, float> mx, Func<float, float> my, Font font)
            {
                using (var brush = new SolidBrush(LineColor))
                    g.DrawString(Text, font, brush, mx(Position.X), my(Position.Y));
            }
        }

        public void Add(Entity entity)
        {
            lock (m_entities) m_entities.Add(entity);
            Redraw();
        }

        public void ClearEntities()
        {
            lock (m_entities) m_entities.Clear();
            Redraw();
        }

        public void Clear()
        {
            foreach (var s in Series) s.Clear();
            ClearEntities();
        }

        public void DrawRectangle(RectangleF rect, Color color, float width) => Add(new RectangleEntity { Rectangle = rect, LineColor = color, LineWidth = width });
        public void DrawRectangle(RectangleF rect, Color lineColor, Color fillColor) => Add(new RectangleEntity { Rectangle = rect, LineColor = lineColor, FillColor = fillColor });

        public delegate void ROISelectedEventHandler(RectangleF rect);

        // A rectangle dragged over the plot with the left button, in graph units.
        public event ROISelectedEventHandler ROISelectedEvent;

        private Func<float, float> m_mx, m_my;
        private PointF? m_dragStart;

        // Graph units of a point of the control (from the last drawing's axis mapping).
        private PointF ToGraph(Point p)
        {
            float ax = m_mx(1) - m_mx(0), bx = m_mx(0), ay = m_my(1) - m_my(0), by = m_my(0);
            return new PointF(ax == 0 ? 0 : (p.X - bx) / ax, ay == 0 ? 0 : (p.Y - by) / ay);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == System.Windows.Forms.MouseButtons.Left && m_mx != null) m_dragStart = ToGraph(e.Location);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (m_dragStart is PointF s && m_mx != null)
            {
                var p = ToGraph(e.Location);
                if (p != s) ROISelectedEvent?.Invoke(RectangleF.FromLTRB(System.Math.Min(s.X, p.X), System.Math.Min(s.Y, p.Y), System.Math.Max(s.X, p.X), System.Math.Max(s.Y, p.Y)));
            }
            m_dragStart = null;
        }
        private void DrawEntities(Graphics g, Func<float, float> mx, Func<float, float> my)
        {
            m_mx = mx;
            m_my = my;
            Entity[] list;
            lock (m_entities) list = m_entities.ToArray();
            foreach (var e in list) e.Draw(g, mx, my, Font);
        }
    }
}

namespace LotusAPI.Extensions
{
    // Drawing of LotusAPI.Math shapes on a graph.
    public static class GraphViewExtensions
    {
        public static void DrawText(this GraphView graph, string text, Point2f pos, Color color) => graph.Add(new GraphView.TextEntity { Text = text, Position = pos, LineColor = color });
        public static void DrawLine(this GraphView graph, Point2f p1, Point2f p2, Color color, float width) => graph.Add(new GraphView.LineEntity { P1 = p1, P2 = p2, LineColor = color, LineWidth = width });
        public static void DrawCircle(this GraphView graph, Circle c, Color color, float width) => graph.Add(new GraphView.CircleEntity { Center = c.Center, Radius = c.Radius, LineColor = color, LineWidth = width });

        // The line drawn over length (graph units) centred on its point.
        public static void DrawLine(this GraphView graph, Line2f line, Color color, float length, float width)
        {
            var d = line.Direction.ToPoint2f();
            graph.DrawLine(line.Point - (length / 2) * d, line.Point + (length / 2) * d, color, width);
        }
    }
}
