/*
 * Tests two WELDEFEN.UIControls controls on forms built on the test thread, without the App
 * fixture. The watcher test runs a message loop with Application.Run until the first resource
 * update arrives, then checks the RAM and drive entries and the watcher's text. The list test
 * binds a small table, then calls the protected double-click handler directly to read what the
 * item event reports.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LotusAPI;
using WELDEFEN.UIControls;
using Xunit;
using ListView = WELDEFEN.UIControls.ListView;

namespace WELDEFEN.Tests
{
    public class UIControlsTests
    {
        [Fact]
        public void SystemResourceWatcher_ReportsMemoryAndDrives()
        {
            var watcher = new SystemResourceWatcher { RefreshInterval = 100 };
            List<SystemResourceWatcher.ResourceInfo> infos = null;
            // once: the watcher's timer goes on ticking on this (pooled) thread after the test,
            // and a later ExitThread would end the next modal loop that thread runs
            SystemResourceWatcher.ResourceInfoUpdated once = null;
            // The handler unsubscribes itself before ExitThread, which ends the Application.Run
            // loop and lets the assertions run.
            once = i => { infos = i; watcher.OnResourceInfoUpdated -= once; Application.ExitThread(); };
            watcher.OnResourceInfoUpdated += once;
            var form = new Form();
            form.Controls.Add(watcher);
            Application.Run(form);

            // The first entry must be RAM with usage between zero and the total, and the root
            // drive "/" must be listed.
            Assert.Equal("RAM", infos[0].Name);
            Assert.True(infos[0].Used > 0 && infos[0].Used < infos[0].Total);
            Assert.Contains(infos, x => x.Name == "/" && x.Total > 0);
            Assert.StartsWith("RAM: ", watcher.Text);
            Assert.EndsWith(" | ", watcher.Text);
            form.Dispose();
        }

        [Fact]
        public void ListView_ShowsTableWithMappedHeadersColoursAndRawDoubleClickData()
        {
            var table = new DataTable();
            table.Columns.Add("Date");
            table.Columns.Add("Result");
            table.Rows.Add("2026-12-13 10:00:00", "OK");
            table.Rows.Add("2026-12-13 10:01:00", "NG");
            var list = new ListView { Size = new Size(400, 200) };
            var form = new Form();
            form.Controls.Add(list);
            form.Show();
            // Date gets the mapped header while Result, absent from the map, keeps its own name.
            list.ColumnNameMap = new Dictionary<string, string> { { "Date", "날짜" } };
            list.DataSource = table;
            list.ColorMaps = new List<ColorMap> { new ColorMap { ColumnName = "Result", Value = "NG", ForeColor = Color.White, BackColor = Color.Red } };

            Assert.Equal(new[] { "날짜", "Result" }, new[] { list.View.Columns[0].Text, list.View.Columns[1].Text });
            Assert.Equal("2026-12-13 10:01:00", list.View.Items[1].Text);
            // ARGB values are compared because Color equality also compares names, so a matching
            // colour built from numbers would not equal Color.Red.
            Assert.Equal(Color.Red.ToArgb(), list.View.Items[1].BackColor.ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), list.View.Items[0].BackColor.ToArgb());

            Dictionary<string, string> data = null;
            // The event reports raw column names as keys with the row's cell values, not the
            // mapped header text.
            list.ItemDoubleClickEvent += d => data = d;
            var at = list.View.Items[1].Bounds;
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list.View, new object[] { new MouseEventArgs(MouseButtons.Left, 2, at.X + 5, at.Y + at.Height / 2, 0) });
            Assert.Equal("2026-12-13 10:01:00", data["Date"]);
            Assert.Equal("NG", data["Result"]);
            form.Dispose();
        }
    }
}
