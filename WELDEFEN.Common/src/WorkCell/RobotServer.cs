/*
 * Runs a robot controller behind two message endpoints: a publisher that streams the current robot
 * pose, and a request server that reads and writes controller variables, poses and frames. Init
 * builds a vendor-specific client from Type, Start connects it and creates both endpoints, and
 * Stop disconnects the robot and disposes the endpoints. Both endpoint callbacks share one
 * controller connection, and they take the _sync lock around controller access so that pose
 * polling and client commands do not interleave. Read loads settings from JSON, rebuilds the
 * client through Stop and Init, and binds the robot's own settings to the "Robot" node; Write
 * saves the same keys.
 */
using LotusAPI;
using LotusAPI.Data;
using LotusAPI.Math;
using LotusAPI.OS;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Fanuc;
using LotusAPI.Robotics.Kawasaki;
using LotusAPI.Settings;
using LotusAPI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace WELDEFEN.Common.WorkCell
{
    /// <summary>
    /// Holds one robot client, replaced on every Init, plus the pose publisher and request server
    /// created on every Start; Stop tears all three down again.
    /// </summary>
    public class RobotServer : HwServerBase
    {
        /// <summary>
        /// Chooses which client class Init builds; None and any unlisted value make Init throw.
        /// </summary>
        [Category("General")]
        public RobotTypeEnum Type { get; set; } = RobotTypeEnum.None;
        /// <summary>
        /// When true, a failed pose poll on a disconnected robot triggers a reconnect attempt from
        /// the publisher callback.
        /// </summary>
        [Category("Setting")]
        public bool AutoReconnect { get; set; } = false;
        [Category("Setting")]
        [Editor(typeof(RobotObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public RobotControllerBase Robot { get; set; } = null;
        /// <summary>
        /// Passed to the pose publisher as its rate and shown in debug output as Hz; Read falls
        /// back to 5 when the key is absent.
        /// </summary>
        [Category("Setting")]
        public double PoseReadRate { get; set; } = 5;
        /// <summary>
        /// Recreated by each Start, with any previous instance disposed first.
        /// </summary>
        public Publisher_<RobotPoseEx> Publisher { get; set; } = null;
        // Robot asynchronously access help (Robot != null) and (Robot.IsConnected == true)
        public readonly object _sync = new object();

        /// <summary>
        /// Calls Stop first, so a running publisher, server and old connection are torn down before
        /// Robot is replaced by a new, unconnected client. Status becomes Initialized only if a
        /// client was built; an unsupported type throws and leaves Status unchanged.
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
                    Robot = new LotusAPI.Robotics.Yaskawa.YaskawaRobotClient("YaskawaRobot");
                    break;
                case RobotTypeEnum.Kawasaki:
                    Robot = new LotusAPI.Robotics.Kawasaki.KawasakiRobotClient("KawasakiRobot");
                    break;
                case RobotTypeEnum.Hyundai_Hi5:
                    Robot = new LotusAPI.Robotics.Hyundai.HyundaiRobotRPCClient("HyundaiRobot");
                    break;
                case RobotTypeEnum.Hyundai_Hi6:
                    Robot = new LotusAPI.Robotics.Hyundai.HyundaiHi6RobotClient("Hyundai_Hi6Robot");
                    break;
                case RobotTypeEnum.Doosan:
                    Robot = new LotusAPI.Robotics.Doosan.DoosanRobotClient("DoosanRobot");
                    break;
                // RobotTypeEnum.None falls here as well, so a server whose type was never set
                // cannot be initialized.
                default:
                    throw new Exception($"Robot type not supported {Type}");
            }
            Status = ServerStatusEnum.Initialized;
            Logger.Log(Name + " initialized");
        }

        /// <summary>
        /// Reports false while no client exists, rather than throwing.
        /// </summary>
        [Category("Status")]
        public override bool IsConnected => Robot != null && Robot.IsConnected;
        /// <summary>
        /// Started by Start and restarted inside the lock at each pose poll that passes the
        /// connection check, so it measures time since the last such poll.
        /// </summary>
        private Stopwatch _swLastPoseRead = new Stopwatch();

        /// <summary>
        /// Checks that a pose read back from the controller matches the point that was written. The
        /// name lookup ignores case, the first three values of the entry are taken as X, Y and Z,
        /// and a distance above 0.01 counts as a failed write. For example, writing (1000, 0, 0)
        /// and reading back (1000.005, 0, 0) gives a distance of 0.005 and passes.
        /// </summary>
        internal static void VerifyPose(List<KeyValuePair<string, List<double>>> poses, Point3d p, string name)
        {
            // A missing entry throws before Find runs, so Find below always gets a matching pair.
            if (!poses.Exists(x => x.Key.ToLower() == name.ToLower()))
                throw new Exception($"Pose '{name}' does not exist!");
            var pair = poses.Find(x => x.Key.ToLower() == name.ToLower());
            // The entry must hold at least three values; any values after the third are ignored.
            var p2 = new Point3d(pair.Value[0], pair.Value[1], pair.Value[2]);
            Logger.Log($"READ {name}: {p2}");
            if (p2.Distance(p) > 0.01)
                throw new Exception($"Failed to verify {name} data");
        }

        /// <summary>
        /// Connects the robot, then creates and starts the pose publisher and the request server. A
        /// failed connect is only logged, so both endpoints still start; the connection is restored
        /// later by AutoReconnect in the poll or by the connection check that opens each client
        /// request.
        /// </summary>
        public override void Start()
        {
            try
            {
                // Robot is null if Init was never run; the null-conditional call then skips the
                // connect.
                Robot?.Connect();
            }
            catch (Exception ex) 
            { 
                Logger.Error(ex.Message);
            }
            // Start, rather than Restart, leaves the stopwatch running if it is already running
            // from an earlier Start.
            _swLastPoseRead.Start();

            // Any publisher from a previous Start is disposed before its replacement is created,
            // so only one publishes at a time.
            Publisher?.Dispose();
            Publisher = new Publisher_<RobotPoseEx>($"{Name}.CrrPose", $"/{Name}/pose", PoseReadRate, 10, 1);
            // The callback returns the pose to publish, or null when the read fails.
            Publisher.SetPublishActionAsync(async (cts) => 
            {
                try
                {
                    // A disconnected robot is reported through the catch block below, which is
                    // also where reconnection is handled.
                    if(!Robot.IsConnected)
                    {
                        throw new Exception("Robot is not connected!");
                    }

                    // Asynchronous control lock
                    lock (_sync)
                    {
                        // Restarted inside the lock, so the measured time follows the moment this
                        // poll got access to the controller.
                        _swLastPoseRead.Restart();
                        var pose = Robot.GetCurrentPose();
                        if (ShowDebug) Logger.Debug($"({this},rate={PoseReadRate}Hz) {Name}.Pose = {pose.SimpleString}");
                        // Returning from inside the lock releases it as the method exits.
                        return pose;
                    }
                }
                catch (Exception ex)
                {
                    // Read errors are logged and the callback goes on to return null instead of
                    // ending the publisher loop with an exception.
                    Logger.Error(ex.Message);

                    // Handle communication disconnection status
                    if (!Robot.IsConnected && AutoReconnect)
                    {
                        // Reached only when the robot reports itself disconnected and
                        // AutoReconnect is on; a read error on a live connection is just logged.
                        Logger.Log($"[{Name}] Reconnecting...");
                        lock (_sync)
                        {
                            try
                            {
                                bool connect_ok = Robot.Connect();

                                if (connect_ok)
                                {
                                    Logger.Info($"[{Name}] Reconnected successfully!");
                                }
                                else
                                {
                                    Logger.Error($"[{Name}] Reconnect failed!");
                                }
                            }
                            catch (Exception ex2)
                            {
                                Logger.Error($"[{Name}] Reconnect failed with error: {ex2.Message}");
                            }
                        }
                        // The one-second wait runs outside the lock, so client requests can use
                        // the controller meanwhile, and it spaces out reconnect attempts when the
                        // controller stays unreachable.
                        await Task.Delay(1000);
                    }
                }

                // Reached only on failure, because a successful read returns from inside the lock.
                return null;
            });
            Publisher.Start();

            // Receive commands from client
            Server?.Dispose();
            // Like the publisher, the old server is disposed above so only one instance listens at
            // the path.
            Server = new Server($"{Name}.Server", $"/{Name}/server", 10, 65536);
            Server.SetOnDataReceivedAsync(async (request, cts) =>
            {
                // The response starts as OK; any exception below replaces the status with an ERROR
                // text in the catch at the end.
                var response = new JsonResponse(request.Type, "OK");
                try
                {
                    // Every request first makes sure a client exists and is connected. A request
                    // arriving after a disconnect reconnects here before its own command runs.
                    lock (_sync)
                    {
                        if (Robot == null) 
                        {
                            throw new Exception($"Robot is NULL!");
                        }
                        // Connect is tried once per request; a false result fails the request with
                        // an error response.
                        if (!Robot.IsConnected)
                        {
                            if (Robot.Connect() == false)
                                throw new Exception($"Robot is not connected!");
                        }
                    }

                    switch (request.Type)
                    {
                        // Answers from the configured Type and does not query the controller.
                        case "GetRobotType":
                            response.Set("RobotType", Type.ToString());
                            break;
                        // Only disconnects; the connection check at the start of the next request,
                        // or the poll's auto-reconnect, opens it again.
                        case "ForceReconnect":
                            lock (_sync)
                            {
                                Robot.Disconnect();
                            }
                            break;
                        case "GetCurrentPose":
                            {
                            // The timer starts here, so the logged latency covers the lock wait
                            // and the controller read.
                            TicToc latency = new TicToc(); // start to timer
                            RobotPoseEx pose = null;
                            lock (_sync)
                            {
                                pose = Robot.GetCurrentPose();
                            }
                            response.Set("CurrentPose", pose);
                            if(ShowDebug)
                                Logger.Debug($"{Name}.Pose ={pose?.SimpleString}, latency: {latency}");
                            latency = null;
                            pose = null;
                            }
                            break;
                        // Writes an integer by numeric Index or, on Kawasaki clients only, by
                        // variable Name. Index wins when both keys are present; with neither key
                        // nothing is written and the response stays OK.
                        case "SetInt":
                            {
                                // A missing Value key writes 0.
                                int value = request.GetInt("Value", 0);
                                if (request.Contains("Index"))
                                {
                                    // GetInt returns -1 when the key cannot be read, so -1 is
                                    // refused as an index.
                                    int index = request.GetInt("Index", -1);
                                    if (index == -1)
                                    {
                                        throw new Exception($"Invalid INT variable index (-1)");
                                    }
                                    lock (_sync)
                                    {
                                        Robot.SetInt32Value(index, value);
                                        int set_value = Robot.GetInt32Value(index);
                                        if (set_value != value)
                                        {
                                            // On a read-back mismatch the connection is dropped,
                                            // so the next request's connection check reconnects
                                            // before touching the controller again.
                                            Robot.Disconnect();
                                            throw new Exception($"Failed to write INT value V[{index}] (write: {value}, read: {set_value})");
                                        }
                                    }
                                }
                                else if (request.Contains("Name"))
                                {
                                    // An empty name, whether sent or defaulted, is refused.
                                    string name = request.GetString("Name", "");
                                    if (name == "")
                                    {
                                        throw new Exception($"Invalid INT variable name(no name)");
                                    }
                                    lock (_sync)
                                    {
                                        // Named variables are only handled for Kawasaki clients;
                                        // other clients get an error response.
                                        if (Robot is KawasakiRobotClient)
                                        {
                                            var robot = Robot as KawasakiRobotClient;
                                            int set_value = 0;
                                            // Up to three write-and-read rounds; the loop stops at
                                            // the first exact read-back, and set_value keeps the
                                            // last value read for the check after the loop.
                                            for (int i = 0; i < 3; ++i)
                                            {
                                                robot.SetIntVar(name, value);
                                                set_value = robot.GetIntVar(name);
                                                if (set_value == value)
                                                    break;
                                            }
                                            if (set_value != value)
                                            {
                                                Robot.Disconnect();
                                                throw new Exception($"Failed to write INT value ({name}) (write: {value}, read: {set_value})");
                                            }
                                            robot = null;
                                        }
                                        else
                                        {
                                            throw new Exception($"Robot does not support named variable");
                                        }
                                    }
                                }
                            }
                            break;
                        case "GetInt":
                            {
                                // Reads by Index or, on Kawasaki clients, by Name, using the same
                                // -1 and empty-name rules as SetInt; with neither key, no Value is
                                // set in the response.
                                if (request.Contains("Index"))
                                {
                                    int index = request.GetInt("Index", -1);
                                    if (index == -1)
                                    {
                                        throw new Exception($"Invalid INT variable index (-1)");
                                    }
                                    lock (_sync)
                                    {
                                        int value = Robot.GetInt32Value(index);
                                        response.Set("Value", value);
                                    }
                                }
                                else if (request.Contains("Name"))
                                {
                                    string name = request.GetString("Name", "");
                                    if (name == "")
                                    {
                                        throw new Exception($"Invalid INT variable name(no name)");
                                    }
                                    lock (_sync)
                                    {
                                        if (Robot is KawasakiRobotClient)
                                        {
                                            var robot = Robot as KawasakiRobotClient;
                                            int value = robot.GetIntVar(name);
                                            response.Set("Value", value);
                                            robot = null;
                                        }
                                        else
                                        {
                                            throw new Exception($"Robot does not support named variable");
                                        }
                                    }
                                }
                            }
                            break;
                        // Same flow as SetInt but for doubles. The indexed path accepts a
                        // read-back within 1E-6; the named Kawasaki path accepts 0.01.
                        case "SetReal":
                            {
                                double value = request.GetDouble("Value", 0);
                                if (request.Contains("Index"))
                                {
                                    int index = request.GetInt("Index", -1);
                                    if (index == -1)
                                    {
                                        throw new Exception($"Invalid REAL variable index (-1)");
                                    }
                                    lock (_sync)
                                    {
                                        Robot.SetRealValue(index, value);
                                        double set_value = Robot.GetRealValue(index);
                                        // The tolerance absorbs rounding in the controller's
                                        // stored value; for example, writing 1.5 and reading
                                        // 1.5000000001 passes.
                                        if (Math.Abs(set_value - value) > 1E-6)
                                        {
                                            Robot.Disconnect();
                                            throw new Exception($"Failed to write REAL value V[{index}] (write: {value}, read: {set_value})");
                                        }
                                    }
                                }
                                else if (request.Contains("Name"))
                                {
                                    string name = request.GetString("Name", "");
                                    if (name == "")
                                    {
                                        throw new Exception($"Invalid INT variable name(no name)");
                                    }
                                    lock (_sync)
                                    {
                                        if (Robot is KawasakiRobotClient)
                                        {
                                            var robot = Robot as KawasakiRobotClient;
                                            double set_value = 0;
                                            // Retries up to three times until the read-back is
                                            // within 0.01 of the written value.
                                            for (int i = 0; i < 3; ++i)
                                            {
                                                robot.SetRealVar(name, value);
                                                set_value = robot.GetRealVar(name);
                                                if (Math.Abs(set_value - value) < 0.01)
                                                    break;
                                            }
                                            if (Math.Abs(set_value - value) > 0.01)
                                            {
                                                Robot.Disconnect();
                                                throw new Exception($"Failed to write REAL value ({name}) (write: {value}, read: {set_value})");
                                            }
                                            robot = null;
                                        }
                                        else
                                        {
                                            throw new Exception($"Robot does not support named variable");
                                        }
                                    }
                                }
                            }
                            break;
                        // Reads a double by Index or Name under the same rules as GetInt.
                        case "GetReal":
                            {
                                if (request.Contains("Index"))
                                {
                                    int index = request.GetInt("Index", -1);
                                    if (index == -1)
                                    {
                                        throw new Exception($"Invalid REAL variable index (-1)");
                                    }
                                    lock (_sync)
                                    {
                                        double value = Robot.GetRealValue(index);
                                        response.Set("Value", value);
                                    }
                                }
                                else if (request.Contains("Name"))
                                {
                                    string name = request.GetString("Name", "");
                                    if (name == "")
                                    {
                                        throw new Exception($"Invalid REAL variable name(no name)");
                                    }
                                    lock (_sync)
                                    {
                                        if (Robot is KawasakiRobotClient)
                                        {
                                            var robot = Robot as KawasakiRobotClient;
                                            double value = robot.GetRealVar(name);
                                            response.Set("Value", value);
                                            robot = null;
                                        }
                                        else
                                        {
                                            throw new Exception($"Robot does not support named variable");
                                        }
                                    }
                                }
                            }
                            break;
                        // Writes a pose to an indexed pose variable, reads it back and compares
                        // the two as transforms.
                        case "SetPose":
                            {
                                int index = request.GetInt("Index", -1);            // 변수 번호
                                if (index == -1)
                                {
                                    throw new Exception($"Invalid POSE variable index (-1)");
                                }

                                var pose = request.Get<RobotPoseEx>("Value");       // 포즈 or 모션
                                if (pose == null)
                                {
                                    throw new Exception($"Invalid POSE value (null)");
                                }
                                lock (_sync)
                                {
                                    Robot.SetPoseValue(index, pose);

                                    // The relative transform inv(written) * read becomes the
                                    // identity matrix when both poses agree.
                                    var set_value = Robot.GetPoseValue(index);
                                    Matrix44d vd = pose.Matrix.Inv() * set_value.Matrix;
                                    // The rotation deviation from identity is scaled by 1000 and
                                    // added to the translation error; the flag is true, and the
                                    // write fails, when the sum exceeds 0.1. For example, equal
                                    // rotations with a 0.05 translation error give 0.05 and pass,
                                    // while a 0.2 translation error fails.
                                    bool is_same_pose = ((vd.R3 - Matrix33d.Eye()).Norm() * 1000 + vd.T3.Norm() > 0.1);
                                    if (is_same_pose)
                                    {
                                        Robot.Disconnect();
                                        throw new Exception($"Failed to write POSE value (write: {pose.SimpleString}, read: {set_value.SimpleString})");
                                    }
                                    set_value = null;
                                    vd = null;
                                }
                            }
                            break;
                        // Sends a coordinate frame as three points: its origin, a point 1000 along
                        // its X axis and a point 1000 along its Y axis. Kawasaki clients get three
                        // named pose variables; other clients get nine consecutive real variables.
                        case "SetFrame":
                            {
                                int index = request.GetInt("Index", -1);            // 변수 번호
                                if (index == -1)
                                {
                                    throw new Exception($"Invalid variable index (-1)");
                                }

                                var frame = request.Get<Matrix44d>("Value");        // 프레임
                                if (frame == null)
                                {
                                    throw new Exception($"Invalid matrix value (null)");
                                }

                                // XYZ 원점, XAxis 종점, YAxis 좌표
                                Point3d o = new Point3d(0, 0, 0);
                                // For an identity frame these stay at (1000, 0, 0) and (0, 1000,
                                // 0); for a frame translated by (10, 20, 0), the origin becomes
                                // (10, 20, 0) and the X point becomes (1010, 20, 0).
                                Point3d x = new Point3d(1000, 0, 0);
                                Point3d y = new Point3d(0, 1000, 0);
                                var org = o.Transform(frame);
                                var xAxis = x.Transform(frame);
                                var yAxis = y.Transform(frame);
                                

                                lock (_sync)
                                {
                                    #region KawasakiRobot
                                    if (Robot is KawasakiRobotClient)
                                    {
                                        var robot = Robot as KawasakiRobotClient;
                                        // The index becomes a bracketed suffix; index 3 produces
                                        // the names b.org_[3], b.xx_[3] and b.xy_[3].
                                        var str_pose_index = $"[{index}]";
                                        robot.SetPoseValue($"b.org_{str_pose_index}", org);
                                        robot.SetPoseValue($"b.xx_{str_pose_index}", xAxis);
                                        robot.SetPoseValue($"b.xy_{str_pose_index}", yAxis);
                                        // All three variables are read back in one call with a
                                        // wildcard, and each is then verified against its written
                                        // point within 0.01.
                                        var poses = robot.GetPoseList($"b.*{str_pose_index}");
                                        VerifyPose(poses, org, $"b.org_{str_pose_index}");
                                        VerifyPose(poses, xAxis, $"b.xx_{str_pose_index}");
                                        VerifyPose(poses, yAxis, $"b.xy_{str_pose_index}");
                                        robot = null;
                                        str_pose_index = null;
                                        poses = null;
                                    }
                                    #endregion
                                    #region Generic RobotController
                                    else
                                    {
                                        // The nine values are laid out origin XYZ, then X-axis
                                        // point XYZ, then Y-axis point XYZ.
                                        var data_set = new double[] { org.X, org.Y, org.Z, xAxis.X, xAxis.Y, xAxis.Z, yAxis.X, yAxis.Y, yAxis.Z };

                                        // Uses index through index + 8; index 10 writes V[10] to
                                        // V[18].
                                        Logger.Log($"Sending Frame data V[{index} ~ {index + 8}]...");
                                        for (int i = 0; i < data_set.Length; i++)
                                        {
                                            Robot.SetRealValue(index + i, data_set[i]);

                                            var set_value = Robot.GetRealValue(index + i);
                                            // True when the read-back differs by more than 0.01,
                                            // which drops the connection and stops the loop, so
                                            // values before the failing one stay written.
                                            bool is_same_value = (Math.Abs(set_value - data_set[i]) > 0.01);
                                            if (is_same_value)
                                            {
                                                Robot.Disconnect();
                                                throw new Exception($"Failed to write REAL value V[{index + i}] (write: {data_set[i]}, read: {set_value}, tolerance: 10e-2)");
                                            }
                                        }
                                        data_set = null;
                                    }
                                    #endregion
                                }
                                frame = null;
                            }
                            break;
                        default:
                            // Unknown request types still receive a response, carrying an ERROR
                            // status with the type name.
                            throw new Exception($"Unknown request type {request.Type}");
                    }
                }
                catch(Exception ex)
                {
                    Logger.Error(ex.Message);
                    Logger.Trace(ex.StackTrace);
                    // The client receives the error text in the response status, while the stack
                    // trace goes only to the log.
                    response.SetStatus("ERROR: " + ex.Message);
                }
                return response;
            });
            Server.Start();

            Status = ServerStatusEnum.Running;
            _startTime = DateTime.Now;

            Logger.Log(Name + " started");
        }

        /// <summary>
        /// Outer try keeps Stop from throwing, since Init and Read call it before rebuilding the
        /// client.
        /// </summary>
        public override void Stop()
        {
            try
            {
                // Robot errors are caught separately, so a failing disconnect still lets the
                // publisher and server be disposed.
                try
                {
                    Robot?.StopPolling();
                    Robot?.Disconnect();
                }
                catch(Exception ex)
                {
                    Logger.Error(ex.Message);
                }
                // The instances are disposed here and recreated by the next Start.
                Publisher?.Dispose();
                Server?.Dispose();
                // Relies on the enum order: a server that never reached Initialized keeps its
                // status instead of showing Stopped.
                if (Status >= ServerStatusEnum.Initialized)
                    Status = ServerStatusEnum.Stopped;

                Logger.Log(Name + " stopped");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads the settings, then rebuilds the client so it matches the loaded Type before its
        /// settings are attached.
        /// </summary>
        public override void Read(Json node)
        {
            base.Read(node);
            PoseReadRate = node["PoseReadRate"].GetDouble(5.0);
            AutoReconnect = node["AutoReconnect"].GetBool(false);
            // The default is the text of None, which Init rejects; a string that names no enum
            // member makes Enum.Parse throw.
            Type = (RobotTypeEnum)Enum.Parse(typeof(RobotTypeEnum), node["Type"].GetString(RobotTypeEnum.None.ToString()));
            // Stop disconnects the old client before Robot is cleared, and Init calls Stop again
            // after that, which then skips the robot because it is null.
            Stop();
            Robot = null;
            Init();
            // Runs only after Init has built a client, because an unsupported Type throws in Init
            // before this line.
            Robot.Setting.Serializer = new JsonSerializer(node["Robot"]);
        }

        /// <summary>
        /// Writes the same keys that Read loads, so a written node can be read back to rebuild this
        /// server.
        /// </summary>
        public override void Write(Json node)
        {
            base.Write(node);
            node["PoseReadRate"] = PoseReadRate;
            node["AutoReconnect"] = AutoReconnect;
            node["Type"] = Type.ToString();
            // The Robot node is left out when no client exists; Read's Init then decides the
            // outcome from Type alone.
            if (Robot != null)
            {
                node["Robot"] = Robot.Setting.ToJson();
            }
        }

        /// <summary>
        /// On explicit disposal the publisher is stopped before it is disposed, and the base class
        /// disposal runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Publisher?.Stop();
                Publisher?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
