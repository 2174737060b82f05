/*
 * Shows one project's tire in a TireBox on the left and a four-wheel passenger-car layout on the
 * right. Clicking a position in the layout assigns the project's tire to that position. Controller
 * events for rating, status and pictures refresh the layout colours and the picture-count badge.
 * The constructor builds the layout control and the Project setter configures it. OnLoad then sets
 * isInitialized, subscribes to the Controller and fills both panels, and Dispose unsubscribes.
 * Every UI update is moved onto the UI thread with Invoke or BeginInvoke first.
 */
using LANNELIO;
using LANNELIO.Database;
using Tirescan.Core;
using Tirescan.Core.Properties;
using Tirescan.Data;
using Tirescan.Extension;
using LANNELIO.Print;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Tirescan.Forms.Properties;

namespace Tirescan.Gui
{
    public class SingleTireView : UserControl
    {
        /// <summary>
        /// Backing field for Project. The setter also rebuilds the layout and the tire view.
        /// </summary>
        private Data.SingleTireProject _project;
        public Data.SingleTireProject Project
        {
            get { return _project; }
            set
            {
                // For a non-null project, the layout is rebuilt from a new PkwProject4W and sized
                // to its FitSize. It is centered horizontally with Top 0, and OnLoad centers it
                // vertically later.
                _project = value;
                if (_project != null)
                {
                    vehicleStatusControl.TireLayout = new PkwProject4W().GetTireLayout();
                    vehicleStatusControl.Height = vehicleStatusControl.FitSize.Height;
                    vehicleStatusControl.Location = new Point((int)Math.Round((panelVehicleStatus.Width - vehicleStatusControl.Width) / 2f), 0);
                    // Clear before Add so the panel only holds the layout control.
                    panelVehicleStatus.Controls.Clear();
                    panelVehicleStatus.Controls.Add(vehicleStatusControl);
                }
                // Runs even for a null project. Before OnLoad it returns at once, so a value set
                // in the constructor only configures the layout here.
                UpdateVehicleConfiguration();
            }
        }

        /// <summary>
        /// Konstruktor für den Designer.
        /// </summary>
        private SingleTireView()
        {
            InitializeComponent();
            // Created after InitializeComponent because panelVehicleStatus must already exist to
            // take the control.
            vehicleStatusControl = new VehicleLayoutCtl();
            vehicleStatusControl.VehicleLayoutRenderer = new PkwLayoutRenderer();
            vehicleStatusControl.Anchor = AnchorStyles.Top;
            vehicleStatusControl.TireClicked += VehicleStatusControl_TireClicked;
            panelVehicleStatus.Controls.Add(vehicleStatusControl);
            // An alpha of 120 makes the badge background semi-transparent white.
            badgePictureCount.BackColor = Color.FromArgb(120, Color.White);
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="project">Projekt.</param>
        public SingleTireView(SingleTireProject project)
            : this()
        {
            // Get project
            Project = project;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Must be set before UpdateVehicleConfiguration below, which otherwise returns without
            // building the tire view.
            isInitialized = true;

            // Center vehicle status
            vehicleStatusControl.Left = (int)Math.Round((panelVehicleStatus.Width - vehicleStatusControl.Width) / 2f);
            vehicleStatusControl.Top = (int)Math.Round((panelVehicleStatus.Height - vehicleStatusControl.Height) / 2f);

            // Subscriptions are made only when the Controller exists; Dispose applies the same
            // check to unsubscribe.
            if (Tirescan.Core.Controller.IsInitialized)
            {
                Tirescan.Core.Controller.Instance.TireRatingChanged += OnTireRatingChanged;
                Tirescan.Core.Controller.Instance.TireStatusChanged += OnTireStatusChanged;
                Core.Controller.Instance.ProjectPicturesChanged += OnVehiclePicturesChanged;
            }

            // Enabled follows Camera.Default.EnableVehicleCamera through data binding. The capture
            // click handler also sets it directly.
            btnCaptureVehiclePhoto.DataBindings.Add("Enabled", Camera.Default, "EnableVehicleCamera");

            // Update controls
            UpdateVehicleConfiguration();
            UpdateVehicleStatusControl();
        }

        /// <summary>
        /// Shows the project's picture count on the badge. With a null project the text is empty,
        /// and the badge is disabled because the lifted comparison null &gt; 0 is false.
        /// </summary>
        void UpdateUi()
        {
            if(InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateUi));
                return;
            }

