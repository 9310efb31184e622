/*
 * Loads a sealer model's profile scan, inspects it, and lets the user browse it row by row and
 * edit the model's inspection specs. The constructor reads the point cloud and robot path, runs
 * Inspect, and wires the viewers. Inspect either computes the alignment and height map or runs a
 * full inspection, then fills the result graphs and calls GotoLine. GotoLine is the hub for row
 * navigation: it redraws the profile, the image marker and the video, and restarts a one-shot
 * timer that moves the 3D marker. Shared fields such as _crrLineId, _crrAlignPos, _crrSpec and
 * _selectedSpec carry the current row and spec between the mouse, keyboard, list and button
 * handlers.
 */
using Abeo.Controls.Common;
using Abeo.Controls.Dialogs;
using LotusAPI;
using LotusAPI.Controls;
using LotusAPI.Controls.Graph;
using LotusAPI.Math;
using LotusAPI.MV;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Drawing;
using Abeo.Controls;
using Point = LotusAPI.Math.Point2i;
using WELDEFEN.Common;

namespace WELDEFEN.Common.LaserSealer
{



    public partial class FormModelConfigurator : Form
    {
        /// <summary>
        /// The model being edited. Spec edits made here change its GeneralSpec and SpecialSpecs
        /// objects in place, and the OK button also writes the list control's items back to it.
        /// </summary>
        public SealerModelConfigBase Model { get; protected set; } = null;
        PointcloudViewer _pcv = null;
        Pointcloud _pc = null;
        LotusAPI.MV.Image _img = null;
        /// <summary>
        /// Row offset found by the last alignment or inspection. It is passed to FindSpecs and
        /// GetOffsetROI and turned into a row shift with GetAlignOffset.
        /// </summary>
        int _crrAlignPos = 0;
        /// <summary>
        /// Base line taken from the last ShowProfile result. The align-ROI and reference-baseline
        /// buttons store it into the model, so those buttons use whichever row was shown last.
        /// </summary>
        Line2f _crrBaseLine = null;
        /// <summary>
        /// End position passed to Model.Inspect and shown in the result label. It is -1 unless a
        /// loaded result folder's result.json has an EndPos entry.
        /// </summary>
        int _end_pos = -1;

        /// <summary>
        /// One-shot display timer. GotoLine stops and restarts it on every row change, so the 3D
        /// position marker is redrawn only once no new row has been chosen for one interval.
        /// </summary>
        System.Timers.Timer _tmrDisplay = new System.Timers.Timer();
        Pointcloud _pcPath = null;
        List<ToolPositionTiming> _robotPath = null;
        Point2f _crrPosF;
        System.Drawing.Point _crrPos;


        /// <summary>
        /// Pending image ROI drawn by the user. The sentinel (-1, -1, 0, 0) means that nothing is
        /// selected.
        /// </summary>
        LotusAPI.Math.Rect2i _crrROI = new LotusAPI.Math.Rect2i(-1, -1, 0, 0);
        void ResetCrrRoi() => _crrROI = new LotusAPI.Math.Rect2i(-1, -1, 0, 0);
        /// <summary>
        /// Gate used before drawing the pending ROI, before giving it to a newly added special
        /// spec, and before altering a selected spec's ROI. It is false whenever no image is
        /// loaded.
        /// </summary>
        bool CrrRoiValid { get => _img != null && _crrROI.Y >= 0 && _crrROI.Y <= _img.Height && _crrROI.Height > 0 && _crrROI.X < 0 && _crrROI.Width > _img.Width; }

        /// <summary>
        /// Last rectangle selected on the profile graph. The Left, Right, Sealer and Align ROI
        /// buttons copy it into a spec or into the model.
        /// </summary>
        LotusAPI.Math.Rect2f _crrGraphROI = new LotusAPI.Math.Rect2f(0, 0, 0, 0);
        InspectionResult _crrRes = null;

        /// <summary>
        /// Special spec chosen for editing, either by an Alt+click on the image or from the list.
        /// When set, it is drawn in magenta over the image.
        /// </summary>
        SpecialSealerSpec _selectedSpec = null;
        /// <summary>
        /// Spec that the ROI buttons and ShowProfile act on. It is null when no spec is chosen, and
        /// then ShowProfile looks up the specs for the row instead.
        /// </summary>
        SealerSpec _crrSpec = null;
        private int _crrLineId = 0;

        /// <summary>
        /// Scan lines per second. Row indices are turned into milliseconds as row * 1000 / _fps, so
        /// at 300 row 150 is 500 ms.
        /// </summary>
        double _fps = 300;
        LotusAPI.Math.Range2f _height_range = new LotusAPI.Math.Range2f(-10, 10);

        /// <summary>
        /// Enables the spec list, the ROI toolbar and the property grid only in edit mode. Turning
        /// edit mode on also switches the image view to rectangle selection, which raises
        /// iv_ROISelectedEvent.
        /// </summary>
        void UpdateViewMode()
        {
            var edit_mode = ckb_EditMode.Checked;
            objlist_SpecialSpecs.Enabled = panel_ROISelect.Enabled = pgrid.Enabled = edit_mode;

            if (edit_mode)
            {
                iv.SelectionType = FastImageView.SelectionMode.RECTANGLE;
            }
        }

