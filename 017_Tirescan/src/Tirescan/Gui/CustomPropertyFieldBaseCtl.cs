using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// Base of the controls that show and edit one custom property: a name label and an input
    /// field. It follows the property's value and name changes.
    /// </summary>
    public class CustomPropertyFieldBaseCtl : UserControl
    {
        private CustomPropertyBase? _customProperty;
        private bool _showName = true;

        [DefaultValue(null)]
        public virtual CustomPropertyBase CustomProperty
        {
            get => _customProperty!;
            set
            {
                if (value == _customProperty)
                    return;

                if (_customProperty != null)
                {
                    _customProperty.ValueChanged -= this.OnCustomProperty_ValueChanged;
                    _customProperty.NameChanged -= this.OnCustomProperty_NameChanged;
                }

                _customProperty = value;

                if (value != null)
                {
                    value.ValueChanged += this.OnCustomProperty_ValueChanged;
                    value.NameChanged += this.OnCustomProperty_NameChanged;
                }

                OnCustomPropertyChanged();
            }
        }

        public string? CustomPropertyName => CustomProperty?.Name;

        /// <summary>
        /// The property's value as text; without a property it is empty and setting it does nothing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Value
        {
            get => CustomProperty?.StringValue ?? string.Empty;
            set
            {
                if (CustomProperty != null)
                    CustomProperty.StringValue = value;
            }
        }

        [DefaultValue(true)]
        public virtual bool ShowName
        {
            get => _showName;
            set => _showName = value;
        }

        protected virtual void OnCustomPropertyChanged()
        {
        }

        protected virtual void OnValueChanged()
        {
        }

        /// <summary>
        /// Gives the name label the width of its text, so the input field takes the rest.
        /// </summary>
        protected void UpdateNameLabelSize(Label label)
        {
            if (label == null)
                return;

            var textSize = TextRenderer.MeasureText(label.Text, label.Font);
            label.Width = textSize.Width + label.Padding.Horizontal + 6;
        }

        /// <summary>
        /// Lays out the name label and the input field in one row.
        /// </summary>
        protected void AddFieldLayout(Label lblName, Control input)
        {
            var table = new TableLayoutPanel { ColumnCount = 2, RowCount = 1, Dock = DockStyle.Top, AutoSize = true };
            table.ColumnStyles.Add(new ColumnStyle());
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            lblName.Anchor = AnchorStyles.Left;
            lblName.AutoEllipsis = true;
            lblName.Margin = new Padding(0);
            lblName.TextAlign = ContentAlignment.MiddleRight;
            lblName.UseMnemonic = false;
            input.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            input.Margin = new Padding(0);
            table.Controls.Add(lblName, 0, 0);
            table.Controls.Add(input, 1, 0);
            Controls.Add(table);
            Size = new Size(240, input.Height);
        }

        private void OnCustomProperty_ValueChanged(object? sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(OnValueChanged));
                return;
            }
            OnValueChanged();
        }

        private void OnCustomProperty_NameChanged(object? sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(OnCustomPropertyChanged));
                return;
            }
            OnCustomPropertyChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _customProperty != null)
            {
                _customProperty.ValueChanged -= this.OnCustomProperty_ValueChanged;
                _customProperty.NameChanged -= this.OnCustomProperty_NameChanged;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Control for custom number properties.
    /// </summary>
    public class CustomNumberPropertyFieldCtl : CustomPropertyFieldBaseCtl
    {
        protected Label lblName = new Label { Text = "NAME" };
        protected NumericTextBox numField = new NumericTextBox();

        public CustomNumberPropertyFieldCtl()
        {
            AddFieldLayout(lblName, numField);
            numField.TextChanged += this.OnNumField_TextChanged;
            CustomProperty = new CustomNumberProperty();
        }

        [DefaultValue(null)]
        public override CustomPropertyBase CustomProperty
        {
            get => base.CustomProperty;
            set
            {
                if (value is not null && value is not CustomNumberProperty) { throw new InvalidOperationException("Wrong type at CustomProperty. Type has to be CustomNumberProperty."); }
                base.CustomProperty = value!;
            }
        }

        [DefaultValue(null)]
        public System.Drawing.Font? InputFieldFont
        {
            get => numField.Font;
            set => numField.Font = value ?? Font;
        }

        public override bool ShowName
        {
            get => base.ShowName;
            set => lblName.Visible = base.ShowName = value;
        }

        protected override void OnCustomPropertyChanged()
        {
            lblName.Text = CustomProperty?.GetTranslatedDisplayName() ?? string.Empty;
            UpdateNameLabelSize(lblName);
            OnValueChanged();
        }

        protected override void OnValueChanged()
        {
            numField.TextChanged -= this.OnNumField_TextChanged;
            numField.Text = Value;
            numField.TextChanged += this.OnNumField_TextChanged;
        }

        private void OnNumField_TextChanged(object? sender, EventArgs e)
        {
            try
            {
                Value = numField.Text;
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }
    }

    /// <summary>
    /// Control for custom check properties: a check box captioned with the property's name.
    /// </summary>
    public class CustomCheckPropertyFieldCtl : CustomPropertyFieldBaseCtl
    {
        protected CheckBox checkField = new CheckBox { AutoSize = true, Dock = DockStyle.Top, UseMnemonic = false };

        public CustomCheckPropertyFieldCtl()
        {
            Controls.Add(checkField);
            Size = new Size(240, checkField.Height);
            checkField.CheckedChanged += this.OnCheckField_CheckedChanged;
            CustomProperty = new CustomCheckProperty();
        }

        [DefaultValue(null)]
        public override CustomPropertyBase CustomProperty
        {
            get => base.CustomProperty;
            set
            {
                if (value is not null && value is not CustomCheckProperty) { throw new InvalidOperationException("Wrong type at CustomProperty. Type has to be CustomCheckProperty."); }
                base.CustomProperty = value!;
            }
        }

        protected override void OnCustomPropertyChanged()
        {
            checkField.Text = CustomProperty?.GetTranslatedDisplayName() ?? string.Empty;
            OnValueChanged();
        }

        protected override void OnValueChanged()
        {
            checkField.CheckedChanged -= this.OnCheckField_CheckedChanged;
            checkField.Checked = (CustomProperty as CustomCheckProperty)?.Checked == true;
            checkField.CheckedChanged += this.OnCheckField_CheckedChanged;
        }

        private void OnCheckField_CheckedChanged(object? sender, EventArgs e)
        {
            if (CustomProperty is CustomCheckProperty checkProperty)
                checkProperty.Checked = checkField.Checked;
        }
    }

    /// <summary>
    /// Control for custom dropdown properties: a text box that offers the property's list. With
    /// OnlyAllowListElements only list entries (or nothing) are taken over.
    /// </summary>
    public class CustomDropDownPropertyFieldCtl : CustomPropertyFieldBaseCtl
    {
        protected Label lblName = new Label { Text = "NAME" };
        protected AutocompleteTextBox dropDownField = new AutocompleteTextBox { ShowOpenDropDownButton = true };

        public CustomDropDownPropertyFieldCtl()
        {
            AddFieldLayout(lblName, dropDownField);
            dropDownField.TextChanged += this.OnDropDownField_TextChanged;
            // Text that was not taken over is replaced by the property's value on leaving.
            dropDownField.Validated += (s, e) => OnValueChanged();
            CustomProperty = new CustomDropDownProperty();
        }

        [DefaultValue(null)]
        public override CustomPropertyBase CustomProperty
        {
            get => base.CustomProperty;
            set
            {
                if (value is not null && value is not CustomDropDownProperty) { throw new InvalidOperationException("Wrong type at CustomProperty. Type has to be CustomDropDownProperty."); }
                base.CustomProperty = value!;
            }
        }

        [DefaultValue(null)]
        public System.Drawing.Font? InputFieldFont
        {
            get => dropDownField.Font;
            set => dropDownField.Font = value ?? Font;
        }

        public override bool ShowName
        {
            get => base.ShowName;
            set => lblName.Visible = base.ShowName = value;
        }

        protected override void OnCustomPropertyChanged()
        {
            lblName.Text = CustomProperty?.GetTranslatedDisplayName() ?? string.Empty;
            UpdateNameLabelSize(lblName);
            dropDownField.AutocompleteList = (CustomProperty as CustomDropDownProperty)?.DropDownList;
            OnValueChanged();
        }

        protected override void OnValueChanged()
        {
            dropDownField.TextChanged -= this.OnDropDownField_TextChanged;
            dropDownField.Text = Value;
            dropDownField.TextChanged += this.OnDropDownField_TextChanged;
        }

        private void OnDropDownField_TextChanged(object? sender, EventArgs e)
        {
            if (CustomProperty is not CustomDropDownProperty property)
                return;

            var text = dropDownField.Text;
            if (!property.OnlyAllowListElements || text.Length == 0 || property.IndexOf(text) >= 0)
                Value = text;
        }
    }
}
