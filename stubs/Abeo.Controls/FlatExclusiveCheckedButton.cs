// Stand-in for the outside control library Abeo.Controls (exclusive toggle button), written from this
// project's callers.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Abeo.Controls
{
    // A push-like check box; checking one unchecks its siblings of the same kind and brings
    // ControlToBringToFront to the front.
    public class FlatExclusiveCheckedButton : CheckBox
    {
        private Color m_backColor;
        private Color m_foreColor;

        public FlatExclusiveCheckedButton()
        {
            Appearance = Appearance.Button;
            FlatStyle = FlatStyle.Flat;
        }

        public Control ControlToBringToFront { get; set; }
        public Color CheckedBackColor { get; set; }
        public Color CheckedForeColor { get; set; }
        public Color BorderColor { get => FlatAppearance.BorderColor; set => FlatAppearance.BorderColor = value; }
        public int BorderSize { get => FlatAppearance.BorderSize; set => FlatAppearance.BorderSize = value; }
        public Color MouseDownBackColor { get => FlatAppearance.MouseDownBackColor; set => FlatAppearance.MouseDownBackColor = value; }
        public Color MouseOverBackColor { get => FlatAppearance.MouseOverBackColor; set => FlatAppearance.MouseOverBackColor = value; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked)
            {
                if (Parent != null)
                    foreach (var other in Parent.Controls.OfType<FlatExclusiveCheckedButton>().Where(b => b != this))
                        other.Checked = false;
                ControlToBringToFront?.BringToFront();
                m_backColor = BackColor;
                m_foreColor = ForeColor;
                if (!CheckedForeColor.IsEmpty) ForeColor = CheckedForeColor;
            }
            else if (!m_foreColor.IsEmpty)
            {
                ForeColor = m_foreColor;
            }
            base.OnCheckedChanged(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // a checked button stays checked until another one of its group is chosen
            if (Checked) return;
            base.OnClick(e);
        }
    }
}
