namespace WELDEFEN.App.SealerInspection.Dialogs
{
    partial class FormLogin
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new WELDEFEN.UIControls.Label();
            this.panel1 = new WELDEFEN.UIControls.Panel();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.label2 = new WELDEFEN.UIControls.Label();
            this.panel2 = new WELDEFEN.UIControls.Panel();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new WELDEFEN.UIControls.Button();
            this.button2 = new WELDEFEN.UIControls.Button();
            this.button3 = new WELDEFEN.UIControls.Button();
            this.button4 = new WELDEFEN.UIControls.Button();
            this.btOK = new WELDEFEN.UIControls.Button();
            this.button5 = new WELDEFEN.UIControls.Button();
            this.button6 = new WELDEFEN.UIControls.Button();
            this.button7 = new WELDEFEN.UIControls.Button();
            this.button8 = new WELDEFEN.UIControls.Button();
            this.button9 = new WELDEFEN.UIControls.Button();
            this.button10 = new WELDEFEN.UIControls.Button();
            this.button11 = new WELDEFEN.UIControls.Button();
            this.panel3 = new WELDEFEN.UIControls.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 128F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 256F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(457, 464);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.BorderColor = System.Drawing.Color.Gray;
            this.label1.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.label1.BorderRadius = 0;
            this.label1.BorderWidth = 0;
            this.label1.Checked = false;
            this.label1.ContentBackColor = System.Drawing.Color.Transparent;
            this.label1.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.label1.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.label1.DebugMode = false;
            this.label1.EnableClick = true;
            this.label1.EnableDoubleClick = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.label1.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.label1.Image = WELDEFEN.App.SealerInspection.Properties.Resources.user_24;
            this.label1.ImagePadding = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.label1.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.label1.ImageSize = 24;
            this.label1.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.label1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.label1.Location = new System.Drawing.Point(36, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.ShowTag = false;
            this.label1.Size = new System.Drawing.Size(128, 32);
            this.label1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.label1.TabIndex = 0;
            this.label1.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.label1.TagOffset = 5;
            this.label1.TagPadding = 3;
            this.label1.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.label1.TagWidth = 5;
            this.label1.Text = "사용자";
            this.label1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BorderColor = System.Drawing.Color.Gray;
            this.panel1.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.panel1.BorderRadius = 5;
            this.panel1.BorderWidth = 0;
            this.panel1.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.panel1.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.panel1.Controls.Add(this.tbUsername);
            this.panel1.DebugMode = false;
            this.panel1.EnableClick = true;
            this.panel1.EnableDoubleClick = true;
            this.panel1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.panel1.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.panel1.Image = null;
            this.panel1.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.panel1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.panel1.Location = new System.Drawing.Point(164, 32);
            this.panel1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(5);
            this.panel1.Size = new System.Drawing.Size(256, 31);
            this.panel1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.panel1.TabIndex = 2;
            // 
            // tbUsername
            // 
            this.tbUsername.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.tbUsername.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbUsername.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbUsername.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tbUsername.ForeColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.tbUsername.Location = new System.Drawing.Point(5, 5);
            this.tbUsername.Margin = new System.Windows.Forms.Padding(0);
            this.tbUsername.Multiline = true;
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.ReadOnly = true;
            this.tbUsername.Size = new System.Drawing.Size(246, 21);
            this.tbUsername.TabIndex = 1;
            this.tbUsername.Text = "Admin";
            this.tbUsername.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.BorderColor = System.Drawing.Color.Gray;
            this.label2.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.label2.BorderRadius = 0;
            this.label2.BorderWidth = 0;
            this.label2.Checked = false;
            this.label2.ContentBackColor = System.Drawing.Color.Transparent;
            this.label2.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.label2.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.label2.DebugMode = false;
            this.label2.EnableClick = true;
            this.label2.EnableDoubleClick = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.label2.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.label2.Image = WELDEFEN.App.SealerInspection.Properties.Resources.password_24;
            this.label2.ImagePadding = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.label2.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.label2.ImageSize = 24;
            this.label2.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.label2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.label2.Location = new System.Drawing.Point(36, 64);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.ShowTag = false;
            this.label2.Size = new System.Drawing.Size(128, 32);
            this.label2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.label2.TabIndex = 0;
            this.label2.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.label2.TagOffset = 5;
            this.label2.TagPadding = 3;
            this.label2.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.label2.TagWidth = 5;
            this.label2.Text = "비밀번호";
            this.label2.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BorderColor = System.Drawing.Color.Gray;
            this.panel2.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.panel2.BorderRadius = 5;
            this.panel2.BorderWidth = 0;
            this.panel2.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.panel2.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.panel2.Controls.Add(this.tbPassword);
            this.panel2.DebugMode = false;
            this.panel2.EnableClick = true;
            this.panel2.EnableDoubleClick = true;
            this.panel2.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.panel2.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.panel2.Image = null;
            this.panel2.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.panel2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.panel2.Location = new System.Drawing.Point(164, 65);
            this.panel2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(5);
            this.panel2.Size = new System.Drawing.Size(256, 31);
            this.panel2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.panel2.TabIndex = 2;
            // 
            // tbPassword
            // 
            this.tbPassword.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.tbPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbPassword.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tbPassword.ForeColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.tbPassword.Location = new System.Drawing.Point(5, 5);
            this.tbPassword.Margin = new System.Windows.Forms.Padding(0);
            this.tbPassword.Multiline = false;
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '⚫';
            this.tbPassword.Size = new System.Drawing.Size(246, 21);
            this.tbPassword.TabIndex = 1;
            this.tbPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbPassword_KeyDown);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.Controls.Add(this.button1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.button2, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.button3, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.button4, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.btOK, 2, 4);
            this.tableLayoutPanel2.Controls.Add(this.button5, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.button6, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.button7, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.button8, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.button9, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.button10, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.button11, 0, 4);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(39, 99);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 5;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(378, 330);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button1.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button1.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button1.BorderRadius = 10;
            this.button1.BorderWidth = 3;
            this.button1.Checked = false;
            this.button1.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button1.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button1.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button1.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button1.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button1.DebugMode = false;
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.EnableClick = true;
            this.button1.EnableDoubleClick = false;
            this.button1.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button1.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button1.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button1.Image = null;
            this.button1.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button1.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button1.ImageSize = 24;
            this.button1.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button1.Location = new System.Drawing.Point(0, 16);
            this.button1.Margin = new System.Windows.Forms.Padding(0);
            this.button1.Name = "button1";
            this.button1.ShowTag = false;
            this.button1.Size = new System.Drawing.Size(126, 78);
            this.button1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button1.TabIndex = 0;
            this.button1.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button1.TagOffset = 5;
            this.button1.TagPadding = 3;
            this.button1.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button1.TagWidth = 5;
            this.button1.Text = "1";
            this.button1.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button2.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button2.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button2.BorderRadius = 10;
            this.button2.BorderWidth = 3;
            this.button2.Checked = false;
            this.button2.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button2.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button2.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button2.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button2.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button2.DebugMode = false;
            this.button2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button2.EnableClick = true;
            this.button2.EnableDoubleClick = false;
            this.button2.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button2.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button2.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button2.Image = null;
            this.button2.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button2.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button2.ImageSize = 24;
            this.button2.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button2.Location = new System.Drawing.Point(126, 16);
            this.button2.Margin = new System.Windows.Forms.Padding(0);
            this.button2.Name = "button2";
            this.button2.ShowTag = false;
            this.button2.Size = new System.Drawing.Size(126, 78);
            this.button2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button2.TabIndex = 0;
            this.button2.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button2.TagOffset = 5;
            this.button2.TagPadding = 3;
            this.button2.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button2.TagWidth = 5;
            this.button2.Text = "2";
            this.button2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button3.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button3.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button3.BorderRadius = 10;
            this.button3.BorderWidth = 3;
            this.button3.Checked = false;
            this.button3.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button3.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button3.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button3.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button3.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button3.DebugMode = false;
            this.button3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button3.EnableClick = true;
            this.button3.EnableDoubleClick = false;
            this.button3.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button3.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button3.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button3.Image = null;
            this.button3.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button3.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button3.ImageSize = 24;
            this.button3.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button3.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button3.Location = new System.Drawing.Point(252, 16);
            this.button3.Margin = new System.Windows.Forms.Padding(0);
            this.button3.Name = "button3";
            this.button3.ShowTag = false;
            this.button3.Size = new System.Drawing.Size(126, 78);
            this.button3.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button3.TabIndex = 0;
            this.button3.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button3.TagOffset = 5;
            this.button3.TagPadding = 3;
            this.button3.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button3.TagWidth = 5;
            this.button3.Text = "3";
            this.button3.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button4
            // 
            this.button4.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button4.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button4.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button4.BorderRadius = 10;
            this.button4.BorderWidth = 3;
            this.button4.Checked = false;
            this.button4.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button4.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button4.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button4.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button4.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button4.DebugMode = false;
            this.button4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button4.EnableClick = true;
            this.button4.EnableDoubleClick = false;
            this.button4.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button4.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button4.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button4.Image = null;
            this.button4.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button4.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button4.ImageSize = 24;
            this.button4.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button4.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button4.Location = new System.Drawing.Point(0, 94);
            this.button4.Margin = new System.Windows.Forms.Padding(0);
            this.button4.Name = "button4";
            this.button4.ShowTag = false;
            this.button4.Size = new System.Drawing.Size(126, 78);
            this.button4.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button4.TabIndex = 0;
            this.button4.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button4.TagOffset = 5;
            this.button4.TagPadding = 3;
            this.button4.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button4.TagWidth = 5;
            this.button4.Text = "4";
            this.button4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button4.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // btOK
            // 
            this.btOK.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btOK.BorderColor = System.Drawing.Color.FromArgb(134, 150, 0);
            this.btOK.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.btOK.BorderRadius = 5;
            this.btOK.BorderWidth = 3;
            this.btOK.Checked = false;
            this.btOK.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.btOK.ColorHover = System.Drawing.Color.FromArgb(134, 150, 0);
            this.btOK.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.btOK.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.btOK.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.btOK.DebugMode = false;
            this.btOK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btOK.EnableClick = true;
            this.btOK.EnableDoubleClick = true;
            this.btOK.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.btOK.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.btOK.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.btOK.Image = null;
            this.btOK.ImagePadding = new System.Windows.Forms.Padding(3);
            this.btOK.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btOK.ImageSize = 24;
            this.btOK.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.btOK.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.btOK.Location = new System.Drawing.Point(252, 250);
            this.btOK.Margin = new System.Windows.Forms.Padding(0);
            this.btOK.Name = "btOK";
            this.btOK.ShowTag = false;
            this.btOK.Size = new System.Drawing.Size(126, 80);
            this.btOK.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.btOK.TabIndex = 3;
            this.btOK.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.btOK.TagOffset = 5;
            this.btOK.TagPadding = 3;
            this.btOK.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.btOK.TagWidth = 5;
            this.btOK.Text = "확인";
            this.btOK.TextAlignment = System.Drawing.StringAlignment.Center;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // button5
            // 
            this.button5.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button5.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button5.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button5.BorderRadius = 10;
            this.button5.BorderWidth = 3;
            this.button5.Checked = false;
            this.button5.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button5.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button5.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button5.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button5.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button5.DebugMode = false;
            this.button5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button5.EnableClick = true;
            this.button5.EnableDoubleClick = false;
            this.button5.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button5.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button5.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button5.Image = null;
            this.button5.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button5.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button5.ImageSize = 24;
            this.button5.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button5.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button5.Location = new System.Drawing.Point(126, 94);
            this.button5.Margin = new System.Windows.Forms.Padding(0);
            this.button5.Name = "button5";
            this.button5.ShowTag = false;
            this.button5.Size = new System.Drawing.Size(126, 78);
            this.button5.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button5.TabIndex = 0;
            this.button5.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button5.TagOffset = 5;
            this.button5.TagPadding = 3;
            this.button5.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button5.TagWidth = 5;
            this.button5.Text = "5";
            this.button5.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button5.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button6
            // 
            this.button6.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button6.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button6.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button6.BorderRadius = 10;
            this.button6.BorderWidth = 3;
            this.button6.Checked = false;
            this.button6.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button6.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button6.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button6.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button6.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button6.DebugMode = false;
            this.button6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button6.EnableClick = true;
            this.button6.EnableDoubleClick = false;
            this.button6.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button6.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button6.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button6.Image = null;
            this.button6.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button6.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button6.ImageSize = 24;
            this.button6.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button6.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button6.Location = new System.Drawing.Point(252, 94);
            this.button6.Margin = new System.Windows.Forms.Padding(0);
            this.button6.Name = "button6";
            this.button6.ShowTag = false;
            this.button6.Size = new System.Drawing.Size(126, 78);
            this.button6.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button6.TabIndex = 0;
            this.button6.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button6.TagOffset = 5;
            this.button6.TagPadding = 3;
            this.button6.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button6.TagWidth = 5;
            this.button6.Text = "6";
            this.button6.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button6.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button7
            // 
            this.button7.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button7.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button7.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button7.BorderRadius = 10;
            this.button7.BorderWidth = 3;
            this.button7.Checked = false;
            this.button7.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button7.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button7.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button7.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button7.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button7.DebugMode = false;
            this.button7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button7.EnableClick = true;
            this.button7.EnableDoubleClick = false;
            this.button7.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button7.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button7.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button7.Image = null;
            this.button7.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button7.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button7.ImageSize = 24;
            this.button7.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button7.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button7.Location = new System.Drawing.Point(0, 172);
            this.button7.Margin = new System.Windows.Forms.Padding(0);
            this.button7.Name = "button7";
            this.button7.ShowTag = false;
            this.button7.Size = new System.Drawing.Size(126, 78);
            this.button7.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button7.TabIndex = 0;
            this.button7.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button7.TagOffset = 5;
            this.button7.TagPadding = 3;
            this.button7.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button7.TagWidth = 5;
            this.button7.Text = "7";
            this.button7.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button7.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button8
            // 
            this.button8.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button8.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button8.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button8.BorderRadius = 10;
            this.button8.BorderWidth = 3;
            this.button8.Checked = false;
            this.button8.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button8.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button8.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button8.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button8.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button8.DebugMode = false;
            this.button8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button8.EnableClick = true;
            this.button8.EnableDoubleClick = false;
            this.button8.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button8.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button8.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button8.Image = null;
            this.button8.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button8.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button8.ImageSize = 24;
            this.button8.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button8.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button8.Location = new System.Drawing.Point(126, 172);
            this.button8.Margin = new System.Windows.Forms.Padding(0);
            this.button8.Name = "button8";
            this.button8.ShowTag = false;
            this.button8.Size = new System.Drawing.Size(126, 78);
            this.button8.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button8.TabIndex = 0;
            this.button8.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button8.TagOffset = 5;
            this.button8.TagPadding = 3;
            this.button8.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button8.TagWidth = 5;
            this.button8.Text = "8";
            this.button8.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button8.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button9
            // 
            this.button9.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button9.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button9.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button9.BorderRadius = 10;
            this.button9.BorderWidth = 3;
            this.button9.Checked = false;
            this.button9.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button9.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button9.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button9.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button9.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button9.DebugMode = false;
            this.button9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button9.EnableClick = true;
            this.button9.EnableDoubleClick = false;
            this.button9.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button9.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button9.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button9.Image = null;
            this.button9.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button9.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button9.ImageSize = 24;
            this.button9.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button9.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button9.Location = new System.Drawing.Point(252, 172);
            this.button9.Margin = new System.Windows.Forms.Padding(0);
            this.button9.Name = "button9";
            this.button9.ShowTag = false;
            this.button9.Size = new System.Drawing.Size(126, 78);
            this.button9.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button9.TabIndex = 0;
            this.button9.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button9.TagOffset = 5;
            this.button9.TagPadding = 3;
            this.button9.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button9.TagWidth = 5;
            this.button9.Text = "9";
            this.button9.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button9.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button10
            // 
            this.button10.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button10.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button10.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button10.BorderRadius = 10;
            this.button10.BorderWidth = 3;
            this.button10.Checked = false;
            this.button10.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button10.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button10.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button10.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button10.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button10.DebugMode = false;
            this.button10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button10.EnableClick = true;
            this.button10.EnableDoubleClick = false;
            this.button10.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button10.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button10.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button10.Image = null;
            this.button10.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button10.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button10.ImageSize = 24;
            this.button10.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button10.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button10.Location = new System.Drawing.Point(126, 250);
            this.button10.Margin = new System.Windows.Forms.Padding(0);
            this.button10.Name = "button10";
            this.button10.ShowTag = false;
            this.button10.Size = new System.Drawing.Size(126, 80);
            this.button10.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button10.TabIndex = 0;
            this.button10.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button10.TagOffset = 5;
            this.button10.TagPadding = 3;
            this.button10.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button10.TagWidth = 5;
            this.button10.Text = "0";
            this.button10.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button10.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button1_MouseClick);
            // 
            // button11
            // 
            this.button11.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button11.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button11.BorderCorners = WELDEFEN.UIControls.BorderCorners.All;
            this.button11.BorderRadius = 10;
            this.button11.BorderWidth = 3;
            this.button11.Checked = false;
            this.button11.ColorClick = System.Drawing.Color.FromArgb(0, 54, 66);
            this.button11.ColorHover = System.Drawing.Color.FromArgb(85, 110, 118);
            this.button11.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.button11.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.button11.CurrentDisplayStyle = WELDEFEN.UIControls.Label.DisplayStyle.Normal;
            this.button11.DebugMode = false;
            this.button11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button11.EnableClick = true;
            this.button11.EnableDoubleClick = true;
            this.button11.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold);
            this.button11.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.button11.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.button11.Image = null;
            this.button11.ImagePadding = new System.Windows.Forms.Padding(3);
            this.button11.ImagePosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button11.ImageSize = 24;
            this.button11.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.button11.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.button11.Location = new System.Drawing.Point(0, 250);
            this.button11.Margin = new System.Windows.Forms.Padding(0);
            this.button11.Name = "button11";
            this.button11.ShowTag = false;
            this.button11.Size = new System.Drawing.Size(126, 80);
            this.button11.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.button11.TabIndex = 0;
            this.button11.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.button11.TagOffset = 5;
            this.button11.TagPadding = 3;
            this.button11.TagPosition = WELDEFEN.UIControls.Label.ImgPosition.Left;
            this.button11.TagWidth = 5;
            this.button11.Text = "CLR";
            this.button11.TextAlignment = System.Drawing.StringAlignment.Center;
            this.button11.Click += new System.EventHandler(this.button11_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.BorderColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.panel3.BorderCorners = WELDEFEN.UIControls.BorderCorners.None;
            this.panel3.BorderRadius = 0;
            this.panel3.BorderWidth = 3;
            this.panel3.ContentBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.panel3.ContentBackColor1 = System.Drawing.Color.FromArgb(0, 142, 212);
            this.panel3.Controls.Add(this.tableLayoutPanel1);
            this.panel3.DebugMode = false;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.EnableClick = true;
            this.panel3.EnableDoubleClick = true;
            this.panel3.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panel3.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.panel3.ForeColor1 = System.Drawing.Color.FromArgb(0, 33, 44);
            this.panel3.Image = null;
            this.panel3.ImageSizeMode = WELDEFEN.UIControls.UIControl.SizeMode.Zoom;
            this.panel3.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(457, 464);
            this.panel3.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.panel3.TabIndex = 1;
            // 
            // FormLogin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.ClientSize = new System.Drawing.Size(457, 464);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximumSize = new System.Drawing.Size(457, 464);
            this.MinimumSize = new System.Drawing.Size(457, 464);
            this.Name = "FormLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormLogin";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private WELDEFEN.UIControls.Label label1;
        private WELDEFEN.UIControls.Label label2;
        private WELDEFEN.UIControls.Panel panel1;
        private System.Windows.Forms.TextBox tbUsername;
        private WELDEFEN.UIControls.Panel panel2;
        private System.Windows.Forms.TextBox tbPassword;
        private WELDEFEN.UIControls.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private WELDEFEN.UIControls.Button button1;
        private WELDEFEN.UIControls.Button button2;
        private WELDEFEN.UIControls.Button button3;
        private WELDEFEN.UIControls.Button button4;
        private WELDEFEN.UIControls.Button btOK;
        private WELDEFEN.UIControls.Button button5;
        private WELDEFEN.UIControls.Button button6;
        private WELDEFEN.UIControls.Button button7;
        private WELDEFEN.UIControls.Button button8;
        private WELDEFEN.UIControls.Button button9;
        private WELDEFEN.UIControls.Button button10;
        private WELDEFEN.UIControls.Button button11;
    }
}
