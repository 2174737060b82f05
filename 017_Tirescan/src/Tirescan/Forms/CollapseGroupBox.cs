/*
 * Turns a GroupBox into a collapsible panel whose title strip and corner link label toggle the
 * Collapsed property, which shrinks the box to a strip one font line tall and later restores the
 * remembered height. Mouse down, move and click handlers cooperate through the press point and a
 * drag flag so a drag in the title does not toggle. AutoSize requests are kept separately and only
 * applied while expanded. Each change of Collapsed updates the link text and image, then raises
 * PropertyChanged and CollapsedChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Tirescan.Forms.Properties;

using LinkLabel = System.Windows.Forms.LinkLabel;
using LinkBehavior = System.Windows.Forms.LinkBehavior;
using Image = System.Drawing.Image;
using Resources = Tirescan.Forms.Properties.Resources;

namespace Tirescan.Forms
{
    public class CollapseGroupBox : GroupBox, INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Height saved on the last collapse and restored on expand.
        /// </summary>
        private int expandHeight;
        /// <summary>
        /// Font.Height + 4, recomputed from the constructor and when Font is set.
        /// </summary>
        private int collapsedHeight;
        private string _collapseText = Strings.Collapse;
        private string _expandText = Strings.Expand;
        private bool mouseMovedWhileClick;
        /// <summary>
        /// Point.Empty means no button is held; OnMouseMove only checks for a drag while this is
        /// set.
        /// </summary>
        private Point mouseDownPoint;

        private IContainer components;
        private LinkLabel linkExpandCollapse;

        #endregion Variables


        #region Properties

        private bool _collapsed;
        [DefaultValue(false)]
        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                if (_collapsed != value)
                {
                    // Only the expanded height is remembered, so collapsing then expanding returns
                    // to the height the user last had.
                    if (!_collapsed)
                        expandHeight = Height;

                    _collapsed = value;
                    // AutoSize is switched off before the height changes, so an auto-sizing box
                    // cannot override the fixed collapsed height.
                    UpdateAutoSize();

                    if (value)
                        Height = collapsedHeight;
                    else
                        Height = expandHeight;

                    UpdateCollapseExpandLink();

                    RaisePropertyChanged(nameof(Collapsed));
                    CollapsedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }


        [Localizable(true)]
        public string CollapseText
        {
            get { return _collapseText; }
            set
            {
                _collapseText = value;
                UpdateCollapseExpandLink();
            }
        }

        [Localizable(true)]
        public string ExpandText
        {
            get { return _expandText; }
            set
            {
                _expandText = value;
                UpdateCollapseExpandLink();
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                // Only the stored collapsed height changes; a box that is already collapsed keeps
                // its current height until it is toggled again.
                UpdateCollapsedSize();
            }
        }


        /// <summary>
        /// Holds the AutoSize value the caller asked for, while base.AutoSize holds the value in
        /// effect, which is forced to false while collapsed.
        /// </summary>
        private bool _autoSizeSetted;
        [DefaultValue(false)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set
            {
                if (value != _autoSizeSetted)
                {
                    _autoSizeSetted = value;
                    UpdateAutoSize();
                }
            }
        }
        #endregion Properties


        #region Events

        public event EventHandler CollapsedChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events


        #region Ctor

        public CollapseGroupBox()
        {
            InitializeComponent();

            linkExpandCollapse.Text = Strings.Collapse;
            linkExpandCollapse.Image = Resources.Up_16x16;

            // Sets the link to the expanded look, overriding the "Expand" text and image set by
            // InitializeComponent.
            UpdateCollapsedSize();
        }

        #endregion Ctor


        #region Methods

        protected void UpdateAutoSize()
        {
            if (Collapsed)
            {
                base.AutoSize = false;
            }
            else
                base.AutoSize = _autoSizeSetted;
        }

        protected void UpdateCollapseExpandLinkPosition()
        {
            // Right-aligns the link inside its right margin; with Width 225, link width 63 and
            // margin 10, Left is 152.
            linkExpandCollapse.Left =
                Width - linkExpandCollapse.Width - linkExpandCollapse.Margin.Right;
        }

        protected virtual void UpdateCollapseExpandLink()
        {
            if (Collapsed)
            {
                linkExpandCollapse.Text = ExpandText;
                linkExpandCollapse.Image = Resources.Down_16x16;
            }
            else
            {
                linkExpandCollapse.Text = CollapseText;
                linkExpandCollapse.Image = Resources.Up_16x16;
            }
        }

        protected void UpdateCollapsedSize()
        {
            collapsedHeight = Font.Height + 4;
        }

        protected void ToggleCollapse()
        {
            Collapsed = !Collapsed;
        }

        private void linkExpandCollapse_SizeChanged(object sender, EventArgs e)
        {
            UpdateCollapseExpandLinkPosition();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateCollapseExpandLinkPosition();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // accept event only when the mouse was not moved while the button was pressed
                // to allow selecting test inside the text
                if (!mouseMovedWhileClick)
                {
                    // The clickable title band spans the full width and one font line from the
                    // top.
                    Rectangle titleRect = new Rectangle(0, 0, Width, Font.Height);
                    if (titleRect.Contains(e.Location))
                    {
                        ToggleCollapse();
                    }
                }
            }

        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseMovedWhileClick = false;
            mouseDownPoint = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mouseDownPoint = Point.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // if mouse is pressed and the is a drag, do not toggle collapse
            if (!mouseDownPoint.IsEmpty)
            {
                // Moves of more than 3 pixels on either axis count as a drag; a move from (10,5)
                // to (14,5) sets the flag, one to (13,5) does not.
                if (Math.Abs(e.X - mouseDownPoint.X) > 3 || Math.Abs(e.Y - mouseDownPoint.Y) > 3)
                {
                    mouseMovedWhileClick = true;
                }
            }
            base.OnMouseMove(e);
        }

        private void linkExpandCollapse_Click(object sender, EventArgs e)
        {
            ToggleCollapse();
        }

        protected void RaisePropertyChanged([CallerMemberName]string propertyName =  null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void linkExpandCollapse_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Gives keyboard users the same toggle as a click on the link.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space)
            {
                ToggleCollapse();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            linkExpandCollapse = new LinkLabel();
            SuspendLayout();
            //
            // linkExpandCollapse
            //
            linkExpandCollapse.ActiveLinkColor = Color.Purple;
            linkExpandCollapse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            linkExpandCollapse.AutoSize = true;
            linkExpandCollapse.Cursor = Cursors.Hand;
            linkExpandCollapse.Image = (Image)Resources.Down_16x16;
            linkExpandCollapse.ImageAlign = ContentAlignment.MiddleRight;
            linkExpandCollapse.LinkBehavior = LinkBehavior.NeverUnderline;
            linkExpandCollapse.Location = new Point(172, 0);
            linkExpandCollapse.Margin = new Padding(4, 0, 10, 0);
            linkExpandCollapse.Name = "linkExpandCollapse";
            linkExpandCollapse.Padding = new Padding(0, 0, 20, 0);
            linkExpandCollapse.Size = new Size(63, 13);
            linkExpandCollapse.TabIndex = 0;
            linkExpandCollapse.TabStop = true;
            linkExpandCollapse.Text = "Expand";
            linkExpandCollapse.TextAlign = ContentAlignment.MiddleCenter;
            linkExpandCollapse.SizeChanged += new EventHandler(linkExpandCollapse_SizeChanged);
            linkExpandCollapse.Click += new EventHandler(linkExpandCollapse_Click);
            linkExpandCollapse.PreviewKeyDown += new PreviewKeyDownEventHandler(linkExpandCollapse_PreviewKeyDown);
            //
            // CollapseGroupBox
            //
            Controls.Add(linkExpandCollapse);
            Size = new Size(225, 87);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Methods
    }
}
