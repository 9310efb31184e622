// Stand-in for the outside library LotusAPI (LotusAPI.HW cameras), written from this project's callers.
// The camera is a device: this stand-in serves frames from the image files of a folder.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using LotusAPI.Controls.Editors;
using Image = LotusAPI.MV.Image;

namespace LotusAPI.HW
{
    public enum CameraType { DEFAULT }

    public enum Camera_TriggerSource { Software, Line1, Line2 }

    public enum Camera_TriggerEdge { RisingEdge, FallingEdge }

    public enum Camera_PixelFormat { MONO_8, BAYER_BGGR8, BAYER_GBRG8, BAYER_GRBG8, BAYER_BG8 }

    public delegate void DeviceStatusChangedHandler(IDevice sender, string event_name, string[] args);

    public interface IDevice
    {
        bool IsConnected { get; }
    }

    public class DeviceInfo
    {
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string Signature { get { return Name + "[" + SerialNumber + "]"; } }

        public override string ToString()
        {
            return "Name: " + Name + "\nSerial: " + SerialNumber;
        }

        public void Write(Json node)
        {
            node["Name"] = Name;
            node["SerialNumber"] = SerialNumber;
        }
    }

    // File-backed camera: each grab returns the next image file of ImageFolder (name order, cycling),
    // decimated and converted to PixelFormat (gray, or a Bayer mosaic of the file's colours).
    public class CameraDevice : IDevice
    {
        private static readonly string[] m_extensions = { ".png", ".jpg", ".jpeg", ".bmp" };
        private string[] m_files = new string[0];
        private int m_next;
        private Size m_sensor;
        private bool m_connected;

        public event DeviceStatusChangedHandler StatusChangedEvent;

        public CameraDevice() : this(CameraType.DEFAULT)
        {
        }

        public CameraDevice(CameraType type)
        {
            Type = type;
        }

        public CameraType Type { get; set; }
        public string Name { get; set; } = "Camera";
        public string SerialNumber { get; set; } = "";
        [Editor(typeof(DirectoryLocationEditor), typeof(UITypeEditor))]
        public string ImageFolder { get; set; } = "";
        public Camera_PixelFormat PixelFormat { get; set; } = Camera_PixelFormat.MONO_8;
        public int DecimationHorizontal { get; set; } = 1;
        public int DecimationVertical { get; set; } = 1;
        public int BufferCount { get; set; } = 1;
        public bool EnableAutoReconnect { get; set; } = true;

        // Exposure and trigger delay in microseconds. With EnableTrigger a capture takes the frame of a
        // trigger pulse: the "pulse_low <ms>" command of a camera whose Output1 is on fires the trigger
        // line (Line1) of every camera.
        public double ExposureTime { get; set; } = 10000;
        public bool EnableGamma { get; set; }
        public double Gamma { get; set; } = 1;
        public bool Output1 { get; set; }
        public Camera_TriggerSource TriggerSource { get; set; } = Camera_TriggerSource.Software;
        public Camera_TriggerEdge TriggerEdge { get; set; } = Camera_TriggerEdge.RisingEdge;
        public double TriggerDelay { get; set; }
        public bool EnableTrigger { get; set; }

        private static int m_line1Pulses = 0;
        private int m_seenPulses;
        private bool m_acquiring;

        public void StartAcquisition()
        {
            if (!m_connected) throw new Exception("Camera " + DeviceInfo.Signature + " is not connected");
            m_seenPulses = m_line1Pulses;
            m_acquiring = true;
        }

        public void StopAcquisition()
        {
            m_acquiring = false;
        }

        public void ExecuteCommand(string command)
        {
            string[] tk = command.Split(' ');
            if (tk[0] != "pulse_low" || tk.Length != 2 || !int.TryParse(tk[1], out int ms) || ms <= 0)
                throw new Exception("Camera " + DeviceInfo.Signature + ": unknown command '" + command + "'");
            if (!Output1) throw new Exception("Camera " + DeviceInfo.Signature + ": output 1 is off");
            System.Threading.Thread.Sleep(ms);
            System.Threading.Interlocked.Increment(ref m_line1Pulses);
        }

        // One frame of a started acquisition; a triggered camera needs a pulse on its line since the start.
        public Image Capture()
        {
            if (!m_acquiring) throw new Exception("Camera " + DeviceInfo.Signature + ": acquisition is not started");
            if (EnableTrigger)
            {
                if (TriggerSource != Camera_TriggerSource.Line1 || m_line1Pulses == m_seenPulses)
                    throw new TimeoutException("Camera " + DeviceInfo.Signature + ": no trigger");
                m_seenPulses = m_line1Pulses;
            }
            return Grab();
        }

