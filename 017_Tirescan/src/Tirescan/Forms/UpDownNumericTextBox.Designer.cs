namespace Tirescan.Forms;

partial class UpDownNumericTextBox {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        components = new System.ComponentModel.Container();
        btnUp = new TouchButton();
        btnDown = new TouchButton();
        timerMouseDown = new System.Windows.Forms.Timer(components);
        tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        numNumber = new NumericTextBox();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // btnUp
        // 
        btnUp.FlatAppearance.BorderSize = 0;
        btnUp.Font = new System.Drawing.Font("Courier New", 13F);
        btnUp.Location = new System.Drawing.Point(63, 0);
        btnUp.Margin = new System.Windows.Forms.Padding(0);
        btnUp.Name = "btnUp";
        btnUp.Size = new System.Drawing.Size(25, 25);
        btnUp.TabIndex = 2;
        btnUp.TabStop = false;
        btnUp.Text = "+";
        btnUp.UseVisualStyleBackColor = true;
        btnUp.Click += btnUp_Click;
        btnUp.LostFocus += BtnUpAndDown_LostFocus;
        btnUp.MouseDown += btnUp_MouseDown;
        btnUp.MouseUp += btnUp_MouseUp;
        // 
        // btnDown
        // 
        btnDown.FlatAppearance.BorderSize = 0;
        btnDown.Font = new System.Drawing.Font("Courier New", 13F);
        btnDown.Location = new System.Drawing.Point(0, 0);
        btnDown.Margin = new System.Windows.Forms.Padding(0);
        btnDown.Name = "btnDown";
        btnDown.Size = new System.Drawing.Size(25, 25);
        btnDown.TabIndex = 1;
        btnDown.TabStop = false;
        btnDown.Text = "-";
        btnDown.UseVisualStyleBackColor = true;
        btnDown.Click += btnDown_Click;
        btnDown.LostFocus += BtnUpAndDown_LostFocus;
        btnDown.MouseDown += btnDown_MouseDown;
        btnDown.MouseUp += btnDown_MouseUp;
        // 
        // timerMouseDown
        // 
        timerMouseDown.Interval = 25;
        timerMouseDown.Tick += timerMouseDown_Tick;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 3;
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        tableLayoutPanel1.Controls.Add(btnUp, 2, 0);
        tableLayoutPanel1.Controls.Add(numNumber, 1, 0);
        tableLayoutPanel1.Controls.Add(btnDown, 0, 0);
        tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel1.Size = new System.Drawing.Size(88, 25);
        tableLayoutPanel1.TabIndex = 3;
        // 
        // numNumber
        // 
        numNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        numNumber.BorderColor = System.Drawing.Color.Silver;
        numNumber.KeepFocusOnEnter = true;
        numNumber.Location = new System.Drawing.Point(25, 0);
        numNumber.Margin = new System.Windows.Forms.Padding(0);
        numNumber.Maximum = 0D;
        numNumber.Minimum = 0D;
        numNumber.Name = "numNumber";
        numNumber.Size = new System.Drawing.Size(38, 25);
        numNumber.TabIndex = 0;
        numNumber.Text = "0";
        numNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        numNumber.ValidateOnEnter = true;
        numNumber.Value = 0D;
        numNumber.ValueChanged += numNumber_ValueChanged;
        numNumber.SizeChanged += numNumber_SizeChanged;
        numNumber.Enter += numNumber_Enter;
        numNumber.KeyDown += OnKeyDown;
        numNumber.KeyPress += OnKeyPress;
        numNumber.KeyUp += OnKeyUp;
        // 
        // UpDownNumericTextBox
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(tableLayoutPanel1);
        Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        Name = "UpDownNumericTextBox";
        Size = new System.Drawing.Size(88, 25);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
    private TouchButton btnUp;
    private TouchButton btnDown;
    private NumericTextBox numNumber;
    private System.Windows.Forms.Timer timerMouseDown;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
}
