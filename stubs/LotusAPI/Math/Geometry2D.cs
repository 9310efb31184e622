// Stand-in for the outside library LotusAPI (namespace LotusAPI.Math: lines, planes, circles, rects,
// ranges and the robust line and circle fits), written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace LotusAPI.Math
{
    // 2-D point, integer coordinates.
    public struct Point2i
    {
        public int X { get; set; }
        public int Y { get; set; }

        public Point2i(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static Point2i operator -(Point2i a, Point2i b) => new Point2i(a.X - b.X, a.Y - b.Y);
        public static implicit operator Point(Point2i p) => new Point(p.X, p.Y);
        public override string ToString() => $"[{X}, {Y}]";
    }

    // Axis-aligned rectangle, float coordinates (Y grows downwards: Top is the smaller Y).
    public struct Rect2f
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public Rect2f(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float Left => X;
        public float Right => X + Width;
        public float Top => Y;
        public float Bottom => Y + Height;
        public Point2f TopLeft => new Point2f(X, Y);
        public Point2f BottomRight => new Point2f(Right, Bottom);
        public float Area => Width * Height;
        public bool Contains(Point2f p) => p.X >= Left && p.X <= Right && p.Y >= Top && p.Y <= Bottom;
        public static implicit operator RectangleF(Rect2f r) => new RectangleF(r.X, r.Y, r.Width, r.Height);
        public static implicit operator Rect2f(RectangleF r) => new Rect2f(r.X, r.Y, r.Width, r.Height);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0}, {1}, {2}, {3}]", X, Y, Width, Height);
    }

    // Axis-aligned rectangle, integer coordinates.
    public struct Rect2i
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public Rect2i(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Left => X;
        public int Right => X + Width;
        public int Top => Y;
        public int Bottom => Y + Height;
        public Point2i TopLeft => new Point2i(X, Y);
        public Point2i BottomRight => new Point2i(Right, Bottom);
        public int Area => Width * Height;
        public bool Contains(Point2f p) => p.X >= Left && p.X < Right && p.Y >= Top && p.Y < Bottom;
        public override string ToString() => $"[{X}, {Y}, {Width}, {Height}]";

        public void Write(Json node)
        {
            node["X"] = X;
            node["Y"] = Y;
            node["Width"] = Width;
            node["Height"] = Height;
        }
    }

    // Closed value range [Min, Max].
    public struct Range2d
    {
        public double Min { get; set; }
        public double Max { get; set; }

        public Range2d(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Length => Max - Min;
        public bool Contains(double v) => v >= Min && v <= Max;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}~{1}", Min, Max);
    }

    public struct Range2f
    {
        public float Min { get; set; }
        public float Max { get; set; }

        public Range2f(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float Length => Max - Min;
        // Relative position of v in the range, clamped to 0..1.
        public float Position(float v) => Length == 0 ? 0 : System.Math.Min(1f, System.Math.Max(0f, (v - Min) / Length));
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}~{1}", Min, Max);
    }

    public struct Range2i
    {
        public int Min { get; set; }
        public int Max { get; set; }

        public Range2i(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public int Length => Max - Min;
        public override string ToString() => $"{Min}~{Max}";
    }

    // 2-D line through Point along the unit vector Direction.
    public class Line2f
    {
        public Point2f Point { get; set; }
        public Vector2f Direction { get; set; }

        public Line2f()
        {
        }

        public Line2f(Point2f point, Vector2f direction)
        {
            Point = point;
            Direction = direction.Unit;
        }

        public Line2f(Point2f p1, Point2f p2) : this(p1, (p2 - p1).ToVector2f())
        {
        }

        // Signed distance of p from the line (positive on the left of Direction).
        public float Side(Point2f p) => Direction.X * (p.Y - Point.Y) - Direction.Y * (p.X - Point.X);
        public float Distance(Point2f p) => System.Math.Abs(Side(p));

        public Point2f Intersect(Line2f other)
        {
            float den = Direction.X * other.Direction.Y - Direction.Y * other.Direction.X;
            if (System.Math.Abs(den) < 1e-12f) return Point;
            var d = other.Point - Point;
            float t = (d.X * other.Direction.Y - d.Y * other.Direction.X) / den;
            return Point + t * Direction.ToPoint2f();
        }

        // Robust fit: the line through a pair of points that has the most points within error_band
        // wins; it is refined by a least-squares fit of those points. Fewer inliers than
        // coverage x count gives no line.
        public static Line2f Estimate(Point2f[] points, float coverage, float error_band)
        {
            if (points == null || points.Length < 2) return null;
            int n = points.Length;
            var rnd = new Random(0);
            Line2f best = null;
            int bestCount = -1;
            for (int k = 0; k < 200; k++)
            {
                int i = rnd.Next(n), j = rnd.Next(n);
                if (i == j || (points[i] - points[j]).Norm() < 1e-6f) continue;
                var cand = new Line2f(points[i], points[j]);
                int cnt = points.Count(p => cand.Distance(p) <= error_band);
                if (cnt > bestCount)
                {
                    bestCount = cnt;
                    best = cand;
                }
            }
            if (best == null || bestCount < coverage * n) return null;
            var inliers = points.Where(p => best.Distance(p) <= error_band).ToArray();
            return Fit(inliers) ?? best;
        }

        // Total least-squares line through the points.
        internal static Line2f Fit(Point2f[] pts)
        {
            if (pts.Length < 2) return null;
            double mx = pts.Average(p => p.X), my = pts.Average(p => p.Y);
            double sxx = 0, syy = 0, sxy = 0;
            foreach (var p in pts)
            {
                sxx += (p.X - mx) * (p.X - mx);
                syy += (p.Y - my) * (p.Y - my);
                sxy += (p.X - mx) * (p.Y - my);
            }
            double angle = 0.5 * System.Math.Atan2(2 * sxy, sxx - syy);
            return new Line2f(new Point2f((float)mx, (float)my), new Vector2f((float)System.Math.Cos(angle), (float)System.Math.Sin(angle)));
        }

        public override string ToString() => $"{Point} + t{Direction.ToPoint2f()}";
    }

    // 3-D line through Point along Direction.
    public class Line3f
    {
        public Point3f Point { get; set; }
        public Vector3f Direction { get; set; }

        public Line3f(Point3f point, Vector3f direction)
        {
            Point = point;
            Direction = direction.Unit();
        }
    }

    // 3-D plane through Point with unit Normal.
    public class Plane3f
    {
        public Point3f Point { get; set; }
        public Vector3f Normal { get; set; }

        public Plane3f(Point3f point, Vector3f normal)
        {
            Point = point;
            Normal = normal.Unit();
        }

        public Point3f Intersect(Line3f line)
        {
            float den = line.Direction.Dot(Normal);
            if (System.Math.Abs(den) < 1e-12f) return line.Point;
            float t = (Point - line.Point).ToVector3f().Dot(Normal) / den;
            return line.Point + t * line.Direction.ToPoint3f();
        }

        public Plane3f Transform(Matrix44d m)
        {
            var n = m.R3 * Normal.ToVector3d();
            return new Plane3f(Point.Transform(m), n.ToVector3f());
        }

        // "px,py,pz,nx,ny,nz", as stored in a cloud's info.
        public string ToSimpleString() => string.Join(",", new[] { Point.X, Point.Y, Point.Z, Normal.X, Normal.Y, Normal.Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));

        public static Plane3f FromSimpleString(string s)
        {
            var v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Plane3f(new Point3f(v[0], v[1], v[2]), new Vector3f(v[3], v[4], v[5]));
        }
    }

    // 2-D circle.
    public class Circle
    {
        public Point2f Center { get; set; }
        public float Radius { get; set; }

        public Circle()
        {
        }

        public Circle(Point2f center, float radius)
        {
            Center = center;
            Radius = radius;
        }
    }

    public static class PointExtensions
    {
        public static float Deg2Rad(this float deg) => (float)(deg * System.Math.PI / 180.0);

        public static Point2f Average(this IEnumerable<Point2f> pts)
        {
            var a = pts.ToArray();
            return a.Length == 0 ? new Point2f(0, 0) : new Point2f(a.Average(p => p.X), a.Average(p => p.Y));
        }
    }

    public static partial class Utils
    {
        // Fits a circle of the given radius to the rounded part of a profile. The rounded part is
        // found around the point of largest turning; it spans the points whose tangent turns less
        // than confident_angle (degrees) from the tangents at its ends. The centre starts on the
        // side given by center_dir and is refined by least squares with the radius held; a centre
        // whose direction from the corner differs from center_dir by more than max_angle_error
        // (degrees) gives no circle.
        public static Circle FindCircle(Point2f[] pts, float radius, float confident_angle, Vector2f center_dir, float max_angle_error,
            out int index_start, out int index_end, out int index_maxcurv)
        {
            index_start = index_end = index_maxcurv = -1;
            int n = pts?.Length ?? 0;
            if (n < 5 || radius <= 0) return null;
            int k = System.Math.Max(1, n / 20);
            var tangent = new double[n];
            for (int i = 0; i < n; i++)
            {
                var a = pts[System.Math.Max(0, i - 1)];
                var b = pts[System.Math.Min(n - 1, i + 1)];
                tangent[i] = System.Math.Atan2(b.Y - a.Y, b.X - a.X);
            }
            double Turn(int i, int j) => System.Math.Abs(System.Math.IEEERemainder(tangent[j] - tangent[i], 2 * System.Math.PI));
            double best = -1;
            for (int i = k; i < n - k; i++)
            {
                double t = Turn(i - k, i + k);
                if (t > best)
                {
                    best = t;
                    index_maxcurv = i;
                }
            }
            if (index_maxcurv < 0) return null;
            double lim = confident_angle * System.Math.PI / 180.0;
            // the arc: from the corner outwards while the tangent keeps turning and stays within the confident angle
            index_start = index_maxcurv;
            while (index_start > 0 && Turn(index_start - 1, index_maxcurv) <= lim && Turn(index_start - 1, index_start) > 1e-4) index_start--;
            index_end = index_maxcurv;
            while (index_end < n - 1 && Turn(index_maxcurv, index_end + 1) <= lim && Turn(index_end, index_end + 1) > 1e-4) index_end++;
            var arc = pts.Skip(index_start).Take(index_end - index_start + 1).ToArray();
            if (arc.Length < 3) arc = pts.Skip(System.Math.Max(0, index_maxcurv - k)).Take(2 * k + 1).ToArray();

            var dir = center_dir.Unit;
            var corner = pts[index_maxcurv];
            double cx = corner.X + dir.X * radius, cy = corner.Y + dir.Y * radius;
            for (int it = 0; it < 50; it++)
            {
                // Gauss-Newton on sum (|p - c| - r)^2
                double a11 = 0, a12 = 0, a22 = 0, b1 = 0, b2 = 0;
                foreach (var p in arc)
                {
                    double dx = cx - p.X, dy = cy - p.Y, d = System.Math.Sqrt(dx * dx + dy * dy);
                    if (d < 1e-9) continue;
                    double jx = dx / d, jy = dy / d, res = d - radius;
                    a11 += jx * jx;
                    a12 += jx * jy;
                    a22 += jy * jy;
                    b1 -= jx * res;
                    b2 -= jy * res;
                }
                double det = a11 * a22 - a12 * a12;
                if (System.Math.Abs(det) < 1e-12) break;
                double sx = (b1 * a22 - b2 * a12) / det, sy = (a11 * b2 - a12 * b1) / det;
                cx += sx;
                cy += sy;
                if (sx * sx + sy * sy < 1e-12) break;
            }
            double ang = System.Math.Atan2(cy - corner.Y, cx - corner.X) - System.Math.Atan2(dir.Y, dir.X);
            if (System.Math.Abs(System.Math.IEEERemainder(ang, 2 * System.Math.PI)) * 180.0 / System.Math.PI > max_angle_error) return null;
            return new Circle(new Point2f((float)cx, (float)cy), radius);
        }
    }
}
