namespace WELDEFEN.Common
{
    partial class ResultCounterView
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lbl_OK = new Abeo.Controls.FlatLabel();
            this.lbl_NG = new Abeo.Controls.FlatLabel();
            this.lbl_TOTAL = new Abeo.Controls.FlatLabel();
            this.lbl_OKCnt = new Abeo.Controls.FlatLabel();
            this.lbl_NGCnt = new Abeo.Controls.FlatLabel();
            this.lbl_TotalCnt = new Abeo.Controls.FlatLabel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.lbl_OK, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbl_NG, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbl_TOTAL, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbl_OKCnt, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lbl_NGCnt, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lbl_TotalCnt, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(425, 64);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lbl_OK
            // 
            this.lbl_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_OK.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lbl_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_OK.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.lbl_OK.ForeColor = System.Drawing.Color.FromArgb(48, 204, 113);
            this.lbl_OK.Location = new System.Drawing.Point(0, 0);
            this.lbl_OK.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_OK.Name = "lbl_OK";
            this.lbl_OK.Size = new System.Drawing.Size(141, 24);
            this.lbl_OK.TabIndex = 0;
            this.lbl_OK.Text = "OK [100%]";
            this.lbl_OK.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lbl_NG
            // 
            this.lbl_NG.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_NG.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lbl_NG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_NG.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.lbl_NG.ForeColor = System.Drawing.Color.FromArgb(231, 76, 60);
            this.lbl_NG.Location = new System.Drawing.Point(141, 0);
            this.lbl_NG.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_NG.Name = "lbl_NG";
            this.lbl_NG.Size = new System.Drawing.Size(141, 24);
            this.lbl_NG.TabIndex = 0;
            this.lbl_NG.Text = "NG [0%]";
            this.lbl_NG.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lbl_TOTAL
            // 
            this.lbl_TOTAL.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_TOTAL.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lbl_TOTAL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_TOTAL.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.lbl_TOTAL.ForeColor = System.Drawing.Color.FromArgb(129, 148, 150);
            this.lbl_TOTAL.Location = new System.Drawing.Point(282, 0);
            this.lbl_TOTAL.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_TOTAL.Name = "lbl_TOTAL";
            this.lbl_TOTAL.Size = new System.Drawing.Size(143, 24);
            this.lbl_TOTAL.TabIndex = 0;
            this.lbl_TOTAL.Text = "TOTAL";
            this.lbl_TOTAL.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lbl_OKCnt
            // 
            this.lbl_OKCnt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_OKCnt.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lbl_OKCnt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_OKCnt.Font = new System.Drawing.Font("Segoe UI", 22F, System.Drawing.FontStyle.Bold);
            this.lbl_OKCnt.ForeColor = System.Drawing.Color.FromArgb(48, 204, 113);
            this.lbl_OKCnt.Location = new System.Drawing.Point(0, 24);
            this.lbl_OKCnt.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_OKCnt.Name = "lbl_OKCnt";
            this.lbl_OKCnt.Size = new System.Drawing.Size(141, 40);
            this.lbl_OKCnt.TabIndex = 0;
            this.lbl_OKCnt.Text = "88888";
            this.lbl_OKCnt.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbl_NGCnt
            // 
            this.lbl_NGCnt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_NGCnt.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lbl_NGCnt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_NGCnt.Font = new System.Drawing.Font("Segoe UI", 22F, System.Drawing.FontStyle.Bold);
            this.lbl_NGCnt.ForeColor = System.Drawing.Color.FromArgb(231, 76, 60);
            this.lbl_NGCnt.Location = new System.Drawing.Point(141, 24);
            this.lbl_NGCnt.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_NGCnt.Name = "lbl_NGCnt";
            this.lbl_NGCnt.Size = new System.Drawing.Size(141, 40);
            this.lbl_NGCnt.TabIndex = 0;
            this.lbl_NGCnt.Text = "88888";
            this.lbl_NGCnt.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbl_TotalCnt
            // 
            this.lbl_TotalCnt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_TotalCnt.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lbl_TotalCnt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_TotalCnt.Font = new System.Drawing.Font("Segoe UI", 22F, System.Drawing.FontStyle.Bold);
            this.lbl_TotalCnt.ForeColor = System.Drawing.Color.FromArgb(129, 148, 150);
            this.lbl_TotalCnt.Location = new System.Drawing.Point(282, 24);
            this.lbl_TotalCnt.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_TotalCnt.Name = "lbl_TotalCnt";
            this.lbl_TotalCnt.Size = new System.Drawing.Size(143, 40);
            this.lbl_TotalCnt.TabIndex = 0;
            this.lbl_TotalCnt.Text = "88888";
            this.lbl_TotalCnt.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ResultCounterView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ResultCounterView";
            this.Size = new System.Drawing.Size(425, 64);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Abeo.Controls.FlatLabel lbl_OK;
        private Abeo.Controls.FlatLabel lbl_NG;
        private Abeo.Controls.FlatLabel lbl_TOTAL;
        private Abeo.Controls.FlatLabel lbl_OKCnt;
        private Abeo.Controls.FlatLabel lbl_NGCnt;
        private Abeo.Controls.FlatLabel lbl_TotalCnt;
    }
}
