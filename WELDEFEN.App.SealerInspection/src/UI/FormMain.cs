using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using LotusAPI;
using LotusAPI.Dialogs;
using LotusAPI.Controls.Graph;
using LotusAPI.Utils;
using LotusAPI.Math;
using LotusAPI.MV;
using WELDEFEN.UIControls;

using WELDEFEN.App.SealerInspection.Hardware;

using static LotusAPI.HW.Utils;
using static LotusAPI.HW.CameraCaptureThread;
using static WELDEFEN.App.SealerInspection.Properties.Resources;
using static LotusAPI.TypeUtils;

using CommandInfo = WELDEFEN.App.SealerInspection.Hardware.CommandInfo;
using GraphView = LotusAPI.Controls.Graph.GraphView;
using Image = LotusAPI.MV.Image;
using Point = LotusAPI.Math.Point2f;


namespace WELDEFEN.App.SealerInspection.UI
{
    public partial class FormMain : Form
    {
        #region Data
        HomeUI m_uiHome = new HomeUI();
        LogUI m_uiLog = new LogUI();
        DashboardUI m_uiDashboard = new DashboardUI();
        DatabaseUI m_uiDatabase = new DatabaseUI();
        FormSettings m_formSettings = new FormSettings();

        public static HomeUI Home { get; set; }

        private bool m_visionPass = false;
        private bool m_OK = false;
        private int m_crrCarNum = 0;
        private bool m_started = false;
        private bool m_cycleStarted = false;
        private bool m_isAuto;
        private ModelConfig m_crrModel = null;
        private bool m_visionInspecting = false;
        private bool m_inspectionStarted = false;
        private bool m_showLive = true;
        private bool m_waitForFirstSealerOnSignal = false;
        private bool IsManualMode => !m_isAuto;
        private bool IsAutoMode => m_isAuto;
        int model_cnt = 0;

        InspectionResult m_crrResult = null;
        List<Image> m_crrSectionImages = new List<Image>();

        SMSignal m_sm = new SMSignal();


        private int m_maxSectionTime = 10000;
        private int m_maxSamplingTime = 60000;
        private bool m_dynamicResampling = true;
        private bool IsSampling => (m_crrModel == null || m_crrModel.ROICount == 0);


        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        #endregion

        #region Ctor & Init Methods
        public FormMain()
        {
            InitializeComponent();

            Library.Initialize();
            Global.Init();
            Global.MainForm = this;

            timer_logDateChanger.Start();
            timer_logDateChanger_Tick(null, null);

            btHome.Tag = m_uiHome;
            btLog.Tag = m_uiLog;
            btDatabase.Tag = m_uiDatabase;
            btDashboard.Tag = m_uiDashboard;

            sideButton_Click(btHome, null);

            m_maxTimingError = Registry.GetIntValue("MaxTimingError", 10);
            
            InitController();
            InitCameras();
            
            DbUtils.InitDatabase();
            UpdateDataStuffs();

            Global.LoadModelConfig();

            m_formSettings.VisibleChanged += (o, e) => { if (!m_formSettings.Visible) sideButton_Click(btHome, null); };

            btAutoManual.EnableBlinking = false;
            // The field starts as false, so this first toggle puts the app into auto mode.
            autoManual_DoubleClick(null, null);

            Global.ResetClock.OnAlarm += () => 
            {
                UpdateDataStuffs();
                Global.CleanUpResultDir();
            };

            Global.Settings.ResetTimeChanged += (o_, e_) =>
            {
                UpdateDataStuffs();
            };


            ThreadUtils.DelayExecute(() => { DisplayLastModel(); }, 3000);
            Home = m_uiHome;

            DialogLogin.AddAction(Registry.GetStringValue("LocalizationPasswd", "CHANGE_ME"), () =>
            {
                if (ShowTypeEditorDialog(false))
                {
                    Global.Localize();
                }
            });

            if (Registry.GetBoolValue("StartMaximized", true))
            {
                WindowState = FormWindowState.Maximized;
            }

            string logo_name = Registry.GetStringValue("Logo", "ATM");
            logo.Image = logo_name == "DW" ? Properties.Resources.dralano : Properties.Resources.weldefen_logo_1281;

            m_uiHome.CommandInfoDoubleClickEvent += M_uiHome_CommandInfoDoubleClickEvent;
        }
        private void M_uiHome_CommandInfoDoubleClickEvent(CommandInfo cmd)
        {
            try
            {
                // Ctrl+double-click on an input signal simulates receiving it, even in auto mode;
                // an MD command is sent with the text MD5.
                if (Control.ModifierKeys == Keys.Control && cmd.Function == CommandInfo.FunctionType.DI)
                {
                    string msg = cmd.Name;
                    if (cmd.Command == "MD")
                        msg = "MD5"; // 테스트용
                    ProcessSignal(cmd, msg);
                    return;
                }

                if (IsAutoMode) throw new Exception("자동 모드에서 수동 신호를 사용할 수 없습니다.");
                if (cmd.Function != CommandInfo.FunctionType.DO) throw new Exception("DO 신호 만 사용할 수 있습니다.");

                if (cmd.Function == CommandInfo.FunctionType.DO)
                {
                    Logger.Warn("User trigger [" + cmd.Name + "] in " + (m_isAuto ? "AUTO" : "MANUAL") + " mode.");
                    Global.ControllerServer.Send(cmd.Name);
                    m_uiHome.UpdateSignalMapView(cmd);
                }
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErrMsg(ex.Message);
            }
        }
        #region Camera
        public void DisconnectAllCams()
        {
            try
            {
                if (Global.CaptureThread.Cameras != null)
                {
                    Global.CaptureThread?.Stop();
                    Array.ForEach(Global.CaptureThread.Cameras, x => {
                        if (x == null)
                            return;

                        x.StatusChangedEvent -= FormMain_StatusChangedEvent;
                    });
                }

                Global.DisconnectCameras();
            }
            catch (System.Exception ex)
            {
                LotusAPI.Logger.Error(ex.Message);
            }
        }
        #region Connect Cameras

