/*
 * Dockable pane that exposes its fill-docked canvas and hides instead of disposing when closed.
 */
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContentResultView : WinFormsUI.Docking.DockContent
    {
        public Abeo.Controls.Canvas Canvas => canvas;
        public DockContentResultView()
        {
            InitializeComponent();
            HideOnClose = true;
        }
    }
}
