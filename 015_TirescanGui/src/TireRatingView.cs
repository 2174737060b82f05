/*
 * Shows the ratings of one tire: a tread-depth and a wear line, each with a text and a sign icon,
 * above a grid of visual inspections with edit and delete buttons per row. Setting Tire, loading
 * the control or a matching TireRatingChanged event from GuiController all lead to UpdateRatings,
 * which rebuilds the labels and the grid's data source. Grid clicks and the add button open
 * VisualInspectionEditDlg and pass the results to Controller, whose change event then refreshes
 * the view. The subscription made in OnLoad is removed in Dispose.
 */
using LANNELIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Core.Properties;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public class TireRatingView : UserControl
    {
        /// <summary>
        /// Tire being shown; null leaves both rating lines blank and the grid empty.
        /// </summary>
        private TireMap _tire;
        private IContainer components;
        private Label label1;
        private Label lblTreadDepths;
        private Label label3;
        private Label lblWear;
        private Label label5;
        private Panel panelDistance1;
        private DataGridView gridVisualInspections;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private DataGridViewImageColumn dataGridViewImageColumn2;
        private Button btnAddVisualInspection;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pbWearSign;
        private PictureBox pbTreadDepthSign;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panelDistance2;
        private DataGridViewImageColumn colRatingLevel;
        private DataGridViewTextBoxColumn colRatingText;
        private DataGridViewImageColumn colEdit;
        private DataGridViewImageColumn colDelete;

        public TireMap Tire
        {
            get { return _tire; }
            // Each assignment refreshes the display at once, even before the control has loaded.
            set
            {
                _tire = value;
                UpdateRatings();
            }
        }

        public TireRatingView()
        {
            InitializeComponent();
            VisualInspectionViewModel model = new VisualInspectionViewModel(new VisualInspection());
            gridVisualInspections.AutoGenerateColumns = false;
            gridVisualInspections.DataMember = model.DisplayText;
            // nameof yields the plain property names "DefectText" and "RatingLevel", so the
            // bindings follow renames of the view-model properties.
            colRatingText.DataPropertyName = nameof(model.DefectText);
            colRatingLevel.DataPropertyName = nameof(model.RatingLevel);
            gridVisualInspections.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscribed here rather than in the constructor, paired with the unsubscribe in
            // Dispose.
            GuiController.Instance.TireRatingChanged += OnTireRatingChanged;
            UpdateRatings();
        }

        /// <summary>
        /// Asynchronous variant for event handlers, so a background thread raising the event does
        /// not block waiting for the UI thread.
        /// </summary>
        protected void BeginUpdateRatings()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(BeginUpdateRatings));
                return;
            }

            UpdateRatings();
        }

        protected void UpdateRatings()
        {
            // Invoke blocks until the UI thread has run the refresh; BeginUpdateRatings is the
            // non-blocking path.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateRatings));
                return;
            }

            TireMap tire = Tire;
            string treadDepthRating = "";
            Image treadDepthRatingImage = null;
            string wearRating = "";
            Image wearRatingImage = null;

            // Clearing first drops the previous tire's rows, so a null tire leaves an empty grid
            // on which the Paint handler draws its message.
            gridVisualInspections.DataSource = null;
            if (tire != null)
            {
                gridVisualInspections.DataSource = VisualInspectionViewModel.Create(tire.Rating.GetOrderedVisualInspections());

                var depthRating = tire.Rating.DepthRating;
                treadDepthRating = depthRating.Note.InfoText?.GetText();
                // An Ok rating without its own info text shows the generic Ok string; a Warning
                // with no text leaves the label empty and only the icon speaks.
                if (depthRating.RatingLevel.IsOk() && string.IsNullOrEmpty(treadDepthRating))
                    treadDepthRating = LANNELIO.Properties.Strings.Ok;
                treadDepthRatingImage = GetRatingSignIcon(depthRating.RatingLevel);

                var wRating = tire.Rating.WearRating;
                wearRating = wRating.Note.InfoText?.GetText();
                // Same fallback as tread depth, but using this project's Normal string instead.
                if (wRating.RatingLevel.IsOk() && string.IsNullOrEmpty(wearRating))
                    wearRating = Properties.Strings.Normal;
                wearRatingImage = GetRatingSignIcon(wRating.RatingLevel);
            }

            lblTreadDepths.Text = treadDepthRating;
            pbTreadDepthSign.Image = treadDepthRatingImage;
            lblWear.Text = wearRating;
            pbWearSign.Image = wearRatingImage;
        }

        private void EditRating(VisualInspection defect)
        {
            if (defect == null || Tire == null)
                return;

            try
            {
                // Read before the dialog opens, so the removal targets the entry that was clicked
                // even if the dialog changes the object it was handed.
                var pos = defect.InternID;
                using (var dlg = new VisualInspectionEditDlg())
                {
                    dlg.Rating = defect;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // The old entry is removed by its id before the edited one is stored.
                        Controller.Instance.RemoveVisualInspection(Tire, pos);
                        Controller.Instance.SetVisualInspection(Tire, dlg.Rating);
                    }
                }
            }
            catch (Exception exp)
            {
                GuiController.HandleErrors(exp);
            }
        }

        /// <summary>
        /// Maps a level to a 16x16 sign; Unknown and any level not listed fall through to the
        /// unknown sign.
        /// </summary>
        private Image GetRatingSignIcon(ERatingLevel ratingLevel)
        {
            switch (ratingLevel)
            {
                case ERatingLevel.Information:
                    return Tirescan.Core.Properties.Resources.SignInfo_16x16;
                case ERatingLevel.Unknown:
                    break;
                case ERatingLevel.Ok:
                    return Tirescan.Core.Properties.Resources.SignOk_16x16;
                case ERatingLevel.Warning:
                    return Tirescan.Core.Properties.Resources.SignYellow_16x16;
                case ERatingLevel.Error:
                    return Tirescan.Core.Properties.Resources.SignRed_16x16;
            }
            return Tirescan.Core.Properties.Resources.SignUnknown_16x16;
        }
        
        private void OnTireRatingChanged(object sender, MapEventArgs e)
        {
            // Reference comparison: events for any other tire are ignored.
            if (e.Map == Tire)
                BeginUpdateRatings();
        }

        private void RemoveVisualInspection(VisualInspection inspection)
        {
            if (Tire != null)
            {
                Controller.Instance.RemoveVisualInspection(Tire, inspection);
            }
        }

        private void gridVisualInspections_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var column = gridVisualInspections.Columns[e.ColumnIndex];
            if (column == colRatingLevel && e.Value is ERatingLevel)
            {
                ERatingLevel ratingLevel = (ERatingLevel)e.Value;
                // Only Information, Warning and Error get an icon in the grid; Ok and Unknown rows
                // show a blank cell, unlike the labels above, which do show the Ok sign.
                if (ratingLevel == ERatingLevel.Information || ratingLevel == ERatingLevel.Warning || ratingLevel == ERatingLevel.Error)
                    e.Value = GetRatingSignIcon(ratingLevel);
                else
                    e.Value = null;
            }

            // Runs for every string cell, including the defect text, replacing placeholder text
            // with its translation.
            if (e.Value is string text && TranslationTableHandler.HasPlaceholders(text))
                e.Value = TranslationTableHandler.Default.Translate(text);
        }

        private void gridVisualInspections_SelectionChanged(object sender, EventArgs e)
        {
            // it isn't possible to deactive the selection in "full row select mode"
            gridVisualInspections.ClearSelection();
        }
        

        private void gridVisualInspections_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, which has no bound item.
            if (e.RowIndex > -1)
            {
                var viewModel = gridVisualInspections.Rows[e.RowIndex].DataBoundItem as VisualInspectionViewModel;
                if (viewModel != null)
                {
                    // Only the delete column removes; a click on any other cell, including the
                    // text, opens the editor.
                    if (e.ColumnIndex == colDelete.Index)
                        RemoveVisualInspection(viewModel.Rating);
                    else
                        EditRating(viewModel.Rating);
                }
            }
        }

        /// <summary>
        /// Highlights the edit and delete cells under the pointer as hover feedback; CellMouseLeave
        /// restores them.
        /// </summary>
        private void gridVisualInspections_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == colEdit.Index || e.ColumnIndex == colDelete.Index)
            {
                var cell = gridVisualInspections.Rows[e.RowIndex].Cells[e.ColumnIndex];
                cell.Style.BackColor = SystemColors.ActiveCaption;
            }
        }

        private void gridVisualInspections_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == colEdit.Index || e.ColumnIndex == colDelete.Index)
            {
                var cell = gridVisualInspections.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // Restores the grid's background colour (white), not a per-cell colour set
                // elsewhere.
                cell.Style.BackColor = gridVisualInspections.BackgroundColor;
            }
        }

        private void gridVisualInspections_Paint(object sender, PaintEventArgs e)
        {
            // Empty grid, either because no tire is set or because it has no inspections, shows a
            // green message instead of blank space.
            if (gridVisualInspections.Rows.Count == 0)
            {
                TextRenderer.DrawText(e.Graphics, Properties.Strings.NoFurtherDefects, gridVisualInspections.Font, gridVisualInspections.ClientRectangle, Colors.GoodGreen, gridVisualInspections.BackgroundColor, TextFormatFlags.Default);
            }
        }

        private void btnAddVisualInspection_Click(object sender, EventArgs e)
        {
            if (Tire == null)
                return;

            try
            {
                using (var dlg = new VisualInspectionEditDlg())
                {
                    dlg.Text = Properties.Strings.AddVisualInspection;
                    // A dialog closed with OK but holding no rating is ignored.
                    if (dlg.ShowDialog(this) == DialogResult.OK && dlg.Rating != null)
                    {
                        Controller.Instance.SetVisualInspection(Tire, dlg.Rating);
                    }
                }
            }
            catch (Exception exp)
            {
                GuiController.HandleErrors(exp);
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            // Checked so that disposal does not reach for Instance when the controller was never
            // initialised.
            if (GuiController.IsInitialised)
                GuiController.Instance.TireRatingChanged -= OnTireRatingChanged;

            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from localised resources; the grid columns are added in the order
        /// level icon, text, edit, delete, and the click and hover handlers compare against colEdit
        /// and colDelete indices rather than fixed positions.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TireRatingView));
            label1 = new Label();
            lblTreadDepths = new Label();
            label3 = new Label();
            lblWear = new Label();
            label5 = new Label();
            panelDistance1 = new Panel();
            gridVisualInspections = new DataGridView();
            colRatingLevel = new DataGridViewImageColumn();
            colRatingText = new DataGridViewTextBoxColumn();
            colEdit = new DataGridViewImageColumn();
            colDelete = new DataGridViewImageColumn();
            tableLayoutPanel1 = new TableLayoutPanel();
            pbWearSign = new PictureBox();
            pbTreadDepthSign = new PictureBox();
            dataGridViewImageColumn1 = new DataGridViewImageColumn();
            dataGridViewImageColumn2 = new DataGridViewImageColumn();
            btnAddVisualInspection = new Button();
            tableLayoutPanel2 = new TableLayoutPanel();
            panelDistance2 = new Panel();
            ((ISupportInitialize)gridVisualInspections).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)pbWearSign).BeginInit();
            ((ISupportInitialize)pbTreadDepthSign).BeginInit();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // lblTreadDepths
            // 
            resources.ApplyResources(lblTreadDepths, "lblTreadDepths");
            lblTreadDepths.Name = "lblTreadDepths";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // lblWear
            // 
            resources.ApplyResources(lblWear, "lblWear");
            lblWear.Name = "lblWear";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // panelDistance1
            // 
            resources.ApplyResources(panelDistance1, "panelDistance1");
            panelDistance1.Name = "panelDistance1";
            // 
            // gridVisualInspections
            // 
            resources.ApplyResources(gridVisualInspections, "gridVisualInspections");
            gridVisualInspections.AllowUserToAddRows = false;
            gridVisualInspections.AllowUserToDeleteRows = false;
            gridVisualInspections.AllowUserToResizeColumns = false;
            gridVisualInspections.AllowUserToResizeRows = false;
            gridVisualInspections.BackgroundColor = Color.White;
            gridVisualInspections.BorderStyle = BorderStyle.None;
            gridVisualInspections.CellBorderStyle = DataGridViewCellBorderStyle.None;
            gridVisualInspections.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridVisualInspections.ColumnHeadersVisible = false;
            gridVisualInspections.Columns.AddRange(new DataGridViewColumn[] { colRatingLevel, colRatingText, colEdit, colDelete });
            gridVisualInspections.Name = "gridVisualInspections";
            gridVisualInspections.ReadOnly = true;
            gridVisualInspections.RowHeadersVisible = false;
            gridVisualInspections.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gridVisualInspections.RowTemplate.Height = 28;
            gridVisualInspections.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridVisualInspections.CellClick += gridVisualInspections_CellClick;
            gridVisualInspections.CellFormatting += gridVisualInspections_CellFormatting;
            gridVisualInspections.CellMouseLeave += gridVisualInspections_CellMouseLeave;
            gridVisualInspections.CellMouseMove += gridVisualInspections_CellMouseMove;
            gridVisualInspections.SelectionChanged += gridVisualInspections_SelectionChanged;
            gridVisualInspections.Paint += gridVisualInspections_Paint;
            // 
            // colRatingLevel
            // 
            resources.ApplyResources(colRatingLevel, "colRatingLevel");
            colRatingLevel.Name = "colRatingLevel";
            colRatingLevel.ReadOnly = true;
            // 
            // colRatingText
            // 
            colRatingText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(colRatingText, "colRatingText");
            colRatingText.Name = "colRatingText";
            colRatingText.ReadOnly = true;
            colRatingText.Resizable = DataGridViewTriState.False;
            // 
            // colEdit
            // 
            resources.ApplyResources(colEdit, "colEdit");
            colEdit.Image = Properties.Resources.Edit_grey_16x;
            colEdit.Name = "colEdit";
            colEdit.ReadOnly = true;
            colEdit.Resizable = DataGridViewTriState.False;
            // 
            // colDelete
            // 
            resources.ApplyResources(colDelete, "colDelete");
            colDelete.Image = Properties.Resources.Remove_16x16;
            colDelete.Name = "colDelete";
            colDelete.ReadOnly = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(pbWearSign, 1, 1);
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(label3, 0, 1);
            tableLayoutPanel1.Controls.Add(lblTreadDepths, 2, 0);
            tableLayoutPanel1.Controls.Add(lblWear, 2, 1);
            tableLayoutPanel1.Controls.Add(pbTreadDepthSign, 1, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pbWearSign
            // 
            resources.ApplyResources(pbWearSign, "pbWearSign");
            pbWearSign.Name = "pbWearSign";
            pbWearSign.TabStop = false;
            // 
            // pbTreadDepthSign
            // 
            resources.ApplyResources(pbTreadDepthSign, "pbTreadDepthSign");
            pbTreadDepthSign.Name = "pbTreadDepthSign";
            pbTreadDepthSign.TabStop = false;
            // 
            // dataGridViewImageColumn1
            // 
            resources.ApplyResources(dataGridViewImageColumn1, "dataGridViewImageColumn1");
            dataGridViewImageColumn1.Image = Properties.Resources.Edit_grey_16x;
            dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            dataGridViewImageColumn1.ReadOnly = true;
            dataGridViewImageColumn1.Resizable = DataGridViewTriState.False;
            // 
            // dataGridViewImageColumn2
            // 
            resources.ApplyResources(dataGridViewImageColumn2, "dataGridViewImageColumn2");
            dataGridViewImageColumn2.Image = Properties.Resources.Remove_16x16;
            dataGridViewImageColumn2.Name = "dataGridViewImageColumn2";
            dataGridViewImageColumn2.ReadOnly = true;
            // 
            // btnAddVisualInspection
            // 
            resources.ApplyResources(btnAddVisualInspection, "btnAddVisualInspection");
            btnAddVisualInspection.FlatAppearance.BorderSize = 0;
            btnAddVisualInspection.Image = Properties.Resources.Add_16x16_dark;
            btnAddVisualInspection.Name = "btnAddVisualInspection";
            btnAddVisualInspection.UseVisualStyleBackColor = true;
            btnAddVisualInspection.Click += btnAddVisualInspection_Click;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.BackColor = SystemColors.ControlLight;
            tableLayoutPanel2.Controls.Add(label5, 0, 0);
            tableLayoutPanel2.Controls.Add(btnAddVisualInspection, 1, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // panelDistance2
            // 
            resources.ApplyResources(panelDistance2, "panelDistance2");
            panelDistance2.Name = "panelDistance2";
            // 
            // TireRatingView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gridVisualInspections);
            Controls.Add(panelDistance2);
            Controls.Add(tableLayoutPanel2);
            Controls.Add(panelDistance1);
            Controls.Add(tableLayoutPanel1);
            ForeColor = SystemColors.ControlDarkDark;
            Name = "TireRatingView";
            ((ISupportInitialize)gridVisualInspections).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)pbWearSign).EndInit();
            ((ISupportInitialize)pbTreadDepthSign).EndInit();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Wraps one VisualInspection as a grid row, exposing null-tolerant properties for the bound
    /// columns.
    /// </summary>
    internal class VisualInspectionViewModel
    {
        public string DisplayText => Rating?.DisplayName ?? string.Empty;
        /// <summary>
        /// Empty when no rating is wrapped.
        /// </summary>
        public string DefectText => Rating?.Note.InfoText ?? string.Empty;

        /// <summary>
        /// A missing rating reads as Unknown, which the grid shows as a blank icon cell.
        /// </summary>
        public ERatingLevel RatingLevel => Rating?.RatingLevel ?? ERatingLevel.Unknown;

        public VisualInspection Rating { get; }

        public VisualInspectionViewModel(VisualInspection rating)
        {
            Rating = rating;
        }

        /// <summary>
        /// A null sequence gives an empty array, and the input order is kept, so the grid shows
        /// inspections in the order GetOrderedVisualInspections returns.
        /// </summary>
        public static VisualInspectionViewModel[] Create(IEnumerable<VisualInspection> ratings)
        {
            var list = new List<VisualInspectionViewModel>();
            if (ratings != null)
            {
                foreach (var item in ratings)
                {
                    list.Add(new VisualInspectionViewModel(item));
                }
            }
            return list.ToArray();
        }
    }
}
