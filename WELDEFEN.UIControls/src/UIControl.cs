/*
 * A base user control that paints a themed box in layers: the back color over the whole area, then
 * content clipped to a border outline that may have rounded corners, then the border stroke and,
 * in the designer, debug rectangles. CalcGeometry turns size, Margin, Padding and the border
 * settings into three nested rectangles and BorderPath. Every setter that affects these calls
 * CalcGeometry again, while color and image setters only repaint. Derived controls draw through
 * DrawContent and DrawImage and can switch content brushes with UseColorSet1. BeginUpdate and
 * EndUpdate hold back repaints requested through this class's Invalidate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WELDEFEN.UIControls
{
    [ToolboxItem(true)]
    public class UIControl : UserControl
    {
        /// <summary>
        /// Content fill for the default color set; m_brContentBack1 is used instead while
        /// m_useColorSet1 is true.
        /// </summary>
        protected SolidBrush m_brContentBack = new SolidBrush(Color.FromArgb(0, 44, 55));
        protected SolidBrush m_brContentBack1 = new SolidBrush(Color.FromArgb(0, 142, 212));
        /// <summary>
        /// Fills the whole bounds rectangle before anything else is drawn; the BackColor setter
        /// keeps its color in step.
        /// </summary>
        protected SolidBrush m_brBack = new SolidBrush(Color.Transparent);

        protected SolidBrush m_brFore = new SolidBrush(Color.FromArgb(145, 161, 161));
        protected SolidBrush m_brFore1 = new SolidBrush(Color.FromArgb(0, 44, 55));

        protected bool m_useColorSet1 = false;

        Pen m_penBorder = new Pen(Color.FromArgb(85, 110, 118));

        int m_borderRadius = 0;
        BorderCorners m_borderCorners = BorderCorners.None;

        public enum SizeMode
        {
            Zoom,
            Stretch,
            Center,
            BestFit
        }

        SizeMode m_sizeMode = SizeMode.Stretch;
        Image m_img = null;
        InterpolationMode m_interpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        SmoothingMode m_smoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

        #region Base properties

        [Category("WELDEFEN")] public new DockStyle Dock { get { return base.Dock; } set { base.Dock = value; } }
        [Category("WELDEFEN")] public new AnchorStyles Anchor { get { return base.Anchor; } set { base.Anchor = value; } }

        [Category("WELDEFEN")] public new Font Font { get { return base.Font; } set { base.Font = value; this.Invalidate(); } }
        /// <summary>
        /// Assigns the value to both the base property and m_brFore, so the brush always holds the
        /// current ForeColor.
        /// </summary>
        [Category("WELDEFEN")] public override Color ForeColor { get { return base.ForeColor; } set { m_brFore.Color = base.ForeColor = value; this.Invalidate(); } }
        [Category("WELDEFEN")] public override Color BackColor { get { return base.BackColor; } set { m_brBack.Color = base.BackColor = value; this.Invalidate(); } }
        [Browsable(false)] public virtual Color ForeColor1 { get { return m_brFore1.Color; } set { m_brFore1.Color = value; Invalidate(); } }
        [Browsable(false)] public virtual Color ContentBackColor { get { return m_brContentBack.Color; } set { m_brContentBack.Color = value; Invalidate(); } }
        [Browsable(false)] public virtual Color ContentBackColor1 { get { return m_brContentBack1.Color; } set { m_brContentBack1.Color = value; Invalidate(); } }

        protected bool UseColorSet1 { get { return m_useColorSet1; } set { m_useColorSet1 = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public new Padding Margin
        {
            get { return base.Margin; }
            set
            {
                base.Margin = value;
                CalcGeometry();
            }
        }

        [Category("WELDEFEN")]
        public new Padding Padding
        {
            get { return base.Padding; }
            set
            {
                base.Padding = value;
                CalcGeometry();
            }
        }

        protected GraphicsPath BorderPath { get; private set; }

        [Category("WELDEFEN")]
        public Color BorderColor
        {
            get { return m_penBorder.Color; }
            set
            {
                m_penBorder.Color = value;
                Invalidate();
            }
        }

        [Category("WELDEFEN")]
        public int BorderWidth
        {
            // The pen width is truncated to int here; setting it recomputes geometry because half
            // the width insets the border and content rectangles.
            get { return (int)m_penBorder.Width; }
            set
            {
                m_penBorder.Width = value;
                CalcGeometry();
            }
        }

        [Category("WELDEFEN")]
        public int BorderRadius
        {
            get { return m_borderRadius; }
            set { m_borderRadius = value; CalcGeometry(); }
        }

        [Category("WELDEFEN")]
        public BorderCorners BorderCorners
        {
            get { return m_borderCorners; }
            set { m_borderCorners = value; CalcGeometry(); }
        }

        [Category("WELDEFEN"), Browsable(false)]
        public SizeMode ImageSizeMode { get { return m_sizeMode; } set { m_sizeMode = value; Invalidate(); } }

        [Category("WELDEFEN"), Browsable(false)]
        public Image Image { get { return m_img; } set { m_img = value; Invalidate(); } }


        [Category("WELDEFEN"), Browsable(false)]
        public virtual InterpolationMode InterpolationMode { get { return m_interpolationMode; } set { m_interpolationMode = value; Invalidate(); } }

        [Category("WELDEFEN"), Browsable(false)]
        public virtual SmoothingMode SmoothingMode { get { return m_smoothingMode; } set { m_smoothingMode = value; Invalidate(); } }
        /// <summary>
        /// Reads and writes the StandardDoubleClick control style directly, so no separate value is
        /// stored.
        /// </summary>
        [Category("WELDEFEN")]
        public bool EnableDoubleClick { get { return this.GetStyle(ControlStyles.StandardDoubleClick); } set { this.SetStyle(ControlStyles.StandardDoubleClick, value); } }

        [Category("WELDEFEN")]
        public bool EnableClick { get { return this.GetStyle(ControlStyles.StandardClick); } set { this.SetStyle(ControlStyles.StandardClick, value); } }

        #endregion

        #region Geometry

        /// <summary>
        /// Nested rectangles from CalcGeometry: the border lies inside the bounds by Margin plus
        /// half the border width, and the content lies inside the border by Padding plus the same
        /// half width.
        /// </summary>
        protected Rectangle m_rectBounds;
        protected Rectangle m_rectBorder;
        protected Rectangle m_rectContent;

        /// <summary>
        /// Centered on both axes by the constructor; this class's own painting does not use it.
        /// </summary>
        protected StringFormat m_sf = new StringFormat();

        public UIControl()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Must be set before BackColor is made Transparent below, because Windows Forms
            // rejects a transparent back color on a control without this style.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            m_sf.Alignment = StringAlignment.Center;
            m_sf.LineAlignment = StringAlignment.Center;

            // These setters run after InitializeComponent and replace its values, and also copy
            // the colors into the brushes and pen that OnPaint uses.
            BackColor = Color.Transparent;
            ForeColor = Color.FromArgb(145, 161, 161);
            BorderColor = Color.FromArgb(85, 110, 118);

            SizeChanged += (o, e) =>
            {
                CalcGeometry();
            };
            // Builds the rectangles and BorderPath from the final settings, so the first paint has
            // a path to clip to.
            CalcGeometry();
        }

        /// <summary>
        /// Moves each edge of r inward by the matching side of p, e.g. (0, 0, 100, 50) with 5 on
        /// every side gives (5, 5, 90, 40).
        /// </summary>
        protected static Rectangle Inflate(Rectangle r, Padding p)
        {
            return new Rectangle(r.X + p.Left, r.Y + p.Top, r.Width - p.Horizontal, r.Height - p.Vertical);
        }

        protected void CalcGeometry()
        {
            // bwh is half the border width rounded down, so widths 2 and 3 both inset by 1 pixel
            // and width 1 by none.
            int bw = BorderWidth;
            int bwh = bw / 2;

            if (bw > 0)
            {
                // Width - 1 and Height - 1 keep the right and bottom strokes on the last pixel
                // column and row; at the default 197 x 147 with BorderWidth 1 and zero Margin and
                // Padding, all three rectangles are (0, 0, 196, 146).
                m_rectBounds = new Rectangle(0, 0, Width - 1, Height - 1);

                m_rectBorder = Inflate(m_rectBounds, Margin + new Padding(bwh, bwh, bwh, bwh));
                m_rectContent = Inflate(m_rectBorder, Padding + new Padding(bwh, bwh, bwh, bwh));

                BorderPath = new GraphicsPath();
            }
            else
            {
                // With no border, the bounds extend one pixel past every edge, so the fill and the
                // clip cover the whole client area.
                m_rectBounds = new Rectangle(-1, -1, Width + 1, Height + 1);
                m_rectBorder = Inflate(m_rectBounds, Margin + new Padding(bwh, bwh, bwh, bwh));
                m_rectContent = Inflate(m_rectBorder, Padding + new Padding(bwh, bwh, bwh, bwh));

                BorderPath = new GraphicsPath();
            }

            // Without a radius, or with no corner selected, the outline is the plain border
            // rectangle.
            if (BorderRadius == 0 || BorderCorners == BorderCorners.None)
            {
                BorderPath.AddRectangle(m_rectBorder);
                return;
            }

            // Each arc uses a 2R square box moved to each corner in turn, going clockwise from the
            // top left; e.g. R 10 on border (0, 0, 196, 146) puts the top-right box at x 176 and
            // the bottom boxes at y 126.
            var size = new SizeF(BorderRadius * 2, BorderRadius * 2);
            var arc = new RectangleF(m_rectBorder.Location, size);

            // A corner that is not rounded adds a zero-length line at the corner point, so the
            // joined outline still passes through that sharp corner.
            if ((BorderCorners & BorderCorners.TopLeft) != BorderCorners.None)
                BorderPath.AddArc(arc, 180, 90);
            else
                BorderPath.AddLine(m_rectBorder.Left, m_rectBorder.Top, m_rectBorder.Left, m_rectBorder.Top);

            arc.X = m_rectBorder.Right - size.Width;
            if ((BorderCorners & BorderCorners.TopRight) != BorderCorners.None)
                BorderPath.AddArc(arc, 270, 90);
            else
                BorderPath.AddLine(m_rectBorder.Right, m_rectBorder.Top, m_rectBorder.Right, m_rectBorder.Top);

            arc.Y = m_rectBorder.Bottom - size.Height;
            if ((BorderCorners & BorderCorners.BottomRight) != BorderCorners.None)
                BorderPath.AddArc(arc, 0, 90);
            else
                BorderPath.AddLine(m_rectBorder.Right, m_rectBorder.Bottom, m_rectBorder.Right, m_rectBorder.Bottom);


            arc.X = m_rectBorder.Left;
            if ((BorderCorners & BorderCorners.BottomLeft) != BorderCorners.None)
                BorderPath.AddArc(arc, 90, 90);
            else
                BorderPath.AddLine(m_rectBorder.Left, m_rectBorder.Bottom, m_rectBorder.Left, m_rectBorder.Bottom);

            // Closing the figure adds the left edge back up to the starting corner.
            BorderPath.CloseFigure();

            Invalidate();
        }

        protected bool m_updateSuspended;

        /// <summary>
        /// Not counted: a single EndUpdate resumes repainting however many BeginUpdate calls came
        /// before it.
        /// </summary>
        public void BeginUpdate()
        {
            m_updateSuspended = true;
        }

        public void EndUpdate()
        {
            m_updateSuspended = false;
            // Requests one repaint to catch up on the ones held back while updates were suspended.
            base.Invalidate();
        }

        bool m_debugMode = false;
        [Category("WELDEFEN")]
        public bool DebugMode { get { return DesignMode && m_debugMode; } set { m_debugMode = DesignMode & value; Invalidate(); } }

        /// <summary>
        /// This hides Control.Invalidate rather than overriding it, so only calls made through a
        /// UIControl-typed reference are held back by m_updateSuspended.
        /// </summary>
        new public void Invalidate()
        {
            if (!m_updateSuspended)
                base.Invalidate();
        }
        #endregion

        protected void FillContentBackground(Graphics g)
        {
            g.FillPath(m_useColorSet1 ? m_brContentBack1 : m_brContentBack, BorderPath);
        }

        virtual protected void DrawImage(Graphics g)
        {
            // Stretch fills the content rectangle; Zoom, Center and BestFit all take the
            // aspect-preserving path below.
            if (ImageSizeMode == SizeMode.Stretch)
            {
                g.DrawImage(Image, m_rectContent);
                return;
            }

            // Dividing by the larger ratio fits the whole image inside the content area, which is
            // then centered; e.g. 400 x 200 into 200 x 200 gives ratio 2, a 200 x 100 image and a
            // 50 pixel top offset.
            var xRatio = (float)Image.Width / (float)m_rectContent.Width;
            var yRatio = (float)Image.Height / (float)m_rectContent.Height;
            var ratio = Math.Max(xRatio, yRatio);
            var w = Image.Width / ratio;
            var h = Image.Height / ratio;

            g.DrawImage(Image, new RectangleF((m_rectContent.Width - w) / 2 + m_rectContent.X,
                                              (m_rectContent.Height - h) / 2 + m_rectContent.Y,
                                              w, h));
        }

        virtual protected void DrawContent(Graphics g)
        {
            // Skipping empty content also keeps DrawImage from dividing by a zero width or height;
            // when an image is set, it replaces the background fill entirely.
            if (m_rectContent.Width > 0 && m_rectContent.Height > 0)
            {
                if (Image != null)
                {
                    DrawImage(g);
                    return;
                }

                FillContentBackground(g);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // The back fill covers the full bounds before clipping, so areas outside rounded
            // corners show BackColor.
            g.FillRectangle(m_brBack, m_rectBounds);

            g.SmoothingMode = this.SmoothingMode;
            g.InterpolationMode = InterpolationMode;

            // Clipping to BorderPath keeps content inside rounded corners; the clip is reset
            // before the border is drawn so that its stroke is not cut in half.
            g.SetClip(BorderPath);

            DrawContent(g);

            g.ResetClip();

            if (BorderWidth > 0)
            {
                g.DrawPath(m_penBorder, BorderPath);
            }

            // Outlines the bounds, border and content rectangles in red, to check Margin, Padding
            // and border width visually.
            if (DebugMode)
            {
                Pen p = new Pen(Color.Red, 1f);
                g.DrawRectangle(p, m_rectBounds);
                g.DrawRectangle(p, m_rectBorder);
                g.DrawRectangle(p, m_rectContent);
            }

        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UIControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UIControl";
            this.Size = new System.Drawing.Size(197, 147);
            this.ResumeLayout(false);

        }
    }
}
