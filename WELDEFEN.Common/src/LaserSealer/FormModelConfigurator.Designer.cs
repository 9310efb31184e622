namespace WELDEFEN.Common.LaserSealer
{
    partial class FormModelConfigurator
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormModelConfigurator));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.bt_SetRefBaseLine = new Abeo.Controls.FlatButton();
            this.bt_SetAlignPos = new Abeo.Controls.FlatButton();
            this.bt_AlignROI = new Abeo.Controls.FlatButton();
            this.bt_SetSealerROI = new Abeo.Controls.FlatButton();
            this.bt_SetRightROI = new Abeo.Controls.FlatButton();
            this.bt_SetLeftROI = new Abeo.Controls.FlatButton();
            this.bt_SaveCSV = new Abeo.Controls.FlatButton();
            this.bt_SaveCloud = new Abeo.Controls.FlatButton();
            this.bt_Reinspect = new Abeo.Controls.FlatButton();
            this.bt_Load_Test = new Abeo.Controls.FlatButton();
            this.bt_Load_Model = new Abeo.Controls.FlatButton();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.lbl_LIneInfo = new Abeo.Controls.FlatLabel();
            this.bt_GotoLine = new Abeo.Controls.Roundable.RoundButton();
            this.tb_LineNo = new Abeo.Controls.Roundable.RoundTextbox();
            this.flatLabel1 = new Abeo.Controls.FlatLabel();
            this.flatPanel1 = new Abeo.Controls.FlatPanel();
            this.flatPanel7 = new Abeo.Controls.FlatPanel();
            this.gvSurf = new LotusAPI.Controls.Graph.GraphView();
            this.gvOK = new LotusAPI.Controls.Graph.GraphView();
            this.vv = new WELDEFEN.Common.VideoViewer();
            this.pcv = new LotusAPI.Controls.PointcloudView();
            this.flatPanel8 = new Abeo.Controls.FlatPanel();
            this.bt_DistGraph = new Abeo.Controls.FlatExclusiveCheckedButton();
            this.bt_OKGraph = new Abeo.Controls.FlatExclusiveCheckedButton();
            this.bt_Video = new Abeo.Controls.FlatExclusiveCheckedButton();
            this.bt_3D = new Abeo.Controls.FlatExclusiveCheckedButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.flatPanel6 = new Abeo.Controls.FlatPanel();
            this.graph = new LotusAPI.Controls.Graph.GraphView();
            this.lbl_CrrSpec = new Abeo.Controls.FlatLabel();
            this.panel_ROISelect = new Abeo.Controls.FlatPanel();
            this.lbl_Status = new Abeo.Controls.FlatLabel();
            this.flatPanel3 = new Abeo.Controls.FlatPanel();
            this.objlist_SpecialSpecs = new Abeo.Controls.Common.ObjectListControl();
            this.pgrid = new Abeo.Controls.FlatPropertyGrid();
            this.panel_Side = new Abeo.Controls.FlatPanel();
            this.iv = new LotusAPI.Controls.FastImageView();
            this.dirview = new Abeo.Controls.Common.DirectoryListView();
            this.flatPanel2 = new Abeo.Controls.FlatPanel();
            this.lblResult = new Abeo.Controls.FlatLabel();
            this.ckb_EditMode = new Abeo.Controls.FlatCheckBox();
            this.cbb_Mode = new Abeo.Controls.FlatComboBox();
            this.flatLabel2 = new Abeo.Controls.FlatLabel();
            this.bt_GeneralSpecs = new Abeo.Controls.FlatExclusiveCheckedButton();
            this.bt_SpecialSpecs = new Abeo.Controls.FlatExclusiveCheckedButton();
            this.panelDialogResultButtons1 = new Abeo.Controls.ZeroCode.PanelDialogResultButtons();
            this.flatPanel1.SuspendLayout();
            this.flatPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcv)).BeginInit();
            this.flatPanel8.SuspendLayout();
            this.flatPanel6.SuspendLayout();
            this.panel_ROISelect.SuspendLayout();
            this.flatPanel3.SuspendLayout();
            this.panel_Side.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iv)).BeginInit();
            this.flatPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // bt_SetRefBaseLine
            // 
            this.bt_SetRefBaseLine.BackColor = System.Drawing.Color.Transparent;
            this.bt_SetRefBaseLine.BorderColor = System.Drawing.Color.Empty;
            this.bt_SetRefBaseLine.BorderSize = 0;
            this.bt_SetRefBaseLine.Dock = System.Windows.Forms.DockStyle.Right;
            this.bt_SetRefBaseLine.FlatAppearance.BorderSize = 0;
            this.bt_SetRefBaseLine.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetRefBaseLine.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetRefBaseLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SetRefBaseLine.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SetRefBaseLine.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_SetRefBaseLine.Image = ((System.Drawing.Image)(resources.GetObject("bt_SetRefBaseLine.Image")));
            this.bt_SetRefBaseLine.Location = new System.Drawing.Point(578, 0);
            this.bt_SetRefBaseLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SetRefBaseLine.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetRefBaseLine.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetRefBaseLine.Name = "bt_SetRefBaseLine";
            this.bt_SetRefBaseLine.Size = new System.Drawing.Size(48, 48);
            this.bt_SetRefBaseLine.TabIndex = 5;
            this.toolTip1.SetToolTip(this.bt_SetRefBaseLine, "Set Referece Base line");
            this.bt_SetRefBaseLine.UseVisualStyleBackColor = false;
            this.bt_SetRefBaseLine.Click += new System.EventHandler(this.bt_SetRefBaseLine_Click);
            // 
            // bt_SetAlignPos
            // 
            this.bt_SetAlignPos.BackColor = System.Drawing.Color.Transparent;
            this.bt_SetAlignPos.BorderColor = System.Drawing.Color.Empty;
            this.bt_SetAlignPos.BorderSize = 0;
            this.bt_SetAlignPos.Dock = System.Windows.Forms.DockStyle.Right;
            this.bt_SetAlignPos.FlatAppearance.BorderSize = 0;
            this.bt_SetAlignPos.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetAlignPos.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetAlignPos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SetAlignPos.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SetAlignPos.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_SetAlignPos.Image = ((System.Drawing.Image)(resources.GetObject("bt_SetAlignPos.Image")));
            this.bt_SetAlignPos.Location = new System.Drawing.Point(626, 0);
            this.bt_SetAlignPos.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SetAlignPos.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetAlignPos.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetAlignPos.Name = "bt_SetAlignPos";
            this.bt_SetAlignPos.Size = new System.Drawing.Size(48, 48);
            this.bt_SetAlignPos.TabIndex = 4;
            this.toolTip1.SetToolTip(this.bt_SetAlignPos, "Set align position");
            this.bt_SetAlignPos.UseVisualStyleBackColor = false;
            this.bt_SetAlignPos.Click += new System.EventHandler(this.bt_SetAlignPos_Click);
            // 
            // bt_AlignROI
            // 
            this.bt_AlignROI.BackColor = System.Drawing.Color.Transparent;
            this.bt_AlignROI.BorderColor = System.Drawing.Color.Empty;
            this.bt_AlignROI.BorderSize = 0;
            this.bt_AlignROI.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_AlignROI.FlatAppearance.BorderSize = 0;
            this.bt_AlignROI.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_AlignROI.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_AlignROI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_AlignROI.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_AlignROI.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_AlignROI.Image = ((System.Drawing.Image)(resources.GetObject("bt_AlignROI.Image")));
            this.bt_AlignROI.Location = new System.Drawing.Point(141, 0);
            this.bt_AlignROI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_AlignROI.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_AlignROI.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_AlignROI.Name = "bt_AlignROI";
            this.bt_AlignROI.Size = new System.Drawing.Size(48, 48);
            this.bt_AlignROI.TabIndex = 3;
            this.toolTip1.SetToolTip(this.bt_AlignROI, "Set Align ROI");
            this.bt_AlignROI.UseVisualStyleBackColor = false;
            this.bt_AlignROI.Click += new System.EventHandler(this.bt_AlignROI_Click);
            // 
            // bt_SetSealerROI
            // 
            this.bt_SetSealerROI.BackColor = System.Drawing.Color.Transparent;
            this.bt_SetSealerROI.BorderColor = System.Drawing.Color.Empty;
            this.bt_SetSealerROI.BorderSize = 0;
            this.bt_SetSealerROI.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_SetSealerROI.FlatAppearance.BorderSize = 0;
            this.bt_SetSealerROI.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetSealerROI.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetSealerROI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SetSealerROI.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SetSealerROI.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_SetSealerROI.Image = ((System.Drawing.Image)(resources.GetObject("bt_SetSealerROI.Image")));
            this.bt_SetSealerROI.Location = new System.Drawing.Point(93, 0);
            this.bt_SetSealerROI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SetSealerROI.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetSealerROI.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetSealerROI.Name = "bt_SetSealerROI";
            this.bt_SetSealerROI.Size = new System.Drawing.Size(48, 48);
            this.bt_SetSealerROI.TabIndex = 2;
            this.toolTip1.SetToolTip(this.bt_SetSealerROI, "Set Sealer ROI");
            this.bt_SetSealerROI.UseVisualStyleBackColor = false;
            this.bt_SetSealerROI.Click += new System.EventHandler(this.bt_SetSealerROI_Click);
            // 
            // bt_SetRightROI
            // 
            this.bt_SetRightROI.BackColor = System.Drawing.Color.Transparent;
            this.bt_SetRightROI.BorderColor = System.Drawing.Color.Empty;
            this.bt_SetRightROI.BorderSize = 0;
            this.bt_SetRightROI.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_SetRightROI.FlatAppearance.BorderSize = 0;
            this.bt_SetRightROI.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetRightROI.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetRightROI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SetRightROI.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SetRightROI.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_SetRightROI.Image = ((System.Drawing.Image)(resources.GetObject("bt_SetRightROI.Image")));
            this.bt_SetRightROI.Location = new System.Drawing.Point(48, 0);
            this.bt_SetRightROI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SetRightROI.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetRightROI.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetRightROI.Name = "bt_SetRightROI";
            this.bt_SetRightROI.Size = new System.Drawing.Size(45, 48);
            this.bt_SetRightROI.TabIndex = 1;
            this.toolTip1.SetToolTip(this.bt_SetRightROI, "Set Right ROI");
            this.bt_SetRightROI.UseVisualStyleBackColor = false;
            this.bt_SetRightROI.Click += new System.EventHandler(this.bt_SetRightROI_Click);
            // 
            // bt_SetLeftROI
            // 
            this.bt_SetLeftROI.BackColor = System.Drawing.Color.Transparent;
            this.bt_SetLeftROI.BorderColor = System.Drawing.Color.Empty;
            this.bt_SetLeftROI.BorderSize = 0;
            this.bt_SetLeftROI.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_SetLeftROI.FlatAppearance.BorderSize = 0;
            this.bt_SetLeftROI.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetLeftROI.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetLeftROI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SetLeftROI.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SetLeftROI.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_SetLeftROI.Image = ((System.Drawing.Image)(resources.GetObject("bt_SetLeftROI.Image")));
            this.bt_SetLeftROI.Location = new System.Drawing.Point(0, 0);
            this.bt_SetLeftROI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SetLeftROI.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SetLeftROI.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SetLeftROI.Name = "bt_SetLeftROI";
            this.bt_SetLeftROI.Size = new System.Drawing.Size(48, 48);
            this.bt_SetLeftROI.TabIndex = 0;
            this.toolTip1.SetToolTip(this.bt_SetLeftROI, "Set Left ROI");
            this.bt_SetLeftROI.UseVisualStyleBackColor = false;
            this.bt_SetLeftROI.Click += new System.EventHandler(this.bt_SetLeftROI_Click);
            // 
            // bt_SaveCSV
            // 
            this.bt_SaveCSV.BackColor = System.Drawing.Color.Transparent;
            this.bt_SaveCSV.BorderColor = System.Drawing.Color.Empty;
            this.bt_SaveCSV.BorderSize = 0;
            this.bt_SaveCSV.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_SaveCSV.FlatAppearance.BorderSize = 0;
            this.bt_SaveCSV.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_SaveCSV.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SaveCSV.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SaveCSV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SaveCSV.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SaveCSV.ForeColor = System.Drawing.Color.FromArgb(239, 232, 213);
            this.bt_SaveCSV.Image = ((System.Drawing.Image)(resources.GetObject("bt_SaveCSV.Image")));
            this.bt_SaveCSV.Location = new System.Drawing.Point(364, 0);
            this.bt_SaveCSV.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SaveCSV.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SaveCSV.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SaveCSV.Name = "bt_SaveCSV";
            this.bt_SaveCSV.Size = new System.Drawing.Size(32, 32);
            this.bt_SaveCSV.TabIndex = 5;
            this.toolTip1.SetToolTip(this.bt_SaveCSV, "Click: Save inspection result to csv file\r\nALT+Click: Save raw profile data to csv file\r\n\r\n");
            this.bt_SaveCSV.UseVisualStyleBackColor = false;
            this.bt_SaveCSV.Click += new System.EventHandler(this.flatButton2_Click);
            // 
            // bt_SaveCloud
            // 
            this.bt_SaveCloud.BackColor = System.Drawing.Color.Transparent;
            this.bt_SaveCloud.BorderColor = System.Drawing.Color.Empty;
            this.bt_SaveCloud.BorderSize = 0;
            this.bt_SaveCloud.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_SaveCloud.FlatAppearance.BorderSize = 0;
            this.bt_SaveCloud.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_SaveCloud.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SaveCloud.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SaveCloud.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SaveCloud.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_SaveCloud.ForeColor = System.Drawing.Color.FromArgb(239, 232, 213);
            this.bt_SaveCloud.Image = ((System.Drawing.Image)(resources.GetObject("bt_SaveCloud.Image")));
            this.bt_SaveCloud.Location = new System.Drawing.Point(332, 0);
            this.bt_SaveCloud.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_SaveCloud.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SaveCloud.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_SaveCloud.Name = "bt_SaveCloud";
            this.bt_SaveCloud.Size = new System.Drawing.Size(32, 32);
            this.bt_SaveCloud.TabIndex = 4;
            this.toolTip1.SetToolTip(this.bt_SaveCloud, "Convert to pointcloud");
            this.bt_SaveCloud.UseVisualStyleBackColor = false;
            this.bt_SaveCloud.Click += new System.EventHandler(this.flatButton1_Click);
            // 
            // bt_Reinspect
            // 
            this.bt_Reinspect.BackColor = System.Drawing.Color.Transparent;
            this.bt_Reinspect.BorderColor = System.Drawing.Color.Empty;
            this.bt_Reinspect.BorderSize = 0;
            this.bt_Reinspect.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_Reinspect.FlatAppearance.BorderSize = 0;
            this.bt_Reinspect.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_Reinspect.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Reinspect.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_Reinspect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_Reinspect.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_Reinspect.ForeColor = System.Drawing.Color.FromArgb(239, 232, 213);
            this.bt_Reinspect.Image = ((System.Drawing.Image)(resources.GetObject("bt_Reinspect.Image")));
            this.bt_Reinspect.Location = new System.Drawing.Point(300, 0);
            this.bt_Reinspect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_Reinspect.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Reinspect.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_Reinspect.Name = "bt_Reinspect";
            this.bt_Reinspect.Size = new System.Drawing.Size(32, 32);
            this.bt_Reinspect.TabIndex = 8;
            this.toolTip1.SetToolTip(this.bt_Reinspect, "Re-inspect");
            this.bt_Reinspect.UseVisualStyleBackColor = false;
            this.bt_Reinspect.Click += new System.EventHandler(this.bt_Reinspect_Click);
            // 
            // bt_Load_Test
            // 
            this.bt_Load_Test.BackColor = System.Drawing.Color.Transparent;
            this.bt_Load_Test.BorderColor = System.Drawing.Color.Empty;
            this.bt_Load_Test.BorderSize = 0;
            this.bt_Load_Test.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_Load_Test.FlatAppearance.BorderSize = 0;
            this.bt_Load_Test.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_Load_Test.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Load_Test.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_Load_Test.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_Load_Test.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_Load_Test.ForeColor = System.Drawing.Color.FromArgb(239, 232, 213);
            this.bt_Load_Test.Image = ((System.Drawing.Image)(resources.GetObject("bt_Load_Test.Image")));
            this.bt_Load_Test.Location = new System.Drawing.Point(32, 0);
            this.bt_Load_Test.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_Load_Test.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Load_Test.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_Load_Test.Name = "bt_Load_Test";
            this.bt_Load_Test.Size = new System.Drawing.Size(32, 32);
            this.bt_Load_Test.TabIndex = 2;
            this.toolTip1.SetToolTip(this.bt_Load_Test, "Load a result, [ALT]+Click to load a result folder");
            this.bt_Load_Test.UseVisualStyleBackColor = false;
            this.bt_Load_Test.Click += new System.EventHandler(this.bt_Load_LZ_Click);
            // 
            // bt_Load_Model
            // 
            this.bt_Load_Model.BackColor = System.Drawing.Color.Transparent;
            this.bt_Load_Model.BorderColor = System.Drawing.Color.Empty;
            this.bt_Load_Model.BorderSize = 0;
            this.bt_Load_Model.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_Load_Model.FlatAppearance.BorderSize = 0;
            this.bt_Load_Model.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_Load_Model.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Load_Model.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_Load_Model.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_Load_Model.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_Load_Model.ForeColor = System.Drawing.Color.FromArgb(239, 232, 213);
            this.bt_Load_Model.Image = ((System.Drawing.Image)(resources.GetObject("bt_Load_Model.Image")));
            this.bt_Load_Model.Location = new System.Drawing.Point(0, 0);
            this.bt_Load_Model.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.bt_Load_Model.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Load_Model.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 77, 88);
            this.bt_Load_Model.Name = "bt_Load_Model";
            this.bt_Load_Model.Size = new System.Drawing.Size(32, 32);
            this.bt_Load_Model.TabIndex = 3;
            this.toolTip1.SetToolTip(this.bt_Load_Model, "Return to the model data");
            this.bt_Load_Model.UseVisualStyleBackColor = false;
            this.bt_Load_Model.Click += new System.EventHandler(this.bt_Load_Model_Click);
            // 
            // lbl_LIneInfo
            // 
            this.lbl_LIneInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbl_LIneInfo.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.lbl_LIneInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_LIneInfo.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lbl_LIneInfo.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.lbl_LIneInfo.Location = new System.Drawing.Point(291, 856);
            this.lbl_LIneInfo.Name = "lbl_LIneInfo";
            this.lbl_LIneInfo.RuntimeEditable = true;
            this.lbl_LIneInfo.Size = new System.Drawing.Size(240, 30);
            this.lbl_LIneInfo.TabIndex = 7;
            this.lbl_LIneInfo.Text = "Line Info";
            this.lbl_LIneInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bt_GotoLine
            // 
            this.bt_GotoLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bt_GotoLine.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.bt_GotoLine.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.bt_GotoLine.BorderCorners = ((Abeo.Controls.Roundable.Corners)((((Abeo.Controls.Roundable.Corners.TopLeft | Abeo.Controls.Roundable.Corners.TopRight) | Abeo.Controls.Roundable.Corners.BottomLeft) | Abeo.Controls.Roundable.Corners.BottomRight)));
            this.bt_GotoLine.BorderRadius = 3;
            this.bt_GotoLine.BorderThickness = 0;
            this.bt_GotoLine.Checked = false;
            this.bt_GotoLine.CheckEnable = false;
            this.bt_GotoLine.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.bt_GotoLine.ContentBackColorChecked = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_GotoLine.ContentBackColorMouseDown = System.Drawing.Color.FromArgb(0, 44, 55);
            this.bt_GotoLine.ContentBackColorMouseOver = System.Drawing.Color.FromArgb(0, 66, 77);
            this.bt_GotoLine.ControlToBringToFront = null;
            this.bt_GotoLine.DebugMode = false;
            this.bt_GotoLine.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_GotoLine.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.bt_GotoLine.ForeColorChecked = System.Drawing.Color.FromArgb(0, 44, 55);
            this.bt_GotoLine.ForeColorMouseDown = System.Drawing.Color.FromArgb(145, 161, 161);
            this.bt_GotoLine.ForeColorMouseOver = System.Drawing.Color.FromArgb(145, 161, 161);
            this.bt_GotoLine.Icon = null;
            this.bt_GotoLine.IconPortion = 0.3F;
            this.bt_GotoLine.IconSize = 24;
            this.bt_GotoLine.IconVisible = false;
            this.bt_GotoLine.Image = null;
            this.bt_GotoLine.ImageSizeMode = Abeo.Controls.Roundable.SizeMode.Zoom;
            this.bt_GotoLine.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            this.bt_GotoLine.IsExclusive = false;
            this.bt_GotoLine.Location = new System.Drawing.Point(215, 854);
            this.bt_GotoLine.Name = "bt_GotoLine";
            this.bt_GotoLine.Size = new System.Drawing.Size(70, 35);
            this.bt_GotoLine.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.bt_GotoLine.TabIndex = 6;
            this.bt_GotoLine.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.bt_GotoLine.TagLocation = Abeo.Controls.Roundable.TagLocation.Left;
            this.bt_GotoLine.TagOffset = 5;
            this.bt_GotoLine.TagVisible = false;
            this.bt_GotoLine.TagWidth = 5;
            this.bt_GotoLine.Text = "SET";
            this.bt_GotoLine.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_GotoLine.TextIconRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.bt_GotoLine.Click += new System.EventHandler(this.bt_GotoLine_Click);
            // 
            // tb_LineNo
            // 
            this.tb_LineNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tb_LineNo.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.tb_LineNo.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.tb_LineNo.BorderCorners = ((Abeo.Controls.Roundable.Corners)((((Abeo.Controls.Roundable.Corners.TopLeft | Abeo.Controls.Roundable.Corners.TopRight) | Abeo.Controls.Roundable.Corners.BottomLeft) | Abeo.Controls.Roundable.Corners.BottomRight)));
            this.tb_LineNo.BorderRadius = 3;
            this.tb_LineNo.BorderThickness = 0;
            this.tb_LineNo.ContentBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.tb_LineNo.ContentBackColorChecked = System.Drawing.Color.FromArgb(0, 142, 212);
            this.tb_LineNo.ContentBackColorMouseDown = System.Drawing.Color.FromArgb(0, 44, 55);
            this.tb_LineNo.ContentBackColorMouseOver = System.Drawing.Color.FromArgb(0, 66, 77);
            this.tb_LineNo.DebugMode = false;
            this.tb_LineNo.EnforceContent = Abeo.Controls.Roundable.RoundTextbox.EnforceType.Integer;
            this.tb_LineNo.Font = new System.Drawing.Font("Consolas", 14F, System.Drawing.FontStyle.Bold);
            this.tb_LineNo.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.tb_LineNo.ForeColorChecked = System.Drawing.Color.FromArgb(0, 44, 55);
            this.tb_LineNo.ForeColorMouseDown = System.Drawing.Color.FromArgb(145, 161, 161);
            this.tb_LineNo.ForeColorMouseOver = System.Drawing.Color.FromArgb(145, 161, 161);
            this.tb_LineNo.Icon = null;
            this.tb_LineNo.IconPortion = 0.3F;
            this.tb_LineNo.IconSize = 24;
            this.tb_LineNo.IconVisible = false;
            this.tb_LineNo.Image = null;
            this.tb_LineNo.ImageSizeMode = Abeo.Controls.Roundable.SizeMode.Zoom;
            this.tb_LineNo.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            this.tb_LineNo.Location = new System.Drawing.Point(70, 854);
            this.tb_LineNo.Name = "tb_LineNo";
            this.tb_LineNo.Padding = new System.Windows.Forms.Padding(6);
            this.tb_LineNo.PasswordChar = '\0';
            this.tb_LineNo.ReadOnly = false;
            this.tb_LineNo.Size = new System.Drawing.Size(140, 34);
            this.tb_LineNo.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.tb_LineNo.TabIndex = 5;
            this.tb_LineNo.TagColor = System.Drawing.Color.FromArgb(218, 66, 129);
            this.tb_LineNo.TagLocation = Abeo.Controls.Roundable.TagLocation.Left;
            this.tb_LineNo.TagOffset = 5;
            this.tb_LineNo.TagVisible = false;
            this.tb_LineNo.TagWidth = 5;
            this.tb_LineNo.Text = "0";
            this.tb_LineNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_LineNo.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.tb_LineNo.TextIconRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // flatLabel1
            // 
            this.flatLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.flatLabel1.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.flatLabel1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flatLabel1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatLabel1.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.flatLabel1.Location = new System.Drawing.Point(10, 861);
            this.flatLabel1.Name = "flatLabel1";
            this.flatLabel1.RuntimeEditable = true;
            this.flatLabel1.Size = new System.Drawing.Size(60, 21);
            this.flatLabel1.TabIndex = 4;
            this.flatLabel1.Text = "Index";
            this.flatLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flatPanel1
            // 
            this.flatPanel1.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.flatPanel1.Controls.Add(this.flatPanel7);
            this.flatPanel1.Controls.Add(this.splitter1);
            this.flatPanel1.Controls.Add(this.flatPanel6);
            this.flatPanel1.Controls.Add(this.flatPanel3);
            this.flatPanel1.Controls.Add(this.panel_Side);
            this.flatPanel1.Controls.Add(this.flatPanel2);
            this.flatPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flatPanel1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatPanel1.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.flatPanel1.Location = new System.Drawing.Point(5, 0);
            this.flatPanel1.Name = "flatPanel1";
            this.flatPanel1.Size = new System.Drawing.Size(1672, 847);
            this.flatPanel1.TabIndex = 1;
            // 
            // flatPanel7
            // 
            this.flatPanel7.BackColor = System.Drawing.Color.Transparent;
            this.flatPanel7.Controls.Add(this.gvSurf);
            this.flatPanel7.Controls.Add(this.gvOK);
            this.flatPanel7.Controls.Add(this.vv);
            this.flatPanel7.Controls.Add(this.pcv);
            this.flatPanel7.Controls.Add(this.flatPanel8);
            this.flatPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flatPanel7.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatPanel7.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.flatPanel7.Location = new System.Drawing.Point(640, 32);
            this.flatPanel7.Name = "flatPanel7";
            this.flatPanel7.Size = new System.Drawing.Size(674, 344);
            this.flatPanel7.TabIndex = 9;
            // 
            // gvSurf
            // 
            this.gvSurf.AxisColor = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gvSurf.AxisEqual = false;
            this.gvSurf.AxisFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gvSurf.AxisNumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gvSurf.BackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.gvSurf.BorderWidth = 1F;
            this.gvSurf.Color = System.Drawing.Color.FromArgb(239, 231, 212);
            this.gvSurf.CurrentROI = ((System.Drawing.RectangleF)(resources.GetObject("gvSurf.CurrentROI")));
            this.gvSurf.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gvSurf.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.gvSurf.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.gvSurf.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gvSurf.LegendFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gvSurf.LegendLineLength = 50;
            this.gvSurf.LegendSpacingX = 20;
            this.gvSurf.LegendSpacingY = 6;
            this.gvSurf.Location = new System.Drawing.Point(0, 32);
            this.gvSurf.Margin = new System.Windows.Forms.Padding(6);
            this.gvSurf.MarginRight = 10;
            this.gvSurf.Name = "gvSurf";
            this.gvSurf.ShowLegend = true;
            this.gvSurf.ShowTitle = true;
            this.gvSurf.Size = new System.Drawing.Size(674, 312);
            this.gvSurf.TabIndex = 8;
            this.gvSurf.Text = "Surface position";
            this.gvSurf.TitleFont = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.gvSurf.Xaxis.Color = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gvSurf.Xaxis.EnableGrid = true;
            this.gvSurf.Xaxis.FlipTextSide = false;
            this.gvSurf.Xaxis.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gvSurf.Xaxis.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gvSurf.Xaxis.GridDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.gvSurf.Xaxis.GridLineWidth = 1F;
            this.gvSurf.Xaxis.LineWidth = 1F;
            this.gvSurf.Xaxis.Max = 1F;
            this.gvSurf.Xaxis.Min = -1F;
            this.gvSurf.Xaxis.MinorTickCount = 5;
            this.gvSurf.Xaxis.NumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gvSurf.Xaxis.RotateText = false;
            this.gvSurf.Xaxis.Text = "Position";
            this.gvSurf.XText = "Position";
            this.gvSurf.Yaxis.Color = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gvSurf.Yaxis.EnableGrid = true;
            this.gvSurf.Yaxis.FlipTextSide = true;
            this.gvSurf.Yaxis.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gvSurf.Yaxis.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gvSurf.Yaxis.GridDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.gvSurf.Yaxis.GridLineWidth = 1F;
            this.gvSurf.Yaxis.LineWidth = 1F;
            this.gvSurf.Yaxis.Max = 1F;
            this.gvSurf.Yaxis.Min = -1F;
            this.gvSurf.Yaxis.MinorTickCount = 5;
            this.gvSurf.Yaxis.NumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gvSurf.Yaxis.RotateText = true;
            this.gvSurf.Yaxis.Text = "Y";
            this.gvSurf.YText = "Y";
            // 
            // gvOK
            // 
            this.gvOK.AxisColor = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gvOK.AxisEqual = false;
            this.gvOK.AxisFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gvOK.AxisNumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gvOK.BackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.gvOK.BorderWidth = 1F;
            this.gvOK.Color = System.Drawing.Color.FromArgb(239, 231, 212);
            this.gvOK.CurrentROI = ((System.Drawing.RectangleF)(resources.GetObject("gvOK.CurrentROI")));
            this.gvOK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gvOK.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.gvOK.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.gvOK.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gvOK.LegendFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gvOK.LegendLineLength = 50;
            this.gvOK.LegendSpacingX = 20;
            this.gvOK.LegendSpacingY = 6;
            this.gvOK.Location = new System.Drawing.Point(0, 32);
            this.gvOK.Margin = new System.Windows.Forms.Padding(6);
            this.gvOK.MarginRight = 10;
            this.gvOK.Name = "gvOK";
            this.gvOK.ShowLegend = true;
            this.gvOK.ShowTitle = true;
            this.gvOK.Size = new System.Drawing.Size(674, 312);
            this.gvOK.TabIndex = 7;
            this.gvOK.Text = "OK Graph";
            this.gvOK.TitleFont = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.gvOK.Xaxis.Color = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gvOK.Xaxis.EnableGrid = true;
            this.gvOK.Xaxis.FlipTextSide = false;
            this.gvOK.Xaxis.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gvOK.Xaxis.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gvOK.Xaxis.GridDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.gvOK.Xaxis.GridLineWidth = 1F;
            this.gvOK.Xaxis.LineWidth = 1F;
            this.gvOK.Xaxis.Max = 1F;
            this.gvOK.Xaxis.Min = -1F;
            this.gvOK.Xaxis.MinorTickCount = 5;
            this.gvOK.Xaxis.NumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gvOK.Xaxis.RotateText = false;
            this.gvOK.Xaxis.Text = "Position";
            this.gvOK.XText = "Position";
            this.gvOK.Yaxis.Color = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gvOK.Yaxis.EnableGrid = true;
            this.gvOK.Yaxis.FlipTextSide = true;
            this.gvOK.Yaxis.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gvOK.Yaxis.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gvOK.Yaxis.GridDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.gvOK.Yaxis.GridLineWidth = 1F;
            this.gvOK.Yaxis.LineWidth = 1F;
            this.gvOK.Yaxis.Max = 1F;
            this.gvOK.Yaxis.Min = -1F;
            this.gvOK.Yaxis.MinorTickCount = 5;
            this.gvOK.Yaxis.NumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gvOK.Yaxis.RotateText = true;
            this.gvOK.Yaxis.Text = "OK";
            this.gvOK.YText = "OK";
            // 
            // vv
            // 
            this.vv.BackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.vv.Detail = "videoViewer1";
            this.vv.DetailFont = new System.Drawing.Font("Segoe UI", 12F);
            this.vv.DetailForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.vv.DetailVisible = false;
            this.vv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vv.Label = "Video Viewer";
            this.vv.LabelFont = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vv.LabelForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.vv.LabelVisible = false;
            this.vv.Location = new System.Drawing.Point(0, 32);
            this.vv.Name = "vv";
            this.vv.Size = new System.Drawing.Size(674, 312);
            this.vv.TabIndex = 6;
            // 
            // pcv
            // 
            this.pcv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcv.DrawFPS = false;
            this.pcv.FontDebug = new System.Drawing.Font("Consolas", 12F);
            this.pcv.GLBackgroundColor = System.Drawing.Color.FromArgb(0, 43, 54);
            this.pcv.Location = new System.Drawing.Point(0, 32);
            this.pcv.Margin = new System.Windows.Forms.Padding(5);
            this.pcv.Name = "pcv";
            this.pcv.OpenGLVersion = SharpGL.Version.OpenGLVersion.OpenGL2_1;
            this.pcv.RenderContextType = SharpGL.RenderContextType.FBO;
            this.pcv.RenderTrigger = SharpGL.RenderTrigger.Manual;
            this.pcv.Size = new System.Drawing.Size(674, 312);
            this.pcv.TabIndex = 4;
            // 
            // flatPanel8
            // 
            this.flatPanel8.BackColor = System.Drawing.Color.Transparent;
            this.flatPanel8.Controls.Add(this.bt_DistGraph);
            this.flatPanel8.Controls.Add(this.bt_OKGraph);
            this.flatPanel8.Controls.Add(this.bt_Video);
            this.flatPanel8.Controls.Add(this.bt_3D);
            this.flatPanel8.Dock = System.Windows.Forms.DockStyle.Top;
            this.flatPanel8.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatPanel8.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.flatPanel8.Location = new System.Drawing.Point(0, 0);
            this.flatPanel8.Name = "flatPanel8";
            this.flatPanel8.Size = new System.Drawing.Size(674, 32);
            this.flatPanel8.TabIndex = 5;
            // 
            // bt_DistGraph
            // 
            this.bt_DistGraph.Appearance = System.Windows.Forms.Appearance.Button;
            this.bt_DistGraph.BackColor = System.Drawing.Color.Transparent;
            this.bt_DistGraph.BorderColor = System.Drawing.Color.Empty;
            this.bt_DistGraph.BorderSize = 0;
            this.bt_DistGraph.Checked = true;
            this.bt_DistGraph.CheckedBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.bt_DistGraph.CheckedForeColor = System.Drawing.Color.FromArgb(255, 245, 226);
            this.bt_DistGraph.ControlToBringToFront = this.gvSurf;
            this.bt_DistGraph.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_DistGraph.FlatAppearance.BorderSize = 0;
            this.bt_DistGraph.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.bt_DistGraph.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_DistGraph.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 99, 110);
            this.bt_DistGraph.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_DistGraph.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_DistGraph.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_DistGraph.Location = new System.Drawing.Point(258, 0);
            this.bt_DistGraph.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_DistGraph.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 99, 110);
            this.bt_DistGraph.Name = "bt_DistGraph";
            this.bt_DistGraph.Size = new System.Drawing.Size(86, 32);
            this.bt_DistGraph.TabIndex = 2;
            this.bt_DistGraph.TabStop = true;
            this.bt_DistGraph.Text = "SURFACE";
            this.bt_DistGraph.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_DistGraph.UseVisualStyleBackColor = false;
            // 
            // bt_OKGraph
            // 
            this.bt_OKGraph.Appearance = System.Windows.Forms.Appearance.Button;
            this.bt_OKGraph.BackColor = System.Drawing.Color.Transparent;
            this.bt_OKGraph.BorderColor = System.Drawing.Color.Empty;
            this.bt_OKGraph.BorderSize = 0;
            this.bt_OKGraph.CheckedBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.bt_OKGraph.CheckedForeColor = System.Drawing.Color.FromArgb(255, 245, 226);
            this.bt_OKGraph.ControlToBringToFront = this.gvOK;
            this.bt_OKGraph.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_OKGraph.FlatAppearance.BorderSize = 0;
            this.bt_OKGraph.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.bt_OKGraph.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_OKGraph.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 99, 110);
            this.bt_OKGraph.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_OKGraph.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_OKGraph.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_OKGraph.Location = new System.Drawing.Point(172, 0);
            this.bt_OKGraph.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_OKGraph.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 99, 110);
            this.bt_OKGraph.Name = "bt_OKGraph";
            this.bt_OKGraph.Size = new System.Drawing.Size(86, 32);
            this.bt_OKGraph.TabIndex = 1;
            this.bt_OKGraph.Text = "OK";
            this.bt_OKGraph.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_OKGraph.UseVisualStyleBackColor = false;
            // 
            // bt_Video
            // 
            this.bt_Video.Appearance = System.Windows.Forms.Appearance.Button;
            this.bt_Video.BackColor = System.Drawing.Color.Transparent;
            this.bt_Video.BorderColor = System.Drawing.Color.Empty;
            this.bt_Video.BorderSize = 0;
            this.bt_Video.CheckedBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.bt_Video.CheckedForeColor = System.Drawing.Color.FromArgb(255, 245, 226);
            this.bt_Video.ControlToBringToFront = this.vv;
            this.bt_Video.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_Video.FlatAppearance.BorderSize = 0;
            this.bt_Video.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.bt_Video.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Video.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 99, 110);
            this.bt_Video.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_Video.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_Video.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_Video.Location = new System.Drawing.Point(86, 0);
            this.bt_Video.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_Video.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 99, 110);
            this.bt_Video.Name = "bt_Video";
            this.bt_Video.Size = new System.Drawing.Size(86, 32);
            this.bt_Video.TabIndex = 0;
            this.bt_Video.Text = "VIDEO";
            this.bt_Video.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_Video.UseVisualStyleBackColor = false;
            this.bt_Video.CheckedChanged += new System.EventHandler(this.bt_Video_CheckedChanged);
            // 
            // bt_3D
            // 
            this.bt_3D.Appearance = System.Windows.Forms.Appearance.Button;
            this.bt_3D.BackColor = System.Drawing.Color.Transparent;
            this.bt_3D.BorderColor = System.Drawing.Color.Empty;
            this.bt_3D.BorderSize = 0;
            this.bt_3D.CheckedBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.bt_3D.CheckedForeColor = System.Drawing.Color.FromArgb(255, 245, 226);
            this.bt_3D.ControlToBringToFront = this.pcv;
            this.bt_3D.Dock = System.Windows.Forms.DockStyle.Left;
            this.bt_3D.FlatAppearance.BorderSize = 0;
            this.bt_3D.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.bt_3D.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_3D.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 99, 110);
            this.bt_3D.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_3D.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.bt_3D.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.bt_3D.Location = new System.Drawing.Point(0, 0);
            this.bt_3D.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_3D.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 99, 110);
            this.bt_3D.Name = "bt_3D";
            this.bt_3D.Size = new System.Drawing.Size(86, 32);
            this.bt_3D.TabIndex = 0;
            this.bt_3D.Text = "3D";
            this.bt_3D.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_3D.UseVisualStyleBackColor = false;
            // 
            // splitter1
            // 
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(640, 376);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(674, 5);
            this.splitter1.TabIndex = 7;
            this.splitter1.TabStop = false;
            // 
            // flatPanel6
            // 
            this.flatPanel6.BackColor = System.Drawing.Color.Transparent;
            this.flatPanel6.Controls.Add(this.graph);
            this.flatPanel6.Controls.Add(this.lbl_CrrSpec);
            this.flatPanel6.Controls.Add(this.panel_ROISelect);
            this.flatPanel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flatPanel6.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatPanel6.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.flatPanel6.Location = new System.Drawing.Point(640, 381);
            this.flatPanel6.Name = "flatPanel6";
            this.flatPanel6.Size = new System.Drawing.Size(674, 466);
            this.flatPanel6.TabIndex = 8;
            // 
            // graph
            // 
            this.graph.AxisColor = System.Drawing.Color.FromArgb(129, 148, 150);
            this.graph.AxisEqual = true;
            this.graph.AxisFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.graph.AxisNumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.graph.BackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.graph.BorderWidth = 1F;
            this.graph.Color = System.Drawing.Color.FromArgb(239, 231, 212);
            this.graph.CurrentROI = ((System.Drawing.RectangleF)(resources.GetObject("graph.CurrentROI")));
            this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.graph.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.graph.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.graph.LegendFont = new System.Drawing.Font("Arial", 12F);
            this.graph.LegendLineLength = 50;
            this.graph.LegendSpacingX = 20;
            this.graph.LegendSpacingY = 6;
            this.graph.Location = new System.Drawing.Point(0, 50);
            this.graph.Margin = new System.Windows.Forms.Padding(6);
            this.graph.MarginRight = 10;
            this.graph.Name = "graph";
            this.graph.ShowLegend = true;
            this.graph.ShowTitle = true;
            this.graph.Size = new System.Drawing.Size(674, 416);
            this.graph.TabIndex = 2;
            this.graph.Text = "Profile";
            this.graph.TitleFont = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.graph.Xaxis.Color = System.Drawing.Color.FromArgb(129, 148, 150);
            this.graph.Xaxis.EnableGrid = true;
            this.graph.Xaxis.FlipTextSide = false;
            this.graph.Xaxis.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.graph.Xaxis.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.graph.Xaxis.GridDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.graph.Xaxis.GridLineWidth = 1F;
            this.graph.Xaxis.LineWidth = 1F;
            this.graph.Xaxis.Max = 1F;
            this.graph.Xaxis.Min = -1F;
            this.graph.Xaxis.MinorTickCount = 5;
            this.graph.Xaxis.NumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.graph.Xaxis.RotateText = false;
            this.graph.Xaxis.Text = "X-Axis";
            this.graph.XText = "X-Axis";
            this.graph.Yaxis.Color = System.Drawing.Color.FromArgb(129, 148, 150);
            this.graph.Yaxis.EnableGrid = true;
            this.graph.Yaxis.FlipTextSide = true;
            this.graph.Yaxis.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.graph.Yaxis.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.graph.Yaxis.GridDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.graph.Yaxis.GridLineWidth = 1F;
            this.graph.Yaxis.LineWidth = 1F;
            this.graph.Yaxis.Max = 1F;
            this.graph.Yaxis.Min = -1F;
            this.graph.Yaxis.MinorTickCount = 5;
            this.graph.Yaxis.NumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.graph.Yaxis.RotateText = true;
            this.graph.Yaxis.Text = "Y-Axis";
            this.graph.YText = "Y-Axis";
            this.graph.ROISelectedEvent += new LotusAPI.Controls.Graph.GraphView.ROISelectedEventHandler(this.graph_ROISelectedEvent);
            // 
            // lbl_CrrSpec
            // 
            this.lbl_CrrSpec.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.lbl_CrrSpec.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_CrrSpec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_CrrSpec.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lbl_CrrSpec.ForeColor = System.Drawing.Color.FromArgb(242, 121, 53);
            this.lbl_CrrSpec.Location = new System.Drawing.Point(0, 48);
            this.lbl_CrrSpec.Name = "lbl_CrrSpec";
            this.lbl_CrrSpec.RuntimeEditable = true;
            this.lbl_CrrSpec.Size = new System.Drawing.Size(674, 2);
            this.lbl_CrrSpec.TabIndex = 6;
            this.lbl_CrrSpec.Text = "Current Spec";
            this.lbl_CrrSpec.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel_ROISelect
            // 
            this.panel_ROISelect.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.panel_ROISelect.Controls.Add(this.lbl_Status);
            this.panel_ROISelect.Controls.Add(this.bt_SetRefBaseLine);
            this.panel_ROISelect.Controls.Add(this.bt_SetAlignPos);
            this.panel_ROISelect.Controls.Add(this.bt_AlignROI);
            this.panel_ROISelect.Controls.Add(this.bt_SetSealerROI);
            this.panel_ROISelect.Controls.Add(this.bt_SetRightROI);
            this.panel_ROISelect.Controls.Add(this.bt_SetLeftROI);
            this.panel_ROISelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_ROISelect.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panel_ROISelect.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.panel_ROISelect.Location = new System.Drawing.Point(0, 0);
            this.panel_ROISelect.Name = "panel_ROISelect";
            this.panel_ROISelect.Size = new System.Drawing.Size(674, 48);
            this.panel_ROISelect.TabIndex = 6;
            // 
            // lbl_Status
            // 
            this.lbl_Status.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Status.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_Status.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Status.ForeColor = System.Drawing.Color.FromArgb(241, 196, 13);
            this.lbl_Status.Location = new System.Drawing.Point(189, 0);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.RuntimeEditable = true;
            this.lbl_Status.Size = new System.Drawing.Size(389, 48);
            this.lbl_Status.TabIndex = 8;
            this.lbl_Status.Text = "Edit: ";
            this.lbl_Status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flatPanel3
            // 
            this.flatPanel3.BackColor = System.Drawing.Color.Transparent;
            this.flatPanel3.Controls.Add(this.objlist_SpecialSpecs);
            this.flatPanel3.Controls.Add(this.pgrid);
            this.flatPanel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.flatPanel3.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatPanel3.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.flatPanel3.Location = new System.Drawing.Point(1314, 32);
            this.flatPanel3.Name = "flatPanel3";
            this.flatPanel3.Size = new System.Drawing.Size(358, 815);
            this.flatPanel3.TabIndex = 3;
            // 
            // objlist_SpecialSpecs
            // 
            this.objlist_SpecialSpecs.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.objlist_SpecialSpecs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objlist_SpecialSpecs.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.objlist_SpecialSpecs.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.objlist_SpecialSpecs.LoadButtonVisible = false;
            this.objlist_SpecialSpecs.Location = new System.Drawing.Point(0, 0);
            this.objlist_SpecialSpecs.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.objlist_SpecialSpecs.Name = "objlist_SpecialSpecs";
            this.objlist_SpecialSpecs.ObjectEditOnDoubleClick = true;
            this.objlist_SpecialSpecs.ObjectType = null;
            this.objlist_SpecialSpecs.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.objlist_SpecialSpecs.Path = "";
            this.objlist_SpecialSpecs.PropertyVisible = false;
            this.objlist_SpecialSpecs.ReloadButtonVisible = false;
            this.objlist_SpecialSpecs.SaveButtonVisible = false;
            this.objlist_SpecialSpecs.SelectedIndex = -1;
            this.objlist_SpecialSpecs.Size = new System.Drawing.Size(358, 815);
            this.objlist_SpecialSpecs.TabIndex = 0;
            this.objlist_SpecialSpecs.Title = "Special Specs";
            this.objlist_SpecialSpecs.ItemAddedEvent += new Abeo.Controls.Common.ObjectListControl.ItemAddedEventHandler(this.objlist_SpecialSpecs_ItemAddedEvent);
            this.objlist_SpecialSpecs.ItemRemovedEvent += new Abeo.Controls.Common.ObjectListControl.ItemRemovedEventHandler(this.objlist_SpecialSpecs_ItemRemovedEvent);
            this.objlist_SpecialSpecs.ItemSelectedEvent += new Abeo.Controls.Common.ObjectListControl.ItemSelectedEventHandler(this.objlist_SpecialSpecs_ItemSelectedEvent);
            this.objlist_SpecialSpecs.ItemClearedEvent += new Abeo.Controls.Common.ObjectListControl.ItemClearedEventHandler(this.objlist_SpecialSpecs_ItemClearedEvent);
            this.objlist_SpecialSpecs.ObjectPropertyValueChangedEvent += new Abeo.Controls.Common.ObjectListControl.ObjectPropertyValueChangedEventHandler(this.objlist_SpecialSpecs_ObjectPropertyValueChangedEvent);
            // 
            // pgrid
            // 
            this.pgrid.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.CategoryForeColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.pgrid.CategorySplitterColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.pgrid.CommandsActiveLinkColor = System.Drawing.Color.FromArgb(229, 59, 39);
            this.pgrid.CommandsBorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.CommandsForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.pgrid.CommandsLinkColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.pgrid.DisabledItemForeColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.pgrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgrid.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.pgrid.HelpBackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.pgrid.HelpBorderColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.pgrid.HelpForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.pgrid.LineColor = System.Drawing.Color.FromArgb(0, 54, 66);
            this.pgrid.Location = new System.Drawing.Point(0, 0);
            this.pgrid.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pgrid.Name = "pgrid";
            this.pgrid.SelectedItemWithFocusBackColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.pgrid.SelectedItemWithFocusForeColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.Size = new System.Drawing.Size(358, 815);
            this.pgrid.TabIndex = 1;
            this.pgrid.ToolbarVisible = false;
            this.pgrid.ViewBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.ViewBorderColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.pgrid.ViewForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.pgrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgrid_PropertyValueChanged);
            // 
            // panel_Side
            // 
            this.panel_Side.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.panel_Side.Controls.Add(this.iv);
            this.panel_Side.Controls.Add(this.dirview);
            this.panel_Side.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_Side.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panel_Side.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.panel_Side.Location = new System.Drawing.Point(0, 32);
            this.panel_Side.Name = "panel_Side";
            this.panel_Side.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.panel_Side.Size = new System.Drawing.Size(640, 815);
            this.panel_Side.TabIndex = 5;
            // 
            // iv
            // 
            this.iv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iv.DrawFPS = false;
            this.iv.EnablePanZoom = true;
            this.iv.FontDebug = new System.Drawing.Font("Consolas", 12F);
            this.iv.FrameRate = 60;
            this.iv.Location = new System.Drawing.Point(300, 0);
            this.iv.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.iv.Name = "iv";
            this.iv.OpenGLVersion = SharpGL.Version.OpenGLVersion.OpenGL2_1;
            this.iv.RenderContextType = SharpGL.RenderContextType.FBO;
            this.iv.RenderTrigger = SharpGL.RenderTrigger.Manual;
            this.iv.SelectionType = LotusAPI.Controls.FastImageView.SelectionMode.NO_SELCTION;
            this.iv.ShowCrossHair = false;
            this.iv.ShowDebugInfo = false;
            this.iv.ShowImageBorder = true;
            this.iv.ShowPixelInfo = false;
            this.iv.Size = new System.Drawing.Size(338, 815);
            this.iv.TabIndex = 0;
            this.iv.UseCustomMouseEvent = false;
            this.iv.ZoomPanModifierKey = System.Windows.Forms.Keys.None;
            this.iv.MouseClick += new LotusAPI.Controls.FastImageView.MouseEventHandler(this.iv_MouseClick);
            this.iv.PostRenderDrawEvent += new LotusAPI.Controls.FastImageView.PostRenderDrawEventHandler(this.iv_PostRenderDrawEvent);
            this.iv.ROISelectedEvent += new LotusAPI.Controls.FastImageView.ROISelectedEventHandler(this.iv_ROISelectedEvent);
            // 
            // dirview
            // 
            this.dirview.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.dirview.Dock = System.Windows.Forms.DockStyle.Left;
            this.dirview.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.dirview.Location = new System.Drawing.Point(0, 0);
            this.dirview.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dirview.Name = "dirview";
            this.dirview.SelectedPath = "";
            this.dirview.Size = new System.Drawing.Size(300, 815);
            this.dirview.TabIndex = 1;
            this.dirview.TopPanelVisible = false;
            // 
            // flatPanel2
            // 
            this.flatPanel2.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.flatPanel2.Controls.Add(this.lblResult);
            this.flatPanel2.Controls.Add(this.ckb_EditMode);
            this.flatPanel2.Controls.Add(this.bt_SaveCSV);
            this.flatPanel2.Controls.Add(this.bt_SaveCloud);
            this.flatPanel2.Controls.Add(this.bt_Reinspect);
            this.flatPanel2.Controls.Add(this.cbb_Mode);
            this.flatPanel2.Controls.Add(this.flatLabel2);
            this.flatPanel2.Controls.Add(this.bt_Load_Test);
            this.flatPanel2.Controls.Add(this.bt_Load_Model);
            this.flatPanel2.Controls.Add(this.bt_GeneralSpecs);
            this.flatPanel2.Controls.Add(this.bt_SpecialSpecs);
            this.flatPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.flatPanel2.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatPanel2.ForeColor = System.Drawing.Color.FromArgb(98, 123, 131);
            this.flatPanel2.Location = new System.Drawing.Point(0, 0);
            this.flatPanel2.Name = "flatPanel2";
            this.flatPanel2.Size = new System.Drawing.Size(1672, 32);
            this.flatPanel2.TabIndex = 1;
            // 
            // lblResult
            // 
            this.lblResult.BackColor = System.Drawing.Color.Transparent;
            this.lblResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblResult.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblResult.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.lblResult.ForeColor = System.Drawing.Color.FromArgb(241, 196, 13);
            this.lblResult.Location = new System.Drawing.Point(396, 0);
            this.lblResult.Name = "lblResult";
            this.lblResult.RuntimeEditable = true;
            this.lblResult.Size = new System.Drawing.Size(762, 32);
            this.lblResult.TabIndex = 1;
            this.lblResult.Text = "RESULT";
            this.lblResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckb_EditMode
            // 
            this.ckb_EditMode.BackColor = System.Drawing.Color.Transparent;
            this.ckb_EditMode.Checked = false;
            this.ckb_EditMode.ColorOFF = System.Drawing.Color.FromArgb(85, 110, 118);
            this.ckb_EditMode.ColorON = System.Drawing.Color.FromArgb(40, 174, 96);
            this.ckb_EditMode.ColorSwitch = System.Drawing.Color.FromArgb(0, 22, 33);
            this.ckb_EditMode.ColorSwitchText = System.Drawing.Color.FromArgb(239, 231, 212);
            this.ckb_EditMode.Dock = System.Windows.Forms.DockStyle.Right;
            this.ckb_EditMode.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.ckb_EditMode.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.ckb_EditMode.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            this.ckb_EditMode.Location = new System.Drawing.Point(1158, 0);
            this.ckb_EditMode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ckb_EditMode.Name = "ckb_EditMode";
            this.ckb_EditMode.Size = new System.Drawing.Size(154, 32);
            this.ckb_EditMode.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.ckb_EditMode.SwitchHeight = 16;
            this.ckb_EditMode.TabIndex = 9;
            this.ckb_EditMode.Text = "EDIT MODE";
            this.ckb_EditMode.CheckedChangedEvent += new Abeo.Controls.FlatCheckBox.CheckedChanagedEventHandler(this.ckb_EditMode_CheckedChangedEvent);
            // 
            // cbb_Mode
            // 
            this.cbb_Mode.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.cbb_Mode.BorderColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.cbb_Mode.ButtonBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.cbb_Mode.ButtonForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.cbb_Mode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cbb_Mode.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbb_Mode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbb_Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_Mode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbb_Mode.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.cbb_Mode.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.cbb_Mode.ItemListBackColor = System.Drawing.Color.FromArgb(0, 55, 66);
            this.cbb_Mode.ItemListForeColor = System.Drawing.Color.FromArgb(146, 161, 161);
            this.cbb_Mode.ItemListSelectedBackColor = System.Drawing.Color.FromArgb(0, 141, 212);
            this.cbb_Mode.ItemListSelectedForeColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.cbb_Mode.Items.AddRange(new object[] {
            "Color Map",
            "Inspection"});
            this.cbb_Mode.Location = new System.Drawing.Point(135, 0);
            this.cbb_Mode.Name = "cbb_Mode";
            this.cbb_Mode.Size = new System.Drawing.Size(165, 30);
            this.cbb_Mode.TabIndex = 7;
            this.cbb_Mode.SelectedIndexChanged += new System.EventHandler(this.cbb_ColorMode_SelectedIndexChanged);
            // 
            // flatLabel2
            // 
            this.flatLabel2.BackColor = System.Drawing.Color.Transparent;
            this.flatLabel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.flatLabel2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flatLabel2.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.flatLabel2.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.flatLabel2.Location = new System.Drawing.Point(64, 0);
            this.flatLabel2.Name = "flatLabel2";
            this.flatLabel2.RuntimeEditable = true;
            this.flatLabel2.Size = new System.Drawing.Size(71, 32);
            this.flatLabel2.TabIndex = 6;
            this.flatLabel2.Text = "MODE";
            this.flatLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bt_GeneralSpecs
            // 
            this.bt_GeneralSpecs.Appearance = System.Windows.Forms.Appearance.Button;
            this.bt_GeneralSpecs.BackColor = System.Drawing.Color.Transparent;
            this.bt_GeneralSpecs.BorderColor = System.Drawing.Color.Empty;
            this.bt_GeneralSpecs.BorderSize = 0;
            this.bt_GeneralSpecs.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_GeneralSpecs.CheckedForeColor = System.Drawing.Color.FromArgb(0, 43, 55);
            this.bt_GeneralSpecs.ControlToBringToFront = this.pgrid;
            this.bt_GeneralSpecs.Dock = System.Windows.Forms.DockStyle.Right;
            this.bt_GeneralSpecs.FlatAppearance.BorderSize = 0;
            this.bt_GeneralSpecs.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_GeneralSpecs.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_GeneralSpecs.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_GeneralSpecs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_GeneralSpecs.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.bt_GeneralSpecs.ForeColor = System.Drawing.Color.FromArgb(239, 232, 213);
            this.bt_GeneralSpecs.Location = new System.Drawing.Point(1312, 0);
            this.bt_GeneralSpecs.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_GeneralSpecs.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_GeneralSpecs.Name = "bt_GeneralSpecs";
            this.bt_GeneralSpecs.Size = new System.Drawing.Size(185, 32);
            this.bt_GeneralSpecs.TabIndex = 0;
            this.bt_GeneralSpecs.Text = "GLOBAL";
            this.bt_GeneralSpecs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_GeneralSpecs.UseVisualStyleBackColor = false;
            this.bt_GeneralSpecs.Click += new System.EventHandler(this.bt_GeneralSpecs_Click);
            // 
            // bt_SpecialSpecs
            // 
            this.bt_SpecialSpecs.Appearance = System.Windows.Forms.Appearance.Button;
            this.bt_SpecialSpecs.BackColor = System.Drawing.Color.Transparent;
            this.bt_SpecialSpecs.BorderColor = System.Drawing.Color.Empty;
            this.bt_SpecialSpecs.BorderSize = 0;
            this.bt_SpecialSpecs.Checked = true;
            this.bt_SpecialSpecs.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_SpecialSpecs.CheckedForeColor = System.Drawing.Color.FromArgb(0, 43, 55);
            this.bt_SpecialSpecs.ControlToBringToFront = this.objlist_SpecialSpecs;
            this.bt_SpecialSpecs.Dock = System.Windows.Forms.DockStyle.Right;
            this.bt_SpecialSpecs.FlatAppearance.BorderSize = 0;
            this.bt_SpecialSpecs.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_SpecialSpecs.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SpecialSpecs.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_SpecialSpecs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_SpecialSpecs.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.bt_SpecialSpecs.ForeColor = System.Drawing.Color.FromArgb(239, 232, 213);
            this.bt_SpecialSpecs.Location = new System.Drawing.Point(1497, 0);
            this.bt_SpecialSpecs.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.bt_SpecialSpecs.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 142, 212);
            this.bt_SpecialSpecs.Name = "bt_SpecialSpecs";
            this.bt_SpecialSpecs.Size = new System.Drawing.Size(175, 32);
            this.bt_SpecialSpecs.TabIndex = 1;
            this.bt_SpecialSpecs.TabStop = true;
            this.bt_SpecialSpecs.Text = "ROI";
            this.bt_SpecialSpecs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_SpecialSpecs.UseVisualStyleBackColor = false;
            this.bt_SpecialSpecs.CheckedChanged += new System.EventHandler(this.bt_SpecialSpecs_CheckedChanged);
            // 
            // panelDialogResultButtons1
            // 
            this.panelDialogResultButtons1.BackColor = System.Drawing.Color.FromArgb(0, 22, 33);
            this.panelDialogResultButtons1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDialogResultButtons1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panelDialogResultButtons1.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.panelDialogResultButtons1.Location = new System.Drawing.Point(5, 847);
            this.panelDialogResultButtons1.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.panelDialogResultButtons1.Name = "panelDialogResultButtons1";
            this.panelDialogResultButtons1.Size = new System.Drawing.Size(1672, 52);
            this.panelDialogResultButtons1.TabIndex = 0;
            this.panelDialogResultButtons1.OKClickedEvent += new Abeo.Controls.ZeroCode.PanelDialogResultButtons.ButtonClickedEventHandler(this.panelDialogResultButtons1_OKClickedEvent);
            // 
            // FormModelConfigurator
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(101, 123, 131);
            this.ClientSize = new System.Drawing.Size(1682, 904);
            this.Controls.Add(this.tb_LineNo);
            this.Controls.Add(this.lbl_LIneInfo);
            this.Controls.Add(this.bt_GotoLine);
            this.Controls.Add(this.flatLabel1);
            this.Controls.Add(this.flatPanel1);
            this.Controls.Add(this.panelDialogResultButtons1);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormModelConfigurator";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormModelConfigurator";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormModelConfigurator_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormModelConfigurator_KeyUp);
            this.flatPanel1.ResumeLayout(false);
            this.flatPanel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcv)).EndInit();
            this.flatPanel8.ResumeLayout(false);
            this.flatPanel6.ResumeLayout(false);
            this.panel_ROISelect.ResumeLayout(false);
            this.flatPanel3.ResumeLayout(false);
            this.panel_Side.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.iv)).EndInit();
            this.flatPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Abeo.Controls.FlatPanel flatPanel1;
        private LotusAPI.Controls.FastImageView iv;
        private Abeo.Controls.FlatPanel flatPanel2;
        private LotusAPI.Controls.Graph.GraphView graph;
        private Abeo.Controls.FlatPanel flatPanel3;
        private Abeo.Controls.Common.ObjectListControl objlist_SpecialSpecs;
        private Abeo.Controls.FlatPropertyGrid pgrid;
        private Abeo.Controls.ZeroCode.PanelDialogResultButtons panelDialogResultButtons1;
        private Abeo.Controls.FlatExclusiveCheckedButton bt_GeneralSpecs;
        private Abeo.Controls.FlatExclusiveCheckedButton bt_SpecialSpecs;
        private Abeo.Controls.FlatLabel flatLabel1;
        private Abeo.Controls.Roundable.RoundTextbox tb_LineNo;
        private Abeo.Controls.Roundable.RoundButton bt_GotoLine;
        private Abeo.Controls.FlatButton bt_Load_Model;
        private Abeo.Controls.FlatButton bt_Load_Test;
        private LotusAPI.Controls.PointcloudView pcv;
        private Abeo.Controls.FlatButton bt_SaveCloud;
        private Abeo.Controls.FlatButton bt_SaveCSV;
        private Abeo.Controls.FlatLabel lbl_LIneInfo;
        private Abeo.Controls.FlatButton bt_Reinspect;
        private Abeo.Controls.FlatComboBox cbb_Mode;
        private Abeo.Controls.FlatLabel flatLabel2;
        private Abeo.Controls.FlatPanel panel_Side;
        private Abeo.Controls.FlatPanel panel_ROISelect;
        private Abeo.Controls.FlatButton bt_SetSealerROI;
        private Abeo.Controls.FlatButton bt_SetRightROI;
        private Abeo.Controls.FlatButton bt_SetLeftROI;
        private System.Windows.Forms.Splitter splitter1;
        private Abeo.Controls.FlatPanel flatPanel6;
        private Abeo.Controls.FlatPanel flatPanel7;
        private VideoViewer vv;
        private Abeo.Controls.FlatPanel flatPanel8;
        private Abeo.Controls.FlatExclusiveCheckedButton bt_Video;
        private Abeo.Controls.FlatExclusiveCheckedButton bt_3D;
        private Abeo.Controls.FlatButton bt_AlignROI;
        private Abeo.Controls.FlatLabel lblResult;
        private Abeo.Controls.FlatButton bt_SetAlignPos;
        private Abeo.Controls.Common.DirectoryListView dirview;
        private Abeo.Controls.FlatButton bt_SetRefBaseLine;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip2;
        private Abeo.Controls.FlatLabel lbl_Status;
        private LotusAPI.Controls.Graph.GraphView gvOK;
        private Abeo.Controls.FlatExclusiveCheckedButton bt_OKGraph;
        private Abeo.Controls.FlatLabel lbl_CrrSpec;
        private Abeo.Controls.FlatCheckBox ckb_EditMode;
        private LotusAPI.Controls.Graph.GraphView gvSurf;
        private Abeo.Controls.FlatExclusiveCheckedButton bt_DistGraph;
    }
}
