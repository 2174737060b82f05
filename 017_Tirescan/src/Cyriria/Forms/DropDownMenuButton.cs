/*
 * Button that opens a context menu on a left mouse press, anchored at a point of the button chosen
 * by the open direction, and tints itself while the menu is open. It keeps a remembered back
 * colour apart from the one shown. The menu's Opening handler shifts the shown colour's brightness
 * and Closing puts the remembered one back, while parent changes may refresh the remembered
 * colour.
 */
using LANNELIO;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Forms {
    public class DropDownMenuButton : Button {
        private ContextMenuStrip _dropDownMenu = new ContextMenuStrip();
        private bool isDesignMode;
        private Color originalBackColor;

        [DefaultValue(null)]
        public ContextMenuStrip DropDownMenu {
            get => this._dropDownMenu;
            // The tint handlers are detached from the old menu before the swap, so it no longer
            // recolours this button. A null value leaves the button opening no menu.
            set {
                if (this.DropDownMenu != null) {
                    this.DropDownMenu.Opening -= this.OnDropDownMenuOpening;
                    this.DropDownMenu.Closing -= this.OnDropDownMenuClosing;
                }
                this._dropDownMenu = value;
                if (value != null) {
                    value.Opening += this.OnDropDownMenuOpening;
                    value.Closing += this.OnDropDownMenuClosing;
                }
            }
        }

        [DefaultValue(ToolStripDropDownDirection.BelowRight)]
        public ToolStripDropDownDirection DropDownOpenDirection { get; set; } = ToolStripDropDownDirection.BelowRight;

        /// <summary>
        /// The getter returns the remembered colour, not the tinted one shown while the menu is
        /// open; the setter updates both.
        /// </summary>
        public override Color BackColor {
            get => this.originalBackColor;
            set => base.BackColor = this.originalBackColor = value;
        }

        public DropDownMenuButton()
            : base() {
            this.originalBackColor = base.BackColor;
            this.isDesignMode = ControlExtensions.IsDesignMode();
        }

        #region Control Events
        protected override void OnMouseDown(MouseEventArgs mevent) {
            base.OnMouseDown(mevent);
            ContextMenuStrip dropMenu = this.DropDownMenu;
            if (mevent.Button == MouseButtons.Left && dropMenu != null) {
                Point dropPosition;
                // Each direction maps to one ClientRectangle point passed to Show. AboveLeft and
                // Right share one point, and AboveRight and Left share another. Default,
                // BelowRight and any unlisted value fall to the last case.
                switch (this.DropDownOpenDirection) {
                    case ToolStripDropDownDirection.AboveLeft: case ToolStripDropDownDirection.Right:
                        dropPosition = this.ClientRectangle.GetTopRight();
                        break;
                    case ToolStripDropDownDirection.AboveRight: case ToolStripDropDownDirection.Left:
                        dropPosition = this.ClientRectangle.GetTopLeft();
                        break;
                    case ToolStripDropDownDirection.BelowLeft:
                        dropPosition = this.ClientRectangle.GetBottomRight();
                        break;
                    case ToolStripDropDownDirection.Default: case ToolStripDropDownDirection.BelowRight: default:
                        dropPosition = this.ClientRectangle.GetBottomLeft();
                        break;
                }
                dropMenu.Show(this, dropPosition, this.DropDownOpenDirection);
            }
        }
        #endregion
        #region Drop Down Menu Events
        private void OnDropDownMenuOpening(object sender, CancelEventArgs e) {
            if (this.isDesignMode)
                return;
            Color originalBackColor = this.BackColor;
            // An Empty colour falls back to the parent's, so the brightness test works on a real
            // colour.
            if (originalBackColor == Color.Empty && this.Parent != null)
                originalBackColor = this.Parent.BackColor;
            // Bright colours are darkened and dark ones lightened; white, with brightness 1.0,
            // gets -0.1.
            float direction = originalBackColor.GetBrightness() > 0.5f ? -0.1f : 0.1f;
            base.BackColor = Colors.ChangeColorBrightness(originalBackColor, direction);
        }

        private void OnDropDownMenuClosing(object sender, ToolStripDropDownClosingEventArgs e) {
            if (this.isDesignMode)
                return;
            base.BackColor = this.originalBackColor;
        }

        /// <summary>
        /// The parent's colour becomes the remembered one only when the button currently shows
        /// exactly that colour. Closing the menu then restores the parent's current colour instead
        /// of an older one.
        /// </summary>
        public void ResetOriginalBackColor() {
            if (this.Parent != null) {
                Color parentBackColor = this.Parent.BackColor;
                if (base.BackColor == parentBackColor)
                    this.originalBackColor = parentBackColor;
            }
        }
        #endregion
        #region Parent Events
        protected override void OnParentBackColorChanged(EventArgs e) {
            base.OnParentBackColorChanged(e);
            this.ResetOriginalBackColor();
        }

        protected override void OnParentChanged(EventArgs e) {
            base.OnParentChanged(e);
            this.ResetOriginalBackColor();
        }
        #endregion
    }
}
