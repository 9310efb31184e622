/*
 * Exercises the program's controller link over Ethernet and RS232. The test object registers
 * itself as a log sink, so assertions can look for logged text. Tests drive the running app in two
 * ways: through reflection on private handlers of the main form and private fields of the
 * controller server, and through a Line client on the app's port. TimeOut shortens the keep-alive
 * timeout so a link drop happens within about a second, then restores it. The serial test builds a
 * pty pair with socat, points the PortName setting at one end and exchanges framed messages on the
 * other. Its finally block switches back to Ethernet and waits until the server logs that it is
 * waiting for a connection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using LotusAPI;
using WELDEFEN.App.SealerInspection;
using WELDEFEN.App.SealerInspection.Hardware;
using Xunit;

namespace WELDEFEN.Tests
{
    /// <summary>
    /// Tests in the "App" collection never run in parallel with each other and receive the same App
    /// instance.
    /// </summary>
    [Collection("App")]
    public class ControllerLinkTests : IDisposable, ILogger
    {
        readonly App m_app;
        /// <summary>
        /// The logger callback may run on other threads, so every access to this list locks it.
        /// </summary>
        readonly List<string> m_log = new List<string>();
        ControllerServer Server => Global.ControllerServer;

        /// <summary>
        /// xUnit builds a new instance per test, so each test registers its own sink here and
        /// removes it in Dispose.
        /// </summary>
        public ControllerLinkTests(App app) { m_app = app; Logger.Add(this); }
        public void Dispose() => Logger.Remove(this);
        void ILogger.Log(LogLevel level, DateTime time, string message) { lock (m_log) m_log.Add(level + " " + message); }
        /// <summary>
        /// Substring match over everything logged since this instance was registered.
        /// </summary>
        bool Logged(string text) { lock (m_log) return m_log.Any(x => x.Contains(text)); }

        /// <summary>
        /// Runs on the UI thread through App.Invoke. EndCycle is called with no arguments; any
        /// other name is invoked as an event handler with (null, EventArgs.Empty).
        /// </summary>
        void Call(string method) => m_app.Invoke(() => m_app.Main.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(m_app.Main, method == "EndCycle" ? null : new object[] { null, EventArgs.Empty }));

        // Drops the link by the keep-alive timeout (1 s), then restores the timeout.
        void TimeOut()
        {
            // The ThreadSafeFlag is read as an int by explicit conversion. The finally below puts
            // the old value back even if the wait fails, so later tests keep the normal timeout.
            var timeout = m_app.Field<ThreadSafeFlag>(Server, "m_keepAliveTimeout");
            int old = (int)timeout;
            timeout.Set(1);
            // A false CTL status indicator means the server has dropped the link.
            try { App.Wait(() => !m_app.Status<bool>("CTL")); }
            finally { timeout.Set(old); }
        }

        [Fact]
        public void Ethernet_KeepAliveAnswersModeStatusShowsPeerTimeoutDropsAndListensAgain()
        {
            using (var line = new Line(m_app.Port))
            {
                line.Send("RY");
                // While the program is in its starting mode, the keep-alive RY is answered with
                // RY1.
                Assert.Equal("RY1", line.Reply());
                // The status text shows the peer address, which is this client's local endpoint.
                App.Wait(() => m_app.Status<bool>("CTL") && m_app.Status<string>("CTL", "Text") == line.Client.Client.LocalEndPoint.ToString());
                Call("autoManual_DoubleClick");
                try
                {
                    line.Send("RY");
                    // After the double-click handler has switched the mode, the same keep-alive is
                    // answered with RY0.
                    Assert.Equal("RY0", line.Reply());
                }
                finally { Call("autoManual_DoubleClick"); }
                TimeOut();
                // The message carries the 1 s timeout that TimeOut set.
                Assert.True(Logged("No data received in the past 1s"));
            }
            // Connecting again after the drop shows that the server is listening again.
            using (var line = new Line(m_app.Port))
            {
                line.Send("RY");
                Assert.Equal("RY1", line.Reply());
            }
        }

        // Mono 6.8 opens a serial port only after setting DTR/RTS, which a pty refuses on Linux >= 5.13
        // (ENOTTY): for this process that call becomes a no-op (getpid, found through the helper's libc).
        [DllImport("__Internal")]
        static extern void mono_dllmap_insert(IntPtr image, string dll, string func, string tdll, string tfunc);

        // Frames below: STX 'V' payload, BSD 8-bit checksum of those bytes as two hex chars, ETX.
        [Fact]
        public void Serial_ChecksummedFramesAcceptedCorruptRejectedSoftDisconnect()
        {
            // The current PortName is read before it is replaced, so the finally block can restore
            // it.
            string dir = Directory.CreateDirectory(m_app.Root + "/tty").FullName, oldPort = Registry.GetStringValue("Setting", "PortName", "COM1");
            // socat links two ptys: A is given to the program and B is opened by the test.
            var socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={dir}/A pty,raw,echo=0,link={dir}/B") { UseShellExecute = false });
            var sp = new SerialPort(dir + "/B", 19200) { ReadTimeout = 10000 };
            try
            {
                // socat creates the links asynchronously, so the test waits for both paths to
                // appear.
                App.Wait(() => File.Exists(dir + "/A") && File.Exists(dir + "/B"));
                Registry.SetValue("Setting", "PortName", dir + "/A");
                // Installed before SetLink switches the program to RS232, which is when the
                // program opens the port.
                mono_dllmap_insert(IntPtr.Zero, "MonoPosixHelper", "set_signal", "libMonoPosixHelper.so", "getpid");
                SetLink(ControllerServer.LinkType.RS232);
                sp.Open();
                // Each char is cast to one byte, so STX and ETX go out unchanged whatever encoding
                // the SerialPort uses.
                Action<string> send = s => sp.Write(s.ToCharArray().Select(c => (byte)c).ToArray(), 0, s.Length);
                // Reads up to and including ETX (byte 3). The 10 s ReadTimeout makes a missing
                // reply throw instead of hang.
                Func<string> read = () => { var sb = new StringBuilder(); int b; while ((b = sp.ReadByte()) != 3) sb.Append((char)b); return sb + "\u0003"; };

                // The checksum also covers STX. Start 0, add 02 = 02; rotate right to 01, add 56 =
                // 57; rotate to AB, add 52 = FD; rotate to FE, add 59 = 157, kept as 57. The reply
                // VRY1 continues from 57: rotate to AB, add 31 = DC.
                send("\u0002VRY57\u0003");
                Assert.Equal("\u0002VRY1DC\u0003", read());
                // In serial mode the status text is the port path and baud rate.
                Assert.Equal(dir + "/A@19200", m_app.Status<string>("CTL", "Text"));

                // Same frame with a wrong checksum: the program gives no reply and logs the
                // expected and received sums plus a hex dump of the whole frame.
                send("\u0002VRY58\u0003");
                App.Wait(() => Logged("expected 0x57, but received 0x58") && Logged("Hex dump:\n00000000: 02 56 52 59 35 38 03"));

                Call("EndCycle");
                // The verdict is sent in the same framing; with STX counted, the checksum of VNG
                // works out to 43.
                Assert.Equal("\u0002VNG43\u0003", read());

                // After the keep-alive drop, the port stays open: the next valid frame is answered
                // and CTL turns true again.
                TimeOut();
                send("\u0002VRY57\u0003");
                Assert.Equal("\u0002VRY1DC\u0003", read());
                App.Wait(() => m_app.Status<bool>("CTL"));
            }
            finally
            {
                // Clearing the log makes the "Waiting for connection" wait below match only
                // messages from after the switch back.
                lock (m_log) m_log.Clear();
                SetLink(ControllerServer.LinkType.Ethernet);
                Registry.SetValue("Setting", "PortName", oldPort);
                sp.Dispose();
                socat.Kill();
                socat.Dispose();
            }
            App.Wait(() => Logged("Waiting for connection"), 20000);
            // Switching back to Ethernet leaves the serial port closed, the indicator text "ETH"
            // and no connection.
            Assert.False(m_app.Field<SerialPort>(Server, "m_sp").IsOpen);
            Assert.Equal("ETH", m_app.Status<string>("CTL", "Text"));
            Assert.False(m_app.Status<bool>("CTL"));
        }

        void SetLink(ControllerServer.LinkType type)
        {
            // Armed before Interface is set and awaited after it, so the change goes through the
            // program's permission prompt.
            var permit = User.Permit();
            Server.Interface = type;
            permit.Wait();
        }
    }
}
