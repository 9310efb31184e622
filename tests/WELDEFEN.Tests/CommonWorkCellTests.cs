using System;
using System.IO;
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

        // The in-process manager: settings file, connect, heartbeat, bits and blocks.
        [Fact]
        public void PlcManager_ConnectsFromSettingsFileTogglesPcrunWritesBitsAndBlocks()
        {
            string file = Path.Combine(Path.GetTempPath(), "plcman_" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, @"{""Pins"":[{""Function"":""OUTPUT"",""Index"":0,""Name"":""LAMP""},{""Function"":""OUTPUT"",""Index"":5,""Name"":""PCRUN""},
                {""Function"":""INPUT"",""Index"":0,""Name"":""START""}],""Blocks"":[{""Name"":""CARNO"",""Address"":10,""Size"":8},{""Name"":""PCRUN"",""Address"":20,""Size"":2}]}");
            var man = new WELDEFEN.Common.PLCManager(WELDEFEN.Common.PlcTypeEnum.Melsec, file);
            try
            {
                var beats = new System.Collections.Generic.List<bool>();
                man.PCRUNChangedEvent += (s, v) => { lock (beats) beats.Add(v); };
                man.PCRUNToggleInterval = 50;
                man.EnablePCRUN = true;
                man.Connect();
                Assert.True(man.IsConnected);
                App.Wait(() => { lock (beats) return beats.Count >= 3; });
                lock (beats) Assert.True(beats[0] != beats[1] && beats[1] != beats[2]);

                man.WriteDOBit("PCRUN", true);
                man.WriteDOBit("LAMP", true);
                Assert.True(man.GetDOBit("LAMP"));
                man.WriteBlockInt16("CARNO", 1234, 2);
                man.WriteBlockAscii("CARNO", "AB", 4);
                Assert.Equal(1234, man.ReadBlockInt16("CARNO", 2));
                Assert.Equal("AB", man.ReadBlockAscii("CARNO").Substring(4, 2));
                Assert.Throws<Exception>(() => man.GetDOPin("NOPE"));

                man.EnablePCRUN = false;
                man.PCRUNMethod = WELDEFEN.Common.PCRUNMethod.MemoryBlock;
                lock (beats) beats.Clear();
                man.EnablePCRUN = true;
                App.Wait(() => { lock (beats) return beats.Count >= 2; });
                lock (beats) Assert.True(beats[0] != beats[1]);
            }
            finally
            {
                man.Terminate();
                File.Delete(file);
            }
        }

        // A folder with one small gray image: what a file camera serves.
        internal static string CameraFolder(int gray)
        {
            string dir = Path.Combine(Path.GetTempPath(), "cam_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var bmp = new System.Drawing.Bitmap(32, 24))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp)) g.Clear(System.Drawing.Color.FromArgb(gray, gray, gray));
                bmp.Save(Path.Combine(dir, "f.png"));
            }
            return dir;
        }

        [Fact]
        public void CameraManager_ConnectsCamerasOfSettingFileAndTerminates()
        {
            string file = Path.Combine(Path.GetTempPath(), "cams_" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, "[{\"Name\":\"C0\",\"ImageFolder\":\"" + CameraFolder(50) + "\"},{\"Name\":\"C1\",\"ImageFolder\":\"/nonexistent\"}]");
            var man = new WELDEFEN.Common.CameraManager();
            try
            {
                man.Init(file);
                Assert.True(man.IsConnected(0));
                Assert.False(man.IsConnected(1));
                Assert.False(man.IsConnected(2));
                Assert.Equal("C0", man[0].Name);
                man.Terminate();
                Assert.Empty(man.CameraArray);
                man.Init(file + ".missing");
                Assert.Empty(man.CameraArray);
            }
            finally { File.Delete(file); }
        }

        // The user adds two cameras in the connect dialog, points them at their folders and presses OK;
        // one triggered shot then takes a frame from each.
        [Fact]
        public void ToolCorrector_ConnectsTwoCamerasThroughDialogAndCapturesTriggeredPair()
        {
            string dark = CameraFolder(40), bright = CameraFolder(200);
            var tc = new WELDEFEN.Common.ToolCorrector();
            var user = Task.Run(() =>
            {
                System.Windows.Forms.Form f = null;
                App.Wait(() => (f = System.Windows.Forms.Application.OpenForms.OfType<LotusAPI.HW.Dialogs.FormMultiCamEx>().FirstOrDefault(x => x.Visible && x.IsHandleCreated)) != null);
                f.Invoke((Action)(() =>
                {
                    var buttons = f.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => c.Controls.OfType<System.Windows.Forms.Button>()).ToList();
                    buttons.First(b => b.Text == "Add").PerformClick();
                    buttons.First(b => b.Text == "Add").PerformClick();
                    var cams = ((LotusAPI.HW.Dialogs.FormMultiCamEx)f).Cameras;
                    cams[0].ImageFolder = dark;
                    cams[1].ImageFolder = bright;
                    buttons.First(b => b.Text == "OK").PerformClick();
                }));
            });
            tc.Connect();
            user.Wait();
            try
            {
                Assert.True(tc.IsConnected);
                var shot = tc.Capture();
                Assert.Equal(40, shot[0].ToBitmap().GetPixel(3, 3).R);
                Assert.Equal(200, shot[1].ToBitmap().GetPixel(3, 3).R);
            }
            finally { tc.Disconnect(); }
            Assert.Equal(new LotusAPI.MV.Image[2], tc.Capture());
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
