// Stand-in for the outside library LotusAPI (robot controller clients of every vendor, namespace
// LotusAPI.Robotics.*), written from this project's callers. Each client is a plain stand-in for its
// controller: an in-memory controller whose pose, pose/frame variables and int/real variables read back
// what was written, REAL variables at the 32-bit float precision of a controller's registers. Kawasaki's
// terminal takes "NAME=value" lines and "PRINT a,b,..." lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using LotusAPI.Math;
using LotusAPI.Settings;

namespace LotusAPI.Robotics
{
    public interface IRobotBase
    {
        string Name { get; }
        string RobotType { get; }
    }

    public interface IRobotController : IRobotBase
    {
        bool IsConnected { get; }
        RobotSetting Setting { get; }
        bool Connect();
        void Disconnect();
        RobotPoseEx GetCurrentPose();
        double GetRealValue(int index);
        void SetRealValue(int index, double value);
    }

    // What a robot client is set up with; the in-memory controller needs nothing.
    public class RobotSetting : SettingBase
    {
    }

    public abstract class RobotControllerBase : IRobotController
    {
        protected readonly object m_lock = new object();
        private readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
        private readonly Dictionary<int, float> m_reals = new Dictionary<int, float>();
        private readonly Dictionary<string, RobotPoseEx> m_poses = new Dictionary<string, RobotPoseEx>();

        public string Name { get; }
        public abstract string RobotType { get; }
        public bool IsConnected { get; private set; } = false;
        public RobotSetting Setting { get; } = new RobotSetting();

        // The pose the robot stands at.
        protected RobotPoseEx CurrentPose { get; set; } = new RobotPoseEx();

        protected RobotControllerBase(string name)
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
        }

        public void StopPolling()
        {
        }

        protected void AssertConnected()
        {
            if (!IsConnected) throw new Exception("Robot[" + Name + "] is not connected");
        }

        // Poses go in and out as copies, as over a wire.
        protected static RobotPoseEx Copy(RobotPoseEx pose)
        {
            return pose == null ? null : JsonUtils.Read<RobotPoseEx>(JsonUtils.ToJson(pose, BindingFlags.Public | BindingFlags.Instance));
        }

        public RobotPoseEx GetCurrentPose()
        {
            AssertConnected();
            lock (m_lock) return Copy(CurrentPose);
        }

        public int GetInt32Value(int index)
        {
            AssertConnected();
            lock (m_lock) return m_ints.TryGetValue(index, out int v) ? v : 0;
        }

        public void SetInt32Value(int index, int value)
        {
            AssertConnected();
            lock (m_lock) m_ints[index] = value;
        }

        public double GetRealValue(int index)
        {
            AssertConnected();
            lock (m_lock) return m_reals.TryGetValue(index, out float v) ? v : 0;
        }

        public void SetRealValue(int index, double value)
        {
            AssertConnected();
            lock (m_lock) m_reals[index] = (float)value;
        }

        public RobotPoseEx GetPoseValue(int index) => GetPose(index.ToString());
        public void SetPoseValue(int index, RobotPoseEx pose) => SetPose(index.ToString(), pose);

        protected RobotPoseEx GetPose(string key)
        {
            AssertConnected();
            lock (m_lock)
            {
                if (!m_poses.TryGetValue(key, out RobotPoseEx pose)) throw new Exception("[" + Name + "] pose variable " + key + " is not defined");
                return Copy(pose);
            }
        }

        protected void SetPose(string key, RobotPoseEx pose)
        {
            AssertConnected();
            if (pose == null) throw new ArgumentNullException(nameof(pose));
            lock (m_lock) m_poses[key] = Copy(pose);
        }
    }
}

namespace LotusAPI.Robotics.Fanuc
{
    public class FanucRobotClient : RobotControllerBase
    {
        public FanucRobotClient(string name) : base(name)
        {
        }

        public override string RobotType => "Fanuc";

        // Position registers of a motion group.
        public RobotPoseEx GetPoseValue(int group, int index) => GetPose(group + ":" + index);
        public void SetPoseValue(int group, int index, RobotPoseEx pose) => SetPose(group + ":" + index, pose);
    }
}

namespace LotusAPI.Robotics.Yaskawa
{
    public enum ProtocolType { Normal, HighSpeed }

    public class YaskawaRobotClient : RobotControllerBase
    {
        public YaskawaRobotClient(string name) : base(name)
        {
        }

        public override string RobotType => "Yaskawa";
        public ProtocolType Protocol { get; set; } = ProtocolType.HighSpeed;
        public ProtocolType WriteProtocol { get; set; } = ProtocolType.HighSpeed;
    }
}

namespace LotusAPI.Robotics.Hyundai
{
    public class HyundaiRobotRPCClient : RobotControllerBase
    {
        public HyundaiRobotRPCClient(string name) : base(name)
        {
        }

