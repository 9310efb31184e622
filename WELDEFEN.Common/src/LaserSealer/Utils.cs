/*
 * Turns laser-profiler scans of a sealer bead into bead measurements, color overlays and a point
 * cloud placed along a timed robot path. In each Pointcloud, every row of the Vertex, State and
 * Color images is one profile frame, taken at row * 1000 / fps ms. A State byte of 0 marks a valid
 * point, whose vertex X and Y are profile coordinates. InspectProfile measures one row's points
 * against SealerSpec regions, and Inspect runs it on every row in parallel, paints the Color image
 * in place and returns per-row OK chains. GetSealerPathCloud can color the rows it places along
 * the path by such a chain, while CalcHeightMap and UpdateHeightMap color points from their Y
 * through the shared ColorMap.
 */
using LotusAPI.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LotusAPI.Robotics;
using LotusAPI;
using LotusAPI.Controls.Graph;
using System.Drawing;
using LotusAPI.Utils;
using LotusAPI.HW;
using Abeo.Controls;
using LotusAPI.HW.LaserProfiler;
using LotusAPI.Controls;
using System.Collections.Concurrent;
using LotusAPI.Detail;
using LotusAPI.MV.Algorithm;
using LotusAPI.Robotics.ABB;
using LotusAPI.Robotics.Fanuc;
using System.Data;
using LotusAPI.MV;
using System.Drawing.Imaging;
using Microsoft.Win32;

namespace WELDEFEN.Common.LaserSealer
{
    /// <summary>
    /// Stateless helpers apart from ColorMap; every method works only on the pointclouds, paths,
    /// specs and models passed to it.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Palette shared by CalcHeightMap and UpdateHeightMap; a point's Y picks entry
        /// (int)(range.Position(y) * (Length - 1)), so position 0 picks the first entry and
        /// position 1 the last.
        /// </summary>
        public static LotusAPI.MV.ColorRGBA[] ColorMap = LotusAPI.MV.Utils.GetHeightMap7();
        
        /// <summary>
        /// Binary search for the path segment that brackets t_ms, plus the fraction of the way
        /// through it. The path needs at least two samples sorted by Time. Example with times 0,
        /// 10, 20, 30 and t_ms 15: mid 1 (10 &lt; 15) sets low 1, mid 2 (20 &gt; 15) sets high 2,
        /// then mid 1 equals low and the loop stops, giving the 10 to 20 segment at fraction (15 -
        /// 10) / 10 = 0.5.
        /// </summary>
        public static RobotPathInterval GetRobotPathInterval(List<ToolPositionTiming> robot_path, double t_ms)
        {
            int low = 0;
            // When the first sample is later than the second, the search starts at index 1, so
            // that first sample never opens a segment.
            if (robot_path[0].Time > robot_path[1].Time) low = 1;
            int high = robot_path.Count - 1;
            while (true)
            {
                // The loop ends once low and high are adjacent (mid == low), and low is then the
                // start of the bracketing segment.
                int mid = (low + high)/2;
                if (mid == low)
                {
                    break;
                }
                // An exact time match makes that sample the segment start, so the fraction comes
                // out 0.
                if (robot_path[mid].Time == t_ms)
                {
                    low = mid;
                    break;
                }
                if (robot_path[mid].Time > t_ms)
                    high = mid;
                else
                    low = mid;
            }

            if (low < 0 || low >= robot_path.Count) return null;
            var p0 = robot_path[low].Pos;
            // low stays below high during the search, so low + 1 is always a valid index here.
            var p1 = robot_path[low+1].Pos;
            var dt = robot_path[low + 1].Time - robot_path[low].Time;
            // A segment shorter than 0.001 ms returns null, so no fraction is computed over a
            // near-zero time span; GetSealerPathCloud skips such rows.
            if (dt < 1E-3) return null;
            // The fraction is not clamped: a t_ms before the first sample keeps low at the start
            // and gives a negative value, and one after the last gives a value above 1.
            var r = (t_ms - robot_path[low].Time) / dt;
            return new RobotPathInterval(p0, p1, (float)r);
        }

        /// <summary>
        /// One point per path sample, in path order and without colors.
        /// </summary>
        public static Pointcloud GetPathCloud(List<ToolPositionTiming> robot_path)
            => new Pointcloud(robot_path.Select(x => x.Pos).ToArray());

