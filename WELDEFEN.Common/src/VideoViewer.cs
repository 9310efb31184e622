/*
 * A user control that opens a video file through VideoCapture and shows its frames in an image
 * view, with a title label, a detail label, a time and frame counter, and a position bar
 * (errIndicator) that doubles as a seek control. Playback runs on a timer: Play sets the interval
 * from the video's frame rate, and each tick reads one frame through NextFrame. Every seek path
 * (the skip buttons, SetPosition, SetFrameId, clicks on the bar and opening a file) goes through
 * GotoFrame, which clamps the index, moves the read position and shows one frame. The open capture
 * is kept in _vc, and GetVideoCapture stops the timer whenever there is none.
 */
using System;
using System.Windows.Forms;
using LotusAPI;
using LotusAPI.UI;
using LotusAPI.IO;
using LotusAPI.Controls;
using LotusAPI.HW;
using LotusAPI.MV;
using LotusAPI.Math;

namespace WELDEFEN.Common
{
    public partial class VideoViewer : UserControl
    {

        #region Class Members : User Attribute
        /// <summary>
        /// These designer properties pass straight through to the title label lbl or the detail
        /// label, so setting them restyles those child controls.
        /// </summary>
        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color LabelForeColor
        {
            get { return lbl.ForeColor; }
            set { lbl.ForeColor = value; }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color DetailForeColor
        {
            get { return detail.ForeColor; }
            set { detail.ForeColor = value; }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
            }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        public string Label
        {
            get { return lbl.Text; }
            set { lbl.Text = value; }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        public bool LabelVisible
        {
            get { return lbl.Visible; }
            set { lbl.Visible = value; }
        }


        /// <summary>
        /// Text reads and writes the detail label, not the control's own text, so it and Detail are
        /// two names for the same value.
        /// </summary>
        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.Browsable(true)]
        public string Text
        {
            get { return detail.Text; }
            set { detail.Text = value; }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        public string Detail
        {
            get { return detail.Text; }
            set { detail.Text = value; }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        public bool DetailVisible
        {
            get { return detail.Visible; }
            set { detail.Visible = value; }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        public System.Drawing.Font LabelFont
        {
            get { return lbl.Font; }
            set 
            {
                lbl.Font = value;
                // The top-docked label is resized to the new font's line height so it fits the
                // text, and Invalidate then repaints the control.
                lbl.Height = lbl.Font.Height;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("WELDEFEN")]
        public System.Drawing.Font DetailFont
        {
            get { return detail.Font; }
            set
            {
                detail.Font = value;
                detail.Height = detail.Font.Height;
                Invalidate();
            }
        }

        #endregion

        #region Behavior
        public ErrorIndicator Indicator { get { return errIndicator; } }
        #endregion

        #region Public property

        /// <summary>
        /// Held as object and cast back to VideoCapture wherever it is used; it stays null until
        /// OpenVideo builds a capture.
        /// </summary>
        object _vc = null;        
        /// <summary>
        /// FrameCount, TotalTimeMs and FPS are copied from the capture in OpenVideo and stay zero
        /// until a video opens.
        /// </summary>
        public int FrameCount { get; protected set; } = 0;
        public double TotalTimeMs { get; protected set; } = 0;
        public double FPS { get; protected set; } = 0;
        #endregion

        public VideoViewer()
        {
            InitializeComponent();
            // This subscription lets a click on the position bar seek the video.
            errIndicator.PositionSelectedEvent += ErrIndicator_PositionSelectedEvent;
        }

        internal VideoCapture GetVideoCapture()
        {
            if (_vc == null)
            {
                // Stopping the timer here means that any tick or seek that finds no video also
                // ends playback.
                tmr.Stop();
                return null;
            }
            return _vc as VideoCapture;
        }

        private void ErrIndicator_PositionSelectedEvent(object sender, float normalized_pos)
        {
            try
            {
                var vc = GetVideoCapture();
                if (vc == null) return;

                tmr.Stop();
                // Maps the clicked fraction onto indices 0..FrameCount-1; for example, 0.5 with
                // 101 frames gives frame 50.
                GotoFrame((int)(normalized_pos * (vc.FrameCount - 1)));
            }
            catch { }
        }

        /// <summary>
        /// Shows the next frame; false when there is no video or the frame could not be shown.
        /// </summary>
        private bool NextFrame()
        {
            try
            {
                var vc = GetVideoCapture();
                if (vc == null) return false;

                var cap = vc.Capture();
                // Elapsed time comes from the capture's FrameIndex as read after Capture; for
                // example, index 90 at 30 fps gives 3000 ms, shown as "00:00:03.000".
                double time_ms = 1000.0 * vc.FrameIndex / vc.FPS;
                var ts = TimeSpan.FromMilliseconds(time_ms);

                // The division by FrameCount-1 puts the last frame at position 1.0 on the bar,
                // matching the mapping used for clicks.
                errIndicator.Position = (float)vc.FrameIndex / (float)(vc.FrameCount - 1);
                lbl_Time.Text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" +
                    ts.Seconds.ToString("00") + "." + ts.Milliseconds.ToString("000");
                lbl_FramePos.Text = string.Format("{0}/{1}", vc.FrameIndex, vc.FrameCount); 
                iv.SetImage(cap, false);                
                return true;
            }
            catch (Exception exp)
            {
                tmr.Stop();
                Logger.Error(exp.Message);
                DialogUtils.ShowErrMsg(exp.Message + "\n" + exp.StackTrace);
                return false;
            }
        }

        private void GotoFrame(int frame_id)
        {
            try
            {
                var vc = GetVideoCapture();
                if (vc == null) return;

                // Out-of-range requests land on the first or last frame; with 101 frames, -5
                // becomes 0 and 500 becomes 100.
                frame_id = frame_id.Clamp(0, vc.FrameCount - 1);
                vc.SetFramePos(frame_id);
                // NextFrame reads from the new position and refreshes the image, bar and labels;
                // its false result is ignored here.
                NextFrame();
            }
            catch (Exception exp)
            {
                tmr.Stop();
                Logger.Error(exp.Message);
                DialogUtils.ShowErrMsg(exp.Message);
            }
        }

        public void SetPosition(double pos)
        {
            try
            {
                var vc = GetVideoCapture();
                if (vc == null) return;
                
                // The fraction is scaled by FrameCount, so pos 1.0 gives FrameCount, which
                // GotoFrame clamps to the last frame; 0.5 with 101 frames truncates 50.5 to 50.
                GotoFrame((int)(vc.FrameCount * pos.Clamp(0.0, 1.0)));
            }
            catch { }       // ignore all exceptions
        }

        public void SetFrameId(int frame_id)
        {
            try
            {
                var vc = GetVideoCapture();
                if (vc == null) return;

                GotoFrame(frame_id);
            }
            catch { }
        }

        public void OpenVideo(string file)
        {
            try
            {
                // If the constructor throws, _vc keeps the capture it held before, and the catch
                // below only reports the error.
                _vc = new VideoCapture(file);
                detail.Text = file;

                var vc = GetVideoCapture();
                if (vc != null)
                {
                    FPS = vc.FPS;
                    // Total duration is frames times milliseconds per frame; for example, 300
                    // frames at 30 fps gives 10000 ms.
                    TotalTimeMs = vc.FrameCount * (1000.0 / FPS);
                    FrameCount = vc.FrameCount;
                }                

                // Shows the first frame right away without starting playback.
                GotoFrame(0);
            }
            catch (Exception exp)
            {
                Logger.Error(exp.Message);
                Logger.Trace(exp.StackTrace);
                DialogUtils.ShowErr(exp, true);
            }
        }

        public void AutoScale()
        {
            iv.AutoScale();
        }

        private void lbl_FramePos_Click(object sender, EventArgs e)
        {

        }

        private void bt_SkipToStart_Click(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped before the null check, so a skip always halts playback,
                // even with no video open.
                tmr.Stop();
                if (_vc == null) return;

                GotoFrame(0);
            }
            catch { }
        }

        private void bt_SkipToEnd_Click(object sender, EventArgs e)
        {
            try
            {
                tmr.Stop();
                if (_vc == null) return;

                GotoFrame((_vc as VideoCapture).FrameCount - 1);
            }
            catch { }
        }

        private void bt_Stop_Click(object sender, EventArgs e)
        {
            // Pausing leaves the read position in place, so Play continues from the frame after
            // the one shown.
            tmr.Stop();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Ticks are switched off while the frame is read and shown, so the interval
                // restarts only after a slow decode or render finishes, and not after a failed one.
                tmr.Enabled = false;
                tmr.Enabled = NextFrame();
            }
            catch { }
        }

        private void bt_Play_Click(object sender, EventArgs e)
        {
            try
            {
                if (_vc == null) return;
                var vc = _vc as VideoCapture;

                // One tick per frame; 25 fps gives 40 ms, and 30 fps truncates 33.3 to 33 ms.
                tmr.Interval = (int)(1000.0 / vc.FPS);
                tmr.Start();
            }
            catch { }
        }

        private void errIndicator_PositionSelectedEvent_1(object sender, float normalized_pos)
        {

        }
    }
}
