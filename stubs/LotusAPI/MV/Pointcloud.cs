// Stand-in for the outside library LotusAPI (namespace LotusAPI.MV: geometry objects and grid point
// clouds with PLY, STL and .asd files), written from this project's callers.
//
// A cloud is a grid (Width x Height, e.g. one scanner row per profile) of three planes: VertexMat
// (x, y, z floats), StateMat (one byte, 0 = valid point) and ColorMat (B, G, R bytes). Matrix is the
// cloud's pose: world point = Matrix * vertex. Info holds named text values.
//
// The .asd format of this stand-in (little endian): "ASD1", int width, int height, 16 doubles of
// Matrix (row major), int info count and that many (key, value) strings, then the vertex plane
// (width*height*3 floats), the state plane (width*height bytes) and the colour plane
// (width*height*3 bytes). Encode/Decode use the same bytes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using LotusAPI.Math;

namespace LotusAPI.MV
{
    public struct ColorRGB
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public ColorRGB(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }
    }

    public class GObject
    {
        protected Dictionary<string, string> m_info = new Dictionary<string, string>();

        public Image VertexMat { get; protected set; }
        public Image StateMat { get; protected set; }
        public Image ColorMat { get; protected set; }
        public Matrix44d Matrix { get; set; } = Matrix44d.Eye();

        public int Width => VertexMat?.Width ?? 0;
        public int Height => VertexMat?.Height ?? 0;

        public GObject()
        {
            Allocate(0, 0);
        }

        public GObject(int width, int height)
        {
            Allocate(width, height);
        }

        protected GObject(GObject src)
        {
            VertexMat = src.VertexMat;
            StateMat = src.StateMat;
            ColorMat = src.ColorMat;
            Matrix = src.Matrix;
            m_info = src.m_info;
        }

        protected void Allocate(int width, int height)
        {
            VertexMat = new Image(new Size2i(width, height), PixelType.Point3f);
            StateMat = new Image(new Size2i(width, height), PixelType.Gray8);
            ColorMat = new Image(new Size2i(width, height), PixelType.BGR24);
            for (int i = 0; i < StateMat.Data.Length; i++) StateMat.Data[i] = 255;
        }

        public Image GetImage(string name)
        {
            switch (name)
            {
                case "Vertex": return VertexMat;
                case "State": return StateMat;
                case "Color": return ColorMat;
            }
            throw new ArgumentException("No image named " + name);
        }

        public void SetInfo(string key, string value) => m_info[key] = value;
        public string GetInfo(string key) => m_info.TryGetValue(key, out var v) ? v : "";
        public bool HasInfo(string key) => m_info.ContainsKey(key);

        // ---- grid access ----
        public int Count => Width * Height;
        internal bool IsValid(int i) => StateMat.Data[i] == 0;

        internal Point3f GetVertex(int i)
        {
            var d = VertexMat.Data;
            return new Point3f(BitConverter.ToSingle(d, i * 12), BitConverter.ToSingle(d, i * 12 + 4), BitConverter.ToSingle(d, i * 12 + 8));
        }

        internal void SetVertex(int i, Point3f p)
        {
            var d = VertexMat.Data;
            Buffer.BlockCopy(BitConverter.GetBytes(p.X), 0, d, i * 12, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(p.Y), 0, d, i * 12 + 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(p.Z), 0, d, i * 12 + 8, 4);
            StateMat.Data[i] = 0;
        }

        internal ColorRGB GetColor(int i) => new ColorRGB(ColorMat.Data[i * 3 + 2], ColorMat.Data[i * 3 + 1], ColorMat.Data[i * 3]);

        internal void SetColor(int i, ColorRGB c)
        {
            ColorMat.Data[i * 3] = c.B;
            ColorMat.Data[i * 3 + 1] = c.G;
            ColorMat.Data[i * 3 + 2] = c.R;
        }

        internal IEnumerable<int> ValidIndices()
        {
            for (int i = 0; i < Count; i++)
                if (IsValid(i)) yield return i;
        }

        // Valid points in world coordinates (Matrix applied).
        internal Point3d[] WorldPoints(out int[] indices)
        {
            indices = ValidIndices().ToArray();
            var m = Matrix ?? Matrix44d.Eye();
            return indices.Select(i => m.Transform(GetVertex(i).ToPoint3d())).ToArray();
        }

        // ---- files ----
        public static GObject ReadASD(string file) => Decode(File.ReadAllBytes(file));

        public void WriteASD(string file) => File.WriteAllBytes(file, Encode());

        public byte[] Encode()
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms, Encoding.UTF8))
            {
                w.Write(Encoding.ASCII.GetBytes("ASD1"));
                w.Write(Width);
                w.Write(Height);
                foreach (var d in (Matrix ?? Matrix44d.Eye()).Data) w.Write(d);
                w.Write(m_info.Count);
                foreach (var kv in m_info)
                {
                    w.Write(kv.Key);
                    w.Write(kv.Value ?? "");
                }
                w.Write(VertexMat.Data);
                w.Write(StateMat.Data);
                w.Write(ColorMat.Data);
                w.Flush();
                return ms.ToArray();
            }
        }

        // Encodes into a reusable buffer, grown when too small; length is the count of bytes written.
        public void Encode(ref byte[] buffer, out int length)
        {
            byte[] data = Encode();
            if (buffer == null || buffer.Length < data.Length) buffer = new byte[data.Length];
            Buffer.BlockCopy(data, 0, buffer, 0, data.Length);
            length = data.Length;
        }

        public static GObject Decode(byte[] data)
        {
            using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "ASD1") throw new InvalidDataException("Not an ASD object");
                var g = new GObject(r.ReadInt32(), r.ReadInt32());
                var m = new double[16];
                for (int i = 0; i < 16; i++) m[i] = r.ReadDouble();
                g.Matrix = new Matrix44d(m);
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++) g.m_info[r.ReadString()] = r.ReadString();
                Array.Copy(r.ReadBytes(g.VertexMat.Data.Length), g.VertexMat.Data, g.VertexMat.Data.Length);
                Array.Copy(r.ReadBytes(g.StateMat.Data.Length), g.StateMat.Data, g.StateMat.Data.Length);
                Array.Copy(r.ReadBytes(g.ColorMat.Data.Length), g.ColorMat.Data, g.ColorMat.Data.Length);
                return g;
            }
        }

        // ASCII PLY of the valid points in world coordinates with their colours; the info entries
        // are kept as "comment info <key> <value>" lines.
        public void WritePLY(string file)
        {
            var pts = WorldPoints(out var idx);
            var sb = new StringBuilder();
            sb.Append("ply\nformat ascii 1.0\n");
            foreach (var kv in m_info) sb.Append("comment info ").Append(kv.Key).Append(' ').Append((kv.Value ?? "").Replace('\n', ' ')).Append('\n');
            sb.Append("element vertex ").Append(pts.Length).Append('\n');
            sb.Append("property float x\nproperty float y\nproperty float z\nproperty uchar red\nproperty uchar green\nproperty uchar blue\nend_header\n");
            for (int k = 0; k < pts.Length; k++)
            {
                var c = GetColor(idx[k]);
                sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}\n", (float)pts[k].X, (float)pts[k].Y, (float)pts[k].Z, c.R, c.G, c.B));
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, sb.ToString());
        }

        // Reads ASCII PLY (x y z and optional red green blue); a 1 x N grid.
        public static GObject ReadPLY(string file)
        {
            var lines = File.ReadAllLines(file);
            if (lines.Length == 0 || lines[0].Trim() != "ply") throw new InvalidDataException("Not a PLY file: " + file);
            var props = new List<string>();
            var info = new Dictionary<string, string>();
            int count = 0, l = 1;
            for (; l < lines.Length; l++)
            {
                var t = lines[l].Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0) continue;
                if (t[0] == "end_header") { l++; break; }
                if (t[0] == "format" && t[1] != "ascii") throw new NotSupportedException("Only ASCII PLY is read");
                if (t[0] == "comment" && t.Length >= 3 && t[1] == "info")
                {
                    string rest = lines[l].Trim().Substring("comment info ".Length);
                    int sp = rest.IndexOf(' ');
                    info[sp < 0 ? rest : rest.Substring(0, sp)] = sp < 0 ? "" : rest.Substring(sp + 1);
                }
                if (t[0] == "element" && t[1] == "vertex") count = int.Parse(t[2], CultureInfo.InvariantCulture);
                if (t[0] == "property" && count > 0) props.Add(t[t.Length - 1]);
            }
            var g = new GObject(count, 1);
            g.m_info = info;
            int ix = props.IndexOf("x"), iy = props.IndexOf("y"), iz = props.IndexOf("z");
            int ir = props.IndexOf("red"), ig = props.IndexOf("green"), ib = props.IndexOf("blue");
            for (int i = 0; i < count; i++)
            {
                var v = lines[l + i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                g.SetVertex(i, new Point3f(v[ix], v[iy], v[iz]));
                if (ir >= 0) g.SetColor(i, new ColorRGB((byte)v[ir], (byte)v[ig], (byte)v[ib]));
                else g.SetColor(i, new ColorRGB(255, 255, 255));
            }
            return g;
        }

        // STL (ASCII or binary): the triangle corners as a 1 x 3N grid.
        public static GObject ReadSTL(string file)
        {
            var bytes = File.ReadAllBytes(file);
            var pts = new List<Point3f>();
            string head = Encoding.ASCII.GetString(bytes, 0, System.Math.Min(bytes.Length, 512));
            if (head.TrimStart().StartsWith("solid") && head.Contains("facet"))
            {
                foreach (var line in Encoding.ASCII.GetString(bytes).Split('\n'))
                {
                    var t = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (t.Length == 4 && t[0] == "vertex")
                        pts.Add(new Point3f(float.Parse(t[1], CultureInfo.InvariantCulture), float.Parse(t[2], CultureInfo.InvariantCulture), float.Parse(t[3], CultureInfo.InvariantCulture)));
                }
            }
            else
            {
                int n = BitConverter.ToInt32(bytes, 80);
                for (int f = 0; f < n; f++)
                {
                    int o = 84 + f * 50 + 12;
                    for (int k = 0; k < 3; k++, o += 12)
                        pts.Add(new Point3f(BitConverter.ToSingle(bytes, o), BitConverter.ToSingle(bytes, o + 4), BitConverter.ToSingle(bytes, o + 8)));
                }
            }
            var g = new GObject(pts.Count, 1);
            for (int i = 0; i < pts.Count; i++)
            {
                g.SetVertex(i, pts[i]);
                g.SetColor(i, new ColorRGB(200, 200, 200));
            }
            return g;
        }
    }

    public partial class Pointcloud : GObject
    {
        public Pointcloud(int width, int height) : base(width, height)
        {
        }

        // Shares the object's planes, pose and info.
        public Pointcloud(GObject obj) : base(obj)
        {
        }

        public Pointcloud(Point3f[] points) : this(points, null)
        {
        }

        public Pointcloud(Point3f[] points, ColorRGB[] colors) : base(points.Length, 1)
        {
            for (int i = 0; i < points.Length; i++)
            {
                SetVertex(i, points[i]);
                SetColor(i, colors != null && i < colors.Length ? colors[i] : new ColorRGB(255, 255, 255));
            }
        }

        public new static Pointcloud ReadPLY(string file) => new Pointcloud(GObject.ReadPLY(file));

        public bool IsEmpty => ValidVertexCount() == 0;

        public int ValidVertexCount()
        {
            int n = 0;
            foreach (var s in StateMat.Data)
                if (s == 0) n++;
            return n;
        }

        public Pointcloud MakeClone()
        {
            var pc = new Pointcloud(Width, Height);
            Array.Copy(VertexMat.Data, pc.VertexMat.Data, VertexMat.Data.Length);
            Array.Copy(StateMat.Data, pc.StateMat.Data, StateMat.Data.Length);
            Array.Copy(ColorMat.Data, pc.ColorMat.Data, ColorMat.Data.Length);
            pc.Matrix = (Matrix ?? Matrix44d.Eye()).Clone();
            pc.m_info = new Dictionary<string, string>(m_info);
            return pc;
        }

        // Moves the points (and the reference point/plane in the info) by Matrix; Matrix becomes
        // the identity.
        public void ApplyTransform()
        {
            var m = Matrix ?? Matrix44d.Eye();
            foreach (int i in ValidIndices().ToArray())
                SetVertex(i, GetVertex(i).Transform(m));
            if (HasInfo("RefPoint")) SetInfo("RefPoint", ToText(ParsePoint(GetInfo("RefPoint")).Transform(m)));
            if (HasInfo("RefPlane")) SetInfo("RefPlane", Plane3f.FromSimpleString(GetInfo("RefPlane")).Transform(m).ToSimpleString());
            Matrix = Matrix44d.Eye();
        }

        // Mean distance to the nearest neighbour over up to sample_count points.
        public double CalcPointSpacing(int sample_count)
        {
            var pts = WorldPoints(out _);
            if (pts.Length < 2) return 0;
            var tree = new KdTree(pts);
            int step = System.Math.Max(1, pts.Length / System.Math.Max(1, sample_count));
            double sum = 0;
            int n = 0;
            for (int i = 0; i < pts.Length; i += step)
            {
                tree.Nearest(pts[i], double.MaxValue, i, out double d2);
                sum += System.Math.Sqrt(d2);
                n++;
            }
            return sum / n;
        }

        // Number of this cloud's valid points (every step-th) with a point of other within radius.
        public int CountOverlap(Pointcloud other, float radius, int step = 1)
        {
            var tree = new KdTree(other.WorldPoints(out _));
            var pts = WorldPoints(out _);
            int n = 0;
            for (int i = 0; i < pts.Length; i += System.Math.Max(1, step))
                if (tree.Nearest(pts[i], radius, -1, out _) >= 0) n++;
            return n;
        }

        // Fraction of this cloud's valid points (every step-th) with a point of other within radius.
        public double CalcOverlap(Pointcloud other, float radius, int step = 1)
        {
            int total = (ValidVertexCount() + System.Math.Max(1, step) - 1) / System.Math.Max(1, step);
            return total == 0 ? 0 : (double)CountOverlap(other, radius, step) / total;
        }

        // Least-squares plane of the valid points (normal = least principal axis).
        public Plane3f EstimatePlane()
        {
            var pts = WorldPoints(out _);
            if (pts.Length < 3) throw new InvalidOperationException("Too few points for a plane");
            SvdUtils.PrincipalAxes(pts, out var c, out var axes);
            return new Plane3f(c.ToPoint3f(), new Vector3f((float)axes[2].X, (float)axes[2].Y, (float)axes[2].Z));
        }

        // The grid cells inside the polygon (grid column, row), cropped to its bounds.
        public Pointcloud Extract(Point2i[] polygon)
        {
            if (polygon == null || polygon.Length < 3) return MakeClone();
            int x0 = System.Math.Max(0, polygon.Min(p => p.X)), x1 = System.Math.Min(Width - 1, polygon.Max(p => p.X));
            int y0 = System.Math.Max(0, polygon.Min(p => p.Y)), y1 = System.Math.Min(Height - 1, polygon.Max(p => p.Y));
            var pc = new Pointcloud(System.Math.Max(0, x1 - x0 + 1), System.Math.Max(0, y1 - y0 + 1));
            for (int y = y0; y <= y1; y++)
                for (int x = x0; x <= x1; x++)
                {
                    int i = y * Width + x, j = (y - y0) * pc.Width + (x - x0);
                    if (!IsValid(i) || !InPolygon(polygon, x, y)) continue;
                    pc.SetVertex(j, GetVertex(i));
                    pc.SetColor(j, GetColor(i));
                }
            pc.Matrix = (Matrix ?? Matrix44d.Eye()).Clone();
            pc.m_info = new Dictionary<string, string>(m_info);
            return pc;
        }

        // Points at depth steps: a valid point whose grid neighbour within radius is missing or
        // lies more than threshold farther away along Z. Between min_count and max_count points are
        // kept (fewer than min_count gives the cloud itself).
        public Pointcloud ExtractContour(int step, float threshold, int min_count, int max_count, int radius, int thickness)
        {
            var keep = new bool[Count];
            int n = 0;
            for (int y = 0; y < Height; y += System.Math.Max(1, step))
                for (int x = 0; x < Width; x += System.Math.Max(1, step))
                {
                    int i = y * Width + x;
                    if (!IsValid(i)) continue;
                    float z = GetVertex(i).Z;
                    bool edge = false;
                    for (int dy = -radius; dy <= radius && !edge; dy += System.Math.Max(1, thickness))
                        for (int dx = -radius; dx <= radius && !edge; dx += System.Math.Max(1, thickness))
                        {
                            int xx = x + dx, yy = y + dy;
                            if (xx < 0 || yy < 0 || xx >= Width || yy >= Height) continue;
                            int j = yy * Width + xx;
                            if (!IsValid(j) || z - GetVertex(j).Z > threshold) edge = true;
                        }
                    if (edge && n < max_count)
                    {
                        keep[i] = true;
                        n++;
                    }
                }
            return n < min_count ? MakeClone() : Keep(keep);
        }

        // Valid points next to a missing grid cell (the rim of a plane patch).
        public Pointcloud ComputePlaneEdgePoints(float threshold, int radius)
        {
            var keep = new bool[Count];
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                {
                    int i = y * Width + x;
                    if (!IsValid(i)) continue;
                    for (int dy = -radius; dy <= radius && !keep[i]; dy++)
                        for (int dx = -radius; dx <= radius && !keep[i]; dx++)
                        {
                            int xx = x + dx, yy = y + dy;
                            if (xx < 0 || yy < 0 || xx >= Width || yy >= Height) { keep[i] = true; continue; }
                            int j = yy * Width + xx;
                            if (!IsValid(j) || System.Math.Abs(GetVertex(j).Z - GetVertex(i).Z) > threshold) keep[i] = true;
                        }
                }
            return Keep(keep);
        }

        // The grid drawn as a grey image lit from +Z (brighter where the surface faces up); missing
        // points are black. Null for an empty cloud.
        public Image ShadeImage
        {
            get
            {
                if (Width == 0 || Height == 0) return null;
                var img = new Image(new Size2i(Width, Height), PixelType.BGR24);
                for (int y = 0; y < Height; y++)
                    for (int x = 0; x < Width; x++)
                    {
                        int i = y * Width + x;
                        if (!IsValid(i)) continue;
                        int xr = x + 1 < Width && IsValid(i + 1) ? i + 1 : x > 0 && IsValid(i - 1) ? i - 1 : -1;
                        int yd = y + 1 < Height && IsValid(i + Width) ? i + Width : y > 0 && IsValid(i - Width) ? i - Width : -1;
                        byte v = 200;
                        if (xr >= 0 && yd >= 0)
                        {
                            var p = GetVertex(i).ToVector3f();
                            var n = (GetVertex(xr).ToVector3f() - p).Cross(GetVertex(yd).ToVector3f() - p).Unit();
                            v = (byte)(40 + 215 * System.Math.Abs(n.Z));
                        }
                        img.Data[i * 3] = img.Data[i * 3 + 1] = img.Data[i * 3 + 2] = v;
                    }
                return img;
            }
        }

        // Every step-th grid cell along both axes.
        public Pointcloud Decimate(int step)
        {
            step = System.Math.Max(1, step);
            var pc = new Pointcloud((Width + step - 1) / step, (Height + step - 1) / step);
            for (int y = 0; y < pc.Height; y++)
                for (int x = 0; x < pc.Width; x++)
                {
                    int i = y * step * Width + x * step, j = y * pc.Width + x;
                    if (!IsValid(i)) continue;
                    pc.SetVertex(j, GetVertex(i));
                    pc.SetColor(j, GetColor(i));
                }
            pc.Matrix = (Matrix ?? Matrix44d.Eye()).Clone();
            pc.m_info = new Dictionary<string, string>(m_info);
            return pc;
        }

        // The info "RefPoint" ("x,y,z") in world coordinates.
        public Point3f GetRefPoint3f() => ParsePoint(GetInfo("RefPoint")).Transform(Matrix ?? Matrix44d.Eye());

        public void SetRefPoint(Point3f p) => SetInfo("RefPoint", ToText(p));

        // The info "RefPlane" (Plane3f.ToSimpleString) in world coordinates.
        public Plane3f GetRefPlane3f() => Plane3f.FromSimpleString(GetInfo("RefPlane")).Transform(Matrix ?? Matrix44d.Eye());

        // All valid points of the clouds (world coordinates) in one 1 x N cloud; null for none.
        public static Pointcloud Combine(Pointcloud[] clouds)
        {
            if (clouds == null || clouds.Length == 0) return null;
            var pts = new List<Point3f>();
            var cols = new List<ColorRGB>();
            foreach (var c in clouds.Where(c => c != null))
            {
                var w = c.WorldPoints(out var idx);
                pts.AddRange(w.Select(p => p.ToPoint3f()));
                cols.AddRange(idx.Select(c.GetColor));
            }
            return new Pointcloud(pts.ToArray(), cols.ToArray());
        }

        private Pointcloud Keep(bool[] keep)
        {
            var pc = new Pointcloud(Width, Height);
            for (int i = 0; i < Count; i++)
                if (keep[i])
                {
                    pc.SetVertex(i, GetVertex(i));
                    pc.SetColor(i, GetColor(i));
                }
            pc.Matrix = (Matrix ?? Matrix44d.Eye()).Clone();
            pc.m_info = new Dictionary<string, string>(m_info);
            return pc;
        }

        private static bool InPolygon(Point2i[] poly, int x, int y)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].Y > y) != (poly[j].Y > y) &&
                    x < (double)(poly[j].X - poly[i].X) * (y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
                    inside = !inside;
            }
            return inside;
        }

        private static Point3f ParsePoint(string s)
        {
            var v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Point3f(v[0], v[1], v[2]);
        }

        private static string ToText(Point3f p) => string.Join(",", new[] { p.X, p.Y, p.Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
    }

    // Nearest-neighbour search over 3-D points.
    internal class KdTree
    {
        private readonly Point3d[] m_pts;
        private readonly int[] m_idx;

        public KdTree(Point3d[] pts)
        {
            m_pts = pts;
            m_idx = Enumerable.Range(0, pts.Length).ToArray();
            Build(0, pts.Length, 0);
        }

        private static double Coord(Point3d p, int axis) => axis == 0 ? p.X : axis == 1 ? p.Y : p.Z;

        private void Build(int lo, int hi, int depth)
        {
            if (hi - lo <= 1) return;
            int axis = depth % 3;
            Array.Sort(m_idx, lo, hi - lo, Comparer<int>.Create((a, b) => Coord(m_pts[a], axis).CompareTo(Coord(m_pts[b], axis))));
            int mid = (lo + hi) / 2;
            Build(lo, mid, depth + 1);
            Build(mid + 1, hi, depth + 1);
        }

        // Index of the nearest point within max_dist (not counting index skip), or -1.
        public int Nearest(Point3d q, double max_dist, int skip, out double best_d2)
        {
            best_d2 = max_dist == double.MaxValue ? double.MaxValue : max_dist * max_dist;
            int best = -1;
            Search(0, m_pts.Length, 0, q, skip, ref best, ref best_d2);
            return best;
        }

        private void Search(int lo, int hi, int depth, Point3d q, int skip, ref int best, ref double best_d2)
        {
            if (hi <= lo) return;
            int mid = (lo + hi) / 2, axis = depth % 3;
            int i = m_idx[mid];
            var p = m_pts[i];
            double dx = p.X - q.X, dy = p.Y - q.Y, dz = p.Z - q.Z, d2 = dx * dx + dy * dy + dz * dz;
            if (i != skip && d2 <= best_d2)
            {
                best_d2 = d2;
                best = i;
            }
            double diff = Coord(q, axis) - Coord(p, axis);
            int nlo = diff < 0 ? lo : mid + 1, nhi = diff < 0 ? mid : hi;
            int flo = diff < 0 ? mid + 1 : lo, fhi = diff < 0 ? hi : mid;
            Search(nlo, nhi, depth + 1, q, skip, ref best, ref best_d2);
            if (diff * diff <= best_d2) Search(flo, fhi, depth + 1, q, skip, ref best, ref best_d2);
        }
    }
}
