/*
 * Shows a set of photos in a zoomable image box, with a strip of clickable thumbnails, and tracks
 * whether a chosen tire article differs from a tire's own article. Setting Photos rebuilds the
 * thumbnails, selects the first photo and shows it. Clicking a thumbnail changes
 * SelectedPhotoIndex, which highlights that thumbnail and loads its photo. Thumbnails are tiled
 * upward from the bottom-left of the image area and tiled again when the area resizes or the
 * capture button is shown or hidden. SizeToFit sizes the window to the photo plus the surrounding
 * panels, within given limits, and the capture button raises CapturePhoto.
 */
using LANNELIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;


namespace Tirescan.Gui
{
    internal class OcrCheckTireViewModel
    {
        private TireArticle _selectedTireArticle;
        private TireMap Tire { get; set; } = null;
        private bool SelectedTireArticleChanged { get; set; } = false;
        public TireArticle SelectedTireArticle
        {
            get
            {
                return _selectedTireArticle;
            }
            set
            {
                if (value != _selectedTireArticle)
                {
                    _selectedTireArticle = value;
                    // The flag is recomputed only when a different article reference is assigned,
                    // so assigning the same article again leaves it as it was. Both sides use
                    // null-conditional access, so a null article with a null tire compares null to
                    // null and gives false.
                    SelectedTireArticleChanged = (value?.ID != Tire?.ArticleId);
                }
            }
        }

        public OcrCheckTireViewModel(TireMap tire)
        {
            Tire = tire;
        }

        /// <summary>
        /// Clears the change flag but keeps the selected article.
        /// </summary>
        public void ResetChangedNotification()
        {
            SelectedTireArticleChanged = false;
        }
    }

    public class OcrCheckPhotoDlg : DefaultDialogButtonForm
    {
        /// <summary>
        /// Each entry pairs a photo with its thumbnail container. The list position equals the
        /// photo index, and UpdateSelectedPhoto relies on this to highlight the right entry. The
        /// list stays empty unless there are at least two photos.
        /// </summary>
        private List<Tuple<Image, Control>> previewBoxes = new List<Tuple<Image, Control>>();
        private Image[] _photos = null;
        public Image[] Photos
        {
            get { return _photos; }
            set
            {
                _photos = value;
                UpdatePreviewBoxes();
                // Writes the backing field directly rather than going through SelectedPhotoIndex.
                // That setter skips its refresh when the index is unchanged, so this way the new
                // first photo is always shown even if the index was already 0.
                _selectedPhotoIndex = (value == null || value.Length == 0) ? -1 : 0;
                UpdateSelectedPhoto();
            }
        }

        private int _selectedPhotoIndex = -1;
        public int SelectedPhotoIndex
        {
            get { return _selectedPhotoIndex; }
            set
            {
                if (value != _selectedPhotoIndex)
                {
                    _selectedPhotoIndex = value;
                    UpdateSelectedPhoto();
                }
            }
        }

        public override bool CanHandledByStartButton
        {
            get { return true; }
        }

        bool _enableCapturePhoto;
        [DefaultValue(false)]
        public bool EnableCapturePhoto
        {
            get { return _enableCapturePhoto; }
            set
            {
                _enableCapturePhoto = value;
                btnCapturePhoto.Visible = value;
                // When the capture button is visible it takes the first tile slot, so every
                // thumbnail position shifts.
                UpdatePreviewBoxesLocations();
            }
        }

        public event EventHandler CapturePhoto;

        public OcrCheckPhotoDlg()
        {
            InitializeComponent();

            // Goes through the property setter so the button is hidden and the tiles are laid out.
            // The template panel stays hidden because it is used only as a source of size,
            // location, anchor, margins and color.
            EnableCapturePhoto = false;
            panelThumbnailTemplate.Visible = false;
        }

