/*
 * Asks for a password and closes with DialogResult.OK when the password is accepted.
 * PasswordEntered subscribers decide first, and otherwise the entry is checked against a list of
 * allowed passwords given to the constructor. A rejected entry shows the red warning until the
 * text is edited again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Tirescan.Forms;

public class LoginDlg : DefaultDialog
{
  public string EnteredPassword { get => txtPw.Text; set => txtPw.Text = value; }

  public string DescriptionText { get => lblDescription.Text; set => lblDescription.Text = value; }

  public string PasswordWrongMessage { get => lblWrongPassword.Text; set => lblWrongPassword.Text = value; }

  public string OkButtonText { get => btnLogin.Text; set => btnLogin.Text = value; }

  /// <summary>
  /// False for a null or empty list.
  /// </summary>
  public bool IsInCompareMode => passwordsToCompare != null && passwordsToCompare.Any();

  public event PasswordEventHandler PasswordEntered;
  private IEnumerable<string> passwordsToCompare;

  private IContainer components;
  private TsTextBox txtPw;
  private Label lblDescription;
  private Button btnLogin;
  private Label lblWrongPassword;
  private DropShadowPanel panel1;
  private TableLayoutPanel tableLayoutPanel1;

  public LoginDlg()
  {
    InitializeComponent();
  }

  public LoginDlg(IEnumerable<string> passwordsToCompare)
    : this()
  {
    this.passwordsToCompare = passwordsToCompare;
  }

  protected override void OnShown(EventArgs e)
  {
    base.OnShown(e);
    txtPw.Focus();
    txtPw.SelectAll();
  }

  private void btnLogin_Click(object sender, EventArgs e)
  {
    bool passwordIsCorrect = false, passwordGiven = false;
    if (PasswordEntered != null)
    {
      PasswordEventArgs args = new PasswordEventArgs(EnteredPassword);
      PasswordEntered?.Invoke(this, args);
      // PasswordEventArgs starts IsPasswordCorrect at false, so a subscriber that leaves it alone
      // rejects the entry and the list is skipped; only a handler that sets it to null hands the
      // decision to the list.
      passwordGiven = args.IsPasswordCorrect != null;
      if (args.IsPasswordCorrect != null)
      {
        passwordIsCorrect = args.IsPasswordCorrect.Value;
      }
    }

    // With no handler and no list, passwordIsCorrect stays false, so every entry is rejected; the
    // list match is exact and case-sensitive.
    if (!passwordGiven && passwordsToCompare != null)
    {
      passwordIsCorrect = passwordsToCompare.Contains(EnteredPassword);
    }

    if (passwordIsCorrect)
    {
      DialogResult = DialogResult.OK;
      return;
    }
    
    // Blocks the UI thread for half a second before the warning appears.
    Thread.Sleep(500);
    lblWrongPassword.Visible = true;
  }
  private void txtPw_TextChanged(object sender, EventArgs e)
  {
    lblWrongPassword.Visible = false;
  }

  private void txtPw_KeyPress(object sender, KeyPressEventArgs e)
  {
    // 27 is the Escape character; the key is consumed and the form closes without DialogResult
    // being set to OK.
    if (e.KeyChar == 27) // Esc
    {
      e.Handled = true;
      Close();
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
    ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginDlg));
    txtPw = new TsTextBox();
    lblDescription = new Label();
    btnLogin = new Button();
    lblWrongPassword = new Label();
    panel1 = new DropShadowPanel();
    tableLayoutPanel1 = new TableLayoutPanel();
    panel1.SuspendLayout();
    tableLayoutPanel1.SuspendLayout();
    SuspendLayout();
    // txtPw
    txtPw.AcceptsReturn = true;
    txtPw.BorderColor = SystemColors.Window;
    resources.ApplyResources(txtPw, "txtPw");
    panel1.SetEnableShadow(txtPw, true);
    txtPw.Name = "txtPw";
    panel1.SetShadowWidth(txtPw, 3);
    txtPw.TextChanged += txtPw_TextChanged;
    txtPw.KeyPress += txtPw_KeyPress;
    // lblDescription
    resources.ApplyResources(lblDescription, "lblDescription");
    lblDescription.Name = "lblDescription";
    // btnLogin
    resources.ApplyResources(btnLogin, "btnLogin");
    btnLogin.Name = "btnLogin";
    btnLogin.UseVisualStyleBackColor = true;
    btnLogin.Click += btnLogin_Click;
    // lblWrongPassword
    resources.ApplyResources(lblWrongPassword, "lblWrongPassword");
    lblWrongPassword.ForeColor = Color.Red;
    lblWrongPassword.Name = "lblWrongPassword";
    // panel1
    resources.ApplyResources(panel1, "panel1");
    panel1.Controls.Add(txtPw);
    panel1.Name = "panel1";
    // tableLayoutPanel1
    resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
    tableLayoutPanel1.Controls.Add(lblWrongPassword, 1, 3);
    tableLayoutPanel1.Controls.Add(btnLogin, 1, 2);
    tableLayoutPanel1.Controls.Add(panel1, 1, 1);
    tableLayoutPanel1.Controls.Add(lblDescription, 1, 0);
    tableLayoutPanel1.Name = "tableLayoutPanel1";
    // LoginDlg
    AcceptButton = btnLogin;
    resources.ApplyResources(this, "$this");
    AutoScaleMode = AutoScaleMode.Font;
    Controls.Add(tableLayoutPanel1);
    ForeColor = Color.FromArgb(60, 60, 60);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    Name = "LoginDlg";
    panel1.ResumeLayout(false);
    panel1.PerformLayout();
    tableLayoutPanel1.ResumeLayout(false);
    tableLayoutPanel1.PerformLayout();
    ResumeLayout(false);
    PerformLayout();
  }
}
