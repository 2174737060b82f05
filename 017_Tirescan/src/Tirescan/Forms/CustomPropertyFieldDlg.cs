/*
 * Edits the definition of one custom property field: name, display name, type, mandatory flag and,
 * for drop-down types, either its own list of entries or a path to an external list file. The type
 * combo box is bound to a dictionary that maps translated type names to property types. UpdateGui
 * shows or hides panels for the selected type, but only after OnLoad has set isLoaded. A caller
 * typically fills the controls with LoadFromCustomProperty, shows the dialog, and after
 * OnOkPressed has validated and set DialogResult, builds the result with
 * CreateEmptyCustomProperty. Size changes keep the window within the screen's working area and
 * turn on scrolling when it is taller than that area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Forms.Properties;

namespace Tirescan.Forms
{
    public partial class CustomPropertyFieldDlg : DefaultButtonDialog
    {
        /// <summary>
        /// Stays false until OnLoad, so setters used before the dialog is shown change values
        /// without touching panel visibility.
        /// </summary>
        private bool isLoaded;

        private System.Type _customPropertyType;

        /// <summary>
        /// Written only by UpdateGui, which sets it to false for check properties.
        /// </summary>
        private bool canBeMandatory = true;

        /// <summary>
        /// Set when the last external list load failed and the list box shows only the not-found message.
        /// </summary>
        private bool externListLoadFailed;

        /// <summary>
        /// Setting a new type also selects it in cboType and refreshes the panels; setting the
        /// current value again does nothing.
        /// </summary>
        [DefaultValue((string)null)]
        public System.Type CustomPropertyType
        {
            get { return this._customPropertyType; }
            set
            {
                if (this._customPropertyType != value)
                {
                    this._customPropertyType = value;
                    this.cboType.SelectedValue = value;
                    this.UpdateGui();
                }
            }
        }

        public string CustomFieldName
        {
            get { return this.txtName.Text; }
            // Only the setter trims; text typed by the user keeps its spaces until OnOkPressed
            // trims the name.
            set { this.txtName.Text = value?.Trim(); }
        }

        public string CustomFieldDisplaName
        {
            get { return this.txtDisplayName.Text; }
            set { this.txtDisplayName.Text = value?.Trim(); }
        }

        /// <summary>
        /// The dialog changes this list in place: OnLoad hands it to listDropDowns, and
        /// listDropDowns_AddItem and LoadFromCustomProperty add to it. CreateEmptyCustomProperty
        /// copies it with ToArray.
        /// </summary>
        public List<string> DropDownList { get; set; } = new List<string>();

        /// <summary>
        /// Locks only the name box; the display name stays editable.
        /// </summary>
        public bool IsCustomFieldEditable
        {
            get { return this.txtName.Enabled; }
            set { this.txtName.Enabled = value; }
        }

        public bool IsMandatoryField
        {
            // Returns false for check properties even when the hidden check box is still checked,
            // because canBeMandatory then is false.
            get { return this.checkMandatoryField.Checked && this.canBeMandatory; }
            set { this.checkMandatoryField.Checked = value; }
        }

        public CustomPropertyFieldDlg()
        {
            this.InitializeComponent();
            // Gives panelContent the z-order position of panelBottom, which decides how the two
            // docked panels share the form.
            this.Controls.SetChildIndex(this.panelContent, this.Controls.GetChildIndex(this.panelBottom));

            // Keys are the translated names shown to the user and values are the property types;
            // two types translating to the same text would make the dictionary initializer throw.
            var dictionary = new Dictionary<string, System.Type>()
            {
                { Translator.TranslateCustomPropertyType<CustomTextProperty>(), typeof(CustomTextProperty) },
                { Translator.TranslateCustomPropertyType<CustomNumberProperty>(), typeof(CustomNumberProperty) },
                { Translator.TranslateCustomPropertyType<CustomCheckProperty>(), typeof(CustomCheckProperty) },
                { Translator.TranslateCustomPropertyType<CustomDropDownProperty>(), typeof(CustomDropDownProperty) },
                { Translator.TranslateCustomPropertyType<CustomSynchronizedDropDownProperty>(), typeof(CustomSynchronizedDropDownProperty) },
            };

            this.cboType.ValueMember = "Value";
            this.cboType.DisplayMember = "Key";
            // A BindingSource over a dictionary yields KeyValuePair items, whose Key and Value
            // properties the two member names above select.
            this.cboType.DataSource = new BindingSource(dictionary, null);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Done here rather than in the constructor, so that entries added by
            // LoadFromCustomProperty before the dialog is shown reach the control.
            this.listDropDowns.Items = this.DropDownList;

            // Cleared first because adding a second binding for Enabled would throw if OnLoad ran
            // again.
            this.btnLoadExternList.DataBindings.Clear();
            var binding = new Binding("Enabled", this.txtExternListLocalPath, "Text", false, DataSourceUpdateMode.OnPropertyChanged);
            // enable button only if txtExternListLocalPath is not empty
            binding.Format += BindingConverters.ConvertEmptyStringToFalse;
            this.btnLoadExternList.DataBindings.Add(binding);

            // Must come before UpdateGui, whose early return would otherwise skip the panel setup.
            this.isLoaded = true;
            this.UpdateGui();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.txtName.Focus();

            // force resize
            var currentMode = this.AutoSizeMode;
            // Switching to GrowAndShrink and reassigning the size makes the form fit the panels
            // that are now visible; the previous mode is then restored.
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Size = this.Size;
            this.AutoSizeMode = currentMode;
        }

        protected override void UpdateGui()
        {
            base.UpdateGui();
            if (!this.isLoaded)
            {
                return;
            }

            // These defaults cover text and number types as well as a null or unknown selection:
            // no list panels, mandatory allowed, OK as accept button.
            bool dropDownVisible = false;
            bool ownListVisible = false;
            bool externFieldVisible = false;
            bool mandatoryVisible = true;
            var newAcceptButton = btnOk;
            if ((this.cboType.SelectedValue as System.Type) == typeof(CustomTextProperty)
                || (this.cboType.SelectedValue as System.Type) == typeof(CustomNumberProperty))
            {
                // only textboxes
            }
            else if ((this.cboType.SelectedValue as System.Type) == typeof(CustomCheckProperty))
            {
                mandatoryVisible = false;
            }
            else if ((this.cboType.SelectedValue as System.Type) == typeof(CustomSynchronizedDropDownProperty))
            {
                dropDownVisible = true;
                externFieldVisible = true;
            }
            else if ((this.cboType.SelectedValue as System.Type) == typeof(CustomDropDownProperty))
            {
                dropDownVisible = true;
                ownListVisible = true;
                // With no accept button, pressing Enter while typing list entries does not close
                // the dialog.
                newAcceptButton = null;
            }

            // Visibility changes are batched, and ResumeLayout(true) lays everything out once.
            this.SuspendLayout();
            this.panelOwnList.Visible = ownListVisible;
            this.panelExternList.Visible = externFieldVisible;
            this.panelDropDownField.Visible = dropDownVisible;
            this.checkMandatoryField.Visible = mandatoryVisible;
            this.canBeMandatory = mandatoryVisible;
            this.AcceptButton = newAcceptButton;
            this.ResumeLayout(true);
        }

        /// <summary>
        /// With null, the current type is kept and name and display name are cleared. Lists and the
        /// external path are filled before the type is set, because the CustomPropertyType setter
        /// triggers UpdateGui. For example, a synchronized property with a path and three elements
        /// puts the caret at the end of the path, puts the three elements into DropDownList and
        /// shows them in listExternListElements.
        /// </summary>
        public void LoadFromCustomProperty(ICustomProperty customProperty, bool isMandatoryField)
        {
            var fieldName = string.Empty;
            var fieldDisplayName = string.Empty;
            var type = this.CustomPropertyType;

            if (customProperty != null)
            {
                fieldName = customProperty.Name;
                fieldDisplayName = customProperty.DisplayName;
                type = customProperty.GetType();
                if (customProperty is CustomSynchronizedDropDownProperty sync)
                {
                    this.txtExternListLocalPath.Text = sync.ExternListPath;
                    this.txtExternListLocalPath.SelectionStart = this.txtExternListLocalPath.TextLength;
                    this.DropDownList.Clear();
                    if (sync.HasListElements)
                    {
                        this.DropDownList.AddRange(sync.DropDownList);
                    }

                    this.UpdateExternListElements(sync);
                    this.checkAllowOnlyListElements.Checked = sync.OnlyAllowListElements;
                }
                else if (customProperty is CustomDropDownProperty dd)
                {
                    this.DropDownList.Clear();
                    if (dd.DropDownList != null)
                    {
                        this.DropDownList.AddRange(dd.DropDownList);
                    }

                    this.checkAllowOnlyListElements.Checked = dd.OnlyAllowListElements;
                }
            }

            this.CustomFieldName = fieldName;
            this.CustomFieldDisplaName = fieldDisplayName;
            // Mandatory is set last, after the type has decided whether the check box is visible.
            this.CustomPropertyType = type;
            this.IsMandatoryField = isMandatoryField;
        }

        /// <summary>
        /// Returns null when no type is selected and throws for any type other than the five
        /// handled here. Each created property gets the display name. The drop-down property gets
        /// an array copy of DropDownList. The synchronized one gets only the path and the flag, not
        /// the loaded elements.
        /// </summary>
        public CustomPropertyBase CreateEmptyCustomProperty()
        {
            CustomPropertyBase property = null;
            if (this.CustomPropertyType != null)
            {
                var fieldName = this.CustomFieldName;
                if (this.CustomPropertyType == typeof(CustomTextProperty))
                {
                    property = new CustomTextProperty(fieldName);
                }
                else if (this.CustomPropertyType == typeof(CustomNumberProperty))
                {
                    property = new CustomNumberProperty(fieldName);
                }
                else if (this.CustomPropertyType == typeof(CustomCheckProperty))
                {
                    property = new CustomCheckProperty(fieldName);
                }
                else if (this.CustomPropertyType == typeof(CustomSynchronizedDropDownProperty))
                {
                    property = new CustomSynchronizedDropDownProperty(fieldName)
                    {
                        OnlyAllowListElements = this.checkAllowOnlyListElements.Checked,
                        ExternListPath = this.txtExternListLocalPath.Text
                    };
                }
                else if (this.CustomPropertyType == typeof(CustomDropDownProperty))
                {
                    property = new CustomDropDownProperty(fieldName)
                    {
                        OnlyAllowListElements = this.checkAllowOnlyListElements.Checked,
                        DropDownList = this.DropDownList.ToArray()
                    };
                }
                else
                {
                    throw new NotImplementedException("Type " + this.CustomPropertyType?.Name + " not implemented");
                }

                property.DisplayName = this.CustomFieldDisplaName;
            }

            return property;
        }

        /// <summary>
        /// Checks run in order: the name first, then list contents for drop-down types. Each
        /// failure shows a warning and returns, so the dialog stays open. The trimmed name is
        /// written back, so "  Tread " becomes "Tread". A selection that is not an ICustomProperty
        /// type skips the list checks and still sets OK.
        /// </summary>
        protected override void OnOkPressed()
        {
            this.CustomFieldName = this.CustomFieldName?.Trim() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(this.CustomFieldName))
            {
                FormMessageHandler.ShowMessageBox(String.Format(Strings.X_MustNotBeEmpty, this.lblName.Text), ErrorStrings.INPUTS_NOT_CORRECT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (this.cboType.SelectedValue is System.Type type && typeof(ICustomProperty).IsAssignableFrom(type))
            {
                this.CustomPropertyType = type;
                // Tested before CustomDropDownProperty, so the synchronized type gets the
                // external-list rule even if it is also assignable to CustomDropDownProperty.
                if (typeof(CustomSynchronizedDropDownProperty).IsAssignableFrom(type))
                {
                    // Counts the list box items. After a failed load it holds the not-found
                    // message, so the failed load is checked as well.
                    if (this.externListLoadFailed || this.listExternListElements.Items.Count == 0)
                    {
                        FormMessageHandler.ShowMessageBox(ErrorStrings.LIST_MUST_NOT_EMPTY, ErrorStrings.INPUTS_NOT_CORRECT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else if (typeof(CustomDropDownProperty).IsAssignableFrom(type))
                {
                    // Counts the entries shown by the own-list control, not DropDownList.
                    if (this.listDropDowns.Items.Count == 0)
                    {
                        FormMessageHandler.ShowMessageBox(ErrorStrings.LIST_MUST_NOT_EMPTY, ErrorStrings.INPUTS_NOT_CORRECT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Adds the text to the shared list and reassigns Items so the control shows the new entry,
        /// then marks the event handled.
        /// </summary>
        private void listDropDowns_AddItem(object sender, TextAddOrRemovedEventArgs e)
        {
            this.DropDownList.Add(e.Text);
            this.listDropDowns.Items = this.DropDownList;
            e.Handled = true;
        }

        private void cboType_SelectedValueChanged(object sender, EventArgs e)
        {
            this.UpdateGui();
        }

        private void btnBrowseExternList_Click(object sender, EventArgs e)
        {
            try
            {
                // The using declaration disposes the file dialog when the try block ends.
                using var fileDlg = new OpenFileDialog();
                fileDlg.Filter = "Text file | *.csv; *.txt";
                if (fileDlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtExternListLocalPath.Text = fileDlg.FileName;
                    // Loads the chosen file at once, without a separate click on the reload
                    // button.
                    this.btnLoadExternList.PerformClick();
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Resets the failure flag, then sizes the list box to the item count plus one rows, capped
        /// at MaximumSize.Height. For example, 4 items of height 15 give 75 px, and a maximum of 60
        /// reduces that to 60. A null property, or one without elements, leaves the box empty and
        /// hidden.
        /// </summary>
        private void UpdateExternListElements(CustomSynchronizedDropDownProperty customProperty)
        {
            this.listExternListElements.Items.Clear();
            this.externListLoadFailed = false;
            if (customProperty != null && customProperty.HasListElements)
            {
                this.listExternListElements.Items.AddRange(customProperty.DropDownList);
                var height = (this.listExternListElements.Items.Count + 1) * this.listExternListElements.ItemHeight;
                if (height > this.listExternListElements.MaximumSize.Height)
                {
                    height = this.listExternListElements.MaximumSize.Height;
                }

                this.listExternListElements.Height = height;
            }

            this.listExternListElements.Visible = this.listExternListElements.Items.Count > 0;
        }

        /// <summary>
        /// Disabling the group box while loading prevents edits or a second load from starting;
        /// finally enables it again even after an exception. Exceptions thrown after the await are
        /// still caught here, although the handler is async void. A temporary property is used only
        /// to read the file.
        /// </summary>
        private async void btnLoadExternList_Click(object sender, EventArgs e)
        {
            try
            {
                this.groupDropDownList.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                this.listExternListElements.Items.Clear();
                var customProperty = new CustomSynchronizedDropDownProperty();
                customProperty.ExternListPath = this.txtExternListLocalPath.Text;
                if (await customProperty.LoadExternListAsync(true))
                {
                    this.UpdateExternListElements(customProperty);
                }
                else
                {
                    // The message becomes a list row; the flag keeps OnOkPressed from counting it
                    // as an element.
                    this.listExternListElements.Items.Add("File not found or not readable.");
                    this.externListLoadFailed = true;
                }

                // Needed for the failure branch, where UpdateExternListElements is not called.
                this.listExternListElements.Visible = this.listExternListElements.Items.Count > 0;
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                this.groupDropDownList.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Applies only when the window is not maximized. If the window is taller than the working
        /// area, the content panel scrolls. A window whose top is above 0 moves to 0, and one whose
        /// bottom passes the working-area height moves up by the overflow. For example, with a
        /// height of 1040, Y 200 and window height 900, the bottom is 1100, so Y becomes 140. When
        /// both cases apply, the bottom adjustment wins.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            var screen = Screen.FromControl(this);
            if (screen != null && this.WindowState != FormWindowState.Maximized)
            {
                var b = this.Bounds;
                var needScrollBar = false;
                if (b.Height > screen.WorkingArea.Height)
                {
                    // only problem. if dialog height is greater than screen
                    needScrollBar = true;
                }

                if (this.panelContent != null)
                {
                    this.panelContent.AutoScroll = needScrollBar;
                }

                // check dialog dimension with screen dimension
                var dialogLocation = this.DesktopLocation;
                if (b.Top < 0)
                {
                    dialogLocation = new Point(this.DesktopLocation.X, 0);
                }

                if (b.Bottom > screen.WorkingArea.Height)
                {
                    dialogLocation = new Point(b.X, b.Y - (b.Bottom - screen.WorkingArea.Height));
                }

                // Moves the window only when the position actually changed.
                if (dialogLocation != this.DesktopLocation)
                {
                    this.DesktopLocation = dialogLocation;
                }
            }
        }
    }
}
