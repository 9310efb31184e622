/*
 * Turns registration and point-measurement results into headed tables on a WebBuilder page, with
 * each value cell styled pass or fail by the ResultBuilder. The first few helpers only forward to
 * the ResultBuilder and hand back the object they were called on, so the table-building lambdas
 * can keep chaining. The AddResult overloads narrow down to the one taking explicit flags, which
 * writes a fitness/overlap table and then a six-axis shift table. The table methods write nothing,
 * not even the title, when their input is null or empty, and they return the same ResultBuilder so
 * report sections can be chained.
 */
using LotusAPI;
using LotusAPI.Robotics;
using System;
using System.Collections.Generic;
using WELDEFEN.Common.BodyShop;
using LotusAPI.Math;
using System.Data;

namespace WELDEFEN.Common
{
    public static class ResultBuilderExtensions
    {
        public static WebBuilder Begin(this WebBuilder wb, ResultBuilder rb)
        { rb.Begin(wb); return wb; }
        public static WebBuilder Text(this WebBuilder wb, ResultBuilder rb, string text)
        { rb.Text(wb, text); return wb; }

        public static WebBuilder.TableBuilder InitTable(this WebBuilder.TableBuilder t, ResultBuilder rb)
        { return rb.InitTable(t); }
        public static WebBuilder.CellStyle FormatValue(this WebBuilder.CellStyle cs, ResultBuilder rb, bool condition)
        { rb.FormatValue(cs, condition); return cs; }
        public static WebBuilder.CellStyle FormatResult(this WebBuilder.CellStyle cs, ResultBuilder rb, bool condition)
        { rb.FormatResult(cs, condition); return cs; }

        public static ResultBuilder AddResult(this WebBuilder wb, ResultBuilder rb, string title, Matrix44d H, ShiftLimit limit, double fit, bool fit_ok, double ovl, bool ovl_ok)
        {
            wb.Text(rb, title);

            // The Limit column uses IsInLimit's verdict on the whole matrix, separately from the
            // per-axis range checks below that only decide each cell's style.
            bool limit_ok = limit.IsInLimit(H);

            wb.Table(t =>
            {
                // The Result column is OK only when both fit_ok and ovl_ok are true; either flag
                // being false gives NG.
                t.SetHeaders("Fitness", "Overlap", "Result").InitTable(rb)
                    .NewRow().Num(fit, s => s.FormatValue(rb, fit_ok)).Num(ovl, s => s.FormatValue(rb, ovl_ok))
                        .Text(fit_ok & ovl_ok ? "OK" : "NG", s => s.FormatResult(rb, fit_ok & ovl_ok));
            });
            // Splits the transform into X, Y, Z and rX, rY, rZ so each axis can be checked against
            // its own inclusive [min, max] bounds in the limit.
            var pose = new RobotPose(H);
            wb.Table(t =>
            {
                t.SetHeaders("Name", "X", "Y", "Z", "rX", "rY", "rZ", "Limit").InitTable(rb)
                    .NewRow().Text("<b>SHIFT</b>", null)
                            .Num(pose.X, s => s.FormatValue(rb, pose.X <= limit.X_max && pose.X >= limit.X_min))
                            .Num(pose.Y, s => s.FormatValue(rb, pose.Y <= limit.Y_max && pose.Y >= limit.Y_min))
                            .Num(pose.Z, s => s.FormatValue(rb, pose.Z <= limit.Z_max && pose.Z >= limit.Z_min))
                            .Num(pose.Rx, s => s.FormatValue(rb, pose.Rx <= limit.Rx_max && pose.Rx >= limit.Rx_min))
                            .Num(pose.Ry, s => s.FormatValue(rb, pose.Ry <= limit.Ry_max && pose.Ry >= limit.Ry_min))
                            .Num(pose.Rz, s => s.FormatValue(rb, pose.Rz <= limit.Rz_max && pose.Rz >= limit.Rz_min))
                            .Text(limit_ok ? "OK" : "NG", s => s.FormatResult(rb, limit_ok));
            });
            return rb;
        }

        /// <summary>
        /// Fitness passes at or below max_fit and overlap at or above min_ovl; for example fit 0.3
        /// with max_fit 0.5 and ovl 0.8 with min_ovl 0.9 gives fit_ok true and ovl_ok false, so the
        /// row shows NG.
        /// </summary>
        public static ResultBuilder AddResult(this WebBuilder wb, ResultBuilder rb, string title, Matrix44d H, ShiftLimit limit, double fit, double max_fit, double ovl, double min_ovl)
        { return wb.AddResult(rb, title, H, limit, fit, fit <= max_fit, ovl, ovl >= min_ovl); }

        /// <summary>
        /// A null result adds nothing and returns rb unchanged; LimitMatrix is shown when it is
        /// set, otherwise Matrix, and the result's own stored OK flags are reused rather than
        /// recomputed.
        /// </summary>
        public static ResultBuilder AddResult(this WebBuilder wb, ResultBuilder rb, string title, RegistrationResult res)
        { return res == null ? rb : wb.AddResult(rb, title, res.LimitMatrix ?? res.Matrix, res.Limit, res.Fitness, res.FitnessOK, res.Overlap, res.OverlapOK); }

        /// <summary>
        /// Same as the titled overload, but the title is the result's name in upper case.
        /// </summary>
        public static ResultBuilder AddResult(this WebBuilder wb, ResultBuilder rb, RegistrationResult res)
        { return res == null ? rb : wb.AddResult(rb, res.Name.ToUpper(), res.LimitMatrix ?? res.Matrix, res.Limit, res.Fitness, res.FitnessOK, res.Overlap, res.OverlapOK); }

