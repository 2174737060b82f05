/*
 * Shows every tire of the current project as a container stacked in the tableTires flow panel,
 * with each container keyed by its tire in tireBoxes. Nothing is built until OnLoad has run. After
 * that, setting Project rebuilds all boxes, while the controller's map-added, map-removed and
 * selected-map events add, dispose or scroll to single boxes. Handlers reached from other threads
 * send their call on to the UI thread first. Box widths follow the flow panel's inner width and
 * are updated whenever that panel resizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public partial class DynamicTireView : UserControl
    {
        /// <summary>
        /// Maps each shown tire to its container. RemoveTireBox and the rebuild use it to find and
        /// dispose boxes, and GetTireBox uses it to find the box to scroll to for a selected map.
        /// </summary>
        private Dictionary<BaseTireMap, DetailedTireBoxContainer> tireBoxes = new();
        private CustomTireProject _project;

        /// <summary>
        /// Holds off rebuilding and resizing until the control has loaded, so a Project set earlier
        /// is only stored and then applied by OnLoad.
        /// </summary>
        protected bool isLoaded;

        public CustomTireProject Project
        {
            get => _project;
            set
            {
                _project = value;
                UpdateTireBoxes();
            }
        }

        public DynamicTireView()
        {
            InitializeComponent();
            TouchScrollableMaker.MakeTouchScrollable(this);
        }
        
        protected override void OnLoad(EventArgs e)
        {
            // Set before UpdateTireBoxes runs below, because that method returns at once while
            // this is false.
            isLoaded = true;
            base.OnLoad(e);

            // Subscriptions are made only when the controller singleton exists; Dispose
            // unsubscribes under the same check.
            if (Controller.IsInitialized)
            {
                Controller.Instance.MapAdded += OnMapAdded;
                Controller.Instance.MapRemoved += OnMapRemoved;
                Controller.Instance.SelectedMapChanged += OnSelectedMapChanged;
            }

            UpdateTireBoxes();
            UpdateTireBoxSizes();

            // Focus goes to the first box in display order, if there is one.
            if (tableTires.Controls.Count > 0)
            {
                tableTires.Controls[0].Focus();
            }
        }

        protected DetailedTireBoxContainer GetTireBox(BaseTireMap tire)
        {
            DetailedTireBoxContainer tireContainer = null;
            if (tire != null)
            {
                tireBoxes.TryGetValue(tire, out tireContainer);
            }
            return tireContainer;
        }

        protected void UpdateTireBoxes()
        {
            if (!isLoaded) return;

            // Invoke blocks the calling thread until the UI thread has finished the rebuild,
            // unlike the event handlers below, which post their call with BeginInvoke and return.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateTireBoxes));
                return;
            }

            // A null Project gives a null array through ?.; a project that is not a TireMapProject
            // makes the cast throw.
            TireMap[] tiresProject = ((TireMapProject)Project)?.Tires;

            tableTires.SuspendLayout();
            // Clear only detaches the boxes from the panel; boxes of tires no longer in the
            // project are disposed through RemoveTireBox below.
            tableTires.Controls.Clear();
            if (tiresProject != null && tiresProject.Length > 0)
            {
                foreach (var kvp in tireBoxes.ToList())
                {
                    // RemoveTireBox takes entries out of tireBoxes, so this loop walks over a
                    // copy of its entries.
                    if (!tiresProject.Contains(kvp.Key))
                    {
                        RemoveTireBox(kvp.Key);
                    }
                }

                int tireIndex = 0;
                // The width is worked out once and used for every box in this rebuild.
                int width = GetOptimizeTireBoxWidth();
                foreach (TireMap tire in tiresProject)
                {
                    // A new box is built for every tire on each rebuild; the old box of the
                    // tire is unhooked and disposed before the new one takes its entry.
                    RemoveTireBox(tire);
                    DetailedTireBoxContainer tireCell = CreateTireBox(tire, width);
                    // tireIndex keeps the panel order the same as the order of the project's Tires
                    // array.
                    AddTireBox(tireCell, tireIndex);
                    tireIndex++;
                }
            }
            tableTires.ResumeLayout(true);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
        }

        protected override System.Drawing.Point ScrollToControl(Control activeControl)
        {
            return base.ScrollToControl(activeControl);
        }

        protected DetailedTireBoxContainer CreateTireBox(TireMap tire)
        {
            // A width of 0 leaves the default width; AddTireBox sets the panel-based width anyway.
            return CreateTireBox(tire, 0);
        }

        protected DetailedTireBoxContainer CreateTireBox(TireMap tire, int width)
        {
            // A null tire gives a null container, which AddTireBox ignores.
            DetailedTireBoxContainer tireCell = null;
            if (tire != null)
            {
                DetailedTireBox tireBox = new();
                tireBox.SuspendLayout();
                
                if (width > 0)
                {
                    tireBox.Width = width;
                }

                tireBox.Tire = tire;
                tireBox.Dock = DockStyle.Fill;

                tireCell = new DetailedTireBoxContainer();
                tireCell.SuspendLayout();
                // Each cell is 220 pixels high and cannot shrink below 200; only the width follows
                // the panel.
                tireCell.MinimumSize = new System.Drawing.Size(0, 200);
                tireCell.Height = 220;
                
                if (width > 0)
                {
                    tireCell.Width = width;
                }

                // Setting TireBox docks the box to fill the container and adds it to the
                // container's Controls.
                tireCell.TireBox = tireBox;
                
                tireBox.ResumeLayout(true);
                tireCell.ResumeLayout(true);
            }
            return tireCell;
        }

        protected void AddTireBox(DetailedTireBoxContainer tireContainer, int row = -1)
        {
            if (tireContainer != null && tireContainer.Tire != null)
            {
                // A negative row appends: with three boxes already held, row becomes 3, the last
                // position in the flow order.
                if (row < 0)
                {
                    row = tireBoxes.Count;
                }
                // The indexer replaces any entry for the same tire instead of throwing as Add
                // would.
                tireBoxes[tireContainer.Tire] = tireContainer;
                tireContainer.SuspendLayout();
                UpdateTireBoxSize(tireContainer);
                tableTires.Controls.Add(tireContainer);
                tableTires.Controls.SetChildIndex(tireContainer, row);
                tireContainer.ResumeLayout(true);

                // This handler is detached again in RemoveTireBox before the container is
                // disposed.
                tireContainer.TireBox.TabPageSelected += OnTireBox_TabPageSelected;
            }
        }

        protected void RemoveTireBox(BaseTireMap tire)
        {
            // Tires without a box are ignored; disposing the container also takes it out of
            // tableTires.
            if (tireBoxes.TryGetValue(tire, out DetailedTireBoxContainer tireContainer))
            {
                tireContainer.TireBox.TabPageSelected -= OnTireBox_TabPageSelected;
                tireBoxes.Remove(tire);
                tireContainer.Dispose();
            }
        }

        private void UpdateTireBoxSizes()
        {
            foreach (var kvpTireBox in tireBoxes)
            {
                UpdateTireBoxSize(kvpTireBox.Value);
            }
        }

        private int GetOptimizeTireBoxWidth()
        {
            // Example: a 600-pixel-wide panel with 8 pixels of padding on each side gives 584.
            int tireBoxWidth = tableTires.Width - tableTires.Padding.Horizontal;
            return tireBoxWidth;
        }

        private void UpdateTireBoxSize(DetailedTireBoxContainer tireBox)
        {
            if (tireBox != null)
            {
                int tireBoxWidth = GetOptimizeTireBoxWidth();
                // Comparing first skips a needless resize and relayout when the width has not
                // changed.
                if (tireBoxWidth != tireBox.Width)
                {
                    tireBox.Width = tireBoxWidth;
                }
            }
        }

        private void btnAddTire_Click(object sender, EventArgs e)
        {
            try
            {
                // A null project or one that is not a TireMapProject throws here and ends in
                // HandleError. No box is built in this handler; boxes are made only in
                // UpdateTireBoxes and OnMapAdded.
                TireMap tire = ((TireMapProject)Project).CreateTire() as TireMap;
                Project.AddTire(tire);
                ScrollControlIntoView(btnAddTire);
            }
            catch(Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void btnScan_Click(object sender, EventArgs e) 
        {
            try
            {
                // In an async void handler, an exception would not return to any caller, so the
                // awaited call is wrapped here.
                await GuiController.Instance.StartMeasurementDlgAsync();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void OnMapAdded(object sender, MapEventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread and returns without waiting.
                BeginInvoke(() => OnMapAdded(sender, e));
                return;
            }

            try
            {
                if (e.Map is TireMap map)
                {
                    DetailedTireBoxContainer tireBoxCell = CreateTireBox(map, GetOptimizeTireBoxWidth());
                    // The box is placed at the tire's index in its project; with no project the
                    // index is -1 and the box goes last.
                    AddTireBox(tireBoxCell, map.Project?.GetIndexOf(map) ?? -1);
                    ScrollControlIntoView(tireBoxCell);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }
        
        
        private void OnMapRemoved(object sender, MapEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => OnMapRemoved(sender, e));
                return;
            }
            
            try
            {
                RemoveTireBox(e.Map as BaseTireMap);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void OnSelectedMapChanged(object sender, SelectedMapChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => OnSelectedMapChanged(sender, e));
                return;
            }

            try
            {
                DetailedTireBoxContainer tireBox = GetTireBox(e.ChangedMap as BaseTireMap);
                if (tireBox != null)
                {
                    ScrollControlIntoView(tireBox);
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged and not shown to the user.
                LANNELIO.Logger.Log(ex);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            int paddingRight;
            // Right padding mirrors left padding, minus the scroll bar width while the bar shows.
            // Example: left padding 20 and a 17-pixel bar give right padding 3; without the bar,
            // right padding is 20.
            if (VerticalScroll.Visible)
            {
                paddingRight = Padding.Left - SystemInformation.VerticalScrollBarWidth;
            }
            else
            {
                paddingRight = Padding.Left;
            }

            // Padding is a struct, so a copy is changed and assigned back only when it differs
            // from the current value.
            Padding padding = Padding;
            padding.Right = paddingRight;
            if (padding != Padding)
            {
                Padding = padding;
            }
        }


        private void tableTires_SizeChanged(object sender, EventArgs e)
        {
            // Before load there are no boxes to size; OnLoad sizes them after its rebuild.
            if (isLoaded)
            {
                UpdateTireBoxSizes();
            }
        }
        
        
        private void OnTireBox_TabPageSelected(object sender, DetailedTireBox.ETireBoxTab e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the controller singleton from calling into this disposed view
            // and from holding a reference to it.
            if (Controller.IsInitialized)
            {
                Controller.Instance.MapAdded -= OnMapAdded;
                Controller.Instance.MapRemoved -= OnMapRemoved;
                Controller.Instance.SelectedMapChanged -= OnSelectedMapChanged;
            }

            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
