using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using PritaNor.Blaise.Runtime.Configuration.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Configuration;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.Configuration.ClientProxy
{
    /// <summary>
    /// A thin WCF ClientBase over IConfigurationService. Every method forwards directly to Channel,
    /// adding nothing, and the proxy class above is what adds the token behaviour and timeouts. It
    /// implements the same set of dated interfaces as the proxy so either can stand in for the
    /// other.
    /// </summary>
    public class ConfigurationServiceClient : ClientBase<IConfigurationService>, IConfigurationService, IConfigurationServiceMarch2016, IConfigurationServiceNovember2015, IConfigurationServiceJune2013, IConfigurationServiceMarch
    {
        /// <summary>
        /// The parameterless form relies on ClientBase to find an endpoint configuration for the
        /// contract. The proxy class only uses the binding and address overload.
        /// </summary>
        public ConfigurationServiceClient() { }

        /// <summary>
        /// This uses a named endpoint from configuration. The message text names a different client
        /// type, but the constructor builds this one.
        /// </summary>
        [Obsolete("Configuration is removed from app.config, use RulesServiceClient(Binding, EndpointAddress) instead")]
        public ConfigurationServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        { }

        /// <summary>
        /// The only constructor used by CreateProxy. The binding and address are fixed here, and
        /// the behaviours are added afterwards through the Endpoint.
        /// </summary>
        public ConfigurationServiceClient(Binding binding, EndpointAddress address)
            : base(binding, address)
        { }

        public InstrumentConfiguration GetInstrumentConfiguration(string id)
        {
            // Channel creates or opens the channel when first touched. Communication and fault
            // exceptions pass straight to the caller, because nothing here catches them.
            return Channel.GetInstrumentConfiguration(id);
        }

        public ServerParkInstrumentConfiguration2 GetInstrumentConfigurationForPark2(string id, string serverparkname)
        {
            return Channel.GetInstrumentConfigurationForPark2(id, serverparkname);
        }

        public InstrumentRuntimeParameterValues GetInstrumentRuntimeParameterValues(string id)
        {
            return Channel.GetInstrumentRuntimeParameterValues(id);
        }

        [Obsolete("Use GetInstrumentConfigurationForPark2 instead")]
        public ServerParkInstrumentConfiguration GetInstrumentConfigurationForPark(string id, string serverparkname)
        {
            // Forwards to the obsolete contract operation. Removing it would break the
            // IConfigurationService implementation while the contract still declares it.
            return Channel.GetInstrumentConfigurationForPark(id, serverparkname);
        }
        
        /// <summary>
        /// March 2014:  Added support to set the default system language
        /// </summary>
        public InstrumentConfiguration3 GetInstrumentConfiguration3(string id)
        {
            return Channel.GetInstrumentConfiguration3(id);
        }
        /// <summary>
        /// March 2014:  Added support to set the default system language
        /// </summary>
        public ServerParkInstrumentConfiguration3 GetInstrumentConfigurationForPark3(string id, string serverparkname)
        {
            return Channel.GetInstrumentConfigurationForPark3(id, serverparkname);
        }

        /// <summary>
        /// november 2015 added with downlevel support in the attribute
        /// </summary>
        public VersionResponse GetVersionResponse()
        {
            return Channel.GetVersionResponse();
        }

        /// <summary>
        /// march 2016 new: support of IdentitySchema in stead of driver
        ///                 THIS METHODS LOOKUPS THE INSTRUMENT DETAILS BASED ON THE FIVE CONFIGURATION ITEMS QUESTIONNAIRE FILENAME, DATAFILENAME, AUXILIARY FILENAME, AUDIT TRAIL, and IDENTITYSCHEMA.
        /// </summary>
        public InstrumentConfiguration201603 GetInstrumentConfiguration201603(string id)
        {
            return Channel.GetInstrumentConfiguration201603(id);
        }

        /// <summary>
        /// march 2016 new: support of IdentitySchema in stead of driver
        ///                 THIS METHODS LOOKUPS THE INSTRUMENT DETAILS BASED ON THE FIVE CONFIGURATION ITEMS QUESTIONNAIRE FILENAME, DATAFILENAME, IDENTITY INFORMATION, AUDIT TRAIL, and IDENTITYSCHEMA.
        /// </summary>
        public ServerParkInstrumentConfiguration201603 GetInstrumentConfigurationForPark201603(string id, string serverparkname)
        {
            return Channel.GetInstrumentConfigurationForPark201603(id, serverparkname);
        }

        /// <summary>
        /// march 2016 new: support of IdentitySchema in stead of driver
        /// </summary>
        public InstrumentConfiguration201603[] GetAllConfigurations()
        {
            // The returned array is whatever the service deserialises. It can be null or empty,
            // and callers must handle both.
            return Channel.GetAllConfigurations();
        }

        /// <summary>
        /// march 2016 new: support of IdentitySchema in stead of driver
        /// </summary>
        public InstrumentConfiguration201603[] GetServerParkConfigurations(string serverparkname)
        {
            return Channel.GetServerParkConfigurations(serverparkname);
        }

        /// <summary>
        /// march 2016 new: support of IdentitySchema in stead of driver
        /// </summary>
        public MachineConfigurations201603[] GetMachineConfigurationsForPark(string serverparkname)
        {
            // Returns the 201603 shape, in line with the proxy method of the same name.
            return Channel.GetMachineConfigurationsForPark(serverparkname);
        }



        /// <summary>
        /// JUNE 2016 new: support of IdentitySchema in stead of driver
        ///                 returns also identityschema/respondentidfields
        ///                 THIS METHODS LOOKUPS THE INSTRUMENT DETAILS BASED ON THE FIVE CONFIGURATION ITEMS QUESTIONNAIRE FILENAME, DATAFILENAME, AUXILIARY FILENAME, AUDIT TRAIL, and IDENTITYSCHEMA.
        /// </summary>
        public InstrumentConfiguration201606 GetInstrumentConfiguration201606(string id)
        {
            return Channel.GetInstrumentConfiguration201606(id);
        }

        /// <summary>
        /// JUNE 2016 new: support of IdentitySchema in stead of driver
        ///                 THIS METHODS LOOKUPS THE INSTRUMENT DETAILS BASED ON THE FIVE CONFIGURATION ITEMS QUESTIONNAIRE FILENAME, DATAFILENAME, IDENTITY INFORMATION, AUDIT TRAIL, and IDENTITYSCHEMA.
        ///                 supersedes MARCH_2016 method GetInstrumentConfigurationForPark201603
        /// </summary>
        public ServerParkInstrumentConfiguration201606 GetInstrumentConfigurationForPark201606(string id, string serverparkname)
        {
            return Channel.GetInstrumentConfigurationForPark201606(id, serverparkname);
        }

        /// <summary>
        /// JUNE 2016 new: support of IdentitySchema in stead of driver
        ///                supersedes MARCH_2016 method InstrumentConfiguration201603[] GetAllConfigurations()
        /// </summary>
        public InstrumentConfiguration201606[] GetAllConfigurations201606()
        {
            return Channel.GetAllConfigurations201606();
        }

        /// <summary>
        /// JUNE 2016 new: support of IdentitySchema in stead of driver
        ///                supersedes march_2016 GetServerParkConfigurations
        /// </summary>
        public InstrumentConfiguration201606[] GetServerParkConfigurations201606(string serverparkname)
        {
            return Channel.GetServerParkConfigurations201606(serverparkname);
        }

        /// <summary>
        /// JUNE 2016 new: support of IdentitySchema in stead of driver
        ///                supersedes MARCH_2016 GetMachineConfigurationsForPark
        /// </summary>
        public MachineConfigurations201606[] GetMachineConfigurationsForPark201606(string serverparkname)
        {
            return Channel.GetMachineConfigurationsForPark201606(serverparkname);
        }
    }
}
