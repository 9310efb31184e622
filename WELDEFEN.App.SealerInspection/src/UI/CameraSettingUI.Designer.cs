using System.Drawing;
using System.Windows.Forms;
using Panel = WELDEFEN.UIControls.Panel;

namespace WELDEFEN.App.SealerInspection.UI
{
    partial class CameraSettingUI
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraSettingUI));
            tableLayoutPanel1 = new TableLayoutPanel();
            btCamera1 = new UIControls.Button();
            panel1 = new Panel();
            propertyGrid1 = new PropertyGrid();
            panel2 = new Panel();
            propertyGrid2 = new PropertyGrid();
            btCamera2 = new UIControls.Button();
            lblCam1 = new UIControls.Label();
            lblCam2 = new UIControls.Label();
            tableLayoutPanel2 = new TableLayoutPanel();
            btLoad = new UIControls.Button();
            btSave = new UIControls.Button();
            imageView1 = new UIControls.ImageView();
            imageView2 = new UIControls.ImageView();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = Color.FromArgb(0, 44, 55);
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(btCamera1, 0, 0);
            tableLayoutPanel1.Controls.Add(panel1, 0, 2);
            tableLayoutPanel1.Controls.Add(panel2, 1, 2);
            tableLayoutPanel1.Controls.Add(btCamera2, 1, 0);
            tableLayoutPanel1.Controls.Add(lblCam1, 0, 1);
            tableLayoutPanel1.Controls.Add(lblCam2, 1, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 4);
            tableLayoutPanel1.Controls.Add(imageView1, 0, 3);
            tableLayoutPanel1.Controls.Add(imageView2, 1, 3);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.Padding = new Padding(5);
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 204F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 48F));
            tableLayoutPanel1.Size = new Size(812, 597);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // btCamera1
            // 
            btCamera1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btCamera1.BackColor = Color.Transparent;
            btCamera1.BorderColor = Color.FromArgb(0, 33, 44);
            btCamera1.BorderCorners = WELDEFEN.UIControls.BorderCorners.TopLeft | WELDEFEN.UIControls.BorderCorners.TopRight | WELDEFEN.UIControls.BorderCorners.BottomLeft | WELDEFEN.UIControls.BorderCorners.BottomRight;
            btCamera1.BorderRadius = 5;
            btCamera1.BorderWidth = 0;
            btCamera1.Checked = false;
            btCamera1.ColorClick = Color.FromArgb(102, 117, 197);
            btCamera1.ColorHover = Color.FromArgb(0, 142, 212);
            btCamera1.ContentBackColor = Color.FromArgb(0, 54, 66);
            btCamera1.ContentBackColor1 = Color.FromArgb(0, 142, 212);
            btCamera1.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            btCamera1.DebugMode = false;
            btCamera1.EnableClick = true;
            btCamera1.EnableDoubleClick = true;
            btCamera1.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            btCamera1.ForeColor = Color.FromArgb(145, 161, 161);
            btCamera1.ForeColor1 = Color.FromArgb(0, 33, 44);
            btCamera1.Image = (Image)resources.GetObject("btCamera1.Image");
            btCamera1.ImagePadding = new Padding(8, 0, 0, 0);
            btCamera1.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.LEFT;
            btCamera1.ImageSize = 24;
            btCamera1.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Center;
            btCamera1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            btCamera1.Location = new Point(6, 6);
            btCamera1.Margin = new Padding(1);
            btCamera1.Name = "btCamera1";
            btCamera1.ShowTag = false;
            btCamera1.Size = new Size(399, 34);
            btCamera1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            btCamera1.TabIndex = 0;
            btCamera1.TagColor = Color.FromArgb(218, 66, 129);
            btCamera1.TagOffset = 5;
            btCamera1.TagPadding = 3;
            btCamera1.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.TOP;
            btCamera1.TagWidth = 5;
            btCamera1.Text = "카메라 1";
            btCamera1.TextAlignment = StringAlignment.Center;
            btCamera1.Click += btCamera1_Click;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.BackColor = Color.Transparent;
            panel1.BorderColor = Color.Gray;
            panel1.BorderCorners = WELDEFEN.UIControls.BorderCorners.BottomLeft | WELDEFEN.UIControls.BorderCorners.BottomRight;
            panel1.BorderRadius = 5;
            panel1.BorderWidth = 0;
            panel1.ContentBackColor = Color.FromArgb(0, 55, 66);
            panel1.ContentBackColor1 = Color.FromArgb(0, 142, 212);
            panel1.Controls.Add(propertyGrid1);
            panel1.DebugMode = false;
            panel1.EnableClick = true;
            panel1.EnableDoubleClick = true;
            panel1.Font = new Font("Segoe UI", 12F);
            panel1.ForeColor = Color.FromArgb(145, 161, 161);
            panel1.ForeColor1 = Color.FromArgb(0, 33, 44);
            panel1.Image = null;
            panel1.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Center;
            panel1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            panel1.Location = new Point(6, 73);
            panel1.Margin = new Padding(1, 0, 1, 1);
            panel1.Name = "panel1";
            panel1.Size = new Size(399, 203);
            panel1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            panel1.TabIndex = 4;
            // 
            // propertyGrid1
            // 
            propertyGrid1.BackColor = Color.FromArgb(0, 44, 55);
            propertyGrid1.CategoryForeColor = Color.FromArgb(0, 142, 212);
            propertyGrid1.CategorySplitterColor = Color.FromArgb(0, 33, 44);
            propertyGrid1.CommandsActiveLinkColor = Color.FromArgb(0, 142, 212);
            propertyGrid1.CommandsBackColor = Color.FromArgb(0, 33, 44);
            propertyGrid1.CommandsBorderColor = Color.FromArgb(0, 33, 44);
            propertyGrid1.CommandsDisabledLinkColor = Color.FromArgb(0, 54, 66);
            propertyGrid1.CommandsForeColor = Color.FromArgb(0, 44, 55);
            propertyGrid1.CommandsLinkColor = Color.FromArgb(0, 142, 212);
            propertyGrid1.DisabledItemForeColor = Color.FromArgb(85, 110, 118);
            propertyGrid1.Dock = DockStyle.Fill;
            propertyGrid1.Font = new Font("Segoe UI", 12F);
            propertyGrid1.HelpBackColor = Color.FromArgb(0, 33, 44);
            propertyGrid1.HelpBorderColor = Color.FromArgb(0, 33, 44);
            propertyGrid1.HelpForeColor = Color.FromArgb(85, 110, 118);
            propertyGrid1.HelpVisible = false;
            propertyGrid1.LineColor = Color.FromArgb(0, 54, 66);
            propertyGrid1.Location = new Point(0, 0);
            propertyGrid1.Margin = new Padding(5);
            propertyGrid1.Name = "propertyGrid1";
            propertyGrid1.PropertySort = PropertySort.Categorized;
            propertyGrid1.SelectedItemWithFocusBackColor = Color.FromArgb(0, 142, 212);
            propertyGrid1.SelectedItemWithFocusForeColor = Color.FromArgb(0, 33, 44);
            propertyGrid1.Size = new Size(399, 203);
            propertyGrid1.TabIndex = 2;
            propertyGrid1.ToolbarVisible = false;
            propertyGrid1.ViewBackColor = Color.FromArgb(0, 33, 44);
            propertyGrid1.ViewBorderColor = Color.FromArgb(0, 33, 44);
            propertyGrid1.ViewForeColor = Color.FromArgb(239, 231, 212);
            propertyGrid1.PropertyValueChanged += propertyGrid1_PropertyValueChanged_1;
            // 
            // panel2
            // 
            panel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel2.BackColor = Color.Transparent;
            panel2.BorderColor = Color.Gray;
            panel2.BorderCorners = WELDEFEN.UIControls.BorderCorners.BottomLeft | WELDEFEN.UIControls.BorderCorners.BottomRight;
            panel2.BorderRadius = 5;
            panel2.BorderWidth = 0;
            panel2.ContentBackColor = Color.FromArgb(0, 55, 66);
            panel2.ContentBackColor1 = Color.FromArgb(0, 142, 212);
            panel2.Controls.Add(propertyGrid2);
            panel2.DebugMode = false;
            panel2.EnableClick = true;
            panel2.EnableDoubleClick = true;
            panel2.Font = new Font("Segoe UI", 12F);
            panel2.ForeColor = Color.FromArgb(145, 161, 161);
            panel2.ForeColor1 = Color.FromArgb(0, 33, 44);
            panel2.Image = null;
            panel2.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Center;
            panel2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            panel2.Location = new Point(407, 73);
            panel2.Margin = new Padding(1, 0, 1, 1);
            panel2.Name = "panel2";
            panel2.Size = new Size(399, 203);
            panel2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            panel2.TabIndex = 4;
            // 
            // propertyGrid2
            // 
            propertyGrid2.BackColor = Color.FromArgb(0, 44, 55);
            propertyGrid2.CategoryForeColor = Color.FromArgb(0, 142, 212);
            propertyGrid2.CategorySplitterColor = Color.FromArgb(0, 33, 44);
            propertyGrid2.CommandsActiveLinkColor = Color.FromArgb(0, 142, 212);
            propertyGrid2.CommandsBackColor = Color.FromArgb(0, 33, 44);
            propertyGrid2.CommandsBorderColor = Color.FromArgb(0, 33, 44);
            propertyGrid2.CommandsDisabledLinkColor = Color.FromArgb(0, 54, 66);
            propertyGrid2.CommandsForeColor = Color.FromArgb(0, 44, 55);
            propertyGrid2.CommandsLinkColor = Color.FromArgb(0, 142, 212);
            propertyGrid2.DisabledItemForeColor = Color.FromArgb(85, 110, 118);
            propertyGrid2.Dock = DockStyle.Fill;
            propertyGrid2.Font = new Font("Segoe UI", 12F);
            propertyGrid2.HelpBackColor = Color.FromArgb(0, 33, 44);
            propertyGrid2.HelpBorderColor = Color.FromArgb(0, 33, 44);
            propertyGrid2.HelpForeColor = Color.FromArgb(85, 110, 118);
            propertyGrid2.HelpVisible = false;
            propertyGrid2.LineColor = Color.FromArgb(0, 54, 66);
            propertyGrid2.Location = new Point(0, 0);
            propertyGrid2.Margin = new Padding(5);
            propertyGrid2.Name = "propertyGrid2";
            propertyGrid2.PropertySort = PropertySort.Categorized;
            propertyGrid2.SelectedItemWithFocusBackColor = Color.FromArgb(0, 142, 212);
            propertyGrid2.SelectedItemWithFocusForeColor = Color.FromArgb(0, 33, 44);
            propertyGrid2.Size = new Size(399, 203);
            propertyGrid2.TabIndex = 2;
            propertyGrid2.ToolbarVisible = false;
            propertyGrid2.ViewBackColor = Color.FromArgb(0, 33, 44);
            propertyGrid2.ViewBorderColor = Color.FromArgb(0, 33, 44);
            propertyGrid2.ViewForeColor = Color.FromArgb(239, 231, 212);
            propertyGrid2.PropertyValueChanged += propertyGrid2_PropertyValueChanged_1;
            // 
            // btCamera2
            // 
            btCamera2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btCamera2.BackColor = Color.Transparent;
            btCamera2.BorderColor = Color.FromArgb(0, 33, 44);
            btCamera2.BorderCorners = WELDEFEN.UIControls.BorderCorners.TopLeft | WELDEFEN.UIControls.BorderCorners.TopRight | WELDEFEN.UIControls.BorderCorners.BottomLeft | WELDEFEN.UIControls.BorderCorners.BottomRight;
            btCamera2.BorderRadius = 5;
            btCamera2.BorderWidth = 0;
            btCamera2.Checked = false;
            btCamera2.ColorClick = Color.FromArgb(102, 117, 197);
            btCamera2.ColorHover = Color.FromArgb(0, 142, 212);
            btCamera2.ContentBackColor = Color.FromArgb(0, 54, 66);
            btCamera2.ContentBackColor1 = Color.FromArgb(0, 142, 212);
            btCamera2.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            btCamera2.DebugMode = false;
            btCamera2.EnableClick = true;
            btCamera2.EnableDoubleClick = true;
            btCamera2.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            btCamera2.ForeColor = Color.FromArgb(145, 161, 161);
            btCamera2.ForeColor1 = Color.FromArgb(0, 33, 44);
            btCamera2.Image = (Image)resources.GetObject("btCamera2.Image");
            btCamera2.ImagePadding = new Padding(8, 0, 0, 0);
            btCamera2.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.LEFT;
            btCamera2.ImageSize = 24;
            btCamera2.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Center;
            btCamera2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            btCamera2.Location = new Point(407, 6);
            btCamera2.Margin = new Padding(1);
            btCamera2.Name = "btCamera2";
            btCamera2.ShowTag = false;
            btCamera2.Size = new Size(399, 34);
            btCamera2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            btCamera2.TabIndex = 0;
            btCamera2.TagColor = Color.FromArgb(218, 66, 129);
            btCamera2.TagOffset = 5;
            btCamera2.TagPadding = 3;
            btCamera2.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.TOP;
            btCamera2.TagWidth = 5;
            btCamera2.Text = "카메라 2";
            btCamera2.TextAlignment = StringAlignment.Center;
            btCamera2.Click += btCamera2_Click;
            // 
            // lblCam1
            // 
            lblCam1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblCam1.BackColor = Color.Transparent;
            lblCam1.BorderColor = Color.Gray;
            lblCam1.BorderCorners = WELDEFEN.UIControls.BorderCorners.TopLeft | WELDEFEN.UIControls.BorderCorners.TopRight;
            lblCam1.BorderRadius = 5;
            lblCam1.BorderWidth = 0;
            lblCam1.Checked = false;
            lblCam1.ContentBackColor = Color.Transparent;
            lblCam1.ContentBackColor1 = Color.FromArgb(0, 55, 66);
            lblCam1.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            lblCam1.DebugMode = false;
            lblCam1.EnableClick = true;
            lblCam1.EnableDoubleClick = true;
            lblCam1.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblCam1.ForeColor = Color.FromArgb(145, 161, 161);
            lblCam1.ForeColor1 = Color.FromArgb(134, 150, 0);
            lblCam1.Image = null;
            lblCam1.ImagePadding = new Padding(3);
            lblCam1.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.LEFT;
            lblCam1.ImageSize = 24;
            lblCam1.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Center;
            lblCam1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            lblCam1.Location = new Point(6, 42);
            lblCam1.Margin = new Padding(1, 1, 1, 0);
            lblCam1.Name = "lblCam1";
            lblCam1.ShowTag = false;
            lblCam1.Size = new Size(399, 31);
            lblCam1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            lblCam1.TabIndex = 5;
            lblCam1.TagColor = Color.FromArgb(218, 66, 129);
            lblCam1.TagOffset = 5;
            lblCam1.TagPadding = 3;
            lblCam1.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.LEFT;
            lblCam1.TagWidth = 5;
            lblCam1.Text = "오프라인";
            lblCam1.TextAlignment = StringAlignment.Center;
            // 
            // lblCam2
            // 
            lblCam2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblCam2.BackColor = Color.Transparent;
            lblCam2.BorderColor = Color.Gray;
            lblCam2.BorderCorners = WELDEFEN.UIControls.BorderCorners.TopLeft | WELDEFEN.UIControls.BorderCorners.TopRight;
            lblCam2.BorderRadius = 5;
            lblCam2.BorderWidth = 0;
            lblCam2.Checked = false;
            lblCam2.ContentBackColor = Color.Transparent;
            lblCam2.ContentBackColor1 = Color.FromArgb(0, 55, 66);
            lblCam2.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            lblCam2.DebugMode = false;
            lblCam2.EnableClick = true;
            lblCam2.EnableDoubleClick = true;
            lblCam2.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblCam2.ForeColor = Color.FromArgb(145, 161, 161);
            lblCam2.ForeColor1 = Color.FromArgb(134, 150, 0);
            lblCam2.Image = null;
            lblCam2.ImagePadding = new Padding(3);
            lblCam2.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.LEFT;
            lblCam2.ImageSize = 24;
            lblCam2.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Center;
            lblCam2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            lblCam2.Location = new Point(407, 42);
            lblCam2.Margin = new Padding(1, 1, 1, 0);
            lblCam2.Name = "lblCam2";
            lblCam2.ShowTag = false;
            lblCam2.Size = new Size(399, 31);
            lblCam2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            lblCam2.TabIndex = 5;
            lblCam2.TagColor = Color.FromArgb(218, 66, 129);
            lblCam2.TagOffset = 5;
            lblCam2.TagPadding = 3;
            lblCam2.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.LEFT;
            lblCam2.TagWidth = 5;
            lblCam2.Text = "오프라인";
            lblCam2.TextAlignment = StringAlignment.Center;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 2);
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 128F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 128F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Controls.Add(btLoad, 0, 0);
            tableLayoutPanel2.Controls.Add(btSave, 2, 0);
            tableLayoutPanel2.Location = new Point(8, 547);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new Size(796, 42);
            tableLayoutPanel2.TabIndex = 3;
            // 
            // btLoad
            // 
            btLoad.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btLoad.BackColor = Color.Transparent;
            btLoad.BorderColor = Color.FromArgb(0, 33, 44);
            btLoad.BorderCorners = WELDEFEN.UIControls.BorderCorners.TopLeft | WELDEFEN.UIControls.BorderCorners.TopRight | WELDEFEN.UIControls.BorderCorners.BottomLeft | WELDEFEN.UIControls.BorderCorners.BottomRight;
            btLoad.BorderRadius = 5;
            btLoad.BorderWidth = 0;
            btLoad.Checked = false;
            btLoad.ColorClick = Color.FromArgb(102, 117, 197);
            btLoad.ColorHover = Color.FromArgb(0, 142, 212);
            btLoad.ContentBackColor = Color.FromArgb(0, 54, 66);
            btLoad.ContentBackColor1 = Color.FromArgb(0, 142, 212);
            btLoad.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            btLoad.DebugMode = false;
            btLoad.EnableClick = true;
            btLoad.EnableDoubleClick = true;
            btLoad.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            btLoad.ForeColor = Color.FromArgb(145, 161, 161);
            btLoad.ForeColor1 = Color.FromArgb(0, 33, 44);
            btLoad.Image = Properties.Resources.load_24;
            btLoad.ImagePadding = new Padding(5, 0, 5, 0);
            btLoad.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.LEFT;
            btLoad.ImageSize = 24;
            btLoad.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Center;
            btLoad.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            btLoad.Location = new Point(1, 1);
            btLoad.Margin = new Padding(1);
            btLoad.Name = "btLoad";
            btLoad.ShowTag = false;
            btLoad.Size = new Size(126, 40);
            btLoad.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            btLoad.TabIndex = 0;
            btLoad.TagColor = Color.FromArgb(218, 66, 129);
            btLoad.TagOffset = 5;
            btLoad.TagPadding = 3;
            btLoad.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.TOP;
            btLoad.TagWidth = 5;
            btLoad.Text = "구성로드";
            btLoad.TextAlignment = StringAlignment.Center;
            btLoad.Click += btLoad_Click;
            // 
            // btSave
            // 
            btSave.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btSave.BackColor = Color.Transparent;
            btSave.BorderColor = Color.FromArgb(0, 33, 44);
            btSave.BorderCorners = WELDEFEN.UIControls.BorderCorners.TopLeft | WELDEFEN.UIControls.BorderCorners.TopRight | WELDEFEN.UIControls.BorderCorners.BottomLeft | WELDEFEN.UIControls.BorderCorners.BottomRight;
            btSave.BorderRadius = 5;
            btSave.BorderWidth = 0;
            btSave.Checked = false;
            btSave.ColorClick = Color.FromArgb(102, 117, 197);
            btSave.ColorHover = Color.FromArgb(0, 142, 212);
            btSave.ContentBackColor = Color.FromArgb(0, 54, 66);
            btSave.ContentBackColor1 = Color.FromArgb(0, 142, 212);
            btSave.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            btSave.DebugMode = false;
            btSave.EnableClick = true;
            btSave.EnableDoubleClick = true;
            btSave.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            btSave.ForeColor = Color.FromArgb(145, 161, 161);
            btSave.ForeColor1 = Color.FromArgb(0, 33, 44);
            btSave.Image = Properties.Resources.save_24;
            btSave.ImagePadding = new Padding(5, 0, 5, 0);
            btSave.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.LEFT;
            btSave.ImageSize = 24;
            btSave.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Center;
            btSave.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            btSave.Location = new Point(669, 1);
            btSave.Margin = new Padding(1);
            btSave.Name = "btSave";
            btSave.ShowTag = false;
            btSave.Size = new Size(126, 40);
            btSave.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            btSave.TabIndex = 0;
            btSave.TagColor = Color.FromArgb(218, 66, 129);
            btSave.TagOffset = 5;
            btSave.TagPadding = 3;
            btSave.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.TOP;
            btSave.TagWidth = 5;
            btSave.Text = "구성 저장";
            btSave.TextAlignment = StringAlignment.Center;
            btSave.Click += btSave_Click;
            // 
            // imageView1
            // 
            imageView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            imageView1.BackColor = Color.Transparent;
            imageView1.BorderColor = Color.FromArgb(85, 110, 118);
            imageView1.BorderCorners = WELDEFEN.UIControls.BorderCorners.TopLeft | WELDEFEN.UIControls.BorderCorners.TopRight | WELDEFEN.UIControls.BorderCorners.BottomLeft | WELDEFEN.UIControls.BorderCorners.BottomRight;
            imageView1.BorderRadius = 10;
            imageView1.BorderWidth = 3;
            imageView1.ContentBackColor = Color.FromArgb(0, 55, 66);
            imageView1.ContentBackColor1 = Color.FromArgb(0, 142, 212);
            imageView1.DebugMode = false;
            imageView1.EnableClick = true;
            imageView1.EnableDoubleClick = true;
            imageView1.Font = new Font("Segoe UI", 12F);
            imageView1.ForeColor = Color.FromArgb(145, 161, 161);
            imageView1.ForeColor1 = Color.FromArgb(0, 33, 44);
            imageView1.Image = null;
            imageView1.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.BestFit;
            imageView1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            imageView1.Location = new Point(6, 278);
            imageView1.Margin = new Padding(1);
            imageView1.Name = "imageView1";
            imageView1.Size = new Size(399, 265);
            imageView1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            imageView1.TabIndex = 6;
            // 
            // imageView2
            // 
            imageView2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            imageView2.BackColor = Color.Transparent;
            imageView2.BorderColor = Color.FromArgb(85, 110, 118);
            imageView2.BorderCorners = WELDEFEN.UIControls.BorderCorners.TopLeft | WELDEFEN.UIControls.BorderCorners.TopRight | WELDEFEN.UIControls.BorderCorners.BottomLeft | WELDEFEN.UIControls.BorderCorners.BottomRight;
            imageView2.BorderRadius = 10;
            imageView2.BorderWidth = 3;
            imageView2.ContentBackColor = Color.FromArgb(0, 55, 66);
            imageView2.ContentBackColor1 = Color.FromArgb(0, 142, 212);
            imageView2.DebugMode = false;
            imageView2.EnableClick = true;
            imageView2.EnableDoubleClick = true;
            imageView2.Font = new Font("Segoe UI", 12F);
            imageView2.ForeColor = Color.FromArgb(145, 161, 161);
            imageView2.ForeColor1 = Color.FromArgb(0, 33, 44);
            imageView2.Image = null;
            imageView2.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.BestFit;
            imageView2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            imageView2.Location = new Point(407, 278);
            imageView2.Margin = new Padding(1);
            imageView2.Name = "imageView2";
            imageView2.Size = new Size(399, 265);
            imageView2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            imageView2.TabIndex = 6;
            // 
            // CameraSettingUI
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(tableLayoutPanel1);
            Name = "CameraSettingUI";
            Size = new Size(812, 597);
            tableLayoutPanel1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
