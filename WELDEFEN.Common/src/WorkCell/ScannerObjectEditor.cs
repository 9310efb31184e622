/*
 * Property-grid editor that opens the connection dialog modally and returns the scanner chosen
 * there. If the dialog does not close with OK, the incoming value is returned unchanged.
 */
using LotusAPI.Controls;
using LotusAPI.MV;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public class ScannerObjectEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            FormAbeoscanConnect dialog = new FormAbeoscanConnect();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                value = dialog.Scanner;
            }
            return value;
        }


    }
}
