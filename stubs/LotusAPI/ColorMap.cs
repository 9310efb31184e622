// Stand-in for the outside library LotusAPI, written from this project's callers (HomeUI and
// the WELDEFEN.UIControls ListView).
using System.Drawing;

namespace LotusAPI
{
    /// <summary>
    /// Colours for the list rows whose ColumnName cell reads Value.
    /// </summary>
    public class ColorMap
    {
        public string ColumnName { get; set; }
        public string Value { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }
}
