/*
 * Holds the outcome of one sealer inspection run: sample counts, the longest NG runs under the
 * normal and critical specs, the alignment row, and per-row surface positions and OK chains. The
 * per-row lists are marked JsonSkip, so they are not written to JSON.
 */
using LotusAPI;
using LotusAPI.Math;
using System.Collections.Generic;

namespace WELDEFEN.Common.LaserSealer
{
	[JsonSerializable]
	public class InspectionResult
	{
		public int      	AlignPos { get; set; } = 0;
		public int 			MaxContinuousNG { get; set; } = 0;
		public int 			TotalCount { get; set; } = 0;
		public int 			OKCount { get; set; } = 0;
		/// <summary>
		/// The result is computed in float, so a TotalCount of zero gives NaN or infinity instead
		/// of throwing.
		/// </summary>
		public float			OKPercent => 100.0f * OKCount / TotalCount;
		public float			SurfaceOKPercent { get; internal set; } = 0;
		public int 			MaxContinuousNG_Critical { get; set; } = 0;
		[ JsonSkip ] public List<float> 	SurfacePos { get; set; } = new List<float>( );
		[ JsonSkip ] public List<float> OKChain { get; set; } = new List<float>( );
		[ JsonSkip ] public float[] FilteredOKChain { get; set; } = null;
		[ JsonSkip ] public List<float> OKChain_Critical { get; set; } = new List<float>( );
		[ JsonSkip ] public float[] FilteredOKChain_Critical { get; set; } = null;
	}
}
