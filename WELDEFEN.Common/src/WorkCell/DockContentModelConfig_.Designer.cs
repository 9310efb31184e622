using Abeo.Controls.Common;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public partial class DockContentModelConfig_<T>
    {
        ObjectListControl modelList;
        public void LoadItems(List<T> models) => modelList.SetObjectList(models);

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
            this.modelList = new Abeo.Controls.Common.ObjectListControl();
            this.SuspendLayout();
            // 
            // modelList
            // 
            this.modelList.BackColor = System.Drawing.Color.FromArgb(0, 33, 44);
            this.modelList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelList.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.modelList.ForeColor = System.Drawing.Color.FromArgb(239, 231, 212);
            this.modelList.LoadButtonVisible = true;
            this.modelList.Location = new System.Drawing.Point(0, 0);
            this.modelList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.modelList.Name = "modelList";
            this.modelList.ObjectEditOnDoubleClick = true;
            this.modelList.ObjectType = null;
            this.modelList.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.modelList.Path = "";
            this.modelList.PropertyVisible = true;
            this.modelList.ReloadButtonVisible = false;
            this.modelList.SaveButtonVisible = true;
            this.modelList.SelectedIndex = -1;
            this.modelList.Size = new System.Drawing.Size(590, 362);
            this.modelList.TabIndex = 0;
            this.modelList.Title = "Title";
            // 
            // DockContentModelConfig
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(590, 362);
            this.Controls.Add(this.modelList);
            this.Name = "DockContentModelConfig";
            this.Text = "DockContentModelConfig";
            this.ResumeLayout(false);
        }
    }
}
