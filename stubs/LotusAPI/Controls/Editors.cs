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

    // Property-grid editor for a file path: opens a file dialog with the editor's filter.
    public abstract class FileLocationEditor : UITypeEditor
    {
        protected abstract string Filter { get; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = Filter;
                dlg.FileName = value as string ?? "";
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : value;
            }
        }
    }

    // Property-grid editor for an image file path.
    public class ImageFileLocationEditor : FileLocationEditor
    {
        protected override string Filter => "Image files|*.png;*.jpg;*.jpeg;*.bmp|All files|*.*";
    }
}
