namespace WELDEFEN.Common
{
    partial class VideoViewer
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoViewer));
            this.detail = new Abeo.Controls.FlatLabel();
            this.lbl = new Abeo.Controls.FlatLabel();
            this.iv = new LotusAPI.Controls.FastImageView();
            this.flatPanel1 = new Abeo.Controls.FlatPanel();
            this.lbl_FramePos = new Abeo.Controls.FlatLabel();
            this.lbl_Time = new Abeo.Controls.FlatLabel();
            this.bt_SkipToEnd = new Abeo.Controls.FlatButton();
            this.bt_Stop = new Abeo.Controls.FlatButton();
            this.bt_Play = new Abeo.Controls.FlatButton();
            this.bt_SkipToStart = new Abeo.Controls.FlatButton();
            this.tmr = new System.Windows.Forms.Timer(this.components);
            this.errIndicator = new ErrorIndicator();
            ((System.ComponentModel.ISupportInitialize)(this.iv)).BeginInit();
            this.flatPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // detail
            // 
            this.detail.BackColor = System.Drawing.Color.Transparent;
            this.detail.Dock = System.Windows.Forms.DockStyle.Top;
            this.detail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.detail.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.detail.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.detail.Location = new System.Drawing.Point(0, 32);
            this.detail.Name = "detail";
            this.detail.Size = new System.Drawing.Size(629, 24);
            this.detail.TabIndex = 3;
            this.detail.Text = "Description";
            this.detail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl
            // 
            this.lbl.BackColor = System.Drawing.Color.Transparent;
            this.lbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.lbl.Location = new System.Drawing.Point(0, 0);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(629, 32);
            this.lbl.TabIndex = 2;
            this.lbl.Text = "Video Viewer";
            this.lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // iv
            // 
            this.iv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iv.DrawFPS = false;
            this.iv.EnablePanZoom = true;
            this.iv.FrameRate = 60;
            this.iv.Location = new System.Drawing.Point(0, 56);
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
            this.iv.Size = new System.Drawing.Size(629, 298);
            this.iv.TabIndex = 4;
            this.iv.UseCustomMouseEvent = false;
            this.iv.ZoomPanModifierKey = System.Windows.Forms.Keys.None;
            // 
            // flatPanel1
            // 
            this.flatPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flatPanel1.Controls.Add(this.lbl_FramePos);
            this.flatPanel1.Controls.Add(this.lbl_Time);
            this.flatPanel1.Controls.Add(this.bt_SkipToEnd);
            this.flatPanel1.Controls.Add(this.bt_Stop);
            this.flatPanel1.Controls.Add(this.bt_Play);
            this.flatPanel1.Controls.Add(this.bt_SkipToStart);
            this.flatPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flatPanel1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatPanel1.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.flatPanel1.Location = new System.Drawing.Point(0, 370);
            this.flatPanel1.Name = "flatPanel1";
            this.flatPanel1.Size = new System.Drawing.Size(629, 32);
            this.flatPanel1.TabIndex = 5;
            // 
            // lbl_FramePos
            // 
            this.lbl_FramePos.BackColor = System.Drawing.Color.Transparent;
            this.lbl_FramePos.Dock = System.Windows.Forms.DockStyle.Right;
            this.lbl_FramePos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_FramePos.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lbl_FramePos.ForeColor = System.Drawing.Color.FromArgb(0, 141, 211);
            this.lbl_FramePos.Location = new System.Drawing.Point(249, 0);
            this.lbl_FramePos.Name = "lbl_FramePos";
            this.lbl_FramePos.Size = new System.Drawing.Size(205, 32);
            this.lbl_FramePos.TabIndex = 6;
            this.lbl_FramePos.Text = "0/0";
            this.lbl_FramePos.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbl_FramePos.Click += new System.EventHandler(this.lbl_FramePos_Click);
            // 
            // lbl_Time
            // 
            this.lbl_Time.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Time.Dock = System.Windows.Forms.DockStyle.Right;
            this.lbl_Time.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_Time.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lbl_Time.ForeColor = System.Drawing.Color.FromArgb(0, 141, 211);
            this.lbl_Time.Location = new System.Drawing.Point(454, 0);
            this.lbl_Time.Name = "lbl_Time";
            this.lbl_Time.Size = new System.Drawing.Size(175, 32);
            this.lbl_Time.TabIndex = 5;
            this.lbl_Time.Text = "00:00:00.000";
            this.lbl_Time.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bt_SkipToEnd
            // 
            this.bt_SkipToEnd.BackColor = System.Drawing.Color.Transparent;
            this.bt_SkipToEnd.BorderColor = System.Drawing.Color.Empty;
            this.bt_SkipToEnd.BorderSize = 0;
            this.bt_SkipToEnd.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_SkipToEnd.FlatAppearance.BorderSize = 0;
            this.bt_SkipToEnd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SkipToEnd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_SkipToEnd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SkipToEnd.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SkipToEnd.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_SkipToEnd.Image = ((System.Drawing.Image)(resources.GetObject("bt_SkipToEnd.Image")));
            this.bt_SkipToEnd.Location = new System.Drawing.Point(96, 0);
            this.bt_SkipToEnd.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SkipToEnd.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SkipToEnd.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_SkipToEnd.Name = "bt_SkipToEnd";
            this.bt_SkipToEnd.Size = new System.Drawing.Size(32, 32);
            this.bt_SkipToEnd.TabIndex = 3;
            this.bt_SkipToEnd.UseVisualStyleBackColor = false;
            this.bt_SkipToEnd.Click += new System.EventHandler(this.bt_SkipToEnd_Click);
            // 
            // bt_Stop
            // 
            this.bt_Stop.BackColor = System.Drawing.Color.Transparent;
            this.bt_Stop.BorderColor = System.Drawing.Color.Empty;
            this.bt_Stop.BorderSize = 0;
            this.bt_Stop.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_Stop.FlatAppearance.BorderSize = 0;
            this.bt_Stop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Stop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_Stop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_Stop.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_Stop.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_Stop.Image = ((System.Drawing.Image)(resources.GetObject("bt_Stop.Image")));
            this.bt_Stop.Location = new System.Drawing.Point(64, 0);
            this.bt_Stop.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_Stop.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Stop.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_Stop.Name = "bt_Stop";
            this.bt_Stop.Size = new System.Drawing.Size(32, 32);
            this.bt_Stop.TabIndex = 2;
            this.bt_Stop.UseVisualStyleBackColor = false;
            this.bt_Stop.Click += new System.EventHandler(this.bt_Stop_Click);
            // 
            // bt_Play
            // 
            this.bt_Play.BackColor = System.Drawing.Color.Transparent;
            this.bt_Play.BorderColor = System.Drawing.Color.Empty;
            this.bt_Play.BorderSize = 0;
            this.bt_Play.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_Play.FlatAppearance.BorderSize = 0;
            this.bt_Play.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Play.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_Play.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_Play.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_Play.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_Play.Image = ((System.Drawing.Image)(resources.GetObject("bt_Play.Image")));
            this.bt_Play.Location = new System.Drawing.Point(32, 0);
            this.bt_Play.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_Play.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Play.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_Play.Name = "bt_Play";
            this.bt_Play.Size = new System.Drawing.Size(32, 32);
            this.bt_Play.TabIndex = 0;
            this.bt_Play.UseVisualStyleBackColor = false;
            this.bt_Play.Click += new System.EventHandler(this.bt_Play_Click);
            // 
            // bt_SkipToStart
            // 
            this.bt_SkipToStart.BackColor = System.Drawing.Color.Transparent;
            this.bt_SkipToStart.BorderColor = System.Drawing.Color.Empty;
            this.bt_SkipToStart.BorderSize = 0;
            this.bt_SkipToStart.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_SkipToStart.FlatAppearance.BorderSize = 0;
            this.bt_SkipToStart.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SkipToStart.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_SkipToStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SkipToStart.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SkipToStart.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_SkipToStart.Image = ((System.Drawing.Image)(resources.GetObject("bt_SkipToStart.Image")));
            this.bt_SkipToStart.Location = new System.Drawing.Point(0, 0);
            this.bt_SkipToStart.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SkipToStart.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SkipToStart.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_SkipToStart.Name = "bt_SkipToStart";
            this.bt_SkipToStart.Size = new System.Drawing.Size(32, 32);
            this.bt_SkipToStart.TabIndex = 1;
            this.bt_SkipToStart.UseVisualStyleBackColor = false;
            this.bt_SkipToStart.Click += new System.EventHandler(this.bt_SkipToStart_Click);
            // 
            // tmr
            // 
            this.tmr.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // errIndicator
            // 
            this.errIndicator.BackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.errIndicator.ColorNG = System.Drawing.Color.FromArgb(231, 76, 60);
            this.errIndicator.ColorOK = System.Drawing.Color.FromArgb(46, 204, 113);
            this.errIndicator.ColorWarn = System.Drawing.Color.FromArgb(241, 196, 15);
            this.errIndicator.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.errIndicator.ForeColor = System.Drawing.Color.FromArgb(255, 245, 226);
            this.errIndicator.IndicatorSize = 10;
            this.errIndicator.Location = new System.Drawing.Point(0, 354);
            this.errIndicator.Name = "errIndicator";
            this.errIndicator.Position = 0.5F;
            this.errIndicator.Size = new System.Drawing.Size(629, 16);
            this.errIndicator.TabIndex = 0;
            // 
            // VideoViewer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.Controls.Add(this.iv);
            this.Controls.Add(this.detail);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.errIndicator);
            this.Controls.Add(this.flatPanel1);
            this.Name = "VideoViewer";
            this.Size = new System.Drawing.Size(629, 402);
            ((System.ComponentModel.ISupportInitialize)(this.iv)).EndInit();
            this.flatPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ErrorIndicator errIndicator;
        private Abeo.Controls.FlatLabel detail;
        private Abeo.Controls.FlatLabel lbl;
        private LotusAPI.Controls.FastImageView iv;
        private Abeo.Controls.FlatPanel flatPanel1;
        private Abeo.Controls.FlatButton bt_SkipToEnd;
        private Abeo.Controls.FlatButton bt_Stop;
        private Abeo.Controls.FlatButton bt_Play;
        private Abeo.Controls.FlatButton bt_SkipToStart;
        private Abeo.Controls.FlatLabel lbl_Time;
        private Abeo.Controls.FlatLabel lbl_FramePos;
        private System.Windows.Forms.Timer tmr;
    }
}