        public override string RobotType => "Hyundai_Hi5";
    }

    public class HyundaiHi6RobotClient : RobotControllerBase
    {
        public HyundaiHi6RobotClient(string name) : base(name)
        {
        }

        public override string RobotType => "Hyundai_Hi6";
    }
}

namespace LotusAPI.Robotics.Doosan
{
    public class DoosanRobotClient : RobotControllerBase
    {
        public DoosanRobotClient(string name) : base(name)
        {
        }

        public override string RobotType => "Doosan";
    }
}

namespace LotusAPI.Robotics.TMRobot
{
    public class TMRobotClient : RobotControllerBase
    {
        public TMRobotClient(string name) : base(name)
        {
        }

        public override string RobotType => "TM";
    }
}

namespace LotusAPI.Robotics.ABB
{
    public class AbbRobotClient : RobotControllerBase
    {
        public AbbRobotClient(string name) : base(name)
        {
        }

        public override string RobotType => "ABB";
    }
}

namespace LotusAPI.Robotics.Kawasaki
{
    // Kawasaki's AS controller: named variables (case-insensitive) and a text terminal.
    public class KawasakiRobotClient : RobotControllerBase
    {
        private readonly Dictionary<string, float> m_vars = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, double[]> m_points = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Queue<string> m_output = new Queue<string>();

        public KawasakiRobotClient(string name) : base(name)
        {
        }

        public override string RobotType => "Kawasaki";

        public int GetIntVar(string name) => (int)System.Math.Round(GetRealVar(name));
        public void SetIntVar(string name, int value) => SetRealVar(name, value);

        public double GetRealVar(string name)
        {
            AssertConnected();
            lock (m_lock)
            {
                if (!m_vars.TryGetValue(name, out float v)) throw new Exception("[" + Name + "] variable " + name + " is not defined");
                return v;
            }
        }

        public void SetRealVar(string name, double value)
        {
            AssertConnected();
            lock (m_lock) m_vars[name] = (float)value;
        }

        // A named transformation variable set to a point (no rotation).
        public void SetPoseValue(string name, Point3d p)
        {
            AssertConnected();
            lock (m_lock) m_points[name] = new[] { p.X, p.Y, p.Z, 0, 0, 0 };
        }

        public RobotPoseEx GetPoseValue(string name)
        {
            AssertConnected();
            double[] v;
            lock (m_lock)
            {
                if (!m_points.TryGetValue(name, out v)) throw new Exception("[" + Name + "] pose " + name + " is not defined");
            }
            return new RobotPoseEx(new RobotPose(LotusAPI.Math.Utils.Trans4(v[0], v[1], v[2])), 0, 0, 0, RobotCoordinate.User0);
        }

        // The named poses that match a pattern in which '*' stands for any text, with their values.
        public List<KeyValuePair<string, List<double>>> GetPoseList(string pattern)
        {
            AssertConnected();
            var re = new Regex("^" + string.Join(".*", pattern.Split('*').Select(Regex.Escape)) + "$", RegexOptions.IgnoreCase);
            lock (m_lock)
            {
                return m_points.Where(x => re.IsMatch(x.Key)).OrderBy(x => x.Key)
                    .Select(x => new KeyValuePair<string, List<double>>(x.Key, x.Value.ToList())).ToList();
            }
        }

        // Runs terminal lines: "NAME=value" sets a variable, "PRINT a,b,..." prints their values on one line.
        public void Send(string command, string args)
        {
            AssertConnected();
            foreach (string raw in command.Split('\n'))
            {
                string line = raw.Trim();
                if (line == "") continue;
                lock (m_lock)
                {
                    if (line.StartsWith("PRINT ", StringComparison.OrdinalIgnoreCase))
                    {
                        var names = line.Substring(6).Split(',').Select(x => x.Trim());
                        m_output.Enqueue(string.Join(" ", names.Select(n => m_vars.TryGetValue(n, out float v)
                            ? v.ToString(CultureInfo.InvariantCulture) : "(undefined)")));
                    }
                    else
                    {
                        int eq = line.IndexOf('=');
                        if (eq <= 0 || !double.TryParse(line.Substring(eq + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out double v))
                        {
                            m_output.Enqueue("(E0102) Syntax error: " + line);
                            continue;
                        }
                        m_vars[line.Substring(0, eq).Trim()] = (float)v;
                    }
                }
            }
        }

        public string ReadLine()
        {
            lock (m_lock) return m_output.Count > 0 ? m_output.Dequeue() : "";
        }

        // Waits for the terminal prompt; the in-memory terminal is always back at the prompt.
        public void WaitPrompt(int timeout_s = 5)
        {
            AssertConnected();
        }
    }
}
