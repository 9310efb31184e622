/*
 * Designer for TitleBar that exposes its Panel and AutoManualLabel children for editing on the
 * design surface while the bar itself refuses dropped controls.
 */
using LotusAPI;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace WELDEFEN.Common
{
    public class TitleBarDesigner : ParentControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            if (Control is TitleBar)
            {
                EnableDesignMode(((TitleBar)Control).Panel, "PANEL");
                EnableDesignMode(((TitleBar)Control).AutoManualLabel, "AutoManual");
            }
        }

        public override bool CanParent(Control control)
        {
            // Returning false keeps the designer from parenting dropped controls directly on the
            // bar.
            return false;
        }

    }
}
