/*
 * A clickable thumbnail card: an image on top and a name strip below, where the name is shown by a
 * bound label or, when editing is enabled, by a text box with placeholder support. The constructor
 * wires the click, mouse and key events of every child control back to the card's own On* methods,
 * so callers can handle the whole card as one surface. Buttons and the text box are excluded from
 * mouse-down/up forwarding, and the text box from key forwarding. Hover is tracked by enter/leave
 * events plus a polling timer, and together with Checked it decides the background and border
 * through UpdateGui and SetBackColor. The name lives in base.Text and is mirrored into the text
 * box, and changes to Text and Image raise PropertyChanged.
 */
using LANNELIO;
using System.ComponentModel;

namespace Tirescan.Forms
{
    public partial class ThumbnailCtl : UserControl, INotifyPropertyChanged
    {
        private bool isMouseHover;
        /// <summary>
        /// Unchecked background chosen by the caller; base.BackColor is overwritten by the checked
        /// and hover tints, so the plain color is restored from here.
        /// </summary>
        private bool _checked;
        private Color _normalColor;

        private System.ComponentModel.IContainer components = null;
        private PictureBox pbImage;
        private Label lblName;
        private Panel panel1;
        private Button btnOpenContextMenu;
        private Panel panel2;
        private TextBox txtName;
        private Panel panel3;
        private System.Windows.Forms.Timer timerHover;
        private Button buttonForClick;

        [Bindable(true)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override String Text
        {
            get { return base.Text; }
            set
            {
                // Setting txtName.Text fires txtName_TextChanged, but base.Text already equals the
                // new value by then, so that handler does not call back into this setter.
                if (value != this.Text)
                {
                    base.Text = value;
                    this.txtName.Text = value;
                    // Can replace the text box's content with the placeholder when the new text is
                    // empty.
                    this.UpdateDisplayedText();
                    OnTextChanged(EventArgs.Empty);
                    RaisePropertyChanged();
                }
            }
        }        

        [DefaultValue("")]
        [Localizable(true)]
        public string PlaceholderText
        {
            get => _placeholderText;
            set
            {
                _placeholderText = value;
                UpdateDisplayedText();
            }
        }

        [DefaultValue(null)]
        public Image Image
        {
            get => pbImage.Image;
            set { pbImage.Image = value; RaisePropertyChanged(); }
        }

        [DefaultValue(null)]
        public object Object { get; set; }

        [DefaultValue(typeof(Padding), "2, 2, 2, 2")]
        public new Padding Padding { get => base.Padding; set => base.Padding = value; }
        public bool CheckOnClick { get; set; } = true;
        [DefaultValue(false)]
        public bool EnableEditableName { get => txtName.Visible; set => txtName.Visible = value; }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (value != Checked)
                {
                    // CheckedChanged fires before the look is updated, so handlers still see the
                    // old background.
                    _checked = value;
                    CheckedChanged?.Invoke(this, EventArgs.Empty);
                    UpdateGui();
                }
            }
        }

        private string _placeholderText = "";
        [DefaultValue(typeof(Color), "185, 209, 234")]
        public Color CheckedBackColor { get; set; } = System.Drawing.SystemColors.GradientActiveCaption;
        public new Color BackColor
        {
            get => _normalColor;
            set
            {
                // Both are set, so the card repaints now and UpdateGui can fall back to this color
                // after a check or hover ends.
                _normalColor = value; base.BackColor = value;
            }
        }
        public Size ImageBoxSize
        {
            get => pbImage.Size;
        }
        [DefaultValue(typeof(PictureBoxSizeMode), "CenterImage")]
        public PictureBoxSizeMode ImageSizeMode
        {
            get => pbImage.SizeMode;
            set => pbImage.SizeMode = value;
        }

