namespace WELDEFEN.Common
{
    partial class BiStackCounterChart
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
            this.SuspendLayout();
            // 
            // BiStackCounterChart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(0, 44, 55);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.ForeColor = System.Drawing.Color.FromArgb(146, 161, 161);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "HourCounterChart";
            this.Size = new System.Drawing.Size(719, 293);
            this.ResumeLayout(false);
        }
    }
}
