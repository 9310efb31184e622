// Stand-in for the outside control library Abeo.Controls (property editor), written from this
// project's callers: a property-grid editor that edits a T value in a dialog holding a property grid.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Abeo.Controls.Common
{
    public class PropertyEditor_<T> : UITypeEditor where T : class
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (!(value is T)) return value;
            var svc = (IWindowsFormsEditorService)provider?.GetService(typeof(IWindowsFormsEditorService));
            using (var form = new Form { Text = typeof(T).Name, Width = 400, Height = 500, StartPosition = FormStartPosition.CenterParent })
            {
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = value });
                if (svc != null) svc.ShowDialog(form); else form.ShowDialog();
            }
            return value;
        }
    }
}
