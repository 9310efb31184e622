// Stand-in for the outside library LotusAPI (TitleBar, a window title bar control), written from this
// project's callers.
using System.Drawing;
using System.Windows.Forms;

namespace LotusAPI
{
    // A title bar: the AUTO/MANUAL label on the left and a panel for the program's own controls.
    public class TitleBar : UserControl
    {
        public Panel Panel { get; } = new Panel { Dock = DockStyle.Fill };
        public Label AutoManualLabel { get; } = new Label { Dock = DockStyle.Left, Width = 120, Text = "AUTO", TextAlign = ContentAlignment.MiddleCenter };

        public TitleBar()
        {
            Height = 48;
            Controls.Add(Panel);
            Controls.Add(AutoManualLabel);
        }
    }
}
