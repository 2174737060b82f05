using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LANNELIO;

namespace Tirescan.Forms
{
    [Designer(typeof(BorderDesigner))]
    [DefaultEvent(nameof(ItemsChanged))]
    public partial class RemoveableItemList : UserControl
    {
        private bool isDesignMode;
        private List<string> _items = new List<string>();
        public event TextRemovedEventHandler AddItem;
        public event TextRemovedEventHandler ItemRemoved;
        public event EventHandler ItemsChanged;

        [DefaultValue(null)]
        public List<string> Items
        {
            get => _items;
            set
            {
                // A null assignment becomes an empty list, so Items is never null for Exists, Add
                // and Remove.
                _items = value ?? new List<string>();
                UpdateList();
            }
        }

        [DefaultValue(null)]
        public IEnumerable<string> AutoCompleteList
        {
            get => txtNewItem.AutocompleteList;
            set => txtNewItem.AutocompleteList = value;
        }

        [DefaultValue(FlowDirection.LeftToRight)]
        public FlowDirection FlowDirection
        {
            get => panelItems.FlowDirection;
            set => panelItems.FlowDirection = value;
        }

        [DefaultValue(true)]
        public bool WrapContents
        {
            get => panelItems.WrapContents;
            set => panelItems.WrapContents = value;
        }

        [DefaultValue(200)]
        public int NewTextWidth
        {
            get => panelNewText.Width;
            set => panelNewText.Width = value;
        }

        public RemoveableItemList()
        {
            InitializeComponent();

            // Check if this class is used in designer
            isDesignMode = this.IsDesignMode(true);

            // Remove preview control if not used in designer
            if (!isDesignMode)
                previewItem.Dispose();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only show add panel if event has a listener
            panelNewText.Visible = this.AddItem != null;

            // Connect the enabled property of the add button with a specific converter
            btnAddText.DataBindings.Clear();
            // The button's Enabled state follows the text box on every keystroke. The converter
            // maps an empty text to false, so an empty box disables the button.
            var bind = new Binding("Enabled", txtNewItem, nameof(txtNewItem.Text), false, DataSourceUpdateMode.OnPropertyChanged);
            bind.Format += BindingConverters.ConvertEmptyStringToFalse;
            btnAddText.DataBindings.Add(bind);
        }

        public void UpdateList()
        {
            // Controls may only be touched on the UI thread, so a call from a worker thread is
            // marshalled over and the current call returns at once.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateList));
                return;
            }

            try
            {
                var itemList = Items;
                var itemListCount = itemList.Count();
                var allControls = this.GetAllItemControls().ToList();
                bool hasChanges = false;
                panelItems.SuspendLayout();

                // Remove old labels
                if (allControls.Any(c => !itemList.Contains(c.Text)))
                {
                    hasChanges = true;

                    // Labels which should not be there anymore
                    for (int i = allControls.Count - 1; i >= 0; i--)
                    {
                        if (itemList.Contains(allControls[i].Text))
                            continue;
                        panelItems.Controls.Remove(allControls[i]);
                        allControls[i].Dispose();
                        allControls.RemoveAt(i);
                    }
                }

                // Loop all items in the list
                for (int i = 0; i < itemListCount; i++)
                {
                    var currentText = itemList.ElementAt(i);
                    // Chips are matched by text, not by position. If the list holds duplicate
                    // entries, they all resolve to the same chip, so only one of them is shown.
                    var currentControl = GetItemControl(currentText);

                    // If control doesn't exist yet, create it
                    if (currentControl is null)
                    {
                        currentControl = CreateItemControl(currentText);
                        panelItems.Controls.Add(currentControl);
                        hasChanges = true;
                    }

                    // Make sure the layout index and the list index are the same
                    if (panelItems.Controls.GetChildIndex(currentControl) != i)
                    {
                        panelItems.Controls.SetChildIndex(currentControl, i);
                        hasChanges = true;
                    }
                }

                // Last item should be the add new text panel!
                panelItems.Controls.SetChildIndex(panelNewText, panelItems.Controls.Count);

                // Layout is only forced when a chip was added, removed or moved. Otherwise the
                // suspended layout resumes without a pass.
                panelItems.ResumeLayout(hasChanges);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
        }

