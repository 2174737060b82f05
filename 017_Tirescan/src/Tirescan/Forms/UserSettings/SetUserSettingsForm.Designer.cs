namespace Tirescan.Forms.UserSettings;

partial class SetUserSettingsForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        this.checkBoxAlgViz = new System.Windows.Forms.CheckBox();
        this.checkBoxAlgRun = new System.Windows.Forms.CheckBox();
        this.checkBoxCollectData = new System.Windows.Forms.CheckBox();
        this.checkBoxCartesian = new System.Windows.Forms.CheckBox();
        this.buttonUpdate = new System.Windows.Forms.Button();
        this.checkBoxGlobalLocal = new System.Windows.Forms.CheckBox();
        this.upDownTolerance = new System.Windows.Forms.NumericUpDown();
        this.labelSearchTolerance = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.upDownTolerance)).BeginInit();
        this.SuspendLayout();
        // 
        // checkBoxAlgViz
        // 
        this.checkBoxAlgViz.AutoSize = true;
        this.checkBoxAlgViz.Checked = true;
        this.checkBoxAlgViz.CheckState = System.Windows.Forms.CheckState.Checked;
        this.checkBoxAlgViz.Location = new System.Drawing.Point(12, 7);
        this.checkBoxAlgViz.Name = "checkBoxAlgViz";
        this.checkBoxAlgViz.Size = new System.Drawing.Size(109, 19);
        this.checkBoxAlgViz.TabIndex = 0;
        this.checkBoxAlgViz.Text = "AlgorithmVizap";
        this.checkBoxAlgViz.UseVisualStyleBackColor = true;
        // 
        // checkBoxAlgRun
        // 
        this.checkBoxAlgRun.AutoSize = true;
        this.checkBoxAlgRun.Location = new System.Drawing.Point(12, 32);
        this.checkBoxAlgRun.Name = "checkBoxAlgRun";
        this.checkBoxAlgRun.Size = new System.Drawing.Size(124, 19);
        this.checkBoxAlgRun.TabIndex = 1;
        this.checkBoxAlgRun.Text = "AlgorithmRunZap";
        this.checkBoxAlgRun.UseVisualStyleBackColor = true;
        // 
        // checkBoxCollectData
        // 
        this.checkBoxCollectData.AutoSize = true;
        this.checkBoxCollectData.Location = new System.Drawing.Point(12, 57);
        this.checkBoxCollectData.Name = "checkBoxCollectData";
        this.checkBoxCollectData.Size = new System.Drawing.Size(88, 19);
        this.checkBoxCollectData.TabIndex = 2;
        this.checkBoxCollectData.Text = "CollectData";
        this.checkBoxCollectData.UseVisualStyleBackColor = true;
        // 
        // checkBoxCartesian
        // 
        this.checkBoxCartesian.AutoSize = true;
        this.checkBoxCartesian.Location = new System.Drawing.Point(12, 82);
        this.checkBoxCartesian.Name = "checkBoxCartesian";
        this.checkBoxCartesian.Size = new System.Drawing.Size(87, 19);
        this.checkBoxCartesian.TabIndex = 3;
        this.checkBoxCartesian.Text = "Cartesian";
        this.checkBoxCartesian.UseVisualStyleBackColor = true;
        // 
        // buttonUpdate
        // 
        this.buttonUpdate.Location = new System.Drawing.Point(49, 198);
        this.buttonUpdate.Name = "buttonUpdate";
        this.buttonUpdate.Size = new System.Drawing.Size(75, 23);
        this.buttonUpdate.TabIndex = 4;
        this.buttonUpdate.Text = "Update";
        this.buttonUpdate.UseVisualStyleBackColor = true;
        this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
        // 
        // checkBoxGlobalLocal
        // 
        this.checkBoxGlobalLocal.AutoSize = true;
        this.checkBoxGlobalLocal.Location = new System.Drawing.Point(12, 107);
        this.checkBoxGlobalLocal.Name = "checkBoxGlobalLocal";
        this.checkBoxGlobalLocal.Size = new System.Drawing.Size(100, 19);
        this.checkBoxGlobalLocal.TabIndex = 5;
        this.checkBoxGlobalLocal.Text = "ShowGlobal";
        this.checkBoxGlobalLocal.UseVisualStyleBackColor = true;
        // 
        // upDownTolerance
        // 
        this.upDownTolerance.DecimalPlaces = 1;
        this.upDownTolerance.Location = new System.Drawing.Point(66, 163);
        this.upDownTolerance.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
        this.upDownTolerance.Name = "upDownTolerance";
        this.upDownTolerance.Size = new System.Drawing.Size(52, 23);
        this.upDownTolerance.TabIndex = 6;
        this.upDownTolerance.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
        // 
        // labelSearchTolerance
        // 
        this.labelSearchTolerance.AutoSize = true;
        this.labelSearchTolerance.Location = new System.Drawing.Point(12, 145);
        this.labelSearchTolerance.Name = "labelSearchTolerance";
        this.labelSearchTolerance.Size = new System.Drawing.Size(131, 15);
        this.labelSearchTolerance.TabIndex = 7;
        this.labelSearchTolerance.Text = "Maximum search error";
        // 
        // SetUserSettingsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(180, 233);
        this.Controls.Add(this.labelSearchTolerance);
        this.Controls.Add(this.upDownTolerance);
        this.Controls.Add(this.checkBoxGlobalLocal);
        this.Controls.Add(this.buttonUpdate);
        this.Controls.Add(this.checkBoxCartesian);
        this.Controls.Add(this.checkBoxCollectData);
        this.Controls.Add(this.checkBoxAlgRun);
        this.Controls.Add(this.checkBoxAlgViz);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SetUserSettingsForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Settings";
        ((System.ComponentModel.ISupportInitialize)(this.upDownTolerance)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    private System.Windows.Forms.CheckBox checkBoxAlgViz;
    private System.Windows.Forms.CheckBox checkBoxAlgRun;
    private System.Windows.Forms.CheckBox checkBoxCollectData;
    private System.Windows.Forms.CheckBox checkBoxCartesian;
    private System.Windows.Forms.Button buttonUpdate;
    private System.Windows.Forms.CheckBox checkBoxGlobalLocal;
    private System.Windows.Forms.NumericUpDown upDownTolerance;
    private System.Windows.Forms.Label labelSearchTolerance;
}
