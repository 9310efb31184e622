using System;
using System.Linq;
using System.Threading.Tasks;
using LotusAPI;
using LotusAPI.OS;
using WELDEFEN.Common.WorkCell;
using Xunit;

namespace WELDEFEN.Tests
{
    // Work-cell services, managers and dock windows of WELDEFEN.Common (jobs L10 to L15).
    public class CommonWorkCellTests
    {
        // A PLC service over the simulated PLC: four outputs, one input and one 4-byte block.
        internal static PlcServer StartPlcServer(string name)
        {
            var server = new PlcServer();
            server.Read(Json.FromString(@"{""Name"":""" + name + @""",""Type"":""PlcSimulator"",""BlockReadRate"":20,""Plc"":{
                ""Pins"":[{""Function"":""INPUT"",""Index"":0,""Name"":""START""},{""Function"":""OUTPUT"",""Index"":0,""Name"":""LAMP""},
                    {""Function"":""OUTPUT"",""Index"":1,""Name"":""BUZZER""},{""Function"":""OUTPUT"",""Index"":2,""Name"":""PCRUN""},
                    {""Function"":""OUTPUT"",""Index"":3,""Name"":"" CLAMP ""}],
                ""Blocks"":[{""Name"":""CARNO"",""Address"":100,""Size"":4}]}}"));
            server.Start();
            return server;
        }

        [Fact]
        public async Task PlcService_ClientSetsPulsesTogglesClearsBitsAndReadsWritesBlocks_DataShowsThem()
        {
            ulong outputs = ulong.MaxValue;
            var server = StartPlcServer("PLCT");
            try
            {
            using (var client = new PlcClient("PLCT"))
            using (var sub = new Subscriber_<Json>("test.sub", "/PLCT/data"))
            {
                sub.SetOnDataReceived(data => outputs = (ulong)data["OUTPUT"].GetInt64(-1));
                sub.Start();
                Assert.Equal(ServerStatusEnum.Running, server.Status);

                await client.SetDOBit("LAMP", true);
                Assert.True(await client.ToggleDOBit(1));
                await client.SetDOBit("CLAMP", true);
                App.Wait(() => outputs == 0b1011);
                await client.PulseDOBit("PCRUN", 300);
                App.Wait(() => outputs == 0b1111);
                App.Wait(() => outputs == 0b1011);
                Assert.False(await client.ToggleDOBit("BUZZER"));
                await client.ClearDOBits(new System.Collections.Generic.List<string> { "LAMP" });
                App.Wait(() => outputs == 0b1000);
                await client.ClearDO();
                App.Wait(() => outputs == 0);

                await client.WriteBlock("CARNO", new byte[] { 0x34, 0x12, 0, 0 });
                Assert.Equal(new byte[] { 0x34, 0x12, 0, 0 }, await client.ReadBlock("CARNO"));
                Assert.Equal(0x1234, await client.ReadBlockInt16("CARNO"));
                var map = await client.GetPinMap();
                Assert.Equal(new[] { "LAMP", "BUZZER", "PCRUN", "CLAMP" }, map.Pins.Where(p => p.Function == LotusAPI.HW.PinFunc.DO).Select(p => p.Name));

                var err = await Assert.ThrowsAsync<Exception>(() => client.SetDOBit("NOPE", true));
                Assert.Contains("Output Pin[NOPE] not found!", err.Message);
                err = await Assert.ThrowsAsync<Exception>(() => client.ReadBlock("NOBLOCK"));
                Assert.Contains("Block NOBLOCK not found!", err.Message);

                server.Stop();
                Assert.Equal(ServerStatusEnum.Stopped, server.Status);
            }
            }
            finally { server.Dispose(); }
        }

        // A call that waits in vain for a busy client gives up with a timeout and leaves the lock to
        // the call that holds it.
        [Fact]
        public async Task PlcClient_CallWaitingOnBusyClientTimesOutWithoutReleasingTheOthersLock()
        {
            using (var client = new PlcClient("PLC_NOBODY"))
            {
                var first = client.SetDOBit("LAMP", true, 400);
                var second = client.SetDOBit("LAMP", true, 200);
                var e2 = await Assert.ThrowsAsync<TimeoutException>(() => second);
                Assert.Contains("is busy", e2.Message);
                await Assert.ThrowsAsync<TimeoutException>(() => first);
                await Assert.ThrowsAsync<TimeoutException>(() => client.SetDOBit("LAMP", true, 200));
            }
        }
    }
}
