using System;
using System.Linq;
using System.Collections.Generic;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Security;
using ClientType = PritaNor.Blaise.Runtime.ClientLogic.ClientType;
using ClientLocation = PritaNor.Blaise.Runtime.ClientLogic.ClientLocation;
using ClientPreferredBinding = PritaNor.Blaise.Runtime.ClientLogic.ClientPreferredBinding;
using IServerDefinition = PritaNor.Blaise.Runtime.ClientLogic.IServerDefinition;

namespace PritaNor.Blaise.Runtime.ClientLogicDirect
{
    /// <summary>
    /// Hand cooked version o the load balancer
    /// </summary>
    public class ServerParkLogicManagerDirect : ServerParkLogicManager
    {
        bool _async;
        // used to determine if we want to rely on the iassistendpoint or build one
        bool _useDirectAccess;
        // we remember certain values for creating logics when we need it
        ClientType _clientType;
        ClientLocation _location;
        ClientPreferredBinding _preferredBinding;

        bool _isDisconnectedPark;
        IServerParkDefinition _park;
        Uri _tokenServiceUri;

        internal ServerParkLogicManagerDirect(IEnumerable<IServerDefinition> endpoints,  string serverPark,
                                              bool async, bool useDirectAccess, ClientType clientType, ClientLocation location, ClientPreferredBinding preferredBinding, 
                                              BlaiseTokens tokens,
                                              bool isDisconnectedPark,
                                              IServerParkDefinition park)
            : base(endpoints,serverPark, tokens)
        {
            _async = async;
            _useDirectAccess = useDirectAccess;
            _clientType = clientType;
            _location = location;
            _preferredBinding = preferredBinding;

            _isDisconnectedPark = isDisconnectedPark;
            _park = park;
        }

        public override ClassificationLogic CreateClassificationLogic()
        {
            // The classification and resource logics only need the async flag. Data entry also
            // gets the park name and the client settings, which are kept in the constructor for
            // this.
            return new ClassificationLogicDirect(ClassificationEndPoint, _async);
        }

        public override PritaNor.Blaise.Runtime.ClientLogic.DataEntryLogic CreateDataEntryLogic()
        {
            return new DataEntryLogicDirect(DataEntryEndPoint, ServerPark, _async, _useDirectAccess, _clientType, _location, _preferredBinding);
        }

        public override ResourceLogic CreateResourceLogic()
        {
            return new ResourceLogicDirect(ResourceEndPoint, _async);
        }

        public override AuditTrailLogic CreateAuditTrailLogic()
        {
            // Tokens are read when the logic is created, so a later token change does not reach an
            // audit trail logic that already exists.
            return new AuditTrailLogicDirect(AuditTrailEndPoint,_async,Tokens,_isDisconnectedPark);
        }

        public override BlaiseTokens Tokens
        {
            get 
            {
                return base.Tokens;
            }
            set
            {
                // A non-null value is merged into the shared current tokens rather than stored. A
                // value without an access token only makes sure that shared instance is in place.
                if (value != null)
                {
                    if (base.Tokens == null)
                        base.Tokens = BlaiseTokens.Current;

                    // The refresh token is copied only together with an access token.
                    if (value.HasAccessToken)
                        base.Tokens.UpdateTokens(value.AccessToken, value.RefreshToken);
                }
                else
                    // assignment is normal taken care of in constructor and overwriting the actual property 
                    // causes wrong end points to cause. for this direct version we just take the one from
                    // the declaration this is not normal the non direct returns value.
                    base.Tokens = value;
            }
        }

        protected override Uri GetTokenServiceUri()
        {
            // The first resolved URI is cached for the life of the manager, so later park changes
            // are not seen.
            if (_tokenServiceUri != null)
                return _tokenServiceUri;

            // we need the tokenservice in the current server park not on the base implemenation
            if (!_isDisconnectedPark && _park != null)
            {
                // Picks the first remote server that has a data, audit trail, session or CATI
                // role. Local servers are skipped, and disconnected parks always fall back to the
                // base.
                var server = _park.GetServers().FirstOrDefault(sd => !LoadBalancerLogicDirect.IsLocalMachine(sd.Name) &&
                                                        sd.Roles.Any(role => IsThickClientRole(role)));

                if (server != null)
                {
                    var withBinding = server as IHasBinding;
                    // now build the authorization url using the current machine name
                    _tokenServiceUri = new Uri(string.Format("{0}://{1}:{2}",
                                                                 (withBinding != null && !string.IsNullOrEmpty(withBinding.Binding)) ? withBinding.Binding : Uri.UriSchemeHttp,
                                                                 server.Name, server.Port));

                    return _tokenServiceUri;
                }
            }

            return base.GetTokenServiceUri();
        }
        static private bool IsThickClientRole(string role)
        {
            return ("DATA".Equals(role) || "AUDITTRAIL".Equals(role) || "SESSION".Equals(role) || "CATI".Equals(role));
        }
       
    }
}
