// Stand-in for the outside library LotusAPI (namespace LotusAPI.HW.UI: pin-map views), written from
// this project's callers. Both views draw the pin map as two columns, inputs and outputs, one cell
// per pin ("index name"); a pin named in the colour map is filled with its colour.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LotusAPI.HW.UI
{
    public abstract class PinMapViewBase : UserControl
    {
        private PinMap m_pins;
        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        protected PinMapViewBase()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public string LabelDI { get; set; } = "DI";
        public string LabelDO { get; set; } = "DO";
        public Color TitleBackColor { get; set; } = Color.DimGray;
        public Color TitleForeColor { get; set; } = Color.White;
        public Color ItemBackColor { get; set; } = Color.White;
        public Color ItemForeColor { get; set; } = Color.Black;
        public Color CellBorderColor { get; set; } = Color.Gray;
        public Font LabelFont { get; set; }
        public Font ItemFont { get; set; }

        protected void Show(PinMap pins)
        {
            m_pins = pins;
            Invalidate();
        }

        // Pin name -> fill colour.
        public void SetPinColorMap(Dictionary<string, Color> pin_colors)
        {
            m_colors = pin_colors ?? new Dictionary<string, Color>();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            var labelFont = LabelFont ?? Font;
            var itemFont = ItemFont ?? Font;
            int colW = Width / 2;
            int titleH = labelFont.Height + 4, rowH = itemFont.Height + 4;
            var pins = m_pins?.Pins ?? new List<PinInfo>();
            var columns = new[] { (LabelDI, PinFunc.INPUT), (LabelDO, PinFunc.OUTPUT) };
            using (var pen = new Pen(CellBorderColor))
            {
                for (int c = 0; c < 2; c++)
                {
                    var title = new Rectangle(c * colW, 0, colW - 1, titleH);
                    using (var b = new SolidBrush(TitleBackColor)) g.FillRectangle(b, title);
                    TextRenderer.DrawText(g, columns[c].Item1, labelFont, title, TitleForeColor);
                    int y = titleH;
                    foreach (var pin in pins.Where(p => p.Function == columns[c].Item2).OrderBy(p => p.Index))
                    {
                        var cell = new Rectangle(c * colW, y, colW - 1, rowH - 1);
                        Color back;
                        if (!m_colors.TryGetValue(pin.Name, out back)) back = ItemBackColor;
                        using (var b = new SolidBrush(back)) g.FillRectangle(b, cell);
                        g.DrawRectangle(pen, cell);
                        TextRenderer.DrawText(g, pin.Index + " " + pin.Name, itemFont, cell, ItemForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                        y += rowH;
                    }
                }
            }
        }
    }

    public class IOPinmapView : PinMapViewBase
    {
        public Color ActiveBackColor { get; set; }
        public Color ActiveForeColor { get; set; }
        public Color HeaderBackColor { get; set; }
        public Color HeaderForeColor { get; set; }
        public Font HeaderFont { get; set; }
        public Color RWBackColorActive { get; set; }
        public Color RWBackColorInactive { get; set; }
        public Color RWForeColor { get; set; }
        public bool ShowHeader { get; set; }

        // refresh repaints at once.
        public void SetPinMap(PinMap pins, bool refresh)
        {
            Show(pins);
            if (refresh) Refresh();
        }
    }

    public class PinMapView : PinMapViewBase
    {
        public Color ForeColorON { get; set; }
        public Color HeaderBackColor { get; set; }
        public Color HeaderForecolor { get; set; }
        public Color HighlightColor { get; set; }
        public Color ItemBorderColor { get => CellBorderColor; set => CellBorderColor = value; }
        public int ItemBorderThickness { get; set; } = 1;
        public Color RWColor { get; set; }

        public void SetPinmap(PinMap pins) => Show(pins);
    }
}
