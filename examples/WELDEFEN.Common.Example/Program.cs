// One short example of the WELDEFEN.Common library, used as a sister program would use it: a PLC
// service over the simulated PLC, driven by a client, and an HTML result report of what was read.
//   WELDEFEN.Common.Example.exe [gap in mm, default 4.12] [report file, default report.html]
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using LotusAPI;
using WELDEFEN.Common;
using WELDEFEN.Common.WorkCell;

namespace WELDEFEN.Common.Example
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            double gap = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 4.12;
            Run(gap, args.Length > 1 ? args[1] : "report.html").Wait();
        }

        private static async Task Run(double gap, string reportFile)
        {
            // Two outputs and a 2-byte block that holds the measured gap in 1/100 mm.
            var server = new PlcServer();
            server.Read(Json.FromString(@"{""Name"":""PLC"",""Type"":""PlcSimulator"",""Plc"":{
                ""Pins"":[{""Function"":""OUTPUT"",""Index"":0,""Name"":""LAMP""},{""Function"":""OUTPUT"",""Index"":1,""Name"":""PCRUN""}],
                ""Blocks"":[{""Name"":""GAP"",""Address"":100,""Size"":2}]}}"));
            server.Start();
            try
            {
                using (var client = new PlcClient("PLC"))
                {
                    await client.SetDOBit("LAMP", true);
                    bool pcrun = await client.ToggleDOBit("PCRUN");
                    await client.WriteBlock("GAP", BitConverter.GetBytes((short)Math.Round(gap * 100)));
                    double read = await client.ReadBlockInt16("GAP") / 100.0;
                    bool ok = read >= 3.5 && read <= 4.5;

                    var wb = new WebBuilder();
                    var rb = new ResultBuilder();
                    rb.Begin(wb).Text(wb, "Glass gap");
                    wb.Table(t =>
                    {
                        rb.InitTable(t).SetHeaders("Item", "Value", "Min", "Max", "Result").Begin();
                        t.Text("GAP").Num(read, s => rb.FormatValue(s, ok)).Num(3.5).Num(4.5).Text(ok ? "OK" : "NG", s => rb.FormatResult(s, ok));
                    });
                    File.WriteAllText(reportFile, wb.Build());
                    Console.WriteLine($"LAMP=1 PCRUN={(pcrun ? 1 : 0)} GAP={read:F2} mm (3.50..4.50) {(ok ? "OK" : "NG")}");
                    Console.WriteLine($"report: {Path.GetFullPath(reportFile)}");
                }
            }
            finally
            {
                server.Stop();
                server.Dispose();
            }
        }
    }
}
