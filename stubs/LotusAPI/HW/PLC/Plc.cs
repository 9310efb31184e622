// Stand-in for the outside library LotusAPI (PLC drivers: IPLC, PLCBase, the vendor drivers and memory
// blocks), written from this project's callers. Every driver is a plain stand-in for its device: a
// PLC simulator holding its input and output bits and its word memory in memory.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using LotusAPI.Settings;

namespace LotusAPI.HW
{
    public interface IPLC
    {
        string Name { get; }
        bool IsConnected { get; }
        PlcSetting Setting { get; }
        PinMap PinMap { get; }
        List<MemoryBlock> MemoryBlocks { get; }
        BitField DIbits { get; }
        BitField DObits { get; }

        bool Connect();
        void Disconnect();
        void Invalidate();
        void Start();
        void ClearDO();
        void WriteDOBit(int index, bool value);
        void ReadBlock(MemoryBlock block);
        void WriteBlock(MemoryBlock block);

        // A named run of PLC words (Address is the first word, Size the length in bytes) and its data.
        public class MemoryBlock
        {
            public string Name { get; set; } = "";
            public int Address { get; set; } = 0;
            public int Size { get; set; } = 2;

            private byte[] m_data = null;

            [JsonSkip]
            public byte[] Data
            {
                get
                {
                    if (m_data == null || m_data.Length != Size) m_data = new byte[Size];
                    return m_data;
                }
            }

            // The data as ASCII text.
            [JsonSkip]
            public string AsciiContents => Encoding.ASCII.GetString(Data);

            // The text the data holds: ASCII up to the first NUL, without surrounding blanks.
            [JsonSkip]
            public string UserString => AsciiContents.Split('\0')[0].Trim();

            public void SetData(byte[] data)
            {
                SetData(data, 0, 0);
            }

            public void SetData(byte[] data, int block_start)
            {
                SetData(data, 0, block_start);
            }

            // Copies data from data_start on into the block from block_start on, as much as fits.
            public void SetData(byte[] data, int data_start, int block_start)
            {
                int n = System.Math.Min(data.Length - data_start, Size - block_start);
                if (n < 0) throw new ArgumentOutOfRangeException(nameof(block_start));
                Buffer.BlockCopy(data, data_start, Data, block_start, n);
            }

            public void SetAsciiString(string text, int block_start = 0)
            {
                var bytes = new byte[Size - block_start];
                Encoding.ASCII.GetBytes(text, 0, System.Math.Min(text.Length, bytes.Length), bytes, 0);
                SetData(bytes, block_start);
            }

            public short GetInt16(int block_start = 0) => BitConverter.ToInt16(Data, block_start);
            public ushort GetUInt16(int block_start = 0) => BitConverter.ToUInt16(Data, block_start);
            public int GetInt32(int block_start = 0) => BitConverter.ToInt32(Data, block_start);
            public uint GetUInt32(int block_start = 0) => BitConverter.ToUInt32(Data, block_start);
            public void SetInt16(short value, int block_start = 0) => SetData(BitConverter.GetBytes(value), block_start);
            public void SetUInt16(ushort value, int block_start = 0) => SetData(BitConverter.GetBytes(value), block_start);
            public void SetInt32(int value, int block_start = 0) => SetData(BitConverter.GetBytes(value), block_start);
            public void SetUInt32(uint value, int block_start = 0) => SetData(BitConverter.GetBytes(value), block_start);

            internal MemoryBlock Copy() => new MemoryBlock { Name = Name, Address = Address, Size = Size };
        }
    }

    // What a PLC driver is set up with: its pin map and its memory blocks.
    public class PlcSetting : SettingBase
    {
        [Category("Map")]
        public List<PinInfo> Pins { get; set; } = new List<PinInfo>();
        [Category("Map")]
        public List<IPLC.MemoryBlock> Blocks { get; set; } = new List<IPLC.MemoryBlock>();
    }

    public abstract class PLCBase : IPLC
    {
        private readonly object m_lock = new object();
        // The device: 64 input bits, 64 output bits, 64K words.
        private ulong m_di = 0;
        private ulong m_do = 0;
        private readonly byte[] m_memory = new byte[2 * 65536];

