/*
 * Holds one dark palette and one shared 12 pt font as static readonly values, plus factories that
 * each return a new, unparented control styled with them, which the caller places in its own
 * layout. Button, Caption, Combo and Grid share the single Font instance, while Counter builds its
 * own larger bold font on every call. Toolbar is meant to hold the buttons, captions and combos
 * made here, and its height is sized to fit the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.App.SealerInspection.UI
{
    /// <summary>
    /// Dark colours of the neighbouring screens and small factories for the pages built in code.
    /// </summary>
    internal static class PageStyle
    {
        public static readonly Color Back = Color.FromArgb(0, 33, 44);
        public static readonly Color Content = Color.FromArgb(0, 44, 55);
        public static readonly Color Header = Color.FromArgb(0, 54, 66);
        public static readonly Color Accent = Color.FromArgb(0, 142, 212);
        public static readonly Color Text = Color.FromArgb(239, 231, 212);
        public static readonly Color Dim = Color.FromArgb(145, 161, 161);
        public static readonly Color OK = Color.FromArgb(134, 200, 0);
        public static readonly Color NG = Color.FromArgb(229, 59, 39);
        public static readonly Font Font = new Font("Segoe UI", 12F);

        public static FlowLayoutPanel Toolbar(params Control[] controls)
        {
            // The 40 px height minus 3 px of padding at the top and at the bottom leaves 34 px,
            // which is exactly one 32 px Button plus its 1 px margin above and below. Children
            // flow in argument order, and an empty call gives an empty bar.
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40, Padding = new Padding(0, 3, 0, 3), BackColor = Back };
            bar.Controls.AddRange(controls);
            return bar;
        }

        /// <summary>
        /// At rest the button shows Header behind Dim text. When it is Checked it shows colour set
        /// 1, Accent behind Back-coloured text. Hover paints Accent and a held press paints Back.
        /// </summary>
        public static WELDEFEN.UIControls.Button Button(string text, EventHandler click)
        {
            var bt = new WELDEFEN.UIControls.Button
            {
                Text = text,
                Font = Font,
                Size = new Size(110, 32),
                Margin = new Padding(1),
                BorderRadius = 5,
                ContentBackColor = Header,
                ContentBackColor1 = Accent,
                ForeColor = Dim,
                ForeColor1 = Back,
                ColorHover = Accent,
                ColorClick = Back,
                TextAlignment = StringAlignment.Center,
            };
            // The handler is attached to the label-based button's Click, so it fires for any click
            // on the control's area.
            bt.Click += click;
            return bt;
        }

        /// <summary>
        /// The text colour is the dark Content colour, so it reads against a bright back such as OK
        /// or NG. Dock fill makes the counter take its whole layout cell.
        /// </summary>
        public static WELDEFEN.UIControls.Label Counter(Color back)
        {
            return new WELDEFEN.UIControls.Label
            {
                Dock = DockStyle.Fill,
                Margin = new Padding(1),
                BorderRadius = 5,
                ContentBackColor = back,
                ForeColor = Content,
                Font = new Font("Segoe UI", 20F, FontStyle.Bold),
                TextAlignment = StringAlignment.Center,
            };
        }

        public static System.Windows.Forms.Label Caption(string text)
        {
            // The 10 px left margin separates the caption from the control before it, and the 7 px
            // top margin lowers it within the toolbar row.
            return new System.Windows.Forms.Label { Text = text, AutoSize = true, Font = Font, ForeColor = Dim, Margin = new Padding(10, 7, 3, 0) };
        }

        public static ComboBox Combo(params string[] items)
        {
            // DropDownList prevents typed entries, so the text is always one of the items.
            var cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, FlatStyle = FlatStyle.Flat, Font = Font, Width = 140, BackColor = Content, ForeColor = Text };
            cb.Items.AddRange(items);
            // Preselecting the first item means SelectedIndex is -1 only for an empty list.
            if (items.Length > 0) cb.SelectedIndex = 0;
            return cb;
        }

        // Only colours that Mono's PropertyGrid also has.
        public static PropertyGrid Grid(object obj)
        {
            // Inside this namespace, PropertyGrid resolves to the project's subclass rather than
            // the Windows Forms class, so colour properties that subclass redeclares are routed
            // through it.
            return new PropertyGrid
            {
                Dock = DockStyle.Fill,
                Font = Font,
                SelectedObject = obj,
                PropertySort = PropertySort.Categorized,
                ToolbarVisible = false,
                HelpVisible = false,
                BackColor = Content,
                LineColor = Header,
                CategoryForeColor = Accent,
                ViewBackColor = Back,
                ViewForeColor = Text,
            };
        }
    }
}
