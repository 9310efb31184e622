// Stand-in for the outside library LotusAPI (namespace LotusAPI.Math: 3-D points, vectors, rotation and
// homogeneous matrices), written from this project's callers.
using System;
using System.Globalization;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;

namespace LotusAPI.Math
{
    // 3-D point, double coordinates.
    public struct Point3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Point3d operator -(Point3d a, Point3d b) => new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public Point3d Transform(Matrix44d m) => m.Transform(this);
        public double Norm() => System.Math.Sqrt(X * X + Y * Y + Z * Z);
        public double Distance(Point3d p) => (this - p).Norm();
        public Vector3d ToVector3d() => new Vector3d(X, Y, Z);
        public Point3f ToPoint3f() => new Point3f((float)X, (float)Y, (float)Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0:F3}, {1:F3}, {2:F3}]", X, Y, Z);
    }

    // 3-D point, float coordinates.
    public struct Point3f
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public Point3f(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Point3f operator +(Point3f a, Point3f b) => new Point3f(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3f operator -(Point3f a, Point3f b) => new Point3f(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3f operator *(float s, Point3f a) => new Point3f(s * a.X, s * a.Y, s * a.Z);
        public static Point3f operator /(Point3f a, float s) => new Point3f(a.X / s, a.Y / s, a.Z / s);

        public Point3f Transform(Matrix44d m) => m.Transform(ToPoint3d()).ToPoint3f();
        public float Norm() => (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);
        public double Distance(Point3f p) => (this - p).Norm();
        public Vector3d ToVector3d() => new Vector3d(X, Y, Z);
        public Vector3f ToVector3f() => new Vector3f(X, Y, Z);
        public Point3d ToPoint3d() => new Point3d(X, Y, Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0:F3}, {1:F3}, {2:F3}]", X, Y, Z);
    }

    // 3-D vector, double components.
    public struct Vector3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator *(double s, Vector3d a) => new Vector3d(s * a.X, s * a.Y, s * a.Z);
        public static Vector3d operator *(Vector3d a, double s) => s * a;
        public static Vector3d operator /(Vector3d a, double s) => new Vector3d(a.X / s, a.Y / s, a.Z / s);

        public double Dot(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d Cross(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public double Norm() => System.Math.Sqrt(Dot(this));
        public Vector3d Unit()
        {
            double n = Norm();
            return n > 0 ? this / n : this;
        }

        public Point3d ToPoint3d() => new Point3d(X, Y, Z);
        public Point3f ToPoint3f() => new Point3f((float)X, (float)Y, (float)Z);
        public Vector3f ToVector3f() => new Vector3f((float)X, (float)Y, (float)Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0:F3}, {1:F3}, {2:F3}]", X, Y, Z);
    }

    // 3-D vector, float components.
    public struct Vector3f
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public Vector3f(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3f UnitZ() => new Vector3f(0, 0, 1);

        public static Vector3f operator -(Vector3f a, Vector3f b) => new Vector3f(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3f operator -(Vector3f a) => new Vector3f(-a.X, -a.Y, -a.Z);

        public float Dot(Vector3f v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3f Cross(Vector3f v) => new Vector3f(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public float Norm() => (float)System.Math.Sqrt(Dot(this));
        public Vector3f Unit()
        {
            float n = Norm();
            return n > 0 ? new Vector3f(X / n, Y / n, Z / n) : this;
        }

        public Vector3d ToVector3d() => new Vector3d(X, Y, Z);
        public Point3f ToPoint3f() => new Point3f(X, Y, Z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[{0:F3}, {1:F3}, {2:F3}]", X, Y, Z);
    }

    // 3x3 matrix (row major), e.g. the rotation part of a Matrix44d.
    public class Matrix33d
    {
        public double[] Data { get; set; } = new double[9];

        public Matrix33d()
        {
        }

        public Matrix33d(params double[] rowMajor)
        {
            Array.Copy(rowMajor, Data, 9);
        }

        public double this[int r, int c]
        {
            get => Data[r * 3 + c];
            set => Data[r * 3 + c] = value;
        }

        public static Matrix33d Eye() => new Matrix33d(1, 0, 0, 0, 1, 0, 0, 0, 1);

        public static Matrix33d operator -(Matrix33d a, Matrix33d b)
        {
            var m = new Matrix33d();
            for (int i = 0; i < 9; i++) m.Data[i] = a.Data[i] - b.Data[i];
            return m;
        }

        public static Matrix33d operator *(Matrix33d a, Matrix33d b)
        {
            var m = new Matrix33d();
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                    m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c];
            return m;
        }

        public static Vector3d operator *(Matrix33d a, Vector3d v) => new Vector3d(
            a[0, 0] * v.X + a[0, 1] * v.Y + a[0, 2] * v.Z,
            a[1, 0] * v.X + a[1, 1] * v.Y + a[1, 2] * v.Z,
            a[2, 0] * v.X + a[2, 1] * v.Y + a[2, 2] * v.Z);

        public Matrix33d T() => new Matrix33d(this[0, 0], this[1, 0], this[2, 0], this[0, 1], this[1, 1], this[2, 1], this[0, 2], this[1, 2], this[2, 2]);

        // Frobenius norm.
        public double Norm()
        {
            double s = 0;
            foreach (var d in Data) s += d * d;
            return System.Math.Sqrt(s);
        }
    }

    // 4x4 homogeneous transform (row major): rotation R3 in the upper left, translation T3 in the last column.
    public class Matrix44d
    {
        public double[] Data { get; set; } = new double[16];

        public Matrix44d()
        {
        }

        public Matrix44d(params double[] rowMajor)
        {
            Array.Copy(rowMajor, Data, 16);
        }

        public Matrix44d(Matrix33d r, Vector3d t)
        {
            R3 = r;
            T3 = t;
            this[3, 3] = 1;
        }

        public double this[int r, int c]
        {
            get => Data[r * 4 + c];
            set => Data[r * 4 + c] = value;
        }

        public static Matrix44d Eye() => new Matrix44d(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);
        public static Matrix44d Identity => Eye();

        [JsonSkip]
        public Matrix33d R3
        {
            get
            {
                var m = new Matrix33d();
                for (int r = 0; r < 3; r++)
                    for (int c = 0; c < 3; c++)
                        m[r, c] = this[r, c];
                return m;
            }
            set
            {
                for (int r = 0; r < 3; r++)
                    for (int c = 0; c < 3; c++)
                        this[r, c] = value[r, c];
            }
        }

        [JsonSkip]
        public Vector3d T3
        {
            get => new Vector3d(this[0, 3], this[1, 3], this[2, 3]);
            set
            {
                this[0, 3] = value.X;
                this[1, 3] = value.Y;
                this[2, 3] = value.Z;
            }
        }

        public static Matrix44d operator *(Matrix44d a, Matrix44d b)
        {
            var m = new Matrix44d();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[r, k] * b[k, c];
                    m[r, c] = s;
                }
            return m;
        }

        public Point3d Transform(Point3d p) => new Point3d(
            this[0, 0] * p.X + this[0, 1] * p.Y + this[0, 2] * p.Z + this[0, 3],
            this[1, 0] * p.X + this[1, 1] * p.Y + this[1, 2] * p.Z + this[1, 3],
            this[2, 0] * p.X + this[2, 1] * p.Y + this[2, 2] * p.Z + this[2, 3]);

        public Point3f Transform(Point3f p) => Transform(p.ToPoint3d()).ToPoint3f();

        public Matrix44d Inv() => new Matrix44d(Matrix<double>.Build.DenseOfRowMajor(4, 4, Data).Inverse().ToRowMajorArray());

        public Matrix44d Clone() => new Matrix44d(Data);

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            for (int r = 0; r < 4; r++)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "[{0:F4}, {1:F4}, {2:F4}, {3:F4}]", this[r, 0], this[r, 1], this[r, 2], this[r, 3]));
            return sb.ToString();
        }
    }

    // Rigid transform (rotation + translation), converted from a Matrix44d.
    public class SE3
    {
        public Matrix33d R3 { get; set; }
        public Vector3d T3 { get; set; }

        public SE3(Matrix33d r, Vector3d t)
        {
            R3 = r;
            T3 = t;
        }

        public static explicit operator SE3(Matrix44d m) => new SE3(m.R3, m.T3);
        public static SE3 operator *(SE3 a, SE3 b) => new SE3(a.R3 * b.R3, a.R3 * b.T3 + a.T3);
    }

    // Transform helpers.
    public static partial class Utils
    {
        public static Matrix44d Trans4(double x, double y, double z)
        {
            var m = Matrix44d.Eye();
            m.T3 = new Vector3d(x, y, z);
            return m;
        }

        // Rotation whose columns are the given axes.
        public static Matrix33d Rot3(Vector3d x, Vector3d y, Vector3d z) => new Matrix33d(x.X, y.X, z.X, x.Y, y.Y, z.Y, x.Z, y.Z, z.Z);

        public static Matrix44d CreateTransform(Matrix33d r, Vector3d t) => new Matrix44d(r, t);
        public static Vector3d ToVector3d(Point3f p) => p.ToVector3d();
    }

    // Principal axes and the Kabsch rotation, computed by MathNet.Numerics.
    internal static class SvdUtils
    {
        // Centroid and principal axes (largest spread first).
        public static void PrincipalAxes(Point3d[] pts, out Point3d c, out Vector3d[] axes)
        {
            var o = new Point3d(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
            var d = Matrix<double>.Build.DenseOfRowArrays(pts.Select(p => new[] { p.X - o.X, p.Y - o.Y, p.Z - o.Z }));
            var evd = d.TransposeThisAndMultiply(d).Evd(Symmetricity.Symmetric);
            var values = evd.EigenValues.Real();
            axes = new[] { 0, 1, 2 }.OrderByDescending(i => values[i]).Select(i => new Vector3d(evd.EigenVectors[0, i], evd.EigenVectors[1, i], evd.EigenVectors[2, i])).ToArray();
            c = o;
        }

        // Rotation R minimising sum |R p_i - q_i|^2 for the cross-covariance h = sum p_i q_i^T
        // (Kabsch): h = U S V^T, R = V diag(1, 1, det(V U^T)) U^T.
        public static Matrix33d KabschRotation(Matrix33d h)
        {
            var svd = Matrix<double>.Build.DenseOfRowMajor(3, 3, h.Data).Svd();
            var d = Matrix<double>.Build.DenseIdentity(3);
            d[2, 2] = (svd.U * svd.VT).Determinant() < 0 ? -1 : 1;
            return new Matrix33d((svd.VT.Transpose() * d * svd.U.Transpose()).ToRowMajorArray());
        }
    }
}
