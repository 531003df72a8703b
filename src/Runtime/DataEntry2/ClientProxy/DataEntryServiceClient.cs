/*
 * Acts as a WCF client proxy for a data-entry service: every public method forwards its action
 * argument to the same-named operation on the ClientBase Channel and returns the reply unchanged.
 * The methods form generations, each pairing a start-page call with a page call whose request and
 * response types carry a matching suffix; newer generations add stream and void variants. The
 * proxy keeps no state of its own, so calls may come in any order, and it catches nothing, so any
 * exception raised by the channel reaches the caller directly.
 */
using PritaNor.Blaise.Shared.ServiceModelEx;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Security.ClientProxy;

using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;

using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.DataEntry2.ClientProxy
{
    /// <summary>
    /// Listing every versioned interface lets one proxy instance serve callers written against any
    /// generation, while all calls go through the single Channel typed as IDataEntryService.
    /// </summary>
    public class DataEntryServiceClient : ClientBase<IDataEntryService>, IDataEntryService, IDataEntryService201603
                                          , IDataEntryServiceNovember2015, IDataEntryServiceJune2015
                                          , IDataEntryServiceDecember2014, IDataEntryServiceSeptember2014, IDataEntryServiceJune2014, IDataEntryServiceMarch2014
                                          , IDataEntryServiceDecember2013, IDataEntryServiceSeptember2013, IDataEntryServiceMarch2013
    {
        
        /// <summary>
        /// Relies on ClientBase to find the endpoint for the contract in the application
        /// configuration; with no matching endpoint, or more than one, building the client fails.
        /// </summary>
        public DataEntryServiceClient()
        {

        }

        /// <summary>
        /// Picks one named endpoint from configuration, which is needed when several endpoints
        /// serve this contract.
        /// </summary>
        public DataEntryServiceClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {

        }

        /// <summary>
        /// Builds the endpoint entirely in code, so no configuration entry is read.
        /// </summary>
        public DataEntryServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        { 

        }

        #region IDataEntryServiceMarch2013

        /// <summary>
        /// A start call (GetStartResponse*) and page calls (GetPageResponse*) of the same
        /// generation belong together; this first generation returns PageResponse while later ones
        /// return suffixed types.
        /// </summary>
        public PageResponse GetPageResponse(PageResponseAction action)
        {
            return Channel.GetPageResponse(action);
        }

        /// <summary>
        /// The start-page action type GoToStartPageAction is shared by the first five start calls,
        /// even though their response types differ.
        /// </summary>
        public StartResponse GetStartResponse(GoToStartPageAction action)
        {
            return Channel.GetStartResponse(action);
        }

        /// <summary>
        /// Unlike SendVoidResponse below, this variant hands a VoidResponse back to the caller.
        /// </summary>
        public VoidResponse GetVoidResponse(VoidResponseAction action)
        {
            return Channel.GetVoidResponse(action);
        }

        public DataRowsResponse GetDataRowsResponse(DataRowsResponseAction action)
        {
            return Channel.GetDataRowsResponse(action);
        }



        #endregion

        #region IDataEntryServiceSeptember2013

        public PageResponse2 GetPageResponse2(PageResponseAction2 action)
        {
            return Channel.GetPageResponse2(action);
        }

        public PageResponse2 GetStartResponse2(GoToStartPageAction action)
        {
            return Channel.GetStartResponse2(action);
        }

        #endregion

        #region IDataEntryServiceDecember2013

        public PageResponse3 GetPageResponse3(PageResponseAction3 action)
        {
            return Channel.GetPageResponse3(action);
        }

        public PageResponse3 GetStartResponse3(GoToStartPageAction action)
        {
            return Channel.GetStartResponse3(action);
        }
        #endregion

        #region IDataEntryServiceMarch2014
        public PageResponse4 GetPageResponse4(PageResponseAction4 action)
        {
            return Channel.GetPageResponse4(action);
        }

        public PageResponse4 GetStartResponse4(GoToStartPageAction action)
        {
            return Channel.GetStartResponse4(action);
        }
        #endregion

        /// <summary>
        /// Returns nothing, so the caller gets no reply object from this call.
        /// </summary>
        public void SendVoidResponse(VoidResponseAction action)
        {
            Channel.SendVoidResponse(action);
        }

        /// <summary>
        /// Takes no action argument at all, unlike every other call here.
        /// </summary>
        public VersionResponse GetVersionResponse()
        {
            return Channel.GetVersionResponse();
        }

        #region IDataEntryServiceJune2014
        /// <summary>
        /// Accepts the same PageResponseAction4 as GetPageResponse4 but returns the newer
        /// PageResponse5, so only the response shape changes.
        /// </summary>
        public PageResponse5 GetPageResponse5(PageResponseAction4 action)
        {
            return Channel.GetPageResponse5(action);
        }

        public PageResponse5 GetStartResponse5(GoToStartPageAction action)
        {
            return Channel.GetStartResponse5(action);
        }
        #endregion

        #region IDataEntryServiceSeptember2014
        /// <summary>
        /// Same send-only pattern as SendVoidResponse, but with the second void action type.
        /// </summary>
        public void SendVoidResponse2(VoidResponseAction2 action)
        {
            Channel.SendVoidResponse2(action);
        }

        public VoidResponse GetVoidResponse2(VoidResponseAction2 action)
        {
            return Channel.GetVoidResponse2(action);
        }

        /// <summary>
        /// First start call to take GoToStartPageAction2; the two later generations reuse it.
        /// </summary>
        public PageResponse6 GetStartResponse6(GoToStartPageAction2 action)
        {
            return Channel.GetStartResponse6(action);
        }

        public PageResponse6 GetPageResponse6(PageResponseAction5 action)
        {
            return Channel.GetPageResponse6(action);
        }

        #endregion

        #region IDataEntryServiceDecember2014
        public PageResponse7 GetStartResponse7(GoToStartPageAction2 action)
        {
            return Channel.GetStartResponse7(action);
        }

        public PageResponse7 GetPageResponse7(PageResponseAction6 action)
        {
            return Channel.GetPageResponse7(action);
        }
        #endregion

        #region IDataEntryServiceJune2015
        /// <summary>
        /// Stream calls pass a StreamResponseAction instead of a page or start action.
        /// </summary>
        public StreamResponse GetStreamResponse(StreamResponseAction action)
        {
            return Channel.GetStreamResponse(action);
        }

        public PageResponse8 GetStartResponse8(GoToStartPageAction2 action)
        {
            return Channel.GetStartResponse8(action);
        }

        public PageResponse8 GetPageResponse8(PageResponseAction7 action)
        {
            return Channel.GetPageResponse8(action);
        }

        #endregion

        #region IDataEntryServiceNovember2015
        /// <summary>
        /// GoToStartPageAction3 starts here and is shared with the two following generations.
        /// </summary>
        public PageResponse201511 GetStartResponse201511(GoToStartPageAction3 action)
        {
            return Channel.GetStartResponse201511(action);
        }

        public PageResponse201511 GetPageResponse201511(PageResponseAction201511 action)
        {
            return Channel.GetPageResponse201511(action);
        }

        /// <summary>
        /// Keeps the same StreamResponseAction as GetStreamResponse and changes only the response
        /// type.
        /// </summary>
        public StreamResponse201511 GetStreamResponse201511(StreamResponseAction action)
        {
            return Channel.GetStreamResponse201511(action);
        }

        #endregion

        #region IDataEntryService201603
        public PageResponse201603 GetStartResponse201603(GoToStartPageAction3 action)
        {
            return Channel.GetStartResponse201603(action);
        }

        public PageResponse201603 GetPageResponse201603(PageResponseAction201603 action)
        {
            return Channel.GetPageResponse201603(action);
        }

         public StreamResponse201603 GetStreamResponse201603(StreamResponseAction action)
         {
             return Channel.GetStreamResponse201603(action);
         }

        #endregion

        #region IDataEntryService

        /// <summary>
        /// The newest generation sits under the IDataEntryService region, the same interface that
        /// types Channel.
        /// </summary>
        public PageResponse201606 GetStartResponse201606(GoToStartPageAction3 action)
        {
            return Channel.GetStartResponse201606(action);
        }

        public PageResponse201606 GetPageResponse201606(PageResponseAction201606 action)
        {
            return Channel.GetPageResponse201606(action);
        }

        /// <summary>
        /// Newest send-only void call; it takes VoidResponseAction201606, and like the other Send
        /// methods it returns no reply object.
        /// </summary>
        public void SendVoidResponse201606(VoidResponseAction201606 action)
        {
            Channel.SendVoidResponse201606(action);
        }

        #endregion
    }
}
