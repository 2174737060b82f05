/*
 * Holds the details for reaching an image source: an IP endpoint, a host name, and a user name and
 * password kept as SecureString. The parameterless constructor leaves all four null.
 */
using System.Net;
using System.Security;

namespace LANNELIO.Devices
{
    public class ImageCredentials
    {
        public IPEndPoint Address { get; set; }
        public string Hostname { get; set; }
        public SecureString Username { get; set; }
        public SecureString Password { get; set; }


        public ImageCredentials()
        {
            
        }

        public ImageCredentials(IPEndPoint address, string hostname, SecureString username,SecureString password)
        {
            Address = address;
            Hostname = hostname;
            Username = username;
            Password = password;
        }
    }
}
