// Stand-in for the outside library LotusAPI (namespace LotusAPI.HW.LaserProfiler: laser profiles and
// their segments), written from this project's callers.
using System.Collections.Generic;
using System.Linq;
using LotusAPI.Math;

namespace LotusAPI.HW.LaserProfiler
{
    // A run of consecutive profile points (X across the laser line, Y the height).
    public class Segment
    {
        public Point3f[] Pnts { get; set; } = new Point3f[0];

        public Segment(IEnumerable<Point3f> pnts)
        {
            Pnts = pnts.ToArray();
        }

        public int Length => Pnts.Length;
        public Point3f this[int i] => Pnts[i];
        public Point2f[] Get2DProfilePoints() => Pnts.Select(p => new Point2f(p.X, p.Y)).ToArray();
    }

    // One laser line: its segments.
    public class Profile
    {
        public List<Segment> Segments { get; set; } = new List<Segment>();

        public Profile()
        {
        }

        public Profile(IEnumerable<Segment> segments)
        {
            Segments = segments.ToList();
        }
    }

    // A profile as captured: frame number and time since the capture started.
    public class ProfileData : Profile
    {
        public int FrameId { get; set; }
        public double TimeMs { get; set; }
    }
}
