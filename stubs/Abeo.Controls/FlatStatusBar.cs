// Stand-in for the outside control library Abeo.Controls (ZeroCode status bar), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Abeo.Controls.ZeroCode
{
    // Bottom status bar: named status items on the left, memory use and a clock on the right.
    public class FlatStatusBar : Control
    {
        private readonly Timer m_timer = new Timer { Interval = 1000 };
        private int m_fixedHeight;

        public FlatStatusBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            StatusItems = new FlatStatusItems { Dock = DockStyle.Left };
            Controls.Add(StatusItems);
            m_timer.Tick += (s, e) => Invalidate();
            m_timer.Start();
        }

        public FlatStatusItems StatusItems { get; }

        // Turns the status item of the given name on or off.
        public void SetStatus(string name, bool on)
        {
            StatusItems.SetStatus(name, on);
        }
        public Color ClockColor { get; set; }
        public Color FreeColor { get; set; }
        public Color LowUseColor { get; set; }
        public Color MediumUseColor { get; set; }
        public Color HighUseColor { get; set; }

        public int FixedHeight
        {
            get { return m_fixedHeight; }
            set
            {
                m_fixedHeight = value;
                Height = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string clock = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            int clockWidth = TextRenderer.MeasureText(clock, Font).Width + 8;
            var clockRect = new Rectangle(Width - clockWidth, 0, clockWidth, Height);
            TextRenderer.DrawText(e.Graphics, clock, Font, clockRect, ClockColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            double use = MemoryUse();
            if (use < 0)
            {
                return;
            }
            var bar = new Rectangle(clockRect.Left - 124, 3, 120, Height - 6);
            using (var free = new SolidBrush(FreeColor))
            using (var used = new SolidBrush(use < 0.5 ? LowUseColor : use < 0.8 ? MediumUseColor : HighUseColor))
            {
                e.Graphics.FillRectangle(free, bar);
                e.Graphics.FillRectangle(used, bar.X, bar.Y, (int)(bar.Width * use), bar.Height);
            }
            TextRenderer.DrawText(e.Graphics, string.Format("MEM {0:0}%", use * 100), Font, bar, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        // Share of the machine's memory in use, from /proc/meminfo; -1 where that is not available.
        private static double MemoryUse()
        {
            const string path = "/proc/meminfo";
            if (!File.Exists(path))
            {
                return -1;
            }
            double total = 0, available = 0;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2) continue;
                if (parts[0] == "MemTotal") total = double.Parse(parts[1]);
                if (parts[0] == "MemAvailable") available = double.Parse(parts[1]);
            }
            return total > 0 ? 1 - available / total : -1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    // Row of named on/off cells; each cell shows its name and optional status text, coloured by its state.
    public class FlatStatusItems : Control
    {
        private class Item
        {
            public string Name;
            public string Text = "";
            public bool On;
        }

        private readonly List<Item> m_items = new List<Item>();

        public FlatStatusItems()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Color BackColorON { get; set; }
        public Color ForeColorON { get; set; }
        public Color BorderColor { get; set; }
        public bool ShowBorder { get; set; }

        // One item name per line.
        public string Items
        {
            get { return string.Join("\r\n", m_items.ConvertAll(x => x.Name)); }
            set
            {
                m_items.Clear();
                foreach (string name in (value ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    m_items.Add(new Item { Name = name.Trim() });
                }
                Redraw();
            }
        }

        public void SetStatus(string name, bool on)
        {
            Item item = m_items.Find(x => x.Name == name);
            if (item != null)
            {
                item.On = on;
                Redraw();
            }
        }

        public void SetStatusText(string name, string text)
        {
            Item item = m_items.Find(x => x.Name == name);
            if (item != null)
            {
                item.Text = text ?? "";
                Redraw();
            }
        }

        // Callers may come from worker threads (camera events).
        private void Redraw()
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke((Action)Invalidate);
            }
            else
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 0;
            foreach (Item item in m_items.ToArray())
            {
                string label = item.Text.Length == 0 ? item.Name : item.Name + " " + item.Text;
                var cell = new Rectangle(x, 0, TextRenderer.MeasureText(label, Font).Width + 12, Height);
                using (var back = new SolidBrush(item.On ? BackColorON : BackColor))
                {
                    e.Graphics.FillRectangle(back, cell);
                }
                if (ShowBorder)
                {
                    using (var pen = new Pen(BorderColor))
                    {
                        e.Graphics.DrawRectangle(pen, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
                    }
                }
                TextRenderer.DrawText(e.Graphics, label, Font, cell, item.On ? ForeColorON : ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                x += cell.Width;
            }
            // The row is as wide as its cells; status text changes the width.
            if (x > 0 && x != Width)
            {
                Width = x;
            }
        }
    }
}
