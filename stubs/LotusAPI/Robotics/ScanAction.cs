// Stand-in for the outside library LotusAPI (scan actions of a work cell, namespace LotusAPI.Robotics),
// written from this project's callers.
using System.Collections.Generic;

namespace LotusAPI.Robotics
{
    // Which scanner scans, which robot carries it, and the frame the cloud is wanted in.
    public class ScanDef
    {
        public string ScannerName { get; set; } = "";
        public string RobotName { get; set; } = "";
        public string TargetFrame { get; set; } = "";
    }

    // A robot whose pose is recorded with a scan, under Name.
    public class RobotPoseDef
    {
        public string Name { get; set; } = "";
        public string RobotName { get; set; } = "";
    }

    public class ScanAction
    {
        public string Name { get; set; } = "";
        public ScanDef ScanDef { get; set; } = null;
        public RobotPoseDef RobotPoseDef { get; set; } = null;

        public override string ToString() => Name;
    }

    // Scan actions shown together; Combine joins their clouds into one.
    public class ScanActionGroup
    {
        public string Name { get; set; } = "";
        public bool Combine { get; set; } = false;
        public List<ScanAction> ScanActions { get; set; } = new List<ScanAction>();

        public override string ToString() => Name;
    }
}
