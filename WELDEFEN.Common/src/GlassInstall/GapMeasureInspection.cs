/*
 * Measures the gap between a glass edge and a body reference from laser profiler scans, with
 * GapMeasureConfig holding the ROIs and fitting options and GapMeasureResult running the
 * measurement. Compute first fits a line to the glass points (from GlassProfile if set, otherwise
 * Profile), then finds a body circle or edge point in Profile through the config helpers. It then
 * projects the body centre onto a line through the outermost glass point. Compute must succeed
 * before Gap, GapOK or the measurement overlay in DrawGraph mean anything, because it resets and
 * then fills the shared result properties.
 */
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.Data;
using LotusAPI.Extensions;
using LotusAPI.HW.LaserProfiler;
using LotusAPI.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.ComponentModel;

namespace WELDEFEN.Common.GlassInstall
{
    /// <summary>
    /// Serializable fitting options for the gap measurement; the profile itself is not saved and
    /// must be set again before Valid can be true.
    /// </summary>
    [JsonSerializable]
    [TypeConverter(typeof(AbeoTypeConverter))]
    public class GapMeasureConfig
    {
        [JsonSkip]
        public LotusAPI.HW.LaserProfiler.Profile Profile { get; set; }

        [Category("GLASS")]
        public Rect2f GlassROI { get; set; }
        [Category("BODY")]
        public Rect2f BodyROI { get; set; }
        [Category("BODY")]
        public BodyRefTypeEnum BodyRefType { get; set; } = BodyRefTypeEnum.Circle;
        [Category("BODY")]
        public float CircleRadius { get; set; } = 5f;
        [Category("BODY")]
        public float ConfidentAngle { get; set; } = 45f; //양쪽에서 Point를 취할 때, ConfidentAngle이 넘으면 반경이 작아지도록 함 

        [Category("BODY")]
        [TypeConverter(typeof(LotusAPI.Controls.TypeConverter.PointTypeConverter_<Point2f>))]
        public Point2f CenterDirection { get; set; } = new Point2f(0, -1); //반지름을 찾을 때 center를 찾는 방향

        [Category("BODY")]
        public float MaxAngleError { get; set; } = 0f; 

        /// <summary>
        /// True only with a profile that has at least one segment, non-empty glass and body ROIs
        /// and a positive radius; GetBodyCircle needs CircleRadius of at least 1, so a radius of
        /// 0.5 passes here but yields no circle.
        /// </summary>
        public bool Valid
        {
            get { return Profile != null && Profile.Segments != null && Profile.Segments.Count > 0 && GlassROI.Area > 0 && BodyROI.Area > 0 && CircleRadius > 0; }
        }

        [Category("Limit")]
        public float GapMin { get; set; } = 0f;
        [Category("Limit")]
        public float GapMax { get; set; } = 100f;

        /// <summary>
        /// Returns null when the ROI is empty, when there is no segment, or when fewer than six of
        /// the chosen segment's 2D points fall inside GlassROI.
        /// </summary>
        public Line2f GetGlassLine(Profile profile)
        {
            if (GlassROI.Area == 0)
                return null;

            //Glass 유리(Glass)
            var segment = profile.Segments
                .OrderByDescending(s => s.Pnts.Count(p => GlassROI.Contains(new Point2f(p.X, p.Y))))
                .FirstOrDefault();
            if (segment == null)
                return null;
            var ps = Array.FindAll(segment.Get2DProfilePoints(), p => GlassROI.Contains(p)).ToArray();
            if (ps.Length < 6)
                return null;
            return Line2f.Estimate(ps, 0.5f, 0.5f);
        }

