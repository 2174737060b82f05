/*
 * Shows one vehicle project as three columns: tire boxes for the left and right sides, and a
 * middle column with the vehicle layout diagram and its tool buttons. Setting Project picks a
 * renderer for the diagram and rebuilds the tire boxes with one table row per axle. OnLoad
 * subscribes to Controller and GuiController events, and Dispose removes them again. The handlers
 * push each change onto the UI thread through Invoke or BeginInvoke before they refresh the
 * diagram, the sequence label, the picture badge or the info links. The Scroll and Paint handlers
 * and a mouse-wheel filter keep both tire columns at the same vertical offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LANNELIO;
using Newtonsoft.Json;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using LayoutState = Tirescan.Core.LayoutState;
using Settings = Tirescan.Gui.Properties.Settings;

namespace Tirescan.Gui
{
    public partial class VehicleView : UserControl
    {
        /// <summary>
        /// The single diagram instance for this view, created in the constructor; the Project
        /// setter re-parents it into panelVehicleStatus rather than making a new one.
        /// </summary>
        private VehicleLayoutCtl vehicleLayoutControl;
        /// <summary>
        /// Last result of CheckMixedTireSetup, kept so the link click can tell which fields to
        /// highlight without checking again.
        /// </summary>
        private MixedTireSetupResult _mixedTireSetup;
        private TireMapProject _project;

        public TireMapProject Project
        {
            get
            {
                return _project;
            }
            set
            {
                // The field is stored before anything else, so the methods called below read the
                // new project through the Project getter.
                _project = value;
                if (_project != null)
                {
                    if (value != null)
                    {
                        var vehicleStatusControl = vehicleLayoutControl;
                        // Only these two project types change the renderer; any other type keeps
                        // whichever renderer the diagram already had.
                        if (value is PkwProject4W)
                            vehicleStatusControl.VehicleLayoutRenderer = new PkwLayoutRenderer();
                        else if (value is LkwProject)
                            vehicleStatusControl.VehicleLayoutRenderer = new LkwLayoutRenderer();

                        panelVehicleStatus.Visible = true;

                        vehicleStatusControl.TireLayout = value.GetTireLayout();
                        // Height follows the layout's fit size, while the width stays at the panel
                        // width set in the constructor.
                        vehicleStatusControl.Height = vehicleStatusControl.FitSize.Height;
                        // Centres the diagram horizontally: a 300 px panel and a 200 px diagram
                        // give x = (300 - 200) / 2 = 50, with y at the panel's top padding.
                        vehicleStatusControl.Location = new Point(
                            (int) Math.Round((panelVehicleStatus.Width - vehicleStatusControl.Width) / 2f),
                            panelVehicleStatus.Padding.Top);

                        // Clearing first ensures the panel holds only the diagram, even if it was
                        // added before.
                        panelVehicleStatus.Controls.Clear();
                        panelVehicleStatus.Controls.Add(vehicleStatusControl);

                        UpdateVehicleStatusControl();
                    }
                    else
                    {
                        panelVehicleStatus.Visible = false;
                    }
                }

                // Both run even for a null project: UpdateOrder then clears the diagram's
                // sequence, and UpdateVehicleConfiguration returns at once.
                UpdateOrder();
                UpdateVehicleConfiguration();
            }
        }

        /// <summary>
        /// Created with the view, hooked in the constructor and removed and disposed in Dispose.
        /// </summary>
        private MouseMessageFilter mouseMessageFilter = new MouseMessageFilter();

        private VehicleView()
        {
            // Must come first, because the lines below use panelVehicleStatus and the tire tables
            // that it creates.
            InitializeComponent();

            vehicleLayoutControl = new VehicleLayoutCtl();
            vehicleLayoutControl.TireClicked += VehicleStatusControl_TireClicked;
            vehicleLayoutControl.OrderSignClicked += VehicleStatusControl_OrderSignClicked;
            vehicleLayoutControl.AxleClicked += VehicleStatusControl_AxleClicked;
            vehicleLayoutControl.VehicleClicked += VehicleLayoutControl_VehicleClicked;
            // The diagram takes the panel's width, so the centring in the Project setter starts
            // from equal widths.
            vehicleLayoutControl.Width = panelVehicleStatus.Width;
            // Stays hidden until a non-null project is assigned.
            panelVehicleStatus.Visible = false;
            panelVehicleStatus.Controls.Add(vehicleLayoutControl);

            //Workaround, wird beim Setzen der  AutoScroll-Eigenschaft auf true, nicht ganz
            //nach oben gescrollt
            tableTiresLeft.AutoScroll = false;
            // AutoScroll is turned off around these two settings and back on afterwards, so the
            // scroll range starts again from zero.
            tableTiresLeft.VerticalScroll.Maximum
                = 0; //The Maximum should be 0 or it will shift on 50% of the maximum when the vertical scroll bar is automatically shown. 
            tableTiresLeft.VerticalScroll.Visible = false;
            tableTiresLeft.AutoScroll = true;

            // Alpha 120 of 255 gives a half-transparent white badge background.
            badgePictureCount.BackColor = Color.FromArgb(120, Color.White);

            // The StartsWith check prefixes the line break only once, so a resource text that
            // already starts with one isn't given a second.
            if (!linkMixedTireSetupDetected.Text.StartsWith(Environment.NewLine))
            {
                linkMixedTireSetupDetected.Text = Environment.NewLine + linkMixedTireSetupDetected.Text;
            }

            if (!linkTireDataUnplausible.Text.StartsWith(Environment.NewLine))
            {
                linkTireDataUnplausible.Text = Environment.NewLine + linkTireDataUnplausible.Text;
            }

            mouseMessageFilter.AddFilter();
            mouseMessageFilter.MouseScroll += MouseMessageFilter_MouseScroll;
        }

        public VehicleView(TireMapProject project) : this()
        {
            Project = project;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Mono leaves boxes docked Fill out of a tire column's scroll range and sets the range
            // only once the column's handle exists, so it is given here as the column's height.
            tableTiresLeft.AutoScrollMinSize = new Size(0, tableTiresLeft.PreferredSize.Height);
            // The right column gets the same minimum scroll size as the left, so both can scroll
            // over the full height of their boxes.
            tableTiresRight.AutoScrollMinSize = new Size(0, tableTiresRight.PreferredSize.Height);

            // Each handler added here is removed in Dispose under the same conditions.
            if (Controller.IsInitialized)
            {
                Controller.Instance.ScanSequenceChanged += OnOrderChanged;
                Controller.Instance.TireRatingChanged += OnTireRatingChanged;
                Controller.Instance.SelectedMapChanged += OnSelectedMapChanged;
                Controller.Instance.TireStatusChanged += OnTireStatusChanged;
                Controller.Instance.ProjectPicturesChanged += OnVehiclePicturesChanged;
                Controller.Instance.TireDataChanged += OnTireDataChanged;

                GuiController.Instance.SettingsChanged += OnApplicationSettingsChanged;
                GuiController.Instance.InputFieldPlausibilityChanged += OnInputPlausibilityCheckedChanged;
            }

            if (GuiController.IsInitialised)
            {
                GuiController.Instance.LastMeasurementObjectChanged += OnLastMeasurementChanged;
            }

            new Binding("Visible", GuiController.Instance, nameof(GuiController.Instance.LastMeasurement)).Format
                += (s, ea) => ea.Value = GuiController.Instance.LastMeasurement != null && GuiController.Instance.LastMeasurement.MapSeparations.IsValid;

            // DataSourceUpdateMode.Never makes the binding one-way: the button follows
            // EnableVehicleCamera and never writes it back.
            btnCaptureVehiclePhoto.DataBindings.Add("Enabled", Camera.Default, nameof(Camera.EnableVehicleCamera), false, DataSourceUpdateMode.Never);

            // Called once here so the links show the right state before the first change event
            // arrives.
            UpdateMixedTireSetupInfo();
            UpdateUnplausibleTireDataInfo();
        }

       private void UpdateUi()
        {
            // Invoke waits for the UI thread, so callers find the labels already updated when it
            // returns.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateUi));
                return;
            }

            var measurementProcess = GuiController.Instance.LastMeasurement;
            var scanOrder = Project?.ScanSequence;

            // The label reads either the custom or the standard sequence text, followed by a
            // colon.
            var modeText = scanOrder != null && scanOrder.HasCustomSequence
                ? Strings.MeasurementCustomSequence
                : Strings.MeasurementSequence;
            modeText += ":";

            // The manual stack separation button and its label are shown only when there is a last
            // measurement whose MapSeparations is valid.
            var allowCustomSequenceOnly = measurementProcess != null && measurementProcess.MapSeparations.IsValid;

            btnSeparateStackManually.Visible = lblSeparateStackManually.Visible = allowCustomSequenceOnly;
            lblMeasureOrder.Text = modeText;

            // With no project the badge text is empty; the lifted comparison null > 0 is false, so
            // the badge is also switched off.
            badgePictureCount.SetBadgeText(btnShowVehicleImages, Project?.Pictures.Count.ToString() ?? string.Empty);
            badgePictureCount.SetBadgeEnabled(btnShowVehicleImages, Project?.Pictures.Count > 0);
        }

        private void BeginUpdateUi()
        {
            // BeginInvoke only posts the update, so an event raised on another thread doesn't wait
            // for the UI thread; on the UI thread the update runs at once.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateUi));
                return;
            }

            UpdateUi();
        }

        private void UpdateVehicleConfiguration()
        {
            var project = Project;
            if (project == null)
                return;

            // The whole body runs inside SuspendLayout on both tables, so clearing and refilling
            // them lays them out only once, at the end.
            var tires = project.Tires;
            var axleCount = project.AxleCount;

            tableTiresLeft.SuspendLayout();
            tableTiresRight.SuspendLayout();
            tableTiresLeft.Controls.Clear();
            tableTiresRight.Controls.Clear();
            tableTiresLeft.RowCount = axleCount;
            tableTiresRight.RowCount = axleCount;

            tableTiresLeft.RowStyles.Clear();
            tableTiresRight.RowStyles.Clear();
            // One axle fills the column and two axles split it 50/50. More axles get AutoSize
            // rows, where the given percentage is ignored and each row takes its box's height, so
            // three axles give three rows sized by their boxes.
            if (axleCount == 1)
            {
                tableTiresLeft.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                tableTiresRight.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            }
            else if (axleCount == 2)
            {
                tableTiresLeft.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
                tableTiresLeft.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
                tableTiresRight.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
                tableTiresRight.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            }
            else
            {
                for (var i = 0; i < axleCount; i++)
                {
                    tableTiresLeft.RowStyles.Add(new RowStyle(SizeType.AutoSize, (100f/axleCount)));
                    tableTiresRight.RowStyles.Add(new RowStyle(SizeType.AutoSize, (100f/axleCount)));
                }
            }

            foreach (var mapTire in tires)
            {
                // A box is made for every tire, even one whose side is neither Left nor Right;
                // such a box is skipped below and never placed.
                var tireBox = new TireBox();
                tireBox.SuspendLayout();
                tireBox.Dock = DockStyle.Fill;
                tireBox.Size = new Size(tableTiresLeft.Width, 380);
                tireBox.TabPageSelected += TireBox_TabPageSelected;
                tireBox.Tire = mapTire;
                tireBox.ResumeLayout(false);

                var tirePos = mapTire.GetLocation();
                // Axle numbers start at 1, so axle 1 goes in row 0 and axle 2 in row 1.
                var rowIndex = tirePos.Axle - 1;
                TableLayoutPanel tablePanel2;
                if (tirePos.AxlePos == ESide.Left)
                    tablePanel2 = tableTiresLeft;
                else if (tirePos.AxlePos == ESide.Right)
                    tablePanel2 = tableTiresRight;
                else
                    continue;

                Control control2Add = null;
                // Single tires go straight into the row. Twin tires share one container per row
                // and side, and it is created for the first of the pair found.
                if (tirePos.TwinTirePos == ETwinType.Single)
                {
                    control2Add = tireBox;
                }
                else
                {
                    // If the cell already holds a container, control2Add stays null, so only the
                    // tire box is attached and nothing new is added to the table.
                    var twinTireContainer = tablePanel2.GetControlFromPosition(0, rowIndex) as TwinTireContainer;
                    if (twinTireContainer == null)
                    {
                        twinTireContainer = new TwinTireContainer();
                        twinTireContainer.SuspendLayout();
                        twinTireContainer.OuterTireSide = tirePos.AxlePos;
                        twinTireContainer.MinimumSize = new Size(0, 300);
                        twinTireContainer.Height = 380;
                        twinTireContainer.Dock = DockStyle.Fill;
                        control2Add = twinTireContainer;
                    }

                    // Only InnerLeft and OuterRight are placed; any other twin kind leaves its box
                    // unused.
                    if (tirePos.TwinTirePos == ETwinType.InnerLeft)
                        twinTireContainer.InnerTireBox = tireBox;
                    else if (tirePos.TwinTirePos == ETwinType.OuterRight)
                        twinTireContainer.OuterTireBox = tireBox;

                    twinTireContainer.ResumeLayout(false);
                }

                if (control2Add != null)
                {
                    control2Add.SuspendLayout();
                    // The direction is set per side: Yes for the left column and No for the right
                    // column.
                    control2Add.RightToLeft = tirePos.AxlePos == ESide.Right ? RightToLeft.No : RightToLeft.Yes;
                    tablePanel2.Controls.Add(control2Add, 0, rowIndex);
                    control2Add.ResumeLayout(false);
                }
            }

            tableTiresLeft.ResumeLayout(false);
            tableTiresLeft.PerformLayout();
            tableTiresRight.ResumeLayout(false);
            tableTiresRight.PerformLayout();
        }

        private void TireBox_TabPageSelected(object sender, TireBox.ETireBoxTab e)
        {
            // With synchronising on, every box, including the one that raised the event, switches
            // to the same tab.
            if (Settings.Default.SynchronizeTireViews)
            {
                foreach (var tireBox in GetAllTireBoxes())
                {
                    tireBox.SetTabPage(e);
                }
            }
        }

        private void BeginUpdateVehicleStatusControl()
        {
            // Non-blocking version of UpdateVehicleStatusControl for event handlers that may run
            // off the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(BeginUpdateVehicleStatusControl));
                return;
            }

            UpdateVehicleStatusControl();
        }

        private void UpdateVehicleStatusControl()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateVehicleStatusControl));
                return;
            }

            // The diagram highlights the selected tire only if it belongs to this view's project;
            // otherwise no tire is highlighted.
            if (Controller.Instance.SelectedMap is TireMap selectedTire
                && selectedTire.Project == Project)
            {
                vehicleLayoutControl.SelectedTire = selectedTire.GetLocation();
            }
            else
            {
                vehicleLayoutControl.SelectedTire = TirePosition.Empty;
            }

            if (Project != null)
            {
                // The dictionary is keyed by position, so if two tires report the same position
                // the later one's state wins.
                var tireLayoutStatus = new Dictionary<TirePosition, LayoutState>();
                foreach (var tire in Project.Tires)
                {
                    tireLayoutStatus[tire.GetLocation()] = Controller.GetVehicleLayoutStatus(tire);
                }
    
                vehicleLayoutControl.TireLayoutStatus = tireLayoutStatus.ToArray();
            }

            // Ends by refreshing the labels and the badge, so each status update also refreshes
            // them.
            UpdateUi();
        }

        private void BeginUpdateOrder()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(BeginUpdateOrder));
                return;
            }

            UpdateOrder();
        }

        private void UpdateOrder()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateOrder));
                return;
            }

            var scanOrder = Project?.ScanSequence;

            // A null project gives a null sequence here, which clears the order shown in the
            // diagram.
            vehicleLayoutControl.ScanSequence = scanOrder;

            UpdateUi();
        }

        private void OnOrderChanged(object sender, EventArgs e)
        {
            BeginUpdateOrder();
        }
        
        private void OnTireRatingChanged(object sender, MapEventArgs e)
        {
            if (InvokeRequired)
            {
                // Re-enters itself on the UI thread with the same arguments, so both updates below
                // run there.
                BeginInvoke(new Action(() => OnTireRatingChanged(sender, e)));
                return;
            }

            UpdateVehicleStatusControl();
            UpdateMixedTireSetupInfo();
        }

        private void OnSelectedMapChanged(object sender, SelectedMapChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => OnSelectedMapChanged(sender, e)));
                return;
            }

            UpdateVehicleStatusControl();
            ScrollToSelectedTire();
        }

        private void OnTireStatusChanged(object sender, MapEventArgs e)
        {
            BeginUpdateVehicleStatusControl();
        }

        private void OnLastMeasurementChanged(object sender, EventArgs e)
        {
            BeginUpdateUi();
        }   

        private TireBox[] GetAllTireBoxes()
        {
            // Collects right-column singles first, then left-column singles, then twin containers
            // right before left, inner before outer. Callers that take the first match depend on
            // this order.
            var tireBoxes = new List<TireBox>();
            tireBoxes.AddRange(tableTiresRight.Controls.OfType<TireBox>());
            tireBoxes.AddRange(tableTiresLeft.Controls.OfType<TireBox>());
            foreach (var twinTireContainer in tableTiresRight.Controls.OfType<TwinTireContainer>().Concat(tableTiresLeft.Controls.OfType<TwinTireContainer>()))
            {
                if (twinTireContainer.InnerTireBox != null)
                {
                    tireBoxes.Add(twinTireContainer.InnerTireBox);
                }
                if (twinTireContainer.OuterTireBox != null)
                {
                    tireBoxes.Add(twinTireContainer.OuterTireBox);
                }
            }

            return tireBoxes.ToArray();
        }

        protected void ScrollToSelectedTire()
        {
   
            if (Controller.Instance.SelectedMap is TireMap tire) 
            {
                // If no box shows the selected tire, tireBox is null and ScrollToTireBox does
                // nothing.
                var tireBox = GetAllTireBoxes().FirstOrDefault(tb => tb.Tire == tire);
                ScrollToTireBox(tireBox, true);
            }

        }
    
        public void ScrollToTireBox(TireBox tireBox, bool activate)
        {
            if (tireBox != null)
            {
                ScrollableControl panel = null;
                Control controlInPanel = tireBox;
                
                // Walks up from the box until it reaches a tire table. controlInPanel then holds
                // that table's direct child: the box itself for a single tire, or its twin
                // container.
                Control parent = tireBox.Parent;
                while (parent != null)
                {
                    if (parent == tableTiresLeft || parent == tableTiresRight)
                    {
                        panel = parent as ScrollableControl;
                        break;
                    }

                    controlInPanel = parent;
                    parent = parent.Parent;
                }

                // A box that isn't inside either tire table leaves panel null, so nothing scrolls.
                if (panel != null && controlInPanel != null)
                {
                    if (activate)
                    {
                        // Activation switches a twin container to the requested box; a single box
                        // needs no switch.
                        if (controlInPanel is TwinTireContainer twinTireContainer)
                        {
                            twinTireContainer.SelectedTireBox = tireBox;
                        }
                    }
                    // Only the column holding the box is scrolled; the other follows through the
                    // Paint handlers, which copy the scroll offset.
                    panel.ScrollControlIntoView(controlInPanel);
                }
            }
        }

        private void VehicleStatusControl_AxleClicked(object sender, AxleClickedEventArgs e)
        {
            var axle = e.Axle;
            var allTireBoxes = GetAllTireBoxes();
            // Stops at the first box on the clicked axle in GetAllTireBoxes order, so the right
            // column's box is usually found before the left's.
            foreach (var tireBox in allTireBoxes)
            {
                var tirePosition = tireBox.Tire.GetLocation();
                if (tirePosition.Axle == axle.Number)
                {
                    ScrollToTireBox(tireBox, false); 
                    return;
                }
            }
        }

        private void VehicleStatusControl_TireClicked(object sender, TireClickedEventArgs e)
        {
            var isLeftButtonClick = e.Button == MouseButtons.Left;
            if (isLeftButtonClick)
            {
                try
                {
                    var proj = Project;
                    var allTireBoxes = GetAllTireBoxes();
                    foreach (var tireBox in allTireBoxes)
                    {
                        var tirePosition = tireBox.Tire.GetLocation();
                        if (tirePosition == e.TirePosition)
                        {
                            // Clicking the tire that is already selected clears the selection;
                            // clicking any other tire selects it.
                            if (tireBox.Tire != Controller.Instance.SelectedMap)
                            {
                                Controller.Instance.SelectedMap = tireBox.Tire;
                            }
                            else
                            {
                                Controller.Instance.SelectedMap = null;
                            }

                            break;
                        }

                    }
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex);
                }
            }
        }

        private void VehicleLayoutControl_VehicleClicked(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A left click reuses the order button's handler, so it opens the same sequence
                // dialog.
                btnChangeOrder.PerformClick();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click opens the extended menu at the click point inside the diagram.
                contextExtended.Show(vehicleLayoutControl, e.Location, ToolStripDropDownDirection.BelowRight);
            }
        }

        private void VehicleStatusControl_OrderSignClicked(object sender, TireClickedEventArgs e)
        {
            try
            {
                var project = Project;
                var scanOrder = project.ScanSequence;
                // A twin position is split into its inner and outer tires, handled in the order of
                // the sequence's twin priority. The second tire is handled only if the first call
                // returned true, and a priority that is neither Inner nor Outer changes nothing.
                if (e.TirePosition.TwinTirePos == ETwinType.Single)
                {
                    HandleOrderSignClicked(e.TirePosition, scanOrder, e);
                }
                else
                {
                    var innerTireInPosition = e.TirePosition;
                    innerTireInPosition.TwinTirePos = ETwinType.InnerLeft;
                    var outerTireInPosition = e.TirePosition;
                    outerTireInPosition.TwinTirePos = ETwinType.OuterRight;

                    if (scanOrder.SequenceWay.TwinPriority == ETwinPriority.Inner)
                    {
                        if (HandleOrderSignClicked(innerTireInPosition, scanOrder, e))
                        {
                            HandleOrderSignClicked(outerTireInPosition, scanOrder, e);
                        }
                    }
                    else if (scanOrder.SequenceWay.TwinPriority == ETwinPriority.Outer)
                    {
                        if (HandleOrderSignClicked(outerTireInPosition, scanOrder, e))
                        {
                            HandleOrderSignClicked(innerTireInPosition, scanOrder, e);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private bool HandleOrderSignClicked(TirePosition tirePosition, VehicleScanSequence scanOrder, TireClickedEventArgs clickArgs)
        {
            // The left button adds the position to the custom sequence and the right button
            // removes it; any other button does nothing and returns false.
            var addToCustomSequence = clickArgs.Button == MouseButtons.Left;
            if (addToCustomSequence)
            {
                return GuiController.Instance.AddToCustomSequence(tirePosition, scanOrder);
            }
            else if (clickArgs.Button == MouseButtons.Right)
            {
                return Controller.Instance.RemoveFromCustomScanSequence(tirePosition, scanOrder);
            }

            return false;
        }

        private void SynchronizeScroll(Panel mainPanel, Panel panelToSychronize)
        {
            // Acting only when the offsets differ stops the loop in which Refresh triggers Paint,
            // which calls this method again and refreshes again.
            if (panelToSychronize.AutoScrollPosition.Y != mainPanel.AutoScrollPosition.Y)
            {
                var mainScrolledY = mainPanel.AutoScrollPosition.Y;

                // AutoScrollPosition reads back negative offsets but takes positive ones, so a
                // main panel at Y = -150 moves the other panel to 150.
                panelToSychronize.AutoScrollPosition = new Point(panelToSychronize.AutoScrollPosition.X, -mainScrolledY);

                mainPanel.Refresh();
                panelToSychronize.Refresh();
            }
        }

        private void tableTiresLeft_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                SynchronizeScroll(tableTiresLeft, tableTiresRight);
                
            }
        }

        private void MouseMessageFilter_MouseScroll(object sender, MouseMessageEventArgs e)
        {
            // Wheel messages are ignored while any dialog is open, so scrolling inside it doesn't
            // move the tire columns.
            if (GuiController.Instance.IsAnyDialogOpen())
                return;

            // Applies only while the cursor is over the middle column; wheeling over a tire column
            // is left to that column's own scrolling.
            if (tableVehicleOverview.ClientRectangle.Contains(tableVehicleOverview.PointToClient(Cursor.Position)) )
            {
                int distance;
                if (e.Message.WParam.ToInt64() >= int.MaxValue)
                {
                    // handle overflow by taking advantage of the platform invoke constructor
                    var ptr = new IntPtr((long) e.Message.WParam << 32 >> 32);
                    // The delta is the upper 16 bits of the low 32 bits of WParam, sign-extended.
                    // A backward notch of -120 arrives as 0xFF880000, which is at least
                    // int.MaxValue as a 64-bit value, so it takes this branch and gives -120.
                    distance = ptr.ToInt32() >> 16;
                }
                else
                {
                    distance = e.Message.WParam.ToInt32() >> 16;
                }
                
                // Example: a delta of 120 becomes -120, and with the right column at Y = -200 the
                // new offset is -(-200 - (-120)) = 80, scrolling up by 120. The left column
                // follows through the Paint handlers.
                distance = distance * (-1);
                var point = new Point(tableTiresRight.AutoScrollPosition.X, -(tableTiresRight.AutoScrollPosition.Y - distance));
                tableTiresRight.AutoScrollPosition = point;
            }
        }

        private void tableTiresRight_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                SynchronizeScroll(tableTiresRight, tableTiresLeft);
            }
        }

        private void tableTiresLeft_Paint(object sender, PaintEventArgs e)
        {
            // Each repaint re-copies this column's offset to the other, which also covers
            // scrolling that raises no Scroll event.
            SynchronizeScroll(tableTiresLeft, tableTiresRight);
        }

        private void tableTiresRight_Paint(object sender, PaintEventArgs e)
        {
            SynchronizeScroll(tableTiresRight, tableTiresLeft);
        }

        private void OnVehiclePicturesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BeginUpdateUi();
        }

        private async void btnCaptureVehiclePhoto_Click(object sender, EventArgs e)
        {
            try
            {
                // async void: the await keeps the UI responsive, and the catch here is the only
                // place a failure of the dialog is handled.
                await GuiController.Instance.ShowGrabVehiclePhotoDlg(Project);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, Core.Properties.ErrorStrings.FAILED_TO_CAPTURE_VEHICLE_IMAGE);
            }
        }

        private void btnChangeOrder_Click(object sender, EventArgs e)
        {
            try
            {
                var project = Project;
                if (project == null)
                    return;

                // The using block disposes the dialog on every path, including errors and Cancel.
                using (var scanOrderDlg = new VehicleMeasurementOrderDlg())
                {
                    scanOrderDlg.VehicleProject = project;
                    scanOrderDlg.IgnoreMeasurementStatus = true;
                    scanOrderDlg.TireLayout = vehicleLayoutControl.TireLayout;
                    scanOrderDlg.OrderWay = project.ScanSequence.SequenceWay;
                    // The dialog edits a new VehicleScanSequence built from the current way and
                    // project rather than the project's own, and only an OK result below applies
                    // the chosen way to the project.
                    scanOrderDlg.Order = new VehicleScanSequence(project.ScanSequence.SequenceWay, project);
                    scanOrderDlg.VehicleRenderer = Controller.CreateVehicleLayoutRenderer(project);
                    scanOrderDlg.SelectedTire = TirePosition.Empty;
                    scanOrderDlg.UpdateOrder();

                    if (GuiController.Instance.ShowDialog(scanOrderDlg) == DialogResult.OK)
                    {
                        // Only the sequence way is applied; the default layout is stored only if
                        // the dialog's SaveAsDefault is set.
                        Controller.SetScanSequenceWay(scanOrderDlg.OrderWay, project.ScanSequence);

                        if (scanOrderDlg.SaveAsDefault)
                        {
                            GuiController.Instance.AddDefaultScanSequenceLayout(scanOrderDlg.OrderWay, project.GetTireLayout());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void cbtnResetAllTires_Click(object sender, EventArgs e)
        {
            try
            {
                if (FormMessageHandler.ShowMessageBox(Strings.ReallyResetAllTires, Strings.ResetAllTires, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    Controller.Instance.ClearAllMaps();
                    foreach (var tire in Controller.Instance.Project.GetAllMapsAscending().OfType<TireMap>())
                    {
                        Controller.Instance.ClearVisualInspections(tire);
                        Controller.Instance.ClearTireRating(tire, false);
                        Controller.Instance.ClearTirePhotoes(tire);
                    }
                    Controller.Instance.UpdateCurrentScanSequence();
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private async void btnSeparateStackManually_Click(object sender, EventArgs e)
        {
            try
            {
                await GuiController.Instance.ShowTireSeparationDlg();   
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void cbtnResetMSequence_Click(object sender, EventArgs e)
        {
            try
            {
                // Failures from the controller go to HandleErrors instead of escaping the click
                // handler.
                Controller.Instance.ClearCurrentCustomScanSequence();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void contextExtended_Opening(object sender, CancelEventArgs e)
        {
            var project = Project;

            // Runs each time the menu opens, from the button or from a right click on the diagram,
            // so the reset item is enabled only while the project has a custom sequence.
            cbtnResetMSequence.Enabled = project != null && project.ScanSequence != null && project.ScanSequence.HasCustomSequence;
        }

        private void btnShowVehicleImages_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowVehiclePhotoView(Project);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnRevaluteCompleteVehicle_Click(object sender, EventArgs e)
        {
            try
            {
                // The finally block restores the default cursor whether the re-rating succeeds or
                // fails.
                Cursor = Cursors.WaitCursor;

                await Controller.Instance.RateCompleteVehicleAsync(Project, false, true);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private async void btnDeactivateShoulderSectors_Click(object sender, EventArgs e)
        {
            try
            {
                // The tires are re-rated concurrently, and this await ends only when every
                // re-rating has finished, so their exceptions reach this catch.
                await Task.Run(() =>
                {
                    // SetShoulderSectorsEnabled runs for each tire before that tire's rating is
                    // awaited. This handler serves both the button and the menu item.
                    return Task.WhenAll(Project.Tires.Select(async tire =>
                    {
                        Controller.Instance.SetShoulderSectorsEnabled(tire, false);
                        await Controller.Instance.RateTireAsync(tire, true);
                    }));
                });
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void UpdateMixedTireSetupInfo()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateMixedTireSetupInfo));
                return;
            }

            // Stored in the field so the link click works on the same result that set the labels.
            _mixedTireSetup = GuiController.Instance.CheckMixedTireSetup(Project);

            List<string> reasons = new List<string>();
            // The flags are compared with true, so a null flag counts as no difference.
            if (_mixedTireSetup.HasDifferentSeasons == true)
                reasons.Add(Strings.DifferentSeasons);
            if (_mixedTireSetup.HasDifferentTireSizes == true)
                reasons.Add(Strings.DifferentTireSizes);
            if (_mixedTireSetup.HasDifferentTreadWidths == true)
                reasons.Add(Strings.DifferentProfileWidths);
            if (_mixedTireSetup.HasDifferentTireModels == true)
                reasons.Add(Strings.DifferentTireModels);

            // One reason per line; different seasons and different models give two lines, and no
            // differences give an empty text, which hides the label.
            lblMixedTireSetupReasons.Text = string.Join("\n", reasons);
            lblMixedTireSetupReasons.Visible = !string.IsNullOrEmpty(lblMixedTireSetupReasons.Text) && _mixedTireSetup.IsMixedTireSetup;
            // The link can show even when no reason line does, because it depends only on
            // IsMixedTireSetup.
            linkMixedTireSetupDetected.Visible = _mixedTireSetup.IsMixedTireSetup;
        }

        private void UpdateUnplausibleTireDataInfo()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateUnplausibleTireDataInfo));
                return;
            }

            // A null plausibility result hides the link, the same as one without mismatches.
            linkTireDataUnplausible.Visible = GuiController.Instance.InputFieldsPlausibility?.HasMismatches == true;
        }

        private void OnTireDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only tires of this view's project count, and only size, season and model changes
            // start a new mixed-setup check.
            if (sender is TireMap tire && Project?.Contains(tire) == true)
            {
                if (e.PropertyName== nameof(TireMap.TireSize) ||
                    e.PropertyName == nameof(TireMap.Season) ||
                    e.PropertyName == nameof(TireMap.Model))
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke(new MethodInvoker(UpdateMixedTireSetupInfo));
                        return;
                    }

                    UpdateMixedTireSetupInfo();
                }
            }
        }

        private void OnInputPlausibilityCheckedChanged(object sender, InputPlausibilityEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    // Invoke runs the handler again on the UI thread, and an exception thrown
                    // there comes back to the catch below.
                    Invoke(new Action(() => OnInputPlausibilityCheckedChanged(sender, e)));
                    return;
                }

                UpdateUnplausibleTireDataInfo();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void OnApplicationSettingsChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnApplicationSettingsChanged(sender, e)));
                return;
            }

            UpdateUi();
            UpdateMixedTireSetupInfo();
        }

        private void linkMixedTireSetupDetected_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Before the first check there is no result, so the click does nothing.
                if (_mixedTireSetup == null)
                    return;
                var hasDifferentSeasons = _mixedTireSetup.HasDifferentSeasons == true;
                var hasDifferentTireSizes = _mixedTireSetup.HasDifferentTireSizes == true;
                var hasDifferentTreadWidths = _mixedTireSetup.HasDifferentTreadWidths == true;
                var hasDifferentTireModels = _mixedTireSetup.HasDifferentTireModels == true;

                // Season, size and model differences each highlight their own field. Tread widths
                // are highlighted only when none of those three differ, so sizes plus tread widths
                // highlight just the size field.
                if (hasDifferentSeasons || hasDifferentTireSizes || hasDifferentTireModels)
                {
                    if (hasDifferentSeasons)
                    {
                        GuiController.Instance.HighlightGuiElement("TireSeasonField");
                    }
                    if (hasDifferentTireSizes)
                    {
                        GuiController.Instance.HighlightGuiElement("TireSizeField");
                    }
                    if (hasDifferentTireModels)
                    {
                        GuiController.Instance.HighlightGuiElement("TireModelField");
                    }
                }
                else if (hasDifferentTreadWidths)
                {
                    if (_mixedTireSetup.IsMixedTireSetup)
                    {
                        GuiController.Instance.HighlightGuiElement("TreadDepthView");
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void linkTireDataUnplausible_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A null result from FindView becomes an empty array, so the loop simply does
                // nothing.
                var tireInfoViews = GuiController.Instance.FindView<ITireInfoView>() ?? Array.Empty<ITireInfoView>();
                foreach (var tireInfo in tireInfoViews)
                {
                    if (tireInfo.CanOpenView<ITireInfoView>())
                    {
                        tireInfo.OpenView<ITireInfoView>();
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the handlers under the same conditions that OnLoad used to add them.
            if (Controller.IsInitialized)
            {
                Controller.Instance.ScanSequenceChanged -= OnOrderChanged;
                Controller.Instance.TireRatingChanged -= OnTireRatingChanged;
                Controller.Instance.SelectedMapChanged -= OnSelectedMapChanged;
                Controller.Instance.TireStatusChanged -= OnTireStatusChanged;
                Controller.Instance.ProjectPicturesChanged -= OnVehiclePicturesChanged;
                Controller.Instance.TireDataChanged -= OnTireDataChanged;
            }

            if (GuiController.IsInitialised)
            {
                GuiController.Instance.LastMeasurementObjectChanged -= OnLastMeasurementChanged;
                GuiController.Instance.SettingsChanged -= OnApplicationSettingsChanged;
                GuiController.Instance.InputFieldPlausibilityChanged -= OnInputPlausibilityCheckedChanged;
            }

            // The handler is removed before the filter is disposed, so a message that is still
            // pending can't reach this view.
            mouseMessageFilter.MouseScroll -= MouseMessageFilter_MouseScroll;
            mouseMessageFilter.Dispose();

            // Designer components are disposed only on explicit disposal, not during finalisation.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