        public static ResultBuilder AddShiftTable(this WebBuilder wb, ResultBuilder rb, string title, DataTable dt, bool TLH = false)
        {
            // Needs exactly seven columns: a name in column 0 and six numbers in columns 1 to 6;
            // any other shape writes nothing.
            if(dt == null|| dt.Columns.Count != 7) return rb;
            wb.Text(rb, title);
            wb.Table(t =>
            {
                // TLH changes only the header labels; the six values are read from the same
                // columns either way.
                if (TLH)
                {
                    t.SetHeaders("Name", "T", "L", "H", "rT", "rL", "rH");
                }
                else
                {
                    t.SetHeaders("Name", "X", "Y", "Z", "rX", "rY", "rZ");
                }
                t.InitTable(rb);
                foreach (DataRow row in dt.Rows)
                {
                    t.NewRow().Text("<b>" + Convert.ToString(row[0]) + "</b>", null)
                        .Num(Convert.ToDouble(row[1]), null)
                        .Num(Convert.ToDouble(row[2]), null)
                        .Num(Convert.ToDouble(row[3]), null)
                        .Num(Convert.ToDouble(row[4]), null)
                        .Num(Convert.ToDouble(row[5]), null)
                        .Num(Convert.ToDouble(row[6]), null);
                }
            }
            );
            return rb;
        }
        /// <summary>
        /// One row per point: the deviation on each axis, checked inclusively against the point's
        /// configured min and max deviation, then its alignment fitness and overlap, then its
        /// overall OK.
        /// </summary>
        public static ResultBuilder AddPointTable(this WebBuilder wb, ResultBuilder rb, string title, List<PointResult> points, bool TLH = true, Matrix44d H = null)
        {
            H = H ?? Matrix44d.Identity;
            if (points == null || points.Count == 0) return rb;
            wb.Text(rb, title);
            wb.Table(t =>
            {
                if (TLH)
                {
                    t.SetHeaders("Name", "T", "L", "H", "Fit", "Ovl", "Res");
                }
                else
                {
                    t.SetHeaders("Name", "X", "Y", "Z", "Fit", "Ovl", "Res");
                }
                t.InitTable(rb);
                foreach(var p in points)
                {
                    var d = p.Deviation;
                    var res = p.AlignRes;
                    var dmin = p.Config.MinDeviation;
                    var dmax = p.Config.MaxDeviation;
                    t.NewRow().Text("<b>" + p.Name + "</b>", null)
                        .Num(d.X, s => s.FormatValue(rb, d.X >= dmin.X && d.X <= dmax.X))
                        .Num(d.Y, s => s.FormatValue(rb, d.Y >= dmin.Y && d.Y <= dmax.Y))
                        .Num(d.Z, s => s.FormatValue(rb, d.Z >= dmin.Z && d.Z <= dmax.Z))
                        .Num(res?.Fitness ?? double.NaN, s => s.FormatValue(rb, res == null || res.Fitness <= p.Config.MaxFitness))
                        .Num(res?.Overlap ?? double.NaN, s => s.FormatValue(rb, res == null || res.Overlap >= p.Config.MinOverlap))
                        .Text(p.OK ? "OK" : "NG", s => s.FormatResult(rb, p.OK));
                }                 
            }
            );
            return rb;
        }
        /// <summary>
        /// Like the point table, but the deviation collapses to a single flush value: the length of
        /// the deviation vector.
        /// </summary>
        public static ResultBuilder AddFlushTable(this WebBuilder wb, ResultBuilder rb, string title, List<PointResult> points)
        {
            if (points == null || points.Count == 0) return rb;
            wb.Text(rb, title);
            wb.Table(t =>
            {
                t.SetHeaders("Name", "Flush", "Fit", "Ovl", "Res");
                t.InitTable(rb);
                foreach (var p in points)
                {
                    var d = p.Deviation;
                    var res = p.AlignRes;
                    var dmin = p.Config.MinDeviation;
                    var dmax = p.Config.MaxDeviation;
                    // For example, a deviation of (3, 4, 0) gives a flush of 5, which passes only
                    // if 5 lies within the X components of the configured min and max deviation.
                    var flush = d.Norm();
                    t.NewRow().Text("<b>" + p.Name + "</b>", null)
                        .Num(flush, s => s.FormatValue(rb, flush >= dmin.X && flush <= dmax.X))
                        .Num(res?.Fitness ?? double.NaN, s => s.FormatValue(rb, res == null || res.Fitness <= p.Config.MaxFitness))
                        .Num(res?.Overlap ?? double.NaN, s => s.FormatValue(rb, res == null || res.Overlap >= p.Config.MinOverlap))
                        .Text(p.OK ? "OK" : "NG", s => s.FormatResult(rb, p.OK));
                }
            }
            );
            return rb;
        }
        /// <summary>
        /// An empty or missing Points collection writes nothing; otherwise the rows come from
        /// GetPoints().
        /// </summary>
        public static ResultBuilder AddPointTable(this WebBuilder wb, ResultBuilder rb, string title, BodyResult res, bool TLH = true)
        { return res == null || res.Points == null || res.Points.Count == 0 ? rb : wb.AddPointTable(rb, title, res.GetPoints(), TLH); }
    }
}
