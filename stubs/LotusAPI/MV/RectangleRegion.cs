// Stand-in for the outside library LotusAPI (namespace LotusAPI.MV), written from this project's callers.
using System.Drawing;
using LotusAPI.Math;

namespace LotusAPI.MV
{
    // Rotated rectangle along the segment P1->P2 (its Height), Width wide across it (half on each side).
    [JsonSerializable]
    public class RectangleRegion
    {
        public Point2f P1 { get; set; }
        public Point2f P2 { get; set; }
        public float Width { get; set; }

        [JsonSkip]
        public float Height
        {
            get
            {
                float dx = P2.X - P1.X, dy = P2.Y - P1.Y;
                return (float)System.Math.Sqrt(dx * dx + dy * dy);
            }
        }

        // Unit vector P1->P2; zero when P1 == P2.
        [JsonSkip]
        public Vector2f DirectionVector
        {
            get
            {
                float h = Height;
                return h > 0 ? new Vector2f((P2.X - P1.X) / h, (P2.Y - P1.Y) / h) : new Vector2f(0, 0);
            }
        }

        public RectangleRegion()
        {
        }

        public RectangleRegion(Point2f p1, Point2f p2, float half_width)
        {
            P1 = p1;
            P2 = p2;
            Width = 2 * half_width;
        }

        // Image point at a distance along P1->P2 and across it (positive across = direction turned by +90 degrees).
        internal PointF At(float along, float across)
        {
            var u = DirectionVector;
            return new PointF(P1.X + u.X * along - u.Y * across, P1.Y + u.Y * along + u.X * across);
        }

        // thickness < 0 fills the rectangle; translucent blends it half into the image.
        public void Draw(Image img, ColorRGBA color, int thickness = 1, bool translucent = false)
        {
            float h = Height, hw = Width / 2;
            var c = new[] { At(0, -hw), At(h, -hw), At(h, hw), At(0, hw) };
            double alpha = translucent ? 0.5 : 1.0;
            if (thickness < 0)
            {
                img.FillPolygon(c, color, alpha);
                return;
            }
            for (int i = 0; i < 4; i++)
                img.DrawLine(c[i], c[(i + 1) % 4], thickness, color, alpha);
        }
    }
}