        /// <summary>
        /// Returns false and disconnects everything if any camera fails, so a partial set is never
        /// used.
        /// </summary>
        public bool ConnectCameraArray()
        {
            try
            {
                DisconnectAllCams();

                new LotusAPI.HW.CameraDevice(LotusAPI.HW.CameraType.DEFAULT).GetDevices();
                var json = LotusAPI.Json.ReadFromFile(Global.GetCameraSettingPath());
                var cameraArray = LotusAPI.HW.Utils.ConnectCameraArray(json);
                if (cameraArray.Count(x => !x.IsConnected) > 0)
                {
                    Array.ForEach(cameraArray, x => x.Disconnect());
                    return false;
                }

                for (int i = 0; i < cameraArray.Length; ++i)
                {
                    try
                    {
                        if (cameraArray[i].IsConnected)
                        {
                            cameraArray[i].EnableAutoReconnect = false;
                            if (Global.Settings.UseCameraBinning)
                            {
                                // Binning halves both axes; the ROI is reset afterwards so it fits
                                // the smaller frame.
                                cameraArray[i].DecimationHorizontal = 2;
                                cameraArray[i].DecimationVertical = 2;
                                cameraArray[i].BufferCount = 3;
                                cameraArray[i].Invalidate();
                                cameraArray[i].ResetROI();

                                LotusAPI.Logger.Debug(string.Format("Camera[{0}].Resolution=", i) + cameraArray[i].Resolution);
                            }
                        }

                        cameraArray[i].StatusChangedEvent += FormMain_StatusChangedEvent;
                    }
                    catch (Exception) { }

                    statusbar.StatusItems.SetStatus(string.Format("CAM{0}", i+1), cameraArray[i].IsConnected);
                }

                Global.CaptureThread.CaptureFPS = Global.Settings.CaptureFPS;
                Global.CaptureThread.SetCameras(cameraArray);
                LotusAPI.Logger.Debug("Camera array connected!");
                return cameraArray.Count(x => !x.IsConnected) == 0;
            }
            catch (Exception e)
            {
                LotusAPI.Logger.Error(e.Message + "\n" + e.StackTrace);
            }

            return false;
        }
        private void FormMain_StatusChangedEvent(LotusAPI.HW.IDevice sender, string event_name, string[] args)
        {
            try
            {
                // Only the first two cameras are tracked, matching the CAM1 and CAM2 status items.
                for (int i = 0; i < Global.CameraCount; ++i)
                {
                    if (i >= Global.CaptureThread.Cameras.Length)
                        break;

                    if (sender == Global.CaptureThread.Cameras[i])
                    {
                        switch (event_name)
                        {
                            case "EVENT_CONNECTED":
                                statusbar.StatusItems.SetStatus(string.Format("CAM{0}", i + 1), true);
                                break;

                            case "EVENT_DISCONNECTED":
                            case "EVENT_RECONNECT":
                            {
                                statusbar.StatusItems.SetStatus(string.Format("CAM{0}", i + 1), false);

                                // On a disconnect or reconnect, capture stops and the whole array
                                // is reconnected.
                                Global.CaptureThread.Stop();
                                InitCameras();
                            }
                                break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LotusAPI.Logger.Error(ex.Message);
            }
        }
        #endregion
        #endregion
        private void CameraCaptureThread_ThreadStateChanged()
        {
            Action action = () =>
            {
                statusbar.StatusItems.SetStatus("CAP", Global.CaptureThread.Started);
            };

            if (InvokeRequired) BeginInvoke(action);
            else action();
        }
        private void InitController()
        {
            Global.ControllerServer.OnClientConnected -= ControllerServer_OnClientConnected;
            Global.ControllerServer.OnClientDisconnected -= ControllerServer_OnClientDisconnected;
            Global.ControllerServer.OnClientConnected += ControllerServer_OnClientConnected;
            Global.ControllerServer.OnClientDisconnected += ControllerServer_OnClientDisconnected;

            Global.ControllerServer.OnCommandReceived -= ControllerServer_OnCommandReceived;
            Global.ControllerServer.OnCommandReceived += ControllerServer_OnCommandReceived;

            // The controller server starts 2 seconds after construction, on a worker thread.
            Task.Run(() =>
            {
                Task.Delay(2000).Wait();

                Logger.Info("Starting camera thread...");
                Global.ControllerServer.Start();
            });
        }

        private void ControllerServer_OnClientDisconnected()
        {
            Action action = () =>
            {
                statusbar.StatusItems.SetStatus("CTL", false);
            };

            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        private void ControllerServer_OnClientConnected(string ip)
        {
            Action action = () =>
            {
                statusbar.StatusItems.SetStatusText("CTL", ip);
                statusbar.StatusItems.SetStatus("CTL", true);
            };

            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        public void InitCameras()
        {
            try
            {
                Logger.Info("Initializing camera...");

                Global.CaptureThread.ImageReceived -= CameraCaptureThread_ImageReceived;
                Global.CaptureThread.ThreadStoppedEvent -= CameraCaptureThread_ThreadStateChanged;
                Global.CaptureThread.ThreadStartedEvent -= CameraCaptureThread_ThreadStateChanged;
                Global.CaptureThread.FatalStopEvent -= CameraCaptureThread_ThreadStateChanged;

                Task.Run(() =>
                {
                    if (!File.Exists(Global.GetCameraSettingPath())) return;

                    // Retries every 5 seconds until every camera connects, unless manual connect
                    // is set.
                    while (!ConnectCameraArray())
                    {
                        Thread.Sleep(5000);
                        if (Global.ManualConnect)
                            return;
                    }

                    // At start-up the cameras can connect before the window exists to invoke on.
                    while (!IsHandleCreated && !IsDisposed)
                        Thread.Sleep(100);

                    if (Global.CaptureThread.Cameras.Length > 0)
                    {
                        BInvoke(() =>
                        {
                            Global.CaptureThread.ThreadStoppedEvent += CameraCaptureThread_ThreadStateChanged;
                            Global.CaptureThread.ThreadStartedEvent += CameraCaptureThread_ThreadStateChanged;
                            Global.CaptureThread.FatalStopEvent += CameraCaptureThread_ThreadStateChanged;
                            Global.CaptureThread.ImageReceived += CameraCaptureThread_ImageReceived;

                            Global.CaptureThread.Start();
                        });
                    }
                });
            }
            catch (System.Exception ex)
            {
                LotusAPI.Logger.Error(ex.Message);
            }
        }
        #endregion
        #region Controller Signal Processing
        private void ControllerServer_OnCommandReceived(CommandInfo cmd, string msg)
        {
            try
            {
                try
                {
                    if (cmd == null || cmd.Function != CommandInfo.FunctionType.DI)
                        return;

                    if (cmd.Name == "KEEP_ALIVE")
                    {
                        Global.ControllerServer.SetPollConnectionStatus(true);
                        // The reply tells the line controller whether the app is in auto mode: RY1
                        // for auto, RY0 for manual.
                        Global.ControllerServer.Send(string.Format("RY{0}", m_isAuto ? 1 : 0));
                    }
                    else
                    {
                        Logger.Debug("Received: '" + msg + "' => " + cmd.Name);
                    }

                    // In manual mode, line signals are only shown on the signal map and never
                    // drive a cycle.
                    if (m_isAuto) ProcessSignal(cmd, msg);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }

                m_uiHome.UpdateSignalMapView(cmd);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }
        }

        private void BInvoke(Action action)
        {
            BeginInvoke(action);
        }
        /// <summary>
        /// Drives the cycle from line signals. The order is VISION_START, then CAR_TYPE, then
        /// SEALER_ON or SEALER_OFF per section, then VISION_END. m_sm records each state so that
        /// out-of-order signals raise its error count.
        /// </summary>
        private void ProcessSignal(CommandInfo cmd, string msg)
        {
            try
            {
                string name = cmd.Name.ToUpper();
                switch (name)
                {
                    case "CAR_TYPE":
                        m_sm.SetState(SMSignal.State.MD); // Model Load
                        // CAR_TYPE before VISION_START does nothing beyond recording the state,
                        // because m_cycleStarted is still false.
                        if (!m_cycleStarted) return;
                        break;

                    case "SEALER_ON":
                        m_sm.SetState(SMSignal.State.TR);
                        if (!m_cycleStarted || !m_started) return;
                        BeginInvoke((Action)(() => {
                            
                            // Each SEALER_ON opens a new section, and the timer restart makes a
                            // long silence after it end the cycle through tmrAutoED_Tick.
                            m_crrResult?.CreateNewSection();
                            
                            tmrAutoED.Stop();
                            tmrAutoED.Start();

                        }));

                        // Inspection starts on the first SEALER_ON only, not on CAR_TYPE, so
                        // capture before it is ignored.
                        if (m_waitForFirstSealerOnSignal)
                        {
                            m_waitForFirstSealerOnSignal = false;
                            InspectionStart(); // Started Inspection
                        }
                        Global.CaptureThread.ResumeRestart();
                        break;

                    case "SEALER_OFF":
                        m_sm.SetState(SMSignal.State.TF);
                        if (!m_cycleStarted || !m_started) return;
                        BInvoke(() => { tmrAutoED.Stop(); });

                        Global.CaptureThread.Pause();
                        break;

                    case "VISION_END":
                        m_sm.SetState(SMSignal.State.ED);
                        BInvoke(() =>
                        {
                            tmrAutoED.Stop();
                            InspectionFinish(); // Inspection Result
                            EndCycle();
                        });
                        break;

                    case "VISION_START":
                        m_sm.Reset();
                        m_sm.Inspecting = true;
                        m_sm.SetState(SMSignal.State.ST);

                        StartCycle();
                        break;
                }

                if (name == "CAR_TYPE")
                {
                    // m_started is cleared while the model and result are replaced, so that
                    // SEALER_ON in between is ignored.
                    m_started = false;
                    m_OK = false;
                    // The message is expected as two letters followed by the car number. A message
                    // that is too short or not numeric throws, is logged, and leaves m_started
                    // false.
                    int car_number = int.Parse(msg.Substring(2));
                    SetCurrentModel(car_number); // Next model to inspection

                    Logger.Debug("Starting new cycle...");
                    m_started = true;
                    PrepareVision();
                    Logger.Debug("DONE");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }
        #endregion

        private void DisplayLiveImage(Image img, int frame_id, double time_ms)
        {
            if (img == null || img.IsEmpty) return;

            img.ToBGR(img);
            img.DrawText(
                string.Format("FrameID: {0}, t: {1}s", frame_id, (time_ms / 1000).ToString("0.000"))
                , m_fontHeight
                , new Point(5, m_fontHeight)
                , LotusAPI.MV.ColorRGBA.Lime
                , LotusAPI.MV.ColorRGBA.Black
                );

            m_uiHome.SetImage(img.ToBitmap());
        }

        protected override void WndProc(ref Message m)
        {
            // Message 26 is dropped before reaching the base form.
            if (m.Msg == 26)
            {
                return;
            }
            
            base.WndProc(ref m);
        }

        private int m_fontHeight = 32;
        private int m_maxTimingError = 10;
        /// <summary>
        /// Handles one captured frame set: live view when idle or in manual mode, sample collection
        /// when the model has no ROIs, and ROI measurement otherwise.
        /// </summary>
        private void CameraCaptureThread_ImageReceived(List<Image> imgs, int frame_id, double time_ms)
        {
            // A frame grabbed before the inspection started may still wait in the UI queue when it
            // starts; its time belongs to the previous clock, so it is not one of the cycle's frames.
            bool inspecting = m_visionInspecting;
            Action action = () =>
            {
                try
                {
                    if(imgs.FindAll(x => x != null && !x.IsEmpty).Count == 0)
                        throw new Exception("No camera images.");

                    for (int i = 0; i < imgs.Count; ++i)
                    {
                        if (imgs[i] == null || imgs[i].IsEmpty)
                            continue;

                        switch (Global.CaptureThread.Cameras[i].PixelFormat)
                        {
                            case LotusAPI.HW.Camera_PixelFormat.MONO_8: break;
                            case LotusAPI.HW.Camera_PixelFormat.BAYER_BGGR8: imgs[i] = imgs[i].BayerRG2BGR().BGR2RGB(); break;
                            case LotusAPI.HW.Camera_PixelFormat.BAYER_GBRG8: imgs[i] = imgs[i].BayerGB2BGR().BGR2RGB(); break;
                            case LotusAPI.HW.Camera_PixelFormat.BAYER_GRBG8: imgs[i] = imgs[i].BayerGR2BGR().BGR2RGB(); break;
                            case LotusAPI.HW.Camera_PixelFormat.BAYER_BG8: imgs[i] = imgs[i].BayerGB2BGR().BGR2RGB(); break;
                        }
                    }

                    // With a single camera, the frame is duplicated so the code below can always
                    // index imgs[0] and imgs[1].
                    if (imgs.Count == 1)
                        imgs = new List<Image>() { imgs[0], imgs[0] };


                    if (imgs.Find(x => x != null && !x.IsEmpty).Width > 1000) m_fontHeight = 32;
                    else m_fontHeight = 16;

                    if (!m_inspectionStarted)
                    {
                        m_inspectionStarted = true;
                    }

                    if (IsManualMode)
                    {
                        DisplayLiveImage(imgs[0], frame_id, time_ms);
                        return;
                    }

                    if (!m_visionInspecting || !inspecting)
                    {
                        if (m_showLive)
                            DisplayLiveImage(imgs[0], frame_id, time_ms);
                        return;
                    }

                    // time_ms is used as the time into the current section, so ROI Timing values
                    // must be measured on the same clock.
                    double dt = time_ms;

                    if (m_crrResult == null)
                        throw new Exception("Result == null??? This should not happen!");

                    if (IsSampling)
                    {
                        if (dt > m_maxSamplingTime)
                        {
                            InspectionFinish();
                            return;
                        }

                        // Frames later than the section limit plus a 100 ms margin are ignored
                        // rather than ending sampling; only m_maxSamplingTime ends it.
                        if (dt > m_maxSectionTime + 100) return;

                        // 샘플링
                        if (imgs[0] == null || imgs[0].IsEmpty)
                            LotusAPI.Logger.Error("Camera 1 dropped a frame at dt=" + dt.ToString("0.000") + "ms --> bad sample");
                        if (imgs[1] == null || imgs[1].IsEmpty)
                            LotusAPI.Logger.Error("Camera 2 dropped a frame at dt=" + dt.ToString("0.000") + "ms --> bad sample");

                        m_crrResult.CrrSectionImages.Add(new SampleImage()
                        {
                            Image1 = imgs[0].ToGray(),
                            Image2 = imgs[1].ToGray(),
                            Timing = dt,
                            FrameID = frame_id,
                            SectionID = m_crrResult.SectionID
                        });

                        m_uiHome.SetProgressText(string.Format("Sampling... ([{0}.{1}] {2}ms)", m_crrResult.SectionImagess.Count, m_crrResult.CrrSectionImages.Count, dt.ToString("0.000")));
                        DisplayLiveImage(imgs[0], frame_id, time_ms);
                        return;
                    }

                    if (m_crrModel == null)
                        throw new Exception("Model == null??? This should not happen!");

                    /////// Inspection /////////////////////////////////////////////////////////////
                    int frame_count = m_crrModel.Timings.Sum(x => x.Count);
                    // Without dynamic resampling, inspection ends once the section index passes
                    // the last section, or in the last section once dt is 100 ms past the final
                    // timing.
                    if (!m_dynamicResampling)
                    {
                        if (m_crrResult.SectionID >= m_crrModel.SectionCount
                            || (m_crrResult.SectionID == m_crrModel.SectionCount - 1
                                && dt > m_crrModel.Timings.Last().Last() + 100))
                        {
                            InspectionFinish();
                            return;
                        }
                    }

                    if (dt > m_maxSectionTime + 100)
                    {
                        m_uiHome.SetProgressText("검사중..\n" + m_crrResult.Stat);
                        return;
                    }

                    // A dropped frame is not kept as a sample, so the saved samples keep one image
                    // per camera for every timing.
                    if (imgs.TrueForAll(x => x != null && !x.IsEmpty))
                        m_crrResult.CrrSectionImages.Add(new SampleImage()
                        {
                            Image1 = imgs[0].ToGray().Clone() as Image,
                            Image2 = imgs[1].ToGray().Clone() as Image,
                            Timing = dt,
                            FrameID = frame_id,
                            SectionID = m_crrResult.SectionID
                        });

                    // An ROI fires only when its section matches and its timing is within
                    // m_maxTimingError of dt. For example, with an error of 10 ms, an ROI at 500
                    // ms matches frames from 490 to 510 ms, exclusive.
                    List<ROIConfig> rois = m_crrModel.ROIs
                        .FindAll(x => x.RegionValid && x.SectionID == m_crrResult.SectionID && Math.Abs(x.Timing - dt) < m_maxTimingError);


                    if (rois == null || rois.Count == 0)
                    {
                        m_uiHome.SetProgressText("검사중..\n" + m_crrResult.Stat);
                        return;
                    }


                    Logger.Debug(string.Format("Timing matched: {0}ms, ROI count: {1}", dt.ToString("0.000"), rois.Count));

                    // All matched ROIs are measured on the camera of the first ROI, so ROIs
                    // sharing a timing are assumed to share a camera.
                    int img_index = rois[0].CameraIndex;
                    Image camera_image = imgs[img_index];
                    bool has_model_image = m_crrModel.ModelImage != null && !m_crrModel.ModelImage.IsEmpty;

                    if (camera_image == null || camera_image.IsEmpty)
                    {
                        Logger.Error(string.Format("Frame dropped at dt={0}ms", dt));
                        
                        // A dropped frame still adds one NG segment per matched ROI, so the
                        // segment count matches the number of ROIs.
                        for (int i = 0; i < rois.Count; ++i)
                            m_crrResult.SegmentResults.Add(false);

                        if (has_model_image)
                        {
                            foreach (ROIConfig roi in rois)
                            {
                                roi.VizRegion.Draw(m_crrResult.ModelImage, ColorRGBA.Red);
                            }

                            m_uiHome.SetVizImage(m_crrResult.ModelImage.ToBitmap());
                        }

                        return;
                    }
                    var temp_img = camera_image.ToBGR();

                    camera_image = camera_image.ToGray();
                    
                    #region Graph Init

                    var graph_view = m_uiHome.GraphView;
                    // The graph is only fed when it has exactly three series, in the order
                    // measured, lower limit, upper limit.
                    bool graph_inited = graph_view.Series.Count == 3;
                    Series prod_series = null, thld_low = null, thld_high = null;
                    if (graph_inited)
                    {
                        prod_series = graph_view.Series[0];
                        thld_low = graph_view.Series[1];
                        thld_high = graph_view.Series[2];
                    }
                    #endregion



                    #region 다중 ROI 가능 버전


                    string roi_stat = "";
                    int count_ok = 0;
                    int roi_id = 0;
                    foreach (ROIConfig ri in rois)
                    {
                        ri.Detector.ShowSealerArea = true;
                        ri.Detector.Debug = false;
                        ri.ShowLimit = false;

                        SealerDetector_Segment[] det_results = ri.Detector.Apply(camera_image, new RectangleRegion[] { ri.Region }, temp_img)[0];

                        float sealer_position = 0;
                        double sealer_length = 0;
                        int step = ri.Detector.Step;
                        for (int i = 0; i < det_results.Length; ++i)
                        {
                            var det_result = det_results[i];

                            // Only the span since the previous detected position counts toward OK
                            // length, and only when this segment's width is within the limits. For
                            // example, positions 10, 25 and 40 with only the last in range add 15.
                            float position_increment = det_result.Position - sealer_position;
                            Color draw_color = Color.Red;
                            if (det_result.Length >= ri.ThresholdLower && det_result.Length <= ri.ThresholdUpper)
                            {
                                sealer_length += position_increment;
                                draw_color = Color.Lime;
                            }
                            sealer_position = det_result.Position;

                            det_result.Draw(temp_img, ri.Region, draw_color, step);
                            if (graph_inited)
                            {
                                double accum_length = m_crrResult.AccumLength;

                                prod_series.Add(accum_length, det_result.Length);
                                thld_high.Add(accum_length, ri.ThresholdUpper);
                                thld_low.Add(accum_length, ri.ThresholdLower);
                            }
                        }

                        // Clamped to 0..LengthRate, so percent_ok stays within 0 to 100.
                        sealer_length = Math.Max(0, Math.Min(ri.LengthRate, sealer_length));


                        m_crrResult.AccumLength += ri.LengthRate * ri.Region.Height;
                        m_crrResult.AccumOKLength += sealer_length * ri.Region.Height;

                        double percent_ok = sealer_length / ri.LengthRate * 100.0;

                        // Strictly greater: a ROI at exactly OKPercent is NG.
                        bool ok = percent_ok > ri.OKPercent;

                        roi_stat += string.Format("ROI_{0}: {1}%\n", roi_id, percent_ok.ToString("0.00"));
                        roi_id += 1;
                        count_ok += ok ? 1 : 0;

                        m_crrResult.SegmentResults.Add(ok);

                        if (has_model_image)
                        {
                            ri.VizRegion.Draw(m_crrResult.ModelImage, ok ? Global.Color_OK : Global.Color_NG, -1, true);
                        }

                        ri.Region.Draw(temp_img, ok ? Global.Color_OK : Global.Color_NG, 3, true);
                    }
                    #endregion
                    temp_img.DrawText("Camera " + img_index, m_fontHeight, new Point(5, temp_img.Height), LotusAPI.MV.ColorRGBA.Lime, LotusAPI.MV.ColorRGBA.Black);
                    int accum_font_height = m_fontHeight;
                    temp_img.DrawText("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] [Model: " + m_crrModel.ModelName + "]", m_fontHeight, new PointF(1, accum_font_height), ColorRGBA.Lime, ColorRGBA.Black);
                    accum_font_height += m_fontHeight;
                    temp_img.DrawText(string.Format("[S: {0}, F: {1}, T: {2}ms]", m_crrResult.SectionID, frame_id, time_ms), m_fontHeight, new PointF(1, accum_font_height), ColorRGBA.Lime, ColorRGBA.Black);
                    accum_font_height += m_fontHeight;
                    temp_img.DrawText("Model[" + m_crrModel.ModelName + "]", m_fontHeight, new PointF(1, accum_font_height), ColorRGBA.Lime, ColorRGBA.Black);
                    accum_font_height += m_fontHeight;
                    temp_img.DrawText(string.Format("OK: {0}", count_ok), m_fontHeight, new PointF(1, accum_font_height), ColorRGBA.Lime, ColorRGBA.Black);
                    accum_font_height += m_fontHeight;
                    temp_img.DrawText(string.Format("NG: {0}", rois.Count - count_ok), m_fontHeight, new PointF(1, accum_font_height), ColorRGBA.Red, ColorRGBA.Black);
                    accum_font_height += m_fontHeight;
                    temp_img.DrawText(roi_stat, m_fontHeight, new PointF(1, accum_font_height), LotusAPI.MV.ColorRGBA.Magenta);

                    


                    if (has_model_image)
                    {
                        m_uiHome.SetVizImage(m_crrResult.ModelImage.ToBitmap());
                    }

                    if (graph_inited)
                        graph_view.AutoScaleAxes();

                    m_crrResult.ResultImages.Add(new ResultImage() { Image = temp_img, SectionID = m_crrResult.SectionID, FrameID = frame_id });
                    m_crrResult.InspectedROICount += rois.Count;
                    m_uiHome.SetImage(temp_img.ToBitmap());
                    m_uiHome.SetProgressText("검사중..\n" + m_crrResult.Stat);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message + "\n" + e.StackTrace);
                }
                finally
                {
                    imgs = null;
                }
            };

            if (InvokeRequired) BeginInvoke(action);
            else action();

            // Called after every frame, including when the work was only queued to the UI thread.
            GC.Collect();
        }

        #region Control Methods
        /// <summary>
        /// Every 20 calls by name the log view is cleared, to bound its size.
        /// </summary>
        private void SetCurrentModel(string model_name)
        {
            try
            {
                ++model_cnt;
                if (model_cnt > 20)
                {
                    model_cnt = 0;
                    m_uiLog.LogView.Clear();
                }
                var model = Global.Models.Find(x => x.ModelName == model_name);
                if (model != null)
                    SetCurrentModel(model.CarNumber);

            } catch (Exception)
            {
                LotusAPI.Logger.Error("Cant find model with name='" + model_name + "'");
            }
        }
        /// <summary>
        /// An unknown car number leaves m_crrModel null, so later frames are handled as sampling.
        /// </summary>
        private void SetCurrentModel(int car_number)
        {
            try
            {
                m_crrCarNum = car_number;
                m_crrModel = Global.Models.Find(x => x.CarNumber == car_number);

                if (m_crrModel != null)
                {
                    if (m_crrModel.ModelImage == null || m_crrModel.ModelImage.IsEmpty)
                        Logger.Error("NO MODEL IMAGE!");

                    m_uiHome.SetProgressText("모델: " + m_crrModel.ModelName);

                    Logger.Debug("Current model: " + m_crrModel.ModelName);
                    Logger.Debug(string.Format("Section count: {0}", m_crrModel.Timings.Count));
                    Logger.Debug(string.Format("ROI count: {0}", m_crrModel.ROICount));
                }
                else throw new Exception();
            }
            catch (Exception)
            {
                Logger.Error(string.Format("No model found. (CarNumber = {0})", car_number));
                m_uiHome.SetProgressText(string.Format("모델: Model_{0}", car_number));
                m_crrModel = null;
            }

            m_uiHome.SetCurrentModel(m_crrModel);
        }
        /// <summary>
        /// Clears all cycle state first, then always reports OK or NG to the controller, OK when
        /// inspection passed or vision pass is set. It runs even when InspectionFinish returned
        /// early, so a cycle that never inspected reports NG unless vision pass is on.
        /// </summary>
        private void EndCycle()
        {
            try
            {
                tmrAutoED.Stop();

                m_started = false;
                m_visionInspecting = false;
                m_cycleStarted = false;
                m_crrModel = null;
                m_crrResult = null;

                Global.CaptureThread.ResumeRestart();

                Global.ControllerServer.SetPollConnectionStatus(true);

                m_visionPass = Global.Settings.VisionPass;

                // Set OK/NG flag
                string send_data = (m_OK || m_visionPass) ? "OK" : "NG";
                // Reset right after reading, so the next cycle cannot reuse this verdict.
                m_OK = false;

                Global.ControllerServer.Send(send_data);

                if(send_data == "OK")
                    LotusAPI.Logger.Info("Sent [" + send_data + "]");
                else
                    LotusAPI.Logger.Warn("Sent [" + send_data + "]");

                var info = Global.ControllerServer.Commands.Find(x => x.Name == send_data || x.Command == send_data);
                m_uiHome.UpdateSignalMapView(info);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// The auto-end timer uses the maximum sampling time as its first interval; settings are
        /// copied here once per cycle, so changes take effect at the next VISION_START.
        /// </summary>
        private void StartCycle()
        {
            try
            {
                m_cycleStarted = true;
                m_waitForFirstSealerOnSignal = true;
                BeginInvoke((Action)(() => {
                    tmrAutoED.Interval = Global.Settings.MaxSamplingTime * 1000;
                    tmrAutoED.Start();
                }));

                Global.ControllerServer.SetPollConnectionStatus(false);
                // Capture stays paused until the first SEALER_ON resumes it.
                Global.CaptureThread.Pause();

                m_OK = false;

                m_visionPass = Global.Settings.VisionPass;
                m_maxSectionTime = Global.Settings.MaxSectionTime * 1000;
                m_maxSamplingTime = Global.Settings.MaxSamplingTime * 1000;
                m_dynamicResampling = Global.Settings.DynamicResampling;
                m_uiHome.SetProgressBackColor(Color.FromArgb(186, 135, 0));
                if (IsManualMode)
                    m_uiHome.SetProgressText("수동 모드");
                else
                    m_uiHome.SetProgressText("준비중...");
                foreach (var data in m_uiHome.GraphView.Series)
                {
                    data.Clear();
                }
                m_uiHome.AutoScaleGraph();


                m_showLive = Global.Settings.ShowLiveImage;
                m_fontHeight = Global.Settings.FontHeight;
                m_maxTimingError = Global.Settings.MaxTimingError;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void PrepareVision()
        {
            try
            {
                m_crrResult = new InspectionResult(DbUtils.GetSequenceNumberSinceReset(), m_crrModel);
                if (m_crrModel == null)
                    m_crrResult.CarNumber = m_crrCarNum;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message + "\n" + e.StackTrace);
            }
        }

        private void InspectionStart()
        {
            try
            {
                if (!m_started) return;

                Logger.Debug("Model_OK: " + (m_crrModel == null ? "FALSE" : "TRUE"));
                Logger.Debug("Result_OK: " + (m_crrResult == null ? "FALSE" : "TRUE"));
                m_visionInspecting = true;
                m_inspectionStarted = false;
                m_crrResult.Reset();

                if (!IsManualMode)
                    m_uiHome.SetProgressText("검사중..\n" + m_crrResult.Stat);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }
        /// <summary>
        /// Each guard makes repeat calls from VISION_END, the timer and sampling timeout do nothing
        /// after the first.
        /// </summary>
        private void InspectionFinish()
        {
            try
            {
                if (!m_visionInspecting) return;
                if (!m_started) return;
                if (!m_cycleStarted) return;
                Logger.Debug("Inspection finished.");


                m_visionInspecting = false;
                m_started = false;
                m_cycleStarted = false;

                if (IsAutoMode)
                {
                    var result = m_crrResult;
                    // The result is detached before the asynchronous save, so later frames cannot
                    // add to it.
                    m_crrResult = null;

                    if(!btHome.Checked)
                        sideButton_Click(btHome, null);

                    int error_count = m_sm.ErrorCount;

                    m_sm.Reset();

                    Logger.Info(string.Format("State transition error count: {0}", error_count));

                    m_visionPass = Global.Settings.VisionPass;
                    // Any signal-order error forces NG unless vision pass is set.
                    bool ok = m_visionPass || (error_count == 0 && result != null && result.IsOK());
                    m_uiHome.SetProgressBackColor(ok ? Color.FromArgb(134, 200, 0) : Color.FromArgb(229, 59, 39));
                    m_uiHome.SetProgressText((ok ? "OK" : "NG") + "\n" + (result != null ? result.Stat : ""));
                    m_OK = ok;


                    if (result != null)
                    {
                        result.OK = ok;
                        result.Time = DateTime.Now;
                        result.SaveDB();
                        BeginInvoke((Action)(() =>
                        {
                            UpdateDataStuffs();
                            // The screenshot is taken on the UI thread after the counts refresh,
                            // and the file save then runs on a worker thread.
                            result.ScreenShot = ControlUtils.GetScreenCrop(this);

                            Task.Run(action: () => {

                                SaveResult(result);
                                result = null;
                                GC.Collect();
                            });
                        }));
                    }
                    else
                    {
                        Logger.Error("No result! (Due to missing (or incorrect) MD signal).");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        #endregion
        #region Side Button & Auto Manual
        private void UpdateDatabaseView()
        {
            try
            {
                m_uiDatabase.InitModels();
                m_uiDatabase.SetDataSource(DbUtils.GetDayRecords(0, "All", "All"));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }
        private void DisplayLastModel()
        {
            Action action = () =>
            {
                try
                {
                    LotusAPI.Logger.Debug("Retrieving last result...");
                    var last_records = DbUtils.GetLastRecords(1, "All", "All");
                    if (last_records != null && last_records.Rows.Count > 0)
                    {
                        string model_name = last_records.Rows[0][last_records.Columns.IndexOf("ModelName")].ToString();
                        LotusAPI.Logger.Debug("Last model = " + model_name);

                        // Last 모델 이름 적용
                        SetCurrentModel(model_name);

                        string image_path = last_records.Rows[0][last_records.Columns.IndexOf("RessultDir")].ToString() + "/result.jpg";
                        if (File.Exists(image_path))
                        {
                            LotusAPI.Logger.Debug("Last result image = '" + image_path + "'");
                            m_uiHome.SetVizImage(Image.FromFile(image_path).ToBitmap());
                        }

                    }
                }
                catch (Exception ex)
                {
                    LotusAPI.Logger.Error(ex.Message);
                }
            };

            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        private void UpdateDataStuffs()
        {
            try
            {
                m_uiHome.OKCount = DbUtils.GetOKCountSinceReset();
                m_uiHome.NGCount = DbUtils.GetNGCountSinceReset();
                m_uiHome.SetHistory(DbUtils.GetLastRecordsSinceReset(Global.Settings.RecentResultCount));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        private void SaveResult(InspectionResult result)
        {
            try
            {
                result.SaveResult();
                result.SaveSampleImages();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            GC.Collect();
        }
        #endregion
        #region Control Methods *


        public void SetCurrentControllerType(string ctl_name)
        {
            Action action = () =>
            {
                statusbar.StatusItems.SetStatusText("CTL", ctl_name);
                // A (re)started link has no peer until one connects.
                statusbar.StatusItems.SetStatus("CTL", false);
            };

            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        public void SetCamState(int id, bool connected)
        {
            Action action = () =>
            {
                statusbar.StatusItems.SetStatus("CAM" + id, connected);
            };

            if (InvokeRequired) BeginInvoke(action);
            else action();
        }
        #endregion

        #region MainPanels

        private void lblClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    ReleaseCapture();
                    SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                }
                catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
                {
                    // Without user32 (Mono) the form follows the cursor from the point first grabbed.
                    if (m_dragPoint == null) m_dragPoint = e.Location;
                    Location += new Size(e.X - m_dragPoint.Value.X, e.Y - m_dragPoint.Value.Y);
                }
            }
            else m_dragPoint = null;
        }
        private System.Drawing.Point? m_dragPoint;

        private void logo_DoubleClick(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                WindowState = FormWindowState.Maximized;
            }
            else if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
            }
            Refresh();
        }

        private void lblMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void autoManual_DoubleClick(object sender, EventArgs e)
        {
            // The mode cannot leave auto while a cycle runs.
            if (m_cycleStarted && IsAutoMode)
            {
                Logger.Warn("Could not change to MANUAL mode when inspecting!");
                return;
            }

            m_isAuto = !m_isAuto;
            btAutoManual.EnableBlinking = m_isAuto;
            btSettings.Visible = !m_isAuto;

            if (m_isAuto) sideButton_Click(btHome, null);
            btAutoManual.Text = m_isAuto ? "자동" : "수동";
        }

        private void sideButton_Click(object sender, EventArgs e)
        {
            btHome.Checked
                = btLog.Checked
                = btDatabase.Checked
                = btDashboard.Checked
                = btSettings.Checked
                = false;
            WELDEFEN.UIControls.Button b = (WELDEFEN.UIControls.Button)sender;
            b.Checked = true;
            b.ShowTag = true;

            Control c = b.Tag as Control;
            if (c != null)
                c.Dock = DockStyle.Fill;
            panelCenterUI.Controls.Clear();
            panelCenterUI.Controls.Add(c);

            if (b == btHome)
            {
                m_uiHome.LogPanel.Controls.Add(m_uiLog.LogView);
            }
            else if (b == btLog)
            {
                m_uiLog.Controls.Add(m_uiLog.LogView);
            }
            else if (b == btDatabase)
            {
                UpdateDatabaseView();
            }
            else if (b == btDashboard)
            {
                m_uiDashboard.ShowTodayDashboard();
            }
        }

        private void btAutoManual_Click(object sender, EventArgs e)
        {

        }

        private void btSetting_Click(object sender, EventArgs e)
        {
            if (m_formSettings.IsShown) return;

            if (DialogUtils.AskForPermission())
            {
                m_formSettings.Name = "FormSetting";
                m_formSettings.Show(this);
            }
        }

        private void mainLayout_Paint(object sender, PaintEventArgs e)
        {

        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                LotusAPI.EventLog.Info(string.Format("Closing app. Reason = {0}", e.CloseReason), 0);

                // Closing needs both confirmation and permission; otherwise the close is
                // cancelled.
                if (DialogUtils.AskForConfirmation("프로그램을 종료 하시겠습니까?") && DialogUtils.AskForPermission())
                {
                    Global.CaptureThread.ImageReceived -= CameraCaptureThread_ImageReceived;
                    Global.ControllerServer.OnClientConnected -= ControllerServer_OnClientConnected;
                    Global.ControllerServer.OnClientDisconnected -= ControllerServer_OnClientDisconnected;
                    Global.ControllerServer.OnCommandReceived -= ControllerServer_OnCommandReceived;
                    Global.CaptureThread?.Stop();
                    DisconnectAllCams();

                    Global.Terminate();
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                LotusAPI.EventLog.Info(string.Format("App closed. Reason = {0}", e.CloseReason), 0);
            }
            catch (Exception)
            {
                
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            ControlUtils.ResetExceptionState(btSettings);
            ControlUtils.ResetExceptionState(btHome);
            ControlUtils.ResetExceptionState(btLog);
            ControlUtils.ResetExceptionState(btDashboard);
            ControlUtils.ResetExceptionState(btDatabase);
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Switches the file logger when the date changes. The timer ticks hourly, so the switch
        /// can happen up to an hour after midnight.
        /// </summary>
        private void timer_logDateChanger_Tick(object sender, EventArgs e)
        {
            string current_date = DateTime.Now.ToString("yyyyMMdd");
            if(current_date != currentDateString)
            {
                currentDateString = current_date;
                string log_dir = Global.Settings.ResultDirectory + "/Logs";
                Directory.CreateDirectory(log_dir);
                string new_log_pah = log_dir + "/Log_" + currentDateString + ".txt";
                LotusAPI.Logger.Debug("Initializing file logger $" + new_log_pah);

                LotusAPI.Logger.Remove(file_logger);

                file_logger = new FileLogger(new_log_pah);
                LotusAPI.Logger.Add(file_logger);

            }
        }

        private string currentDateString = "";

        

        private LotusAPI.FileLogger file_logger = null;

        /// <summary>
        /// Fires when no SEALER_ON arrives within the interval, or when the first wait exceeds the
        /// sampling time, and ends the cycle as if VISION_END had come.
        /// </summary>
        private void tmrAutoED_Tick(object sender, EventArgs e)
        {
            try
            {
                Logger.Warn("TR signal wait timeout! ==> Auto ED.");
                m_sm.SetState(SMSignal.State.ED);

                InspectionFinish();
                EndCycle();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }
    }
}