        public string Name { get; }
        public bool IsConnected { get; private set; } = false;
        public PlcSetting Setting { get; } = new PlcSetting();
        public PinMap PinMap { get; private set; } = new PinMap();
        public List<IPLC.MemoryBlock> MemoryBlocks { get; private set; } = new List<IPLC.MemoryBlock>();
        public BitField DIbits { get; } = new BitField(64);
        public BitField DObits { get; } = new BitField(64);
        private bool IsRunning { get; set; } = false;

        protected PLCBase(string name)
        {
            Name = name;
        }

        public bool Connect()
        {
            IsConnected = true;
            Logger.Log("[" + Name + "] connected");
            return true;
        }

        public void Disconnect()
        {
            IsConnected = false;
            IsRunning = false;
        }

        // Builds the pin map and the memory blocks from the settings.
        public void Invalidate()
        {
            PinMap = new PinMap { Pins = Setting.Pins.Select(p => new PinInfo(p.Function, p.Index, p.Name)).ToList() };
            MemoryBlocks = Setting.Blocks.Select(b => b.Copy()).ToList();
        }

        public void Start()
        {
            AssertConnected();
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }

        private void AssertConnected()
        {
            if (!IsConnected) throw new Exception("[" + Name + "] PLC is not connected");
        }

        public ulong ReadDI()
        {
            AssertConnected();
            lock (m_lock) DIbits.Value = m_di;
            return DIbits.Value;
        }

        public ulong ReadDO()
        {
            AssertConnected();
            lock (m_lock) DObits.Value = m_do;
            return DObits.Value;
        }

        public void WriteDO(ulong value)
        {
            AssertConnected();
            lock (m_lock) m_do = value;
            ReadDO();
        }

        public void ClearDO()
        {
            WriteDO(0);
        }

        public void WriteDOBit(int index, bool value)
        {
            WriteDOBits(new List<(int, bool)> { (index, value) });
        }

        public void WriteDOBit(PinInfo pin, bool value)
        {
            WriteDOBit(pin.Index, value);
        }

        public void WriteDOBits(List<(int index, bool value)> bits)
        {
            AssertConnected();
            lock (m_lock)
            {
                foreach (var (index, value) in bits)
                {
                    if (index < 0 || index >= 64) throw new Exception("[" + Name + "] no output bit " + index);
                    m_do = value ? m_do | 1UL << index : m_do & ~(1UL << index);
                }
            }
            ReadDO();
        }

        public void ReadBlock(IPLC.MemoryBlock block)
        {
            AssertConnected();
            lock (m_lock) Buffer.BlockCopy(m_memory, Offset(block), block.Data, 0, block.Size);
        }

        public void WriteBlock(IPLC.MemoryBlock block)
        {
            AssertConnected();
            lock (m_lock) Buffer.BlockCopy(block.Data, 0, m_memory, Offset(block), block.Size);
        }

        private int Offset(IPLC.MemoryBlock block)
        {
            int offset = 2 * block.Address;
            if (offset < 0 || offset + block.Size > m_memory.Length) throw new Exception("[" + Name + "] block " + block.Name + " is outside the memory");
            return offset;
        }
    }

    public class PlcFuji : PLCBase
    {
        public PlcFuji(string name) : base(name)
        {
        }
    }

    public class PlcOPC : PLCBase
    {
        public PlcOPC(string name) : base(name)
        {
        }
    }

    public class PlcAB : PLCBase
    {
        public PlcAB(string name) : base(name)
        {
        }
    }
}

namespace LotusAPI.HW.PLC
{
    public class PlcMelsec : PLCBase
    {
        public PlcMelsec(string name) : base(name)
        {
        }
    }

    public class PlcSiemens : PLCBase
    {
        public PlcSiemens(string name) : base(name)
        {
        }
    }

    public class PlcLS : PLCBase
    {
        public PlcLS(string name) : base(name)
        {
        }
    }

    public class PlcSimulator : PLCBase
    {
        public PlcSimulator(string name) : base(name)
        {
        }
    }
}
