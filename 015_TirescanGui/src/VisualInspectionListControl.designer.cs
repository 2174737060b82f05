using System.ComponentModel;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    partial class VisualInspectionListControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualInspectionListControl));
            this.lblNoViAvailable = new System.Windows.Forms.Label();
            this.btnActivateVisualInspections = new System.Windows.Forms.Button();
            this.panelVisualInspections = new System.Windows.Forms.Panel();
            this.tableVisualInspectionsLine = new System.Windows.Forms.TableLayoutPanel();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.txtInspectionTextTemplate = new System.Windows.Forms.TextBox();
            this.visualInspectionBtnTemplate = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelNoVisualInspectionInfo = new System.Windows.Forms.Panel();
            this.panelVisualInspections.SuspendLayout();
            this.tableVisualInspectionsLine.SuspendLayout();
            this.panelNoVisualInspectionInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblNoViAvailable
            // 
            resources.ApplyResources(this.lblNoViAvailable, "lblNoViAvailable");
            this.lblNoViAvailable.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.lblNoViAvailable.Name = "lblNoViAvailable";
            // 
            // btnActivateVisualInspections
            // 
            resources.ApplyResources(this.btnActivateVisualInspections, "btnActivateVisualInspections");
            this.btnActivateVisualInspections.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(234)))), ((int)(((byte)(234)))));
            this.btnActivateVisualInspections.FlatAppearance.BorderSize = 0;
            this.btnActivateVisualInspections.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnActivateVisualInspections.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnActivateVisualInspections.Name = "btnActivateVisualInspections";
            this.btnActivateVisualInspections.UseVisualStyleBackColor = false;
            this.btnActivateVisualInspections.Click += new System.EventHandler(this.btnActivateVisualInspections_Click);
            // 
            // panelVisualInspections
            // 
            resources.ApplyResources(this.panelVisualInspections, "panelVisualInspections");
            this.panelVisualInspections.Controls.Add(this.tableVisualInspectionsLine);
            this.panelVisualInspections.Name = "panelVisualInspections";
            // 
            // tableVisualInspectionsLine
            // 
            resources.ApplyResources(this.tableVisualInspectionsLine, "tableVisualInspectionsLine");
            this.tableVisualInspectionsLine.Controls.Add(this.radioButton1, 0, 0);
            this.tableVisualInspectionsLine.Controls.Add(this.radioButton3, 1, 0);
            this.tableVisualInspectionsLine.Controls.Add(this.txtInspectionTextTemplate, 0, 0);
            this.tableVisualInspectionsLine.Controls.Add(this.visualInspectionBtnTemplate, 3, 0);
            this.tableVisualInspectionsLine.Controls.Add(this.label1, 0, 1);
            this.tableVisualInspectionsLine.Name = "tableVisualInspectionsLine";
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton3
            // 
            resources.ApplyResources(this.radioButton3, "radioButton3");
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.TabStop = true;
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // txtInspectionTextTemplate
            // 
            resources.ApplyResources(this.txtInspectionTextTemplate, "txtInspectionTextTemplate");
            this.txtInspectionTextTemplate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInspectionTextTemplate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.txtInspectionTextTemplate.Name = "txtInspectionTextTemplate";
            this.txtInspectionTextTemplate.ReadOnly = true;
            // 
            // visualInspectionBtnTemplate
            // 
            resources.ApplyResources(this.visualInspectionBtnTemplate, "visualInspectionBtnTemplate");
            this.visualInspectionBtnTemplate.Name = "visualInspectionBtnTemplate";
            this.visualInspectionBtnTemplate.TabStop = true;
            this.visualInspectionBtnTemplate.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.tableVisualInspectionsLine.SetColumnSpan(this.label1, 4);
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelNoVisualInspectionInfo
            // 
            resources.ApplyResources(this.panelNoVisualInspectionInfo, "panelNoVisualInspectionInfo");
            this.panelNoVisualInspectionInfo.Controls.Add(this.btnActivateVisualInspections);
            this.panelNoVisualInspectionInfo.Controls.Add(this.lblNoViAvailable);
            this.panelNoVisualInspectionInfo.Name = "panelNoVisualInspectionInfo";
            // 
            // VisualInspectionListControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelNoVisualInspectionInfo);
            this.Controls.Add(this.panelVisualInspections);
            this.Name = "VisualInspectionListControl";
            this.panelVisualInspections.ResumeLayout(false);
            this.panelVisualInspections.PerformLayout();
            this.tableVisualInspectionsLine.ResumeLayout(false);
            this.tableVisualInspectionsLine.PerformLayout();
            this.panelNoVisualInspectionInfo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        #endregion

        private Label lblNoViAvailable;
        private Button btnActivateVisualInspections;
        private Panel panelVisualInspections;
        private TableLayoutPanel tableVisualInspectionsLine;
        private RadioButton radioButton1;
        private RadioButton radioButton3;
        private TextBox txtInspectionTextTemplate;
        private RadioButton visualInspectionBtnTemplate;
        private Label label1;
        private System.Windows.Forms.ToolTip toolTip1;
        private Panel panelNoVisualInspectionInfo;
    }
}
