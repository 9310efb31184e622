/*
 * A card control that stacks a title label and a detail label above an OpenGL view, and wraps that
 * view in a SceneViewer once Init is called. The viewer is held as a plain object and cast back by
 * GetViewer, which gives null until Init has run. Render forwards to the viewer but discards any
 * exception, so a render before Init, or a failed render, leaves the view as it was. Label
 * properties pass through to the child labels, and double-clicking the title raises
 * TitleDoubleClickEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Abeo.Controls;
using LotusAPI.Controls;
using System.Drawing.Design;
using Abeo.Controls.Design;

using Lotus;
using LotusAPI;
using LotusAPI.Data;
using LotusAPI.Utils;

namespace WELDEFEN.Common
{
    /// <summary>
    /// Card 類別的 GUI 元件
    /// </summary>
    public class ViewCardSceneViewer : UserControl
    {
        private Abeo.Controls.FlatLabel detail;
        private Abeo.Controls.FlatLabel lbl;
        private LotusAPI.Controls.OpenGLView openGLView1;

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
        /// The label height follows the font's line height, so the top-docked label fits the text
        /// and the OpenGL view below takes the rest.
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
        /// The getter returns this stored flag, since detail.Visible reads false whenever a parent
        /// is hidden.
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
        /// Typed as object and assigned only in Init; GetViewer's as-cast returns null before then.
        /// </summary>
        object _sv = null;
        public SceneViewer GetViewer()
        {
            return _sv as SceneViewer;
        }

        [Category("WELDEFEN")]
        public event EventHandler TitleDoubleClickEvent = null;


        public ViewCardSceneViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call builds a new SceneViewer, keyed by the string, over the same OpenGL view and
        /// replaces the one held.
        /// </summary>
        public void Init(string key)
        {
            _sv = new SceneViewer(key, openGLView1);
        }

        /// <summary>
        /// Re-raises the title's double-click with the card as sender and the original event args.
        /// </summary>
        private void lbl_DoubleClick(object sender, EventArgs e)
        {
            if (TitleDoubleClickEvent != null)
            {
                TitleDoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// The view's render trigger is manual, so callers redraw through this method. Every
        /// exception is caught and ignored, including the null reference raised when Init has not
        /// run.
        /// </summary>
        public void Render()
        {
            try
            {
                GetViewer().Render();
            }
            catch (Exception ex)
            { }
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
        /// Both labels are editable at run time and use the semibold title font. The OpenGL view
        /// asks for version 3.3 with an FBO context and manual rendering. The view is added before
        /// the labels, so the labels dock at the top and the view fills the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            this.detail = new Abeo.Controls.FlatLabel();
            this.lbl = new Abeo.Controls.FlatLabel();
            this.openGLView1 = new LotusAPI.Controls.OpenGLView();
            ((System.ComponentModel.ISupportInitialize)(this.openGLView1)).BeginInit();
            this.SuspendLayout();
            // 
            // detail
            // 
            this.detail.BackColor = System.Drawing.Color.Transparent;
            this.detail.Dock = System.Windows.Forms.DockStyle.Top;
            this.detail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.detail.Font = new System.Drawing.Font("Segoe UI Semibold", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.detail.ForeColor = System.Drawing.Color.FromArgb(146, 161, 162);
            this.detail.Location = new System.Drawing.Point(5, 24);
            this.detail.Name = "detail";
            this.detail.RuntimeEditable = true;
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
            this.lbl.RuntimeEditable = true;
            this.lbl.Size = new System.Drawing.Size(629, 24);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "LABEL";
            this.lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl.DoubleClick += new System.EventHandler(this.lbl_DoubleClick);
            // 
            // openGLView1
            // 
            this.openGLView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.openGLView1.DrawFPS = false;
            this.openGLView1.FontDebug = new System.Drawing.Font("Consolas", 8F);
            this.openGLView1.GLBackgroundColor = System.Drawing.Color.FromArgb(0, 43, 54);
            this.openGLView1.Location = new System.Drawing.Point(5, 48);
            this.openGLView1.Margin = new System.Windows.Forms.Padding(5);
            this.openGLView1.Name = "openGLView1";
            this.openGLView1.OpenGLVersion = SharpGL.Version.OpenGLVersion.OpenGL3_3;
            this.openGLView1.RenderContextType = SharpGL.RenderContextType.FBO;
            this.openGLView1.RenderTrigger = SharpGL.RenderTrigger.Manual;
            this.openGLView1.Size = new System.Drawing.Size(629, 411);
            this.openGLView1.TabIndex = 2;
            // 
            // ViewCardSceneViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 66, 77);
            this.Controls.Add(this.openGLView1);
            this.Controls.Add(this.detail);
            this.Controls.Add(this.lbl);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ViewCardSceneViewer";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.Size = new System.Drawing.Size(639, 464);
            ((System.ComponentModel.ISupportInitialize)(this.openGLView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
