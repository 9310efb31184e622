// Stand-in for the outside library LotusAPI (namespace LotusAPI.HW: I/O pin maps), written from this
// project's callers.
using System.Collections.Generic;
using System.Linq;

namespace LotusAPI.HW
{
    // The callers spell the two functions several ways; each spelling names the same value.
    public enum PinFunc
    {
        INPUT = 0, DI = INPUT, Input = INPUT,
        OUTPUT = 1, DO = OUTPUT, OUT = OUTPUT, Output = OUTPUT,
    }

    // One named bit of a PLC's input or output word.
    public class PinInfo
    {
        public string Name { get; set; } = "";
        public int Index { get; set; }
        public PinFunc Function { get; set; } = PinFunc.INPUT;

        public PinInfo()
        {
        }

        public PinInfo(PinFunc function, int index, string name)
        {
            Function = function;
            Index = index;
            Name = name;
        }
    }

    public class PinMap
    {
        public List<PinInfo> Pins { get; set; } = new List<PinInfo>();

        // The pin of the given function and name, or null.
        public PinInfo this[PinFunc function, string name]
        {
            get { return Pins.FirstOrDefault(x => x.Function == function && x.Name == name); }
        }

        public PinInfo GetInputPin(int index)
        {
            return Pins.FirstOrDefault(x => x.Function == PinFunc.INPUT && x.Index == index);
        }

        public PinInfo GetOutputPin(int index)
        {
            return Pins.FirstOrDefault(x => x.Function == PinFunc.OUTPUT && x.Index == index);
        }
    }
}
