/*
 * Lets a user build a table that pairs measurement positions with zoom levels for a zoom-capable
 * tire camera, load that table from the device and save it back, and preview photos from the
 * camera. The grid is the only working copy of the table: add and remove edit rows, loading
 * replaces all rows from the device, and saving reads every row back into ZoomPos pairs. Changing
 * the zoom box drives the lens on a worker thread under a shared lock and can start a capture
 * afterwards. The image box paint handler draws a dashed center cross and, once it has been
 * fetched from the camera, the focus area scaled onto the displayed photo.
 */
using System.ComponentModel;
using Tirescan.Forms.Properties;

namespace Tirescan.Forms
{
    public partial class TireCamCalibForm : Form
    {
        #region Properties
        /// <summary>
        /// Null means the focus area has not been requested yet, and the paint handler requests it.
        /// Rectangle.Empty is stored for cameras without autofocus so that no further request is
        /// made.
        /// </summary>
        private Rectangle? focusArea = null;

        /// <summary>
        /// Setting the device sets the window title to the camera model name (null when there is no
        /// camera) and re-evaluates which controls are enabled and visible.
        /// </summary>
        public LANNELIO.Devices.ITireCameraDevice? CameraDevice
        {
            get
            {
                return _cameraDevice;
            }
            set
            {
                _cameraDevice = value;
                Text = value?.TireCamera?.ModelName;
                UpdateGui();
            }
        }

        /// <summary>
        /// Exposes the designer's tool strip to code outside the form.
        /// </summary>
        public ToolStrip ToolStrip
        {
            get
            {
                return toolStrip;
            }
        }

        /// <summary>
        /// Null when the device does not implement the zoom interface. In that case the side panel
        /// is hidden, and saving and zooming do nothing.
        /// </summary>
        protected LANNELIO.Devices.IZoomTireCameraDevice? ZoomCameraDevice => CameraDevice as LANNELIO.Devices.IZoomTireCameraDevice;
        #endregion   

        #region Variables
        /// <summary>
        /// Each zoom change runs ZoomLens on the thread pool; this lock keeps overlapping
        /// ValueChanged handlers from driving the lens at the same time.
        /// </summary>
        private object lock_Zoom = new object();
        LANNELIO.Devices.ITireCameraDevice? _cameraDevice = null;

        public Dictionary<float, float> List = new Dictionary<float, float>();
        #endregion

        #region Constructors
        public TireCamCalibForm()
        {
            InitializeComponent();
            // Keeps the rows ordered by their position column from the start.
            dataGridView.Sort(Column_mmPos, ListSortDirection.Ascending);
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            try
            {
                LoadCalibration();
            }
            catch
            {
                // ignore errors during init
            }
            UpdateGui();
        }
        #endregion


        #region Functions
        void UpdateGui()
        {
            var cameraDevice = CameraDevice;
            var hasZoom = ZoomCameraDevice != null;

            // The focus search button is enabled only when the camera reports that it can
            // autofocus; the side panel with the table is shown only for zoom devices.
            btnSearchFocus.Enabled = cameraDevice?.TireCamera?.CanAutoFocus == true;
            panelSide.Visible = hasZoom;
        }

        void SetImage(Image? image)
        {
            customImageBox1.Image = image;
            // Fits the whole photo into view. A null image clears the box.
            customImageBox1.ZoomToFit();
        }

        async Task CalculateFocusAreaAsync(Size imageSize)
        {
            var camera = CameraDevice?.TireCamera;
            if (camera?.CanAutoFocus == true)
            {
                // GetFocusArea runs off the UI thread. If it throws, the error is logged and
                // focusArea keeps its previous value.
                await Task.Run(() =>
                {
                    try
                    {
                        focusArea = camera.GetFocusArea();
                    }
                    catch (Exception ex)
                    {
                        LANNELIO.Logger.Log(ex, "Failed to request focus area.", LANNELIO.ELogType.Error);
                    }
                }).ConfigureAwait(false);
            }
            else
            {
                focusArea = Rectangle.Empty;
            }
        }

        #endregion

