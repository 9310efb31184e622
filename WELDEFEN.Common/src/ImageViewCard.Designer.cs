namespace WELDEFEN.Common
{
    partial class ImageViewCard
    {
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
            this.components = new System.ComponentModel.Container();
            this.iv = new LotusAPI.Controls.FastImageView();
            this.detail = new Abeo.Controls.FlatLabel();
            this.lbl = new Abeo.Controls.FlatLabel();
            ((System.ComponentModel.ISupportInitialize)(this.iv)).BeginInit();
            this.SuspendLayout();
            // 
            // iv
            // 
            this.iv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iv.DrawFPS = false;
            this.iv.EnablePanZoom = true;
            this.iv.FrameRate = 60;
            this.iv.Location = new System.Drawing.Point(5, 56);
            this.iv.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.iv.Name = "iv";
            this.iv.OpenGLVersion = SharpGL.Version.OpenGLVersion.OpenGL2_1;
            this.iv.RenderContextType = SharpGL.RenderContextType.FBO;
            this.iv.RenderTrigger = SharpGL.RenderTrigger.Manual;
            this.iv.SelectionType = LotusAPI.Controls.FastImageView.SelectionMode.Rectangle;
            this.iv.ShowCrossHair = false;
            this.iv.ShowDebugInfo = false;
            this.iv.ShowImageBorder = true;
            this.iv.ShowPixelInfo = false;
            this.iv.Size = new System.Drawing.Size(271, 187);
            this.iv.TabIndex = 0;
            this.iv.UseCustomMouseEvent = false;
            this.iv.ZoomPanModifierKey = System.Windows.Forms.Keys.None;
            // 
            // detail
            // 
            this.detail.BackColor = System.Drawing.Color.Transparent;
            this.detail.Dock = System.Windows.Forms.DockStyle.Top;
            this.detail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.detail.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.detail.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.detail.Location = new System.Drawing.Point(5, 32);
            this.detail.Name = "detail";
            this.detail.Size = new System.Drawing.Size(271, 24);
            this.detail.TabIndex = 1;
            this.detail.Text = "Detail";
            this.detail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl
            // 
            this.lbl.BackColor = System.Drawing.Color.Transparent;
            this.lbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.lbl.Location = new System.Drawing.Point(5, 0);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(271, 32);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "LABEL";
            this.lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // ImageViewCard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.Controls.Add(this.iv);
            this.Controls.Add(this.detail);
            this.Controls.Add(this.lbl);
            this.MinimumSize = new System.Drawing.Size(128, 128);
            this.Name = "ImageViewCard";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.Size = new System.Drawing.Size(281, 248);
            ((System.ComponentModel.ISupportInitialize)(this.iv)).EndInit();
            this.ResumeLayout(false);
        }

        private LotusAPI.Controls.FastImageView iv;
        private Abeo.Controls.FlatLabel lbl;
        private Abeo.Controls.FlatLabel detail;
    }
}
