/*
 * Connects a pair of hardware-triggered cameras, either from a JSON file or through a selection
 * dialog, and gives each the same exposure, gamma and line-1 rising-edge trigger settings. Capture
 * checks both cameras, starts acquisition, sends each a pulse_low command, grabs one image per
 * camera and then stops acquisition. Failures are logged, and the returned two-element array keeps
 * null entries.
 */
using LotusAPI;
using LotusAPI.Data;
using LotusAPI.HW;
using LotusAPI.HW.Dialogs;
using LotusAPI.MV;
using System;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public class ToolCorrector
    {
        /// <summary>
        /// Null if the array holds fewer cameras than the index.
        /// </summary>
        internal CameraDevice _c0 => _cams.Length > 0 ? _cams[0] : null;
        /// <summary>
        /// Both Connect overloads can replace _cams with an array of any length, so both accessors
        /// guard the index.
        /// </summary>
        internal CameraDevice _c1 => _cams.Length > 1 ? _cams[1] : null;

        internal CameraDevice[] _cams = new CameraDevice[2];

        public ToolCorrector()
        {
        }

        ~ToolCorrector()
        {
            // Disconnect swallows exceptions, so the finalizer does not throw.
            Disconnect();
        }

        public void Disconnect()
        {
            try
            {
                _c0?.Disconnect();
                _c1?.Disconnect();
            }
            catch
            {
            }
        }

        public void Connect(string file)
        {
            _cams = LotusAPI.HW.Utils.ConnectCameraArray(Json.ReadFromFile(file));
            SetUpTrigger();
        }

        public void Connect()
        {
            try
            {
                var dlg = new FormMultiCamEx("");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The array is replaced only on OK. Cancelling keeps the previous cameras.
                    _cams = dlg.Cameras.ToArray();
                    SetUpTrigger();
                }
            }
            catch (Exception err)
            {
                DialogUtils.ShowErrMsg(err.Message);
            }
        }

        void SetUpTrigger()
        {
            foreach (var cam in _cams)
            {
                cam.ExposureTime = 4000;
                cam.Output1 = true;
                cam.EnableGamma = true;
                cam.Gamma = 3;
                cam.TriggerSource = Camera_TriggerSource.Line1;
                cam.TriggerEdge = Camera_TriggerEdge.RisingEdge;
                cam.TriggerDelay = 500;
                cam.EnableTrigger = true;
                cam.Invalidate();
            }
            // Bandwidth is balanced once, after every camera is configured.
            LotusAPI.HW.Utils.OptimizeBandwidth(_cams);
        }
        public bool IsConnected => _c0 != null && _c0.IsConnected && _c1 != null && _c1.IsConnected;

        void AssertCam(int idx)
        {
            // An index past the array's length throws IndexOutOfRangeException instead of this
            // message.
            if (_cams[idx] == null || !_cams[idx].IsConnected)
                throw new Exception($"TC.Cam{idx} is not connected!");
        }

        public Image[] Capture()
        {
            var rt = new Image[2];
            try
            {
                AssertCam(0);
                AssertCam(1);
                _c0.StartAcquisition();
                _c1.StartAcquisition();
                // With the settings from SetUpTrigger, (4000 + 500) / 1000.0 = 4.5, which rounds
                // up to a pulse_low argument of 5.
                int t1 = (int)Math.Ceiling((_c0.ExposureTime + _c0.TriggerDelay) / 1000.0);
                int t2 = (int)Math.Ceiling((_c1.ExposureTime + _c1.TriggerDelay) / 1000.0);
                _c0.ExecuteCommand($"pulse_low {t1}");
                _c1.ExecuteCommand($"pulse_low {t2}");
                rt[0] = _c0.Capture();
                rt[1] = _c1.Capture();
            }
            catch (Exception err)
            {
                // Nothing is rethrown. Callers must check each entry for null.
                Logger.Error(err.Message);
            }
            finally
            {
                _c0?.StopAcquisition();
                _c1?.StopAcquisition();
            }
            return rt;
        }
    }
}
