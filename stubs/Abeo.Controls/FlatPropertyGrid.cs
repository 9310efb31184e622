// Stand-in for the outside control library Abeo.Controls (themed property grid), written from this
// project's callers.
using System.Drawing;
using System.Windows.Forms;

namespace Abeo.Controls
{
    // A property grid; colours that Mono's grid lacks are handed to it only where the runtime has them.
    public class FlatPropertyGrid : PropertyGrid
    {
        private void SetBaseColor(string name, Color value)
        {
            typeof(PropertyGrid).GetProperty(name)?.SetValue(this, value);
        }

        public new Color CategorySplitterColor { set { SetBaseColor(nameof(CategorySplitterColor), value); } }
        public new Color CommandsBorderColor { set { SetBaseColor(nameof(CommandsBorderColor), value); } }
        public new Color DisabledItemForeColor { set { SetBaseColor(nameof(DisabledItemForeColor), value); } }
        public new Color HelpBorderColor { set { SetBaseColor(nameof(HelpBorderColor), value); } }
        public new Color SelectedItemWithFocusBackColor { set { SetBaseColor(nameof(SelectedItemWithFocusBackColor), value); } }
        public new Color SelectedItemWithFocusForeColor { set { SetBaseColor(nameof(SelectedItemWithFocusForeColor), value); } }
        public new Color ViewBorderColor { set { SetBaseColor(nameof(ViewBorderColor), value); } }
    }
}
