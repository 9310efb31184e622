/*
 * xUnit tests that start in-process PLC, robot and scanner services from JSON settings, drive them
 * through their clients and subscribers, and check what the services publish and what the
 * simulated devices hold afterward. Static helpers start each service, or write a temporary point
 * cloud, camera folder or work-cell file, for the tests to use. Most tests release what they made
 * in a finally block. Work-cell tests build a WorkCell from a file and use App.Wait to poll until
 * connection, pose and data events have arrived from the running services. Dialog tests run the
 * user's part on a separate task that waits for the form to show and presses its buttons through
 * Invoke, while the test thread blocks in the call that opened the dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LotusAPI;
using LotusAPI.OS;
using LotusAPI.Robotics;
using WELDEFEN.Common.WorkCell;
using Xunit;

namespace WELDEFEN.Tests
{
    // Work-cell services, managers and dock windows of WELDEFEN.Common.
    public class CommonWorkCellTests
    {
        // A PLC service over the simulated PLC: four outputs, one input and one 4-byte block.
        internal static PlcServer StartPlcServer(string name)
        {
            var server = new PlcServer();
            // The settings name the service, select the simulator and list pins by function and
            // index. CLAMP is written with spaces around it, yet the tests address it as "CLAMP"
            // and expect it in the pin map, so pin names are matched without those spaces. The
            // output indices fix the bit order of the published OUTPUT value: LAMP is bit 0,
            // BUZZER bit 1, PCRUN bit 2 and CLAMP bit 3.
            server.Read(Json.FromString(@"{""Name"":""" + name + @""",""Type"":""PlcSimulator"",""BlockReadRate"":20,""Plc"":{
                ""Pins"":[{""Function"":""INPUT"",""Index"":0,""Name"":""START""},{""Function"":""OUTPUT"",""Index"":0,""Name"":""LAMP""},
                    {""Function"":""OUTPUT"",""Index"":1,""Name"":""BUZZER""},{""Function"":""OUTPUT"",""Index"":2,""Name"":""PCRUN""},
                    {""Function"":""OUTPUT"",""Index"":3,""Name"":"" CLAMP ""}],
                ""Blocks"":[{""Name"":""CARNO"",""Address"":100,""Size"":4}]}}"));
            // Start is called before returning, so every caller gets a service that is already
            // running; the PLC test checks for the Running status straight away.
            server.Start();
            return server;
        }

        [Fact]
        public async Task PlcService_ClientSetsPulsesTogglesClearsBitsAndReadsWritesBlocks_DataShowsThem()
        {
            // Starts at all ones, a value none of the waits below expects, so no wait can pass
            // before the first published message has replaced it.
            ulong outputs = ulong.MaxValue;
            var server = StartPlcServer("PLCT");
            try
            {
            using (var client = new PlcClient("PLCT"))
            using (var sub = new Subscriber_<Json>("test.sub", "/PLCT/data"))
            {
                // The handler runs whenever a message arrives on /PLCT/data, not in step with the
                // writes. For that reason each check below polls outputs with App.Wait instead of
                // asserting right after a call.
                sub.SetOnDataReceived(data => outputs = (ulong)data["OUTPUT"].GetInt64(-1));
                sub.Start();
                Assert.Equal(ServerStatusEnum.Running, server.Status);

                // Trace of OUTPUT: setting LAMP gives 0b0001, and toggling index 1 (BUZZER) turns
                // it on and returns true, giving 0b0011. Setting CLAMP then adds bit 3, giving
                // 0b1011.
                await client.SetDOBit("LAMP", true);
                Assert.True(await client.ToggleDOBit(1));
                await client.SetDOBit("CLAMP", true);
                App.Wait(() => outputs == 0b1011);
                // The pulse sets PCRUN (bit 2) and clears it again later, so the published value
                // first reaches 0b1111 and then falls back to 0b1011. The two waits must stay in
                // this order.
                await client.PulseDOBit("PCRUN", 300);
                App.Wait(() => outputs == 0b1111);
                App.Wait(() => outputs == 0b1011);
                // BUZZER was on, so the toggle returns its new state, false, leaving 0b1001.
                // Clearing LAMP then leaves only CLAMP, 0b1000, and ClearDO drops every output to
                // 0.
                Assert.False(await client.ToggleDOBit("BUZZER"));
                await client.ClearDOBits(new System.Collections.Generic.List<string> { "LAMP" });
                App.Wait(() => outputs == 0b1000);
                await client.ClearDO();
                App.Wait(() => outputs == 0);

                // ReadBlock returns the bytes in the order they were written, and ReadBlockInt16
                // reads the first two little-endian: 0x34 then 0x12 gives 0x1234.
                await client.WriteBlock("CARNO", new byte[] { 0x34, 0x12, 0, 0 });
                Assert.Equal(new byte[] { 0x34, 0x12, 0, 0 }, await client.ReadBlock("CARNO"));
                Assert.Equal(0x1234, await client.ReadBlockInt16("CARNO"));
                // Shorter data fills the start of the block.
                await client.WriteBlock("CARNO", new byte[] { 0x78, 0x56 });
                Assert.Equal(new byte[] { 0x78, 0x56, 0, 0 }, await client.ReadBlock("CARNO"));
                var map = await client.GetPinMap();
                // Only pins whose function is DO are kept. The four OUTPUT pins of the settings
                // come back in their settings order, with CLAMP free of its spaces.
                Assert.Equal(new[] { "LAMP", "BUZZER", "PCRUN", "CLAMP" }, map.Pins.Where(p => p.Function == LotusAPI.HW.PinFunc.DO).Select(p => p.Name));

                // An unknown pin or block name fails inside the service. The client call then
                // throws an Exception whose message contains the service's text.
                var err = await Assert.ThrowsAsync<Exception>(() => client.SetDOBit("NOPE", true));
                Assert.Contains("Output Pin[NOPE] not found!", err.Message);
                err = await Assert.ThrowsAsync<Exception>(() => client.ReadBlock("NOBLOCK"));
                Assert.Contains("Block NOBLOCK not found!", err.Message);

                // Stopping inside the using block checks the status change while client and
                // subscriber are still open. The Dispose in finally still runs on the stopped
                // server.
                server.Stop();
                Assert.Equal(ServerStatusEnum.Stopped, server.Status);
            }
            }
            finally { server.Dispose(); }
        }

        internal static RobotServer StartRobotServer(string name, string type)
        {
            var server = new RobotServer();
            // The Type string selects the controller client behind server.Robot; the tests below
            // cast it to the client class that matches the type they pass.
            server.Read(Json.FromString(@"{""Name"":""" + name + @""",""Type"":""" + type + @""",""PoseReadRate"":20,""Robot"":{}}"));
            server.Start();
            return server;
        }

        // Pose, frame and int/real variables through the robot service; every write is read back, and a
        // value the controller cannot hold (its REALs are 32-bit) is reported.
        [Fact]
        public async Task RobotService_ClientWritesAndReadsBackPoseFrameAndVariables_MismatchIsReported()
        {
            var server = StartRobotServer("RBT", "Kawasaki");
            RobotPoseEx published = null;
            try
            {
                using (var client = new RobotClient("RBT"))
                using (var sub = new Subscriber_<RobotPoseEx>("test.sub", "/RBT/pose"))
                {
                    sub.SetOnDataReceived(p => published = p);
                    sub.Start();
                    // The service reports the type name it was started with.
                    Assert.Equal("Kawasaki", await client.GetRobotType());
                    // Ints and reals are each set by index and by name, and every read must return
                    // the written value exactly. This holds for 1.25 and 0.5, which are exact in
                    // binary.
                    await client.SetInt(3, 42);
                    Assert.Equal(42, await client.GetInt(3));
                    await client.SetInt("cnt", 7);
                    Assert.Equal(7, await client.GetInt("cnt"));
                    await client.SetReal(5, 1.25);
                    Assert.Equal(1.25, await client.GetReal(5));
                    await client.SetReal("gap", 0.5);
                    Assert.Equal(0.5, await client.GetReal("gap"));

                    var pose = new RobotPoseEx(new RobotPose(100, 200, 300, 10, 20, 30), 0, 0, 0, RobotCoordinate.User1);
                    // The pose stored in slot 1 is compared on the server's own controller client,
                    // not through RobotClient, so the check covers what reached the device.
                    await client.SetPose(1, pose);
                    Assert.Equal(pose.Pose.ToSimpleString(3), ((LotusAPI.Robotics.Kawasaki.KawasakiRobotClient)server.Robot).GetPoseValue(1).Pose.ToSimpleString(3));
                    // The frame goes to the b.* pose names at index 2. Its X-axis entry b.xx_[2]
                    // holds the origin (10, 20, 30) with 1000 added to X, which gives 1010, 20,
                    // 30.
                    var frame = LotusAPI.Math.Utils.Trans4(10, 20, 30);
                    await client.SetFrame(2, frame);
                    var b = ((LotusAPI.Robotics.Kawasaki.KawasakiRobotClient)server.Robot).GetPoseList("b.*[2]");
                    Assert.Equal(new[] { 1010.0, 20, 30 }, b.Find(x => x.Key == "b.xx_[2]").Value.Take(3));
                    // The subscriber fills published from /RBT/pose. Once a first message has
                    // arrived, it must match the current pose read through the client.
                    App.Wait(() => published != null);
                    Assert.Equal((await client.GetCurrentPose()).SimpleString, published.SimpleString);

                    // 123456.789 has more digits than a 32-bit REAL keeps, so the value read back
                    // differs and the client throws. The message includes the index and the
                    // written value.
                    var err = await Assert.ThrowsAsync<Exception>(() => client.SetReal(6, 123456.789));
                    Assert.Contains("Failed to write REAL value V[6] (write: 123456.789", err.Message);
                    // After the failed write the controller behind server.Robot reports itself
                    // disconnected, yet the next GetInt through the service still returns 42.
                    Assert.False(server.Robot.IsConnected);
                    Assert.Equal(42, await client.GetInt(3));
                }
            }
            finally { server.Dispose(); }
        }

        // Controllers without named variables refuse them; a frame goes to nine REALs from its index.
        [Fact]
        public async Task RobotService_GenericControllerRefusesNamedVariablesAndTakesFrameAsNineReals()
        {
            // A controller type without named variables: SetInt by name must throw with the "does
            // not support named variable" message.
            var server = StartRobotServer("RBF", "Fanuc");
            try
            {
                using (var client = new RobotClient("RBF"))
                {
                    var err = await Assert.ThrowsAsync<Exception>(() => client.SetInt("cnt", 1));
                    Assert.Contains("Robot does not support named variable", err.Message);
                    // SetFrame writes nine consecutive REALs starting at index 10, which are read
                    // back one at a time as three points. They are the origin (1, 2, 3), then
                    // (1001, 2, 3) and (1, 1002, 3), each 1000 further along X and along Y.
                    await client.SetFrame(10, LotusAPI.Math.Utils.Trans4(1, 2, 3));
                    var values = new double[9];
                    for (int i = 0; i < 9; i++) values[i] = await client.GetReal(10 + i);
                    Assert.Equal(new double[] { 1, 2, 3, 1001, 2, 3, 1, 1002, 3 }, values);
                }
            }
            finally { server.Dispose(); }
        }

        // A work cell from its file: clients for its robot and PLC, connection, pose and data events, and a
        // PLC helper that loads the pin map, follows the bits and toggles PCRUN.
        [Fact]
        public async Task WorkCell_FromFileConnectsClientsRaisesEventsAndPlcHelperTogglesPcrun()
        {
            // A GUID in the name keeps repeated or parallel runs from sharing one cell file.
            string file = Path.Combine(Path.GetTempPath(), "cell_" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, @"{""Name"":""Cell"",""Nodes"":[{""Name"":""BASE"",""Type"":""Base""},{""Name"":""RWC"",""Type"":""Robot"",""Parent"":""BASE""},
                {""Name"":""EYE"",""Type"":""Eye"",""Parent"":""RWC""},{""Name"":""RWC2.SIM"",""Type"":""Robot"",""Parent"":""BASE""}]}");
            var plc = StartPlcServer("PLC");
            var robot = StartRobotServer("RWC", "Yaskawa");
            var connected = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
            var bits = new System.Collections.Concurrent.ConcurrentQueue<string>();
            RobotPoseEx pose = null;
            Json data = null;
            // With OnePLC, the work cell has a node named PLC. The expected names are PLC, EYE and
            // RWC, in that order; BASE and RWC2.SIM are not among them.
            var wc = new WELDEFEN.Common.WorkCell.WorkCell(file, WELDEFEN.Common.WorkCell.WorkCell.PlcSystemEnum.OnePLC);
            try
            {
                Assert.Equal(new[] { "PLC", "EYE", "RWC" }, wc.GetNodeNames());
                // Each handler keeps the latest value per node or message. The waits below read
                // these shared collections from the test thread, which is why they are concurrent.
                wc.HwConnectionStatusChangedEvent += (n, c) => connected[n] = c;
                wc.RobotPoseChangedEvent += (n, p) => { if (n == "RWC") pose = p; };
                wc.PlcDataReceivedEvent += (n, d) => data = d;
                // The helper lives only for this block and is disposed before the robot service is
                // stopped below.
                using (var helper = wc.GetPlc("PLC"))
                {
                    helper.BitChangedEvent += (pin, o, n) => bits.Enqueue(pin.Name + "=" + n);
                    // Both nodes with a running service, PLC and RWC, must report connected before
                    // any event-driven check is made.
                    App.Wait(() => connected.TryGetValue("PLC", out bool c) && c && connected.TryGetValue("RWC", out c) && c);
                    App.Wait(() => pose != null && data != null);
                    App.Wait(() => helper.PinMap != null);
                    // The helper toggles PCRUN without any call from the test. Seeing both True
                    // and False queued shows that its changes came back through BitChangedEvent.
                    App.Wait(() => bits.Contains("PCRUN=True"));
                    App.Wait(() => bits.Contains("PCRUN=False"));
                    // The LAMP write goes through the work cell's PLC client, and the helper must
                    // see it as a bit change too.
                    await wc.GetPlcClient("PLC").SetDOBit("LAMP", true);
                    App.Wait(() => bits.Contains("LAMP=True"));
                    await wc.GetRobotClient("RWC").SetInt(1, 5);
                    // The value is read on the server's own controller, to show that the work
                    // cell's robot client reaches the same device.
                    Assert.Equal(5, robot.Robot.GetInt32Value(1));
                }
                // Stopping the robot service must make the work cell raise a disconnected status
                // for RWC.
                robot.Stop();
                App.Wait(() => connected["RWC"] == false);
            }
            finally
            {
                // The work cell is disposed before the services it is connected to.
                wc.Dispose();
                plc.Dispose();
                robot.Dispose();
                File.Delete(file);
            }
        }

        // Calibration data sent to the controllers and verified by reading it back; a controller that cannot
        // hold the values (32-bit REALs far from the origin), or of another make, makes the sender fail.
        [Fact]
        public void CalibrationSenders_WriteAndVerifyFramesAndToolData()
        {
            // Three controller clients of different types are used directly, without a service,
            // and each is connected before any send.
            var kawa = new LotusAPI.Robotics.Kawasaki.KawasakiRobotClient("K");
            var hyundai = new LotusAPI.Robotics.Hyundai.HyundaiHi6RobotClient("H");
            var fanuc = new LotusAPI.Robotics.Fanuc.FanucRobotClient("F");
            kawa.Connect();
            hyundai.Connect();
            fanuc.Connect();
            var uf2base = LotusAPI.Math.Utils.Trans4(500, 0, 100);
            var ufs = new System.Collections.Generic.List<WELDEFEN.Common.KawasakiUF> { new WELDEFEN.Common.KawasakiUF { UFid = 3, UFMatrix = LotusAPI.Math.Utils.Trans4(0, 50, 0) } };
            // Composition: the user frame's origin (0, 50, 0) placed in uf2base (500, 0, 100)
            // gives (500, 50, 100). The X-axis entry of user frame 3 is 1000 further along X, so
            // uf.xx_[3] starts with 1500, 50, 100.
            Assert.True(WELDEFEN.Common.IRobotControllerExtension.SendUFData_Kawasaki(kawa, uf2base, ufs));
            Assert.Equal(new[] { 1500.0, 50, 100 }, kawa.GetPoseList("uf.xx_[3]")[0].Value.Take(3));
            // The senders return a bool for success rather than throwing. These checks need a true
            // result from each write-and-verify.
            Assert.True(WELDEFEN.Common.IRobotControllerExtension.SendBaseShiftData_Kawasaki(kawa, uf2base, 1));
#pragma warning disable 618
            // The gauge data is six points in two groups of three. Each group is an origin
            // followed by that origin with 1000 added to X and then to Y.
            Assert.True(WELDEFEN.Common.IRobotControllerExtension.SendGaugeData_Kawasaki(kawa, 2, new LotusAPI.Math.Point3d(1, 2, 3), new LotusAPI.Math.Point3d(1001, 2, 3),
                new LotusAPI.Math.Point3d(1, 1002, 3), new LotusAPI.Math.Point3d(4, 5, 6), new LotusAPI.Math.Point3d(1004, 5, 6), new LotusAPI.Math.Point3d(4, 1005, 6)));
#pragma warning restore 618
            Assert.True(WELDEFEN.Common.IRobotControllerExtension.SendUFData_Hyundai(hyundai, uf2base, 20));
            // 1500 at REAL index 23 matches 500, the X of uf2base, plus 1000.
            Assert.Equal(1500, hyundai.GetRealValue(23));
            Assert.True(WELDEFEN.Common.IRobotControllerExtension.SendToolData_Hyundai(hyundai, new RobotPose(1, 2, 300, 0, 90, 12.5), 40));
            Assert.True(WELDEFEN.Common.IRobotControllerExtension.SendBaseShift_Fanuc(fanuc, new RobotPose(10, 20, 30, 1, 2, 3).Matrix, 7));

            // 2000000.3 cannot be held by a 32-bit REAL, so the verify step sees a different value
            // and the sender returns false.
            Assert.False(WELDEFEN.Common.IRobotControllerExtension.SendUFData_Hyundai(hyundai, LotusAPI.Math.Utils.Trans4(2000000.3, 0, 0), 20));
            // Passing a client of another type to this sender gives false.
            Assert.False(WELDEFEN.Common.IRobotControllerExtension.SendUFData_Kawasaki(fanuc, uf2base, ufs));
            kawa.Disconnect();
            // After Disconnect the same send that succeeded above now returns false.
            Assert.False(WELDEFEN.Common.IRobotControllerExtension.SendBaseShiftData_Kawasaki(kawa, uf2base, 1));
        }

        [Fact]
        public void RobotManager_MakesConnectsAndTerminatesRobotsWithSettingFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "robots_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var man = new WELDEFEN.Common.RobotManager();
            // Init with a type and a count of two makes robots 0 and 1 and writes a settings file
            // per robot into dir, such as robot1.json. Index 1 is connected and reachable in
            // GetDict as R1. Index 2 is past the count and reports false without throwing.
            man.Init(WELDEFEN.Common.RobotTypeEnum.Fanuc, 2, dir);
            Assert.True(man.IsConnected(1));
            Assert.False(man.IsConnected(2));
            Assert.IsType<LotusAPI.Robotics.Fanuc.FanucRobotClient>(man.GetDict()["R1"]);
            Assert.True(File.Exists(Path.Combine(dir, "robot1.json")));
            // Init with an array of types replaces the set, one robot per entry. Differing types
            // make Type report Mix, and man[1] is a client of the second type.
            man.Init(new[] { WELDEFEN.Common.RobotTypeEnum.Kawasaki, WELDEFEN.Common.RobotTypeEnum.TM }, dir);
            Assert.Equal(WELDEFEN.Common.RobotTypeEnum.Mix, man.Type);
            Assert.IsType<LotusAPI.Robotics.TMRobot.TMRobotClient>(man[1]);
            // After Terminate, IsConnected is false even for index 0, and AssertRobotConnected
            // throws instead of returning.
            man.Terminate();
            Assert.False(man.IsConnected(0));
            Assert.Throws<Exception>(() => man.AssertRobotConnected(0));
        }

        // A scanner's cloud file: 20 points in a row, reference point (1, 2, 3), tagged "Part".
        internal static string CloudFile()
        {
            // Point i is (i, 2i, 3) for i from 0 to 19, so the cloud has 20 points. The reference
            // point and the Part info are stored with it, and tests later check both.
            var pc = new LotusAPI.MV.Pointcloud(Enumerable.Range(0, 20).Select(i => new LotusAPI.Math.Point3f(i, 2 * i, 3)).ToArray());
            pc.SetRefPoint(new LotusAPI.Math.Point3f(1, 2, 3));
            pc.SetInfo("Part", "door");
            string file = Path.Combine(Path.GetTempPath(), "cloud_" + Guid.NewGuid().ToString("N") + ".asd");
            pc.WriteASD(file);
            return file;
        }

        internal static ScannerServer StartScannerServer(string name, string cloud)
        {
            var server = new ScannerServer();
            // The cloud path is placed into the JSON unescaped, so the scanner service replays
            // that file.
            server.Read(Json.FromString(@"{""Name"":""" + name + @""",""CloudFile"":""" + cloud + @"""}"));
            server.Start();
            return server;
        }

        [Fact]
        public async Task ScannerService_ClientGetsTheCloudStampedWithRobotPose()
        {
            var scanner = StartScannerServer("SCN", CloudFile());
            var robot = StartRobotServer("SCNR", "Doosan");
            try
            {
                using (var client = new ScannerClient("SCN"))
                using (var rc = new RobotClient("SCNR"))
                {
                    // A plain scan returns the whole cloud, 20 points, along with the info stored
                    // in the file.
                    var pc = await client.Scan(5000);
                    Assert.Equal(20, pc.Count);
                    Assert.Equal("door", pc.GetInfo("Part"));
                    // Scanning with a robot client stores that robot's current pose in the cloud
                    // as JSON info under RobotPose. It must match the pose read through the same
                    // client afterward.
                    pc = await client.Scan(rc, 5000);
                    Assert.Equal((await rc.GetCurrentPose()).SimpleString, pc.GetJsonInfo<RobotPoseEx>("RobotPose").SimpleString);
                    // Disconnecting the device under the running service makes the next scan fail
                    // with the service's "not connected" message.
                    scanner.Scanner.Disconnect();
                    var err = await Assert.ThrowsAsync<Exception>(() => client.Scan(5000));
                    Assert.Contains("Scanner is not connected!", err.Message);
                }
            }
            finally
            {
                scanner.Dispose();
                robot.Dispose();
            }
        }

        // One scan action through the work cell: the eye on the robot's flange scans, the robot's pose is
        // read, and the cloud comes back in the target frame.
        [Fact]
        public async Task ScanUtils_ScanActionThroughWorkCellMovesCloudIntoTargetFrame()
        {
            string file = Path.Combine(Path.GetTempPath(), "cell_" + Guid.NewGuid().ToString("N") + ".json");
            // Each Frame is a 4x4 matrix given row by row. The robot node RSU is moved 1000 in X
            // from BASE, and the eye node ESU 100 in Z from RSU.
            File.WriteAllText(file, @"{""Name"":""Cell"",""Nodes"":[{""Name"":""BASE"",""Type"":""Base""},
                {""Name"":""RSU"",""Type"":""Robot"",""Parent"":""BASE"",""Frame"":{""Data"":[1,0,0,1000, 0,1,0,0, 0,0,1,0, 0,0,0,1]}},
                {""Name"":""ESU"",""Type"":""Eye"",""Parent"":""RSU"",""Frame"":{""Data"":[1,0,0,0, 0,1,0,0, 0,0,1,100, 0,0,0,1]}}]}");
            var scanner = StartScannerServer("ESU", CloudFile());
            var robot = StartRobotServer("RSU", "Hyundai_Hi6");
            var wc = new WELDEFEN.Common.WorkCell.WorkCell(file, WELDEFEN.Common.WorkCell.WorkCell.PlcSystemEnum.NoPLC);
            try
            {
                var act = new ScanAction { Name = "door", ScanDef = new ScanDef { ScannerName = "ESU", RobotName = "RSU", TargetFrame = "BASE" } };
                // The expected reference point (1001, 2, 103) is the cloud's (1, 2, 3) moved by
                // the robot node's 1000 in X and the eye node's 100 in Z, brought into the BASE
                // target frame.
                var pc = await WELDEFEN.Common.ScanUtils.Scan(wc, act, 1, 10);
                var p = pc.GetRefPoint3f();
                Assert.Equal(new[] { 1001f, 2, 103 }, new[] { p.X, p.Y, p.Z });
                // The robot pose is stored under RobotPose_ followed by the action name, here
                // door.
                Assert.NotEmpty(pc.GetInfo("RobotPose_door"));
                // With the 20-point cloud, the same action succeeds with 10 as the last argument
                // and fails with 21. The error names the action.
                var err = await Assert.ThrowsAsync<Exception>(() => WELDEFEN.Common.ScanUtils.Scan(wc, act, 1, 21));
                Assert.Contains("Failed to scan door", err.Message);
            }
            finally
            {
                wc.Dispose();
                scanner.Dispose();
                robot.Dispose();
                File.Delete(file);
            }
        }

        // The hardware status of the managers goes to the status bar, the alarm window and the PLC's HW_ERR
        // bit and HW_ERRCODE block (one bit per device: robots, scanners, cameras, in that order).
        [Fact]
        public void UpdateHwStatus_ShowsDevicesRaisesAlarmAndWritesHwErrToPlc()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hw_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // HW_ERR is output index 4, and HW_ERRCODE is a two-byte block at address 0 that
            // carries one bit per device.
            File.WriteAllText(Path.Combine(dir, "plc.json"), @"{""Pins"":[{""Function"":""OUTPUT"",""Index"":4,""Name"":""HW_ERR""}],""Blocks"":[{""Name"":""HW_ERRCODE"",""Address"":0,""Size"":2}]}");
            File.WriteAllText(Path.Combine(dir, "cams.json"), "[{\"Name\":\"C0\",\"ImageFolder\":\"" + CameraFolder(9) + "\"}]");
            var plc = new WELDEFEN.Common.PLCManager(WELDEFEN.Common.PlcTypeEnum.Siemens, Path.Combine(dir, "plc.json"));
            var robots = new WELDEFEN.Common.RobotManager();
            var cams = new WELDEFEN.Common.CameraManager();
            var scanner = new LotusAPI.MV.AbeoScan { Name = "S0", CloudFile = CloudFile() };
            var bar = new Abeo.Controls.ZeroCode.FlatStatusBar();
            // The status item names are separated by newlines. Each name must match one that On
            // looks up.
            bar.StatusItems.Items = "PLC\nROBOT0\nROBOT1\nSCANNER0\nCAMERA0";
            // Reads the private m_items list of the status items by reflection and returns the On
            // field of the item with the given name. First throws if no item has that name.
            bool On(string item)
            {
                var items = (System.Collections.IEnumerable)bar.StatusItems.GetType().GetField("m_items", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bar.StatusItems);
                var x = items.Cast<object>().First(i => (string)i.GetType().GetField("Name").GetValue(i) == item);
                return (bool)x.GetType().GetField("On").GetValue(x);
            }
            var alarm = typeof(LotusAPI.Controls.Dialogs.AlarmDialog);
            try
            {
                plc.Connect();
                robots.Init(WELDEFEN.Common.RobotTypeEnum.Yaskawa, 2, dir);
                cams.Init(Path.Combine(dir, "cams.json"));
                scanner.Connect();
                var scanners = new LotusAPI.MV.AbeoScanManager(scanner);
                // Only robot 1 is disconnected, so exactly one device is down for the first
                // update.
                robots[1].Disconnect();

                // With robot 1 down, ROBOT1 is off and HW_ERR is set. HW_ERRCODE holds 0b10, which
                // is bit 1: robot 0 takes bit 0 and robot 1 bit 1, in the order robots, scanners,
                // cameras. The alarm dialog names that robot.
                WELDEFEN.Common.Utils.UpdateHwStatus(bar, true, plc, robots, scanners, cams);
                Assert.True(On("PLC") && On("ROBOT0") && !On("ROBOT1") && On("SCANNER0") && On("CAMERA0"));
                Assert.True(plc.GetDOBit("HW_ERR"));
                Assert.Equal(new byte[] { 0b10, 0 }, plc.ReadBlock("HW_ERRCODE"));
                var shown = App.Shown<LotusAPI.Controls.Dialogs.AlarmDialog>().Single();
                Assert.Equal("ROBOT[1] is not connected", shown.Message.Trim());

                // A skipped device keeps its bit position but raises nothing.
                WELDEFEN.Common.Utils.UpdateHwStatus(bar, true, new object[] { robots[1] }, plc, robots, scanners, cams);
                Assert.False(plc.GetDOBit("HW_ERR"));
                Assert.Equal(new byte[] { 0, 0 }, plc.ReadBlock("HW_ERRCODE"));
                scanner.Disconnect();
                // The scanner is now down and robot 1 is still skipped, so the code is 0b100. That
                // is bit 2, the first position after the two robot bits.
                WELDEFEN.Common.Utils.UpdateHwStatus(bar, true, new object[] { robots[1] }, plc, robots, scanners, cams);
                Assert.Equal(new byte[] { 0b100, 0 }, plc.ReadBlock("HW_ERRCODE"));

                robots[1].Connect();
                scanner.Connect();
                // With everything reconnected, ROBOT1 shows on, HW_ERR clears and the alarm dialog
                // shown earlier is hidden.
                WELDEFEN.Common.Utils.UpdateHwStatus(bar, true, plc, robots, scanners, cams);
                Assert.True(On("ROBOT1"));
                Assert.False(plc.GetDOBit("HW_ERR"));
                Assert.False(shown.Visible);
            }
            finally
            {
                // Hiding the alarm in finally keeps a failed assertion from leaving the dialog
                // open.
                LotusAPI.Controls.Dialogs.AlarmDialog.HideAlarm();
                plc.Terminate();
                robots.Terminate();
                cams.Terminate();
            }
        }

        // The older services (PlcInfo, RobotInfo, ScannerInfo) answer the same clients, and WorkCellData
        // builds its clients and subscribers from a graph.
        [Fact]
        public async Task OlderServices_AnswerClientsAndWorkCellDataFollowsThem()
        {
            var plc = new PlcInfo();
            plc.Read(Json.FromString(@"{""Name"":""OPLC"",""Type"":""PlcSimulator"",""Plc"":{""Pins"":[{""Function"":""OUTPUT"",""Index"":1,""Name"":""LAMP""}],
                ""Blocks"":[{""Name"":""CARNO"",""Address"":5,""Size"":2}]}}"));
            var robot = new RobotInfo();
            robot.Read(Json.FromString(@"{""Name"":""ORB"",""Type"":""Kawasaki"",""PoseReadRate"":20,""Robot"":{}}"));
            var scanner = new ScannerInfo();
            scanner.Read(Json.FromString(@"{""Name"":""OEYE"",""CloudFile"":""" + CloudFile() + @"""}"));
            var graph = JsonUtils.Read<LotusAPI.Robotics.Graph.WorkCellGraph>(Json.FromString(@"{""Nodes"":[{""Name"":""ORB"",""Type"":""Robot""},{""Name"":""OEYE"",""Type"":""Eye"",""Parent"":""ORB""}]}"));
            // The expected clients show that OneSinglePLC gives the robot node ORB a PLC client
            // named ORB_PLC and no client named PLC.
            var data = new WorkCellData(graph, WorkCellData.PlcSystemEnum.OneSinglePLC);
            var connected = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();
            data.HwConnectionStatusChangedEvent += (n, c) => connected[n] = c;
            try
            {
                // The services are started before data.Init, so the clients it makes can reach
                // them.
                plc.Start();
                robot.Start();
                scanner.Start();
                data.Init();
                Assert.Null(data.GetPlcClient("PLC"));
                Assert.NotNull(data.GetPlcClient("ORB_PLC"));
                // A separate client reaches the older PLC service by its name, OPLC. The bit is
                // checked on the simulator itself, at index 1.
                var pc = new PlcClient("OPLC");
                await pc.SetDOBit("LAMP", true);
                Assert.True(plc.Plc.DObits[1]);
                // LAMP is on, so the toggle returns its new state, false.
                Assert.False(await pc.ToggleDOBit("LAMP"));
                await pc.WriteBlock("CARNO", new byte[] { 7, 0 });
                // Bytes 7, 0 read as a little-endian Int16 give 7.
                Assert.Equal(7, await pc.ReadBlockInt16("CARNO"));
                pc.Dispose();

                // Clients that WorkCellData built from the graph reach the robot and the eye. The
                // REAL value is checked on the robot service's own controller.
                await data.GetRobotClient("ORB").SetReal(4, 2.5);
                Assert.Equal(2.5, robot.Robot.GetRealValue(4));
                Assert.Equal(20, (await data.GetScannerClient("OEYE").Scan(5000)).Count);
                App.Wait(() => connected.TryGetValue("ORB", out bool c) && c && connected.TryGetValue("OEYE", out c) && c);
            }
            finally
            {
                // The WorkCellData clients and subscribers are released before the services stop.
                data.Dispose();
                plc.Stop();
                robot.Stop();
                scanner.Stop();
            }
        }

        // A work process whose tools are dock windows.
        class ToolProcess : WorkProcessBase
        {
            /// <summary>
            /// Base construction takes the work cell; Signals records every input signal in the
            /// order it arrives.
            /// </summary>
            public ToolProcess(WELDEFEN.Common.WorkCell.WorkCell wc) : base(wc) { }
            public readonly System.Collections.Generic.List<string> Signals = new System.Collections.Generic.List<string>();
            public override System.Collections.Generic.List<string> ToolNames => new System.Collections.Generic.List<string> { "Jog" };
            public override void ProcessInputSignal(string signalName) => Signals.Add(signalName);
            /// <summary>
            /// Builds one flow panel per call: a Robot header and a Home button whose click sends
            /// HOME through ProcessInputSignal. The panel is then docked into dockPanel.
            /// </summary>
            public override void ShowTool(WinFormsUI.Docking.DockPanel dockPanel, string toolName)
            {
                var tool = new DockContentFlowPanel { Text = toolName };
                tool.Header("Robot");
                tool.Button("Home", (s, e) => ProcessInputSignal("HOME"));
                tool.Show(dockPanel);
            }
        }

        // Raises a control's Click or DoubleClick as a user's click does.
        static void Raise(System.Windows.Forms.Control c, string method) => typeof(System.Windows.Forms.Control)
            .GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });

        // Each dock window shows in a dock panel and works there: the flow panel's controls, the model
        // list's double-click and save, a view window, a work process's tools.
        [Fact]
        public void DockWindows_ShowInDockPanelAndWork()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dock_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // A cell with no nodes, so the work cell needs no running service.
            File.WriteAllText(Path.Combine(dir, "cell.json"), @"{""Nodes"":[]}");
            var form = new System.Windows.Forms.Form { Width = 800, Height = 600 };
            var panel = new WinFormsUI.Docking.DockPanel { Dock = System.Windows.Forms.DockStyle.Fill };
            form.Controls.Add(panel);
            // The form is shown before anything docks, so the dock panel exists on screen and the
            // Visible checks below mean something.
            form.Show();
            var wc = new WELDEFEN.Common.WorkCell.WorkCell(Path.Combine(dir, "cell.json"), WELDEFEN.Common.WorkCell.WorkCell.PlcSystemEnum.NoPLC);
            try
            {
                var proc = new ToolProcess(wc);
                proc.ShowTool(panel, proc.ToolNames[0]);
                var tool = panel.Contents.OfType<DockContentFlowPanel>().Single();
                Assert.True(tool.Visible && tool.Parent == panel);
                // The flow panel's controls sit inside its first child control, not directly on
                // the window.
                var buttons = tool.Controls[0].Controls.OfType<Abeo.Controls.Roundable.RoundButton>().ToList();
                Assert.Equal("Home", buttons.Single().Text);
                // Raise invokes the protected OnClick, so the button's own Click handlers run as
                // on a real click.
                Raise(buttons[0], "OnClick");
                Assert.Equal(new[] { "HOME" }, proc.Signals);
                string typed = null;
                // The TextBox callback runs when the text changes. Setting Text to 25 makes it
                // store the new text.
                tool.TextBox("10", (s, e) => typed = ((System.Windows.Forms.Control)s).Text);
                tool.Controls[0].Controls.OfType<Abeo.Controls.Roundable.RoundTextbox>().Single().Text = "25";
                Assert.Equal("25", typed);

                // DockContent_ hosts a control of the given type as View and fills the window with
                // it.
                var view = new DockContent_<System.Windows.Forms.Label>();
                view.View.Text = "result";
                view.Show(panel);
                Assert.Same(view, panel.Contents.Last());
                Assert.Equal(System.Windows.Forms.DockStyle.Fill, view.View.Dock);

                WELDEFEN.Common.BodyShop.ModelConfig opened = null;
                int saved = 0;
                string file = Path.Combine(dir, "models.json");
                // The model list gets its file, a callback for opening an item and one for after
                // saving. Double-clicking the selected item passes it to the first callback; Save
                // writes the file and calls the second.
                var models = new DockContentModelConfig_<WELDEFEN.Common.BodyShop.ModelConfig>(file, m => opened = m, () => saved++);
                models.LoadItems(new System.Collections.Generic.List<WELDEFEN.Common.BodyShop.ModelConfig> { new WELDEFEN.Common.BodyShop.ModelConfig { Name = "Door", ID = "7", ModelDir = dir, MaxAngle = 0.1f } });
                models.Show(panel);
                var list = models.Controls.OfType<Abeo.Controls.Common.ObjectListControl>().Single();
                list.SelectedIndex = 0;
                var lb = list.Controls.OfType<System.Windows.Forms.SplitContainer>().Single().Panel1.Controls.OfType<System.Windows.Forms.ListBox>().Single();
                Raise(lb, "OnDoubleClick");
                Assert.Equal("Door", opened.Name);
                list.Controls.OfType<System.Windows.Forms.FlowLayoutPanel>().Single().Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "Save").PerformClick();
                Assert.Equal(1, saved);
                var back = JsonUtils.ReadFromFile_<System.Collections.Generic.List<WELDEFEN.Common.BodyShop.ModelConfig>>(file).Single();
                // Reading the file back must give the same name, ID, folder and angle that were
                // loaded.
                Assert.Equal(("Door", "7", dir, 0.1f), (back.Name, back.ID, back.ModelDir, back.MaxAngle));

                var result = new DockContentResultView();
                result.Show(panel);
                // The result view's canvas sits two parents below the dock panel.
                Assert.Same(panel, result.Canvas.Parent.Parent);
                // Closing hides the result view without disposing it, so it can be shown again.
                result.Close();
                Assert.False(result.Visible || result.IsDisposed);

                // The process is disposed before the work cell it was built on.
                proc.Dispose();
            }
            finally
            {
                wc.Dispose();
                form.Dispose();
            }
        }

        // Presses a button of the first open dialog of type F once it shows, after an optional step.
        static Task Answer<F>(string button, Action<F> before = null) where F : System.Windows.Forms.Form => Task.Run(() =>
        {
            F f = null;
            // Polls until a form of type F is shown; f holds it when the wait ends.
            App.Wait(() => (f = App.Shown<F>().FirstOrDefault()) != null);
            // The form's controls belong to its own thread, so the optional step and the click run
            // through Invoke.
            f.Invoke((Action)(() =>
            {
                before?.Invoke(f);
                // Searches the form's controls and their direct children, so a button nested
                // deeper is not found and First throws.
                var all = f.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<System.Windows.Forms.Control>()));
                all.OfType<System.Windows.Forms.Button>().First(b => b.Text == button).PerformClick();
            }));
        });

        // The property-grid editors open their device's settings, or the scanner connect dialog.
        [Fact]
        public void ObjectEditors_OpenSettingsDialogsAndReturnTheEditedDevice()
        {
            var plc = new LotusAPI.HW.PLC.PlcSimulator("P");
            // The answer task starts before EditValue, which blocks until the dialog closes.
            // Waiting on it afterward rethrows any failed title check.
            var user = Answer<Abeo.Controls.Common.FormObjectEditor>("OK", f => Assert.Equal("Plc config", f.Text));
            Assert.Same(plc, new PlcObjectEditor().EditValue(null, null, plc));
            user.Wait();
            var robot = new LotusAPI.Robotics.Fanuc.FanucRobotClient("R");
            user = Answer<Abeo.Controls.Common.FormObjectEditor>("OK", f => Assert.Equal("Robot config", f.Text));
            Assert.Same(robot, new RobotObjectEditor().EditValue(null, null, robot));
            user.Wait();
            // The scanner editor opens a modal dialog rather than a drop-down.
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, new ScannerObjectEditor().GetEditStyle(null));

            var old = new LotusAPI.MV.AbeoScan();
            string cloud = CloudFile();
            // The cloud file is set in the dialog before OK. The editor then returns a new scanner
            // that is already connected, not the one passed in.
            user = Answer<LotusAPI.Controls.FormAbeoscanConnect>("OK", f => f.Scanner.CloudFile = cloud);
            var chosen = (LotusAPI.MV.AbeoScan)new ScannerObjectEditor().EditValue(null, null, old);
            user.Wait();
            Assert.NotSame(old, chosen);
            Assert.True(chosen.IsConnected);
            // Cancel leaves the value unchanged, so the editor returns the old scanner itself.
            user = Answer<LotusAPI.Controls.FormAbeoscanConnect>("Cancel");
            Assert.Same(old, new ScannerObjectEditor().EditValue(null, null, old));
            user.Wait();
        }

        // On a design surface the title bar's panel and AUTO/MANUAL label become designable, and nothing
        // can be dropped on the bar itself.
        [Fact]
        public void TitleBarDesigner_MakesPanelAndLabelDesignableAndRefusesDrops()
        {
            using (var surface = new System.ComponentModel.Design.DesignSurface(typeof(System.Windows.Forms.Form)))
            {
                // The host comes from the design surface, so the created title bar is sited and
                // its parts can be given site names.
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                var bar = (LotusAPI.TitleBar)host.CreateComponent(typeof(LotusAPI.TitleBar), "titleBar1");
                var designer = new WELDEFEN.Common.TitleBarDesigner();
                // Initialize gives the panel and the AUTO/MANUAL label their own sites, named
                // PANEL and AutoManual.
                designer.Initialize(bar);
                Assert.Equal("PANEL", bar.Panel.Site.Name);
                Assert.Equal("AutoManual", bar.AutoManualLabel.Site.Name);
                // CanParent is false for a button, so nothing can be dropped onto the bar.
                Assert.False(designer.CanParent(new System.Windows.Forms.Button()));
            }
        }

        // The in-process manager: settings file, connect, heartbeat, bits and blocks.
        [Fact]
        public void PlcManager_ConnectsFromSettingsFileTogglesPcrunWritesBitsAndBlocks()
        {
            string file = Path.Combine(Path.GetTempPath(), "plcman_" + Guid.NewGuid().ToString("N") + ".json");
            // The settings define a pin and a block that are both named PCRUN, alongside an
            // eight-byte CARNO block.
            File.WriteAllText(file, @"{""Pins"":[{""Function"":""OUTPUT"",""Index"":0,""Name"":""LAMP""},{""Function"":""OUTPUT"",""Index"":5,""Name"":""PCRUN""},
                {""Function"":""INPUT"",""Index"":0,""Name"":""START""}],""Blocks"":[{""Name"":""CARNO"",""Address"":10,""Size"":8},{""Name"":""PCRUN"",""Address"":20,""Size"":2}]}");
            var man = new WELDEFEN.Common.PLCManager(WELDEFEN.Common.PlcTypeEnum.Melsec, file);
            try
            {
                var beats = new System.Collections.Generic.List<bool>();
                man.PCRUNChangedEvent += (s, v) => { lock (beats) beats.Add(v); };
                // The interval and the enable flag are set before Connect, so the heartbeat begins
                // as soon as the manager is connected.
                man.PCRUNToggleInterval = 50;
                man.EnablePCRUN = true;
                man.Connect();
                Assert.True(man.IsConnected);
                App.Wait(() => { lock (beats) return beats.Count >= 3; });
                // Each raised value is the opposite of the one before it, which is what a toggle
                // produces.
                lock (beats) Assert.True(beats[0] != beats[1] && beats[1] != beats[2]);

                man.WriteDOBit("PCRUN", true);
                man.WriteDOBit("LAMP", true);
                Assert.True(man.GetDOBit("LAMP"));
                // The Int16 is written at byte offset 2 and the two ASCII characters at offset 4
                // of CARNO. ReadBlockAscii returns the whole block, so the test cuts out offset 4,
                // length 2.
                man.WriteBlockInt16("CARNO", 1234, 2);
                man.WriteBlockAscii("CARNO", "AB", 4);
                Assert.Equal(1234, man.ReadBlockInt16("CARNO", 2));
                Assert.Equal("AB", man.ReadBlockAscii("CARNO").Substring(4, 2));
                // An unknown output name throws here, as with the service client.
                Assert.Throws<Exception>(() => man.GetDOPin("NOPE"));

                man.EnablePCRUN = false;
                // The method is switched while the heartbeat is off. After it is turned on again,
                // the values must still alternate.
                man.PCRUNMethod = WELDEFEN.Common.PCRUNMethod.MemoryBlock;
                lock (beats) beats.Clear();
                man.EnablePCRUN = true;
                App.Wait(() => { lock (beats) return beats.Count >= 2; });
                lock (beats) Assert.True(beats[0] != beats[1]);

                // A disconnect while the heartbeat sleeps leaves it on for the next connect.
                man.Disconnect();
                // EnablePCRUN is still true after Disconnect, and the beats resume with the next
                // Connect without the flag being set again.
                Assert.True(man.EnablePCRUN);
                lock (beats) beats.Clear();
                man.Connect();
                App.Wait(() => { lock (beats) return beats.Count >= 2; });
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
            // A 32 by 24 bitmap filled with one color whose R, G and B all equal gray. Reading R
            // of any pixel therefore shows which folder a frame came from.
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
            // C0 points at a real image folder, and C1 at a folder that does not exist.
            File.WriteAllText(file, "[{\"Name\":\"C0\",\"ImageFolder\":\"" + CameraFolder(50) + "\"},{\"Name\":\"C1\",\"ImageFolder\":\"/nonexistent\"}]");
            var man = new WELDEFEN.Common.CameraManager();
            try
            {
                man.Init(file);
                // C0 connects and C1 does not. Index 2 is past the two cameras and reports false
                // without throwing.
                Assert.True(man.IsConnected(0));
                Assert.False(man.IsConnected(1));
                Assert.False(man.IsConnected(2));
                Assert.Equal("C0", man[0].Name);
                // Terminate empties CameraArray. Init with a file that does not exist leaves it
                // empty without throwing.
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
            // The user task starts before Connect, which opens the dialog and blocks until it
            // closes.
            var user = Task.Run(() =>
            {
                System.Windows.Forms.Form f = null;
                App.Wait(() => (f = App.Shown<LotusAPI.HW.Dialogs.FormMultiCamEx>().FirstOrDefault()) != null);
                f.Invoke((Action)(() =>
                {
                    // The buttons are collected once, one level below the form, and Add is pressed
                    // twice to make two cameras.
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
                // Capture returns one image per camera in dialog order: the dark folder first, R
                // 40, then the bright one, R 200.
                var shot = tc.Capture();
                Assert.Equal(40, shot[0].ToBitmap().GetPixel(3, 3).R);
                Assert.Equal(200, shot[1].ToBitmap().GetPixel(3, 3).R);
            }
            finally { tc.Disconnect(); }
            // After Disconnect, Capture returns two nulls instead of throwing.
            Assert.Equal(new LotusAPI.MV.Image[2], tc.Capture());

            // A program connects the same pair from a camera setting file instead.
            string file = Path.Combine(Path.GetTempPath(), "tc_" + Guid.NewGuid().ToString("N") + ".json");
            // The folders are listed in reverse order, and the frames must follow that file order:
            // bright first, then dark.
            File.WriteAllText(file, "[{\"ImageFolder\":\"" + bright + "\"},{\"ImageFolder\":\"" + dark + "\"}]");
            tc.Connect(file);
            try
            {
                var shot = tc.Capture();
                Assert.Equal(200, shot[0].ToBitmap().GetPixel(3, 3).R);
                Assert.Equal(40, shot[1].ToBitmap().GetPixel(3, 3).R);
            }
            finally { tc.Disconnect(); }

            // A file with one camera gives no pair, and no exception.
            File.WriteAllText(file, "[{\"ImageFolder\":\"" + bright + "\"}]");
            // Only one camera is listed, so Connect leaves the corrector disconnected and Capture
            // again returns two nulls.
            tc.Connect(file);
            try
            {
                Assert.False(tc.IsConnected);
                Assert.Equal(new LotusAPI.MV.Image[2], tc.Capture());
            }
            finally { tc.Disconnect(); File.Delete(file); }
        }

        // A call that waits in vain for a busy client gives up with a timeout and leaves the lock to
        // the call that holds it.
        [Fact]
        public async Task PlcClient_CallWaitingOnBusyClientTimesOutWithoutReleasingTheOthersLock()
        {
            using (var client = new PlcClient("PLC_NOBODY"))
            {
                // The first call is not awaited and holds the client for up to 400. The second,
                // limited to 200, finds the client busy and fails with an "is busy"
                // TimeoutException. The first then times out on its own, and a third call
                // afterward gets its own TimeoutException.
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
