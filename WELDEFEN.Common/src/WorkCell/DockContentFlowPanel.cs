using Abeo.Controls;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContentFlowPanel : WinFormsUI.Docking.DockContent
    {
        public DockContentFlowPanel()
        {
            InitializeComponent();
            // Scrolling keeps controls that flow past the panel's bottom edge reachable.
            panel.AutoScroll = true;
        }
    }
}
