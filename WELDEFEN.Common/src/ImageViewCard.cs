/*
 * Card control that shows a title label, a detail line under it, and a pan-zoom image view filling
 * the remaining space. Most properties read and write the child controls directly and keep no
 * state of their own.
 */
using LotusAPI.MV;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public partial class ImageViewCard : UserControl
    {
        [Category("WELDEFEN"), Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color LabelForeColor { get => lbl.ForeColor; set => lbl.ForeColor = value; }

        [Category("WELDEFEN"), Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public System.Drawing.Color DetailForeColor { get => detail.ForeColor; set => detail.ForeColor = value; }

        [Category("WELDEFEN"), Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override System.Drawing.Color BackColor { get => base.BackColor; set => base.BackColor = value; }

        [Category("WELDEFEN"), Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override System.Drawing.Color ForeColor { get => base.ForeColor; set => base.ForeColor = value; }

        [Category("WELDEFEN")]
        public string Label { get => lbl.Text; set => lbl.Text = value; }

        /// <summary>
        /// Because the children are docked, hiding the label moves the detail line and the image
        /// up.
        /// </summary>
        [Category("WELDEFEN")]
        public bool LabelVisible { get => lbl.Visible; set => lbl.Visible = value; }

        /// <summary>
        /// Text and Detail both read and write the same detail label.
        /// </summary>
        [Category("WELDEFEN"), Browsable(true)]
        new public string Text { get => detail.Text; set => detail.Text = value; }

        [Category("WELDEFEN")]
        public string Detail { get => detail.Text; set => detail.Text = value; }

        [Category("WELDEFEN")]
        public bool DetailVisible { get => detail.Visible; set => detail.Visible = value; }

        [Category("WELDEFEN")]
        public System.Drawing.Font LabelFont
        {
            // The label's height is set to the new font's height so the top-docked label fits its
            // text.
            get => lbl.Font; set
            {
                lbl.Font = value;
                lbl.Height = lbl.Font.Height;
                Invalidate();
            }
        }

        [Category("WELDEFEN")]
        public System.Drawing.Font DetailFont
        {
            get => detail.Font; set
            {
                detail.Font = value;
                detail.Height = detail.Font.Height;
                Invalidate();
            }
        }

        /// <summary>
        /// Raised when the title is double-clicked, with the card rather than the label as the
        /// sender.
        /// </summary>
        [Category("WELDEFEN")]
        public event EventHandler TitleDoubleClickEvent;

        public ImageViewCard()
        {
            InitializeComponent();

            // Every size change rescales the image view through iv.AutoScale.
            this.SizeChanged += ImageViewCard_SizeChanged;
        }

        private void ImageViewCard_SizeChanged(object sender, EventArgs e)
        {
            iv.AutoScale();
        }

        public void SetImage(LotusAPI.MV.Image img) => iv.SetImage(img, true);

        private void lbl_DoubleClick(object sender, EventArgs e)
        {
            TitleDoubleClickEvent?.Invoke(this, e);
        }
    }
}
