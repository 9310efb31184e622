// Stand-in for the outside library Abeo.Controls (namespace Abeo.Controls.Common: property-grid
// editors that open an object's own properties), written from this project's callers.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Abeo.Controls.Common
{
    // Opens the edited object in a modal window with a property grid; the object is edited in
    // place and handed back.
    public class ObjectEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (value == null) return value;
            using (var form = new Form { Text = context?.PropertyDescriptor?.DisplayName ?? value.GetType().Name, Width = 420, Height = 520, StartPosition = FormStartPosition.CenterParent })
            {
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = value });
                form.ShowDialog();
            }
            return value;
        }
    }

    // The same editor for a property of type T (a new T when the property is empty).
    public class PropertyEditor_<T> : ObjectEditor where T : new()
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return base.EditValue(context, provider, value ?? new T());
        }
    }
}