        public OcrCheckPhotoDlg(Image[] photos) : this()
        {
            Photos = photos;
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void OnOkPressed()
        {
            base.OnOkPressed();
        }

        public void ZoomToFit()
        {
            imageboxPhoto.ZoomToFit();
        }

        /// <summary>
        /// Example: a 1600x1200 image with margin_h = 130 gives 1610x1330. With limits 1000x800,
        /// the height clamp gives w = ceil(1600*670/1200 + 10) = 904 and h = 800. The width is
        /// already within 1000, so the window becomes 904x800. Nothing happens when no image is
        /// shown.
        /// </summary>
        public void SizeToFit(int maxWindowWidth, int maxWindowHeight)
        {
            var image = imageboxPhoto.Image;
            if (image != null)
            {
                int w, h;
                var ratio = image.Width / (double)image.Height;
                if (ratio > 1)
                {
                    w = image.Width;
                    h = (int)Math.Ceiling(image.Width / ratio);
                }
                else
                {
                    h = image.Height;
                    w = (int)Math.Ceiling(image.Height * ratio);
                }

                int margin_w = 0;
                int margin_h = 0;

                margin_w += 10;
                margin_h += 10;
                margin_h += panelInfo.Height;
                margin_h += panelBottom.Height;

                Rectangle r = RectangleToScreen(ClientRectangle);
                // Window Size includes the title bar and border, so the gap between the window top
                // and the client area's top is added to the height margin.
                margin_h += r.Top - Top;

                w += margin_w;
                h += margin_h;

                if (h > maxWindowHeight)
                {
                    // Only the image part is scaled, so the photo keeps its aspect ratio while the
                    // fixed margins stay the same. Width is checked afterwards and can shrink the
                    // height again.
                    w = (int)Math.Ceiling((w - margin_w) * (double)(maxWindowHeight - margin_h) / (h - margin_h) + margin_w);
                    h = maxWindowHeight;
                }

                if (w > maxWindowWidth)
                {
                    h = (int)Math.Ceiling((h - margin_h) * (double)(maxWindowWidth - margin_w) / (w - margin_w) + margin_h);
                    w = maxWindowWidth;
                }

                Size = new Size(w, h);
                ZoomToFit();
            }
        }

        /// <summary>
        /// Disposes the old containers before building new ones. With zero or one photo no
        /// thumbnails are created, so a single photo shows no strip. Any exception is passed to
        /// HandleError instead of leaving the dialog.
        /// </summary>
        protected void UpdatePreviewBoxes()
        {
            try
            {
                foreach (var control in previewBoxes.Select(b => b.Item2))
                {
                    control.Dispose();
                }
                previewBoxes.Clear();

                var photos = Photos;
                if (photos != null && photos.Length > 1)
                {
                    for (int i = 0; i < photos.Length; i++)
                    {
                        var img = photos[i];


                        var picture = new PictureBox();
                        picture.SuspendLayout();
                        picture.Size = pbThumbnailTemplate.Size;
                        picture.Location = pbThumbnailTemplate.Location;
                        picture.SizeMode = PictureBoxSizeMode.Zoom;
                        // The thumbnail gets its own image built at thumbnail size. A null photo
                        // leaves the picture box empty.
                        picture.Image = img?.CreateFilledImage(picture.Size);
                        picture.Cursor = Cursors.Hand;
                        // The Tag holds the photo index, which ThumbnailBox_Click reads. The
                        // picture box and its container both get the handler, so a click on either
                        // one selects the photo.
                        picture.Tag = i;
                        picture.Click += ThumbnailBox_Click;
                        picture.ResumeLayout(false);
                        picture.PerformLayout();


                        var container = new Panel();
                        container.SuspendLayout();
                        container.Name = "panelPreviewBox_" + previewBoxes.Count.ToString() + 1.ToString();
                        container.Size = panelThumbnailTemplate.Size;
                        container.Anchor = panelThumbnailTemplate.Anchor;
                        container.Cursor = Cursors.Hand;
                        container.Tag = i;
                        container.Click += ThumbnailBox_Click;
                        container.ResumeLayout(false);
                        container.PerformLayout();
                        container.Controls.Add(picture);


                        previewBoxes.Add(new Tuple<Image, Control>(img, container));
                    }
                    // Positions are set before the controls are added to the panel.
                    UpdatePreviewBoxesLocations();
                }


                foreach (var control in previewBoxes.Select(b => b.Item2))
                {
                    panelImageArea.Controls.Add(control);
                    // Moving each control to z-index 0 places it in front, so the thumbnails draw
                    // over the image box.
                    panelImageArea.Controls.SetChildIndex(control, 0);
                }
            }
            catch (Exception ex)
            {
                Forms.FormMessageHandler.HandleError(ex);
            }
        }

        public Image GetSelectedImage()
        {
            // -1 means no photo is selected.
            if (SelectedPhotoIndex <= -1) return null;

            return Photos[SelectedPhotoIndex];
        }

        private void ThumbnailBox_Click(object sender, EventArgs e)
        {
            SelectedPhotoIndex = (int)((Control)sender).Tag;
        }

        public void UpdateSelectedPhoto()
        {
            var index = SelectedPhotoIndex;
            for (int i = 0; i < previewBoxes.Count; i++)
            {
                previewBoxes[i].Item2.BackColor = (i == index) ? Colors.InfoBlue : panelThumbnailTemplate.BackColor;
            }

            imageboxPhoto.Image = GetSelectedImage();
            // Holding Ctrl alone while switching photos keeps the current zoom. Otherwise the new
            // photo is fitted to the view.
            if (ModifierKeys != Keys.Control)
            {
                ZoomToFit();
            }
        }

        /// <summary>
        /// Tiles start at the bottom-left, spaced by the template panel's margins. Disabled
        /// controls are skipped and take no slot. Example: a 300-wide area, margin 5 and 80-wide
        /// boxes place tiles at x=5, 90 and 175. After the third, 260+80+5 exceeds 300, so the row
        /// wraps upward by one box height plus vMargin.
        /// </summary>
        public void UpdatePreviewBoxesLocations()
        {
            int margin = panelThumbnailTemplate.Margin.Left;
            int vMargin = panelThumbnailTemplate.Margin.Bottom;
            int tileX = margin;
            int tileY = panelImageArea.Height - vMargin;

            var boxes = new List<Control>();
            if (EnableCapturePhoto)
            {
                boxes.Add(btnCapturePhoto);
            }
            boxes.AddRange(previewBoxes.Select(b => b.Item2));

            foreach (var box in boxes)
            {
                if (box.Enabled)
                {
                    box.Location = new Point(tileX, tileY - box.Height);
                    tileX = box.Right + margin;

                    // The wrap check uses the current box's width as the width of the next box.
                    if (tileX + box.Width + margin > panelImageArea.Width)
                    {
                        tileX = margin;
                        tileY -= box.Height + vMargin;
                    }
                }
            }
        }

        private void panelImageArea_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the info label no wider than the image box before the tiles are laid out
            // again.
            lblInfo.MaximumSize = new Size(imageboxPhoto.Width, lblInfo.MaximumSize.Height);
            UpdatePreviewBoxesLocations();
        }

