/*
 * Shows a borderless, topmost 200x32 window with two buttons that send "L1" or "L0" through
 * Global.ControllerServer. Send failures are logged, not thrown. The window can only be closed
 * through CloseMe.
 */
using Abeo.Controls.Roundable;
using System;
using System.Windows.Forms;

namespace WELDEFEN.App.SealerInspection.UI
{
    public partial class FormLightControl : Form
    {
        public bool _canClose = false;

        public FormLightControl()
        {
            this.InitializeComponent();

            this.FormClosing += FormLightControl_FormClosing;
            this.TopMost = true;
        }

        private void FormLightControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close not made through CloseMe is cancelled, so the window stays open.
            if (this._canClose == false)
            {
                e.Cancel = true;
            }
        }

        public void CloseMe()
        {
            // This must be set before Close; otherwise the FormClosing handler would cancel this
            // close too.
            this._canClose = true;
            this.Close();
        }

        private void roundButton2_Click(object sender, EventArgs e)
        {
            try
            {
                Global.ControllerServer.Send("L0");
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, so the user gets no feedback when a send
                // fails.
                LotusAPI.Logger.Error(ex.Message);
            }
        }

        private void roundButton1_Click(object sender, EventArgs e)
        {
            try
            {
                Global.ControllerServer.Send("L1");
            }
            catch (Exception ex)
            {
                LotusAPI.Logger.Error(ex.Message);
            }
        }
    }
}
