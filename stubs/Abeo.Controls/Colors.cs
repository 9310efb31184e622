// Stand-in for the outside control library Abeo.Controls (named colour palettes), written from this
// project's callers: the flat-UI and Solarized colours that it names.
using System.Drawing;

namespace Abeo.Controls
{
    public static class NiceColor
    {
        public static readonly Color Alizarin = ColorTranslator.FromHtml("#e74c3c");
        public static readonly Color Emerald = ColorTranslator.FromHtml("#2ecc71");
        public static readonly Color PeterRiver = ColorTranslator.FromHtml("#3498db");
        public static readonly Color SunFlower = ColorTranslator.FromHtml("#f1c40f");
    }

    public static class SolarizedColor
    {
        public static readonly Color Base03 = ColorTranslator.FromHtml("#002b36");
        public static readonly Color Base02 = ColorTranslator.FromHtml("#073642");
        public static readonly Color Base01 = ColorTranslator.FromHtml("#586e75");
        public static readonly Color Base0 = ColorTranslator.FromHtml("#839496");
        public static readonly Color Base1 = ColorTranslator.FromHtml("#93a1a1");
        public static readonly Color Base2 = ColorTranslator.FromHtml("#eee8d5");
    }
}

namespace Abeo.Controls.Design
{
    // Property-grid colour editor for the palette properties.
    public class NiceColorPaletteEditor : System.Drawing.Design.ColorEditor
    {
    }
}
