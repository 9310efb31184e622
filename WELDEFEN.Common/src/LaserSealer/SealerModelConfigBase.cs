/*
 * Holds the per-model settings for sealer inspection and coordinates the inspection steps around
 * them. Init repairs the specs, loads the overlay shape and checks that the model's required files
 * are present. InitSurfaceRef must run before InspectSurface can give a non-zero score. That call
 * inspects the model's own recorded profiles to build the reference surface. Inspect finds the
 * alignment row, runs the shared inspection with that row and then scores the surface against the
 * reference. Alignment offsets from GetAlignOffset shift the ROIs and the row lookups in
 * FindSpecs, so that a shifted part is still judged by the spec regions that were taught.
 */
using LotusAPI;
using LotusAPI.MV;
using LotusAPI.Math;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using LotusAPI.Controls.TypeConverter;
using System.Linq;
using LotusAPI.Controls;
using Microsoft.Web.WebView2.WinForms;

namespace WELDEFEN.Common.LaserSealer
{
	[ JsonSerializable, TypeConverter(typeof(AbeoTypeConverter)) ]
	public abstract class SealerModelConfigBase : ModelConfigBase
	{
		#region STANDARD ONLY
		#region GUI
		[ Category("GENERAL")]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public double		InspectionTime { get; set; } = 20000;	
	

		[ Category("INSPECTION")]
		[ TypeConverter(typeof(RectTypeConverter_<Rect2i>)) ]
		public Rect2i		CameraROI { get; set; } = new Rect2i(0, 0, 0, 0);

