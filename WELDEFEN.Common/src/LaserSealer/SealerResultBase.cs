/*
 * Holds the robot-path and per-run result types for sealer inspection. ToolPositionTiming turns a
 * robot pose into a timestamped tool point. RobotPathInterval interpolates a point between two
 * path points. SealerResultBase stores the run's summary figures together with the path, point
 * cloud and video, and the last three are kept out of JSON.
 */
using LotusAPI;
using LotusAPI.HW;
using LotusAPI.Math;
using LotusAPI.MV;
using LotusAPI.Robotics;
using LotusAPI.Utils;
using System.Collections.Generic;

namespace WELDEFEN.Common.LaserSealer
{
	[JsonSerializable]
	public class ToolPositionTiming
	{
		public Point3f	Pos { get; set; } = new Point3f(0, 0, 0);
		public double	Time { get; set; } = 0;		// ms

		public ToolPositionTiming() { }
		public ToolPositionTiming(Point3f pos, double time_ms) { Pos = pos; Time = time_ms; }

		public override string ToString() => string.Format("T={0}ms, P={1}", Time.ToString("F2"), Pos);

		public static ToolPositionTiming Create(RobotPose pose, double time_ms, bool fixed_tool, Point3f tool_pos)
		{
			// For a fixed tool the inverse pose is used. In both cases the point is rotated by the
			// matrix's rotation part and then shifted by its translation.
			Matrix44d mat	= fixed_tool ? pose.Matrix.Inv() : pose.Matrix;
			return new ToolPositionTiming(((mat.R3 * tool_pos.ToVector3d( )) + mat.T3).ToPoint3f( ), time_ms);
		}
	}

	[JsonSerializable]
	public class RobotPathInterval
	{
		public RobotPathInterval() { }
		public RobotPathInterval(Point3f p0, Point3f p1, float fraction) { P0 = p0; P1 = p1; Fraction = fraction; }

		public Point3f P0 { get; protected set; }
		public Point3f P1 { get; protected set; }
		public float Fraction { get; protected set; }

		/// <summary>
		/// Interpolates linearly: P0 (0,0,0), P1 (4,0,0) and Fraction 0.25 give (1,0,0).
		/// </summary>
		public Point3f Pos => P0 + Fraction * (P1 - P0);
		public Vector3d Dir => ((P1 - P0).ToVector3d().Unit());
		/// <summary>
		/// Points closer than 0.001 give no usable direction, because Dir would normalise a
		/// near-zero vector.
		/// </summary>
		public bool Valid => (P1 - P0).Norm( ) > 0.001;
	}

	[JsonSerializable]
	public abstract class SealerResultBase : ResultBase
	{
		public int			AlignPos { get; set; } = -1;
		public int			EndPos { get; set; } = -1;
		public int			MaxContinuousNG { get; set; } = 0;	
		public int			MaxContinuousNG_Critical { get; set; } = 0;
		public float		OKPercent { get; set; } = 0;
		public float		SurfaceOKPercent { get; set; } = 0;
		public double 		CycleTime { get; set; } = 0;	// ms

		[ JsonSkip ]
		public List<ToolPositionTiming> RobotPath { get; set; } = new List<ToolPositionTiming>( );

		[ JsonSkip ]
		public Pointcloud	ProfileCloud { get; set; } = null;

		[ JsonSkip ]
		public LotusAPI.HW.VideoWriter Video = null;

		public SealerResultBase(SealerModelConfigBase model, string result_dir) : base(model, result_dir)
		{
		}

		/// <summary>
		/// Replaces a point that duplicates the one before it with the midpoint of its neighbours.
		/// Passes repeat until nothing changes or count-2 passes have run. The last two points are
		/// never compared, and paths with fewer than 3 points are left unchanged. Any exception is
		/// swallowed.
		/// </summary>
		public void FixRobotPath()
		{
			try
			{
				int count = RobotPath.Count;
				if ( count < 3 ) return;

				int iter_count = 0;
				bool changed = false;
				do 
				{
					changed = false;
					for ( int i = 0; i < count - 2; i++ )
					{
						if ( RobotPath[i].Pos.Distance(RobotPath[i + 1].Pos) < 0.001 )
						{
							RobotPath[i + 1].Pos = (RobotPath[i].Pos + RobotPath[i + 2].Pos) / 2;
							changed = true;
						}
					}
					iter_count++;					
				} while ( changed && iter_count < count - 2 );
			}
			catch {}		
		}
	}

}
