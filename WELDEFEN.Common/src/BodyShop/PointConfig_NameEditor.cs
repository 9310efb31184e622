/*
 * Two drop-down property-grid editors that let the user pick a point name or a scan ID from a
 * list. Each keeps a static Names list shared by every instance of that editor, so whatever code
 * fills the list sets the choices for all grids. EditValue returns the current value unchanged
 * when no provider or editor service is available. Otherwise it shows a NameSelector in the
 * drop-down and returns its SelectedName once the drop-down closes.
 */
using LotusAPI.HW;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;

namespace WELDEFEN.Common.BodyShop
{
    [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
    public class PointConfig_NameEditor : UITypeEditor
    {
        IWindowsFormsEditorService _editorService = null;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Static and empty until filled elsewhere; PointConfig's Name property lists exactly these
        /// entries.
        /// </summary>
        public static List<string> Names { get; set; } = new List<string>() { };

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null) return value;
            _editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (_editorService == null) return value;
            NameSelector nameSelector = new NameSelector(_editorService, Names, value);
            _editorService.DropDownControl(nameSelector);
            // Returns whatever the selector holds after DropDownControl returns, which blocks
            // while the drop-down is open.
            return nameSelector.SelectedName;
        }
    }
    [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
    public class PointConfig_ScanIDEditor : UITypeEditor
    {
        IWindowsFormsEditorService _editorService = null;
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Kept separate from the Name editor's list, so scan IDs and names can offer different
        /// choices.
        /// </summary>
        public static List<string> Names { get; set; } = new List<string>() { };

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null) return value;
            _editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (_editorService == null) return value;
            NameSelector nameSelector = new NameSelector(_editorService, Names, value);
            _editorService.DropDownControl(nameSelector);
            return nameSelector.SelectedName;
        }
    }
}
