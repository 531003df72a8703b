using System;
using System.Collections;
using System.Collections.Generic;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using SecurityDataContracts = PritaNor.Blaise.Security.DataContract.Tokens;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Defines a ServerParkLogicManager
    /// </summary>
    public abstract class ServerParkLogicManager : IServerParkInfo
    {
        #region Member fields
        /// <summary>
        /// Collection of Server Definitions
        /// </summary>
        private Dictionary<string, ServerDefinition> _endPoints;

        /// <summary>
        /// ServerParkName
        /// </summary>
        private string _serverPark;
        #endregion

        #region  Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerParkLogicManager"/> class.
        /// </summary>
        /// <param name="endpoints">List of server definitions</param>
        /// <param name="serverPark">Server park name</param>
        protected ServerParkLogicManager(IEnumerable<IServerDefinition> endpoints, string serverPark, BlaiseTokens tokens)
        {
            // Tokens are set before validation because ValidateDataEntryVersion may create a
            // DataEntryLogic that needs them.
            Tokens = tokens;
            if (string.IsNullOrEmpty(serverPark))
                throw new ArgumentNullException("serverPark");

            if (endpoints == null)
                throw new ArgumentNullException("endpoints");

            this._serverPark = serverPark;
            // Roles are matched ignoring case, so "DataEntry" and "DATAENTRY" refer to the same
            // server.
            _endPoints = new Dictionary<string, ServerDefinition>(StringComparer.OrdinalIgnoreCase);
            foreach (IServerDefinition def in endpoints)
            {
                // Add throws ArgumentException if two definitions share a role, ignoring case, and
                // throws if a role is null.
                this._endPoints.Add(def.Role, new ServerDefinition(def));
            }

            // Calls CreateDataEntryLogic, which is abstract, from the base constructor, so the
            // override runs before the derived constructor body has run.
            this.ValidateDataEntryVersion();
        }
        #endregion

        /// <summary>
        /// Gets or sets the tokens used to authenticate the users in later requests
        /// </summary>
        public virtual BlaiseTokens Tokens { get; set; }

        /// <summary>
        /// Authenticates the specified user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        public void Login(string userName, string password)
        {
            // The token service is reached at the load balancer's communication address unless a
            // subclass overrides this.
            var tokenServiceUri = GetTokenServiceUri();
            var blaiseTokens = TokenProvider.GetBlaiseTokens(tokenServiceUri.Scheme, tokenServiceUri.Host,
                tokenServiceUri.Port, userName, Security.Security.ToSecureString(password));

            // A login that returns no access token leaves the existing Tokens unchanged and
            // reports nothing to the caller.
            if (blaiseTokens.HasAccessToken)
            {
                if (Tokens == null)
                {
                    Tokens = blaiseTokens;
                }
                else
                {
                    // Tokens are updated in place, not replaced, so logic objects that already
                    // hold this instance see the new tokens.
                    Tokens.UpdateTokens(blaiseTokens.AccessToken, blaiseTokens.RefreshToken);
                }
            }
        }

        /// <summary>
        /// Gets the token service URI.
        /// </summary>
        /// <returns></returns>
        protected virtual Uri GetTokenServiceUri()
        {
            return new Uri(LoadBalancerLogic.CommunicationAddress);
        }

        /// <summary>
        /// Gets the name of the server park
        /// </summary>
        public string ServerPark
        {
            get { return _serverPark; }
        }

        /// <summary>
        /// Creates a ClassificationLogic instance
        /// </summary>
        /// <returns>ClassificationLogic instance</returns>
        public abstract ClassificationLogic CreateClassificationLogic();

        /// <summary>
        /// Creates a DataEntryLogic instance
        /// </summary>
        /// <returns>DataEntryLogic instance</returns>
        public abstract DataEntryLogic CreateDataEntryLogic();

        /// <summary>
        /// Creates a ResourceLogic instance
        /// </summary>
        /// <returns>ResourceLogic instance</returns>
        public abstract ResourceLogic CreateResourceLogic();

        /// <summary>
        /// Creates an AuditTrailLogic instance
        /// </summary>
        /// <returns>AuditTrailLogic instance</returns>
        public abstract AuditTrailLogic CreateAuditTrailLogic();

        #region IServerParkInfo members

        /// <summary>
        /// Gets the server identified by specified role.
        /// </summary>
        public IServerDefinition ClassificationEndPoint
        {
            get { return GetServer("CLASSIFICATION"); }
        }

        /// <summary>
        /// Gets the server identified by specified role.
        /// </summary>
        public IServerDefinition DataEntryEndPoint
        {
            get { return GetServer("DATAENTRY"); }
        }

        /// <summary>
        /// Gets the server identified by specified role.
        /// </summary>
        public IServerDefinition ResourceEndPoint
        {
            get { return GetServer("RESOURCE"); }
        }

        /// <summary>
        /// Gets the server identified by specified role.
        /// </summary>
        public IServerDefinition AuditTrailEndPoint
        {
            get { return GetServer("AUDITTRAIL"); }
        }

        /// <summary>
        /// Gets the server identified by specified role.
        /// </summary>
        public IEnumerable<IServerDefinition> EndPoints
        {
            get { return _endPoints.Values; }
        }
        #endregion

        /// <summary>
        /// Checks if the client definition of this logic is capable of handling the dataset. 
        /// </summary>
        public void ValidateDataEntryVersion()
        {
            // A park without a data entry server skips the check.
            if (!_endPoints.ContainsKey("DATAENTRY"))
                return;

            var serviceVersion = DataEntryLogic.GetVersionInfo(DataEntryEndPoint);
            // A version of 0 is treated as not yet known, so an asynchronous version request is
            // started and the method returns before it completes.
            if (serviceVersion == 0)
            {
                DataEntryLogic logic = CreateDataEntryLogic();
                logic.GetVersionResponseAsync(null);
            }
        }

        #region IServerDefinitionCollection Members

        /// <summary>
        /// Gets the number of items in the collection
        /// </summary>
        public int Count
        {
            get { return _endPoints.Count; }
        }

        /// <summary>
        /// Gets an enumerator that iterates over the IServerDefinitionCollection
        /// </summary>
        public IEnumerator<IServerDefinition> GetEnumerator()
        {
            return _endPoints.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator that iterates over the IServerDefinitionCollection
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _endPoints.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets the server identified by specified role.
        /// </summary>
        /// <param name="role">Role name of server instance</param>
        /// <returns>Server definition if found, otherwise null is returned</returns>
        public IServerDefinition GetServer(string role)
        {
            // A null, empty or unknown role returns null instead of throwing.
            if (string.IsNullOrEmpty(role) || !_endPoints.ContainsKey(role))
                return null;

            return _endPoints[role];
        }

        #endregion
    }
}
