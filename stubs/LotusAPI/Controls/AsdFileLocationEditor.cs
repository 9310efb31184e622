// Stand-in for the outside library LotusAPI (LotusAPI.Controls.Editors: .asd scan file picker),
// written from this project's callers.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace LotusAPI.Controls.Editors
{
    // Property-grid editor for a scan (.asd) file path: opens a file dialog.
    public class AsdFileLocationEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "Scan files|*.asd|All files|*.*";
                dlg.FileName = value as string ?? "";
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : value;
            }
        }
    }
}
