/*
 * Holds one inspection region's settings: a detection rectangle, a display rectangle, a detector,
 * an OK percentage and lower and upper width thresholds, saved as JSON without the derived
 * members. Validate fills in missing parts after creation or loading. The Add and Rotate methods
 * change the rectangles in place by an integer step. The threshold methods clamp after each step
 * so that lower stays within 5 and upper, and upper stays within lower and the region width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using LotusAPI;
using LotusAPI.MV;
using LotusAPI.Math;
using Utils = LotusAPI.MV.Utils;

namespace WELDEFEN.App.SealerInspection
{
    [JsonSerializable]
    public class ROIConfig
    {
        public const int MinVizRegionWidth = 5;
        public const int MinRegionWidth = 20;
        public const double MinThreshold = 5.0;
        
        public double OKPercent { set; get; } = 80.0;

        /// <summary>
        /// Browsable(false) hides a member from a property grid, and ReadOnly(true) below shows it
        /// there without letting it be edited.
        /// </summary>
        [Browsable(false)]
        public RectangleRegion Region { set; get; }

        [Browsable(false)]
        public RectangleRegion VizRegion { set; get; }
        
        [Browsable(false)]
        public SealerDetector Detector { set; get; }

        public double ThresholdUpper { set; get; } = 200.0;
        public double ThresholdLower { set; get; } = 10.0;

        [Browsable(false)]
        public bool ShowLimit { get; set; } = true;
        
        [ReadOnly(true)]
        public int CameraIndex { set; get; }

        [ReadOnly(true)]
        public double Timing { set; get; }

        [ReadOnly(true)]
        public double SectionID { set; get; }

        [ReadOnly(true)]
        public double FrameID { set; get; }

        [ReadOnly(true)]
        public double LengthRate { get; set; } = 1.0;

        /// <summary>
        /// Height works as the P1–P2 length (RotateROI rebuilds the ends at Height/2 from the
        /// centre), so a region must be longer than 10 to count as valid.
        /// </summary>
        [Browsable(false)]
        [JsonSkip]
        public bool RegionValid => Region != null && Region.Height > 10f;

        [Browsable(false)]
        [JsonSkip]
        public bool VizRegionValid => VizRegion != null && VizRegion.Height > 5f;

        [Browsable(false)]
        [JsonSkip]
        public bool Valid => RegionValid && VizRegionValid;

        [Browsable(false)]
        [JsonSkip]
        public RectangleRegion MaxRangeRect
        {
            get
            {
                // The range width is the threshold capped at the region width. For example, with
                // ThresholdUpper 200 and Region.Width 80, 80 is used and 40 is passed.
                double upperWidth = Math.Min(ThresholdUpper, Region == null ? ThresholdUpper : Region.Width);
                return new RectangleRegion(Region.P1, Region.P2, (float)upperWidth / 2);
            }
        }

        [Browsable(false)]
        [JsonSkip]
        public RectangleRegion MinRangeRect
        {
            get
            {
                double lowerWidth = Math.Min(ThresholdLower, Region == null ? ThresholdLower : Region.Width);
                return new RectangleRegion(Region.P1, Region.P2, (float)lowerWidth / 2);
            }
        }

        /// <summary>
        /// Region.Width is set to 80 only when the Detector was missing, so a loaded config that
        /// has a detector keeps its width. A new VizRegion gets width 10.
        /// </summary>
        public void Validate()
        {
            if (Region == null)
                Region = new RectangleRegion();
            if (VizRegion == null)
            {
                VizRegion = new RectangleRegion();
                VizRegion.Width = 10;
            }
            if (Detector == null)
            {
                Detector = new SealerDetector();
                Region.Width = 80;
            }
        }

        public void AddVizROIWidth(int delta)
        {
            VizRegion.Width += delta;
            // The step is applied first and then clamped. Width 8 with delta -5 gives 3, which
            // becomes 5.
            VizRegion.Width = Math.Max(MinVizRegionWidth, VizRegion.Width);
        }

        public void AddVizROILength(int delta)
        {
            var dir = VizRegion.DirectionVector;
            // Both ends move outward along the direction, so the length grows by 2*delta, and a
            // negative delta shrinks it.
            VizRegion.P1 -= (delta * dir).ToPoint2f();
            VizRegion.P2 += (delta * dir).ToPoint2f();
        }

        public void RotateVizROI(int delta)
        {
            // The direction is turned by delta through Utils.Rot2_Deg. Both ends are then rebuilt
            // at half the Height from the midpoint, so the centre and length stay fixed.
            var center = (VizRegion.P1 + VizRegion.P2) / 2.0;
            double h = VizRegion.Height / 2;
            var dir = VizRegion.DirectionVector;
            dir = (Utils.Rot2_Deg(delta) * (dir).ToVector2d()).ToVector2f();
            VizRegion.P1 = center - (h * dir).ToPoint2f();
            VizRegion.P2 = center + (h * dir).ToPoint2f();
        }

        public void AddROIWidth(int delta)
        {
            Region.Width += delta;
            // Same clamping as the display width, with a floor of 20.
            Region.Width = Math.Max(MinRegionWidth, Region.Width);
        }

        public void AddROILength(int delta)
        {
            var dir = Region.DirectionVector;
            Region.P1 -= (delta * dir).ToPoint2f();
            Region.P2 += (delta * dir).ToPoint2f();
        }

        public void RotateROI(int delta)
        {
            var center = (Region.P1 + Region.P2) / 2.0;
            double h = Region.Height / 2;
            var dir = Region.DirectionVector;
            dir = (Utils.Rot2_Deg(delta) * (dir).ToVector2d()).ToVector2f();
            Region.P1 = center - (h * dir).ToPoint2f();
            Region.P2 = center + (h * dir).ToPoint2f();
        }

        public void AddLowerThreshold(int delta)
        {
            // Starting from lower 10 and upper 200, delta -8 gives 2, which is raised to 5, and
            // delta +300 gives 310, which is lowered to 200.
            ThresholdLower += delta;
            if (ThresholdLower < MinThreshold)
                ThresholdLower = MinThreshold;
            if (ThresholdLower > ThresholdUpper)
                ThresholdLower = ThresholdUpper;
        }

        public void AddUpperThreshold(int delta)
        {
            ThresholdUpper += delta;
            if (ThresholdUpper < ThresholdLower)
                ThresholdUpper = ThresholdLower;
            // With Region.Width 80, upper 200 and delta +10, the value 210 is capped at 80.
            if (ThresholdUpper > Region.Width)
                ThresholdUpper = Region.Width;
        }
    }
}
