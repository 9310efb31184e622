// Stand-in for the outside library LotusAPI (the AbeoScan 3-D scanner, its manager and connect dialog),
// written from this project's callers. The scanner is a plain stand-in for its device: each scan serves
// the point cloud of the file named by CloudFile (.ply or .asd), cut to the ROI when one is set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LotusAPI.HW;
using LotusAPI.Math;

namespace LotusAPI.MV
{
    public class ScanProjector
    {
        public DeviceInfo DeviceInfo { get; } = new DeviceInfo { Name = "Projector", SerialNumber = "" };
    }

    public class AbeoScan : IDevice
    {
        public string Name { get; set; } = "AbeoScan";
        public string Profile { get; set; } = "Default";
        public string CloudFile { get; set; } = "";
        public CameraDevice Camera { get; } = new CameraDevice { Name = "AbeoScan.Camera" };
        public ScanProjector Projector { get; } = new ScanProjector();
        public Rect2i ROI { get; private set; } = new Rect2i(0, 0, 0, 0);
        public bool IsConnected { get; private set; } = false;

        public bool Connect()
        {
            IsConnected = File.Exists(CloudFile);
            if (IsConnected) Logger.Log("[" + Name + "] connected (" + CloudFile + ")");
            else Logger.Error("[" + Name + "] scanner not found: no cloud file '" + CloudFile + "'");
            return IsConnected;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        // Applies changed settings; nothing is cached between scans.
        public void Invalidate()
        {
        }

        public void SetROI(Rect2i roi)
        {
            ROI = roi;
        }

        public void ResetROI()
        {
            ROI = new Rect2i(0, 0, 0, 0);
        }

        public Pointcloud Scan()
        {
            if (!IsConnected) throw new Exception("[" + Name + "] scanner is not connected");
            Pointcloud pc = Path.GetExtension(CloudFile).ToLowerInvariant() == ".ply"
                ? Pointcloud.ReadPLY(CloudFile) : new Pointcloud(GObject.ReadASD(CloudFile));
            if (ROI.Area > 0)
                pc = pc.Extract(new[] { new Point2i(ROI.Left, ROI.Top), new Point2i(ROI.Right, ROI.Top), new Point2i(ROI.Right, ROI.Bottom), new Point2i(ROI.Left, ROI.Bottom) });
            return pc;
        }

        public override string ToString() => Name;
    }

    // The scanners of a station, by index.
    public class AbeoScanManager : DeviceManager<AbeoScan>
    {
        public AbeoScanManager(params AbeoScan[] scanners) : base(scanners)
        {
        }

        // The scanners by name.
        public Dictionary<string, AbeoScan> GetDict() => this.ToDictionary(x => x.Name);
    }

    public static partial class Utils
    {
        // A scanner set up from its settings node (Name, CloudFile) for the given profile, connected.
        public static AbeoScan ConnectScanner(Json node, string profile)
        {
            var scanner = new AbeoScan
            {
                Name = node["Name"].GetString("AbeoScan"),
                CloudFile = node["CloudFile"].GetString(""),
                Profile = profile,
            };
            scanner.Connect();
            return scanner;
        }
    }
}

namespace LotusAPI.HW
{
    // The devices of a station, by index.
    public class DeviceManager<T> : IEnumerable<T> where T : IDevice
    {
        private readonly List<T> m_devices;

        public DeviceManager(params T[] devices)
        {
            m_devices = devices.ToList();
        }

        public T this[int i] => m_devices[i];

        public bool IsConnected(int i) => i >= 0 && i < m_devices.Count && m_devices[i] != null && m_devices[i].IsConnected;

        public IEnumerator<T> GetEnumerator() => m_devices.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // The laser sensors (LZ) of a station, by index.
    public class LZManager : DeviceManager<IDevice>
    {
    }
}

namespace LotusAPI.Controls
{
    // Picks the cloud file of a scanner and connects it.
    public class FormAbeoscanConnect : Form
    {
        public LotusAPI.MV.AbeoScan Scanner { get; } = new LotusAPI.MV.AbeoScan();

        public FormAbeoscanConnect()
        {
            Text = "Connect scanner";
            Width = 420;
            Height = 300;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = Scanner };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var ok = new Button { Text = "OK" };
            ok.Click += (s, e) =>
            {
                if (!Scanner.Connect())
                {
                    DialogUtils.ShowErrMsg("Failed to connect " + Scanner.Name);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            bar.Controls.Add(ok);
            bar.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(bar);
        }
    }
}
