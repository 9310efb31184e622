/*
 * Paints the whole control in DrawContent, in a fixed order. It first fills the border path with
 * CurrentContentColor, then places the icon square and works out the text rectangle beside it,
 * then draws the text and finally the tag bar. Checked only switches UseColorSet1, which selects
 * both the fill colour (ContentBackColor1) and the text brush of set 1. Every layout property
 * invalidates when set, so any change repaints at once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.UIControls
{
    /// <summary>
    /// Draws its text and an ImageSize-square icon placed by ImagePosition; Checked switches to
    /// colour set 1, and a checked label with ShowTag draws the tag bar at TagPosition.
    /// </summary>
    public class Label : UIControl
    {
        /// <summary>
        /// LEFT and TOP share the values of Left and Top, so they behave identically in every
        /// switch.
        /// </summary>
        public enum ImgPosition
        {
            Left,
            Top,
            Right,
            Bottom,
            /// <summary>
            /// Center has no case in the icon switch, so the icon stays centred both ways and the
            /// text keeps the full content rectangle. As a tag position, Center falls to the
            /// left-hand default.
            /// </summary>
            Center,
            LEFT = Left,
            TOP = Top,
        }

        /// <summary>
        /// ImageOnly suppresses the text and TextOnly suppresses the icon, while Normal draws both.
        /// </summary>
        public enum DisplayStyle
        {
            Normal,
            ImageOnly,
            TextOnly,
        }

        bool m_checked;
        bool m_showTag;
        int m_imageSize = 24;
        Padding m_imagePadding = new Padding(3);
        ImgPosition m_imagePosition = ImgPosition.Left;
        DisplayStyle m_displayStyle = DisplayStyle.Normal;
        Color m_tagColor = Color.FromArgb(0, 142, 212);
        int m_tagWidth = 5;
        int m_tagOffset = 5;
        int m_tagPadding = 3;
        ImgPosition m_tagPosition = ImgPosition.Left;

        [Category("WELDEFEN"), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text { get { return base.Text; } set { base.Text = value; Invalidate(); } }

        /// <summary>
        /// Setting Checked overwrites UseColorSet1, so it replaces any colour set chosen directly.
        /// </summary>
        [Category("WELDEFEN")]
        public bool Checked { get { return m_checked; } set { m_checked = value; UseColorSet1 = value; } }

        [Category("WELDEFEN")]
        public bool ShowTag { get { return m_showTag; } set { m_showTag = value; Invalidate(); } }

        /// <summary>
        /// Sets the horizontal alignment of the string format used to draw the text.
        /// </summary>
        [Category("WELDEFEN")]
        public StringAlignment TextAlignment { get { return m_sf.Alignment; } set { m_sf.Alignment = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public int ImageSize { get { return m_imageSize; } set { m_imageSize = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public Padding ImagePadding { get { return m_imagePadding; } set { m_imagePadding = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public ImgPosition ImagePosition { get { return m_imagePosition; } set { m_imagePosition = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public DisplayStyle CurrentDisplayStyle { get { return m_displayStyle; } set { m_displayStyle = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public Color TagColor { get { return m_tagColor; } set { m_tagColor = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public int TagWidth { get { return m_tagWidth; } set { m_tagWidth = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public int TagOffset { get { return m_tagOffset; } set { m_tagOffset = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public int TagPadding { get { return m_tagPadding; } set { m_tagPadding = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public ImgPosition TagPosition { get { return m_tagPosition; } set { m_tagPosition = value; Invalidate(); } }

        /// <summary>
        /// This property is virtual so Button can substitute its hover and press colours;
        /// DrawContent never reads ContentBackColor directly.
        /// </summary>
        protected virtual Color CurrentContentColor { get { return UseColorSet1 ? ContentBackColor1 : ContentBackColor; } }

        protected override void DrawContent(Graphics g)
        {
            var c = m_rectContent;
            // An empty or negative content area skips all drawing, including the background fill.
            if (c.Width <= 0 || c.Height <= 0)
                return;

            // Fills BorderPath rather than the rectangle, so the fill follows the rounded border.
            using (var br = new SolidBrush(CurrentContentColor))
                g.FillPath(br, BorderPath);

            var text = c;
            // The icon is drawn only when an Image is set and the style is not TextOnly; otherwise
            // the text gets the whole content rectangle.
            if (Image != null && CurrentDisplayStyle != DisplayStyle.TextOnly)
            {
                // The icon sits inside the padded area; the text takes what is left beside it.
                var a = Inflate(c, ImagePadding);
                int s = ImageSize;
                // The box starts centred in the padded area on both axes, with odd leftovers
                // rounding down. Each case then pins it to one side on one axis and keeps the
                // centring on the other.
                var box = new Rectangle(a.X + (a.Width - s) / 2, a.Y + (a.Height - s) / 2, s, s);
                switch (ImagePosition)
                {
                    case ImgPosition.Left:
                        box.X = a.X;
                        // For example, with the padded area at X=3 and Width=194, ImageSize 24 and
                        // a right padding of 3, the box moves from the centred X=88 to X=3. The
                        // text then starts at 27+3=30 and runs to the content's right edge.
                        text = Rectangle.FromLTRB(box.Right + ImagePadding.Right, c.Top, c.Right, c.Bottom);
                        break;
                    case ImgPosition.Right:
                        box.X = a.Right - s;
                        // The icon is flush with the padded right edge, and the text ends one left
                        // padding before it.
                        text = Rectangle.FromLTRB(c.Left, c.Top, box.Left - ImagePadding.Left, c.Bottom);
                        break;
                    case ImgPosition.Top:
                        box.Y = a.Y;
                        text = Rectangle.FromLTRB(c.Left, box.Bottom + ImagePadding.Bottom, c.Right, c.Bottom);
                        break;
                    case ImgPosition.Bottom:
                        box.Y = a.Bottom - s;
                        text = Rectangle.FromLTRB(c.Left, c.Top, c.Right, box.Top - ImagePadding.Top);
                        break;
                }
                DrawIcon(g, box);
            }

            // The text is drawn unless the style is ImageOnly or the text is empty. Its brush
            // follows the same colour set as the fill.
            if (CurrentDisplayStyle != DisplayStyle.ImageOnly && !string.IsNullOrEmpty(Text))
                g.DrawString(Text, Font, UseColorSet1 ? m_brFore1 : m_brFore, text, m_sf);

            // The tag needs both ShowTag and Checked, and is drawn last so it lies over the icon
            // and the text.
            if (ShowTag && Checked)
                DrawTag(g);
        }

        void DrawIcon(Graphics g, Rectangle box)
        {
            // Stretch fills the square and ignores the aspect ratio; every other mode zooms.
            if (ImageSizeMode == SizeMode.Stretch)
            {
                g.DrawImage(Image, box);
                return;
            }
            // Zoom keeps the aspect ratio, centred in the square.
            float ratio = System.Math.Max((float)Image.Width / box.Width, (float)Image.Height / box.Height);
            // For example, a 64×32 image in a 24 px box gives ratio max(2.67, 1.33)=2.67, so it is
            // drawn at 24×12, 6 px down from the box top. A 12×12 image gives ratio 0.5 and is
            // scaled up to 24×24.
            float w = Image.Width / ratio, h = Image.Height / ratio;
            g.DrawImage(Image, new RectangleF(box.X + (box.Width - w) / 2, box.Y + (box.Height - h) / 2, w, h));
        }

        void DrawTag(Graphics g)
        {
            // TagOffset is the distance from the edge, TagPadding the inset at both ends of the bar.
            var b = m_rectBorder;
            Rectangle r;
            // The bar is placed on the full border rectangle, not the content area. For example,
            // on a 100×40 border with the defaults, the Left bar is (5, 3, 5, 34) and the Bottom
            // bar is (3, 30, 94, 5). Left, Center and their aliases all take the default case.
            switch (TagPosition)
            {
                case ImgPosition.Top:
                    r = new Rectangle(b.X + TagPadding, b.Y + TagOffset, b.Width - 2 * TagPadding, TagWidth);
                    break;
                case ImgPosition.Bottom:
                    r = new Rectangle(b.X + TagPadding, b.Bottom - TagOffset - TagWidth, b.Width - 2 * TagPadding, TagWidth);
                    break;
                case ImgPosition.Right:
                    r = new Rectangle(b.Right - TagOffset - TagWidth, b.Y + TagPadding, TagWidth, b.Height - 2 * TagPadding);
                    break;
                default:
                    r = new Rectangle(b.X + TagOffset, b.Y + TagPadding, TagWidth, b.Height - 2 * TagPadding);
                    break;
            }
            using (var br = new SolidBrush(TagColor))
                g.FillRectangle(br, r);
        }
    }
}