        /// <summary>
        /// Places every valid profile point in robot space. Row r is taken at r * 1000 / fps ms,
        /// the robot pose at that time is interpolated from robot_path, and the point's profile X
        /// and Y are transformed by a frame built from the pose's direction and position. Colors
        /// come from the cloud's own Color image, or from filtered_ok_chain when one is given. Any
        /// exception is logged and gives null.
        /// </summary>
        public unsafe static Pointcloud GetSealerPathCloud(double fps, Pointcloud profile_cloud, List<ToolPositionTiming> robot_path, float[] filtered_ok_chain = null)
        {
            try
            {
                var timer = new TicToc();
                timer.Tic();

                // The three images are read at the Vertex image's width and height.
                var vertexAccessor = profile_cloud.VertexMat.GetPoint3fPixelAccessor();
                var stateAccessor = profile_cloud.StateMat.GetBytePixelAccessor();
                var colorAccessor = profile_cloud.ColorMat.GetBGRPixelAccessor();

                int width = vertexAccessor.Width;
                int height = vertexAccessor.Height;

                List<Point3f> points = new();
                List<ColorRGB> colors = new();

                bool filter_ok_chain = false;

                // A chain shorter than the image cuts the rows processed down to the chain length,
                // so filtered_ok_chain[r] never runs past its end; a chain longer than the image
                // leaves height unchanged.
                if (filtered_ok_chain != null && filtered_ok_chain.Length < height)
                {
                    filter_ok_chain = true;
                    height = filtered_ok_chain.Length;
                }

                bool no_filtered_ok_chain = filtered_ok_chain == null;

                for (int r = 0; r < height; r++)
                {
                    // Row time in ms, for example row 50 at 200 fps is 250 ms.
                    double t = r * 1000.0 / fps;
                    // Rows at or after the final path time end the loop, because no later segment
                    // exists to interpolate.
                    if (robot_path.Count >= 2 && t >= robot_path.Last().Time) break;
                    var pose = GetRobotPathInterval(robot_path, t);
                    // A null pose, from a too-short segment, skips just this row, whereas an
                    // invalid pose ends the whole build.
                    if (pose == null) continue;
                    if (!pose.Valid)
                    {
                        Logger.Debug($"Invalid robot path at t={t}");
                        break;
                    }

                    // The frame's axes are passed to Rot3 in the order y, z, dir: dir is the
                    // travel direction, z is world up, and y = z × dir is perpendicular to both.
                    // The frame is then placed at the interpolated position.
                    var dir = pose.Dir;
                    var z = new Vector3d(0, 0, 1);
                    var y = z.Cross(dir);
                    var tx = LotusAPI.Math.Utils.CreateTransform(LotusAPI.Math.Utils.Rot3(y, z, dir), LotusAPI.Math.Utils.ToVector3d(pose.Pos));
                    var Rx = tx.R3; // rotation part
                    var Tx = tx.T3; // translation part
                    var cPos = (byte*)stateAccessor.Ptr(r);
                    var vPos = (float*)vertexAccessor.Ptr(r);
                    var xPos = (byte*)colorAccessor.Ptr(r);

                    for (int c = 0; c < width; c++)
                    {
                        // Only valid points are mapped. The vertex Z is replaced by 0, so each
                        // profile lies in a plane through the tool position before Rx and Tx move
                        // it into robot space.
                        if (cPos[c] == 0)
                        {
                            var v = new Vector3d(vPos[3 * c], vPos[3 * c + 1], 0);
                            v = Rx*v + Tx;
                            points.Add(new Point3f((float)v.X, (float)v.Y, (float)v.Z));

                            // Without a chain, the point's three stored color bytes are copied in
                            // the order they are stored.
                            if (no_filtered_ok_chain)
                            {
                                colors.Add(new ColorRGB(xPos[c * 3], xPos[c * 3 + 1], xPos[c * 3 + 2]));
                            }
                            else
                            {
                                // One chain value colors every point of the row: below 0.5 gives
                                // (0, 0, 255), above 1 gives (32, 32, 32), and anything from 0.5
                                // to 1 gives (0, 255, 0). The 1.01 that Inspect writes for rows
                                // with no enabled spec falls in the above-1 band.
                                if (filtered_ok_chain[r] < 0.5f)
                                {
                                    colors.Add(new ColorRGB(0, 0, 255));
                                }
                                else if (filtered_ok_chain[r] > 1f)
                                {
                                    colors.Add(new ColorRGB(32, 32, 32));
                                }
                                else
                                {
                                    colors.Add(new ColorRGB(0, 255, 0));
                                }
                            }
                        }
                    }
                }

                Logger.Debug($"Overlay processing time: {timer.Toc()} ms ({width},{height},{robot_path.Count}, {robot_path.Last().Time})=>({points.Count})");

                // points and colors stay paired index for index, because each point added is
                // followed by exactly one color.
                return new Pointcloud(points.ToArray(), colors.ToArray());
            }
            catch
            {
                Logger.Error("Failed to create sealer path pointcloud.");
            }

            return null;
        }

