// Stand-in for the outside control library Abeo.Controls (object list editor and object editor dialog),
// written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LotusAPI;

namespace Abeo.Controls.Common
{
    // A titled list of objects with add/remove/clear/load/save/reload buttons and a property grid for
    // the selected object. Load and save keep the list as JSON in the file named by Path, each object
    // with its properties (through LotusAPI's JsonUtils).
    public class ObjectListControl : UserControl
    {
        public delegate void ItemAddedEventHandler(ObjectListControl sender, object obj);
        public delegate void ItemRemovedEventHandler(ObjectListControl sender, object obj);
        public delegate void ItemSelectedEventHandler(ObjectListControl sender, object obj);
        public delegate void ItemClearedEventHandler(ObjectListControl sender);
        public delegate void ObjectPropertyValueChangedEventHandler(object obj, PropertyValueChangedEventArgs e);

        public event ItemAddedEventHandler ItemAddedEvent;
        public event ItemRemovedEventHandler ItemRemovedEvent;
        public event ItemSelectedEventHandler ItemSelectedEvent;
        public event ItemClearedEventHandler ItemClearedEvent;
        public event ObjectPropertyValueChangedEventHandler ObjectPropertyValueChangedEvent;
        public event EventHandler<object> ItemDoubleClickEvent;
        public event EventHandler<object> AfterSaveEvent;

        private readonly Label m_title = new Label { Dock = DockStyle.Top, Height = 28 };
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
        private readonly ListBox m_list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly PropertyGrid m_grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        private readonly SplitContainer m_split = new SplitContainer { Dock = DockStyle.Fill };
        private readonly Button m_load;
        private readonly Button m_save;
        private readonly Button m_reload;

        public ObjectListControl()
        {
            AddButton("+", (s, e) => AddItem(ObjectType == null ? null : Activator.CreateInstance(ObjectType)));
            AddButton("-", (s, e) => RemoveItem(SelectedItem));
            AddButton("Clear", (s, e) => ClearItems());
            m_load = AddButton("Load", (s, e) => LoadFile());
            m_save = AddButton("Save", (s, e) => SaveFile());
            m_reload = AddButton("Reload", (s, e) => LoadFile());
            m_split.Panel1.Controls.Add(m_list);
            m_split.Panel2.Controls.Add(m_grid);
            Controls.Add(m_split);
            Controls.Add(m_buttons);
            Controls.Add(m_title);
            m_list.SelectedIndexChanged += (s, e) =>
            {
                m_grid.SelectedObject = m_list.SelectedItem;
                if (m_list.SelectedItem != null) ItemSelectedEvent?.Invoke(this, m_list.SelectedItem);
            };
            m_list.DoubleClick += (s, e) =>
            {
                object item = m_list.SelectedItem;
                if (item == null) return;
                if (ObjectEditOnDoubleClick)
                {
                    using (var f = new FormObjectEditor(item, item.ToString())) f.ShowDialog(this);
                    m_list.Items[m_list.SelectedIndex] = item;
                }
                else ItemDoubleClickEvent?.Invoke(this, item);
            };
            m_grid.PropertyValueChanged += (s, e) =>
            {
                if (m_list.SelectedIndex >= 0) m_list.Items[m_list.SelectedIndex] = m_list.SelectedItem;
                ObjectPropertyValueChangedEvent?.Invoke(m_grid.SelectedObject, e);
            };
        }

        private Button AddButton(string text, EventHandler click)
        {
            var b = new Button { Text = text, AutoSize = true, FlatStyle = FlatStyle.Flat };
            b.Click += click;
            m_buttons.Controls.Add(b);
            return b;
        }

        public string Title { get => m_title.Text; set => m_title.Text = value; }
        public string Path { get; set; } = "";
        public Type ObjectType { get; set; }
        public bool ObjectEditOnDoubleClick { get; set; }
        public bool LoadButtonVisible { get => m_load.Visible; set => m_load.Visible = value; }
        public bool SaveButtonVisible { get => m_save.Visible; set => m_save.Visible = value; }
        public bool ReloadButtonVisible { get => m_reload.Visible; set => m_reload.Visible = value; }
        public bool PropertyVisible { get => !m_split.Panel2Collapsed; set => m_split.Panel2Collapsed = !value; }
        public Orientation Orientation { get => m_split.Orientation; set => m_split.Orientation = value; }
        public int SelectedIndex { get => m_list.SelectedIndex; set => m_list.SelectedIndex = value < m_list.Items.Count ? value : -1; }
        public object SelectedItem => m_list.SelectedItem;
        public int Count => m_list.Items.Count;

        // The share of the list beside the property grid.
        public void SetPanelRatio(float ratio)
        {
            int size = m_split.Orientation == Orientation.Vertical ? m_split.Width : m_split.Height;
            if (size > 0) m_split.SplitterDistance = Math.Max(1, (int)(size * ratio));
        }

        public void SetObjectList<T>(IEnumerable<T> items)
        {
            ObjectType = typeof(T);
            m_list.Items.Clear();
            if (items != null) foreach (T item in items) m_list.Items.Add(item);
            m_grid.SelectedObject = null;
        }

        public List<T> GetObjectList<T>()
        {
            return m_list.Items.Cast<T>().ToList();
        }

        public void AddItem(object obj)
        {
            if (obj == null) return;
            m_list.Items.Add(obj);
            m_list.SelectedItem = obj;
            ItemAddedEvent?.Invoke(this, obj);
        }

        public void RemoveItem(object obj)
        {
            if (obj == null || !m_list.Items.Contains(obj)) return;
            m_list.Items.Remove(obj);
            ItemRemovedEvent?.Invoke(this, obj);
        }

        public void ReplaceItem(object old_obj, object new_obj)
        {
            int i = m_list.Items.IndexOf(old_obj);
            if (i < 0) m_list.Items.Add(new_obj);
            else m_list.Items[i] = new_obj;
        }

        public void ClearItems()
        {
            m_list.Items.Clear();
            m_grid.SelectedObject = null;
            ItemClearedEvent?.Invoke(this);
        }

        public void SelectObject<T>(Func<T, bool> match)
        {
            for (int i = 0; i < m_list.Items.Count; i++)
            {
                if (m_list.Items[i] is T t && match(t))
                {
                    m_list.SelectedIndex = i;
                    return;
                }
            }
        }

        private void LoadFile()
        {
            if (ObjectType == null || !File.Exists(Path)) return;
            var read = typeof(JsonUtils).GetMethod(nameof(JsonUtils.Read)).MakeGenericMethod(typeof(List<>).MakeGenericType(ObjectType));
            var list = (IList)read.Invoke(null, new object[] { Json.ReadFromFile(Path), BindingFlags.Public | BindingFlags.Instance });
            m_list.Items.Clear();
            foreach (var item in list) m_list.Items.Add(item);
        }

        private void SaveFile()
        {
            if (string.IsNullOrEmpty(Path)) return;
            JsonUtils.ToJson(m_list.Items.Cast<object>().ToList()).Save(Path);
            AfterSaveEvent?.Invoke(this, Path);
        }
    }

    // A dialog that edits an object in a property grid.
    public class FormObjectEditor : Form
    {
        public FormObjectEditor(object obj, string title)
        {
            Text = title;
            Width = 420;
            Height = 560;
            StartPosition = FormStartPosition.CenterParent;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = obj };
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(grid);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
