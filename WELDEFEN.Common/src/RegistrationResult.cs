/*
 * Holds the outcome of one registration: the pose matrix, fitness, overlap, the thresholds and
 * shift limit it is judged against, the scene and aligned clouds, and optional captured images.
 * CheckLimit recomputes the three pass flags from the stored numbers, OK combines them, and Save
 * writes clouds and images to a folder using a name prefix.
 */
using System;
using LotusAPI;
using LotusAPI.Extensions;
using LotusAPI.Robotics;
using LotusAPI.MV;
using LotusAPI.Math;
using LotusAPI.Config;
using LotusAPI.Algorithm;

namespace WELDEFEN.Common
{
	[JsonSerializable]
	public class RegistrationResult
	{
		/// <summary>
		/// img_cnt sets the number of image slots; the parameterless constructor gives one slot.
		/// </summary>
		public RegistrationResult(int img_cnt)
		{
			SceneImgs = new Image[img_cnt];
		}
		public RegistrationResult() : this(1)
		{
		}

		public string Name { get; set; } = "Result";

		/// <summary>
		/// These defaults fail the default thresholds (999 &gt; 0.7 and 0 &lt; 0.8), so an unfilled
		/// result never passes CheckLimit.
		/// </summary>
		public double Fitness { get; set; } = 999;

		public double Overlap { get; set; } = 0;

		public Matrix44d Matrix { get; set; } = Matrix44d.Eye();

		/// <summary>
		/// When set, LimitMatrix is checked against Limit instead of Matrix.
		/// </summary>
		public Matrix44d LimitMatrix { get; set; } = null;
		public ShiftLimit Limit { get; set; } = null;

		public double MinOverlap { get; set; } = 0.8;
		public double MaxFitness { get; set; } = 0.7;

		public int TryCount { get; set; } = 0;
		public bool FitnessOK { get; set; } = false;
		public bool OverlapOK { get; set; } = false;
		public bool LimitOK { get; set; } = false;

		public void CheckLimit()
		{
			OverlapOK = Overlap >= MinOverlap;
			FitnessOK = Fitness <= MaxFitness;
			// A null Limit counts as within limits.
			LimitOK = Limit == null || Limit.IsInLimit(LimitMatrix ?? Matrix);
		}
		public virtual bool OK => FitnessOK && OverlapOK && LimitOK;

		[JsonSkip]
		public Pointcloud Scene { get; set; } = null;
		[JsonSkip]
		public Pointcloud Aligned { get; set; } = null;
		[JsonSkip]
		public Image[] SceneImgs { get; set; } = null;

		public virtual bool Valid => Matrix != null && Scene != null && Aligned != null;

		public virtual void Save(string dir, string prefix = "", string suffix = "")
		{
			try
			{
				// Prefix "left" with suffix "" gives "left_scene.ply" and "left_aligned.ply";
				// images use only the prefix, as "left_img0.jpg", and null slots are skipped. Any
				// write error stops the remaining writes and is only logged.
				prefix = (prefix == "") ? "" : prefix + "_";
				suffix = (suffix == "") ? "" : "_" + suffix;

				if(Scene != null)
					Scene.WritePLY($"{dir}/{prefix}scene{suffix}.ply");

				if(Aligned != null)
					Aligned.WritePLY($"{dir}/{prefix}aligned{suffix}.ply");

				if(SceneImgs != null)
				{
					for(int i = 0; i < SceneImgs.Length; i++)
					{
						if(SceneImgs[i] != null)
							SceneImgs[i].Save($"{dir}/{prefix}" + $"img{i}.jpg");
					}
				}
			}
			catch(Exception ex)
			{
				Logger.Error(ex.Message);
			}
		}

		/// <summary>
		/// Only ShiftOffset and ShiftLimit are read from reg_config. The flags shown are the stored
		/// ones, so CheckLimit should run first if the numbers changed.
		/// </summary>
		public void SetView(LotusAPI.Robotics.ShiftOffsetView shiftoffset, RegistrationConfig reg_config)
		{
			shiftoffset.Reset();
			shiftoffset.SetOffset(reg_config.ShiftOffset);
			shiftoffset.SetShiftPose(new RobotPose(Matrix), reg_config.ShiftLimit);
			shiftoffset.SetFitness(Fitness, FitnessOK);
			shiftoffset.SetOverlap(Overlap, OverlapOK);
		}

		public void SetView(ShiftOffsetResultViewCard view, RegistrationConfig reg_config)
		{
			SetView(view.ShiftOffset, reg_config);
			view.SetResult(OK);
		}
	}
}
