/*
 * Carries an entered password to PasswordEntered handlers, which answer through IsPasswordCorrect:
 * true or false decides, while null defers to LoginDlg's list.
 */
using System;

namespace Tirescan.Forms;

public delegate void PasswordEventHandler(object sender, PasswordEventArgs e);

public class PasswordEventArgs : EventArgs
{
  public string EnteredPassword { get; } = string.Empty;

  public bool? IsPasswordCorrect { get; set; } = false;

  public PasswordEventArgs(string enteredPassword)
  {
    EnteredPassword = enteredPassword;
  }
}
