namespace WELDEFEN.Common
{
    partial class ResultSignalLogView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel layout;
        private ResultCounterView counter;
        private LotusAPI.HW.UI.IOPinmapView ioview;
        private LotusAPI.Controls.LogView logview;
        private Abeo.Controls.AdvancedDataGrid dgv;

        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public LotusAPI.Controls.LogView LogView { get => logview; }

        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ResultCounterView Counter { get => counter; }

        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public LotusAPI.HW.UI.IOPinmapView IOMap { get => ioview; }

        [System.ComponentModel.Category("WELDEFEN")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Abeo.Controls.AdvancedDataGrid DataGrid { get => dgv; }

        [System.ComponentModel.Category("WELDEFEN")]
        public int DataGridWidth
        {
            get => (int)layout.ColumnStyles[0].Width;
            set => layout.ColumnStyles[0].Width = value;
        }

        [System.ComponentModel.Category("WELDEFEN")]
        public int IOMapWidth
        {
            get => (int)layout.ColumnStyles[1].Width;
            set => layout.ColumnStyles[1].Width = value;
        }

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
            this.layout = new System.Windows.Forms.TableLayoutPanel();
            this.dgv = new Abeo.Controls.AdvancedDataGrid();
            this.logview = new LotusAPI.Controls.LogView();
            this.ioview = new LotusAPI.HW.UI.IOPinmapView();
            this.counter = new WELDEFEN.Common.ResultCounterView();
            this.layout.SuspendLayout();
            this.SuspendLayout();

            this.layout.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.layout.ColumnCount = 3;
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 600F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.Controls.Add(this.counter, 0, 0);
            this.layout.Controls.Add(this.dgv, 0, 1);
            this.layout.Controls.Add(this.logview, 2, 0);
            this.layout.Controls.Add(this.ioview, 1, 0);
            this.layout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout.Location = new System.Drawing.Point(0, 2);
            this.layout.Margin = new System.Windows.Forms.Padding(0);
            this.layout.Name = "layout";
            this.layout.RowCount = 1;
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.Size = new System.Drawing.Size(1495, 269);
            this.layout.TabIndex = 0;

            this.dgv.Margin = new System.Windows.Forms.Padding(0);
            this.dgv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.dgv.CellBorderColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.dgv.CellColorMode = true;
            this.dgv.CellTextPadding = 3;
            this.dgv.ColumnBorderOnly = false;
            this.dgv.DataSource = null;
            this.dgv.ExpandLastColumn = true;
            this.dgv.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.dgv.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.dgv.HeaderBackColor = System.Drawing.Color.FromArgb(0, 54, 67);
            this.dgv.HeaderFont = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgv.HeaderForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.dgv.ItemBackColorEven = System.Drawing.Color.FromArgb(0, 54, 67);
            this.dgv.ItemBackColorOdd = System.Drawing.Color.FromArgb(0, 43, 55);
            this.dgv.ItemForeColorEven = System.Drawing.Color.FromArgb(146, 161, 162);
            this.dgv.ItemForeColorOdd = System.Drawing.Color.FromArgb(146, 161, 162);
            this.dgv.Location = new System.Drawing.Point(0, 64);
            this.dgv.Name = "dgv";
            this.dgv.NumberFormat = "F3";
            this.dgv.SelectionColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.dgv.ShowHeader = true;
            this.dgv.ShowSelection = false;
            this.dgv.Size = new System.Drawing.Size(600, 205);
            this.dgv.StretchRows = false;
            this.dgv.TabIndex = 3;
            this.dgv.UniformColumnSize = false;

            this.logview.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.logview.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.logview.ColorDateTime = System.Drawing.Color.FromArgb(85, 110, 118);
            this.logview.ColorDebug = System.Drawing.Color.FromArgb(98, 123, 131);
            this.logview.ColorError = System.Drawing.Color.FromArgb(229, 59, 39);
            this.logview.ColorFatal = System.Drawing.Color.FromArgb(218, 66, 129);
            this.logview.ColorInfo = System.Drawing.Color.FromArgb(0, 142, 212);
            this.logview.ColorNormal = System.Drawing.Color.FromArgb(146, 161, 162);
            this.logview.ColorTrace = System.Drawing.Color.FromArgb(98, 123, 131);
            this.logview.ColorWarning = System.Drawing.Color.FromArgb(186, 135, 0);
            this.logview.DateTimeFormat = LotusAPI.Controls.LogDateTimeFormat.TimeOnly;
            this.logview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logview.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.logview.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.logview.LineBuffer = 1000;
            this.logview.Location = new System.Drawing.Point(1002, 0);
            this.logview.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.logview.Name = "logview";
            this.logview.ReadOnly = true;
            this.layout.SetRowSpan(this.logview, 2);
            this.logview.ShowDateTime = true;
            this.logview.Size = new System.Drawing.Size(493, 269);
            this.logview.TabIndex = 4;
            this.logview.Text = "";
            this.logview.UpdateInterval = 100;

            this.ioview.ActiveBackColor = System.Drawing.Color.FromArgb(48, 204, 113);
            this.ioview.ActiveForeColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.ioview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ioview.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.ioview.CellBorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.ioview.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.ioview.HeaderBackColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.ioview.HeaderFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.ioview.HeaderForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.ioview.ItemBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.ioview.ItemFont = new System.Drawing.Font("Segoe UI", 12F);
            this.ioview.ItemForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.ioview.LabelDI = "INPUT";
            this.ioview.LabelDO = "OUTPUT";
            this.ioview.LabelFont = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.ioview.Location = new System.Drawing.Point(602, 0);
            this.ioview.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.ioview.Name = "ioview";
            this.layout.SetRowSpan(this.ioview, 2);
            this.ioview.RWBackColorActive = System.Drawing.Color.FromArgb(48, 204, 113);
            this.ioview.RWBackColorInactive = System.Drawing.Color.FromArgb(0, 55, 66);
            this.ioview.RWForeColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.ioview.ShowHeader = false;
            this.ioview.Size = new System.Drawing.Size(398, 269);
            this.ioview.TabIndex = 1;
            this.ioview.TitleBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.ioview.TitleForeColor = System.Drawing.Color.FromArgb(146, 161, 162);

            this.counter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.counter.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.counter.BackColorNG = System.Drawing.Color.FromArgb(0, 44, 55);
            this.counter.BackColorOK = System.Drawing.Color.FromArgb(0, 44, 55);
            this.counter.BackColorTOTAL = System.Drawing.Color.FromArgb(0, 44, 55);
            this.counter.CounterFont = new System.Drawing.Font("Segoe UI", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.counter.ForeColorNG = System.Drawing.Color.FromArgb(231, 76, 60);
            this.counter.ForeColorOK = System.Drawing.Color.FromArgb(48, 204, 113);
            this.counter.ForeColorTOTAL = System.Drawing.Color.FromArgb(129, 148, 150);
            this.counter.LabelFont = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.counter.Location = new System.Drawing.Point(0, 0);
            this.counter.Margin = new System.Windows.Forms.Padding(0);
            this.counter.Name = "counter";
            this.counter.PercentNumberFormat = "F3";
            this.counter.Size = new System.Drawing.Size(600, 64);
            this.counter.TabIndex = 0;

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.Controls.Add(this.layout);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.Name = "ResultSignalLogView";
            this.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.Size = new System.Drawing.Size(1495, 271);
            this.layout.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
