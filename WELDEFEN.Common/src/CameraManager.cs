/*
 * Holds the camera devices through one capture thread and connects, disconnects and enumerates
 * them. Init reads a JSON setting file and connects the array. Terminate stops the thread,
 * disconnects each connected camera and leaves the array empty. Errors in both methods are logged,
 * not thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public class CameraManager : IEnumerable<LotusAPI.HW.CameraDevice>
    {
        public LotusAPI.HW.CameraCaptureThread CapThread { get; protected set; } = new LotusAPI.HW.CameraCaptureThread();
        /// <summary>
        /// The storage lives in the capture thread, so setting this property hands the cameras to
        /// that thread.
        /// </summary>
        public LotusAPI.HW.CameraDevice[] CameraArray
        {
            get { return CapThread.Cameras; }
            set { CapThread.SetCameras(value); }
        }
        private string _settingFile;

        /// <summary>
        /// Releases the cameras if the object is finalized without an explicit Terminate.
        /// </summary>
        ~CameraManager()
        {
            Terminate();
        }

        /// <summary>
        /// Returns false rather than throwing for a missing array, an index out of range, or a null
        /// or disconnected camera.
        /// </summary>
        public bool IsConnected(int idx)
        {
            if (CameraArray == null) return false;
            else if (idx < 0 || idx >= CameraArray.Length) return false;
            else if (CameraArray[idx] == null) return false;
            else if (!CameraArray[idx].IsConnected) return false;
            else return true;
        }

        public LotusAPI.HW.CameraDevice this[int id]
        {
            get
            {
                // Unlike IsConnected, an index outside 0 to Length - 1 throws.
                if (id < 0 || id >= CameraArray.Length) throw new Exception(string.Format("Invalid camera index ({0}) (Range={1}->{2})", id, 0, CameraArray.Length - 1));
                return CameraArray[id];
            }
        }

        /// <summary>
        /// Show MultiCam connect dialog
        /// </summary>
        /// <param name="setting_file"></param>
        public void ShowMultiCamConnectForm(string setting_file)
        {
            try
            {
                _settingFile = setting_file;
                // The cameras are released before the dialog opens, and nothing here reconnects
                // them afterwards, so Init has to run again.
                Terminate();

                var f = new LotusAPI.HW.Dialogs.FormMultiCamEx(_settingFile);
                f.ShowDialog();
            }
            catch (Exception ex) { LotusAPI.Logger.Error(ex.Message); }
        }

        public void Init(string setting_file)
        {
            try
            {
                _settingFile = setting_file;
                LotusAPI.Logger.Log(Resource.Txt.Msg_InitializingCamera);

                // A null path passes the first test but fails File.Exists, so it also ends in the
                // logged error.
                if (_settingFile != "" && System.IO.File.Exists(_settingFile))
                {
                    CameraArray = LotusAPI.HW.Utils.ConnectCameraArray(LotusAPI.Json.ReadFromFile(_settingFile));
                }
                else throw new Exception(Resource.Txt.Err_InvalidCameraSettingFile + " [" + _settingFile + "]");
            }
            catch (Exception ex) { LotusAPI.Logger.Error(ex.Message); }
        }
        public void Terminate()
        {
            try
            {
                LotusAPI.Logger.Log(Resource.Txt.Msg_TerminatingCamera);
                // The thread is stopped before any camera is disconnected.
                CapThread.Stop();
                foreach (var cam in CameraArray)
                {
                    // The per-camera catch means one failing disconnect does not stop the rest.
                    try
                    {
                        if (cam == null) continue;
                        if (!cam.IsConnected) continue;
                        LotusAPI.Logger.Debug(Resource.Txt.Msg_TerminatingCamera + " [" + cam.DeviceInfo.Signature + "]");
                        if (cam == null) continue;
                        cam.Disconnect();
                    }
                    catch (Exception ex) { LotusAPI.Logger.Error(ex.Message); }
                }
            }
            catch (Exception ex) { LotusAPI.Logger.Error(ex.Message); }
            CameraArray = new LotusAPI.HW.CameraDevice[0];
        }

        public IEnumerator<LotusAPI.HW.CameraDevice> GetEnumerator()
        {
            foreach (var cam in CameraArray) yield return cam;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
