// Stand-in for the outside docking library WinFormsUI.Docking, written from this project's callers.
// A dock content is a plain window here.
using System.Windows.Forms;

namespace WinFormsUI.Docking
{
    public class DockContent : Form
    {
        // When set, closing the window by the user only hides it, so its content survives.
        public bool HideOnClose { get; set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (HideOnClose && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
