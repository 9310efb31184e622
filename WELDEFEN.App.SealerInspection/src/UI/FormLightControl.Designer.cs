namespace WELDEFEN.App.SealerInspection.UI
{
    partial class FormLightControl
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.roundButton1 = new Abeo.Controls.Roundable.RoundButton();
            this.roundButton2 = new Abeo.Controls.Roundable.RoundButton();
            this.SuspendLayout();
            // 
            // roundButton1
            // 
            this.roundButton1.BackColor = System.Drawing.Color.Transparent;
            this.roundButton1.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.roundButton1.BorderCorners = ((Abeo.Controls.Roundable.Corners)((((Abeo.Controls.Roundable.Corners.TopLeft | Abeo.Controls.Roundable.Corners.TopRight) | Abeo.Controls.Roundable.Corners.BottomLeft) | Abeo.Controls.Roundable.Corners.BottomRight)));
            this.roundButton1.BorderRadius = 3;
            this.roundButton1.BorderThickness = 0;
            this.roundButton1.Checked = false;
            this.roundButton1.CheckEnable = false;
            this.roundButton1.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.roundButton1.ContentBackColorChecked = System.Drawing.Color.FromArgb(0, 142, 212);
            this.roundButton1.ContentBackColorMouseDown = System.Drawing.Color.FromArgb(0, 44, 55);
            this.roundButton1.ContentBackColorMouseOver = System.Drawing.Color.FromArgb(0, 66, 77);
            this.roundButton1.ControlToBringToFront = null;
            this.roundButton1.DebugMode = false;
            this.roundButton1.Dock = System.Windows.Forms.DockStyle.Left;
            this.roundButton1.Font = new System.Drawing.Font("Segoe UI Black", 12F, System.Drawing.FontStyle.Bold);
            this.roundButton1.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.roundButton1.ForeColorChecked = System.Drawing.Color.FromArgb(0, 44, 55);
            this.roundButton1.ForeColorMouseDown = System.Drawing.Color.FromArgb(145, 161, 161);
            this.roundButton1.ForeColorMouseOver = System.Drawing.Color.FromArgb(145, 161, 161);
            this.roundButton1.Icon = null;
            this.roundButton1.IconPortion = 0.3F;
            this.roundButton1.IconSize = 24;
            this.roundButton1.IconVisible = false;
            this.roundButton1.Image = null;
            this.roundButton1.ImageSizeMode = Abeo.Controls.Roundable.SizeMode.Contain;
            this.roundButton1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            this.roundButton1.IsExclusive = false;
            this.roundButton1.Location = new System.Drawing.Point(0, 0);
            this.roundButton1.Name = "roundButton1";
            this.roundButton1.Size = new System.Drawing.Size(100, 32);
            this.roundButton1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.roundButton1.TabIndex = 0;
            this.roundButton1.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.roundButton1.TagLocation = Abeo.Controls.Roundable.TagLocation.Right;
            this.roundButton1.TagOffset = 5;
            this.roundButton1.TagVisible = false;
            this.roundButton1.TagWidth = 5;
            this.roundButton1.Text = "조명 ON";
            this.roundButton1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.roundButton1.TextIconRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.roundButton1.Click += new System.EventHandler(this.roundButton1_Click);
            // 
            // roundButton2
            // 
            this.roundButton2.BackColor = System.Drawing.Color.Transparent;
            this.roundButton2.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.roundButton2.BorderCorners = ((Abeo.Controls.Roundable.Corners)((((Abeo.Controls.Roundable.Corners.TopLeft | Abeo.Controls.Roundable.Corners.TopRight) | Abeo.Controls.Roundable.Corners.BottomLeft) | Abeo.Controls.Roundable.Corners.BottomRight)));
            this.roundButton2.BorderRadius = 3;
            this.roundButton2.BorderThickness = 0;
            this.roundButton2.Checked = false;
            this.roundButton2.CheckEnable = false;
            this.roundButton2.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.roundButton2.ContentBackColorChecked = System.Drawing.Color.FromArgb(0, 142, 212);
            this.roundButton2.ContentBackColorMouseDown = System.Drawing.Color.FromArgb(0, 44, 55);
            this.roundButton2.ContentBackColorMouseOver = System.Drawing.Color.FromArgb(0, 66, 77);
            this.roundButton2.ControlToBringToFront = null;
            this.roundButton2.DebugMode = false;
            this.roundButton2.Dock = System.Windows.Forms.DockStyle.Left;
            this.roundButton2.Font = new System.Drawing.Font("Segoe UI Black", 12F, System.Drawing.FontStyle.Bold);
            this.roundButton2.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.roundButton2.ForeColorChecked = System.Drawing.Color.FromArgb(0, 44, 55);
            this.roundButton2.ForeColorMouseDown = System.Drawing.Color.FromArgb(145, 161, 161);
            this.roundButton2.ForeColorMouseOver = System.Drawing.Color.FromArgb(145, 161, 161);
            this.roundButton2.Icon = null;
            this.roundButton2.IconPortion = 0.3F;
            this.roundButton2.IconSize = 24;
            this.roundButton2.IconVisible = false;
            this.roundButton2.Image = null;
            this.roundButton2.ImageSizeMode = Abeo.Controls.Roundable.SizeMode.Contain;
            this.roundButton2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            this.roundButton2.IsExclusive = false;
            this.roundButton2.Location = new System.Drawing.Point(100, 0);
            this.roundButton2.Name = "roundButton2";
            this.roundButton2.Size = new System.Drawing.Size(100, 32);
            this.roundButton2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.roundButton2.TabIndex = 1;
            this.roundButton2.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.roundButton2.TagLocation = Abeo.Controls.Roundable.TagLocation.Right;
            this.roundButton2.TagOffset = 5;
            this.roundButton2.TagVisible = false;
            this.roundButton2.TagWidth = 5;
            this.roundButton2.Text = "조명 OFF";
            this.roundButton2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.roundButton2.TextIconRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.roundButton2.Click += new System.EventHandler(this.roundButton2_Click);
            // 
            // FormLightControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.ClientSize = new System.Drawing.Size(200, 32);
            this.Controls.Add(this.roundButton2);
            this.Controls.Add(this.roundButton1);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximumSize = new System.Drawing.Size(200, 32);
            this.MinimumSize = new System.Drawing.Size(200, 32);
            this.Name = "FormLightControl";
            this.Text = "FormLightControl";
            this.ResumeLayout(false);

        }

        #endregion

        private Abeo.Controls.Roundable.RoundButton roundButton1;
        private Abeo.Controls.Roundable.RoundButton roundButton2;
    }
}
