/*
 * A card control that stacks a title label and a detail label above a graph view, which fills the
 * rest of the card. The label properties pass through to the two child labels. Graph exposes the
 * graph itself, so a hosting form's designer can set its axes, legend and colours. Unlike the 3D
 * cards there is no Init step: the graph is ready once the constructor has run. Double-clicking
 * the title raises TitleDoubleClickEvent with the card as sender.
 */
using Abeo.Controls;
using LotusAPI.Utils;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    /// <summary>
    /// Card 類別的 GUI 元件
    /// </summary>
    public class ViewCardLZ : UserControl
    {
        private LotusAPI.Controls.Graph.GraphView gv;
        private Abeo.Controls.FlatLabel detail;
        private Abeo.Controls.FlatLabel lbl;

        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color LabelForeColor
        {
            get
            {
                return this.lbl.ForeColor;
            }
            set
            {
                this.lbl.ForeColor = value;
            }
        }

        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color DetailForeColor
        {
            get
            {
                return this.detail.ForeColor;
            }
            set
            {
                this.detail.ForeColor = value;
            }
        }

        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }


        [Category("WELDEFEN")]
        public string Label
        {
            get
            {
                return this.lbl.Text;
            }
            set
            {
                this.lbl.Text = value;
            }
        }

        /// <summary>
        /// Keeps the last value set; the getter returns it rather than detail.Visible, which reads
        /// false while a parent is hidden.
        /// </summary>
        private bool _detailVisible = true;

        [Category("WELDEFEN")]
        public bool DetailVisible
        {
            get
            {
                return _detailVisible;
            }
            set
            {
                _detailVisible = this.detail.Visible = value;
            }
        }

        private bool _labelVisible = true;

        [Category("WELDEFEN")]
        public bool LabelVisible
        {
            get
            {
                return _labelVisible;
            }
            set
            {
                _labelVisible = this.lbl.Visible = value;
            }
        }


        [Category("WELDEFEN")]
        [Browsable(true)]
        public string Text
        {
            get
            {
                return this.detail.Text;
            }
            set
            {
                this.detail.Text = value;
            }
        }

        /// <summary>
        /// The label height follows the new font's line height, so the graph docked below re-lays
        /// out around the resized label.
        /// </summary>
        [Category("WELDEFEN")]
        public Font LabelFont
        {
            get
            {
                return this.lbl.Font;
            }
            set
            {
                this.lbl.Font = value;
                this.lbl.Height = this.lbl.Font.Height;
                Invalidate();
            }
        }

        [Category("WELDEFEN")]
        public Font DetailFont
        {
            get
            {
                return this.detail.Font;
            }
            set
            {
                this.detail.Font = value;
                this.detail.Height = this.detail.Font.Height;
                Invalidate();
            }
        }

        /// <summary>
        /// Read-only, but Content serialization makes the designer write the graph's own property
        /// values into the hosting form's code. The expandable converter lets the property grid
        /// open them in place.
        /// </summary>
        [Category("WELDEFEN")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public LotusAPI.Controls.Graph.GraphView Graph
        {
            get
            {
                return gv; ;
            }
        }


        [Category("WELDEFEN")]
        public event System.EventHandler TitleDoubleClickEvent = null;


        public ViewCardLZ()
        {
            InitializeComponent();
        }



        /// <summary>
        /// With no subscribers nothing happens; otherwise the card, not the label, is passed as
        /// sender.
        /// </summary>
        private void lbl_DoubleClick(object sender, System.EventArgs e)
        {
            if (TitleDoubleClickEvent != null)
            {
                TitleDoubleClickEvent(this, e);
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Here components is created in InitializeComponent, so disposing with true releases that
        /// container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CurrentROI is read from this control's resource file through the resource manager. Both
        /// axes start at -1 to 1 with AxisEqual set, and the Y axis text is rotated and drawn on
        /// the flipped side. The graph is added before the labels, so the labels dock at the top
        /// and the graph fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewCardLZ));
            this.gv = new LotusAPI.Controls.Graph.GraphView();
            this.detail = new Abeo.Controls.FlatLabel();
            this.lbl = new Abeo.Controls.FlatLabel();
            this.SuspendLayout();
            // 
            // gv
            // 
            this.gv.AxisColor = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gv.AxisEqual = true;
            this.gv.AxisFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gv.AxisNumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gv.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.gv.BorderWidth = 1F;
            this.gv.Color = System.Drawing.Color.FromArgb(146, 161, 162);
            this.gv.CurrentROI = ((System.Drawing.RectangleF)(resources.GetObject("gv.CurrentROI")));
            this.gv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gv.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.gv.ForeColor = System.Drawing.Color.FromArgb(145, 161, 161);
            this.gv.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gv.LegendFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gv.LegendLineLength = 50;
            this.gv.LegendSpacingX = 20;
            this.gv.LegendSpacingY = 6;
            this.gv.Location = new System.Drawing.Point(5, 48);
            this.gv.Margin = new System.Windows.Forms.Padding(6);
            this.gv.MarginRight = 20;
            this.gv.Name = "gv";
            this.gv.ShowLegend = true;
            this.gv.ShowTitle = true;
            this.gv.Size = new System.Drawing.Size(623, 376);
            this.gv.TabIndex = 4;
            this.gv.TitleFont = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.gv.Xaxis.Color = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gv.Xaxis.EnableGrid = true;
            this.gv.Xaxis.FlipTextSide = false;
            this.gv.Xaxis.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gv.Xaxis.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gv.Xaxis.GridDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.gv.Xaxis.GridLineWidth = 1F;
            this.gv.Xaxis.LineWidth = 1F;
            this.gv.Xaxis.Max = 1F;
            this.gv.Xaxis.Min = -1F;
            this.gv.Xaxis.MinorTickCount = 5;
            this.gv.Xaxis.NumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gv.Xaxis.RotateText = false;
            this.gv.Xaxis.Text = "X-Axis";
            this.gv.XText = "X-Axis";
            this.gv.Yaxis.Color = System.Drawing.Color.FromArgb(129, 148, 150);
            this.gv.Yaxis.EnableGrid = true;
            this.gv.Yaxis.FlipTextSide = true;
            this.gv.Yaxis.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.gv.Yaxis.GridColor = System.Drawing.Color.FromArgb(85, 110, 118);
            this.gv.Yaxis.GridDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.gv.Yaxis.GridLineWidth = 1F;
            this.gv.Yaxis.LineWidth = 1F;
            this.gv.Yaxis.Max = 1F;
            this.gv.Yaxis.Min = -1F;
            this.gv.Yaxis.MinorTickCount = 5;
            this.gv.Yaxis.NumberFont = new System.Drawing.Font("Segoe UI", 12F);
            this.gv.Yaxis.RotateText = true;
            this.gv.Yaxis.Text = "Y-Axis";
            this.gv.YText = "Y-Axis";
            // 
            // detail
            // 
            this.detail.BackColor = System.Drawing.Color.Transparent;
            this.detail.Dock = System.Windows.Forms.DockStyle.Top;
            this.detail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.detail.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.detail.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.detail.Location = new System.Drawing.Point(5, 24);
            this.detail.Name = "detail";
            this.detail.Size = new System.Drawing.Size(623, 24);
            this.detail.TabIndex = 1;
            this.detail.Text = "Detail";
            this.detail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl
            // 
            this.lbl.BackColor = System.Drawing.Color.Transparent;
            this.lbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.lbl.Location = new System.Drawing.Point(5, 0);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(623, 24);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "LABEL";
            this.lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // ViewCardLZ
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.Controls.Add(this.gv);
            this.Controls.Add(this.detail);
            this.Controls.Add(this.lbl);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ViewCardLZ";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.Size = new System.Drawing.Size(633, 429);
            this.ResumeLayout(false);
        }
    }
}
