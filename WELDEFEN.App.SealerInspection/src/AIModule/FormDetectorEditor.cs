/*
 * Edits the ROI list of one ModelConfig in place: the left view shows the sample frame chosen by
 * the section, camera and timing selectors, and the right view shows the model image. An ROI is
 * drawn on the frame only when its section, camera and timing match, and on the model image
 * always. Changing the section refills the timing list, and a timing or camera change loads the
 * frame. Both bitmaps give the zoom-fit scale that maps mouse points to image coordinates. Mouse
 * down picks a handle or the topmost ROI, mouse move edits that region, and keys resize or rotate
 * it through ROIConfig helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LotusAPI;
using LotusAPI.Math;
using LotusAPI.MV;
using Image = LotusAPI.MV.Image;

namespace WELDEFEN.App.SealerInspection.AIModule
{
    /// <summary>
    /// ROI editor of one model, working on the live instance: Region on the sample frame picked by
    /// section, camera and timing, VizRegion on the model image. Click selects, drag moves, dragging
    /// an end point resizes and rotates; W/S width, A/D length, Q/E rotation, Delete removes.
    /// </summary>
    public class FormDetectorEditor : Form
    {
        private static readonly Color m_back = Color.FromArgb(0, 44, 55);
        private static readonly Color m_dark = Color.FromArgb(0, 33, 44);
        private static readonly Color m_fore = Color.FromArgb(239, 231, 212);

        private readonly ModelConfig m_model;
        /// <summary>
        /// One section with a single timing of 0, used when the model has no timings so that
        /// Sections[Section] and the timing list still have one entry.
        /// </summary>
        private readonly List<List<double>> m_noTiming = new List<List<double>> { new List<double> { 0 } };
        private ComboBox cbSection, cbCamera;
        private ListBox lbTiming;
        private PictureBox pbFrame, pbModel;
        private PropertyGrid pgROI, pgDetector;
        private Label lbStatus;
        private Image m_frame;
        private int m_frameID;
        private Bitmap m_frameBmp, m_modelBmp;
        private ROIConfig m_selected;
        /// <summary>
        /// True when the last mouse down was on the model image; key edits then go to VizRegion
        /// instead of Region, and MouseMove ignores the other view.
        /// </summary>
        private bool m_vizActive;
        /// <summary>
        /// Cleared by MouseUp on either picture box; MouseMove does nothing while it is 0.
        /// </summary>
        private int m_drag; // 0 none, 1 P1, 2 P2, 3 move
        /// <summary>
        /// Last mouse point in image coordinates, used for the delta when a whole ROI is moved.
        /// </summary>
        private PointF m_last;

        public FormDetectorEditor(ModelConfig model)
        {
            m_model = model;
            // A missing list becomes empty so adding, deleting and the paint loops need no null
            // checks; Validate is called on every ROI before any is drawn.
            if (m_model.ROIs == null) m_model.ROIs = new List<ROIConfig>();
            m_model.ROIs.ForEach(x => x.Validate());
            BuildLayout();
            Text = "ROI 편집 - " + model.ModelName;
            // A model without an image gets a blank 1280x1024 gray image, so Fit and AddROI still
            // have a bitmap size.
            var mimg = model.ModelImage != null && !model.ModelImage.IsEmpty ? model.ModelImage : Blank();
            m_modelBmp = mimg.ToBitmap();
            cbCamera.Items.AddRange(new object[] { "Camera1", "Camera2" });
            for (int i = 0; i < Sections.Count; ++i) cbSection.Items.Add("섹션 " + i);
            // The camera is set first: its handler runs LoadFrame, which returns early while the
            // section is still -1; the section change then runs FillTimings, which selects timing
            // 0 and loads the frame once both are set.
            cbCamera.SelectedIndex = 0;
            cbSection.SelectedIndex = 0;
            // ModelEditUI restores the model when the result is Cancel, so closing by the title bar
            // counts as Cancel.
            FormClosing += (o, e) => { if (DialogResult == DialogResult.None) DialogResult = DialogResult.Cancel; };
        }

        public ModelConfig Model => m_model;
        /// <summary>
        /// Clamped to 0 so reads during start-up, before anything is selected, still index the
        /// first section, camera and timing.
        /// </summary>
        public int Section => Math.Max(0, cbSection.SelectedIndex);
        public int CameraIndex => Math.Max(0, cbCamera.SelectedIndex);
        public int TimingIndex => Math.Max(0, lbTiming.SelectedIndex);

        public double CurrentTiming
        {
            get
            {
                var t = Sections[Section];
                // A timing index past the section's list gives 0 ms.
                return TimingIndex < t.Count ? t[TimingIndex] : 0;
            }
        }

        /// <summary>
        /// The model's Timings, or the single-zero fallback when that is null or empty.
        /// </summary>
        private List<List<double>> Sections => m_model.Timings != null && m_model.Timings.Count > 0 ? m_model.Timings : m_noTiming;

        public ROIConfig SelectedROI
        {
            get { return m_selected; }
            set
            {
                m_selected = value;
                pgROI.SelectedObject = value;
                pgDetector.SelectedObject = value?.Detector;
                // When the new ROI lies on another frame, the selectors jump to its section, its
                // camera and the first timing within 1e-3 ms of its own; if no timing matches or
                // SectionID is out of range, the view stays on the current frame.
                if (value != null && !OnFrame(value))
                {
                    int ti = Sections.ElementAtOrDefault((int)value.SectionID)?.FindIndex(t => Math.Abs(t - value.Timing) < 1e-3) ?? -1;
                    if (ti >= 0) SelectFrame((int)value.SectionID, value.CameraIndex, ti);
                }
                pbFrame.Invalidate();
                pbModel.Invalidate();
            }
        }

        /// <summary>
        /// The section is set first because its handler refills the timing list and selects entry
        /// 0; the timing index is applied afterwards. Each change reloads the frame through the
        /// selection handlers.
        /// </summary>
        public void SelectFrame(int section, int camera, int timingIndex)
        {
            cbSection.SelectedIndex = section;
            cbCamera.SelectedIndex = camera;
            lbTiming.SelectedIndex = timingIndex;
        }

        /// <summary>Adds an ROI on the current frame, centred on both images, and selects it.</summary>
        public ROIConfig AddROI()
        {
            // The ROI takes the current selector values, so it is drawn on this frame. FrameID is
            // the number parsed from the sample file name or the fallback LoadFrame chose.
            var roi = new ROIConfig() { SectionID = Section, CameraIndex = CameraIndex, Timing = CurrentTiming, FrameID = m_frameID };
            roi.Validate();
            // Region starts as a horizontal 200-pixel line through the frame centre, e.g. P1 (540,
            // 512) and P2 (740, 512) on a 1280x1024 frame.
            float cx = m_frame.Width / 2f, cy = m_frame.Height / 2f;
            roi.Region.P1 = new Point2f(cx - 100, cy);
            roi.Region.P2 = new Point2f(cx + 100, cy);
            // VizRegion starts as a 100-pixel horizontal line centred on the model image.
            cx = m_modelBmp.Width / 2f;
            cy = m_modelBmp.Height / 2f;
            roi.VizRegion.P1 = new Point2f(cx - 50, cy);
            roi.VizRegion.P2 = new Point2f(cx + 50, cy);
            m_model.ROIs.Add(roi);
            // Selecting it fills both property grids and repaints both views.
            SelectedROI = roi;
            return roi;
        }

        public void DeleteROI()
        {
            // Does nothing without a selection; clearing the selection afterwards empties the
            // property grids.
            if (m_selected == null) return;
            m_model.ROIs.Remove(m_selected);
            SelectedROI = null;
        }

        /// <summary>
        /// Measures the ROIs of the current frame as the inspection cycle does, shows the drawn
        /// frame and returns the OK percent of each.
        /// </summary>
        public List<double> RunDetector()
        {
            var percents = new List<double>();
            string stat = "";
            // The detector reads the gray copy and draws its segments on the BGR copy, which
            // replaces the shown frame bitmap at the end.
            var gray = m_frame.ToGray();
            var temp = m_frame.ToBGR();
            // Only ROIs with a valid region on the current frame are measured, in list order, so
            // the returned percents follow that filtered order rather than ROI indices.
            foreach (var ri in m_model.ROIs.FindAll(x => x.RegionValid && OnFrame(x)))
            {
                float pos = 0;
                double len = 0;
                // Apply is given one region, and [0] takes the segment list for it.
                foreach (var seg in ri.Detector.Apply(gray, new RectangleRegion[] { ri.Region }, temp)[0])
                {
                    // Each segment whose Length lies within the thresholds adds the distance from
                    // the previous segment's Position to its own, starting from 0. For positions
                    // 10, 25 and 40 with only the middle one out of range, len is 10 + 15 = 25.
                    bool inRange = seg.Length >= ri.ThresholdLower && seg.Length <= ri.ThresholdUpper;
                    if (inRange) len += seg.Position - pos;
                    pos = seg.Position;
                    seg.Draw(temp, ri.Region, inRange ? Color.Lime : Color.Red, ri.Detector.Step);
                }
                // len is clamped to 0..LengthRate and turned into a percent of LengthRate:
                // LengthRate 200 and len 150 give 75%, which is OK only when strictly above
                // OKPercent.
                double percent = Math.Max(0, Math.Min(ri.LengthRate, len)) / ri.LengthRate * 100.0;
                bool ok = percent > ri.OKPercent;
                ri.Region.Draw(temp, ok ? Global.Color_OK : Global.Color_NG, 3, true);
                percents.Add(percent);
                // The status names each ROI by its index in the full list, matching the ROI_i
                // labels on the views.
                stat += string.Format("ROI_{0}: {1}% {2}   ", m_model.ROIs.IndexOf(ri), percent.ToString("0.00"), ok ? "OK" : "NG");
            }
            SetFrameBitmap(temp.ToBitmap());
            lbStatus.Text = stat == "" ? "이 프레임에 ROI가 없습니다." : stat;
            return percents;
        }

        private static Image Blank()
        {
            // Blank 1280x1024 Gray8 image, used for a missing model image or sample frame.
            return new Image((Size2i)new Size(1280, 1024), PixelType.Gray8);
        }

        private bool OnFrame(ROIConfig roi)
        {
            // Timing is a double, so it is matched within 1e-3 ms.
            return (int)roi.SectionID == Section && roi.CameraIndex == CameraIndex && Math.Abs(roi.Timing - CurrentTiming) < 1e-3;
        }

        /// <summary>
        /// The model view shows every ROI; the frame view shows only those of the current frame.
        /// </summary>
        private bool IsDrawnOn(ROIConfig roi, bool viz) => viz || OnFrame(roi);

        private static RectangleRegion Reg(ROIConfig roi, bool viz) => viz ? roi.VizRegion : roi.Region;

        private void FillTimings()
        {
            lbTiming.Items.Clear();
            var t = Sections[Section];
            // Each entry reads like "[0] 12.5ms".
            for (int i = 0; i < t.Count; ++i) lbTiming.Items.Add(string.Format("[{0}] {1}ms", i, t[i].ToString("0.0")));
            // Selecting the first timing loads the frame through the list's handler; an empty
            // section has nothing to select, so the frame is loaded directly.
            if (t.Count > 0) lbTiming.SelectedIndex = 0;
            else LoadFrame();
        }

        /// <summary>Sample files are section_frame.png, so sorted names follow the timing order.</summary>
        private void LoadFrame()
        {
            // Returns while either combo box has no selection yet, as happens during construction.
            if (cbSection.SelectedIndex < 0 || cbCamera.SelectedIndex < 0) return;
            var files = (CameraIndex == 0 ? m_model.SampleImageFiles1 : m_model.SampleImageFiles2) ?? new string[0];
            // Only .png files are used, sorted ordinally.
            files = files.Where(f => f.EndsWith(".png", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            // The file index counts all timings of earlier sections plus the timing index: with
            // sections of 3 and 4 timings, section 1 timing 2 reads file 3 + 2 = 5.
            int k = Sections.Take(Section).Sum(x => x.Count) + TimingIndex;
            m_frame = null;
            // FrameID stays the timing index when there is no file at k or the load throws.
            // Otherwise it becomes the number after the file name's last '_', or 0 if that part is
            // not a number.
            m_frameID = TimingIndex;
            if (k < files.Length)
            {
                try
                {
                    m_frame = Image.FromFile(files[k]);
                    int.TryParse(Path.GetFileNameWithoutExtension(files[k]).Split('_').Last(), out m_frameID);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                }
            }
            // A missing, unreadable or empty frame becomes a blank image, so the view and AddROI
            // have a size to work with.
            if (m_frame == null || m_frame.IsEmpty) m_frame = Blank();
            SetFrameBitmap(m_frame.ToBitmap());
            lbStatus.Text = string.Format("S: {0}, F: {1}, T: {2}ms", Section, m_frameID, CurrentTiming.ToString("0.0"));
        }

        private void SetFrameBitmap(Bitmap bmp)
        {
            // The previous frame bitmap is disposed; the form keeps the new one until the next
            // call.
            m_frameBmp?.Dispose();
            m_frameBmp = bmp;
            pbFrame.Invalidate();
            pbModel.Invalidate();
        }

        private static PointF[] Corners(RectangleRegion r)
        {
            // The normal to P1->P2, scaled to half the Width, shifts both end points to each side.
            // For P1 (0,0), P2 (10,0) and Width 4 the corners are (0,2), (10,2), (10,-2) and
            // (0,-2). The length is kept at least 1e-3 so coincident end points do not divide by
            // zero.
            float dx = r.P2.X - r.P1.X, dy = r.P2.Y - r.P1.Y;
            float len = Math.Max(1e-3f, (float)Math.Sqrt(dx * dx + dy * dy));
            float nx = -dy / len * r.Width / 2, ny = dx / len * r.Width / 2;
            return new[]
            {
                new PointF(r.P1.X + nx, r.P1.Y + ny), new PointF(r.P2.X + nx, r.P2.Y + ny),
                new PointF(r.P2.X - nx, r.P2.Y - ny), new PointF(r.P1.X - nx, r.P1.Y - ny)
            };
        }

        private static bool Contains(RectangleRegion r, PointF p)
        {
            // Hit test against the same rotated rectangle that View_Paint draws.
            using (var gp = new GraphicsPath())
            {
                gp.AddPolygon(Corners(r));
                return gp.IsVisible(p);
            }
        }

        /// <summary>Zoom-fit scale and offset of a view's bitmap.</summary>
        private float Fit(object view, out PointF o)
        {
            var pb = (PictureBox)view;
            var bmp = view == pbModel ? m_modelBmp : m_frameBmp;
            // The bitmap is scaled by the smaller ratio so it fits whole, then centred: a
            // 1280x1024 bitmap in a 640x640 box gets scale 0.5 and offset (0, 64).
            float s = Math.Min((float)pb.Width / bmp.Width, (float)pb.Height / bmp.Height);
            o = new PointF((pb.Width - bmp.Width * s) / 2, (pb.Height - bmp.Height * s) / 2);
            return s;
        }

        private PointF ToImage(object view, System.Drawing.Point p, out float s)
        {
            s = Fit(view, out PointF o);
            // Inverse of the paint mapping. s is passed out so callers can measure tolerances in
            // screen pixels.
            return new PointF((p.X - o.X) / s, (p.Y - o.Y) / s);
        }

        private void View_Paint(object sender, PaintEventArgs e)
        {
            bool viz = sender == pbModel;
            var bmp = viz ? m_modelBmp : m_frameBmp;
            if (bmp == null) return;
            float s = Fit(sender, out PointF o);
            e.Graphics.DrawImage(bmp, o.X, o.Y, bmp.Width * s, bmp.Height * s);
            for (int i = 0; i < m_model.ROIs.Count; ++i)
            {
                var roi = m_model.ROIs[i];
                if (!IsDrawnOn(roi, viz)) continue;
                var reg = Reg(roi, viz);
                bool sel = roi == m_selected;
                // Corners are mapped from image to screen with the same scale and offset as the
                // bitmap.
                var pts = Corners(reg).Select(p => new PointF(o.X + p.X * s, o.Y + p.Y * s)).ToArray();
                using (var pen = new Pen(sel ? Global.Color_SelectedROI : Global.Color_ROI, sel ? 3 : 2))
                using (var brush = new SolidBrush(pen.Color))
                {
                    e.Graphics.DrawPolygon(pen, pts);
                    e.Graphics.DrawString("ROI_" + i, Font, brush, pts[0]);
                    if (!sel) continue;
                    // Only the selected ROI gets 10-pixel handles at its two end points.
                    foreach (var q in new[] { reg.P1, reg.P2 })
                        e.Graphics.FillEllipse(brush, o.X + q.X * s - 5, o.Y + q.Y * s - 5, 10, 10);
                }
            }
        }

        private void View_MouseDown(object sender, MouseEventArgs e)
        {
            // The view clicked last decides which region later drags and keys edit.
            m_vizActive = sender == pbModel;
            var p = ToImage(sender, e.Location, out float s);
            m_drag = 0;
            m_last = p;
            if (m_selected != null && IsDrawnOn(m_selected, m_vizActive))
            {
                var reg = Reg(m_selected, m_vizActive);
                // An end point of the selected ROI within 8 screen pixels on both axes starts a
                // resize/rotate drag, with P1 checked before P2; this applies only when that ROI
                // is shown on the clicked view.
                Func<Point2f, bool> near = q => Math.Abs(q.X - p.X) * s < 8 && Math.Abs(q.Y - p.Y) * s < 8;
                m_drag = near(reg.P1) ? 1 : near(reg.P2) ? 2 : 0;
                if (m_drag != 0) return;
            }
            // Otherwise the last ROI in the list that contains the point, the one painted on top,
            // is selected and starts a move drag; clicking empty space clears the selection.
            var hit = m_model.ROIs.LastOrDefault(x => IsDrawnOn(x, m_vizActive) && Contains(Reg(x, m_vizActive), p));
            SelectedROI = hit;
            if (hit != null) m_drag = 3;
        }

        private void View_MouseMove(object sender, MouseEventArgs e)
        {
            // Ignores moves without a drag and moves over a view other than the one where the drag
            // started.
            if (m_drag == 0 || m_selected == null || (sender == pbModel) != m_vizActive) return;
            var p = ToImage(sender, e.Location, out float s);
            var reg = Reg(m_selected, m_vizActive);
            // Dragging an end point puts it at the cursor, so the region's length and angle
            // follow.
            if (m_drag == 1) reg.P1 = new Point2f(p.X, p.Y);
            else if (m_drag == 2) reg.P2 = new Point2f(p.X, p.Y);
            else
            {
                // A move adds the cursor delta since the last event to both end points.
                var d = new Point2f(p.X - m_last.X, p.Y - m_last.Y);
                reg.P1 += d;
                reg.P2 += d;
            }
            m_last = p;
            ((Control)sender).Invalidate();
        }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            var r = m_selected;
            // While either property grid has focus, keys are left to it, so typing there does not
            // change the ROI.
            if (r == null || pgROI.ContainsFocus || pgDetector.ContainsFocus) return;
            bool v = m_vizActive;
            // W, D and E give +1 and S, A and Q give -1; Delete ignores d.
            int d = e.KeyCode == Keys.W || e.KeyCode == Keys.D || e.KeyCode == Keys.E ? 1 : -1;
            switch (e.KeyCode)
            {
                case Keys.Delete: DeleteROI(); break;
                // On the frame each press steps by 2, on the model image by 1; rotation steps by 1
                // on both.
                case Keys.W: case Keys.S: if (v) r.AddVizROIWidth(d); else r.AddROIWidth(2 * d); break;
                case Keys.A: case Keys.D: if (v) r.AddVizROILength(d); else r.AddROILength(2 * d); break;
                case Keys.Q: case Keys.E: if (v) r.RotateVizROI(d); else r.RotateROI(d); break;
                // Other keys are not handled and cause no repaint.
                default: return;
            }
            // The key is consumed so it does not also reach the focused control.
            e.Handled = e.SuppressKeyPress = true;
            pbFrame.Invalidate();
            pbModel.Invalidate();
        }

        private void Finish(DialogResult result)
        {
            // DialogResult is set before Close, so the closing handler does not turn it into
            // Cancel.
            DialogResult = result;
            Close();
        }

        private void BuildLayout()
        {
            Size = new Size(1400, 860);
            StartPosition = FormStartPosition.CenterParent;
            BackColor = m_back;
            ForeColor = m_fore;
            Font = new Font("Segoe UI", 10F);
            // KeyPreview lets Form_KeyDown see keys first, whichever control has focus.
            KeyPreview = true;
            KeyDown += Form_KeyDown;

            cbSection = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, BackColor = m_dark, ForeColor = m_fore };
            cbCamera = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, BackColor = m_dark, ForeColor = m_fore };
            lbTiming = new ListBox { BackColor = m_dark, ForeColor = m_fore, BorderStyle = BorderStyle.None, IntegralHeight = false };
            // A section change refills the timings; a camera or timing change reloads the frame.
            cbSection.SelectedIndexChanged += (o, e) => FillTimings();
            cbCamera.SelectedIndexChanged += (o, e) => LoadFrame();
            lbTiming.SelectedIndexChanged += (o, e) => LoadFrame();
            var left = new System.Windows.Forms.Panel { Dock = DockStyle.Left, Width = 200, Padding = new Padding(5) };
            Stack(left, Caption("섹션"), cbSection, Caption("카메라"), cbCamera, Caption("타이밍"), lbTiming);

            pgROI = Grid();
            pgDetector = Grid();
            var grids = new SplitContainer { Orientation = Orientation.Horizontal, BackColor = m_back };
            grids.Panel1.Controls.Add(pgROI);
            grids.Panel2.Controls.Add(pgDetector);
            var buttons = new FlowLayoutPanel { Height = 80, Padding = new Padding(2) };
            var btCancel = MakeButton("btCancel", "취소", (o, e) => Finish(DialogResult.Cancel));
            buttons.Controls.AddRange(new Control[]
            {
                MakeButton("btAdd", "추가", (o, e) => AddROI()),
                MakeButton("btDelete", "삭제", (o, e) => DeleteROI()),
                MakeButton("btPreview", "미리보기", (o, e) => RunDetector()),
                MakeButton("btOK", "확인", (o, e) => Finish(DialogResult.OK)),
                btCancel
            });
            // Escape triggers the Cancel button.
            CancelButton = btCancel;
            var right = new System.Windows.Forms.Panel { Dock = DockStyle.Right, Width = 320, Padding = new Padding(5) };
            Stack(right, Caption("ROI / 검출기"), buttons, grids);

            pbFrame = new PictureBox { Dock = DockStyle.Fill, BackColor = m_dark };
            pbModel = new PictureBox { Dock = DockStyle.Fill, BackColor = m_dark };
            var views = new SplitContainer { Dock = DockStyle.Fill, BackColor = m_back };
            views.Panel1.Controls.Add(pbFrame);
            views.Panel2.Controls.Add(pbModel);
            foreach (var pb in new[] { pbFrame, pbModel })
            {
                pb.Paint += View_Paint;
                pb.MouseDown += View_MouseDown;
                pb.MouseMove += View_MouseMove;
                // Mouse up ends any drag and refreshes the ROI grid so it shows the new
                // coordinates.
                pb.MouseUp += (o, e) => { m_drag = 0; pgROI.Refresh(); };
                pb.Resize += (o, e) => ((Control)o).Invalidate();
            }
            lbStatus = new Label { Dock = DockStyle.Bottom, Height = 28, ForeColor = m_fore, TextAlign = ContentAlignment.MiddleLeft };
            var help = Caption("클릭: 선택, 드래그: 이동, 끝점 드래그: 길이/회전, W/S: 폭, A/D: 길이, Q/E: 회전, Del: 삭제");
            help.Dock = DockStyle.Top;
            // Docking lays out the last-added control first, so left, right, status and help take
            // their space before views fills the rest.
            Controls.AddRange(new Control[] { views, help, lbStatus, right, left });
            // The views are split evenly once the form has its size.
            Load += (o, e) => views.SplitterDistance = views.Width / 2;
        }

        /// <summary>Docks the controls top to bottom; the last one fills the rest.</summary>
        private static void Stack(Control parent, params Control[] items)
        {
            // Controls are added in reverse because the last-added docked control is laid out
            // first; the items therefore end up top to bottom in argument order.
            for (int i = items.Length - 1; i >= 0; --i)
            {
                items[i].Dock = i == items.Length - 1 ? DockStyle.Fill : DockStyle.Top;
                parent.Controls.Add(items[i]);
            }
        }

        private static System.Windows.Forms.Label Caption(string text)
        {
            return new System.Windows.Forms.Label { Text = text, Height = 26, ForeColor = m_fore, TextAlign = ContentAlignment.MiddleLeft };
        }

        private static PropertyGrid Grid()
        {
            return new PropertyGrid
            {
                Dock = DockStyle.Fill, BackColor = m_back, ViewBackColor = m_dark, ViewForeColor = m_fore,
                LineColor = Color.FromArgb(0, 54, 66), CategoryForeColor = Color.FromArgb(0, 142, 212),
                HelpVisible = false, ToolbarVisible = false
            };
        }

        private static System.Windows.Forms.Button MakeButton(string name, string text, EventHandler click)
        {
            var b = new System.Windows.Forms.Button
            {
                Name = name, Text = text, Size = new Size(96, 34), FlatStyle = FlatStyle.Flat,
                BackColor = Color.FromArgb(0, 54, 66), ForeColor = m_fore
            };
            b.FlatAppearance.BorderColor = Color.FromArgb(85, 110, 118);
            b.FlatAppearance.MouseOverBackColor = Color.FromArgb(0, 142, 212);
            b.Click += click;
            return b;
        }
    }
}
