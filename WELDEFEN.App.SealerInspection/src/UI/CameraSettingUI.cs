/*
 * Lets an operator pick two cameras, tune each in a property grid and watch a live preview, and
 * save or reload the camera setup from the settings path. The cameras themselves live in
 * Global.Cam1 and Global.Cam2 and are shared with the rest of the program, while the two preview
 * capture threads belong to this control. Each camera button stops the global capture thread,
 * drops the old device, asks for a new one through a connect dialog and, if it is connected,
 * starts a 3 FPS preview thread that stamps a frame counter on each image. Editing a grid value
 * calls Invalidate on the matching global camera.
 */
using WELDEFEN.App.SealerInspection.Hardware;
using WELDEFEN.UIControls;
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.HW;
using LotusAPI.MV;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Label = WELDEFEN.UIControls.Label;
using Image = LotusAPI.MV.Image;

namespace WELDEFEN.App.SealerInspection.UI
{
    public partial class CameraSettingUI : UserControl
    {
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Preview threads, one per camera; null until that camera is first launched, after which
        /// LauchCamThread stops and replaces them.
        /// </summary>
        private CameraCaptureThread capthread1, capthread2;
        private UIControls.Button btCamera1;
        private UIControls.Button btCamera2;
        private TableLayoutPanel tableLayoutPanel2;
        private UIControls.Button btLoad;
        private UIControls.Button btSave;
        private UIControls.Panel panel1;
        private UIControls.Panel panel2;
        private PropertyGrid propertyGrid1;
        private PropertyGrid propertyGrid2;
        private Label lblCam1;
        private Label lblCam2;
        private UIControls.ImageView imageView1;
        private UIControls.ImageView imageView2;

        public CameraSettingUI()
        {
            InitializeComponent();
        }

        private void PropertyGrid2_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                Global.Cam2.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void PropertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                Global.Cam1.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Stops the global thread and both preview threads and clears the view; it does not call
        /// Disconnect on the devices, so btLoad_Click does that itself right after calling this.
        /// </summary>
        public void DisconnectCameras()
        {
            Global.CameraCaptureThread?.Stop();
            capthread1?.Stop();
            capthread2?.Stop();

            ResetView();
        }

        /// <summary>
        /// Returns both columns to the offline state without touching the cameras or threads.
        /// </summary>
        public void ResetView()
        {
            lblCam1.Checked = lblCam2.Checked = false;
            lblCam1.Text = lblCam2.Text = Global.GetString("Offline");
            imageView1.Image = imageView2.Image = null;

            // Unbinding the grids means a later edit cannot reach a camera that is about to be
            // replaced.
            propertyGrid1.SelectedObject = propertyGrid2.SelectedObject = null;
        }

        /// <summary>
        /// launch the grabbing thread:
        /// create a thread, set cameras to the thread, specify how many image
        /// per seconds, set image received event callback (camera
        /// capturing and image processing will be done here)
        /// </summary>
        private void LauchCamThread(ref CameraDevice cam, ref CameraCaptureThread capthread, UIControls.ImageView imgview)
        {
            // The caller's field is overwritten below, so the old thread must be stopped first or
            // it would keep running with no reference left to stop it.
            if (capthread != null)
            {
                capthread.Stop();
            }

            // Same call the grid handlers make after an edit, done here before the new thread
            // starts grabbing.
            cam.Invalidate();

            capthread = new CameraCaptureThread();
            // Preview only, so three frames per second.
            capthread.CaptureFPS = 3;
            capthread.SetCameras(new CameraDevice[] { cam });
            capthread.Start();
            // Read once per launch, so a later FontHeight change only shows after the next launch;
            // with fh = 20 the text sits at (5, 25).
            int fh = Global.Settings.FontHeight;
            // Only one camera was given to the thread, so imgs[0] is that camera's frame; errors
            // are logged per frame rather than shown as dialogs.
            capthread.ImageReceived += (List<Image> imgs, int fid, double t) =>
            {
                try
                {
                    ColorRGBA c1 = Color.Lime, c2 = Color.Black;
                    Image im = imgs[0].ToBGR();

                    im.DrawText($"Frame: {fid}"
                       , fh, new PointF(5, fh + 5), c1, c2);

                    imgview.Image = im.ToBitmap();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            };
        }

        /// <summary>
        /// Writes straight into the caller's field (for example Global.Cam1) only when the dialog
        /// returns OK; on cancel the field is left as it was. Errors are shown and swallowed, so
        /// the caller carries on with whatever the field holds.
        /// </summary>
        private void ConnectCamera(ref CameraDevice cam, Label lbl, PropertyGrid pgrid)
        {
            try
            {
                FormCameraConnect frm = new FormCameraConnect();
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    cam = frm.Camera;

                    Logger.Debug("Device Info: \n" + cam.DeviceInfo.ToString());
                    lbl.Text = cam.DeviceInfo.Signature;
                    lbl.Checked = cam.IsConnected;

                    pgrid.SelectedObject = cam;
                }
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErrMsg(ex.Message);
            }
        }

