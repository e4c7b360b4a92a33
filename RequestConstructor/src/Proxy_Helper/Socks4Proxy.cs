/*
 * WebProxy that sets a user name with an empty password as credentials.
 */
using System.Net;

namespace Proxy_Helper
{
    class Socks4Proxy : WebProxy
    {
        public Socks4Proxy(string proxyAddress, string? userId) : base(proxyAddress)
        {

            // Null or empty userId leaves Credentials unset.
            if (!string.IsNullOrEmpty(userId))
            {
                Credentials = new NetworkCredential(userId, string.Empty);
            }

        }

    }
}