        /// <summary>
        /// Measures one profile against one spec. A baseline comes from the points in the left and
        /// right ROIs. The peak is the sealer point farthest above that baseline. From the peak,
        /// the code walks outward to find the bead's left and right edges, and each edge line from
        /// the peak through its edge point is intersected with the baseline. An exception returns
        /// the result as far as it was filled.
        /// </summary>
        public static ProfileInspectionResult InspectProfile(Point2f[] seg, SealerSpec spec)
        {
            var res = new ProfileInspectionResult(seg, spec);
            try
            {
                int n = seg.Length;

                // The left and right sets use the full ROI rectangles, while the sealer set only
                // checks that X is within SealerROI's left and right edges, at any Y.
                var left_ids = seg.FindAllIndex_(p => spec.LeftROI.Contains(p));
                var right_ids = seg.FindAllIndex_(p => spec.RightROI.Contains(p));

                var sealer_ids = seg.FindAllIndex_(p => p.X >= spec.SealerROI.Left && p.X <= spec.SealerROI.Right);

                // CalcBaseLine gets both point sets; when it returns null, the result holds only
                // seg and spec.
                res.BaseLine = spec.CalcBaseLine(left_ids.Select(i => seg[i]).ToArray(), right_ids.Select(i => seg[i]).ToArray());

                if (res.BaseLine == null) return res;

                int peak_id = -1;
                // Until a peak is found, the peak, left and right points all sit on the baseline's
                // point.
                res.RightPoint = res.LeftPoint = res.PeakPoint = res.BaseLine.Point;
                // Normal to the baseline, flipped so its Y is not negative, which makes height
                // measured toward +Y.
                var ndir = new Vector2f(-res.BaseLine.Direction.Y, res.BaseLine.Direction.X);
                if (ndir.Y < 0f) ndir = -ndir;
                var ndirp = new Point2f(ndir.X, ndir.Y);
                // With max_d starting at 0, only points strictly on the normal's side of the
                // baseline can become the peak; if none is, peak_id stays -1 and no edges are
                // searched.
                double max_d = 0;
                var base_point = res.BaseLine.Point;
                sealer_ids.ForEach(i =>
                {
                    var d = seg[i] - base_point;
                    float s = ndirp.Dot(d);
                    if (s > max_d)
                    {
                        max_d = s;
                        res.PeakPoint = seg[i];
                        peak_id = i;
                    }
                });

                if (peak_id >= 0)
                {
                    // find profile base point

                    Line2f peakLine = new Line2f(res.PeakPoint, ndir);

                    res.LeftIndex = res.RightIndex = peak_id;
                    // The left and right points start at the foot of the peak's perpendicular on
                    // the baseline and are replaced once the edge lines are found.
                    res.RightPoint = res.LeftPoint = res.BaseLine.Intersect(peakLine);

                    // find right index

                    float pside = res.BaseLine.Side(res.PeakPoint);
                    // The edge thresholds are fractions of this peak-to-baseline distance. For
                    // example, a height of 2 gives a phase-one threshold of 1 and a stop distance
                    // of 0.1.
                    float pabsd = Math.Abs(pside);
                    // The walk ends 3 points before the profile's end, or, when more than 6 points
                    // lie in the right ROI, 3 points before the middle of their index range.
                    int rr = n - 3;
                    if (right_ids.Count > 6)
                    {
                        rr = ((right_ids.Last() + right_ids.First()) / 2) - 3;
                    }

                    float thresh_width = 0.5f * pabsd;
                    // cos 20° is about 0.94, so a step counts as flat when its direction is within
                    // 20° of the baseline in either sense.
                    float max_cos = (float)Math.Cos(PointExtensions.Deg2Rad(20f));
                    var vec = res.BaseLine.Direction;

                    // While rx_id equals peak_id, the walk is still in its first phase, coming
                    // down from the peak.
                    int rx_id = peak_id, cnt = 0;
                    for (int i = peak_id + 1; i < rr; ++i)
                    {
                        float side = res.BaseLine.Side(seg[i]);
                        float abs_side = Math.Abs(side);
                        // The first phase ends at the first point closer to the baseline than half
                        // the peak height.
                        if (rx_id == peak_id)
                        {
                            if (abs_side < thresh_width)
                            {
                                rx_id = i;
                            }
                        }
                        else
                        {
                            // In the second phase, each flat step moves the edge to its point. The
                            // walk stops at the first flat step that lands on the peak's side of
                            // the baseline, comes within 5% of the height, or is the seventh flat
                            // step, since cnt is 0 to 5 on the first six.
                            Vector2f rdir = (seg[i] - seg[i - 1]).ToVector2f().Unit;
                            if (Math.Abs(rdir.Dot(vec)) > max_cos)
                            {
                                rx_id = i;
                                if (side * pside >= 0f) break;
                                if (abs_side < 0.05 * pabsd) break;
                                if (cnt++ > 5) break;
                            }
                        }

                    }

                    // If no point ever came below half the height, the edge falls back to rr - 1,
                    // the last index the walk could reach.
                    res.RightIndex = rx_id == peak_id ? rr - 1 : rx_id;

                    // The final right point is where the line from the peak through the edge point
                    // meets the baseline, not the edge point itself.
                    res.RightLine = new Line2f(res.PeakPoint, seg[res.RightIndex]);
                    res.RightPoint = res.RightLine.Intersect(res.BaseLine);

                    // find left index

                    int lr = 3;
                    // Mirror of rr: 3 points from the start, or 3 points past the middle of the
                    // left ROI's index range when it holds more than 6 points.
                    if (left_ids.Count > 6)
                    {
                        lr = ((left_ids.Last() + left_ids.First()) / 2) + 3;
                    }

                    rx_id = peak_id;
                    cnt = 0;
                    // Mirror of the right-hand walk. The step vector is seg[i + 1] - seg[i], and
                    // the absolute dot product makes its sign irrelevant.
                    for (int i = peak_id - 1; i > lr; --i)
                    {
                        float side = res.BaseLine.Side(seg[i]);
                        float abs_side = Math.Abs(side);
                        if (rx_id == peak_id)
                        {
                            if (abs_side < thresh_width)
                            {
                                rx_id = i;
                            }
                        }
                        else
                        {
                            Vector2f ldir = (seg[i + 1] - seg[i]).ToVector2f().Unit;
                            if (Math.Abs(ldir.Dot(vec)) > max_cos)
                            {
                                rx_id = i;
                                if (side * pside >= 0f) break;
                                if (abs_side < 0.05 * pabsd) break;
                                if (cnt++ > 5) break;
                            }
                        }
                    }

                    // The fallback lr + 1 is the last index the leftward walk could reach.
                    res.LeftIndex = rx_id == peak_id ? lr + 1 : rx_id;

                    res.LeftLine = new Line2f(res.PeakPoint, seg[res.LeftIndex]);
                    res.LeftPoint = res.LeftLine.Intersect(res.BaseLine);
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Tries every enabled spec. Among the valid results whose baseline passes BaseLineValid
        /// against model.RefBaseLine within MaxBaselineAngleDiff, it keeps the one with the
        /// greatest Height, and a tie keeps the earlier spec. If none qualifies, the spec-less
        /// result created first is returned.
        /// </summary>
        public static ProfileInspectionResult InspectProfile(Point2f[] seg, List<SealerSpec> specs, SealerModelConfigBase model)
        {
            var res = new ProfileInspectionResult(seg, null);

            // A null profile, fewer than 16 points, or no specs returns the empty result without
            // trying any spec.
            if (seg == null || seg.Length < 16 || specs == null || specs.Count == 0) return res;

            float min_cos = (float)Math.Cos(PointExtensions.Deg2Rad(model.MaxBaselineAngleDiff));

            specs.ForEach(spec =>
            {
                if (!spec.Enable) return;
                var test = InspectProfile(seg, spec);
                if (!test.Valid) return;
                if (test.BaseLineValid(model.RefBaseLine, model.MaxBaselineAngleDiff))
                {
                    // !res.Valid lets the first qualifying result replace the initial one; after
                    // that, only a strictly taller result replaces it.
                    if (!res.Valid || (test.Height > res.Height))
                    {
                        res = test;
                    }
                }
            });

            return res;
        }

        /// <summary>
        /// Clears the graph's entities and its first series, inspects seg with the model's specs,
        /// and draws the profile, the alignment ROI, the chosen spec's ROIs and, for a valid
        /// result, the baseline, edges, peak and W/H/Area labels. It returns the result, or null
        /// when there is no model, no specs, no points or no chosen spec.
        /// </summary>
        public unsafe static ProfileInspectionResult ShowProfileInspectionResult(Point2f[] seg, List<SealerSpec> specs,
            GraphView graph, SealerModelConfigBase model)
        {

            graph.ClearEntities();
            var profile_series = graph.Series[0];

            profile_series.Clear();

            // Without a model or specs, only the raw points are plotted and no inspection runs.
            if (model == null || specs == null || specs.Count == 0)
            {
                Array.ForEach(seg, p => profile_series.Add(p));
                return null;
            }

            if (seg.Length == 0) return null;

            var res = InspectProfile(seg, specs, model);

            var spec = res.Spec;

            // The series shows res.Profile rather than seg.
            if (res.Profile != null)
            {
                Array.ForEach(res.Profile, p => profile_series.Add(p));
            }

            // The alignment ROI is drawn only when alignment is enabled and the ROI has area. A
            // second, thicker copy is shifted vertically to follow the current baseline.
            if (model != null && model.EnableAlignment && model.AlignROI.Area > 0)
            {
                var movable_align_roi = model.AlignROI;

                if (res.BaseLine != null && model.RefAlignLine != null)
                {

                    // The offset is measured at the ROI's centre X: both the reference align line
                    // and the baseline are cut by the vertical line through the centre, and only
                    // the Y difference is used. For example, crossings at Y 5 and Y 7 move the
                    // ROI's Y by +2.
                    var ref_pos = ((Point2f)model.AlignROI.TopLeft + (Point2f)model.AlignROI.BottomRight) / 2;
                    var line1 = model.RefAlignLine.Intersect(new Line2f(ref_pos, new Vector2f(0, 1)));
                    var line2 = res.BaseLine.Intersect(new Line2f(ref_pos, new Vector2f(0, 1)));
                    var dpos = line2 - line1;

                    movable_align_roi = new Rect2f(movable_align_roi.X, movable_align_roi.Y + dpos.Y, movable_align_roi.Width, movable_align_roi.Height);
                }

                graph.Add(new GraphView.RectangleEntity { Rectangle = model.AlignROI, LineColor = Color.DarkRed, LineWidth = 1 });
                graph.Add(new GraphView.RectangleEntity { Rectangle = movable_align_roi, LineColor = Color.Red, LineWidth = 2 });
                graph.Add(new GraphView.TextEntity { Position = model.AlignROI.TopLeft, Text = "ALIGN", LineColor = Color.White });
            }

            // When no spec qualified, drawing stops after the alignment overlay and null is
            // returned instead of the failed result.
            if (spec == null) return null;

            if (spec.LeftROI.Area > 0)
            {
                graph.Add(new GraphView.RectangleEntity { Rectangle = spec.LeftROI, LineColor = Color.Lime, LineWidth = 1 });
                graph.Add(new GraphView.TextEntity { Position = spec.LeftROI.TopLeft, Text = "LEFT", LineColor = Color.White });
            }

            if (spec.RightROI.Area > 0)
            {
                graph.Add(new GraphView.RectangleEntity { Rectangle = spec.RightROI, LineColor = Color.Lime, LineWidth = 1 });
                graph.Add(new GraphView.TextEntity { Position = spec.RightROI.TopLeft, Text = "RIGHT", LineColor = Color.White });
            }

            if (spec.SealerROI.Area > 0)
            {
                graph.Add(new GraphView.RectangleEntity { Rectangle = spec.SealerROI, LineColor = Color.Lime, LineWidth = 1 });
                graph.Add(new GraphView.TextEntity { Position = spec.SealerROI.TopLeft, Text = "SEALER", LineColor = Color.White });
            }

            // Measurement overlays are drawn only for a valid result.
            if (res.Valid)
            {

                // The baseline is drawn as a segment from 30 times its direction on one side of
                // its point to 30 times on the other.
                var dbx = res.BaseLine.Direction.ToPoint2f();
                graph.Add(new GraphView.LineEntity
                {
                    P1 = res.BaseLine.Point + 30 * dbx,
                    P2 = res.BaseLine.Point - 30 * dbx,
                    LineColor = Color.Cyan,
                    LineWidth = 2
                });

                // The width line joins the left and right points, and the next one joins the peak
                // to BasePoint.
                graph.Add(new GraphView.LineEntity
                {
                    P1 = res.LeftPoint,
                    P2 = res.RightPoint,
                    LineColor = Color.Yellow,
                    LineWidth = 3
                });

                graph.Add(new GraphView.LineEntity
                {
                    P1 = res.PeakPoint,
                    P2 = res.BasePoint,
                    LineColor = Color.Yellow,
                    LineWidth = 3
                });

                var peakLine = res.PeakLine;

                // Each side line runs from where the edge line meets the peak line down to the
                // edge point; without an edge line, it runs straight from the peak.
                if (res.LeftLine != null)
                {
                    graph.Add(new GraphView.LineEntity
                    {
                        P1 = res.LeftLine.Intersect(peakLine),
                        P2 = res.LeftPoint,
                        LineColor = Color.Yellow,
                        LineWidth = 3
                    });
                }
                else
                {
                    graph.Add(new GraphView.LineEntity
                    {
                        P1 = res.PeakPoint,
                        P2 = res.LeftPoint,
                        LineColor = Color.Yellow,
                        LineWidth = 3
                    });
                }

                if (res.RightLine != null)
                {
                    graph.Add(new GraphView.LineEntity
                    {
                        P1 = res.RightLine.Intersect(peakLine),
                        P2 = res.RightPoint,
                        LineColor = Color.Yellow,
                        LineWidth = 3
                    });
                }
                else
                {
                    graph.Add(new GraphView.LineEntity
                    {
                        P1 = res.PeakPoint,
                        P2 = res.RightPoint,
                        LineColor = Color.Yellow,
                        LineWidth = 3
                    });
                }

                // The top line joins the two edge lines' meeting points with the peak line, and is
                // drawn only when both edge lines exist.
                if (res.LeftLine != null && res.RightLine != null)
                {
                    graph.Add(new GraphView.LineEntity
                    {
                        P1 = res.LeftLine.Intersect(peakLine),
                        P2 = res.RightLine.Intersect(peakLine),
                        LineColor = Color.Yellow,
                        LineWidth = 3
                    });
                }

                graph.Add(new GraphView.CircleEntity
                {
                    Center = res.BaseLine.Point,
                    Radius = 0.5f,
                    LineColor = Color.Lime,
                    LineWidth = 2
                });

                graph.Add(new GraphView.CircleEntity
                {
                    Center = res.LeftPoint,
                    Radius = 0.5f,
                    LineColor = Color.Magenta,
                    LineWidth = 2
                });

                graph.Add(new GraphView.CircleEntity
                {
                    Center = res.RightPoint,
                    Radius = 0.5f,
                    LineColor = Color.Magenta,
                    LineWidth = 2
                });

                graph.Add(new GraphView.CircleEntity
                {
                    Center = res.PeakPoint,
                    Radius = 0.5f,
                    LineColor = Color.Magenta,
                    LineWidth = 2
                });

                // Width, height and area labels are shown with one decimal.
                graph.Add(new GraphView.TextEntity
                {
                    Position = res.RightPoint + new Point2f(0, 2),
                    Text = "W = " + res.Width.ToString("F1") + " mm",
                    LineColor = Color.White
                });

                graph.Add(new GraphView.TextEntity
                {
                    Position = res.PeakPoint,
                    Text = "H = " + res.Height.ToString("F1") + " mm",
                    LineColor = Color.White
                });

                graph.Add(new GraphView.TextEntity
                {
                    Position = (res.PeakPoint + res.BasePoint) / 2,
                    Text = "Area = " + res.Area.ToString("F1") + " mm2",
                    LineColor = Color.White
                });

                graph.Text = res.ToString();
            }

            return res;
        }

        /// <summary>
        /// Inspects every row up to end_pos in parallel. Each row is marked OK or NG in OKChain and
        /// OKChain_Critical, its surface Y is stored, and its Color row is painted by outcome.
        /// Afterwards the code counts OK rows, smooths each chain and records the longest run of
        /// smoothed NG rows. Exceptions are swallowed, and the result is returned as far as it was
        /// filled.
        /// </summary>
        public unsafe static InspectionResult Inspect(double fps, int end_pos, Pointcloud pc, SealerModelConfigBase model, int align_pos)
        {
            var result = new InspectionResult();
            result.AlignPos = align_pos;

            if (pc == null) return result;
            var timer = new TicToc();

            try
            {
                var vertexAccessor = pc.VertexMat.GetPoint3fPixelAccessor();
                var stateAccessor = pc.StateMat.GetBytePixelAccessor();
                var colorAccessor = pc.ColorMat.GetBGRPixelAccessor();

                int width = vertexAccessor.Width;
                // A negative end_pos or one of at least the image height means all rows; otherwise
                // only rows before end_pos are used, so 0 gives no rows.
                int height = end_pos < 0 || end_pos >= vertexAccessor.Height ? vertexAccessor.Height : end_pos;

                // The chains start at 1, so skipped rows count as OK.
                result.OKChain = Enumerable.Repeat(1.0f, height).ToList();
                result.SurfacePos = Enumerable.Repeat(0.0f, height).ToList();

                int skip_rows = (int)(model.InitialSkipTimeMs * fps / 1000.0);

                result.OKChain_Critical = Enumerable.Repeat(1.0f, height).ToList();

                // Each iteration writes only index r of the lists sized above and row r of the
                // Color image, so no two rows touch the same element.
                Parallel.For(0, height, r =>
                {
                    // The row's valid points in column order, with invalid columns removed.
                    List<Point2f> seg = new List<Point2f>(width);

                    var cPos = (byte*)stateAccessor.Ptr(r);
                    var vPos = (float*)vertexAccessor.Ptr(r);
                    var xPos = (byte*)colorAccessor.Ptr(r);

                    for (int c = 0; c < width; c++)
                    {
                        if (cPos[c] == 0)
                        {
                            seg.Add(new Point2f(vPos[3 * c], vPos[3 * c + 1]));
                        }
                    }

                    // Rows within the initial skip time are painted 0 and keep chain value 1; for
                    // example, 500 ms at 200 fps skips rows 0 to 99.
                    if (r < model.InitialSkipTimeMs * fps / 1000.0)
                    {
                    // skip initial rows
                    for (int c = 0; c < width; c++)
                        {
                            xPos[c * 3 + 2] = xPos[c * 3 + 1] = xPos[c * 3] = 0;
                        }
                        return;
                    }

                    var specs = model.FindSpecs(r, align_pos);

                    // From here the row is taken as NG. The critical chain marks it NG only when
                    // UseContinuousNG_Critical is set; otherwise it stays at 1 for every row.
                    result.OKChain[r] = 0;
                    result.OKChain_Critical[r] = model.UseContinuousNG_Critical ? 0 : 1;
                    result.SurfacePos[r] = 0;

                    var test_specs = specs.FindAll(x => x.Enable);
                    if (test_specs.Count == 0)
                    {
                        // 1.01 keeps the row counted as OK (>= 0.5) while still distinguishing it
                        // from a measured OK row (> 1); the critical chain counts it OK too.
                        result.OKChain[r] = 1.01f;
                        result.OKChain_Critical[r] = 1;
                        for (int c = 0; c < width; c++)
                        {
                            xPos[c * 3 + 2] = xPos[c * 3 + 1] = xPos[c * 3] = 96;
                        }
                        return;
                    }

                    // Only the enabled specs returned for this row and align_pos are tried.
                    var profile_result = InspectProfile(seg.ToArray(), test_specs, model);

                    // An invalid profile leaves the row NG with SurfacePos 0, and paints the whole
                    // row with channel 2 at 64 and the other channels at 0.
                    if (!profile_result.Valid)
                    {
                        for (int c = 0; c < width; c++)
                        {
                            xPos[c * 3 + 2] = 64;
                            xPos[c * 3 + 1] = 0;
                            xPos[c * 3] = 0;
                        }
                        return;
                    }

                    // The row's surface position is the Y of the result's BasePoint.
                    result.SurfacePos[r] = profile_result.BasePoint.Y;

                    // The normal and critical outcomes upgrade their chains independently.
                    if (profile_result.OK == 1) result.OKChain[r] = 1;
                    if (profile_result.OK_Critical == 1) result.OKChain_Critical[r] = 1;

                    for (int c = 0; c < width; c++)

                    {
                        // Invalid points are painted 32 on all channels whatever the outcome.
                        if (cPos[c] != 0)
                        {
                        xPos[c * 3 + 2] = xPos[c * 3 + 1] = xPos[c * 3] = 32;
                            continue;
                        }

                    // invalid profile span
                    if (c < profile_result.LeftIndex || c > profile_result.RightIndex)
                        {
                            xPos[c * 3 + 2] = xPos[c * 3 + 1] = xPos[c * 3] = 128;
                            continue;
                        }

                        // Critical NG takes precedence (channel 2 at 150), then NG (channel 2 at
                        // 255), then OK (channel 1 at 255).
                        if (profile_result.OK_Critical == 0)
                        {
                            xPos[c * 3 + 2] = 150;
                            xPos[c * 3 + 1] = 0;
                            xPos[c * 3] = 0;
                        }
                        else if (profile_result.OK == 0)
                        {
                            xPos[c * 3 + 2] = 255;
                            xPos[c * 3 + 1] = 0;
                            xPos[c * 3] = 0;
                        }
                        else
                        {
                            xPos[c * 3 + 2] = 0;
                            xPos[c * 3 + 1] = 255;
                            xPos[c * 3] = 0;
                        }
                    }

                    // 1-pass finished
                });

                // A row counts as OK at a chain value of 0.5 or more, which includes skipped rows
                // and 1.01 rows; OKCount is the smaller of the two chains' counts.
                result.OKCount = Math.Min(result.OKChain.Count(x => x >= 0.5f), result.OKChain_Critical.Count(x => x >= 0.5f));
                result.TotalCount = result.OKChain.Count();

                // Smoothing needs a positive ChainSmoothRadius no larger than the row count;
                // otherwise FilteredOKChain and the continuous-NG values are left unset.
                if (result.OKChain.Count >= model.ChainSmoothRadius && model.ChainSmoothRadius > 0)
                {
                    float ok_threshold = 0.5f;
                    float filter_threshold = 0.5f;
                    result.FilteredOKChain = result.OKChain.ToArray().Smooth(model.ChainSmoothRadius);
                    int ng_count = 0;
                    int mx_ng_count = 0;
                    int mx_s = 0;
                    int mx_e = 0;

                    // Finds the longest run below 0.5 in the smoothed chain. The inner loop's i++
                    // also steps past the first non-NG value, and the for loop then steps once
                    // more. Example [1, 0.2, 0.3, 1]: the run starts at 1, counts 2, ends with e_i
                    // 3, one past its last row, and leaves i at 4 before the for increment.
                    for (int i = 0; i < result.FilteredOKChain.Length; i++)
                    {
                        if (result.FilteredOKChain[i] < filter_threshold)
                        {
                            int s_i = i;
                            int e_i = i;
                            ng_count = 0;
                            while (i < result.FilteredOKChain.Length && result.FilteredOKChain[i++] < ok_threshold)
                            {
                                ng_count++;
                                e_i++;
                            }
                            if (ng_count > mx_ng_count)
                            {
                                mx_ng_count = ng_count;
                                mx_s = s_i;
                                mx_e = e_i;
                            }
                        }
                    }

                    while (mx_s > 0 && result.OKChain[mx_s - 1] == 0) mx_s--;
                    while (mx_e + 1 < result.OKChain.Count && result.OKChain[mx_e + 1] == 0) mx_e++;

                    // The count is the run length in the smoothed chain; the range, widened over
                    // adjacent raw zero rows, only goes to the log.
                    result.MaxContinuousNG = mx_ng_count;

                    Logger.Log($"MaxContinuousNG = {mx_ng_count} (range: {mx_s} -> {mx_e})");

                    result.MaxContinuousNG_Critical = 0;
                    // Same scan on the critical chain with its own radius. mx_s and mx_e are
                    // reused, so if no critical run is found, the logged range is the one from the
                    // first pass.
                    if (model.UseContinuousNG_Critical)
                    {
                        int mx_ng_count_critical = 0;
                        result.FilteredOKChain_Critical = result.OKChain_Critical.ToArray().Smooth(model.ChainSmoothRadius_Critical);
                        for (int i = 0; i < result.FilteredOKChain_Critical.Length; i++)
                        {
                            if (result.FilteredOKChain_Critical[i] < filter_threshold)
                            {
                                int s_i = i;
                                int e_i = i;
                                ng_count = 0;
                                while (i < result.FilteredOKChain_Critical.Length && result.FilteredOKChain_Critical[i++] < ok_threshold)
                                {
                                    ng_count++;
                                    e_i++;
                                }
                                if (ng_count > mx_ng_count_critical)
                                {
                                    mx_ng_count_critical = ng_count;
                                    mx_s = s_i;
                                    mx_e = e_i;
                                }
                            }
                        }

                        while (mx_s > 0 && result.OKChain_Critical[mx_s - 1] == 0) mx_s--;
                        while (mx_e + 1 < result.OKChain_Critical.Count && result.OKChain_Critical[mx_e + 1] == 0) mx_e++;
                        result.MaxContinuousNG_Critical = mx_ng_count_critical;
                        Logger.Log($"MaxContinuousNG_Critical = {mx_ng_count_critical} (range: {mx_s} -> {mx_e})");
                    }
                }
            }
            catch
            {

            }

            Logger.Log("Inspect time: " + timer);

            return result;
        }

        /// <summary>
        /// Repaints every point of the Color image from its height. Valid points get the ColorMap
        /// entry for their Y within height_range. Invalid points, and all points in rows within the
        /// initial skip time, become gray. Exceptions are swallowed.
        /// </summary>
        public unsafe static void CalcHeightMap(double fps, Pointcloud pc, Range2f height_range, SealerModelConfigBase model)
        {
            if (pc == null) return;

            try
            {
                var vertexAccessor = pc.VertexMat.GetPoint3fPixelAccessor();
                var stateAccessor = pc.StateMat.GetBytePixelAccessor();
                var colorAccessor = pc.ColorMat.GetBGRPixelAccessor();

                int width = vertexAccessor.Width;
                int height = vertexAccessor.Height;
                var range = height_range;
                int ncolors = ColorMap.Length;
                var colors = ColorMap;


                Parallel.For(0, height, r =>
                {
                    List<Point2f> seg = new List<Point2f>(width);

                    var cPos = (byte*)stateAccessor.Ptr(r);
                    var vPos = (float*)vertexAccessor.Ptr(r);
                    var xPos = (byte*)colorAccessor.Ptr(r);

                    // Skipped rows get 100 for valid points and 64 for invalid points on all
                    // channels.
                    if (r < model.InitialSkipTimeMs * fps / 1000.0)
                    {
                    // skip initial rows
                    for (int j = 0; j < width; j++)
                        {
                            byte gr = cPos[j] == 0 ? (byte)100 : (byte)64;
                            xPos[j * 3 + 2] = xPos[j * 3 + 1] = xPos[j * 3] = gr;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < width; j++)
                        {
                            if (cPos[j] == 0)
                            {
                                float y = vPos[3 * j + 1];
                                // The index scales range.Position(y) by the last palette index and
                                // truncates it; for example, position 0.5 with a 10-entry map
                                // gives (int)4.5 = 4.
                                int cid = (int)(range.Position(y) * (ncolors - 1));
                                var c = colors[cid];
                                xPos[j * 3] = c.R;
                                xPos[j * 3 + 1] = c.G;
                                xPos[j * 3 + 2] = c.B;
                            }
                            else
                            {
                                xPos[j * 3 + 2] = xPos[j * 3 + 1] = xPos[j * 3] = 64;
                            }
                        }
                    }
                });
            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes each profile into its frame row of the cloud's State, Vertex and Color images.
        /// Valid columns get X, Y, a time Z and a height color, and the remaining columns are
        /// marked invalid and gray.
        /// </summary>
        public unsafe static void UpdateHeightMap(List<ProfileData> profiles, Pointcloud pc, Range2f height_range)
        {
            if (pc == null || profiles == null || profiles.Count == 0)
                return;

            var stateImg = pc.GetImage("State");
            var vertexImg = pc.GetImage("Vertex");
            var colorImg = pc.GetImage("Color");
            var stateAccessor = stateImg.GetBytePixelAccessor();
            var vertexAccessor = vertexImg.GetPoint3fPixelAccessor();
            var colorAccessor = colorImg.GetBGRPixelAccessor();

            var range = height_range;
            int width = stateImg.Width;
            int height = stateImg.Height;

            int ncolors = ColorMap.Length;
            var colors = ColorMap;

            foreach (var prof in profiles)
            {
                // FrameId picks the row; profiles outside the image are ignored, and a later
                // profile with the same FrameId overwrites an earlier one.
                int row = prof.FrameId;
                if (row < 0 || row >= height) continue;
                // The vertex Z holds the frame time in seconds, for example 2500 ms becomes 2.5.
                float t = (float)(prof.TimeMs / 1000.0);
                var p_state = (byte*)stateAccessor.Ptr(row);
                var p_color = (byte*)colorAccessor.Ptr(row);
                var p_vertex = (float*)vertexAccessor.Ptr(row);

                // Only the first segment is used. Its points fill columns from 0, points past the
                // image width are dropped, and columns past the segment get state 255 and gray 64.
                var segment = prof.Segments[0];
                int n = segment.Length;

                for (int c = 0; c < width; c++)
                {
                    if (c < n)
                    {
                        p_state[c] = 0;
                        var p = segment[c];
                        p_vertex[c * 3] = p.X;
                        p_vertex[c * 3 + 1] = p.Y;
                        p_vertex[c * 3 + 2] = t;
                        int cid = (int)(range.Position(p.Y) * (ncolors - 1));
                        var color = colors[cid];
                        p_color[c * 3] = color.R;
                        p_color[c * 3 + 1] = color.G;
                        p_color[c * 3 + 2] = color.B;
                    }
                    else
                    {
                        p_state[c] = 255;
                        p_color[c * 3 + 2] = p_color[c * 3 + 1] = p_color[c * 3] = 64;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first row where at least AlignThreshold valid points fall inside AlignROI, moved
        /// with the row's baseline against RefAlignLine when one is set.
        /// Returns -1 if alignment is disabled, no row qualifies, or anything throws.
        /// </summary>
        public unsafe static int FindAlignPos(double fps, Pointcloud pc, SealerModelConfigBase model,
            bool use_align_range = true)
        {
            if (pc == null || model == null || !model.EnableAlignment)
                return -1;

            try
            {
                var vertexAccessor = pc.VertexMat.GetPoint3fPixelAccessor();
                var stateAccessor = pc.StateMat.GetBytePixelAccessor();
                int width = vertexAccessor.Width;
                int height = vertexAccessor.Height;

                int skip_rows = (int)(model.InitialSkipTimeMs * fps / 1000.0);

                // With a reference align line, every row's own baseline moves the ROI vertically;
                // without one, the fixed AlignROI is used.
                bool find_right_pos = model.RefAlignLine != null;

                // Centre of AlignROI, whose X is where the baseline offset is measured.
                var ref_pos = ((Point2f)model.AlignROI.TopLeft + (Point2f)model.AlignROI.BottomRight) / 2;

                // With the range enabled, the search covers AlignPos ± MaxAlignOffset but never
                // starts inside the skipped rows nor ends past the last row. For example, with
                // AlignPos 300, offset 50 and skip 100, rows 250 to 349 are searched.
                int rmin = use_align_range ? Math.Max(model.AlignPos - model.MaxAlignOffset, skip_rows) : skip_rows;
                int rmax = use_align_range ? Math.Min(model.AlignPos + model.MaxAlignOffset, height) : height;

                for (int r = rmin; r < rmax; r++)
                {
                    var movable_align_roi = model.AlignROI;
                    if (find_right_pos)
                    {
                        // The row is measured with the single GeneralSpec, and only the resulting
                        // baseline is used; with no baseline, the ROI stays fixed for this row.
                        var specs = model.GeneralSpec;
                        List<Point2f> seg = new List<Point2f>(width);

                        var cPos = (byte*)stateAccessor.Ptr(r);
                        var vPos = (float*)vertexAccessor.Ptr(r);

                        for (int c = 0; c < width; c++)
                        {
                            if (cPos[c] != 0)
                            {
                                continue;
                            }

                            seg.Add(new Point2f(vPos[3 * c], vPos[3 * c + 1]));
                        }

                        var profile_result = InspectProfile(seg.ToArray(), specs);

                        if (profile_result.BaseLine != null)
                        {
                            var line1 = model.RefAlignLine.Intersect(new Line2f(ref_pos, new Vector2f(0, 1)));
                            var line2 = profile_result.BaseLine.Intersect(new Line2f(ref_pos, new Vector2f(0, 1)));
                            var dpos = line2 - line1;

                            // The shift uses the same centre-X construction as
                            // ShowProfileInspectionResult, so the drawn moving ROI matches the one
                            // searched here.
                            movable_align_roi = new Rect2f(movable_align_roi.X, movable_align_roi.Y + dpos.Y, movable_align_roi.Width, movable_align_roi.Height);
                        }
                    }

                    var pos = (byte*)stateAccessor.Ptr(r);
                    var vpos = (float*)vertexAccessor.Ptr(r);

                    int count = 0;
                    for (int c = 0; c < width; c++)
                    {
                        if (pos[c] != 0)
                        {
                            continue;
                        }

                        // Counts the row's valid points inside the moved ROI; the first row that
                        // reaches AlignThreshold is returned, not the one with the most points.
                        if (movable_align_roi.Contains(new Point2f(vpos[3 * c], vpos[3 * c + 1]))) count++;
                    }

                    if (count >= model.AlignThreshold)
                    {
                        return r;
                    }
                }
            }
            catch { }
            return -1;
        }
    }
}
