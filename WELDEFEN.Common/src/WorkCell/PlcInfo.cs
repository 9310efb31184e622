/*
 * Wraps a selectable PLC driver as a work-cell hardware component. Init builds the concrete driver
 * named by Type, and Start connects it and opens two channels around it. A publisher polls the PLC
 * at BlockReadRate and emits a Json with the digital input and output words and, when
 * MonitorBlocks is set, each named memory block. A request server sets, pulses or toggles output
 * bits, writes the whole output word, and reads or writes memory blocks, replying with OK or an
 * ERROR status. Read reloads settings and rebuilds the driver after stopping the channels, and
 * Write saves the same keys back.
 */
using LotusAPI;
using LotusAPI.HW;
using static LotusAPI.HW.IPLC;
using LotusAPI.HW.PLC;
using LotusAPI.OS;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Fanuc;
using LotusAPI.Settings;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    /// <summary>
    /// Keeps the driver, its publisher and its request server together; the single Plc instance is
    /// shared by the polling callback, the request handler and the delayed tasks started for
    /// pulses.
    /// </summary>
    public class PlcInfo : HwInfoBase
    {
        /// <summary>
        /// Selects which driver Init constructs; changing it takes effect only when Init runs
        /// again, which Read does after loading it.
        /// </summary>
        [Category("General")]
        public PlcTypeEnum Type { get; set; }
        /// <summary>
        /// The live driver; null until Init runs, and briefly null inside Read before Init replaces
        /// it.
        /// </summary>
        [Category("Setting")]
        [Editor(typeof(PlcObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public PLCBase? Plc { get; set; }
        /// <summary>
        /// When true, each publish cycle also reads every memory block except INPUT and OUTPUT,
        /// adding one block read per cycle for each block.
        /// </summary>
        [Category("Setting")]
        public bool MonitorBlocks { get; set; }
        /// <summary>
        /// Passed to the publisher as its rate argument; Read falls back to 10 when the key is
        /// absent.
        /// </summary>
        [Category("Setting")]
        public double BlockReadRate { get; set; } = 10;
        /// <summary>
        /// Recreated on every Start and disposed by Stop.
        /// </summary>
        public Publisher_<Json>? PlcPublisher { get; set; }
        public Server? PlcServer { get; set; }
        /// <summary>
        /// Stop runs first so the old driver is disconnected and both channels are disposed before
        /// Plc is replaced; PlcTypeEnum.None and any other unlisted value reach the default branch
        /// and throw.
        /// </summary>
        public override void Init()
        {
            Stop();
            switch(Type)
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
                default:
                    throw new Exception($"Plc type not supported {Type}");
            }
        }   

        /// <summary>
        /// Connection errors here are only logged, so the publisher and server still start; while
        /// offline the publisher returns empty Json and the server tries to connect again on each
        /// request.
        /// </summary>
        public override void Start()
        {
            try
            {
                // The driver is invalidated before connecting, and the output word is read once
                // right after the connection is made.
                Plc?.Invalidate();
                Plc?.Connect();
                Plc?.ReadDO();          
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            // The previous publisher is disposed first so a repeated Start does not leave two of
            // them polling the same topic.
            PlcPublisher?.Dispose();
            // Channel names derive from Name, e.g. Name "Cell1" gives "Cell1.Data" and the path
            // "/Cell1/data".
            PlcPublisher = new Publisher_<Json>($"{Name}.Data", $"/{Name}/data", BlockReadRate, 10, 1);
            PlcPublisher.SetPublishAction(() =>
            {
                // Returning empty Json instead of throwing keeps the publish loop running while
                // the PLC is disconnected.
                if (Plc == null || !Plc.IsConnected)
                    return new Json();
                try
                {
                    var response = new Json();
                    var tt = new TicToc();
                    if (ShowDebug)
                        Logger.Debug($"Reading {Name}.Data...");
                    if (MonitorBlocks)
                    {
                        // Each block is serialised from its public instance properties, then its
                        // Data entry is replaced by an int array so the bytes appear as numbers.
                        Plc.MemoryBlocks.ForEach(x =>
                        {
                            // Blocks named INPUT or OUTPUT are skipped because those keys are
                            // filled below from the digital input and output words.
                            if (x.Name == "INPUT") return;
                            if (x.Name == "OUTPUT") return;
                            Plc.ReadBlock(x);
                            response[x.Name] = JsonUtils.ToJson(x, BindingFlags.Instance | BindingFlags.Public);
                            response[x.Name]["Data"] = x.Data.Select(v => (int)v).ToArray();
                        });
                    }
                    var di = Plc.ReadDI();
                    // The words are stored as long integers; for example inputs 0 and 3 on give 9.
                    response["INPUT"] = (long)di;
                    var dob = Plc.ReadDO();
                    response["OUTPUT"] = (long)dob;
                    if (ShowDebug)
                        Logger.Debug($"{Name}.Data={response.ToString(0)}, latency ={tt}");
                    return response;
                }
                catch (Exception ex)
                {
                    // Any read failure is logged and this cycle publishes empty Json, so one bad
                    // read does not stop the publisher.
                    Logger.Error(ex.Message);
                }
                return new Json();
            });
            PlcPublisher?.Start();
            // Same replace-on-restart rule as the publisher; the request path is "/{Name}/server".
            PlcServer?.Dispose();
            PlcServer = new Server(Name, $"/{Name}/server", 1, 65536);
            PlcServer.SetOnDataReceived(request =>
            {
                // The response starts as OK; the outer catch overwrites its status with "ERROR:
                // message" for every exception thrown below.
                var response = new JsonResponse(request.Type, "OK");
                try
                {
                    // GetPinMap is answered before the connection check, so clients can fetch the
                    // pin layout while the PLC is offline.
                    if (request.Type == "GetPinMap")
                    {
                        response.Set("PinMap", Plc.PinMap);
                        return response;
                    }
                    if (Plc == null)
                        throw new Exception("Plc is NULL!!!");
                    // Each request makes at most one connection attempt; when it succeeds, the
                    // driver is invalidated and the outputs are reread before the command runs.
                    if (!Plc.IsConnected)
                    {
                        if (Plc.Connect())
                        {
                            Plc.Invalidate();
                            Plc.ReadDO();
                        }
                        else
                            throw new Exception("Plc is not connected!!!");
                    }
                    switch (request.Type)
                    {
                        case "ClearDO":
                            Plc.ClearDO();
                            break;
                        case "SetDOBit":
                            {
                                // Pins are looked up by Index first and by Name only when no Index
                                // key is present; only pins with the OUTPUT function match, and
                                // the first match wins.
                                PinInfo? pin = null;
                                if (request.Contains("Index"))
                                {
                                    var index = request.GetInt("Index", -1);
                                    if (index < 0) throw new Exception($"Invalid DO index ({index})");
                                    pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == PinFunc.OUTPUT && x.Index == index);
                                    if (pin == null) throw new Exception($"Ouput Pin[{index}] not found!");
                                }
                                else if (request.Contains("Name"))
                                {
                                    var name = request.GetString("Name", "");
                                    if (name == "") throw new Exception($"Invalid DO name");
                                    pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == PinFunc.OUTPUT && x.Name == name);
                                    if (pin == null) throw new Exception($"Ouput Pin[{name}] not found!");
                                }
                                var value = request.GetBool("Value", false);
                                try
                                {
                                    Plc.WriteDOBit(pin, value);
                                }
                                catch (Exception ex)
                                {
                                    // A failed write disconnects the driver so the next request
                                    // goes through the reconnect step above; the rethrown
                                    // exception becomes the ERROR status.
                                    Plc.Disconnect();
                                    throw ex;
                                }
                            }
                            break;
                        case "PulseDOBit":
                            {
                                PinInfo? pin = null;
                                if (request.Contains("Index"))
                                {
                                    var index = request.GetInt("Index", -1);
                                    if (index < 0) throw new Exception($"Invalid DO index ({index})");
                                    pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == PinFunc.OUTPUT && x.Index == index);
                                    if (pin == null) throw new Exception($"Ouput Pin[{index}] not found!");
                                }
                                else if (request.Contains("Name"))
                                {
                                    var name = request.GetString("Name", "");
                                    if (name == "") throw new Exception($"Invalid DO name");
                                    pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == PinFunc.OUTPUT && x.Name == name);
                                    if (pin == null) throw new Exception($"Ouput Pin[{name}] not found!");
                                }
                                // PulseWidth is in milliseconds and defaults to 0, which clears
                                // the bit as soon as the delayed task runs.
                                var pulse_width_ms = request.GetInt("PulseWidth", 0);
                                try
                                {
                                    Plc.WriteDOBit(pin, true);
                                    // The falling edge runs on a pool task after the delay, so the
                                    // response is sent once the bit is raised, without waiting for
                                    // the pulse to end.
                                    Task.Run(async () =>
                                    {
                                        await Task.Delay(pulse_width_ms);
                                        Plc.WriteDOBit(pin, false);
                                    });
                                }
                                catch (Exception ex)
                                {
                                    Plc.Disconnect();
                                    throw ex;
                                }
                            }
                            break;
                        case "SetDO":
                            {
                                // The integer becomes the whole output word; for example 5, binary
                                // 101, turns on outputs 0 and 2.
                                var value = (uint)request.GetInt("Value", 0);
                                try
                                {
                                    Plc.WriteDO(value);
                                }
                                catch (Exception ex)
                                {
                                    Plc.Disconnect();
                                    throw ex;
                                }
                            }
                            break;
                        case "ToggleDOBit":
                            {
                                PinInfo? pin = null;
                                if (request.Contains("Index"))
                                {
                                    var index = request.GetInt("Index", -1);
                                    if (index < 0) throw new Exception($"Invalid DO index ({index})");
                                    pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == PinFunc.OUTPUT && x.Index == index);
                                    if (pin == null) throw new Exception($"Ouput Pin[{index}] not found!");
                                }
                                else if (request.Contains("Name"))
                                {
                                    var name = request.GetString("Name", "");
                                    if (name == "") throw new Exception($"Invalid DO name");
                                    pin = Plc.PinMap.Pins.FirstOrDefault(x => x.Function == PinFunc.OUTPUT && x.Name == name);
                                    if (pin == null) throw new Exception($"Ouput Pin[{name}] not found!");
                                }
                                // The new state is the inverse of the cached DObits entry at the
                                // pin's index, and it is returned as Value so the client learns
                                // the result.
                                var value = !Plc.DObits[pin.Index];
                                try
                                {
                                    Plc.WriteDOBit(pin, value);
                                    response.Set("Value", value);
                                }
                                catch (Exception ex)
                                {
                                    Plc.Disconnect();
                                    throw ex;
                                }
                            }
                            break;
                        case "WriteBlock":
                            {
                                // Blocks are matched by exact name; a missing Name key becomes ""
                                // and matches only a block with that name.
                                var block_name = request.GetString("Name", "");
                                var block = Plc.MemoryBlocks.FirstOrDefault(x => x.Name == block_name);
                                if (block == null) throw new Exception($"Block {block_name} not found!");
                                // Each int is cast to a byte, keeping its low eight bits; for
                                // example 300 becomes 44.
                                var data = request.Get<int[]>("Data").Select(x => (byte)x).ToArray();
                                int resend_count = 0;
                                bool block_data_match = false;
                                // Write-and-verify loop: it writes, reads the block back and
                                // compares, resending on a mismatch.
                                while (true)
                                {
                                    // The data is set again before every attempt because the
                                    // read-back below overwrites block.Data with the PLC contents.
                                    block.SetData(data, 0);
                                    try
                                    {
                                        Plc.WriteBlock(block);
                                    }
                                    catch (Exception ex)
                                    {
                                        Plc.Disconnect();
                                        throw ex;
                                    }
                                    Plc.ReadBlock(block);
                                    bool match = true;
                                    // The check covers block.Data.Length entries, so the request's
                                    // Data must have at least that many.
                                    for(int i = 0; i < block.Data.Length; ++i)
                                        if(block.Data[i] != data[i])
                                        {
                                            match = false;
                                            break;
                                        }
                                    if (match)
                                    {
                                        block_data_match = match;
                                        break;
                                    }
                                    else
                                    {
                                        resend_count++;
                                        // There are at most six writes, the first plus five
                                        // resends; for example the sixth mismatch makes
                                        // resend_count 6 and ends the loop.
                                        if (resend_count > 5) break;
                                        else
                                            Logger.Warn($"Resend block data ({resend_count})");
                                    }
                                }
                                // A verify failure becomes an ERROR status but leaves the
                                // connection open; only exceptions from the write disconnect the
                                // driver.
                                if(!block_data_match)
                                    throw new Exception("Failed to write block data");
                            }
                            break;
                        case "ReadBlock":                        
                            {
                                var block_name = request.GetString("Name", "");
                                var block = Plc.MemoryBlocks.FirstOrDefault(x => x.Name == block_name);
                                if (block == null) throw new Exception($"Block {block_name} not found!");
                                try
                                {
                                    Plc.ReadBlock(block);
                                    // The bytes are returned as ints so they serialise as plain
                                    // numbers.
                                    response.Set("Data", block.Data.Select(x => (int)x).ToArray());
                                }
                                catch (Exception ex)
                                {
                                    Plc.Disconnect();
                                    throw ex;
                                }
                            }
                            break;
                        case "ReadBlockInt16":
                            {
                                var block_name = request.GetString("Name", "");
                                var block = Plc.MemoryBlocks.FirstOrDefault(x => x.Name == block_name);
                                if (block == null) throw new Exception($"Block {block_name} not found!");
                                try
                                {
                                    Plc.ReadBlock(block);
                                    // Returns the 16-bit value read at byte offset 0 of the block.
                                    response.Set("Data", block.GetInt16(0));
                                }
                                catch (Exception ex)
                                {
                                    Plc.Disconnect();
                                    throw ex;
                                }
                            }
                            break;
                        case "ReadBlockUserString":
                            {
                                var block_name = request.GetString("Name", "");
                                var block = Plc.MemoryBlocks.FirstOrDefault(x => x.Name == block_name);
                                if (block == null) throw new Exception($"Block {block_name} not found!");
                                try
                                {
                                    Plc.ReadBlock(block);
                                    // Returns the block's UserString view of the data just read.
                                    response.Set("Data", block.UserString);
                                }
                                catch (Exception ex)
                                {
                                    Plc.Disconnect();
                                    throw ex;
                                }
                            }
                            break;
                        default:
                            // An unrecognised type is reported as an ERROR status instead of being
                            // ignored.
                            throw new Exception($"Unknown request type {request.Type}");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    // The stack trace goes to trace level only; the client receives just the
                    // message.
                    Logger.Trace(ex.StackTrace);
                    response.SetStatus($"ERROR: {ex.Message}");
                }
                return response;
            });
            PlcServer.Start();
            Logger.Log($"{Name} started");
        }

        /// <summary>
        /// Driver errors are caught in their own try, so a failing Stop or Disconnect still lets
        /// the publisher and server be disposed; the fields are not cleared, and Start recreates
        /// them.
        /// </summary>
        public override void Stop()
        {
            try
            {
                try
                {
                    Plc?.Stop();
                    Plc?.Disconnect();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
                PlcPublisher?.Dispose();
                PlcServer?.Dispose();
                Logger.Log(Name + " stopped");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
        }
        /// <summary>
        /// The base fields are read first, then the rate and type; a node without Type parses to
        /// None, which Init rejects with an exception.
        /// </summary>
        public override void Read(Json node)
        {
            base.Read(node);
            BlockReadRate = node["BlockReadRate"].GetDouble(10.0);
            Type = (PlcTypeEnum)Enum.Parse(typeof(PlcTypeEnum), node["Type"].GetString(PlcTypeEnum.None.ToString()));
            // The running driver and channels are stopped before Plc is cleared and rebuilt, so no
            // publish callback or request keeps using the old instance.
            Stop();
            Plc = null;
            Init();
            // The new driver's settings are bound to the "Plc" subnode, the same key Write fills,
            // and Invalidate then applies them.
            Plc!.Setting.Serializer = new JsonSerializer(node["Plc"]);
            Plc?.Invalidate();
        }
        /// <summary>
        /// Writes the keys Read expects; the Plc subnode is omitted when no driver exists, and Read
        /// then binds the new driver to an empty node.
        /// </summary>
        public override void Write(Json node)
        {
            base.Write(node);
            node["Type"] = Type.ToString();
            node["BlockReadRate"] = BlockReadRate;
            if(Plc != null)
                node["Plc"] = Plc.Setting.ToJson();
        }
    }
}
