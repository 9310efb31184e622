// Stand-in for the outside library LotusAPI (LotusAPI.HW camera dialogs), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace LotusAPI.HW.Dialogs
{
    // Edits the camera list of a camera setting file; the caller saves Cameras after OK.
    public class FormMultiCamera : Form
    {
        private readonly ListBox m_list = new ListBox { Dock = DockStyle.Top, Height = 100, IntegralHeight = false };
        private readonly PropertyGrid m_grid = new PropertyGrid { Dock = DockStyle.Fill };

        public List<CameraDevice> Cameras { get; } = new List<CameraDevice>();

        public FormMultiCamera(string settingFile)
        {
            Text = "Cameras";
            Size = new Size(350, 560);
            try
            {
                if (File.Exists(settingFile))
                    Cameras.AddRange(JsonUtils.Read<List<CameraDevice>>(Json.ReadFromFile(settingFile), BindingFlags.Instance | BindingFlags.Public));
            }
            catch (Exception e)
            {
                Logger.Error("Camera settings not read: " + e.Message);
            }

            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            bar.Controls.Add(MakeButton("Add", () =>
            {
                Cameras.Add(new CameraDevice(CameraType.DEFAULT) { Name = "Camera" + (Cameras.Count + 1) });
                Reload(Cameras.Count - 1);
            }));
            bar.Controls.Add(MakeButton("Remove", () =>
            {
                int i = m_list.SelectedIndex;
                if (i < 0) return;
                Cameras.RemoveAt(i);
                Reload(System.Math.Min(i, Cameras.Count - 1));
            }));
            bar.Controls.Add(MakeButton("OK", () => { DialogResult = DialogResult.OK; Close(); }));
            bar.Controls.Add(MakeButton("Cancel", () => { DialogResult = DialogResult.Cancel; Close(); }));

            m_list.SelectedIndexChanged += (s, e) => m_grid.SelectedObject = m_list.SelectedItem;
            m_grid.PropertyValueChanged += (s, e) => Reload(m_list.SelectedIndex);
            Controls.Add(m_grid);
            Controls.Add(m_list);
            Controls.Add(bar);
            Reload(0);
        }

        private static Button MakeButton(string text, Action action)
        {
            var b = new Button { Text = text, Width = 75 };
            b.Click += (s, e) => action();
            return b;
        }

        private void Reload(int select)
        {
            m_list.Items.Clear();
            foreach (var cam in Cameras) m_list.Items.Add(cam);
            m_list.SelectedIndex = select < Cameras.Count ? select : -1;
            if (m_list.SelectedIndex < 0) m_grid.SelectedObject = null;
        }
    }

    // Connects to the cameras of a camera setting file (or those added here): on OK the list is saved to
    // the file, when one is named, and each camera is connected.
    public class FormMultiCamEx : FormMultiCamera
    {
        private readonly string m_settingFile;

        public FormMultiCamEx(string settingFile) : base(settingFile)
        {
            m_settingFile = settingFile;
            Text = "Connect cameras";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(m_settingFile))
                    JsonUtils.ToJson(Cameras, BindingFlags.Instance | BindingFlags.Public).Save(m_settingFile);
                foreach (var cam in Cameras) cam.Connect();
            }
            base.OnFormClosing(e);
        }
    }
}
