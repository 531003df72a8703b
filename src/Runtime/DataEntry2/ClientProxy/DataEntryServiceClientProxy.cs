/*
 * Wraps every data-entry service operation in a short-lived WCF client. CreateProxy builds a new
 * DataEntryServiceClient for each call, choosing transport-secured HTTP, gzip-encoded or plain
 * HTTP from the Binding and UseZipBinding settings, and attaches a BlaiseClientEndpointBehavior
 * bound to this proxy. Each operation method passes that fresh client, a delegate making the one
 * service call, and RefreshTokenAction() to ClientCommunicationAction.Using. The delegate stores
 * the reply in a captured local, which the method then returns. No client object outlives a call,
 * so changes to UseZipBinding or the base connection settings take effect on the next call.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Runtime.DataEntry2.ClientProxy
{
    /// <summary>
    /// One class serves all the listed contract interfaces, so callers written against any of them
    /// share the same CreateProxy logic and token handling.
    /// </summary>
    public class DataEntryServiceClientProxy : TokenClientProxy, IDataEntryService, IDataEntryService201603, IDataEntryServiceNovember2015, IDataEntryServiceJune2015, IDataEntryServiceDecember2014, IDataEntryServiceSeptember2014, IDataEntryServiceJune2014, IDataEntryServiceMarch2014, IDataEntryServiceDecember2013, IDataEntryServiceSeptember2013, IDataEntryServiceMarch2013
    {
        /// <summary>
        /// Uses only the service address constant and tokens, passing true to the base; ServerName
        /// and Port are then whatever the base class supplies.
        /// </summary>
        public DataEntryServiceClientProxy(BlaiseTokens tokens)
            : base(ServiceNames.DataEntry2Address, tokens, true)
        {
        }

        /// <summary>
        /// Supplies the server name and port explicitly; CreateProxy later formats these into the
        /// endpoint address.
        /// </summary>
        public DataEntryServiceClientProxy(string serverName, int port, BlaiseTokens tokens)
            : base(serverName, port, ServiceNames.DataEntry2Address, tokens)
        {
        }

        /// <summary>
        /// Reports the External port kind to the base class for this service.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }

        /// <summary>
        /// Read only by CreateProxy, and only when Binding is not "https"; setting it affects the
        /// next call, since every call builds a new client.
        /// </summary>
        public bool UseZipBinding { get; set; }

        /// <summary>
        /// Returns a new, unopened client for one call; each branch builds an address and a
        /// binding, then adds the same kind of endpoint behavior before returning.
        /// </summary>
        public DataEntryServiceClient CreateProxy()
        {
            // Binding is compared case-insensitively with the invariant culture, so "HTTPS" or
            // "Https" also select this branch, and UseZipBinding is then ignored.
            if (StringComparer.InvariantCultureIgnoreCase.Equals(Binding, "https"))
            {
                EndpointAddress address = new EndpointAddress(string.Format(ServiceNames.DataEntry2Address, ServerName, Port).Replace("http://", "https://"));
                // Transport security mode makes the binding require an HTTPS endpoint, matching
                // the rewritten address.
                DataEntryServiceClient proxy = new DataEntryServiceClient(new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.Transport), address);
                // The behavior receives this proxy, and is added through reflection:
                // GetDeclaredProperty looks only at properties declared on the endpoint's runtime
                // type, so if that type does not declare Behaviors itself the lookup yields null
                // and the cast chain throws. The KeyedCollection is keyed by Type, so a second
                // behavior of the same type on one endpoint would throw; a new endpoint each call
                // avoids that.
                BlaiseClientEndpointBehavior behavior = new BlaiseClientEndpointBehavior(this);
                ((KeyedCollection<Type, IEndpointBehavior>)proxy.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(proxy.Endpoint)).Add(behavior);
                return proxy;
            }

            // Reached only when Binding is not "https", so compression is never combined with
            // transport security here.
            if (UseZipBinding)
            {
                // The zip postfix is appended to the template before formatting, so ServerName and
                // Port fill placeholders across the combined string.
                EndpointAddress addressZip = new EndpointAddress(string.Format(ServiceNames.DataEntry2Address + ServiceNames.ZipPostFix, ServerName, Port));
                // The gzip encoding binding must match a server endpoint published under the
                // postfixed address.
                DataEntryServiceClient proxyZip = new DataEntryServiceClient(new GZipMessageEncodingBinding(), addressZip);
                BlaiseClientEndpointBehavior behaviorZip = new BlaiseClientEndpointBehavior(this);
                ((KeyedCollection<Type, IEndpointBehavior>)proxyZip.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(proxyZip.Endpoint)).Add(behaviorZip);
                return proxyZip;
            }

            // Default path: unsecured HTTP at the address formatted from ServerName and Port, with
            // no postfix.
            EndpointAddress address2 = new EndpointAddress(string.Format(ServiceNames.DataEntry2Address, ServerName, Port));
            // Uses the same large-message binding type as the HTTPS branch, with security mode
            // None.
            LargeMessageBasicHttpBinding binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);
            binding.Security.Mode = BasicHttpSecurityMode.None;
            DataEntryServiceClient proxy2 = new DataEntryServiceClient(binding, address2);
            // Same reflective behavior attachment as the other two branches.
            BlaiseClientEndpointBehavior behavior2 = new BlaiseClientEndpointBehavior(this);
            ((KeyedCollection<Type, IEndpointBehavior>)proxy2.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(proxy2.Endpoint)).Add(behavior2);
            return proxy2;
        }

        /// <summary>
        /// Pattern shared by every result-returning method below: create a client, call one
        /// operation inside the delegate, and copy the reply into the outer local.
        /// </summary>
        public PageResponse GetPageResponse(PageResponseAction action)
        {
            // Starts as null and stays null if the delegate never assigns it, so callers may
            // receive null rather than a reply.
            PageResponse result = null;
            // CreateProxy runs before Using is entered, so a failure while building the client is
            // raised here and Using is never reached.
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse(action);
            }, RefreshTokenAction());
            // Returns whatever the delegate stored in the captured local.
            return result;
        }

        /// <summary>
        /// Start-page request using the earliest GoToStartPageAction.
        /// </summary>
        public StartResponse GetStartResponse(GoToStartPageAction action)
        {
            StartResponse result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse(action);
            }, RefreshTokenAction());
            return result;
        }

        public VoidResponse GetVoidResponse(VoidResponseAction action)
        {
            VoidResponse result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetVoidResponse(action);
            }, RefreshTokenAction());
            return result;
        }

        public DataRowsResponse GetDataRowsResponse(DataRowsResponseAction action)
        {
            DataRowsResponse result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetDataRowsResponse(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse2 GetPageResponse2(PageResponseAction2 action)
        {
            PageResponse2 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse2(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Takes the same GoToStartPageAction as GetStartResponse but returns the PageResponse2
        /// shape; the numbered start methods up to 5 all share that action type.
        /// </summary>
        public PageResponse2 GetStartResponse2(GoToStartPageAction action)
        {
            PageResponse2 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse2(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Third request/reply pair; the matching start method below also takes
        /// GoToStartPageAction.
        /// </summary>
        public PageResponse3 GetPageResponse3(PageResponseAction3 action)
        {
            PageResponse3 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse3(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse3 GetStartResponse3(GoToStartPageAction action)
        {
            PageResponse3 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse3(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse4 GetPageResponse4(PageResponseAction4 action)
        {
            PageResponse4 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse4(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse4 GetStartResponse4(GoToStartPageAction action)
        {
            PageResponse4 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse4(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// One-way variant: nothing is captured or returned, so the caller sees only whether the
        /// call completes or throws.
        /// </summary>
        public void SendVoidResponse(VoidResponseAction action)
        {
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                client.SendVoidResponse(action);
            }, RefreshTokenAction());
        }

        /// <summary>
        /// Takes no action argument; the delegate makes the call with no input.
        /// </summary>
        public VersionResponse GetVersionResponse()
        {
            VersionResponse result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetVersionResponse();
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Reuses PageResponseAction4, the request type of GetPageResponse4, but asks for the
        /// PageResponse5 reply.
        /// </summary>
        public PageResponse5 GetPageResponse5(PageResponseAction4 action)
        {
            PageResponse5 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse5(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse5 GetStartResponse5(GoToStartPageAction action)
        {
            PageResponse5 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse5(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Second one-way send, taking VoidResponseAction2; like SendVoidResponse, it returns
        /// nothing.
        /// </summary>
        public void SendVoidResponse2(VoidResponseAction2 action)
        {
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                client.SendVoidResponse2(action);
            }, RefreshTokenAction());
        }

        /// <summary>
        /// Same VoidResponseAction2 input as SendVoidResponse2, but waits for and returns a
        /// VoidResponse.
        /// </summary>
        public VoidResponse GetVoidResponse2(VoidResponseAction2 action)
        {
            VoidResponse result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetVoidResponse2(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// From version 6 the start methods take GoToStartPageAction2 instead of
        /// GoToStartPageAction.
        /// </summary>
        public PageResponse6 GetStartResponse6(GoToStartPageAction2 action)
        {
            PageResponse6 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse6(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Version 6 page request; pairs PageResponseAction5 with PageResponse6, so action and
        /// reply numbers differ by one.
        /// </summary>
        public PageResponse6 GetPageResponse6(PageResponseAction5 action)
        {
            PageResponse6 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse6(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Version 7 start request, still taking GoToStartPageAction2.
        /// </summary>
        public PageResponse7 GetStartResponse7(GoToStartPageAction2 action)
        {
            PageResponse7 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse7(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse7 GetPageResponse7(PageResponseAction6 action)
        {
            PageResponse7 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse7(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Stream request; the later stream methods take the same StreamResponseAction and differ
        /// only in reply type.
        /// </summary>
        public StreamResponse GetStreamResponse(StreamResponseAction action)
        {
            StreamResponse result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStreamResponse(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Version 8 start request, the last to take GoToStartPageAction2.
        /// </summary>
        public PageResponse8 GetStartResponse8(GoToStartPageAction2 action)
        {
            PageResponse8 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse8(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse8 GetPageResponse8(PageResponseAction7 action)
        {
            PageResponse8 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse8(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Methods named with a year and month take GoToStartPageAction3 for the start page.
        /// </summary>
        public PageResponse201511 GetStartResponse201511(GoToStartPageAction3 action)
        {
            PageResponse201511 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse201511(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse201511 GetPageResponse201511(PageResponseAction201511 action)
        {
            PageResponse201511 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse201511(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Same StreamResponseAction input as GetStreamResponse, returning the StreamResponse201511
        /// shape.
        /// </summary>
        public StreamResponse201511 GetStreamResponse201511(StreamResponseAction action)
        {
            StreamResponse201511 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStreamResponse201511(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse201603 GetStartResponse201603(GoToStartPageAction3 action)
        {
            PageResponse201603 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse201603(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse201603 GetPageResponse201603(PageResponseAction201603 action)
        {
            PageResponse201603 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse201603(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Stream request returning StreamResponse201603; the input type is unchanged from
        /// GetStreamResponse.
        /// </summary>
        public StreamResponse201603 GetStreamResponse201603(StreamResponseAction action)
        {
            StreamResponse201603 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStreamResponse201603(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Newest start request, still taking GoToStartPageAction3.
        /// </summary>
        public PageResponse201606 GetStartResponse201606(GoToStartPageAction3 action)
        {
            PageResponse201606 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetStartResponse201606(action);
            }, RefreshTokenAction());
            return result;
        }

        public PageResponse201606 GetPageResponse201606(PageResponseAction201606 action)
        {
            PageResponse201606 result = null;
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                result = client.GetPageResponse201606(action);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Newest one-way send; like the other Send methods it captures no result.
        /// </summary>
        public void SendVoidResponse201606(VoidResponseAction201606 action)
        {
            ClientCommunicationAction.Using<DataEntryServiceClient>(CreateProxy(), delegate(DataEntryServiceClient client)
            {
                client.SendVoidResponse201606(action);
            }, RefreshTokenAction());
        }
    }
}
