/*
 * Shows the custom properties of a CustomPropertyProvider as a table of editor controls, one per
 * property name, and keeps the table in step with the provider's collection. Assigning a provider
 * moves the event subscriptions to the new collection and rebuilds the table, but only after
 * OnLoad has set isLoaded; before that, rebuilds are skipped and OnLoad does the first one. Add,
 * remove, change and whole-collection events may arrive on other threads and are marshalled to the
 * UI thread before any control is touched. customInfoList mirrors the controls in the table and
 * drives name lookups, HasCustomProperties and the mandatory marks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Forms;
using Label = System.Windows.Forms.Label;

namespace Tirescan.Gui
{
    public partial class CustomPropertyListCtl : UserControl, INotifyPropertyChanged
    {
        #region Private Fields

        /// <summary>
        /// False until OnLoad runs and again from Dispose onward; RefreshCustomPropertyFields does
        /// nothing while it is false.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Holds the same field controls as tableCustomInfos; every lookup by property name
        /// searches this list.
        /// </summary>
        private ObservableCollection<CustomPropertyFieldBaseCtl> customInfoList =
            new ObservableCollection<CustomPropertyFieldBaseCtl>();
        public int _columnCount = 1;        

        #endregion

        #region Constructor

        public CustomPropertyListCtl()
        {
            InitializeComponent();
            
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            isLoaded = true;
            // The first full build happens here, because a provider assigned before loading was
            // stored without building any fields.
            RefreshCustomPropertyFields();
        }
        #endregion

        #region Properties

        public CustomPropertyProvider CustomPropertyProvider
        {
            get { return _customPropertyProvider; }
            set
            {
                // Unhooking from the old collection first stops a replaced provider from still
                // adding or removing fields in this control.
                SetEventsCustomPropertyProviderEvents(_customPropertyProvider, false);
                _customPropertyProvider = value;
                RefreshCustomPropertyFields();
                SetEventsCustomPropertyProviderEvents(value, true);
            }

        }

        [DefaultValue(1)]
        public int ColumnCount
        {
            get { return _columnCount; }
            set
            {
                // Zero, negative values and the current count are ignored.
                if (value != _columnCount && value > 0)
                {
                    _columnCount = value;
                    tableCustomInfos.SuspendLayout();
                    tableCustomInfos.ColumnCount = value;
                    tableCustomInfos.ColumnStyles.Clear();
                    for (int i = 0; i < value; i++)
                    {
                        // The percentage uses integer division, so 3 columns get 33 percent each.
                        tableCustomInfos.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, (100 / value)));
                    }
                    tableCustomInfos.ResumeLayout(true);
                }
            }
        }

        [DefaultValue(typeof(Padding), "3, 3, 3, 3")]
        public Padding ItemMargin { get; set; } = new Padding(3);       

        private CustomPropertyProvider _customPropertyProvider;
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _hasCustomProperties;

        [DefaultValue(false)]
        [Bindable(true)]
        public bool HasCustomProperties
        {
            get { return _hasCustomProperties; }
            private set
            {
                // The event fires only on a real change, so repeated updates with the same count
                // stay silent.
                if (value != HasCustomProperties)
                {
                    _hasCustomProperties = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HasCustomProperties"));
                }
            }
        }

        [DefaultValue((string)null)]
        public virtual Font DefaultInputFieldFont { get; set; } = null;

        #endregion

        #region Events

        private void SetEventsCustomPropertyProviderEvents(CustomPropertyProvider provider, bool add)
        {
            // A null provider, or one without a collection, has nothing to hook.
            if (provider?.CustomPropertyCollection == null)
            {
                return;
            }
            // Unsubscribing always comes first, so a second call with add set to true never
            // attaches the handlers twice.
            provider.CustomPropertyCollection.CollectionChanged -= OnCustomProperty_CollectionChanged;
            provider.CustomPropertyCollection.PropertyAdded -= OnCustomProperty_PropertyAdded;
            provider.CustomPropertyCollection.PropertyRemoved -= OnCustomProperty_PropertyRemoved;
            provider.CustomPropertyCollection.PropertyChanged -= CustomPropertyCollection_PropertyChanged;
            if (add)
            {
                provider.CustomPropertyCollection.CollectionChanged += OnCustomProperty_CollectionChanged;
                provider.CustomPropertyCollection.PropertyAdded += OnCustomProperty_PropertyAdded;
                provider.CustomPropertyCollection.PropertyRemoved += OnCustomProperty_PropertyRemoved;
                provider.CustomPropertyCollection.PropertyChanged += CustomPropertyCollection_PropertyChanged;
            }
        }
        #endregion

        #region Methods
        protected void UpdateHasCustomProperties()
        {
            HasCustomProperties = (customInfoList.Count > 0);
        }        

        private void RefreshCustomPropertyFields()
        {
            if (!isLoaded)
                return;

            // Layout is suspended so that removing and re-adding many controls causes a single
            // layout pass at ResumeLayout.
            tableCustomInfos.SuspendLayout();
            RemoveAllCustomFields();

            var provider = CustomPropertyProvider;
            if (provider?.CustomPropertyCollection != null)
            {
                foreach (var property in provider.CustomPropertyCollection)
                {
                    // The list is empty after RemoveAllCustomFields, so a hit here means the
                    // collection holds an earlier property with the same name. That control is
                    // reused, and its value is overwritten by the later property.
                    CustomPropertyFieldBaseCtl fieldCtl =
                        GetCustomFieldByName(property.Name);
                    if (fieldCtl == null)
                    {
                        fieldCtl = AddCustomField(property);
                    }

                    if (fieldCtl != null)
                    {
                        fieldCtl.Value = property.StringValue;
                    }
                }
            }
            UpdateMandatoryMarksForAllControls();
            tableCustomInfos.ResumeLayout(true);
        }

        private void UpdateCustomPropertyField(CustomPropertyBase customProperty)
        {
            // A changed property whose name is already shown swaps the property object into the
            // existing control; an unknown name gets a new control.
            var fieldCtl = GetCustomFieldByName(customProperty?.Name);
            if (fieldCtl != null)
            {
                fieldCtl.CustomProperty = customProperty;
            }
            else
            {
                AddCustomField(customProperty);
            }
        }

        private CustomPropertyFieldBaseCtl GetCustomFieldByName(string name)
        {
            return customInfoList.FirstOrDefault(field => field.CustomPropertyName == name);
        }
        private CustomPropertyFieldBaseCtl GetCustomField(CustomPropertyBase customProperty)
        {
            return customInfoList.FirstOrDefault(field => field.CustomProperty == customProperty);
        }
        private CustomPropertyFieldBaseCtl AddCustomField(CustomPropertyBase customProperty)
        {
            if (customProperty == null)
                return null;

            CustomPropertyFieldBaseCtl fieldCtl =
                CustomPropertyFieldCtlFactory.CreateFieldControlFromCustomProperty(customProperty, DefaultInputFieldFont);

            if (fieldCtl != null)
            {
                fieldCtl.ContextMenuStrip = contextCustomProperties;
                fieldCtl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                fieldCtl.Margin = this.ItemMargin;
                // Any older control with the same name is removed first, keeping one control per
                // name.
                RemoveCustomField(customProperty.Name);
                customInfoList.Add(fieldCtl);
                tableCustomInfos.Controls.Add(fieldCtl);
                // HasCustomProperties is recomputed right after the add, so bound controls see the
                // new count.
                UpdateHasCustomProperties();
                UpdateMandatoryMarkForControl(fieldCtl);
            }
                      
            return fieldCtl;
        }

        /// <summary>
        /// When removeAll is true, the marks are cleared on every control instead of being applied.
        /// </summary>
        private void UpdateMandatoryMarksForAllControls(bool removeAll = false)
        {
            if (this.CustomPropertyProvider == null)
                return;

            foreach (var currCtrl in customInfoList.ToArray())
            {
                UpdateMandatoryMarkForControl(currCtrl, removeAll);
            }
        }

        private void UpdateMandatoryMarkForControl(CustomPropertyFieldBaseCtl control, bool remove = false)
        {
            if (this.CustomPropertyProvider == null || control == null)
                return;

            // The provider decides which names are mandatory; text fields also get a
            // background-colour mark besides the label mark.
            bool isMandatory = CustomPropertyProvider.IsMandatoryField(control.CustomPropertyName);
            GuiController.Instance.SetMandatoryLabelMark(control, isMandatory && !remove);
            if (control is CustomTextPropertyFieldCtl textPropertyCtl)
            {
                GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(textPropertyCtl, isMandatory && !remove);
            }
        }

        private void RemoveCustomField(CustomPropertyFieldBaseCtl customPropertyField)
        {
            if (customPropertyField == null)
                return;
            customInfoList.Remove(customPropertyField);
            // Disposing a WinForms control also removes it from its parent, which is how the field
            // leaves tableCustomInfos.
            customPropertyField.Dispose();
        }

        private void RemoveCustomField(string name)
        {
            CustomPropertyFieldBaseCtl customPropertyCtl = customInfoList.FirstOrDefault(
                customPropertyCtl => customPropertyCtl.CustomPropertyName == name);
            RemoveCustomField(customPropertyCtl);
            UpdateHasCustomProperties();
        }

        private void RemoveAllCustomFields()
        { 
            // ToArray takes a copy because RemoveCustomField removes items from customInfoList
            // while it is being walked.
            foreach (var currCtrl in customInfoList.ToArray())
            {
                RemoveCustomField(currCtrl);
            }
            UpdateHasCustomProperties();
        }
        #endregion

        #region Event Handlers

        private void OnCustomProperty_CollectionChanged(object sender, CustomPropertyCollectionChangedEventArgs e)
        {
            // Only whole-collection changes trigger a rebuild; single additions, removals and
            // edits arrive through their own events.
            if (!e.CompleteCollectionChanged)
                return;
            if (InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and returns at once; the handler
                // then runs again there, where InvokeRequired is false.
                BeginInvoke(new Action(() => OnCustomProperty_CollectionChanged(sender, e)));
                return;
            }
            RefreshCustomPropertyFields();
        }

        private void OnCustomProperty_PropertyAdded(object sender, CustomPropertyEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => OnCustomProperty_PropertyAdded(sender, e)));
                return;
            }
            AddCustomField(e.CustomProperty);
        }

        private void OnCustomProperty_PropertyRemoved(object sender, CustomPropertyEventArgs e)
        {
            if (InvokeRequired)
            {
                // Removal uses Invoke instead of BeginInvoke, so the raising thread waits until
                // the field control is gone.
                Invoke((MethodInvoker)(() => OnCustomProperty_PropertyRemoved(sender, e)));
                return;
            }
            RemoveCustomField(e.CustomProperty?.Name);
        }

        private void CustomPropertyCollection_PropertyChanged(object sender, CustomPropertyEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => CustomPropertyCollection_PropertyChanged(sender, e)));
                return;
            }
            UpdateCustomPropertyField(e.CustomProperty);
        }

        private void cbtnRemoveCustomProperty_Click(object sender, EventArgs e)
        {
            try
            {
                // SourceControl is the field control the context menu was opened on.
                CustomPropertyFieldBaseCtl fieldCtrl = contextCustomProperties.SourceControl as CustomPropertyFieldBaseCtl;
                if (fieldCtrl != null)
                {
                    if (this.CustomPropertyProvider?.CustomPropertyCollection != null)
                    {
                        // Only the collection entry is removed here; the field control is removed
                        // by OnCustomProperty_PropertyRemoved if the collection raises
                        // PropertyRemoved.
                        this.CustomPropertyProvider.CustomPropertyCollection.RemoveByName(fieldCtrl.CustomPropertyName);
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are reported through FormMessageHandler rather than thrown out of the
                // click handler.
                FormMessageHandler.HandleError(exception);
            }
        }
        #endregion

        #region dispose of event handler

        protected override void Dispose(bool disposing)
        {
            // Clearing isLoaded and unhooking the provider first keep later collection events from
            // rebuilding fields on a control being disposed.
            isLoaded = false;
            SetEventsCustomPropertyProviderEvents(CustomPropertyProvider, false);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
