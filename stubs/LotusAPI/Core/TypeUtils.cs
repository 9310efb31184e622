// Stand-in for the outside library LotusAPI (property-grid type info), written from this project's
// callers. Per type, the display name, description and category of each property are kept in
// <dir>/<FullTypeName>.json and applied through a TypeDescriptionProvider.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace LotusAPI
{
    public static class TypeUtils
    {
        private class PropInfo
        {
            [JsonIgnore]
            public string Property { get; set; }
            public string DisplayName { get; set; }
            public string Description { get; set; }
            public string Category { get; set; }

            public PropInfo Clone()
            {
                return (PropInfo)MemberwiseClone();
            }
        }

        private static Dictionary<string, Dictionary<string, PropInfo>> m_types = new Dictionary<string, Dictionary<string, PropInfo>>();
        private static readonly HashSet<Type> m_applied = new HashSet<Type>();
        private static string m_dir;

        public static void LoadTypeInfo(string dir)
        {
            m_dir = dir;
            if (!Directory.Exists(dir)) return;
            foreach (var file in Directory.GetFiles(dir, "*.json"))
            {
                try
                {
                    var props = JsonConvert.DeserializeObject<Dictionary<string, PropInfo>>(File.ReadAllText(file));
                    foreach (var kv in props) kv.Value.Property = kv.Key;
                    lock (m_types) { m_types[Path.GetFileNameWithoutExtension(file)] = props; }
                }
                catch (Exception e)
                {
                    Logger.Error("Type info " + file + ": " + e.Message);
                }
            }
        }

        public static void SaveTypeInfo(string dir)
        {
            m_dir = dir;
            Directory.CreateDirectory(dir);
            lock (m_types)
            {
                foreach (var kv in m_types)
                {
                    File.WriteAllText(Path.Combine(dir, kv.Key + ".json"), JsonConvert.SerializeObject(kv.Value, Formatting.Indented));
                }
            }
        }

        public static void SetPropertyInfo(Type t)
        {
            lock (m_types)
            {
                Dictionary<string, PropInfo> props;
                if (!m_types.TryGetValue(t.FullName, out props)) m_types[t.FullName] = props = new Dictionary<string, PropInfo>();
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (props.ContainsKey(p.Name)) continue;
                    props[p.Name] = new PropInfo
                    {
                        Property = p.Name,
                        DisplayName = p.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? p.Name,
                        Description = p.GetCustomAttribute<DescriptionAttribute>(true)?.Description ?? "",
                        Category = p.GetCustomAttribute<CategoryAttribute>(true)?.Category ?? "Misc",
                    };
                }
                if (m_applied.Add(t)) TypeDescriptor.AddProvider(new Provider(t), t);
            }
            TypeDescriptor.Refresh(t);
        }

        // A string resource class: each public string field takes the display name loaded for it
        // (by LoadTypeInfo), else keeps its default text.
        public static T GetStringResource_<T>() where T : new()
        {
            T res = new T();
            foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(x => x.FieldType == typeof(string)))
            {
                string text = Find(typeof(T).FullName, f.Name)?.DisplayName;
                if (!string.IsNullOrEmpty(text)) f.SetValue(res, text);
            }
            return res;
        }

        private static PropInfo Find(string type, string prop)
        {
            lock (m_types)
            {
                Dictionary<string, PropInfo> props;
                PropInfo info;
                return m_types.TryGetValue(type, out props) && props.TryGetValue(prop, out info) ? info : null;
            }
        }

        // Lets the user pick a type and edit its property texts; on OK the edits are kept and written
        // to the folder last loaded or saved.
        public static bool ShowTypeEditorDialog(bool readOnly)
        {
            return UiThread.Run(() =>
            {
                Dictionary<string, List<PropInfo>> work;
                lock (m_types)
                {
                    work = m_types.ToDictionary(kv => kv.Key, kv => kv.Value.Values.Select(x => x.Clone()).ToList());
                }
                var form = new Form { Name = "TypeEditorDialog", Text = "Type editor", Width = 800, Height = 500, StartPosition = FormStartPosition.CenterScreen };
                var cbType = new ComboBox { Name = "cbType", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
                var grid = new DataGridView { Name = "gridProps", Dock = DockStyle.Fill, ReadOnly = readOnly, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
                var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                var btCancel = new Button { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
                var btOK = new Button { Name = "btOK", Text = "OK", DialogResult = DialogResult.OK };
                panel.Controls.Add(btCancel);
                panel.Controls.Add(btOK);
                form.Controls.Add(grid);
                form.Controls.Add(cbType);
                form.Controls.Add(panel);
                form.AcceptButton = btOK;
                form.CancelButton = btCancel;
                cbType.SelectedIndexChanged += (o, e) =>
                {
                    grid.DataSource = new BindingList<PropInfo>(work[(string)cbType.SelectedItem]);
                    grid.Columns["Property"].ReadOnly = true;
                };
                cbType.Items.AddRange(work.Keys.OrderBy(x => x).ToArray());
                if (cbType.Items.Count > 0) cbType.SelectedIndex = 0;
                using (form)
                {
                    if (form.ShowDialog() != DialogResult.OK) return false;
                    grid.EndEdit();
                }
                if (readOnly) return true;
                lock (m_types)
                {
                    m_types = work.ToDictionary(kv => kv.Key, kv => kv.Value.ToDictionary(x => x.Property));
                }
                foreach (var t in m_applied) TypeDescriptor.Refresh(t);
                if (m_dir != null) SaveTypeInfo(m_dir);
                return true;
            });
        }

        private class Provider : TypeDescriptionProvider
        {
            private readonly Type m_type;

            public Provider(Type t) : base(TypeDescriptor.GetProvider(t))
            {
                m_type = t;
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return new Descriptor(base.GetTypeDescriptor(objectType, instance), m_type.FullName);
            }
        }

        private class Descriptor : CustomTypeDescriptor
        {
            private readonly string m_type;

            public Descriptor(ICustomTypeDescriptor parent, string type) : base(parent)
            {
                m_type = type;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return Wrap(base.GetProperties());
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return Wrap(base.GetProperties(attributes));
            }

            private PropertyDescriptorCollection Wrap(PropertyDescriptorCollection props)
            {
                return new PropertyDescriptorCollection(props.Cast<PropertyDescriptor>().Select(p => (PropertyDescriptor)new Prop(p, m_type)).ToArray());
            }
        }

        // Forwards everything to the original descriptor except the texts shown in a PropertyGrid.
        private class Prop : PropertyDescriptor
        {
            private readonly PropertyDescriptor m_inner;
            private readonly string m_type;

            public Prop(PropertyDescriptor inner, string type) : base(inner)
            {
                m_inner = inner;
                m_type = type;
            }

            private PropInfo Info => Find(m_type, Name);
            public override string DisplayName => Info?.DisplayName ?? m_inner.DisplayName;
            public override string Description => Info?.Description ?? m_inner.Description;
            public override string Category => Info?.Category ?? m_inner.Category;
            public override Type ComponentType => m_inner.ComponentType;
            public override bool IsReadOnly => m_inner.IsReadOnly;
            public override Type PropertyType => m_inner.PropertyType;
            public override TypeConverter Converter => m_inner.Converter;
            public override bool CanResetValue(object component) => m_inner.CanResetValue(component);
            public override object GetValue(object component) => m_inner.GetValue(component);
            public override void ResetValue(object component) => m_inner.ResetValue(component);
            public override void SetValue(object component, object value) => m_inner.SetValue(component, value);
            public override bool ShouldSerializeValue(object component) => m_inner.ShouldSerializeValue(component);
            public override object GetEditor(Type editorBaseType) => m_inner.GetEditor(editorBaseType);
        }
    }
}
