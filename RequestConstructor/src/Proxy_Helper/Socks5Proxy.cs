/*
 * WebProxy that sets credentials only when both user name and password are given.
 */
using System.Net;

namespace Proxy_Helper
{
    class Socks5Proxy: WebProxy
    {
        public Socks5Proxy(string proxyAddress, string? username, string password): base(proxyAddress)
        {
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password)) 
            {
                Credentials = new NetworkCredential(username, password);
            }
        }
    }
}
