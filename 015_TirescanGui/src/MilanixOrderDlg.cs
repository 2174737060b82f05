/*
 * A modal dialog that lists orders in a read-only grid with one selectable row and lets the user
 * start one of them. An AwnOrderDisplayAdapter2 fills the grid. On load the adapter is registered
 * with the shared GuiController, the list is refreshed, and the show-all checkbox is set to the
 * controller's flag. The Start button, a double-click on a row and the Enter key all run the Start
 * button's click. That click passes the current row index to the controller and, on success,
 * closes the dialog with OK. Dispose registers null in place of the adapter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyneRa.AwnClient;
using CyneRa.AwnCollection;
using Tirescan.Milanix;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    public class MilanixOrderDlg : DefaultDialogForm
    {
        /// <summary>
        /// The shared controller that owns the order list and the show-all flag; this dialog reads
        /// and writes it and never replaces it.
        /// </summary>
        private GuiController controller;

        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btnStart;
        private Button btnRefresh;
        private DataGridView dataGridView1;
        private CheckBox checkShowAll;
        private AwnOrderDisplayAdapter2 awnOrderDisplayAdapter;

        public MilanixOrderDlg()
            : base()
        {
            InitializeComponent();

            controller = GuiController.Instance;

            // Headers are relabelled with localized strings only when at least six columns exist,
            // so indexing up to 5 cannot go out of range; column 0 keeps its header.
            if (dataGridView1.Columns.Count >= 6)
            {
                dataGridView1.Columns[1].HeaderText = AsaStrings.ColumnOrder;
                dataGridView1.Columns[2].HeaderText = AsaStrings.ColumnPos;
                dataGridView1.Columns[3].HeaderText = AsaStrings.ColumnState;
                dataGridView1.Columns[4].HeaderText = AsaStrings.ColumnLicensePlate;
                dataGridView1.Columns[5].HeaderText = AsaStrings.ColumnDescription;
            }

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The adapter is registered before the refresh that it shows. If either call fails,
            // the error is reported and the dialog closes rather than staying open.
            try
            {
                controller.MilanixRegisterOrderGrid(awnOrderDisplayAdapter);
                controller.MilanixRefreshOrderList(true);
                // If this changes the box, CheckedChanged fires and writes the same value back to
                // the controller.
                checkShowAll.Checked = controller.MilanixShowAllOrders;
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
                Close();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            dataGridView1.Focus();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                controller.MilanixRefreshOrderList(false);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                // With no current cell, for example in an empty grid, there is no row to start.
                if (dataGridView1.CurrentCell == null)
                {
                    return;
                }

                int ownerIndex = dataGridView1.CurrentCell.RowIndex;
                if (ownerIndex < 0)
                {
                    return;
                }

                // The controller gets the row index, not the bound item. For example, with row 3
                // selected it calls MilanixStartOrder(3), and the dialog closes with OK only if
                // that row is bound to an AwnSendContainer and the call returns true.
                if (dataGridView1.Rows[ownerIndex].DataBoundItem is AwnSendContainer awnSend && controller.MilanixStartOrder(ownerIndex))
                {
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void checkShowAll_CheckedChanged(object sender, EventArgs e)
        {
            controller.MilanixShowAllOrders = checkShowAll.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // Registering null detaches this dialog's adapter from the controller; this runs
            // whether or not disposing is true.
            controller?.MilanixRegisterOrderGrid(null);
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header reports row index -1 and is ignored.
            if (e.RowIndex < 0)
            {
                return;
            }

            btnStart.PerformClick();
        }

        private void dataGridView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter arrives as a carriage-return character and acts like pressing Start.
            if (e.KeyChar == '\r')
            {
                btnStart.PerformClick();
            }
        }

        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            int colIndex = e.ColumnIndex;
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // Start is enabled only for a row bound to an AwnSendContainer that is either a
            // MatchingOrder or shown while show-all is off. For example, a non-matching order with
            // show-all on disables it, and every case that falls through also disables it.
            var currentCell = dataGridView1.CurrentCell;
            int currentRow = currentCell != null ? currentCell.RowIndex : -1;
            if (currentRow > -1)
            {
                var rowData = dataGridView1.Rows[currentRow].DataBoundItem;
                if (rowData != null)
                {
                    var currentOrder = rowData as AwnSendContainer;
                    if (currentOrder != null)
                    {
                        if (currentOrder.MatchingOrder || !controller.MilanixShowAllOrders)
                        {
                            btnStart.Enabled = true;
                            return;
                        }
                    }
                }
            }

            btnStart.Enabled = false;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MilanixOrderDlg));
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowStyle = new DataGridViewCellStyle();
            this.dataGridView1 = new DataGridView();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnStart = new Button();
            this.btnRefresh = new Button();
            this.checkShowAll = new CheckBox();
            this.awnOrderDisplayAdapter = new AwnOrderDisplayAdapter2();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.awnOrderDisplayAdapter).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.dataGridView1.BackgroundColor = SystemColors.Window;
            this.dataGridView1.BorderStyle = BorderStyle.None;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            rowStyle.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowStyle.Padding = new Padding(0, 5, 0, 5);
            this.dataGridView1.RowsDefaultCellStyle = rowStyle;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.SelectionChanged += new EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.KeyPress += new KeyPressEventHandler(this.dataGridView1_KeyPress);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = SystemColors.Control;
            this.flowLayoutPanel1.Controls.Add(this.btnStart);
            this.flowLayoutPanel1.Controls.Add(this.btnRefresh);
            this.flowLayoutPanel1.Controls.Add(this.checkShowAll);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // checkShowAll
            // 
            resources.ApplyResources(this.checkShowAll, "checkShowAll");
            this.checkShowAll.Name = "checkShowAll";
            this.checkShowAll.UseVisualStyleBackColor = true;
            this.checkShowAll.CheckedChanged += new EventHandler(this.checkShowAll_CheckedChanged);
            // 
            // awnOrderDisplayAdapter
            // 
            this.awnOrderDisplayAdapter.AllList = null;
            this.awnOrderDisplayAdapter.ColumnHeaderDescription = "Description";
            this.awnOrderDisplayAdapter.ColumnHeaderOrder = "Order";
            this.awnOrderDisplayAdapter.ColumnHeaderPlate = "Plate";
            this.awnOrderDisplayAdapter.ColumnHeaderPos = "Pos";
            this.awnOrderDisplayAdapter.ColumnHeaderState = "State";
            this.awnOrderDisplayAdapter.ColumnWidths = new int[] { 768 };
            this.awnOrderDisplayAdapter.Display = this.dataGridView1;
            this.awnOrderDisplayAdapter.Index = -1;
            this.awnOrderDisplayAdapter.OwnDLoc = null;
            this.awnOrderDisplayAdapter.ShowAllOrders = false;
            this.awnOrderDisplayAdapter.ShowVehicle = true;
            // 
            // MilanixOrderDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "MilanixOrderDlg";
            ((ISupportInitialize)this.dataGridView1).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)this.awnOrderDisplayAdapter).EndInit();
            this.ResumeLayout(false);
        }
    }
}
