namespace WELDEFEN.App.SealerInspection.UI
{
    partial class FormMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblTitle = new WELDEFEN.UIControls.Label();
            this.logo = new LotusAPI.Controls.ImageView();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btSettings = new WELDEFEN.UIControls.Button();
            this.btLog = new WELDEFEN.UIControls.Button();
            this.btDashboard = new WELDEFEN.UIControls.Button();
            this.btDatabase = new WELDEFEN.UIControls.Button();
            this.btHome = new WELDEFEN.UIControls.Button();
            this.btAutoManual = new WELDEFEN.UIControls.BlinkingLabel();
            this.panelCloseMinimize = new System.Windows.Forms.Panel();
            this.btClose = new WELDEFEN.UIControls.Button();
            this.buttonMnimized = new WELDEFEN.UIControls.Button();
            this.panelCenterUI = new System.Windows.Forms.Panel();
            this.timer_logDateChanger = new System.Windows.Forms.Timer(this.components);
            this.statusbar = new Abeo.Controls.ZeroCode.FlatStatusBar();
            this.tmrAutoED = new System.Windows.Forms.Timer(this.components);
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logo)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.panelCloseMinimize.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.panelTop.Controls.Add(this.lblTitle);
            this.panelTop.Controls.Add(this.panelButtons);
            this.panelTop.Controls.Add(this.btAutoManual);
            this.panelTop.Controls.Add(this.panelCloseMinimize);
            this.panelTop.Controls.Add(this.logo);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1280, 64);
            this.panelTop.TabIndex = 1;
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lblTitle.BorderColor = System.Drawing.Color.Gray;
            this.lblTitle.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.lblTitle.BorderRadius = 0;
            this.lblTitle.BorderWidth = 0;
            this.lblTitle.Checked = false;
            this.lblTitle.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lblTitle.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.lblTitle.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.lblTitle.DebugMode = false;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.EnableClick = true;
            this.lblTitle.EnableDoubleClick = true;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 32F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.lblTitle.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.lblTitle.Image = null;
            this.lblTitle.ImagePadding = new System.Windows.Forms.Padding(0);
            this.lblTitle.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.lblTitle.ImageSize = 36;
            this.lblTitle.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.lblTitle.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.lblTitle.Location = new System.Drawing.Point(453, 0);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.ShowTag = false;
            this.lblTitle.Size = new System.Drawing.Size(731, 64);
            this.lblTitle.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.lblTitle.TabIndex = 6;
            this.lblTitle.TagColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.lblTitle.TagOffset = 5;
            this.lblTitle.TagPadding = 3;
            this.lblTitle.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.lblTitle.TagWidth = 5;
            this.lblTitle.Text = "        실러 검사 시스템";
            this.lblTitle.TextAlignment = System.Drawing.StringAlignment.Near;
            this.lblTitle.DoubleClick += new System.EventHandler(this.logo_DoubleClick);
            this.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseMove);
            // 
            // logo
            // 
            this.logo.BackColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.logo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.logo.Dock = System.Windows.Forms.DockStyle.Left;
            this.logo.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.dralano;
            this.logo.Location = new System.Drawing.Point(0, 0);
            this.logo.Margin = new System.Windows.Forms.Padding(0);
            this.logo.Name = "logo";
            this.logo.Size = new System.Drawing.Size(128, 64);
            this.logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.logo.TabIndex = 1;
            this.logo.TabStop = false;
            this.logo.DoubleClick += new System.EventHandler(this.logo_DoubleClick);
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelButtons.Controls.Add(this.btSettings);
            this.panelButtons.Controls.Add(this.btLog);
            this.panelButtons.Controls.Add(this.btDashboard);
            this.panelButtons.Controls.Add(this.btDatabase);
            this.panelButtons.Controls.Add(this.btHome);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelButtons.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panelButtons.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.panelButtons.Location = new System.Drawing.Point(128, 0);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(325, 64);
            this.panelButtons.TabIndex = 6;
            // 
            // btSettings
            // 
            this.btSettings.BackColor = System.Drawing.Color.Transparent;
            this.btSettings.BorderColor = System.Drawing.Color.Transparent;
            this.btSettings.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btSettings.BorderRadius = 0;
            this.btSettings.BorderWidth = 0;
            this.btSettings.Checked = false;
            this.btSettings.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btSettings.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btSettings.ContentBackColor = System.Drawing.Color.Transparent;
            this.btSettings.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btSettings.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btSettings.DebugMode = false;
            this.btSettings.Dock = System.Windows.Forms.DockStyle.Left;
            this.btSettings.EnableClick = true;
            this.btSettings.EnableDoubleClick = true;
            this.btSettings.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btSettings.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btSettings.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btSettings.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.setting_24;
            this.btSettings.ImagePadding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.btSettings.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Top;
            this.btSettings.ImageSize = 24;
            this.btSettings.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btSettings.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btSettings.Location = new System.Drawing.Point(256, 0);
            this.btSettings.Margin = new System.Windows.Forms.Padding(0);
            this.btSettings.Name = "btSettings";
            this.btSettings.ShowTag = true;
            this.btSettings.Size = new System.Drawing.Size(64, 64);
            this.btSettings.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btSettings.TabIndex = 5;
            this.btSettings.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btSettings.TagOffset = 0;
            this.btSettings.TagPadding = 5;
            this.btSettings.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btSettings.TagWidth = 2;
            this.btSettings.Text = "설정";
            this.btSettings.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btSettings.Click += new System.EventHandler(this.btSetting_Click);
            // 
            // btLog
            // 
            this.btLog.BackColor = System.Drawing.Color.Transparent;
            this.btLog.BorderColor = System.Drawing.Color.Transparent;
            this.btLog.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btLog.BorderRadius = 0;
            this.btLog.BorderWidth = 0;
            this.btLog.Checked = false;
            this.btLog.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btLog.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btLog.ContentBackColor = System.Drawing.Color.Transparent;
            this.btLog.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btLog.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btLog.DebugMode = false;
            this.btLog.Dock = System.Windows.Forms.DockStyle.Left;
            this.btLog.EnableClick = true;
            this.btLog.EnableDoubleClick = true;
            this.btLog.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btLog.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btLog.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btLog.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.log_24;
            this.btLog.ImagePadding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.btLog.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Top;
            this.btLog.ImageSize = 24;
            this.btLog.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btLog.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btLog.Location = new System.Drawing.Point(192, 0);
            this.btLog.Margin = new System.Windows.Forms.Padding(0);
            this.btLog.Name = "btLog";
            this.btLog.ShowTag = true;
            this.btLog.Size = new System.Drawing.Size(64, 64);
            this.btLog.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btLog.TabIndex = 6;
            this.btLog.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btLog.TagOffset = 0;
            this.btLog.TagPadding = 5;
            this.btLog.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btLog.TagWidth = 2;
            this.btLog.Text = "로그";
            this.btLog.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btLog.Click += new System.EventHandler(this.sideButton_Click);
            // 
            // btDashboard
            // 
            this.btDashboard.BackColor = System.Drawing.Color.Transparent;
            this.btDashboard.BorderColor = System.Drawing.Color.Transparent;
            this.btDashboard.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btDashboard.BorderRadius = 0;
            this.btDashboard.BorderWidth = 0;
            this.btDashboard.Checked = false;
            this.btDashboard.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDashboard.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btDashboard.ContentBackColor = System.Drawing.Color.Transparent;
            this.btDashboard.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDashboard.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btDashboard.DebugMode = false;
            this.btDashboard.Dock = System.Windows.Forms.DockStyle.Left;
            this.btDashboard.EnableClick = true;
            this.btDashboard.EnableDoubleClick = true;
            this.btDashboard.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btDashboard.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btDashboard.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btDashboard.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.pie_24;
            this.btDashboard.ImagePadding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.btDashboard.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Top;
            this.btDashboard.ImageSize = 24;
            this.btDashboard.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btDashboard.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btDashboard.Location = new System.Drawing.Point(128, 0);
            this.btDashboard.Margin = new System.Windows.Forms.Padding(0);
            this.btDashboard.Name = "btDashboard";
            this.btDashboard.ShowTag = true;
            this.btDashboard.Size = new System.Drawing.Size(64, 64);
            this.btDashboard.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btDashboard.TabIndex = 8;
            this.btDashboard.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btDashboard.TagOffset = 0;
            this.btDashboard.TagPadding = 5;
            this.btDashboard.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btDashboard.TagWidth = 2;
            this.btDashboard.Text = "통계";
            this.btDashboard.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btDashboard.Click += new System.EventHandler(this.sideButton_Click);
            // 
            // btDatabase
            // 
            this.btDatabase.BackColor = System.Drawing.Color.Transparent;
            this.btDatabase.BorderColor = System.Drawing.Color.Transparent;
            this.btDatabase.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btDatabase.BorderRadius = 0;
            this.btDatabase.BorderWidth = 0;
            this.btDatabase.Checked = false;
            this.btDatabase.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDatabase.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btDatabase.ContentBackColor = System.Drawing.Color.Transparent;
            this.btDatabase.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btDatabase.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btDatabase.DebugMode = false;
            this.btDatabase.Dock = System.Windows.Forms.DockStyle.Left;
            this.btDatabase.EnableClick = true;
            this.btDatabase.EnableDoubleClick = true;
            this.btDatabase.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btDatabase.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btDatabase.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btDatabase.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.db_24;
            this.btDatabase.ImagePadding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.btDatabase.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Top;
            this.btDatabase.ImageSize = 24;
            this.btDatabase.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btDatabase.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btDatabase.Location = new System.Drawing.Point(64, 0);
            this.btDatabase.Margin = new System.Windows.Forms.Padding(0);
            this.btDatabase.Name = "btDatabase";
            this.btDatabase.ShowTag = true;
            this.btDatabase.Size = new System.Drawing.Size(64, 64);
            this.btDatabase.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btDatabase.TabIndex = 7;
            this.btDatabase.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btDatabase.TagOffset = 0;
            this.btDatabase.TagPadding = 5;
            this.btDatabase.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btDatabase.TagWidth = 2;
            this.btDatabase.Text = "데이터";
            this.btDatabase.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btDatabase.Click += new System.EventHandler(this.sideButton_Click);
            // 
            // btHome
            // 
            this.btHome.BackColor = System.Drawing.Color.Transparent;
            this.btHome.BorderColor = System.Drawing.Color.Transparent;
            this.btHome.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.btHome.BorderRadius = 0;
            this.btHome.BorderWidth = 0;
            this.btHome.Checked = false;
            this.btHome.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btHome.ColorHover = System.Drawing.Color.FromArgb(0, 55, 66);
            this.btHome.ContentBackColor = System.Drawing.Color.Transparent;
            this.btHome.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btHome.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btHome.DebugMode = false;
            this.btHome.Dock = System.Windows.Forms.DockStyle.Left;
            this.btHome.EnableClick = true;
            this.btHome.EnableDoubleClick = true;
            this.btHome.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btHome.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btHome.ForeColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btHome.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.home_24;
            this.btHome.ImagePadding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.btHome.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Top;
            this.btHome.ImageSize = 24;
            this.btHome.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btHome.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btHome.Location = new System.Drawing.Point(0, 0);
            this.btHome.Margin = new System.Windows.Forms.Padding(0);
            this.btHome.Name = "btHome";
            this.btHome.ShowTag = true;
            this.btHome.Size = new System.Drawing.Size(64, 64);
            this.btHome.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btHome.TabIndex = 9;
            this.btHome.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btHome.TagOffset = 0;
            this.btHome.TagPadding = 5;
            this.btHome.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Bottom;
            this.btHome.TagWidth = 2;
            this.btHome.Text = "홈";
            this.btHome.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btHome.Click += new System.EventHandler(this.sideButton_Click);
            // 
            // btAutoManual
            // 
            this.btAutoManual.BackColor = System.Drawing.Color.Transparent;
            this.btAutoManual.BlinkInterval = 500;
            this.btAutoManual.BorderColor = System.Drawing.Color.Gray;
            this.btAutoManual.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btAutoManual.BorderRadius = 0;
            this.btAutoManual.BorderWidth = 0;
            this.btAutoManual.Checked = false;
            this.btAutoManual.ContentBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btAutoManual.ContentBackColor1 = System.Drawing.Color.FromArgb(134, 150, 0);
            this.btAutoManual.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btAutoManual.DebugMode = false;
            this.btAutoManual.Dock = System.Windows.Forms.DockStyle.Right;
            this.btAutoManual.EnableBlinking = false;
            this.btAutoManual.EnableClick = true;
            this.btAutoManual.EnableDoubleClick = true;
            this.btAutoManual.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold);
            this.btAutoManual.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.btAutoManual.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btAutoManual.Image = null;
            this.btAutoManual.ImagePadding = new System.Windows.Forms.Padding(0);
            this.btAutoManual.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btAutoManual.ImageSize = 36;
            this.btAutoManual.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btAutoManual.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btAutoManual.Location = new System.Drawing.Point(1184, 0);
            this.btAutoManual.Margin = new System.Windows.Forms.Padding(0);
            this.btAutoManual.Name = "btAutoManual";
            this.btAutoManual.ShowTag = false;
            this.btAutoManual.Size = new System.Drawing.Size(64, 64);
            this.btAutoManual.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btAutoManual.TabIndex = 15;
            this.btAutoManual.TagColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btAutoManual.TagOffset = 5;
            this.btAutoManual.TagPadding = 3;
            this.btAutoManual.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btAutoManual.TagWidth = 5;
            this.btAutoManual.Text = "수동";
            this.btAutoManual.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btAutoManual.DoubleClick += new System.EventHandler(this.autoManual_DoubleClick);
            // 
            // panelCloseMinimize
            // 
            this.panelCloseMinimize.BackColor = System.Drawing.Color.Transparent;
            this.panelCloseMinimize.Controls.Add(this.btClose);
            this.panelCloseMinimize.Controls.Add(this.buttonMnimized);
            this.panelCloseMinimize.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelCloseMinimize.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panelCloseMinimize.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.panelCloseMinimize.Location = new System.Drawing.Point(1248, 0);
            this.panelCloseMinimize.Margin = new System.Windows.Forms.Padding(0);
            this.panelCloseMinimize.Name = "panelCloseMinimize";
            this.panelCloseMinimize.Size = new System.Drawing.Size(32, 64);
            this.panelCloseMinimize.TabIndex = 16;
            // 
            // btClose
            // 
            this.btClose.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.btClose.BorderColor = System.Drawing.Color.Gray;
            this.btClose.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btClose.BorderRadius = 0;
            this.btClose.BorderWidth = 0;
            this.btClose.Checked = false;
            this.btClose.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btClose.ColorHover = System.Drawing.Color.FromArgb(229, 59, 39);
            this.btClose.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.btClose.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.btClose.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btClose.DebugMode = false;
            this.btClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btClose.EnableClick = true;
            this.btClose.EnableDoubleClick = true;
            this.btClose.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btClose.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.btClose.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btClose.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.close_24;
            this.btClose.ImagePadding = new System.Windows.Forms.Padding(0);
            this.btClose.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Center;
            this.btClose.ImageSize = 16;
            this.btClose.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btClose.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btClose.Location = new System.Drawing.Point(0, 0);
            this.btClose.Margin = new System.Windows.Forms.Padding(0);
            this.btClose.Name = "btClose";
            this.btClose.ShowTag = false;
            this.btClose.Size = new System.Drawing.Size(32, 32);
            this.btClose.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btClose.TabIndex = 13;
            this.btClose.TagColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btClose.TagOffset = 5;
            this.btClose.TagPadding = 3;
            this.btClose.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btClose.TagWidth = 5;
            this.btClose.Text = "";
            this.btClose.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btClose.DoubleClick += new System.EventHandler(this.lblClose_Click);
            // 
            // buttonMnimized
            // 
            this.buttonMnimized.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.buttonMnimized.BorderColor = System.Drawing.Color.Gray;
            this.buttonMnimized.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.buttonMnimized.BorderRadius = 0;
            this.buttonMnimized.BorderWidth = 0;
            this.buttonMnimized.Checked = false;
            this.buttonMnimized.ColorClick = System.Drawing.Color.FromArgb(0, 33, 44);
            this.buttonMnimized.ColorHover = System.Drawing.Color.FromArgb(0, 54, 66);
            this.buttonMnimized.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.buttonMnimized.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 54, 66);
            this.buttonMnimized.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.buttonMnimized.DebugMode = false;
            this.buttonMnimized.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonMnimized.EnableClick = true;
            this.buttonMnimized.EnableDoubleClick = true;
            this.buttonMnimized.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.buttonMnimized.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.buttonMnimized.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.buttonMnimized.Image = global::WELDEFEN.App.SealerInspection.Properties.Resources.minus_24;
            this.buttonMnimized.ImagePadding = new System.Windows.Forms.Padding(0);
            this.buttonMnimized.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Center;
            this.buttonMnimized.ImageSize = 16;
            this.buttonMnimized.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.buttonMnimized.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.buttonMnimized.Location = new System.Drawing.Point(0, 32);
            this.buttonMnimized.Margin = new System.Windows.Forms.Padding(0);
            this.buttonMnimized.Name = "buttonMnimized";
            this.buttonMnimized.ShowTag = false;
            this.buttonMnimized.Size = new System.Drawing.Size(32, 32);
            this.buttonMnimized.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.buttonMnimized.TabIndex = 12;
            this.buttonMnimized.TagColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.buttonMnimized.TagOffset = 5;
            this.buttonMnimized.TagPadding = 3;
            this.buttonMnimized.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.buttonMnimized.TagWidth = 5;
            this.buttonMnimized.Text = "";
            this.buttonMnimized.TextAlignment = System.Drawing.StringAlignment.Center;
            this.buttonMnimized.DoubleClick += new System.EventHandler(this.lblMinimize_Click);
            // 
            // panelCenterUI
            // 
            this.panelCenterUI.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.panelCenterUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCenterUI.Location = new System.Drawing.Point(0, 64);
            this.panelCenterUI.Margin = new System.Windows.Forms.Padding(0);
            this.panelCenterUI.Name = "panelCenterUI";
            this.panelCenterUI.Padding = new System.Windows.Forms.Padding(5);
            this.panelCenterUI.Size = new System.Drawing.Size(1280, 872);
            this.panelCenterUI.TabIndex = 4;
            // 
            // timer_logDateChanger
            // 
            this.timer_logDateChanger.Interval = 3600000;
            this.timer_logDateChanger.Tick += new System.EventHandler(this.timer_logDateChanger_Tick);
            // 
            // statusbar
            // 
            this.statusbar.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.statusbar.ClockColor = System.Drawing.Color.FromArgb(0, 141, 211);
            this.statusbar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusbar.FixedHeight = 24;
            this.statusbar.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.statusbar.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.statusbar.FreeColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.statusbar.HighUseColor = System.Drawing.Color.FromArgb(229, 59, 39);
            this.statusbar.Location = new System.Drawing.Point(0, 936);
            this.statusbar.LowUseColor = System.Drawing.Color.FromArgb(134, 150, 0);
            this.statusbar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.statusbar.MediumUseColor = System.Drawing.Color.FromArgb(186, 135, 0);
            this.statusbar.Name = "statusbar";
            this.statusbar.Size = new System.Drawing.Size(1280, 24);
            // 
            // statusbar.StatusItems
            // 
            this.statusbar.StatusItems.BackColor = System.Drawing.Color.FromArgb(229, 59, 40);
            this.statusbar.StatusItems.BackColorON = System.Drawing.Color.FromArgb(134, 150, 0);
            this.statusbar.StatusItems.BorderColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.statusbar.StatusItems.ForeColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.statusbar.StatusItems.ForeColorON = System.Drawing.Color.FromArgb(0, 22, 33);
            this.statusbar.StatusItems.Items = "CTL\r\nCAM1\r\nCAM2\r\nCAP";
            this.statusbar.StatusItems.Location = new System.Drawing.Point(0, 0);
            this.statusbar.StatusItems.Name = "statusItems";
            this.statusbar.StatusItems.ShowBorder = true;
            this.statusbar.StatusItems.Size = new System.Drawing.Size(162, 150);
            this.statusbar.StatusItems.TabIndex = 8;
            this.statusbar.TabIndex = 0;
            // 
            // tmrAutoED
            // 
            this.tmrAutoED.Interval = 10000;
            this.tmrAutoED.Tick += new System.EventHandler(this.tmrAutoED_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.ClientSize = new System.Drawing.Size(1280, 960);
            this.Controls.Add(this.panelCenterUI);
            this.Controls.Add(this.statusbar);
            this.Controls.Add(this.panelTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logo)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.panelCloseMinimize.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelCloseMinimize;
        private System.Windows.Forms.Panel panelCenterUI;
        private WELDEFEN.UIControls.Label lblTitle;
        private WELDEFEN.UIControls.Button btSettings;
        private WELDEFEN.UIControls.Button btLog;
        private WELDEFEN.UIControls.Button btDashboard;
        private WELDEFEN.UIControls.Button btDatabase;
        private WELDEFEN.UIControls.Button btHome;
        private WELDEFEN.UIControls.BlinkingLabel btAutoManual;
        private WELDEFEN.UIControls.Button btClose;
        private WELDEFEN.UIControls.Button buttonMnimized;
        private LotusAPI.Controls.ImageView logo;
        private System.Windows.Forms.Timer timer_logDateChanger;
        private Abeo.Controls.ZeroCode.FlatStatusBar statusbar;
        private System.Windows.Forms.Timer tmrAutoED;
    }
}
