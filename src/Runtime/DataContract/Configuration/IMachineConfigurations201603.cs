/*
 * Gives a machine name and its InstrumentConfiguration201603-typed configuration records.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IMachineConfigurations201603
    {
        string MachineName { get; set; }
        IInstrumentConfiguration201603[] GetConfigurations();
    }
}
