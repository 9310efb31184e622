// Stand-in for the outside control library Abeo.Controls (rounded text box), written from this project's callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Abeo.Controls.Roundable
{
    // A text box inside a rounded border; EnforceContent keeps out characters that do not fit the type.
    public class RoundTextbox : Control
    {
        public enum EnforceType { None, Integer, Decimal }

        private readonly TextBox m_box = new TextBox { BorderStyle = BorderStyle.None };

        public RoundTextbox()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            Padding = new Padding(4);
            Height = 28;
            Controls.Add(m_box);
            m_box.TextChanged += (s, e) => OnTextChanged(e);
            m_box.KeyPress += (s, e) =>
            {
                if (char.IsControl(e.KeyChar)) return;
                if (EnforceContent == EnforceType.Integer && !(char.IsDigit(e.KeyChar) || e.KeyChar == '-')) e.Handled = true;
                if (EnforceContent == EnforceType.Decimal && !(char.IsDigit(e.KeyChar) || e.KeyChar == '-' || e.KeyChar == '.')) e.Handled = true;
            };
        }

        public override string Text { get => m_box.Text; set => m_box.Text = value; }
        public HorizontalAlignment TextAlign { get => m_box.TextAlign; set => m_box.TextAlign = value; }
        public char PasswordChar { get => m_box.PasswordChar; set => m_box.PasswordChar = value; }
        public bool ReadOnly { get => m_box.ReadOnly; set => m_box.ReadOnly = value; }
        public EnforceType EnforceContent { get; set; } = EnforceType.None;

        public Color BorderColor { get; set; } = Color.Gray;
        public Corners BorderCorners { get; set; } = Corners.TopLeft | Corners.TopRight | Corners.BottomLeft | Corners.BottomRight;
        public int BorderRadius { get; set; } = 3;
        public int BorderThickness { get; set; } = 0;
        public Color ContentBackColor { get; set; } = Color.FromArgb(0, 44, 55);
        public Color ContentBackColorChecked { get; set; }
        public Color ContentBackColorMouseDown { get; set; }
        public Color ContentBackColorMouseOver { get; set; }
        public Color ForeColorChecked { get; set; }
        public Color ForeColorMouseDown { get; set; }
        public Color ForeColorMouseOver { get; set; }
        public bool DebugMode { get; set; }
        public Image Icon { get; set; }
        public float IconPortion { get; set; }
        public int IconSize { get; set; }
        public bool IconVisible { get; set; }
        public Image Image { get; set; }
        public SizeMode ImageSizeMode { get; set; }
        public InterpolationMode InterpolationMode { get; set; }
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.HighQuality;
        public Color TagColor { get; set; }
        public TagLocation TagLocation { get; set; }
        public int TagOffset { get; set; }
        public bool TagVisible { get; set; }
        public int TagWidth { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public TextImageRelation TextIconRelation { get; set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            m_box.Font = Font;
            m_box.BackColor = ContentBackColor;
            m_box.ForeColor = ForeColor;
            m_box.SetBounds(Padding.Left, (Height - m_box.Height) / 2, Math.Max(1, Width - Padding.Horizontal), m_box.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var r = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.SmoothingMode = SmoothingMode;
            using (var back = new SolidBrush(ContentBackColor)) e.Graphics.FillRectangle(back, r);
            if (BorderThickness > 0)
            {
                using (var pen = new Pen(BorderColor, BorderThickness)) e.Graphics.DrawRectangle(pen, r);
            }
        }
    }
}
