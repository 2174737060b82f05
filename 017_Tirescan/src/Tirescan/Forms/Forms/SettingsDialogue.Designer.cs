using Cyotek.Windows.Forms;
using System.Drawing;
using System.Windows.Forms;


namespace Tirescan.Forms.Forms;


partial class SettingsDialogue
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.NumericUpDown pixelSizeNum;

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
        this.pixelSizeNum = new System.Windows.Forms.NumericUpDown();
        ((System.ComponentModel.ISupportInitialize)(this.pixelSizeNum)).BeginInit();
        this.SuspendLayout();
        // 
        // pixelSizeNum
        // 
        this.pixelSizeNum.DecimalPlaces = 3;
        this.pixelSizeNum.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
        this.pixelSizeNum.Location = new System.Drawing.Point(112, 85);
        this.pixelSizeNum.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
        this.pixelSizeNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
        this.pixelSizeNum.Name = "pixelSizeNum";
        this.pixelSizeNum.Size = new System.Drawing.Size(92, 23);
        this.pixelSizeNum.TabIndex = 13;
        this.pixelSizeNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            196608});
        // 
        // SettingsDialogue
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(543, 507);
        this.Controls.Add(this.pixelSizeNum);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SettingsDialogue";
        this.Text = "Settings";
        ((System.ComponentModel.ISupportInitialize)(this.pixelSizeNum)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion




}
