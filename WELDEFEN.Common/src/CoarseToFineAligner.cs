/*
 * Aligns a scene point cloud to a trained model, optionally starting ICP from a pose found by a 3D
 * pattern search. Init must run first: it prepares the coarse-to-fine ICP aligner on the model
 * and, when FinderEnable is set, also trains Finder on that model. Align checks Valid. When no
 * initial matrix is given and the finder is usable, it takes the first match as the starting pose.
 * It then hands the scene, pose and overlap radius to the ICP aligner and returns that result
 * unchanged.
 */
using LotusAPI;
using LotusAPI.Fields;
using LotusAPI.Math;
using LotusAPI.MV;
using System;
using System.ComponentModel;

namespace WELDEFEN.Common
{
    /// <summary>
    /// 由粗到細三維點雲對位工具
    /// </summary>
    [JsonSerializable]
    public class CoarseToFineAligner
    {
        /// <summary>
        /// 檢查此對位工具是否已經初始化並且有效
        /// </summary>
        [JsonSkip]
        public bool Valid => Aligner != null && Aligner.Valid && (FinderEnable ? Finder != null && Finder.Trained : true);

        /// <summary>
        /// Read by both Valid and Init, so switching it on after Init makes Valid also require a
        /// trained Finder until Init runs again.
        /// </summary>
        [Category("FINDER")]
        public bool FinderEnable { get; set; } = false;
        [Category("FINDER")]
        public PatternSearch3D Finder { get; set; } = new PatternSearch3D();

        /// <summary>
        /// 對位器
        /// </summary>
        [Category("ALIGNER")]
        public CoarseToFineICPAligner Aligner = new CoarseToFineICPAligner();

        #region 對位方法
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="model">模型點雲</param>
        /// <param name="thread_count">ICP使用的執行緒數量</param>
        /// <param name="max_iter">ICP最大迭代次數</param>
        public void Init(Pointcloud model, int thread_count = 8, int max_iter = 1000)
        {
            // Aligner is a public field and may be null here, so it is recreated before Init is
            // called on it.
            Aligner = Aligner ?? new CoarseToFineICPAligner();
            Aligner.Init(model, thread_count, max_iter);
            if (this.FinderEnable)
            {
                Finder = Finder ?? new PatternSearch3D();
                Finder.Train(model);
            }
        }
        /// <summary>
        /// 執行對位
        /// </summary>
        /// <param name="scene">場景點雲</param>
        /// <param name="initial_matrix">初始化轉換矩陣</param>
        /// <returns></returns>
        public AlignResult Align(Pointcloud scene, Matrix44d initial_matrix = null, float ovl_radius = -1)
        {
            if (!Valid) throw new System.InvalidOperationException("Aligner is not initialized");
            if (scene == null) throw new ArgumentNullException(nameof(scene));

            if (initial_matrix == null)
                Logger.Debug("Aligning scene...");
            else Logger.Debug("Refining scene...");

            var result = new RegistrationResult();
            // A caller-supplied initial_matrix always takes precedence, so the finder only runs
            // when none was given.
            if (initial_matrix == null && FinderEnable && Finder != null && Finder.Trained)
            {
                //Finder
                Logger.Debug("Finding model...");
                Matrix44d[] sols = Finder.FindMatches(scene);
                // Only the first solution is used; with none, initial_matrix stays null and ICP
                // starts from the model clone's own matrix.
                if (sols.Length > 0)
                {
                    Logger.Log($"Object found! Pose =\n{sols[0]}");
                    initial_matrix = sols[0];
                }
                else Logger.Warn("Finder failed to find model! => Align without");
            }

            // ovl_radius passes straight through, and values at or below 0.01 make the ICP aligner
            // measure overlap at its fine sample radius.
            return Aligner.Align(scene, initial_matrix, ovl_radius);
        }
        #endregion
    }
}
