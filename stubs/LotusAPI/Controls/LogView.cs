// Stand-in for the outside library LotusAPI (LotusAPI.Controls.LogView), written from this project's callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LotusAPI.Controls
{
    public enum LogDateTimeFormat { Time, TimeOnly }

    // List of log lines, newest at the bottom, coloured by level; keeps the last LineBuffer lines.
    public class LogView : ListBox
    {
        public int LineBuffer { get; set; } = 2000;
        public bool ShowDateTime { get; set; } = true;
        public LogDateTimeFormat DateTimeFormat { get; set; } = LogDateTimeFormat.Time;
        public bool ReadOnly { get; set; } = true;
        public int UpdateInterval { get; set; } = 100;
        public Color ColorNormal { get; set; } = Color.Gainsboro;
        public Color ColorDateTime { get; set; } = Color.Gray;
        public Color ColorDebug { get; set; } = Color.Gray;
        public Color ColorTrace { get; set; } = Color.Gray;
        public Color ColorInfo { get; set; } = Color.Gainsboro;
        public Color ColorSuccess { get; set; } = Color.LimeGreen;
        public Color ColorWarning { get; set; } = Color.Orange;
        public Color ColorError { get; set; } = Color.Tomato;
        public Color ColorFatal { get; set; } = Color.Magenta;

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
            string head = (ShowDateTime ? time.ToString("HH:mm:ss.fff") + " " : "") + "[" + level.ToString().ToUpper() + "] ";
            BeginUpdate();
            foreach (var line in (message ?? "").Replace("\r", "").Split('\n'))
            {
                Items.Add(new Entry { Level = level, Text = head + line });
                head = new string(' ', 4);
            }
            while (Items.Count > LineBuffer) Items.RemoveAt(0);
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
            Color c = ColorNormal;
            switch (entry.Level)
            {
                case LogLevel.Debug: c = ColorDebug; break;
                case LogLevel.Info: c = ColorInfo; break;
                case LogLevel.Warn: c = ColorWarning; break;
                case LogLevel.Error: c = ColorError; break;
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
