namespace WELDEFEN.App.SealerInspection.UI
{
    partial class FormSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btFactoryReset = new WELDEFEN.UIControls.Button();
            this.btGenerals = new WELDEFEN.UIControls.Button();
            this.btModels = new WELDEFEN.UIControls.Button();
            this.btHardware = new WELDEFEN.UIControls.Button();
            this.btCamera = new WELDEFEN.UIControls.Button();
            this.centerPanel = new WELDEFEN.UIControls.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.btFactoryReset, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.btGenerals, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btModels, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btHardware, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btCamera, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(128, 706);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // btFactoryReset
            // 
            this.btFactoryReset.BackColor = System.Drawing.Color.Transparent;
            this.btFactoryReset.BorderColor = System.Drawing.Color.Transparent;
            this.btFactoryReset.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btFactoryReset.BorderRadius = 0;
            this.btFactoryReset.BorderWidth = 0;
            this.btFactoryReset.Checked = false;
            this.btFactoryReset.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btFactoryReset.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btFactoryReset.ContentBackColor = System.Drawing.Color.Transparent;
            this.btFactoryReset.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btFactoryReset.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btFactoryReset.DebugMode = false;
            this.btFactoryReset.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btFactoryReset.EnableClick = true;
            this.btFactoryReset.EnableDoubleClick = true;
            this.btFactoryReset.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btFactoryReset.ForeColor = System.Drawing.Color.FromArgb(146, 161, 161);
            this.btFactoryReset.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btFactoryReset.Image = null;
            this.btFactoryReset.ImagePadding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.btFactoryReset.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btFactoryReset.ImageSize = 24;
            this.btFactoryReset.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btFactoryReset.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btFactoryReset.Location = new System.Drawing.Point(0, 675);
            this.btFactoryReset.Margin = new System.Windows.Forms.Padding(0);
            this.btFactoryReset.Name = "btFactoryReset";
            this.btFactoryReset.ShowTag = true;
            this.btFactoryReset.Size = new System.Drawing.Size(128, 31);
            this.btFactoryReset.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btFactoryReset.TabIndex = 1;
            this.btFactoryReset.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btFactoryReset.TagOffset = 0;
            this.btFactoryReset.TagPadding = 5;
            this.btFactoryReset.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btFactoryReset.TagWidth = 2;
            this.btFactoryReset.Text = "공장 초기화";
            this.btFactoryReset.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btFactoryReset.Click += new System.EventHandler(this.btFactoryReset_Click);
            // 
            // btGenerals
            // 
            this.btGenerals.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btGenerals.BackColor = System.Drawing.Color.Transparent;
            this.btGenerals.BorderColor = System.Drawing.Color.Transparent;
            this.btGenerals.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btGenerals.BorderRadius = 0;
            this.btGenerals.BorderWidth = 0;
            this.btGenerals.Checked = false;
            this.btGenerals.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btGenerals.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btGenerals.ContentBackColor = System.Drawing.Color.Transparent;
            this.btGenerals.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btGenerals.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btGenerals.DebugMode = false;
            this.btGenerals.EnableClick = true;
            this.btGenerals.EnableDoubleClick = true;
            this.btGenerals.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btGenerals.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btGenerals.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btGenerals.Image = ((System.Drawing.Image)(resources.GetObject("btGenerals.Image")));
            this.btGenerals.ImagePadding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.btGenerals.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btGenerals.ImageSize = 24;
            this.btGenerals.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btGenerals.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btGenerals.Location = new System.Drawing.Point(0, 0);
            this.btGenerals.Margin = new System.Windows.Forms.Padding(0);
            this.btGenerals.Name = "btGenerals";
            this.btGenerals.ShowTag = true;
            this.btGenerals.Size = new System.Drawing.Size(128, 48);
            this.btGenerals.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btGenerals.TabIndex = 0;
            this.btGenerals.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btGenerals.TagOffset = 0;
            this.btGenerals.TagPadding = 5;
            this.btGenerals.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btGenerals.TagWidth = 2;
            this.btGenerals.Text = "일반";
            this.btGenerals.TextAlignment = System.Drawing.StringAlignment.Near;
            this.btGenerals.Click += new System.EventHandler(this.sideButton_Click);
            // 
            // btModels
            // 
            this.btModels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btModels.BackColor = System.Drawing.Color.Transparent;
            this.btModels.BorderColor = System.Drawing.Color.Transparent;
            this.btModels.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btModels.BorderRadius = 0;
            this.btModels.BorderWidth = 0;
            this.btModels.Checked = false;
            this.btModels.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btModels.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btModels.ContentBackColor = System.Drawing.Color.Transparent;
            this.btModels.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btModels.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btModels.DebugMode = false;
            this.btModels.EnableClick = true;
            this.btModels.EnableDoubleClick = true;
            this.btModels.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btModels.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btModels.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btModels.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.model_24;
            this.btModels.ImagePadding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.btModels.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btModels.ImageSize = 24;
            this.btModels.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btModels.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btModels.Location = new System.Drawing.Point(0, 48);
            this.btModels.Margin = new System.Windows.Forms.Padding(0);
            this.btModels.Name = "btModels";
            this.btModels.ShowTag = true;
            this.btModels.Size = new System.Drawing.Size(128, 48);
            this.btModels.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btModels.TabIndex = 0;
            this.btModels.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btModels.TagOffset = 0;
            this.btModels.TagPadding = 5;
            this.btModels.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btModels.TagWidth = 2;
            this.btModels.Text = "모델";
            this.btModels.TextAlignment = System.Drawing.StringAlignment.Near;
            this.btModels.Click += new System.EventHandler(this.sideButton_Click);
            // 
            // btHardware
            // 
            this.btHardware.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btHardware.BackColor = System.Drawing.Color.Transparent;
            this.btHardware.BorderColor = System.Drawing.Color.Transparent;
            this.btHardware.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btHardware.BorderRadius = 0;
            this.btHardware.BorderWidth = 0;
            this.btHardware.Checked = false;
            this.btHardware.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btHardware.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btHardware.ContentBackColor = System.Drawing.Color.Transparent;
            this.btHardware.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btHardware.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btHardware.DebugMode = false;
            this.btHardware.EnableClick = true;
            this.btHardware.EnableDoubleClick = true;
            this.btHardware.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btHardware.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btHardware.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btHardware.Image = ((System.Drawing.Image)(resources.GetObject("btHardware.Image")));
            this.btHardware.ImagePadding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.btHardware.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btHardware.ImageSize = 24;
            this.btHardware.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btHardware.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btHardware.Location = new System.Drawing.Point(0, 96);
            this.btHardware.Margin = new System.Windows.Forms.Padding(0);
            this.btHardware.Name = "btHardware";
            this.btHardware.ShowTag = true;
            this.btHardware.Size = new System.Drawing.Size(128, 48);
            this.btHardware.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btHardware.TabIndex = 0;
            this.btHardware.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btHardware.TagOffset = 0;
            this.btHardware.TagPadding = 5;
            this.btHardware.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btHardware.TagWidth = 2;
            this.btHardware.Text = "하드웨어";
            this.btHardware.TextAlignment = System.Drawing.StringAlignment.Near;
            this.btHardware.Click += new System.EventHandler(this.sideButton_Click);
            // 
            // btCamera
            // 
            this.btCamera.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btCamera.BackColor = System.Drawing.Color.Transparent;
            this.btCamera.BorderColor = System.Drawing.Color.Transparent;
            this.btCamera.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btCamera.BorderRadius = 0;
            this.btCamera.BorderWidth = 0;
            this.btCamera.Checked = false;
            this.btCamera.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btCamera.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btCamera.ContentBackColor = System.Drawing.Color.Transparent;
            this.btCamera.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btCamera.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btCamera.DebugMode = false;
            this.btCamera.EnableClick = true;
            this.btCamera.EnableDoubleClick = true;
            this.btCamera.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btCamera.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btCamera.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btCamera.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.camera_24;
            this.btCamera.ImagePadding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.btCamera.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btCamera.ImageSize = 24;
            this.btCamera.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btCamera.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btCamera.Location = new System.Drawing.Point(0, 144);
            this.btCamera.Margin = new System.Windows.Forms.Padding(0);
            this.btCamera.Name = "btCamera";
            this.btCamera.ShowTag = true;
            this.btCamera.Size = new System.Drawing.Size(128, 48);
            this.btCamera.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btCamera.TabIndex = 0;
            this.btCamera.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btCamera.TagOffset = 0;
            this.btCamera.TagPadding = 5;
            this.btCamera.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btCamera.TagWidth = 2;
            this.btCamera.Text = "카메라";
            this.btCamera.TextAlignment = System.Drawing.StringAlignment.Near;
            this.btCamera.Click += new System.EventHandler(this.btCameraConnect_Click);
            // 
            // centerPanel
            // 
            this.centerPanel.BackColor = System.Drawing.Color.Transparent;
            this.centerPanel.BorderColor = System.Drawing.Color.Gray;
            this.centerPanel.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.centerPanel.BorderRadius = 0;
            this.centerPanel.BorderWidth = 0;
            this.centerPanel.ContentBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.centerPanel.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.centerPanel.DebugMode = false;
            this.centerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerPanel.EnableClick = true;
            this.centerPanel.EnableDoubleClick = true;
            this.centerPanel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.centerPanel.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.centerPanel.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.centerPanel.Image = null;
            this.centerPanel.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.centerPanel.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.centerPanel.Location = new System.Drawing.Point(128, 0);
            this.centerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.centerPanel.Name = "centerPanel";
            this.centerPanel.Size = new System.Drawing.Size(845, 706);
            this.centerPanel.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.centerPanel.TabIndex = 1;
            // 
            // FormSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.ClientSize = new System.Drawing.Size(973, 706);
            this.Controls.Add(this.centerPanel);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "시스템 설정";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private WELDEFEN.UIControls.Button btCamera;
        private WELDEFEN.UIControls.Button btModels;
        private WELDEFEN.UIControls.Button btHardware;
        private WELDEFEN.UIControls.Button btGenerals;
        private WELDEFEN.UIControls.Panel centerPanel;
        private WELDEFEN.UIControls.Button btFactoryReset;
    }
}
