// Stand-in for the outside library LotusAPI (small utilities), written from this project's callers.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LotusAPI
{
    public static class Library
    {
        public static void Initialize() { Logger.Info("Library initialized."); }
        public static void Terminate() { Logger.Info("Library terminated."); }
    }

    public static class AppUtils
    {
        public static void RegisterUnhandledExceptionHandler()
        {
            Application.ThreadException += (o, e) => Logger.Error("Unhandled UI exception: " + e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (o, e) => Logger.Error("Unhandled exception: " + e.ExceptionObject);
        }
    }

    public static class ThreadUtils
    {
        // Single instance check: a pid file per executable in the temp folder.
        public static bool IsAppRunning()
        {
            Process me = Process.GetCurrentProcess();
            string exe = Path.GetFileNameWithoutExtension((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
            string file = Path.Combine(Path.GetTempPath(), exe + ".pid");
            try
            {
                int pid;
                if (File.Exists(file) && int.TryParse(File.ReadAllText(file), out pid) && pid != me.Id)
                {
                    using (var other = Process.GetProcessById(pid))
                    {
                        // Under Mono the process name is "mono": look at its command line instead.
                        string proc = "/proc/" + pid + "/cmdline";
                        string cmd = File.Exists(proc) ? File.ReadAllText(proc) : other.ProcessName;
                        if (!other.HasExited && cmd.Contains(exe)) return true;
                    }
                }
            }
            catch (ArgumentException)
            {
                // no process with that id any more
            }
            File.WriteAllText(file, me.Id.ToString());
            return false;
        }

        public static void DelayExecute(Action action, int ms)
        {
            Task.Delay(ms).ContinueWith(t =>
            {
                try { action(); }
                catch (Exception e) { Logger.Error("Delayed action failed: " + e.Message); }
            });
        }
    }

    public static class ChecksumUtils
    {
        // BSD 8-bit checksum: rotate right by one bit, then add the next byte.
        public static byte BSDChecksum8(byte[] data, int offset, int count)
        {
            int sum = 0;
            for (int i = offset; i < offset + count; i++)
            {
                sum = ((sum >> 1) | ((sum & 1) << 7)) & 0xFF;
                sum = (sum + data[i]) & 0xFF;
            }
            return (byte)sum;
        }
    }

    public static class StringUtils
    {
        // Lines "offset: hex bytes  ascii".
        public static string HexDump(byte[] data, int bytesPerLine)
        {
            var sb = new StringBuilder();
            for (int line = 0; line < data.Length; line += bytesPerLine)
            {
                sb.Append(line.ToString("X8")).Append(": ");
                var ascii = new StringBuilder();
                for (int i = line; i < line + bytesPerLine; i++)
                {
                    if (i < data.Length)
                    {
                        sb.Append(data[i].ToString("X2")).Append(' ');
                        ascii.Append(data[i] >= 0x20 && data[i] < 0x7F ? (char)data[i] : '.');
                    }
                    else
                    {
                        sb.Append("   ");
                    }
                }
                sb.Append(' ').Append(ascii).AppendLine();
            }
            return sb.ToString();
        }
    }

    // Network adapters are left alone on this machine: the requests are only logged.
    public static class NetUtils
    {
        public static void DisableAdapter(string name) { Logger.Info("NetUtils: disable adapter '" + name + "' (not done here)."); }
        public static void EnableAdapter(string name) { Logger.Info("NetUtils: enable adapter '" + name + "' (not done here)."); }
    }

    // An integer (or boolean) value shared between threads.
    public class ThreadSafeFlag
    {
        private int m_value;

        public ThreadSafeFlag(bool value) { Set(value); }
        public ThreadSafeFlag(int value) { Set(value); }

        public void Set(bool value) { Interlocked.Exchange(ref m_value, value ? 1 : 0); }
        public void Set(int value) { Interlocked.Exchange(ref m_value, value); }

        public static implicit operator bool(ThreadSafeFlag f) => Volatile.Read(ref f.m_value) != 0;
        public static explicit operator int(ThreadSafeFlag f) => Volatile.Read(ref f.m_value);
        public override string ToString() => Volatile.Read(ref m_value).ToString();
    }

    // Raises OnAlarm each time the clock reaches SetTime ("HH:mm"), once per matching minute; on the UI thread when a form is open.
    public class AlarmClock
    {
        private string m_time = "00:00";
        private DateTime m_lastFired = DateTime.MinValue;
        private readonly System.Threading.Timer m_timer;

        public event Action OnAlarm;

        public AlarmClock()
        {
            m_timer = new System.Threading.Timer(o => Check(), null, 1000, 1000);
        }

        public string SetTime
        {
            get { return m_time; }
            set
            {
                DateTime t = DateTime.ParseExact(value, "HH:mm", CultureInfo.InvariantCulture);
                m_time = t.ToString("HH:mm");
            }
        }

        private void Check()
        {
            DateTime now = DateTime.Now;
            if (now.ToString("HH:mm") != m_time || now - m_lastFired < TimeSpan.FromMinutes(1)) return;
            m_lastFired = now;
            Logger.Info("Alarm " + m_time);
            Action handler = OnAlarm;
            if (handler == null) return;
            Form form = UiThread.AnyForm();
            if (form != null && form.InvokeRequired) form.BeginInvoke(handler);
            else handler();
        }
    }

    public static class SolarizedColorPalette
    {
        public static Color Red => Color.FromArgb(220, 50, 47);
        public static Color Green => Color.FromArgb(133, 153, 0);
        public static Color Blue => Color.FromArgb(38, 139, 210);
    }
}

namespace LotusAPI.Utils
{
    public static class ControlUtils
    {
        // Clears a control's drawing error state so it paints again.
        public static void ResetExceptionState(Control c)
        {
            c.Invalidate();
        }

        // What the control shows, its children drawn over it back to front (DrawToBitmap alone draws no
        // children under Mono).
        public static Bitmap GetScreenCrop(Control c)
        {
            var bmp = new Bitmap(System.Math.Max(1, c.Width), System.Math.Max(1, c.Height));
            Draw(c, bmp, Point.Empty);
            return bmp;
        }

        private static void Draw(Control c, Bitmap bmp, Point at)
        {
            c.DrawToBitmap(bmp, new Rectangle(at, c.Size));
            for (int i = c.Controls.Count - 1; i >= 0; i--)
            {
                var k = c.Controls[i];
                if (k.Visible)
                    Draw(k, bmp, new Point(at.X + k.Left, at.Y + k.Top));
            }
        }
    }
}
