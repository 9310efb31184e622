/*
 * Holds one body measurement: its model config, time stamp, VIN and SEQ, and keyed collections of
 * point clouds, point results and shift matrices. Derived classes supply Calc, Render and SaveDB.
 * OK has a protected setter and starts false, so only derived code changes the verdict. Save
 * writes the data to disk on a background task, sorted into folders by OK. GetPointTable and
 * GetShiftTable turn the points and matrices into DataTables, in name order with a single number
 * padded to four digits.
 */
using LotusAPI;
using LotusAPI.Controls.TypeConverter;
using LotusAPI.Math;
using LotusAPI.MV;
using LotusAPI.Robotics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace WELDEFEN.Common.BodyShop
{
    [JsonSerializable]
    public abstract class BodyResult
    {
        /// <summary>
        /// Save builds its folder and file names from Model.Name, so a result built with a null
        /// model throws inside the save task, and that error is only logged.
        /// </summary>
        public BodyModelConfig Model { get; set; }=null;
        /// <summary>
        /// Time is set at construction and used for both the date folder and the file names, so
        /// every file of one result shares the same stamp.
        /// </summary>
        public DateTime Time { get; set; } = DateTime.Now;

        [JsonSkip]
        public ConcurrentDictionary<string, Pointcloud> Clouds = new ConcurrentDictionary<string, Pointcloud>();
        /// <summary>
        /// Points are sorted with PointResult.GetKey, which pads the point's configured Name, not
        /// this dictionary key.
        /// </summary>
        public ConcurrentDictionary<string, PointResult> Points = new ConcurrentDictionary<string, PointResult>();
        /// <summary>
        /// Matrices are sorted with the private GetKey on the dictionary key, and each entry
        /// becomes one row of GetShiftTable.
        /// </summary>
        public ConcurrentDictionary<string, Matrix44d> Matrices = new ConcurrentDictionary<string, Matrix44d>();
        [JsonSkip]
        public Bitmap ScreenShot { get; set; } = null;
        public string VIN { get; set; }="";
        public string SEQ { get; set; } = "";

        /// <summary>
        /// OK starts false, so a result whose Calc never sets it is saved under NG.
        /// </summary>
        public bool OK { get; protected set; } = false;

        public BodyResult(BodyModelConfig model)
        {
            Model = model;
        }

        public virtual void Save(string resultDir)
        {
            // Saving runs in the background and returns at once. Errors are only logged, and the
            // collections may still change while they are being written.
            Task.Run(() => {
                try
                {
                    // The path is sorted by verdict, then date, then model name, time and VIN.
                    // Example: resultDir/OK/20240101/M_101500_VIN.
                    string save_dir = resultDir + "/" + (OK ? "OK" : "NG") + "/" + Time.ToString("yyyyMMdd") + "/" + Model.Name + "_" + Time.ToString("HHmmss") + "_" + VIN;
                    // CreateDirectory also creates any missing parent folders, so the verdict and
                    // date levels need no setup.
                    System.IO.Directory.CreateDirectory(save_dir);
                    if (ScreenShot != null)
                        ScreenShot.Save(save_dir + "/" + Model.Name + "_" + Time.ToString("yyyyMMdd_HHmmss") + "_" + VIN + ".jpg");
                    // Clouds and the screenshot are marked JsonSkip, so the CBOR file holds the
                    // data and they are written separately below.
                    JsonUtils.ToJson(this).Save(save_dir + "/result.cbor");
                    // Each non-null cloud writes its raw ASD file, and also a JPEG when it has a
                    // shade image. Both files are named after the dictionary key.
                    foreach(var item in Clouds)
                    {
                        if(item.Value!=null)
                            item.Value.WriteASD(save_dir + "/" + item.Key + "_wc_raw.asd");
                        if (item.Value != null && item.Value.ShadeImage != null)
                            item.Value.ShadeImage.Save(save_dir + "/" + item.Key + ".jpg");
                    }
                    // Each point writes PLY files for its scene and aligned clouds, but only the
                    // ones its alignment result holds.
                    foreach(var item in Points)
                    {
                        if (item.Value != null && item.Value.AlignRes != null && item.Value.AlignRes.SceneCloud != null)
                            item.Value.AlignRes.SceneCloud.WritePLY(save_dir + "/" + item.Key + "_scene.ply");
                        if (item.Value != null && item.Value.AlignRes != null && item.Value.AlignRes.AlignedCloud != null)
                            item.Value.AlignRes.AlignedCloud.WritePLY(save_dir + "/" + item.Key + "_aligned.ply");
                    }
                }
                catch (Exception ex) { Logger.Error(ex.Message); Logger.Trace(ex.StackTrace); }
            });
        }

        public abstract void Render(Abeo.Controls.Canvas canvas);
        public abstract void SaveDB();
        public abstract bool Calc();
        /// <summary>
        /// Names with no number or with more than one number are returned unchanged. Example: "S3"
        /// yields one integer, 3, and becomes "S0003".
        /// </summary>
        private string GetKey(string name)
        {
            List<int> ints = RegexUtils.GetIntValues(name);
            if (ints.Count() == 1)
                name = name.Replace(ints[0].ToString(), ints[0].ToString("0000"));
            return name;
        }
        /// <summary>
        /// Points are ordered by their padded keys.
        /// </summary>
        public List<PointResult> GetPoints() => Points.Values.OrderBy(x => x.GetKey()).ToList();
        public System.Data.DataTable GetPointTable()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // dT, dL and dH take the X, Y and Z of each point's Deviation, which already includes
            // the configured Offset.
            dt.Columns.AddRange(new[] { new System.Data.DataColumn("ID", typeof(string)), new System.Data.DataColumn("dT", typeof(float)), new System.Data.DataColumn("dL", typeof(float)),
            new System.Data.DataColumn("dH", typeof(float)), new System.Data.DataColumn("Fit", typeof(double)), new System.Data.DataColumn("Ovl", typeof(double)), new System.Data.DataColumn("Res", typeof(string)) });
            foreach (var p in Points.Values.OrderBy(x => x.GetKey()))
            {
                // A point without an AlignRes leaves Fit and Ovl empty.
                dt.Rows.Add(new object[] { p.Name, p.Deviation.X,p.Deviation.Y,p.Deviation.Z, p.AlignRes?.Fitness, p.AlignRes?.Overlap, p.OK ? "OK" : "NG"});
            }
            return dt;
        }
        public System.Data.DataTable GetShiftTable()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // The drT, drL and drH columns hold RobotPose's Rx, Ry and Rz, in whatever angle unit
            // RobotPose uses.
            dt.Columns.AddRange(new[] { new System.Data.DataColumn("ID", typeof(string)), new System.Data.DataColumn("dT", typeof(double)), new System.Data.DataColumn("dL", typeof(double)),
            new System.Data.DataColumn("dH", typeof(double)), new System.Data.DataColumn("drT", typeof(double)), new System.Data.DataColumn("drL", typeof(double)), new System.Data.DataColumn("drH", typeof(double)) });
            foreach (var item in Matrices.OrderBy(x => GetKey(x.Key)))
            {
                // Each shift matrix becomes a translation plus rotations about the three axes, in
                // RobotPose's convention.
                RobotPose pose = new RobotPose(item.Value);
                dt.Rows.Add(new object[] { item.Key, pose.X, pose.Y, pose.Z, pose.Rx, pose.Ry, pose.Rz });
            }
            return dt;
        }
    }
}
