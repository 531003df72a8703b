/*
 * Exposes the reporting service in two asynchronous styles: Begin/End pairs that forward straight
 * to the WCF channel, and event-based ...Async methods. An ...Async call caches three delegates
 * for its operation and hands them to base.Execute with an argument array. The begin delegate
 * unpacks the array and calls the Begin method. The end delegate wraps the End result in a
 * one-element array. The completion callback casts its state to InvokeAsyncCompletedEventArgs and
 * raises that operation's Completed event. Both operations take this same path and differ only in
 * their arguments and result type.
 */
using System;
using System.Threading;
using PritaNor.Blaise.Administer.DataContract.Reporting;
using PritaNor.Blaise.Administer.Reporting.IServiceContract.Async;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PritaNor.Blaise.Administer.Reporting.ClientProxy.Async
{
    /// <summary>
    /// Implements both service contracts itself, while the Begin/End methods reach the remote side
    /// through the inherited Channel.
    /// </summary>
    public class ReportingServiceClientProxy : TokenClientProxyAsync<IReportingService>,
                                               IReportingService,
                                               IReportingServiceJune2015
    {
        /// <summary>
        /// GetVersionResponseAsync creates the three version-call delegates on its first call, and
        /// later calls reuse the same instances.
        /// </summary>
        private ClientBaseEx<IReportingService>.BeginCallDelegate onBeginReportingCallDelegate;

        private ClientBaseEx<IReportingService>.EndCallDelegate onEndReportingCallDelegate;

        private SendOrPostCallback onDataReportingCompletedDelegate;

        /// <summary>
        /// Counterpart delegates for GetReportingInfoForSurvey, filled in the same lazy way by
        /// GetReportingInfoForSurveyAsync.
        /// </summary>
        private ClientBaseEx<IReportingService>.BeginCallDelegate onBeginReportingInfoCallDelegate;

        private ClientBaseEx<IReportingService>.EndCallDelegate onEndReportingInfoCallDelegate;

        private SendOrPostCallback onReportingInfoCompletedDelegate;

        /// <summary>
        /// The binding and address come from static helpers because a constructor initializer
        /// cannot call instance members.
        /// </summary>
        public ReportingServiceClientProxy(string servername, int port, BlaiseTokens tokens)
            : base(CreateBinding(), CreateEndpointAddress(servername, port), ServiceNames.ReportingAddress, tokens)
        {
        }

        private static Binding CreateBinding()
        {
            return new LargeMessageBasicSecureHttpBinding();
        }

        private static EndpointAddress CreateEndpointAddress(string servername, int port)
        {
            // servername and port are substituted into ReportingAddress as format arguments 0 and
            // 1.
            return new EndpointAddress(string.Format(ServiceNames.ReportingAddress, servername, port));
        }

        public event EventHandler<GetVersionResponseCompletedEventArgs> GetVersionResponseCompleted;
        public event EventHandler<GetReportingInfoForSurveyCompletedEventArgs> GetReportingInfoForSurveyCompleted;

        public IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object stateArgs)
        {
            // Channel is typed as IReportingService, so it is cast to IReportingServiceJune2015 to
            // reach this Begin/End pair; a channel that does not implement that contract throws
            // InvalidCastException here.
            return ((IReportingServiceJune2015) Channel).BeginGetVersionResponse(callback, stateArgs);
        }

        public VersionResponse EndGetVersionResponse(IAsyncResult result)
        {
            return ((IReportingServiceJune2015) Channel).EndGetVersionResponse(result);
        }

        /// <summary>
        /// inValues is ignored because the version call takes no arguments; the parameter exists
        /// only to match the begin-delegate shape that Execute expects.
        /// </summary>
        private IAsyncResult OnBeginGetVersionResponse(object[] inValues, AsyncCallback callback, object asyncState)
        {
            return this.BeginGetVersionResponse(callback, asyncState);
        }

        private object[] OnEndGetVersionResponse(IAsyncResult result)
        {
            VersionResponse retVal = null;
            
            // The End call runs inside ClientCommunicationAction.Using with this proxy, and retVal
            // stays null unless the lambda assigns it.
            ClientCommunicationAction.Using(this, client => { retVal = client.EndGetVersionResponse(result); });

            // The value is wrapped in an array to fit the end-delegate shape;
            // OnGetVersionResponseCompleted passes e.Results on to the event args.
            return new object[] {retVal};
        }

        private void OnGetVersionResponseCompleted(object state)
        {
            // With no subscriber the completion is dropped, so nothing is raised, not even a
            // failure carried in e.Error.
            if (GetVersionResponseCompleted != null)
            {
                // state is expected to be the base class's InvokeAsyncCompletedEventArgs; its
                // results, error, cancellation flag and user state go into the typed event args.
                var e = (ClientBase<IReportingService>.InvokeAsyncCompletedEventArgs) state;
                GetVersionResponseCompleted(this,
                                            new GetVersionResponseCompletedEventArgs(e.Results, e.Error, e.Cancelled,
                                                                                     e.UserState));
            }
        }

        public void GetVersionResponseAsync()
        {
            // The overloads chain down to the three-argument form with a null user state and no
            // one-shot handler.
            GetVersionResponseAsync(null);
        }

        public void GetVersionResponseAsync(object userState)
        {
            GetVersionResponseAsync(userState, null);
        }

        public void GetVersionResponseAsync(object userState,
                                            EventHandler<GetVersionResponseCompletedEventArgs> eventHandler)
        {
            if (onBeginReportingCallDelegate == null)
            {
                onBeginReportingCallDelegate = OnBeginGetVersionResponse;
            }

            if (onEndReportingCallDelegate == null)
            {
                onEndReportingCallDelegate = OnEndGetVersionResponse;
            }

            if (onDataReportingCompletedDelegate == null)
            {
                onDataReportingCompletedDelegate = OnGetVersionResponseCompleted;
            }

            // The handler removes itself when it runs, so it sees one completion and does not
            // pile up across calls.
            if (eventHandler != null)
            {
                // once is declared as null first so the lambda can refer to itself when it
                // unsubscribes.
                EventHandler<GetVersionResponseCompletedEventArgs> once = null;
                once = (sender, e) => { GetVersionResponseCompleted -= once; eventHandler(sender, e); };
                GetVersionResponseCompleted += once;
            }

            // The version call has no inputs, so an empty argument array is passed.
            base.Execute(onBeginReportingCallDelegate, new object[] {}, onEndReportingCallDelegate,
                         onDataReportingCompletedDelegate, userState);
        }

        public IAsyncResult BeginGetReportingInfoForSurvey(Guid instrumentId, string serverpark, AsyncCallback callback,
                                                           object stateArgs)
        {
            return
                ((IReportingServiceJune2015) Channel).BeginGetReportingInfoForSurvey(instrumentId, serverpark, callback,
                                                                                      stateArgs);
        }

        public ReportingInfo EndGetReportingInfoForSurvey(IAsyncResult result)
        {
            return ((IReportingServiceJune2015) Channel).EndGetReportingInfoForSurvey(result);
        }

        private IAsyncResult OnBeginGetReportingInfoForSurvey(object[] inValues, AsyncCallback callback,
                                                              object asyncState)
        {
            // The order of inValues must match the array built in GetReportingInfoForSurveyAsync,
            // with the Guid at index 0 and the server park at index 1; a different order makes
            // these casts fail.
            var instrumentId = (Guid) inValues[0];
            var serverpark = (string) inValues[1];

            return this.BeginGetReportingInfoForSurvey(instrumentId, serverpark, callback, asyncState);
        }

        private object[] OnEndGetReportingInfoForSurvey(IAsyncResult result)
        {
            ReportingInfo retVal = null;

            // As with the version call, retVal stays null unless the End call inside Using assigns
            // it.
            ClientCommunicationAction.Using(this, client => { retVal = client.EndGetReportingInfoForSurvey(result); });

            return new object[] {retVal};
        }

        private void OnGetReportingInfoForSurveyCompleted(object state)
        {
            if (GetReportingInfoForSurveyCompleted != null)
            {
                var e = (ClientBase<IReportingService>.InvokeAsyncCompletedEventArgs) state;
                GetReportingInfoForSurveyCompleted(this,
                                                   new GetReportingInfoForSurveyCompletedEventArgs(e.Results, e.Error,
                                                                                                   e.Cancelled,
                                                                                                   e.UserState));
            }
        }

        public void GetReportingInfoForSurveyAsync(Guid instrumentId, string serverpark)
        {
            // Chains to the four-argument overload with a null user state and no one-shot handler.
            GetReportingInfoForSurveyAsync(instrumentId, serverpark, null);
        }

        public void GetReportingInfoForSurveyAsync(Guid instrumentId, string serverpark, object userState)
        {
            GetReportingInfoForSurveyAsync(instrumentId, serverpark, userState, null);
        }

        public void GetReportingInfoForSurveyAsync(Guid instrumentId, string serverpark, object userState,
                                                   EventHandler<GetReportingInfoForSurveyCompletedEventArgs>
                                                       eventHandler)
        {
            if (onBeginReportingInfoCallDelegate == null)
            {
                onBeginReportingInfoCallDelegate = OnBeginGetReportingInfoForSurvey;
            }

            if (onEndReportingInfoCallDelegate == null)
            {
                onEndReportingInfoCallDelegate = OnEndGetReportingInfoForSurvey;
            }

            if (onReportingInfoCompletedDelegate == null)
            {
                onReportingInfoCompletedDelegate = OnGetReportingInfoForSurveyCompleted;
            }

            // As with the version call, the handler runs for one completion only.
            if (eventHandler != null)
            {
                EventHandler<GetReportingInfoForSurveyCompletedEventArgs> once = null;
                once = (sender, e) => { GetReportingInfoForSurveyCompleted -= once; eventHandler(sender, e); };
                GetReportingInfoForSurveyCompleted += once;
            }

            // instrumentId is boxed into the argument array here and unboxed by
            // OnBeginGetReportingInfoForSurvey.
            base.Execute(onBeginReportingInfoCallDelegate, new object[] {instrumentId, serverpark}, onEndReportingInfoCallDelegate,
                         onReportingInfoCompletedDelegate, userState);
        }

        /// <summary>
        /// Reports the Management port kind for this service.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.Management;
        }
    }
}
