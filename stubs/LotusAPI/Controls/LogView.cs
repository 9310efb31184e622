// Stand-in for the outside library LotusAPI (LotusAPI.Controls.LogView), written from this project's callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LotusAPI.Controls
{
    // List of log lines, newest at the bottom, coloured by level; keeps the last MaxLines lines.
    public class LogView : ListBox
    {
        private const int MaxLines = 2000;

        private class Entry
        {
            public LogLevel Level;
            public string Text;
            public override string ToString() { return Text; }
        }

        public LogView()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            IntegralHeight = false;
            BorderStyle = BorderStyle.None;
            BackColor = Color.Black;
            ForeColor = Color.Gainsboro;
            Dock = DockStyle.Fill;
        }

        public void Add(LogLevel level, DateTime time, string message)
        {
            string head = time.ToString("HH:mm:ss.fff") + " [" + level.ToString().ToUpper() + "] ";
            BeginUpdate();
            foreach (var line in (message ?? "").Replace("\r", "").Split('\n'))
            {
                Items.Add(new Entry { Level = level, Text = head + line });
                head = new string(' ', 4);
            }
            while (Items.Count > MaxLines) Items.RemoveAt(0);
            EndUpdate();
            if (Items.Count > 0) TopIndex = Items.Count - 1;
        }

        public void Clear()
        {
            Items.Clear();
        }

        // A line is the font's height plus room for underscores below it.
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ItemHeight = Font.Height + 3;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count) return;
            var entry = (Entry)Items[e.Index];
            Color c = ForeColor;
            switch (entry.Level)
            {
                case LogLevel.Debug: c = Color.Gray; break;
                case LogLevel.Warn: c = Color.Orange; break;
                case LogLevel.Error: c = Color.Tomato; break;
            }
            using (var brush = new SolidBrush(c))
                e.Graphics.DrawString(entry.Text, Font, brush, e.Bounds.Location);
        }
    }

    // Logger that feeds a LogView, marshalled to the view's UI thread.
    public class LogViewLogger : ILogger
    {
        private readonly LogView m_view;

        public LogViewLogger(LogView view)
        {
            m_view = view;
        }

        public void Log(LogLevel level, DateTime time, string message)
        {
            if (m_view.IsDisposed) return;
            if (m_view.IsHandleCreated)
                m_view.BeginInvoke((Action)(() => m_view.Add(level, time, message)));
            else
                lock (m_view) m_view.Add(level, time, message);
        }
    }
}
