/*
 * Shows a CustomTextProperty as a name label beside an autocomplete text box and keeps the box and
 * the property's value in step in both directions. Typing raises TextChanged, which writes Value.
 * A value or property change calls OnValueChanged, which rewrites the box with that handler
 * detached so the write does not loop back into Value. Assigning a property also sets the label to
 * its translated display name. The control's height is pinned to the text box height, and the
 * label is resized whenever the name, size or font changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// Base user control for custom text properties.
    /// </summary>
    public class CustomTextPropertyFieldCtl : CustomPropertyFieldBaseCtl
    {
        public CustomTextPropertyFieldCtl() : base()
        {
            // InitializeComponent creates lblName and txtValue, which the handler subscription and
            // UpdateGui below rely on.
            InitializeComponent();
            base.CustomProperty = new CustomTextProperty();
            txtValue.TextChanged += this.OnTxtValue_TextChanged;

            UpdateGui();
        }

        [DefaultValue(null)]
        public override CustomPropertyBase CustomProperty
        {
            get => base.CustomProperty;
            set
            {
                if (value is not null && value is not CustomTextProperty) { throw new InvalidOperationException("Wrong type at CustomProperty. Type has to be CustomTextProperty."); }
                base.CustomProperty = value;
            }
        }

        [DefaultValue("NAME")]
        public override string Text
        {
            get => _text;
            [param: System.Diagnostics.CodeAnalysis.AllowNull]
            set
            {
                if (value != _text)
                {
                    // Null is stored as empty, while the raw value is what gets translated for the
                    // label.
                    _text = value ?? string.Empty;
                    lblName.Text = LANNELIO.TranslationTableHandler.Default.Translate(value);
                    UpdateNameLabelSize(lblName);
                }
            }
        }

        public override bool ShowName
        {
            get => base.ShowName;
            set
            {
                base.ShowName = value;
                UpdateGui();
            }
        }

        [DefaultValue(false)]
        public bool KeepFocusOnEnter 
        {
            get => txtValue.KeepFocusOnEnter;
            set => txtValue.KeepFocusOnEnter = value;
        }

        [DefaultValue(null)] 
        public virtual System.Drawing.Font? InputFieldFont
        {
            get => _inputFieldFont;
            set
            {
                if (value != _inputFieldFont)
                {
                    _inputFieldFont = value;
                    UpdateInputFieldFont();
                }
            }
        }

        /// <summary>
        /// Gives callers the inner AutocompleteTextBox as a TextBox.
        /// </summary>
        public static implicit operator TextBox(CustomTextPropertyFieldCtl ctl) => (ctl.txtValue as TextBox)!;

        protected virtual void UpdateGui()
        {
            lblName.Visible = ShowName;
        }

        protected override void OnCustomPropertyChanged()
        {
            CustomPropertyBase? prop = CustomProperty;
            // A null property yields an empty name, and the current value is then pushed into the
            // text box.
            Text = prop?.GetTranslatedDisplayName() ?? string.Empty;
            OnValueChanged();
        }

        protected override void OnValueChanged()
        {
            // Detaching first keeps this programmatic write from raising OnTxtValue_TextChanged
            // and assigning Value back to itself.
            txtValue.TextChanged -= this.OnTxtValue_TextChanged;
            txtValue.Text = Value;
            txtValue.TextChanged += this.OnTxtValue_TextChanged;
        }

        private void OnTxtValue_TextChanged(object? sender, EventArgs e)
        {
            try
            {
                Value = txtValue.Text;
            }
            catch (Exception ex)
            {
                // A failing Value assignment is reported here instead of escaping the TextChanged
                // event.
                FormMessageHandler.HandleError(ex);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The control takes the text box height; for example, a 23-pixel box keeps the control
            // 23 pixels tall whatever height the layout requested.
            if (base.Height != txtValue.Height)
            {
                base.Height = txtValue.Height;
            }
            UpdateNameLabelSize(lblName);
        }

        private void txtValue_SizeChanged(object? sender, EventArgs? e)
        {
            if (base.Height != txtValue.Height)
            {
                base.Height = txtValue.Height;
            }
        }

        protected virtual void UpdateInputFieldFont()
        {
            System.Drawing.Font? font = this.Font;
            // Returns early if the child controls are not yet created or no font is set.
            if (font == null || lblName == null || txtValue == null) { return; }
 
            // A null InputFieldFont means the box follows the control's own font, which
            // OnFontChanged re-applies on every font change.
            txtValue.Font = InputFieldFont ?? font;
            UpdateNameLabelSize(lblName);
          }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateInputFieldFont();
        }

        #region Designer stuff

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
            tableLayoutPanel1 = new TableLayoutPanel();
            lblName = new Label();
            txtValue = new AutocompleteTextBox();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(lblName, 0, 0);
            tableLayoutPanel1.Controls.Add(txtValue, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Top;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(240, 23);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // lblName
            // 
            lblName.Anchor = AnchorStyles.Left;
            lblName.AutoEllipsis = true;
            lblName.Location = new System.Drawing.Point(0, 1);
            lblName.Margin = new Padding(0);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(43, 20);
            lblName.TabIndex = 0;
            lblName.Text = "NAME";
            lblName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lblName.UseMnemonic = false;
            // 
            // txtValue
            // 
            txtValue.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtValue.Location = new System.Drawing.Point(43, 0);
            txtValue.Margin = new Padding(0);
            txtValue.Name = "txtValue";
            txtValue.Size = new System.Drawing.Size(197, 23);
            txtValue.TabIndex = 1;
            txtValue.SizeChanged += txtValue_SizeChanged;
            // 
            // CustomTextPropertyFieldCtl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "CustomTextPropertyFieldCtl";
            Size = new System.Drawing.Size(240, 23);
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Drawing.Font? _inputFieldFont;
        private string _text = string.Empty;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These are protected so derived controls can reach the label and the text box.
        /// </summary>
        protected System.Windows.Forms.Label lblName;
        protected Forms.AutocompleteTextBox txtValue;

        #endregion
    }
}
