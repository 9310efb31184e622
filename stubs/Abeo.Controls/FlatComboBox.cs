// Stand-in for the outside control library Abeo.Controls (flat combo box), written from this project's callers.
using System.Drawing;
using System.Windows.Forms;

namespace Abeo.Controls
{
    // A flat drop-down list that draws its items in the given colours.
    public class FlatComboBox : ComboBox
    {
        public FlatComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            FlatStyle = FlatStyle.Flat;
        }

        public Color BorderColor { get; set; } = Color.Gray;
        public Color ButtonBackColor { get; set; } = Color.DimGray;
        public Color ButtonForeColor { get; set; } = Color.White;
        public Color ItemListBackColor { get; set; } = SystemColors.Window;
        public Color ItemListForeColor { get; set; } = SystemColors.WindowText;
        public Color ItemListSelectedBackColor { get; set; } = SystemColors.Highlight;
        public Color ItemListSelectedForeColor { get; set; } = SystemColors.HighlightText;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            bool selected = (e.State & DrawItemState.Selected) != 0;
            using (var back = new SolidBrush(selected ? ItemListSelectedBackColor : ItemListBackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds,
                selected ? ItemListSelectedForeColor : ItemListForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }
}
