/*
 * Panel acting as an extender provider that gives its direct children EnableShadow, ShadowWidth
 * and ShadowColor properties, kept in per-control hashtables. It paints a fading band of lines
 * around each visible child that has shadows enabled. The band is drawn on the panel's own surface
 * just outside the child's bounds. Changing a setting, or a child's location, size or visibility,
 * invalidates the panel so the shadows are redrawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Tirescan.Forms {
    [ProvideProperty("EnableShadow", typeof(Control))]
    [ProvideProperty("ShadowWidth", typeof(Control))]
    [ProvideProperty("ShadowColor", typeof(Control))]
    public class DropShadowPanel : Panel, IExtenderProvider {
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Keyed by child control. A missing entry means the default, which the getter stores on
        /// first read.
        /// </summary>
        private Hashtable enableShadowTable = new Hashtable();
        private Hashtable shadowWidthTable = new Hashtable();
        private Hashtable shadowColorTable = new Hashtable();

        public DropShadowPanel()
            : base() {
            this.InitializeComponent();
            // Double buffering keeps the frequent full repaints from flickering.
            this.DoubleBuffered = true;
        }

        #region Initialize Methods
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.TabStop = false;
        }

        protected override void Dispose(bool disposing) {
            // components is created in the constructor, so it is non-null here.
            if (disposing)
                this.components.Dispose();
            base.Dispose(disposing);
        }
        #endregion
        #region Shadow Properties
        /// <summary>
        /// A control with no entry gets the default grey 225,225,225, written through
        /// SetShadowColor, which also invalidates the panel.
        /// </summary>
        [DefaultValue(typeof(Color), "225, 225, 225")]
        public Color GetShadowColor(Control control) {
            if (this.shadowColorTable[control] == null)
                this.SetShadowColor(control, Color.FromArgb(225, 225, 225));
            return ((Color)this.shadowColorTable[control]);
        }

        public void SetShadowColor(Control control, Color value) {
            this.shadowColorTable[control] = value;
            base.Invalidate();
        }
        #endregion

        #region Control Events
        protected void OnChildVisibleChanged(object sender, EventArgs e) {
            base.Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e) {
            base.OnControlAdded(e);
            // Subscribing to the child's location, size and visibility makes the shadows follow
            // it; OnControlRemoved undoes each subscription.
            if (e.Control != null) {
                e.Control.LocationChanged += this.OnChildLocationChanged;
                e.Control.SizeChanged += this.OnChildSizeChanged;
                e.Control.VisibleChanged += this.OnChildVisibleChanged;
            }
            base.Invalidate();
        }

        protected override void OnControlRemoved(ControlEventArgs e) {
            base.OnControlRemoved(e);
            if (e.Control != null) {
                e.Control.LocationChanged -= this.OnChildLocationChanged;
                e.Control.SizeChanged -= this.OnChildSizeChanged;
                e.Control.VisibleChanged -= this.OnChildVisibleChanged;
            }
            base.Invalidate();
        }
        #endregion
        #region Shadow Properties
        [DefaultValue(false)]
        public bool GetEnableShadow(Control control) {
            if (this.enableShadowTable[control] == null)
                this.SetEnableShadow(control, false);
            return (bool)this.enableShadowTable[control];
        }

        public void SetEnableShadow(Control control, bool enable) {
            this.enableShadowTable[control] = enable;
            base.Invalidate();
        }

        /// <summary>
        /// The default is 6 lines per side. A value of zero or less makes OnPaint skip that
        /// control.
        /// </summary>
        [DefaultValue(6)]
        public int GetShadowWidth(Control control) {
            if (this.shadowWidthTable[control] == null)
                this.SetShadowWidth(control, 6);
            return (int)this.shadowWidthTable[control];
        }

        public void SetShadowWidth(Control control, int value) {
            this.shadowWidthTable[control] = value;
            base.Invalidate();
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            if (!this.Visible)
                return;
            foreach (Control control in base.Controls) {
                if (this.GetEnableShadow(control) && control.Visible) {
                    List<Color> shadows = new List<Color>();
                    int width = this.GetShadowWidth(control);
                    if (width > 0) {
                        Color baseColor = this.GetShadowColor(control);
                        // One colour is built per line, with alpha rising in equal steps to 255;
                        // width 6 gives 42, 85, 128, 170, 212, 255, since Math.Round rounds halves
                        // to even. Reversed, the opaque line sits next to the control and each
                        // outer line is fainter.
                        for (int i = 0; i < width; i++)
                            shadows.Add(Color.FromArgb((int)Math.Round(255f / width * (i + 1)), baseColor));
                        shadows.Reverse();
                        // One pen is reused for every line with only its colour changed, and using
                        // disposes it after the four sides.
                        using (Pen shadowPen = new Pen(shadows[0])) {
                            int x, y, shadowX, shadowY, shadowWidth, shadowHeight;
                            // Left
                            {
                                // The band starts one pixel left of the control and spans its
                                // height. Each outer line moves one pixel left and up and grows by
                                // 2, so it overhangs both ends by one more pixel and the corners
                                // run diagonally.
                                x = control.Left - 1;
                                y = control.Top;
                                shadowX = control.Width;
                                shadowY = control.Height;
                                for (int i = 0; i < shadows.Count; i++) {
                                    shadowPen.Color = shadows[i];
                                    e.Graphics.DrawLine(shadowPen, x, y, x, y + shadowY);
                                    x--;
                                    y--;
                                    shadowY += 2;
                                }
                            }
                            // Right
                            {
                                // Right is already the first column outside the control, so no
                                // offset is needed. Each line ends one pixel higher than its
                                // counterpart on the left.
                                x = control.Right;
                                y = control.Top;
                                shadowX = control.Width;
                                shadowY = control.Height;
                                for (int i = 0; i < shadows.Count; i++) {
                                    shadowPen.Color = shadows[i];
                                    e.Graphics.DrawLine(shadowPen, x, y, x, y + shadowY - 1);
                                    x++;
                                    y--;
                                    shadowY += 2;
                                }
                            }
                            // Top
                            {
                                // The top band starts at the outer top-left corner and spans
                                // Width+1 pixels, widening by 2 per line as it moves up and left.
                                x = control.Left - 1;
                                y = control.Top - 1;
                                shadowX = control.Width + 1;
                                shadowY = control.Height;
                                for (int i = 0; i < shadows.Count; i++) {
                                    shadowPen.Color = shadows[i];
                                    e.Graphics.DrawLine(shadowPen, x, y, x + shadowX, y);
                                    x--;
                                    y--;
                                    shadowX += 2;
                                }
                            }
                            // Bottom
                            {
                                // Bottom is the first row below the control. Each line moves down
                                // one row and overhangs both ends by one more pixel.
                                x = control.Left;
                                y = control.Bottom;
                                shadowX = control.Width;
                                shadowY = control.Height;
                                for (int i = 0; i < shadows.Count; i++) {
                                    shadowPen.Color = shadows[i];
                                    e.Graphics.DrawLine(shadowPen, x, y, x + shadowX, y);
                                    x--;
                                    y++;
                                    shadowX += 2;
                                }
                            }
                        }
                    }
                }
            }
        }

        #region IExtenderProvider Implementation
        /// <summary>
        /// Only direct children of this panel receive the three extended properties in the
        /// designer.
        /// </summary>
        public bool CanExtend(object extendee) {
            Control control = extendee as Control;
            return control != null && control.Parent == this;
        }
        #endregion
        #region Child Events
        private void OnChildLocationChanged(object sender, EventArgs e) {
            base.Invalidate();
        }

        private void OnChildSizeChanged(object sender, EventArgs e) {
            base.Invalidate();
        }
        #endregion
    }
}
