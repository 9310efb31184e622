/*
 * Registers a fixed model point cloud onto scene clouds in two ICP stages. Init reads the model's
 * point spacing, valid vertex count and its "IsPlane"/"IsContour" info tags to pick one of three
 * parameter sets, builds the coarse and fine ICPAligner objects, and precomputes their model
 * sample indices. Align runs the coarse stage, which planar models skip, and then the fine stage
 * on a clone of the model. It measures overlap with the scene and returns the pose together with
 * the transformed clone. SetLinear only takes effect if called before Init, because the flag is
 * copied into the aligners there.
 */
using LotusAPI;
using LotusAPI.Math;
using LotusAPI.MV;
using System;
using System.Linq;

namespace WELDEFEN.Common
{
    /// <summary>
    /// Coarse-To-Fine ICP Aligner
    /// </summary>
    [JsonSerializable]
    public class CoarseToFineICPAligner
    {
        /// <summary>
        /// 模型點雲設定
        /// </summary>
        [JsonSkip]
        public Pointcloud Model { get; private set; } = null;

        /// <summary>
        /// Replaced on every Init; set to null for planar models, which is how Align knows to skip
        /// the coarse stage.
        /// </summary>
        [JsonSkip]
        ICPAligner _coarseAligner = new ICPAligner();
        [JsonSkip]
        ICPAligner _fineAligner = new ICPAligner();

        /// <summary>
        /// 檢查此對位工具是否已經初始化並且有效
        /// </summary>
        [JsonSkip] public bool Valid => Model != null && _fineAligner != null && _fineIndices != null;

        /// <summary>
        /// 使用的粗位取樣半徑
        /// </summary>
        public double CoarseSampleRadius { get; private set; }
        /// <summary>
        /// 使用的細位取樣半徑
        /// </summary>
        public double FineSampleRadius { get; private set; }
        /// <summary>
        /// 粗位取樣點數
        /// </summary>
        public int CoarseSampleCount { get; private set; }
        /// <summary>
        /// 細位取樣點數
        /// </summary>
        public int FineSampleCount { get; private set; }
        /// <summary>
        /// 粗位ICP設定
        /// </summary>
        public ICPAligner CoarseAligner => _coarseAligner;
        /// <summary>
        /// 細位ICP設定
        /// </summary>
        public ICPAligner FineAligner => _fineAligner;

        /// <summary>
        /// Sample indices into Model produced by GetSamples in Init; they are set together with
        /// Model, so they always refer to the current model.
        /// </summary>
        [JsonSkip]
        uint[] _coarseIndices = null;
        [JsonSkip]
        uint[] _fineIndices = null;

