using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.ServerParkLogic;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Security;
using ClientType = PritaNor.Blaise.Runtime.ClientLogic.ClientType;
using ClientLocation = PritaNor.Blaise.Runtime.ClientLogic.ClientLocation;
using ClientPreferredBinding = PritaNor.Blaise.Runtime.ClientLogic.ClientPreferredBinding;
using IServerDefinition = PritaNor.Blaise.Runtime.ClientLogic.IServerDefinition;

namespace PritaNor.Blaise.Runtime.ClientLogicDirect
{
    /// <summary>
    /// LoadBalancerLogic used for direct access. This allows us to bypass the LoadBalancer during development.
    /// We cannot use the default load balancer when running Blaise in a local. Clients will complain
    /// that the serverpark is not registered on the load balancer
    /// </summary>
    public class LoadBalancerLogicDirect : LoadBalancerLogic
    {
        private bool _async;
        private bool _useDirectAccess;
        private bool _isDisconnectedPark;
        private IServerParkDefinition _park;

        /// <summary>
        /// Creates a new asynchronous Direct LoadBalancer Logic
        /// </summary>
        public LoadBalancerLogicDirect(ClientType clientType)
            : this(true, clientType)
        {
        }

        /// <summary>
        /// Creates a new Direct LoadBalancer Logic
        /// </summary>
        public LoadBalancerLogicDirect(bool aSync, ClientType clientType, ClientLocation location = ClientLocation.Internal, ClientPreferredBinding preferedBinding = ClientPreferredBinding.None)
            : base(clientType, location, preferedBinding)
        {
            _async = aSync;
            _useDirectAccess = true;
            _isDisconnectedPark = false;
        }

        // this determines which api will be usend
        public bool UseDirectAccess
        {
            get { return _useDirectAccess; }
            set { _useDirectAccess = value; }
        }

        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Hand cooked version o the load balancer
        /// </summary>
        protected override void GetNewServerParkLogicManagerAsync(string serverPark, object userState)
        {
            // get partial results from ServerparkDefintion
            var machine=Environment.MachineName;
            // Data entry, classification and resource are always bound to this machine; only the
            // audit trail endpoint can point elsewhere. The list is reported without ports or
            // bindings for these three.
            var result=new List<EndPointInfo2>();
            result.Add(new EndPointInfo2 { Name = "DATAENTRY", ServerName = machine});
            result.Add(new EndPointInfo2 { Name = "CLASSIFICATION", ServerName = machine});
            result.Add(new EndPointInfo2 { Name = "RESOURCE", ServerName = machine});

            var setEndpotForAuditTrail=false;
            EndPointInfo2 auditTrailEndpoint=null;

            // Looks the park up by name; the second argument is true only when direct access is
            // off. A null result stops everything with an ArgumentException, so no endpoints are
            // ever reported for an unknown park.
            _park = ServerParkDefinitionProvider.GetServerParkdefinition(serverPark, !UseDirectAccess);
            if(_park==null)
                throw new ArgumentException( string.Format("ServerPark {0} could not be found",serverPark));

            // The run mode is only checked for direct access. A park without IHasRunMode counts as
            // connected, and the flag is never reset, so a manager reused for another park keeps
            // its earlier value.
            if(UseDirectAccess) // direct items
            {
                // check if the serverpark is disconnected
                var runmode=_park as IHasRunMode;
                if(runmode!=null)
                {
                    _isDisconnectedPark = (runmode.RunMode == RunMode.Disconnected);
                    // A disconnected park always serves the audit trail locally, so the server
                    // list is not searched.
                    setEndpotForAuditTrail=_isDisconnectedPark;
                }
            }
            if(!setEndpotForAuditTrail)
            {
                // Only the first server holding the AUDITTRAIL role is used. If none has it, no
                // audit trail endpoint is added at all.
                var audittrail=_park.GetServers().FirstOrDefault(sd=>sd.Roles.Contains("AUDITTRAIL"));
                if(audittrail!=null)
                {
                    // A local audit trail server is treated like the disconnected case, so it gets
                    // the same machine-name endpoint without a port or binding.
                    if(LoadBalancerLogicDirect.IsLocalMachine(audittrail.Name))
                        setEndpotForAuditTrail=true;
                    else
                    {
                        auditTrailEndpoint=new EndPointInfo2
                        {
                            Name = "AUDITTRAIL",
                            Port = audittrail.Port,
                            ServerName = audittrail.Name // server name
                        };
                        var hasBinding=audittrail as IHasBinding;
                        if(hasBinding!=null)
                            auditTrailEndpoint.Binding=hasBinding.Binding;

                        // The external name replaces the server name only for external clients and
                        // only when it is set; otherwise the internal name stays.
                        if (Location == ClientLocation.External) // used for external name.
                        {
                            // if the audittrail has a defined exernal name we use that instead
                            // of the internal name
                            if(!string.IsNullOrEmpty(audittrail.ExternalName))
                                auditTrailEndpoint.ServerName=audittrail.ExternalName;            
                        }
                    }   
                }
            }
            // At most one AUDITTRAIL entry is added, and the local form wins over the remote one.
            if(setEndpotForAuditTrail)
            {
                result.Add(new EndPointInfo2 { Name = "AUDITTRAIL", ServerName = machine});
            }
            else if(auditTrailEndpoint!=null)
            {
                result.Add(auditTrailEndpoint);
            }
            
            // Completion is reported synchronously on the calling thread, even though the method
            // name ends in Async.
            NotifyGetServerParkCompleted(this, null, false, result.ToArray(), userState);
        }

