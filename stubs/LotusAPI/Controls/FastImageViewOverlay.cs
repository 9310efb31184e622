// Stand-in for the outside library LotusAPI (LotusAPI.Controls.FastImageView: mouse events in image
// coordinates, rectangle selection and overlay drawing after each render), written from this
// project's callers.
using System;
using System.Drawing;
using System.Windows.Forms;
using LotusAPI.Math;

namespace LotusAPI.Controls
{
    public partial class FastImageView
    {
        public class MouseEventArgs : EventArgs
        {
            public MouseButtons Button { get; set; }
            public Point2i Location { get; set; }
            public Point2f LocationF { get; set; }
        }

        public delegate void MouseEventHandler(FastImageView sender, MouseEventArgs e);
        public delegate void PostRenderDrawEventHandler(FastImageView c);
        public delegate void ROISelectedEventHandler(RectangleF roi);

        // Clicks, with the position in image pixels.
        public new event MouseEventHandler MouseClick;
        // Raised after the image is drawn; the handler draws overlays in image pixels.
        public event PostRenderDrawEventHandler PostRenderDrawEvent;
        // A rectangle dragged with the left button (SelectionType Rectangle), in image pixels.
        public event ROISelectedEventHandler ROISelectedEvent;

        public Font FontDebug { get; set; } = SystemFonts.DefaultFont;

        private Graphics m_overlay;
        private PointF? m_dragStart;

        public void Render() => Invalidate();

        // Image rectangle inside the control (Zoom layout) and its scale.
        private RectangleF ImageBounds(out float scale)
        {
            scale = 1;
            if (Image == null) return RectangleF.Empty;
            if (SizeMode != PictureBoxSizeMode.Zoom) return new RectangleF(0, 0, Image.Width, Image.Height);
            scale = System.Math.Min((float)ClientSize.Width / Image.Width, (float)ClientSize.Height / Image.Height);
            float w = Image.Width * scale, h = Image.Height * scale;
            return new RectangleF((ClientSize.Width - w) / 2, (ClientSize.Height - h) / 2, w, h);
        }

        private PointF ToImage(Point p)
        {
            var b = ImageBounds(out float s);
            return new PointF((p.X - b.X) / s, (p.Y - b.Y) / s);
        }

        private PointF ToView(float x, float y)
        {
            var b = ImageBounds(out float s);
            return new PointF(b.X + x * s, b.Y + y * s);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (PostRenderDrawEvent == null) return;
            m_overlay = pe.Graphics;
            try
            {
                PostRenderDrawEvent(this);
            }
            finally
            {
                m_overlay = null;
            }
        }

        public void DrawRectangle(Rect2i r, Color color, float width) => DrawRectangle(new RectangleF(r.X, r.Y, r.Width, r.Height), color, width);

        public void DrawRectangle(RectangleF r, Color color, float width)
        {
            if (m_overlay == null) return;
            var p = ToView(r.X, r.Y);
            var q = ToView(r.Right, r.Bottom);
            using (var pen = new Pen(color, width))
                m_overlay.DrawRectangle(pen, p.X, p.Y, q.X - p.X, q.Y - p.Y);
        }

        public void DrawLine(Point2f p1, Point2f p2, Color color, float width)
        {
            if (m_overlay == null) return;
            using (var pen = new Pen(color, width))
                m_overlay.DrawLine(pen, ToView(p1.X, p1.Y), ToView(p2.X, p2.Y));
        }

        // Text with a dark shadow so that it reads on any image.
        public void DrawShadowText(string text, float x, float y, Color color)
        {
            if (m_overlay == null) return;
            var p = ToView(x, y);
            using (var shadow = new SolidBrush(Color.Black))
            using (var brush = new SolidBrush(color))
            {
                m_overlay.DrawString(text, Font, shadow, p.X + 1, p.Y + 1);
                m_overlay.DrawString(text, Font, brush, p.X, p.Y);
            }
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && (SelectionType == SelectionMode.Rectangle || SelectionType == SelectionMode.RECTANGLE))
                m_dragStart = ToImage(e.Location);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var p = ToImage(e.Location);
            if (m_dragStart is PointF s && (System.Math.Abs(p.X - s.X) > 1 || System.Math.Abs(p.Y - s.Y) > 1))
                ROISelectedEvent?.Invoke(RectangleF.FromLTRB(System.Math.Min(s.X, p.X), System.Math.Min(s.Y, p.Y), System.Math.Max(s.X, p.X), System.Math.Max(s.Y, p.Y)));
            m_dragStart = null;
        }

        protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var p = ToImage(e.Location);
            MouseClick?.Invoke(this, new MouseEventArgs { Button = e.Button, LocationF = new Point2f(p.X, p.Y), Location = new Point2i((int)System.Math.Floor(p.X), (int)System.Math.Floor(p.Y)) });
        }
    }
}
