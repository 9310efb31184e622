using System.Drawing;

namespace WELDEFEN.UIControls
{
    /// <summary>
    /// A bordered container: docked children are laid out inside the border and the padding.
    /// </summary>
    public class Panel : UIControl
    {
        public override Rectangle DisplayRectangle
        {
            get
            {
                var r = base.DisplayRectangle;
                r.Inflate(-BorderWidth, -BorderWidth);
                return r;
            }
        }
    }
}
