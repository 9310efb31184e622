// Stand-in for the outside library LotusAPI (namespace LotusAPI.HW: drop-down name picker for
// property-grid editors), written from this project's callers.
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LotusAPI.HW
{
    // A list of names shown in a property grid's drop-down; a click picks one and closes it.
    public class NameSelector : ListBox
    {
        private readonly IWindowsFormsEditorService m_service;

        public string SelectedName { get; private set; }

        public NameSelector(IWindowsFormsEditorService service, List<string> names, object value)
        {
            m_service = service;
            SelectedName = value as string;
            BorderStyle = BorderStyle.None;
            if (names != null) Items.AddRange(names.ToArray());
            SelectedItem = SelectedName;
            Height = System.Math.Max(1, System.Math.Min(Items.Count, 12)) * ItemHeight + 4;
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            if (SelectedItem != null) SelectedName = SelectedItem.ToString();
            m_service?.CloseDropDown();
        }
    }
}
