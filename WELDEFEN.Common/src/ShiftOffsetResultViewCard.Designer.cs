using Abeo.Controls;
using Abeo.Controls.Design;
using LotusAPI.Misc;
using LotusAPI.Robotics;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;


namespace WELDEFEN.Common
{
    public partial class ShiftOffsetResultViewCard
    {
        #region ATTRIBUTES

        int _shiftOffsetHeight = 216;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel layout;
        private Abeo.Controls.FlatLabel label;
        private Abeo.Controls.FlatLabel lblResult;
        private LotusAPI.Robotics.ShiftOffsetView shiftOffset;

        #endregion

        #region PROPERTIES

        [Category("WELDEFEN")]
        public int ShiftOffsetHeight
        {
            get => _shiftOffsetHeight;
            set
            {
                _shiftOffsetHeight = value;
                DoLayout();
            }
        }

        [Category("WELDEFEN")]
        public string Label
        {
            get => label.Text;
            set => label.Text = value;
        }

        [Category("WELDEFEN")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ShiftOffsetView ShiftOffset { get => shiftOffset; }

        [Category("WELDEFEN")]
        public event EventHandler TitleDoubleClickEvent = null;
        [Category("WELDEFEN")]
        public event EventHandler ShiftButtonClickEvent = null;
        [Category("WELDEFEN")]
        public event EventHandler OffsetButtonClickEvent = null;

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
        public Color ColorRESET { get; set; } = NiceColor.SunFlower;

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
        public Color ColorOK { get; set; } = NiceColor.Emerald;

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
        public Color ColorNG { get; set; } = NiceColor.Alizarin;

        [Category("WELDEFEN")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FlatLabel ResultLabel { get => lblResult; }


        #endregion

        #region DESIGNER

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
            this.label = new Abeo.Controls.FlatLabel();
            this.lblResult = new Abeo.Controls.FlatLabel();
            this.shiftOffset = new LotusAPI.Robotics.ShiftOffsetView();
            this.layout.SuspendLayout();
            this.SuspendLayout();
            // 
            // layout
            // 
            this.layout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(33)))), ((int)(((byte)(44)))));
            this.layout.ColumnCount = 1;
            this.layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.Controls.Add(this.label, 0, 0);
            this.layout.Controls.Add(this.lblResult, 0, 2);
            this.layout.Controls.Add(this.shiftOffset, 0, 1);
            this.layout.Cursor = System.Windows.Forms.Cursors.Default;
            this.layout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.layout.Location = new System.Drawing.Point(0, 0);
            this.layout.Name = "layout";
            this.layout.RowCount = 3;
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 216F));
            this.layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout.Size = new System.Drawing.Size(197, 329);
            this.layout.TabIndex = 0;
            // 
            // label
            // 
            this.label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(123)))), ((int)(((byte)(132)))));
            this.label.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(22)))), ((int)(((byte)(33)))));
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(197, 23);
            this.label.TabIndex = 0;
            this.label.Text = "LABEL";
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label.DoubleClick += new System.EventHandler(this.label_DoubleClick);
            // 
            // lblResult
            // 
            this.lblResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResult.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(196)))), ((int)(((byte)(13)))));
            this.lblResult.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblResult.Font = new System.Drawing.Font("Segoe UI", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(22)))), ((int)(((byte)(33)))));
            this.lblResult.Location = new System.Drawing.Point(0, 241);
            this.lblResult.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(197, 88);
            this.lblResult.TabIndex = 0;
            this.lblResult.Text = "--";
            this.lblResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // shiftOffset
            // 
            this.shiftOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.shiftOffset.BackColor = System.Drawing.Color.Transparent;
            this.shiftOffset.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.shiftOffset.ItemBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(232)))), ((int)(((byte)(213)))));
            this.shiftOffset.ItemColor_NG = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(76)))), ((int)(((byte)(60)))));
            this.shiftOffset.ItemColor_OK = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(174)))), ((int)(((byte)(96)))));
            this.shiftOffset.ItemForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(33)))), ((int)(((byte)(44)))));
            this.shiftOffset.ItemNumberFormat = "F3";
            this.shiftOffset.LabelFit = "FIT";
            this.shiftOffset.LabelOvl = "OVL";
            this.shiftOffset.Location = new System.Drawing.Point(0, 24);
            this.shiftOffset.Margin = new System.Windows.Forms.Padding(0);
            this.shiftOffset.Name = "shiftOffset";
            this.shiftOffset.Size = new System.Drawing.Size(197, 216);
            this.shiftOffset.TabIndex = 1;
            this.shiftOffset.TextFont = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.shiftOffset.ShiftButtonClickEvent += new System.EventHandler(this.shiftOffset_ShiftButtonClickEvent);
            this.shiftOffset.OffsetButtonClickEvent += new System.EventHandler(this.shiftOffset_OffsetButtonClickEvent);
            // 
            // ShiftOffsetResultViewCard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.layout);
            this.Name = "ShiftOffsetResultViewCard";
            this.Size = new System.Drawing.Size(197, 329);
            this.layout.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