        /// <summary>
        /// Only read inside Init when each aligner's "Linear" setting is applied.
        /// </summary>
        bool _useLinearICP = false;
        public void SetLinear(bool linear_icp) => _useLinearICP = linear_icp;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="model">模型點雲</param>
        /// <param name="thread_count">ICP使用的執行緒數量</param>
        /// <param name="max_iter">ICP最大迭代次數</param>
        public void Init(Pointcloud model, int thread_count = 8, int max_iter = 1000)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));
            Model = model;

            // These act as target point counts in the sample-radius formulas below. The division
            // by them is integer division, so models with fewer valid vertices than the target get
            // a quotient of 0 and fall back to the bare point spacing.
            int coarse_buf_size = 5000;
            int fine_buf_size = 2000;
            int valid_vert_cnt = Model.ValidVertexCount();
            // Tags are compared case-insensitively with "true". Plane is tested first, so a model
            // tagged both ways takes the plane branch.
            bool contour = Model.HasInfo("IsContour") && Model.GetInfo("IsContour").ToLower() == "true";
            bool plane = Model.HasInfo("IsPlane") && Model.GetInfo("IsPlane").ToLower() == "true";
            // pt_spacing scales every MaxDistance and sample radius set below, so all thresholds
            // follow the model's own point density.
            double pt_spacing = model.CalcPointSpacing(10000);

            float r;


            if (plane)
            {
                // Planar models use only the fine stage: the coarse indices are an empty array and
                // CoarseSampleRadius is not assigned, so it keeps its previous value.
                _coarseAligner = null;
                _coarseIndices = new uint[0];
                _fineAligner = new ICPAligner();
                _fineAligner.Set("Linear", _useLinearICP);
                _fineAligner.MaxDistance = 200f * (float)pt_spacing;
                _fineAligner.Metric = ICPAligner_Metric.PointDistance;
                _fineAligner.HighCutRate = 0.3f;
                _fineAligner.LowCutRate = 0f;
                _fineAligner.ThreadCount = thread_count;
                _fineAligner.MaxIteration = max_iter;
                // Example: spacing 0.5 and 12000 valid vertices give 12000/5000 = 2, 0.5·√2 ≈
                // 0.707, which exceeds 0.5, so r ≈ 0.707/1.2 ≈ 0.589.
                r = (float)Math.Max(pt_spacing, pt_spacing * Math.Sqrt(valid_vert_cnt / coarse_buf_size)) / 1.2f;
                _fineAligner.SampleRadius = r;
                FineSampleRadius = r;
                Logger.Debug($"Fine sampling radius: {_fineAligner.SampleRadius}");
                _fineAligner.SamplingLevel = 1;
                _fineIndices = _fineAligner.GetSamples(Model);

                Logger.Debug($"Coarse samples: {_coarseIndices.Length}, Fine samples: {_fineIndices.Length}");
                CoarseSampleCount = _coarseIndices.Count();
                FineSampleCount = _fineIndices.Count();
            }
            else if (contour)
            {
                _coarseAligner = new ICPAligner();
                _coarseAligner.Set("Linear", _useLinearICP);
                _coarseAligner.MaxDistance = 200f * (float)pt_spacing;
                _coarseAligner.Metric = ICPAligner_Metric.NormalDistance;
                _coarseAligner.HighCutRate = 0.01f;
                _coarseAligner.LowCutRate = 0.4f;
                _coarseAligner.ThreadCount = thread_count;
                _coarseAligner.MaxIteration = max_iter;
                // Contour models use the same radius and sampling level for both stages. The
                // stages differ in MaxDistance (200× versus 100× spacing) and in cut rates.
                r = (float)Math.Max(pt_spacing, pt_spacing * Math.Sqrt(valid_vert_cnt / coarse_buf_size)) / 1.2f;
                _coarseAligner.SampleRadius = r;
                CoarseSampleRadius = r;
                Logger.Debug($"Coarse sampling radius: {_coarseAligner.SampleRadius}");
                _coarseAligner.SamplingLevel = 1;

                _fineAligner = new ICPAligner();
                _fineAligner.Set("Linear", _useLinearICP);
                _fineAligner.MaxDistance = 100f * (float)pt_spacing;
                _fineAligner.Metric = ICPAligner_Metric.NormalDistance;
                _fineAligner.HighCutRate = 0.1f;
                _fineAligner.LowCutRate = 0f;
                _fineAligner.ThreadCount = thread_count;
                _fineAligner.MaxIteration = max_iter;

                r = (float)Math.Max(pt_spacing, pt_spacing * Math.Sqrt(valid_vert_cnt / coarse_buf_size)) / 1.2f;
                _fineAligner.SampleRadius = r;
                FineSampleRadius = r;
                Logger.Debug($"Fine sampling radius: {_fineAligner.SampleRadius}");
                _fineAligner.SamplingLevel = 1;

                _coarseIndices = _coarseAligner.GetSamples(Model);
                _fineIndices = _fineAligner.GetSamples(Model);

                Logger.Debug($"Coarse samples: {_coarseIndices.Length}, Fine samples: {_fineIndices.Length}");
                CoarseSampleCount = _coarseIndices.Count();
                FineSampleCount = _fineIndices.Count();
            }
            else
            {
                _coarseAligner = new ICPAligner();
                _coarseAligner.Set("Linear", _useLinearICP);
                _coarseAligner.MaxDistance = 200f * (float)pt_spacing;
                _coarseAligner.Metric = ICPAligner_Metric.NormalDistance;
                _coarseAligner.HighCutRate = 0.01f;
                _coarseAligner.LowCutRate = 0.4f;
                _coarseAligner.ThreadCount = thread_count;
                _coarseAligner.MaxIteration = max_iter;

                // The general case samples the coarse stage more sparsely and more deeply.
                // Example: spacing 0.5 and 12000 vertices give 12000/2000 = 6, 0.5·√6 ≈ 1.225, so
                // r ≈ 0.942.
                r = (float)Math.Max(pt_spacing, pt_spacing * Math.Sqrt(valid_vert_cnt / fine_buf_size)) / 1.3f;
                _coarseAligner.SampleRadius = r;
                CoarseSampleRadius = r;
                Logger.Debug($"Coarse sampling radius: {_coarseAligner.SampleRadius}");
                _coarseAligner.SamplingLevel = 3;

                _fineAligner = new ICPAligner();
                _fineAligner.Set("Linear", _useLinearICP);
                _fineAligner.MaxDistance = 100f * (float)pt_spacing;
                _fineAligner.Metric = ICPAligner_Metric.PointDistance;
                _fineAligner.HighCutRate = 0.2f;
                _fineAligner.LowCutRate = 0.1f;
                _fineAligner.ThreadCount = thread_count;
                _fineAligner.MaxIteration = max_iter;

                // The fine radius uses a target of 3000 points. With the same example, 12000/3000
                // = 4 gives 0.5·2 = 1.0 and r ≈ 0.833, smaller than the coarse radius.
                r = (float)Math.Max(pt_spacing, pt_spacing * Math.Sqrt(valid_vert_cnt / 3000)) / 1.2f;
                _fineAligner.SampleRadius = r;
                FineSampleRadius = r;
                Logger.Debug($"Fine sampling radius: {_fineAligner.SampleRadius}");
                _fineAligner.SamplingLevel = 2;

                // Samples are taken once here, after the radius and level are set, and reused by
                // every Align call.
                _coarseIndices = _coarseAligner.GetSamples(Model);
                _fineIndices = _fineAligner.GetSamples(Model);

                Logger.Debug($"Coarse samples: {_coarseIndices.Length}, Fine samples: {_fineIndices.Length}");
                CoarseSampleCount = _coarseIndices.Count();
                FineSampleCount = _fineIndices.Count();
            }

        }

        /// <summary>
        /// 執行對位（模型點雲已經針對初始 Matrix 進行轉換）
        /// </summary>
        /// <param name="scene">場景點雲</param>
        /// <param name="initial_matrix">M00 M01 M02 M03
        // M10 M11 M12 M13
        // M20 M21 M22 M23
        // M30 M31 M32 M33</param>
        /// <returns></returns>
        public AlignResult Align(Pointcloud scene, Matrix44d initial_matrix = null, float ovl_radius = -1)
        {
            double ovl = 0;
            double fitness = 999;
            if (!Valid) throw new System.InvalidOperationException("Aligner is not initialized");
            if (scene == null) throw new ArgumentNullException(nameof(scene));

            // Aligning a clone keeps Model unchanged between calls. The starting pose is applied
            // through the clone's Matrix.
            Pointcloud alg = Model.MakeClone();
            if (initial_matrix != null) alg.Matrix = initial_matrix;

            // Null only after a planar Init.
            if (_coarseAligner != null)
            {
                Logger.Debug("Coarse aligning...");
                fitness = _coarseAligner.Apply(scene, alg, this._coarseIndices);
                Logger.Debug($"Coarse alignment fit = {fitness:F2}");
            }

            Logger.Debug("Fine aligning...");
            // The fine stage continues from the pose the coarse stage left on alg, and its fitness
            // replaces the coarse one in the result.
            fitness = _fineAligner.Apply(scene, alg, this._fineIndices);
            // Any ovl_radius at or below 0.01, including the default -1, falls back to the fine
            // sample radius.
            float ovl_r = (ovl_radius <= 0.01) ? _fineAligner.SampleRadius : ovl_radius;
            ovl = alg.CalcOverlap(scene, ovl_r, 1);
            Logger.Debug($"Fine alignment fit = {fitness:F2}, ovl = {ovl:F2}@r={ovl_r:F2}");

            // The pose is read before ApplyTransform, so Matrix reports the pose while
            // AlignedCloud holds the transformed points.
            Matrix44d m = alg.Matrix;
            alg.ApplyTransform(); // 最後將模型套用轉換矩陣

            return new AlignResult
            {
                SceneCloud = scene,
                AlignedCloud = alg,
                Matrix = m,
                Fitness = fitness,
                Overlap = ovl
            };
        }
    }
}
