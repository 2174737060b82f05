/*
 * Design-time designer that draws a dashed one-pixel outline around its control's client area, so
 * a control with no visible edge can still be seen on the design surface.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Tirescan.Forms {
    public class BorderDesigner : ControlDesigner {
        /// <summary>
        /// The pen is lightened from a back colour darker than 0.5 brightness and darkened
        /// otherwise. Each read builds a new Pen, which the caller disposes.
        /// </summary>
        protected Pen BorderPen =>
            new Pen(Control.BackColor.GetBrightness() < 0.5 ? ControlPaint.Light(Control.BackColor) : ControlPaint.Dark(Control.BackColor), 1) {
                DashStyle = DashStyle.Dash
            };

        public BorderDesigner()
            : base() {
            base.AutoResizeHandles = true;
        }

        protected virtual void DrawBorder(Graphics graphics) {
            Control control = base.Component as Control;
            if (control == null || !control.Visible)
                return;
            Pen borderPen = this.BorderPen;
            Rectangle bounds = this.Control.ClientRectangle;
            // DrawRectangle's outline reaches one pixel past the right and bottom edges, so
            // without this those sides fall outside the client area.
            bounds.Width -= 1;
            bounds.Height -= 1;
            graphics.DrawRectangle(borderPen, bounds);
            borderPen.Dispose();
        }

        protected override void OnPaintAdornments(PaintEventArgs pe) {
            this.DrawBorder(pe.Graphics);
            base.OnPaintAdornments(pe);
        }
    }
}