        /// <summary>
        /// The three out points default to (0,0) and keep that value whenever no circle is found or
        /// a returned index lies outside the filtered point array.
        /// </summary>
        public Circle GetBodyCircle(Profile profile, out Point2f p0, out Point2f p1, out Point2f p2)
        {
            p0 = new Point2f(0, 0);
            p1 = new Point2f(0, 0);
            p2 = new Point2f(0, 0);

            if (BodyRefType != BodyRefTypeEnum.Circle)
                return null;
            if (BodyROI.Area == 0)
                return null;
            if (CircleRadius < 1)
                return null;

            //몸체(Body)
            var segment = profile.Segments.OrderByDescending(s => s.Pnts.Count(p => BodyROI.Contains(new Point2f(p.X, p.Y)))).FirstOrDefault();
            if (segment == null)
                return null;
            var ps = Array.FindAll(segment.Get2DProfilePoints(), p => BodyROI.Contains(p)).ToArray();
            if (ps.Length < 6)
                return null;
            int indx_start;
            int indx_end;
            int indx_maxcurv;
            // A MaxAngleError of zero or below is passed on as 180, so the default of 0 uses that
            // limit.
            var circle = LotusAPI.Math.Utils.FindCircle(ps, CircleRadius, ConfidentAngle, CenterDirection.ToVector2f(), MaxAngleError <= 0 ? 180 : MaxAngleError, out indx_start, out indx_end, out indx_maxcurv);
            if (circle != null)
            {
                if (indx_start >= 0 && indx_start < ps.Length)
                    p0 = ps[indx_start];
                if (indx_end >= 0 && indx_end < ps.Length)
                    p1 = ps[indx_end];
                if (indx_maxcurv >= 0 && indx_maxcurv < ps.Length)
                    p2 = ps[indx_maxcurv];
            }
            return circle;
        }

        /// <summary>
        /// Used when BodyRefType is not Circle: the body reference becomes a radius-1 circle
        /// centred on the first (left) or last (right) in-ROI point, so later code can treat both
        /// modes through BodyCircle.Center.
        /// </summary>
        public Circle GetEdgePoint(Profile profile, bool left_edge)
        {
            if (BodyRefType == BodyRefTypeEnum.Circle)
                return null;
            if (BodyROI.Area == 0)
                return null;

            //몸체(Body)
            var segment = profile.Segments.OrderByDescending(s => s.Pnts.Count(p => BodyROI.Contains(new Point2f(p.X, p.Y)))).FirstOrDefault();
            if (segment == null)
                return null;
            var ps = Array.FindAll(segment.Get2DProfilePoints(), p => BodyROI.Contains(p)).ToArray();
            if (ps.Length < 6)
                return null;
            if (left_edge)
            {
                return new Circle(ps.First(), 1);
            }
            return new Circle(ps.Last(), 1);
        }

        public override string ToString() { return Valid ? "<VALID>" : "<INVALID>"; }
    }

    [JsonSerializable]
    [TypeConverter(typeof(AbeoTypeConverter))]
    public class GapMeasureResult
    {
        /// <summary>
        /// Reset to false at the start of every Compute and set true only after MeasurePoint has
        /// been computed.
        /// </summary>
        public bool Valid { get; protected set; } = false;
        public GapMeasureResult() 
        {
        }

        public GapMeasureResult(GapMeasureConfig config, LotusAPI.HW.LaserProfiler.Profile glass_profile, LotusAPI.HW.LaserProfiler.Profile profile)
        {
            this.Config = config;
            GlassProfile = glass_profile;
            Profile = profile;
        }

        public GapMeasureConfig Config { get; set; }
        public LotusAPI.HW.LaserProfiler.Profile GlassProfile { get; set; }
        public LotusAPI.HW.LaserProfiler.Profile Profile { get; set; }
        //GlassLine을 그릴려면 Config.Profile, Config.GlassROI, Config.BodyROI이 설정되어 있어야 한다.
        public Line2f GlassLine { get; protected set; }
        //BodyCircle을 그릴려면 Config.Profile, Config.BodyROI, CircleRadius 설정되어 있어야 한다.
        public Circle BodyCircle { get; protected set; }
        public Point2f P0 { get; protected set; }
        public Point2f P1 { get; protected set; }
        public Point2f P2 { get; protected set; }

        public Point2f GlassPoint { get; protected set; }
        public Point2f MeasurePoint { get; protected set; }
        public Line2f MeasureLine { get; protected set; }
        /// <summary>
        /// Returns -1 while Valid is false, so with the default GapMin of 0 GapOK is then false
        /// too.
        /// </summary>
        public float Gap => Valid ? (float)BodyCircle.Center.Distance(MeasurePoint) : -1;
        public bool GapOK => Gap >= Config.GapMin && Gap <= Config.GapMax;

