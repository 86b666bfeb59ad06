using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WELRORA.Auth
{
    /// <summary>
    /// Signs every request to the backend: an HMAC-SHA256 of the app id, the method and the URL
    /// under the app's key, sent with the app id in the Authorization header.
    /// </summary>
    public class CustomDelegatingHandler : DelegatingHandler
    {
        /// <summary>
        /// The app's id at the backend.
        /// </summary>
        public static string AppId = "navarea-warnings-app";

        /// <summary>
        /// The key shared with the backend.
        /// </summary>
        public static string AppKey = "navarea-warnings-key";

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var data = AppId + request.Method.Method + request.RequestUri.AbsoluteUri;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(AppKey)))
            {
                var signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
                request.Headers.Authorization = new AuthenticationHeaderValue("hmac", AppId + ":" + signature);
            }
            return base.SendAsync(request, cancellationToken);
        }
    }
}
