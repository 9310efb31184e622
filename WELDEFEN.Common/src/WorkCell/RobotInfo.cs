/*
 * Wraps one robot controller whose client class is chosen by Type, and exposes it over two
 * endpoints. Start connects the robot, runs a publisher that reads the current pose at
 * PoseReadRate, and runs a request server. The server answers type queries and reconnects, and
 * writes integer, real, pose and frame variables, reading each one back to verify it. The
 * publisher and server share _sync and the cached _crrPose, so controller calls from both are
 * serialised. Read rebuilds the controller from JSON through Init, and Stop tears everything down.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;

using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.OS;
using LotusAPI.Robotics;
using LotusAPI.Robotics.ABB;
using LotusAPI.Robotics.Fanuc;
using LotusAPI.Robotics.Doosan;
using LotusAPI.Robotics.Hyundai;
using LotusAPI.Robotics.Kawasaki;
using LotusAPI.Robotics.Yaskawa;
using LotusAPI.Settings;

using LotusAPI.Math;

namespace WELDEFEN.Common.WorkCell
{
    public class RobotInfo : HwInfoBase
    {
        /// <summary>
        /// Stop runs first so the old client is disconnected before it is replaced. Any Type not
        /// listed, including None, throws instead of leaving a client.
        /// </summary>
        public override void Init()
        {
            Stop();
            switch (Type)
            {
                case RobotTypeEnum.Fanuc:
                    Robot = new FanucRobotClient("FanucRobot");
                    break;
                case RobotTypeEnum.Yaskawa:
                    Robot = new YaskawaRobotClient("YaskawaRobot");
                    break;
                case RobotTypeEnum.Kawasaki:
                    Robot = new KawasakiRobotClient("KawasakiRobot");
                    break;
                case RobotTypeEnum.Hyundai_Hi5:
                    Robot = new HyundaiRobotRPCClient("HyundaiRobot");
                    break;
                case RobotTypeEnum.Hyundai_Hi6:
                    Robot = new HyundaiHi6RobotClient("Hyundai_Hi6Robot");
                    break;
                case RobotTypeEnum.Doosan:
                    Robot = new DoosanRobotClient("DoosanRobot");
                    break;
                default:
                    throw new Exception($"Robot type not supported {Type}");
            }
        }

        [Category("General")]
        public RobotTypeEnum Type { get; set; }

        [Category("Setting"), Editor(typeof(RobotObjectEditor), typeof(UITypeEditor))]
        public RobotControllerBase Robot { get; set; }

        /// <summary>
        /// This is in reads per second. The publisher uses it directly, and the server turns it
        /// into a cache age of 1000 / rate ms, so 5 gives 200 ms.
        /// </summary>
        [Category("Setting")]
        public double PoseReadRate { get; set; } = 5;


        public Publisher_<RobotPoseEx> RobotPublisher { get; set; }
        public Server RobotServer { get; set; }
        /// <summary>
        /// This lock guards every controller call made from the publisher or server callbacks, so
        /// pose reads and variable writes never interleave.
        /// </summary>
        public readonly object _sync = new object();
        /// <summary>
        /// This holds the last pose read by either the publisher or the server, and GetCurrentPose
        /// answers from it when it is fresh enough.
        /// </summary>
        private RobotPoseEx _crrPose = null;
        /// <summary>
        /// This measures the time since the last pose read; both read paths restart it.
        /// </summary>
        private Stopwatch _swLastPoseRead = new Stopwatch();

        public override void Start()
        {
            try
            {
                // A failed connect is only logged, so the publisher and server still start. The
                // publisher returns null while disconnected, and each server request retries the
                // connection.
                Robot?.Connect();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            _swLastPoseRead.Start();
            // Disposing the previous publisher and server first means that calling Start again
            // does not leave duplicate endpoints running.
            RobotPublisher?.Dispose();
            RobotPublisher = new Publisher_<RobotPoseEx>(Name + ".CrrPose", "/" + Name + "/pose", PoseReadRate);
            RobotPublisher.SetPublishAction(() =>
            {
                if (Robot == null || !Robot.IsConnected) return null;
                try
                {
                    lock (_sync)
                    {
                        // The stopwatch restarts inside the lock before the read, so the server's
                        // freshness check sees this read as recent.
                        _swLastPoseRead.Restart();
                        var pose = Robot.GetCurrentPose();
                        _crrPose = pose;
                        if (ShowDebug)
                            Logger.Debug($"({this},{PoseReadRate}) {Name}.Pose = {pose.SimpleString}");
                        return pose;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    return null;
                }
            });
            RobotPublisher.Start();

            RobotServer?.Dispose();
            RobotServer = new Server(Name + ".Server", "/" + Name + "/server", 10, 1024 * 64);
            RobotServer.SetOnDataReceived(request =>
            {
                JsonResponse response = new JsonResponse(request.Type, "OK");
                try
                {
                    if (Robot == null)
                        throw new Exception("Robot is NULL!");

                    // Each request reconnects on demand, and the request fails only if that
                    // reconnect also fails.
                    if (!Robot.IsConnected && !Robot.Connect())
                        throw new Exception("Robot is not connected!");

                    switch (request.Type)
                    {
                        case "GetRobotType":
                            response.Set("RobotType", Type.ToString());
                            break;

                        case "ForceReconnect":
                            // This only disconnects; the next request reconnects through the check
                            // above.
                            lock (_sync) Robot.Disconnect();
                            break;

                        case "GetCurrentPose":
                            TicToc tt = new TicToc();
                            // The robot is queried only when the cache is older than the read
                            // period. At 5 reads per second, a request 150 ms after the last read
                            // gets the cached pose, and one 250 ms after triggers a new read.
                            if (_swLastPoseRead.ElapsedMilliseconds > 1000.0 / PoseReadRate)
                            {
                                lock (_sync)
                                {
                                    _crrPose = Robot.GetCurrentPose();
                                    _swLastPoseRead.Restart();
                                }
                            }
                            response.Set("CurrentPose", _crrPose);
                            if (ShowDebug)
                                Logger.Debug($"{Name}.Pose ={_crrPose.SimpleString}, latency: {tt}");
                            break;

                        case "SetInt":
                            // -1 marks a missing Index, so an explicit index of -1 is rejected
                            // too.
                            int intIndex = request.GetInt("Index", -1);
                            if (intIndex == -1)
                                throw new Exception("Invalid INT variable index (-1)");
                            int intValue = request.GetInt("Value");

                            lock (_sync)
                            {
                                // The value is written and then read back under one lock. A
                                // mismatch disconnects the robot so that the next request starts
                                // from a fresh connection.
                                Robot.SetInt32Value(intIndex, intValue);
                                int read = Robot.GetInt32Value(intIndex);
                                if (read != intValue)
                                {
                                    Robot.Disconnect();
                                    throw new Exception($"Failed to write INT value V[{intIndex}] (write: {intValue}, read: {read})");
                                }
                            }

                            break;

                        case "SetReal":
                            int realIndex = request.GetInt("Index", -1);
                            if (realIndex == -1)
                                throw new Exception("Invalid REAL variable index (-1)");
                            double realValue = request.GetDouble("Value");

                            lock (_sync)
                            {
                                Robot.SetRealValue(realIndex, realValue);
                                double read = Robot.GetRealValue(realIndex);
                                // Reals are compared within 1e-6 rather than for exact equality,
                                // to absorb controller rounding.
                                if (Math.Abs(read - realValue) > 1e-6)
                                {
                                    Robot.Disconnect();
                                    throw new Exception($"Failed to write REAL value V[{realIndex}] (write: {realValue}, read: {read})");
                                }
                            }

                            break;

                        case "SetPose":
                            int poseIndex = request.GetInt("Index", -1);
                            if (poseIndex == -1)
                                throw new Exception("Invalid POSE variable index (-1)");
                            RobotPoseEx poseValue = request.Get<RobotPoseEx>("Value");
                            if (poseValue == null)
                                throw new Exception("Invalid POSE value (null)");

                            lock (_sync)
                            {
                                Robot.SetPoseValue(poseIndex, poseValue);
                                RobotPoseEx read = Robot.GetPoseValue(poseIndex);
                                // The written pose's inverse times the read pose is the identity
                                // when the two match. Its rotation and translation parts measure
                                // the deviation.
                                var readSE3 = (SE3)poseValue.Matrix.Inv() * (SE3)read.Matrix;
                                // The rotation deviation is scaled by 1000 and added to the
                                // translation error, and the sum must stay at or below 0.1. For
                                // example, an exact rotation with a translation error of 0.05
                                // passes, while 0.2 fails.
                                if ((readSE3.R3 - Matrix33d.Eye()).Norm() * 1000 + readSE3.T3.Norm() > 0.1)
                                {
                                    Robot.Disconnect();
                                    throw new Exception($"Failed to write POSE value (write: {poseValue.SimpleString}, read: {read.SimpleString})");
                                }
                            }

                            break;

                        case "SetFrame":
                            var varIndex = request.GetInt("Index", -1);
                            if (varIndex == -1)
                                throw new Exception("Invalid variable index (-1)");
                            var var_ = request.Get<Matrix44d>("Value");
                            if (var_ == null)
                                throw new Exception("Invalid matrix value (null)");

                            // The matrix is sent as three transformed points: the origin and the
                            // points 1000 along X and Y. Their coordinates give nine reals in
                            // consecutive variables, so Index 10 writes V[10] through V[18].
                            Point3d o = new Point3d(0, 0, 0);
                            Point3d x = new Point3d(1000, 0, 0);
                            Point3d y = new Point3d(0, 1000, 0);
                            Point3d o_ = o.Transform(var_);
                            Point3d x_ = x.Transform(var_);
                            Point3d y_ = y.Transform(var_);
                            double[] zValues = { o_.X, o_.Y, o_.Z, x_.X, x_.Y, x_.Z, y_.X, y_.Y, y_.Z };

                            lock (_sync)
                            {
                                Logger.Log($"Sending Frame data V[{varIndex} ~ {varIndex + 8}]...");
                                // Each real is checked right after it is written. A mismatch
                                // aborts the loop, so the variables before it keep their new
                                // values.
                                for (int i = 0; i < zValues.Length; i++)
                                {
                                    Robot.SetRealValue(varIndex + i, zValues[i]);
                                    double read = Robot.GetRealValue(varIndex + i);
                                    if (Math.Abs(read - zValues[i]) > 1e-6)
                                    {
                                        Robot.Disconnect();
                                        throw new Exception($"Failed to write REAL value V[{varIndex + i}] (write: {zValues[i]}, read: {read})");
                                    }
                                }
                            }

                            break;

                        default:
                            throw new Exception("Unknown request type " + request.Type);
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including unknown types, becomes an "ERROR: " status on a
                    // response that is still returned to the caller.
                    response.SetStatus("ERROR: " + ex.Message);
                }
                return response;
            });
            RobotServer.Start();

            Logger.Log( Name + " started");
        }

        public override void Stop()
        {
            try
            {
                // The inner try lets the publisher and server be disposed even when stopping or
                // disconnecting the robot throws.
                try
                {
                    Robot?.StopPolling();
                    Robot?.Disconnect();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
                RobotPublisher?.Dispose();
                RobotServer?.Dispose();
                Logger.Log( Name + " stopped");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
        }

        /// <summary>
        /// The order matters here. Type must be parsed before Init picks the client class, and the
        /// settings serializer is attached only after Init has created the new Robot. A missing
        /// Type falls back to "None", which Init rejects by throwing.
        /// </summary>
        public override void Read(Json node)
        {
            base.Read(node);

            PoseReadRate = node["PoseReadRate"].GetDouble(5);
            Type = (RobotTypeEnum)Enum.Parse(typeof(RobotTypeEnum), node["Type"].GetString(RobotTypeEnum.None.ToString()));
            Stop();
            Robot = null;
            Init();
            Robot.Setting.Serializer = new JsonSerializer(node["Robot"]);
        }

        /// <summary>
        /// This writes the same keys that Read consumes. The Robot node is omitted when no
        /// controller exists.
        /// </summary>
        public override void Write(Json node)
        {
            base.Write(node);

            node["PoseReadRate"] = PoseReadRate;
            node["Type"] = Type.ToString();
            if (Robot != null)
                node["Robot"] = Robot.Setting.ToJson();
        }
    }
}
