using System;
using System.Windows.Forms;
using LotusAPI;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// Hardware page: a property grid over the controller link and a button that saves the
    /// command map to controller_settings.json.
    /// </summary>
    public class ControllerServerSettingUI : UserControl
    {
        PropertyGrid m_grid = PageStyle.Grid(null);

        public ControllerServerSettingUI()
        {
            Controls.Add(m_grid);
            Controls.Add(PageStyle.Toolbar(PageStyle.Button("신호 맵 저장", btSaveMap_Click)));
            EventHandler select = (o, e) => { if (Visible) m_grid.SelectedObject = Global.ControllerServer; };
            VisibleChanged += select;
            ParentChanged += select;
        }

        private void btSaveMap_Click(object sender, EventArgs e)
        {
            if (!DialogUtils.AskForPermission()) return;
            // SaveMap reports its own failure.
            Global.ControllerServer.SaveMap();
        }
    }
}
