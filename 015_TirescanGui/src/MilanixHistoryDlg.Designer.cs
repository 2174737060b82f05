namespace Tirescan.Gui
{
    partial class MilanixHistoryDlg
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MilanixHistoryDlg));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.gridHistory = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.progressFiles = new Tirescan.Forms.ProgressCircle();
            this.listOrderFiles = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStripFiles = new System.Windows.Forms.ToolStrip();
            this.btnShow = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.panelContent = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.mbtnOpen = new System.Windows.Forms.ToolStripButton();
            this.mbtnSaveTo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblAge = new System.Windows.Forms.ToolStripLabel();
            this.cboTime = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.txtFilterLicensePlate = new System.Windows.Forms.ToolStripTextBox();
            this.btnFilter = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.awnHistoryClient1 = new CyneRa.AwnClient.AwnHistoryClient( this.components );
            this.awnHistoryDisplayAdapter21 = new CyneRa.AwnClient.AwnHistoryDisplayAdapter2();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridHistory)).BeginInit();
            this.panel1.SuspendLayout();
            this.toolStripFiles.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.awnHistoryClient1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.awnHistoryDisplayAdapter21)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            this.splitContainer.Panel1.Controls.Add(this.gridHistory);
            // 
            // splitContainer.Panel2
            // 
            resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
            this.splitContainer.Panel2.Controls.Add(this.panel1);
            // 
            // gridHistory
            // 
            resources.ApplyResources(this.gridHistory, "gridHistory");
            this.gridHistory.AllowUserToAddRows = false;
            this.gridHistory.AllowUserToDeleteRows = false;
            this.gridHistory.AllowUserToResizeRows = false;
            this.gridHistory.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridHistory.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.gridHistory.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridHistory.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridHistory.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridHistory.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridHistory.MultiSelect = false;
            this.gridHistory.Name = "gridHistory";
            this.gridHistory.ReadOnly = true;
            this.gridHistory.RowHeadersVisible = false;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding( 0, 5, 0, 5 );
            this.gridHistory.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.gridHistory.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridHistory.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridHistory_CellContentClick);
            this.gridHistory.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridHistory_CellDoubleClick);
            this.gridHistory.SelectionChanged += new System.EventHandler(this.gridHistory_SelectionChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.progressFiles);
            this.panel1.Controls.Add(this.listOrderFiles);
            this.panel1.Controls.Add(this.toolStripFiles);
            this.panel1.Name = "panel1";
            // 
            // progressFiles
            // 
            resources.ApplyResources(this.progressFiles, "progressFiles");
            this.progressFiles.Name = "progressFiles";
            // 
            // listOrderFiles
            // 
            resources.ApplyResources(this.listOrderFiles, "listOrderFiles");
            this.listOrderFiles.AutoArrange = false;
            this.listOrderFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listOrderFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listOrderFiles.HideSelection = false;
            this.listOrderFiles.LargeImageList = this.imageList1;
            this.listOrderFiles.MultiSelect = false;
            this.listOrderFiles.Name = "listOrderFiles";
            this.listOrderFiles.SmallImageList = this.imageList1;
            this.listOrderFiles.UseCompatibleStateImageBehavior = false;
            this.listOrderFiles.SelectedIndexChanged += new System.EventHandler(this.listOrderFiles_SelectedIndexChanged);
            this.listOrderFiles.DoubleClick += new System.EventHandler(this.ListOrderFiles_DoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "File_32x32_dark.png");
            // 
            // toolStripFiles
            // 
            resources.ApplyResources(this.toolStripFiles, "toolStripFiles");
            this.toolStripFiles.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripFiles.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFiles.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripFiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnShow,
            this.btnSave});
            this.toolStripFiles.Name = "toolStripFiles";
            // 
            // btnShow
            // 
            resources.ApplyResources(this.btnShow, "btnShow");
            this.btnShow.Image = global::Tirescan.Gui.Properties.Resources.Open_32x32_dark;
            this.btnShow.Name = "btnShow";
            this.btnShow.Padding = new System.Windows.Forms.Padding( 6 );
            this.btnShow.Click += new System.EventHandler(this.btnShow_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Image = global::Tirescan.Gui.Properties.Resources.Save_32x32_dark;
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new System.Windows.Forms.Padding( 6 );
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.Add(this.splitContainer);
            this.panelContent.Name = "panelContent";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mbtnOpen,
            this.mbtnSaveTo,
            this.toolStripSeparator1,
            this.lblAge,
            this.cboTime,
            this.toolStripLabel1,
            this.txtFilterLicensePlate,
            this.btnFilter,
            this.btnStop});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // mbtnOpen
            // 
            resources.ApplyResources(this.mbtnOpen, "mbtnOpen");
            this.mbtnOpen.Image = global::Tirescan.Gui.Properties.Resources.Open_24x24_dark;
            this.mbtnOpen.Name = "mbtnOpen";
            this.mbtnOpen.Padding = new System.Windows.Forms.Padding( 6 );
            this.mbtnOpen.Click += new System.EventHandler(this.mbtnOpen_Click);
            // 
            // mbtnSaveTo
            // 
            resources.ApplyResources(this.mbtnSaveTo, "mbtnSaveTo");
            this.mbtnSaveTo.Image = global::Tirescan.Gui.Properties.Resources.Save_24x24;
            this.mbtnSaveTo.Name = "mbtnSaveTo";
            this.mbtnSaveTo.Padding = new System.Windows.Forms.Padding( 6 );
            this.mbtnSaveTo.Click += new System.EventHandler(this.mbtnSaveTo_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // lblAge
            // 
            resources.ApplyResources(this.lblAge, "lblAge");
            this.lblAge.Name = "lblAge";
            this.lblAge.Padding = new System.Windows.Forms.Padding( 6 );
            // 
            // cboTime
            // 
            resources.ApplyResources(this.cboTime, "cboTime");
            this.cboTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTime.Name = "cboTime";
            this.cboTime.SelectedIndexChanged += new System.EventHandler(this.cboTime_SelectedIndexChanged);
            // 
            // toolStripLabel1
            // 
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Padding = new System.Windows.Forms.Padding( 6 );
            // 
            // txtFilterLicensePlate
            // 
            resources.ApplyResources(this.txtFilterLicensePlate, "txtFilterLicensePlate");
            this.txtFilterLicensePlate.Name = "txtFilterLicensePlate";
            // 
            // btnFilter
            // 
            resources.ApplyResources(this.btnFilter, "btnFilter");
            this.btnFilter.Image = global::Tirescan.Gui.Properties.Resources.Filter_24x24_dark;
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Padding = new System.Windows.Forms.Padding( 6 );
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Image = global::Tirescan.Gui.Properties.Resources.Close_24x24;
            this.btnStop.Name = "btnStop";
            this.btnStop.Padding = new System.Windows.Forms.Padding( 6 );
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // awnHistoryClient1
            // 
            this.awnHistoryClient1.Address = "";
            this.awnHistoryClient1.ConfigFile = "";
            this.awnHistoryClient1.DeleteOnQuery = true;
            this.awnHistoryClient1.DisplayAdapter = this.awnHistoryDisplayAdapter21;
            this.awnHistoryClient1.ListSaveDir = null;
            this.awnHistoryClient1.SortKey = CyneRa.AwnCollection.AwnCollectionSortKey.DateDescending;
            this.awnHistoryClient1.TempDir = "";
            this.awnHistoryClient1.Timeout = 10000;
            this.awnHistoryClient1.ConnectEvent += new System.EventHandler(this.awnHistoryClient1_ConnectEvent);
            this.awnHistoryClient1.DisconnectEvent += new System.EventHandler(this.awnHistoryClient1_DisconnectEvent);
            this.awnHistoryClient1.QueryEndedEvent += new CyneRa.AwnClient.AwnClientQueryEventHandler( this.awnHistoryClient1_QueryEndedEvent );
            this.awnHistoryClient1.QueryRunningEvent += new CyneRa.AwnClient.AwnClientQueryEventHandler( this.awnHistoryClient1_QueryRunningEvent );
            // 
            // awnHistoryDisplayAdapter21
            // 
            this.awnHistoryDisplayAdapter21.ColumnHeaderDateTime = "Date/Time";
            this.awnHistoryDisplayAdapter21.ColumnHeaderResult = "Result";
            this.awnHistoryDisplayAdapter21.ColumnHeaderService = "Service";
            this.awnHistoryDisplayAdapter21.ColumnHeaderVehicle = "Vehicle";
            this.awnHistoryDisplayAdapter21.ColumnWidths = new int[] {
        0};
            this.awnHistoryDisplayAdapter21.Display = null;
            this.awnHistoryDisplayAdapter21.Index = -1;
            this.awnHistoryDisplayAdapter21.OwnDLoc = null;
            // 
            // MilanixHistoryDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MilanixHistoryDlg";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HistoryForm_FormClosed);
            this.Load += new System.EventHandler(this.MilanixHistoryDlg_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridHistory)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStripFiles.ResumeLayout(false);
            this.toolStripFiles.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.awnHistoryClient1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.awnHistoryDisplayAdapter21)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CyneRa.AwnClient.AwnHistoryClient awnHistoryClient1;
        private CyneRa.AwnClient.AwnHistoryDisplayAdapter2 awnHistoryDisplayAdapter21;
        private System.Windows.Forms.DataGridView gridHistory;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox cboTime;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox txtFilterLicensePlate;
        private System.Windows.Forms.ToolStripButton btnFilter;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripLabel lblAge;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStrip toolStripFiles;
        private System.Windows.Forms.ToolStripButton btnShow;
        private Tirescan.Forms.ProgressCircle progressFiles;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ListView listOrderFiles;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripButton mbtnOpen;
        private System.Windows.Forms.ToolStripButton mbtnSaveTo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