        private void btnCapturePhoto_Click(object sender, EventArgs e)
        {
            try
            {
                // Exceptions thrown by subscribers are reported through HandleError instead of
                // propagating into the click handler.
                CapturePhoto?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Forms.FormMessageHandler.HandleError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private Forms.CustomImageBox imageboxPhoto;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.FlowLayoutPanel panelInfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pbThumbnailTemplate;
        private System.Windows.Forms.Panel panelThumbnailTemplate;
        private System.Windows.Forms.Panel panelImageArea;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnCapturePhoto;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OcrCheckPhotoDlg));
            imageboxPhoto = new Forms.CustomImageBox();
            lblInfo = new System.Windows.Forms.Label();
            panelInfo = new System.Windows.Forms.FlowLayoutPanel();
            label4 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            pbThumbnailTemplate = new System.Windows.Forms.PictureBox();
            panelThumbnailTemplate = new System.Windows.Forms.Panel();
            panelImageArea = new System.Windows.Forms.Panel();
            btnCapturePhoto = new System.Windows.Forms.Button();
            panelBottom.SuspendLayout();
            panelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pbThumbnailTemplate)).BeginInit();
            panelThumbnailTemplate.SuspendLayout();
            panelImageArea.SuspendLayout();
            SuspendLayout();
            // 
            // panelBottom
            // 
            resources.ApplyResources(panelBottom, "panelBottom");
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            btnOk.Image = Properties.Resources.OCR_24x24;
            // 
            // imageboxPhoto
            // 
            resources.ApplyResources(imageboxPhoto, "imageboxPhoto");
            imageboxPhoto.AllowedSelectionDrags = Forms.RectangleLocation.None;
            imageboxPhoto.BackColor = System.Drawing.Color.LightGray;
            imageboxPhoto.BorderStyle = System.Windows.Forms.BorderStyle.None;
            imageboxPhoto.DropShadowSize = 30;
            imageboxPhoto.GridColor = System.Drawing.Color.White;
            imageboxPhoto.GridScale = Cyotek.Windows.Forms.ImageBoxGridScale.None;
            imageboxPhoto.Name = "imageboxPhoto";
            imageboxPhoto.SelectionRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // lblInfo
            // 
            resources.ApplyResources(lblInfo, "lblInfo");
            lblInfo.Name = "lblInfo";
            // 
            // panelInfo
            // 
            resources.ApplyResources(panelInfo, "panelInfo");
            panelInfo.Controls.Add(label4);
            panelInfo.Controls.Add(lblInfo);
            panelInfo.Controls.Add(label1);
            panelInfo.Controls.Add(label2);
            panelInfo.Controls.Add(label3);
            panelInfo.Name = "panelInfo";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            panelInfo.SetFlowBreak(label4, true);
            label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // pbThumbnailTemplate
            // 
            resources.ApplyResources(pbThumbnailTemplate, "pbThumbnailTemplate");
            pbThumbnailTemplate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pbThumbnailTemplate.Image = Properties.Resources.Photo_24x24;
            pbThumbnailTemplate.Name = "pbThumbnailTemplate";
            pbThumbnailTemplate.TabStop = false;
            // 
            // panelThumbnailTemplate
            // 
            resources.ApplyResources(panelThumbnailTemplate, "panelThumbnailTemplate");
            panelThumbnailTemplate.Controls.Add(pbThumbnailTemplate);
            panelThumbnailTemplate.Name = "panelThumbnailTemplate";
            // 
            // panelImageArea
            // 
            resources.ApplyResources(panelImageArea, "panelImageArea");
            panelImageArea.Controls.Add(btnCapturePhoto);
            panelImageArea.Controls.Add(panelThumbnailTemplate);
            panelImageArea.Controls.Add(imageboxPhoto);
            panelImageArea.Name = "panelImageArea";
            panelImageArea.SizeChanged += this.panelImageArea_SizeChanged;
            // 
            // btnCapturePhoto
            // 
            resources.ApplyResources(btnCapturePhoto, "btnCapturePhoto");
            btnCapturePhoto.Image = Properties.Resources.Photo_16x16;
            btnCapturePhoto.Name = "btnCapturePhoto";
            btnCapturePhoto.UseVisualStyleBackColor = true;
            btnCapturePhoto.Click += this.btnCapturePhoto_Click;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(panelImageArea);
            Controls.Add(panelInfo);
            Name = "OcrCheckPhotoDlg";
            Controls.SetChildIndex(panelBottom, 0);
            Controls.SetChildIndex(panelInfo, 0);
            Controls.SetChildIndex(panelImageArea, 0);
            panelBottom.ResumeLayout(false);
            panelBottom.PerformLayout();
            panelInfo.ResumeLayout(false);
            panelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pbThumbnailTemplate)).EndInit();
            panelThumbnailTemplate.ResumeLayout(false);
            panelImageArea.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
