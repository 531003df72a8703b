/*
 * Gives a server park name and its configurations as a string-keyed dictionary.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IServerParkInstrumentConfiguration
    {
        string ServerParkName { get; set; }
        IInstrumentConfigurationStringDictionary GetConfiguration();
    }
}
