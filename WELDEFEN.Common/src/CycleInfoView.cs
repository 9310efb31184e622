/*
 * A WinForms control that paints a table of label/value cells, stacked as rows when Orientation is
 * Vertical and placed side by side as columns when Horizontal. The Items string holds one entry
 * per line, written "name" or "name|label", and is parsed into _items. SetLabel and SetValue find
 * an item by name and change its text at runtime. Each appearance setter calls Invalidate, so
 * OnPaint redraws with the new colors, alignments and layout. Exceptions raised while painting are
 * drawn as red text on the control instead of propagating.
 */
using Abeo.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WELDEFEN.Common
{
    public class CycleInfoView : UserControl
    {
        /// <summary>
        /// Vertical gives every item a row of equal height; Horizontal gives every item a column of
        /// equal width.
        /// </summary>
        [Category("WELDEFEN")]
        public Orientation Orientation
        {
            get => _orientation;
            set
            {
                _orientation = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Pen color for the separators drawn between cells.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color LineColor
        {
            get => _colorLine;
            set
            {
                _colorLine = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Overridden to attach the palette editor and category. OnPaint fills only the label area,
        /// so the rest of the control, including the value cells, shows this color.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override Color BackColor
        {
            get => base.BackColor;
            set => base.BackColor = value;
        }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override Color ForeColor
        {
            get => base.ForeColor;
            set => base.ForeColor = value;
        }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color LabelBackColor
        {
            get => _colorLabelBG;
            set
            {
                _colorLabelBG = value;
                Invalidate();
            }
        }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color LabelForeColor
        {
            get => _colorLabelFG;
            set
            {
                _colorLabelFG = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Alias for BackColor, so setting either changes the value-cell background.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ValueBackColor
        {
            get => BackColor;
            set => BackColor = value;
        }
        [Category("WELDEFEN")]
        [Editor(typeof(Abeo.Controls.Design.NiceColorPaletteEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color ValueForeColor
        {
            get => _colorValueFG;
            set
            {
                _colorValueFG = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Translates a ContentAlignment into TextRenderer flags, for example MiddleRight to Right
        /// | VerticalCenter. TopLeft maps to Default, and any value not listed falls through to
        /// WordBreak.
        /// </summary>
        private TextFormatFlags GetTextFormat(ContentAlignment align)
        {
            switch (align)
            {
                case ContentAlignment.TopLeft: return TextFormatFlags.Default;
                case ContentAlignment.TopCenter: return TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight: return TextFormatFlags.Right;
                case ContentAlignment.MiddleLeft: return TextFormatFlags.VerticalCenter;
                case ContentAlignment.MiddleCenter: return TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                case ContentAlignment.MiddleRight: return TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                case ContentAlignment.BottomLeft: return TextFormatFlags.Bottom;
                case ContentAlignment.BottomCenter: return TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight: return TextFormatFlags.Bottom | TextFormatFlags.Right;
            }
            return TextFormatFlags.WordBreak;
        }
        [Category("WELDEFEN")]
        public ContentAlignment LabelAlignment
        {
            get => _lblAlign;
            set
            {
                _lblAlign = value;
                Invalidate();
            }
        }
        [Category("WELDEFEN")]
        public ContentAlignment ValueAlignment
        {
            get => _valueAlign;
            set
            {
                _valueAlign = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Setting the text re-parses it immediately, which rebuilds the item list and clears all
        /// current values.
        /// </summary>
        [Category("WELDEFEN")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Items
        {
            get => itemstr;
            set
            {
                itemstr = value;
                InitItems();
            }
        }

        /// <summary>
        /// Name is the lookup key for SetLabel and SetValue; Label is drawn in the label cell and
        /// Value in the value cell.
        /// </summary>
        public class Item
        {
            public string Name { get; set; } = "";
            public string Label { get; set; } = "";
            public string Value { get; set; } = "";
        }
        Orientation _orientation = Orientation.Vertical;
        Color _colorLabelBG = SolarizedColor.Base1;
        Color _colorLabelFG = SolarizedColor.Base03;
        Color _colorValueFG = SolarizedColor.Base03;
        Color _colorLine = SolarizedColor.Base01;
        ContentAlignment _lblAlign = ContentAlignment.MiddleCenter;
        ContentAlignment _valueAlign = ContentAlignment.MiddleCenter;
        string itemstr = "";

        internal List<Item> _items = new List<Item>();

        private IContainer components = null;

        /// <summary>
        /// Strips CR and splits on LF, skipping blank lines. The first "|" token becomes both Name
        /// and Label, and a second token overrides Label; any further tokens are ignored. For
        /// example, "temp|Temperature" yields Name "temp" and Label "Temperature", while "speed"
        /// uses "speed" for both. New items start with empty Value.
        /// </summary>
        private void InitItems()
        {
            if (itemstr == null) itemstr = "";
            var lines = itemstr.Replace("\r", "").Split(new char[] { '\n' }).ToList();
            _items.Clear();
            lines.ForEach(x =>
            {
                if (x.Length == 0) return;
                var tks = x.Split(new char[] { '|' });
                Item item = new Item();
                item.Name = item.Label = tks[0];
                if (tks.Length > 1) item.Label = tks[1];
                _items.Add(item);
            });
            // Gives a zero-width control a usable width so the parsed items can be seen.
            if (Width == 0) Width = 100;
            Invalidate();
        }

        public void SetLabel(string name, string text)
        {
            // Updates only the first item with this name; an unknown name is silently ignored.
            var item = _items.Find(x => x.Name == name);
            if (item == null) return;
            item.Label = text;
            Invalidate();
        }

        public void SetValue(string name, string text)
        {
            var item = _items.Find(x => x.Name == name);
            if (item == null) return;
            item.Value = text;
            Invalidate();
        }

        public CycleInfoView()
        {
            InitializeComponent();
            // Double buffering with all painting done in OnPaint avoids flicker when frequent
            // SetValue calls trigger repaints.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
        }
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // Adds an extended window style bit on top of the base creation parameters.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
                // Returning early when the list is empty also prevents dividing by zero in the
                // cell-size calculations below.
                if (_items == null || _items.Count == 0) return;
                var g = e.Graphics;
                int count = _items.Count;

                using (SolidBrush bgBrush = new SolidBrush(_colorLabelBG))
                {
                    TextFormatFlags lblAlign = GetTextFormat(_lblAlign);
                    TextFormatFlags celAlign = GetTextFormat(_valueAlign);

                    int lbl_Width = 0;
                    for (int i = 0; i < count; i++)
                    {
                        // The label column width comes from the widest Name, not the displayed
                        // Label, plus 6 px of padding. For example, a widest name of 40 px gives
                        // 46.
                        lbl_Width = (int)Math.Max(g.MeasureString(_items[i].Name, Font).Width, lbl_Width);
                    }
                    lbl_Width += 6;
                    g.ResetClip();
                    using (Pen pen = new Pen(LineColor, 1))
                    {
                        if (_orientation == Orientation.Vertical)
                        {
                            // Integer division leaves the remainder unused at the bottom. For
                            // example, Height 49 with 3 items gives 16-pixel rows ending at 48.
                            int cellH = Height / count;
                            // One label strip spans the full height behind every row's label cell.
                            g.FillRectangle(bgBrush, new Rectangle(0, 0, lbl_Width, Height));
                            for (int i = 0; i < count; i++)
                            {
                                g.ResetClip();
                                int y = cellH * i;
                                g.DrawLine(pen, 0, y, Width, y);
                                // The label text is inset 3 px from the left and stops 1 px before
                                // the value cell, which begins just past the label strip.
                                Rectangle lblRect = new Rectangle(3, y, lbl_Width - 3 - 1, cellH);
                                Rectangle celRect = new Rectangle(lbl_Width + 1, y, Width - lbl_Width - 1, cellH);
                                // Clipping keeps long text inside its cell. Because SetClip
                                // replaces the clip region, each iteration starts with ResetClip
                                // so the separator line is not clipped.
                                g.SetClip(lblRect);
                                TextRenderer.DrawText(g, _items[i].Label, Font, lblRect, _colorLabelFG, lblAlign);
                                g.SetClip(celRect);
                                TextRenderer.DrawText(g, _items[i].Value, Font, celRect, _colorValueFG, celAlign);
                            }
                        }
                        else if (_orientation == Orientation.Horizontal)
                        {
                            // In this layout each column carries its own label strip at its left
                            // edge, followed by its value cell.
                            int cellW = Width / count;
                            for (int i = 0; i < count; i++)
                            {
                                g.ResetClip();
                                int x = cellW * i;
                                Rectangle lblRect = new Rectangle(x + 3, 0, lbl_Width - 3 - 1, Height);
                                Rectangle celRect = new Rectangle(x + lbl_Width + 1, 0, cellW - lbl_Width - 1, Height);
                                g.FillRectangle(bgBrush, new Rectangle(x, 0, lbl_Width, Height));
                                // The separator is drawn at the left edge of each column,
                                // including the first at x = 0.
                                g.DrawLine(pen, x, 0, x, Height);
                                g.SetClip(lblRect);
                                TextRenderer.DrawText(g, _items[i].Label, Font, lblRect, _colorLabelFG, lblAlign);
                                g.SetClip(celRect);
                                TextRenderer.DrawText(g, _items[i].Value, Font, celRect, _colorValueFG, celAlign);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Shows the message and stack trace across the whole control so a painting error
                // is visible without crashing the form.
                e.Graphics.DrawString(ex.Message + "\n" + ex.StackTrace, Font, Brushes.Red, new Rectangle(0, 0, Width, Height));
            }
        }

        /// <summary>
        /// Standard designer disposal of the component container before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup with font-based autoscaling and a default size of 701×49.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "CycleInfoView";
            this.Size = new Size(701, 49);
            this.ResumeLayout(false);
        }
    }
}
