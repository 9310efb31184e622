/*
 * A data holder for a single leveled cross-section measurement: the leveled profile, the points
 * used for the baseline and the sealer, the indices and points of the left, right, peak and edge
 * features, and the resulting width, height and edge distance. Nothing here computes these values;
 * they are filled in by whoever builds the result.
 */
using LotusAPI;
using LotusAPI.MV;
using LotusAPI.Data;
using LotusAPI.Math;
using LotusAPI.Utils;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace WELDEFEN.Common.LaserSealer
{
	[JsonSerializable]
	public class SealerCrossSectionResult
	{
		public Point2f[] LeveledProfile { get; set; } = null;
		public Point2f[] BaseLinePoints { get; set; } = null;
		public Point2f[] SealerPoints { get; set; } = null;
		public Line2f BaseLine { get; set; } = null;

		public int LeftIndex { get; set; } = 0;
		public int RightIndex { get; set; } = 0;
		public int PeakIndex { get; set; } = 0;
		public int EdgeIndex { get; set; } = 0;

		public Point2f PeakPoint { get; set; }
		public Point2f LeftPoint { get; set; }
		public Point2f RightPoint { get; set; }
		public Point2f BasePoint { get; set; }
		public Point2f EdgePoint { get; set; }

		public float Width { get; set; } = 0;
		public float Height { get; set; } = 0;
		public float EdgeDist { get; set; } = 0;

		/// <summary>
		/// Defaults to false, so a result that was never filled in prints as [INVALID].
		/// </summary>
		public bool Valid { get; set; } = false;
		public override string ToString()
		{
			// Values are printed with one decimal, and only when Valid is set.
			if ( Valid ) return "W=" + Width.ToString("F1") + "mm, H=" + Height.ToString("F1") + "mm, D=" + EdgeDist.ToString("F1") + "mm"; 
			else return "[INVALID]";
		}
	}
}