        /// <summary>
        /// Builds the form for one model. Profile, robot path or video loading errors are shown to
        /// the user, and the form then closes.
        /// </summary>
        public FormModelConfigurator(SealerModelConfigBase model, double fps, LotusAPI.Math.Range2f height_range)
        {
            InitializeComponent();
            // Wraps the designer's point cloud control. InitializeComponent must run first so that
            // pcv exists.
            _pcv = new PointcloudViewer("PCV_Setting", pcv);
            _fps = fps;
            _height_range = height_range;

            // Runs before any data is loaded, so the edit controls start in the state of the
            // unchecked edit switch.
            UpdateViewMode();

            Model = model;
            pgrid.SelectedObject = model.GeneralSpec;
            objlist_SpecialSpecs.SetObjectList(model.SpecialSpecs);

            // The single profile series that the Utils.ShowProfileInspectionResult call in
            // ShowProfile works with, through this graph.
            graph.Series.Add(new Series("LZ", Color.Red, 2.0f, Symbol.X, System.Drawing.Drawing2D.DashStyle.Solid));
            graph.Series[0].SymbolSize = 2.0f;

            try
            {
                model.CheckFile(model.ProfileFile);

                _pc = new Pointcloud(GObject.ReadASD(model.ProfileFile));
                _img = _pc.ColorMat;

                iv.SetImage(_img, fitToPB: false);
                // cbb_Mode has no selection yet, so this first Inspect takes the non-inspection
                // branch. The Shown handler later sets the mode and inspects again.
                Inspect();

                // The robot path is read after Inspect, so Update3DView below has both the cloud
                // and the path it needs.
                _robotPath = JsonUtils.Read<List<ToolPositionTiming>>(Json.ReadFromFile(model.RobotPathFile));
                Update3DView();

                // 200 ms one-shot timer. Elapsed fires on a pool thread, which is why its handler
                // goes through BInvoke.
                _tmrDisplay.Interval = 200;
                _tmrDisplay.AutoReset = false;
                _tmrDisplay.Elapsed += _tmrDisplay_Elapsed;


                LoadVideo(model.ModelDir);

                // Builds the model's surface reference from the frame rate; SetupSurfacePosGraph
                // plots against Model.SurfaceRef.
                Model.InitSurfaceRef(fps);
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErrMsg(ex.Message);
                Close();
            }

            Shown += FormModelConfigurator_Shown;
            vv.Indicator.PositionSelectedEvent += Indicator_PositionSelectedEvent;
            dirview.DirSelectedEvent += Dirview_DirSelectedEvent;
            bt_AlignROI.Enabled = bt_SetAlignPos.Enabled = Model.EnableAlignment;

            // On close, stops the display timer so it does not fire into disposed controls, then
            // clears and disposes the three graphs and the form.
            this.FormClosed += (s, e) =>
            {
                _tmrDisplay.Stop();

                this.graph.Clear();
                this.graph.Dispose();
                this.gvOK.Clear();
                this.gvOK.Dispose();
                this.gvSurf.Clear();
                this.gvSurf.Dispose();
                Dispose();
            };
        }

        /// <summary>
        /// Opens the first .mp4 in the folder in the video viewer. With none there, it shows an
        /// error that includes the folder path.
        /// </summary>
        private void LoadVideo(string dir)
        {
            var videos = System.IO.Directory.GetFiles(dir, "*.mp4");

            if (videos.Length != 0)
            {
                vv.OpenVideo(videos[0]);
            }
            else DialogUtils.ShowErrMsg("No video file!(dir=" + dir + ")");
        }



        /// <summary>
        /// Runs after the form is visible. Setting cbb_Mode to 0 raises SelectedIndexChanged, which
        /// runs a fresh Inspect and 3D update in color-map mode.
        /// </summary>
        private void FormModelConfigurator_Shown(object sender, EventArgs e)
        {
            cbb_Mode.SelectedIndex = 0;

            objlist_SpecialSpecs.Orientation = Orientation.Horizontal;
            objlist_SpecialSpecs.PropertyVisible = true;
            objlist_SpecialSpecs.SetPanelRatio(0.25f);

            // Setting false and then true makes the checked state really change, so the exclusive
            // button raises its change and brings the 3D view to the front.
            bt_3D.Checked = false;
            bt_3D.Checked = true;

            dirview.Visible = false;
            panel_Side.Width = 400;
        }

        /// <summary>
        /// Rebuilds the 3D scene on the UI thread: it turns the robot path into a path cloud and
        /// adds the model overlay, if there is one, as a translucent gray layer.
        /// </summary>
        private void Update3DView()
        {
            BInvoke(() =>
            {
                if (_robotPath != null)
                {
                    // Overwrites the first path point's time with the model's initial skip time
                    // before each rebuild.
                    _robotPath[0].Time = Model.InitialSkipTimeMs;
                    // Passes the filtered OK chain from the last inspection when one exists, or
                    // null after color-map mode.
                    _pcPath = Utils.GetSealerPathCloud(_fps, _pc, _robotPath, _crrRes?.FilteredOKChain);

                    _pcv.EntityPointSize = 10;
                    _pcv.Clear();
                    _pcv.Add(_pcPath, Color.White);
                    if (Model.Overlay != null)
                    {
                        _pcv.Add(Model.Overlay, Color.FromArgb(50, Color.Gray));
                    }

                    _pcv.Render();
                }
            });
        }

        /// <summary>
        /// Copies the list control's items back into Model.SpecialSpecs, but only once the list's
        /// object type is SpecialSealerSpec.
        /// </summary>
        void UpdateModelSpecialSpecs()
        {
            if (objlist_SpecialSpecs.ObjectType == typeof(SpecialSealerSpec))
                Model.SpecialSpecs = objlist_SpecialSpecs.GetObjectList<SpecialSealerSpec>();
        }
        /// <summary>
        /// On OK, commits the edited special spec list to the model. A failure is logged and does
        /// not stop the dialog.
        /// </summary>
        private void panelDialogResultButtons1_OKClickedEvent()
        {
            try
            {
                UpdateModelSpecialSpecs();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                Logger.Debug(ex.StackTrace);
            }
        }

        /// <summary>
        /// Stores every rectangle drawn on the image as the pending ROI. With a spec selected, a
        /// valid ROI and Alt held, it offers to move that spec's ROI to the new rectangle.
        /// </summary>
        private void iv_ROISelectedEvent(RectangleF roi)
        {
            _crrROI = new LotusAPI.Math.Rect2i((int)roi.X, (int)roi.Y, (int)roi.Width, (int)roi.Height);

            if (_selectedSpec != null && CrrRoiValid && ModifierKeys == Keys.Alt)
            {
                if (DialogUtils.AskForConfirmation($"Do you want to alter the selected ROI?"))
                {
                    // Stored as drawn, without the alignment offset that a newly added spec
                    // subtracts.
                    _selectedSpec.ROI = new LotusAPI.Math.Rect2i((int)roi.X, (int)roi.Y, (int)roi.Width, (int)roi.Height);
                    ResetCrrRoi();
                }
            }

            iv.Render();
        }

