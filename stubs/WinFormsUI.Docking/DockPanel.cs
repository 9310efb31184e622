// Stand-in for the outside docking library WinFormsUI.Docking (DockPanel), written from this project's
// callers. A dock panel is a plain container: a dock content shown in it fills it, the last shown on top.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WinFormsUI.Docking
{
    public class DockPanel : Panel
    {
        // The dock contents shown in this panel, in the order they were shown.
        public IEnumerable<DockContent> Contents => Controls.OfType<DockContent>().Reverse();
    }
}
