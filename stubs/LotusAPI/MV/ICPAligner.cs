// Stand-in for the outside library LotusAPI (namespace LotusAPI.MV: ICP point-cloud alignment and a
// coarse 3-D pattern search), written from this project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using LotusAPI.Math;

namespace LotusAPI.MV
{
    public enum ICPAligner_Metric
    {
        PointDistance,
        NormalDistance
    }

    // Outcome of one alignment of a model cloud to a scene cloud.
    public class AlignResult
    {
        public Pointcloud SceneCloud { get; set; }
        public Pointcloud AlignedCloud { get; set; }
        public Matrix44d Matrix { get; set; }
        public double Fitness { get; set; }
        public double Overlap { get; set; }
    }

    // Point-to-point ICP: each model sample (model.Matrix applied) is paired with its nearest scene
    // point within MaxDistance; the HighCutRate share of the farthest and the LowCutRate share of
    // the nearest pairs are left out, and the rigid motion of the rest is solved by SVD (Kabsch)
    // and composed onto model.Matrix, until it stops moving or MaxIteration is reached. Both
    // metrics pair points by distance (NormalDistance is solved point-to-point as well).
    [JsonSerializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ICPAligner
    {
        private readonly Dictionary<string, object> m_settings = new Dictionary<string, object>();

        public float MaxDistance { get; set; } = 10f;
        public ICPAligner_Metric Metric { get; set; } = ICPAligner_Metric.PointDistance;
        public float HighCutRate { get; set; } = 0.1f;
        public float LowCutRate { get; set; } = 0f;
        public int ThreadCount { get; set; } = 4;
        public int MaxIteration { get; set; } = 100;
        public float SampleRadius { get; set; } = 1f;
        public int SamplingLevel { get; set; } = 1;

        public void Set(string key, object value) => m_settings[key] = value;

        // Grid indices of the model's valid points, thinned to one per cube of SampleRadius x
        // SamplingLevel.
        public uint[] GetSamples(Pointcloud model)
        {
            var pts = model.WorldPoints(out var idx);
            double cell = System.Math.Max(1e-6, SampleRadius * System.Math.Max(1, SamplingLevel));
            var seen = new HashSet<(long, long, long)>();
            var res = new List<uint>();
            for (int k = 0; k < pts.Length; k++)
            {
                var key = ((long)System.Math.Floor(pts[k].X / cell), (long)System.Math.Floor(pts[k].Y / cell), (long)System.Math.Floor(pts[k].Z / cell));
                if (seen.Add(key)) res.Add((uint)idx[k]);
            }
            return res.ToArray();
        }

        // Aligns model to scene by moving model.Matrix; returns the RMS distance of the pairs kept
        // at the end (999 when no pair is found).
        public double Apply(Pointcloud scene, Pointcloud model, uint[] samples)
        {
            var tree = new KdTree(scene.WorldPoints(out _));
            var scenePts = scene.WorldPoints(out _);
            var src = (samples ?? model.ValidIndices().Select(i => (uint)i).ToArray())
                .Where(i => i < model.Count && model.IsValid((int)i))
                .Select(i => model.GetVertex((int)i).ToPoint3d()).ToArray();
            if (src.Length == 0 || scenePts.Length == 0) return 999;
            var m = (model.Matrix ?? Matrix44d.Eye()).Clone();
            double fitness = 999;
            var opt = new ParallelOptions { MaxDegreeOfParallelism = System.Math.Max(1, ThreadCount) };
            for (int it = 0; it < System.Math.Max(1, MaxIteration); it++)
            {
                var moved = src.Select(p => m.Transform(p)).ToArray();
                var match = new int[moved.Length];
                var dist = new double[moved.Length];
                Parallel.For(0, moved.Length, opt, k => { match[k] = tree.Nearest(moved[k], MaxDistance, -1, out dist[k]); });
                var pairs = Enumerable.Range(0, moved.Length).Where(k => match[k] >= 0).OrderBy(k => dist[k]).ToArray();
                if (pairs.Length < 3) break;
                int hi = pairs.Length - (int)(pairs.Length * HighCutRate);
                int lo = (int)(pairs.Length * LowCutRate);
                var kept = pairs.Take(hi).ToArray();
                fitness = System.Math.Sqrt(kept.Average(k => dist[k]));
                var used = kept.Skip(lo).ToArray();
                if (used.Length < 3) used = kept;
                var step = SolveRigid(used.Select(k => moved[k]).ToArray(), used.Select(k => scenePts[match[k]]).ToArray());
                m = step * m;
                double dt = step.T3.Norm(), dr = (step.R3 - Matrix33d.Eye()).Norm();
                if (dt < 1e-6 && dr < 1e-8) break;
            }
            model.Matrix = m;
            return fitness;
        }

        // Rigid motion taking p onto q in the least-squares sense.
        internal static Matrix44d SolveRigid(Point3d[] p, Point3d[] q)
        {
            var pc = new Point3d(p.Average(a => a.X), p.Average(a => a.Y), p.Average(a => a.Z));
            var qc = new Point3d(q.Average(a => a.X), q.Average(a => a.Y), q.Average(a => a.Z));
            var h = new Matrix33d();
            for (int k = 0; k < p.Length; k++)
            {
                var a = p[k] - pc;
                var b = q[k] - qc;
                double[] av = { a.X, a.Y, a.Z }, bv = { b.X, b.Y, b.Z };
                for (int r = 0; r < 3; r++)
                    for (int c = 0; c < 3; c++)
                        h[r, c] += av[r] * bv[c];
            }
            var rot = SvdUtils.KabschRotation(h);
            var t = qc.ToVector3d() - rot * pc.ToVector3d();
            return new Matrix44d(rot, t);
        }
    }

    // Coarse 3-D search: the model and the scene are compared through their centroids and
    // principal axes; each of the four right-handed pairings of the axes is a candidate pose,
    // ranked by how many model points then land near the scene. ICP refines the result.
    [JsonSerializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PatternSearch3D
    {
        // a pose counts when this share of the model lands near the scene; the best one is returned
        private const double MinScore = 0.3;

        private Point3d[] m_model;

        [JsonSkip]
        public bool Trained => m_model != null && m_model.Length >= 3;

        public void Train(Pointcloud model)
        {
            m_model = Thin(model.WorldPoints(out _), 2000);
        }

        public Matrix44d[] FindMatches(Pointcloud scene)
        {
            if (!Trained) return new Matrix44d[0];
            var scenePts = scene.WorldPoints(out _);
            if (scenePts.Length < 3) return new Matrix44d[0];
            SvdUtils.PrincipalAxes(m_model, out var mc, out var ma);
            SvdUtils.PrincipalAxes(scenePts, out var sc, out var sa);
            var tree = new KdTree(scenePts);
            double radius = 0.05 * Extent(scenePts);
            var found = new List<(Matrix44d, double)>();
            foreach (var signs in new[] { new[] { 1, 1 }, new[] { 1, -1 }, new[] { -1, 1 }, new[] { -1, -1 } })
            {
                var s0 = sa[0] * signs[0];
                var s1 = sa[1] * signs[1];
                var rs = LotusAPI.Math.Utils.Rot3(s0, s1, s0.Cross(s1));
                var rm = LotusAPI.Math.Utils.Rot3(ma[0], ma[1], ma[0].Cross(ma[1]));
                var rot = rs * rm.T();
                var h = new Matrix44d(rot, sc.ToVector3d() - rot * mc.ToVector3d());
                double score = m_model.Count(p => tree.Nearest(h.Transform(p), radius, -1, out _) >= 0) / (double)m_model.Length;
                if (score >= MinScore) found.Add((h, score));
            }
            return found.OrderByDescending(f => f.Item2).Take(1).Select(f => f.Item1).ToArray();
        }

        private static Point3d[] Thin(Point3d[] pts, int max)
        {
            int step = System.Math.Max(1, pts.Length / max);
            return pts.Where((p, i) => i % step == 0).ToArray();
        }

        private static double Extent(Point3d[] pts)
        {
            var d = new Point3d(pts.Max(p => p.X) - pts.Min(p => p.X), pts.Max(p => p.Y) - pts.Min(p => p.Y), pts.Max(p => p.Z) - pts.Min(p => p.Z));
            return System.Math.Max(1e-6, d.Norm());
        }
    }
}
