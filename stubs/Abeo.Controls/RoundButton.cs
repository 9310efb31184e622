// Stand-in for the outside control library Abeo.Controls (rounded button), written from this project's callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Abeo.Controls.Roundable
{
    [Flags]
    public enum Corners
    {
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8
    }

    public enum SizeMode
    {
        Normal,
        Stretch,
        Contain,
        Zoom
    }

    public enum TagLocation
    {
        Left,
        Top,
        Right,
        Bottom
    }

    // Button drawn as a rounded rectangle with state colours, an optional image, icon, side tag and text.
    public class RoundButton : Control
    {
        private bool m_checked;
        private bool m_over;
        private bool m_down;

        public RoundButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            // A font of its own (callers measure the text before they add the button to a panel) and
            // text colours that read on the dark panels the callers put it on.
            Font = new Font("Segoe UI", 9F);
            ForeColor = ForeColorMouseOver = ForeColorMouseDown = ForeColorChecked = Color.FromArgb(239, 231, 212);
        }

        public Color BorderColor { get; set; }
        public Corners BorderCorners { get; set; }
        public int BorderRadius { get; set; }
        public int BorderThickness { get; set; }
        public bool CheckEnable { get; set; }
        public bool IsExclusive { get; set; }
        public Color ContentBackColor { get; set; }
        public Color ContentBackColorChecked { get; set; }
        public Color ContentBackColorMouseDown { get; set; }
        public Color ContentBackColorMouseOver { get; set; }
        public Color ForeColorChecked { get; set; }
        public Color ForeColorMouseDown { get; set; }
        public Color ForeColorMouseOver { get; set; }
        public Control ControlToBringToFront { get; set; }
        // Outlines the icon and text areas.
        public bool DebugMode { get; set; }
        public Image Icon { get; set; }
        public float IconPortion { get; set; }
        public int IconSize { get; set; }
        public bool IconVisible { get; set; }
        public Image Image { get; set; }
        public SizeMode ImageSizeMode { get; set; }
        public InterpolationMode InterpolationMode { get; set; }
        public SmoothingMode SmoothingMode { get; set; }
        public Color TagColor { get; set; }
        public TagLocation TagLocation { get; set; }
        public int TagOffset { get; set; }
        public bool TagVisible { get; set; }
        public int TagWidth { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public TextImageRelation TextIconRelation { get; set; }

        public bool Checked
        {
            get { return m_checked; }
            set
            {
                m_checked = value;
                if (value && IsExclusive && Parent != null)
                {
                    foreach (RoundButton other in Parent.Controls.OfType<RoundButton>().Where(x => x != this && x.IsExclusive))
                    {
                        other.Checked = false;
                    }
                }
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e) { m_over = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { m_over = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { m_down = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { m_down = false; Invalidate(); base.OnMouseUp(e); }

        protected override void OnClick(EventArgs e)
        {
            if (CheckEnable)
            {
                Checked = IsExclusive || !Checked;
            }
            ControlToBringToFront?.BringToFront();
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode;
            g.InterpolationMode = InterpolationMode;

            var r = new Rectangle(0, 0, Width - 1, Height - 1);
            Color back = Checked ? ContentBackColorChecked : m_down ? ContentBackColorMouseDown : m_over ? ContentBackColorMouseOver : ContentBackColor;
            Color fore = Checked ? ForeColorChecked : m_down ? ForeColorMouseDown : m_over ? ForeColorMouseOver : ForeColor;
            using (GraphicsPath path = RoundedPath(r, BorderRadius, BorderCorners))
            {
                using (var brush = new SolidBrush(back))
                {
                    g.FillPath(brush, path);
                }
                if (Image != null)
                {
                    g.SetClip(path);
                    g.DrawImage(Image, Fit(Image.Size, r, ImageSizeMode));
                    g.ResetClip();
                }
                if (BorderThickness > 0)
                {
                    using (var pen = new Pen(BorderColor, BorderThickness))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }

            if (TagVisible)
            {
                Rectangle tag = TagLocation == TagLocation.Left ? new Rectangle(TagOffset, TagOffset, TagWidth, Height - 2 * TagOffset)
                    : TagLocation == TagLocation.Right ? new Rectangle(Width - TagOffset - TagWidth, TagOffset, TagWidth, Height - 2 * TagOffset)
                    : TagLocation == TagLocation.Top ? new Rectangle(TagOffset, TagOffset, Width - 2 * TagOffset, TagWidth)
                    : new Rectangle(TagOffset, Height - TagOffset - TagWidth, Width - 2 * TagOffset, TagWidth);
                using (var brush = new SolidBrush(TagColor))
                {
                    g.FillRectangle(brush, tag);
                }
            }

            Rectangle textRect = r;
            if (IconVisible && Icon != null)
            {
                Rectangle iconRect = r;
                int w = (int)(r.Width * IconPortion), h = (int)(r.Height * IconPortion);
                switch (TextIconRelation)
                {
                    case TextImageRelation.ImageBeforeText:
                        iconRect.Width = w; textRect.X += w; textRect.Width -= w;
                        break;
                    case TextImageRelation.TextBeforeImage:
                        iconRect.X = r.Right - w; iconRect.Width = w; textRect.Width -= w;
                        break;
                    case TextImageRelation.ImageAboveText:
                        iconRect.Height = h; textRect.Y += h; textRect.Height -= h;
                        break;
                    case TextImageRelation.TextAboveImage:
                        iconRect.Y = r.Bottom - h; iconRect.Height = h; textRect.Height -= h;
                        break;
                }
                var box = new Rectangle(iconRect.X + (iconRect.Width - IconSize) / 2, iconRect.Y + (iconRect.Height - IconSize) / 2, IconSize, IconSize);
                g.DrawImage(Icon, Fit(Icon.Size, box, SizeMode.Contain));
                if (DebugMode)
                {
                    g.DrawRectangle(Pens.Red, iconRect);
                }
            }
            if (DebugMode)
            {
                g.DrawRectangle(Pens.Lime, textRect);
            }

            using (var format = Format(TextAlignment))
            using (var brush = new SolidBrush(fore))
            {
                g.DrawString(Text, Font, brush, textRect, format);
            }
        }

        // ContentAlignment: bits 0x111 left, 0x222 centre, 0x444 right; rows top/middle/bottom by magnitude.
        internal static StringFormat Format(ContentAlignment alignment)
        {
            int a = (int)alignment;
            return new StringFormat
            {
                Alignment = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far,
                LineAlignment = a < 0x10 ? StringAlignment.Near : a < 0x100 ? StringAlignment.Center : StringAlignment.Far
            };
        }

        private static Rectangle Fit(Size size, Rectangle area, SizeMode mode)
        {
            if (mode == SizeMode.Stretch)
            {
                return area;
            }
            double scale = mode == SizeMode.Contain ? Math.Min((double)area.Width / size.Width, (double)area.Height / size.Height) : 1;
            int w = (int)(size.Width * scale), h = (int)(size.Height * scale);
            return new Rectangle(area.X + (area.Width - w) / 2, area.Y + (area.Height - h) / 2, w, h);
        }

        private static GraphicsPath RoundedPath(Rectangle r, int radius, Corners corners)
        {
            var path = new GraphicsPath();
            int d = Math.Min(2 * radius, Math.Min(r.Width, r.Height));
            if (d <= 0)
            {
                path.AddRectangle(r);
                return path;
            }
            AddCorner(path, corners, Corners.TopLeft, r.X, r.Y, d, 180);
            AddCorner(path, corners, Corners.TopRight, r.Right - d, r.Y, d, 270);
            AddCorner(path, corners, Corners.BottomRight, r.Right - d, r.Bottom - d, d, 0);
            AddCorner(path, corners, Corners.BottomLeft, r.X, r.Bottom - d, d, 90);
            path.CloseFigure();
            return path;
        }

        // A rounded corner is a quarter arc; a square one is its outer point of the d x d box.
        private static void AddCorner(GraphicsPath path, Corners corners, Corners corner, int x, int y, int d, float start)
        {
            if ((corners & corner) != 0)
            {
                path.AddArc(x, y, d, d, start, 90);
                return;
            }
            int px = start == 180 || start == 90 ? x : x + d;
            int py = start == 180 || start == 270 ? y : y + d;
            path.AddLine(px, py, px, py);
        }
    }
}
