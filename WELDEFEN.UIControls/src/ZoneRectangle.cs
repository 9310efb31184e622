/*
 * BorderCorners is a flag set with one bit per corner; the side and diagonal values are sums of
 * these bits, e.g. Left = TopLeft + BottomLeft = 5.
 */
namespace WELDEFEN.UIControls
{
    class ZoneRectangleRegion
    {
        public ZoneRectangleRegion()
        {
        }
    }

    public enum BorderCorners
    {
        None = 0x0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        Left = 5,
        Right = 10,
        Top = 3,
        Bottom = 12,
        LeftDiagonal = 9,
        RightDiagonal = 6,
        All = 15,
    }
}
