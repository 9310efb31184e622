// Stand-in for the outside library LotusAPI (LotusAPI.Controls.FastImageView), written from this
// project's callers. A plain picture view: no OpenGL; the image is drawn fitted to the control.
using System.Windows.Forms;

namespace LotusAPI.Controls
{
    public partial class FastImageView : ImageView
    {
        public enum SelectionMode { Rectangle, RECTANGLE, NO_SELCTION }

        public bool DrawFPS { get; set; }
        public bool EnablePanZoom { get; set; }
        public int FrameRate { get; set; }
        public SharpGL.Version.OpenGLVersion OpenGLVersion { get; set; }
        public SharpGL.RenderContextType RenderContextType { get; set; }
        public SharpGL.RenderTrigger RenderTrigger { get; set; }
        public SelectionMode SelectionType { get; set; }
        public bool ShowCrossHair { get; set; }
        public bool ShowDebugInfo { get; set; }
        public bool ShowImageBorder { get; set; }
        public bool ShowPixelInfo { get; set; }
        public bool UseCustomMouseEvent { get; set; }
        public Keys ZoomPanModifierKey { get; set; }

        // Shows img (null clears the view); fitToPB fits it to the view at once.
        public void SetImage(MV.Image img, bool fitToPB)
        {
            var old = Image;
            Image = img?.ToBitmap();
            old?.Dispose();
            if (fitToPB) AutoScale();
        }

        // Fits the whole image into the view.
        public void AutoScale()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
            Invalidate();
        }
    }
}
