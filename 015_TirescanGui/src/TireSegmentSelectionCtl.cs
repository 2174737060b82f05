/*
 * A WinForms control that shows one thumbnail for a tire map's main measurement and one per tread
 * segment, and lets the user select, rename, reorder, promote, rescan and delete segments. The
 * selection itself lives in the TireBox passed to the constructor, and this control mirrors it as
 * check marks and enabled buttons. Setting Tire rebuilds the thumbnails; events from the
 * Controller singleton refresh them later. Each thumbnail image is rendered on a worker task and
 * then assigned to the thumbnail. A drag over the panel stores a target index in a field, and the
 * drop handler reads that field. Toolbar buttons and context menu items share the same click
 * handlers, and most of them require the analysis license or service mode.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Drawing.Imaging;

using LANNELIO;

using Tirescan.Core;
using Tirescan.Forms;
using Tirescan.Data;


namespace Tirescan.Gui
{
    public class TireSegmentSelectionCtl : UserControl
    {
        /// <summary>
        /// Both markers are negative. InsertSegment ignores negative indexes, so neither marker can
        /// be taken for a segment position. NO_SEGMENT means a drop would do nothing; MAIN_SEGMENT
        /// means the drop lands on the main thumbnail.
        /// </summary>
        protected const int NO_SEGMENT = -2;
        protected const int MAIN_SEGMENT = -1;
        /// <summary>
        /// Drop marker painted by panelThumbnails_Paint. It is 1 pixel wide and as tall as the main
        /// thumbnail, and an empty Location keeps it hidden.
        /// </summary>
        Rectangle dragIndicator;
        private TireMap _tire;

        private IContainer components;
        private FlowLayoutPanel panelThumbnails;
        private ContextMenuStrip contextThumbnails;
        private ToolStripMenuItem ctxBtnDeletePart;
        private ToolStripMenuItem ctxbtnRemeasure;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ctxbtnSegmentMoveLeft;
        private ToolStripMenuItem ctxbtnSegmentMoveRight;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem ctxbtnMakeToMainMap;
        private ThumbnailCtl thumbnailMain;
        private Button btnScanNewPart;
        private ToolStrip toolStrip1;
        private ToolStripButton btnScan;
        private ToolStripButton btnMakeToMain;
        private ToolStripButton btnMoveBack;
        private ToolStripButton btnMoveForward;
        private ToolStripButton btnRemove;
        private Panel panel2;
        private PictureBox pictureBox1;

        /// <summary>
        /// Passes straight through to the TireBox, so the TireBox holds the one shared selection
        /// and this control only reflects it.
        /// </summary>
        public BaseTireMap SelectedSegment
        {
            get
            {
                return TireBox.SelectedTireSegment;
            }
            set
            {
                TireBox.SelectedTireSegment = value;
            }
        }

        /// <summary>
        /// The setter must store _tire before UpdateThumbnails runs, because that method reads Tire
        /// and returns early when it is null. The main thumbnail renders without being awaited, and
        /// a failed render is only logged.
        /// </summary>
        public TireMap Tire
        {
            get
            { 
                return _tire; 
            }
            set
            {
                thumbnailMain.DataBindings.Clear();
                _tire = value;
                thumbnailMain.Object = value;
                BeginUpdateGui();
                UpdateThumbnailAsync(thumbnailMain).ContinueWith(t => GuiController.Log(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
                UpdateThumbnails();
                UpdateThumbnailSelection();
            }
        }

        /// <summary>
        /// Only the public constructor assigns this, so it stays null when the protected
        /// constructor is used on its own.
        /// </summary>
        public TireBox TireBox { get; }

        public TireSegmentSelectionCtl(TireBox tirebox)
            : this()
        {
            // A null TireBox is rejected here; the selection logic throughout the control depends
            // on it.
            TireBox = tirebox ?? throw new ArgumentNullException(nameof(tirebox));
            tirebox.SelectedSegmentChanged += new EventHandler(OnSelectedSegmentChanged);
        }

        Point dragStartPoint = Point.Empty;
        /// <summary>
        /// Written by the DragEnter and DragOver handlers and read once in Thumbnails_DragDrop; it
        /// holds a segment index or one of the two markers.
        /// </summary>
        int dragSegmentDestinationIndex = NO_SEGMENT; // Segmentindex beim letzten Drag&Drop Over


        protected TireSegmentSelectionCtl()
        {

            InitializeComponent();

            Binding binding = new Binding("Visible", thumbnailMain, nameof(ThumbnailCtl.Image));
            binding.Format += BindingConverters.ConvertNullToTrue;


            // Set drag indicator position to left of thumbnails
            dragIndicator.Size = new Size(1, thumbnailMain.Height);

            // The Controller singleton holds these handlers until Dispose removes them, which
            // keeps this control reachable while they are subscribed.
            Controller.Instance.TireRatingChanged += OnTireRatingChanged;
            Controller.Instance.TireSegmentChanged += OnTireSegmentChanged;
        }

        /// <summary>
        /// Refreshes the thumbnail of a changed map of the current tire
        /// </summary>
        private async void OnTireRatingChanged(object sender, MapEventArgs e)
        {
            try
            {
                // Ignores events for maps that belong to any tire other than the one shown here,
                // comparing by reference.
                if (Object.ReferenceEquals(TireMapHelper.GetSourceTireMap(e.Map), this.Tire))
                {
                    // When called from a worker thread, posts the same call back to the UI thread
                    // and exits. The second call then passes this check and does the work.
                    if (InvokeRequired)
                    {
                        BeginInvoke(new MethodInvoker(() => OnTireRatingChanged(sender, e)));
                        return;
                    }

                    var thumbnail = GetThumbnailByMap(e.Map);
                    if (thumbnail != null)
                        await UpdateThumbnailAsync(thumbnail);

                    UpdateGui();
                }
            }
            catch (Exception exc)
            {
                // As an async void handler it has no caller that could catch an error, so every
                // exception is handled here.
                GuiController.HandleErrors(exc);
            }
        }

        /// <summary>
        /// Uses a blocking Invoke when called off the UI thread, so the buttons are already updated
        /// when this returns.
        /// </summary>
        public void UpdateGui()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateGui));
                return;
            }

            TireMap tire = this.Tire;
            BaseTireMap segment = SelectedSegment;
            bool hasSegment = segment != null;
            bool mapEmpty = tire == null || tire.IsEmpty;

            btnScanNewPart.Enabled = !mapEmpty;
            btnScan.Enabled = hasSegment;
            btnMakeToMain.Enabled = hasSegment && segment is TireMapSegment;
            // IndexOfTireSegment is only evaluated when the selection is a segment. Moving back
            // needs a segment index above 0; for example, index 2 enables the button and index 0
            // does not.
            btnMoveBack.Enabled = hasSegment && (segment is TireMapSegment s && tire.IndexOfTireSegment(s) > 0);
            // Moving forward is enabled for any segment except the last entry of TreadSegments.
            btnMoveForward.Enabled = hasSegment && segment is TireMapSegment && segment != tire.TreadSegments.LastOrDefault();
            btnRemove.Enabled = hasSegment && segment is TireMapSegment;
        }

        /// <summary>
        /// Unlike UpdateGui, this posts the update with BeginInvoke and returns at once when called
        /// off the UI thread.
        /// </summary>
        public void BeginUpdateGui()
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(BeginUpdateGui));
            else
                UpdateGui();
        }


        protected ThumbnailCtl CreateThumbnail(BaseTireMap baseTireMap)
        {
            var thumbnail = new ThumbnailCtl();            

            // An unnamed TireMap is the main measurement, so its thumbnail gets a fixed label.
            if (baseTireMap is TireMap && string.IsNullOrEmpty(baseTireMap.Name))
            {
                thumbnail.Text = "Main";
            }
            thumbnail.Object = baseTireMap;
            thumbnail.ShowContextButton = baseTireMap is TireMapSegment; // Context menu only on segments
            thumbnail.EnableEditableName = true;
            thumbnail.CheckOnClick = false;
            thumbnail.ContextMenuStrip = contextThumbnails;
            // Size, padding and placeholder are copied from thumbnailMain so that every segment
            // thumbnail matches the main one.
            thumbnail.Size = thumbnailMain.Size;
            thumbnail.Margin = new Padding(5);
            thumbnail.Padding = thumbnailMain.Padding;
            thumbnail.MinimumSize = thumbnailMain.MinimumSize;
            thumbnail.MaximumSize = thumbnailMain.MaximumSize;
            thumbnail.PlaceholderText = thumbnailMain.PlaceholderText;
            thumbnail.ShowContextButton = thumbnailMain.ShowContextButton;
            // Edits to the thumbnail name are written back to the map through this handler.
            thumbnail.TextChanged += OnThumbnail_TextChanged;

            // Rendering is started but not awaited, so the thumbnail is returned while still
            // showing the loading image. A failed render is only logged.
            UpdateThumbnailAsync(thumbnail).ContinueWith(t => GuiController.Log(t.Exception), TaskContinuationOptions.OnlyOnFaulted);

            return thumbnail;
        }

        /// <summary>
        /// All visible thumbnails without the main map
        /// </summary>
        protected ThumbnailCtl[] GetSubSegmentThumbnails()
        {
            // Reads only the ThumbnailCtl children of panelThumbnails, so the panel holding the
            // main thumbnail and the scan button are skipped.
            return panelThumbnails.Controls.OfType<ThumbnailCtl>().ToArray();
        }

        protected ThumbnailCtl[] GetAllThumbnails()
        {
            // The main thumbnail always comes first, so position i here lines up with position i
            // of GetAllSegmentsIncludePrimary.
            List<ThumbnailCtl> list = new List<ThumbnailCtl> { thumbnailMain };
            list.AddRange(GetSubSegmentThumbnails());
            return list.ToArray();
        }

        /// <summary>
        /// Matches thumbnails by map reference and returns null when no thumbnail shows the map.
        /// </summary>
        protected ThumbnailCtl GetThumbnailByMap(IBaseMap tireMap) => GetAllThumbnails().FirstOrDefault(t => t.Object == tireMap);
        /// <summary>
        /// Returns the position among all children of panelThumbnails, including the non-thumbnail
        /// controls, not the segment index.
        /// </summary>
        protected int GetIndexOfThumbnail(ThumbnailCtl thumbnail) => panelThumbnails.Controls.IndexOf(thumbnail);
        protected int CountThumbnails() => GetAllThumbnails().Length;

        /// <summary>
        /// Event handlers are attached only the first time a thumbnail is added, so moving an
        /// existing thumbnail never subscribes it twice.
        /// </summary>
        protected void InsertThumbnail(int index, ThumbnailCtl thumbnail)
        {
            // Set new thumbnail
            if (!panelThumbnails.Controls.Contains(thumbnail))
            {
                // New thumbnail
                panelThumbnails.Controls.Add(thumbnail);
                thumbnail.Click += OnThumbnail_Click;
                thumbnail.DoubleClick += OnThumbnail_DoubleClick;
                thumbnail.MouseMove += OnThumbnail_MouseMove;
                thumbnail.MouseDown += OnThumbnail_MouseDown;
                thumbnail.KeyUp += OnThumbnail_KeyUp;
            }
            // Set new thumnail position
            panelThumbnails.Controls.SetChildIndex(thumbnail, index);
        }

        /// <summary>
        /// Detaches the same handlers InsertThumbnail attached before removing the control.
        /// </summary>
        protected void RemoveThumbnail(ThumbnailCtl thumbnail)
        {
            if (thumbnail == null)
                return;

            thumbnail.Click -= OnThumbnail_Click;
            thumbnail.DoubleClick -= OnThumbnail_DoubleClick;
            thumbnail.MouseMove -= OnThumbnail_MouseMove;
            thumbnail.MouseDown -= OnThumbnail_MouseDown;
            thumbnail.KeyUp -= OnThumbnail_KeyUp;
            panelThumbnails.Controls.Remove(thumbnail);
        }

        protected void UpdateThumbnailName(ThumbnailCtl thumbnail)
        {
            if (thumbnail == null)
                return;

            var map = thumbnail.Object as BaseTireMap;
            var name = map?.Name;
            var text = !string.IsNullOrEmpty(name) ? name : String.Empty;
            // The handler is detached while Text is set so that loading the name does not write it
            // straight back into the map. A null or empty map name becomes empty text.
            thumbnail.TextChanged -= OnThumbnail_TextChanged;
            thumbnail.Text = text;
            thumbnail.TextChanged += OnThumbnail_TextChanged;
        }

        protected async Task UpdateThumbnailAsync(ThumbnailCtl thumbnail)
        {
            if (thumbnail == null)
                return;

            // Update name
            UpdateThumbnailName(thumbnail);

            var map = thumbnail.Object;
            if (map is BaseTireMap baseTireMap && !baseTireMap.IsEmpty)
            {
                // Shows a loading image while the render runs. The box size is read here, on the
                // calling thread, before the worker task starts.
                thumbnail.Image = LANNELIO.Properties.Resources.Loading_24x24; 
                var boxSize = thumbnail.ImageBoxSize;
                Image thumnailImage = null;
                // RenderTireRatingImage runs off the UI thread. The result is assigned to the
                // thumbnail only after the await.
                await Task.Run(new Action(() => 
                    thumnailImage = Controller.Instance.RenderTireRatingImage(baseTireMap, boxSize).Image));
                
                thumbnail.Image = thumnailImage;
            }
            else
            {
                thumbnail.Image = null;
            }

            // An empty map, an object that is not a BaseTireMap, or a render that returns no image
            // all end with the fallback image.
            if (thumbnail.Image == null)
            {
                thumbnail.Image = Tirescan.Gui.Properties.Resources.Delete_24x24;
            }
        }
        /// <summary>
        /// Pairs thumbnails with segments by position. Example: segments [P, A, C] and thumbnails
        /// [main(P), A, B, C] keep positions 0 and 1. At 2, B is removed and a new thumbnail for C
        /// is inserted; then the leftover old C thumbnail at position 3 is removed.
        /// </summary>
        protected void UpdateThumbnails()
        {
            TireMap tread = Tire;
            if (tread == null)
                return;

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateThumbnails));
                return;
            }

            // Make sure thumbnails exist and are correctly ordered
            var thumbnails = GetAllThumbnails();
            // The primary map is element 0, matching thumbnailMain at the head of
            // GetAllThumbnails.
            var segments = tread.GetAllSegmentsIncludePrimary();
            for (int i = 0; i < segments.Length; i++)
            {
                if (i < thumbnails.Length)
                {
                    // Update thumbnail 
                    UpdateThumbnailName(thumbnails[i]);
                    // A thumbnail that already shows the right map is kept, after its name has
                    // been refreshed above.
                    if (segments[i] == thumbnails[i].Object)
                    {
                        // Thumbnail kann angepasst werden
                        continue;
                    }
                    // Thumbnail wird entfernt
                    RemoveThumbnail(thumbnails[i]);
                }

                // Neues Thumbnail
                var thumbnail = CreateThumbnail(segments[i]);
                InsertThumbnail(i, thumbnail);
            }

            if (thumbnails.Length > segments.Length)
            {
                // Alte Thumbnails entfernen
                for (int i = segments.Length; i < thumbnails.Length; i++)
                {
                    RemoveThumbnail(thumbnails[i]);
                }
            }
        }

        protected void UpdateThumbnailSelection()
        {
            // Exactly one thumbnail is checked, the one whose map is the current selection; a null
            // selection unchecks them all.
            BaseTireMap segment = TireBox.SelectedTireSegment;
            var thumbnails = GetAllThumbnails();
            foreach (var t in thumbnails)
            {
                t.Checked = segment != null && t.Object == segment;
            }
        }


        private void OnSelectedSegmentChanged(object sender, EventArgs e)
        {
            UpdateThumbnailSelection();
            UpdateGui();

            var segment = TireBox.SelectedTireSegment;
            var thumbnail = GetThumbnailByMap(segment);
            // Focusing the selected thumbnail lets the Delete key, handled in OnThumbnail_KeyUp,
            // act on it.
            thumbnail?.Focus();
        }


        private void OnThumbnail_TextChanged(object sender, EventArgs e)
        {
            var thumbnail = sender as ThumbnailCtl;
            if (thumbnail != null)
            {
                var map = thumbnail.Object as BaseTireMap;
                if (map != null)
                {
                    // Renaming a thumbnail renames its map directly.
                    map.Name = thumbnail.Text;
                }
            }
        }

        void OnThumbnail_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                dragStartPoint = e.Location;
        }
        void OnThumbnail_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !dragStartPoint.IsEmpty)
            {
                const int DELTA = 5;
                // Movement of more than 5 pixels on either axis counts. The start point is cleared
                // so this fires once per press.
                if (Math.Abs(dragStartPoint.X - e.X) > DELTA || Math.Abs(dragStartPoint.Y - e.Y) > DELTA)
                {
                    dragStartPoint = Point.Empty;
                    var thumbnail = sender as ThumbnailCtl;
                    if (thumbnail != null)
                    {
                        var source = thumbnail.Object;
                        var dest = Tire;
                    }
                }
            }
        }

        void OnThumbnail_Click(object sender, EventArgs e)
        {
            var thumbnail = sender as ThumbnailCtl;
            if (thumbnail != null)
            {
                // Selection goes through the TireBox. This handler is also attached to the main
                // thumbnail, which lets the main TireMap be selected.
                SelectedSegment = thumbnail.Object as BaseTireMap;
            }
        }

        void OnThumbnail_DoubleClick(object sender, EventArgs e)
        {
            var thumbnail = sender as ThumbnailCtl;
            if (thumbnail != null)
            {
                var map = thumbnail.Object as BaseTireMap;
                // For the main thumbnail this cast yields null, so the selection is cleared there.
                // The raised event still carries the map itself.
                SelectedSegment = thumbnail.Object as TireMapSegment;
                TireDoubleClicked?.Invoke(sender, new MapEventArgs(map));
            }
        }

        private void OnThumbnail_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && sender is ThumbnailCtl)
            {
                // Delete reuses the toolbar remove button, so it goes through the same license
                // check and handler.
                btnRemove.PerformClick();
            }
        }

        void OnTireSegmentChanged(object sender, MapEventArgs e)
        {
            // Any segment change on this tire triggers a full position-by-position resync of the
            // thumbnails.
            if (TireMapHelper.GetSourceTireMap(e.Map) == this.Tire)
            {
                UpdateThumbnails();
            }
        }

        void panelThumbnails_DragEnter(object sender, DragEventArgs e)
        {

            if (e.Data.GetData(typeof(ThumbnailCtl)) is ThumbnailCtl thumbnail)
            {
                // A new drag over the panel starts with no target until DragOver computes one.
                // Only dragged thumbnails are accepted.
                dragSegmentDestinationIndex = NO_SEGMENT;
                e.Effect = DragDropEffects.Move;
            }
        }

        void panelThumbnails_DragLeave(object sender, EventArgs e)
        {
            try
            {
                // Hides the marker when the drag leaves the panel.
                dragIndicator.Location = Point.Empty;
                panelThumbnails.Invalidate();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        void panelThumbnails_DragOver(object sender, DragEventArgs e)
        {
            // Zeigt den drop-Indikator an
            var thumbnail = e.Data.GetData(typeof(ThumbnailCtl)) as ThumbnailCtl;
            if (thumbnail == null)
                return;
            // DragEventArgs coordinates are in screen space; they are converted to panel
            // coordinates only to find the hovered child.
            var p = panelThumbnails.PointToClient(new Point(e.X, e.Y));
            var child = panelThumbnails.GetChildAtPoint(p);
            if (child != null)
            {
                var rect = child.RectangleToScreen(child.ClientRectangle);
                // The midpoint is in screen coordinates, matching e.X. Example: a child at screen
                // left 100 with width 80 gives 140, so e.X = 150 means the drop goes after that
                // child.
                var Middle = rect.Right - rect.Width / 2.0f;

                var dragIndecatorLocation = child.Location;
                dragIndecatorLocation.Offset(-child.Padding.Left, 0);
                // Non-thumbnail children such as the main panel leave the target as NO_SEGMENT,
                // though the marker still moves to them.
                int draggedSegmentIndex = Tire.IndexOfTireSegment(thumbnail.Object as TireMapSegment);
                int dragDestinationSegmentIndex = NO_SEGMENT;
                if (child is ThumbnailCtl c)
                {
                    dragDestinationSegmentIndex = Tire.IndexOfTireSegment(c.Object as TireMapSegment);
                    if (e.X > Middle)
                    {
                        // Insert behind the hovered thumbnail
                        dragIndecatorLocation = child.Bounds.GetTopRight();
                        dragIndecatorLocation.Offset(child.Padding.Right, 0);

                        // Dropping on the right half targets the slot after the hovered segment.
                        dragDestinationSegmentIndex++;
                    }
                }

                // Repaints only when the marker actually moves, because DragOver fires
                // continuously.
                if (dragIndecatorLocation != dragIndicator.Location)
                {
                    dragIndicator.Location = dragIndecatorLocation;
                    panelThumbnails.Invalidate();
                }

                // A target equal to the dragged segment's own index would change nothing, so the
                // code falls through and the target becomes NO_SEGMENT. Example: segment 2 over
                // its own left half gives 2 and is ignored; over its right half it gives 3 and is
                // kept.
                if (draggedSegmentIndex != dragDestinationSegmentIndex)
                {
                    dragSegmentDestinationIndex = dragDestinationSegmentIndex;
                    return;
                }
            }
            else if (!dragIndicator.IsEmpty)
            {
                dragIndicator.Location = Point.Empty;
                panelThumbnails.Invalidate();
            }

            dragSegmentDestinationIndex = NO_SEGMENT;
        }

        void Thumbnails_DragDrop(object sender, DragEventArgs e)
        {
            // The marker is cleared before any checks, so it disappears even when the drop does
            // nothing.
            dragIndicator.Location = Point.Empty;
            panelThumbnails.Invalidate();

            var th = e.Data.GetData(typeof(ThumbnailCtl)) as ThumbnailCtl;
            if (th != null)
            {
                if (dragSegmentDestinationIndex != NO_SEGMENT)
                {
                    // MAIN_SEGMENT is set only by thumbnailMain_DragEnter, so this branch runs for
                    // drops on the main thumbnail.
                    if (dragSegmentDestinationIndex == MAIN_SEGMENT)
                    {
                        // Macht aus einem Tread Segment die Hauptmessung
                        MakeToSegmentToPrimary(th);
                        return;
                    }

                    InsertSegment(th.Object as TireMapSegment, dragSegmentDestinationIndex);
                }
            }
        }

        /// <summary>
        /// The thumbnail is moved first, at child index newIndex + 1. The tire data is then
        /// reordered, and UpdateThumbnails repairs any positions that still differ.
        /// </summary>
        protected void InsertSegment(TireMapSegment segment, int newIndex)
        {
            if (segment == null || newIndex < 0)
                return;

            var thumbnail = GetThumbnailByMap(segment);

            // Neuen Platz anpassen
            InsertThumbnail(newIndex + 1, thumbnail);

            // Tread Daten anpassen
            Tire.InsertTireSegment(newIndex, segment);

            // Restliche Thumbnails angeleichen
            UpdateThumbnails();
        }


        void thumbnailMain_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(typeof(ThumbnailCtl)) is ThumbnailCtl thumbnail)
            {
                // Entering the main thumbnail marks the drop as a promotion to main measurement.
                dragSegmentDestinationIndex = MAIN_SEGMENT;
                e.Effect = DragDropEffects.All;
            }
        }

        void thumbnailMain_DragLeave(object sender, EventArgs e)
        {
            // The target is reset only if it still marks the main thumbnail, so a target set
            // afterwards by the panel is kept.
            if (dragSegmentDestinationIndex == MAIN_SEGMENT)
                dragSegmentDestinationIndex = NO_SEGMENT;
        }

        void thumbnailMain_DragOver(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Only segment thumbnails can be promoted; the main map and empty thumbnails return early.
        /// </summary>
        void MakeToSegmentToPrimary(ThumbnailCtl thumbnail)
        {
            if (thumbnail == null)
                return;

            var map = thumbnail.Object as TireMapSegment;
            if (map == null)
                return;

            // Mach aus Track-Segment ein Track hauptmessung
            Controller.Instance.MakeSegmentToPrimary(map);

            // Backup Thumbnails updaten
            UpdateThumbnailName(thumbnail);
            // Both names are read again from their maps after the controller call, and the main
            // map is then selected.
            UpdateThumbnailName(thumbnailMain);

            // Anzeige wechseln
            SelectedSegment = Tire;
        }

        protected bool IsMainTireMap(IBaseMap map)
        {
            return map == Tire;
        }

        ThumbnailCtl FindNearestThumbnail(Point point)
        {
            return panelThumbnails.GetChildAtPoint(point) as ThumbnailCtl;
        }

        void ctxBtnDeleteSegment_Click(object sender, EventArgs e)
        {
            try
            {
                // Deleting needs the analysis license unless service mode is on.
                if (!GuiController.Instance.AnalyseModuleLicensed && !GuiController.Instance.ServiceMode)
                {
                    GuiController.ShowLicenseMissingWarning(ESoftwareModuleId.TS_Analyse);
                    return;
                }

                // Only tread segments are removed; selecting the main map makes this do nothing.
                var segment = SelectedSegment as TireMapSegment;
                if (segment != null)
                {
                    Tire.RemoveTireSegment(segment);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void panelThumbnails_Paint(object sender, PaintEventArgs e)
        {
            // Optimize drawing
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;

            // Paing drag-indicator    
            if (!dragIndicator.Location.IsEmpty)
            {
                e.Graphics.DrawRectangle(Pens.Gray, dragIndicator);
            }
        }

        private async void ctxbtnRemeasure_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GuiController.Instance.AnalyseModuleLicensed && !GuiController.Instance.ServiceMode)
                {
                    GuiController.ShowLicenseMissingWarning(ESoftwareModuleId.TS_Analyse);
                    return;
                }

                // Rescans whatever map is selected, main or segment, after the same license check.
                await TireBox?.ScanSegment(SelectedSegment);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void ctxbtnSegmentMoveBack_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GuiController.Instance.AnalyseModuleLicensed && !GuiController.Instance.ServiceMode)
                {
                    GuiController.ShowLicenseMissingWarning(ESoftwareModuleId.TS_Analyse);
                    return;
                }

                var segment = SelectedSegment as TireMapSegment;

                // Moves the segment one place earlier. Example: index 2 becomes 1; index 0 is left
                // alone.
                int index = Tire.IndexOfTireSegment(segment);
                if (index > 0)
                {
                    index--;
                    InsertSegment(segment, index);
                    UpdateGui();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void ctxbtnSegmentMoveForward_Click(object sender, EventArgs e)
        {
            try
            {
                if (!GuiController.Instance.AnalyseModuleLicensed && !GuiController.Instance.ServiceMode)
                {
                    GuiController.ShowLicenseMissingWarning(ESoftwareModuleId.TS_Analyse);
                    return;
                }

                var segment = SelectedSegment as TireMapSegment;

                int index = Tire.IndexOfTireSegment(segment);
                // Moves the segment one place later. Example: with three segments, index 1 becomes
                // 2.
                if (index > -1 && index < Tire.TreadSegments.Length)
                {
                    index++;
                    InsertSegment(segment, index);
                    UpdateGui();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void ctxbtnMakeToMainMap_Click(object sender, EventArgs e)
        {
            if (!GuiController.Instance.AnalyseModuleLicensed && !GuiController.Instance.ServiceMode)
            {
                GuiController.ShowLicenseMissingWarning(ESoftwareModuleId.TS_Analyse);
                return;
            }

            try
            {
                var selected = SelectedSegment;
                // When the selection has no thumbnail, the lookup returns null and
                // MakeToSegmentToPrimary returns at once.
                MakeToSegmentToPrimary(GetThumbnailByMap(selected));
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void contextThumbnails_Opening(object sender, CancelEventArgs e)
        {
            bool segmentMoveLeftAvailable = false;
            bool segmentMoveRightAvailable = false;
            bool mapToMainAvailable = false;
            bool deleteSegmentAvailable = false;

            var thumbnail = (sender as ContextMenuStrip).SourceControl as ThumbnailCtl;
            if (thumbnail != null)
            {
                var map = thumbnail.Object as BaseTireMap;
                // The right-clicked map becomes the selection before the menu opens, so every menu
                // action, which reads SelectedSegment, works on that thumbnail.
                SelectedSegment = map;
                if (map is TireMapSegment)
                {
                    mapToMainAvailable = true;
                    deleteSegmentAvailable = true;
                    if (SelectedSegment != null)
                    {
                        // This index counts all panel children, not segments, and the enabled
                        // states are derived from it.
                        var index = GetIndexOfThumbnail(thumbnail);
                        segmentMoveLeftAvailable = index > 1;
                        segmentMoveRightAvailable = index < CountThumbnails() - 1;
                    }
                }
            }

            ctxbtnSegmentMoveLeft.Enabled = segmentMoveLeftAvailable;
            ctxbtnSegmentMoveRight.Enabled = segmentMoveRightAvailable;
            ctxbtnMakeToMainMap.Enabled = mapToMainAvailable;
            ctxBtnDeletePart.Enabled = deleteSegmentAvailable;
        }

        /// <summary>
        /// Raised on double-click with the thumbnail's map, for the main map as well as segments.
        /// </summary>
        public event MapEventHandler TireDoubleClicked;

        private async void btnScanSegment_Click(object sender, EventArgs e)
        {
            try
            {
                // The license is checked only when a segment is selected; rescanning the main map
                // is always allowed.
                if (SelectedSegment is TireMapSegment && !GuiController.Instance.AnalyseModuleLicensed && !GuiController.Instance.ServiceMode)
                {
                    GuiController.ShowLicenseMissingWarning(ESoftwareModuleId.TS_Analyse);
                    return;
                }

                await TireBox?.ScanSegment(SelectedSegment);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        private async void btnScanNewSegment_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts a scan for a new segment with no license check; btnScanNewPart is enabled
                // only when the tire has data.
                await TireBox?.ScanNewSegment();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }

        }

        // UI
        protected override void Dispose(bool disposing)
        {
            // Detaches from the Controller singleton so it no longer holds this control after
            // disposal.
            Controller.Instance.TireRatingChanged -= OnTireRatingChanged;
            Controller.Instance.TireSegmentChanged -= OnTireSegmentChanged;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The main thumbnail sits inside panel2, which is itself a child of
        /// panelThumbnails, and segment thumbnails are added to panelThumbnails later. Toolbar
        /// buttons are wired to the same handlers as the context menu items.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TireSegmentSelectionCtl));
            panelThumbnails = new FlowLayoutPanel();
            panel2 = new Panel();
            pictureBox1 = new PictureBox();
            thumbnailMain = new ThumbnailCtl();
            contextThumbnails = new ContextMenuStrip(components);
            ctxbtnRemeasure = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            ctxbtnMakeToMainMap = new ToolStripMenuItem();
            ctxbtnSegmentMoveLeft = new ToolStripMenuItem();
            ctxbtnSegmentMoveRight = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            ctxBtnDeletePart = new ToolStripMenuItem();
            btnScanNewPart = new Button();
            toolStrip1 = new ToolStrip();
            btnScan = new ToolStripButton();
            btnMakeToMain = new ToolStripButton();
            btnMoveBack = new ToolStripButton();
            btnMoveForward = new ToolStripButton();
            btnRemove = new ToolStripButton();
            panelThumbnails.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            contextThumbnails.SuspendLayout();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // panelThumbnails
            // 
            resources.ApplyResources(panelThumbnails, "panelThumbnails");
            panelThumbnails.BackColor = Color.White;
            panelThumbnails.Controls.Add(panel2);
            panelThumbnails.Controls.Add(btnScanNewPart);
            panelThumbnails.Name = "panelThumbnails";
            panelThumbnails.DragDrop += Thumbnails_DragDrop;
            panelThumbnails.DragEnter += panelThumbnails_DragEnter;
            panelThumbnails.DragOver += panelThumbnails_DragOver;
            panelThumbnails.DragLeave += panelThumbnails_DragLeave;
            panelThumbnails.Paint += panelThumbnails_Paint;
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.BackColor = Color.Silver;
            panel2.Controls.Add(pictureBox1);
            panel2.Controls.Add(thumbnailMain);
            panel2.Name = "panel2";
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = Color.White;
            pictureBox1.Image = Tirescan.Gui.Properties.Resources.Star_16x16_dark;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // thumbnailMain
            // 
            thumbnailMain.AllowDrop = true;
            thumbnailMain.BackColor = SystemColors.Control;
            thumbnailMain.Checked = false;
            thumbnailMain.CheckOnClick = true;
            thumbnailMain.ContextMenuStrip = contextThumbnails;
            thumbnailMain.EnableEditableName = true;
            resources.ApplyResources(thumbnailMain, "thumbnailMain");
            thumbnailMain.Image = Tirescan.Gui.Properties.Resources.Delete_24x24;
            thumbnailMain.Name = "thumbnailMain";
            thumbnailMain.ShowContextButton = false;
            thumbnailMain.TextChanged += OnThumbnail_TextChanged;
            thumbnailMain.Click += OnThumbnail_Click;
            thumbnailMain.DragDrop += Thumbnails_DragDrop;
            thumbnailMain.DragEnter += thumbnailMain_DragEnter;
            thumbnailMain.DragOver += thumbnailMain_DragOver;
            thumbnailMain.DragLeave += thumbnailMain_DragLeave;
            thumbnailMain.DoubleClick += OnThumbnail_DoubleClick;
            // 
            // contextThumbnails
            // 
            contextThumbnails.Items.AddRange(new ToolStripItem[] { ctxbtnRemeasure, toolStripSeparator1, ctxbtnMakeToMainMap, ctxbtnSegmentMoveLeft, ctxbtnSegmentMoveRight, toolStripSeparator2, ctxBtnDeletePart });
            contextThumbnails.Name = "contextThumbnails";
            resources.ApplyResources(contextThumbnails, "contextThumbnails");
            contextThumbnails.Opening += contextThumbnails_Opening;
            // 
            // ctxbtnRemeasure
            // 
            ctxbtnRemeasure.Image = Tirescan.Gui.Properties.Resources.Scan_16x16_dark;
            ctxbtnRemeasure.Name = "ctxbtnRemeasure";
            ctxbtnRemeasure.Padding = new Padding(0, 3, 0, 3);
            resources.ApplyResources(ctxbtnRemeasure, "ctxbtnRemeasure");
            ctxbtnRemeasure.Click += ctxbtnRemeasure_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // ctxbtnMakeToMainMap
            // 
            resources.ApplyResources(ctxbtnMakeToMainMap, "ctxbtnMakeToMainMap");
            ctxbtnMakeToMainMap.Name = "ctxbtnMakeToMainMap";
            ctxbtnMakeToMainMap.Padding = new Padding(0, 3, 0, 3);
            ctxbtnMakeToMainMap.Click += ctxbtnMakeToMainMap_Click;
            // 
            // ctxbtnSegmentMoveLeft
            // 
            ctxbtnSegmentMoveLeft.Image = Tirescan.Gui.Properties.Resources.Left_16x16;
            ctxbtnSegmentMoveLeft.Name = "ctxbtnSegmentMoveLeft";
            ctxbtnSegmentMoveLeft.Padding = new Padding(0, 3, 0, 3);
            resources.ApplyResources(ctxbtnSegmentMoveLeft, "ctxbtnSegmentMoveLeft");
            ctxbtnSegmentMoveLeft.Click += ctxbtnSegmentMoveBack_Click;
            // 
            // ctxbtnSegmentMoveRight
            // 
            ctxbtnSegmentMoveRight.Image = Tirescan.Gui.Properties.Resources.Right_16x16;
            ctxbtnSegmentMoveRight.Name = "ctxbtnSegmentMoveRight";
            ctxbtnSegmentMoveRight.Padding = new Padding(0, 3, 0, 3);
            resources.ApplyResources(ctxbtnSegmentMoveRight, "ctxbtnSegmentMoveRight");
            ctxbtnSegmentMoveRight.Click += ctxbtnSegmentMoveForward_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // ctxBtnDeletePart
            // 
            ctxBtnDeletePart.Image = Tirescan.Gui.Properties.Resources.Remove_16x16;
            ctxBtnDeletePart.Name = "ctxBtnDeletePart";
            ctxBtnDeletePart.Padding = new Padding(0, 3, 0, 3);
            resources.ApplyResources(ctxBtnDeletePart, "ctxBtnDeletePart");
            ctxBtnDeletePart.Click += ctxBtnDeleteSegment_Click;
            // 
            // btnScanNewPart
            // 
            btnScanNewPart.Image = Tirescan.Gui.Properties.Resources.AddScan_16x16_dark;
            resources.ApplyResources(btnScanNewPart, "btnScanNewPart");
            btnScanNewPart.Name = "btnScanNewPart";
            btnScanNewPart.UseVisualStyleBackColor = true;
            btnScanNewPart.Click += btnScanNewSegment_Click;
            // 
            // toolStrip1
            // 
            toolStrip1.BackColor = SystemColors.ControlLight;
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { btnScan, btnMakeToMain, btnMoveBack, btnMoveForward, btnRemove });
            resources.ApplyResources(toolStrip1, "toolStrip1");
            toolStrip1.Name = "toolStrip1";
            // 
            // btnScan
            // 
            btnScan.Image = Tirescan.Gui.Properties.Resources.Scan_16x16_dark;
            resources.ApplyResources(btnScan, "btnScan");
            btnScan.Name = "btnScan";
            btnScan.Padding = new Padding(8, 5, 8, 5);
            btnScan.Click += btnScanSegment_Click;
            // 
            // btnMakeToMain
            // 
            resources.ApplyResources(btnMakeToMain, "btnMakeToMain");
            btnMakeToMain.Name = "btnMakeToMain";
            btnMakeToMain.Click += ctxbtnMakeToMainMap_Click;
            // 
            // btnMoveBack
            // 
            btnMoveBack.Image = Tirescan.Gui.Properties.Resources.Left_16x16;
            resources.ApplyResources(btnMoveBack, "btnMoveBack");
            btnMoveBack.Name = "btnMoveBack";
            btnMoveBack.Padding = new Padding(8, 5, 8, 5);
            btnMoveBack.Click += ctxbtnSegmentMoveBack_Click;
            // 
            // btnMoveForward
            // 
            btnMoveForward.Image = Tirescan.Gui.Properties.Resources.Right_16x16;
            resources.ApplyResources(btnMoveForward, "btnMoveForward");
            btnMoveForward.Name = "btnMoveForward";
            btnMoveForward.Padding = new Padding(8, 5, 8, 5);
            btnMoveForward.Click += ctxbtnSegmentMoveForward_Click;
            // 
            // btnRemove
            // 
            btnRemove.Image = Tirescan.Gui.Properties.Resources.Remove_16x16;
            resources.ApplyResources(btnRemove, "btnRemove");
            btnRemove.Name = "btnRemove";
            btnRemove.Padding = new Padding(8, 5, 8, 5);
            btnRemove.Click += ctxBtnDeleteSegment_Click;
            // 
            // TireSegmentSelectionCtl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelThumbnails);
            Controls.Add(toolStrip1);
            Name = "TireSegmentSelectionCtl";
            panelThumbnails.ResumeLayout(false);
            panelThumbnails.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            contextThumbnails.ResumeLayout(false);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
