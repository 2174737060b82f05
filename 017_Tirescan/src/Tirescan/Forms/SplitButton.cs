/*
 * Event argument types for text notifications and a button that works as a selector over its
 * drop-down menu. A left click or right mouse-up opens the menu through ShowDropdown. Opening
 * marks the entry whose text matches the button's Text as checked, and the custom renderer
 * highlights checked or hovered entries that have a background image. Clicking an entry sets
 * SelectedItem, which copies the entry's text and scaled image onto the button and raises
 * SelectedItemChanged before ItemClicked. Setting SelectedItem to null restores the text and
 * background image last assigned through the public properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    /// <summary>
    /// Raised for items that are added or removed. A handler sets Handled to tell the raiser it has
    /// updated the list itself; RemoveableItemList then skips its own Items.Add or Items.Remove.
    /// </summary>
    public class TextAddOrRemovedEventArgs : TextEventArgs
    {
        public bool Handled { get; set; }

        public TextAddOrRemovedEventArgs(string text) : base(text) { }
    }

    public delegate void TextRemovedEventHandler(object sender, TextAddOrRemovedEventArgs e);

    public class TextEventArgs : EventArgs
    {
        public string Text { get; set; }

        public TextEventArgs(string text)
        {
            this.Text = text;
        }
    }

    [Editor("System.Windows.Forms.Design.ToolStripCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
    public partial class SplitButton : Button
    {
        /// <summary>
        /// Holds the value last assigned through the BackgroundImage override, so clearing
        /// SelectedItem can restore it.
        /// </summary>
        private Image placeholderBackgroundImage;
        private Bitmap imgSelectedDot;
        private ToolStripItem selectedItem;

        /// <summary>
        /// Only the Text override writes this field; SelectedItem writes base.Text, so the
        /// placeholder survives a selection.
        /// </summary>
        private string placeholderText = "";
        private IContainer components;

        [DefaultValue(true)]
        public bool ShowOnTop { get; set; } = true;

        public override string Text { get => base.Text; set { this.placeholderText = value; base.Text = value; } }
        public override Image BackgroundImage { get => base.BackgroundImage; set { this.placeholderBackgroundImage = value; base.BackgroundImage = value; } }

        /// <summary>
        /// Content serialization makes the designer write the menu entries themselves, not a
        /// reference to the collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolStripItemCollection DropDowns => this.dropDownMenu.Items;

        public ContextMenuStrip DropDownMenuStrip => this.dropDownMenu;

        /// <summary>
        /// The selected entry's BackgroundImage is shown as the button's foreground Image; the
        /// button's own BackgroundImage is not changed while an entry is selected.
        /// </summary>
        public ToolStripItem SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;

                if (value != null)
                {
                    base.Text = value.Text;

                    Image newBGImageScaled = null;
                    // With no entry image, or a button of zero width or height, newBGImageScaled
                    // stays null and the button's Image is cleared.
                    if (this.Width > 0 && this.Height > 0 && !(value.BackgroundImage is null))
                    {
                        var oldBG = value.BackgroundImage;
                        // Leaves a 4 pixel border on each side, e.g. a 100x40 button gives 92x32.
                        var availableSpace = new Rectangle(0, 0, this.Width - 8, this.Height - 8);

                        // An image that already fits is used as is, without a copy.
                        if (oldBG.Width <= availableSpace.Width && oldBG.Height <= availableSpace.Height)
                        {
                            newBGImageScaled = oldBG;
                        }
                        else
                        {
                            float ratio = (float)oldBG.Width / (float)oldBG.Height;
                            Size newSize;

                            // Fit by the limiting side while keeping the aspect ratio. For 92x32
                            // space, a 200x50 image (ratio 4 > 2.875) becomes 92x23; a 64x64 image
                            // (ratio 1) becomes 32x32.
                            if (ratio > (float)availableSpace.Width / availableSpace.Height)
                                newSize = new Size(availableSpace.Width, (int)(availableSpace.Width / ratio));
                            else
                                newSize = new Size((int)(availableSpace.Height * ratio), availableSpace.Height);

                            var bmp = new Bitmap(newSize.Width, newSize.Height);
                            bmp.SetResolution(oldBG.HorizontalResolution, oldBG.VerticalResolution);

                            using (Graphics gra = Graphics.FromImage(bmp))
                            {
                                // SourceCopy writes source pixels including alpha instead of
                                // blending them over the empty bitmap.
                                gra.CompositingMode = CompositingMode.SourceCopy;
                                gra.CompositingQuality = CompositingQuality.HighQuality;
                                gra.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                gra.SmoothingMode = SmoothingMode.HighQuality;
                                gra.PixelOffsetMode = PixelOffsetMode.HighQuality;

                                gra.DrawImage(
                                oldBG,
                                new Rectangle(0, 0, bmp.Width, bmp.Height),
                                0, 0, oldBG.Width, oldBG.Height,
                                GraphicsUnit.Pixel
                                );
                            }

                            newBGImageScaled = bmp;
                        }
                    }

                    this.Image = newBGImageScaled;
                }
                else
                {
                    // Goes through the overrides, which store the placeholder values again, so the
                    // stored values are kept.
                    this.Text = this.placeholderText;
                    this.BackgroundImage = this.placeholderBackgroundImage;
                    this.Image = null;
                }

                // Raised on every assignment, including null and the same item again.
                this.SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Size DropDownSize { get => this.dropDownMenu.Size; set => this.dropDownMenu.Size = value; }
        public Size DropDownMinimumSize { get => this.dropDownMenu.MinimumSize; set => this.dropDownMenu.MinimumSize = value; }

        [DefaultValue(true)] 
        public bool ShowImageMargin { get => this.dropDownMenu.ShowImageMargin; set => this.dropDownMenu.ShowImageMargin = value; }

        /// <summary>
        /// Shares its backing with ShowImageMargin, so setting either one changes both.
        /// </summary>
        [DefaultValue(true)]
        [Bindable(false)]
        public bool ShowSelectedIndicator { get => this.dropDownMenu.ShowImageMargin; set => this.dropDownMenu.ShowImageMargin = value; }

        public event CancelEventHandler DropDownOpening;
        public event EventHandler SelectedItemChanged;
        public event ToolStripItemClickedEventHandler ItemClicked;

        public SplitButton()
        {
            InitializeComponent();

            // Installs the renderer that draws the translucent highlight for checked or hovered
            // entries with a background image.
            this.dropDownMenu.Renderer = new SplitButtonDopDownMenuRenderer();

            // Draws a gray dot at half the menu's image size, centred: a 16x16 scaling size gives
            // an 8x8 ellipse at (4,4). ShowDropdown puts it beside the selected entry.
            this.imgSelectedDot = new Bitmap(this.dropDownMenu.ImageScalingSize.Width, this.dropDownMenu.ImageScalingSize.Height);
            using (var gra = Graphics.FromImage(this.imgSelectedDot))
            {
                gra.PixelOffsetMode = PixelOffsetMode.Half;
                gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                gra.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                gra.FillEllipse(
                    Brushes.Gray,
                    this.dropDownMenu.ImageScalingSize.Width / 4f,
                    this.dropDownMenu.ImageScalingSize.Height / 4f,
                    this.dropDownMenu.ImageScalingSize.Width / 2f,
                    this.dropDownMenu.ImageScalingSize.Height / 2f);
            }

            this.dropDownMenu.ItemClicked += OnDropDownItemClicked;
            this.dropDownMenu.Opening += OnMenu_Opening;
        }

        #region Visual Events

        /// <summary>
        /// Opens the menu before base.OnClick, so Click subscribers run while it is already shown.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            this.ShowDropdown();

            base.OnClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // A right-button release also opens the menu. The early return skips base.OnMouseUp
            // for that release.
            if ((mevent.Button & MouseButtons.Right) != 0)
            {
                this.ShowDropdown();
                return;
            }

            base.OnMouseUp(mevent);
        }

        public void ShowDropdown()
        {
            // Without a selection the entry images are left as they are.
            if (this.SelectedItem != null)
            {
                foreach (ToolStripItem item in this.dropDownMenu.Items)
                {
                    if (item == SelectedItem && this.ShowSelectedIndicator)
                        item.Image = this.imgSelectedDot;
                    else
                        item.Image = null;
                }
            }

            // For ShowOnTop the menu is anchored at the button's top-left corner and grows upward;
            // otherwise it opens from the bottom edge downward.
            if (!ShowOnTop)
            {
                this.dropDownMenu.Show(this, new Point(0, this.Height), ToolStripDropDownDirection.BelowRight);
            }
            else
            {
                this.dropDownMenu.Show(this, new Point(0, 0), ToolStripDropDownDirection.AboveRight);
            }
        }

        public void HideDropdown()
        {
            this.dropDownMenu.Close();
        }

        /// <summary>
        /// Only ToolStripMenuItem entries get Checked. It is matched by text against the button's
        /// Text, which is the selected entry's text or the placeholder. Entries with equal text are
        /// all checked.
        /// </summary>
        private void OnMenu_Opening(object sender, CancelEventArgs e)
        {
            foreach (var obj in this.DropDownMenuStrip.Items)
            {
                if (obj is ToolStripMenuItem item)
                {
                    item.Checked = item.Text == this.Text;
                }
            }

            // The same CancelEventArgs is passed on, so a subscriber can cancel the opening. The
            // sender is the menu strip, not the button.
            this.DropDownOpening?.Invoke(sender, e);
        }

        private void OnDropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The selection is updated first, so ItemClicked subscribers already see the new text
            // and image.
            this.SelectedItem = e.ClickedItem;
            this.ItemClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Entries and the menu's width, minimum width and maximum width are pinned to the button's
        /// width, so the menu is always as wide as the button.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            foreach (ToolStripItem item in this.dropDownMenu.Items)
            {
                item.Size = new Size(this.Width, item.Size.Height);
            }

            this.dropDownMenu.Width = this.Width;
            this.dropDownMenu.MinimumSize = new Size(this.Width, this.dropDownMenu.MinimumSize.Height);
            this.dropDownMenu.MaximumSize = new Size(this.Width, this.dropDownMenu.MaximumSize.Height);

            base.OnSizeChanged(e);
        }

        #endregion
    }

    /// <summary>
    /// Replaces the background only for menu items that are checked or hovered and have a
    /// BackgroundImage; every other item gets the default rendering.
    /// </summary>
    public class SplitButtonDopDownMenuRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item is ToolStripMenuItem orgItem)
            {
                // Width and height are reduced by one so that the 1 pixel border drawn with
                // DrawRectangle stays inside the content area.
                var targetRect = new Rectangle(
                    orgItem.ContentRectangle.X,
                    orgItem.ContentRectangle.Y,
                    orgItem.ContentRectangle.Width - 1,
                    orgItem.ContentRectangle.Height - 1);

                if (!orgItem.Checked && !orgItem.Selected)
                {
                    base.OnRenderMenuItemBackground(e);
                    return;
                }

                if (orgItem.BackgroundImage is null)
                {
                    base.OnRenderMenuItemBackground(e);
                    return;
                }

                Rectangle backgroundImageRect = Rectangle.Empty;

                switch (orgItem.BackgroundImageLayout)
                {
                    case ImageLayout.None:
                        backgroundImageRect = new Rectangle(0, 0, orgItem.BackgroundImage.Width, orgItem.BackgroundImage.Height);
                        break;
                    // Tile is handled like None: the image is drawn once at its natural size at
                    // the origin, not repeated.
                    case ImageLayout.Tile:
                        backgroundImageRect = new Rectangle(0, 0, orgItem.BackgroundImage.Width, orgItem.BackgroundImage.Height);
                        break;
                    case ImageLayout.Center:
                        // Centres within the content area and shifts by the left and top padding.
                        // Content 100x20, image 16x16, padding left 2 gives x = 50 - 8 + 2 = 44
                        // and y = 10 - 8 = 2.
                        backgroundImageRect = new Rectangle(
                            (int)Math.Round((orgItem.ContentRectangle.Width / 2f) - (orgItem.BackgroundImage.Width / 2f) + orgItem.Padding.Left),
                            (int)Math.Round((orgItem.ContentRectangle.Height / 2f) - (orgItem.BackgroundImage.Height / 2f) + orgItem.Padding.Top),
                            orgItem.BackgroundImage.Width,
                            orgItem.BackgroundImage.Height);
                        break;
                    case ImageLayout.Stretch:
                        backgroundImageRect = orgItem.ContentRectangle;
                        break;
                    case ImageLayout.Zoom:

                        // Zoom fits the image like SelectedItem does. Content 100x20 has ratio 5;
                        // a 40x40 image (ratio 1) is height-limited and becomes 20x20, centred at
                        // x = 40 plus the left padding.
                        double imageRatio = (double)orgItem.BackgroundImage.Width / orgItem.BackgroundImage.Height;
                        double targetRatio = (double)orgItem.ContentRectangle.Width / orgItem.ContentRectangle.Height;
                        Size newSize;

                        if (imageRatio > targetRatio)
                            newSize = new Size(orgItem.ContentRectangle.Width, (int)Math.Round(orgItem.ContentRectangle.Width / imageRatio));
                        else
                            newSize = new Size((int)Math.Round(orgItem.ContentRectangle.Height * imageRatio), orgItem.ContentRectangle.Height);

                        backgroundImageRect = new Rectangle(
                            (int)Math.Round((orgItem.ContentRectangle.Width / 2f) - (newSize.Width / 2f) + orgItem.Padding.Left),
                            (int)Math.Round((orgItem.ContentRectangle.Height / 2f) - (newSize.Height / 2f) + orgItem.Padding.Top),
                            newSize.Width,
                            newSize.Height);
                        break;
                }

                // Alpha 125 makes the highlight color about half transparent, so the default
                // background still shows through under the image.
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(125, System.Drawing.SystemColors.Highlight)), targetRect);
                e.Graphics.DrawRectangle(new Pen(SystemColors.Highlight, 1), targetRect);

                // A layout not matched above leaves the rectangle empty, so only the highlight and
                // border are drawn.
                if (!backgroundImageRect.Size.IsEmpty)
                    e.Graphics.DrawImage(orgItem.BackgroundImage, backgroundImageRect);
            }
            else
            {
                base.OnRenderMenuItemBackground(e);
            }
        }

        /// <summary>
        /// Passes straight through to the professional renderer, so non-menu items keep their
        /// default background.
        /// </summary>
        protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderItemBackground(e);
        }
    }
}
