// Stand-in for the outside library LotusAPI (LotusAPI.HW camera dialogs), written from this project's callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LotusAPI.HW
{
    // Dialog that sets up one camera and connects it; Camera holds it after OK.
    public class FormCameraConnect : Form
    {
        private readonly CameraDevice m_camera = new CameraDevice(CameraType.DEFAULT);

        public CameraDevice Camera { get; private set; }

        public FormCameraConnect()
        {
            Text = "Connect camera";
            Size = new Size(400, 450);
            StartPosition = FormStartPosition.CenterParent;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = m_camera };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var connect = new Button { Text = "Connect" };
            connect.Click += (s, e) =>
            {
                if (m_camera.Connect())
                {
                    Camera = m_camera;
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogUtils.ShowErrMsg("Camera connection failed: " + m_camera.ImageFolder);
                }
            };
            bar.Controls.Add(cancel);
            bar.Controls.Add(connect);
            Controls.Add(grid);
            Controls.Add(bar);
            AcceptButton = connect;
            CancelButton = cancel;
        }
    }
}
