// Stand-in for the outside library LotusAPI (alarm window, namespace LotusAPI.Controls.Dialogs), written
// from this project's callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LotusAPI.Controls.Dialogs
{
    // One top-most window ("AlarmDialog") that shows the alarm text, blinking when asked.
    public class AlarmDialog : Form
    {
        private static AlarmDialog m_dialog = null;
        private readonly Label m_text = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Segoe UI", 14F, FontStyle.Bold) };
        private readonly Timer m_timer = new Timer();

        private AlarmDialog()
        {
            Name = "AlarmDialog";
            Text = "Alarm";
            TopMost = true;
            ShowInTaskbar = false;
            Size = new Size(520, 220);
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.DarkRed;
            ForeColor = Color.White;
            Controls.Add(m_text);
            m_timer.Tick += (s, e) => BackColor = BackColor == Color.DarkRed ? Color.Black : Color.DarkRed;
        }

        public string Message => m_text.Text;

        public static void ShowAlarm(string message, bool blink, int interval_ms)
        {
            UiThread.Run(() =>
            {
                if (m_dialog == null || m_dialog.IsDisposed) m_dialog = new AlarmDialog();
                m_dialog.m_text.Text = message;
                m_dialog.m_timer.Interval = System.Math.Max(1, interval_ms);
                m_dialog.m_timer.Enabled = blink;
                if (!blink) m_dialog.BackColor = Color.DarkRed;
                if (!m_dialog.Visible) m_dialog.Show();
                return true;
            });
        }

        public static void HideAlarm()
        {
            UiThread.Run(() =>
            {
                if (m_dialog != null && !m_dialog.IsDisposed)
                {
                    m_dialog.m_timer.Enabled = false;
                    m_dialog.Hide();
                }
                return true;
            });
        }
    }
}
