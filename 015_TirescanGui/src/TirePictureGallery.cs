/*
 * Shows the photos of one tire and offers crop, blur, mark, undo and redo actions on the selected
 * photo. Setting Tire rebuilds the picture list from the tire's photos, and each selected Image is
 * mapped back to its TireScanPhoto by reference. The crop, blur and mark handlers find the tire
 * inside a waiting dialog, then refresh the list and reselect the same photo, because its Image
 * may have changed. Crop and blur also check the detection result afterwards and offer to undo
 * every step. UpdateGui does nothing until OnLoad has run, and it always runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tirescan.Forms;
using Tirescan.Data;
using Tirescan.Core;
using Tirescan.Gui.Properties;
using Tirescan.Extension;
using System.Drawing;
using LANNELIO;

namespace Tirescan.Gui
{
    public partial class TirePictureGallery : PicturePresenter
    {
        /// <summary>
        /// Set in OnLoad; until then UpdateGui returns at once, so Tire or SelectedPicture changes
        /// made before load only update the picture list.
        /// </summary>
        private bool isLoaded;

        private BaseTireMap _tire;
        public BaseTireMap Tire
        {
            get { return _tire; }
            // The list is rebuilt before UpdateGui so that the button states are computed against
            // the new tire's photos.
            set
            {
                _tire = value;
                UpdatePictureList();
                UpdateGui();
            }
        }

        public override IEnumerable<Image> Pictures
        {
            get => base.Pictures;
            // Always throws, so the picture list can only come from Tire.Pictures through
            // UpdatePictureList.
            set => throw new InvalidOperationException("Pictures Property soll nicht gesetzt werden. Verwende Tire Property stattdessen.");
        }

        public override Image SelectedPicture
        {
            get => base.SelectedPicture;
            set
            {
                base.SelectedPicture = value;
                UpdateGui();
            }
        }

        /// <summary>
        /// Maps the selected Image back to its photo; null when no tire is set, nothing is
        /// selected, or the image belongs to no photo of the current tire.
        /// </summary>
        public TireScanPhoto SelectedTireScanPhoto
        {
            get => GetScanPhoto(SelectedPicture);
            set => SelectedPicture = value?.Image;
        }
        
        public TirePictureGallery()
        {
            // The toolbar items are built on a temporary strip and then handed to the base
            // sidebar.
            InitializeComponent();
            //Copy the template toolstrip control into the sidebar
            foreach (var control in toolStripTemp.Items.OfType<ToolStripItem>().ToArray()) 
            {
                AddToolStripControl(control);
            }
            toolStripTemp.Dispose();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            isLoaded = true;
            // The add-mark tool is made visible here only in service mode.
            if (GuiController.Instance.ServiceMode) tbtnAddTireMark!.Visible = true;
            UpdateGui();
        }
        protected override void UpdateGui()
        {
            if (!isLoaded) return;
            // When called off the UI thread, this blocks until the UI thread has run
            // BeginUpdateGui, which then calls UpdateGui directly.
            if (InvokeRequired)
            {
                Invoke(new Action(BeginUpdateGui));
                return;
            }
            base.UpdateGui();
            bool hasScanPhoto = SelectedTireScanPhoto != null;
            // A tool is enabled only while a photo is selected and its step has not yet been
            // applied to that photo. Checked shows whether the step is applied. With no photo,
            // every tool is disabled and unchecked.
            tbtnBlurBackground.Enabled = hasScanPhoto && !TirePhotoOptions.GetIsTireAreaBlurred(SelectedTireScanPhoto);
            tbtnCropTire.Enabled = hasScanPhoto && !TirePhotoOptions.GetIsTireAreaCropped(SelectedTireScanPhoto);
            tbtnAddTireMark.Enabled = hasScanPhoto && !TirePhotoOptions.GetIsTireAreaMarked(SelectedTireScanPhoto);
            tbtnUndo!.Enabled = SelectedTireScanPhoto?.CanUndo ?? false;
            tbtnRedo!.Enabled = SelectedTireScanPhoto?.CanRedo ?? false;
            tbtnBlurBackground.Checked = hasScanPhoto && TirePhotoOptions.GetIsTireAreaBlurred(SelectedTireScanPhoto);
            tbtnCropTire.Checked = hasScanPhoto && TirePhotoOptions.GetIsTireAreaCropped(SelectedTireScanPhoto);
            tbtnAddTireMark.Checked = hasScanPhoto && TirePhotoOptions.GetIsTireAreaMarked(SelectedTireScanPhoto);
            // The tooltips show the description of the first entry returned by GetUndos and
            // GetRedos; they are null when there is no photo or no entry.
            tbtnUndo!.ToolTipText = SelectedTireScanPhoto?.GetUndos()?.FirstOrDefault()?.ProgressDescription;
            tbtnRedo!.ToolTipText = SelectedTireScanPhoto?.GetRedos()?.FirstOrDefault()?.ProgressDescription;
        }

        /// <summary>
        /// A non-blocking variant: it posts itself to the UI thread with BeginInvoke and returns,
        /// and the posted call then runs UpdateGui.
        /// </summary>
        private void BeginUpdateGui()
        {
            if (!isLoaded) return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(BeginUpdateGui));
                return;
            }
            UpdateGui();
        }

        protected void UpdatePictureList()
        {
            if (Tire != null)
            {
                // Select is deferred, so the base class reads each photo's current Image when it
                // enumerates the list.
                base.Pictures = Tire.Pictures.Select(p => p.Image);
            }
            else
            {
                base.Pictures = Array.Empty<Image>();
                // Clearing the selection also calls UpdateGui through the SelectedPicture setter.
                SelectedPicture = null;
            }
        }

        public TireScanPhoto? GetScanPhoto(Image image)
        {
            if (Tire == null) return null;
            if (image == null) return null;
            // Uses reference equality on Image, so a copy of a photo's image will not match.
            return Tire.Pictures.FirstOrDefault(pic => pic.Image == image);
        }

        void ShowBadTireDetectionMessage(TireScanPhoto photo, Exception detectionError)
        {
            if (photo == null) return;
            // The Yes button is labelled Undo and the No button keeps the result.
            ButtonTexts myYesNo = ButtonTexts.FromYesNo(Strings.Undo, Strings.KeepCropping);
            string message = detectionError.Message;
            if (detectionError is NoValidTireFoundInImageException ntf && ntf.IsDetectionMayInaccurate)
                message += Environment.NewLine + Strings.ImageTireDetectionMayNotAccurate;
            if (FormMessageHandler.ShowMessageBox(message, Strings.TireImageDetectionFailedTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, myYesNo) == DialogResult.Yes)
            {
                try
                {
                    // Undoes every step until CanUndo is false, which returns the photo to its
                    // state before any processing.
                    while (photo.CanUndo)
                        photo.Undo();
                }
                finally
                {
                    // Runs even if an undo throws, so the list and selection match whatever state
                    // the photo ended in.
                    UpdatePictureList();
                    SelectedTireScanPhoto = photo;
                    UpdateGui();
                }
            }
        }

        private async void tbtnCropTire_Click(object sender, EventArgs e)
        {
            if (Tire == null) return;
            // The photo is captured before the await, so a selection change during the dialog does
            // not redirect the operation.
            var selectedPhoto = SelectedTireScanPhoto;
            if (selectedPhoto == null) return;
            ImageTireFinderResult? result = null;
            try
            {
                var status = new StatusToken(Tirescan.Core.Properties.Strings.SearchingTireInImage);
                await WaitingForm.StartShowDialog(status, () =>
                {
                    var imageTireFind = Controller.Instance.FindTireInImage(selectedPhoto, status.CancellationToken);
                    // With no tire found this throws, result stays null, and the error goes to
                    // HandleError; the validity check below is then skipped.
                    imageTireFind.ThrowErrorIfNoTireFound();
                    status.StatusText = Strings.TireIsCropped;
                    var imageTireArea = imageTireFind.TireImageArea;
                    // imageTireArea is passed by ref, so CropTireInPhoto may replace the area.
                    GuiController.Instance.CropTireInPhoto(selectedPhoto, ref imageTireArea);
                    result = imageTireFind;
                }, this);
            }
            catch (Exception err)
            {
                FormMessageHandler.HandleError(err);
            }
            finally
            {
                // Runs on success and on failure; cropping can change the photo's Image, so the
                // selection is set again from the photo.
                UpdatePictureList();
                SelectedPicture = selectedPhoto?.Image;
                UpdateGui();
            }
            try
            {
                // Runs after the waiting dialog has closed. A tire that was found but judged
                // invalid leads to the prompt to undo all steps.
                result?.ThrowErrorIfInvalid();
            }
            catch(Exception err)
            {
                ShowBadTireDetectionMessage(selectedPhoto, err);
            }
        }

        private async void btnBlurBackground_Click(object sender, EventArgs e)
        {
            if (Tire == null) return;
            var selectedPhoto = SelectedTireScanPhoto;
            if (selectedPhoto == null) return;
            ImageTireFinderResult? result = null;
            try
            {
                var status = new StatusToken(Tirescan.Core.Properties.Strings.SearchingTireInImage);
                await WaitingForm.StartShowDialog(status, () =>
                {
                    var imageTireFind = Controller.Instance.FindTireInImage(selectedPhoto, status.CancellationToken);
                    imageTireFind.ThrowErrorIfNoTireFound();
                    status.StatusText = Tirescan.Core.Properties.Strings.BlurringBackground;
                    // Only the TireArea of the detected image area is passed for blurring.
                    GuiController.Instance.BlurTireBackgroundInPhoto(selectedPhoto, imageTireFind.TireImageArea.TireArea);
                    result = imageTireFind;
                }, this);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                UpdatePictureList();
                SelectedPicture = selectedPhoto?.Image;
                UpdateGui();
            }
            try
            {
                result?.ThrowErrorIfInvalid();
            }
            catch(Exception err)
            {
                ShowBadTireDetectionMessage(selectedPhoto, err);
            }
        }

        /// <summary>
        /// Follows the crop and blur pattern, but there is no validity check and no undo prompt
        /// afterwards.
        /// </summary>
        private async void tbtnAddTireMark_Click(object sender, EventArgs e)
        {
            if (Tire == null) return;
            var selectedPhoto = SelectedTireScanPhoto;
            if (selectedPhoto == null) return;
            try
            {
                var status = new StatusToken(Tirescan.Core.Properties.Strings.SearchingTireInImage);
                await WaitingForm.StartShowDialog(status, () =>
                {
                    var imageTireFind = Controller.Instance.FindTireInImage(selectedPhoto, status.CancellationToken);
                    imageTireFind.ThrowErrorIfNoTireFound();
                    Controller.Instance.MarkTireInPhoto(selectedPhoto, imageTireFind.TireImageArea);
                }, this);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                UpdatePictureList();
                SelectedPicture = selectedPhoto.Image;
                UpdateGui();
            }
        }

        private void tbtnUndo_Click(object sender, EventArgs e)
        {
            try
            {
                var photo = SelectedTireScanPhoto;
                if (photo == null)
                    return;
                Logger.Log($"User clicked undo for photo \"{photo.ImageID}\" ({photo.ImageUID})", ELogType.APP);
                // Undoes a single step. The photo's Image may change, so the list is rebuilt and
                // the selection is set from the photo rather than the old Image.
                photo.Undo();
                UpdatePictureList();
                SelectedTireScanPhoto = photo;
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                // Runs even on the early return with no photo, so the buttons always reflect the
                // current state.
                UpdateGui();
            }
        }

        private void tbtnRedo_Click(object sender, EventArgs e)
        {
            try
            {
                var photo = SelectedTireScanPhoto;
                if (photo == null)
                    return;
                Logger.Log($"User clicked redo for photo \"{photo.ImageID}\" ({photo.ImageUID})", ELogType.APP);
                // Mirrors undo: one step forward, then refresh and reselect the photo.
                photo.Redo();
                UpdatePictureList();
                SelectedTireScanPhoto = photo;
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                UpdateGui();
            }
        }
    }
}