        private void btCamera1_Click(object sender, EventArgs e)
        {
            try
            {
                // Stopped before the camera is swapped and not restarted by this handler.
                Global.CameraCaptureThread?.Stop();

                if (Global.Cam1 != null && Global.Cam1.IsConnected)
                {
                    Global.Cam1.Disconnect();
                }

                // On cancel, the old, now disconnected camera is shown offline and not relaunched.
                // If none was ever set, LauchCamThread throws and the error is shown.
                ConnectCamera(ref Global.Cam1, lblCam1, propertyGrid1);

                // A camera that exists but is not connected gets no preview; the old preview
                // thread is stopped and the label set back to offline.
                if (Global.Cam1 != null && !Global.Cam1.IsConnected)
                {
                    capthread1?.Stop();
                    lblCam1.Checked = false;
                    lblCam1.Text = Global.GetString("Offline");
                    return;
                }

                LauchCamThread(ref Global.Cam1, ref capthread1, imageView1);
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErrMsg(ex.Message);
            }
        }

        /// <summary>
        /// Same sequence as btCamera1_Click for the second camera.
        /// </summary>
        private void btCamera2_Click(object sender, EventArgs e)
        {
            try
            {
                Global.CameraCaptureThread?.Stop();

                if (Global.Cam2 != null && Global.Cam2.IsConnected)
                {
                    Global.Cam2.Disconnect();
                }

                ConnectCamera(ref Global.Cam2, lblCam2, propertyGrid2);

                if (Global.Cam2 != null && !Global.Cam2.IsConnected)
                {
                    capthread2?.Stop();
                    lblCam2.Checked = false;
                    lblCam2.Text = Global.GetString("Offline");
                    return;
                }

                // Called with camera 2's runtime type before launching; btCamera1_Click has no
                // such step.
                Global.LocalizeType(Global.Cam2.GetType());

                LauchCamThread(ref Global.Cam2, ref capthread2, imageView2);
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErrMsg(ex.Message);
            }
        }

        /// <summary>
        /// Save Camera Configurations
        /// </summary>
        private void btSave_Click(object sender, EventArgs e)
        {
            // Nothing is written unless the permission prompt is accepted.
            if (!DialogUtils.AskForPermission()) return;

            string s = Global.GetCameraSettingPath();
            try
            {
                // A failure here is only logged, so the user sees no message at all, unlike
                // btLoad_Click which also shows the error.
                CameraUtils.SaveCameraConfig(s);

                DialogUtils.ShowInfoMsg("카메라 설정이 성공적으로 저장되었습니다.");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void btLoad_Click(object sender, EventArgs e)
        {
            if (!DialogUtils.AskForPermission()) return;

            Global.CameraCaptureThread?.Stop();

            string s = Global.GetCameraSettingPath(); 
            // Checked before the preview threads are stopped and the devices dropped, so a missing
            // file leaves them running; only the global thread has been stopped by this point.
            if (!File.Exists(s))
            {
                DialogUtils.ShowErrMsg("카메라 설정 파일이 잘못되었습니다.");
                return;
            }

            try
            {
                // Order matters: threads are stopped before their devices are disconnected, and
                // both happen before the file creates the new cameras.
                DisconnectCameras();

                Global.Cam1?.Disconnect();
                Global.Cam2?.Disconnect();

                // Expected to fill Global.Cam1 and Global.Cam2, which the lines below read
                // directly.
                CameraUtils.ConnectCameraFromFile(s);

                // If the file leaves Cam1 null, this throws and the error is shown, and camera 2
                // is then never launched.
                lblCam1.Checked = Global.Cam1.IsConnected;
                lblCam1.Text = Global.Cam1.DeviceInfo.Signature;
                propertyGrid1.SelectedObject = Global.Cam1;
                LauchCamThread(ref Global.Cam1, ref capthread1, imageView1);

                // Camera 2 mirrors camera 1, with no null check.
                lblCam2.Checked = Global.Cam2.IsConnected;
                lblCam2.Text = Global.Cam2.DeviceInfo.Signature;
                propertyGrid2.SelectedObject = Global.Cam2;
                LauchCamThread(ref Global.Cam2, ref capthread2, imageView2);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                DialogUtils.ShowErrMsg(ex.Message);
            }
        }

        /// <summary>
        /// Wired to propertyGrid1 in the designer; the null-conditional call makes an edit with no
        /// camera a no-op.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged_1(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                Global.Cam1?.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Wired to propertyGrid2; same behaviour for camera 2.
        /// </summary>
        private void propertyGrid2_PropertyValueChanged_1(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                Global.Cam2?.Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }
    }
}
