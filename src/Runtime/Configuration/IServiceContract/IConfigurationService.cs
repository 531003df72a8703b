using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Configuration;

namespace PritaNor.Blaise.Runtime.Configuration.IServiceContract
{
    /// <summary>
    /// The configuration service, current version (2016/06): instrument, server park and machine
    /// configurations with the identity schema and respondent id fields.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/configuration/2016/06", Name = "IConfigurationService")]
    public interface IConfigurationService : IConfigurationServiceMarch2016
    {
        [OperationContract]
        InstrumentConfiguration201606 GetInstrumentConfiguration201606(string id);

        [OperationContract]
        ServerParkInstrumentConfiguration201606 GetInstrumentConfigurationForPark201606(string id, string serverparkname);

        [OperationContract]
        InstrumentConfiguration201606[] GetAllConfigurations201606();

        [OperationContract]
        InstrumentConfiguration201606[] GetServerParkConfigurations201606(string serverparkname);

        [OperationContract]
        MachineConfigurations201606[] GetMachineConfigurationsForPark201606(string serverparkname);
    }

    /// <summary>
    /// March 2016: configurations with the identity schema instead of the driver, for one
    /// instrument, all instruments, a server park or its machines.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/configuration/2016/03", Name = "IConfigurationService")]
    public interface IConfigurationServiceMarch2016 : IConfigurationServiceNovember2015
    {
        [OperationContract]
        InstrumentConfiguration201603 GetInstrumentConfiguration201603(string id);

        [OperationContract]
        ServerParkInstrumentConfiguration201603 GetInstrumentConfigurationForPark201603(string id, string serverparkname);

        [OperationContract]
        InstrumentConfiguration201603[] GetAllConfigurations();

        [OperationContract]
        InstrumentConfiguration201603[] GetServerParkConfigurations(string serverparkname);

        [OperationContract]
        MachineConfigurations201603[] GetMachineConfigurationsForPark(string serverparkname);
    }

    /// <summary>
    /// November 2015: the service's version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/configuration/2015/11", Name = "IConfigurationService")]
    public interface IConfigurationServiceNovember2015 : IConfigurationServiceJune2013
    {
        [OperationContract]
        VersionResponse GetVersionResponse();
    }

    /// <summary>
    /// June 2013: the configuration of an instrument in a server park; since March 2014 also with
    /// the default system language.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/configuration/2013/06", Name = "IConfigurationService")]
    public interface IConfigurationServiceJune2013 : IConfigurationServiceMarch
    {
        [OperationContract]
        ServerParkInstrumentConfiguration2 GetInstrumentConfigurationForPark2(string id, string serverparkname);

        [OperationContract]
        InstrumentConfiguration3 GetInstrumentConfiguration3(string id);

        [OperationContract]
        ServerParkInstrumentConfiguration3 GetInstrumentConfigurationForPark3(string id, string serverparkname);
    }

    /// <summary>
    /// March 2013: the configuration and runtime parameter values of an instrument.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/configuration/2013/03", Name = "IConfigurationService")]
    public interface IConfigurationServiceMarch
    {
        [OperationContract]
        InstrumentConfiguration GetInstrumentConfiguration(string id);

        [OperationContract]
        InstrumentRuntimeParameterValues GetInstrumentRuntimeParameterValues(string id);

        [OperationContract]
        ServerParkInstrumentConfiguration GetInstrumentConfigurationForPark(string id, string serverparkname);
    }
}
