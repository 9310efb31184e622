/*
 * Measures one sealer cross-section from a profile and the spec it is judged by. Width, Height and
 * Area are computed on each read from the baseline and the peak, left and right points, then
 * scaled to millimetres by Spec.Scale. The caller must set BaseLine and the three points before
 * reading these values. OK and OK_Critical pass this result to the spec's range checks.
 */
using LotusAPI;
using LotusAPI.Math;
using LotusAPI.MV;
using System;
using System.Linq;

namespace WELDEFEN.Common.LaserSealer
{
	[JsonSerializable]
	public class ProfileInspectionResult
	{
		public Point2f[]	Profile { get; set; } = null;
		public SealerSpec	Spec { get; set; } = null;		
		public Line2f		BaseLine { get; set; } = null;

		public Line2f		LeftLine { get; set; } = null;
		public Line2f		RightLine { get; set; } = null;
		
		public int			LeftIndex { get; set; } = 0;
		public int			RightIndex { get; set; } = 0;

		public ProfileInspectionResult(Point2f[] profile, SealerSpec spec) { Profile = profile; Spec = spec; }

		public Point2f		PeakPoint { get; set; }
		public Point2f		LeftPoint { get; set; }
		public Point2f		RightPoint { get; set; }

		/// <summary>
		/// Left and Right double the distance from one side point to BasePoint, assuming the bead
		/// is symmetric; for example, LeftPoint 40 px from BasePoint with Scale.X 0.1 gives 8 mm.
		/// Any other method uses the full left-to-right span.
		/// </summary>
		public float Width
		{
			get 
			{
				switch ( Spec.WidthMethod )
				{
				case WidthMeasureMethod.Left: return (float)(2 * LeftPoint.Distance(BasePoint) * Spec.Scale.X);
				case WidthMeasureMethod.Right: return (float)(2 * RightPoint.Distance(BasePoint) * Spec.Scale.X);
				}
				return (float)(RightPoint.Distance(LeftPoint) * Spec.Scale.X);
			}
		}

		public float Height
		{
			// This is the perpendicular distance from the peak to the baseline, scaled by Scale.Y.
			// It is 0 when there is no baseline.
			get => BaseLine == null ? 0:(float)BaseLine.Distance(PeakPoint) * Spec.Scale.Y;
		}

		/// <summary>
		/// Treats the cross-section as a triangle, so width 10 and height 4 give 20.
		/// </summary>
		public float Area { get => Width * Height / 2; }

		public bool Valid => BaseLine != null && Profile != null && Profile != null && Spec != null;

		/// <summary>
		/// 1 means in spec and 0 means out of spec; -1 comes back when the spec is disabled.
		/// </summary>
		public int OK => Spec.InSpec(this);
		public int OK_Critical => Spec.InSpec_Critical(this);

		public bool BaseLineValid(Line2f ref_baseline, float max_baseline_angle_diff)
		{
			if ( BaseLine == null ) return false;
			// A missing reference line or a non-positive angle limit turns the check off, so any
			// existing baseline passes.
			if ( ref_baseline == null || max_baseline_angle_diff <= 0 ) return true;
			// The absolute value of the dot product is compared with the cosine of the limit, so
			// lines pointing in opposite directions count as parallel. A 15 degree limit needs a
			// dot product of at least about 0.966.
			return ((Vector2d)ref_baseline.Direction).Dot(BaseLine.Direction).Abs() >= Math.Cos(max_baseline_angle_diff.Deg2Rad());
		}

		public Point2f BasePoint
		{
			// This is the foot of the perpendicular from the peak: the baseline is intersected
			// with a line through PeakPoint along the normal (-dy, dx).
			get => BaseLine == null ? new Point2f(0, 0):BaseLine.Intersect(new Line2f(PeakPoint, new Vector2f(-BaseLine.Direction.Y, BaseLine.Direction.X)));
		}

		public Line2f PeakLine
		{
			get => BaseLine == null ? null:new Line2f(PeakPoint, BaseLine.Direction);
		}

		public override string ToString()
		{
			return "W=" + Width.ToString("F2") + "mm, H=" + Height.ToString("F2") + "mm, Area=" + Area.ToString("F2") + "mm";
		}
	}
}
