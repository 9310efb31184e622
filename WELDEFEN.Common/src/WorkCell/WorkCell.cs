/*
 * Builds and owns the live connections for a robot work cell described by a JSON graph file. The
 * constructor loads the graph and calls Init, which creates one client and one subscriber per
 * scanner (eye) node, per robot node, and per PLC, with one PLC shared or one per robot depending
 * on PlcSystem. Subscriber callbacks are translated into three public events: connection status,
 * robot pose and PLC data. PlcHelper sits on top of those events to decode PLC input and output
 * words into named pin changes and to keep a PCRUN heartbeat running. Dispose tears down
 * subscribers, then clients, then detaches event listeners.
 */
using LotusAPI;
using LotusAPI.HW;
using LotusAPI.OS;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Graph;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Node = LotusAPI.Robotics.Graph.Node;

namespace WELDEFEN.Common.WorkCell
{
    /// <summary>
    /// Owns every client and subscriber it creates in Init, so callers should dispose it to stop
    /// the subscribers and release the clients.
    /// </summary>
    public class WorkCell : IDisposable
    {
        //------------------> Disposal
        private bool disposedValue;

        //------------------> Workcell Graph
        public WorkCellGraph Graph = null;

        //------------------> Workcell Viewer
        public LotusAPI.Controls.SceneViewer Viewer = null;

        //------------------> PLC System Enum
        public enum PlcSystemEnum
        {
            /// <summary>
            /// Init creates a single client named "PLC" whose data arrives on topic "/PLC/data".
            /// </summary>
            OnePLC,
            /// <summary>
            /// Init creates one client per robot node, named "&lt;robot&gt;.PLC".
            /// </summary>
            OnePlcPerRobot,
            /// <summary>
            /// Init creates no PLC client or subscriber.
            /// </summary>
            NoPLC
        }
        /// <summary>
        /// Fixed by the constructor before Init runs, since Init and GetNodeNames both branch on
        /// it.
        /// </summary>
        public PlcSystemEnum PlcSystem { get; private set; } = PlcSystemEnum.OnePLC;

        //------------------> Workcell names
        private string AppName = Application.ProductName;

        //------------------> Robot Subscribers
        public List<Subscriber> RobotSubs { get; } = new List<Subscriber>();

        //------------------> Robot Clients
        public Dictionary<string, RobotClient> RobotClients { get; } = new Dictionary<string, RobotClient>();

        //------------------> Plc Subscribers
        public List<Subscriber> PlcSubs { get; } = new List<Subscriber>();

        //------------------> PLC Clients
        public Dictionary<string, PlcClient> PlcClients { get; } = new Dictionary<string, PlcClient>();

        //------------------> Scanner Subscribers
        public List<Subscriber> ScannerSubs { get; } = new List<Subscriber>();

        //------------------> Scanner Clients
        public Dictionary<string, ScannerClient> ScannerClients { get; } = new Dictionary<string, ScannerClient>();

        /// <summary>
        /// Returns null rather than throwing when no scanner node of that name was created.
        /// </summary>
        public ScannerClient GetScannerClient(string name)
            => ScannerClients.ContainsKey(name) ? ScannerClients[name] : null;



        //------------------> Workcell Constructor
        public WorkCell(string workcell_config_file, PlcSystemEnum plc_system)
        {
            // The graph is deserialized before Init, which throws and logs inside its own catch if
            // this yields null.
            Graph = JsonUtils.ReadFromFile_<WorkCellGraph>(workcell_config_file);
            PlcSystem = plc_system;
            // Runs all hardware setup from the constructor, so subscribers are already started and
            // may raise events before any handler is attached.
            Init();
        }

        //------------------> Get Robot Client
        public RobotClient GetRobotClient(string name)
            => RobotClients.ContainsKey(name) ? RobotClients[name] : null;

        //------------------> Get PLC Client
        public PlcClient GetPlcClient(string name)
            => PlcClients.ContainsKey(name) ? PlcClients[name] : null;