        /// <summary>
        /// Overlay drawn after each image render: the pending ROI, every special spec's ROI, the
        /// selected spec, and a horizontal marker at the current row. Nothing is drawn while the
        /// row is outside the image.
        /// </summary>
        private void iv_PostRenderDrawEvent(FastImageView c)
        {
            if (_img == null) return;

            try
            {
                if (_crrLineId < 0 || _crrLineId >= _img.Height) return;

                if (CrrRoiValid)
                {
                    c.DrawRectangle(_crrROI, Color.Magenta, 1);
                }

                Model.SpecialSpecs.ForEach(x =>
                {
                    // Each stored ROI is drawn through GetOffsetROI for the current alignment
                    // position.
                    var roi = Model.GetOffsetROI(x.ROI, _crrAlignPos);
                    // Disabled specs are outlined in red and enabled ones in yellow, each labelled
                    // with its index at the top-left corner.
                    if (!x.Enable) c.DrawRectangle(roi, Color.Red, 2);
                    else c.DrawRectangle(roi, Color.Yellow, 2);

                    c.DrawShadowText(x.Index.ToString(), roi.Left, roi.Top, Color.White);
                });

                if (_selectedSpec != null)
                {
                    c.DrawRectangle(Model.GetOffsetROI(_selectedSpec.ROI, _crrAlignPos), Color.Magenta, 2);
                }

                // The +0.5 puts the line in the middle of the pixel row, and the row label is
                // drawn at the image's right edge.
                c.DrawLine(new Point2f(0, _crrLineId + 0.5f), new Point2f(_img.Width, _crrLineId + 0.5f), Color.White, 2);
                c.DrawShadowText($"Row={_crrLineId}", _img.Width, _crrLineId + 0.5f, Color.White);
            }
            catch { }
        }

