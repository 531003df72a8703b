namespace PritaNor.Blaise.Runtime.Data.ClientProxy
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using PritaNor.Blaise.Runtime.Data.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.Data;
    using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
    using PritaNor.Blaise.Security;
    using PritaNor.Blaise.Security.ClientHelper;
    using PritaNor.Blaise.Security.ClientProxy;
    using PritaNor.Blaise.Security.Shared;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    /// <summary>
    /// Class that invokes the service.
    /// </summary>
    [GeneratedCodeAttribute("System.ServiceModel", "5.0.0.0")]
    public class DataServiceClient : ClientBase<IDataService>, IDataService
    {
        protected override IDataService CreateChannel()
        {
            return new ConsumerServiceClientChannel(this);
        }

        public DataServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public VoidResponse ExecuteAction(VoidResponseAction action)
        {
            return this.Channel.ExecuteAction(action);
        }

        public DataResponse ExecuteDataAction(DataResponseAction action)
        {
            return this.Channel.ExecuteDataAction(action);
        }

        public DataRecordsResponse ExecuteDataRecordsAction(DataRecordsResponseAction action)
        {
            return this.Channel.ExecuteDataRecordsAction(action);
        }

        public QueryResponse ExecuteQueryAction(QueryResponseAction action)
        {
            return this.Channel.ExecuteQueryAction(action);
        }

        public QueryStreamResponse ExecuteStreamQueryAction(QueryResponseAction action)
        {
            return this.Channel.ExecuteStreamQueryAction(action);
        }

        public DataResponse ExecuteReadDataAction2(ReadDataAction2 action)
        {
            return this.Channel.ExecuteReadDataAction2(action);
        }

        public VoidResponse ExecuteVoidLockAction(VoidResponseLockAction action)
        {
            return this.Channel.ExecuteVoidLockAction(action);
        }

        public DataResponse2 ExecuteReadDataAction3(ReadDataAction2 action)
        {
            return this.Channel.ExecuteReadDataAction3(action);
        }

        public VoidResponse2 ExecuteVoidLockAction2(VoidResponseLockAction action)
        {
            return this.Channel.ExecuteVoidLockAction2(action);
        }

        public VersionResponse GetVersionResponse()
        {
            return this.Channel.GetVersionResponse();
        }

        public QueryResponse2 ExecuteQueryAction2(QueryResponseAction2 action)
        {
            return this.Channel.ExecuteQueryAction2(action);
        }

        public VoidResponse2 ExecuteModeAction(SaveDataAction3 action)
        {
            return this.Channel.ExecuteModeAction(action);
        }

        public VoidResponse2 ExecuteVoidResponseAction201606(VoidResponseAction201606 action)
        {
            return this.Channel.ExecuteVoidResponseAction201606(action);
        }

        public QueryResponse2 ExecuteQueryAction201606(QuerySettingsResponseAction201606 action) { return this.Channel.ExecuteQueryAction201606(action); }

        public DataResponse2 ExecuteReadDataAction201606(ReadDataAction201606 action) { return this.Channel.ExecuteReadDataAction201606(action); }

        private class ConsumerServiceClientChannel : ClientBase<IDataService>.ChannelBase<IDataService>, IDataService
        {
            public ConsumerServiceClientChannel(ClientBase<IDataService> client) : base(client) { }

            public DataResponse ExecuteReadDataAction2(ReadDataAction2 action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (DataResponse)(this.Invoke("ExecuteReadDataAction2", _args));
            }

            public VoidResponse ExecuteVoidLockAction(VoidResponseLockAction action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (VoidResponse)(this.Invoke("ExecuteVoidLockAction", _args));
            }

            public VoidResponse ExecuteAction(VoidResponseAction action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (VoidResponse)(this.Invoke("ExecuteAction", _args));
            }

            public DataResponse ExecuteDataAction(DataResponseAction action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (DataResponse)(this.Invoke("ExecuteDataAction", _args));
            }

            public DataRecordsResponse ExecuteDataRecordsAction(DataRecordsResponseAction action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (DataRecordsResponse)(this.Invoke("ExecuteDataRecordsAction", _args));
            }

            public QueryResponse ExecuteQueryAction(QueryResponseAction action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (QueryResponse)(this.Invoke("ExecuteQueryAction", _args));
            }

            public QueryStreamResponse ExecuteStreamQueryAction(QueryResponseAction action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (QueryStreamResponse)(this.Invoke("ExecuteStreamQueryAction", _args));
            }

            public DataResponse2 ExecuteReadDataAction3(ReadDataAction2 action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (DataResponse2)(this.Invoke("ExecuteReadDataAction3", _args));
            }

            public VoidResponse2 ExecuteVoidLockAction2(VoidResponseLockAction action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (VoidResponse2)(this.Invoke("ExecuteVoidLockAction2", _args));
            }

            public VersionResponse GetVersionResponse()
            {
                object[] _args = new object[0];
                return (VersionResponse)(this.Invoke("GetVersionResponse", _args));
            }

            public QueryResponse2 ExecuteQueryAction2(QueryResponseAction2 action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (QueryResponse2)(this.Invoke("ExecuteQueryAction2", _args));
            }

            public VoidResponse2 ExecuteModeAction(SaveDataAction3 action)
            {

                object[] _args = new object[1];
                _args[0] = action;
                return (VoidResponse2)(this.Invoke("ExecuteModeAction", _args));

            }

            public VoidResponse2 ExecuteModeAction201606(SaveDataAction201606 action)
            {

                object[] _args = new object[1];
                _args[0] = action;
                return (VoidResponse2)(this.Invoke("ExecuteModeAction201606", _args));

            }

            public VoidResponse2 ExecuteSaveMultipleDataAction201606(SaveMultipleDataAction201606 action)
            {

                object[] _args = new object[1];
                _args[0] = action;
                return (VoidResponse2)(this.Invoke("SaveMultipleDataAction201606", _args));

            }


            public VoidResponse2 ExecuteVoidResponseAction201606(VoidResponseAction201606 action) {
                object[] _args = new object[1];
                _args[0] = action;
                return (VoidResponse2)(this.Invoke("VoidResponseAction201606", _args));
            }

            public QueryResponse2 ExecuteQueryAction201606(QuerySettingsResponseAction201606 action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (QueryResponse2)(this.Invoke("ExecuteQueryAction201606", _args));
            }

            /// <summary>
            /// Client side implementation
            /// </summary>
            public DataResponse2 ExecuteReadDataAction201606(ReadDataAction201606 action)
            {
                object[] _args = new object[1];
                _args[0] = action;
                return (DataResponse2)this.Invoke("ExecuteReadDataAction201606", _args);
            }
        }
    }

    /// <summary>
    /// Provides a communication Proxy 
    /// </summary>
    /// <remarks>This is a thread safe per-call proxy</remarks>
    public class DataServiceServerParkClientProxy : ServerParkTokenClientProxy, IDataService
    {
        /// <summary>
        /// Initialize instance with server + port + tokens.
        /// </summary>
        public DataServiceServerParkClientProxy(string binding, string serverName, int port, BlaiseTokens currentTokens) :
        base(binding, serverName, port, Constants.ServiceNames.DataAddress, currentTokens)
        {
        }

        /// <summary>
        /// Initialize instance with the server park.
        /// </summary>
        public DataServiceServerParkClientProxy(
            string serverPark,
            BlaiseTokens currentTokens,
            bool useDeployService = true)
            : base(
                serverPark,
                "DATA",
                Constants.ServiceNames.DataAddress,
                useDeployService,
                currentTokens,
                true)
        {
        }

        /// <summary>
        /// The service configuration kind to use when creating a binding.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }

        /// <summary>
        /// Internal proxy creator.
        /// </summary>
        internal DataServiceClient CreateProxy()
        {
            var binding = CreateBinding();
            var endpoint = CreateEndpoint();
            var client = new DataServiceClient(binding, endpoint);
            var blaiseClientEndPointBehavior = new BlaiseClientEndpointBehavior(this);
            ((KeyedCollection<Type, IEndpointBehavior>)client.Endpoint.GetType().GetTypeInfo()
                .GetDeclaredProperty("Behaviors")
                .GetValue(client.Endpoint))
                .Add(blaiseClientEndPointBehavior);
            return client;
        }

        public virtual VoidResponse ExecuteAction(VoidResponseAction action)
        {
            VoidResponse result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteAction(action), RefreshTokenAction());
            return result;
        }

        public virtual DataResponse ExecuteDataAction(DataResponseAction action)
        {
            DataResponse result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteDataAction(action), RefreshTokenAction());
            return result;
        }

        public virtual DataRecordsResponse ExecuteDataRecordsAction(DataRecordsResponseAction action)
        {
            DataRecordsResponse result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteDataRecordsAction(action), RefreshTokenAction());
            return result;
        }

        public virtual QueryResponse ExecuteQueryAction(QueryResponseAction action)
        {
            QueryResponse result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteQueryAction(action), RefreshTokenAction());
            return result;
        }

        public virtual QueryStreamResponse ExecuteStreamQueryAction(QueryResponseAction action)
        {
            QueryStreamResponse result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteStreamQueryAction(action), RefreshTokenAction());
            return result;
        }

        public DataResponse ExecuteReadDataAction2(ReadDataAction2 action)
        {
            DataResponse result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteReadDataAction2(action), RefreshTokenAction());
            return result;
        }

        public VoidResponse ExecuteVoidLockAction(VoidResponseLockAction action)
        {
            VoidResponse result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteVoidLockAction(action), RefreshTokenAction());
            return result;
        }

        public DataResponse2 ExecuteReadDataAction3(ReadDataAction2 action)
        {
            DataResponse2 result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteReadDataAction3(action), RefreshTokenAction());
            return result;
        }

        public VoidResponse2 ExecuteVoidLockAction2(VoidResponseLockAction action)
        {
            VoidResponse2 result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteVoidLockAction2(action), RefreshTokenAction());
            return result;
        }

        public VersionResponse GetVersionResponse()
        {
            VersionResponse result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.GetVersionResponse(), RefreshTokenAction());
            return result;
        }

        public QueryResponse2 ExecuteQueryAction2(QueryResponseAction2 action)
        {
            QueryResponse2 result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteQueryAction2(action), RefreshTokenAction());
            return result;
        }

        public VoidResponse2 ExecuteModeAction(SaveDataAction3 action)
        {
            VoidResponse2 result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteModeAction(action), RefreshTokenAction());
            return result;
        }

        public VoidResponse2 ExecuteVoidResponseAction201606(VoidResponseAction201606 action)
        {
            VoidResponse2 result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteVoidResponseAction201606(action), RefreshTokenAction());
            return result;
        }

        public QueryResponse2 ExecuteQueryAction201606(QuerySettingsResponseAction201606 action)
        {
            QueryResponse2 result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteQueryAction201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Server proxy implementation
        /// </summary>
        public DataResponse2 ExecuteReadDataAction201606(ReadDataAction201606 action)
        {
            DataResponse2 result = null;
            ClientCommunicationAction.Using(CreateProxy(), client => result = client.ExecuteReadDataAction201606(action), RefreshTokenAction());
            return result;
        }
    }
}
