using System.Drawing;
using System.Windows.Forms;

namespace SolvoTor {
    /// <summary>
    /// An etched separator line: a dark line with a light one beside it, across the control's
    /// width when Horizontal, down its height when Vertical.
    /// </summary>
    public class ThreeDLine : System.Windows.Forms.Control
    {
        public enum tOrientation
        {
            Horizontal,
            Vertical
        }

        private tOrientation _Orientation;

        public tOrientation Orientation
        {
            get { return _Orientation; }
            set
            {
                _Orientation = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            if (_Orientation == tOrientation.Horizontal) {
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
                e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
            } else {
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, 0, Height);
                e.Graphics.DrawLine(SystemPens.ControlLightLight, 1, 0, 1, Height);
            }
            base.OnPaint(e);
        }
    }
}
