/*
 * Asks the load balancer for server park endpoint info, survey info and version info without
 * blocking, by overriding the async hooks of LoadBalancerLogic. Each request method builds a
 * binding from CommunicationAddress, creates a new LoadBalancerServiceClientProxy with the current
 * Tokens, subscribes a completion handler and starts the matching async operation. Each completion
 * handler passes the error, cancelled flag, result and caller's user state to the base class's
 * Notify methods, so the caller sees one callback path whichever operation ran. The reported
 * server Version decides which endpoint info operation is used. CreateManager makes the base class
 * build async server park managers.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.LoadBalancer.ClientProxy.Async;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Security;
using ClientLocation = PritaNor.Blaise.Runtime.ClientLogic.ClientLocation;
using ClientPreferredBinding = PritaNor.Blaise.Runtime.ClientLogic.ClientPreferredBinding;
using ClientType = PritaNor.Blaise.Runtime.ClientLogic.ClientType;
using VersionResponse = PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse;
using IServerDefinition = PritaNor.Blaise.Runtime.ClientLogic.IServerDefinition;
using GetVersionResponseCompletedEventArgs = PritaNor.Blaise.Administer.LoadBalancer.ClientProxy.Async.GetVersionResponseCompletedEventArgs;

namespace PritaNor.Blaise.Runtime.ClientLogicAsync
{
    public class LoadBalancerLogicAsync : LoadBalancerLogic
    {
        /// <summary>
        /// The optional location, binding and tokens are passed straight to the base constructor;
        /// callers that leave them out get Internal, NetTcp and null tokens.
        /// </summary>
        public LoadBalancerLogicAsync(ClientType clientType,
            ClientLocation location = ClientLocation.Internal,
            ClientPreferredBinding preferedBinding = ClientPreferredBinding.NetTcp,
            BlaiseTokens tokens = null) : base(clientType, location, preferedBinding, tokens)
        {
        }

        #region Async

        /// <summary>
        /// The completion handler is subscribed before the async call starts, so the completion
        /// result always has a handler to go to.
        /// </summary>
        protected override void GetNewServerParkLogicManagerAsync(string serverPark, object userState)
        {
            var binding = LogicHelper.CreateBinding(CommunicationAddress);
            var address = new Uri(LoadBalancerLogic.CommunicationAddress);
            var client = new LoadBalancerServiceClientProxy(binding, LoadBalancerLogic.CommunicationAddress, Tokens);

            var version = Version;
            // Only a server reporting December2014 is asked through GetAllEndpointInfo2; every
            // other version value falls back to the older GetAllEndpointInfo operation.
            if (version == ServerVersion.December2014)
            {
                client.GetAllEndpointInfo2Completed += loadBalancer_GetAllEndpointInfo2Completed;
                client.GetAllEndpointInfo2Async(serverPark, userState);
            }
            else
            {
                client.GetAllEndpointInfoCompleted += loadBalancer_GetAllEndpointInfoCompleted;
                client.GetAllEndpointInfoAsync(serverPark, userState);
            }
        }

        /// <summary>
        /// Unlike the version-dependent path above, this call sends the client type, location and
        /// preferred binding to the load balancer, using the Administer data contract enums rather
        /// than the ClientLogic ones.
        /// </summary>
        protected override void GetAllEndpointInfo3Async(string serverPark, PritaNor.Blaise.Administer.DataContract.Deploy.ClientType clientType, PritaNor.Blaise.Administer.DataContract.Deploy.ClientLocation location, PritaNor.Blaise.Administer.DataContract.Deploy.ClientPreferredBinding preferedBinding, object userState)
        {
            var binding = LogicHelper.CreateBinding(CommunicationAddress);
            var client = new LoadBalancerServiceClientProxy(binding, LoadBalancerLogic.CommunicationAddress, Tokens);

            client.GetAllEndpointInfo3Completed += loadBalancer_GetAllEndpointInfo3Completed;
            client.GetAllEndpointInfo3Async(serverPark, clientType, location, preferedBinding, userState);
        }

        void loadBalancer_GetAllEndpointInfo3Completed(object sender, GetAllEndpointInfo3CompletedEventArgs e)
        {
            // The result of the third operation is read from AllEndpointInfo2 and reported through
            // the same notification as the other endpoint info calls.
            NotifyGetServerParkCompleted(sender, e.Error, e.Cancelled, e.AllEndpointInfo2, e.UserState);
        }

        protected override void GetNewSurveyInfoAsync(string serverPark, object userState)
        {
            var binding = LogicHelper.CreateBinding(CommunicationAddress);
            var client = new LoadBalancerServiceClientProxy(binding, LoadBalancerLogic.CommunicationAddress, Tokens);

            client.GetAllSurveyInfoCompleted += loadBalancer_GetAllSurveyInfoCompleted;
            client.GetAllSurveyInfoAsync(serverPark, userState);
        }

        void loadBalancer_GetAllSurveyInfoCompleted(object sender, GetAllSurveyInfoCompletedEventArgs e)
        {
            NotifyGetSurveyInfoCompleted(sender, e.Error, e.Cancelled, e.AllSurveyInfo, e.UserState);
        }

        void loadBalancer_GetAllEndpointInfoCompleted(object sender, GetAllEndpointInfoCompletedEventArgs e)
        {
            // The older operation exposes its result as AllEndPointInfo; the base class gets it
            // through the same callback as the newer variants.
            NotifyGetServerParkCompleted(sender, e.Error, e.Cancelled, e.AllEndPointInfo, e.UserState);
        }

        void loadBalancer_GetAllEndpointInfo2Completed(object sender, GetAllEndpointInfo2CompletedEventArgs e)
        {
            NotifyGetServerParkCompleted(sender, e.Error, e.Cancelled, e.AllEndpointInfo2, e.UserState);
        }

        #endregion

        /// <summary>
        /// The return type is ServerParkLogicManager, so the base class can use the async manager
        /// wherever it expects the sync one.
        /// </summary>
        protected override ServerParkLogicManager CreateManager(IEnumerable<IServerDefinition> endpoints, string serverPark,
            BlaiseTokens tokens)
        {
            return new ServerParkLogicManagerAsync(endpoints, serverPark, tokens);
        }

        /// <summary>
        /// Holds a server park name together with the caller's user state as one object.
        /// </summary>
        private class ParkState
        {
            public string ServerPark { get; set; }
            public object UserState { get; set; }
        }

        #region Get Version for server

        protected override void GetVersionResponseAsync(object userState)
        {
            var binding = LogicHelper.CreateBinding(CommunicationAddress);
            var client = new LoadBalancerServiceClientProxy(binding, LoadBalancerLogic.CommunicationAddress, Tokens);
            client.GetVersionResponseCompleted += loadBalancer_GetVersionResponseCompleted;
            // The user state goes along with the request and returns in e.UserState, so the caller
            // can match the completion to its request.
            client.GetVersionResponseAsync(userState);
        }

        private void loadBalancer_GetVersionResponseCompleted(object sender, GetVersionResponseCompletedEventArgs e)
        {
            NotifyGetVersionResponseCompleted(sender, e.Error, e.Cancelled, e.VersionResponse, e.UserState);
        }

        #endregion
    }
}
