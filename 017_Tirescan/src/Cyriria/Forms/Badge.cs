using System.Collections;
using System.ComponentModel;

namespace Tirescan.Forms
{
    /// <summary>
    /// A small component which makes it easy to draw a 'badge', or some other colored
    /// text surface onto another form. For instance '4.22'.
    /// To use, drag this element onto the form and register any controls you
    /// want to paint. Example usage:
    ///
    /// // Have a label set to default text like "9" to see it in the UI designer.
    /// this.badge.SetBadgeText(this.myLabel, "22");
    /// this.badget.SetBadgeEnabled(this.myLabel, true);
    /// </summary>
    [ProvideProperty("BadgeEnabled", typeof(Control))]
    [ProvideProperty("BadgeArea", typeof(Control))]
    [ProvideProperty("BadgeText", typeof(Control))]
    public class Badge : Component, IExtenderProvider
    {
        /// <summary>
        /// Per-control settings are kept in three separate tables keyed by the control instance, so
        /// a control can have text or an area without being enabled.
        /// </summary>
        private readonly Hashtable badgeEnabledTable = new();
        private readonly Hashtable badgeAreaTable = new();
        private readonly Hashtable badgeTextTable = new();
        /// <summary>
        /// All registered controls share this one drawer; its Text and Area are overwritten before
        /// each draw, so drawing must stay on the UI thread.
        /// </summary>
        private BadgeDrawer badgeDrawer = new();
        private bool isDesignMode;
        private IContainer? components = null;
        private bool _visible = true;

        /// <summary>
        /// The font used to draw the text.
        /// </summary>
        [DefaultValue(typeof(Font), "Segoe UI, 9pt")]
        public Font Font
        {
            get => this.badgeDrawer.Font;
            set
            {
                if (value != Font)
                {
                    this.badgeDrawer.Font = value;
                    this.InvalidateAllControls();
                }
            }
        }

        /// <summary>
        /// Automatically scale the font to fit the badge area.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSizeFont
        {
            get => this.badgeDrawer.AutoSizeFont;
            set => this.badgeDrawer.AutoSizeFont = value;
        }

        /// <summary>
        /// Background color of the badge area.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        public Color BackColor
        {
            get => this.badgeDrawer.BackColor;
            set
            {
                if (value != BackColor)
                {
                    this.badgeDrawer.BackColor = value;
                    this.InvalidateAllControls();
                }
            }
        }

        /// <summary>
        /// Border and message text color.
        /// </summary>
        [DefaultValue(typeof(Color), "64, 64, 64")]
        public Color ForeColor
        {
            get => this.badgeDrawer.ForeColor;
            set
            {
                if (value != ForeColor)
                {
                    this.badgeDrawer.ForeColor = value;
                    this.InvalidateAllControls();
                }
            }
        }

        /// <summary>
        /// Badge Corner Radius. If this component is not the
        /// standard small size, the radius may need to be adjusted
        /// or not specified to allow auto-detection.
        /// </summary>
        [DefaultValue(-1)]
        public int CornerRadius
        {
            get => this.badgeDrawer.CornerRadius;
            set
            {
                if (value != CornerRadius)
                {
                    this.badgeDrawer.CornerRadius = value;
                    this.InvalidateAllControls();
                }
            }
        }

        /// <summary>
        /// Whether the effect is visible or not.
        /// </summary>
        [DefaultValue(true)]
        public bool Visible
        {
            get => this._visible;
            set
            {
                if (value != this._visible)
                {
                    this._visible = value;
                    this.InvalidateAllControls();
                }
            }
        }

        public Badge()
        {
            this.InitializeComponent();
            // Only this constructor records design mode; a Badge built through the container
            // constructor keeps it false and hides badges in the designer when Visible is false.
            this.isDesignMode = ControlExtensions.IsDesignMode();
        }

        public Badge(IContainer container)
        {
            // Adding to the container lets the designer dispose this component together with the
            // form.
            container.Add(this);
            this.InitializeComponent();
        }

        /// <summary>
        /// Whether to enable painting the badge on the control. Will register to paint events.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [DefaultValue(false)]
        public bool GetBadgeEnabled(Control? control)
        {
            if (control == null)
            {
                return false;
            }
            else
            {
                // Unregistered controls report false rather than throwing, so the designer can
                // query any control.
                if (!this.badgeEnabledTable.ContainsKey(control))
                {
                    return false;
                }
                return (bool)this.badgeEnabledTable[control]!;
            }
        }

        public void SetBadgeEnabled(Control? control, bool enabled)
        {
            if (control == null)
            {
                return;
            }
            // The handler is always removed before it may be added again, so calling this twice
            // with true subscribes only once.
            this.badgeEnabledTable[control] = enabled;
            control.Paint -= new PaintEventHandler(Control_Paint);
            if (enabled)
            {
                control.Paint += new PaintEventHandler(Control_Paint);
            }
            control.Invalidate();
        }

        /// <summary>
        /// Get the area in which to paint the badge, relative to the control.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [DefaultValue(typeof(Rectangle), "0, 0, 20, 20")]
        public Rectangle GetBadgeArea(Control? control)
        {
            if (control == null)
            {
                return Rectangle.Empty;
            }
            else
            {
                if (!this.badgeAreaTable.ContainsKey(control))
                {
                    // Matches the DefaultValue attribute, so a control without an explicit area
                    // still gets a 20 by 20 badge at its top left corner.
                    return new Rectangle(0, 0, 20, 20);
                }
                return (Rectangle)this.badgeAreaTable[control]!;
            }
        }

        public void SetBadgeArea(Control? control, Rectangle area)
        {
            if (control == null)
            {
                return;
            }
            this.badgeAreaTable[control] = area;
            control.Invalidate();
        }

        /// <summary>
        /// Text/content of the badge.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [DefaultValue(null)]
        public string? GetBadgeText(Control? control)
        {
            if (control == null || !this.badgeTextTable.ContainsKey(control))
            {
                return null;
            }
            // A stored null comes back as null, the same as a control that was never given text.
            return this.badgeTextTable[control] as string;
        }

        public void SetBadgeText(Control? control, string? text)
        {
            if (control != null)
            {
                this.badgeTextTable[control] = text;
                control.Invalidate();
            }
        }

        /// <summary>
        /// Lets the designer offer the three Badge properties on every Control on the form.
        /// </summary>
        public bool CanExtend(object? extendee) => extendee is Control;

        public void DrawBadge(Graphics graphics, Control? control)
        {
            if (control == null)
            {
                return;
            }
            var text = GetBadgeText(control);
            var area = GetBadgeArea(control);

            // The shared drawer is loaded with this control's values just before drawing, so no
            // earlier control's text or area carries over.
            this.badgeDrawer.Text = text;
            this.badgeDrawer.Area = area;
            this.badgeDrawer.DrawBadge(graphics);
        }

        private void Control_Paint(object? sender, PaintEventArgs e)
        {
            // In design mode the badge is drawn even when Visible is false, so it stays placeable
            // in the designer.
            if (this.Visible || this.isDesignMode)
            {
                DrawBadge(e.Graphics, sender as Control);
            }
        }

        protected void InvalidateAllControls()
        {
            // Only enabled controls are repainted; controls with text or area but no paint handler
            // are skipped.
            foreach (Control control in this.badgeEnabledTable.Keys)
            {
                // The cast assumes every value in this table is a bool, which only SetBadgeEnabled
                // writes.
                if ((bool)this.badgeEnabledTable[control]!)
                {
                    control.Invalidate();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
