/*
 * Holds both camera images of one sample with its timing and frame and section numbers; GetName
 * pads each to four digits, e.g. section 3, frame 12 gives "0003_0012".
 */
using LotusAPI.MV;
using System.Windows.Forms;

namespace WELDEFEN.App.SealerInspection
{
    public class SampleImage
    {
        public Image Image1 { get; set; }
        public Image Image2 { get; set; }
        public double Timing { get; set; }
        public int FrameID { get; set; }
        public int SectionID { get; set; }

        public string GetName()
        {
            return string.Format("{0}_{1}", SectionID.ToString("0000"), FrameID.ToString("0000"));
        }
    }
}
