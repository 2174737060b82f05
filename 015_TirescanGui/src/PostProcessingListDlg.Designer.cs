namespace Tirescan.Gui
{
    partial class PostProcessingListDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle activeCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostProcessingListDlg));
            System.Windows.Forms.DataGridViewCellStyle projectFileCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.gridList = new System.Windows.Forms.DataGridView();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblNoElement = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.txtFilter = new System.Windows.Forms.ToolStripTextBox();
            this.tbtnOpenDirectory = new System.Windows.Forms.ToolStripButton();
            this.Active = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProjectFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEditDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOpen = new System.Windows.Forms.DataGridViewButtonColumn();
            this.colDelete = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridList
            // 
            this.gridList.AllowUserToAddRows = false;
            this.gridList.AllowUserToDeleteRows = false;
            this.gridList.AllowUserToResizeRows = false;
            this.gridList.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Active,
            this.colProjectFile,
            this.colEditDate,
            this.colOpen,
            this.colDelete});
            resources.ApplyResources(this.gridList, "gridList");
            this.gridList.MultiSelect = false;
            this.gridList.Name = "gridList";
            this.gridList.ReadOnly = true;
            this.gridList.RowTemplate.Height = 35;
            this.gridList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridList_CellClick);
            this.gridList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridList_CellDoubleClick);
            // 
            // lblNoElement
            // 
            resources.ApplyResources(this.lblNoElement, "lblNoElement");
            this.lblNoElement.BackColor = System.Drawing.SystemColors.Control;
            this.lblNoElement.Name = "lblNoElement";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.txtFilter,
            this.tbtnOpenDirectory});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Margin = new System.Windows.Forms.Padding(15, 1, 0, 2);
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // txtFilter
            // 
            this.txtFilter.Margin = new System.Windows.Forms.Padding(1, 5, 1, 5);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Padding = new System.Windows.Forms.Padding(3);
            this.txtFilter.TextBox.MinimumSize = new System.Drawing.Size(200, 0);
            resources.ApplyResources(this.txtFilter, "txtFilter");
            this.txtFilter.TextChanged += new System.EventHandler(this.txtFilter_TextChanged);
            // 
            // tbtnOpenDirectory
            // 
            this.tbtnOpenDirectory.Image = global::Tirescan.Gui.Properties.Resources.Open_24x24_dark;
            resources.ApplyResources(this.tbtnOpenDirectory, "tbtnOpenDirectory");
            this.tbtnOpenDirectory.Name = "tbtnOpenDirectory";
            this.tbtnOpenDirectory.Click += new System.EventHandler(this.tbtnOpenDirectory_Click);
            // 
            // Active
            // 
            this.Active.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            activeCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Active.DefaultCellStyle = activeCellStyle;
            resources.ApplyResources(this.Active, "Active");
            this.Active.Name = "Active";
            this.Active.ReadOnly = true;
            this.Active.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Active.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colProjectFile
            // 
            this.colProjectFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colProjectFile.DataPropertyName = "Name";
            projectFileCellStyle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.colProjectFile.DefaultCellStyle = projectFileCellStyle;
            resources.ApplyResources(this.colProjectFile, "colProjectFile");
            this.colProjectFile.Name = "colProjectFile";
            this.colProjectFile.ReadOnly = true;
            // 
            // colEditDate
            // 
            this.colEditDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colEditDate.DataPropertyName = "LastWriteTime";
            resources.ApplyResources(this.colEditDate, "colEditDate");
            this.colEditDate.Name = "colEditDate";
            this.colEditDate.ReadOnly = true;
            // 
            // colOpen
            // 
            this.colOpen.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colOpen, "colOpen");
            this.colOpen.Name = "colOpen";
            this.colOpen.ReadOnly = true;
            this.colOpen.Text = "Öffnen";
            this.colOpen.UseColumnTextForButtonValue = true;
            // 
            // colDelete
            // 
            this.colDelete.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colDelete, "colDelete");
            this.colDelete.Name = "colDelete";
            this.colDelete.ReadOnly = true;
            this.colDelete.Text = "Löschen";
            this.colDelete.UseColumnTextForButtonValue = true;
            // 
            // PostProcessingListDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNoElement);
            this.Controls.Add(this.gridList);
            this.Controls.Add(this.toolStrip1);
            this.Name = "PostProcessingListDlg";
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView gridList;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.Label lblNoElement;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox txtFilter;
        private System.Windows.Forms.ToolStripButton tbtnOpenDirectory;
        private System.Windows.Forms.DataGridViewTextBoxColumn Active;
        private System.Windows.Forms.DataGridViewTextBoxColumn colProjectFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEditDate;
        private System.Windows.Forms.DataGridViewButtonColumn colOpen;
        private System.Windows.Forms.DataGridViewButtonColumn colDelete;
    }
}
