/*
 * Dialog base with OK, Cancel and Apply buttons whose visibility and captions are exposed as
 * designer properties. Clicks go through overridable On...Pressed methods: OK and Cancel set
 * DialogResult and close a modeless dialog, and Apply does nothing unless overridden.
 */
using System.ComponentModel;
using System;

namespace Tirescan.Forms {
    public partial class DefaultButtonDialog : DefaultDialog {
        private bool _showOkButton = true;
        private bool _showCancelButton = true;
        private bool _showApplyButton = false;

        /// <summary>
        /// Each Show flag keeps its own field and also sets the button's Visible. The getter then
        /// reports the requested state even while the form is hidden, when a child's Visible reads
        /// false.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowOkButton { get => _showOkButton; set { _showOkButton = value; this.btnOk.Visible = value; } }
        [DefaultValue(true)]
        public bool ShowCancelButton { get => _showCancelButton; set { _showCancelButton = value; this.btnCancel.Visible = value; } }
        [DefaultValue(false)]
        public bool ShowApplyButton { get => _showApplyButton; set { _showApplyButton = value; this.btnApply.Visible = value; } }

        /// <summary>
        /// The captions have no field; they read and write the button's Text directly.
        /// </summary>
        [DefaultValue("OK")]
        [Localizable(true)]
        public string OkButtonText { get => this.btnOk.Text; set => this.btnOk.Text = value; }
        [DefaultValue("Cancel")]
        [Localizable(true)]
        public string CancelButtonText { get => this.btnCancel.Text; set => this.btnCancel.Text = value; }
        [DefaultValue("Apply")]
        [Localizable(true)]
        public string ApplyButtonText { get => this.btnApply.Text; set => this.btnApply.Text = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.Button ButtonOk => this.btnOk;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.Button ButtonCancel => this.btnCancel;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.Button ButtonApply => this.btnApply;

        public DefaultButtonDialog()
            : base() {
            // InitializeComponent must run first, because the Show and Text properties dereference
            // the button fields, which are null until it creates them.
            InitializeComponent();

            this.ShowApplyButton = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        }

        protected virtual void OnOkPressed() {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // A modal dialog ends as soon as DialogResult is set, so Close is only needed for one
            // shown modelessly.
            if (this.Modal) {
                // pass
            } else {
                this.Close();
            }
        }

        protected virtual void OnCancelPressed() {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            if (this.Modal) {
                // pass
            } else {
                this.Close();
            }
        }

        /// <summary>
        /// Here the dialog stays open and its result unchanged unless a subclass overrides this.
        /// </summary>
        protected virtual void OnApplyPressed() {
            // pass
        }

        private void btnOk_Click(object sender, EventArgs e) {
            this.OnOkPressed();
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            this.OnCancelPressed();
        }

        private void btnApply_Click(object sender, EventArgs e) {
            this.OnApplyPressed();
        }
    }
}
