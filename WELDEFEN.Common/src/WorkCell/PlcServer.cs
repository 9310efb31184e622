/*
 * Wraps one PLC driver, chosen by the Type setting, and exposes it through two channels. A
 * publisher polls the inputs and outputs, and optionally the memory blocks, into a Json snapshot.
 * A request server runs output and memory-block commands sent as Json requests. Init builds the
 * driver, Start connects it and creates both channels, and Stop disposes them and disconnects.
 * Read reloads settings and rebuilds the driver, while Write saves them. Both channels share the
 * single Plc instance. A driver failure inside ExecutePlcOperation disconnects it, so the server's
 * next request reconnects on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LotusAPI;
using LotusAPI.HW;
using LotusAPI.HW.PLC;
using LotusAPI.OS;
using HW = LotusAPI.HW;
using OS = LotusAPI.OS;
using Settings = LotusAPI.Settings;

namespace WELDEFEN.Common.WorkCell
{
    public class PlcServer : HwServerBase
    {
        /// <summary>
        /// Picks the driver class that Init creates; None, the default, makes Init throw.
        /// </summary>
        [Category("General")]
        public PlcTypeEnum Type { get; set; } = PlcTypeEnum.None;

        /// <summary>
        /// Checked only in the publisher's error path, never by the request server, which always
        /// reconnects on demand.
        /// </summary>
        [Category("Setting")]
        public bool AutoReconnect { get; set; } = false;

        /// <summary>
        /// Stays null until Init or Read runs; Init replaces it, and Read clears it first.
        /// </summary>
        [Category("Setting"), Editor(typeof(PlcObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public PLCBase Plc { get; set; } = null;

        /// <summary>
        /// Passed to the Publisher constructor only when Start runs, so a change takes effect on
        /// the next Start.
        /// </summary>
        [Category("Setting")]
        public double BlockReadRate { get; set; } = 10;

        /// <summary>
        /// When true, each publish cycle also reads every memory block except INPUT and OUTPUT and
        /// adds it to the snapshot under the block's name.
        /// </summary>
        [Category("Setting")]
        public bool MonitorBlocks { get; set; } = false;

        public override void Init()
        {
            // The old driver is stopped and disconnected, and the channels are disposed, before
            // Plc is replaced. The old connection is therefore not left open behind a new
            // instance.
            Stop(); // Ensure it's stopped before re-initializing

            switch (Type)
            {
                case PlcTypeEnum.Melsec:
                    Plc = new PlcMelsec("Melsec");
                    break;
                case PlcTypeEnum.Siemens:
                    Plc = new PlcSiemens("Siemens S7");
                    break;
                case PlcTypeEnum.Ls:
                    Plc = new PlcLS("LsPLC");
                    break;
                case PlcTypeEnum.PlcSimulator:
                    Plc = new PlcSimulator("PlcSimulator");
                    break;
                case PlcTypeEnum.AB:
                    Plc = new PlcAB("ABPLC");
                    break;
                case PlcTypeEnum.Fuji:
                    Plc = new PlcFuji("Fuji");
                    break;
                default:
                    // On an unsupported type Status is left unchanged. Plc keeps whatever it held
                    // before, because Stop does not clear it.
                    throw new Exception($"Plc type not supported {Type}");
            }

            // Only a successful switch reaches here, so Initialized means a driver object exists.
            Status = ServerStatusEnum.Initialized;
        }

        [System.ComponentModel.Category("Status")]
        public override bool IsConnected => Plc != null && Plc.IsConnected;

        /// <summary>
        /// Finds an output pin by index or name from the request. throws Exception if not found.
        /// </summary>
        /// <param name="request"></param>
        /// <returns>PinInfo that matches the provided index or name</returns>
        /// <exception cref="Exception"></exception>
        private PinInfo FindOutputPin(OS.JsonRequest request)
        {
            // Checked before any lookup so a missing pin map gives a clear message instead of a
            // null dereference.
            if (Plc?.PinMap?.Pins == null)
            {
                throw new Exception("PLC PinMap is not initialized");
            }
            PinInfo pin = null;
            // Index wins when the request holds both Index and Name.
            if (request.Contains("Index"))
            {
                // A missing or non-integer Index reads as -1, which is rejected just below.
                var idx = request.GetInt("Index", -1);
                if (idx < 0)
                {
                    throw new Exception($"Invalid DO index ({idx})");
                }
                // Only DO pins qualify: a request for Index 3 matches the DO pin with Index 3 even
                // if an input pin also has Index 3.
                pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == HW.PinFunc.DO && x.Index == idx);
                if (pin == null)
                {
                    throw new Exception($"Output Pin[{idx}] not found!");
                }
            }
            else if (request.Contains("Name"))
            {
                var name = request.GetString("Name", "");
                if (name == "")
                {
                    throw new Exception("Invalid DO name");
                }
                // Names must match exactly; Start trims the stored pin names so they compare
                // without stray spaces.
                pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == HW.PinFunc.DO && x.Name == name);
                if (pin == null)
                {
                    throw new Exception("Output Pin[" + name + "] not found!");
                }
            }
            else throw new Exception("Request does not contain Index or Name fields");
            return pin;
        }

        private List<int> FindPinIndices(OS.JsonRequest request)
        {
            // The indices come back in the order the names were given.
            List<int> indices = new List<int>();
            if (request.Contains("Names"))
            {
                // Names is semicolon separated. For "A;;B" the empty middle entry is skipped, and
                // the indices of A and B are returned.
                var names = request.GetString("Names", "").Split(';');
                foreach (var name in names)
                {
                    if (name == "")
                    {
                        continue;
                    }
                    var pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == HW.PinFunc.DO && x.Name == name);
                    if (pin == null)
                    {
                        // A single unknown name fails the whole request before anything is
                        // written.
                        throw new Exception("Output Pin[" + name + "] not found!");
                    }
                    indices.Add(pin.Index);
                }
            }
            else throw new Exception("Request does not contain Names field");
            return indices;
        }

        /// <summary>
        /// Finds a memory block by name from the JsonRequest. Throws an exception if the block is not found.
        /// </summary>
        /// <param name="request">The JsonRequest containing the block name.</param>
        /// <returns>The MemoryBlock if found, otherwise throws an exception.</returns>
        /// <exception cref="Exception">Thrown when the block is not found.</exception>
        private IPLC.MemoryBlock FindMemoryBlock(OS.JsonRequest request)
        {
            var blockName = request.GetString("Name", "");

            // The first block whose Name matches exactly is used.
            var block = Plc.MemoryBlocks.FirstOrDefault(x =>
                x.Name == blockName
            );
            if (block == null)
            {
                throw new Exception("Block " + blockName + " not found!");
            }
            return block;
        }

        /// <summary>
        /// Executes a given operation with error handling, including disconnecting the PLC on failure.
        /// </summary>
        /// <param name="operation">The operation to execute, typically a PLC write or read operation.</param>
        private void ExecutePlcOperation(Action operation)
        {
            try
            {
                // A Plc call made inside the operation can fail and leave the driver disconnected.
                operation();
            }
            catch (Exception err)
            {
                // The driver is disconnected before the error is rethrown. The next server request
                // then finds Plc not connected and reconnects, calling Invalidate and ReadDO
                // before it handles the command.
                Plc.Disconnect();
                throw err;
            }
        }

        /// <summary>
        /// Start the PLC server
        /// </summary>
        public override void Start()
        {
            try
            {
                // Connection errors here are only logged, so the publisher and server still start.
                // Either can then work with a disconnected driver.
                Plc?.Invalidate();
                Plc?.Connect();
                Plc?.ReadDO();
                // Trimming lets FindOutputPin and FindPinIndices match request names against pin
                // names that carried surrounding spaces.
                Plc?.PinMap?.Pins?.ForEach(p => p.Name = p.Name.Trim());
            }
            catch (Exception err)
            {
                Logger.Error(err.Message);
            }


            // Start publisher
            Publisher?.Dispose();
            // Any previous publisher is disposed just above, so calling Start again does not leave
            // two publishers polling the same driver.
            Publisher = new Publisher_<Json>($"{Name}.Data", $"/{Name}/data", BlockReadRate, 10, 1);
            Publisher.SetPublishActionAsync(async (CancellationToken cts) =>
            {
                // While disconnected, each cycle returns an empty Json without touching the driver
                // and without trying to reconnect.
                if (Plc == null || !Plc.IsConnected)
                {
                    return new Json();
                }

                try
                {
                    var response = new Json();
                    var tt = new TicToc();
                    if (ShowDebug) Logger.Debug($"Reading {Name}.Data...");
                    if (MonitorBlocks)
                    {
                        Plc.MemoryBlocks.ForEach(x =>
                        {
                            // INPUT and OUTPUT are skipped here because they are published below
                            // as whole integers from ReadDI and ReadDO.
                            if (x.Name == "INPUT") return;
                            if (x.Name == "OUTPUT") return;
                            Plc.ReadBlock(x);
                            response[x.Name] = JsonUtils.ToJson(x, BindingFlags.Instance | BindingFlags.Public);
                            // Block bytes are widened to int so the Json array holds plain numbers
                            // from 0 to 255.
                            response[x.Name]["Data"] = x.Data.Select(v => (int)v).ToArray();
                        });
                    }
                    ulong di_value = Plc.ReadDI();
                    // The unsigned input word is stored as a signed 64-bit Json value.
                    response["INPUT"].SetInt64((long)di_value);
                    ulong do_value = Plc.ReadDO();
                    response["OUTPUT"].SetInt64((long)do_value);
                    if (ShowDebug) Logger.Debug($"{Name}.Data={response.ToString(0)}, latency ={tt}");
                    return response;
                }
                catch (Exception err)
                {
                    // A reconnect is tried only when this cycle's failure left the driver
                    // disconnected. Later cycles return early at the connection check above, so
                    // this is the publisher's only reconnect point.
                    if (!Plc.IsConnected && AutoReconnect)
                    {
                        Logger.Warn($"[{Name}] Reconnecting...");
                        try
                        {
                            if (Plc.Connect())
                            {
                                // After a successful reconnect the driver is invalidated and the
                                // outputs are read again, the same sequence that Start uses.
                                Plc.Invalidate();
                                Plc.ReadDO();
                                Logger.Info($"[{Name}] Reconnected successfully.");
                            }
                            else
                            {
                                Logger.Error($"[{Name}] Reconnect failed.");
                            }
                        }
                        catch (Exception reconEx)
                        {
                            Logger.Error($"[{Name}] Reconnected failed with error: {reconEx.Message}");
                        }
                    }
                    Logger.Error(err.Message);
                }
                // A failed cycle publishes an empty Json, just like a disconnected one.
                return new Json();
            });
            Publisher?.Start();

            // Start server
            Server?.Dispose();
            Server = new OS.Server(Name, $"/{Name}/server", 1, 64 * 1024);
            Server.SetOnDataReceivedAsync(async (OS.JsonRequest request, CancellationToken cts) =>
            {
                // The response starts with status OK; the catch below replaces it with the error
                // text.
                var response = new OS.JsonResponse(request.Type, "OK");
                try
                {
                    // The first switch checks the connection. GetPinMap skips the check so the pin
                    // map can be fetched while disconnected. Every other type needs a driver and
                    // connects on demand, including unknown types, which fail only afterwards.
                    switch (request.Type)
                    {
                        case "GetPinMap":
                            response.Set("PinMap", Plc.PinMap);
                            break;

                        default:
                            if (Plc == null)
                                throw new Exception($"Plc is NULL!!!");
                            // The connection is tried once per request; if Connect returns false
                            // the request fails with an error status.
                            if (!Plc.IsConnected)
                                if (Plc.Connect())
                                {
                                    Plc.Invalidate();
                                    Plc.ReadDO();
                                }
                                else
                                {
                                    throw new Exception($"Plc is not connected!!!");
                                }
                            break;
                    }

                    // The second switch does the actual work, with a connected driver guaranteed
                    // for every case except GetPinMap.
                    switch (request.Type)
                    {
                        case "GetPinMap":
                            break;

                        case "ClearDO":
                            // Not wrapped in ExecutePlcOperation, so a failure here is reported
                            // but does not disconnect the driver.
                            Plc.ClearDO();
                            break;

                        case "SetDOBit":
                            {
                                var pin = FindOutputPin(request);
                                // A missing Value clears the bit.
                                var bit_value = request.GetBool("Value", false);
                                ExecutePlcOperation(() => Plc.WriteDOBit(pin, bit_value));
                            }
                            break;

                        case "ClearDOBits":
                            {
                                var ids = FindPinIndices(request);
                                // All named pins are written false in one WriteDOBits call.
                                ExecutePlcOperation(() => Plc.WriteDOBits(ids.Select(i => (i, false)).ToList()));
                            }
                            break;


                        case "PulseDOBit":
                            {
                                var pin = FindOutputPin(request);
                                // PulseWidth defaults to 0, giving an immediate reset.
                                var pulse_width_ms = request.GetInt("PulseWidth", 0);

                                ExecutePlcOperation(() =>
                                {
                                    Plc.WriteDOBit(pin, true);
                                    // The reset runs in the background, and the response returns
                                    // right after the rising edge. With PulseWidth 500 the output
                                    // goes on, the reply is sent, and the output goes off about
                                    // 500 ms later. A failure of that later write is only logged
                                    // and can leave the output on.
                                    _ = Task.Run(async () =>
                                    {
                                        try
                                        {
                                            await Task.Delay(pulse_width_ms);
                                            Plc.WriteDOBit(pin, false);
                                        }
                                        catch (Exception err)
                                        {
                                            Logger.Error(err.Message);
                                            Logger.Trace(err.StackTrace);
                                        }
                                    });
                                });
                            }
                            break;

                        case "SetDO":
                            {
                                // The integer is cast to uint, so -1 becomes 0xFFFFFFFF and sets
                                // every output bit.
                                var value = (uint)request.GetInt("Value", 0);
                                ExecutePlcOperation(() => Plc.WriteDO(value));
                            }
                            break;

                        case "ToggleDOBit":
                            {
                                var pin = FindOutputPin(request);
                                // The new value is taken from the driver's DObits array rather
                                // than a fresh read, so it flips the last known state of that
                                // output.
                                var new_value = !Plc.DObits[pin.Index];
                                ExecutePlcOperation(() =>
                                {
                                    Plc.WriteDOBit(pin, new_value);
                                    // Value is added to the response only after the write
                                    // succeeds.
                                    response.Set("Value", new_value);
                                });
                            }
                            break;

                        case "WriteBlock":
                            {
                                var block = FindMemoryBlock(request);
                                // Each int is truncated to a byte: 256 becomes 0 and 300 becomes
                                // 44.
                                var request_data = request.Get<int[]>("Data").Select(x => (byte)x).ToArray();
                                // Each attempt writes, reads back and compares. There is one try
                                // plus up to five retries with 100 ms between them. If the sixth
                                // attempt fails, retryCount reaches 6, the loop exits without
                                // waiting, and the request fails.
                                var retryCount = 0;
                                bool success = false;
                                do
                                {
                                    // The request data is copied into the block at offset 0 before
                                    // each write, so a retry resends the same bytes.
                                    block.SetData(request_data, 0);
                                    ExecutePlcOperation(() => Plc.WriteBlock(block));

                                    // The read-back is not wrapped in ExecutePlcOperation, so a
                                    // failure here does not disconnect the driver.
                                    Plc.ReadBlock(block);

                                    success = true;
                                    // Only the overlapping length is compared; block bytes beyond
                                    // the request data are not checked.
                                    for (int i = 0; i < Math.Min(block.Data.Length, request_data.Length); i++)
                                    {
                                        if (block.Data[i] != request_data[i])
                                        {
                                            success = false;
                                            break;
                                        }
                                    }

                                    if (!success)
                                    {
                                        retryCount++;
                                        if (retryCount <= 5)
                                        {
                                            Logger.Warn($"Resend block data (attempt {retryCount}/{5})");
                                            // The delay observes the request's cancellation token,
                                            // so cancelling stops the retries with an exception.
                                            await Task.Delay(100, cts);
                                        }
                                    }
                                } while (!success && retryCount <= 5);

                                if (!success)
                                {
                                    throw new Exception("Failed to write block data after multiple attempts");
                                }
                                break;
                            }
                        case "ReadBlock":
                            {
                                var block = FindMemoryBlock(request);
                                ExecutePlcOperation(() =>
                                {
                                    Plc.ReadBlock(block);
                                    // Bytes are returned as ints, the same form WriteBlock accepts
                                    // in its Data field.
                                    response.Set("Data", block.Data.Select(x => (int)x).ToArray());
                                });
                                break;
                            }
                        case "ReadBlockInt16":
                            {
                                var block = FindMemoryBlock(request);
                                ExecutePlcOperation(() =>
                                {
                                    Plc.ReadBlock(block);
                                    // Only the 16-bit value at byte offset 0 of the freshly read
                                    // block is returned.
                                    response.Set("Data", block.GetInt16(0));
                                });
                                break;
                            }
                        case "ReadBlockUserString":
                            {
                                var block = FindMemoryBlock(request);
                                ExecutePlcOperation(() =>
                                {
                                    Plc.ReadBlock(block);
                                    // The block is read first so UserString reflects the current
                                    // PLC contents.
                                    response.Set("Data", block.UserString);
                                });
                                break;
                            }

                        default:
                            // Reached only after the connection step, so an unknown type on a
                            // disconnected driver may report a connection error instead.
                            throw new Exception($"Unknown request type {request.Type}");
                    }
                }
                catch (Exception err)
                {
                    Logger.Error(err.Message);
                    Logger.Trace(err.StackTrace);
                    // Every error is returned in the status as ERROR followed by the message; the
                    // handler never throws to the server.
                    response.SetStatus($"ERROR: {err.Message}");
                }
                return response;
            });
            Server.Start();

            // Set at the end, so a Start that throws leaves the status and start time unchanged.
            this._startTime = DateTime.Now;
            Status = ServerStatusEnum.Running;
            Logger.Log($"{Name} started");
        }

        /// <summary>
        /// Stop the PLC server
        /// </summary>
        public override void Stop()
        {
            try
            {
                // The inner try makes sure a driver failure on disconnect does not stop the
                // publisher and server from being disposed.
                try
                {
                    Plc?.Stop();
                    Plc?.Disconnect();
                }
                catch (Exception err)
                {
                    Logger.Error(err.Message);
                }
                Publisher?.Dispose();
                Server?.Dispose();
                Logger.Log($"{Name} stopped");
                // Status only moves to Stopped once the server has reached at least Initialized in
                // the enum's order, so an uninitialized server keeps its status.
                if (Status >= ServerStatusEnum.Initialized)
                    Status = ServerStatusEnum.Stopped;
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                Logger.Trace(e.StackTrace);
            }
        }

        /// <summary>
        /// Read server settings from Json node
        /// </summary>
        /// <param name="node">The Json source node</param>
        public override void Read(Json node)
        {
            base.Read(node);

            // Missing settings fall back to a rate of 10 and auto-reconnect off.
            this.BlockReadRate = node["BlockReadRate"].GetDouble(10);
            this.AutoReconnect = node["AutoReconnect"].GetBool(false);
            // A missing Type parses as None, which makes Init throw; a name not in the enum makes
            // Enum.Parse throw.
            this.Type = (PlcTypeEnum)Enum.Parse(typeof(PlcTypeEnum), node["Type"].GetString(PlcTypeEnum.None.ToString()));
            // Re-initialize the server with the new plc type
            Stop();
            // Plc is cleared first, so a failing Init leaves no driver at all rather than the
            // previous one.
            Plc = null;
            Init();
            // The driver's own settings are bound to the Plc child node and then applied through
            // Invalidate.
            Plc.Setting.Serializer = new Settings.JsonSerializer(node["Plc"]);
            Plc?.Invalidate();
        }

        /// <summary>
        /// Write server setting to Json node
        /// </summary>
        /// <param name="node"></param>
        public override void Write(Json node)
        {
            base.Write(node);

            // Stores the same three keys that Read loads, with Type written as the enum name.
            node["Type"] = Type.ToString();
            node["BlockReadRate"] = BlockReadRate;
            node["AutoReconnect"] = AutoReconnect;
            if (Plc != null)
            {
                // Driver settings are saved only when a driver exists, so Read can later find them
                // under Plc.
                node["Plc"] = Plc.Setting.ToJson();
            }
        }

        /// <summary>
        /// Recreated on each Start and disposed by Stop and Dispose.
        /// </summary>
        public Publisher_<Json> Publisher { get; set; } = null;

        #region IDispose

        /// <summary>
        /// Disposes the PLC server
        /// </summary>
        /// <param name="disposing">Indicates whether this method is called from Dispose (true) or the finalizer (false).</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The publisher is stopped before it is disposed, and only on an explicit Dispose,
                // not from the finalizer.
                Publisher?.Stop();
                Publisher?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion IDispose
    }
}
