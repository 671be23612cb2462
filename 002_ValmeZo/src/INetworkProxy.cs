namespace ValmeZo
{
    /// <summary>
    /// The proxy the applications reach the network through.
    /// </summary>
    public interface INetworkProxy
    {
    }
}