        public bool Compute()
        {
            // Clears earlier results so a failed Compute never leaves a stale line or circle for
            // DrawGraph.
            Valid = false;
            GlassLine = null;
            BodyCircle = null;
            MeasureLine = null;

            //유리
            LotusAPI.HW.LaserProfiler.Segment glass_segment = null;
            if (GlassProfile != null)
            {
                GlassLine = Config.GetGlassLine(this.GlassProfile);
                // Repeats the segment choice made inside GetGlassLine so the same segment's raw
                // points can be used for GlassPoint below.
                glass_segment = GlassProfile.Segments
                .OrderByDescending(s => s.Pnts.Count(p => Config.GlassROI.Contains(new Point2f(p.X, p.Y))))
                .FirstOrDefault();
            }
            else if(Profile != null)
            {
                GlassLine = Config.GetGlassLine(this.Profile);
                glass_segment = Profile.Segments
                .OrderByDescending(s => s.Pnts.Count(p => Config.GlassROI.Contains(new Point2f(p.X, p.Y))))
                .FirstOrDefault();
            }
            if (GlassLine == null)
                return false;
            if (glass_segment == null || glass_segment.Length < 6)
                return false;

            // Side is decided only by the ROI X origins. When BodyROI.X equals GlassROI.X neither
            // branch runs, BodyCircle stays null and Compute returns false.
            if(Config.BodyROI.X < Config.GlassROI.X) //오른쪽 Body 기준
            {
                // Starts from the first glass point; the loop below moves it if that point lies on
                // the wrong side of the body centre.
                GlassPoint = new Point2f(glass_segment.Pnts.First().X, glass_segment.Pnts.First().Y);

                //몸체(Body)
                if (Config.BodyRefType == BodyRefTypeEnum.Circle)
                {
                    Point2f p0, p1, p2;
                    BodyCircle = Config.GetBodyCircle(this.Profile, out p0, out p1, out p2);
                    this.P0 = p0;
                    this.P1 = p1;
                    this.P2 = p2;
                }
                else if(Config.BodyRefType == BodyRefTypeEnum.Edge)
                {
                    BodyCircle = Config.GetEdgePoint(this.Profile, true);
                    if (BodyCircle != null)
                        this.P2 = this.P1 = this.P0 = BodyCircle.Center + new Point2f(0, -1);
                }
                if (BodyCircle == null)
                    return false;

                //GlassPoint를 가장 외곽쪽 유리 Point로 옮겨준다.
                if (GlassPoint.X < BodyCircle.Center.X)
                {
                    for(int i = 0; i < glass_segment.Pnts.Length; i++)
                    {
                        if (BodyCircle.Center.X < glass_segment.Pnts[i].X)
                        {
                            GlassPoint = new Point2f(glass_segment.Pnts[i].X, glass_segment.Pnts[i].Y);
                            break;                            
                        }
                    }
                }
            }
            else if(Config.BodyROI.X > Config.GlassROI.X) //왼쪽 Body 기준
            {
                // Mirrors the other branch: starts at the last glass point and, if needed, scans
                // backwards for the first point whose X lies below the body centre.
                GlassPoint = new Point2f(glass_segment.Pnts.Last().X, glass_segment.Pnts.Last().Y);

                //몸체(Body)
                if (Config.BodyRefType == BodyRefTypeEnum.Circle)
                {
                    Point2f p0, p1, p2;
                    BodyCircle = Config.GetBodyCircle(this.Profile, out p0, out p1, out p2);
                    this.P0 = p0;
                    this.P1 = p1;
                    this.P2 = p2;
                }
                else if (Config.BodyRefType == BodyRefTypeEnum.Edge)
                {
                    BodyCircle = Config.GetEdgePoint(this.Profile, false);
                    if (BodyCircle != null)
                        this.P2 = this.P1 = this.P0 = BodyCircle.Center + new Point2f(0, -1);
                }

                if (BodyCircle == null)
                    return false;

                //GlassPoint를 가장 외곽쪽 유리 Point로 옮겨준다.
                if(GlassPoint.X > BodyCircle.Center.X)
                {
                    // Example: with centre X 5 and glass X values 3, 4, 6, 7, the backward scan
                    // stops at X 4.
                    for (int i = glass_segment.Pnts.Length - 1; i >= 0; i--)
                    {
                        if (BodyCircle.Center.X > glass_segment.Pnts[i].X)
                        {
                            GlassPoint = new Point2f(glass_segment.Pnts[i].X, glass_segment.Pnts[i].Y);
                            break;
                        }
                    }
                }
            }
            

            // Reached with a null circle only when the two ROI X origins are equal and neither
            // side branch ran.
            if (BodyCircle == null)
                return false;

            // The measure line passes through GlassPoint, perpendicular to the fitted glass
            // direction.
            MeasureLine = new Line2f(GlassPoint, GlassLine.Direction.Rotate90());

            // A line through the body centre that runs parallel to the glass line, so its crossing
            // with the measure line gives the gap along the glass direction.
            var reverse_line = new Line2f(BodyCircle.Center, GlassLine.Direction);

            // Example: glass direction (1,0), GlassPoint (10,2) and centre (4,0) give the measure
            // line x=10 and the reverse line y=0. They meet at (10,0), so Gap is 6.
            MeasurePoint = MeasureLine.Intersect(reverse_line);

            this.Valid = true;
            return true;
        }

