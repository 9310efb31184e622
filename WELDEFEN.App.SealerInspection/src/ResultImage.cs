/*
 * Pairs an inspection result image with its section and frame numbers and names it from them, e.g.
 * section 3, frame 12 gives "0003_0012".
 */
using LotusAPI.MV;
using System.Windows.Forms;

namespace WELDEFEN.App.SealerInspection
{
    public class ResultImage
    {
        public Image Image { get; set; }
        public int SectionID { get; set; }
        public int FrameID { get; set; }
        
        public string GetName()
        {
            return string.Format("{0}_{1}", SectionID.ToString("0000"), FrameID.ToString("0000"));
        }
    }
}
