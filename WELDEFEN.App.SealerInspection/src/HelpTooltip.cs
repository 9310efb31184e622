using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.App.SealerInspection
{
    /// <summary>
    /// Tooltip with fixed dark colors and short delays used for help text.
    /// </summary>
    public class HelpTooltip : ToolTip
    {
        private System.ComponentModel.IContainer components;

        public HelpTooltip()
            : base()
        {
            this.InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoPopDelay = 500;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(54)))), ((int)(((byte)(66)))));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(231)))), ((int)(((byte)(212)))));
            this.InitialDelay = 500;
            this.ReshowDelay = 100;
            this.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
        }
        #endregion
    }
}
