namespace PritaNor.Blaise.Alien.Shared
{
    /// <summary>
    /// Hands out the proxy of an address for the meta file the provider belongs to.
    /// </summary>
    public interface IWcfServiceClientProxyProvider
    {
        IWcfServiceClientProxy GetServiceClientProxy(string address);
    }
}
