/*
 * Wraps an object list in a dockable pane that lists objects of type T from the settings file, and
 * passes item double-clicks and finished saves to the caller's callbacks instead of editing items
 * in place.
 */
using Abeo.Controls.Common;
using System;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContentModelConfig_<T> : WinFormsUI.Docking.DockContent where T : ModelConfigBase, new()
    {

        public DockContentModelConfig_(string settingFile, Action<T> onDoublelick, Action onSave)
        {
            InitializeComponent();
            modelList.LoadButtonVisible = false;
            modelList.SaveButtonVisible = true;
            modelList.PropertyVisible = true;
            modelList.ObjectEditOnDoubleClick = false;
            modelList.Path = settingFile;
            // The `as` cast hands the callback null when the clicked item is not a T.
            modelList.ItemDoubleClickEvent += (_ , o) => onDoublelick?.Invoke(o as T);
            modelList.AfterSaveEvent += (_, o) => onSave.Invoke();
        }
    }
}
