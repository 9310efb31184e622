namespace WELDEFEN.Common
{
	partial class FormMakeModel
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lbl_RobotPose = new Abeo.Controls.FlatLabel();
			bt_SAVE = new Abeo.Controls.FlatButton();
			flowpanel = new System.Windows.Forms.FlowLayoutPanel();
			btClear = new Abeo.Controls.FlatButton();
			SuspendLayout();
			// 
			// lbl_RobotPose
			// 
			lbl_RobotPose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			lbl_RobotPose.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
			lbl_RobotPose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			lbl_RobotPose.Font = new System.Drawing.Font("Consolas", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			lbl_RobotPose.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
			lbl_RobotPose.Location = new System.Drawing.Point(12, 379);
			lbl_RobotPose.Name = "lbl_RobotPose";
			lbl_RobotPose.RuntimeEditable = true;
			lbl_RobotPose.Size = new System.Drawing.Size(712, 82);
			lbl_RobotPose.TabIndex = 1;
			lbl_RobotPose.Text = "RobotPose";
			lbl_RobotPose.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// bt_SAVE
			// 
			bt_SAVE.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			bt_SAVE.BorderColor = System.Drawing.Color.Empty;
			bt_SAVE.BorderSize = 0;
			bt_SAVE.FlatAppearance.BorderSize = 0;
			bt_SAVE.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
			bt_SAVE.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
			bt_SAVE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			bt_SAVE.Font = new System.Drawing.Font("Segoe UI", 12F);
			bt_SAVE.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
			bt_SAVE.Location = new System.Drawing.Point(641, 14);
			bt_SAVE.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			bt_SAVE.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
			bt_SAVE.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
			bt_SAVE.Name = "bt_SAVE";
			bt_SAVE.Size = new System.Drawing.Size(82, 32);
			bt_SAVE.TabIndex = 3;
			bt_SAVE.Text = "SAVE";
			bt_SAVE.UseVisualStyleBackColor = false;
			bt_SAVE.Click += bt_SAVE_Click;
			// 
			// flowpanel
			// 
			flowpanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			flowpanel.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
			flowpanel.Location = new System.Drawing.Point(12, 54);
			flowpanel.Name = "flowpanel";
			flowpanel.Size = new System.Drawing.Size(712, 318);
			flowpanel.TabIndex = 4;
			// 
			// btClear
			// 
			btClear.BorderColor = System.Drawing.Color.Empty;
			btClear.BorderSize = 0;
			btClear.FlatAppearance.BorderSize = 0;
			btClear.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
			btClear.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
			btClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btClear.Font = new System.Drawing.Font("Segoe UI", 12F);
			btClear.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
			btClear.Location = new System.Drawing.Point(13, 14);
			btClear.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			btClear.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
			btClear.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
			btClear.Name = "btClear";
			btClear.Size = new System.Drawing.Size(82, 32);
			btClear.TabIndex = 5;
			btClear.Text = "CLEAR";
			btClear.UseVisualStyleBackColor = false;
			btClear.Click += btClear_Click;
			// 
			// FormMakeModel
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
			ClientSize = new System.Drawing.Size(736, 470);
			Controls.Add(btClear);
			Controls.Add(flowpanel);
			Controls.Add(bt_SAVE);
			Controls.Add(lbl_RobotPose);
			Name = "FormMakeModel";
			Text = "FormMakeModel";
			ResumeLayout(false);
		}

		#endregion
		private Abeo.Controls.FlatLabel lbl_RobotPose;
		private Abeo.Controls.FlatButton bt_SAVE;
		private System.Windows.Forms.FlowLayoutPanel flowpanel;
		private Abeo.Controls.FlatButton btClear;
	}
}
