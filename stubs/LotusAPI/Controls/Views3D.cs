// Stand-in for the outside library LotusAPI (LotusAPI.Controls: OpenGL views and the scene and point
// cloud viewers bound to them), written from this project's callers. There is no OpenGL here: a view
// is a plain control that clears to its background colour and lets its viewer draw with GDI+.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LotusAPI.Math;
using LotusAPI.MV;

namespace LotusAPI.Controls
{
    public class OpenGLView : UserControl, ISupportInitialize
    {
        internal Action<Graphics> Painter;

        public OpenGLView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public bool DrawFPS { get; set; }
        public Font FontDebug { get; set; }
        public Color GLBackgroundColor { get => BackColor; set => BackColor = value; }
        public SharpGL.Version.OpenGLVersion OpenGLVersion { get; set; }
        public SharpGL.RenderContextType RenderContextType { get; set; }
        public SharpGL.RenderTrigger RenderTrigger { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            Painter?.Invoke(e.Graphics);
        }
    }

    public class PointcloudView : OpenGLView
    {
    }

    // The scene of a work cell, shown in an OpenGL view.
    public partial class SceneViewer
    {
        private readonly OpenGLView m_view;

        public string Key { get; }

        public SceneViewer(string key, OpenGLView view)
        {
            Key = key;
            m_view = view;
        }

        // Draws the scene again.
        public void Render()
        {
            m_view?.Invalidate();
        }
    }

    // Point clouds and marker points drawn into a PointcloudView, seen from above (x right, y up),
    // scaled to fit the view.
    public class PointcloudViewer
    {
        private readonly PointcloudView m_view;
        private readonly List<(GObject cloud, Color color)> m_clouds = new List<(GObject, Color)>();
        private readonly List<(Point3f point, Color color)> m_entities = new List<(Point3f, Color)>();

        public string Key { get; }
        public float EntityPointSize { get; set; } = 5;

        public PointcloudViewer(string key, PointcloudView view)
        {
            Key = key;
            m_view = view;
            m_view.Painter = Draw;
        }

        public void Add(GObject cloud, Color color)
        {
            if (cloud != null) m_clouds.Add((cloud, color));
        }

        public void AddPoint(Point3f point, Color color) => m_entities.Add((point, color));

        public void ClearEntities() => m_entities.Clear();

        public void Clear()
        {
            m_clouds.Clear();
            m_entities.Clear();
        }

        public void Render() => m_view.Invalidate();

        private static IEnumerable<Point3f> Points(GObject c)
        {
            var m = c.Matrix ?? Matrix44d.Eye();
            for (int i = 0; i < c.Count; i++)
                if (c.IsValid(i)) yield return m.Transform(c.GetVertex(i));
        }

        private void Draw(Graphics g)
        {
            var clouds = m_clouds.Select(c => (pts: Points(c.cloud).ToList(), c.color)).ToList();
            var all = clouds.SelectMany(c => c.pts).Concat(m_entities.Select(e => e.point)).ToList();
            if (all.Count == 0) return;
            float minX = all.Min(p => p.X), maxX = all.Max(p => p.X), minY = all.Min(p => p.Y), maxY = all.Max(p => p.Y);
            const int margin = 10;
            float s = System.Math.Min((m_view.Width - 2 * margin) / System.Math.Max(maxX - minX, 1e-6f), (m_view.Height - 2 * margin) / System.Math.Max(maxY - minY, 1e-6f));
            float ox = (m_view.Width - s * (maxX - minX)) / 2, oy = (m_view.Height - s * (maxY - minY)) / 2;
            Func<Point3f, PointF> at = p => new PointF(ox + s * (p.X - minX), m_view.Height - oy - s * (p.Y - minY));
            foreach (var c in clouds)
                using (var b = new SolidBrush(c.color))
                    foreach (var p in c.pts) { var q = at(p); g.FillRectangle(b, q.X, q.Y, 1, 1); }
            foreach (var e in m_entities)
                using (var b = new SolidBrush(e.color))
                {
                    var q = at(e.point);
                    g.FillRectangle(b, q.X - EntityPointSize / 2, q.Y - EntityPointSize / 2, EntityPointSize, EntityPointSize);
                }
        }
    }
}
