// Stand-in for the outside control library Abeo.Controls (busy window shown while work runs), written
// from this project's callers.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Abeo.Controls.Dialogs
{
    // A small modal window with a message, open while the work runs on a worker thread; an error of
    // the work is thrown to the caller once the window closes.
    public class FormWorkingProgress : Form
    {
        public static void DoWork(string message, Action work)
        {
            using (var form = new FormWorkingProgress { Name = "FormWorkingProgress", Text = message, ClientSize = new Size(320, 60), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, ControlBox = false })
            {
                form.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                Task task = null;
                form.Shown += (s, e) => task = Task.Run(work).ContinueWith(t => form.BeginInvoke((Action)form.Close));
                form.ShowDialog();
                task?.Wait();
            }
        }
    }
}

namespace Abeo.Controls
{
    public static class Utils
    {
        // Runs the work behind a busy window.
        public static void ShowBusyForm(string message, Action work) => Dialogs.FormWorkingProgress.DoWork(message, work);
    }
}
