// Stand-in for the outside library LotusAPI (namespace LotusAPI.Math), written from this project's callers.
using System.Drawing;

namespace LotusAPI.Math
{
    // 2-D point, float coordinates.
    public struct Point2f
    {
        public float X { get; set; }
        public float Y { get; set; }

        public Point2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Point2f operator +(Point2f a, Point2f b) => new Point2f(a.X + b.X, a.Y + b.Y);
        public static Point2f operator -(Point2f a, Point2f b) => new Point2f(a.X - b.X, a.Y - b.Y);
        public static Point2f operator /(Point2f a, double d) => new Point2f((float)(a.X / d), (float)(a.Y / d));
        public static implicit operator PointF(Point2f p) => new PointF(p.X, p.Y);
        public static Point2f operator *(double s, Point2f a) => new Point2f((float)(s * a.X), (float)(s * a.Y));
        public float Dot(Point2f p) => X * p.X + Y * p.Y;
        public float Norm() => (float)System.Math.Sqrt(X * X + Y * Y);
        public double Distance(Point2f p) => (this - p).Norm();
        public Vector2f ToVector2f() => new Vector2f(X, Y);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0:F3}, {1:F3}]", X, Y);
    }

    // 2-D vector, float components.
    public struct Vector2f
    {
        public float X { get; set; }
        public float Y { get; set; }

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2f operator *(double s, Vector2f v) => new Vector2f((float)(s * v.X), (float)(s * v.Y));
        public static Vector2f operator -(Vector2f v) => new Vector2f(-v.X, -v.Y);
        public static implicit operator Vector2d(Vector2f v) => new Vector2d(v.X, v.Y);
        public float Norm() => (float)System.Math.Sqrt(X * X + Y * Y);
        public Vector2f Unit
        {
            get
            {
                float n = Norm();
                return n > 0 ? new Vector2f(X / n, Y / n) : this;
            }
        }
        public float Dot(Vector2f v) => X * v.X + Y * v.Y;
        public Vector2f Rotate90() => new Vector2f(-Y, X);
        public Point2f ToPoint2f() => new Point2f(X, Y);
        public Vector2d ToVector2d() => new Vector2d(X, Y);
    }

    // 2-D vector, double components.
    public struct Vector2d
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Vector2f ToVector2f() => new Vector2f((float)X, (float)Y);
        public double Dot(Vector2d v) => X * v.X + Y * v.Y;
    }

    // 2x2 matrix (row major), e.g. a rotation from MV.Utils.Rot2_Deg.
    public struct Matrix2d
    {
        public double M11 { get; }
        public double M12 { get; }
        public double M21 { get; }
        public double M22 { get; }

        public Matrix2d(double m11, double m12, double m21, double m22)
        {
            M11 = m11;
            M12 = m12;
            M21 = m21;
            M22 = m22;
        }

        public static Vector2d operator *(Matrix2d m, Vector2d v) => new Vector2d(m.M11 * v.X + m.M12 * v.Y, m.M21 * v.X + m.M22 * v.Y);
    }

    // Integer size in pixels.
    public struct Size2i
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public Size2i(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public static explicit operator Size2i(Size s) => new Size2i(s.Width, s.Height);
    }
}
