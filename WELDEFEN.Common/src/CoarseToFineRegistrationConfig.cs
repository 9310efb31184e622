/*
 * Loads a reference model from a folder and registers scanned point clouds against it, then grades
 * the resulting pose. Init must run first: it fills in any null sub-objects, raises limits that
 * are set too low, reads the model PLY, prepares the aligner and optionally trains the finder.
 * Align then optionally seeds the aligner with the finder's first match, runs the aligner and
 * packs fitness, overlap, matrix and clouds into a RegistrationResult with pass flags judged
 * against MaxFitness, MinOverlap and ShiftLimit. SetView pushes a result plus this config's offset
 * and limits into a ShiftOffsetView.
 */
using System;

using System.ComponentModel;

using LotusAPI;
using LotusAPI.Controls.TypeConverter;
using LotusAPI.Extensions;
using LotusAPI.HW;
using LotusAPI.MV;
using LotusAPI.Robotics;
using LotusAPI.Robotics.Fanuc;
using LotusAPI.Math;
using LotusAPI.Config;
using ValueRangeAttribute = LotusAPI.Controls.TypeConverter.ValueRangeAttribute;

namespace WELDEFEN.Common
{
	[JsonSerializableAttribute]
	[TypeConverter(typeof(AbeoTypeConverter))]
	public class CoarseToFineRegistrationConfig
	{
		[Category("0. FINDER")]
		[Editor(typeof(Abeo.Controls.Common.PropertyEditor_<PatternSearch3D>), typeof(System.Drawing.Design.UITypeEditor))]
		public PatternSearch3D Finder { get; set; } = new PatternSearch3D();

		[Category("0. FINDER")]
		public bool FinderEnable { get; set; } = false;

		[Category("1. ALIGNER")]
		[Editor(typeof(Abeo.Controls.Common.PropertyEditor_<ICPAligner>), typeof(System.Drawing.Design.UITypeEditor))]
		public CoarseToFineICPAligner Aligner { get; set; } = new CoarseToFineICPAligner();

