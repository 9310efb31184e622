/*
 * Creates and holds the messaging endpoints for a work cell graph and re-raises their traffic as
 * three events. After construction, Init walks the graph's nodes. Each scanner node and each robot
 * node gets a named client and a subscriber, and PLC clients and subscribers are added according
 * to PlcSystem; all are stored in lists and name-keyed dictionaries. Each subscriber callback
 * keeps its own previous-connected flag, so a connect or disconnect from data is reported only
 * when the state changes, while the subscriber's own DisconnectedEvent reports false every time it
 * fires. Dispose disposes and empties every collection and detaches all event handlers.
 */
using LotusAPI;
using LotusAPI.OS;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Graph;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
	public class WorkCellData : IDisposable
    {
		public delegate void HwConnectionStatusChangedHandler(string node_name, bool connected);
		public event HwConnectionStatusChangedHandler HwConnectionStatusChangedEvent;
        public delegate void RobotPoseChangedHandler(string robot_name, RobotPoseEx pose);
        public event RobotPoseChangedHandler RobotPoseChangedEvent;
        public delegate void PlcDataReceivedHandler(string plc_name, Json data);
        public event PlcDataReceivedHandler PlcDataReceivedEvent;

        public WorkCellGraph WorkCell = null;

        public enum PlcSystemEnum
        {
            OneSinglePLC,
            OnePlcPerRobot
        }

        /// <summary>
        /// With OneSinglePLC, Init subscribes once to the shared topic "/PLC/data". With
        /// OnePlcPerRobot, each robot gets its own "/&lt;robot&gt;_PLC/data" subscriber. A
        /// per-robot PlcClient is created in both modes.
        /// </summary>
        public PlcSystemEnum PlcSystem { get; private set; } = PlcSystemEnum.OneSinglePLC;

		/// <summary>
		/// Prefixes every subscriber name: product name "App" and node "R1" give
		/// "App.R1.subscriber".
		/// </summary>
		private string AppName = Application.ProductName;

        public List<Subscriber> RobotSubs { get; } = new List<Subscriber>();
		public Dictionary<string, RobotClient> RobotClients { get; } = new Dictionary<string, RobotClient>();
        public List<Subscriber> PlcSubs { get; } = new List<Subscriber>();
        public Dictionary<string, PlcClient> PlcClients { get; } = new Dictionary<string, PlcClient>();
        public List<Subscriber> ScannerSubs { get; } = new List<Subscriber>();
        public Dictionary<string, ScannerClient> ScannerClients { get; } = new Dictionary<string, ScannerClient>();

		public WorkCellData(WorkCellGraph workCell, PlcSystemEnum plc_system)
		{
			WorkCell = workCell;
            PlcSystem = plc_system;
        }

        /// <summary>
        /// These lookups return null for names Init did not register, including any call made
        /// before Init.
        /// </summary>
        public ScannerClient GetScannerClient(string name)
        {
			if (!ScannerClients.ContainsKey(name)) return null;
			return ScannerClients[name];
		}

		public RobotClient GetRobotClient(string name)
		{
			if (!RobotClients.ContainsKey(name)) return null;
			return RobotClients[name];
		}

		/// <summary>
		/// Robot PLC clients are keyed "&lt;robot&gt;_PLC"; no client is ever registered under the
		/// plain name "PLC".
		/// </summary>
		public PlcClient GetPlcClient(string name)
		{
			if (!PlcClients.ContainsKey(name)) return null;
			return PlcClients[name];
		}

		/// <summary>
		/// Because Dictionary.Add throws on a duplicate key, a second call fails at the first
		/// existing node. The catch below logs the error and stops, so every endpoint created
		/// before the failure stays registered.
		/// </summary>
		public void Init()
        {
			try
			{
                foreach (Node node in WorkCell.Nodes.FindAll(x => x.IsEye))
                {
					if (node != null)
					{
						Logger.Log($"Creating {node.Name}.client...");
						ScannerClient scanner = new ScannerClient(node.Name);
						ScannerClients.Add(node.Name, scanner);

						var node_subscriber = new Subscriber_<Json>(AppName + "." + node.Name + ".subscriber", $"/{node.Name}/status");
						ScannerSubs.Add(node_subscriber);
                        node_subscriber.DisconnectedEvent += (a, b) => HwConnectionStatusChangedEvent?.Invoke(node.Name, false);
						// Captured separately for each node's closure and starting false, so the
						// first status that reads as connected raises a true event.
						bool prev_connected = false;
						node_subscriber.SetOnDataReceived(jstatus =>
						{
							// A null status counts as disconnected; otherwise the IsConnected
							// field decides, read with false passed as its default.
							bool now_connected = jstatus != null && jstatus["IsConnected"].GetBool(false);
							if (now_connected != prev_connected)
								HwConnectionStatusChangedEvent?.Invoke(node.Name, now_connected);
							prev_connected = now_connected;
						});
						node_subscriber.Start();
					}
                }

                foreach (var node in WorkCell.Nodes.FindAll(x => x.IsRobot))
				{
					if (node != null)
					{
						Logger.Log($"Creating {node.Name}.client...");
						RobotClient robot = new RobotClient(node.Name);
						RobotClients.Add(node.Name, robot);

						Logger.Log($"Creating {node.Name}.subscriber...");
						var node_subscriber = new Subscriber_<RobotPoseEx>(AppName + "." + node.Name + ".subscriber", $"/{node.Name}/pose");
						node_subscriber.DisconnectedEvent += (a, b) => HwConnectionStatusChangedEvent?.Invoke(node.Name, false);
						bool prev_connected = false;
						node_subscriber.SetOnDataReceived(pose =>
						{
							// For robots, receiving any non-null pose counts as being connected.
							bool now_connected = pose != null;
							if (now_connected != prev_connected)
								HwConnectionStatusChangedEvent?.Invoke(node.Name, now_connected);
							prev_connected = now_connected;
							// Raised on every message, including a null pose, after any
							// connection-change event.
							RobotPoseChangedEvent?.Invoke(node.Name, pose);
						});
						node_subscriber.Start();
						RobotSubs.Add(node_subscriber);

                        // This name is shared by the PlcClients key, the subscriber name and the
                        // topic, for example "R1_PLC" and "/R1_PLC/data".
                        string plc_name = $"{node.Name}_PLC";
						Logger.Log($"Creating {plc_name}.client...");
						PlcClient plc = new PlcClient(plc_name);
						PlcClients.Add(plc_name, plc);

                        if (PlcSystem == WorkCellData.PlcSystemEnum.OnePlcPerRobot)
                        {
                            Logger.Log($"Creating {plc_name}.subscriber...");
                            var plc_sub = new Subscriber_<Json>(AppName + "." + plc_name + ".subscriber", $"/{plc_name}/data");
                            plc_sub.DisconnectedEvent += (a, b) => HwConnectionStatusChangedEvent?.Invoke(plc_name, false);
							bool plc_prev_connected = false;
							plc_sub.SetOnDataReceived(data =>
							{
								// Data counts as connected only if it is a non-null reference and
								// is not a JSON null value.
								bool plc_now_connected = data != null && !data.IsNull;
								if (plc_now_connected != plc_prev_connected)
									HwConnectionStatusChangedEvent?.Invoke(plc_name, plc_now_connected);
								plc_prev_connected = plc_now_connected;
								// Forwarded even when the data was just judged disconnected, so
								// handlers must accept null or JSON-null data.
								PlcDataReceivedEvent?.Invoke(plc_name, data);
							});
							plc_sub.Start();
                            PlcSubs.Add(plc_sub);
                        }
					}
				}

                // Runs after the node loops, so it is reached only if neither loop threw.
                if (PlcSystem == PlcSystemEnum.OneSinglePLC)
                {
                    string plc_name = "PLC";
                    Logger.Log($"Creating {plc_name}.subscriber...");
                    var plc_sub = new Subscriber_<Json>(AppName + "." + plc_name + ".subscriber", $"/{plc_name}/data");
                    plc_sub.DisconnectedEvent += (a, b) => HwConnectionStatusChangedEvent?.Invoke(plc_name, false);
                    bool plc_prev_connected = false;
                    plc_sub.SetOnDataReceived(data =>
                    {
                        bool plc_now_connected = data != null && !data.IsNull;
                        if (plc_now_connected != plc_prev_connected)
                            HwConnectionStatusChangedEvent?.Invoke(plc_name, plc_now_connected);
                        plc_prev_connected = plc_now_connected;
                        PlcDataReceivedEvent?.Invoke(plc_name, data);
                    });
                    plc_sub.Start();
                    PlcSubs.Add(plc_sub);
                }
            }
			catch (System.Exception err)
			{
				// Errors are logged and not rethrown, so a caller can detect a failed Init only
				// through missing entries.
				Logger.Error(err.Message);
				Logger.Trace(err.StackTrace);
			}
		}

        #region IDisposable Support
        private bool disposedValue;

        ~WorkCellData()
        {
            Dispose(false);
        }

        /// <summary>
        /// Only records the disposed flag; all resource release is done by the public Dispose, so
        /// the finalizer frees nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
		{
			// Subscribers are disposed before clients, robots first, then PLCs, then scanners.
			RobotSubs?.ForEach(x => x?.Dispose());
			RobotSubs?.Clear();

			// Each client is disposed before its dictionary is cleared; after Dispose the Get
			// methods return null.
			RobotClients?.Values?.ToList().ForEach(x => x?.Dispose());
			RobotClients?.Clear();

			PlcSubs?.ForEach(x => x.Dispose());
			PlcSubs?.Clear();

			PlcClients?.Values?.ToList().ForEach(x => x?.Dispose());
			PlcClients?.Clear();

			ScannerSubs?.ForEach(x => x.Dispose());
			ScannerSubs?.Clear();

			ScannerClients?.Values?.ToList().ForEach(x => x?.Dispose());
			ScannerClients?.Clear();

            // The invocation list is copied before removal because each -= replaces the delegate;
            // removing every entry leaves the event null.
            HwConnectionStatusChangedEvent?.GetInvocationList()?.ToList()?.ForEach(x => HwConnectionStatusChangedEvent -= x as HwConnectionStatusChangedHandler);

			RobotPoseChangedEvent?.GetInvocationList()?.ToList()?.ForEach(x => RobotPoseChangedEvent -= x as RobotPoseChangedHandler);

			PlcDataReceivedEvent?.GetInvocationList()?.ToList()?.ForEach(x => PlcDataReceivedEvent -= x as PlcDataReceivedHandler);

			Dispose(true);
			// Stops the finalizer from running later, since cleanup has already happened.
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