            badgePictureCount.SetBadgeText(btnShowVehicleImages, Project?.Pictures.Count.ToString() ?? string.Empty);
            badgePictureCount.SetBadgeEnabled(btnShowVehicleImages, (Project?.Pictures.Count > 0));
        }

        /// <summary>
        /// The non-blocking variant posts UpdateUi from a worker thread. On the UI thread it runs
        /// UpdateUi at once.
        /// </summary>
        void BeginUpdateUi()
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateUi));
                return;
            }

            UpdateUi();
        }

        /// <summary>
        /// Blocks a worker thread until the UI thread has finished the refresh.
        /// </summary>
        private void UpdateVehicleStatusControl()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateVehicleStatusControl));
                return;
            }

            // Ausgewählten Reifen anzeigen
            if (Core.Controller.Instance.SelectedMap is Data.TireMap tire && tire.Project == Project)
                vehicleStatusControl.SelectedTire = tire.GetLocation();
            else
                vehicleStatusControl.SelectedTire = TirePosition.Empty;

            // Fahrzeugstatus aktualisieren
            if (Project != null)
            {
                // Status aller Reifen zusammenstellen
                Dictionary<TirePosition, LayoutState> statusList = new Dictionary<TirePosition, LayoutState>();
                // Status is keyed by location, so a later tire with the same location overwrites
                // an earlier one.
                foreach (var tireTemp in Project.Tires)
                    statusList[tireTemp.GetLocation()] = Core.Controller.GetVehicleLayoutStatus(tireTemp);

                // Status zuweisen
                vehicleStatusControl.TireLayoutStatus = statusList.ToArray();
                // Redraw only after the new status array is assigned.
                vehicleStatusControl.UpdateControlLayout();
            }

            // Also refreshes the badge, so one call updates both layout and picture count.
            UpdateUi();
        }

        /// <summary>
        /// Posts itself from a worker thread and returns at once. On the UI thread it runs the
        /// synchronous refresh.
        /// </summary>
        private void BeginUpdateVehicleStatusControl()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(BeginUpdateVehicleStatusControl));
                return;
            }

            UpdateVehicleStatusControl();
        }

        /// <summary>
        /// Rebuilds the tire view for the current project and enables the layout only when a
        /// project exists.
        /// </summary>
        public void UpdateVehicleConfiguration()
        {
            // Bei nicht initialisiertem Control keine Updates hochfahren.
            if (!isInitialized)
                return;

            SingleTireProject project = Project;

            // Anzeigeelement aktivieren falls ein Projekt vorhanden ist
            vehicleStatusControl.Enabled = project != null;

            // Gesamtes Control aktualisieren
            {
                // Remove existing view
                TireBox old = panelTireView.Controls.OfType<TireBox>().FirstOrDefault();
                // The old TireBox is removed from the panel before it is disposed, so the panel
                // never holds a disposed control.
                panelTireView.Controls.Clear();
                old?.Dispose();

                // With no project the panel stays empty and the layout stays disabled.
                if (project == null)
                    return;

                TireBox tb = new TireBox();
                // Layout is suspended while padding, size and tire are set, so the box lays out
                // once at ResumeLayout.
                tb.SuspendLayout();
                tb.Padding = new Padding(30, 30, 0, 30);
                tb.Dock = DockStyle.Fill;
                tb.Size = panelTireView.Size;
                tb.RightToLeft = RightToLeft.Yes;
                tb.Tire = project.Tire;
                tb.ResumeLayout(true);
                panelTireView.Controls.Add(tb);

                // Bypass event
                vehicleStatusControl.SelectedTire = project.Tire.GetLocation();
            }
        }

        /// <summary>
        /// Marshals itself to the UI thread with the same arguments, then posts the status refresh.
        /// </summary>
        void OnTireRatingChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => OnTireRatingChanged(sender, e)));
                return;
            }

            // Update control
            BeginUpdateVehicleStatusControl();
        }

        /// <summary>
        /// No marshalling here because BeginUpdateVehicleStatusControl switches threads itself.
        /// </summary>
        void OnTireStatusChanged(object sender, MapEventArgs e)
        {
            // Update control
            BeginUpdateVehicleStatusControl();
        }

        /// <summary>
        /// Only a left click on a project whose Tire is a TireMap reassigns a position.
        /// </summary>
        private async void VehicleStatusControl_TireClicked(object sender, TireClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (Project != null)
                {
                    try
                    {
                        if (Project.Tire is Data.TireMap tire)
                        {
                            // The assignment runs while the waiting form is shown over the main
                            // form. It is awaited, so both refreshes below see the new position.
                            await WaitingForm.StartShowDialog("", () =>
                            {
                                // Avoid double assignment of the same tire position
                                if (e.TirePosition != tire.GetLocation())
                                    Core.Controller.Instance.AssignTirePosToTire(tire, e.TirePosition);
                                else
                                    Core.Controller.Instance.AssignTirePosToTire(tire, new TirePosition(0, ESide.None, e.TirePosition.TwinTirePos, e.TirePosition.VehicleLocation));
                            }, GuiController.Instance.MainForm);

                            // Update controls
                            UpdateVehicleConfiguration();
                            UpdateVehicleStatusControl();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from the assignment or the refresh are passed to
                        // GuiController.HandleErrors rather than escaping the async void handler.
                        GuiController.HandleErrors(ex);
                    }
                }
            }
        }

        private async void btnCaptureVehiclePhoto_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled so the capture dialog cannot be started twice. The finally block
                // re-enables it even when the dialog throws.
                btnCaptureVehiclePhoto.Enabled = false;
                await GuiController.Instance.ShowGrabVehiclePhotoDlg(Project, 1000);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, Core.Properties.ErrorStrings.FAILED_TO_CAPTURE_VEHICLE_IMAGE);
            }
            finally
            {
                btnCaptureVehiclePhoto.Enabled = true;
            }
        }

        /// <summary>
        /// May be raised off the UI thread, so the badge refresh is posted with BeginUpdateUi. The
        /// sender is not checked.
        /// </summary>
        private void OnVehiclePicturesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BeginUpdateUi();
        }
        private void btnShowVehicleImages_Click(object sender, EventArgs e)
        {
            try
            {
                // A failure opening the photo view is reported through FormMessageHandler without
                // a specific message.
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
                // The wait cursor stays up for the whole awaited re-evaluation. The finally block
                // restores it on success or error.
                Cursor = Cursors.WaitCursor;
                await Core.Controller.Instance.RateCompleteVehicleAsync(Project, false, true);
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

        /// <summary>
        /// Räumt die von der Klasse verwendeten Rescourcen wieder auf.
        /// </summary>
        /// <param name="disposing">Gibt an ob nur verwaltete resourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            // Removes the Controller handlers so the Controller no longer holds references to this
            // disposed view.
            if (Tirescan.Core.Controller.IsInitialized)
            {
                Tirescan.Core.Controller.Instance.TireRatingChanged -= OnTireRatingChanged;
                Tirescan.Core.Controller.Instance.TireStatusChanged -= OnTireStatusChanged;
                Core.Controller.Instance.ProjectPicturesChanged -= OnVehiclePicturesChanged;
            }

            // components owns the context menu and the badge created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// False until OnLoad runs. UpdateVehicleConfiguration does nothing while it is false.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Created in the constructor, not in InitializeComponent, and re-added to
        /// panelVehicleStatus by the Project setter.
        /// </summary>
        private VehicleLayoutCtl vehicleStatusControl;
        private TableLayoutPanel tableMain;
        private DropShadowPanel panelTireView;
        private DropShadowPanel dropShadowPanel4;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelVehicleStatus;
        protected System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        protected System.Windows.Forms.Button btnCaptureVehiclePhoto;
        protected System.Windows.Forms.Button btnShowVehicleImages;
        protected DropDownMenuButton btnExtended;
        private ContextMenuStrip contextExtended;
        private ToolStripMenuItem cbtnRevaluteCompleteVehicle;
        /// <summary>
        /// Draws the picture count over btnShowVehicleImages and is updated by UpdateUi.
        /// </summary>
        private Badge badgePictureCount;

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            tableMain = new System.Windows.Forms.TableLayoutPanel();
            panelTireView = new DropShadowPanel();
            dropShadowPanel4 = new DropShadowPanel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            btnCaptureVehiclePhoto = new System.Windows.Forms.Button();
            btnShowVehicleImages = new System.Windows.Forms.Button();
            btnExtended = new DropDownMenuButton();
            contextExtended = new System.Windows.Forms.ContextMenuStrip(this.components);
            cbtnRevaluteCompleteVehicle = new System.Windows.Forms.ToolStripMenuItem();
            panelVehicleStatus = new Panel();
            badgePictureCount = new Badge(this.components);
            tableMain.SuspendLayout();
            dropShadowPanel4.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel4.SuspendLayout();
            contextExtended.SuspendLayout();
            SuspendLayout();
            // 
            // tableMain
            // 
            tableMain.ColumnCount = 2;
            tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 302F));
            tableMain.Controls.Add(panelTireView, 0, 0);
            tableMain.Controls.Add(dropShadowPanel4, 1, 0);
            tableMain.Dock = DockStyle.Fill;
            tableMain.Location = new System.Drawing.Point(0, 0);
            tableMain.Margin = new Padding(4, 3, 4, 3);
            tableMain.MinimumSize = new System.Drawing.Size(933, 623);
            tableMain.Name = "tableMain";
            tableMain.RowCount = 1;
            tableMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableMain.Size = new System.Drawing.Size(1132, 748);
            tableMain.TabIndex = 21;
            // 
            // panelTireView
            // 
            panelTireView.Dock = DockStyle.Fill;
            panelTireView.Location = new System.Drawing.Point(4, 3);
            panelTireView.Margin = new Padding(4, 3, 4, 3);
            panelTireView.Name = "panelTireView";
            panelTireView.Size = new System.Drawing.Size(822, 742);
            panelTireView.TabIndex = 17;
            // 
            // dropShadowPanel4
            // 
            dropShadowPanel4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dropShadowPanel4.Controls.Add(tableLayoutPanel1);
            dropShadowPanel4.Location = new System.Drawing.Point(832, 2);
            dropShadowPanel4.Margin = new Padding(2);
            dropShadowPanel4.Name = "dropShadowPanel4";
            dropShadowPanel4.Size = new System.Drawing.Size(298, 744);
            dropShadowPanel4.TabIndex = 16;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(flowLayoutPanel4, 0, 2);
            tableLayoutPanel1.Controls.Add(panelVehicleStatus, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(4, 3, 4, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new System.Drawing.Size(298, 744);
            tableLayoutPanel1.TabIndex = 16;
            // 
            // flowLayoutPanel4
            // 
            flowLayoutPanel4.Anchor = AnchorStyles.Top;
            flowLayoutPanel4.AutoSize = true;
            flowLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanel4.Controls.Add(btnCaptureVehiclePhoto);
            flowLayoutPanel4.Controls.Add(btnShowVehicleImages);
            flowLayoutPanel4.Controls.Add(btnExtended);
            flowLayoutPanel4.Location = new System.Drawing.Point(81, 386);
            flowLayoutPanel4.Margin = new Padding(0);
            flowLayoutPanel4.Name = "flowLayoutPanel4";
            flowLayoutPanel4.Size = new System.Drawing.Size(135, 45);
            flowLayoutPanel4.TabIndex = 22;
            // 
            // btnCaptureVehiclePhoto
            // 
            btnCaptureVehiclePhoto.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCaptureVehiclePhoto.AutoSize = true;
            btnCaptureVehiclePhoto.FlatAppearance.BorderColor = Color.White;
            btnCaptureVehiclePhoto.FlatAppearance.BorderSize = 0;
            btnCaptureVehiclePhoto.FlatStyle = FlatStyle.Flat;
            btnCaptureVehiclePhoto.Image = Properties.Resources.Photo_16x16;
            btnCaptureVehiclePhoto.ImeMode = ImeMode.NoControl;
            btnCaptureVehiclePhoto.Location = new System.Drawing.Point(0, 0);
            btnCaptureVehiclePhoto.Margin = new Padding(0);
            btnCaptureVehiclePhoto.Name = "btnCaptureVehiclePhoto";
            btnCaptureVehiclePhoto.Size = new System.Drawing.Size(45, 45);
            btnCaptureVehiclePhoto.TabIndex = 11;
            btnCaptureVehiclePhoto.UseVisualStyleBackColor = true;
            btnCaptureVehiclePhoto.Click += btnCaptureVehiclePhoto_Click;
            // 
            // btnShowVehicleImages
            // 
            btnShowVehicleImages.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnShowVehicleImages.AutoSize = true;
            badgePictureCount.SetBadgeEnabled(btnShowVehicleImages, true);
            btnShowVehicleImages.FlatAppearance.BorderColor = Color.White;
            btnShowVehicleImages.FlatAppearance.BorderSize = 0;
            btnShowVehicleImages.FlatStyle = FlatStyle.Flat;
            btnShowVehicleImages.Image = Properties.Resources.Gallery_24x24_dark;
            btnShowVehicleImages.ImeMode = ImeMode.NoControl;
            btnShowVehicleImages.Location = new System.Drawing.Point(45, 0);
            btnShowVehicleImages.Margin = new Padding(0);
            btnShowVehicleImages.Name = "btnShowVehicleImages";
            btnShowVehicleImages.Size = new System.Drawing.Size(45, 45);
            btnShowVehicleImages.TabIndex = 12;
            btnShowVehicleImages.UseVisualStyleBackColor = true;
            btnShowVehicleImages.Click += btnShowVehicleImages_Click;
            // 
            // btnExtended
            // 
            btnExtended.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnExtended.AutoSize = true;
            btnExtended.DropDownMenu = contextExtended;
            btnExtended.FlatAppearance.BorderColor = Color.White;
            btnExtended.FlatAppearance.BorderSize = 0;
            btnExtended.FlatStyle = FlatStyle.Flat;
            btnExtended.Image = Forms.Properties.Resources.Expand_16x16;
            btnExtended.ImeMode = ImeMode.NoControl;
            btnExtended.Location = new System.Drawing.Point(90, 0);
            btnExtended.Margin = new Padding(0);
            btnExtended.Name = "btnExtended";
            btnExtended.Size = new System.Drawing.Size(45, 45);
            btnExtended.TabIndex = 15;
            btnExtended.UseVisualStyleBackColor = false;
            // 
            // contextExtended
            // 
            contextExtended.ImageScalingSize = new System.Drawing.Size(24, 24);
            contextExtended.Items.AddRange(new ToolStripItem[] { cbtnRevaluteCompleteVehicle });
            contextExtended.Name = "contextExtended";
            contextExtended.Size = new System.Drawing.Size(238, 34);
            // 
            // cbtnRevaluteCompleteVehicle
            // 
            cbtnRevaluteCompleteVehicle.Image = Forms.Properties.Resources.Refresh_32x32;
            cbtnRevaluteCompleteVehicle.Name = "cbtnRevaluteCompleteVehicle";
            cbtnRevaluteCompleteVehicle.Size = new System.Drawing.Size(237, 30);
            cbtnRevaluteCompleteVehicle.Text = "Re-evaluate complete vehicle";
            cbtnRevaluteCompleteVehicle.ToolTipText = "Re-evaluates the entire vehicle including all tires.";
            cbtnRevaluteCompleteVehicle.Click += cbtnRevaluteCompleteVehicle_Click;
            // 
            // panelVehicleStatus
            // 
            panelVehicleStatus.AutoSize = true;
            panelVehicleStatus.Dock = DockStyle.Fill;
            panelVehicleStatus.Location = new System.Drawing.Point(4, 360);
            panelVehicleStatus.Margin = new Padding(4, 3, 4, 3);
            panelVehicleStatus.MinimumSize = new System.Drawing.Size(0, 23);
            panelVehicleStatus.Name = "panelVehicleStatus";
            panelVehicleStatus.Size = new System.Drawing.Size(290, 23);
            panelVehicleStatus.TabIndex = 21;
            // 
            // SingleTireView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            AutoScrollMargin = new System.Drawing.Size(20, 20);
            AutoScrollMinSize = new System.Drawing.Size(800, 540);
            Controls.Add(tableMain);
            Margin = new Padding(4, 3, 4, 3);
            Name = "SingleTireView";
            Size = new System.Drawing.Size(1132, 748);
            Load += OnLoad;
            tableMain.ResumeLayout(false);
            dropShadowPanel4.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel4.ResumeLayout(false);
            flowLayoutPanel4.PerformLayout();
            contextExtended.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
    #endregion
}
