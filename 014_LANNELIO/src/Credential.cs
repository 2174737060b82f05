/*
 * Holds an application name, user name and password as a SecureString, tagged with a credential
 * type. Values are set once in the constructor and read-only afterwards.
 */
using System;
using System.Net;
using System.Security;

namespace LANNELIO;

public class Credential
{
    public CredentialType CredentialType { get; private set; }
    public string ApplicationName { get; private set; }
    public string UserName { get; private set; }
    public SecureString SecurePassword { get; private set; }

    public Credential(CredentialType credentialType, string applicationName, string userName, SecureString password)
    {
        ApplicationName = applicationName;
        UserName = userName;
        SecurePassword = password;
        CredentialType = credentialType;
    }

    public static SecureString CreateSecurePassword(string unsafePassword)
    {
        // NetworkCredential converts the plain string into a SecureString. The plain string itself
        // stays in memory as an ordinary string.
        return new NetworkCredential(String.Empty, unsafePassword).SecurePassword;
    }

    /// <summary>
    /// Method added so that debuggers show content
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // SecureString does not override ToString, so its type name is printed, not the password
        // text.
        return String.Format("CredentialType: {0}, ApplicationName: {1}, UserName: {2}, Password: {3}", CredentialType, ApplicationName, UserName, SecurePassword);
    }
}
