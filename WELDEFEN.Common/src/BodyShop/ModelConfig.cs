/*
 * Holds the settings for one measurement model and loads that model's reference data from disk.
 * The settings are points, hole aligners, angle and shift limits, and reference registration. Init
 * first replaces null settings with defaults. If ModelDir exists, it then initialises registration
 * and each point against that directory, and loads the reference cloud, CAD mesh and robot poses
 * from fixed file names. Any exception is logged and swallowed, so a failure leaves whatever
 * loaded before it in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Reflection;

using Abeo.Controls.Common;

using LotusAPI;
using LotusAPI.Controls.TypeConverter;
using LotusAPI.MV;
using LotusAPI.Robotics;
using LotusAPI.Settings;

namespace WELDEFEN.Common.BodyShop
{
    [JsonSerializable]
    [TypeConverter(typeof(AbeoTypeConverter))]
    public class ModelConfig : ModelConfigBase
    {
        #region Setting

        /// <summary>
        /// The setter is internal, so other assemblies can only edit the list's contents; Init
        /// swaps a null list for an empty one.
        /// </summary>
        [ReadOnly(true), Category("MEASURE")]
        public List<PointConfig> Points { get; internal set; } = new List<PointConfig>();

        [Category("GENERAL"), Editor(typeof(ObjectEditor), typeof(UITypeEditor))]
        public ICPAligner FineHoleAligner { get; set; } = new ICPAligner();

        [Category("GENERAL"), Editor(typeof(ObjectEditor), typeof(UITypeEditor))]
        public ICPAligner CoarseHoleAligner { get; set; } = new ICPAligner();

        [Category("GENERAL")]
        public bool OnlineCreateModel { get; set; } = false;

        [Category("REF")]
        public RegistrationConfig RefReg { get; set; } = new RegistrationConfig();

        /// <summary>
        /// MaxAngle is limited to 0 to 0.2 and MinAngle to -0.2 to 0, so the defaults give a band
        /// of ±0.05 around zero.
        /// </summary>
        [Category("LIMIT"), TypeConverter(typeof(LotusAPI.Controls.TypeConverter.ExpressionConverter)), ValueRange(0, 0.2)]
        public float MaxAngle { get; set; } = 0.05f;

        [Category("LIMIT"), TypeConverter(typeof(LotusAPI.Controls.TypeConverter.ExpressionConverter)), ValueRange(-0.2, 0)]
        public float MinAngle { get; set; } = -0.05f;

        [Category("GENERAL"), TypeConverter(typeof(LotusAPI.Controls.TypeConverter.ExpressionConverter)), ValueRange(0.1, 1)]
        public float OverlapRadius { get; set; } = 0.5f;

        /// <summary>
        /// The twelve arguments are six min/max pairs: the first three are -5 to 5 and the last
        /// three are -1 to 1. Init rebuilds this same default when the value is null.
        /// </summary>
        [Category("OFFSET"), Editor(typeof(ShiftLimitEditor), typeof(UITypeEditor))]
        public ShiftLimit ShiftLimit { get; set; } = new ShiftLimit(-5, 5, -5, 5, -5, 5, -1, 1, -1, 1, -1, 1);
        #endregion

        #region Static Data

        /// <summary>
        /// This stays null unless ref_model.asd exists in ModelDir when Init runs.
        /// </summary>
        internal Pointcloud RefBoardCloud = null;
        /// <summary>
        /// CADModel and RobotPoses are skipped by JSON, so they are never persisted and are rebuilt
        /// only by Init from files.
        /// </summary>
        [JsonSkip]
        public GObject CADModel = null;
        [JsonSkip]
        public Dictionary<string, RobotPoseEx> RobotPoses = null;

        #endregion
        #region Method

        private void AssertFile(string file)
        {
            if (!File.Exists(file)) throw new Exception("File does not exist! (" + file + ")");
        }


        /// <summary>
        /// The null guards run before the directory check, so the collections and limits are
        /// non-null even when ModelDir is missing.
        /// </summary>
        public override void Init()
        {
            try
            {
                //Init Measure Interface
                Points = Points ?? new List<PointConfig>();

                //Init Registration
                RefReg = RefReg ?? new RegistrationConfig();
                ShiftLimit = ShiftLimit ?? new ShiftLimit(-5, 5, -5, 5, -5, 5, -1, 1, -1, 1, -1, 1);

                //Init Model ref
                if (!Directory.Exists(ModelDir)) { return; }
                RefReg.Init(ModelDir, "ref");

                string refCloudFile = ModelDir + "/ref_model.asd";
                if (File.Exists(refCloudFile))
                {
                    RefBoardCloud = new Pointcloud(GObject.ReadASD(refCloudFile));
                }

                string cadFile = ModelDir + "/cad.stl";
                if (File.Exists(cadFile))
                    CADModel = GObject.ReadSTL(cadFile);

                // Every point is initialised with the same model directory; an exception from one
                // point stops the later points and the pose load.
                Points.ForEach(p => p.Init(ModelDir));

                string file = ModelDir + "/scan/robot_poses.json";
                // The poses are keyed by string and read through public instance members only.
                if (File.Exists(file))
                    RobotPoses = JsonUtils.ReadFromFile_<Dictionary<string, RobotPoseEx>>(file, BindingFlags.Public | BindingFlags.Instance);
            }
            catch (Exception ex)
            {
                // The error is logged, not rethrown, so callers cannot tell a partial load from a
                // full one.
                Logger.Error(ex.Message);
                Logger.Trace(ex.StackTrace);
            }
        }

        #endregion
    }
}
