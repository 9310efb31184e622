// Stand-in for the outside control library Abeo.Controls (dialog OK/Cancel strip), written from this
// project's callers.
using System.Windows.Forms;

namespace Abeo.Controls.ZeroCode
{
    // OK and CANCEL buttons at the foot of a dialog; CANCEL closes the form.
    public class PanelDialogResultButtons : Panel
    {
        public delegate void ButtonClickedEventHandler();

        public event ButtonClickedEventHandler OKClickedEvent;

        public PanelDialogResultButtons()
        {
            var cancel = new Button { Text = "CANCEL", Dock = DockStyle.Right, Width = 140, FlatStyle = FlatStyle.Flat, Name = "bt_Cancel" };
            var ok = new Button { Text = "OK", Dock = DockStyle.Right, Width = 140, FlatStyle = FlatStyle.Flat, Name = "bt_OK" };
            cancel.Click += (s, e) => FindForm()?.Close();
            ok.Click += (s, e) => OKClickedEvent?.Invoke();
            Controls.Add(ok);
            Controls.Add(cancel);
        }
    }
}
