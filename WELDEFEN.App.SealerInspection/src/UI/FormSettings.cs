/*
 * A settings window shows one page at a time in the center panel and switches pages from the side
 * buttons. The constructor stores each page control in its button's Tag, and sideButton_Click
 * reads that Tag back to swap the page in. Closing only hides the window, so the same instance and
 * its pages are kept. The camera button releases all cameras, opens a camera dialog with a
 * light-control window beside it, and reinitializes the cameras when the dialog closes. Factory
 * reset acts on whichever side button is checked.
 */
using WELDEFEN.UIControls;
using LotusAPI;
using LotusAPI.HW.Dialogs;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace WELDEFEN.App.SealerInspection.UI
{
    public partial class FormSettings : Form
    {
        /// <summary>
        /// True after Shown and false again once a close is intercepted, so callers can tell
        /// whether the kept instance is visible.
        /// </summary>
        public bool IsShown { get; private set; } = false;
        ControllerServerSettingUI m_ctlServerUI = new ControllerServerSettingUI();
        ModelEditUI m_modelEditUI = new ModelEditUI();
        GeneralSettingUI m_generalSettingUI = new GeneralSettingUI();

        public FormSettings()
        {
            InitializeComponent();
            btHardware.Tag = m_ctlServerUI;
            btModels.Tag = m_modelEditUI;
            btGenerals.Tag = m_generalSettingUI;

            // Opens the general page at construction; the handler never reads its EventArgs, so
            // null is accepted.
            sideButton_Click(btGenerals, null);
            FormClosing += FormSettings_FormClosing;
            Shown += FormSettings_Shown;
        }

        private void FormSettings_Shown(object sender, EventArgs e)
        {
            IsShown = true;
        }

        private void FormSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close and hiding keeps the form and its page controls alive for the
            // next show.
            e.Cancel = true;
            IsShown = false;
            Hide();
        }

        private void sideButton_Click(object sender, EventArgs e)
        {
            // Only the clicked button stays checked, and btFactoryReset_Click relies on that
            // Checked state.
            btHardware.Checked = btGenerals.Checked = btModels.Checked = btCamera.Checked = false;
            (sender as WELDEFEN.UIControls.Button).Checked = true;
            (sender as WELDEFEN.UIControls.Button).ShowTag = true;

            // 선택된 다이얼로그의 컨트롤을 띄웁니다.
            Control ctlUI = ((sender as WELDEFEN.UIControls.Button).Tag as Control);
            if (ctlUI != null)
                ctlUI.Dock = DockStyle.Fill;

            centerPanel.Controls.Clear();
            centerPanel.Controls.Add(ctlUI);
        }

        private void btCameraConnect_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only one camera dialog may exist, so an open form named CamConnectForm ends the
                // click.
                foreach (var item in Application.OpenForms)
                {
                    if ((item as Form).Name == "CamConnectForm") return;
                }

                if (!DialogUtils.AskForPermission()) return;

                // 검사가 진행되지 않게 설정
                Global.ManualConnect = true;
                // Cameras are released before the dialog opens so the dialog can connect them
                // itself.
                Global.MainForm.DisconnectAllCams();

                var camSettingFilePath = Global.GetCameraSettingPath();
                var frmMultiCam = new FormMultiCamera(camSettingFilePath);
                frmMultiCam.Name = "CamConnectForm";
              
                var lf = new FormLightControl();
                lf.Show(this);

                frmMultiCam.Show(this);
                frmMultiCam.FormClosed += (oo, ee) =>
                {
                    // Saving happens only on OK plus confirmation, but the cameras are
                    // reinitialized either way.
                    lf.CloseMe();

                    if (frmMultiCam.DialogResult == DialogResult.OK
                    && DialogUtils.AskForConfirmation("새 카메라 설정을 저장하시겠습니까?"))
                    {
                        JsonUtils.ToJson(frmMultiCam.Cameras, BindingFlags.Instance | BindingFlags.Public).Save(camSettingFilePath);
                            DialogUtils.ShowInfoMsg("카메라 설정이 저장됩니다. @" + camSettingFilePath);
                    }

                    Global.ManualConnect = false;
                    Global.MainForm.InitCameras();

                };
                // The light window is kept at offset (350, 31) from the dialog, so a dialog at
                // (100, 200) puts it at (450, 231).
                frmMultiCam.Move += (oo, ee) => { lf.Location = new Point(frmMultiCam.Bounds.Left + 350, frmMultiCam.Bounds.Top + 31); };
                frmMultiCam.Shown += (oo, ee) => { lf.Location = new Point(frmMultiCam.Bounds.Left + 350, frmMultiCam.Bounds.Top + 31); };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// 공장 초기화 을 수행합니다.
        /// </summary>
        private void btFactoryReset_Click(object sender, EventArgs e)
        {
            try
            {
                if(DialogUtils.AskForPermission())
                {
                    // With the model page checked, nothing is reset, yet the restart message still
                    // appears.
                    if (btGenerals.Checked) Global.Settings.SetDefault();
                    else if (btHardware.Checked) Global.ControllerServer.SetDefault();
                    DialogUtils.ShowInfoMsg("프로그램을 다시 시작하여 변경 사항을 적용합니다.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }
    }
}
