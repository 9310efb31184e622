/*
 * Keeps two flags, hover and pressed, which the mouse overrides update and invalidate.
 * CurrentContentColor, which Label's drawing reads, turns those flags into the fill colour. Only
 * the fill changes, while the text keeps Label's colour set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WELDEFEN.UIControls
{
    /// <summary>
    /// A Label whose content takes ColorHover while the mouse is over it and ColorClick while the
    /// left button is held down.
    /// </summary>
    public class Button : Label
    {
        Color m_colorHover = Color.FromArgb(0, 55, 66);
        Color m_colorClick = Color.FromArgb(0, 33, 44);
        bool m_hover;
        bool m_pressed;

        [Category("WELDEFEN")]
        public Color ColorHover { get { return m_colorHover; } set { m_colorHover = value; Invalidate(); } }

        [Category("WELDEFEN")]
        public Color ColorClick { get { return m_colorClick; } set { m_colorClick = value; Invalidate(); } }

        protected override Color CurrentContentColor
        {
            // A press outranks hover, and without either the label's normal or checked colour is
            // used.
            get { return m_pressed ? ColorClick : m_hover ? ColorHover : base.CurrentContentColor; }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            m_hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving clears the press as well, so a button dragged off while held does not stay
            // painted in ColorClick.
            m_hover = m_pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pressed colour, but every button still reaches the
            // base handler.
            if (e.Button == MouseButtons.Left)
            {
                m_pressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Any button release ends the pressed look, whichever button was held.
            m_pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }
    }
}
