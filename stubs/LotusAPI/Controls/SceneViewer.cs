// Stand-in for the outside library LotusAPI (LotusAPI.Controls.SceneViewer, a 3-D scene view), written
// from this project's callers. Branch p1 owns this type: this plain control stands in until p1's is merged.
using System.Windows.Forms;

namespace LotusAPI.Controls
{
    public partial class SceneViewer : Control
    {
        // Draws the scene again.
        public void Render()
        {
            Invalidate();
        }
    }
}
