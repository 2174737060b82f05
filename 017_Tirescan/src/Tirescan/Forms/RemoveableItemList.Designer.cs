namespace Tirescan.Forms
{
    partial class RemoveableItemList
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAddText = new System.Windows.Forms.Button();
            this.txtNewItem = new Tirescan.Forms.AutocompleteTextBox();
            this.panelItems = new System.Windows.Forms.FlowLayoutPanel();
            this.previewItem = new Tirescan.Forms.RemoveableItem();
            this.panelNewText = new System.Windows.Forms.TableLayoutPanel();
            this.panelItems.SuspendLayout();
            this.panelNewText.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAddText
            // 
            this.btnAddText.Image = global::Tirescan.Forms.Properties.Resources.Add_16x16_dark;
            this.btnAddText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnAddText.Location = new System.Drawing.Point(173, 0);
            this.btnAddText.Margin = new System.Windows.Forms.Padding(0);
            this.btnAddText.Name = "btnAddText";
            this.btnAddText.Size = new System.Drawing.Size(27, 27);
            this.btnAddText.TabIndex = 2;
            this.btnAddText.UseVisualStyleBackColor = true;
            this.btnAddText.Click += new System.EventHandler(this.btnAddText_Click);
            // 
            // txtNewItem
            // 
            this.txtNewItem.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtNewItem.CausesValidation = false;
            this.txtNewItem.Location = new System.Drawing.Point(0, 2);
            this.txtNewItem.Margin = new System.Windows.Forms.Padding(0);
            this.txtNewItem.Name = "txtNewItem";
            this.txtNewItem.KeepFocusOnEnter = true;
            this.txtNewItem.Size = new System.Drawing.Size(173, 23);
            this.txtNewItem.TabIndex = 1;
            this.txtNewItem.EnterPressed += new System.Windows.Forms.KeyEventHandler(this.cboOeTireList_EnterPressed);
            this.txtNewItem.AutocompletionSelected += new System.EventHandler(this.cboOeTireList_AutocompletionSelected);
            this.txtNewItem.Validated += new System.EventHandler(this.cboOeTireList_Validated);
            // 
            // panelItems
            // 
            this.panelItems.AutoSize = true;
            this.panelItems.Controls.Add(this.previewItem);
            this.panelItems.Controls.Add(this.panelNewText);
            this.panelItems.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelItems.Location = new System.Drawing.Point(0, 0);
            this.panelItems.Name = "panelItems";
            this.panelItems.Size = new System.Drawing.Size(262, 34);
            this.panelItems.TabIndex = 3;
            // 
            // previewItem
            // 
            this.previewItem.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.previewItem.AutoSize = true;
            this.previewItem.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.previewItem.Location = new System.Drawing.Point(3, 6);
            this.previewItem.Name = "previewItem";
            this.previewItem.RemoveEnabled = true;
            this.previewItem.Size = new System.Drawing.Size(50, 22);
            this.previewItem.TabIndex = 4;
            // 
            // panelNewText
            // 
            this.panelNewText.ColumnCount = 2;
            this.panelNewText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelNewText.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelNewText.Controls.Add(this.btnAddText, 1, 0);
            this.panelNewText.Controls.Add(this.txtNewItem, 0, 0);
            this.panelNewText.Location = new System.Drawing.Point(59, 3);
            this.panelNewText.Name = "panelNewText";
            this.panelNewText.RowCount = 1;
            this.panelNewText.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelNewText.Size = new System.Drawing.Size(200, 28);
            this.panelNewText.TabIndex = 3;
            // 
            // RemoveableItemList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelItems);
            this.Name = "RemoveableItemList";
            this.Size = new System.Drawing.Size(262, 35);
            this.panelItems.ResumeLayout(false);
            this.panelItems.PerformLayout();
            this.panelNewText.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnAddText;
        private AutocompleteTextBox txtNewItem;
        private System.Windows.Forms.FlowLayoutPanel panelItems;
        private RemoveableItem previewItem;
        private System.Windows.Forms.TableLayoutPanel panelNewText;
    }
}
