using System.Windows.Forms;

namespace Tirescan.Gui
{
    partial class CustomPropertyListCtl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropertyListCtl));
            this.tableCustomInfos = new System.Windows.Forms.TableLayoutPanel();
            this.contextCustomProperties = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cbtnRemoveCustomProperty = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.contextCustomProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableCustomInfos
            // 
            resources.ApplyResources(this.tableCustomInfos, "tableCustomInfos");
            this.tableCustomInfos.Name = "tableCustomInfos";
            this.toolTip.SetToolTip(this.tableCustomInfos, resources.GetString("tableCustomInfos.ToolTip"));
            // 
            // contextCustomProperties
            // 
            resources.ApplyResources(this.contextCustomProperties, "contextCustomProperties");
            this.contextCustomProperties.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextCustomProperties.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbtnRemoveCustomProperty});
            this.contextCustomProperties.Name = "contextCustomProperties";
            this.toolTip.SetToolTip(this.contextCustomProperties, resources.GetString("contextCustomProperties.ToolTip"));
            // 
            // cbtnRemoveCustomProperty
            // 
            resources.ApplyResources(this.cbtnRemoveCustomProperty, "cbtnRemoveCustomProperty");
            this.cbtnRemoveCustomProperty.Image = global::Tirescan.Gui.Properties.Resources.Remove_24x24;
            this.cbtnRemoveCustomProperty.Name = "cbtnRemoveCustomProperty";
            this.cbtnRemoveCustomProperty.Click += new System.EventHandler(this.cbtnRemoveCustomProperty_Click);
            // 
            // CustomPropertyListCtl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableCustomInfos);
            this.Name = "CustomPropertyListCtl";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.contextCustomProperties.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private TableLayoutPanel tableCustomInfos;
        private ContextMenuStrip contextCustomProperties;
        private ToolStripMenuItem cbtnRemoveCustomProperty;
        private ToolTip toolTip;
    }
}
