/*
 * Wraps one LotusAPI PLC driver so the rest of the program can reach its I/O by name. Init picks a
 * driver for the PLC type and binds its settings to a JSON file. Connect or Reconnect then opens
 * the link, starts the driver, looks for hardware-error entries and starts a background heartbeat
 * thread; Disconnect stops that thread before closing the link. The heartbeat flips a "PCRUN"
 * output bit, or the top bit of a "PCRUN" memory block, while EnablePCRUN is true. Name-based
 * accessors look up pins and blocks by string or enum name, and _locker keeps block transfers, DO
 * writes and each heartbeat step from interleaving.
 */
using LotusAPI;
using LotusAPI.HW;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WELDEFEN.Common
{
    public class PLCManager
    {
        /// <summary>
        /// Set by Init; when Init gets an unsupported type the exception is logged and Plc keeps
        /// its previous value, which is null on a fresh instance.
        /// </summary>
        public IPLC Plc { get; set; } = null;

        /// <summary>
        /// Checked on every heartbeat tick. The heartbeat thread sets it false itself when the PLC
        /// is null or disconnected, or when the PCRUN pin or block is missing, so it must be set
        /// true again afterwards. Every assignment is logged, even when the value does not change.
        /// </summary>
        public bool EnablePCRUN
        {
            get => _enablePCRUN;
            set
            {
                _enablePCRUN = value;
                if (_enablePCRUN)
                    Logger.Log("PCRUN is enabled!");
                else
                    Logger.Warn("PCRUN is disabled!");
            }
        }

        /// <summary>
        /// Same test as IsConnected; it gives false instead of throwing when Plc is null.
        /// </summary>
        public bool PlcConnected => Plc != null && Plc.IsConnected;

        public void AssertPlc()
        {
            if (Plc is null) throw new Exception("Plc is NULL");
        }

        public bool IsConnected => Plc != null && Plc.IsConnected;

        /// <summary>
        /// Checks for null first, so the Plc.Name used in the message cannot throw.
        /// </summary>
        public void AssertPlcConnected()
        {
            AssertPlc();
            if (!Plc.IsConnected) throw new Exception($"[{Plc.Name}] Plc is not connected!");
        }

        string _settingFile;

        /// <summary>
        /// Refreshed by UpdateHwErr only after a connect that brings the link up; both stay false
        /// until then.
        /// </summary>
        internal bool HasHwErrBit = false;
        internal bool HasHwErrBlock = false;

        public delegate void PCRUNChangedEventHandler(object sender, bool value);

        public event PCRUNChangedEventHandler PCRUNChangedEvent = null;

        /// <summary>
        /// Run flag of the heartbeat loop. StartPCRUNThread sets it, Disconnect and Reconnect clear
        /// it to stop the loop, and the loop clears it again on exit.
        /// </summary>
        ThreadSafeFlag _pcrun = new ThreadSafeFlag(false);
        /// <summary>
        /// At most one live heartbeat thread exists, because StartPCRUNThread returns while this
        /// one is alive.
        /// </summary>
        Thread _pcrunThread = null;
        /// <summary>
        /// Milliseconds slept before each heartbeat tick, read afresh every iteration. With 500 the
        /// signal changes state about every 500 ms plus I/O time, so a full on-off cycle takes
        /// about a second.
        /// </summary>
        public int PCRUNToggleInterval { get; set; } = 500;
        /// <summary>
        /// Shared by the heartbeat and the block and DO accessors, so a heartbeat read-modify-write
        /// never interleaves with another transfer.
        /// </summary>
        private readonly object _locker = new object();
        private bool _enablePCRUN = false;

        /// <summary>
        /// Chooses the heartbeat branch; read on every tick, so a change takes effect on the next
        /// toggle.
        /// </summary>
        public PCRUNMethod PCRUNMethod { get; set; } = PCRUNMethod.OutputBit;

        /// <summary>
        /// Errors from Init are logged, not thrown, so a constructed instance may still have a null
        /// Plc.
        /// </summary>
        public PLCManager(PlcTypeEnum type, string setting_file)
        {
            Init(type, setting_file);
        }

        /// <summary>
        /// Leaves Plc null; Init must be called or Plc assigned before Connect, or the asserts
        /// throw and the error is logged.
        /// </summary>
        public PLCManager()
        {

        }

        /// <summary>
        /// Only creates and configures the driver; no connection is opened here. Any exception,
        /// including an unsupported type, is logged with its stack trace instead of being rethrown.
        /// </summary>
        public void Init(PlcTypeEnum type, string setting_file)
        {
            try
            {
                _settingFile = setting_file;
                switch (type)
                {
                    case PlcTypeEnum.Melsec:
                        Plc = new LotusAPI.HW.PLC.PlcMelsec("Melsec");
                        break;
                    case PlcTypeEnum.Siemens:
                        Plc = new LotusAPI.HW.PLC.PlcSiemens("Siemens S7");
                        break;
                    case PlcTypeEnum.Ls:
                        Plc = new LotusAPI.HW.PLC.PlcLS("LsPLC");
                        break;
                    case PlcTypeEnum.Fuji:
                        Plc = new LotusAPI.HW.PlcFuji("Fuji");
                        break;
                    case PlcTypeEnum.Opc:
                        Plc = new LotusAPI.HW.PlcOPC("PlcOPC");
                        break;
                    case PlcTypeEnum.AB:
                        Plc = new LotusAPI.HW.PlcAB("ABPLC");
                        break;
                    default:
                        throw new Exception($"PLC type is not supported({type})");
                }

                Logger.Log("Initializing PLC...");
                // Points the driver's settings at setting_file before Invalidate, which Connect
                // and Reconnect also call after each connect.
                Plc.Setting.Serializer = new LotusAPI.Settings.JsonSerializer(setting_file);
                Plc.Invalidate();

            }
            catch (System.Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
        }

        public void Terminate()
        {
            Disconnect();
        }

        /// <summary>
        /// Requires a non-null Plc. Uses exact, case-sensitive name matches: "HW_ERR" among all
        /// pins regardless of function, and "HW_ERRCODE" among memory blocks.
        /// </summary>
        internal void UpdateHwErr()
        {
            HasHwErrBit = Plc.PinMap.Pins.Any(x => x.Name == "HW_ERR");
            HasHwErrBlock = Plc.MemoryBlocks.Any(x => x.Name == "HW_ERRCODE");
            Logger.Log($"[{Plc.Name}] HW_ERR bit: {HasHwErrBit}, HW_ERR block: {HasHwErrBlock}");
        }

        public void Reconnect()
        {
            try
            {
                AssertPlc();
                // Always drops and reopens the link even if it is already connected. The heartbeat
                // thread is stopped first, as in Disconnect, so it never finds the link down.
                _pcrun.Set(false);
                _pcrunThread?.Join();
                Plc?.Disconnect();
                Plc?.Connect();
                Plc.Invalidate();

                // The driver is started and the HW_ERR entries detected only when the link
                // actually came up.
                if (Plc.IsConnected)
                {
                    Plc.Start();
                    UpdateHwErr();
                }

                // Runs even when the connect failed; if EnablePCRUN is true, the first tick then
                // finds the link down and turns EnablePCRUN off. The thread was joined above, so a
                // new one is created here.
                StartPCRUNThread();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        public void Connect()
        {
            try
            {
                AssertPlc();
                // An already connected link returns here, so Start, UpdateHwErr and the heartbeat
                // start are not repeated.
                if (Plc.IsConnected is true) return;
                Plc?.Disconnect();
                Plc?.Connect();
                Plc.Invalidate();

                if (Plc.IsConnected)
                {
                    Plc.Start();
                    UpdateHwErr();
                }

                StartPCRUNThread();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Returns early when Plc is null or already disconnected.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (Plc == null) return;
                if (!Plc.IsConnected) return;
                Logger.Log($"[{Plc.Name}] Disconnecting...");
                // The flag is cleared and the heartbeat thread joined before disconnecting, so the
                // loop stops within one interval and never finds the link closed under it.
                _pcrun.Set(false);
                _pcrunThread?.Join();
                Plc.Disconnect();
                Logger.Log($"[{Plc.Name}] Disconnected");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);

            }
        }

        /// <summary>
        /// While the heartbeat thread runs, its closure keeps this instance reachable, so the
        /// finalizer can only run after that thread has ended.
        /// </summary>
        ~PLCManager()
        {
            Terminate();
        }

        private void StartPCRUNThread()
        {
            // A second call while the thread is alive changes nothing, not even the run flag.
            if (_pcrunThread != null && _pcrunThread.IsAlive) return;
            // Set before the thread starts, so the loop's first check sees true.
            _pcrun.Set(true);

            Logger.Debug("Starting PCRUN thread...");
            _pcrunThread = new Thread(() =>
            {
                Logger.Debug("PCRUN thread started.");

                while ((bool)_pcrun)
                {
                    // Sleeps before each tick, so the first toggle comes one interval after start.
                    // After the flag is cleared the loop exits once the current sleep and tick
                    // finish.
                    Thread.Sleep(PCRUNToggleInterval);

                    try
                    {
                        // While disabled the thread keeps idling instead of exiting, so setting
                        // EnablePCRUN to true resumes toggling without a restart.
                        if (!EnablePCRUN)
                            continue;

                        if (Plc == null)
                        {
                            Logger.Error("Plc is NULL!");
                            EnablePCRUN = false;
                            continue;
                        }

                        if (!Plc.IsConnected)
                        {
                            Logger.Error($"Plc is not connected!");
                            EnablePCRUN = false;
                            continue;
                        }

                        bool toggle_value = true;



                        if (PCRUNMethod == PCRUNMethod.OutputBit)
                        {
                            // The pin is looked up on every tick, so a pin map loaded later is
                            // picked up without restarting the thread.
                            var pcrun_pin = Plc.PinMap[PinFunc.OUTPUT, "PCRUN"];
                            if (pcrun_pin == null)
                            {
                                Logger.Error($"Failed to find PCRUN DO bit");
                                EnablePCRUN = false;
                                continue;
                            }

                            lock (_locker)
                            {
                                // Inverts the driver's DObits value for the pin and writes it
                                // back, e.g. false becomes true. Handlers run on this thread with
                                // _locker held; the lock is reentrant, so they may call this
                                // class's locked methods, but other threads wait until they
                                // return.
                                toggle_value = !Plc.DObits[pcrun_pin.Index];
                                Plc.WriteDOBit(pcrun_pin.Index, toggle_value);
                                this.PCRUNChangedEvent?.Invoke(this, toggle_value);
                            }
                        }
                        else if (PCRUNMethod == PCRUNMethod.MemoryBlock)
                        {
                            var pcrun_block = Plc.MemoryBlocks.Find(x => x.Name == "PCRUN");
                            if (pcrun_block == null)
                            {
                                Logger.Error($"Failed to find PCRUN block");
                                EnablePCRUN = false;
                                continue;
                            }

                            lock (_locker)
                            {
                                Plc.ReadBlock(pcrun_block);
                                // Tests bit 15 of the word at offset 0. If it is clear the toggle
                                // is true and 0x8000 is written; if it is set, 0 is written. Other
                                // bits are not kept: reading 0x8001 gives false and writes 0x0000.
                                toggle_value = ((pcrun_block.GetUInt16(0) & 0x8000) == 0) ? true : false;
                                pcrun_block.SetData(BitConverter.GetBytes((ushort)(toggle_value ? 0x8000 : 0)), 0);
                                Plc.WriteBlock(pcrun_block);

                                this.PCRUNChangedEvent?.Invoke(this, toggle_value);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged and the loop continues on the next interval;
                        // EnablePCRUN is left as it is.
                        Logger.Error(ex.Message);
                    }
                }
                _pcrun.Set(false);
                Logger.Debug("PCRUN thread terminated.");
            });

            // A background thread, so it does not keep the process alive on exit.
            _pcrunThread.IsBackground = true;
            _pcrunThread.Start();
        }

        /// <summary>
        /// Search for the memory block by the plc memory address map's block name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public LotusAPI.HW.IPLC.MemoryBlock GetMemoryBlock(string name)
        {
            AssertPlc();
            // Exact, case-sensitive match on Name, taking the first match. A miss throws instead
            // of returning null.
            var block = Plc.MemoryBlocks.Find(x => x.Name == name.ToString());
            if (block == null) throw new Exception($"Failed to find memory block with Name='{name}'");

            return block;
        }

        /// <summary>
        /// An enum member is looked up by its name, so a member named PCRUN finds the block
        /// "PCRUN".
        /// </summary>
        public LotusAPI.HW.IPLC.MemoryBlock GetMemoryBlock(Enum block_enum) => GetMemoryBlock(block_enum.ToString());

        /// <summary>
        /// Search for the pin information by the plc pin address map's pin name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public PinInfo GetDOPin(string name)
        {
            AssertPlc();
            // The pin map indexer returns null for an unknown output name, which is turned into an
            // exception here.
            var pin = Plc.PinMap[PinFunc.OUTPUT, name];
            if (pin == null) throw new Exception($"Failed to find DO pin with Name='{name}'");

            return pin;
        }

        public PinInfo GetDOPin(Enum pin_enum) => GetDOPin(pin_enum.ToString());

        /// <summary>
        /// Search for the pin information by the plc pin address map's pin name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public PinInfo GetDIPin(string name)
        {
            AssertPlc();
            var pin = Plc.PinMap[PinFunc.INPUT, name];
            if (pin == null) throw new Exception($"Failed to find DI pin with Name='{name}'");

            return pin;
        }

        public PinInfo GetDIPin(Enum pin_enum) => GetDIPin(pin_enum.ToString());

        /// <summary>
        /// Gets the output bit value
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool GetDOBit(string name)
        {
            var pin = GetDOPin(name);
            // Reads the driver's DObits value for the pin without taking _locker or checking the
            // connection. Throws if Plc is null or the pin is unknown.
            return Plc.DObits[pin.Index];
        }

        public bool GetDOBit(Enum pin_enum) => GetDOBit(pin_enum.ToString());

        /// <summary>
        /// Writes the output bit value
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void WriteDOBit(string name, bool value)
        {
            lock (_locker)
            {
                try
                {
                    // The PCRUN bit is owned by the heartbeat, so writes to it by name return
                    // without writing or logging anything.
                    if (name == "PCRUN")
                        return;

                    // A failed connection or pin lookup is logged, not thrown, because it is
                    // raised inside this try.
                    AssertPlcConnected();
                    var pin = GetDOPin(name);
                    Plc.WriteDOBit(pin.Index, value);
                    Logger.Log($"PLC[{Plc.Name}].DO.{name} = {value}");
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// First resolves every name to a pin index, skipping PCRUN and logging unknown names, then
        /// sends all found bits in one batched call. A null collection does nothing; an empty one
        /// sends an empty batch.
        /// </summary>
        public void WriteDOBits(ICollection<(string name, bool value)> bits)
        {
            if (bits == null)
                return;

            lock (_locker)
            {
                try
                {
                    AssertPlcConnected();
                    List<(int index, bool value)> index_and_value_list = new List<(int index, bool value)>();
                    foreach (var bit in bits)
                    {
                        if (bit.name == "PCRUN")
                            continue;
                        var pin = Plc.PinMap[PinFunc.OUTPUT, bit.name];
                        if (pin == null)
                        {
                            Logger.Error($"Failed to find DO pin with Name='{bit.name}'");
                            continue;
                        }
                        index_and_value_list.Add((pin.Index, bit.value));
                    }

                    (Plc as LotusAPI.HW.PLCBase)?.WriteDOBits(index_and_value_list);
                    foreach (var bit in bits)
                    {
                        if (bit.name == "PCRUN")
                            continue;
                        Logger.Log($"PLC[{Plc.Name}].DO.{bit.name} = {bit.value}");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }

            }
        }

        /// <summary>
        /// Pulses the DO bit in ON.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pulse_width_ms">Pulse width in ms</param>
        public void PulseDOBit(string name, int pulse_width_ms = 200)
        {
            // Writes true synchronously, then writes false from a thread-pool task after
            // pulse_width_ms, and returns at once. Overlapping pulses share the pin: pulses at 0
            // and 150 ms with width 200 end together at about 200 ms, cutting the second one to
            // about 50 ms.
            WriteDOBit(name, true);

            Task.Run(async () =>
            {
                await Task.Delay(pulse_width_ms);
                WriteDOBit(name, false);
            });
        }

        public void PulseDOBit(Enum name, int pulse_width_ms = 200)
        {
            // Same as the string overload, routed through WriteDOBit(Enum), so an enum member
            // named PCRUN is ignored in the same way.
            WriteDOBit(name, true);

            Task.Run(async () =>
            {
                await Task.Delay(pulse_width_ms);
                WriteDOBit(name, false);
            });
        }

        /// <summary>
        /// Gets DI bit
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool GetDIBit(string name)
        {
            AssertPlc();
            var pin = GetDIPin(name);
            // Reads the driver's DIbits value for the pin without taking _locker.
            return Plc.DIbits[pin.Index];
        }

        public bool GetDIBit(Enum name) => GetDIBit(name.ToString());

        public void WriteDOBit(Enum pin_enum, bool value) => WriteDOBit(pin_enum.ToString(), value);

        public void WriteDOBits(ICollection<(Enum name, bool value)> bits)
        {
            if (bits == null)
                return;

            // Converts each enum to its member name and copies the pairs into a list for the
            // string overload.
            WriteDOBits(bits.Select(x => (x.name.ToString(), x.value)).ToList());
        }

        /// <summary>
        /// Toggles output bit
        /// </summary>
        /// <param name="pin_name"></param>
        public void ToggleDOBit(string pin_name)
        {
            // The read and the write are separate steps, with _locker held only during the write.
            // An unknown pin throws from GetDOBit here rather than being logged.
            WriteDOBit(pin_name, !GetDOBit(pin_name));
        }

        /// <summary>
        /// Toggles output bit
        /// </summary>
        /// <param name="pin_name"></param>
        public void ToggleDOBit(Enum pin_name)
        {
            WriteDOBit(pin_name, !GetDOBit(pin_name));
        }



        /// <summary>
        /// Clears all output bits
        /// </summary>
        public void ClearDO()
        {
            try
            {
                AssertPlcConnected();
                // Unlike the other writes, this call does not take _locker.
                Plc.ClearDO();
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Reads memory block
        /// </summary>
        /// <param name="block_name"></param>
        /// <returns></returns>
        public string ReadBlockAscii(string block_name)
        {
            // The lock covers only the transfer; the contents are taken from the shared block
            // object afterwards.
            AssertPlc();
            var block = GetMemoryBlock(block_name);
            lock (_locker)
            {
                Plc.ReadBlock(block);
            }

            return block.AsciiContents;
        }

        public string ReadBlockAscii(Enum block_name) => ReadBlockAscii(block_name.ToString());

        public string ReadBlockUserString(string block_name)
        {
            AssertPlc();
            var block = GetMemoryBlock(block_name);
            lock (_locker)
            {
                Plc.ReadBlock(block);
            }

            return block.UserString;
        }

        public string ReadBlockUserString(Enum block_name) => ReadBlockUserString(block_name.ToString());

        /// <summary>
        /// Reads the whole block, then decodes one value at block_start. Lookup and read failures
        /// propagate to the caller.
        /// </summary>
        public short ReadBlockInt16(string block_name, int block_start = 0)
        {
            AssertPlc();
            var block = GetMemoryBlock(block_name);
            lock (_locker)
            {
                Plc.ReadBlock(block);
            }

            return block.GetInt16(block_start);
        }

        public short ReadBlockInt16(Enum block_name, int block_start = 0) => ReadBlockInt16(block_name.ToString(), block_start);

        public ushort ReadBlockUInt16(string block_name, int block_start = 0)
        {
            AssertPlc();
            var block = GetMemoryBlock(block_name);
            lock (_locker)
            {
                Plc.ReadBlock(block);
            }

            return block.GetUInt16(block_start);
        }

        public ushort ReadBlockUInt16(Enum block_name, int block_start = 0) => ReadBlockUInt16(block_name.ToString(), block_start);

        public int ReadBlockInt32(string block_name, int block_start = 0)
        {
            AssertPlc();
            var block = GetMemoryBlock(block_name);
            lock (_locker)
            {
                Plc.ReadBlock(block);
            }


            return block.GetInt32(block_start);
        }

        public int ReadBlockInt32(Enum block_name, int block_start = 0) => ReadBlockInt32(block_name.ToString(), block_start);

        public uint ReadBlockUInt32(string block_name, int block_start = 0)
        {
            AssertPlc();
            var block = GetMemoryBlock(block_name);
            lock (_locker)
            {
                Plc.ReadBlock(block);
            }


            return block.GetUInt32(block_start);
        }

        public uint ReadBlockUInt32(Enum block_name, int block_start = 0) => ReadBlockUInt32(block_name.ToString(), block_start);

        public byte[] ReadBlock(string block_name)
        {
            AssertPlc();
            var block = GetMemoryBlock(block_name);
            lock (_locker)
            {
                Plc.ReadBlock(block);
            }


            // ToArray returns a new array, so the caller's copy does not change when the block is
            // read again.
            return block.Data.ToArray();
        }

        public byte[] ReadBlock(Enum block_name) => ReadBlock(block_name.ToString());

        /// <summary>
        /// SetData changes only the given range of the shared block buffer, and the whole block is
        /// then written. Bytes outside that range are sent with whatever the block object last
        /// held, not with freshly read values. Errors are logged, not thrown.
        /// </summary>
        public void WriteBlock(string block_name, byte[] data, int data_start = 0, int block_start = 0)
        {
            try
            {
                AssertPlc();
                var block = GetMemoryBlock(block_name);
                block.SetData(data, data_start, block_start);
                lock (_locker)
                {
                    Plc.WriteBlock(block);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        public void WriteBlock(Enum block_name, byte[] data, int data_start = 0, int block_start = 0) => WriteBlock(block_name.ToString(), data, data_start, block_start);

        public void WriteBlockAscii(string block_name, string data, int block_start = 0)
        {
            try
            {
                AssertPlc();
                var block = GetMemoryBlock(block_name);
                // As in WriteBlock, only this string's range is updated in the block before the
                // full block is written.
                block.SetAsciiString(data, block_start);
                lock (_locker)
                {
                    Plc.WriteBlock(block);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        public void WriteBlockAscii(Enum block_name, string data, int block_start = 0) => WriteBlockAscii(block_name.ToString(), data, block_start);

        public void WriteBlockInt16(string block_name, short data, int block_start = 0)
        {
            try
            {
                AssertPlc();
                var block = GetMemoryBlock(block_name);
                // Updates one value at block_start in the shared block, then writes the entire
                // block under the lock.
                block.SetInt16(data, block_start);
                lock (_locker)
                {
                    Plc.WriteBlock(block);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        public void WriteBlockInt16(Enum block_name, short data, int block_start = 0) => WriteBlockInt16(block_name.ToString(), data, block_start);

        public void WriteBlockUInt16(string block_name, ushort data, int block_start = 0)
        {
            try
            {
                AssertPlc();
                var block = GetMemoryBlock(block_name);
                // Updates one value at block_start in the shared block, then writes the entire
                // block under the lock.
                block.SetUInt16(data, block_start);
                lock (_locker)
                {
                    Plc.WriteBlock(block);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        public void WriteBlockUInt16(Enum block_name, ushort data, int block_start = 0) => WriteBlockUInt16(block_name.ToString(), data, block_start);
        public void WriteBlockInt32(string block_name, int data, int block_start = 0)
        {
            try
            {
                AssertPlc();
                var block = GetMemoryBlock(block_name);
                // Updates one value at block_start in the shared block, then writes the entire
                // block under the lock.
                block.SetInt32(data, block_start);
                lock (_locker)
                {
                    Plc.WriteBlock(block);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        public void WriteBlockInt32(Enum block_name, int data, int block_start = 0) => WriteBlockInt32(block_name.ToString(), data, block_start);

        public void WriteBlockUInt32(string block_name, uint data, int block_start = 0)
        {
            try
            {
                AssertPlc();
                var block = GetMemoryBlock(block_name);
                // Updates one value at block_start in the shared block, then writes the entire
                // block under the lock.
                block.SetUInt32(data, block_start);
                lock (_locker)
                {
                    Plc.WriteBlock(block);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        public void WriteBlockUInt32(Enum block_name, uint data, int block_start = 0) => WriteBlockUInt32(block_name.ToString(), data, block_start);
    }
}
