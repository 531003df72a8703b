namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    /// <summary>
    /// The 2015/11 format: adds the interview modes and the CATI information.
    /// </summary>
    public interface IInstrumentConfiguration3 : IInstrumentConfiguration2, IHasModes, IHasCatiInfo
    {
    }
}
