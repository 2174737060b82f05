namespace Tirescan.Forms
{
    partial class TranslationTableDlg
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TranslationTableDlg));
            gridTable = new System.Windows.Forms.DataGridView();
            contextTable = new System.Windows.Forms.ContextMenuStrip(components);
            cbtnSetAsDefaultLanguage = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            cbtnRemoveRow = new System.Windows.Forms.ToolStripMenuItem();
            cbtnRemoveLanguage = new System.Windows.Forms.ToolStripMenuItem();
            toolStrip = new System.Windows.Forms.ToolStrip();
            tDropDownAddLanguage = new System.Windows.Forms.ToolStripDropDownButton();
            tbtnRemoveLanguage = new System.Windows.Forms.ToolStripButton();
            tbtnRemoveRow = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            tbtnImport = new System.Windows.Forms.ToolStripButton();
            tbtnExport = new System.Windows.Forms.ToolStripButton();
            bindingSource = new System.Windows.Forms.BindingSource(components);
            helpButton = new HelpButton();
            ((System.ComponentModel.ISupportInitialize)gridTable).BeginInit();
            contextTable.SuspendLayout();
            toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)bindingSource).BeginInit();
            SuspendLayout();
            // 
            // gridTable
            // 
            gridTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            gridTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(gridTable, "gridTable");
            gridTable.Name = "gridTable";
            gridTable.RowTemplate.Height = 25;
            gridTable.CellFormatting += gridTable_CellFormatting;
            gridTable.SelectionChanged += gridTable_SelectionChanged;
            gridTable.KeyDown += gridTable_KeyDown;
            gridTable.MouseClick += gridTable_MouseClick;
            // 
            // contextTable
            // 
            contextTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { cbtnSetAsDefaultLanguage, toolStripSeparator1, cbtnRemoveRow, cbtnRemoveLanguage });
            contextTable.Name = "contextTable";
            resources.ApplyResources(contextTable, "contextTable");
            // 
            // cbtnSetAsDefaultLanguage
            // 
            cbtnSetAsDefaultLanguage.Name = "cbtnSetAsDefaultLanguage";
            resources.ApplyResources(cbtnSetAsDefaultLanguage, "cbtnSetAsDefaultLanguage");
            cbtnSetAsDefaultLanguage.Click += cbtnSetAsDefaultLanguage_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // cbtnRemoveRow
            // 
            cbtnRemoveRow.Name = "cbtnRemoveRow";
            resources.ApplyResources(cbtnRemoveRow, "cbtnRemoveRow");
            cbtnRemoveRow.Click += cbtnRemoveRow_Click;
            // 
            // cbtnRemoveLanguage
            // 
            cbtnRemoveLanguage.Name = "cbtnRemoveLanguage";
            resources.ApplyResources(cbtnRemoveLanguage, "cbtnRemoveLanguage");
            cbtnRemoveLanguage.Click += cbtnRemoveLanguage_Click;
            // 
            // toolStrip
            // 
            toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tDropDownAddLanguage, tbtnRemoveLanguage, tbtnRemoveRow, toolStripSeparator2, tbtnImport, tbtnExport });
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.Name = "toolStrip";
            // 
            // tDropDownAddLanguage
            // 
            tDropDownAddLanguage.Image = Properties.Resources.Language_24x24_dark;
            resources.ApplyResources(tDropDownAddLanguage, "tDropDownAddLanguage");
            tDropDownAddLanguage.Name = "tDropDownAddLanguage";
            tDropDownAddLanguage.DropDownItemClicked += tDropDownAddLanguage_DropDownItemClicked;
            // 
            // tbtnRemoveLanguage
            // 
            tbtnRemoveLanguage.Image = Properties.Resources.Remove_24x24;
            resources.ApplyResources(tbtnRemoveLanguage, "tbtnRemoveLanguage");
            tbtnRemoveLanguage.Name = "tbtnRemoveLanguage";
            tbtnRemoveLanguage.Click += btnRemoveLanguage_Click;
            // 
            // tbtnRemoveRow
            // 
            tbtnRemoveRow.Image = Properties.Resources.Delete_24x24;
            resources.ApplyResources(tbtnRemoveRow, "tbtnRemoveRow");
            tbtnRemoveRow.Name = "tbtnRemoveRow";
            tbtnRemoveRow.Click += tbtnRemoveRow_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // tbtnImport
            // 
            tbtnImport.Image = Properties.Resources.Archive_24x24_dark;
            resources.ApplyResources(tbtnImport, "tbtnImport");
            tbtnImport.Name = "tbtnImport";
            tbtnImport.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            tbtnImport.Click += tbtnImport_Click;
            // 
            // tbtnExport
            // 
            tbtnExport.Image = Properties.Resources.Export_24x24_dark;
            resources.ApplyResources(tbtnExport, "tbtnExport");
            tbtnExport.Name = "tbtnExport";
            tbtnExport.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            tbtnExport.Click += tbtnExport_Click;
            // 
            // helpButton
            // 
            resources.ApplyResources(helpButton, "helpButton");
            helpButton.FlatAppearance.BorderSize = 0;
            helpButton.Name = "helpButton";
            helpButton.UseVisualStyleBackColor = true;
            // 
            // TranslationTableDlg
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(helpButton);
            Controls.Add(gridTable);
            Controls.Add(toolStrip);
            MinimizeBox = true;
            Name = "TranslationTableDlg";
            Controls.SetChildIndex(toolStrip, 0);
            Controls.SetChildIndex(gridTable, 0);
            Controls.SetChildIndex(helpButton, 0);
            ((System.ComponentModel.ISupportInitialize)gridTable).EndInit();
            contextTable.ResumeLayout(false);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)bindingSource).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView gridTable;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tbtnRemoveLanguage;
        private System.Windows.Forms.ToolStripDropDownButton tDropDownAddLanguage;
        private System.Windows.Forms.ContextMenuStrip contextTable;
        private System.Windows.Forms.ToolStripMenuItem cbtnRemoveRow;
        private System.Windows.Forms.ToolStripMenuItem cbtnRemoveLanguage;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ToolStripMenuItem cbtnSetAsDefaultLanguage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tbtnImport;
        private System.Windows.Forms.ToolStripButton tbtnExport;
        private HelpButton helpButton;
        private System.Windows.Forms.ToolStripButton tbtnRemoveRow;
    }
}
