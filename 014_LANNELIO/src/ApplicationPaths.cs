/*
 * Works out where the entry application keeps its files: a per-process temp folder, the
 * ProgramData, AppData and Documents folders, and the executable's own location. It can also
 * create those folders, optionally with an access rule for a well-known user group. Folder names
 * are built from the entry assembly's name and the company name in its file version info. Both are
 * re-read on every access, so the paths follow whichever assembly is the entry assembly. The
 * executable path is resolved once and cached in a static field. Path helpers make file names
 * valid and build relative paths.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Principal;
using LANNELIO.IO;
using Path = System.IO.Path;

namespace LANNELIO;

public class ApplicationPaths
{
    /// <summary>
    /// Assembly.GetEntryAssembly can return null, for example when managed code is started from
    /// unmanaged code; the dependent properties and path builders then fall back to null or empty
    /// names.
    /// </summary>
    public static Assembly ApplicationAssembly => Assembly.GetEntryAssembly();
    public static string ApplicationName => ApplicationAssembly?.GetName().Name;
    /// <summary>
    /// Reads CompanyName from the file version resource of the entry assembly's file on disk, so it
    /// is empty if that resource has no company entry.
    /// </summary>
    public static string CompanyName => ApplicationAssembly != null ? FileVersionInfo.GetVersionInfo(ApplicationAssembly.Location).CompanyName : string.Empty;

    public static string CreateValidWindowsPath(string originalPath, char replaceChar = '_')
    {
        // Null and empty input are returned unchanged, not replaced with a placeholder name.
        if (string.IsNullOrEmpty(originalPath))
        {
            return originalPath;
        }

        string path = originalPath;
        // The invalid-character set depends on the platform. On Windows it includes ':' and both
        // slashes, so "a:b/c" becomes "a_b_c". The result is therefore a single name segment, not
        // a path.
        foreach (var c in Path.GetInvalidFileNameChars())
        {
            path = path.Replace(c, replaceChar);
        }

        return path;
    }

    /// <summary>
    /// Returns the temporary path for current process and creates it, if requested
    /// </summary>
    public static string GetTempPath(bool createIfNotExists)
    {
        // Gives each process its own folder, such as <temp>\<Company>\<App>\Process_1234\, so
        // parallel instances do not share or delete each other's files. A null name is turned into
        // an empty segment, which Path.Combine skips. The trailing separator lets callers append a
        // file name directly.
        string path = Path.Combine(Path.GetTempPath(), CompanyName ?? string.Empty, ApplicationName ?? string.Empty, "Process_" + Process.GetCurrentProcess().Id) + Path.DirectorySeparatorChar;
        if (createIfNotExists && !Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        return path;
    }

    /// <summary>
    /// Always creates the process temp folder first. A null prefix, suffix or ending adds nothing.
    /// The ending is appended as given, so it must include its own dot, e.g. ".txt".
    /// </summary>
    public static string CreateTempfilepath(string prefix = null, string suffix = null, string fileEnding = null) => GetTempPath(true) + prefix + Guid.NewGuid().ToString() + suffix + fileEnding;


    /// <summary>
    /// Any exception from the recursive delete, such as a file still held open, is swallowed and
    /// reported as false.
    /// </summary>
    public static bool TryDeleteTempPath()
    {
        try
        {
            DeleteTempPath();
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Passes false so that deleting never creates the folder. Only the current process's folder is
    /// removed, together with everything inside it.
    /// </summary>
    public static void DeleteTempPath()
    {
        string tempPath = GetTempPath(false) ?? String.Empty;
        if (Directory.Exists(tempPath))
        {
            Directory.Delete(tempPath, true);
        }
    }

    /// <summary>
    /// Returns the program data folder for current application, which hard coded for Windows environments only
    /// </summary>
    /// <param name="createIfNotExists">Creates the folder, if it doesn't exist</param>
    public static string GetProgramDataPath(bool createIfNotExists = false, bool setAccessToAuthenticatedUser = true)
    {
        // The folder is built with literal backslashes, so on other systems the result is not a
        // usable nested path.
        string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + ApplicationName + @"\";

        if (createIfNotExists && !Directory.Exists(path))
        {
            if (setAccessToAuthenticatedUser)
            {
                // Grants Authenticated Users full control, inherited by new files and subfolders.
                // The rule is only applied when the folder is newly created; an existing folder
                // keeps its permissions.
                CreateDirectory(path, AccessedUser.AuthenticatedUserSid, FileRights.FullControl, true);
            }
            else
            {
                Directory.CreateDirectory(path);
            }
        }

        return path;
    }

    /// <summary>
    /// Casts the numeric values of the library's AccessedUser and FileRights enums to the
    /// framework's WellKnownSidType and FileSystemRights, so each member must have the same number
    /// as its framework counterpart.
    /// </summary>
    public static void CreateDirectory(string path, AccessedUser accessedUser = AccessedUser.CurrentUser, FileRights rights = FileRights.ReadWrite, bool inheritPermissions = true)
        => CreateDirectory(path, (WellKnownSidType)accessedUser, (FileSystemRights)rights, inheritPermissions);

    /// <summary>
    /// Creates the given directory and gives permissions to this folder to the given user group.
    /// </summary>
    /// <param name="path">Directory to create</param>
    /// <param name="sid">User group</param>
    /// <param name="rights">User rights</param>
    /// <param name="inheritPermissions">Are access rights inherited to newly creates subfolders or files</param>
    public static void CreateDirectory(string path, WellKnownSidType sid, FileSystemRights rights, bool inheritPermissions)
    {
        // Directory.CreateDirectory also succeeds when the folder already exists, so the access
        // rule below is applied to existing folders too.
        var info = Directory.CreateDirectory(path);
        if (info != null)
        {
            try
            {
                var security = new DirectorySecurity();
                SecurityIdentifier MySID = new SecurityIdentifier(sid, null);
                // With inheritance, ObjectInherit and ContainerInherit pass the rule to files and
                // subfolders created later; with None it applies only to this folder.
                FileSystemAccessRule Acl = new FileSystemAccessRule(MySID, rights, inheritPermissions ? InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit : InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow);
                security.AddAccessRule(Acl);
                // Applies a security object that holds just this single allow rule.
                info.SetAccessControl(security);
            }
            catch (Exception e) when (e is PlatformNotSupportedException || e is NotImplementedException)
            {
                // Folder ACLs are Windows only; elsewhere the folder keeps the system's permissions.
            }
        }
    }

    public static string GetLocalAppDataPath(bool createIfNotExists = false)
    {
        // Local, non-roaming AppData, nested as Company\App\. The same separator rules as the
        // ProgramData path apply.
        string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + CompanyName + @"\" + ApplicationName + @"\";

        if (createIfNotExists && !Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path;
    }
    public static string GetAppDataPath(bool createIfNotExists = false)
    {
        // Same layout as the local path, but under the roaming ApplicationData folder.
        string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + CompanyName + @"\" + ApplicationName + @"\";

        if (createIfNotExists && !Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path;
    }


    /// <summary>
    /// Empty when no executable location is known, because GetDirectoryName returns null for an
    /// empty path.
    /// </summary>
    public static string GetProgramPath() => Path.GetDirectoryName(GetApplicationExe()) ?? string.Empty;
        

    public static string GetApplicationExe()
    {
        // Resolved once and cached. An empty result is cached too, so a missing entry assembly is
        // not retried.
        if (exePath == null)
        {
            exePath = ApplicationAssembly?.Location ?? string.Empty;
            // The check is made in the same folder as the dll. For example, C:\App\Tool.dll is
            // replaced by C:\App\Tool.exe only if that file exists; otherwise the dll path is
            // kept.
            if (exePath.EndsWith("dll"))
            {
                // This is probably the unit test trying to find the exe, which is located on parent folder
                string possibleExePath = Path.Combine(Path.GetDirectoryName(exePath) ?? string.Empty, Path.GetFileNameWithoutExtension(exePath)) + ".exe";
                if (File.Exists(possibleExePath))
                {
                    exePath = possibleExePath;
                }
            }
        }
        return exePath;
    }
    /// <summary>
    /// Cache for GetApplicationExe; stays null until the first call.
    /// </summary>
    private static string exePath;

    /// <summary>
    /// Only builds the path; unlike the other getters it never creates the folder.
    /// </summary>
    public static string GetDocumentsAppPath() => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\" + ApplicationName + @"\";

    /// <summary>
    /// Create relative path between path and rootpath
    /// </summary>
    public static string CreateRelativePath(string path, string rootPath)
    {
        if (path == null || rootPath == null)
        {
            return path;
        }

        // Uri needs absolute paths here; a relative path throws UriFormatException.
        Uri sourceUri = new Uri(path);

        // Without a trailing separator, Uri treats the last root segment as a file. For example,
        // root C:\Data and path C:\Data\Sub\f.txt would give Data\Sub\f.txt instead of Sub\f.txt.
        if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            rootPath += Path.DirectorySeparatorChar;
        }

        Uri rootUri = new Uri(rootPath);

        // MakeRelativeUri returns forward slashes and escaped characters. Both are converted back,
        // so "My%20File" becomes "My File".
        return Uri.UnescapeDataString(rootUri.MakeRelativeUri(sourceUri).ToString().Replace('/', Path.DirectorySeparatorChar));
    }

    /// <summary>
    /// Ensures that directory name ends with a '\' or '/', if its not empty
    /// </summary>
    /// <param name="directory"></param>
    public static string AddDirSlash(string directory) => LANNELIO.IO.Path.AddDirSlash(directory);
}
