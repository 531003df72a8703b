namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    /// <summary>
    /// The 2013/06 format: the March members plus the data checksum.
    /// </summary>
    public interface IInstrumentConfiguration2 : IInstrumentConfiguration, IHasDataChecksum
    {
    }
}
