namespace Tirescan.Forms
{
    partial class TireCamCalibForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TireCamCalibForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnMakePicture = new System.Windows.Forms.ToolStripButton();
            this.btnSearchFocus = new System.Windows.Forms.ToolStripButton();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.Column_mmPos = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column_motorPos = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelSide = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.checkStartZoomedCapture = new System.Windows.Forms.CheckBox();
            this.btnReloadPos = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.numMeasurePos = new UpDownNumericTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numZoom = new UpDownNumericTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnLoadCalib = new System.Windows.Forms.Button();
            this.btnSaveCalib = new System.Windows.Forms.Button();
            this.customImageBox1 = new Tirescan.Forms.CustomImageBox();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panelSide.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMakePicture,
            this.btnSearchFocus});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // btnMakePicture
            // 
            this.btnMakePicture.Image = global::Tirescan.Forms.Properties.Resources.Photo_16x16;
            resources.ApplyResources(this.btnMakePicture, "btnMakePicture");
            this.btnMakePicture.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.btnMakePicture.Name = "btnMakePicture";
            this.btnMakePicture.Padding = new System.Windows.Forms.Padding(8);
            this.btnMakePicture.Click += new System.EventHandler(this.btnMakePicture_Click);
            // 
            // btnSearchFocus
            // 
            this.btnSearchFocus.Image = global::Tirescan.Forms.Properties.Resources.Zoom_16x16;
            resources.ApplyResources(this.btnSearchFocus, "btnSearchFocus");
            this.btnSearchFocus.Name = "btnSearchFocus";
            this.btnSearchFocus.Padding = new System.Windows.Forms.Padding(8);
            this.btnSearchFocus.Click += new System.EventHandler(this.btnSearchFocus_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_mmPos,
            this.column_motorPos});
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2, 0, 0, 2);
            this.dataGridView.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dataGridView_KeyPress);
            // 
            // Column_mmPos
            // 
            this.Column_mmPos.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column_mmPos.DataPropertyName = "Value";
            resources.ApplyResources(this.Column_mmPos, "Column_mmPos");
            this.Column_mmPos.Name = "Column_mmPos";
            // 
            // column_motorPos
            // 
            this.column_motorPos.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.column_motorPos.DataPropertyName = "Key";
            resources.ApplyResources(this.column_motorPos, "column_motorPos");
            this.column_motorPos.Name = "column_motorPos";
            // 
            // panelSide
            // 
            this.panelSide.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelSide.Controls.Add(this.dataGridView);
            this.panelSide.Controls.Add(this.panel2);
            this.panelSide.Controls.Add(this.panel1);
            resources.ApplyResources(this.panelSide, "panelSide");
            this.panelSide.Name = "panelSide";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.checkStartZoomedCapture);
            this.panel2.Controls.Add(this.btnReloadPos);
            this.panel2.Controls.Add(this.btnRemove);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.numMeasurePos);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.numZoom);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // checkStartZoomedCapture
            // 
            this.checkStartZoomedCapture.AutoEllipsis = true;
            resources.ApplyResources(this.checkStartZoomedCapture, "checkStartZoomedCapture");
            this.checkStartZoomedCapture.Name = "checkStartZoomedCapture";
            this.checkStartZoomedCapture.UseVisualStyleBackColor = true;
            // 
            // btnReloadPos
            // 
            this.btnReloadPos.Image = global::Tirescan.Forms.Properties.Resources.Reload_16x16;
            resources.ApplyResources(this.btnReloadPos, "btnReloadPos");
            this.btnReloadPos.Name = "btnReloadPos";
            this.btnReloadPos.UseVisualStyleBackColor = true;
            this.btnReloadPos.Click += new System.EventHandler(this.btnReloadPos_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.AutoEllipsis = true;
            this.btnRemove.Image = global::Tirescan.Forms.Properties.Resources.Remove_16x16;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.AutoEllipsis = true;
            this.button1.Image = global::Tirescan.Forms.Properties.Resources.Add_16x16_dark;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btn_addPosition_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numMeasurePos
            // 
            this.numMeasurePos.DecimalPlaces = 0;
            resources.ApplyResources(this.numMeasurePos, "numMeasurePos");
            this.numMeasurePos.Increase = 10D;
            this.numMeasurePos.Maximum = 99999D;
            this.numMeasurePos.Name = "numMeasurePos";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numZoom
            // 
            this.numZoom.DecimalPlaces = 0;
            resources.ApplyResources(this.numZoom, "numZoom");
            this.numZoom.Increase = 5D;
            this.numZoom.Maximum = 100D;
            this.numZoom.Name = "numZoom";
            this.numZoom.ValueChanged += new System.EventHandler(this.numZoom_ValueChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnLoadCalib);
            this.panel1.Controls.Add(this.btnSaveCalib);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnLoadCalib
            // 
            resources.ApplyResources(this.btnLoadCalib, "btnLoadCalib");
            this.btnLoadCalib.Name = "btnLoadCalib";
            this.btnLoadCalib.UseVisualStyleBackColor = true;
            this.btnLoadCalib.Click += new System.EventHandler(this.btnLoadCalib_Click);
            // 
            // btnSaveCalib
            // 
            resources.ApplyResources(this.btnSaveCalib, "btnSaveCalib");
            this.btnSaveCalib.Name = "btnSaveCalib";
            this.btnSaveCalib.UseVisualStyleBackColor = true;
            this.btnSaveCalib.Click += new System.EventHandler(this.btn_saveCalib_Click);
            // 
            // customImageBox1
            // 
            this.customImageBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.customImageBox1, "customImageBox1");
            this.customImageBox1.Name = "customImageBox1";
            this.customImageBox1.SelectionRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.customImageBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.customImageBox1_Paint);
            // 
            // TireCamCalibForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSide);
            this.Controls.Add(this.customImageBox1);
            this.Controls.Add(this.toolStrip);
            this.Name = "TireCamCalibForm";
            this.ShowIcon = false;
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panelSide.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ToolStrip toolStrip;
        private ToolStripButton btnMakePicture;
        private CustomImageBox customImageBox1;
        private ToolStripButton btnSearchFocus;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn column_motorPos;
        private DataGridViewTextBoxColumn Column_mmPos;
        private Panel panelSide;
        private Panel panel1;
        private Button btnLoadCalib;
        private Button btnSaveCalib;
        private Panel panel2;
        private Button button1;
        private Label label2;
        private UpDownNumericTextBox numMeasurePos;
        private Label label1;
        private UpDownNumericTextBox numZoom;
        private Button btnRemove;
        private Button btnReloadPos;
        private CheckBox checkStartZoomedCapture;
    }
}
