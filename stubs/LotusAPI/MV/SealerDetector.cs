// Stand-in for the outside library LotusAPI (namespace LotusAPI.MV), written from this project's callers.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LotusAPI.MV
{
    // Measures the sealer bead across a region every Step pixels along P1->P2. On each line across
    // the region the profile is split at the middle of its min and max; the bead is the longest run
    // (bright or dark) that touches neither end of the line.
    [JsonSerializable]
    public class SealerDetector
    {
        public int Step { get; set; } = 10;
        public int MinContrast { get; set; } = 20;
        public bool ShowSealerArea { get; set; } = true;
        public bool Debug { get; set; }

        // One result array per region, segments in order from P1 to P2.
        public SealerDetector_Segment[][] Apply(Image gray, RectangleRegion[] regions, Image draw_target)
        {
            var results = new SealerDetector_Segment[regions.Length][];
            for (int r = 0; r < regions.Length; r++)
            {
                results[r] = Measure(gray, regions[r]);
                if (ShowSealerArea && draw_target != null)
                {
                    foreach (var s in results[r])
                        s.DrawEdges(draw_target, regions[r], Color.Yellow, Step);
                }
                if (Debug)
                    Logger.Debug("SealerDetector widths: " + string.Join(",", results[r].Select(s => s.Length)));
            }
            return results;
        }

        private SealerDetector_Segment[] Measure(Image gray, RectangleRegion region)
        {
            var list = new List<SealerDetector_Segment>();
            float len = region.Height, hw = region.Width / 2;
            int step = System.Math.Max(1, Step);
            int n = (int)(2 * hw) + 1;
            var raw = new double[n];
            var prof = new double[n];
            for (float t0 = 0; t0 < len; t0 += step)
            {
                float t1 = System.Math.Min(t0 + step, len), t = (t0 + t1) / 2;
                for (int k = 0; k < n; k++)
                {
                    var p = region.At(t, k - hw);
                    raw[k] = gray.GetGray((int)System.Math.Round(p.X), (int)System.Math.Round(p.Y));
                }
                for (int k = 0; k < n; k++)
                    prof[k] = (raw[System.Math.Max(0, k - 1)] + raw[k] + raw[System.Math.Min(n - 1, k + 1)]) / 3;
                FindBead(prof, out int start, out int count);
                list.Add(new SealerDetector_Segment(t1 / len, count, t, start - hw - 0.5f, start + count - hw - 0.5f));
            }
            return list.ToArray();
        }

        private void FindBead(double[] v, out int start, out int count)
        {
            start = count = 0;
            double min = v.Min(), max = v.Max();
            if (max - min < MinContrast)
                return;
            double thr = (min + max) / 2;
            for (int i = 0, j; i < v.Length; i = j)
            {
                bool high = v[i] > thr;
                j = i;
                while (j < v.Length && (v[j] > thr) == high)
                    j++;
                if (i > 0 && j < v.Length && j - i > count)
                {
                    start = i;
                    count = j - i;
                }
            }
        }
    }

    // One measurement across the region.
    public class SealerDetector_Segment
    {
        private readonly float m_along;
        private readonly float m_from;
        private readonly float m_to;

        // Fraction (0..1] of the region length up to which this segment reaches.
        public float Position { get; }

        // Bead width across the region in pixels; 0 when no bead was found.
        public float Length { get; }

        internal SealerDetector_Segment(float position, float length, float along, float from, float to)
        {
            Position = position;
            Length = length;
            m_along = along;
            m_from = from;
            m_to = to;
        }

        // Shades the bead over this segment's span (step pixels long); with no bead, marks a line across the region.
        public void Draw(Image img, RectangleRegion region, ColorRGBA color, int step)
        {
            float a0 = m_along - step / 2f, a1 = m_along + step / 2f;
            if (Length <= 0)
            {
                img.DrawLine(region.At(m_along, -region.Width / 2), region.At(m_along, region.Width / 2), 1, color, 1.0);
                return;
            }
            img.FillPolygon(new[] { region.At(a0, m_from), region.At(a1, m_from), region.At(a1, m_to), region.At(a0, m_to) }, color, 0.5);
        }

        internal void DrawEdges(Image img, RectangleRegion region, ColorRGBA color, int step)
        {
            if (Length <= 0)
                return;
            float a0 = m_along - step / 2f, a1 = m_along + step / 2f;
            img.DrawLine(region.At(a0, m_from), region.At(a1, m_from), 1, color, 1.0);
            img.DrawLine(region.At(a0, m_to), region.At(a1, m_to), 1, color, 1.0);
        }
    }
}
