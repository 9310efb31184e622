/*
 * A card control that stacks a title label and a detail label above an OpenGL point-cloud view,
 * which fills the rest of the card. Most public properties pass straight through to the two
 * labels. The 3D part does nothing until Init wraps the embedded view in a PointcloudViewer.
 * GetPCV hands that wrapper out, and Reset clears and redraws it. Double-clicking the title is
 * raised again as TitleDoubleClickEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Abeo.Controls;
using LotusAPI.Controls;
using System.Drawing.Design;
using Abeo.Controls.Design;

using LotusAPI;
using LotusAPI.Utils;
using Lotus;
using LotusAPI.Data;

namespace WELDEFEN.Common
{
    /// <summary>
    /// Card 類別的 GUI 元件
    /// </summary>
    public class ViewCard3DSimple : UserControl
    {
        private Abeo.Controls.FlatLabel detail;
        private Abeo.Controls.FlatLabel lbl;
        private LotusAPI.Controls.PointcloudView pcv;

        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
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
        [Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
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

        /// <summary>
        /// Overridden only to put the colour in the WELDEFEN category with the palette editor;
        /// reads and writes still go to the base control.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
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
        [Editor(typeof(NiceColorPaletteEditor), typeof(UITypeEditor))]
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
        /// Setting a font also sets the label height to the font's line height, so the top-docked
        /// label fits its text and the view docked below takes the remaining space.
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
        /// Reads and writes the detail label's text, not the card's own text.
        /// </summary>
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
        /// Keeps the last value set; the getter returns it instead of detail.Visible, which reads
        /// false whenever a parent control is hidden.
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

        /// <summary>
        /// Null until Init runs, so GetPCV returns null before then.
        /// </summary>
        PointcloudViewer _pcv = null;
        public PointcloudViewer GetPCV()
        {
            return _pcv;
        }

        [Category("WELDEFEN")]
        public event EventHandler TitleDoubleClickEvent = null;


        public ViewCard3DSimple()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call builds a new viewer over the same embedded view and replaces the one held.
        /// </summary>
        public void Init(string key)
        {
            _pcv = new PointcloudViewer(key, this.pcv);
        }

        /// <summary>
        /// Init must have run first. The view uses a manual render trigger, so Render is called
        /// after Clear to show the emptied view.
        /// </summary>
        public void Reset()
        {
            _pcv.Clear();
            _pcv.Render();
        }
        /// <summary>
        /// Passes the original event args on, but names the card rather than the label as sender.
        /// </summary>
        private void lbl_DoubleClick(object sender, EventArgs e)
        {
            if (TitleDoubleClickEvent != null)
            {
                TitleDoubleClickEvent(this, e);
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The fill view is added first, then detail, then lbl. WinForms docks the last-added
        /// control first, so lbl sits at the top, detail goes under it, and pcv fills what is left
        /// inside the padding.
        /// </summary>
        private void InitializeComponent()
        {
            this.detail = new Abeo.Controls.FlatLabel();
            this.lbl = new Abeo.Controls.FlatLabel();
            this.pcv = new LotusAPI.Controls.PointcloudView();
            ((System.ComponentModel.ISupportInitialize)(this.pcv)).BeginInit();
            this.SuspendLayout();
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
            this.detail.Size = new System.Drawing.Size(629, 24);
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
            this.lbl.Size = new System.Drawing.Size(629, 24);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "LABEL";
            this.lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // pcv
            // 
            this.pcv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcv.DrawFPS = false;
            this.pcv.GLBackgroundColor = System.Drawing.Color.FromArgb(0, 43, 54);
            this.pcv.Location = new System.Drawing.Point(5, 48);
            this.pcv.Margin = new System.Windows.Forms.Padding(5);
            this.pcv.Name = "pcv";
            this.pcv.OpenGLVersion = SharpGL.Version.OpenGLVersion.OpenGL2_1;
            this.pcv.RenderContextType = SharpGL.RenderContextType.FBO;
            this.pcv.RenderTrigger = SharpGL.RenderTrigger.Manual;
            this.pcv.Size = new System.Drawing.Size(629, 411);
            this.pcv.TabIndex = 2;
            // 
            // ViewCard3DSimple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.Controls.Add(this.pcv);
            this.Controls.Add(this.detail);
            this.Controls.Add(this.lbl);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ViewCard3DSimple";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.Size = new System.Drawing.Size(639, 464);
            ((System.ComponentModel.ISupportInitialize)(this.pcv)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
