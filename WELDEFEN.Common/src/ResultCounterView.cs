/*
 * Shows OK, NG and total counts in a three-column grid, and puts each result's share of the total
 * as a percentage in the OK and NG headers. Counts come either straight through
 * UpdateCounters(int, int) or from two database counts since a reset time. Both paths end in the
 * same label update, which runs on the UI thread. The designer properties apply one color or font
 * to matching groups of labels.
 */
using Abeo.Controls;
using LotusAPI;
using LotusAPI.Data;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public partial class ResultCounterView : UserControl
    {
        #region .: Designer Properties :.
        /// <summary>
        /// Setting this recolors the control, the grid and the three header labels, but not the
        /// counter labels, which have their own BackColorOK/NG/TOTAL properties.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override Color BackColor { get => base.BackColor; set => lbl_OK.BackColor = lbl_NG.BackColor = lbl_TOTAL.BackColor = tableLayoutPanel1.BackColor = base.BackColor = value; }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color BackColorOK { get => lbl_OKCnt.BackColor; set => lbl_OKCnt.BackColor = value; }
        /// <summary>
        /// The getter reads only the header label, while the setter colors both the header and its
        /// counter label.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ForeColorOK { get => lbl_OK.ForeColor; set => lbl_OK.ForeColor = lbl_OKCnt.ForeColor = value; }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color BackColorNG { get => lbl_NGCnt.BackColor; set => lbl_NGCnt.BackColor = value; }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ForeColorNG { get => lbl_NG.ForeColor; set => lbl_NG.ForeColor = lbl_NGCnt.ForeColor = value; }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color BackColorTOTAL { get => lbl_TotalCnt.BackColor; set => lbl_TotalCnt.BackColor = value; }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ForeColorTOTAL { get => lbl_TOTAL.ForeColor; set => lbl_TOTAL.ForeColor = lbl_TotalCnt.ForeColor = value; }
        [Category("WELDEFEN")]
        public Font LabelFont { get => lbl_OK.Font; set => lbl_OK.Font = lbl_NG.Font = lbl_TOTAL.Font = value; }
        [Category("WELDEFEN")]
        public Font CounterFont { get => lbl_OKCnt.Font; set => lbl_OKCnt.Font = lbl_NGCnt.Font = lbl_TotalCnt.Font = value; }
        /// <summary>
        /// This is a .NET numeric format string passed to double.ToString, so "F3" shows three
        /// decimals.
        /// </summary>
        [Category("WELDEFEN")]
        public string PercentNumberFormat { get; set; } = "F3";
        #endregion

        #region .:  Public Methods :.
        public ResultCounterView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Calls from other threads are queued with BeginInvoke and return without waiting, while
        /// UI-thread calls run inline. Any exception here is discarded without a log entry.
        /// </summary>
        private void BInvoke(Action a)
        {
            try
            {
                if (this.InvokeRequired) this.BeginInvoke(a);
                else a();
            }
            catch
            {
            }
        }

        public void UpdateCounters(int ok_cnt, int ng_cnt)
        {
            BInvoke(() =>
            {
                int total_cnt = ok_cnt + ng_cnt;

                this.lbl_OKCnt.Text = ok_cnt.ToString();
                this.lbl_NGCnt.Text = ng_cnt.ToString();
                this.lbl_TotalCnt.Text = total_cnt.ToString();

                // A total of zero or less skips the division and shows the fixed 100% / 0%
                // headers.
                if (total_cnt <= 0)
                {
                    lbl_OK.Text = "OK [100%]";
                    lbl_NG.Text = "NG [0%]";
                }
                else
                {
                    // The count is cast to double before the multiply so fractions survive, e.g.
                    // ok 2, ng 1 gives 200/3 = 66.666…, shown as "OK [66.667%]" with "F3".
                    lbl_OK.Text = "OK [" + ((double)ok_cnt * 100 / total_cnt).ToString(PercentNumberFormat) + "%]";
                    lbl_NG.Text = "NG [" + ((double)ng_cnt * 100 / total_cnt).ToString(PercentNumberFormat) + "%]";
                }
            });
        }
        /// <summary>
        /// This runs two separate queries, one for "OK" and one for "NG", each counted since
        /// reset_time, which defaults to "00:00".
        /// </summary>
        public void UpdateCounters(CommonQuery db_query, string reset_time = "00:00")
        {
            try
            {
                Logger.Debug(Resource.Txt.Msg_UpdatingCounter);
                int ok_cnt = db_query.CountResultSinceReset("OK", reset_time);
                int ng_cnt = db_query.CountResultSinceReset("NG", reset_time);
                UpdateCounters(ok_cnt, ng_cnt);
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the labels keep their previous values.
                Logger.Error(ex.Message);
            }
        }
        #endregion
    }
}