		[ Category("INSPECTION_CRITICAL")]
		[ ValueRange(1, 50) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public int			MaxContinuousNG_Critical { get; set; } = 10;

		[ Category("INSPECTION_CRITICAL")]
		public bool			UseContinuousNG_Critical { get; set; } = false;

		[ Category("INSPECTION_CRITICAL")]
		[ ValueRange(0, 5) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public int    	ChainSmoothRadius_Critical { get; set; } = 5;

		[ Category("INSPECTION") ]
		[ ValueRange(0, 10) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public int			ChainSmoothRadius { get; set; } = 5;

		[ Category("INSPECTION") ]
		[ ValueRange(10, 200) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public int			MaxContinuousNG { get; set; } = 50;

		[ Category("INSPECTION") ]
		[ ValueRange(80, 100) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public float		MinOKPercent { get; set; } = 90;

		[ Category("INSPECTION") ]
		[ ValueRange(0, 4000) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public double   InitialSkipTimeMs { get; set; } = 0; 
 
		[ Category("INSPECTION") ]
		public bool			InspectionPass { get; set; } = false;

		[ Category("INSPECTION") ]
		public bool			UseMultiSpec { get; set; } = true;

		[ Category("INSPECTION") ]
		[ ReadOnly(true) ]
		public Line2f		RefBaseLine { get; set; } = null;

		[ Category("INSPECTION") ]
		[ ValueRange(0, 30) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public float		MaxBaselineAngleDiff { get; set; } = 15;


		[ Category("SURFACE INSPECTION")]
		[ ValueRange(-10, 10) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public float		SurfaceErr_Min { get; set; } = -1;

		[ Category("SURFACE INSPECTION")]
		[ ValueRange(-10, 10) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public float		SurfaceErr_Max { get; set; } = 1;

		[ Category("SURFACE INSPECTION")]
		[ ValueRange(0, 99) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public float  	Surface_MinOKPercent { get; set; } = 90; 


		[ Category("ALIGN")]
		public bool			EnableAlignment { get; set; } = false;

		[ Category("ALIGN")]
		[ ReadOnly(true) ]
		public Rect2f		AlignROI { get; set; } = new Rect2f(0, 0, 0, 0);

		[ Category("ALIGN")]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public int			MaxAlignOffset { get; set; } = 100;

		[ Category("ALIGN")]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public int			AlignThreshold { get; set; } = 10;

		[ Category("ALIGN") ]
		[ ReadOnly(true) ]
		[ TypeConverter(typeof(ExpressionConverter)) ]
		public int			AlignPos { get; set; } = 0;

		[ Category("ALIGN")]
		[ ReadOnly(true) ]
		public Range2i		AlignRange => AlignPos < 0 ? new Range2i(0, 0):new Range2i(AlignPos - MaxAlignOffset, AlignPos + MaxAlignOffset);	


		[ Category("ALIGN")]
		[ ReadOnly(true) ]
		public Line2f		RefAlignLine { get; set; } = null;

		#endregion


		[ Browsable(false) ]
		public SealerSpec GeneralSpec { get; set; } = new SealerSpec( );

		[ Browsable(false) ]
		public List<SpecialSealerSpec> SpecialSpecs { get; set; } = new List<SpecialSealerSpec>( );


		[ JsonSkip, Browsable(false) ]
		public GObject		Overlay { get; private set; } = null;
		[ JsonSkip, Browsable(false) ]
		public List<float>				SurfaceRef { get; private set; } = null; 

		public bool IsValid() => ModelDir != null && ModelDir != "" && GeneralSpec != null && SpecialSpecs != null;

		/// <summary>
		/// Each path joins ModelDir and a fixed file name with '/', so the paths are only
		/// meaningful once ModelDir is set.
		/// </summary>
		[ JsonSkip ]
		public string		RobotPathFile { get => ModelDir + "/robot_path.json"; }
		[ JsonSkip ]
		public string		ResultFile { get => ModelDir + "/result.json"; }
		[ JsonSkip ]
		public string		ProfileFile { get => ModelDir + "/profiles.asd"; }
		[ JsonSkip ]
		public string		ShapeFile { get => ModelDir + "/overlay.stl"; }


		public void CheckFile(string file)
		{
			if ( !File.Exists(file) ) throw new Exception("[" + Name + "] File does not exist! (" + file + ")");
		}

		/// <summary>
		/// Errors in loading the overlay are caught by the inner handler, so spec setup and the
		/// file checks still run. A missing profile or robot-path file throws from CheckFile into
		/// the outer handler, where it is only logged.
		/// </summary>
		public override void Init( )
		{
			try
			{
				GeneralSpec				= GeneralSpec ?? new SealerSpec( );
				GeneralSpec.Init( );

				SpecialSpecs			= SpecialSpecs ?? new List<SpecialSealerSpec>( );
				// Index is taken from IndexOf, which returns the first match, so a spec object
				// listed twice gets the same index both times.
				SpecialSpecs.ForEach(x => { x.Init( ); x.Index = SpecialSpecs.IndexOf(x); });

				try
				{
					if ( File.Exists(ShapeFile) )
					{
						Overlay			= GObject.ReadSTL(ShapeFile);
					}
					else
					{
						Logger.Warn("NO Overlay STL file");
					}
				}
				catch ( Exception ex ) { Logger.Error("Model["+Name+"]: " + ex.Message); Logger.Debug(ex.StackTrace); }
				
				// The file checks run only when the model directory exists, so a model that has
				// not been saved yet does not report missing files.
				if ( ModelDir != "" && Directory.Exists(ModelDir) )
				{
					CheckFile(ProfileFile);
					CheckFile(RobotPathFile);
				}
			}
			catch ( Exception ex ) { Logger.Error(ex.Message); Logger.Debug(ex.StackTrace); }
		}

		/// <summary>
		/// Uses end position -1 and the taught AlignPos. If reading or inspection fails, the error
		/// is logged and SurfaceRef keeps its previous value.
		/// </summary>
		public void InitSurfaceRef(double fps)
		{
			try
			{
				if ( ModelDir != "" && Directory.Exists(ModelDir) )
				{
					CheckFile(ProfileFile);
					Pointcloud pc = new Pointcloud(GObject.ReadASD(ProfileFile));
					InspectionResult res  = Utils.Inspect(fps, -1, pc, this, AlignPos);	
					SurfaceRef		= res.SurfacePos;
				}
			}
			catch ( Exception ex ) { Logger.Error(ex.Message); Logger.Debug(ex.StackTrace); }
		}
		
		public int FindAlignPos(double fps, Pointcloud pc ) => Utils.FindAlignPos(fps, pc, this, true);

		/// <summary>
		/// Alignment must come first, because its row decides both the ROI offsets used by
		/// Utils.Inspect and the row shift applied in InspectSurface.
		/// </summary>
		public InspectionResult Inspect(double fps, Pointcloud pc, int end_pos)
		{
			int align_pos		= FindAlignPos(fps, pc);
			InspectionResult res = Utils.Inspect(fps, end_pos, pc, this, align_pos);
			res.SurfaceOKPercent			= InspectSurface(res);
			return res;
		}

		public void CalcHeightMap(double fps, Pointcloud pc, Range2f height_range)
		{
			Utils.CalcHeightMap(fps, pc, height_range, this);
		}
		
		/// <summary>
		/// Reference rows whose shifted row falls outside the result are skipped but still count in
		/// the denominator. With 100 reference rows, an offset of 5 and 100 result rows, rows 95 to
		/// 99 are skipped, so the score can reach at most 95.
		/// </summary>
		public float InspectSurface(InspectionResult res)
		{
			if (SurfaceRef == null ) return 0;

			int align_offset	= GetAlignOffset(res.AlignPos);
			int OKCount			= 0;
			for ( int row = 0; row < SurfaceRef.Count; row++ )
			{
				int test_row	= row + align_offset;
				if ( test_row < 0 || test_row >= res.SurfacePos.Count ) continue;
				 
				float error		= res.SurfacePos[test_row] - SurfaceRef[row];
				if ( error >= SurfaceErr_Min && error <= SurfaceErr_Max ) OKCount++;
			}
			return 100.0f * OKCount / SurfaceRef.Count;
		}

		/// <summary>
		/// With alignment on, AlignPos 500 and a found row of 530, the offset is 30. A found row of
		/// 700 gives 200, which is more than MaxAlignOffset 100, so the offset falls back to 0. A
		/// found row of 0 or less, or alignment turned off, also gives 0.
		/// </summary>
		public int GetAlignOffset(int align_pos)
		{
			int align_offset = 0;
			if ( EnableAlignment && align_pos > 0 ) 
			{
				align_offset		= align_pos - AlignPos;
				if ( Math.Abs(align_offset) > MaxAlignOffset ) align_offset = 0;
			}
			return align_offset;
		}

		public Rect2i GetOffsetROI(Rect2i roi, int align_pos)
		{
			int align_offset = GetAlignOffset(align_pos);
			// Only Y moves, because alignment is measured along the row axis.
			return new Rect2i(roi.X, roi.Y + align_offset, roi.Width, roi.Height);
		}

		public List<SealerSpec> FindSpecs(int row, int align_pos)
		{
			int	align_offset	= GetAlignOffset(align_pos);
			// The row is shifted back into taught coordinates before the spec ROIs are tested.
			// Both ends of each ROI range are inclusive.
			row					-= align_offset;
			// A disabled special spec that covers the row takes priority and is returned alone.
			// Its InSpec result is -1, so that row is not judged.
			SpecialSealerSpec spec_ = SpecialSpecs.Find(x => x.ROI.Y <= row && x.ROI.Y + x.ROI.Height >= row && !x.Enable);
			if ( spec_ != null ) 
			{
				// by-pass current spec
				return new List<SealerSpec> { spec_ };
			}
			else if ( UseMultiSpec )
			{
				List<SealerSpec> specs = new List<SealerSpec>( );
				// In multi-spec mode every enabled special spec covering the row is returned.
				// GeneralSpec is used only when none of them applies.
				specs.AddRange(SpecialSpecs.FindAll(x => x.ROI.Y <= row && x.ROI.Y + x.ROI.Height >= row));
				if ( specs.Count == 0 ) specs.Add(GeneralSpec);
				return specs;
			}
			else
			{
				// In single-spec mode the first covering special spec in list order wins.
				SpecialSealerSpec spec	= SpecialSpecs.Find(x => x.ROI.Y <= row && x.ROI.Y + x.ROI.Height >= row);
				if ( spec != null ) return new List<SealerSpec> { spec };
				else                return new List<SealerSpec> { GeneralSpec };
			}
		}

		public override string ToString( ) => Name;
		#endregion
	}
}
