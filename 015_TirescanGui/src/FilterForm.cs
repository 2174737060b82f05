/*
 * Collects two median step widths and a filter restriction for a caller that reads MedianAxial,
 * MedianRadial and FilterRestriction once the dialog returns OK. The two medians are kept only in
 * numeric text boxes, whose upper limit comes from the measurement settings. The restriction is
 * worked out from three radio buttons. Two owner-drawn tooltips explain each median with an image
 * above the help text: their Popup handlers set the size first, and their Draw handlers then paint
 * into it. Clicking a help label shows its tooltip straight away.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Tirescan.Core;

namespace Tirescan.Gui
{
    public class FilterForm : DefaultDialogButtonForm
    {
        /// <summary>
        /// No backing field: the property reads and writes the text box directly, so it always
        /// matches what the user currently sees.
        /// </summary>
        public double MedianAxial // aka Median Width
        {
            get { return numMedianAxial.Value; }
            set { numMedianAxial.Value = value; }
        }

        public double MedianRadial // aka Median Circumference
        {
            get { return numMedianRadial.Value; }
            set { numMedianRadial.Value = value; }
        }

        /// <summary>
        /// NotLower is checked before NotHigher; if neither is checked, including the designer
        /// default of radioFilterNoRestriction, the result is NoRestriction.
        /// </summary>
        public FilterRestriction FilterRestriction
        {
            get
            {
                if (radioFilterNotLower.Checked) 
                    return FilterRestriction.NotLower;

                if (radioFilterNotHigher.Checked)
                    return FilterRestriction.NotHigher;

                return FilterRestriction.NoRestriction;
            }
        }

        public FilterForm()
        {
            InitializeComponent();
            // Both values are reset to 0, then the designer's Maximum of 120 is replaced with the
            // configured millimetre limits.
            MedianAxial = 0;
            MedianRadial = 0;
            numMedianAxial.Maximum = Properties.MeasurementSettings.Default.StepWidthMedianAxialMaxMM;
            numMedianRadial.Maximum = Properties.MeasurementSettings.Default.StepWidthMedianRadialMaxMM;
        }

        protected override void OnOkPressed()
        {
            base.OnOkPressed();

            // Setting DialogResult after the base handler lets a modal ShowDialog caller see OK
            // and then read the properties.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Paints the image 10 px from the top-left corner and places the text in a rectangle
        /// directly below it, 20 px wider than the image. For example, a 200×150 image gives a text
        /// area 220 px wide starting at y = 160.
        /// </summary>
        private void DrawTooltipWithImage(DrawToolTipEventArgs drawEventArgs, Image image)
        {
            drawEventArgs.DrawBackground();
            drawEventArgs.DrawBorder();

            // The 20 px matches the 10 px margin on each side that the Popup handlers reserve.
            int width = 20 + image.Width;

            // remarks: Since a Tooltip gets redrawn each time, there is no need to dispose the GDI+ Bitmap
            drawEventArgs.Graphics.DrawImage(image, 10, 10);

            // Align text up, so that there is no need to dispose a variable GDI+ font
            int offsetTop = image.Height + 10;

            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Near;

                RectangleF rectangle = new RectangleF(0, offsetTop, width, Properties.Resources.Envelope_circumference.Height);
                drawEventArgs.Graphics.DrawString(drawEventArgs.ToolTipText,
                    drawEventArgs.Font ?? this.Font, new SolidBrush(this.ForeColor), rectangle, format);
            }
        }

        /// <summary>
        /// Sets the size before Draw runs. For example, a 200×150 image gives a 220×195 tooltip,
        /// leaving the space below the image for the text.
        /// </summary>
        private void toolTipCrossways_Popup(object sender, PopupEventArgs e)
        {
            // calculate the needed size to show the tooltip with image
            int width = Properties.Resources.Envelope_crossways.Width + 20; // 10 px left and right distance
            int height = Properties.Resources.Envelope_crossways.Height + 45; // 10 px above and 25 px distance between image and text
            
            e.ToolTipSize = new Size(width, height);
        }

        private void toolTipCrossways_Draw(object sender, DrawToolTipEventArgs e)
        {
            DrawTooltipWithImage(e, Properties.Resources.Envelope_crossways);
        }
 
        /// <summary>
        /// Uses the same sizing rule as the crossways tooltip, applied to the circumference image.
        /// </summary>
        private void toolTipCircumference_Popup(object sender, PopupEventArgs e)
        {
            // calculate the needed size to show the tooltip with image
            int width = Properties.Resources.Envelope_circumference.Width + 20; // 10 px left and right distance
            int height = Properties.Resources.Envelope_circumference.Height + 45; // 10 px above and 25 px distance between image and text
            
            e.ToolTipSize = new Size(width, height);
        
        }
        private void toolTipCircumference_Draw(object sender, DrawToolTipEventArgs e)
        {
            DrawTooltipWithImage(e, Properties.Resources.Envelope_circumference);
        }

        /// <summary>
        /// Shows the text registered for this label on this tooltip, so a click works as well as
        /// hovering; senders that are not Controls are ignored.
        /// </summary>
        private void lblFilterCrosswaysInfo_Click(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                toolTipCrossways.Show(toolTipCrossways.GetToolTip(control), control);
            }
        }

        private void lblFilterCircumferenceInfo_Click(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                toolTipCircumference.Show(toolTipCircumference.GetToolTip(control), control);
            }
        }

        private System.ComponentModel.IContainer components;
        private Forms.NumericTextBox numMedianAxial;
        private Forms.NumericTextBox numMedianRadial;
        private Label label3;
        private Label label4;
        private GroupBox groupBox2;
        private Label label1;
        private Label label2;
        private Label lblFilterCircumferenceInfo;
        private Label lblFilterCrosswaysInfo;
        private ToolTip toolTipCircumference;
        private ToolTip toolTipCrossways;
        /// <summary>
        /// The container owns both tooltips, because they were constructed with it, so disposing it
        /// releases them as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterForm));
            label3 = new Label();
            label4 = new Label();
            groupBox2 = new GroupBox();
            lblFilterCircumferenceInfo = new Label();
            lblFilterCrosswaysInfo = new Label();
            label2 = new Label();
            label1 = new Label();
            numMedianAxial = new Tirescan.Forms.NumericTextBox();
            numMedianRadial = new Tirescan.Forms.NumericTextBox();
            toolTipCircumference = new ToolTip(components);
            toolTipCrossways = new ToolTip(components);
            radioFilterNoRestriction = new RadioButton();
            radioFilterNotLower = new RadioButton();
            radioFilterNotHigher = new RadioButton();
            groupBox1 = new GroupBox();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(lblFilterCircumferenceInfo);
            groupBox2.Controls.Add(lblFilterCrosswaysInfo);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(numMedianAxial);
            groupBox2.Controls.Add(numMedianRadial);
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // lblFilterCircumferenceInfo
            // 
            lblFilterCircumferenceInfo.Image = Properties.Resources.Help_16x16;
            resources.ApplyResources(lblFilterCircumferenceInfo, "lblFilterCircumferenceInfo");
            lblFilterCircumferenceInfo.Name = "lblFilterCircumferenceInfo";
            toolTipCircumference.SetToolTip(lblFilterCircumferenceInfo, resources.GetString("lblFilterCircumferenceInfo.ToolTip"));
            lblFilterCircumferenceInfo.Click += new EventHandler(lblFilterCircumferenceInfo_Click);
            // 
            // lblFilterCrosswaysInfo
            // 
            lblFilterCrosswaysInfo.Image = Properties.Resources.Help_16x16;
            resources.ApplyResources(lblFilterCrosswaysInfo, "lblFilterCrosswaysInfo");
            lblFilterCrosswaysInfo.Name = "lblFilterCrosswaysInfo";
            toolTipCrossways.SetToolTip(lblFilterCrosswaysInfo, resources.GetString("lblFilterCrosswaysInfo.ToolTip"));
            lblFilterCrosswaysInfo.Click += new EventHandler(lblFilterCrosswaysInfo_Click);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            toolTipCircumference.SetToolTip(label2, resources.GetString("label2.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            toolTipCrossways.SetToolTip(label1, resources.GetString("label1.ToolTip"));
            // 
            // numMedianAxial
            // 
            numMedianAxial.EmptyValue = 0D;
            resources.ApplyResources(numMedianAxial, "numMedianAxial");
            numMedianAxial.Maximum = 120D;
            numMedianAxial.Minimum = 0D;
            numMedianAxial.Name = "numMedianAxial";
            numMedianAxial.Value = 0D;
            // 
            // numMedianRadial
            // 
            numMedianRadial.EmptyValue = 0D;
            resources.ApplyResources(numMedianRadial, "numMedianRadial");
            numMedianRadial.Maximum = 120D;
            numMedianRadial.Minimum = 0D;
            numMedianRadial.Name = "numMedianRadial";
            numMedianRadial.Value = 0D;
            // 
            // toolTipCircumference
            // 
            toolTipCircumference.AutomaticDelay = 0;
            toolTipCircumference.AutoPopDelay = 10000;
            toolTipCircumference.InitialDelay = 0;
            toolTipCircumference.OwnerDraw = true;
            toolTipCircumference.ReshowDelay = 100;
            toolTipCircumference.Draw += toolTipCircumference_Draw;
            toolTipCircumference.Popup += toolTipCircumference_Popup;
            // 
            // toolTipCrossways
            // 
            toolTipCrossways.AutomaticDelay = 0;
            toolTipCrossways.AutoPopDelay = 10000;
            toolTipCrossways.InitialDelay = 0;
            toolTipCrossways.OwnerDraw = true;
            toolTipCrossways.ReshowDelay = 100;
            toolTipCrossways.Draw += toolTipCrossways_Draw;
            toolTipCrossways.Popup += toolTipCrossways_Popup;
            // 
            // radioFilterNoRestriction
            // 
            resources.ApplyResources(radioFilterNoRestriction, "radioFilterNoRestriction");
            radioFilterNoRestriction.Checked = true;
            radioFilterNoRestriction.Name = "radioFilterNoRestriction";
            radioFilterNoRestriction.TabStop = true;
            radioFilterNoRestriction.UseVisualStyleBackColor = true;
            // 
            // radioFilterNotLower
            // 
            resources.ApplyResources(radioFilterNotLower, "radioFilterNotLower");
            radioFilterNotLower.Name = "radioFilterNotLower";
            radioFilterNotLower.TabStop = true;
            radioFilterNotLower.UseVisualStyleBackColor = true;
            // 
            // radioFilterNotHigher
            // 
            resources.ApplyResources(radioFilterNotHigher, "radioFilterNotHigher");
            radioFilterNotHigher.Name = "radioFilterNotHigher";
            radioFilterNotHigher.TabStop = true;
            radioFilterNotHigher.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(radioFilterNoRestriction);
            groupBox1.Controls.Add(radioFilterNotHigher);
            groupBox1.Controls.Add(radioFilterNotLower);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // FilterForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            CancelButton = null;
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "FilterForm";
            Controls.SetChildIndex(groupBox2, 0);
            Controls.SetChildIndex(groupBox1, 0);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// These radio buttons are read only by the FilterRestriction getter.
        /// </summary>
        private RadioButton radioFilterNoRestriction;
        private RadioButton radioFilterNotLower;
        private RadioButton radioFilterNotHigher;
        private GroupBox groupBox1;
    }
}