        [DefaultValue(true)]
        public bool ShowContextButton { get => btnOpenContextMenu.Visible; set => btnOpenContextMenu.Visible = value; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public new event EventHandler TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        public event EventHandler? CheckedChanged;
        public event PropertyChangedEventHandler? PropertyChanged;

        public ThumbnailCtl()
        {
            this.InitializeComponent();
            txtName.Text = "";
            // The label follows Text through data binding, so it needs no manual update in the
            // Text setter.
            this.lblName.DataBindings.Add("Text", this, "Text");
            // Captures the designer's background before any check or hover tint is applied.
            _normalColor = base.BackColor;
            // Every child gets the same handlers, so a click or hover on the image, label or
            // buttons is reported as if it happened on the card itself.
            foreach (var control in this.GetAllChildControls())
            {
                control.Click += OnControl_Click;
                control.DoubleClick += OnControl_DoubleClick;
                control.MouseDown += OnControl_MouseDown;
                control.MouseUp += OnControl_MouseUp;
                control.MouseMove += OnControl_MouseMove;
                control.MouseEnter += OnControl_MouseEnter;
                control.MouseLeave += OnControl_MouseLeave;
                control.KeyDown += OnControl_KeyDown;
                control.KeyUp += OnControl_KeyUp;
                control.KeyPress += OnControl_KeyPress;
            }

            this.txtName.GotFocus += TxtName_GotFocus;
            this.txtName.LostFocus += TxtName_LostFocus;
            UpdateDisplayedText();
        }

        /// <summary>
        /// The checked tint and a single border mark selection; the hover darkening is applied on
        /// top in SetBackColor.
        /// </summary>
        private void UpdateGui()
        {
            if (Checked)
            {
                SetBackColor(CheckedBackColor);
                BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                SetBackColor(this.BackColor);
                BorderStyle = BorderStyle.None;
            }
        }

        private void UpdateDisplayedText()
        {
            // The placeholder shows only when one is set, Text is empty and the box is not
            // focused, so it never overwrites real text or text being typed.
            if (!string.IsNullOrEmpty(this.PlaceholderText) && string.IsNullOrEmpty(Text) && !txtName.Focused)
            {
                this.txtName.ForeColor = SystemColors.GrayText;
                this.txtName.Text = this.PlaceholderText;
            }
            else
            {
                this.txtName.ForeColor = this.ForeColor;
                this.txtName.Text = base.Text;
            }
        }

        private void SetBackColor(Color backColor)
        {
            if (this.isMouseHover)
            {
                // While hovered, the chosen color is passed through Colors.ChangeColorBrightness
                // with −0.1f, so the hover tint follows whichever base color UpdateGui picked.
                backColor = Colors.ChangeColorBrightness(backColor, -0.1f);
            }
            base.BackColor = backColor;
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example "Image" from the
        /// Image setter.
        /// </summary>
        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void TxtName_GotFocus(object? sender, EventArgs e)
        {
            // Clears the placeholder on focus. UpdateDisplayedText then sees the box focused and
            // shows base.Text in the normal fore color.
            if (this.txtName.Text == this.PlaceholderText)
            {
                this.txtName.Text = "";
                this.UpdateDisplayedText();
            }
            this.txtName.SelectAll();
        }

        private void TxtName_LostFocus(object? sender, EventArgs e)
        {
            UpdateDisplayedText();
        }

        private void OnControl_MouseMove(object? sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        private void OnControl_MouseUp(object? sender, MouseEventArgs e)
        {
            // Presses on the context button, the click button or the name box are not reported as
            // card mouse-down/up.
            if (sender is Button || sender is TextBox)
                return;
            this.OnMouseUp(e);
        }

        private void OnControl_MouseDown(object? sender, MouseEventArgs e)
        {
            if (sender is Button || sender is TextBox)
                return;
            this.OnMouseDown(e);
        }

        private void OnControl_Click(object? sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void OnControl_DoubleClick(object? sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        private void OnControl_MouseEnter(object? sender, EventArgs e)
        {
            // Moving between child controls raises Enter repeatedly, so the tint and timer are
            // only started on the first entry.
            if (isMouseHover)
                return;
            this.isMouseHover = true;
            this.UpdateGui();
            this.UpdateGui();
            Refresh();
            this.timerHover.Start();
        }

        private void OnControl_MouseLeave(object? sender, EventArgs e)
        {
            if (this.isMouseHover == false)
                return;
            // Leave also fires when the cursor moves from one child to another, so hover ends only
            // once the cursor is really outside the card's client area.
            if (!this.ClientRectangle.Contains(PointToClient(Cursor.Position)))
            {
                this.isMouseHover = false;
                this.timerHover.Stop();
                this.UpdateGui();
                this.Refresh();
            }
        }

        private void OnControl_KeyPress(object? sender, KeyPressEventArgs e)
        {
            // Typing in the name box is not forwarded as the card's key events.
            if (sender is TextBox)
                return;
            this.OnKeyPress(e);
        }

        private void OnControl_KeyUp(object? sender, KeyEventArgs e)
        {
            if (sender is TextBox)
                return;
            this.OnKeyUp(e);
        }

        private void OnControl_KeyDown(object? sender, KeyEventArgs e)
        {
            if (sender is TextBox)
                return;
            this.OnKeyDown(e);
        }

        private void btnOpenContextMenu_Click(object sender, EventArgs e)
        {
            if (this.ContextMenuStrip != null)
            {
                // Converts the button's top-left corner from screen coordinates to this card's
                // client coordinates, so the menu opens at the button and drops below-left.
                Point contectMenuPoint = this.PointToClient(this.btnOpenContextMenu.PointToScreen(Point.Empty));
                this.ContextMenuStrip.Show(this,
                    contectMenuPoint,
                    ToolStripDropDownDirection.BelowLeft);
            }
        }

        private void txtName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the next control, which also ends editing through LostFocus.
            if (e.KeyChar == '\r')
            {
                this.SelectNextControl(this.ActiveControl, true, false, true, true);
            }
        }

        private void timerHover_Tick(object sender, EventArgs e)
        {
            // Polls the cursor so hover ends even when no Leave event reaches the card. Calling
            // OnMouseLeave raises MouseLeave, which is wired to OnControl_MouseLeave, and that
            // clears the hover state.
            if (this.isMouseHover == false)
                return;
            if (!this.ClientRectangle.Contains(PointToClient(Cursor.Position)) && this.isMouseHover)
            {
                this.timerHover.Stop();
                this.OnMouseLeave(EventArgs.Empty);
            }
        }

        private void pbImage_Click(object sender, EventArgs e)
        {
            // Moving focus to buttonForClick takes it from the name box if that box had it, and
            // its LostFocus then refreshes the displayed text.
            this.buttonForClick.Focus();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // User edits are copied into Text, except text equal to the placeholder. For example,
            // with placeholder "Name", typing exactly "Name" is treated as the placeholder and
            // leaves Text unchanged.
            if(this.txtName.Text != this.Text &&
                this.txtName.Text != this.PlaceholderText)
            {
                this.Text = this.txtName.Text;
            }
        }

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
            this.components = new System.ComponentModel.Container();
            this.lblName = new Label();
            this.panel1 = new Panel();
            this.pbImage = new PictureBox();
            this.buttonForClick = new Button();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.txtName = new TextBox();
            this.btnOpenContextMenu = new Button();
            this.timerHover = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.pbImage).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Dock = DockStyle.Fill;
            this.lblName.Location = new Point(0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(198, 26);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Name";
            this.lblName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.pbImage);
            this.panel1.Controls.Add(this.buttonForClick);
            this.panel1.Location = new Point(2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(226, 141);
            this.panel1.TabIndex = 0;
            // 
            // pbImage
            // 
            this.pbImage.Dock = DockStyle.Fill;
            this.pbImage.Location = new Point(0, 0);
            this.pbImage.Name = "pbImage";
            this.pbImage.Padding = new Padding(1);
            this.pbImage.Size = new Size(226, 141);
            this.pbImage.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbImage.TabIndex = 0;
            this.pbImage.TabStop = false;
            this.pbImage.Click += new EventHandler(this.pbImage_Click);
            // 
            // buttonForClick
            // 
            this.buttonForClick.Dock = DockStyle.Fill;
            this.buttonForClick.Location = new Point(0, 0);
            this.buttonForClick.Name = "buttonForClick";
            this.buttonForClick.Size = new Size(226, 141);
            this.buttonForClick.TabIndex = 0;
            this.buttonForClick.Text = "Button to click";
            this.buttonForClick.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.btnOpenContextMenu);
            this.panel2.Location = new Point(2, 145);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(226, 26);
            this.panel2.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtName);
            this.panel3.Controls.Add(this.lblName);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(198, 26);
            this.panel3.TabIndex = 1;
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtName.Location = new Point(0, 0);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(198, 25);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "Name";
            this.txtName.TextAlign = HorizontalAlignment.Center;
            this.txtName.Visible = false;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            this.txtName.KeyPress += new KeyPressEventHandler(this.txtName_KeyPress);
            // 
            // btnOpenContextMenu
            // 
            this.btnOpenContextMenu.BackColor = Color.Transparent;
            this.btnOpenContextMenu.Dock = DockStyle.Right;
            this.btnOpenContextMenu.FlatAppearance.BorderSize = 0;
            this.btnOpenContextMenu.FlatStyle = FlatStyle.Flat;
            this.btnOpenContextMenu.Image = Properties.Resources.Expand_16x16;
            this.btnOpenContextMenu.Location = new Point(198, 0);
            this.btnOpenContextMenu.Name = "btnOpenContextMenu";
            this.btnOpenContextMenu.Size = new Size(28, 26);
            this.btnOpenContextMenu.TabIndex = 0;
            this.btnOpenContextMenu.UseVisualStyleBackColor = false;
            this.btnOpenContextMenu.Click += new EventHandler(this.btnOpenContextMenu_Click);
            // 
            // timerHover
            // 
            this.timerHover.Tick += new EventHandler(this.timerHover_Tick);
            // 
            // ThumbnailCtl
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = "ThumbnailCtl";
            this.Padding = new Padding(2);
            this.Size = new Size(230, 173);
            this.MouseEnter += new EventHandler(this.OnControl_MouseEnter);
            this.MouseLeave += new EventHandler(this.OnControl_MouseLeave);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)this.pbImage).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