        /// <summary>
        /// Builds the profile of one image row from the point cloud and shows its inspection on the
        /// profile graph. With a null spec it uses every spec that FindSpecs returns for that row
        /// and the current alignment. Any error leaves the graph as it was.
        /// </summary>
        unsafe private void ShowProfile(int row, SealerSpec spec)
        {
            try
            {
                if (_pc == null) return;

                // Vertex matrix with three floats per pixel and a state byte per pixel. Only
                // pixels whose state is 0 are taken into the profile.
                var p3f = _pc.VertexMat.GetPoint3fPixelAccessor();
                var p8u = _pc.StateMat.GetBytePixelAccessor();

                if (row < 0 || row >= p3f.Height) return;

                var line = new List<Point2f>();
                int cols = p3f.Width;

                byte* st = p8u.Ptr(row);
                float* pf = p3f.Ptr(row);

                for (int col = 0; col < cols; col++)
                {
                    if (st[col] == 0)
                    {
                        // Each profile point is the vertex's X and Y; the Z value at offset
                        // 3*col+2 is not used.
                        line.Add(new Point2f(pf[3 * col], pf[3 * col + 1]));
                    }
                }

                var specs = spec == null ? Model.FindSpecs(row, _crrAlignPos) : new List<SealerSpec> { spec };
                var res = Utils.ShowProfileInspectionResult(line.ToArray(), specs, this.graph, Model);

                // Remembered for the align-ROI and reference-baseline buttons, and set to null
                // when no result comes back.
                _crrBaseLine = res?.BaseLine;

                if (res != null)
                {
                    if (res.Spec == Model.GeneralSpec)
                    {
                        lbl_CrrSpec.Text = $"SPEC = GENERAL";
                    }
                    else
                    {
                        // Finds which special spec produced the result by reference, writes that
                        // list position into its Index, and shows it in the spec label.
                        for (int i = 0; i < Model.SpecialSpecs.Count; ++i)
                        {
                            if (res.Spec == Model.SpecialSpecs[i])
                            {
                                (res.Spec as SpecialSealerSpec).Index = i;
                                lbl_CrrSpec.Text = $"SPEC = {res.Spec.ToString()}";
                                break;
                            }
                        }

                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Left click on the image. In view mode, or with Ctrl in edit mode, it jumps to the
        /// clicked row and clears the spec selection. With Alt in edit mode it also hit-tests the
        /// special spec ROIs to choose the spec to edit.
        /// </summary>
        private void iv_MouseClick(FastImageView sender, FastImageView.MouseEventArgs e)
        {
            try
            {
                iv.Focus();
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        bool edit_mode = ckb_EditMode.Checked;
                        if (!edit_mode || ModifierKeys == Keys.Control)
                        {
                            _crrPos = e.Location;
                            _crrPosF = e.LocationF;
                            // The row is the clicked Y truncated to an integer, so a click at Y =
                            // 57.8 opens row 57.
                            _crrLineId = (int)_crrPosF.Y;
                            _selectedSpec = null;
                            lbl_Status.Text = $"Edit: NONE";

                            _crrSpec = null;
                            GotoLine(_crrLineId);
                        }
                        else if (edit_mode && ModifierKeys == Keys.Alt)
                        {
                            _crrPos = e.Location;
                            _crrPosF = e.LocationF;
                            _crrLineId = (int)_crrPosF.Y;
                            _selectedSpec = null;
                            _crrSpec = null;

                            GotoLine(_crrLineId);

                            ResetCrrRoi();
                            iv.Render();

                            // The hit test shifts the clicked point back by the alignment offset,
                            // matching the stored aligned ROI coordinates.
                            var specs = Model.SpecialSpecs.FindAllIndex_(x => x.ROI.Contains(new Point2f(e.LocationF.X, e.LocationF.Y - Model.GetAlignOffset(_crrAlignPos))));

                            // When several ROIs contain the point, the user is warned and the last
                            // match is chosen.
                            if (specs.Count >= 1)
                            {
                                if (specs.Count > 1)
                                {
                                    DialogUtils.ShowInfoMsg("MULTIPLE ROI SELECTED!!!\nPLEASE SELECT CORRECT ROI.");
                                }
                                objlist_SpecialSpecs.SelectedIndex = specs.Last();
                                _selectedSpec = objlist_SpecialSpecs.SelectedItem as SpecialSealerSpec;
                            }

                            // A hit switches the panel to the special spec list and edits that
                            // spec. A miss falls back to the general spec.
                            if (_selectedSpec != null)
                            {
                                if (!bt_SpecialSpecs.Checked) bt_SpecialSpecs.Checked = true;
                                _crrSpec = _selectedSpec;
                                lbl_Status.Text = $"Edit: {_selectedSpec.ToString()}";
                            }
                            else
                            {
                                bt_GeneralSpecs.Checked = true;
                                _crrSpec = Model.GeneralSpec;
                                lbl_Status.Text = $"Edit: GENERAL";
                            }

                            iv.Render();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs after the list control adds a blank item. Without a valid pending ROI the item is
        /// removed again. Otherwise it is replaced by a copy of the general spec made by a JSON
        /// round trip, so it starts with the global settings.
        /// </summary>
        private void objlist_SpecialSpecs_ItemAddedEvent(ObjectListControl sender, object obj)
        {
            try
            {
                if (!CrrRoiValid)
                {
                    objlist_SpecialSpecs.RemoveItem(obj);
                    DialogUtils.ShowErrMsg("No selected ROI");
                    return;
                }

                {
                    var new_obj = JsonUtils.Read<SpecialSealerSpec>(JsonUtils.ToJson(Model.GeneralSpec));
                    objlist_SpecialSpecs.ReplaceItem(obj, new_obj);
                    obj = new_obj;
                    // Index is the new last position, so with three specs already present it
                    // becomes 3.
                    new_obj.Index = objlist_SpecialSpecs.Count - 1;

                    int offset = Model.GetAlignOffset(_crrAlignPos);
                    // The ROI is stored with the alignment offset removed: with an offset of 5, a
                    // drawn ROI at Y = 100 is saved at Y = 95.
                    new_obj.ROI = new LotusAPI.Math.Rect2i(_crrROI.X, _crrROI.Y - offset, _crrROI.Width, _crrROI.Height);
                    objlist_SpecialSpecs.SelectObject<SpecialSealerSpec>(p => p == new_obj);
                }


                ResetCrrRoi();
                // Clears the pending ROI first, so the magenta outline is gone at the next render.
                UpdateSelectedSpec(obj);

                UpdateSpecialSpecs();
            }
            catch { }
        }

        /// <summary>
        /// Makes the given list item both the selected and the current spec. A null or non-special
        /// object makes the ToString call throw, which every caller catches.
        /// </summary>
        private void UpdateSelectedSpec(object obj)
        {
            _selectedSpec = obj as SpecialSealerSpec;
            _crrSpec = _selectedSpec;
            lbl_Status.Text = $"Edit: {_selectedSpec.ToString()}";
        }

        /// <summary>
        /// Pushes the list to the model, rebuilds both spec editors and renumbers the indices, then
        /// redraws the image.
        /// </summary>
        private void UpdateSpecialSpecs()
        {
            UpdateModelSpecialSpecs();
            UpdateSpecGrids();
            iv.Render();
        }

        /// <summary>
        /// Selecting a list item makes it the current spec and shows its profile, but only when the
        /// current row lies inside its ROI.
        /// </summary>
        private void objlist_SpecialSpecs_ItemSelectedEvent(ObjectListControl sender, object obj)
        {
            try
            {
                UpdateSelectedSpec(obj);

                iv.Render();

                //Check if list-view selected specs is on current location
                if (_crrSpec != Model.GeneralSpec)
                {
                    var offset = Model.GetAlignOffset(_crrAlignPos);
                    var roi = (_crrSpec as SpecialSealerSpec).ROI;

                    // Row compared in stored coordinates: with an offset of 5, row 120 and ROI Y =
                    // 100, Height = 10, idx is 115, which is past 110, so the exception skips
                    // ShowProfile.
                    var idx = _crrLineId - offset;
                    if (idx < roi.Y || idx > roi.Y + roi.Height)
                    {
                        throw new Exception($"Selected spec does not contain current line");
                    }
                }

                ShowProfile(_crrLineId, _crrSpec);
            }
            catch { }
        }

        /// <summary>
        /// Runs the action directly on the UI thread, or queues it there with BeginInvoke from
        /// another thread. A queued action runs later, and exceptions raised while queuing are
        /// discarded.
        /// </summary>
        void BInvoke(Action action)
        {
            try
            {
                if (this.InvokeRequired) this.BeginInvoke(action);
                else action();
            }
            catch { }
        }

        void Show3DPos(int line_idx)
        {
            if (_robotPath != null)
            {
                _pcv.ClearEntities();

                // Marks the robot position at the row's time: row 600 at 300 fps is looked up at
                // 2000 ms on the path.
                _pcv.AddPoint(Utils.GetRobotPathInterval(_robotPath, line_idx * 1000.0 / _fps).Pos, System.Drawing.Color.Magenta);

                _pcv.Render();
            }
        }

        /// <summary>
        /// The debounced 3D marker update, done only while the 3D view is the selected panel.
        /// </summary>
        private void _tmrDisplay_Elapsed(object sender, ElapsedEventArgs e)
        {
            BInvoke(() => { if (bt_3D.Checked) Show3DPos(_crrLineId); });
        }

        /// <summary>
        /// Maps the video seek bar to an image row, skipping the initial lines. With 100 ms skip at
        /// 300 fps, 30 lines are skipped; for 1030 rows and position 0.5 the row is 1000 * 0.5 + 30
        /// = 530.
        /// </summary>
        private void Indicator_PositionSelectedEvent(object sender, float normalized_pos)
        {
            try
            {
                int skip_lines = (int)(Model.InitialSkipTimeMs * _fps / 1000.0);
                _crrLineId = (int)((_img.Height - skip_lines) * normalized_pos + skip_lines);

                GotoLine(_crrLineId);
            }
            catch { }
        }

        /// <summary>
        /// Common path for every row change: profile, axes, row box, time label, image overlay,
        /// video position, and finally a timer restart for the 3D marker.
        /// </summary>
        void GotoLine(int line_idx)
        {
            ShowProfile(line_idx, null);
            graph.AutoScaleAxes();
            tb_LineNo.Text = line_idx.ToString();
            lbl_LIneInfo.Text = $"(Time= {(line_idx * 1000.0 / _fps).ToString("F3")}ms)";
            iv.Render();

            // If the video has at least 90% as many frames as the image has rows, the frame is
            // picked by row number; otherwise the video is seeked by row / row count.
            if (bt_Video.Checked)
            {
                if (((double)vv.FrameCount / _img.Height) > 0.9)
                {
                    vv.SetFrameId(line_idx);
                }
                else vv.SetPosition((line_idx / (double)_img.Height));
            }

            _tmrDisplay.Stop();
            _tmrDisplay.Start();
        }

        /// <summary>
        /// Up and Down move one row and Escape clears the selected spec. Events coming from the row
        /// text box are ignored here.
        /// </summary>
        private void FormModelConfigurator_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender == tb_LineNo) return;

            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        e.Handled = true;
                        // The row is changed in place before GotoLine, so it can move outside the
                        // image; the overlay and ShowProfile then skip that row.
                        GotoLine(--_crrLineId);
                        break;
                    case Keys.Down:
                        e.Handled = true;
                        GotoLine(++_crrLineId);
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        _selectedSpec = null;
                        iv.Render();
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys before the focused control does. Same
        /// actions as KeyUp, with no check for the row text box.
        /// </summary>
        private void FormModelConfigurator_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        e.Handled = true;
                        GotoLine(--_crrLineId);
                        break;
                    case Keys.Down:
                        e.Handled = true;
                        GotoLine(++_crrLineId);
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        _selectedSpec = null;
                        iv.Render();
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Clearing or removing list items drops the selected spec and rebuilds the model's spec
        /// list from the control.
        /// </summary>
        private void objlist_SpecialSpecs_ItemClearedEvent(ObjectListControl sender)
        {
            _selectedSpec = null;
            UpdateSpecialSpecs();
        }

        private void objlist_SpecialSpecs_ItemRemovedEvent(ObjectListControl sender, object obj)
        {
            _selectedSpec = null;
            UpdateSpecialSpecs();
        }
        /// <summary>
        /// Turns the OK chain into alternating OK and NG intervals on the video seek bar, in
        /// coordinates normalized over the lines after the initial skip. A value below 0.5 counts
        /// as NG.
        /// </summary>
        private void SetupVideoIntervals(InspectionResult res)
        {
            try
            {
                vv.Indicator.Intervals.Clear();

                int line_cnt = res.OKChain.Count;
                int prev_start = 0;
                int prev_cnt = 0;
                bool ok = true;
                int skipLines = (int)(Model.InitialSkipTimeMs * _fps / 1000.0);
                float frm_cnt = line_cnt - skipLines;

                // Each state change closes the previous run as an interval. With no skip, 5 lines
                // and a chain starting 1, 1, 0, the first OK interval spans 0/5 to 2/5.
                for (int i = skipLines; i < line_cnt; ++i)
                {
                    if (res.OKChain[i] < 0.5f && ok)
                    {
                        if (prev_cnt > 0)
                            vv.Indicator.Intervals.Add(new ErrorIndicator.Interval(ErrorIndicator.Interval.IntervalType.OK,
                            (prev_start - skipLines) / frm_cnt, (prev_start - skipLines + prev_cnt) / frm_cnt));
                        ok = false;
                        prev_start = i;
                        prev_cnt = 0;
                    }
                    else if (res.OKChain[i] >= 0.5f && !ok)
                    {
                        if (prev_cnt > 0)
                            vv.Indicator.Intervals.Add(new ErrorIndicator.Interval(ErrorIndicator.Interval.IntervalType.NG,
                            (prev_start - skipLines) / frm_cnt, (prev_start - skipLines + prev_cnt) / frm_cnt));
                        ok = true;
                        prev_start = i;
                        prev_cnt = 0;
                    }
                    else
                    {
                        prev_cnt++;
                    }
                }

                // Adds the run that is still open when the loop ends, if it holds any counted
                // lines.
                if (prev_cnt > 0)
                    vv.Indicator.Intervals.Add(new ErrorIndicator.Interval(ok ? ErrorIndicator.Interval.IntervalType.OK : ErrorIndicator.Interval.IntervalType.NG,
                    (prev_start - skipLines) / frm_cnt, (prev_start - skipLines + prev_cnt) / frm_cnt));

                vv.Invalidate();
            }
            catch { }
        }

        /// <summary>
        /// Plots the model's reference surface, the current surface shifted by the alignment
        /// offset, and their difference, with the allowed error band shaded when its max is above
        /// its min.
        /// </summary>
        private void SetupSurfacePosGraph(InspectionResult res)
        {
            try
            {
                if (Model.SurfaceRef != null)
                {
                    gvSurf.ClearEntities();
                    // The series are cleared first, so each count check that follows is true and
                    // all three series are added again in a fixed order.
                    gvSurf.Series.Clear();
                    if (gvSurf.Series.Count <= 0)
                        gvSurf.Series.Add(new Series("Ref", Color.Lime));
                    if (gvSurf.Series.Count <= 1)
                        gvSurf.Series.Add(new Series("Current", Color.Cyan));
                    if (gvSurf.Series.Count <= 2)
                        gvSurf.Series.Add(new Series("Error", Color.Red));

                    var serRef = gvSurf.Series[0];
                    var serCrr = gvSurf.Series[1];
                    var serErr = gvSurf.Series[2];

                    var seqRef = Model.SurfaceRef;
                    var seqCrr = res.SurfacePos;

                    var offset = Model.GetAlignOffset(_crrAlignPos);

                    if (Model.SurfaceErr_Max > Model.SurfaceErr_Min)
                    {
                        gvSurf.DrawRectangle(new RectangleF(0, Model.SurfaceErr_Min,
                seqRef.Count, Model.SurfaceErr_Max - Model.SurfaceErr_Min),
                            Color.Transparent, Color.FromArgb(50, Color.Lime));
                    }

                    for (int i = 0; i < seqRef.Count; ++i)
                    {
                        serRef.Add(i, seqRef[i]);

                        // Current samples are read at i + offset: with offset 3, reference index 0
                        // is compared with current index 3. Indices outside the current sequence
                        // add reference points only.
                        int crr_idx = i + offset;
                        if (crr_idx >= 0 && crr_idx < seqCrr.Count)
                        {
                            serCrr.Add(i, seqCrr[crr_idx]);
                            var err = seqCrr[crr_idx] - seqRef[i];
                            serErr.Add(i, err);
                        }
                    }

                    gvSurf.Text = $"OK = {res.SurfaceOKPercent.ToString("F2")}%";
                    gvSurf.AutoScaleAxes();
                }
            }
            catch { }
        }
        /// <summary>
        /// Plots the OK chain after smoothing by the model's chain radius, and adds a red point
        /// wherever the smoothed value is below 0.5.
        /// </summary>
        private void SetupOKGraph(InspectionResult res)
        {
            try
            {
                gvOK.Series.Clear();
                if (gvOK.Series.Count <= 0)
                    gvOK.Series.Add(new Series("OK", Color.Lime));
                if (gvOK.Series.Count <= 1)
                    gvOK.Series.Add(new Series("NG", Color.Red, 0, 1, Symbol.X));

                var serOK = gvOK.Series[0];
                var serNG = gvOK.Series[1];

                var arry = res.OKChain;
                var smooth_arry = arry.ToArray().Smooth(Model.ChainSmoothRadius);

                for (int i = 0; i < smooth_arry.Length; ++i)
                {
                    serOK.Add(i, smooth_arry[i]);
                    if (smooth_arry[i] < 0.5f)
                        serNG.Add(i, smooth_arry[i]);
                }

                gvOK.AutoScaleAxes();
            }
            catch { }
        }

        /// <summary>
        /// Index 1 of the mode box is Inspection: it runs a full inspection and fills the video
        /// intervals, the OK and surface graphs and the result text. Any other index only finds the
        /// alignment and computes the height map for the color display.
        /// </summary>
        private void Inspect()
        {
            var use_ok = cbb_Mode.SelectedIndex == 1;

            try
            {
                if (use_ok)
                {
                    // Model.Inspect receives the end position from result.json, or -1 when there
                    // was none.
                    var res = Model.Inspect(_fps, _pc, _end_pos);

                    _crrAlignPos = res.AlignPos;
                    _crrRes = res;
                    BInvoke(() =>
                    {
                        SetupVideoIntervals(res);
                        SetupOKGraph(res);
                        SetupSurfacePosGraph(res);

                        int cng = res.MaxContinuousNG;
                        int cng_critical = res.MaxContinuousNG_Critical;

                        lblResult.Text =
                    (Model.EnableAlignment
                    ? $"Model.AlignPos={Model.AlignPos}, AlignPos={_crrAlignPos}, "
                    : "") +
                    $"MaxContNG=({cng}, {cng_critical}), " +
                    $"EndPos={_end_pos}, " +
                    $"OKPercent={res.OKPercent}";
                    });
                }
                else
                {
                    _crrAlignPos = Model.FindAlignPos(_fps, _pc);
                    Model.CalcHeightMap(_fps, _pc, _height_range);

                    BInvoke(() =>
                    {
                        lblResult.Text = Model.EnableAlignment ? $"Model.AlignPos={Model.AlignPos}, AlignPos={_crrAlignPos}" : "";
                    });
                }

                // Sets the image again after inspection, then moves the view to the alignment row,
                // clamped into the image, through GotoLine.
                iv.SetImage(_img, fitToPB: false);

                // With 500 rows and an alignment position of 620, the view opens on row 499.
                _crrLineId = _crrAlignPos.Clamp(0, _img.Height - 1);

                GotoLine(_crrLineId);
            }
            catch { }
        }

        /// <summary>
        /// Loads profiles.asd and the video from a folder picked in the result browser. The end
        /// position is kept from the previous load, not reread.
        /// </summary>
        private void Dirview_DirSelectedEvent(object sender, string dir)
        {
            try
            {
                LoadResult(dir + "/profiles.asd");
                LoadVideo(dir);
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErr(ex, true);
            }
        }

        /// <summary>
        /// Replaces the current point cloud and image with those in the given ASD file, shows the
        /// path in the title, and re-inspects. Errors are shown to the user.
        /// </summary>
        private void LoadResult(string asd_file)
        {
            try
            {
                this.Text = $"FormModelConfigurator [{asd_file}]";


                _pc = new Pointcloud(GObject.ReadASD(asd_file));
                _img = _pc.ColorMat;

                Inspect();
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErr(ex, true);
            }
        }
        /// <summary>
        /// Alt+click opens the folder browser for result folders; a plain click loads a single ASD
        /// file together with the end position from result.json and the video in the same folder.
        /// </summary>
        private void bt_Load_LZ_Click(object sender, EventArgs e)
        {
            if (ModifierKeys == Keys.Alt)
            {
                var path = DialogUtils.ShowFolderBrowserDialog("Open Results");

                if (path == "")
                {
                    return;
                }
                dirview.OpenPath(path);

                dirview.Visible = true;
                panel_Side.Width = 650;
            }
            else
            {
                var asd_file = DialogUtils.ShowOpenAsdFileDialog("Open ASD file");

                if (asd_file == "")
                {
                    Logger.Warn("No ASD file selected!");
                    return;
                }

                // Reset before reading result.json, so a folder without an EndPos entry inspects
                // with -1.
                _end_pos = -1;
                try
                {
                    var json = Json.ReadFromFile(System.IO.Path.GetDirectoryName(asd_file) + "/result.json");

                    if (json.Contains("EndPos"))
                        _end_pos = json["EndPos"].GetInt(-1);
                }
                catch (Exception ex) { DialogUtils.ShowErr(ex, true); }

                LoadResult(asd_file);
                LoadVideo(System.IO.Path.GetDirectoryName(asd_file));

                dirview.Visible = false;
                panel_Side.Width = 400;
                Update3DView();
            }
        }

        /// <summary>
        /// Reloads the model's own profile and video and re-inspects, restoring the default title.
        /// The 3D path is not rebuilt here.
        /// </summary>
        private void bt_Load_Model_Click(object sender, EventArgs e)
        {
            this.Text = $"FormModelConfigurator";


            _pc = new Pointcloud(GObject.ReadASD(Model.ProfileFile));
            _img = _pc.ColorMat;
            LoadVideo(Model.ModelDir);

            Inspect();
        }

        /// <summary>
        /// Jumps to the row typed in the box. Values past the last row are clamped to it;
        /// non-numbers are ignored.
        /// </summary>
        private void bt_GotoLine_Click(object sender, EventArgs e)
        {
            if (!int.TryParse(tb_LineNo.Text, out int line_no)) return;
            _crrLineId = line_no;

            if (_img != null && _crrLineId >= _img.Height)
                _crrLineId = _img.Height - 1;

            GotoLine(_crrLineId);
        }

        /// <summary>
        /// Saves the 3D path cloud from the last Update3DView as a PLY file, if one exists.
        /// </summary>
        private void flatButton1_Click(object sender, EventArgs e)
        {
            try
            {
                if (_pcPath != null)
                    DialogUtils.SavePlyFile(_pcPath, "Save PLY file");
            }
            catch { }
        }

        /// <summary>
        /// Plain click writes one line per row with the time and the width, height and area from
        /// InspectProfile. Alt+click writes the raw X, Y of each valid point for every row.
        /// </summary>
        unsafe private void flatButton2_Click(object sender, EventArgs e)
        {
            try
            {
                // The modifier state is read before the save dialog opens, so it reflects the keys
                // held at the click.
                bool allData = ModifierKeys == Keys.Alt;


                if (_pc == null) return;

                var save_file = DialogUtils.ShowSaveFileDialog("Save inspection data", "CSV file|*.csv");
                if (save_file == "") return;

                var p3f = _pc.VertexMat.GetPoint3fPixelAccessor();
                var p8u = _pc.StateMat.GetBytePixelAccessor();

                if (allData)
                {
                    FormWorkingProgress.DoWork("Saving profile data...", () =>
                    {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();

                        sb.AppendLine("Model," + Model.Name);
                        sb.AppendLine($"Rows,{p3f.Height}");
                        sb.AppendLine($"Cols,{p3f.Width}");
                        sb.AppendLine();

                        sb.Append($"Row,Time,");
                        for (int x = 0; x < p3f.Width; x++)
                        {
                            sb.Append($"X{x},Y{x},");
                        }
                        sb.AppendLine();

                        for (int i = 0; i < p3f.Height; i++)
                        {
                            sb.Append($"{i},{i * 1000.0 / _fps},");

                            try
                            {
                                int cols = p3f.Width;

                                byte* st = p8u.Ptr(i);
                                float* pf = p3f.Ptr(i);

                                for (int col = 0; col < cols; col++)
                                {
                                    if (st[col] == 0)
                                    {
                                        // Only points whose state is 0 are written, so rows can
                                        // have fewer value pairs than the header's X/Y columns.
                                        sb.Append($"{pf[3 * col]},{pf[3 * col + 1]},");
                                    }
                                }
                            }
                            catch { }

                            sb.AppendLine();
                        }


                        System.IO.File.WriteAllText(save_file, sb.ToString());
                    });



                }
                else
                {
                    FormWorkingProgress.DoWork("Saving data...", () =>
                    {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();

                        sb.AppendLine("Model," + Model.Name);
                        sb.AppendLine("LineIndex,Time,Width,Height,Area");

                        for (int i = 0; i < p3f.Height; i++)
                        {
                            try
                            {
                                var line = new List<Point2f>();
                                int cols = p3f.Width;

                                byte* st = p8u.Ptr(i);
                                float* pf = p3f.Ptr(i);

                                for (int col = 0; col < cols; col++)
                                {
                                    if (st[col] == 0)
                                    {
                                        line.Add(new Point2f(pf[3 * col], pf[3 * col + 1]));
                                    }
                                }

                                // Each row is inspected against the specs found for it at the
                                // current alignment position.
                                var specs = Model.FindSpecs(i, _crrAlignPos);

                                var res = Utils.InspectProfile(line.ToArray(), specs, Model);

                                sb.AppendLine($"{i},{(i * 1000.0 / _fps).ToString("F3")},{res.Width.ToString("F3")},{res.Height.ToString("F3")},{res.Area.ToString("F3")}");
                            }
                            catch
                            {
                                // A row whose inspection throws still gets its index and time,
                                // with empty measurement cells.
                                sb.AppendLine($"{i},{(i * 1000.0 / _fps).ToString("F3")},,,");

                            }
                        }

                        System.IO.File.WriteAllText(save_file, sb.ToString());
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        bool IsHeightColor { get => cbb_Mode.SelectedIndex == 0; }
        bool IsInspectColor { get => cbb_Mode.SelectedIndex == 1; }

        /// <summary>
        /// Switching mode shows the re-inspect button only in Inspection mode, drops the previous
        /// result, and re-inspects and rebuilds the 3D view.
        /// </summary>
        private void cbb_ColorMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            bt_Reinspect.Visible = IsInspectColor;
            _crrRes = null;
            bt_Reinspect_Click(null, null);
            Invalidate();
        }

        private void bt_Reinspect_Click(object sender, EventArgs e)
        {
            Inspect();
            Update3DView();
        }

        /// <summary>
        /// Rebinds the general spec grid and the special spec list to the model, creating an empty
        /// list when it is null, and renumbers each spec's Index by its list position.
        /// </summary>
        private void UpdateSpecGrids()
        {
            pgrid.SelectedObject = Model.GeneralSpec;

            if (Model.SpecialSpecs == null)
            {
                Model.SpecialSpecs = new List<SpecialSealerSpec>();
            }

            objlist_SpecialSpecs.SetObjectList(Model.SpecialSpecs);
            Model.SpecialSpecs?.ForEach(x => x.Index = Model.SpecialSpecs.IndexOf(x));
        }

        /// <summary>
        /// Pushes the spec list to the model and, in Inspection mode, re-inspects behind a busy
        /// form.
        /// </summary>
        private void cbb_SpecType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSpecialSpecs();

            if (IsInspectColor)
            {
                Abeo.Controls.Utils.ShowBusyForm("Updating color...", () => { bt_Reinspect_Click(null, null); });
            }
        }

        /// <summary>
        /// Any property edit, in the list's property panel or in the general grid, redraws the
        /// current row's profile with the current spec.
        /// </summary>
        private void objlist_SpecialSpecs_ObjectPropertyValueChangedEvent(object obj, PropertyValueChangedEventArgs e)
        {
            ShowProfile(_crrLineId, _crrSpec);
        }

        private void pgrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            ShowProfile(_crrLineId, _crrSpec);
        }

        private void graph_ROISelectedEvent(RectangleF rect)
        {
            _crrGraphROI = rect;
        }

        /// <summary>
        /// Requires a current spec; the graph rectangle itself is not checked.
        /// </summary>
        private void AssertSpecAndRect()
        {
            if (_crrSpec == null) throw new Exception("Please select a spec");
        }
        /// <summary>
        /// After confirmation, copies the graph selection into the current spec's LeftROI, clears
        /// the selection on the graph, and redraws the profile with that spec.
        /// </summary>
        private void bt_SetLeftROI_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DialogUtils.AskForConfirmation($"Do you want to set Left ROI? {_crrGraphROI}")) return;

                AssertSpecAndRect();

                // The Right and Sealer buttons below follow the same steps, each writing its own
                // ROI property of the current spec.
                _crrSpec.LeftROI = _crrGraphROI;

                _crrGraphROI = graph.CurrentROI = new RectangleF(0, 0, 0, 0);
                ShowProfile(_crrLineId, _crrSpec);
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErr(ex, true);
            }
        }

        private void bt_SetRightROI_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DialogUtils.AskForConfirmation($"Do you want to set Right ROI? {_crrGraphROI}")) return;

                AssertSpecAndRect();

                _crrSpec.RightROI = _crrGraphROI;

                _crrGraphROI = graph.CurrentROI = new RectangleF(0, 0, 0, 0);
                ShowProfile(_crrLineId, _crrSpec);
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErr(ex, true);
            }
        }

        private void bt_SetSealerROI_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DialogUtils.AskForConfirmation($"Do you want to set Sealer ROI? {_crrGraphROI}")) return;

                AssertSpecAndRect();

                _crrSpec.SealerROI = _crrGraphROI;

                _crrGraphROI = graph.CurrentROI = new RectangleF(0, 0, 0, 0);
                ShowProfile(_crrLineId, _crrSpec);
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErr(ex, true);
            }
        }



