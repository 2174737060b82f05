/*
 * Carries the outcome of a license check: the resulting license state plus an optional exception,
 * which ThrowIfError rethrows when present.
 */
using System;
using LANNELIO.Database;

namespace Tirescan.Gui;

public class LicenseCheckResult
{
  public LicenseState LicenseState { get; }
  public Exception? Error { get; }

  public LicenseCheckResult(LicenseState licenseState)
  {
    LicenseState = licenseState;
  }

  public LicenseCheckResult(LicenseState licenseState, Exception? error) : this(licenseState)
  {
    Error = error;
  }

  public void ThrowIfError()
  {
    if(Error != null)
    {
      throw Error;
    }
  }
}
