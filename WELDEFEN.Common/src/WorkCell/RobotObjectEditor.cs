/*
 * Design-time property editor that opens a modal FormObjectEditor on a robot controller's Setting
 * object, so edits apply in place to that object.
 */
using Abeo.Controls.Common;
using LotusAPI.Robotics;
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace WELDEFEN.Common.WorkCell
{
    public class RobotObjectEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var f = new FormObjectEditor((value as RobotControllerBase).Setting, "Robot config");
            f.ShowDialog();
            // The dialog result is ignored and the original reference is returned, so changes made
            // to Setting remain whether the dialog was accepted or not.
            return value;
        }
    }
}
