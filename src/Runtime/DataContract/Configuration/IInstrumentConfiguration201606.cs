namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    /// <summary>
    /// The 2016/06 format: adds the web data entry client.
    /// </summary>
    public interface IInstrumentConfiguration201606 : IInstrumentConfiguration201603, IHasWebDataEntryClient
    {
    }
}
