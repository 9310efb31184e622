// Stand-in for the outside docking library WinFormsUI.Docking, written from this project's callers.
// A dock content is a plain window here.
using System.Windows.Forms;

namespace WinFormsUI.Docking
{
    public class DockContent : Form
    {
        // When set, closing the window by the user only hides it, so its content survives.
        public bool HideOnClose { get; set; }

        // The panel this content is docked in, or null for a floating window.
        public DockPanel DockPanel { get; private set; }

        // Docks the content into the panel as a child window that fills it.
        public void Show(DockPanel panel)
        {
            DockPanel = panel;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            if (Parent != panel) panel.Controls.Add(this);
            Show();
            BringToFront();
        }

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
