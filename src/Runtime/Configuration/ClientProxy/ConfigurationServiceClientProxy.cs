using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;

using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Configuration.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Configuration;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Runtime.Configuration.ClientProxy
{
    /// <summary>
    /// Wraps the configuration service for one server and port. Every call builds a fresh
    /// ConfigurationServiceClient from CreateProxy and hands it to ClientCommunicationAction.Using
    /// with RefreshTokenAction, so no channel outlives a single request.
    /// </summary>
    public class ConfigurationServiceClientProxy : TokenClientProxy, IConfigurationService, IConfigurationServiceMarch2016, IConfigurationServiceNovember2015, IConfigurationServiceJune2013, IConfigurationServiceMarch
    {
        /// <summary>
        /// Becomes the binding's ReceiveTimeout in CreateBinding. Zero or negative keeps the
        /// binding's own default. The setter is protected, so only this class and subclasses can
        /// change it after construction.
        /// </summary>
        public TimeSpan TimeOut { get; protected set; }

        public ConfigurationServiceClientProxy(string serverName, int port, BlaiseTokens tokens, TimeSpan timeout)
            : base(serverName, port, ServiceNames.ConfigurationAddress, tokens)
        {
            // Only stored here. It is read each time CreateBinding runs, so a subclass that
            // changes TimeOut affects later calls but not clients already created.
            TimeOut = timeout;
        }

        /// <summary>
        /// server port to use when getting Configuration proxy from the BlaiseConfiguration object
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        { return ServicePortKind.Management; }

        /// <summary>
        /// Create a message binding which is used by the channel factory to create WCF channel (client).
        /// 
        /// Inheriting classes can overrider this method to provide a custom binding (or to read the 
        /// binding from the server's app.config instead
        /// </summary>
        public virtual System.ServiceModel.Channels.Binding CreateBinding()
        {
            // Note: BasicHttpBinding does not support one-way (or duplex) message exchange patterns.
            //       It only supports the request-reply MEP.
            var b = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);

            // The first test is already covered by the second. Only a strictly positive span is
            // applied, so TimeSpan.Zero or a negative value leaves ReceiveTimeout at the binding
            // default.
            if (TimeOut != TimeSpan.Zero && TimeOut > TimeSpan.Zero)
            {
                // The send-timeout does not apply to duplex channels since sending is done
                // in the background.
                b.ReceiveTimeout = TimeOut;
            }

            // A new binding is built for every proxy, so changes to TimeOut are picked up on the
            // next call.
            return b;
        }

        /// <summary>
        /// Creat endpoint
        /// </summary>
        public virtual System.ServiceModel.EndpointAddress CreateEndpoint(string address)
        {
            // The address is passed as given. A malformed URI fails here, before any channel
            // exists.
            return new EndpointAddress(address);
        }

        /// <summary>
        /// Create the client proxy from the base interface
        /// </summary>
        public virtual ConfigurationServiceClient CreateProxy(string address) 
        {
            // create binding
            var binding = CreateBinding();

            // create endpoint
            var endpoint = CreateEndpoint(address);

            // create the client, add behaviors
            var c = new ConfigurationServiceClient(binding, endpoint);

            // add behaviors
            var behavior = new BlaiseClientEndpointBehavior(this);
            ((KeyedCollection<Type, IEndpointBehavior>)c.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(c.Endpoint)).Add(behavior);

            // required for timeouts to work in Mono
            if (System.Type.GetType("Mono.Runtime") != null)
            {
                // The endpoint behaviour is added through reflection on the declared Behaviors
                // property, cast to KeyedCollection keyed by type. Adding a second behaviour of
                // the same type would throw, which is why a fresh client is built on every call.
                if (c.InnerChannel != null)
                {
                    // On Mono the operation timeout is copied from the binding's ReceiveTimeout.
                    // When TimeOut is not positive, that value is the binding default and not
                    // TimeOut. Touching InnerChannel opens the channel factory, so the binding and
                    // behaviours must be final before this step.
                    if (c.InnerChannel.OperationTimeout != binding.ReceiveTimeout)
                    {
                        // Assigned only when different, so an equal value causes no write to the
                        // channel.
                        c.InnerChannel.OperationTimeout = binding.ReceiveTimeout;
                    }
                }
            }

            // The caller owns the returned client. The methods below give it to
            // ClientCommunicationAction.Using rather than disposing it themselves.
            return c;
        }

        /// <summary>
        /// All the forwarding methods below follow one pattern: build a client, run a single
        /// operation inside Using, and return the captured result. The result stays null if the
        /// lambda never assigns it.
        /// </summary>
        public InstrumentConfiguration GetInstrumentConfiguration(string id)
        {
            // Address comes from the base class. It is read again on every call, so a changed
            // address applies to the next request.
            var p = CreateProxy(Address);

            InstrumentConfiguration result = null;
            // The lambda writes to the captured local. Whatever ClientCommunicationAction.Using
            // does on failure decides whether this method throws or returns null.
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfiguration(id), RefreshTokenAction());
            return result;
        }

        public ServerParkInstrumentConfiguration2 GetInstrumentConfigurationForPark2(string id, string serverparkname)
        {
            var p = CreateProxy(Address);

            ServerParkInstrumentConfiguration2 result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfigurationForPark2(id, serverparkname), RefreshTokenAction());
            return result;
        }

        public InstrumentRuntimeParameterValues GetInstrumentRuntimeParameterValues(string id)
        {
            var p = CreateProxy(Address);

            InstrumentRuntimeParameterValues result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentRuntimeParameterValues(id), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Kept only to satisfy the older contract interface. It forwards to the same obsolete
        /// operation on the client.
        /// </summary>
        [Obsolete("Use GetInstrumentConfigurationForPark2 instead")]
        public ServerParkInstrumentConfiguration GetInstrumentConfigurationForPark(string id, string serverparkname)
        {
            var p = CreateProxy(Address);

            ServerParkInstrumentConfiguration result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfigurationForPark(id, serverparkname), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// March 2014:  Added support to set the default system language of the questionnaire.
        /// </summary>
        public InstrumentConfiguration3 GetInstrumentConfiguration3(string id)
        {
            var p = CreateProxy(Address);

            InstrumentConfiguration3 result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfiguration3(id), RefreshTokenAction());
            return result;
        }

        public ServerParkInstrumentConfiguration3 GetInstrumentConfigurationForPark3(string id, string serverparkname)
        {
            var p = CreateProxy(Address);

            ServerParkInstrumentConfiguration3 result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfigurationForPark3(id, serverparkname), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// november 2015 added with downlevel support in the attribute
        /// </summary>
        public VersionResponse GetVersionResponse()
        {
            // Takes no arguments but still uses the token-refreshing path, like every other call.
            var p = CreateProxy(Address);

            VersionResponse result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetVersionResponse(), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// march 2016 new: support of IdentitySchema in stead of driver
        ///                 THIS METHODS LOOKUPS THE INSTRUMENT DETAILS BASED ON THE FIVE CONFIGURATION ITEMS QUESTIONNAIRE FILENAME, DATAFILENAME, AUXILIARY FILENAME, AUDIT TRAIL, and IDENTITYSCHEMA.
        ///                 Returns with Respondent Id Field names
        ///                 supersedes March 2014 method GetInstrumentConfiguration2
        /// </summary>
        public InstrumentConfiguration201603 GetInstrumentConfiguration201603(string id)
        {
            var p = CreateProxy(Address);

            InstrumentConfiguration201603 result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfiguration201603(id), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// march 2016 new: support of IdentitySchema in stead of driver
        ///                 THIS METHODS LOOKUPS THE INSTRUMENT DETAILS BASED ON THE FIVE CONFIGURATION ITEMS QUESTIONNAIRE FILENAME, DATAFILENAME, IDENTITY INFORMATION, AUDIT TRAIL, and IDENTITYSCHEMA.
        ///                                        IF IDENTITY INFO IS NOT AVAILABLE, IT USES THE AVAILABLE KEY WILDCART AUXILIARYFILENAME (?).
        ///                 Returns with Respondent Id Field names
        ///                 supersedes March 2014 method GetInstrumentConfigurationForPark2
        /// </summary>
        public ServerParkInstrumentConfiguration201603 GetInstrumentConfigurationForPark201603(string id, string serverparkname)
        {
            var p = CreateProxy(Address);

            ServerParkInstrumentConfiguration201603 result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfigurationForPark201603(id, serverparkname), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// march 2016 new.  Returns with Respondent Id Field names
        ///                 supersedes March 2014 method InstrumentConfiguration[] GetAllConfigurations()
        /// </summary>
        public InstrumentConfiguration201603[] GetAllConfigurations()
        {
            // Returns the 201603 shape. GetAllConfigurations201606 is the separate call that
            // returns the 201606 shape.
            var p = CreateProxy(Address);

            InstrumentConfiguration201603[] result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetAllConfigurations(), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// march 2016 new.  Returns with Respondent Id Field names
        ///                 supersedes March 2014 method GetServerParkConfigurations
        /// </summary>
        public InstrumentConfiguration201603[] GetServerParkConfigurations(string serverparkname)
        {
            var p = CreateProxy(Address);

            InstrumentConfiguration201603[] result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetServerParkConfigurations(serverparkname), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// march 2016 new.  Returns with Respondent Id Field names
        ///                 supersedes March 2014 method GetMachineConfigurationsForPark
        /// </summary>
        public MachineConfigurations201603[] GetMachineConfigurationsForPark(string serverparkname)
        {
            var p = CreateProxy(Address);

            MachineConfigurations201603[] result = null;
            // This name returns MachineConfigurations201603. The 201606 shape has its own method,
            // GetMachineConfigurationsForPark201606.
            ClientCommunicationAction.Using(p, client => result = client.GetMachineConfigurationsForPark(serverparkname), RefreshTokenAction());
            return result;
        }




        /// <summary>
        /// JUNE 2016 new: support of IdentitySchema in stead of driver
        ///                 returns also identityschema/respondentidfields
        ///                 THIS METHODS LOOKUPS THE INSTRUMENT DETAILS BASED ON THE FIVE CONFIGURATION ITEMS QUESTIONNAIRE FILENAME, DATAFILENAME, AUXILIARY FILENAME, AUDIT TRAIL, and IDENTITYSCHEMA.
        /// </summary>
        public InstrumentConfiguration201606 GetInstrumentConfiguration201606(string id)
        {
            var p = CreateProxy(Address);

            InstrumentConfiguration201606 result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfiguration201606(id), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// JUNE 2016 new: support of IdentitySchema in stead of driver
        ///                 THIS METHODS LOOKUPS THE INSTRUMENT DETAILS BASED ON THE FIVE CONFIGURATION ITEMS QUESTIONNAIRE FILENAME, DATAFILENAME, IDENTITY INFORMATION, AUDIT TRAIL, and IDENTITYSCHEMA.
        ///                                        IF IDENTITY INFO IS NOT AVAILABLE, IT USES THE AVAILABLE KEY WILDCART AUXILIARYFILENAME (?).
        ///                 supersedes MARCH 2016 method GetInstrumentConfigurationForPark201603
        /// </summary>
        public ServerParkInstrumentConfiguration201606 GetInstrumentConfigurationForPark201606(string id, string serverparkname)
        {
            var p = CreateProxy(Address);

            ServerParkInstrumentConfiguration201606 result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetInstrumentConfigurationForPark201606(id, serverparkname), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// JUNE 2016 new.  Returns with identities
        ///                 supersedes MARCH 2016 method InstrumentConfiguration201603[] GetAllConfigurations()
        /// </summary>
        public InstrumentConfiguration201606[] GetAllConfigurations201606()
        {
            var p = CreateProxy(Address);

            InstrumentConfiguration201606[] result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetAllConfigurations201606(), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// JUNE 2016 new.  Returns with Respondent Id Field names
        ///                 supersedes MARCH 2016 method GetServerParkConfigurations
        /// </summary>
        public InstrumentConfiguration201606[] GetServerParkConfigurations201606(string serverparkname)
        {
            var p = CreateProxy(Address);

            InstrumentConfiguration201606[] result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetServerParkConfigurations201606(serverparkname), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// JUNE 2016 new.  Returns with Respondent Id Field names
        ///                 supersedes March 2016 method GetMachineConfigurationsForPark
        /// </summary>
        public MachineConfigurations201606[] GetMachineConfigurationsForPark201606(string serverparkname)
        {
            var p = CreateProxy(Address);

            MachineConfigurations201606[] result = null;
            ClientCommunicationAction.Using(p, client => result = client.GetMachineConfigurationsForPark201606(serverparkname), RefreshTokenAction());
            return result;
        }
    }
}
