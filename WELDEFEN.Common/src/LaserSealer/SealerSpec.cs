/*
 * Defines one set of sealer acceptance ranges and the way a profile is measured against them.
 * CalcBaseLine fits the reference line from points on both sides of the bead. InSpec and
 * InSpec_Critical then check a measured width and height against the normal and critical ranges.
 * Init repairs settings that are zero or out of range after loading.
 */
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.Controls.TypeConverter;
using LotusAPI.HW;
using LotusAPI.Math;
using LotusAPI.MV;
using System;
using System.ComponentModel;
using System.Linq;

namespace WELDEFEN.Common.LaserSealer
{
	[ JsonSerializable, TypeConverter(typeof(AbeoTypeConverter)) ]
	public class SealerSpec
	{
		[ Category("GENERAL") ]
		public bool Enable { get; set; } = true;

		[ Category("SPEC") ]
		[ TypeConverter(typeof(RangeTypeConverter_<Range2d>)) ] public Range2d WidthRange { get; set; } = new Range2d(7, 25);
		[ Category("SPEC") ]
		[ TypeConverter(typeof(RangeTypeConverter_<Range2d>)) ] public Range2d HeightRange { get; set; } = new Range2d(9, 25);

		[ Category("SPEC_CRITICAL") ]
		[ TypeConverter(typeof(RangeTypeConverter_<Range2d>)) ] public Range2d WidthRange_Critical { get; set; } = new Range2d(5, 25);
		[ Category("SPEC_CRITICAL") ]
		[ TypeConverter(typeof(RangeTypeConverter_<Range2d>)) ] 
		public Range2d HeightRange_Critical { get; set; } = new Range2d(7, 25);

		[ Category("ROI") ]
		[ ReadOnly(true) ]
		public Rect2f LeftROI { get; set; } = new Rect2f(0, 0, 0, 0);
		[ Category("ROI") ]
		[ ReadOnly(true) ]
		public Rect2f RightROI { get; set; } = new Rect2f(0, 0, 0, 0);
		[ Category("ROI") ]
		[ ReadOnly(true) ]
		public Rect2f SealerROI { get; set; } = new Rect2f(0, 0, 0, 0);

		[ Category("SCALE") ]
		[ TypeConverter(typeof(PointTypeConverter_<Point2f>)) ]
		public Point2f Scale { get; set; } = new Point2f(1, 1);		// mm/pixel

		[ Category("METHOD") ]
		public WidthMeasureMethod WidthMethod { get; set; } = WidthMeasureMethod.Both;

		[ Category("METHOD") ]
		public BaseLineMethod BaselineMethod { get; set; } = BaseLineMethod.Estimate;

		[ Category("METHOD") ]
		[ ValueRange(0.5, 0.9) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public float BaselineCoverage { get; set; } = 0.8f;

		[ Category("METHOD") ]
		[ ValueRange(0.1, 2) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public float BaselineErrorBand { get; set; } = 0.5f;

		[ Category("METHOD") ]
		[ ValueRange(0.5, 5) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public float SidelineErrorBand { get; set; } = 3;

		public virtual void Init( )
		{
			// The repaired values do not all match the property initialisers: an all-zero width
			// range becomes 3-25 rather than 7-25, and an all-zero height range becomes 6-25
			// rather than 9-25.
			if ( BaselineCoverage < 0.3f ) BaselineCoverage = 0.8f;
			if ( BaselineErrorBand < 0.01f ) BaselineErrorBand = 0.3f;
			if ( SidelineErrorBand < 0.01f ) SidelineErrorBand = 2;
			if ( WidthRange.Min == 0 && WidthRange.Max == 0 ) WidthRange = new Range2d(3, 25);
			if ( HeightRange.Min == 0 && HeightRange.Max == 0 ) HeightRange = new Range2d(6, 25);
		}

		public Line2f CalcBaseLine(Point2f[] left_pnts, Point2f[] right_pnts)
		{
			if ( left_pnts == null || right_pnts == null ) return null;
			if ( BaselineMethod == BaseLineMethod.Estimate )
			{
				Point2f[] pnts = left_pnts.Concat(right_pnts).ToArray( );
				// A robust fit needs more than 10 points from both sides together. Otherwise the
				// method returns null, and with no baseline the result is invalid and its height
				// is 0.
				if ( pnts.Length > 10 )
				{
					return Line2f.Estimate(pnts, BaselineCoverage, BaselineErrorBand);					
				}
				return null;
			}
			else if ( BaselineMethod == BaseLineMethod.TwoPoints ) // simple approach
			{
				if ( left_pnts.Length == 0 || right_pnts.Length == 0 ) return null;
				// Draws a line through the mean of each side, with no outlier rejection.
				return new Line2f(left_pnts.Average( ), right_pnts.Average( ));
			}
			return null;
		}
		
		/// <summary>
		/// Returns -1 when the spec is disabled, so callers can tell a row that was not judged from
		/// one that failed.
		/// </summary>
		public int InSpec(ProfileInspectionResult res)
		{
			if ( !Enable ) return -1;
			else return (WidthRange.Contains(res.Width) && HeightRange.Contains(res.Height)) ? 1:0;
		}

		public int InSpec_Critical(ProfileInspectionResult res)
		{
			// A critical range whose Min is 0 is ignored. For example, WidthRange_Critical 0-25
			// with a width of 30 still passes when the height is in range.
			if ( !Enable ) return -1;
			else return (WidthRange_Critical.Min != 0 && !WidthRange_Critical.Contains(res.Width) ||
						 HeightRange_Critical.Min != 0 && !HeightRange_Critical.Contains(res.Height)) ? 0:1;
		}

		public override string ToString( ) { return $"[W={WidthRange}, H={HeightRange}]"; }
	}
}
