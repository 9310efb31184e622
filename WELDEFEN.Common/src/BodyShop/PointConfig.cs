/*
 * Configures one measurement point and builds its result. PointConfig loads or rebuilds a
 * reference point cloud for a named point. It cuts that point's region out of a scan with a
 * polygon mask, aligns the region to the reference with a coarse-to-fine ICP aligner, and turns
 * the aligned cloud into a new position. PointResult compares that position with the reference,
 * after an optional matrix and offset, to get a deviation. It judges the deviation against axis or
 * norm limits and fitness and overlap thresholds. Init(base_dir) must run before Compute, because
 * Valid needs a loaded Model and a mask of at least three vertices.
 */
using LotusAPI;
using LotusAPI.Controls.Editors;
using LotusAPI.Controls.TypeConverter;
using LotusAPI.Math;
using LotusAPI.MV;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace WELDEFEN.Common.BodyShop
{
    [JsonSerializable]
    [TypeConverter(typeof(AbeoTypeConverter))]
    public class PointConfig
    {
        [Category("INFO")]
        [Editor(typeof(PointConfig_ScanIDEditor), typeof(UITypeEditor))]
        public string ScanID { get; set; } = "";
        [Category("INFO")]
        public int ID { get; set; } = 0;
        [Category("INFO")]
        [Editor(typeof(AsdFileLocationEditor), typeof(UITypeEditor))]
        public string ScanFile { get; set; } = "";
        [Category("INFO")]
        [Editor(typeof(PointConfig_NameEditor), typeof(UITypeEditor))]
        public string Name { get; set; } = "";
        [Category("INFO")]
        public PointTypeEnum Type { get; set; } = PointTypeEnum.Shape;
        [Category("CONTOUR")]
        public ContourTypeEnum ContourType { get; set; } = ContourTypeEnum.None;
        [Category("CONTOUR")]
        public float ContourThreshold { get; set; } = 0.3f;
        [Category("CONTOUR")]
        public int ContourRadius { get; set; } = 10;
        [Category("CONTOUR")]
        public bool ContourUseLinearICP { get; set; } = false;
        /// <summary>
        /// Contour mode clones the scan and extracts contour points. Edge3D extracts plane edge
        /// points. Both count as IsContour, which selects the linear ICP option and the IsContour
        /// info flag.
        /// </summary>
        private bool UseContour => ContourType == ContourTypeEnum.Contour;
        private bool UseEdge3D => ContourType==ContourTypeEnum.Edge3D;
        private bool IsContour => UseContour || UseEdge3D;
        [Category("INFO")]
        [ReadOnly(true)]
        public List<Point2i> PolyMask { get; set; } = new List<Point2i>();
        [Category("REF")]
        [ReadOnly(true)]
        [JsonSkip]
        public Point3f RefPoint
        {
            get
            {
                // The position is read from text info stored on the model cloud. RefPoint info
                // wins over RefPlane, and the origin is returned when neither exists or no model
                // is loaded.
                if (Model == null) return new Point3f(0, 0, 0);
                else if (Model.HasInfo("RefPoint")) return Model.GetRefPoint3f();
                else if (Model.HasInfo("RefPlane")) return Model.GetRefPlane3f().Point;
                return new Point3f(0,0,0);
            }
        }
        [Category("LIMIT")]
        [TypeConverter(typeof(PointTypeConverter_<Point3f>))]
        public Point3f MinDeviation { get; set; }
        [Category("LIMIT")]
        [TypeConverter(typeof(PointTypeConverter_<Point3f>))]
        public Point3f MaxDeviation { get; set; }
        /// <summary>
        /// Shape and Hole check each axis against inclusive bounds. Plane compares the length of
        /// the deviation with the X limits only, so for (0,3,4) the norm is 5 and fails a
        /// MaxDeviation.X of 2. Any other type returns false.
        /// </summary>
        public bool IsOK(Point3f deviation)
        {
            if (Type == PointTypeEnum.Shape || Type == PointTypeEnum.Hole)
            {
                return deviation.X <= MaxDeviation.X && deviation.X >= MinDeviation.X
                    && deviation.Y <= MaxDeviation.Y && deviation.Y >= MinDeviation.Y
                    && deviation.Z <= MaxDeviation.Z && deviation.Z >= MinDeviation.Z;
            }
            else if (Type == PointTypeEnum.Plane)
            {
                double norm = deviation.Norm();
                return norm <= MaxDeviation.X && norm >= MinDeviation.X;
            }
            return false;
        }
        [Category("REF")]
        public CoarseToFineICPAligner Aligner { get; set; } = new CoarseToFineICPAligner();
        /// <summary>
        /// A public field that is not serialized; it is filled by either Init overload from the PLY
        /// in base_dir/point.
        /// </summary>
        [JsonSkip]
        public Pointcloud Model = null;
        [Category("REF")]
        public double MinOverlap { get; set; } = 0.9;
        [Category("REF")]
        public double MaxFitness { get; set; } = 0.3;
        /// <summary>
        /// Passed to Align as a float on every alignment call.
        /// </summary>
        [Category("REF")]
        public double OverlapRadius { get; set; } = 0;
        [Category("REF")]
        [TypeConverter(typeof(PointTypeConverter_<Point3f>))]
        public Point3f Offset{ get; set; } = new Point3f(0, 0, 0);
        /// <summary>
        /// Needs at least three mask vertices because the mask is used as a polygon in GetScene.
        /// </summary>
        public bool Valid => Model != null && PolyMask != null && PolyMask.Count > 2;
        public override string ToString() => $"{ID}.{Name}";
        public void Init(string base_dir)
        {
            try
            {
                // An empty or null ScanID falls back to the point's Name.
                ScanID = ScanID == null || ScanID == "" ? Name : ScanID;
                string model_dir = $"{base_dir}/point";
                string model_file = model_dir + "/" + Name + ".ply";
                // An all-zero limit is treated as unset and becomes -2 to 2 per axis, so exact
                // zero bounds cannot be kept.
                if (MinDeviation.X == 0 && MinDeviation.Y == 0 && MinDeviation.Z == 0) MinDeviation=new Point3f(-2,-2,-2);
                if(MaxDeviation.X == 0 && MaxDeviation.Y == 0 && MaxDeviation.Z == 0) MaxDeviation=new Point3f(2,2,2);
                // A missing model throws to the catch below. Model then stays null on first load,
                // so Valid is false and Compute refuses the point. The defaults that follow are
                // also skipped.
                if (!System.IO.File.Exists(model_file)) throw new Exception($"Model file not found: {model_file}");
                Model = Pointcloud.ReadPLY(model_file);
                PolyMask = PolyMask ?? new List<Point2i>();
                Aligner = Aligner ?? new CoarseToFineICPAligner();
                // Non-positive thresholds are reset to their defaults: 0.9 overlap, 0.3 fitness,
                // 0.5 contour threshold and radius 10.
                MinOverlap = MinOverlap <= 0 ? 0.9 : MinOverlap;
                MaxFitness = MaxFitness <= 0 ? 0.3 : MaxFitness;
                if (ContourThreshold <= 0) ContourThreshold = 0.5f;
                if (ContourRadius<=0) ContourRadius = 10;
                Model.SetInfo("IsContour", IsContour.ToString());
                Model.SetInfo("IsPlane", (Type == PointTypeEnum.Plane).ToString());
                // Linear ICP is used only when the point is in a contour mode and
                // ContourUseLinearICP is set.
                Aligner.SetLinear(IsContour && ContourUseLinearICP);
                Aligner.Init(Model, 8);
            } catch (Exception ex) { Logger.Error(ex.Message); }
        }
        /// <summary>
        /// Rebuilds the reference model from a reference scan and saves it over the PLY. Hole and
        /// Shape align the scan ROI to the existing model file and keep the aligned cloud. Plane
        /// takes the ROI itself and stores a fitted plane. Passing confirm=false skips the question
        /// and the result message.
        /// </summary>
        public void Init(string base_dir, Pointcloud ref_data, bool confirm=true)
        {
            try
            {
                if (Type == PointTypeEnum.Hole || Type==PointTypeEnum.Shape)
                {
                    if (!confirm || DialogUtils.AskForConfirmation("Do you want to recreate hole model from ROI?"))
                    {
                        string model_dir = $"{base_dir}/point";
                        string model_file = model_dir + "/" + Name + ".ply";
                        // The existing PLY serves as the template the new ROI is aligned to, so it
                        // must already be on disk.
                        Pointcloud ref_model = Pointcloud.ReadPLY(model_file);
                        Aligner = Aligner ?? new CoarseToFineICPAligner();
                        ref_model.SetInfo("IsContour", IsContour.ToString());
                        Aligner.SetLinear(IsContour && ContourUseLinearICP);
                        Aligner.Init(ref_model, 8);
                        Pointcloud scene = GetScene(ref_data);
                        AlignResult align_res = Aligner.Align(scene, null, (float)OverlapRadius);
                        // The aligned cloud replaces the model and is written out. The aligner is
                        // then rebuilt on it, so later Compute calls align against the new model.
                        Model = align_res.AlignedCloud;
                        Model.WritePLY(model_file);
                        Model.SetInfo("IsContour", IsContour.ToString());
                        Aligner.SetLinear(IsContour && ContourUseLinearICP);
                        Aligner.Init(Model, 8);
                        if (confirm)
                            DialogUtils.ShowInfoMsg($"[{ToString()}] Fit={align_res.Fitness}, Ovl={align_res.Overlap}");
                    } 
                } else if (Type == PointTypeEnum.Plane)
                {
                    if (!confirm || DialogUtils.AskForConfirmation("Do you want to create plane model from ROI?"))
                    {
                        string model_dir = $"{base_dir}/point";
                        string model_file = model_dir + "/" + Name + ".ply";
                        Model = GetScene(ref_data);
                        Plane3f plane = Model.EstimatePlane();
                        // Flips the normal to the +Z side so plane orientation is consistent; a
                        // fitted normal of (0,0,-1) becomes (0,0,1).
                        if (plane.Normal.Dot(Vector3f.UnitZ())<0) plane = new Plane3f(plane.Point, -plane.Normal);
                        Model.SetInfo("IsPlane", "true");
                        // IsPlane and RefPlane are set before WritePLY, while IsContour is set
                        // after it. RefPlane is what RefPoint and Compute later read with
                        // GetRefPlane3f.
                        Model.SetInfo("RefPlane", plane.ToSimpleString());
                        Model.WritePLY(model_file);
                        Model.SetInfo("IsContour", IsContour.ToString());
                        Aligner = Aligner ?? new CoarseToFineICPAligner();
                        Aligner.SetLinear(IsContour && ContourUseLinearICP);
                        Aligner.Init(Model, 8);
                    }
                }
            }
            catch (Exception ex) { Logger.Error(ex.Message); }
        }
        /// <summary>
        /// Reads the scan's ROI from its JSON info and shifts each mask vertex by the ROI's
        /// top-left corner. For example, (150,220) with a corner of (100,200) becomes (50,20).
        /// Contour mode needs more than two vertices; otherwise it falls through to a plain polygon
        /// extraction.
        /// </summary>
        private Pointcloud GetScene(Pointcloud scene)
        {
            Logger.Log($"[{Name}] Extracting ROI...");
            Rect2i scan_roi = JsonUtils.Read<Rect2i>(Json.FromString(scene.GetInfo("ROI")));
            Pointcloud clone = UseContour ? scene.MakeClone() : scene;
            if (UseContour && PolyMask.Count > 2)
            {
                clone = clone.Extract(PolyMask.Select(p => p - scan_roi.TopLeft).ToArray());
                // Keeps contour points using ContourThreshold and ContourRadius; the other
                // arguments are fixed.
                clone = clone.ExtractContour(1, ContourThreshold, 50, 10000, ContourRadius, 1);
            }
            else
            {
                // This branch extracts straight from the passed scene, so the clone made above for
                // Contour mode with a short mask is discarded.
                clone = scene.Extract(PolyMask.Select(p => p - scan_roi.TopLeft).ToArray());
                if (UseEdge3D)
                {
                    clone = clone.ComputePlaneEdgePoints(0.5f, 1);
                }
            }
            return clone;
        }
        /// <summary>
        /// Extracts the ROI, aligns it from the optional initial matrix, and builds a result whose
        /// NewPos depends on the point type. Any failure is logged and yields null.
        /// </summary>
        public PointResult Compute(Pointcloud scene, Matrix44d initial_matrix = null)
        {
            try
            {
                if (!Valid) throw new Exception($"[{Name}] is not valid!");
                Pointcloud clone = GetScene(scene);
                Logger.Log($"[{Name}] Aligning...");
                AlignResult align_res = Aligner.Align(clone, initial_matrix, (float)OverlapRadius);
                if (align_res == null) throw new Exception($"[{Name}] Align failed!");
                if (Type == PointTypeEnum.Shape || Type==PointTypeEnum.Hole)
                {
                    // For Shape and Hole, the new position is the RefPoint info carried by the
                    // aligned cloud.
                    PointResult ret = new PointResult(this) { AlignRes = align_res, NewPos = align_res.AlignedCloud.GetRefPoint3f() };
                    ret.PrintLog();
                    return ret;
                }
                else if (Type == PointTypeEnum.Plane)
                {
                    Point3f ref_point = Model.GetRefPlane3f().Point;
                    Vector3f ref_normal = Model.GetRefPlane3f().Normal;
                    Plane3f cur_plane = align_res.AlignedCloud.GetRefPlane3f();
                    // For Plane, the new position is where the measured plane crosses the
                    // reference normal line. A reference point (0,0,0) with normal +Z and a
                    // current plane at z=1.5 gives (0,0,1.5).
                    Point3f intersect = cur_plane.Intersect(new Line3f(ref_point, ref_normal));
                    PointResult ret = new PointResult(this) { AlignRes = align_res, NewPos = intersect };
                    ret.PrintLog();
                    return ret;
                }
            }
            catch (Exception ex) { Logger.Error(ex.Message); Logger.Trace(ex.StackTrace); }
            // Reached after any exception, or when the type is not Shape, Hole or Plane.
            return null;
        }

    }
    [JsonSerializable]
    public class PointResult
    {
        public PointConfig Config { get; set; }
        public PointResult(PointConfig config)
        {
            Config = config;
        }
        public string Name => Config.Name;
        /// <summary>
        /// Zero-pads a name's only integer to four digits so keys sort in order, for example "P12"
        /// becomes "P0012". Names with zero or several integers are returned unchanged.
        /// </summary>
        public string GetKey()
        {
            string key = Name;
            List<int> ints = RegexUtils.GetIntValues(key);
            if (ints.Count() == 1)
                key = key.Replace(ints[0].ToString(), ints[0].ToString("0000"));
            return key;
        }
        public Point3f RefPos => Config.RefPoint;
        /// <summary>
        /// Both positions are transformed by Matrix before subtracting, then Offset is added. With
        /// identity, NewPos (1,2,3), RefPos (0,2,2) and Offset (0,0,-0.5), the deviation is
        /// (1,0,0.5).
        /// </summary>
        public Point3f Deviation => NewPos.Transform(Matrix) - RefPos.Transform(Matrix) + Config.Offset;
        public bool OK
        {
            get {
                // Without an alignment result, only the deviation limits decide; with one, fitness
                // must not exceed MaxFitness and overlap must reach MinOverlap.
                if (AlignRes == null) return Config.IsOK(Deviation);
                return Config.IsOK(Deviation) && AlignRes.Fitness <=Config.MaxFitness && AlignRes.Overlap>=Config.MinOverlap;
            }
        }
        public Matrix44d Matrix { get; set; } = Matrix44d.Identity;
        public Point3f NewPos { get; set; }= new Point3f(0, 0, 0);
        public AlignResult AlignRes = null;
        public void PrintLog()
        {
            Logger.Log($"{Name}.RefPos: {RefPos.Transform(Matrix)}");
            Logger.Log($"{Name}.NewPos: {NewPos.Transform(Matrix)}");
            Logger.Log($"{Name}.Offset: {Config.Offset}");
            Logger.Log($"{Name}.Deviation + Offset: {Deviation}");
        }
    }
}
