/*
 * Builds HttpClient instances whose HttpClientHandler uses the system default proxy. When that
 * proxy has no credentials, it fills them in from CredentialManager entries keyed by the proxy
 * address. The first two constructors send a null handler or an HttpClientHandler through
 * CreateHttpHandlerWithProxy. Any other handler, and the two-argument constructor, is passed to
 * HttpClient unchanged.
 */
using System;
using System.Net;
using System.Net.Http;

namespace LANNELIO
{
    public class HttpClientWithProxy : HttpClient
    {
        public HttpClientWithProxy()
            : base(CreateHttpHandlerWithProxy())
        { }

        /// <summary>
        /// A handler that is not an HttpClientHandler is used as given, so it gets no proxy setup.
        /// </summary>
        public HttpClientWithProxy(HttpMessageHandler handler)
            : base(handler is null || handler is HttpClientHandler
                ? CreateHttpHandlerWithProxy(handler as HttpClientHandler)
                : handler)
        { }

        public HttpClientWithProxy(HttpMessageHandler handler, bool disposeHandler)
            : base(handler, disposeHandler)
        { }

        public static HttpClientHandler CreateHttpHandlerWithProxy(
            HttpClientHandler handler = null)
        {
            if (handler is null)
                handler = new HttpClientHandler();

            // A proxy already set on the handler is kept, and only an empty slot gets the default
            // proxy.
            if (handler.Proxy is null)
                handler.Proxy = WebRequest.DefaultWebProxy;

            // This address is only used to ask the proxy which server it would route through. When
            // the proxy is bypassed, the same address comes back.
            var testUri = new Uri("https://server.example");
            var proxyUri = handler.Proxy?.GetProxy(testUri);

            // Credentials are only looked up for the shared default proxy when it has none yet and
            // an actual proxy address was returned.
            if (proxyUri != null && handler.Proxy != null && handler.Proxy == WebRequest.DefaultWebProxy &&
                handler.Proxy.Credentials is null && proxyUri != testUri)
            {
                var credential = CredentialManager.ReadCredential(proxyUri.AbsoluteUri);

                if (credential is null)
                    credential = CredentialManager.ReadCredential(proxyUri.OriginalString);

                if (credential is null)
                    credential = CredentialManager.ReadCredential(proxyUri.Authority);

                if (credential is null)
                    credential = CredentialManager.ReadCredential(proxyUri.Host);

                if (credential != null)
                    handler.Proxy.Credentials = new NetworkCredential(credential.UserName, credential.SecurePassword);
            }

            // The user name is logged only when credentials exist, and it is empty otherwise.
            if (proxyUri != null)
                Logger.Log(
                    $"Proxy {proxyUri} used with user \"{handler.Proxy?.Credentials?.GetCredential(testUri, string.Empty)?.UserName}\"", ELogType.Debug);

            return handler;
        }
    }
}
