// Stand-in for the outside control library Abeo.Controls (flat label, button and panel), written from
// this project's callers. The designer files set only standard properties, so the plain controls serve.
using System.Drawing;
using System.Windows.Forms;

namespace Abeo.Controls
{
    public class FlatLabel : Label
    {
        // Whether the operator may edit the text at run time.
        public bool RuntimeEditable { get; set; }
    }

    public class FlatButton : Button
    {
        public FlatButton()
        {
            FlatStyle = FlatStyle.Flat;
        }

        public Color BorderColor { get => FlatAppearance.BorderColor; set => FlatAppearance.BorderColor = value; }
        public int BorderSize { get => FlatAppearance.BorderSize; set => FlatAppearance.BorderSize = value; }
        public Color MouseDownBackColor { get => FlatAppearance.MouseDownBackColor; set => FlatAppearance.MouseDownBackColor = value; }
        public Color MouseOverBackColor { get => FlatAppearance.MouseOverBackColor; set => FlatAppearance.MouseOverBackColor = value; }
    }

    public class FlatPanel : Panel
    {
    }
}
