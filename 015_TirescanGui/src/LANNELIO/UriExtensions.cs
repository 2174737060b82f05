using System;

namespace LANNELIO
{
    // This class is replicating the behavior of the static `Uri.EscapeUriString(String)` method,
    // which is now marked as obsolete in .NET 6.
    public static class UriExtensions
    {
        /// <summary>
        /// Escapes string according to URI character escaping rules
        /// </summary>
        /// <param name="uriString">String to be converted</param>
        /// <returns>Escaped string</returns>
        public static Uri EscapeUserInfo(this string uriString)
        {
            // Null or empty input gives null rather than throwing, so callers must handle a null
            // Uri.
            if (string.IsNullOrEmpty(uriString))
            {
                return null;
            }

            // A relative or malformed string throws UriFormatException here, because this
            // constructor requires an absolute URI.
            Uri uriObject = new Uri(uriString);

            return EscapeUserInfo(uriObject);
        }

        /// <summary>
        /// Escapes string according to URI character escaping rules
        /// </summary>
        /// <param name="uri">Uri object to be escaped.</param>
        /// <returns>New absolute escaped Uri object</returns>
        public static Uri EscapeUserInfo(this Uri uri)
        {
            ArgumentNullException.ThrowIfNull(uri, nameof(uri));

            // HttpRequestUrl takes scheme, host, port, path and query, so any user info and
            // fragment are dropped from the result.
            return new Uri(uri.GetComponents(UriComponents.HttpRequestUrl, UriFormat.UriEscaped));
        }
    }
}
