// Stand-in for the outside library LotusAPI (LotusAPI.Controls.Graph.GraphView settings that apply to both
// axes, the title and the right margin), written from this project's callers.
using System.Drawing;

namespace LotusAPI.Controls.Graph
{
    public partial class GraphView
    {
        public bool ShowTitle { get; set; } = true;
        public int MarginRight { get; set; } = 12;

        public Color AxisColor
        {
            get => Xaxis.Color;
            set { Xaxis.Color = Yaxis.Color = value; Invalidate(); }
        }

        public Font AxisFont
        {
            get => Xaxis.Font;
            set { Xaxis.Font = Yaxis.Font = value; Invalidate(); }
        }

        public Font AxisNumberFont
        {
            get => Xaxis.NumberFont;
            set { Xaxis.NumberFont = Yaxis.NumberFont = value; Invalidate(); }
        }

        public new Color GridColor
        {
            get => Xaxis.GridColor;
            set { Xaxis.GridColor = Yaxis.GridColor = value; Invalidate(); }
        }

        public string XText
        {
            get => Xaxis.Text;
            set { Xaxis.Text = value; Invalidate(); }
        }

        public string YText
        {
            get => Yaxis.Text;
            set { Yaxis.Text = value; Invalidate(); }
        }
    }
}
