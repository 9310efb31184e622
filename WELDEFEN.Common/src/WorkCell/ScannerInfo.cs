/*
 * Wraps one AbeoScan scanner and serves it over two endpoints. Start connects and applies the ROI,
 * publishes the connection state at a rate of 2.0, and runs a server whose only request, Scan,
 * returns an encoded scan. Read restores the ROI and profile, then obtains a connected scanner
 * from the JSON node. Write stores the profile, ROI and device info.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.Controls.TypeConverter;
using LotusAPI.HW;
using LotusAPI.MV;
using LotusAPI.OS;
using LotusAPI.Settings;

using LotusAPI.Math;

namespace WELDEFEN.Common.WorkCell
{
    public class ScannerInfo : HwInfoBase
    {

        [Category("Setting"), Editor(typeof(ScannerObjectEditor), typeof(UITypeEditor))]
        public AbeoScan Scanner { get; set; }

        [Category("Setting")]
        public string Profile { get; set; } = "Default";

        /// <summary>
        /// A zero-area ROI, such as the default (0, 0, 0, 0), makes Start reset the scanner to its
        /// full ROI instead of applying this rectangle.
        /// </summary>
        [Category("Setting"), TypeConverter(typeof(RectTypeConverter_<Rect2i>))]
        public Rect2i ROI { get; set; } = new Rect2i(0, 0, 0, 0);

        public Publisher_<Json> ScanPublisher { get; set; }

        public Server ScanServer { get; set; }

        /// <summary>
        /// This single buffer is reused for every Scan reply. Encode can reallocate it through the
        /// ref argument and sets Length to the encoded size.
        /// </summary>
        [Category("Setting")]
        private ByteArrayBuffer _encodeBuffer = new ByteArrayBuffer(0);

        /// <summary>
        /// Stop runs first so the previous scanner is disconnected before a fresh AbeoScan replaces
        /// it.
        /// </summary>
        public override void Init()
        {
            Stop();
            Scanner = new AbeoScan();
        }

        public override void Start()
        {
            // Connect is not wrapped in a try, so a connection failure propagates out of Start
            // before the publisher and server are created.
            Scanner.Connect();
            if (ROI.Area == 0)
                Scanner.ResetROI();
            else
                Scanner.SetROI(ROI);
            Scanner.Invalidate();

            ScanPublisher?.Dispose();
            ScanPublisher = new Publisher_<Json>(Name + ".status", "/" + Name + "/status", 2.0);
            // The status is published even while disconnected; only an exception inside the check
            // yields null.
            ScanPublisher.SetPublishAction(() =>
            {
                try
                {
                    return new Json { ["IsConnected"] = Scanner != null && Scanner.IsConnected };
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    return null;
                }
            });
            ScanPublisher.Start();

            ScanServer?.Dispose();
            ScanServer = new Server(Name, "/" + Name + "/server", 1, 8 * (1 << 20));
            ScanServer.SetOnDataReceived(request =>
            {
                var response = new JsonResponse(request.Type, "OK");
                try
                {
                    if (Scanner == null)
                        throw new Exception("Scanner is NULL!");
                    if (!Scanner.IsConnected)
                        throw new Exception("Scanner is not connected!");

                    switch (request.Type)
                    {
                        case "Scan":
                            try
                            {
                                // The scan is encoded into the shared buffer and returned straight
                                // away. If anything throws, the error is logged and the reply gets
                                // a "failed to scan" status, without the "ERROR: " prefix.
                                Scanner.Scan().Encode(ref _encodeBuffer.Buffer, out _encodeBuffer.Length);
                                response.SetData(_encodeBuffer);
                                return response;
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex.Message);
                            }
                            response.SetStatus($"[{Name}] failed to scan");
                            break;

                        default:
                            throw new Exception("Unknown request type " + request.Type);
                    }
                }
                catch (Exception ex)
                {
                    response.SetStatus("ERROR: " + ex.Message);
                }
                return response;
            });
            ScanServer.Start();
        }

        public override void Stop()
        {
            // A disconnect failure is logged, so the publisher and server are still disposed.
            try { Scanner?.Disconnect(); }
            catch (Exception ex) { Logger.Error(ex.Message); }
            ScanPublisher?.Dispose();
            ScanServer?.Dispose();

        }

        public override void Read(Json node)
        {
            base.Read(node);

            // The Scanner that Init creates is immediately replaced by the one ConnectScanner
            // builds from the node and Profile.
            ROI = JsonUtils.Read<Rect2i>(node["ROI"], BindingFlags.Instance | BindingFlags.Public);
            Profile = node["Profile"].GetString("Default");
            Stop();
            Scanner = null;
            Init();
            Scanner = LotusAPI.MV.Utils.ConnectScanner(node, Profile);
        }

        public override void Write(Json node)
        {
            base.Write(node);

            // The camera and projector info are written only when a scanner exists. Read does not
            // parse them itself but passes the whole node to ConnectScanner.
            node["Profile"] = Profile;
            ROI.Write(node["ROI"]);
            if (Scanner != null)
            {
                Scanner.Camera.DeviceInfo.Write(node["CameraInfo"]);
                Scanner.Projector.DeviceInfo.Write(node["ProjectorInfo"]);
            }
        }
    }
}
