/*
 * Holds the settings of a body-shop measurement model and, in Init, fills them from the model
 * directory. Init first restores default collections and shift limits. It then loads every
 * measurement point's reference model, builds one ICP aligner per gauge point cloud and reads
 * robot poses and STL CAD meshes. Any exception is logged and swallowed, so a failure partway
 * through keeps everything loaded before it.
 */
using LotusAPI;
using LotusAPI.Controls.Editors;
using LotusAPI.Controls.TypeConverter;
using LotusAPI.Math;
using LotusAPI.MV;
using LotusAPI.Robotics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;

namespace WELDEFEN.Common.BodyShop
{
    [JsonSerializable]
    [TypeConverter(typeof(AbeoTypeConverter))]
    public class BodyModelConfig: ModelConfigBase
    {
        [Category("MEASURE")]
        [ReadOnly(true)]
        public List<PointConfig> Points { get; internal set; } = new List<PointConfig>();
        [Category("GAUGE")]
        public Dictionary<string, CoarseToFineICPAligner> Aligners { get; set; } = new Dictionary<string, CoarseToFineICPAligner>();
        [Category("REF")]
        public CoarseToFineRegistrationConfig RefReg { get; set; } = new CoarseToFineRegistrationConfig();
        [Category("GENERAL")]
        public bool OnlineCreateModel { get; set; } = false;
        [Category("OFFSET")]
        [Editor(typeof(ShiftLimitEditor), typeof(UITypeEditor))]
        public ShiftLimit ShiftLimit { get; set; } = new ShiftLimit(-5, 5, -5, 5, -5, 5, -1, 1, -1, 1, -1, 1);
        [JsonSkip]
        [Category("ROBOT")]
        [ReadOnly(true)]
        public Dictionary<string,RobotPoseEx> RobotPoses { get; private set; } = null;
        public Dictionary<string,GObject> CADs { get; set; } = null;
        public override void Init()
        {
            try
            {
                Points = Points ?? new List<PointConfig>();
                Aligners = Aligners ?? new Dictionary<string, CoarseToFineICPAligner>();
                RefReg = RefReg ?? new CoarseToFineRegistrationConfig();
                ShiftLimit = ShiftLimit ?? new ShiftLimit(-5, 5, -5, 5, -5, 5, -1, 1, -1, 1, -1, 1);
                // When ModelDir is missing, only the defaults above are applied and no point,
                // gauge, pose or CAD data is loaded.
                if (!Directory.Exists(ModelDir)) return;
                RefReg.Init(ModelDir,"ref","");
                // Each point loads its own PLY from ModelDir/point; a point that fails logs inside
                // its own Init, so the loop continues.
                Points.ForEach(p => p.Init(ModelDir));
                // The gauge folder is optional and is checked before listing.
                if (Directory.Exists(ModelDir + "/gauge"))
                {
                    string[] files = Directory.GetFiles(ModelDir + "/gauge", "*.ply");
                    foreach (string file in files)
                    {
                        Pointcloud pc = Pointcloud.ReadPLY(file);
                        // Keys are lowercased file names, so "Front.ply" is stored under "front"
                        // and overwrites any aligner already under that key, including one read
                        // from JSON.
                        string key = Path.GetFileNameWithoutExtension(file).ToLower();
                        Logger.Debug("Initializing (" + key + ") gauge...");
                        CoarseToFineICPAligner aligner = new CoarseToFineICPAligner();
                        // The aligner is built on the gauge cloud with the same argument 8 that
                        // the per-point aligners use.
                        aligner.Init(pc, 8);
                        Aligners[key] = aligner;
                    }
                }
                string robot_pose_file = ModelDir + "/robot_poses.json";
                // RobotPoses is only replaced when the file exists; otherwise it keeps its earlier
                // value, which starts as null.
                if (File.Exists(robot_pose_file))
                {
                    RobotPoses = JsonUtils.ReadFromFile_<Dictionary<string, RobotPoseEx>>(robot_pose_file);
                }
                string cad_dir = ModelDir + "/cad";
                // The cad folder is not checked first. If it is missing, GetFiles throws, the
                // outer catch logs the error, and CADs keeps its previous value.
                string[] cad_files = Directory.GetFiles(cad_dir, "*.stl");
                // CADs is replaced by a fresh dictionary on each Init that reaches this point, so
                // meshes from an earlier call are dropped.
                CADs = new Dictionary<string, GObject>();
                foreach (string cad_file in cad_files)
                {
                    string key = Path.GetFileNameWithoutExtension(cad_file).ToLower();
                    AssertFile(cad_file);
                    CADs[key] = GObject.ReadSTL(cad_file);
                }
            } catch (Exception ex) { Logger.Error(ex.Message); Logger.Trace(ex.StackTrace); }
        }
        /// <summary>
        /// Throws for a missing file; the exception reaches Init's catch and stops the rest of the
        /// CAD loading.
        /// </summary>
        private void AssertFile(string file)
        {
            if (!File.Exists(file))
            {
                throw new Exception($"File does not exist! ({file})");
            }
        }
    }
}
