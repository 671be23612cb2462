namespace ValmeZo
{
    /// <summary>
    /// The proxy the applications reach the network through.
    /// </summary>
    public interface INetworkProxy
    {
        ProxyTypes ProxyType { get; set; }
        string Address { get; set; }
        int Port { get; set; }
        string Domain { get; set; }
        string Username { get; set; }
        string Password { get; set; }
    }
}
