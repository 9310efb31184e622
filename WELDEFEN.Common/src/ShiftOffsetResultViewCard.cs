/*
 * A card control that shows a title, a shift/offset view and a large OK/NG result label. It passes
 * its setter calls through to the embedded ShiftOffsetView, and it raises the view's button clicks
 * and the title double-click again as its own events, with the card as sender.
 */
using Abeo.Controls;
using LotusAPI.Misc;
using LotusAPI.Robotics;
using LotusAPI.Settings;
using System;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public partial class ShiftOffsetResultViewCard : UserControl
    {
        #region CONSTRUCTORS
        public ShiftOffsetResultViewCard()
        {
            InitializeComponent();
        }

        #endregion

        #region APIs
        /// <summary>
        /// Returns the card to its waiting state: it clears the view and shows "--" in the reset
        /// color.
        /// </summary>
        public void Reset()
        {
            shiftOffset.Reset();
            lblResult.BackColor = ColorRESET;
            lblResult.Text = "--";
        }

        public void SetResult(bool ok)
        {
            lblResult.Text = ok ? "OK" : "NG";
            lblResult.BackColor = ok ? ColorOK : ColorNG;
        }

        /// <summary>
        /// The 4x4 matrix is wrapped in a RobotPose and shown against the given shift limit.
        /// </summary>
        public void SetShift(LotusAPI.Math.Matrix44d H,ShiftLimit shift_limit) => shiftOffset.SetShiftPose(new RobotPose(H), shift_limit);
        public void SetFitness(double fitness,bool fitness_ok) => shiftOffset.SetFitness(fitness, fitness_ok);
        public void SetOverlap(double overlap, bool overlap_ok) => shiftOffset.SetOverlap(overlap, overlap_ok);

        public void SetOffset(ShiftOffset offset) => shiftOffset.SetOffset(offset);
        #endregion

        #region METHODS

        private void label_DoubleClick(object sender, EventArgs e) => TitleDoubleClickEvent?.Invoke(this, null);

        private void shiftOffset_OffsetButtonClickEvent(object sender, EventArgs e) => OffsetButtonClickEvent?.Invoke(this, null);

        private void shiftOffset_ShiftButtonClickEvent(object sender, EventArgs e) => ShiftButtonClickEvent?.Invoke(this, null);

        /// <summary>
        /// Runs from the ShiftOffsetHeight setter and resizes the second layout row, which holds
        /// the view and starts at 216.
        /// </summary>
        private void DoLayout()
        {
            SuspendLayout();

            layout.RowStyles[1].Height = _shiftOffsetHeight;

            ResumeLayout();
        }

        #endregion
    }
}