        public bool IsConnected { get { return m_connected; } }
        public DeviceInfo DeviceInfo { get { return new DeviceInfo { Name = Name, SerialNumber = SerialNumber }; } }
        public Size Resolution
        {
            get { return new Size(m_sensor.Width / System.Math.Max(1, DecimationHorizontal), m_sensor.Height / System.Math.Max(1, DecimationVertical)); }
        }

        // No bus to enumerate: file cameras are only those named in the settings.
        public DeviceInfo[] GetDevices()
        {
            return new DeviceInfo[0];
        }

        public bool Connect()
        {
            try
            {
                Scan();
                m_connected = true;
                Logger.Info("Camera " + DeviceInfo.Signature + " connected: " + m_files.Length + " images in " + ImageFolder);
                Raise("EVENT_CONNECTED");
            }
            catch (Exception e)
            {
                m_connected = false;
                Logger.Error("Camera " + DeviceInfo.Signature + " connection failed: " + e.Message);
            }
            return m_connected;
        }

        public void Disconnect()
        {
            m_connected = false;
        }

        // Applies edited settings: the folder is read again.
        public void Invalidate()
        {
            if (m_connected) Scan();
        }

        // Frames are always full size, so the region of interest is the whole sensor.
        public void ResetROI()
        {
        }

        public override string ToString()
        {
            return DeviceInfo.Signature;
        }

        private void Scan()
        {
            if (string.IsNullOrEmpty(ImageFolder) || !Directory.Exists(ImageFolder))
                throw new DirectoryNotFoundException("Image folder not found: '" + ImageFolder + "'");
            var files = Directory.GetFiles(ImageFolder)
                .Where(f => m_extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal).ToArray();
            if (files.Length == 0)
                throw new FileNotFoundException("No image files in " + ImageFolder);
            using (var bmp = new Bitmap(files[0]))
                m_sensor = bmp.Size;
            m_files = files;
            m_next = 0;
        }

        private void Raise(string name)
        {
            StatusChangedEvent?.Invoke(this, name, new string[0]);
        }

        // Next frame; on a read failure the camera is lost and EVENT_DISCONNECTED is raised.
        internal Image Grab()
        {
            if (!m_connected && !(EnableAutoReconnect && Connect()))
                return null;
            var files = m_files;
            string file = files[m_next % files.Length];
            m_next = (m_next + 1) % files.Length;
            try
            {
                using (var bmp = new Bitmap(file))
                    return Convert(bmp);
            }
            catch (Exception e)
            {
                Logger.Error("Camera " + DeviceInfo.Signature + " lost: " + e.Message);
                m_connected = false;
                Raise("EVENT_DISCONNECTED");
                return null;
            }
        }

        // Sensor layout (top-left 2x2) per format, chosen so that the program's demosaic followed by
        // BGR2RGB gives back the file's colours.
        private string Layout()
        {
            switch (PixelFormat)
            {
                case Camera_PixelFormat.BAYER_BGGR8: return "RGGB";
                case Camera_PixelFormat.BAYER_GBRG8: return "GBRG";
                case Camera_PixelFormat.BAYER_GRBG8: return "GRBG";
                case Camera_PixelFormat.BAYER_BG8: return "GBRG";
                default: return null;
            }
        }

        private Image Convert(Bitmap src)
        {
            int dh = System.Math.Max(1, DecimationHorizontal), dv = System.Math.Max(1, DecimationVertical);
            int w = src.Width / dh, h = src.Height / dv;
            var sd = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            var bgr = new byte[sd.Stride * src.Height];
            Marshal.Copy(sd.Scan0, bgr, 0, bgr.Length);
            src.UnlockBits(sd);

            string layout = Layout();
            using (var dst = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                var dd = dst.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                var row = new byte[dd.Stride];
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        int i = y * dv * sd.Stride + x * dh * 3;
                        int v = layout == null
                            ? (bgr[i] * 29 + bgr[i + 1] * 150 + bgr[i + 2] * 77) >> 8
                            : bgr[i + "BGR".IndexOf(layout[(y & 1) * 2 + (x & 1)])];
                        row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = (byte)v;
                    }
                    Marshal.Copy(row, 0, dd.Scan0 + y * dd.Stride, row.Length);
                }
                dst.UnlockBits(dd);
                // Equal B, G and R make the gray conversion exact.
                return Image.FromBitmap(dst).ToGray();
            }
        }
    }
}