        //------------------> Event handlers
        public delegate void HwConnectionStatusChangedHandler(string node_name, bool connected);
        /// <summary>
        /// Raised with a node name such as "R1", "E1", "PLC" or "R1.PLC". It fires both from
        /// subscriber connect and disconnect callbacks and from the data-driven checks in Init.
        /// </summary>
        public event HwConnectionStatusChangedHandler HwConnectionStatusChangedEvent;

        public delegate void RobotPoseChangedHandler(string robot_name, RobotPoseEx pose);
        /// <summary>
        /// Raised for every pose sample a robot subscriber delivers, including null ones.
        /// </summary>
        public event RobotPoseChangedHandler RobotPoseChangedEvent;

        public delegate void PlcDataReceivedHandler(string plc_name, Json data);
        /// <summary>
        /// Raised for every PLC data sample, including null or empty Json. PlcHelper filters these
        /// events by its Name.
        /// </summary>
        public event PlcDataReceivedHandler PlcDataReceivedEvent;




        //------------------> Setup and update view
        public void SetupView() { Graph?.SetupView(Viewer); }
        /// <summary>
        /// Draws on the Viewer field. If the node is not found, GetNode passes null on to the
        /// graph.
        /// </summary>
        public void UpdateRobotPose(string robot_name, RobotPoseEx pose)
            => Graph?.UpdateRobotPose(Viewer, GetNode(robot_name), pose);

        /// <summary>
        /// Overload for drawing into a viewer other than the Viewer field.
        /// </summary>
        public void SetupView(LotusAPI.Controls.SceneViewer viewer)
        {
            Graph?.SetupView(viewer);
        }
        public void UpdateRobotPose(LotusAPI.Controls.SceneViewer viewer, string robot_name, RobotPoseEx pose)
        {
            Graph?.UpdateRobotPose(viewer, GetNode(robot_name), pose);
        }

        //------------------> Get available node names
        public List<string> GetNodeNames()
        {
            // In OnePLC mode "PLC" always comes first, ahead of the sorted node names.
            List<string> names = new List<string>();
            if (PlcSystem == PlcSystemEnum.OnePLC)
            {
                names.Add("PLC");
            }
            // Example: in OnePlcPerRobot mode with nodes R2, R1 and E1.SIM, the list is R1,
            // R1.PLC, R2, R2.PLC. The ".SIM" node is left out here, although Init still creates
            // clients for such nodes.
            Graph?.Nodes?.FindAll(x => x.IsRobot || x.IsEye)
                .OrderBy(x => x.Name)
                .ToList()
                .ForEach(node =>
                {
                    if (node.Name.EndsWith(".SIM")) return;
                    names.Add(node.Name ?? "");
                    if (node.IsRobot && PlcSystem == PlcSystemEnum.OnePlcPerRobot)
                    {
                        names.Add(node.Name + ".PLC");
                    }
                });
            return names;
        }

        //------------------> Get node
        public Node GetNode(string node_name) => Graph.Nodes.Find(x => x.Name == node_name);

