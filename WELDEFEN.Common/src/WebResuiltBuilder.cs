/*
 * Turns an array of registration results into a JSON table. The table has one entry at index 0,
 * holding a name, a column list and one row per result index. Each row has the pose and score
 * values as two-decimal strings, with a boolean flag beside each value. Any exception is logged,
 * and the table is returned as far as it was filled.
 */
using LotusAPI;
using LotusAPI.Robotics;
using System;

namespace WELDEFEN.Common
{
    public class WebResuiltBuilder
    {
        /// <summary>
        /// A null results array throws inside the try, so the caller gets back an empty or partly
        /// built Json instead of an exception.
        /// </summary>
        public static Json GetResultTable(string table_name, RegistrationResult[] results)
        {
            var tb = new Json();
            try
            {
                for (int y = 0; y < 1; y++)
                {
                    var cell = tb[y];
                    cell["name"] = (Json)"Result";
                    cell["columns"] = (Json)new string[] { "Name", "X", "Y", "Z", "Rx", "Ry", "Rz", "Fit", "Ovl" };
                    for (int x = 0; x < results.Length; x++)
                    {
                        var res = results[x];
                        // Rows are indexed by result position, so row x always belongs to
                        // results[x]. A null entry gets no fields written.
                        var row = cell["rows"][x];
                        if (res != null)
                        {
                            row["Name"] = (Json)res.Name;

                            // LimitMatrix is used when it is non-null, otherwise Matrix. The limit
                            // checks below run against the pose that is actually shown.
                            var m = new RobotPose(res.LimitMatrix ?? res.Matrix);
                            var limit = res.Limit;
                            limit.IsInLimit(m);
                            row["X"] = (Json)string.Format("{0:F2}", m.X);
                            // Both bounds are inclusive. With X_min 0 and X_max 10, an X of 10.00
                            // still gives X_ok true.
                            row["X_ok"] = (Json)(m.X <= limit.X_max && m.X >= limit.X_min);
                            row["Y"] = (Json)string.Format("{0:F2}", m.Y);
                            row["Y_ok"] = (Json)(m.Y <= limit.Y_max && m.Y >= limit.Y_min);

                            row["Z"] = (Json)string.Format("{0:F2}", m.Z);
                            row["Z_ok"] = (Json)(m.Z <= limit.Z_max && m.Z >= limit.Z_min);
                            row["Rx"] = (Json)string.Format("{0:F2}", m.Rx);
                            row["Rx_ok"] = (Json)(m.Rx <= limit.Rx_max && m.Rx >= limit.Rx_min);

                            row["Ry"] = (Json)string.Format("{0:F2}", m.Ry);
                            row["Ry_ok"] = (Json)(m.Ry <= limit.Ry_max && m.Ry >= limit.Ry_min);
                            row["Rz"] = (Json)string.Format("{0:F2}", m.Rz);
                            row["Rz_ok"] = (Json)(m.Rz <= limit.Rz_max && m.Rz >= limit.Rz_min);

                            // Fitness and overlap flags come from the result itself and are not
                            // recomputed here. A value of 0.98765 is shown as "0.99".
                            row["Fit"] = (Json)string.Format("{0:F2}", res.Fitness);
                            row["Fit_ok"] = (Json)res.FitnessOK;

                            row["Ovl"] = (Json)string.Format("{0:F2}", res.Overlap);
                            row["Ovl_ok"] = (Json)res.OverlapOK;
                            row["ok"] = (Json)res.OK;
                        }
                    }
                }
            }
            catch (Exception err)
            {

                // Only the message and stack trace are logged. The method still returns tb
                // normally.
                Logger.Error(err.Message);
                Logger.Trace(err.StackTrace);
            }
            return tb;
        }
    }
}
