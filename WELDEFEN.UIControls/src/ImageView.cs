using System.Drawing;

namespace WELDEFEN.UIControls
{
    /// <summary>
    /// Shows Image by ImageSizeMode over the content colour, so a zoomed image is letterboxed.
    /// </summary>
    public class ImageView : UIControl
    {
        protected override void DrawContent(Graphics g)
        {
            if (m_rectContent.Width <= 0 || m_rectContent.Height <= 0)
                return;
            FillContentBackground(g);
            if (Image != null)
                DrawImage(g);
        }
    }
}
