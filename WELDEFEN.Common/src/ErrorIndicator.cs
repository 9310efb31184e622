/*
 * A horizontal bar control that fills its lower band with the OK color, paints Warn and NG
 * intervals over it as fractions of the width, and draws a triangle marker with a vertical line at
 * Position. A left click, or a drag with the left button held, sets Position to the mouse X
 * divided by Width and raises PositionSelectedEvent with that fraction. Each color is kept both as
 * a Color and as a cached SolidBrush; the setters replace and dispose the old brush, and Dispose
 * releases the rest. Intervals, Position and IndicatorSize are read only when painting.
 */
using Abeo.Controls;
using Abeo.Controls.Design;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    [DefaultEvent("PositionSelectedEvent")]
    public class ErrorIndicator : UserControl
    {
        /// <summary>
        /// normalized_pos is the mouse X divided by the control width. Nothing clamps it, so a drag
        /// past an edge can pass values below 0 or above 1.
        /// </summary>
        public delegate void PositionSelectedEventHandler(object sender, float normalized_pos);

        private Color _colorWarn = NiceColor.SunFlower;
        private Color _colorNG = NiceColor.Alizarin;
        private Color _colorOK = NiceColor.Emerald;
        /// <summary>
        /// The brushes are created once in the constructor and rebuilt by the color setters, so
        /// OnPaint allocates none of its own.
        /// </summary>
        private SolidBrush _brushWarn;
        private SolidBrush _brushNG;
        private SolidBrush _brushOK;
        private Pen _pen;
        /// <summary>
        /// Pixel width of the marker triangle. Half of it is the triangle's height and the gap
        /// above the bar.
        /// </summary>
        private int _indicatorSize = 12;

        /// <summary>
        /// Only its Color is used, to clear the surface in OnPaint.
        /// </summary>
        private SolidBrush _brushBG;
        private SolidBrush _brushFG;

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override Color BackColor
        {
            get => base.BackColor;
            set
            {
                base.BackColor = value;
                // The null-conditional is needed because InitializeComponent sets BackColor before
                // the constructor has created any brushes.
                _brushBG?.Dispose();
                _brushBG = new SolidBrush(value);
            }
        }

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override Color ForeColor
        {
            get => base.ForeColor;
            set
            {
                base.ForeColor = value;
                _brushFG?.Dispose();
                _brushFG = new SolidBrush(value);
            }
        }

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorWarn
        {
            get => _colorWarn;
            set
            {
                _colorWarn = value;
                _brushWarn?.Dispose();
                _brushWarn = new SolidBrush(value);
                // Repaint so the new brush is used at once.
                Invalidate();
            }
        }

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorOK
        {
            get => _colorOK;
            set
            {
                _colorOK = value;
                _brushOK?.Dispose();
                _brushOK = new SolidBrush(value);
                Invalidate();
            }
        }

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ColorNG
        {
            get => _colorNG;
            set
            {
                _colorNG = value;
                _brushNG?.Dispose();
                _brushNG = new SolidBrush(value);
                Invalidate();
            }
        }

        /// <summary>
        /// Hidden from designer serialization, so intervals must be set in code. Start and End are
        /// fractions of the width. Changing the list does not repaint by itself.
        /// </summary>
        [Category("WELDEFEN")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Interval> Intervals { get; set; } = new List<Interval>();

        [Category("WELDEFEN")]
        public int IndicatorSize
        {
            get => _indicatorSize;
            set
            {
                _indicatorSize = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Marker position as a fraction of the width; 0.5 starts it at the center.
        /// </summary>
        private float _pos = 0.5f;

        [Category("WELDEFEN")]
        public event PositionSelectedEventHandler PositionSelectedEvent = null;

        [Category("WELDEFEN")]
        public float Position
        {
            get => _pos;
            set
            {
                _pos = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The bar sits below the triangle strip. Example: Height 15 and IndicatorSize 12 give Top
        /// 6 and Height 15 - 6 - 1 = 8.
        /// </summary>
        private Rectangle IndicatorBound => new Rectangle(0, _indicatorSize / 2, Width, Height - _indicatorSize / 2 - 1);

        public ErrorIndicator()
        {
            InitializeComponent();

            // Opaque skips background erasing because OnPaint clears the surface itself. The
            // double-buffer styles keep repeated repaints during drags from flickering.
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            // The control handles its own mouse events to turn clicks and drags into positions.
            MouseMove += ErrorIndicator_MouseMove;
            MouseClick += ErrorIndicator_MouseClick;

            _brushBG = new SolidBrush(BackColor);
            _brushFG = new SolidBrush(ForeColor);
            _brushOK = new SolidBrush(_colorOK);
            _brushWarn = new SolidBrush(_colorWarn);
            _brushNG = new SolidBrush(_colorNG);
            _pen = new Pen(_brushFG);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                _brushBG?.Dispose();
                _brushFG?.Dispose();
                _brushOK?.Dispose();
                _brushWarn?.Dispose();
                _brushNG?.Dispose();
                _pen?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Left button only. The empty catch also swallows exceptions thrown by
        /// PositionSelectedEvent subscribers.
        /// </summary>
        private void ErrorIndicator_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    Position = (float)e.X / Width;
                    PositionSelectedEvent?.Invoke(this, Position);
                    Invalidate();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// While the left button is held, every move updates Position and raises the event again,
        /// so subscribers see a stream of positions during a drag.
        /// </summary>
        private void ErrorIndicator_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    Position = (float)e.X / Width;
                    PositionSelectedEvent?.Invoke(this, Position);
                    Invalidate();
                }
            }
            catch
            {
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                float w = Width;
                float b = Height;
                Rectangle bound = IndicatorBound;

                // Needed because the Opaque style leaves the old pixels in place.
                g.Clear(_brushBG.Color);
                // The whole bar starts in the OK color, so any area not covered by an interval
                // reads as OK.
                g.FillRectangle(_brushOK, bound);

                // Later intervals paint over earlier ones. OK and None draw nothing, leaving the
                // OK fill. Example: Width 549 and an interval from 0.2 to 0.3 give a rectangle at
                // x 109.8 that is 54.9 wide.
                Intervals.ForEach(interval =>
                {
                    RectangleF r = new RectangleF(w * interval.Start, bound.Top, w * interval.Length, bound.Height);
                    switch (interval.Type)
                    {
                        case Interval.IntervalType.Warn: g.FillRectangle(_brushWarn, r); break;
                        case Interval.IntervalType.NG: g.FillRectangle(_brushNG, r); break;
                        default:break;
                    }
                });

                // A size of zero or less hides both the triangle and the line.
                if (IndicatorSize > 0)
                {
                    float c = Position * w;
                    // IndicatorSize / 2 is integer division. At Position 0.5, Width 549 and size
                    // 12, c = 274.5, so the triangle spans 268.5 to 280.5 and its tip is at y 6.
                    float l = c - IndicatorSize / 2;
                    float r = c + IndicatorSize / 2;
                    float t = 0;
                    float tri_b = IndicatorSize / 2;

                    PointF[] pts = new PointF[]
                    {
                        new PointF(l,t),
                        new PointF(r,t),
                        new PointF(c,tri_b)
                    };
                    g.FillPolygon(_brushFG, pts);
                    // The line runs from just below the top edge through the full bar, so the
                    // marker crosses the interval colors.
                    g.DrawLine(_pen, new PointF(c, 2), new PointF(c, b - 1));
                }
            }
            catch
            {
            }
        }

        #region Internal class

        /// <summary>
        /// One colored span of the bar. Start and End are fractions of the control width, and Type
        /// chooses the brush.
        /// </summary>
        public class Interval
        {
            public enum IntervalType
            {
                None = 0,
                OK,
                Warn,
                NG
            }

            public IntervalType Type { get; set; } = IntervalType.OK;

            public Interval()
            {
            }

            public Interval(IntervalType type, float start, float end)
            {
                Type = type;
                Start = start;
                End = end;
            }

            public float Start { get; set; }
            public float End { get; set; }
            /// <summary>
            /// Used directly as the rectangle width fraction in OnPaint.
            /// </summary>
            public float Length => (End - Start);
        }

        #endregion Internal class

        #region Windows generated code

        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sets the default dark background and a 549x15 size. AutoScaleMode None keeps the control
        /// from rescaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ErrorIndicator
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.Name = "ErrorIndicator";
            this.Size = new System.Drawing.Size(549, 15);
            this.ResumeLayout(false);
        }

        #endregion Windows generated code
    }
}
