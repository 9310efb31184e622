// Stand-in for the outside control library Abeo.Controls (folder list), written from this project's
// callers.
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Abeo.Controls.Common
{
    // Lists the sub-folders of an opened folder; double-clicking one selects it.
    public class DirectoryListView : UserControl
    {
        public delegate void DirSelectedEventHandler(object sender, string dir);

        public event DirSelectedEventHandler DirSelectedEvent;

        private readonly ListBox m_list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Label m_top = new Label { Dock = DockStyle.Top, Height = 24 };
        private string m_root = "";

        public DirectoryListView()
        {
            Controls.Add(m_list);
            Controls.Add(m_top);
            m_list.DoubleClick += (s, e) =>
            {
                if (m_list.SelectedItem == null) return;
                SelectedPath = Path.Combine(m_root, m_list.SelectedItem.ToString());
                DirSelectedEvent?.Invoke(this, SelectedPath);
            };
        }

        public string SelectedPath { get; set; } = "";
        public bool TopPanelVisible { get => m_top.Visible; set => m_top.Visible = value; }

        public void OpenPath(string path)
        {
            m_root = path;
            m_top.Text = path;
            m_list.Items.Clear();
            if (Directory.Exists(path))
                m_list.Items.AddRange(Directory.GetDirectories(path).Select(Path.GetFileName).OrderBy(x => x).ToArray<object>());
        }
    }
}