        public bool Exists(string text)
            => Items.Contains(text);

        public IEnumerable<RemoveableItem> GetAllItemControls()
            => panelItems.Controls.OfType<RemoveableItem>();

        protected RemoveableItem GetItemControl(string text)
            => GetAllItemControls().FirstOrDefault(c => c.Text == text);

        protected RemoveableItem CreateItemControl(string text)
        {
            var label = new RemoveableItem();
            label.Text = text;
            label.BackColor = Colors.ChangeColorBrightness(panelItems.BackColor, -0.05f);
            label.Anchor = AnchorStyles.Left;
            label.Margin = new Padding(0, 3, 5, 3);
            label.Padding = new Padding(1);
            label.RemoveClicked += OnItemRemoved;
            return label;
        }

        protected void AddCurrentText()
        {
            string addText = txtNewItem.Text.Trim();

            // Text is trimmed before the checks, so "  a " is added as "a". Blank text and texts
            // already in the list are skipped without raising any event.
            if (!string.IsNullOrWhiteSpace(addText) && !Exists(addText))
            {
                bool isHandled = false;
                // Check if event is handled
                //      If so, we assume the event adds the item to our list (or list already has been updated)
                //      If not, we'll add it to our list after checking if list doesn't contain the item already
                //      There may be no listener at all, then we always add the item
                if (this.AddItem != null)
                {
                    var args = new TextAddOrRemovedEventArgs(addText);
                    AddItem?.Invoke(this, args);
                    isHandled = args.Handled;
                }
                // Another check to add current text, because list may contain this item now when "AddItem"-event has been handled
                if (!isHandled && !Exists(addText))
                {
                    // If event takes the responsibility for adding the item, we don't have to add it ourselves
                    Items.Add(addText);
                }
                // Only notify if item really has been added!
                if(Exists(addText))
                {
                    ItemsChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            // Clear text, even if nothing has been added
            var prev = txtNewItem.AutoOpenDropdown;
            txtNewItem.AutoOpenDropdown = false;
            txtNewItem.Text = string.Empty;
            txtNewItem.AutoOpenDropdown = prev;
            txtNewItem.Focus();
        }

        protected void RemoveItem(string text)
        {
            // Put focus on empty panel to kill focus from previously focussed remove button
            panelItems.Focus();

            var currentControl = GetItemControl(text);

            if (currentControl is not null)
            {
                bool isHandled = false;
                // Check if event is handled
                //      If so, we assume the event removed the item from our list (or list already has been updated)
                //      If not, we'll remove it from our list and also the element from the layout
                //      There may be no listener at all, the we always remove the item
                if (ItemRemoved != null)
                {
                    var args = new TextAddOrRemovedEventArgs(text);
                    ItemRemoved?.Invoke(this, args);
                    isHandled = args.Handled;
                }
                // Another check to remove text, because list may not(!) contain this item now when "ItemRemoved"-event has been handled
                if (!isHandled)
                {
                    // Remove item from our list, if this hasn't been done by the event
                    Items.Remove(text);
                }
                // If item really has been removed from our list, remove it from the layout as well
                if (!Exists(text))
                {
                    panelItems.Controls.Remove(currentControl);
                    ItemsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private void OnItemRemoved(object sender, RemoveableItemEventArgs e)
        {
            RemoveItem(e.Text);
        }

        private void btnAddText_Click(object sender, EventArgs e)
        {
            try
            {
                AddCurrentText();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
        }

        private void cboOeTireList_EnterPressed(object sender, KeyEventArgs e)
        {
            try
            {
                // The key is marked handled before adding, so Enter is not processed further by
                // the text box.
                e.Handled = true;
                AddCurrentText();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
        }

        private void cboOeTireList_Validated(object sender, EventArgs e)
        {
            try
            {
                // Add the last typed text if user didn't press "Add" button!
                if (!string.IsNullOrWhiteSpace(txtNewItem.Text))
                    AddCurrentText();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
        }

        private void cboOeTireList_AutocompletionSelected(object sender, EventArgs e)
        {
            try
            {
                AddCurrentText();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
        }
    }
}
