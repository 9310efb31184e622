using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELDEFEN.UIControls
{
    /// <summary>
    /// A Label that swaps between its two colour sets every BlinkInterval ms while EnableBlinking
    /// is set; when blinking stops it shows the set that Checked selects.
    /// </summary>
    public class BlinkingLabel : Label
    {
        Timer m_timer = new Timer() { Interval = 500 };

        [Category("WELDEFEN")]
        public int BlinkInterval { get { return m_timer.Interval; } set { m_timer.Interval = value; } }

        [Category("WELDEFEN")]
        public bool EnableBlinking
        {
            get { return m_timer.Enabled; }
            set
            {
                m_timer.Enabled = value;
                if (!value)
                    UseColorSet1 = Checked;
            }
        }

        public BlinkingLabel()
        {
            m_timer.Tick += (o, e) => UseColorSet1 = !UseColorSet1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
