// Stand-in for the outside library LotusAPI (BitField), written from this project's callers.
using System;

namespace LotusAPI
{
    // A fixed number of bits (up to 64) that tells which bits changed when they are set.
    public class BitField
    {
        public delegate void BitChangedEventHandler(int index, bool old_value, bool new_value);
        public event BitChangedEventHandler BitChanged;

        private ulong m_value = 0;

        public int Count { get; }

        public BitField(int count)
        {
            if (count < 1 || count > 64) throw new ArgumentOutOfRangeException(nameof(count));
            Count = count;
        }

        public bool this[int index]
        {
            get
            {
                Check(index);
                return (m_value >> index & 1) != 0;
            }
            set
            {
                Check(index);
                Value = value ? m_value | 1UL << index : m_value & ~(1UL << index);
            }
        }

        public ulong Value
        {
            get { return m_value; }
            set
            {
                ulong mask = Count == 64 ? ulong.MaxValue : (1UL << Count) - 1;
                ulong old = m_value;
                m_value = value & mask;
                ulong changed = old ^ m_value;
                for (int i = 0; i < Count && changed != 0; i++)
                {
                    if ((changed >> i & 1) != 0) BitChanged?.Invoke(i, (old >> i & 1) != 0, (m_value >> i & 1) != 0);
                }
            }
        }

        // The bits as bytes, lowest bit first.
        public byte[] Data
        {
            get
            {
                var data = new byte[(Count + 7) / 8];
                for (int i = 0; i < data.Length; i++) data[i] = (byte)(m_value >> (8 * i));
                return data;
            }
        }

        private void Check(int index)
        {
            if (index < 0 || index >= Count) throw new IndexOutOfRangeException("Bit " + index + " of " + Count);
        }
    }
}
