namespace PritaNor.Blaise.Alien.Shared
{
    /// <summary>
    /// Calls the methods of one external (alien) WCF service through its proxy assembly.
    /// </summary>
    public interface IWcfServiceClientProxy
    {
        string ProxyFileName
        {
            get;
        }

        object CallMethod(string methodName, string contractName, string nameSpace, object[] arguments);
    }
}
