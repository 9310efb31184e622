/*
 * Dockable pane that builds one T, docks it to fill the pane and exposes it as View for callers to
 * configure.
 */
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContent_<T> : WinFormsUI.Docking.DockContent where T : Control, new()
    {
        public T View { get; protected set; }
        public DockContent_()
        {
            InitializeComponent();
            
            View = new T();
            SuspendLayout();
            Controls.Add(View);
            View.Dock = DockStyle.Fill;
            ResumeLayout();
        }
    }
}
