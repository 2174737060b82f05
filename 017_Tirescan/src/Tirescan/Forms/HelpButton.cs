/*
 * A borderless button whose HelpText is kept as its own ToolTip text, so reading or writing the
 * property reads or writes the tooltip. A click shows that text at once, without waiting for a
 * hover.
 */
using System.ComponentModel.Design;
using System.Resources;
using System.ComponentModel;
using System.Drawing.Design;

namespace Tirescan.Forms
{
    public class HelpButton : Button
    {
        ToolTip toolTip;
        private IContainer components;

        [Browsable(true)]
        [Localizable(true)]
        [EditorAttribute(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public string HelpText
        {
            get { return toolTip.GetToolTip(this); }
            set { toolTip.SetToolTip(this, value); }
        }

        public HelpButton() : base()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent, so the empty caption replaces any Text that
            // ApplyResources assigned.
            Text = "";
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HelpButton));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // HelpButton
            // 
            this.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            string text = toolTip.GetToolTip(this);
            toolTip.Show(text, this);
        }
        public override string ToString()
        {
            return $"{{{nameof(HelpText)} = \"{HelpText}\"}}";
        }
    }
}
