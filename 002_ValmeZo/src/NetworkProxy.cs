using System.Net;
using Sydadex.Sql;

namespace ValmeZo
{
    [SDL("NETWORK PROXY")]
    public class NetworkProxy : INetworkProxy
    {
        public ProxyTypes ProxyType { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
        public string Domain { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// The proxy web requests go through: the system's one (Auto), none, or this address.
        /// </summary>
        public IWebProxy ToWebProxy()
        {
            switch (ProxyType)
            {
                case ProxyTypes.Auto: return WebRequest.GetSystemWebProxy();
                case ProxyTypes.None: return null;
                default:
                    var proxy = new WebProxy(Address, Port);
                    if (Username.IsNotNullOrEmpty()) proxy.Credentials = new NetworkCredential(Username, Password, Domain);
                    return proxy;
            }
        }
    }
}
