using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    public class RemoveableItemEventArgs : TextEventArgs
    {
        public RemoveableItemEventArgs(string text) : base(text) { }
    }

    /// <summary>
    /// A text chip with a small button that asks for its removal through <see cref="RemoveClicked"/>.
    /// </summary>
    [DefaultEvent(nameof(RemoveClicked))]
    public class RemoveableItem : UserControl
    {
        private readonly Label lblText = new Label { AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(2, 0, 0, 0), UseMnemonic = false };
        private readonly Button btnRemove = new Button { Text = "×", Size = new Size(20, 20), Margin = Padding.Empty, FlatStyle = FlatStyle.Flat, Anchor = AnchorStyles.Left };
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty, Dock = DockStyle.Fill };

        public event EventHandler<RemoveableItemEventArgs>? RemoveClicked;

        public RemoveableItem()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btnRemove.FlatAppearance.BorderSize = 0;
            btnRemove.Click += (s, e) => RemoveClicked?.Invoke(this, new RemoveableItemEventArgs(Text));
            panel.Controls.Add(lblText);
            panel.Controls.Add(btnRemove);
            Controls.Add(panel);
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get => lblText.Text;
            set => lblText.Text = value;
        }

        [DefaultValue(true)]
        public bool RemoveEnabled
        {
            // Kept in a field, since the button's Visible reads false until the item is shown.
            get => _removeEnabled;
            set => btnRemove.Visible = _removeEnabled = value;
        }

        private bool _removeEnabled = true;
    }
}
