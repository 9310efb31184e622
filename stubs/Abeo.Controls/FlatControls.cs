// Stand-in for the outside control library Abeo.Controls (flat label, button and panel), written from
// this project's callers. The designer files set only standard properties, so the plain controls serve.
using System.Drawing;
using System.Windows.Forms;

namespace Abeo.Controls
{
    public class FlatLabel : Label
    {
        // Whether the operator may edit the text at run time.
        public bool RuntimeEditable { get; set; }

        // Mono's Label draws no text in a label lower than a line of its font: this one still does.
        protected override void OnPaint(PaintEventArgs e)
        {
            if (ClientSize.Height >= Font.Height)
            {
                base.OnPaint(e);
                return;
            }
            using (var format = Roundable.RoundButton.Format(TextAlign))
            using (var brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            }
        }
    }

    public class FlatButton : Button
    {
        public FlatButton()
        {
            FlatStyle = FlatStyle.Flat;
            // Text that reads on the dark panels the callers put it on.
            ForeColor = Color.FromArgb(239, 231, 212);
        }

        public Color BorderColor { get => FlatAppearance.BorderColor; set => FlatAppearance.BorderColor = value; }
        public int BorderSize { get => FlatAppearance.BorderSize; set => FlatAppearance.BorderSize = value; }
        public Color MouseDownBackColor { get => FlatAppearance.MouseDownBackColor; set => FlatAppearance.MouseDownBackColor = value; }
        public Color MouseOverBackColor { get => FlatAppearance.MouseOverBackColor; set => FlatAppearance.MouseOverBackColor = value; }
    }

    public class FlatPanel : Panel
    {
    }
}
