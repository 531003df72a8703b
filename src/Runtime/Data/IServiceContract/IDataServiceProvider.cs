namespace PritaNor.Blaise.Runtime.Data.IServiceContract
{
    /// <summary>
    /// Gives the data service to use: the one in this process or a proxy to the server park's.
    /// </summary>
    public interface IDataServiceProvider
    {
        IDataService GetDataService();
    }

    /// <summary>
    /// A data record that reaches the data service (external files) through its provider.
    /// </summary>
    public interface IHasDataServiceProvider
    {
        IDataServiceProvider DataServiceprovider { get; set; }
    }
}