        /// <summary>
        /// Redraws the profiles, ROIs and any computed geometry; every exception is caught and
        /// shown in an error dialog rather than thrown.
        /// </summary>
        public void DrawGraph(LotusAPI.Controls.Graph.GraphView graph, bool dark_bg = true)
        {
            try
            {
                // Series 0 always holds the main profile; the glass profile goes to series 1 only
                // when the graph has a second series.
                graph.Series[0].Clear();
                if(Profile != null)
                {
                    this.Profile?.Segments.ForEach(s =>
                    {
                        graph.Series[0].AddRange(s.Get2DProfilePoints());
                    });
                }
                if(GlassProfile != null)
                {
                    if (graph.Series.Count > 1)
                    {
                        graph.Series[1].Clear();
                        this.GlassProfile?.Segments.ForEach(s =>
                        {
                            graph.Series[1].AddRange(s.Get2DProfilePoints());
                        });
                    }
                }
                // Entities are cleared on every call, so the overlay shows only the current result
                // and does not pile up over repeated draws.
                graph.ClearEntities();
                if (Config.BodyROI.Area > 0)
                {
                    graph.DrawRectangle(Config.BodyROI, dark_bg ? Color.Lime : Color.Green, 1);
                    graph.DrawText("BODY", Config.BodyROI.TopLeft, dark_bg ? Color.White : Color.Black);
                }
                if (Config.GlassROI.Area > 0)
                {
                    graph.DrawRectangle(Config.GlassROI, dark_bg ? Color.Lime : Color.Green, 1);
                    graph.DrawText("GLASS", Config.GlassROI.TopLeft, dark_bg ? Color.White : Color.Black);
                }
                if (GlassLine != null)
                {
                    graph.DrawLine(GlassLine, dark_bg ? Color.Cyan : Color.DarkCyan, 100, 2);
                }
                if (BodyCircle != null)
                {
                    graph.DrawCircle(BodyCircle, dark_bg ? Color.Yellow : Color.Gold, 2);
                    // The spokes run from the centre to P1, P0 and P2; in Edge mode these all
                    // point to the same spot just below the centre.
                    graph.DrawLine(BodyCircle.Center, P1, dark_bg ? Color.Yellow : Color.Gold, 1);
                    graph.DrawLine(BodyCircle.Center, P0, dark_bg ? Color.LightBlue : Color.Blue, 1);
                    graph.DrawLine(BodyCircle.Center, P2, dark_bg ? Color.LightBlue : Color.Blue, 1);
                }
                // Drawn only after a successful Compute, because MeasureLine and MeasurePoint are
                // set only then.
                if (Valid)
                {
                    graph.DrawLine(MeasureLine, dark_bg ? Color.Cyan : Color.DarkCyan, 50, 1);
                    graph.DrawLine(BodyCircle.Center, MeasurePoint, dark_bg ? Color.Yellow : Color.Gold, 1);
                    // The label is formatted to two decimals and placed at MeasurePoint.
                    graph.DrawText($"{this.Gap.ToString("F2")}mm", MeasurePoint, dark_bg ? Color.White : Color.Black);
                }
                graph.AutoScaleAxes();
            }
            catch(Exception ex)
            {
                LotusAPI.DialogUtils.ShowErr(ex, true);
            }
        }
    }
}
