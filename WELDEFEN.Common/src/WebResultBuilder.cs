/*
 * Builds a JSON table from an array of registration results: one row per stage, with the shift
 * pose, fitness and overlap as two-decimal strings, each paired with a boolean pass flag. It also
 * writes the LimitOK, FitnessOK and OverlapOK flags back onto each result it reads.
 */
using LotusAPI;
using LotusAPI.Math;
using LotusAPI.Robotics;
using System;

namespace WELDEFEN.Common
{
    [Obsolete("Dont use this")]
    public class WebResultBuilder
    {
        /// <summary>
        /// Any exception is logged and the partly filled table is returned; a null array, for
        /// example, throws on Length and leaves only name and cols.
        /// </summary>
        public static Json GetResultTable(string table_name, RegistrationResult[] results)
        {
            Json tab = new Json();
            try
            {
                tab["name"] = table_name;
                tab["cols"] = new string[] { "Name", "X", "Y", "Z", "Rx", "Ry", "Rz", "Fit", "Ovl" };

                for (int i = 0; i < results.Length; i++)
                {
                    RegistrationResult stage = results[i];
                    // The row is looked up before the null check, so a null stage is skipped and
                    // its index gets no values.
                    Json row = tab["rows"][i];
                    if (stage == null) continue;
                    row["Name"] = stage.Name;
                    Matrix44d m = stage.LimitMatrix ?? stage.Matrix;
                    RobotPose pose = new RobotPose(m);
                    ShiftLimit limit = stage.Limit;
                    // Checks the decomposed pose as a whole; the per-axis _ok flags below are
                    // computed separately from the limit bounds.
                    bool limit_ok = limit.IsInLimit(pose);
                    bool fit = stage.Fitness <= stage.MaxFitness;
                    bool ovl = stage.Overlap >= stage.MinOverlap;
                    // Writes the computed flags back onto the input result, so callers see updated
                    // LimitOK, FitnessOK and OverlapOK after this call.
                    stage.LimitOK = limit_ok;
                    stage.FitnessOK = fit;
                    stage.OverlapOK = ovl;
                    row["X"] = string.Format("{0:F2}", pose.X);
                    row["X_ok"] = pose.X <= limit.X_max && pose.X >= limit.X_min;
                    row["Y"] = string.Format("{0:F2}", pose.Y);
                    row["Y_ok"] = pose.Y <= limit.Y_max && pose.Y >= limit.Y_min;
                    row["Z"] = string.Format("{0:F2}", pose.Z);
                    row["Z_ok"] = pose.Z <= limit.Z_max && pose.Z >= limit.Z_min;
                    row["Rx"] = string.Format("{0:F2}", pose.Rx);
                    row["Rx_ok"] = pose.Rx <= limit.Rx_max && pose.Rx >= limit.Rx_min;
                    row["Ry"] = string.Format("{0:F2}", pose.Ry);
                    row["Ry_ok"] = pose.Ry <= limit.Ry_max && pose.Ry >= limit.Ry_min;
                    row["Rz"] = string.Format("{0:F2}", pose.Rz);
                    row["Rz_ok"] = pose.Rz <= limit.Rz_max && pose.Rz >= limit.Rz_min;
                    row["Fit"] = string.Format("{0:F2}", stage.Fitness);
                    row["Fit_ok"] = stage.FitnessOK;
                    row["Ovl"] = string.Format("{0:F2}", stage.Overlap);
                    row["Ovl_ok"] = stage.OverlapOK;
                    // Read only after the three flags above have been stored on the result.
                    row["ok"] = stage.OK;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                Logger.Trace(e.StackTrace);
            }
            return tab;
        }
    }
}
