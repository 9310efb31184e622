/*
 * A label that, on each timer tick, samples this process's working set against total physical RAM,
 * and the used and total space of every ready drive. It shows these as one line of text and raises
 * OnResourceInfoUpdated with the same list. The timer is created and started in the constructor,
 * so sampling begins as soon as the control exists. Dispose stops the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WELDEFEN.UIControls
{
    [DefaultEvent("Load")]
    public class SystemResourceWatcher : System.Windows.Forms.Label
    {
        private IContainer components;

        /// <summary>
        /// A Windows Forms timer, so its Tick handler runs on the UI thread and may set Text
        /// directly.
        /// </summary>
        Timer m_tmr = new Timer();

        public delegate void ResourceInfoUpdated(List<ResourceInfo> infos);

        public event ResourceInfoUpdated OnResourceInfoUpdated;

        public class ResourceInfo
        {
            public ResourceInfo(string name, UInt64 total, UInt64 used)
            {
                Name  = name;
                Total = total;
                Used  = used;
            }
            public string Name { get; set; }
            public UInt64 Total { get; set; }
            public UInt64 Used { get; set; }

            /// <summary>
            /// Values are converted to GiB; below 1 GiB the used part is shown in MB, otherwise
            /// with two decimals and no unit, e.g. Used 512 MiB of 16 GiB gives "RAM: 512MB/16GB"
            /// and 1.5 GiB gives "RAM: 1.50/16GB".
            /// </summary>
            public override string ToString()
            {
                var used = (double)Used / (1024.0 * 1024.0 * 1024.0);
                var total = (double)Total / (1024.0 * 1024.0 * 1024.0);

                if (used < 1)
                    return Name + ": " + (used * 1024).ToString("0MB") + "/" + total.ToString("0GB");

                return Name + ": " + used.ToString("0.00") + "/" + total.ToString("0GB");
            }
        }

        [Category("WELDEFEN")]
        public int RefreshInterval { get { return m_tmr.Interval; } set { m_tmr.Interval = value; } }

        public SystemResourceWatcher()
        {
            InitializeComponent();

            m_tmr.Interval = 1000;

            // Total RAM is read once here and reused by every tick; only the used figures are
            // sampled again.
            var computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
            var totalRam = computerInfo.TotalPhysicalMemory;

            m_tmr.Tick += (o, e) =>
            {
                // Any exception while sampling is caught, so that tick leaves Text unchanged and
                // raises no event.
                try
                {
                    var infos = new List<ResourceInfo>();

                    using (var proc = Process.GetCurrentProcess())
                    {
                        infos.Add(new ResourceInfo("RAM", totalRam, (ulong)proc.WorkingSet64));

                        foreach (var drive in DriveInfo.GetDrives())
                        {
                            if (!drive.IsReady)
                                continue;

                            // The label is the first character of the drive name, e.g. "C" for
                            // "C:\", and used space is total size minus free space.
                            infos.Add(new ResourceInfo(string.Format("{0}", drive.Name[0]), (ulong)drive.TotalSize, (ulong)(drive.TotalSize - drive.TotalFreeSpace)));
                        }
                    }

                    // Every entry, the last one included, is followed by " | ".
                    string txt = "";
                    foreach (var info in infos)
                        txt = txt + info + " | ";

                    Text = txt;

                    if (OnResourceInfoUpdated != null)
                        OnResourceInfoUpdated(infos);

                }
                catch (Exception)
                {

                }

            };
            m_tmr.Start();

        }

        public SystemResourceWatcher(IContainer container) : this()
        {
            container.Add(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                m_tmr.Stop();
                m_tmr.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "SystemResourceWatcher";
            this.Size = new System.Drawing.Size(374, 28);
            this.ResumeLayout(false);

        }
    }
}
