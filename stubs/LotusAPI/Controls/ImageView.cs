// Stand-in for the outside library LotusAPI (LotusAPI.Controls.ImageView), written from this project's callers.
using System.Windows.Forms;

namespace LotusAPI.Controls
{
    // Picture control that zooms its image to fit.
    public class ImageView : PictureBox
    {
        public ImageView()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }
    }
}
