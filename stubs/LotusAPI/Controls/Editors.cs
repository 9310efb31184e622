// Stand-in for the outside library LotusAPI (LotusAPI.Controls.Editors), written from this project's callers.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace LotusAPI.Controls.Editors
{
    // Property-grid editor for a folder path: opens a folder browser.
    public class DirectoryLocationEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = value as string ?? "";
                return dlg.ShowDialog() == DialogResult.OK ? dlg.SelectedPath : value;
            }
        }
    }

    // Property-grid editor for an image file path: opens a file dialog.
    public class ImageFileLocationEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "Image files|*.png;*.jpg;*.jpeg;*.bmp|All files|*.*";
                dlg.FileName = value as string ?? "";
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : value;
            }
        }
    }
}
