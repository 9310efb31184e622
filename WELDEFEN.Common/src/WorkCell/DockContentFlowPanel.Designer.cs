using Abeo.Controls;
using Abeo.Controls.Roundable;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContentFlowPanel : WinFormsUI.Docking.DockContent
    {
        FlowLayoutPanel panel;

        public void ComboBox(string[] items, EventHandler handler)
        {
            var combo = new FlatComboBox();
            combo.Items.AddRange(items);
            combo.SelectedIndexChanged += handler;
            combo.Width = 96;
            panel.Controls.Add(combo);
        }
        public void TextBox(string text, EventHandler handler)
        {
            var textbox = new RoundTextbox();
            textbox.Text = text;
            textbox.Width = 72;
            textbox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            textbox.BorderThickness = 1;
            textbox.TextChanged += handler;
            panel.Controls.Add(textbox);
        }
        public void Header(string text)
        {
            var divider = new Panel();
            divider.Height = 1;
            divider.Width = panel.Width;
            divider.BackColor = SolarizedColor.Base03;
            panel.Controls.Add(divider);

            var header = new FlatLabel();
            header.Text = text;
            header.TextAlign = ContentAlignment.MiddleCenter;
            header.ForeColor = SolarizedColor.Base01;
            header.BackColor = Color.Transparent;
            header.Height = 22;
            header.TextAlign = ContentAlignment.MiddleLeft;
            header.Font = new Font("Segoe UI", 8, FontStyle.Bold);
            header.Width = panel.Width;
            header.AutoSize = false;
            panel.SizeChanged += (s, e) => {
                header.Width = panel.Width;
                divider.Width = panel.Width;
            };
            panel.Controls.Add(header);
        }
        public void Button(string text, EventHandler handler)
        {
            var btn = new RoundButton();
            btn.ContentBackColor = Color.FromArgb(0, 55, 66);
            btn.Height = 24;
            btn.Text = text;
            var s = System.Windows.Forms.TextRenderer.MeasureText(text, btn.Font);
            btn.Width = s.Width + 6;
            btn.Height = s.Height + 6;
            btn.AutoSize = false;
            btn.Click += handler;
            panel.Controls.Add(btn);
        }
        /// <summary>
        /// 패널width에 맞춰 넓어지는 쌓임 간격용
        /// </summary>
        public void RowSpacer(int height = 4)
        {
            var sp = new System.Windows.Forms.Panel();
            sp.Height = height;
            sp.Width = panel.Width;
            panel.SizeChanged += (s, e) => {
                sp.Width = panel.Width;
            };
            panel.Controls.Add(sp);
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockContentFlowPanel));
            this.panel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(286, 125);
            this.panel.TabIndex = 0;
            // 
            // DockContentFlowPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(286, 125);
            this.Controls.Add(this.panel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DockContentFlowPanel";
            this.Text = "DockContentFlowPanel";
            this.ResumeLayout(false);
        }
    }
}
