using System.Drawing;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// The property grid of the settings screens. Mono's Windows Forms lacks some colour
    /// properties that the screens set; each is handed to the base grid where the runtime has it.
    /// </summary>
    public class PropertyGrid : System.Windows.Forms.PropertyGrid
    {
        private void SetBaseColor(string name, Color value)
        {
            typeof(System.Windows.Forms.PropertyGrid).GetProperty(name)?.SetValue(this, value);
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
