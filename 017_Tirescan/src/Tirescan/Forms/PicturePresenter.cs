/*
 * A form that shows one selected picture in a large zoomable image box above a strip of thumbnails
 * for every picture it holds. The protected pictureList is the one store of pictures: Pictures
 * hands out copies of it, UpdatePictureThumbnails rebuilds the strip from it, and SelectedPicture
 * drives the large view, the thumbnail highlight and the toolbar state. Pictures come in through
 * the file dialog, drag and drop or the camera, and leave through the context menu or the toolbar.
 * Each add or delete raises an event whose handler may replace the whole list. Every path changes
 * the list first, then rebuilds the thumbnails, then sets the selection, so the highlight is
 * applied to the freshly built thumbnail controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using LANNELIO.Devices;
using Tirescan.Forms.Properties;

namespace Tirescan.Forms
{
    public class PicturePresenter: Form
    {
        public event PictureEventHandler PictureAdded;
        public event PictureEventHandler PictureDeleted;
        public event PictureEventHandler PictureDoubleClicked;

        /// <summary>
        /// Backing store for all pictures. Add and delete paths and subclasses change it directly;
        /// callers outside see only the snapshot Pictures returns.
        /// </summary>
        protected List<Image> pictureList = new List<Image>();

        public virtual IEnumerable<Image> Pictures
        {
            get
            {
                // Returns a new array, so a caller may iterate it while pictures are removed from
                // the list, as the delete-all handler does.
                return pictureList.ToArray();
            }
            set
            {
                // Null entries are dropped and a null sequence yields an empty list, so the
                // thumbnail code never meets a null picture from here.
                pictureList = new List<Image>(value?.Where(pic => pic != null) ?? Array.Empty<Image>());
                UpdatePictureThumbnails();

                // A selection still present is assigned again because the old thumbnails were just
                // cleared, and only reassignment re-highlights the new ones. Otherwise the first
                // element of the supplied sequence is shown.
                if (SelectedPicture != null && pictureList.Contains(SelectedPicture))
                    SelectedPicture = SelectedPicture; // So it displays the selected picture again
                else
                    SelectedPicture = value?.FirstOrDefault();
            }
        }

        public bool HasPictures => pictureList.Any();

        /// <summary>
        /// The selection is not stored separately: it is whatever image the large image box
        /// currently shows.
        /// </summary>
        public virtual Image SelectedPicture
        {
            get
            {
                return imgBoxSelected.Image;
            }
            set
            {
                // The zoom is reset only when the size changes. Switching from one 1920x1080
                // picture to another keeps the user's zoom, while switching to 640x480 calls
                // AutoZoom.
                var oldImg = imgBoxSelected.Image;
                imgBoxSelected.Image = value;
                imgBoxSelected.Invalidate();

                if (value != null && (
                    oldImg == null 
                    || (value.Width != oldImg.Width) 
                    || (value.Height != oldImg.Height)
                ))
                    AutoZoom();

                // Highlight picture thumbnail
                foreach (var ctrl in panelAllImages.Controls.OfType<PictureBox>().ToArray())
                {
                    // Images are compared by reference, so only thumbnails holding this exact
                    // Image object get the border. Setting null clears every border, because null
                    // pictures never get thumbnails.
                    if (ctrl.Image == value)
                        ctrl.BorderStyle = BorderStyle.FixedSingle;
                    else
                        ctrl.BorderStyle = BorderStyle.None;
                }

                UpdateGui();
            }
        }

        private bool _showThumbnailPanel = true;

        private ICamera _camera;
        /// <summary>
        /// The take-photo button needs a camera, so changing it refreshes the toolbar.
        /// </summary>
        public virtual ICamera Camera
        {
            get => _camera;
            set
            {
                _camera = value;
                UpdateGui();
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        private bool _allowAddPictures;
        /// <summary>
        /// Through UpdateGui this controls the add-from-file button, whether the form accepts
        /// drops, and, together with AllowTakePhoto and Camera, the take-photo button.
        /// </summary>
        public virtual bool AllowAddPictures
        {
            get => _allowAddPictures;
            set
            {
                _allowAddPictures = value;
                UpdateGui();
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        private bool _allowTakePhoto;
        /// <summary>
        /// The photo button appears only when this, AllowAddPictures and a non-null Camera all
        /// hold. Its separator ignores the camera for visibility and uses it only for enabled
        /// state.
        /// </summary>
        public virtual bool AllowTakePhoto
        {
            get => _allowTakePhoto;
            set
            {
                _allowTakePhoto = value;
                UpdateGui();
            }
        }

        /// <summary>
        /// Unlike the other switches this bypasses UpdateGui and sets the delete controls directly.
        /// Until the setter runs, those controls keep the state InitializeComponent gave them.
        /// </summary>
        private bool _allowDeletion;
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool AllowDeletion
        {
            get => _allowDeletion;
            set
            {
                _allowDeletion = value;

                tbtnDeleteSelected.Visible = contextBtnDeleteAll.Enabled = contextBtnDelete.Enabled = value;
            }
        }

        /// <summary>
        /// Hides the whole bottom panel. SizeToFit reads this flag to decide whether to reserve the
        /// thumbnail height.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool ShowThumbnailPanel
        {
            get => _showThumbnailPanel;
            set
            {
                _showThumbnailPanel = value;

                panelBottom.Visible = value;
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool ImageBorderEnabled
        {
            get => imgBoxSelected.ImageBorderStyle != ImageBoxBorderStyle.None;
            set => imgBoxSelected.ImageBorderStyle = value ? ImageBoxBorderStyle.FixedSingleGlowShadow : ImageBoxBorderStyle.None;
        }

        

        /// <summary>
        /// Adding from file stays hidden and drops are refused until AllowAddPictures is set.
        /// OnImageChanged disables the zoom buttons because no image is shown yet.
        /// </summary>
        public PicturePresenter()
        {
            InitializeComponent();

            if (DesignMode)
                return;
            
            btnAddPicturesFromPc.Visible = false;
            Text = "";

            this.AllowDrop = AllowAddPictures;
            TouchScrollableMaker.MakeTouchScrollable(panelAllImages);

            OnImageChanged();
        }

        /// <summary>
        /// Zooms again once the form is shown, so the first zoom decision uses the image box size
        /// of the visible form.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            AutoZoom();
        }
        

        /// <summary>
        /// Marshals itself onto the form's thread with Invoke, because the property setters that
        /// call it may run on other threads. Delete is enabled only when a picture is selected.
        /// </summary>
        protected virtual void UpdateGui()
        {
            if (InvokeRequired)
            {
                Invoke((Action)UpdateGui);
                return;
            }

            tbtnTakePhoto.Visible = Camera != null && AllowTakePhoto && AllowAddPictures;
            separatorTakePhoto.Visible = AllowTakePhoto && AllowAddPictures;

            separatorTakePhoto.Enabled = Camera != null;
            this.btnAddPicturesFromPc.Visible = this.AllowAddPictures;
            this.AllowDrop = AllowAddPictures;
            this.tbtnDeleteSelected.Enabled = SelectedPicture != null;
        }


        /// <summary>
        /// Shows at 100% only when the picture is strictly smaller than the box in both dimensions;
        /// otherwise it fits. For example, 800x600 in a 1024x768 box is shown at 100%, while
        /// 4000x3000 is fitted.
        /// </summary>
        public void AutoZoom()
        {
            var pic = imgBoxSelected.Image;
            if (pic != null)
            {
                if (pic.Width < imgBoxSelected.Width && pic.Height < imgBoxSelected.Height)
                    imgBoxSelected.Zoom = 100;
                else
                    ZoomToFit();
            }
        }
        public void ZoomToFit()
        {
            imgBoxSelected.ZoomToFit();
        }

        /// <summary>
        /// Forces the window to be sized so that the image fits perfectly, with the desired maximum size for the window.
        /// </summary>
        /// <param name="maxWindowWidth">Maximum width of the window. If the resulting window is larger, the window will be forced smaller, possibly making the resulting image somewhat smaller than if the whole image could be shown.</param>
        /// <param name="maxWindowHeight">Maximum height of the window. If the resulting window is larger, the window will be forced smaller, possibly making the resulting image somewhat smaller than if the whole image could be shown.</param>
        public void SizeToFit(int maxWindowWidth, int maxWindowHeight)
        {
            // With no selected picture the window is left unchanged. For 1600x1200, lenImg is
            // 1.333 and the branch yields 1600x1200. With a toolbar of 31, thumbnails of 100 and a
            // title bar of 31, the chrome is 10 by 172, giving 1610x1372.
            var img = SelectedPicture;
            if (img != null)
            {
                // Compute minimum size so that the image perfectly fits window
                var lenImg = img.Width / (double)img.Height;
                int minWidth, minHeight;
                if (lenImg > 1)
                {
                    minWidth = img.Width;
                    minHeight = (int)Math.Ceiling(img.Width / lenImg);
                }
                else
                {
                    minHeight = img.Height;
                    minWidth = (int)Math.Ceiling(img.Height * lenImg);
                }

                // Account for additional size of window (controls etc. at borders)
                var winWidth = 0;
                var winHeight = 0;

                // Add margin so that there is no zoom box in the image at right border and bottom border.
                winWidth += 10;
                winHeight += 10;
                
                // Toolstrip is at top
                winHeight += toolStrip.Height;

                // Thumbnail panel at bottom
                if (ShowThumbnailPanel)
                    winHeight += panelAllImages.Height;

                // Title bar at top, compute from total height and screen height
                var windowScreenBounds = this.RectangleToScreen(this.ClientRectangle);
                // The client area's screen top minus the window's Top is the height of the title
                // bar and top frame.
                winHeight += windowScreenBounds.Top - Top;

                // Update window
                minWidth += winWidth;
                minHeight += winHeight;

                // height
                if (minHeight > maxWindowHeight)
                {
                    // Only the image part is scaled and the chrome is kept, which preserves the
                    // aspect ratio. With a limit of 1280x1024: 1600*(1024-172)/(1372-172)+10 gives
                    // 1146, so the window becomes 1146x1024 and the width check below does not
                    // fire.
                    minWidth = (int)Math.Ceiling((minWidth- winWidth) * (double)(maxWindowHeight- winHeight) / (minHeight- winHeight) + winWidth);
                    minHeight = maxWindowHeight;
                }

                // width
                if (minWidth > maxWindowWidth)
                {
                    // Runs after the height clamp. Narrowing only ever lowers the height, so the
                    // height limit still holds afterwards.
                    minHeight = (int)Math.Ceiling((minHeight- winHeight) * (double)(maxWindowWidth- winWidth) / (minWidth- winWidth) + winHeight);
                    minWidth = maxWindowWidth;
                }
                    
                Size = new Size(minWidth, minHeight);

                // Zoom to fit now
                ZoomToFit();
            }
        }

        /// <summary>
        /// Removes every child of the strip, including pictureBoxTemplate on the first call; the
        /// template then serves only as the source of size, maximum size and size mode.
        /// </summary>
        protected void UpdatePictureThumbnails()
        {
            panelAllImages.SuspendLayout();

            panelAllImages.Controls.Clear();

            if (this.Pictures != null)
            {
                foreach (var pic in Pictures)
                {
                    if (pic == null)
                        continue;

                    var pb = new PictureBox();
                    pb.SuspendLayout();

                    pb.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                    pb.Size = pictureBoxTemplate.Size;
                    pb.MaximumSize = pictureBoxTemplate.MaximumSize;
                    pb.SizeMode = pictureBoxTemplate.SizeMode;
                    pb.ContextMenuStrip = this.contextPicture;
                    // The width follows the picture's aspect at the template height, subject to
                    // the template's MaximumSize. A height of 80 and a 1600x1200 picture give
                    // floor(80*1.333) = 106.
                    pb.Width = (int)Math.Floor(pb.Height * (double)pic.Width / pic.Height);
                    // The thumbnail shows the same Image object as the list, which is what the
                    // reference test in SelectedPicture relies on.
                    pb.Image = pic;
                    pb.MouseDown += PictureBox_MouseDown;
                    pb.DoubleClick += PictureBox_DoubleClick;

                    pb.ResumeLayout(false);
                    panelAllImages.Controls.Add(pb);
                }
            }

            this.lblNoImagesInfo.Visible = Pictures == null || !pictureList.Any();

            panelAllImages.ResumeLayout(true);
        }
        /// <summary>
        /// Only the first occurrence is removed. A picture not in the list does nothing and raises
        /// no event.
        /// </summary>
        protected virtual void OnDeletePicture(Image picture)
        {
            if (picture == null)
                return;

            // The index is taken before removal so that the selection moves to the picture that
            // slides into the gap. Deleting B from A,B,C selects C; deleting C from A,B,C gives
            // index 2, which is not below the count of 2, so the last picture, B, is selected.
            var index = pictureList.IndexOf(picture);
            if (pictureList.Remove(picture))
            {
                // Handlers receive the deleted picture and a snapshot of the list after removal.
                var args = new PictureEventArgs(picture, Pictures);
                PictureDeleted?.Invoke(this, args);

                // A handler that sets PictureListChanged replaces the whole list with its
                // PictureList; a null PictureList leaves the list empty.
                if (args.PictureListChanged)
                {
                    pictureList.Clear();
                    if (args.PictureList != null)
                        pictureList.AddRange(args.PictureList);
                }

                UpdatePictureThumbnails();

                if (index < pictureList.Count)
                    SelectedPicture = pictureList[index];
                else
                    SelectedPicture = Pictures?.LastOrDefault();
            }
        }

        /// <summary>
        /// Zoom buttons are usable only while the image box holds an image. This runs from the
        /// image box's ImageChanged event and from the constructor.
        /// </summary>
        public void OnImageChanged()
        {
            var visible = imgBoxSelected.Image != null;
            tbtnZoomToFit.Enabled = visible;
            tbtnZoomIn.Enabled = visible;
            tbtnZoomOut.Enabled = visible;
        }
        private void PictureBox_MouseDown(object sender, EventArgs e)
        {
            // Selection happens on mouse down, so the right-click that opens the context menu also
            // selects.
            if (sender is PictureBox pb)
                SelectedPicture = pb.Image;
        }
        private void PictureBox_DoubleClick(object sender, EventArgs e)
        {
            // The sender passed on is the thumbnail, not the form, and the arguments carry only
            // the picture, without the list.
            if (sender is PictureBox pb)
                PictureDoubleClicked?.Invoke(sender, new PictureEventArgs(pb.Image));
        }
        private void contextBtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The clicked thumbnail is found through the menu's SourceControl. If the menu was
                // not opened over a PictureBox, pic is null and nothing is deleted.
                var pic = (((sender as ToolStripMenuItem)?.Owner as ContextMenuStrip)?.SourceControl as PictureBox)?.Image;
                if (pic != null)
                {
                    if (FormMessageHandler.ShowMessageBox(
                        Strings.DeleteImageQ, Strings.DeleteImageTitle,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        OnDeletePicture(pic);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleErrors(ex);
            }
        }
        private void contextBtnDeleteAll_Click(object sender, EventArgs e)
        {
            try
            {
                // One confirmation covers all pictures. The loop walks the snapshot from Pictures,
                // so the removals inside OnDeletePicture do not disturb it.
                if (Pictures != null && Pictures.Any()
                    && FormMessageHandler.ShowMessageBox(
                        Strings.DeleteAllImagesQ, Strings.DeleteAllImagesTitle,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Each picture raises its own PictureDeleted and thumbnail rebuild. If a
                    // handler replaces the list, pictures no longer in it are skipped because
                    // Remove returns false.
                    foreach (var pic in Pictures)
                        OnDeletePicture(pic);
                }
            }
            catch (Exception ex)
            {
                HandleErrors(ex);
            }
        }
        private void contextPicture_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Selecting the thumbnail under the menu makes the highlight match the picture the
            // delete item will act on.
            this.SelectedPicture = ((sender as ContextMenuStrip)?.SourceControl as PictureBox)?.Image;
        }
        private void tbtnDeleteSelected_Click(object sender, EventArgs e)
        {
            try
            {
                if (FormMessageHandler.ShowMessageBox(Strings.DeleteImageQ, Strings.DeleteImageTitle,
                   MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // A null selection returns early inside OnDeletePicture, so confirming with
                    // nothing selected removes nothing.
                    OnDeletePicture(SelectedPicture);
                }
            }
            catch (Exception ex)
            {
                HandleErrors(ex);
            }
        }
        private void tbtnZoomIn_Click(object sender, EventArgs e)
        {
            imgBoxSelected.ZoomIn();
        }
        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            imgBoxSelected.ZoomOut();
        }
        private void imgBoxSelected_ImageChanged(object sender, EventArgs e)
        {
            OnImageChanged();
        }
        private void tbtnZoomToFit_Click(object sender, EventArgs e)
        {
            ZoomToFit();
        }
        private async void btnAddPicturesFromPc_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler is async void, so the try block is what reports failures from the
                // dialog or the import instead of letting them escape.
                await OpenAddFileDialog();
            }
            catch (Exception ex)
            {
                HandleErrors(ex);
            }
        }

        protected virtual async Task AddPicturesFromFilesAsync(IEnumerable<string> pictureFilepaths)
        {
            // The sequence is enumerated several times (Any, Count and the loop). The count only
            // chooses between the singular and plural status text.
            if (pictureFilepaths != null && pictureFilepaths.Any())
            {
                try
                {
                    panelAllImages.SuspendLayout();
                    StatusToken statusToken = new StatusToken
                    {
                        StatusText = pictureFilepaths.Count() == 1
                            ? Strings.ImportImage
                            : Strings.ImportImages,
                    };
                    await WaitingForm.StartShowDialog(statusToken, () =>
                     {
                         foreach (var filename in pictureFilepaths)
                         {
                             // Cancellation is checked before each file. Pictures already added
                             // stay in the list.
                             if (statusToken.IsCancellationRequested)
                                 return;

                             using (var oldMap = Image.FromFile(filename))
                             {
                                 // The loaded image is copied into a new Bitmap, so the file can
                                 // be released when the using block disposes the loaded image.
                                 var picCopy = new Bitmap(oldMap);
                                 // The list change and the PictureAdded event run on the form's
                                 // thread through Invoke.
                                 this.Invoke(() =>
                                 {
                                     this.AddNewPictureInternal(picCopy, filename);
                                 });
                             }
                         }
                     }, this);
                }
                finally
                {
                    // Runs even after cancellation or an error, so a partial import still shows
                    // its thumbnails and selects the last picture. The exception then goes on to
                    // the caller.
                    this.UpdatePictureThumbnails();
                    this.SelectedPicture = pictureList.LastOrDefault();
                    panelAllImages.ResumeLayout(false);
                    panelAllImages.PerformLayout();
                }
            }
        }

        /// <summary>
        /// Does not rebuild thumbnails or change the selection. Callers must call
        /// UpdatePictureThumbnails and then set SelectedPicture, as the import and camera paths do.
        /// </summary>
        protected void AddNewPictureInternal(Image picture, string filePath = null)
        {
            pictureList.Add(picture);

            // FilePath stays null for camera photos.
            var args = new PictureEventArgs(picture, Pictures) { FilePath = filePath };
            PictureAdded?.Invoke(this, args);

            if (args.PictureListChanged)
            {
                pictureList.Clear();
                if (args.PictureList != null)
                    pictureList.AddRange(args.PictureList);
            }
        }

        protected virtual async Task OpenAddFileDialog()
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = Strings.AddImage;
                // The extensions match those that IsImage accepts for dropped files.
                openFileDialog.Filter = $"{Strings.ImageFile}|*.jpg;*.jpeg;*.png;*.bmp";
                openFileDialog.Multiselect = true;
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    await AddPicturesFromFilesAsync(openFileDialog.FileNames);
                }
            }
        }

        private void HandleErrors(Exception ex, string title = "")
        {
            FormMessageHandler.HandleError(this, ex, title);
        }

        private void imgBoxSelected_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the large view undoes manual zooming by running the same size-based
            // choice as on show.
            AutoZoom();
        }

        public int AddToolStripControl(ToolStripItem toolStripItem)
        {
            // The returned value is the position the item was inserted at, which is the end of the
            // toolbar.
            var pos = toolStrip.Items.Count;
            AddToolStripControl(toolStripItem, pos);
            return pos;
        }

        public void AddToolStripControl(ToolStripItem toolStripItem, int index)
        {
            if (toolStripItem == null)
                return;

            // New items copy the zoom-to-fit button's spacing so they line up with the built-in
            // buttons.
            toolStripItem.Padding = this.tbtnZoomToFit.Padding;
            toolStripItem.Margin = this.tbtnZoomToFit.Margin;

            toolStrip.Items.Insert(index, toolStripItem);
        }

        public int GetToolStripControlIndex(ToolStripItem toolStripItem)
        {
            return toolStrip.Items.IndexOf(toolStripItem);
        }

        /// <summary>
        /// Items not already on the toolbar are ignored. The index applies to the list after
        /// removal: moving the item at 2 to index 5 puts it at 5 among the remaining items.
        /// </summary>
        public void SetToolStripControlIndex(ToolStripItem toolStripItem, int index)
        {
            if (toolStripItem == null || !toolStrip.Items.Contains(toolStripItem))
                return;

            this.RemoveToolStripControl(toolStripItem);
            toolStrip.Items.Insert(index, toolStripItem);
        }

        public void RemoveToolStripControl(ToolStripItem toolStripItem)
        {
            if (toolStripItem == null)
                return;

            toolStrip.Items.Remove(toolStripItem);
        }
        /// <summary>
        /// Accepts drag & drop if there are image files.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // The effect becomes Copy as soon as one dropped path has an image extension. The else
            // branch covers data that carries no file list.
            try
            {
                if (e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    foreach (var file in e.Data.GetData(DataFormats.FileDrop) as string[] ?? Array.Empty<string>())
                    {
                        if (IsImage(file))
                        {
                            e.Effect = DragDropEffects.Copy;
                            return;
                        }
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                HandleErrors(ex);
            }
        }

        /// <summary>
        /// Add images to the view, when they are drag & dropped to the window.
        /// </summary>
        private async void OnDragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    if (e.Data.GetData(DataFormats.FileDrop) is string[] fileNames && fileNames.Any())
                    {
                        // Non-image paths are filtered out. The filtered sequence is lazy and is
                        // re-evaluated each time AddPicturesFromFilesAsync enumerates it.
                        await AddPicturesFromFilesAsync(fileNames.Where(IsImage));
                    }
                }
            }
            catch (Exception ex)
            {
                HandleErrors(ex);
            }
        }

        private bool IsImage(string @file)
        {
            // Lowercasing makes the check case-insensitive, so "A.JPG" gives ".jpg" and is
            // accepted.
            var ext = System.IO.Path.GetExtension(file).ToLower();
            return
                ext == ".jpg" ||
                ext == ".jpeg" ||
                ext == ".png" ||
                ext == ".bmp"
                ;
        }

        private async void tbtnTakePhoto_Click(object sender, EventArgs e)
        {
            try
            {
                // The photo is captured into a local inside the delegate. It stays null when there
                // is no camera or the grab returns null, and then nothing is added.
                Image photo = null;
                await WaitingForm.StartShowDialog(Strings.GrabbingImage, () =>
                {
                    photo = this.Camera?.GrabImage();
                }, this);

                if (photo != null)
                {
                    // Follows the order the thumbnail highlight needs: add to the list, rebuild
                    // the strip, then select.
                    AddNewPictureInternal(photo);
                    UpdatePictureThumbnails();
                    SelectedPicture = photo;
                }
            }
            catch(Exception ex)
            {
                HandleErrors(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds the components created with it, such as the context menu, and is disposed by
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CustomImageBox imgBoxSelected;
        private System.Windows.Forms.FlowLayoutPanel panelAllImages;
        private System.Windows.Forms.ContextMenuStrip contextPicture;
        private System.Windows.Forms.ToolStripMenuItem contextBtnDelete;
        private System.Windows.Forms.ToolStripMenuItem contextBtnDeleteAll;
        private System.Windows.Forms.PictureBox pictureBoxTemplate;
        private System.Windows.Forms.ToolStripButton tbtnDeleteSelected;
        private System.Windows.Forms.ToolStripButton tbtnZoomOut;
        private System.Windows.Forms.ToolStripButton tbtnZoomIn;
        private System.Windows.Forms.ToolStripButton tbtnZoomToFit;
        private System.Windows.Forms.ToolStripButton btnAddPicturesFromPc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Label lblNoImagesInfo;
        private System.Windows.Forms.ToolStripButton tbtnTakePhoto;
        private System.Windows.Forms.ToolStripSeparator separatorTakePhoto;
        public System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.Panel panelBottom;

        /// <summary>
        /// Builds the layout from resources. Drops are wired on both the thumbnail strip and the
        /// large image box. The template picture box starts inside the strip and supplies the
        /// thumbnail sizing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PicturePresenter));
            this.panelAllImages = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBoxTemplate = new System.Windows.Forms.PictureBox();
            this.contextPicture = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextBtnDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextBtnDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.lblNoImagesInfo = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tbtnTakePhoto = new System.Windows.Forms.ToolStripButton();
            this.btnAddPicturesFromPc = new System.Windows.Forms.ToolStripButton();
            this.separatorTakePhoto = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnDeleteSelected = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnZoomToFit = new System.Windows.Forms.ToolStripButton();
            this.tbtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tbtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.imgBoxSelected = new CustomImageBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelAllImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTemplate)).BeginInit();
            this.contextPicture.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAllImages
            // 
            this.panelAllImages.AllowDrop = true;
            resources.ApplyResources(this.panelAllImages, "panelAllImages");
            this.panelAllImages.BackColor = System.Drawing.SystemColors.Control;
            this.panelAllImages.Controls.Add(this.pictureBoxTemplate);
            this.panelAllImages.Name = "panelAllImages";
            this.panelAllImages.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.panelAllImages.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            // 
            // pictureBoxTemplate
            // 
            this.pictureBoxTemplate.ContextMenuStrip = this.contextPicture;
            resources.ApplyResources(this.pictureBoxTemplate, "pictureBoxTemplate");
            this.pictureBoxTemplate.Name = "pictureBoxTemplate";
            this.pictureBoxTemplate.TabStop = false;
            // 
            // contextPicture
            // 
            this.contextPicture.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextBtnDelete,
            this.contextBtnDeleteAll});
            this.contextPicture.Name = "contextPicture";
            resources.ApplyResources(this.contextPicture, "contextPicture");
            this.contextPicture.Opening += new System.ComponentModel.CancelEventHandler(this.contextPicture_Opening);
            // 
            // contextBtnDelete
            // 
            this.contextBtnDelete.Name = "contextBtnDelete";
            resources.ApplyResources(this.contextBtnDelete, "contextBtnDelete");
            this.contextBtnDelete.Click += new System.EventHandler(this.contextBtnDelete_Click);
            // 
            // contextBtnDeleteAll
            // 
            this.contextBtnDeleteAll.Name = "contextBtnDeleteAll";
            resources.ApplyResources(this.contextBtnDeleteAll, "contextBtnDeleteAll");
            this.contextBtnDeleteAll.Click += new System.EventHandler(this.contextBtnDeleteAll_Click);
            // 
            // lblNoImagesInfo
            // 
            resources.ApplyResources(this.lblNoImagesInfo, "lblNoImagesInfo");
            this.lblNoImagesInfo.BackColor = System.Drawing.SystemColors.Control;
            this.lblNoImagesInfo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblNoImagesInfo.Name = "lblNoImagesInfo";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnTakePhoto,
            this.btnAddPicturesFromPc,
            this.separatorTakePhoto,
            this.tbtnDeleteSelected,
            this.toolStripSeparator1,
            this.tbtnZoomToFit,
            this.tbtnZoomIn,
            this.tbtnZoomOut});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // tbtnTakePhoto
            // 
            resources.ApplyResources(this.tbtnTakePhoto, "tbtnTakePhoto");
            this.tbtnTakePhoto.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.tbtnTakePhoto.Name = "tbtnTakePhoto";
            this.tbtnTakePhoto.Padding = new System.Windows.Forms.Padding(1);
            this.tbtnTakePhoto.Click += new System.EventHandler(this.tbtnTakePhoto_Click);
            // 
            // btnAddPicturesFromPc
            // 
            this.btnAddPicturesFromPc.Image = global::Tirescan.Forms.Properties.Resources.Open_24x24_dark;
            resources.ApplyResources(this.btnAddPicturesFromPc, "btnAddPicturesFromPc");
            this.btnAddPicturesFromPc.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.btnAddPicturesFromPc.Name = "btnAddPicturesFromPc";
            this.btnAddPicturesFromPc.Padding = new System.Windows.Forms.Padding(1);
            this.btnAddPicturesFromPc.Click += new System.EventHandler(this.btnAddPicturesFromPc_Click);
            // 
            // separatorTakePhoto
            // 
            this.separatorTakePhoto.Name = "separatorTakePhoto";
            resources.ApplyResources(this.separatorTakePhoto, "separatorTakePhoto");
            // 
            // tbtnDeleteSelected
            // 
            this.tbtnDeleteSelected.Image = global::Tirescan.Forms.Properties.Resources.Remove_24x24;
            resources.ApplyResources(this.tbtnDeleteSelected, "tbtnDeleteSelected");
            this.tbtnDeleteSelected.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.tbtnDeleteSelected.Name = "tbtnDeleteSelected";
            this.tbtnDeleteSelected.Padding = new System.Windows.Forms.Padding(1);
            this.tbtnDeleteSelected.Click += new System.EventHandler(this.tbtnDeleteSelected_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tbtnZoomToFit
            // 
            this.tbtnZoomToFit.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tbtnZoomToFit.Image = global::Tirescan.Forms.Properties.Resources.SizeToFit_24x24;
            resources.ApplyResources(this.tbtnZoomToFit, "tbtnZoomToFit");
            this.tbtnZoomToFit.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.tbtnZoomToFit.Name = "tbtnZoomToFit";
            this.tbtnZoomToFit.Padding = new System.Windows.Forms.Padding(1);
            this.tbtnZoomToFit.Click += new System.EventHandler(this.tbtnZoomToFit_Click);
            // 
            // tbtnZoomIn
            // 
            this.tbtnZoomIn.Image = global::Tirescan.Forms.Properties.Resources.ZoomIn_24x24;
            resources.ApplyResources(this.tbtnZoomIn, "tbtnZoomIn");
            this.tbtnZoomIn.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.tbtnZoomIn.Name = "tbtnZoomIn";
            this.tbtnZoomIn.Padding = new System.Windows.Forms.Padding(1);
            this.tbtnZoomIn.Click += new System.EventHandler(this.tbtnZoomIn_Click);
            // 
            // tbtnZoomOut
            // 
            this.tbtnZoomOut.Image = global::Tirescan.Forms.Properties.Resources.ZoomOut_24x24;
            resources.ApplyResources(this.tbtnZoomOut, "tbtnZoomOut");
            this.tbtnZoomOut.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.tbtnZoomOut.Name = "tbtnZoomOut";
            this.tbtnZoomOut.Padding = new System.Windows.Forms.Padding(1);
            this.tbtnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // imgBoxSelected
            // 
            this.imgBoxSelected.AllowDoubleClick = true;
            this.imgBoxSelected.AllowDrop = true;
            this.imgBoxSelected.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.imgBoxSelected, "imgBoxSelected");
            this.imgBoxSelected.GridDisplayMode = Cyotek.Windows.Forms.ImageBoxGridDisplayMode.None;
            this.imgBoxSelected.ImageBorderStyle = Cyotek.Windows.Forms.ImageBoxBorderStyle.FixedSingleGlowShadow;
            this.imgBoxSelected.Name = "imgBoxSelected";
            this.imgBoxSelected.SelectionRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.imgBoxSelected.ImageChanged += new System.EventHandler(this.imgBoxSelected_ImageChanged);
            this.imgBoxSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.imgBoxSelected.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.imgBoxSelected.DoubleClick += new System.EventHandler(this.imgBoxSelected_DoubleClick);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.lblNoImagesInfo);
            this.panelBottom.Controls.Add(this.panelAllImages);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // PicturePresenter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.imgBoxSelected);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.panelBottom);
            this.Name = "PicturePresenter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panelAllImages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTemplate)).EndInit();
            this.contextPicture.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
