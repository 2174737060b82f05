namespace Tirescan.Forms
{
    partial class CustomPropertyFieldDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropertyFieldDlg));
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new TsTextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkMandatoryField = new System.Windows.Forms.CheckBox();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDisplayName = new System.Windows.Forms.Label();
            this.txtDisplayName = new TsTextBox();
            this.checkAllowOnlyListElements = new System.Windows.Forms.CheckBox();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelDropDownField = new System.Windows.Forms.Panel();
            this.groupDropDownList = new System.Windows.Forms.GroupBox();
            this.panelExternList = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.listExternListElements = new System.Windows.Forms.ListBox();
            this.txtExternListLocalPath = new System.Windows.Forms.TextBox();
            this.btnBrowseExternList = new System.Windows.Forms.Button();
            this.btnLoadExternList = new System.Windows.Forms.Button();
            this.helpButton1 = new HelpButton();
            this.label3 = new System.Windows.Forms.Label();
            this.panelOwnList = new System.Windows.Forms.Panel();
            this.listDropDowns = new RemoveableItemList();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelDropDownField.SuspendLayout();
            this.groupDropDownList.SuspendLayout();
            this.panelExternList.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelOwnList.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.AutoTranslateText = true;
            this.txtName.Name = "txtName";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.txtName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkMandatoryField, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.cboType, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblDisplayName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtDisplayName, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // checkMandatoryField
            // 
            resources.ApplyResources(this.checkMandatoryField, "checkMandatoryField");
            this.tableLayoutPanel1.SetColumnSpan(this.checkMandatoryField, 2);
            this.checkMandatoryField.Name = "checkMandatoryField";
            this.checkMandatoryField.UseVisualStyleBackColor = true;
            // 
            // cboType
            // 
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboType, "cboType");
            this.cboType.FormattingEnabled = true;
            this.cboType.Name = "cboType";
            this.cboType.SelectedValueChanged += new System.EventHandler(this.cboType_SelectedValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblDisplayName
            // 
            resources.ApplyResources(this.lblDisplayName, "lblDisplayName");
            this.lblDisplayName.Name = "lblDisplayName";
            // 
            // txtDisplayName
            // 
            resources.ApplyResources(this.txtDisplayName, "txtDisplayName");
            this.txtDisplayName.AutoTranslateText = true;
            this.txtDisplayName.Name = "txtDisplayName";
            // 
            // checkAllowOnlyListElements
            // 
            resources.ApplyResources(this.checkAllowOnlyListElements, "checkAllowOnlyListElements");
            this.checkAllowOnlyListElements.Name = "checkAllowOnlyListElements";
            this.checkAllowOnlyListElements.UseVisualStyleBackColor = true;
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.Add(this.panelDropDownField);
            this.panelContent.Controls.Add(this.tableLayoutPanel1);
            this.panelContent.Name = "panelContent";
            // 
            // panelDropDownField
            // 
            resources.ApplyResources(this.panelDropDownField, "panelDropDownField");
            this.panelDropDownField.Controls.Add(this.groupDropDownList);
            this.panelDropDownField.Name = "panelDropDownField";
            // 
            // groupDropDownList
            // 
            resources.ApplyResources(this.groupDropDownList, "groupDropDownList");
            this.groupDropDownList.Controls.Add(this.panelExternList);
            this.groupDropDownList.Controls.Add(this.panelOwnList);
            this.groupDropDownList.Controls.Add(this.checkAllowOnlyListElements);
            this.groupDropDownList.Name = "groupDropDownList";
            this.groupDropDownList.TabStop = false;
            // 
            // panelExternList
            // 
            resources.ApplyResources(this.panelExternList, "panelExternList");
            this.panelExternList.Controls.Add(this.tableLayoutPanel2);
            this.panelExternList.Controls.Add(this.label3);
            this.panelExternList.Name = "panelExternList";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.listExternListElements, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtExternListLocalPath, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnBrowseExternList, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnLoadExternList, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.helpButton1, 2, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // listExternListElements
            // 
            this.listExternListElements.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel2.SetColumnSpan(this.listExternListElements, 4);
            resources.ApplyResources(this.listExternListElements, "listExternListElements");
            this.listExternListElements.FormattingEnabled = true;
            this.listExternListElements.Name = "listExternListElements";
            // 
            // txtExternListLocalPath
            // 
            resources.ApplyResources(this.txtExternListLocalPath, "txtExternListLocalPath");
            this.txtExternListLocalPath.Name = "txtExternListLocalPath";
            // 
            // btnBrowseExternList
            // 
            resources.ApplyResources(this.btnBrowseExternList, "btnBrowseExternList");
            this.btnBrowseExternList.Name = "btnBrowseExternList";
            this.btnBrowseExternList.UseVisualStyleBackColor = true;
            this.btnBrowseExternList.Click += new System.EventHandler(this.btnBrowseExternList_Click);
            // 
            // btnLoadExternList
            // 
            this.btnLoadExternList.Image = global::Tirescan.Forms.Properties.Resources.Reload_16x16;
            resources.ApplyResources(this.btnLoadExternList, "btnLoadExternList");
            this.btnLoadExternList.Name = "btnLoadExternList";
            this.btnLoadExternList.UseVisualStyleBackColor = true;
            this.btnLoadExternList.Click += new System.EventHandler(this.btnLoadExternList_Click);
            // 
            // helpButton1
            // 
            this.helpButton1.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.helpButton1, "helpButton1");
            this.helpButton1.Name = "helpButton1";
            this.helpButton1.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panelOwnList
            // 
            resources.ApplyResources(this.panelOwnList, "panelOwnList");
            this.panelOwnList.Controls.Add(this.listDropDowns);
            this.panelOwnList.Controls.Add(this.label2);
            this.panelOwnList.Name = "panelOwnList";
            // 
            // listDropDowns
            // 
            resources.ApplyResources(this.listDropDowns, "listDropDowns");
            this.listDropDowns.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.listDropDowns.Items = ((System.Collections.Generic.List<string>)(resources.GetObject("listDropDowns.Items")));
            this.listDropDowns.Name = "listDropDowns";
            this.listDropDowns.WrapContents = false;
            this.listDropDowns.AddItem += new TextRemovedEventHandler(this.listDropDowns_AddItem);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // CustomPropertyFieldDlg
            // 
            this.AcceptButton = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelContent);
            this.Name = "CustomPropertyFieldDlg";
            this.Controls.SetChildIndex(this.panelContent, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.panelDropDownField.ResumeLayout(false);
            this.panelDropDownField.PerformLayout();
            this.groupDropDownList.ResumeLayout(false);
            this.groupDropDownList.PerformLayout();
            this.panelExternList.ResumeLayout(false);
            this.panelExternList.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panelOwnList.ResumeLayout(false);
            this.panelOwnList.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblName;
        private TsTextBox txtName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox checkMandatoryField;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelDropDownField;
        private RemoveableItemList listDropDowns;
        private System.Windows.Forms.CheckBox checkAllowOnlyListElements;
        private System.Windows.Forms.Button btnBrowseExternList;
        private System.Windows.Forms.TextBox txtExternListLocalPath;
        private System.Windows.Forms.GroupBox groupDropDownList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btnLoadExternList;
        private System.Windows.Forms.ListBox listExternListElements;
        private System.Windows.Forms.Panel panelExternList;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelOwnList;
        private System.Windows.Forms.Label label2;
        private HelpButton helpButton1;
        private System.Windows.Forms.Label lblDisplayName;
        private TsTextBox txtDisplayName;
    }
}
