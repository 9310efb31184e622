using Abeo.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContentResultView
    {
        Canvas canvas;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.canvas = new Abeo.Controls.Canvas();
            this.SuspendLayout();
            // 
            // canvas
            // 
            this.canvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.canvas.Location = new System.Drawing.Point(0, 0);
            this.canvas.Name = "canvas";
            this.canvas.ScrollbarThumbColor = System.Drawing.Color.Gray;
            this.canvas.ScrollbarTrackColor = System.Drawing.Color.LightGray;
            this.canvas.Size = new System.Drawing.Size(550, 427);
            this.canvas.TabIndex = 0;
            // 
            // DockContentResultView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 427);
            this.Controls.Add(this.canvas);
            this.Name = "DockContentResultView";
            this.Text = "DockContentResultView";
            this.ResumeLayout(false);
        }
    }
}
