using System.Security.AccessControl;
using System.Security.Principal;

namespace LANNELIO;

/// <summary>
/// User group that <see cref="ApplicationPaths.CreateDirectory(string, AccessedUser, FileRights, bool)"/> grants access to.
/// Values are those of <see cref="WellKnownSidType"/>.
/// </summary>
public enum AccessedUser
{
    CurrentUser = WellKnownSidType.InteractiveSid,
    AuthenticatedUserSid = WellKnownSidType.AuthenticatedUserSid,
}

/// <summary>
/// Rights granted by <see cref="ApplicationPaths.CreateDirectory(string, AccessedUser, FileRights, bool)"/>.
/// Values are those of <see cref="FileSystemRights"/>.
/// </summary>
public enum FileRights
{
    ReadWrite = FileSystemRights.Read | FileSystemRights.Write,
    FullControl = FileSystemRights.FullControl,
}
