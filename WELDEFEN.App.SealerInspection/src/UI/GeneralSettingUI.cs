using System;
using System.Windows.Forms;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// General settings page: a property grid over the registry-backed Global.Settings.
    /// </summary>
    public class GeneralSettingUI : UserControl
    {
        PropertyGrid m_grid = PageStyle.Grid(null);

        public GeneralSettingUI()
        {
            Controls.Add(m_grid);
            // Selecting again on every showing reads the values back after a factory reset and
            // picks up names changed by localisation.
            EventHandler select = (o, e) => { if (Visible) m_grid.SelectedObject = Global.Settings; };
            VisibleChanged += select;
            ParentChanged += select;
        }
    }
}
