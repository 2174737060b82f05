/*
 * Splits a URL into host, port, local path, and the user name and password from its user-info
 * part. Both connection classes use it to read credentials embedded in their server Uri.
 */
using System.Web;

namespace LANNELIO.Database
{
    static class FtpHelper
    {
        public static void GetInfoFromUrl(Uri? url,
                                          out string? host, out int port,
                                          out string? username, out string? password,
                                          out string? absolutePath)
        {
            // These are the values the caller gets when url is null: null strings and port -1.
            host = null; port = -1;
            username = null; password = null;
            absolutePath = null;
            if (url != null)
            {
                host = url.Host;
                absolutePath = url.LocalPath;
                // Uri.Port gives the scheme's default when none is written, and -1 for a scheme it
                // has no default for.
                port = url.Port;

                if (!string.IsNullOrEmpty(url.UserInfo))
                {
                    // The split happens after decoding and stops at the first ':', so a decoded
                    // password that still contains ':' keeps it.
                    String[] userPassword = HttpUtility.UrlDecode(url.UserInfo).Split(':', 2);

                    // No password defined?
                    if (userPassword.Length == 1)
                    {
                        // "bob@host" yields username "bob" and leaves password null.
                        username = userPassword[0];
                    }
                    // Password define?
                    else if (userPassword.Length == 2)
                    {
                        username = userPassword[0];
                        // "bob:@host" yields password "", which the connection classes treat as a
                        // defined, empty password.
                        password = userPassword[1];
                    }
                }
            }
        }
    }
}