        /// <summary>
        /// Stores the graph selection as the model's align ROI, and the base line of the last shown
        /// profile as its reference align line.
        /// </summary>
        private void bt_AlignROI_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DialogUtils.AskForConfirmation($"Do you want to set Align ROI? {_crrGraphROI}")) return;

                Model.AlignROI = _crrGraphROI;
                Model.RefAlignLine = _crrBaseLine;
            }
            catch (Exception ex)
            {
                DialogUtils.ShowErr(ex, true);
            }
        }

        /// <summary>
        /// Recomputes the alignment position from the loaded cloud and stores it as the model's
        /// reference, then reports the value.
        /// </summary>
        private void bt_SetAlignPos_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DialogUtils.AskForConfirmation($"Do you want to set Align Position?")) return;

                _crrAlignPos = Utils.FindAlignPos(_fps, _pc, Model, false);
                Model.AlignPos = _crrAlignPos;

                DialogUtils.ShowInfoMsg($"Align position = {_crrAlignPos}");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the base line of the last shown profile as the model's reference base line; it may
        /// be null if no profile result was found.
        /// </summary>
        private void bt_SetRefBaseLine_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DialogUtils.AskForConfirmation($"Do you want to set Reference Baseline? (BaseLine={_crrBaseLine})")) return;

                Model.RefBaseLine = _crrBaseLine;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Choosing the special spec panel clears the current spec until one is picked from the
        /// list or the image.
        /// </summary>
        private void bt_SpecialSpecs_CheckedChanged(object sender, EventArgs e)
        {
            if (bt_SpecialSpecs.Checked)
                _crrSpec = null;
        }

        /// <summary>
        /// Makes the general spec the current one and redraws the current row with it.
        /// </summary>
        private void bt_GeneralSpecs_Click(object sender, EventArgs e)
        {
            _crrSpec = Model.GeneralSpec;
            ShowProfile(_crrLineId, _crrSpec);
            lbl_Status.Text = $"Edit: GENERAL";
        }

        private void ckb_EditMode_CheckedChangedEvent(FlatCheckBox sender, bool isChecked)
        {
            UpdateViewMode();
        }

        /// <summary>
        /// Rescales the video view each time it is chosen as the visible panel.
        /// </summary>
        private void bt_Video_CheckedChanged(object sender, EventArgs e)
        {
            if (bt_Video.Checked) vv.AutoScale();
        }
    } // class
}