        /// <summary>
        /// Tokens are not used for direct access.
        /// </summary>
        protected override bool UseTokens
        {
            // With tokens off, the base class does not fetch tokens from a token service.
            get { return false; } // we do not want to connect to the tokenservice
        }



        /// <summary>
        /// Determines if the servername is the current machine
        /// </summary>
        internal static bool IsLocalMachine(string serverName)
        {
            return PritaNor.Blaise.Shared.Util.Network.IsLocalmachine(serverName);
        }

        /// <summary>
        /// The client type, location and binding arguments are ignored; the endpoint list is the
        /// same one the older call builds.
        /// </summary>
        protected override void GetAllEndpointInfo3Async(string serverPark, PritaNor.Blaise.Administer.DataContract.Deploy.ClientType clientType, PritaNor.Blaise.Administer.DataContract.Deploy.ClientLocation location, PritaNor.Blaise.Administer.DataContract.Deploy.ClientPreferredBinding preferedBinding, object userState)
        {
            GetNewServerParkLogicManagerAsync(serverPark, userState);
        }

        protected override void GetNewSurveyInfoAsync(string serverPark, object userState)
        {
            // needed for oldclients
            SurveyInfo[] result = null;
            // Reports success with a null survey list, so callers must accept null here.
            NotifyGetSurveyInfoCompleted(this, null, false, result, userState);
        }

        protected override ServerParkLogicManager CreateManager(IEnumerable<IServerDefinition> endpoints, string serverPark, BlaiseTokens tokens)
        {
            // The park and the disconnected flag come from the last
            // GetNewServerParkLogicManagerAsync call, so that call must run first.
            return new ServerParkLogicManagerDirect(endpoints, serverPark, _async, UseDirectAccess, ClientType, Location, PreferredBinding, tokens, _isDisconnectedPark, _park);            
        }

        protected override void GetVersionResponseAsync( object userState)
        {
            // Fixed version numbers are reported with no server round trip, so version checks
            // always see these values.
            NotifyGetVersionResponseCompleted(this, null, false, new PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse
                {
                    CurrentVersion =  new Runtime.DataContract.Common.State.VersionInfo()
                        {
                            Year = 2014,
                            Month = 12
                        },
                        MinimumVersion =  new Runtime.DataContract.Common.State.VersionInfo()
                        {
                            Year = 2013,
                            Month = 3
                        },
                }, userState);
        }
    }
}