        #region Event Handlers
        private async void btnMakePicture_Click(object sender, EventArgs e)
        {
            // Remembers whether the zoom box had focus. If it did, focus moves to the next control
            // while grabbing and is handed back in finally, even when the grab fails.
            var refocusNumZoom = numZoom.Focused;
            try
            {
                if (!(CameraDevice is LANNELIO.Devices.ITireCameraDevice cameraDevice))
                    return;
                if (refocusNumZoom)
                {
                    SelectNextControl(numZoom, true, false, true, true);
                }

                Image? photo = null;

                await WaitingForm.StartShowDialog("Grabbing", () =>
                {
                    if (cameraDevice.GrabTirePhoto())
                    {
                        // photo stays null when GrabTirePhoto returns false, so SetImage then
                        // clears the displayed image.
                        photo = cameraDevice.PopLastTirePhoto();
                    }
                }, this);

                SetImage(photo);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                if (refocusNumZoom)
                {
                    numZoom.Focus();
                    numZoom.FocusText();
                }
            }
        }

        private void btn_addPosition_Click(object sender, EventArgs e)
        {
            try
            {
                // determine current zoom & position
                var zoom = (int)numZoom.Value;
                var posText = numMeasurePos.Text;
                // An empty position text adds nothing. Text that cannot be parsed throws and is
                // reported through HandleError.
                if (!string.IsNullOrEmpty(posText))
                {
                    var pos = float.Parse(posText);

                    // remove duplicate position, if existing
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        // An existing row with the same position is removed first, so each
                        // position appears only once. The loop breaks at once because the row
                        // collection has just changed during the enumeration.
                        if ((float)row.Cells[0].Value == pos)
                        {
                            dataGridView.Rows.Remove(row);
                            break;
                        }
                    }

                    // add new entry, select it and sort
                    var index = dataGridView.Rows.Add(pos, (float)zoom);
                    dataGridView.ClearSelection();
                    dataGridView.Rows[index].Selected = true;
                    dataGridView.Sort(Column_mmPos, ListSortDirection.Ascending);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {

            // Removes every selected row by its current index.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                dataGridView.Rows.RemoveAt(row.Index);
            }
        }

        private void btn_saveCalib_Click(object sender, EventArgs e)
        {
            try
            {
                var posZooms = new HashSet<LANNELIO.Devices.ZoomPos>();
                foreach (DataGridViewRow? row in dataGridView.Rows)
                {
                    // Each cell's text is parsed back to float using the current culture's number
                    // format. Column 0 is the position and column 1 is the zoom.
                    posZooms.Add(new LANNELIO.Devices.ZoomPos(float.Parse(row.Cells[0].Value.ToString()), float.Parse(row.Cells[1].Value.ToString())));
                }

                // Nothing is saved when the device has no zoom support.
                ZoomCameraDevice?.SaveZoomCalibration(posZooms);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        void LoadCalibration()
        {
            // Loading needs a device that is both zoom-capable and a Device, because the firmware
            // version is read from the Device.
            if (!(ZoomCameraDevice is { } zoomDevice))
                return;

            if (!(zoomDevice is LANNELIO.Devices.Device device))
                return;

            var fmVersion = device.FmVersion;
            if (fmVersion < new Version(1, 12, 0, 13))
                throw new Exception("This function is only available from version 1.12.0.13.");

            var posZooms = zoomDevice.LoadZoomCalibration();
            // The grid is cleared before adding rows, so a null result leaves the table empty.
            dataGridView.Rows.Clear();

            if (posZooms != null)
            {
                foreach (var posZoom in posZooms)
                {
                    dataGridView.Rows.Add(posZoom.Position, posZoom.Zoom);
                }
            }
        }

        private void btnLoadCalib_Click(object sender, EventArgs e)
        {
            try
            {
                LoadCalibration();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// displayRect is the photo's bounds in control coordinates. The cross is drawn as four
        /// dashed lines running from that rectangle's center out to the middle of each edge.
        /// </summary>
        private async void customImageBox1_Paint(object sender, PaintEventArgs e)
        {
            var image = customImageBox1.Image;
            if (image != null)
            {
                var g = e.Graphics;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                var displayRect = customImageBox1.GetOffsetRectangle(0, 0, image.Width, image.Height);

                var pen1 = new Pen(Color.FromArgb(200, Color.Red), 2) { DashPattern = new float[] { 8, 6 } };
                try
                {
                    var center = new Point(displayRect.Left + displayRect.Width / 2, displayRect.Top + displayRect.Height / 2);
                    {
                        var p1 = new Point(displayRect.Left, displayRect.Top + displayRect.Height / 2);
                        var p2 = new Point(displayRect.Right, displayRect.Top + displayRect.Height / 2);
                        g.DrawLine(pen1, center, p1);
                        g.DrawLine(pen1, center, p2);
                    }
                    {
                        var p1 = new Point(displayRect.Left + displayRect.Width / 2, displayRect.Top);
                        var p2 = new Point(displayRect.Left + displayRect.Width / 2, displayRect.Bottom);
                        g.DrawLine(pen1, center, p1);
                        g.DrawLine(pen1, center, p2);
                    }
                }
                finally
                {
                    pen1?.Dispose();
                }

                if (focusArea != null)
                {
                    if (focusArea is Rectangle rect)
                    {
                        if (!rect.IsEmpty)
                        {
                            // Scales the focus area from image pixels to screen pixels. For
                            // example, a 2000 px wide photo shown 500 px wide gives a scale of
                            // 0.25, so Left 800 maps to 200, and the result is then shifted by
                            // displayRect's location.
                            var scaleWidth = ((float)displayRect.Width / image.Width);
                            var scaleHeight = ((float)displayRect.Height / image.Height);
                            var areaDisplay = new RectangleF(rect.Left * scaleWidth, rect.Top * scaleHeight, rect.Width * scaleWidth, rect.Height * scaleHeight);
                            areaDisplay.Offset(displayRect.Location);
                            pen1 = new Pen(Color.FromArgb(200, Color.AliceBlue), 2) { DashPattern = new float[] { 8, 4 } };
                            using (var pen = pen1)
                                e.Graphics.DrawRectangle(pen, Rectangle.Round(areaDisplay));
                        }
                    }
                }
                else
                {
                    try
                    {
                        // On the first paint with no focus area, this fetches the area and then
                        // invalidates the box, so the next paint draws the rectangle.
                        await CalculateFocusAreaAsync(image.Size).ConfigureAwait(true);
                        customImageBox1.Invalidate();
                    }
                    catch (Exception ex)
                    {
                        LANNELIO.Logger.Log(ex, "Failed to request focus area.", LANNELIO.ELogType.Error);
                    }
                }
            }
        }

        private async void btnSearchFocus_Click(object sender, EventArgs e)
        {
            try
            {
                if (CameraDevice?.TireCamera is { CanAutoFocus: true } camera)
                {
                    // Runs the camera's autofocus behind a waiting dialog, only when the camera
                    // reports that it can autofocus.
                    await WaitingForm.StartShowDialog(Strings.FocusingCamera, camera.StartAutofocus, this);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void numZoom_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                numZoom.FocusText();
                // NaN values are skipped, so no lens move or capture happens for them.
                if (!double.IsNaN(numZoom.Value))
                {
                    await Task.Run(() =>
                    {
                        lock (lock_Zoom)
                        {
                            var zoomDevice = ZoomCameraDevice;
                            if (zoomDevice == null)
                                return;
                            // The zoom value is truncated to a whole number before it is sent, so
                            // 42.6 moves the lens to 42.
                            zoomDevice.ZoomLens((float)(int)numZoom.Value);
                        }
                    });

                    // The capture starts only after the lens call has finished, so the photo is
                    // taken at the new zoom.
                    if (checkStartZoomedCapture.Checked)
                    {
                        btnMakePicture.PerformClick();
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void dataGridView_KeyPress(object? sender, KeyPressEventArgs e)
        {
            // Pressing '.' in the grid removes the selected rows through the remove button's
            // handler.
            if (e.KeyChar == '.' && dataGridView.SelectedRows.Count > 0)
            {
                btnRemove.PerformClick();
            }
        }

        private void btnReloadPos_Click(object sender, EventArgs e)
        {
            try
            {
                if (CameraDevice is LANNELIO.Devices.Device device)
                {
                    // Fills the position box with the device's current position. This works only
                    // for devices that are Device instances.
                    numMeasurePos.Value = device.GetPosition();
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        #endregion
    }
}