        /// <summary>
        /// Guards Init. It is set even when Init fails part way, so a second call only logs a
        /// warning and does not retry.
        /// </summary>
        private bool _initialized = false;
        //------------------> Init Workcell
        public void Init()
        {
            if (_initialized)
            {
                Logger.Warn("WorkCell already initialized");
                return;
            }
            try
            {
                // Thrown here so the catch below logs it. The constructor therefore still returns
                // an object, with no clients.
                if (Graph == null)
                {
                    throw new Exception("WorkCellGraph is null!");
                }

                //-----------> Scan workcell graph 
                Graph.Init();

                //-----------> Clients and subscribers for scanners
                List<Node> scanner_nodes = Graph.Nodes.FindAll(x => x.IsEye);
                foreach (Node node in scanner_nodes)
                {
                    if (node is null) continue;
                    Logger.Log($"Creating {node.Name}.client...");
                    ScannerClient sclient = new ScannerClient($"{node.Name}");
                    // Dictionary.Add throws on a duplicate node name. The catch then ends Init,
                    // and subscribers started before that point stay running.
                    ScannerClients.Add(node.Name, sclient);

                    // The status topic is "/<node>/status". Each payload's "IsConnected" flag,
                    // defaulting to false, decides whether the scanner counts as connected.
                    Subscriber_<Json> sub = new Subscriber_<Json>($"{AppName}.{node.Name}.subscriber", $"/{node.Name}/status");
                    ScannerSubs.Add(sub);
                    sub.ConnectedEvent += (a, b) =>
                    {
                        HwConnectionStatusChangedEvent?.Invoke(node.Name, true);
                    };
                    sub.DisconnectedEvent += (a, b) =>
                    {
                        HwConnectionStatusChangedEvent?.Invoke(node.Name, false);
                    };

                    // The stopwatch and last_connected are captured per node, so each scanner
                    // keeps its own state. Status is re-sent at least once per second of incoming
                    // data, and at once on any change.
                    var sw = new System.Diagnostics.Stopwatch();
                    sw.Restart();
                    bool last_connected = false;
                    sub.SetOnDataReceived((jstatus) =>
                    {
                        bool connected = jstatus is not null && jstatus["IsConnected"].GetBool(false);
                        if (sw.ElapsedMilliseconds > 1000)
                        {
                            sw.Restart();
                            // Making last_connected the opposite of the new value forces the check
                            // below to fire. Example: samples at 0 ms (true) fire, at 500 ms
                            // (true) do not, and at 1100 ms (true) fire again, after which the
                            // timer restarts.
                            last_connected = !connected;
                        }
                        if (connected != last_connected)
                        {
                            last_connected = connected;
                            HwConnectionStatusChangedEvent?.Invoke(node.Name, connected);
                        }
                    });

                    sub.Start();
                }

                //-----------> Clients and subscribers for robots
                List<Node> robot_nodes = Graph.Nodes.FindAll(x => x.IsRobot);
                foreach (Node node in robot_nodes)
                {
                    if (node is null) continue;

                    Logger.Log($"Creating {node.Name}.client...");
                    RobotClient client = new RobotClient($"{node.Name}");
                    RobotClients.Add(node.Name, client);

                    Logger.Log($"Creating {node.Name}.subscriber...");
                    // Robot poses come from "/<robot>/pose". Connection here means only that a
                    // non-null pose arrived.
                    Subscriber_<RobotPoseEx> sub = new Subscriber_<RobotPoseEx>($"{AppName}.{node.Name}.subscriber", $"/{node.Name}/pose");
                    sub.ConnectedEvent += (a, b) =>
                    {
                        HwConnectionStatusChangedEvent?.Invoke(node.Name, true);
                    };
                    sub.DisconnectedEvent += (a, b) =>
                    {
                        HwConnectionStatusChangedEvent?.Invoke(node.Name, false);
                    };
                    {
                        var sw = new System.Diagnostics.Stopwatch();
                        sw.Restart();
                        bool last_connected = false;
                        sub.SetOnDataReceived((pose) =>
                        {
                            bool connected = pose is not null;
                            if (sw.ElapsedMilliseconds > 1000)
                            {
                                sw.Restart();
                                last_connected = !connected;
                            }
                            if (connected != last_connected)
                            {
                                last_connected = connected;
                                HwConnectionStatusChangedEvent?.Invoke(node.Name, connected);
                            }
                            // Fires after the status check on every sample, so listeners get a
                            // null pose when the robot reports none.
                            RobotPoseChangedEvent?.Invoke(node.Name, pose);
                        });
                    }
                    sub.Start();
                    RobotSubs.Add(sub);

                    //-------> Plc for each robot
                    if (PlcSystem == PlcSystemEnum.OnePlcPerRobot)
                    {
                        // The PLC belonging to robot "R1" is named "R1.PLC". The same name serves
                        // as the PlcClients key, the topic root "/R1.PLC/data" and the event name.
                        string plc_name = $"{node.Name}.PLC";
                        // client
                        Logger.Log($"Creating {plc_name}.client...");
                        PlcClient plc_client = new PlcClient(plc_name);
                        PlcClients.Add(plc_name, plc_client);
                        // suscriber
                        Logger.Log($"Creating {plc_name}.subscriber...");
                        Subscriber_<Json> plc_sub = new Subscriber_<Json>($"{AppName}.{plc_name}.subscriber", $"/{plc_name}/data");
                        plc_sub.ConnectedEvent += (a, b) =>
                        {
                            HwConnectionStatusChangedEvent?.Invoke(plc_name, true);
                        };
                        plc_sub.DisconnectedEvent += (a, b) =>
                        {
                            HwConnectionStatusChangedEvent?.Invoke(plc_name, false);
                        };
                        var sw = new System.Diagnostics.Stopwatch();
                        sw.Restart();
                        bool last_connected = false;
                        plc_sub.SetOnDataReceived((data) =>
                        {
                            // A sample counts as connected only if it is both a non-null reference
                            // and a non-null Json value.
                            bool connected = data is not null && !data.IsNull;
                            if (sw.ElapsedMilliseconds > 1000)
                            {
                                sw.Restart();
                                last_connected = !connected;
                            }
                            if (connected != last_connected)
                            {
                                last_connected = connected;
                                HwConnectionStatusChangedEvent?.Invoke(plc_name, connected);
                            }
                            PlcDataReceivedEvent?.Invoke(plc_name, data);
                        });
                        plc_sub.Start();
                        PlcSubs.Add(plc_sub);
                    }
                }

                //-------> Single Plc
                if (PlcSystem == PlcSystemEnum.OnePLC)
                {
                    // The shared PLC is created after all robots, so robot setup errors stop it
                    // from being created.
                    string plc_name = $"PLC";
                    // client
                    Logger.Log($"Creating {plc_name}.client...");
                    PlcClient plc_client = new PlcClient(plc_name);
                    PlcClients.Add(plc_name, plc_client);
                    // suscriber
                    Logger.Log($"Creating {plc_name}.subscriber...");
                    Subscriber_<Json> plc_sub = new Subscriber_<Json>($"{AppName}.{plc_name}.subscriber", $"/{plc_name}/data");
                    plc_sub.ConnectedEvent += (a, b) =>
                    {
                        HwConnectionStatusChangedEvent?.Invoke(plc_name, true);
                    };
                    plc_sub.DisconnectedEvent += (a, b) =>
                    {
                        HwConnectionStatusChangedEvent?.Invoke(plc_name, false);
                    };
                    var sw = new System.Diagnostics.Stopwatch();
                    sw.Restart();
                    bool last_connected = false;
                    plc_sub.SetOnDataReceived((data) =>
                    {
                        bool connected = data is not null && !data.IsNull;
                        if (sw.ElapsedMilliseconds > 1000)
                        {
                            sw.Restart();
                            last_connected = !connected;
                        }
                        if (connected != last_connected)
                        {
                            last_connected = connected;
                            HwConnectionStatusChangedEvent?.Invoke(plc_name, connected);
                        }
                        PlcDataReceivedEvent?.Invoke(plc_name, data);
                    });
                    plc_sub.Start();
                    PlcSubs.Add(plc_sub);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the constructor does not fail. Callers can detect
                // partial setup only through empty client maps.
                LotusAPI.Logger.Error(ex.Message);
                LotusAPI.Logger.Trace(ex.StackTrace);
            }
            _initialized = true;
        }

        //------------------> Workcell Destructor
        ~WorkCell()
        {
            // Không thay đổi mã này. Hãy đặt mã dọn dẹp vào phương thức 'Dispose(bool disposing)' ở trên
            Dispose(disposing: false);
        }

        //------------------> Virtual Dispose method
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated Dispose calls, or the finalizer after Dispose, do
            // nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    //-------> Disposing robot clients and subscribers
                    RobotSubs?.ForEach(x => x?.Dispose());
                    RobotSubs?.Clear();
                    // The values are copied to a list before disposing, so the loop does not
                    // enumerate the dictionary it is about to clear.
                    RobotClients?.Values.ToList().ForEach(x => x?.Dispose());
                    RobotClients?.Clear();
                    //-------> Disposing plc clients and subscribers

                    PlcSubs?.ForEach(x => x.Dispose());
                    PlcSubs?.Clear();
                    PlcClients?.Values.ToList().ForEach(x => x?.Dispose());
                    PlcClients?.Clear();

                    //-------> Disposing scanner clients and subscribers
                    ScannerSubs?.ForEach(x => x.Dispose());
                    ScannerSubs?.Clear();
                    ScannerClients?.Values.ToList().ForEach(x => x?.Dispose());
                    ScannerClients?.Clear();

                    // Setting the events to null drops every listener, including PlcHelper
                    // instances that were never disposed, so they stop receiving data and status.
                    HwConnectionStatusChangedEvent = null;
                    RobotPoseChangedEvent = null;
                    PlcDataReceivedEvent = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Không thay đổi mã này. Hãy đặt mã dọn dẹp vào phương thức 'Dispose(bool disposing)' ở trên
            Dispose(disposing: true);
            // Suppresses the finalizer, since all cleanup has already run with disposing set to
            // true.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A per-PLC view that turns raw 64-bit INPUT and OUTPUT words into pin-level change
        /// events, using a pin map read from the PLC. It also toggles the PLC's "PCRUN" output once
        /// a second. Instances are made only through GetPlc, and each one must be disposed to stop
        /// its loop and detach from the WorkCell.
        /// </summary>
        public class PlcHelper : IDisposable
        {
            private bool _disposed;
            private WorkCell _wc = null;
            /// <summary>
            /// Cancelled in Dispose to end the PCRUN loop.
            /// </summary>
            private CancellationTokenSource _cts = new CancellationTokenSource();
            private Task _pcrun = null;

            public string Name { get; internal set; } = "PLC";
            public BitField DIBits { get; internal set; } = new BitField(64);
            public BitField DOBits { get; internal set; } = new BitField(64);
            public PinMap PinMap { get; internal set; } = null;
            public PlcClient Client { get; internal set; } = null;

            public delegate void BitChagnedEventHandler(PinInfo pin, bool old_value, bool new_value);
            public event BitChagnedEventHandler BitChangedEvent = null;

            public delegate void PinmapChangedEventHandler(PinMap pinmap);
            public event PinmapChangedEventHandler PinmapChangedEvent = null;

            /// <summary>
            /// Starts as true, so the first "connected" status for this PLC triggers a pin map
            /// read. A disconnect sets it again, so the map is re-read after each reconnect.
            /// </summary>
            private volatile bool _shouldReloadPinmap = true;

            /// <summary>
            /// Wires the handlers and starts the heartbeat at once. PinMap stays null until a
            /// connected status arrives, and until then incoming data is ignored.
            /// </summary>
            internal PlcHelper(string name, WorkCell wc)
            {
                Name = name;
                _wc = wc;
                if (wc == null) throw new Exception("WorkCell is null!");
                // This is null if the WorkCell created no client under this name, for example
                // "PLC" when PlcSystem is OnePlcPerRobot. In that case the heartbeat loop does
                // nothing and ReadPinmap fails and logs an error.
                Client = wc.GetPlcClient(name);
                wc.PlcDataReceivedEvent += PlcDataReceived;
                wc.HwConnectionStatusChangedEvent += HwStatusChagned;
                DIBits.BitChanged += DIBitChanged;
                DOBits.BitChanged += DOBitChanged;
                StartPCRUN();
            }
            /// <summary>
            /// This is async void because it is an event handler, so exceptions must be caught here
            /// or they would not reach the caller.
            /// </summary>
            private async void HwStatusChagned(string node_name, bool connected)
            {
                try
                {
                    if (node_name != Name) return;
                    if (!connected)
                    {
                        _shouldReloadPinmap = true;
                    }
                    else
                    {
                        // The status event fires about once a second while data flows. The flag
                        // keeps the pin map from being fetched on every one of those events.
                        if (_shouldReloadPinmap) await ReadPinmap();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    Logger.Trace(ex.StackTrace);
                }
            }

            /// <summary>
            /// These placeholder names mark unused pins, so changes on them are not reported.
            /// </summary>
            private bool BadName(string name)
                => name == "--" || name == "N/A" || name == "__NOPIN__";

            private void DIBitChanged(int idx, bool oldv, bool newv)
            {
                // Index idx is looked up in the input side of the pin map. A bit with no pin entry
                // raises no event.
                if (PinMap is null) return;
                var pi = PinMap.GetInputPin(idx);
                if (pi == null) return;
                if (BadName(pi.Name)) return;
                BitChangedEvent?.Invoke(pi, oldv, newv);
            }
            private void DOBitChanged(int idx, bool oldv, bool newv)
            {
                if (PinMap is null) return;
                var pi = PinMap.GetOutputPin(idx);
                if (pi == null) return;
                if (BadName(pi.Name)) return;
                BitChangedEvent?.Invoke(pi, oldv, newv);
            }

            private void PlcDataReceived(string plc_name, Json data)
            {
                if (plc_name != Name) return;
                try
                {
                    // Bits are only applied once a pin map exists. Changes that occur before the
                    // map is loaded are therefore never reported, and the first sample after
                    // loading reports differences from the last stored words.
                    if (data.IsNull) return;
                    if (PinMap is null) return;
                    // The signed 64-bit values are reinterpreted as unsigned, one bit per pin
                    // index across the 64 bits of each BitField. Assigning Value raises the
                    // BitChanged handlers above.
                    var i_bits = (ulong)data["INPUT"].GetInt64();
                    var o_bits = (ulong)data["OUTPUT"].GetInt64();
                    DIBits.Value = i_bits;
                    DOBits.Value = o_bits;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    Logger.Trace(ex.StackTrace);
                }
            }

            public async Task ReadPinmap()
            {
                try
                {
                    Logger.Log($"Read [{Name}] pinmap ");
                    PinMap pinmap = await Client.GetPinMap();
                    // The last three characters (".PLC"/"PLC") are removed, so for "R1.PLC" the
                    // prefix is "R1." and every pin name becomes, say, "R1.START". This keeps pin
                    // names from different robots' PLCs distinct.
                    string plc_prefix = Name.Substring(0, Name.Length - 3);
                    pinmap.Pins.ForEach(x => x.Name = plc_prefix + x.Name);
                    PinMap = pinmap;
                    // The flag is cleared only after a successful read. A failure leaves it set,
                    // so the next connected status retries.
                    _shouldReloadPinmap = false;
                    PinmapChangedEvent?.Invoke(pinmap);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }

            public void StartPCRUN()
            {
                // Calling this while the loop is still running does nothing, so only one heartbeat
                // runs per helper.
                if (_pcrun != null && !_pcrun.IsCompleted) return;

                Logger.Log($"[{Name}] Starting PCRUN task ...");
                _pcrun = Task.Run(async () =>
                {
                    Logger.Log($"[{Name}] PCRUN task started");
                    // Cancellation is checked once per cycle, so the loop ends within about one
                    // second after Dispose.
                    while (!_cts.IsCancellationRequested)
                    {
                        if (Client is not null)
                        {
                            try
                            {
                                // Failures are ignored, so a missing or disconnected PLC does not
                                // end the heartbeat.
                                await Client.ToggleDOBit("PCRUN");
                            }
                            catch { }
                        }
                        await Task.Delay(1000);
                    }
                    Logger.Log($"[{Name}]PCRUN task stopped");
                }, _cts.Token);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        // _pcrun is set to null without waiting, so Dispose returns before the
                        // loop's last cycle finishes.
                        _cts.Cancel();
                        _pcrun = null;
                        _wc.PlcDataReceivedEvent -= PlcDataReceived;
                        _wc.HwConnectionStatusChangedEvent -= HwStatusChagned;
                        DIBits.BitChanged -= DIBitChanged;
                        DOBits.BitChanged -= DOBitChanged;
                        BitChangedEvent = null;
                        PinmapChangedEvent = null;
                    }

                    _disposed = true;
                }
            }

            public void Dispose()
            {
                // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
                Dispose(disposing: true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Each call builds a new helper with its own subscriptions and heartbeat task. The caller
        /// owns the result and must dispose it, and should reuse one instance per PLC name. Valid
        /// names are "PLC" or "&lt;robot&gt;.PLC", depending on PlcSystem.
        /// </summary>
        public PlcHelper GetPlc(string plc_name = "PLC")
        {
            return new PlcHelper(plc_name, this);
        }
    }
}
