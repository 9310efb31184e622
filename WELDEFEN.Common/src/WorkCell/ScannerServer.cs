/*
 * Hosts a 3D scanner behind a network server. Read loads the settings and creates the scanner.
 * Start connects it, applies the ROI, and starts a status publisher and a request server that
 * answers "Scan" with an encoded point cloud. Init calls Stop and replaces Scanner with a new
 * AbeoScan, so Read must assign the configured scanner only after calling Init. Request failures
 * are written into the response status instead of being thrown to the caller.
 */
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.HW;
using LotusAPI.MV;
using LotusAPI.OS;
using LotusAPI.Utils;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing.Design;
using System.Threading.Tasks;


namespace WELDEFEN.Common.WorkCell
{
    public class ScannerServer : HwServerBase
    {

        #region 属性 / 求值器
        /// <summary>
        /// 扫描器子方案，如abeoscan-scanner配置文件内部文件夹定义
        /// </summary>
        [Category("Setting")] public string Profile { get; set; } = "Default";

        /// <summary>
        /// 识别区域范围
        /// </summary>
        [Category("Setting")]
        [TypeConverter(typeof(LotusAPI.Controls.TypeConverter.RectTypeConverter_<LotusAPI.Math.Rect2i>))]
        public LotusAPI.Math.Rect2i ROI { get; set; } = new LotusAPI.Math.Rect2i(0, 0, 0, 0);

        /// <summary>
        /// 扫描器对象
        /// </summary>
        [Category("Setting")]
        [Editor(typeof(ScannerObjectEditor), typeof(UITypeEditor))]
        public AbeoScan Scanner { get; set; } = null;

        /// <summary>
        /// 是否连接
        /// </summary>
        [Category("Status")]
        public override bool IsConnected => Scanner != null && Scanner.IsConnected;
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            Stop();
            // 实例化扫描器对象
            Scanner = new AbeoScan();
            Status = ServerStatusEnum.Initialized;
            Logger.Log(Name + " initialized");
        }

        /// <summary>
        /// Reused by every Scan request. Encode may replace the array through ref, and Length
        /// records how many bytes are valid, so the array can be larger than the encoded data.
        /// </summary>
        ByteArrayBuffer _encodeBuffer = new ByteArrayBuffer(0);
        // 状态发布者
        public Publisher_<Json> Publisher { get; set; } = null;

        /// <summary>
        /// 启动
        /// </summary>
        public override void Start()
        {
            Scanner.Connect(); // Connect
            // 设置识别区域
            if (ROI.Area == 0)
            {
                Scanner.ResetROI();
            }
            else
            {
                Scanner.SetROI(ROI);
            }
            Scanner.Invalidate();


            // Any publisher left from an earlier Start is disposed before a new one is created, so
            // a second Start does not leave two publishers running.
            Publisher?.Dispose();
            this.Publisher = new Publisher_<Json>(this.Name + ".status", "/" + Name + "/status", 2);
            // Each time it runs, the action builds a Json object with one IsConnected flag. If
            // that throws, the action logs the message and returns null.
            Publisher.SetPublishAction(() => {
                try
                {
                    Json _status = new Json();
                    _status["IsConnected"] = Scanner != null && Scanner.IsConnected;
                    return _status;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    return null;
                }
            });
            Publisher.Start();



            // As with the publisher, any earlier server is disposed before the handler is rebuilt.
            Server?.Dispose();
            Server = new Server(Name, "/" + Name + "/server");
            Server.SetOnDataReceivedAsync(async (request, cts) => {

                // Every response starts with the request's type and status "OK". The failure paths
                // below overwrite that status.
                JsonResponse response = new JsonResponse(request.Type,"OK");
                try
                {
                   
                    // 检查连接状态
                    if (Scanner == null)
                        throw new Exception("Scanner is NULL!");

                    if (!Scanner.IsConnected)
                    {
                        throw new Exception("Scanner is not connected!");
                    }

                    switch (request.Type)
                    {
                        case "Scan":

                            try
                            {
                                // The blocking Scan call runs on a thread-pool thread so that the
                                // async request handler can await it.
                                Pointcloud cloud =await Task.Run( () => Scanner.Scan());
                                cloud.Encode(ref _encodeBuffer.Buffer, out _encodeBuffer.Length);
                                response.SetData(_encodeBuffer);
                                return response;
                            }
                            catch (Exception ex)
                            {
                                // A failed scan is logged and answered with a "failed to scan"
                                // status and no data. It does not go through the outer "ERROR:"
                                // path.
                                Logger.Error(ex.Message);
                            }
                            response.SetStatus("[" + Name + "] failed to scan");
                            return response;

                        default:
                            // Unknown request types are caught by the outer catch, so the reply
                            // status becomes "ERROR: Unknown request type X".
                            throw new Exception("Unknown request type " + request.Type);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    Logger.Trace(ex.StackTrace); // 输出完整堆栈，可精确定位到报错的行号

                    response.SetStatus("ERROR: " + ex.Message);
                }
                return response;
            });
            Server.Start();
            _startTime = DateTime.Now;
            Status = ServerStatusEnum.Running;
            Logger.Log(Name + " started");
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override void Stop()
        {
            try
            {
                Scanner?.Disconnect();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }


            Publisher?.Dispose();
            Server?.Dispose();

            // Status is set to Stopped only if it had already reached Initialized or later.
            // Otherwise the existing status stays.
            if (Status >= ServerStatusEnum.Initialized)
                Status = ServerStatusEnum.Stopped;
            Logger.Log(Name + " stopped");
        }

        /// <summary>
        /// 配置信息 -读取
        /// </summary>
        public override void Read(Json node)
        {
            base.Read(node);
            // Init runs first because it stops everything and assigns a new AbeoScan. The scanner
            // created from the configuration further down replaces that object.
            Init(); // initialize server
                    // 相机配置
            ROI = JsonUtils.Read<LotusAPI.Math.Rect2i>(node["ROI"]);
            Profile = node["Profile"].GetString("Default");
            // Profile is read on the line above because it selects the profile used when the
            // scanner is created from this node.
            Scanner = LotusAPI.MV.Utils.ConnectScanner(node, Profile); // create 3d sensor object
        }
        /// <summary>
        /// 配置信息 -写入
        /// </summary>
        public override void Write(Json node)
        {
            base.Write(node);
            node["Profile"] = Profile;
            // 写上识别范围
            ROI.Write(node["ROI"]);
            // Camera and projector device info are written only when a scanner exists. Otherwise
            // only Profile and ROI are saved.
            if (Scanner != null)
            {
                Scanner.Camera.DeviceInfo.Write(node["CameraInfo"]);
                Scanner.Projector.DeviceInfo.Write(node["ProjectorInfo"]);
            }
        }
        #region IDisposable Support

        /// <summary>
        /// 释放函数
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // On managed disposal the publisher is stopped and disposed before the base class
            // cleanup runs.
            if (disposing)
            {
                Publisher?.Stop();
                Publisher?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