		[Category("1. ALIGNER")]
		[Editor(typeof(LotusAPI.Robotics.ShiftOffsetEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public LotusAPI.Robotics.ShiftOffset ShiftOffset { get; set; } = new ShiftOffset();

		[Category("2. LIMIT")]
		[ValueRange(0.01, 3)]
		[TypeConverter(typeof(ExpressionConverter))]
		public double MaxFitness { get; set; } = 0.7d;

		[Category("2. LIMIT")]
		[ValueRange(0.3, 0.99)]
		[TypeConverter(typeof(ExpressionConverter))]
		public double MinOverlap { get; set; } = 0.8d;

		[Category("2. LIMIT")]
		[ValueRange(0.01, 5)]
		[TypeConverter(typeof(ExpressionConverter))]
		public float OverlapRadius { get; set; } = 2f;

		[Category("2. LIMIT")]
		[Editor(typeof(LotusAPI.Robotics.ShiftLimitEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ShiftLimit ShiftLimit { get; set; } = new ShiftLimit(-50, 50, -50, 50, -50, 50, -10, 10, -10, 10, -20, 20);


		/// <summary>
		/// Filled only by Init and left out of JSON, so after deserialization these stay null until
		/// Init runs.
		/// </summary>
		[ReadOnly(true)]
		[JsonSkip]
		public RobotPoseEx[] ScanPoses { get; protected set; } = null;

		[ReadOnly(true)]
		[JsonSkip]
		public Pointcloud Model { get; protected set; } = null;

		[ReadOnly(true)]
		[JsonSkip]
		public GObject CadModel { get; protected set; } = null;

		/// <summary>
		/// Needs a loaded, non-empty model and a valid aligner; a failed Init leaves Model null, so
		/// this reports false.
		/// </summary>
		[JsonSkip]
		public virtual bool Valid => Model != null && !Model.IsEmpty && Aligner != null && Aligner.Valid;

		protected void AssertFile(string file)
		{
			if(!System.IO.File.Exists(file))
			{
				throw new Exception($"File does not exist! ({file})");
			}
		}

		/// <summary>
		/// An empty prefix adds nothing; "L" becomes "L_". GetSuffix works the same way, so "A"
		/// becomes "_A".
		/// </summary>
		protected string GetPrefix(string prefix)
		{
			return prefix == "" ? "" : prefix + "_";
		}
		protected string GetSuffix(string suffix)
		{
			return suffix == "" ? "" : "_" + suffix;
		}

		/// <summary>
		/// Every error, including a missing model file, is caught and only logged, so callers
		/// should check Valid afterwards.
		/// </summary>
		public virtual void Init(string model_dir, string prefix = "", string suffix = "")
		{
			try
			{
				// Deserialized configs can carry null members; replacing them here keeps Align and
				// SetView from meeting nulls.
				Finder = Finder ?? new PatternSearch3D();
				Aligner = Aligner ?? new CoarseToFineICPAligner();
				ShiftOffset = ShiftOffset ?? new ShiftOffset();
				ShiftLimit = ShiftLimit ?? new ShiftLimit(-50, 50, -50, 50, -50, 50, -10, 10, -10, 10, -20, 20);

				// Raises values to a floor even where ValueRange allows less: a MinOverlap of 0.3
				// becomes 0.5, a MaxFitness of 0.2 becomes 0.5 and an OverlapRadius of 0.5 becomes
				// 1.
				if(MinOverlap < 0.5)
					MinOverlap = 0.5;
				if(MaxFitness < 0.5)
					MaxFitness = 0.5;
				if(OverlapRadius < 1f)
					OverlapRadius = 1f;

				prefix = GetPrefix(prefix);
				suffix = GetSuffix(suffix);

				// With prefix "L" and suffix "A" this is "<model_dir>/L_model.ply". The scan poses
				// file below uses only the prefix ("L_scan_poses.json"), and the CAD file is
				// "L_cadA.stl".
				string m = $"{model_dir}/{prefix}model{suffix}.ply";
				AssertFile(m);

				Model = new Pointcloud(GObject.ReadPLY(m));
				// The aligner is prepared from the same loaded cloud. Finder training happens only
				// when FinderEnable is set, so enabling it later needs another Init.
				Aligner.Init(Model, 8, 1000);
				if(FinderEnable)
				{
					Finder.Train(Model);
				}

				string p = $"{model_dir}/{prefix}scan_poses.json";
				// Scan poses and the CAD model are optional; when their files are absent the
				// properties keep their earlier values.
				if(System.IO.File.Exists(p))
				{
					ScanPoses = JsonUtils.Read<RobotPoseEx[]>(Json.ReadFromFile(p));
				}

				string stl = $"{model_dir}/{prefix}cad{suffix}.stl";
				if(System.IO.File.Exists(stl))
				{
					CadModel = new Pointcloud(GObject.ReadSTL(stl));
				}
			}
			catch(Exception ex)
			{
				Logger.Error(ex.Message);
			}
		}

		/// <summary>
		/// Passing initial_matrix means refining a known pose, and the finder is then skipped. Each
		/// check_* flag set to false forces the matching OK flag to true.
		/// </summary>
		public virtual RegistrationResult Align(Pointcloud scene, LotusAPI.Math.Matrix44d initial_matrix = null, bool check_fitness = true, bool check_overlap = true, bool check_limit = true)
		{
			if(initial_matrix == null)
				Logger.Debug("Aligning scene...");
			else
				Logger.Debug("Refining scene...");

			RegistrationResult reg = new RegistrationResult();
			AlignResult res = null;

			// FINDER
			if(initial_matrix == null && FinderEnable && Finder != null)
			{
				Logger.Debug("Finding model...");
				var matrices = Finder.FindMatches(scene);
				// Only the first match is used. With no match, the aligner gets a null initial
				// matrix and runs without a seed.
				if(matrices.Length > 0)
				{
					Logger.Log($"Object found! Pose =\n{matrices[0]}");
					initial_matrix = matrices[0];
				}
				else
					Logger.Warn("Finder failed to find model! => Align without");
			}
			// ALIGNER
			res = Aligner.Align(scene, initial_matrix, OverlapRadius);

			reg.Fitness = res.Fitness;
			reg.Overlap = res.Overlap;
			reg.Matrix = res.Matrix;

			reg.Scene = scene;
			reg.Aligned = res.AlignedCloud;

			// Fitness passes at or below MaxFitness and overlap at or above MinOverlap; for
			// example 0.65 against 0.7 passes, while an overlap of 0.75 against 0.8 fails.
			reg.FitnessOK = !check_fitness || (reg.Fitness <= MaxFitness);
			reg.OverlapOK = !check_overlap || (reg.Overlap >= MinOverlap);
			reg.LimitOK = !check_limit || ShiftLimit.IsInLimit(reg.Matrix);
			// The limits and thresholds are copied into the result so that
			// RegistrationResult.CheckLimit can later re-judge it on its own.
			reg.Limit = ShiftLimit;
			reg.MaxFitness = MaxFitness;
			reg.MinOverlap = MinOverlap;

			Logger.Debug($"FitnessOK = " + reg.FitnessOK.ToString());
			Logger.Debug($"OverlapOK= " + reg.OverlapOK.ToString());
			Logger.Debug($"LimitOK= " + reg.LimitOK.ToString());

			return reg;
		}

		/// <summary>
		/// Reset runs first so nothing from an earlier result stays on the view; the offset shown
		/// is this config's, not the result's.
		/// </summary>
		public void SetView(LotusAPI.Robotics.ShiftOffsetView shiftoffset, RegistrationResult result)
		{
			shiftoffset.Reset();
			shiftoffset.SetOffset(ShiftOffset);
			shiftoffset.SetShiftPose(new RobotPose(result.Matrix), ShiftLimit);
			shiftoffset.SetFitness(result.Fitness, result.FitnessOK);
			shiftoffset.SetOverlap(result.Overlap, result.OverlapOK);
		}

		public override string ToString()
		{
			return Valid ? "<VALID>" : "<INVALID>";
		}
	}
}
