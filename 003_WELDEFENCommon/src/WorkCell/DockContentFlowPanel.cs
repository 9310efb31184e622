using Abeo.Controls;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContentFlowPanel : WinFormsUI.Docking.DockContent
    {
        public DockContentFlowPanel()
        {
            InitializeComponent();
            // With scrolling off, controls that flow past the panel's bottom edge cannot be
            // reached.
            panel.AutoScroll = false;
        }
    }
}
