using System;
using System.Runtime.InteropServices;
using System.Security;

namespace LANNELIO;

/// <summary>
/// Kind of a stored credential (values of the Windows CRED_TYPE).
/// </summary>
public enum CredentialType
{
    Generic = 1,
    DomainPassword = 2,
    DomainCertificate = 3,
    DomainVisiblePassword = 4,
}

/// <summary>
/// Reads credentials that the user stored in the Windows credential store (advapi32 CredRead).
/// Where there is no such store (not Windows), no credential is found.
/// </summary>
public static class CredentialManager
{
    /// <summary>
    /// Returns the generic or domain credential stored under <paramref name="applicationName"/>, or null.
    /// </summary>
    public static Credential ReadCredential(string applicationName)
    {
        if (string.IsNullOrEmpty(applicationName) || Environment.OSVersion.Platform != PlatformID.Win32NT)
            return null;

        foreach (var type in new[] { CredentialType.Generic, CredentialType.DomainPassword })
        {
            try
            {
                if (!CredRead(applicationName, type, 0, out IntPtr credPtr))
                    continue;
                try
                {
                    var cred = Marshal.PtrToStructure<CREDENTIAL>(credPtr);
                    var password = new SecureString();
                    if (cred.CredentialBlob != IntPtr.Zero)
                    {
                        foreach (char c in Marshal.PtrToStringUni(cred.CredentialBlob, cred.CredentialBlobSize / 2))
                            password.AppendChar(c);
                    }
                    password.MakeReadOnly();
                    return new Credential(type, cred.TargetName, cred.UserName, password);
                }
                finally
                {
                    CredFree(credPtr);
                }
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return null;
            }
        }
        return null;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct CREDENTIAL
    {
        public int Flags;
        public CredentialType Type;
        public string TargetName;
        public string Comment;
        public long LastWritten;
        public int CredentialBlobSize;
        public IntPtr CredentialBlob;
        public int Persist;
        public int AttributeCount;
        public IntPtr Attributes;
        public string TargetAlias;
        public string UserName;
    }

    [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool CredRead(string target, CredentialType type, int reservedFlag, out IntPtr credentialPtr);

    [DllImport("advapi32.dll")]
    private static extern void CredFree(IntPtr buffer);
}
