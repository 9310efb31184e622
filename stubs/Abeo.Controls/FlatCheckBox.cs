// Stand-in for the outside control library Abeo.Controls (switch-style check box), written from this
// project's callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Abeo.Controls
{
    // An on/off switch with its text; a click toggles it.
    public class FlatCheckBox : Control
    {
        public delegate void CheckedChanagedEventHandler(FlatCheckBox sender, bool isChecked);

        public event CheckedChanagedEventHandler CheckedChangedEvent;

        private bool m_checked;

        public FlatCheckBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public bool Checked
        {
            get => m_checked;
            set
            {
                if (m_checked == value) return;
                m_checked = value;
                Invalidate();
                CheckedChangedEvent?.Invoke(this, value);
            }
        }

        public Color ColorON { get; set; } = Color.SeaGreen;
        public Color ColorOFF { get; set; } = Color.Gray;
        public Color ColorSwitch { get; set; } = Color.White;
        public Color ColorSwitchText { get; set; } = Color.White;
        public int SwitchHeight { get; set; } = 16;
        public InterpolationMode InterpolationMode { get; set; } = InterpolationMode.High;
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.HighQuality;

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode;
            int h = System.Math.Min(SwitchHeight, Height - 2), w = 2 * h;
            var sw = new Rectangle(Width - w - 2, (Height - h) / 2, w, h);
            using (var b = new SolidBrush(Checked ? ColorON : ColorOFF)) g.FillRectangle(b, sw);
            using (var b = new SolidBrush(ColorSwitch))
                g.FillEllipse(b, Checked ? sw.Right - h : sw.Left, sw.Top, h, h);
            TextRenderer.DrawText(g, Text, Font, new Rectangle(0, 0, sw.Left - 4, Height), ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }
    }
}
