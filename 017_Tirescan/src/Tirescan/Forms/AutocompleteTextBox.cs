using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    /// <summary>
    /// Text box that offers the entries of <see cref="AutocompleteList"/> that contain the typed
    /// text in a drop-down list. A button at its right edge opens the whole list.
    /// </summary>
    public class AutocompleteTextBox : TsTextBox
    {
        private readonly ListBox listBox = new ListBox { BorderStyle = BorderStyle.None, IntegralHeight = false };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
        private readonly Button dropDownButton = new Button { Dock = DockStyle.Right, Width = 18, Text = "▾", FlatStyle = FlatStyle.Flat, TabStop = false, Cursor = Cursors.Default, Visible = false };
        private IEnumerable<string>? _autocompleteList;
        private bool dropDownButtonPressed;
        private bool isAccepting;
        private bool _showOpenDropDownButton;

        /// <summary>
        /// Raised when Enter is pressed while no list entry is chosen; a handler that sets
        /// Handled keeps the key from the form.
        /// </summary>
        public event KeyEventHandler? EnterPressed;

        /// <summary>
        /// Raised after an entry of the list has been taken into the text.
        /// </summary>
        public event EventHandler? AutocompletionSelected;

        public AutocompleteTextBox()
        {
            dropDownButton.FlatAppearance.BorderSize = 0;
            dropDownButton.MouseDown += (s, e) => dropDownButtonPressed = true;
            dropDownButton.MouseUp += (s, e) => dropDownButtonPressed = false;
            dropDownButton.Click += (s, e) =>
            {
                Focus();
                OpenDropDown();
            };
            Controls.Add(dropDownButton);

            dropDown.Items.Add(new ToolStripControlHost(listBox) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, ControlAlign = ContentAlignment.TopLeft });
            listBox.MouseClick += (s, e) => AcceptSelectedItem();
        }

        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<string>? AutocompleteList
        {
            get => _autocompleteList;
            set
            {
                _autocompleteList = value;
                if (dropDown.Visible)
                    ShowItems(GetMatchingItems());
            }
        }

        /// <summary>
        /// Opens the list while typing when it holds matching entries.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoOpenDropdown { get; set; } = true;

        [DefaultValue(false)]
        public bool ShowOpenDropDownButton
        {
            // Kept in a field, since the button's Visible reads false until the box is shown.
            get => _showOpenDropDownButton;
            set => dropDownButton.Visible = _showOpenDropDownButton = value;
        }

        [DefaultValue(typeof(Color), "Control")]
        public Color OpenDropDownBackColor
        {
            get => dropDownButton.BackColor;
            set => dropDownButton.BackColor = value;
        }

        [DefaultValue(typeof(Color), "ControlText")]
        public Color OpenDropDownForeColor
        {
            get => dropDownButton.ForeColor;
            set => dropDownButton.ForeColor = value;
        }

        [DefaultValue(false)]
        public bool ToUpperCase
        {
            get => CharacterCasing == CharacterCasing.Upper;
            set => CharacterCasing = value ? CharacterCasing.Upper : CharacterCasing.Normal;
        }

        public bool IsDropDownOpen => dropDown.Visible;

        /// <summary>
        /// True while the mouse button is held on the drop-down button, for instance while the
        /// focus it gives raises Enter.
        /// </summary>
        public bool IsComboBoxDropDownButtonClicked() => dropDownButtonPressed;

        /// <summary>
        /// Opens the list with all its entries.
        /// </summary>
        public void OpenDropDown()
        {
            ShowItems(_autocompleteList ?? Enumerable.Empty<string>());
        }

        public void CloseDropDown()
        {
            dropDown.Close();
        }

        protected IEnumerable<string> GetMatchingItems()
        {
            var text = Text.Trim();
            return (_autocompleteList ?? Enumerable.Empty<string>())
                .Where(item => item != null && item.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        private void ShowItems(IEnumerable<string> items)
        {
            var itemArray = items.Distinct().ToArray();
            if (itemArray.Length == 0 || !IsHandleCreated)
            {
                dropDown.Close();
                return;
            }

            listBox.BeginUpdate();
            listBox.Items.Clear();
            listBox.Items.AddRange(itemArray);
            listBox.EndUpdate();
            listBox.Font = Font;
            listBox.Size = new Size(Math.Max(Width, itemArray.Max(item => TextRenderer.MeasureText(item, Font).Width) + SystemInformation.VerticalScrollBarWidth), Math.Min(itemArray.Length, 8) * listBox.ItemHeight + 4);
            dropDown.Items[0].Size = listBox.Size;
            if (!dropDown.Visible)
            {
                // Shown through Visible: under Mono, Show gives the list the keyboard and the box gets no more keys.
                dropDown.Location = PointToScreen(new Point(0, Height));
                dropDown.Visible = true;
            }
        }

        private void AcceptSelectedItem()
        {
            if (listBox.SelectedItem is not string item)
                return;

            dropDown.Close();
            isAccepting = true;
            Text = item;
            isAccepting = false;
            SelectionStart = TextLength;
            AutocompletionSelected?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            if (isAccepting)
                return;
            if (Focused && AutoOpenDropdown && !string.IsNullOrWhiteSpace(Text))
                ShowItems(GetMatchingItems());
            else if (dropDown.Visible && string.IsNullOrWhiteSpace(Text))
                dropDown.Close();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (dropDown.Visible && (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up))
            {
                int index = listBox.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                listBox.SelectedIndex = Math.Max(0, Math.Min(listBox.Items.Count - 1, index));
                e.Handled = true;
                return;
            }

            if (dropDown.Visible && e.KeyCode == Keys.Escape)
            {
                dropDown.Close();
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                if (dropDown.Visible && listBox.SelectedIndex >= 0)
                {
                    AcceptSelectedItem();
                    return true;
                }

                dropDown.Close();
                if (EnterPressed != null)
                {
                    var args = new KeyEventArgs(keyData);
                    EnterPressed(this, args);
                    if (args.Handled)
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (!listBox.Focused)
                dropDown.Close();
            base.OnLostFocus(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                dropDown.Dispose();
            base.Dispose(disposing);
        }
    }
}
