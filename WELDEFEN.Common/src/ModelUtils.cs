/*
 * Holds the settings for locating a 3D model point cloud in a scanned scene: coarse and fine
 * aligners, an optional 3D pattern finder, acceptance thresholds and a shift limit. Init loads the
 * model files from a directory and precomputes the sample arrays. Align, RefineAlign and FindAll
 * need that state, so Init must run first. Each alignment works on a clone of Model: it takes a
 * starting matrix, runs the coarse aligner and then the fine one, measures overlap, and sets pass
 * flags on a RegistrationResult. ModelConfigBase is a serializable base for named model
 * configurations whose ID field lists integer IDs.
 */
using LotusAPI;
using LotusAPI.Controls.Editors;
using LotusAPI.Math;
using LotusAPI.MV;
using LotusAPI.Robotics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    #region Model

    [JsonSerializable]
    [TypeConverter(typeof(AbeoTypeConverter))]
    public class RegistrationConfig
    {
        [Category("0. REGISTRATION")]
        [Editor(typeof(Abeo.Controls.Common.PropertyEditor_<ICPAligner>), typeof(System.Drawing.Design.UITypeEditor))]
        public ICPAligner CoarseAligner { get; set; } = new ICPAligner();

        [Category("0. REGISTRATION")]
        [Editor(typeof(Abeo.Controls.Common.PropertyEditor_<ICPAligner>), typeof(System.Drawing.Design.UITypeEditor))]
        public ICPAligner FineAligner { get; set; } = new ICPAligner();

        [Category("0. REGISTRATION")]
        [Editor(typeof(Abeo.Controls.Common.PropertyEditor_<PatternSearch3D>), typeof(System.Drawing.Design.UITypeEditor))]
        public PatternSearch3D Finder { get; set; } = new PatternSearch3D();

        /// <summary>
        /// When enabled, Init trains Finder and Align seeds the pose from its first match. FindAll
        /// requires it.
        /// </summary>
        [Category("0. REGISTRATION")]
        public bool EnableFinder { get; set; } = false;

        [Category("0. REGISTRATION")]
        [Editor(typeof(ShiftOffsetEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ShiftOffset ShiftOffset { get; set; } = new ShiftOffset();

        /// <summary>
        /// The alignment error ceiling: a result passes when Fitness is at most this value. Init
        /// raises values below 0.5 to 0.5.
        /// </summary>
        [Category("1. LIMIT")]
        [TypeConverter(typeof(LotusAPI.Controls.TypeConverter.ExpressionConverter))]
        [LotusAPI.Controls.TypeConverter.ValueRange(0.01, 3)]
        public double MaxFitness { get; set; } = 0.7;

        /// <summary>
        /// A result passes when Overlap is at least this value. Init raises values below 0.5 to
        /// 0.5.
        /// </summary>
        [Category("1. LIMIT")]
        [TypeConverter(typeof(LotusAPI.Controls.TypeConverter.ExpressionConverter))]
        [LotusAPI.Controls.TypeConverter.ValueRange(0.3, 0.99)]
        public double MinOverlap { get; set; } = 0.8;

        /// <summary>
        /// Distance passed to the overlap calculations. Init raises values below 1 to 1.
        /// </summary>
        [Category("1. LIMIT")]
        [TypeConverter(typeof(LotusAPI.Controls.TypeConverter.ExpressionConverter))]
        [LotusAPI.Controls.TypeConverter.ValueRange(0.01, 5)]
        public float OverlapRadius { get; set; } = 2f;

        /// <summary>
        /// Checked by IsInLimit against the final matrix when check_limit is set, and copied into
        /// every result.
        /// </summary>
        [Category("1. LIMIT")]
        [Editor(typeof(ShiftLimitEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ShiftLimit ShiftLimit { get; set; } = new ShiftLimit(-50, 50, -50, 50, -50, 50, -10, 10, -10, 10, -20, 20);

        /// <summary>
        /// This and the following runtime fields are filled by Init and skipped by JSON. The
        /// protected setters let derived configs fill them.
        /// </summary>
        [ReadOnly(true)]
        [JsonSkip]
        public RobotPoseEx[] ScanPoses { get; protected set; } = null;

        /// <summary>
        /// Sample arrays from each aligner's GetSamples on Model. They are passed back to the same
        /// aligner's Apply.
        /// </summary>
        [ReadOnly(true)]
        [JsonSkip]
        public uint[] CoarseSamples { get; protected set; } = null;

        [ReadOnly(true)]
        [JsonSkip]
        public uint[] FineSamples { get; protected set; } = null;

        [ReadOnly(true)]
        [JsonSkip]
        public Pointcloud Model { get; protected set; } = null;

        [ReadOnly(true)]
        [JsonSkip]
        public GObject CadModel { get; protected set; } = null;

        /// <summary>
        /// Example: a loaded model with exactly 100 coarse samples is still invalid, because more
        /// than 100 are needed. When the finder is enabled it must also be trained.
        /// </summary>
        [JsonSkip]
        public virtual bool Valid => Model != null && !Model.IsEmpty && CoarseSamples != null && CoarseSamples.Length > 100 && FineSamples != null && FineSamples.Length > 100 && (!EnableFinder || Finder.Trained);

        /// <summary>
        /// Throws a plain Exception that names the path. Init catches it and logs it.
        /// </summary>
        protected void AssertFile(string file)
        {
            if (!System.IO.File.Exists(file))
            {
                throw new Exception("File does not exist! (" + file + ")");
            }
        }

        /// <summary>
        /// "A" becomes "A_" and "" stays "". GetSuffix does the same with a leading underscore.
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
        /// With prefix "A" and suffix "v2", it reads A_model_v2.ply (required), A_scan_poses.json
        /// (optional, prefix only) and A_cad_v2.stl (optional). Any exception is logged rather than
        /// thrown, so the steps after the failure do not run and fields keep their earlier values.
        /// Check Valid afterwards.
        /// </summary>
        public virtual void Init(string model_dir, string prefix = "", string suffix = "")
        {
            try
            {
                // Restore any null members to defaults so the calls below and in Align have
                // objects to use.
                CoarseAligner = CoarseAligner ?? new ICPAligner();
                FineAligner = FineAligner ?? new ICPAligner();
                Finder = Finder ?? new PatternSearch3D();
                ShiftOffset = ShiftOffset ?? new ShiftOffset();
                ShiftLimit = ShiftLimit ?? new ShiftLimit(-50, 50, -50, 50, -50, 50, -10, 10, -10, 10, -20, 20);

                if (MinOverlap < 0.5) MinOverlap = 0.5;
                if (MaxFitness < 0.5) MaxFitness = 0.5;
                if (OverlapRadius < 1f) OverlapRadius = 1f;

                prefix = GetPrefix(prefix);
                suffix = GetSuffix(suffix);

                string m = model_dir + "/" + prefix + "model" + suffix + ".ply";
                AssertFile(m);
                Model = new Pointcloud(GObject.ReadPLY(m));

                string p = model_dir + "/" + prefix + "scan_poses.json";
                if (File.Exists(p))
                {
                    ScanPoses = Json.ReadFromFile(p).Read<RobotPoseEx[]>();
                }

                string c = model_dir + "/" + prefix + "cad" + suffix + ".stl";
                if (File.Exists(c))
                {
                    CadModel = new Pointcloud(GObject.ReadSTL(c));
                }

                // Computed once from the loaded Model. Rerun Init after changing the aligners or
                // the model.
                CoarseSamples = CoarseAligner.GetSamples(Model);
                FineSamples = FineAligner.GetSamples(Model);

                if (EnableFinder)
                {
                    Finder.Train(Model);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }
        }

        /// <summary>
        /// If the finder is disabled or finds nothing, the starting matrix is the one
        /// RegistrationResult begins with.
        /// </summary>
        public virtual RegistrationResult Align(Pointcloud scene, bool check_fitness = true, bool check_overlap = true, bool check_limit = true)
        {
            Logger.Debug("Aligning scene...");
            RegistrationResult res = new RegistrationResult();

            if (EnableFinder)
            {
                Logger.Debug("Finding model...");
                Matrix44d[] Hs = Finder.FindMatches(scene);
                // Only the first match seeds the alignment.
                if (Hs.Length != 0) res.Matrix = Hs[0];
            }

            // A clone is aligned so that Model keeps its original pose for later calls.
            Pointcloud model = Model.MakeClone();
            model.Matrix = res.Matrix;

            Logger.Debug("Coarse aligning...");
            // The coarse error is logged, then overwritten by the fine error, so only the fine
            // value is reported.
            res.Fitness = CoarseAligner.Apply(scene, model, CoarseSamples);
            Logger.Debug("Coarse alignment error = " + res.Fitness.ToString("F3"));

            Logger.Debug("Fine aligning...");
            res.Fitness = FineAligner.Apply(scene, model, FineSamples);
            Logger.Debug("Fine alignment error = " + res.Fitness.ToString("F3"));

            // The matrix is copied out before ApplyTransform, and overlap is then measured on the
            // transformed clone.
            res.Matrix = model.Matrix;
            model.ApplyTransform();
            res.Overlap = model.CalcOverlap(scene, OverlapRadius);
            Logger.Debug("Overlap rate = " + res.Overlap.ToString("F3"));

            // Passing false for a check flag makes that check pass regardless of the values.
            res.FitnessOK = !check_fitness || res.Fitness <= MaxFitness;
            res.OverlapOK = !check_overlap || res.Overlap >= MinOverlap;
            res.LimitOK = !check_limit || ShiftLimit.IsInLimit(res.Matrix);

            // The thresholds are copied into the result so consumers can show them next to the
            // measured values.
            res.Limit = ShiftLimit;
            res.MaxFitness = MaxFitness;
            res.MinOverlap = MinOverlap;

            Logger.Debug("FitnessOK = " + res.FitnessOK);
            Logger.Debug("OverlapOK= " + res.OverlapOK);
            Logger.Debug("LimitOK= " + res.LimitOK);

            res.Scene = scene;
            res.Aligned = model;

            return res;
        }

        /// <summary>
        /// Same steps as Align, but seeded with the caller's H_body, and the finder is never used.
        /// </summary>
        public virtual RegistrationResult RefineAlign(Pointcloud scene, Matrix44d H_body, bool check_fitness = true, bool check_overlap = true, bool check_limit = true)
        {
            Logger.Debug("Aligning scene...");
            RegistrationResult res = new RegistrationResult();

            res.Matrix = H_body;

            Pointcloud model = Model.MakeClone();
            model.Matrix = res.Matrix;

            Logger.Debug("Coarse aligning...");
            res.Fitness = CoarseAligner.Apply(scene, model, CoarseSamples);
            Logger.Debug("Coarse alignment error = " + res.Fitness.ToString("F3"));

            Logger.Debug("Fine aligning...");
            res.Fitness = FineAligner.Apply(scene, model, FineSamples);
            Logger.Debug("Fine alignment error = " + res.Fitness.ToString("F3"));

            res.Matrix = model.Matrix;
            model.ApplyTransform();
            res.Overlap = model.CalcOverlap(scene, OverlapRadius);
            Logger.Debug("Overlap rate = " + res.Overlap.ToString("F3"));

            res.FitnessOK = !check_fitness || res.Fitness <= MaxFitness;
            res.OverlapOK = !check_overlap || res.Overlap >= MinOverlap;
            res.LimitOK = !check_limit || ShiftLimit.IsInLimit(res.Matrix);

            res.Limit = ShiftLimit;
            res.MaxFitness = MaxFitness;
            res.MinOverlap = MinOverlap;

            Logger.Debug("FitnessOK = " + res.FitnessOK);
            Logger.Debug("OverlapOK= " + res.OverlapOK);
            Logger.Debug("LimitOK= " + res.LimitOK);

            res.Scene = scene;
            res.Aligned = model;

            return res;
        }

        /// <summary>
        /// Throws when the finder is disabled. Returns null when nothing is found, and an empty
        /// list if every candidate fails.
        /// </summary>
        public virtual List<RegistrationResult> FindAll(Pointcloud scene, bool check_fitness = true, bool check_overlap = true, bool check_limit = true)
        {
            if (!EnableFinder) throw new Exception("Finder is not enabled!");

            Logger.Debug("Finding model...");
            Matrix44d[] Hs = Finder.FindMatches(scene);
            if (Hs.Length == 0) return null;

            Logger.Log($"Found ({Hs.Length}) objects");

            var tasks = new List<System.Threading.Tasks.Task>();
            // Pre-filled with null slots so each task writes only its own index.
            var ress = new List<RegistrationResult>(new RegistrationResult[Hs.Length]);

            for (int i = 0; i < Hs.Length; i++)
            {
                // A copy per iteration, so each lambda captures its own index rather than the
                // shared loop variable.
                int id = i;
                tasks.Add(System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        // Each task aligns its own clone. The aligners, sample arrays and scene
                        // are shared by all tasks at once.
                        Pointcloud model = Model.MakeClone();
                        RegistrationResult res = new RegistrationResult();
                        model.Matrix = Hs[id];

                        Logger.Debug($"[{id}] Coarse aligning...");
                        res.Fitness = CoarseAligner.Apply(scene, model, CoarseSamples);
                        Logger.Debug($"[{id}] Coarse alignment error = {res.Fitness.ToString("F3")}");

                        Logger.Debug($"[{id}] Fine aligning...");
                        res.Fitness = FineAligner.Apply(scene, model, FineSamples);
                        Logger.Debug($"[{id}] Fine alignment error = {res.Fitness.ToString("F3")}");

                        res.Matrix = model.Matrix;
                        model.ApplyTransform();
                        // Overlap here is the count of overlapping points divided by the smaller
                        // valid vertex count. Example: 800 overlapping, 1000 model and 5000 scene
                        // vertices give 0.8.
                        res.Overlap = (double)model.CountOverlap(scene, OverlapRadius) / Math.Min(model.ValidVertexCount(), scene.ValidVertexCount());
                        Logger.Debug($"[{id}] Overlap rate = {res.Overlap.ToString("F3")}");

                        res.FitnessOK = !check_fitness || res.Fitness <= MaxFitness;
                        res.OverlapOK = !check_overlap || res.Overlap >= MinOverlap;
                        res.LimitOK = !check_limit || ShiftLimit.IsInLimit(res.Matrix);

                        res.Limit = ShiftLimit;
                        res.MaxFitness = MaxFitness;
                        res.MinOverlap = MinOverlap;

                        Logger.Debug($"[{id}] FitnessOK = " + res.FitnessOK);
                        Logger.Debug($"[{id}] OverlapOK= " + res.OverlapOK);
                        Logger.Debug($"[{id}] LimitOK= " + res.LimitOK);

                        res.Scene = scene;
                        res.Aligned = model;

                        // A task that throws leaves its slot null. Null slots are dropped before
                        // the overlap sort below.
                        ress[id] = res;
                    }
                    catch (Exception e)
                    {
                        Logger.Error($"[{id}] " + e.Message);
                    }
                }));
            }

            // Task exceptions are caught inside each task, so this wait returns once every task
            // has finished.
            System.Threading.Tasks.Task.WaitAll(tasks.ToArray());

            // The result with the highest overlap comes first.
            ress = ress.Where(res => res != null).OrderByDescending(res => res.Overlap).ToList();

            return ress;
        }

        /// <summary>
        /// Clears the view, then shows the configured offset, the result pose checked against
        /// ShiftLimit, and fitness and overlap with their pass flags.
        /// </summary>
        public void SetView(ShiftOffsetView shiftoffset, RegistrationResult result)
        {
            shiftoffset.Reset();
            shiftoffset.SetOffset(ShiftOffset);
            shiftoffset.SetShiftPose(new RobotPose(result.Matrix), ShiftLimit);
            shiftoffset.SetFitness(result.Fitness, result.FitnessOK);
            shiftoffset.SetOverlap(result.Overlap, result.OverlapOK);
        }

        /// <summary>
        /// A short status text, for example in property grids.
        /// </summary>
        public override string ToString()
        {
            return Valid ? "<VALID>" : "<INVALID>";
        }
    }

    [JsonSerializable]
    [TypeConverter(typeof(AbeoTypeConverter))]
    public abstract class ModelConfigBase
    {
        /// <summary>
        /// A comma-separated list of integers, read by Match.
        /// </summary>
        [Category("GENERAL")]
        public string ID { get; set; } = "";

        [Category("GENERAL")]
        public string Name { get; set; } = "Model0";

        [Category("GENERAL")]
        [Editor(typeof(DirectoryLocationEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ModelDir { get; set; } = "";

        protected ModelConfigBase()
        {
        }

        /// <summary>
        /// Derived configurations load their own resources here.
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Example: ID "1, 3,5" becomes "1,3,5", splits into 1, 3 and 5, and matches 3. An empty ID
        /// matches nothing. A non-numeric entry makes int.Parse throw.
        /// </summary>
        public bool Match(int id)
        {
            return ID.Replace(" ", "").Split(',').ToList().FindAll(x => x != "").Select(x => int.Parse(x)).Contains(id);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    #endregion Model
}
