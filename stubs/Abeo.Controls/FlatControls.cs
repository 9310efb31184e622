// Stand-in for the outside control library Abeo.Controls (flat label, button and panel), written from
// this project's callers. The designer files set only standard properties, so the plain controls serve.
using System.Windows.Forms;

namespace Abeo.Controls
{
    public class FlatLabel : Label
    {
    }

    public class FlatButton : Button
    {
        public FlatButton()
        {
            FlatStyle = FlatStyle.Flat;
        }
    }

    public class FlatPanel : Panel
    {
    }
}
