/*
 * Sends data entry requests to a remote service asynchronously and hands each reply to subscribers
 * as a typed completion event. A call to an XxxAsync method gives base.Execute a one-slot argument
 * array together with a private begin step, end step and completion step for that operation. The
 * begin step casts the slot back to the action type and calls this proxy's own Begin method
 * through a contract interface. That method forwards to Channel, where the nested channel class
 * issues ChannelBase.BeginInvoke under the operation's name. The end step completes the call,
 * closes the proxy or aborts it on failure, and returns the reply in an array that the completion
 * step wraps into the event args. The public Begin/End pairs skip these steps and leave the proxy
 * open.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract.Async;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Runtime.DataEntry2.ClientProxy.Async
{
    /// <summary>
    /// Asynchronous client proxy for the data entry service. Every operation has the same shape. A
    /// public Begin/End pair forwards to Channel. A private OnBegin unpacks the argument array, and
    /// a private OnEnd finishes the call and closes the proxy. An OnCompleted method raises the
    /// matching event, and XxxAsync overloads hand these steps to base.Execute. Each OnEnd closes
    /// this proxy, and WCF cannot reopen a closed communication object, so an instance serves one
    /// call made through the Async methods. A new instance is needed for the next request.
    /// </summary>
    public class DataEntryServiceClientProxyAsync : TokenClientProxyAsync<IDataEntryService>, IDataEntryService
    {
        #region Fields

        /// <summary>
        /// Begin step given to base.Execute. It receives the argument array built in the XxxAsync
        /// method, so that array and the cast in the OnBegin method must agree on type and
        /// position. Index 0 is always the action here.
        /// </summary>
        private BeginCallDelegate onBeginDataEntryCallDelegate;
        /// <summary>
        /// End step given to base.Execute. It returns the result array that later reaches the
        /// completion event args.
        /// </summary>
        private EndCallDelegate onEndDataEntryCallDelegate;
        /// <summary>
        /// Completion step given to base.Execute. Its state is the InvokeAsyncCompletedEventArgs of
        /// the finished call. The SendVoidResponseAsync methods pass null in its place and raise no
        /// event.
        /// </summary>
        private SendOrPostCallback onDataEntryCallCompletedDelegate;

        #endregion

        /// <summary>
        /// Supplies the object behind Channel for every forwarded Begin/End call.
        /// ConsumerServiceClientChannel maps each pair onto BeginInvoke/EndInvoke by operation
        /// name, so the calls do not rely on a proxy type generated at run time.
        /// </summary>
        protected override IDataEntryService CreateChannel()
        {
            // ClientBase calls CreateChannel the first time Channel is read, so each Channel call
            // in this class reaches this one ConsumerServiceClientChannel for the life of the
            // instance. A fresh proxy instance, which the close-after-one-call rule requires for
            // each request, therefore also gets a fresh channel built around it.
            return new ConsumerServiceClientChannel(this);
        }

        #region Events

        /// <summary>
        /// Each event is raised only from its OnXxxCompleted method, and only when at least one
        /// handler is attached. With no subscriber, the result of the call is dropped. The numbered
        /// start-page calls report through the GetPageResponse event with the same number, because
        /// they return the same PageResponse type. One event can therefore carry both start and
        /// follow-up page results.
        /// </summary>
        public event EventHandler<GetPageResponseCompletedEventArgs> GetPageResponseCompleted;
        /// <summary>
        /// Both GetVoidResponseAsync groups raise this one event. In the VoidResponseAction group,
        /// Results[0] is the VoidResponse the service sent back. In the VoidResponseAction2 group,
        /// Results[0] is always null, because that end step returns an array holding null. A
        /// handler that reads the result has to allow for the null case whenever both groups are in
        /// use.
        /// </summary>
        public event EventHandler<GetVoidResponseCompletedEventArgs> GetVoidResponseCompleted;
        /// <summary>
        /// Raised only for the first start call, which returns StartResponse rather than a page
        /// response type.
        /// </summary>
        public event EventHandler<GetStartResponseCompletedEventArgs> GetStartResponseCompleted;
        /// <summary>
        /// Raised only by GetDataRowsResponseAsync. Results[0] is the DataRowsResponse the service
        /// returned, or null if the service returned none. A caller who uses
        /// BeginGetDataRowsResponse directly through the interface gets no event.
        /// </summary>
        public event EventHandler<GetDataRowsResponseCompletedEventArgs> GetDataRowsResponseCompleted;
        /// <summary>
        /// GetPageResponse2Async raises this event, and so does GetStartResponse2Async, because
        /// both pass OnGetPageResponse2Completed to base.Execute as their completion step.
        /// </summary>
        public event EventHandler<GetPageResponse2CompletedEventArgs> GetPageResponse2Completed;
        public event EventHandler<GetPageResponse3CompletedEventArgs> GetPageResponse3Completed;
        public event EventHandler<GetPageResponse4CompletedEventArgs> GetPageResponse4Completed;
        public event EventHandler<GetPageResponse5CompletedEventArgs> GetPageResponse5Completed;
        /// <summary>
        /// The first event fed by a start call that takes GoToStartPageAction2.
        /// GetStartResponse6Async and GetPageResponse6Async both raise it, even though one sends a
        /// GoToStartPageAction2 and the other a PageResponseAction5.
        /// </summary>
        public event EventHandler<GetPageResponse6CompletedEventArgs> GetPageResponse6Completed;
        public event EventHandler<GetPageResponse7CompletedEventArgs> GetPageResponse7Completed;
        public event EventHandler<GetPageResponse8CompletedEventArgs> GetPageResponse8Completed;
        /// <summary>
        /// GetStartResponse201511Async and GetPageResponse201511Async both raise this event. The
        /// start call sends a GoToStartPageAction3 and the page call a PageResponseAction201511,
        /// but the handler sees the same args type either way.
        /// </summary>
        public event EventHandler<GetPageResponse201511CompletedEventArgs> GetPageResponse201511Completed;
        public event EventHandler<GetPageResponse201603CompletedEventArgs> GetPageResponse201603Completed;
        /// <summary>
        /// The last numbered page event. Both its start call and its page call are made on Channel
        /// with no interface cast, through members that IDataEntryService itself declares.
        /// </summary>
        public event EventHandler<GetPageResponse201606CompletedEventArgs> GetPageResponse201606Completed;
        /// <summary>
        /// Raised only by GetVersionResponseAsync. The version call sends no action, so the only
        /// caller-supplied data in the args is the userState.
        /// </summary>
        public event EventHandler<GetVersionResponseCompletedEventArgs> GetVersionResponseCompleted;
        /// <summary>
        /// The three stream events report the three GetStreamResponse operations. All take the same
        /// StreamResponseAction and differ only in the response type carried.
        /// </summary>
        public event EventHandler<GetStreamResponseCompletedEventArgs> GetStreamResponseCompleted;
        /// <summary>
        /// Raised only by GetStreamResponse201511Async. A GetStreamResponseAsync completion goes to
        /// GetStreamResponseCompleted instead, even though both calls send the same
        /// StreamResponseAction.
        /// </summary>
        public event EventHandler<GetStreamResponse201511CompletedEventArgs> GetStreamResponse201511Completed;
        public event EventHandler<GetStreamResponse201603CompletedEventArgs> GetStreamResponse201603Completed;

        #endregion

        /// <summary>
        /// The binding and endpoint address come from the caller. The service name constant and the
        /// token set are passed to the base class unchanged.
        /// </summary>
        public DataEntryServiceClientProxyAsync(Binding binding, EndpointAddress remoteAddress, BlaiseTokens tokens)
            : base(binding, remoteAddress, ServiceNames.DataEntry2Address, tokens)
        {

        }

        #region IDataEntryService Members

        #region GetStartResponse

        /// <summary>
        /// Public Begin/End pair that calls the channel directly. Unlike the GetStartResponseAsync
        /// path, nothing here closes the proxy, so a caller using this pair is responsible for
        /// closing or aborting it.
        /// </summary>
        public IAsyncResult BeginGetStartResponse(GoToStartPageAction action, AsyncCallback callback, Object stateArgs)
        {
            // Channel is typed IDataEntryService. The cast selects GetStartResponse as declared on
            // IDataEntryServiceMarch2013, and the channel turns it into a BeginInvoke of the
            // "GetStartResponse" operation. The callback and stateArgs pass through unchanged. The
            // caller's callback runs when the reply arrives and must then call EndGetStartResponse
            // with the same IAsyncResult.
            return ((IDataEntryServiceMarch2013)Channel).BeginGetStartResponse(action, callback, stateArgs);
        }

        /// <summary>
        /// Takes the IAsyncResult that BeginGetStartResponse returned on this same proxy. The
        /// channel casts the decoded reply to StartResponse. A fault from the service is thrown
        /// here, not at Begin, because the request has only been sent by then.
        /// </summary>
        public StartResponse EndGetStartResponse(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch2013)Channel).EndGetStartResponse(result);
        }

        /// <summary>
        /// Reads the action that GetStartResponseAsync put at index 0. The cast throws
        /// InvalidCastException if another type is there, so the array built in the Async method
        /// and this cast must change together.
        /// </summary>
        private IAsyncResult OnBeginGetStartResponse(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Index 0 is read without a length check. GetStartResponseAsync always builds a
            // one-element array, so the read is in range on the Async path.
            var startResponseAction = (GoToStartPageAction)inValues[0];
            // The cast reaches the public BeginGetStartResponse above, so the Async path and a
            // direct caller send the request the same way. The callback and asyncState are
            // whatever base.Execute supplied, passed on untouched.
            return ((IDataEntryServiceMarch2013)this).BeginGetStartResponse(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Finishes the call and closes the proxy in one step. If EndGetStartResponse throws, for a
        /// service fault or a transport error, Close is skipped and the finally block aborts the
        /// proxy. If Close itself throws, the state is also not Closed and the proxy is aborted. In
        /// both cases the exception still leaves this method, so no result array is returned.
        /// </summary>
        private object[] OnEndGetStartResponse(IAsyncResult result)
        {
            // The return below is reached only when End and Close both succeeded. Null reaches the
            // caller only if the service itself returned null.
            StartResponse retVal = null;
            try
            {
                // End runs first so that the reply, or the fault, is taken from the call before
                // the proxy shuts down. If it throws, Close on the next line never runs, retVal
                // stays null, and the finally block is left to abort.
                retVal = ((IDataEntryServiceMarch2013)this).EndGetStartResponse(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                // Abort is used only when the state is not Closed. It does not wait for a graceful
                // shutdown and does not throw on a faulted channel, so it is what releases the
                // proxy once End or Close has failed. After a successful Close this branch does
                // nothing.
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            // Single-element array holding the one return value. It comes back as e.Results and is
            // handed as is to GetStartResponseCompletedEventArgs.
            return new object[] { retVal };
        }

        /// <summary>
        /// Converts the generic completion state into the typed event args. Results, Error,
        /// Cancelled and UserState are passed through unchanged, so the subscriber sees the outcome
        /// of the call and the userState given to the Async method.
        /// </summary>
        private void OnGetStartResponseCompleted(object state)
        {
            // Without a subscriber nothing is raised and the response is discarded.
            if (GetStartResponseCompleted != null)
            {
                // The state is always the InvokeAsyncCompletedEventArgs of this call, so the cast
                // cannot be skipped. Results is typed as object and must be cast back to the array
                // returned by the end step.
                var e = (InvokeAsyncCompletedEventArgs)state;
                // When the end step threw, no array came back, so e.Results carries no result from
                // this call and e.Error holds the exception. A handler should check Error, and
                // Cancelled, before it reads the start response from the args.
                GetStartResponseCompleted(this, new GetStartResponseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload. A null userState comes back as null in e.UserState.
        /// </summary>
        public void GetStartResponseAsync(GoToStartPageAction startResponseAction)
        {
            // Forwards with a null userState. The chain ends in the private three-argument
            // overload, so all public entry points share one path to base.Execute.
            GetStartResponseAsync(startResponseAction, null);
        }

        /// <summary>
        /// Passes a null handler, which adds no subscriber. Callers subscribe to
        /// GetStartResponseCompleted themselves.
        /// </summary>
        public void GetStartResponseAsync(GoToStartPageAction startResponseAction, object userState)
        {
            GetStartResponseAsync(startResponseAction, userState, null);
        }

        /// <summary>
        /// Only this private overload accepts a handler for the first start call. The public
        /// overloads always pass null.
        /// </summary>
        private void GetStartResponseAsync(GoToStartPageAction startResponseAction, object userState, EventHandler<GetStartResponseCompletedEventArgs> eventHandler)
        {
            // Each of the three delegate fields is set only while it is still null. The first
            // Async method called on an instance therefore fixes what the fields hold, and a later
            // call of any other operation leaves them as they are.
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetStartResponseCompleted;
            }
            // A handler passed here is added to the public event and is not removed when the call
            // completes.
            if (eventHandler != null)
            {
                // Plus-equals on a field-like event combines delegates. If the same handler is
                // passed twice, it is added twice and runs twice for each completion.
                GetStartResponseCompleted += eventHandler;
            }

            // The action goes in at index 0, where OnBeginGetStartResponse reads it. The userState
            // travels with the call and returns as e.UserState.
            base.Execute(OnBeginGetStartResponse, new object[] { startResponseAction }, OnEndGetStartResponse, OnGetStartResponseCompleted, userState);
        }

        #endregion

        #region GetStartResponse2
        /// <summary>
        /// Returns PageResponse2, the same type as GetPageResponse2. The Async overloads below
        /// therefore raise GetPageResponse2Completed, not a start event.
        /// </summary>
        public IAsyncResult BeginGetStartResponse2(GoToStartPageAction action, AsyncCallback callback, Object stateArgs)
        {
            // Takes the same GoToStartPageAction as the first start call. Through the
            // IDataEntryServiceSeptember2013 cast, though, it reaches the "GetStartResponse2"
            // operation, whose reply the channel casts to PageResponse2 and not to StartResponse.
            return ((IDataEntryServiceSeptember2013)Channel).BeginGetStartResponse2(action, callback, stateArgs);
        }

        /// <summary>
        /// Returns what the channel decoded for GetStartResponse2, cast to PageResponse2. A service
        /// fault or transport error surfaces here as an exception.
        /// </summary>
        public PageResponse2 EndGetStartResponse2(IAsyncResult result)
        {
            return ((IDataEntryServiceSeptember2013)Channel).EndGetStartResponse2(result);
        }

        /// <summary>
        /// Reads the GoToStartPageAction put at index 0 by GetStartResponse2Async. The same action
        /// type serves the start calls up to number 5.
        /// </summary>
        private IAsyncResult OnBeginGetStartResponse2(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // The cast target is GoToStartPageAction, the only type that GetStartResponse2Async
            // accepts, so the array built there always fits it. A null action also passes the
            // cast, because casting null to a reference type does not throw, and is sent to the
            // service as null.
            var startResponseAction = (GoToStartPageAction)inValues[0];
            // Goes through the public BeginGetStartResponse2 and so through Channel, where the
            // request is sent under the "GetStartResponse2" operation name.
            return ((IDataEntryServiceSeptember2013)this).BeginGetStartResponse2(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Closes on success, or aborts in the finally block when End or Close throws. The
        /// exception is not swallowed.
        /// </summary>
        private object[] OnEndGetStartResponse2(IAsyncResult result)
        {
            // Starts as null so the variable is definitely assigned on every path. Its value
            // reaches the return only when both End and Close succeeded.
            PageResponse2 retVal = null;
            try
            {
                // If the service faults, End throws here and retVal stays null. The exception
                // leaves the method after the finally block has aborted the proxy, so the caller
                // of this end step gets the exception instead of an array.
                retVal = ((IDataEntryServiceSeptember2013)this).EndGetStartResponse2(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            // This PageResponse2 becomes Results[0] of the completion args, which
            // GetPageResponse2CompletedEventArgs receives without change.
            return new object[] { retVal };
        }

        /// <summary>
        /// The parameter is named pageResponseAction, but its type is the start action. It is the
        /// same value that later sits at index 0 for OnBeginGetStartResponse2.
        /// </summary>
        public void GetStartResponse2Async(GoToStartPageAction pageResponseAction)
        {
            GetStartResponse2Async(pageResponseAction, null);
        }

        public void GetStartResponse2Async(GoToStartPageAction pageResponseAction, object userState)
        {
            GetStartResponse2Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Completes through OnGetPageResponse2Completed. Subscribers to GetPageResponse2Completed
        /// receive both start and follow-up page results and can tell them apart only by the
        /// userState they passed.
        /// </summary>
        public void GetStartResponse2Async(GoToStartPageAction pageResponseAction, object userState, EventHandler<GetPageResponse2CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse2;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse2;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse2Completed;
            }
            if (eventHandler != null)
            {
                // The handler joins any handlers already on GetPageResponse2Completed. All of them
                // run for this start result, in the order they were added.
                GetPageResponse2Completed += eventHandler;
            }

            // The action is placed at index 0 for OnBeginGetStartResponse2. The userState comes
            // back unchanged in the completion args.
            base.Execute(OnBeginGetStartResponse2, new object[] { pageResponseAction }, OnEndGetStartResponse2, OnGetPageResponse2Completed, userState);
        }

        #endregion

        #region GetStartResponse3

        /// <summary>
        /// Returns PageResponse3, shared with GetPageResponse3, so completion is reported through
        /// GetPageResponse3Completed.
        /// </summary>
        public IAsyncResult BeginGetStartResponse3(GoToStartPageAction action, AsyncCallback callback, Object stateArgs)
        {
            // Through IDataEntryServiceDecember2013 this reaches the "GetStartResponse3"
            // operation. The channel method for it still takes the original GoToStartPageAction
            // and casts the reply to PageResponse3.
            return ((IDataEntryServiceDecember2013)Channel).BeginGetStartResponse3(action, callback, stateArgs);
        }

        /// <summary>
        /// Returns the reply cast to PageResponse3 by the channel. The page call of this number
        /// uses the same reply type, which is why one event args type serves both.
        /// </summary>
        public PageResponse3 EndGetStartResponse3(IAsyncResult result)
        {
            return ((IDataEntryServiceDecember2013)Channel).EndGetStartResponse3(result);
        }

        private IAsyncResult OnBeginGetStartResponse3(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // A value of any other type at index 0 throws InvalidCastException here, inside the
            // begin step, before anything is sent to the service.
            var startResponseAction = (GoToStartPageAction)inValues[0];
            return ((IDataEntryServiceDecember2013)this).BeginGetStartResponse3(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Same close-or-abort sequence as the other end steps. Abort runs only when the call or
        /// its Close failed.
        /// </summary>
        private object[] OnEndGetStartResponse3(IAsyncResult result)
        {
            PageResponse3 retVal = null;
            try
            {
                // EndGetStartResponse3 completes the call before Close shuts the proxy. Close is
                // the graceful shutdown and can itself fail, in which case the state stays short
                // of Closed and the finally block aborts.
                retVal = ((IDataEntryServiceDecember2013)this).EndGetStartResponse3(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            // The returned array becomes e.Results. If the service replied with null, Results[0]
            // is null and handlers receive a null PageResponse3.
            return new object[] { retVal };
        }

        public void GetStartResponse3Async(GoToStartPageAction pageResponseAction)
        {
            GetStartResponse3Async(pageResponseAction, null);
        }

        public void GetStartResponse3Async(GoToStartPageAction pageResponseAction, object userState)
        {
            GetStartResponse3Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// The completion step is the page handler, so a start result arrives as
        /// GetPageResponse3Completed.
        /// </summary>
        public void GetStartResponse3Async(GoToStartPageAction pageResponseAction, object userState, EventHandler<GetPageResponse3CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse3;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse3;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse3Completed;
            }
            if (eventHandler != null)
            {
                // The handler becomes one of possibly several GetPageResponse3Completed
                // subscribers. Each of them is called once when this start call completes, and
                // only if base.Execute runs the completion step.
                GetPageResponse3Completed += eventHandler;
            }

            // Example: GetStartResponse3Async(a, "first") on one proxy and
            // GetPageResponse3Async(p, "next") on another each raise GetPageResponse3Completed
            // once. The args carry e.UserState "first" and "next" respectively, so the userState
            // is what tells the start result apart from the page result.
            base.Execute(OnBeginGetStartResponse3, new object[] { pageResponseAction }, OnEndGetStartResponse3, OnGetPageResponse3Completed, userState);
        }

        #endregion

        #region GetStartResponse4

        /// <summary>
        /// Returns PageResponse4, shared with GetPageResponse4, whose event reports its completion.
        /// </summary>
        public IAsyncResult BeginGetStartResponse4(GoToStartPageAction action, AsyncCallback callback, Object stateArgs)
        {
            // IDataEntryServiceMarch2014 declares the fourth start call. The channel sends it
            // under the "GetStartResponse4" name, still with the older GoToStartPageAction, and
            // casts the reply to PageResponse4.
            return ((IDataEntryServiceMarch2014)Channel).BeginGetStartResponse4(action, callback, stateArgs);
        }

        public PageResponse4 EndGetStartResponse4(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch2014)Channel).EndGetStartResponse4(result);
        }

        /// <summary>
        /// The start-4 begin step and the channel method both take GoToStartPageAction. The cast
        /// here, the GetStartResponse4Async parameter and the channel parameter must therefore stay
        /// the same type, or the cast fails at run time.
        /// </summary>
        private IAsyncResult OnBeginGetStartResponse4(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var startResponseAction = (GoToStartPageAction)inValues[0];
            return ((IDataEntryServiceMarch2014)this).BeginGetStartResponse4(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes the start-4 call and then closes. An exception from either step leaves after
        /// Abort. The one-element array it returns is what GetPageResponse4CompletedEventArgs
        /// receives as its results.
        /// </summary>
        private object[] OnEndGetStartResponse4(IAsyncResult result)
        {
            PageResponse4 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceMarch2014)this).EndGetStartResponse4(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        /// <summary>
        /// Public entry for start-4 with no userState, so e.UserState will be null. A
        /// GetPageResponse4Completed handler that also sees page results cannot tell this start
        /// result apart by state.
        /// </summary>
        public void GetStartResponse4Async(GoToStartPageAction pageResponseAction)
        {
            GetStartResponse4Async(pageResponseAction, null);
        }

        public void GetStartResponse4Async(GoToStartPageAction pageResponseAction, object userState)
        {
            GetStartResponse4Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Start results of this kind are raised through GetPageResponse4Completed. A handler
        /// passed here is added to that event.
        /// </summary>
        public void GetStartResponse4Async(GoToStartPageAction pageResponseAction, object userState, EventHandler<GetPageResponse4CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse4;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse4;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse4Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse4Completed += eventHandler;
            }

            // Sends {pageResponseAction}. OnBeginGetStartResponse4 reads it back as a
            // GoToStartPageAction, OnEndGetStartResponse4 returns {PageResponse4}, and
            // OnGetPageResponse4Completed reports the outcome.
            base.Execute(OnBeginGetStartResponse4, new object[] { pageResponseAction }, OnEndGetStartResponse4, OnGetPageResponse4Completed, userState);
        }

        #endregion

        #region GetStartResponse5

        /// <summary>
        /// Returns PageResponse5, shared with GetPageResponse5. It still takes the original
        /// GoToStartPageAction.
        /// </summary>
        public IAsyncResult BeginGetStartResponse5(GoToStartPageAction action, AsyncCallback callback, Object stateArgs)
        {
            // Reaches the channel's BeginGetStartResponse5 through IDataEntryServiceJune2014,
            // which sends the action under the "GetStartResponse5" name.
            return ((IDataEntryServiceJune2014)Channel).BeginGetStartResponse5(action, callback, stateArgs);
        }

        /// <summary>
        /// The channel casts the decoded reply to PageResponse5. A reply of another type would fail
        /// that cast here, during End, and not during Begin.
        /// </summary>
        public PageResponse5 EndGetStartResponse5(IAsyncResult result)
        {
            return ((IDataEntryServiceJune2014)Channel).EndGetStartResponse5(result);
        }

        private IAsyncResult OnBeginGetStartResponse5(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // This is the last start begin step that casts to GoToStartPageAction. From the sixth
            // start call on, the cast target is GoToStartPageAction2.
            var startResponseAction = (GoToStartPageAction)inValues[0];
            return ((IDataEntryServiceJune2014)this).BeginGetStartResponse5(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Same end sequence as the others: End, then Close, with Abort in the finally block
        /// whenever the state is not Closed afterwards.
        /// </summary>
        private object[] OnEndGetStartResponse5(IAsyncResult result)
        {
            PageResponse5 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceJune2014)this).EndGetStartResponse5(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        public void GetStartResponse5Async(GoToStartPageAction pageResponseAction)
        {
            GetStartResponse5Async(pageResponseAction, null);
        }

        /// <summary>
        /// userState is the only way a GetPageResponse5Completed handler can match this start
        /// result to the request that produced it, because both calls raise that event with the
        /// same args type.
        /// </summary>
        public void GetStartResponse5Async(GoToStartPageAction pageResponseAction, object userState)
        {
            GetStartResponse5Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Completion goes through OnGetPageResponse5Completed, so start and page results share one
        /// event.
        /// </summary>
        public void GetStartResponse5Async(GoToStartPageAction pageResponseAction, object userState, EventHandler<GetPageResponse5CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse5;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse5;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse5Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse5Completed += eventHandler;
            }

            // The three step arguments are the start-5 begin and end steps and the page-5
            // completion step. That mix is what routes this result to GetPageResponse5Completed.
            base.Execute(OnBeginGetStartResponse5, new object[] { pageResponseAction }, OnEndGetStartResponse5, OnGetPageResponse5Completed, userState);
        }

        #endregion

        #region GetStartResponse6

        /// <summary>
        /// From this start call on, the action type is GoToStartPageAction2. The older
        /// GoToStartPageAction is not accepted.
        /// </summary>
        public IAsyncResult BeginGetStartResponse6(GoToStartPageAction2 action, AsyncCallback callback, Object stateArgs)
        {
            // Cast to IDataEntryServiceSeptember2014, the contract through which this class also
            // reaches GetPageResponse6, GetVoidResponse2 and SendVoidResponse2.
            return ((IDataEntryServiceSeptember2014)Channel).BeginGetStartResponse6(action, callback, stateArgs);
        }

        public PageResponse6 EndGetStartResponse6(IAsyncResult result)
        {
            return ((IDataEntryServiceSeptember2014)Channel).EndGetStartResponse6(result);
        }

        /// <summary>
        /// The Begin/End pair for GetPageResponse6 is kept in this region. Its Async overloads and
        /// completion handler sit in the GetPageResponse6 region further down.
        /// </summary>
        public IAsyncResult BeginGetPageResponse6(PageResponseAction5 action, AsyncCallback callback, Object stateArgs)
        {
            // Takes PageResponseAction5 and is sent under the "GetPageResponse6" name.
            // OnBeginGetPageResponse6, in the later region, calls this method through the same
            // interface cast.
            return ((IDataEntryServiceSeptember2014)Channel).BeginGetPageResponse6(action, callback, stateArgs);
        }

        public PageResponse6 EndGetPageResponse6(IAsyncResult result)
        {
            return ((IDataEntryServiceSeptember2014)Channel).EndGetPageResponse6(result);
        }

        /// <summary>
        /// GoToStartPageAction2 is the parameter type from here through the eighth start call.
        /// Passing an older GoToStartPageAction to these overloads does not compile.
        /// </summary>
        public void GetStartResponse6Async(GoToStartPageAction2 pageResponseAction)
        {
            GetStartResponse6Async(pageResponseAction, null);
        }

        public void GetStartResponse6Async(GoToStartPageAction2 pageResponseAction, object userState)
        {
            GetStartResponse6Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Completion goes through OnGetPageResponse6Completed, the same handler used by
        /// GetPageResponse6Async.
        /// </summary>
        public void GetStartResponse6Async(GoToStartPageAction2 pageResponseAction, object userState, EventHandler<GetPageResponse6CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse6;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse6;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse6Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse6Completed += eventHandler;
            }

            // Example: GetStartResponse6Async(a2, "s") puts a2 at index 0, and
            // OnBeginGetStartResponse6 casts it back. OnEndGetStartResponse6 returns
            // {PageResponse6}, and GetPageResponse6Completed then fires with e.UserState equal to
            // "s".
            base.Execute(OnBeginGetStartResponse6, new object[] { pageResponseAction }, OnEndGetStartResponse6, OnGetPageResponse6Completed, userState);
        }

        /// <summary>
        /// Reads a GoToStartPageAction2 from index 0. Passing another action type through this path
        /// fails at this cast, inside the begin step.
        /// </summary>
        private IAsyncResult OnBeginGetStartResponse6(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var startResponseAction = (GoToStartPageAction2)inValues[0];
            // The cast of this reaches the public BeginGetStartResponse6 above and, from there,
            // Channel under the "GetStartResponse6" name.
            return ((IDataEntryServiceSeptember2014)this).BeginGetStartResponse6(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Returns PageResponse6 wrapped in a one-element array, the shape
        /// OnGetPageResponse6Completed passes to the event args.
        /// </summary>
        private object[] OnEndGetStartResponse6(IAsyncResult result)
        {
            PageResponse6 retVal = null;
            try
            {
                // End first, then Close. A PageResponse6 obtained here is kept only if Close also
                // succeeds, because an exception from Close skips the return.
                retVal = ((IDataEntryServiceSeptember2014)this).EndGetStartResponse6(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        #endregion

        #region GetStartResponse7

        /// <summary>
        /// Returns PageResponse7, shared with GetPageResponse7, whose event reports completion.
        /// </summary>
        public IAsyncResult BeginGetStartResponse7(GoToStartPageAction2 action, AsyncCallback callback, Object stateArgs)
        {
            // The seventh start call goes through IDataEntryServiceDecember2014 and sends
            // GoToStartPageAction2 under the "GetStartResponse7" name. The reply is cast to
            // PageResponse7.
            return ((IDataEntryServiceDecember2014)Channel).BeginGetStartResponse7(action, callback, stateArgs);
        }

        public PageResponse7 EndGetStartResponse7(IAsyncResult result)
        {
            return ((IDataEntryServiceDecember2014)Channel).EndGetStartResponse7(result);
        }

        public void GetStartResponse7Async(GoToStartPageAction2 pageResponseAction)
        {
            GetStartResponse7Async(pageResponseAction, null);
        }

        public void GetStartResponse7Async(GoToStartPageAction2 pageResponseAction, object userState)
        {
            GetStartResponse7Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Start results arrive as GetPageResponse7Completed. The handler, when given, stays
        /// subscribed after this call.
        /// </summary>
        public void GetStartResponse7Async(GoToStartPageAction2 pageResponseAction, object userState, EventHandler<GetPageResponse7CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse7;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse7;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse7Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse7Completed += eventHandler;
            }

            // The begin and end steps are the start-7 ones, and the completion step is the page-7
            // one. That is why GetPageResponse7Completed is raised for a start call.
            base.Execute(OnBeginGetStartResponse7, new object[] { pageResponseAction }, OnEndGetStartResponse7, OnGetPageResponse7Completed, userState);
        }

        private IAsyncResult OnBeginGetStartResponse7(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Index 0 holds the GoToStartPageAction2 from GetStartResponse7Async. Those overloads
            // accept no other type, so this cast sees only that type or null.
            var startResponseAction = (GoToStartPageAction2)inValues[0];
            return ((IDataEntryServiceDecember2014)this).BeginGetStartResponse7(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes start-7, closes the proxy, and returns a one-element array that
        /// GetPageResponse7CompletedEventArgs receives. On failure it aborts the proxy and
        /// rethrows.
        /// </summary>
        private object[] OnEndGetStartResponse7(IAsyncResult result)
        {
            PageResponse7 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceDecember2014)this).EndGetStartResponse7(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        #endregion

        #region GetStartResponse8
        /// <summary>
        /// Returns PageResponse8, shared with GetPageResponse8. GoToStartPageAction2 is the action
        /// for the last time here.
        /// </summary>
        public IAsyncResult BeginGetStartResponse8(GoToStartPageAction2 action, AsyncCallback callback, Object stateArgs)
        {
            // Through IDataEntryServiceJune2015 this reaches "GetStartResponse8". The same
            // contract is used in this class for GetPageResponse8 and for the first stream call.
            return ((IDataEntryServiceJune2015)Channel).BeginGetStartResponse8(action, callback, stateArgs);
        }

        public PageResponse8 EndGetStartResponse8(IAsyncResult result)
        {
            return ((IDataEntryServiceJune2015)Channel).EndGetStartResponse8(result);
        }

        public void GetStartResponse8Async(GoToStartPageAction2 pageResponseAction)
        {
            GetStartResponse8Async(pageResponseAction, null);
        }

        public void GetStartResponse8Async(GoToStartPageAction2 pageResponseAction, object userState)
        {
            GetStartResponse8Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Completion goes through OnGetPageResponse8Completed, so this start call and
        /// GetPageResponse8Async report through one event.
        /// </summary>
        public void GetStartResponse8Async(GoToStartPageAction2 pageResponseAction, object userState, EventHandler<GetPageResponse8CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse8;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse8;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse8Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse8Completed += eventHandler;
            }

            // Routes the start-8 result to OnGetPageResponse8Completed, so the args type is
            // GetPageResponse8CompletedEventArgs and the event is GetPageResponse8Completed.
            base.Execute(OnBeginGetStartResponse8, new object[] { pageResponseAction }, OnEndGetStartResponse8, OnGetPageResponse8Completed, userState);
        }

        private IAsyncResult OnBeginGetStartResponse8(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Among the start begin steps, this is the last GoToStartPageAction2 cast. The 201511,
            // 201603 and 201606 start steps cast to GoToStartPageAction3.
            var startResponseAction = (GoToStartPageAction2)inValues[0];
            return ((IDataEntryServiceJune2015)this).BeginGetStartResponse8(startResponseAction, callback, asyncState);
        }

        private object[] OnEndGetStartResponse8(IAsyncResult result)
        {
            PageResponse8 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceJune2015)this).EndGetStartResponse8(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetStartResponse201511

        /// <summary>
        /// GoToStartPageAction3 is the action for the 201511, 201603 and 201606 start calls alike.
        /// </summary>
        public IAsyncResult BeginGetStartResponse201511(GoToStartPageAction3 action, AsyncCallback callback, Object stateArgs)
        {
            // IDataEntryServiceNovember2015 carries the 201511 start, page and stream calls in
            // this class. This one sends a GoToStartPageAction3 under the "GetStartResponse201511"
            // name.
            return ((IDataEntryServiceNovember2015)Channel).BeginGetStartResponse201511(action, callback, stateArgs);
        }

        /// <summary>
        /// The channel casts the reply to PageResponse201511, the same type the 201511 page call
        /// returns. Either call's reply can therefore be read from the same event args type.
        /// </summary>
        public PageResponse201511 EndGetStartResponse201511(IAsyncResult result)
        {
            return ((IDataEntryServiceNovember2015)Channel).EndGetStartResponse201511(result);
        }

        public void GetStartResponse201511Async(GoToStartPageAction3 pageResponseAction)
        {
            GetStartResponse201511Async(pageResponseAction, null);
        }

        public void GetStartResponse201511Async(GoToStartPageAction3 pageResponseAction, object userState)
        {
            GetStartResponse201511Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Start results are raised as GetPageResponse201511Completed, because both calls return
        /// PageResponse201511.
        /// </summary>
        public void GetStartResponse201511Async(GoToStartPageAction3 pageResponseAction, object userState, EventHandler<GetPageResponse201511CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse201511;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse201511;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse201511Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse201511Completed += eventHandler;
            }

            // Builds a one-element array holding the GoToStartPageAction3. Any other content would
            // fail the cast in OnBeginGetStartResponse201511 before the request left.
            base.Execute(OnBeginGetStartResponse201511, new object[] { pageResponseAction }, OnEndGetStartResponse201511, OnGetPageResponse201511Completed, userState);
        }

        /// <summary>
        /// Reads a GoToStartPageAction3 from index 0. The three newest start calls all cast to this
        /// same type.
        /// </summary>
        private IAsyncResult OnBeginGetStartResponse201511(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var startResponseAction = (GoToStartPageAction3)inValues[0];
            // Reaches the public BeginGetStartResponse201511 and then Channel. The callback and
            // asyncState from base.Execute pass through unchanged.
            return ((IDataEntryServiceNovember2015)this).BeginGetStartResponse201511(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// End, Close, and Abort on failure, as in the other end steps. The PageResponse201511
        /// reply becomes Results[0] of the completion args.
        /// </summary>
        private object[] OnEndGetStartResponse201511(IAsyncResult result)
        {
            PageResponse201511 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceNovember2015)this).EndGetStartResponse201511(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        #endregion

        #region GetStartResponse201603

        /// <summary>
        /// Returns PageResponse201603, shared with GetPageResponse201603.
        /// </summary>
        public IAsyncResult BeginGetStartResponse201603(GoToStartPageAction3 action, AsyncCallback callback, Object stateArgs)
        {
            // IDataEntryServiceMarch201603 carries the 201603 start, page and stream calls in this
            // class. This one is sent under the "GetStartResponse201603" name.
            return ((IDataEntryServiceMarch201603)Channel).BeginGetStartResponse201603(action, callback, stateArgs);
        }

        public PageResponse201603 EndGetStartResponse201603(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch201603)Channel).EndGetStartResponse201603(result);
        }

        public void GetStartResponse201603Async(GoToStartPageAction3 pageResponseAction)
        {
            GetStartResponse201603Async(pageResponseAction, null);
        }

        public void GetStartResponse201603Async(GoToStartPageAction3 pageResponseAction, object userState)
        {
            GetStartResponse201603Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Reports through GetPageResponse201603Completed, the same event as the page call.
        /// </summary>
        public void GetStartResponse201603Async(GoToStartPageAction3 pageResponseAction, object userState, EventHandler<GetPageResponse201603CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse201603;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse201603;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse201603Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse201603Completed += eventHandler;
            }

            // Completion goes to OnGetPageResponse201603Completed. With userState left null by the
            // shorter overloads, a GetPageResponse201603Completed handler sees a null e.UserState
            // for this start result.
            base.Execute(OnBeginGetStartResponse201603, new object[] { pageResponseAction }, OnEndGetStartResponse201603, OnGetPageResponse201603Completed, userState);
        }

        private IAsyncResult OnBeginGetStartResponse201603(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // The same GoToStartPageAction3 cast as in the 201511 and 201606 start steps. A null
            // action passes it and is sent as null.
            var startResponseAction = (GoToStartPageAction3)inValues[0];
            return ((IDataEntryServiceMarch201603)this).BeginGetStartResponse201603(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes the 201603 start call and closes or aborts the proxy. The reply goes back in a
        /// one-element array.
        /// </summary>
        private object[] OnEndGetStartResponse201603(IAsyncResult result)
        {
            PageResponse201603 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceMarch201603)this).EndGetStartResponse201603(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        } 
        #endregion

        #region GetStartResponse201606

        /// <summary>
        /// The 201606 operations are called on Channel with no cast, so they are declared on
        /// IDataEntryService itself. The other operations are reached through casts to the older
        /// contract interfaces.
        /// </summary>
        public IAsyncResult BeginGetStartResponse201606(GoToStartPageAction3 action, AsyncCallback callback, Object stateArgs)
        {
            return Channel.BeginGetStartResponse201606(action, callback, stateArgs);
        }

        /// <summary>
        /// Ends the 201606 start call directly on Channel. The channel casts the reply to
        /// PageResponse201606, and a service fault surfaces here.
        /// </summary>
        public PageResponse201606 EndGetStartResponse201606(IAsyncResult result)
        {
            return Channel.EndGetStartResponse201606(result);
        }

        public void GetStartResponse201606Async(GoToStartPageAction3 pageResponseAction)
        {
            GetStartResponse201606Async(pageResponseAction, null);
        }

        public void GetStartResponse201606Async(GoToStartPageAction3 pageResponseAction, object userState)
        {
            GetStartResponse201606Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Reports through GetPageResponse201606Completed, shared with the page call of the same
        /// number.
        /// </summary>
        public void GetStartResponse201606Async(GoToStartPageAction3 pageResponseAction, object userState, EventHandler<GetPageResponse201606CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStartResponse201606;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStartResponse201606;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse201606Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse201606Completed += eventHandler;
            }

            // The start-201606 begin and end steps are paired with the page-201606 completion
            // step, so the outcome is raised as GetPageResponse201606Completed.
            base.Execute(OnBeginGetStartResponse201606, new object[] { pageResponseAction }, OnEndGetStartResponse201606, OnGetPageResponse201606Completed, userState);
        }

        private IAsyncResult OnBeginGetStartResponse201606(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Cast to GoToStartPageAction3, the parameter type of every
            // GetStartResponse201606Async overload.
            var startResponseAction = (GoToStartPageAction3)inValues[0];
            // Casting this to IDataEntryService reaches the public BeginGetStartResponse201606,
            // which then calls Channel with no further cast.
            return ((IDataEntryService)this).BeginGetStartResponse201606(startResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Closes on success and aborts otherwise. This is the same sequence as every other end
        /// step.
        /// </summary>
        private object[] OnEndGetStartResponse201606(IAsyncResult result)
        {
            PageResponse201606 retVal = null;
            try
            {
                // Reached through IDataEntryService, the same interface the begin step used. The
                // reply is kept only if the following Close succeeds.
                retVal = ((IDataEntryService)this).EndGetStartResponse201606(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        } 
        #endregion


        #region GetPageResponse

        /// <summary>
        /// Explicit interface implementation, reachable only through a reference of the interface
        /// it is declared on. This is why OnBeginGetPageResponse and OnEndGetPageResponse cast this
        /// before calling it.
        /// </summary>
        IAsyncResult IDataEntryServiceMarch2013.BeginGetPageResponse(PageResponseAction action, AsyncCallback callback, Object asyncState)
        {
            // Explicit implementation of the first page call. The channel sends the
            // PageResponseAction under the "GetPageResponse" name and casts the reply to
            // PageResponse.
            return ((IDataEntryServiceMarch2013)Channel).BeginGetPageResponse(action, callback, asyncState);
        }

        /// <summary>
        /// Explicit End counterpart. Because it is explicit, OnEndGetPageResponse also has to cast
        /// this to IDataEntryServiceMarch2013 to reach it.
        /// </summary>
        PageResponse IDataEntryServiceMarch2013.EndGetPageResponse(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch2013)Channel).EndGetPageResponse(result);
        }

        /// <summary>
        /// The cast of this is required because the Begin/End pair above is an explicit interface
        /// member. The action comes from index 0 of the array built in GetPageResponseAsync.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // A null PageResponseAction passes this cast and is sent as null. Any non-null value
            // must be a PageResponseAction, which GetPageResponseAsync guarantees through its
            // parameter type.
            var pageResponseAction = (PageResponseAction)inValues[0];
            return ((IDataEntryServiceMarch2013)this).BeginGetPageResponse(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// On success the proxy is Closed before the result is returned. On any exception it is
        /// aborted and the exception propagates.
        /// </summary>
        private object[] OnEndGetPageResponse(IAsyncResult result)
        {
            PageResponse retVal = null;
            try
            {
                // This explicit member is reachable only through the cast. The PageResponse it
                // returns goes into Results[0] once Close has succeeded.
                retVal = ((IDataEntryServiceMarch2013)this).EndGetPageResponse(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        /// <summary>
        /// Raises GetPageResponseCompleted with the results, error, cancel flag and userState of
        /// the finished call. Nothing happens without a subscriber.
        /// </summary>
        private void OnGetPageResponseCompleted(object state)
        {
            // Only GetPageResponseAsync passes this step to base.Execute. The first start call
            // reports through GetStartResponseCompleted instead, because it returns StartResponse.
            if (GetPageResponseCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponseCompleted(this, new GetPageResponseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponseAsync(PageResponseAction pageResponseAction)
        {
            GetPageResponseAsync(pageResponseAction, null);
        }

        public void GetPageResponseAsync(PageResponseAction pageResponseAction, object userState)
        {
            GetPageResponseAsync(pageResponseAction, userState, null);
        }

        /// <summary>
        /// The handler, if given, is added to GetPageResponseCompleted before the call starts, so
        /// it is in place when the completion step runs.
        /// </summary>
        public void GetPageResponseAsync(PageResponseAction pageResponseAction, object userState, EventHandler<GetPageResponseCompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponseCompleted;
            }
            if (eventHandler != null)
            {
                GetPageResponseCompleted += eventHandler;
            }

            // The single PageResponseAction at index 0 is what OnBeginGetPageResponse casts back.
            base.Execute(OnBeginGetPageResponse, new object[] { pageResponseAction }, OnEndGetPageResponse, OnGetPageResponseCompleted, userState);
        }

        #endregion

        #region GetPageResponse2

        /// <summary>
        /// Takes PageResponseAction2. The channel also has an overload taking PageResponseAction
        /// under the same operation name.
        /// </summary>
        public IAsyncResult BeginGetPageResponse2(PageResponseAction2 action, AsyncCallback callback, Object stateArgs)
        {
            // Cast to IDataEntryServiceSeptember2013. The channel's PageResponseAction2 overload
            // sends the action under the "GetPageResponse2" name.
            return ((IDataEntryServiceSeptember2013)Channel).BeginGetPageResponse2(action, callback, stateArgs);
        }

        /// <summary>
        /// A single End serves both channel Begin overloads of GetPageResponse2, because they share
        /// the operation name and the reply type.
        /// </summary>
        public PageResponse2 EndGetPageResponse2(IAsyncResult result)
        {
            return ((IDataEntryServiceSeptember2013)Channel).EndGetPageResponse2(result);
        }

        private IAsyncResult OnBeginGetPageResponse2(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Casts to PageResponseAction2, which matches the GetPageResponse2Async overloads.
            // From this Async path the channel's PageResponseAction overload is never used.
            var pageResponseAction = (PageResponseAction2)inValues[0];
            return ((IDataEntryServiceSeptember2013)this).BeginGetPageResponse2(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Same end sequence as the others. PageResponse2 is returned in a one-element array for
        /// GetPageResponse2CompletedEventArgs.
        /// </summary>
        private object[] OnEndGetPageResponse2(IAsyncResult result)
        {
            PageResponse2 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceSeptember2013)this).EndGetPageResponse2(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        /// <summary>
        /// Shared by GetPageResponse2Async and GetStartResponse2Async, because both produce
        /// PageResponse2.
        /// </summary>
        private void OnGetPageResponse2Completed(object state)
        {
            // Whichever of the two calls finished, the args type is the same, so one handler body
            // can serve both start-2 and page-2 results.
            if (GetPageResponse2Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse2Completed(this, new GetPageResponse2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponse2Async(PageResponseAction2 pageResponseAction)
        {
            GetPageResponse2Async(pageResponseAction, null);
        }

        public void GetPageResponse2Async(PageResponseAction2 pageResponseAction, object userState)
        {
            GetPageResponse2Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Page-2 entry point with an optional handler. The handler is added to the same event that
        /// GetStartResponse2Async uses.
        /// </summary>
        public void GetPageResponse2Async(PageResponseAction2 pageResponseAction, object userState, EventHandler<GetPageResponse2CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse2;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse2;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse2Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse2Completed += eventHandler;
            }

            // The PageResponseAction2 goes to index 0, where OnBeginGetPageResponse2 expects
            // exactly that type.
            base.Execute(OnBeginGetPageResponse2, new object[] { pageResponseAction }, OnEndGetPageResponse2, OnGetPageResponse2Completed, userState);
        }

        #endregion

        #region GetPageResponse3

        /// <summary>
        /// Takes PageResponseAction3 and returns PageResponse3, the type shared with
        /// GetStartResponse3.
        /// </summary>
        public IAsyncResult BeginGetPageResponse3(PageResponseAction3 action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetPageResponse3" name through IDataEntryServiceDecember2013, the
            // contract that also holds the third start call.
            return ((IDataEntryServiceDecember2013)Channel).BeginGetPageResponse3(action, callback, stateArgs);
        }

        public PageResponse3 EndGetPageResponse3(IAsyncResult result)
        {
            return ((IDataEntryServiceDecember2013)Channel).EndGetPageResponse3(result);
        }

        /// <summary>
        /// A value of any type other than PageResponseAction3 at index 0 throws
        /// InvalidCastException here.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse3(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var pageResponseAction = (PageResponseAction3)inValues[0];
            return ((IDataEntryServiceDecember2013)this).BeginGetPageResponse3(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// End step for page-3: End, then Close, and Abort in the finally block when the state is
        /// not Closed.
        /// </summary>
        private object[] OnEndGetPageResponse3(IAsyncResult result)
        {
            PageResponse3 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceDecember2013)this).EndGetPageResponse3(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        /// <summary>
        /// Raised for both GetPageResponse3Async and GetStartResponse3Async completions.
        /// </summary>
        private void OnGetPageResponse3Completed(object state)
        {
            if (GetPageResponse3Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse3Completed(this, new GetPageResponse3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponse3Async(PageResponseAction3 pageResponseAction)
        {
            GetPageResponse3Async(pageResponseAction, null);
        }

        public void GetPageResponse3Async(PageResponseAction3 pageResponseAction, object userState)
        {
            GetPageResponse3Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// The two shorter overloads reach this three-argument one with a null handler, and the
        /// shortest also with a null userState.
        /// </summary>
        public void GetPageResponse3Async(PageResponseAction3 pageResponseAction, object userState, EventHandler<GetPageResponse3CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse3;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse3;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse3Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse3Completed += eventHandler;
            }

            base.Execute(OnBeginGetPageResponse3, new object[] { pageResponseAction }, OnEndGetPageResponse3, OnGetPageResponse3Completed, userState);
        }

        #endregion

        #region GetPageResponse4

        /// <summary>
        /// PageResponseAction4 is used here and again by GetPageResponse5.
        /// </summary>
        public IAsyncResult BeginGetPageResponse4(PageResponseAction4 action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetPageResponse4" name through IDataEntryServiceMarch2014.
            return ((IDataEntryServiceMarch2014)Channel).BeginGetPageResponse4(action, callback, stateArgs);
        }

        public PageResponse4 EndGetPageResponse4(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch2014)Channel).EndGetPageResponse4(result);
        }

        /// <summary>
        /// Casts to PageResponseAction4. The GetPageResponse5 begin step uses the same cast.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse4(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var pageResponseAction = (PageResponseAction4)inValues[0];
            return ((IDataEntryServiceMarch2014)this).BeginGetPageResponse4(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes page-4 and closes. The reply becomes Results[0]. A failure aborts the proxy
        /// and the exception propagates.
        /// </summary>
        private object[] OnEndGetPageResponse4(IAsyncResult result)
        {
            PageResponse4 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceMarch2014)this).EndGetPageResponse4(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        /// <summary>
        /// Raised for both GetPageResponse4Async and GetStartResponse4Async completions.
        /// </summary>
        private void OnGetPageResponse4Completed(object state)
        {
            if (GetPageResponse4Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse4Completed(this, new GetPageResponse4CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponse4Async(PageResponseAction4 pageResponseAction)
        {
            GetPageResponse4Async(pageResponseAction, null);
        }

        public void GetPageResponse4Async(PageResponseAction4 pageResponseAction, object userState)
        {
            GetPageResponse4Async(pageResponseAction, userState, null);
        }

        public void GetPageResponse4Async(PageResponseAction4 pageResponseAction, object userState, EventHandler<GetPageResponse4CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse4;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse4;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse4Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse4Completed += eventHandler;
            }

            // Example: GetPageResponse4Async(p4, 7) sends {p4}. GetPageResponse4Completed later
            // fires with e.UserState equal to the boxed 7 and Results[0] equal to the
            // PageResponse4 reply.
            base.Execute(OnBeginGetPageResponse4, new object[] { pageResponseAction }, OnEndGetPageResponse4, OnGetPageResponse4Completed, userState);
        }

        #endregion

        #region GetPageResponse5

        /// <summary>
        /// Takes the same PageResponseAction4 as GetPageResponse4. Only the returned PageResponse5
        /// differs.
        /// </summary>
        public IAsyncResult BeginGetPageResponse5(PageResponseAction4 action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetPageResponse5" name through IDataEntryServiceJune2014, with the
            // same PageResponseAction4 that the fourth page call takes.
            return ((IDataEntryServiceJune2014)Channel).BeginGetPageResponse5(action, callback, stateArgs);
        }

        public PageResponse5 EndGetPageResponse5(IAsyncResult result)
        {
            return ((IDataEntryServiceJune2014)Channel).EndGetPageResponse5(result);
        }

        /// <summary>
        /// Casts to PageResponseAction4, matching GetPageResponse5Async, which takes that type.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse5(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var pageResponseAction = (PageResponseAction4)inValues[0];
            // Reaches the public BeginGetPageResponse5 and so Channel.
            return ((IDataEntryServiceJune2014)this).BeginGetPageResponse5(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes page-5 and closes. The PageResponse5 reply is returned in a one-element array.
        /// </summary>
        private object[] OnEndGetPageResponse5(IAsyncResult result)
        {
            PageResponse5 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceJune2014)this).EndGetPageResponse5(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        /// <summary>
        /// Raised for both GetPageResponse5Async and GetStartResponse5Async completions.
        /// </summary>
        private void OnGetPageResponse5Completed(object state)
        {
            if (GetPageResponse5Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse5Completed(this, new GetPageResponse5CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// GetPageResponse4Async and GetPageResponse5Async both take PageResponseAction4, so the
        /// same action object can be sent to either operation. The method chosen alone decides
        /// which reply type comes back.
        /// </summary>
        public void GetPageResponse5Async(PageResponseAction4 pageResponseAction)
        {
            GetPageResponse5Async(pageResponseAction, null);
        }

        public void GetPageResponse5Async(PageResponseAction4 pageResponseAction, object userState)
        {
            GetPageResponse5Async(pageResponseAction, userState, null);
        }

        public void GetPageResponse5Async(PageResponseAction4 pageResponseAction, object userState, EventHandler<GetPageResponse5CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse5;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse5;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse5Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse5Completed += eventHandler;
            }

            base.Execute(OnBeginGetPageResponse5, new object[] { pageResponseAction }, OnEndGetPageResponse5, OnGetPageResponse5Completed, userState);
        }

        #endregion

        #region GetPageResponse6

        /// <summary>
        /// Raised for both GetPageResponse6Async and GetStartResponse6Async completions. The
        /// Begin/End pair for this operation is in the GetStartResponse6 region.
        /// </summary>
        private void OnGetPageResponse6Completed(object state)
        {
            if (GetPageResponse6Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse6Completed(this, new GetPageResponse6CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Takes PageResponseAction5. From here the action number runs one below the response
        /// number, up to PageResponseAction7 for GetPageResponse8.
        /// </summary>
        public void GetPageResponse6Async(PageResponseAction5 pageResponseAction)
        {
            GetPageResponse6Async(pageResponseAction, null);
        }

        public void GetPageResponse6Async(PageResponseAction5 pageResponseAction, object userState)
        {
            GetPageResponse6Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// Three-argument overload. The handler joins GetPageResponse6Completed before base.Execute
        /// starts the call.
        /// </summary>
        public void GetPageResponse6Async(PageResponseAction5 pageResponseAction, object userState, EventHandler<GetPageResponse6CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse6;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse6;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse6Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse6Completed += eventHandler;
            }

            // The begin, end and completion steps are all page-6 ones. The start-6 call shares
            // only the completion step.
            base.Execute(OnBeginGetPageResponse6, new object[] { pageResponseAction }, OnEndGetPageResponse6, OnGetPageResponse6Completed, userState);
        }

        private IAsyncResult OnBeginGetPageResponse6(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Casts index 0 to PageResponseAction5, the type that GetPageResponse6Async takes.
            var pageResponseAction = (PageResponseAction5)inValues[0];
            // Reaches BeginGetPageResponse6, which sits in the GetStartResponse6 region, and then
            // Channel.
            return ((IDataEntryServiceSeptember2014)this).BeginGetPageResponse6(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes page-6 and closes or aborts. It returns PageResponse6 for
        /// GetPageResponse6CompletedEventArgs.
        /// </summary>
        private object[] OnEndGetPageResponse6(IAsyncResult result)
        {
            PageResponse6 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceSeptember2014)this).EndGetPageResponse6(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetPageResponse7

        /// <summary>
        /// PageResponseAction6 goes with PageResponse7, one number apart.
        /// </summary>
        public IAsyncResult BeginGetPageResponse7(PageResponseAction6 action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetPageResponse7" name through IDataEntryServiceDecember2014.
            return ((IDataEntryServiceDecember2014)Channel).BeginGetPageResponse7(action, callback, stateArgs);
        }

        public PageResponse7 EndGetPageResponse7(IAsyncResult result)
        {
            return ((IDataEntryServiceDecember2014)Channel).EndGetPageResponse7(result);
        }

        /// <summary>
        /// Raised for both GetPageResponse7Async and GetStartResponse7Async completions.
        /// </summary>
        private void OnGetPageResponse7Completed(object state)
        {
            if (GetPageResponse7Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse7Completed(this, new GetPageResponse7CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponse7Async(PageResponseAction6 pageResponseAction)
        {
            GetPageResponse7Async(pageResponseAction, null);
        }

        public void GetPageResponse7Async(PageResponseAction6 pageResponseAction, object userState)
        {
            GetPageResponse7Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// A handler, if given, is added before the call, so it is already attached when
        /// OnGetPageResponse7Completed runs.
        /// </summary>
        public void GetPageResponse7Async(PageResponseAction6 pageResponseAction, object userState, EventHandler<GetPageResponse7CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse7;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse7;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse7Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse7Completed += eventHandler;
            }

            base.Execute(OnBeginGetPageResponse7, new object[] { pageResponseAction }, OnEndGetPageResponse7, OnGetPageResponse7Completed, userState);
        }

        /// <summary>
        /// Casts to PageResponseAction6. A PageResponseAction5 cannot reach this path, because
        /// GetPageResponse7Async does not compile with it.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse7(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var pageResponseAction = (PageResponseAction6)inValues[0];
            return ((IDataEntryServiceDecember2014)this).BeginGetPageResponse7(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes page-7 and closes. On failure it aborts the proxy and the exception
        /// propagates.
        /// </summary>
        private object[] OnEndGetPageResponse7(IAsyncResult result)
        {
            PageResponse7 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceDecember2014)this).EndGetPageResponse7(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetPageResponse8
        /// <summary>
        /// PageResponseAction7 goes with PageResponse8.
        /// </summary>
        public IAsyncResult BeginGetPageResponse8(PageResponseAction7 action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetPageResponse8" name through IDataEntryServiceJune2015.
            return ((IDataEntryServiceJune2015)Channel).BeginGetPageResponse8(action, callback, stateArgs);
        }

        public PageResponse8 EndGetPageResponse8(IAsyncResult result)
        {
            return ((IDataEntryServiceJune2015)Channel).EndGetPageResponse8(result);
        }

        /// <summary>
        /// Raised for both GetPageResponse8Async and GetStartResponse8Async completions.
        /// </summary>
        private void OnGetPageResponse8Completed(object state)
        {
            if (GetPageResponse8Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse8Completed(this, new GetPageResponse8CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponse8Async(PageResponseAction7 pageResponseAction)
        {
            GetPageResponse8Async(pageResponseAction, null);
        }

        public void GetPageResponse8Async(PageResponseAction7 pageResponseAction, object userState)
        {
            GetPageResponse8Async(pageResponseAction, userState, null);
        }

        public void GetPageResponse8Async(PageResponseAction7 pageResponseAction, object userState, EventHandler<GetPageResponse8CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse8;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse8;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse8Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse8Completed += eventHandler;
            }

            // The begin, end and completion steps are all page-8 ones. The start-8 call shares
            // only the completion step.
            base.Execute(OnBeginGetPageResponse8, new object[] { pageResponseAction }, OnEndGetPageResponse8, OnGetPageResponse8Completed, userState);
        }

        /// <summary>
        /// Casts index 0 to PageResponseAction7, the type of the GetPageResponse8Async overloads.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse8(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var pageResponseAction = (PageResponseAction7)inValues[0];
            return ((IDataEntryServiceJune2015)this).BeginGetPageResponse8(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes page-8, closes or aborts, and returns the PageResponse8 reply.
        /// </summary>
        private object[] OnEndGetPageResponse8(IAsyncResult result)
        {
            PageResponse8 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceJune2015)this).EndGetPageResponse8(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetPageResponse201511

        /// <summary>
        /// From 201511 on, the action and response carry the same number again.
        /// </summary>
        public IAsyncResult BeginGetPageResponse201511(PageResponseAction201511 action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetPageResponse201511" name through IDataEntryServiceNovember2015.
            return ((IDataEntryServiceNovember2015)Channel).BeginGetPageResponse201511(action, callback, stateArgs);
        }

        public PageResponse201511 EndGetPageResponse201511(IAsyncResult result)
        {
            return ((IDataEntryServiceNovember2015)Channel).EndGetPageResponse201511(result);
        }

        /// <summary>
        /// Raised for both GetPageResponse201511Async and GetStartResponse201511Async completions.
        /// </summary>
        private void OnGetPageResponse201511Completed(object state)
        {
            if (GetPageResponse201511Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse201511Completed(this, new GetPageResponse201511CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponse201511Async(PageResponseAction201511 pageResponseAction)
        {
            GetPageResponse201511Async(pageResponseAction, null);
        }

        public void GetPageResponse201511Async(PageResponseAction201511 pageResponseAction, object userState)
        {
            GetPageResponse201511Async(pageResponseAction, userState, null);
        }

        /// <summary>
        /// The handler joins GetPageResponse201511Completed, which also reports the results of
        /// GetStartResponse201511Async.
        /// </summary>
        public void GetPageResponse201511Async(PageResponseAction201511 pageResponseAction, object userState, EventHandler<GetPageResponse201511CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse201511;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse201511;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse201511Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse201511Completed += eventHandler;
            }

            base.Execute(OnBeginGetPageResponse201511, new object[] { pageResponseAction }, OnEndGetPageResponse201511, OnGetPageResponse201511Completed, userState);
        }

        /// <summary>
        /// Cast to PageResponseAction201511.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse201511(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var pageResponseAction = (PageResponseAction201511)inValues[0];
            return ((IDataEntryServiceNovember2015)this).BeginGetPageResponse201511(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes page-201511 with the usual close-or-abort sequence.
        /// </summary>
        private object[] OnEndGetPageResponse201511(IAsyncResult result)
        {
            PageResponse201511 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceNovember2015)this).EndGetPageResponse201511(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetPageResponse201603
        /// <summary>
        /// Sent under the "GetPageResponse201603" name through IDataEntryServiceMarch201603, the
        /// contract also used here for the 201603 start and stream calls.
        /// </summary>
        public IAsyncResult BeginGetPageResponse201603(PageResponseAction201603 action, AsyncCallback callback, Object stateArgs)
        {
            return ((IDataEntryServiceMarch201603)Channel).BeginGetPageResponse201603(action, callback, stateArgs);
        }

        public PageResponse201603 EndGetPageResponse201603(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch201603)Channel).EndGetPageResponse201603(result);
        }

        /// <summary>
        /// Raised for both GetPageResponse201603Async and GetStartResponse201603Async completions.
        /// </summary>
        private void OnGetPageResponse201603Completed(object state)
        {
            if (GetPageResponse201603Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse201603Completed(this, new GetPageResponse201603CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponse201603Async(PageResponseAction201603 pageResponseAction)
        {
            GetPageResponse201603Async(pageResponseAction, null);
        }

        public void GetPageResponse201603Async(PageResponseAction201603 pageResponseAction, object userState)
        {
            GetPageResponse201603Async(pageResponseAction, userState, null);
        }

        public void GetPageResponse201603Async(PageResponseAction201603 pageResponseAction, object userState, EventHandler<GetPageResponse201603CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse201603;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse201603;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse201603Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse201603Completed += eventHandler;
            }

            // Example: GetPageResponse201603Async(p, null, h) adds h and sends {p}. h then
            // receives GetPageResponse201603CompletedEventArgs with a null UserState.
            base.Execute(OnBeginGetPageResponse201603, new object[] { pageResponseAction }, OnEndGetPageResponse201603, OnGetPageResponse201603Completed, userState);
        }

        /// <summary>
        /// Cast to PageResponseAction201603.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse201603(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var pageResponseAction = (PageResponseAction201603)inValues[0];
            return ((IDataEntryServiceMarch201603)this).BeginGetPageResponse201603(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes page-201603 and closes or aborts the proxy.
        /// </summary>
        private object[] OnEndGetPageResponse201603(IAsyncResult result)
        {
            PageResponse201603 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceMarch201603)this).EndGetPageResponse201603(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetPageResponse201606

        /// <summary>
        /// Declared on IDataEntryService itself, so no interface cast is needed on Channel.
        /// </summary>
        public IAsyncResult BeginGetPageResponse201606(PageResponseAction201606 action, AsyncCallback callback, Object stateArgs)
        {
            // Called on Channel with no cast and sent under the "GetPageResponse201606" name.
            return Channel.BeginGetPageResponse201606(action, callback, stateArgs);
        }

        public PageResponse201606 EndGetPageResponse201606(IAsyncResult result)
        {
            return Channel.EndGetPageResponse201606(result);
        }

        /// <summary>
        /// Raised for both GetPageResponse201606Async and GetStartResponse201606Async completions.
        /// </summary>
        private void OnGetPageResponse201606Completed(object state)
        {
            if (GetPageResponse201606Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetPageResponse201606Completed(this, new GetPageResponse201606CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPageResponse201606Async(PageResponseAction201606 pageResponseAction)
        {
            GetPageResponse201606Async(pageResponseAction, null);
        }

        public void GetPageResponse201606Async(PageResponseAction201606 pageResponseAction, object userState)
        {
            GetPageResponse201606Async(pageResponseAction, userState, null);
        }

        public void GetPageResponse201606Async(PageResponseAction201606 pageResponseAction, object userState, EventHandler<GetPageResponse201606CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetPageResponse201606;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetPageResponse201606;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetPageResponse201606Completed;
            }
            if (eventHandler != null)
            {
                GetPageResponse201606Completed += eventHandler;
            }

            base.Execute(OnBeginGetPageResponse201606, new object[] { pageResponseAction }, OnEndGetPageResponse201606, OnGetPageResponse201606Completed, userState);
        }

        /// <summary>
        /// Cast to PageResponseAction201606.
        /// </summary>
        private IAsyncResult OnBeginGetPageResponse201606(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var pageResponseAction = (PageResponseAction201606)inValues[0];
            // Casting this to IDataEntryService reaches the public BeginGetPageResponse201606.
            return ((IDataEntryService)this).BeginGetPageResponse201606(pageResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes page-201606 through IDataEntryService and closes or aborts.
        /// </summary>
        private object[] OnEndGetPageResponse201606(IAsyncResult result)
        {
            PageResponse201606 retVal = null;
            try
            {
                retVal = ((IDataEntryService)this).EndGetPageResponse201606(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetVoidResponse

        /// <summary>
        /// Explicit interface member. It is reached only through a cast, as in
        /// OnBeginGetVoidResponse.
        /// </summary>
        IAsyncResult IDataEntryServiceMarch2013.BeginGetVoidResponse(VoidResponseAction action, AsyncCallback callback, Object asyncState)
        {
            // Explicit implementation. The channel sends the VoidResponseAction under the
            // "GetVoidResponse" name and returns a VoidResponse.
            return ((IDataEntryServiceMarch2013)Channel).BeginGetVoidResponse(action, callback, asyncState);
        }

        /// <summary>
        /// Explicit End counterpart. OnEndGetVoidResponse reaches it only through the interface
        /// cast.
        /// </summary>
        VoidResponse IDataEntryServiceMarch2013.EndGetVoidResponse(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch2013)Channel).EndGetVoidResponse(result);
        }

        private IAsyncResult OnBeginGetVoidResponse(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Cast to VoidResponseAction, the type of the first GetVoidResponseAsync group. A
            // VoidResponseAction2 goes through OnBeginGetVoidResponse2 instead.
            var voidResponseAction = (VoidResponseAction)inValues[0];
            return ((IDataEntryServiceMarch2013)this).BeginGetVoidResponse(voidResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Returns the VoidResponse in a one-element array for GetVoidResponseCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetVoidResponse(IAsyncResult result)
        {
            VoidResponse retVal = null;
            try
            {
                retVal = ((IDataEntryServiceMarch2013)this).EndGetVoidResponse(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        /// <summary>
        /// Shared by both GetVoidResponseAsync overload groups, so one event reports both action
        /// types.
        /// </summary>
        private void OnGetVoidResponseCompleted(object state)
        {
            if (GetVoidResponseCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetVoidResponseCompleted(this, new GetVoidResponseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// First GetVoidResponseAsync group. A VoidResponseAction argument selects these overloads.
        /// </summary>
        public void GetVoidResponseAsync(VoidResponseAction voidResponseAction)
        {
            GetVoidResponseAsync(voidResponseAction, null);
        }

        public void GetVoidResponseAsync(VoidResponseAction voidResponseAction, object userState)
        {
            GetVoidResponseAsync(voidResponseAction, userState, null);
        }

        public void GetVoidResponseAsync(VoidResponseAction voidResponseAction, object userState, EventHandler<GetVoidResponseCompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetVoidResponse;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetVoidResponse;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetVoidResponseCompleted;
            }
            if (eventHandler != null)
            {
                GetVoidResponseCompleted += eventHandler;
            }

            base.Execute(OnBeginGetVoidResponse, new object[] { voidResponseAction }, OnEndGetVoidResponse, OnGetVoidResponseCompleted, userState);
        }

        #endregion

        #region GetVoidResponse2
        /// <summary>
        /// End step for the VoidResponseAction2 group. The operation returns nothing, so the
        /// one-element array holds null.
        /// </summary>
        private object[] OnEndGetVoidResponse2(IAsyncResult result)
        {
            try
            {
                ((IDataEntryServiceSeptember2014)this).EndGetVoidResponse2(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            // Holds one null element even though nothing was returned. The args built by
            // OnGetVoidResponseCompleted therefore get the same one-element shape as in the
            // VoidResponseAction group.
            return new object[] { null };
        }
        /// <summary>
        /// EndGetVoidResponse2 returns nothing, unlike EndGetVoidResponse, which returns a
        /// VoidResponse.
        /// </summary>
        public IAsyncResult BeginGetVoidResponse2(VoidResponseAction2 action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetVoidResponse2" name through IDataEntryServiceSeptember2014.
            return ((IDataEntryServiceSeptember2014)Channel).BeginGetVoidResponse2(action, callback, stateArgs);
        }

        /// <summary>
        /// Completes the call without a value. A fault from the service surfaces here as an
        /// exception.
        /// </summary>
        public void EndGetVoidResponse2(IAsyncResult result)
        {
            ((IDataEntryServiceSeptember2014)Channel).EndGetVoidResponse2(result);
        }

        /// <summary>
        /// Shares its name with the VoidResponseAction overloads. The compiler picks between them
        /// by the compile-time type of the action, so passing a VoidResponseAction2 selects this
        /// group.
        /// </summary>
        public void GetVoidResponseAsync(VoidResponseAction2 voidResponseAction)
        {
            GetVoidResponseAsync(voidResponseAction, null);
        }

        public void GetVoidResponseAsync(VoidResponseAction2 voidResponseAction, object userState)
        {
            GetVoidResponseAsync(voidResponseAction, userState, null);
        }

        /// <summary>
        /// Three-argument overload of the VoidResponseAction2 group. The handler joins the same
        /// GetVoidResponseCompleted event as the other group.
        /// </summary>
        public void GetVoidResponseAsync(VoidResponseAction2 voidResponseAction, object userState, EventHandler<GetVoidResponseCompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetVoidResponse2;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetVoidResponse2;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetVoidResponseCompleted;
            }
            if (eventHandler != null)
            {
                GetVoidResponseCompleted += eventHandler;
            }

            base.Execute(OnBeginGetVoidResponse2, new object[] { voidResponseAction }, OnEndGetVoidResponse2, OnGetVoidResponseCompleted, userState);
        }

        /// <summary>
        /// Reads a VoidResponseAction2 from index 0. This is the only begin step for the
        /// VoidResponseAction2 group of GetVoidResponseAsync.
        /// </summary>
        private IAsyncResult OnBeginGetVoidResponse2(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var voidResponseAction = (VoidResponseAction2)inValues[0];
            // Reaches the public BeginGetVoidResponse2 and then Channel.
            return ((IDataEntryServiceSeptember2014)this).BeginGetVoidResponse2(voidResponseAction, callback, asyncState);
        }
        #endregion

        #region GetDataRowsResponse

        /// <summary>
        /// Explicit interface member, reached through the cast in OnBeginGetDataRowsResponse.
        /// </summary>
        IAsyncResult IDataEntryServiceMarch2013.BeginGetDataRowsResponse(DataRowsResponseAction action, AsyncCallback callback, Object stateArgs)
        {
            // Explicit implementation. The channel sends the DataRowsResponseAction under the
            // "GetDataRowsResponse" name.
            return ((IDataEntryServiceMarch2013)Channel).BeginGetDataRowsResponse(action, callback, stateArgs);
        }

        DataRowsResponse IDataEntryServiceMarch2013.EndGetDataRowsResponse(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch2013)Channel).EndGetDataRowsResponse(result);
        }

        private IAsyncResult OnBeginGetDataRowsResponse(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // A null action passes this cast and is sent as null.
            var dataRowsResponseAction = (DataRowsResponseAction)inValues[0];
            return ((IDataEntryServiceMarch2013)this).BeginGetDataRowsResponse(dataRowsResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Returns the DataRowsResponse in a one-element array, or aborts the proxy and rethrows on
        /// failure.
        /// </summary>
        private object[] OnEndGetDataRowsResponse(IAsyncResult result)
        {
            DataRowsResponse retVal = null;
            try
            {
                retVal = ((IDataEntryServiceMarch2013)this).EndGetDataRowsResponse(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }

        /// <summary>
        /// Raises GetDataRowsResponseCompleted only when a handler is attached. Otherwise the rows
        /// are dropped.
        /// </summary>
        private void OnGetDataRowsResponseCompleted(object state)
        {
            if (GetDataRowsResponseCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetDataRowsResponseCompleted(this, new GetDataRowsResponseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetDataRowsResponseAsync(DataRowsResponseAction DataRowsResponseAction)
        {
            GetDataRowsResponseAsync(DataRowsResponseAction, null);
        }

        public void GetDataRowsResponseAsync(DataRowsResponseAction DataRowsResponseAction, object userState)
        {
            GetDataRowsResponseAsync(DataRowsResponseAction, userState, null);
        }

        /// <summary>
        /// The parameter has the same name as its type. It is placed at index 0 for
        /// OnBeginGetDataRowsResponse.
        /// </summary>
        public void GetDataRowsResponseAsync(DataRowsResponseAction DataRowsResponseAction, object userState, EventHandler<GetDataRowsResponseCompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetDataRowsResponse;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetDataRowsResponse;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetDataRowsResponseCompleted;
            }
            if (eventHandler != null)
            {
                GetDataRowsResponseCompleted += eventHandler;
            }

            base.Execute(OnBeginGetDataRowsResponse, new object[] { DataRowsResponseAction }, OnEndGetDataRowsResponse, OnGetDataRowsResponseCompleted, userState);
        }

        #endregion

        #region SendVoidResponse

        /// <summary>
        /// Fire-and-forget. No completion step and no userState go to base.Execute, so no event is
        /// raised. A caller learns nothing about success or failure through this class.
        /// OnEndSendVoidResponse still completes the call and closes or aborts the proxy.
        /// </summary>
        public void SendVoidResponseAsync(VoidResponseAction voidResponseAction)
        {
            // The send overloads set only the begin and end fields. The completion field is left
            // as it was.
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginSendVoidResponse;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndSendVoidResponse;
            }

            // Two nulls: no completion step and no userState. An exception thrown by
            // OnEndSendVoidResponse therefore reaches no event.
            base.Execute(OnBeginSendVoidResponse, new object[] { voidResponseAction }, OnEndSendVoidResponse, null, null);
        }

        /// <summary>
        /// Public pair that calls the channel directly and leaves closing to the caller. The Async
        /// path closes through OnEndSendVoidResponse.
        /// </summary>
        public IAsyncResult BeginSendVoidResponse(VoidResponseAction action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "SendVoidResponse" name through IDataEntryServiceSeptember2013.
            // GetVoidResponse uses the same VoidResponseAction type under a different operation
            // name.
            return ((IDataEntryServiceSeptember2013)Channel).BeginSendVoidResponse(action, callback, stateArgs);
        }

        /// <summary>
        /// Completes the send without a value. A service fault surfaces here.
        /// </summary>
        public void EndSendVoidResponse(IAsyncResult result)
        {
            ((IDataEntryServiceSeptember2013)Channel).EndSendVoidResponse(result);
        }

        private IAsyncResult OnBeginSendVoidResponse(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Cast to VoidResponseAction, the only type that this SendVoidResponseAsync overload
            // accepts.
            var voidResponseAction = (VoidResponseAction)inValues[0];
            return ((IDataEntryServiceSeptember2013)this).BeginSendVoidResponse(voidResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes a send that returns nothing. It still closes on success and aborts on failure,
        /// so a fire-and-forget send also releases the proxy.
        /// </summary>
        private object[] OnEndSendVoidResponse(IAsyncResult result)
        {
            try
            {
                ((IDataEntryServiceSeptember2013)this).EndSendVoidResponse(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            // Empty array because the send operation returns nothing. No completion step is
            // registered, so nothing reads it.
            return new object[0];
        }

        #endregion

        #region SendVoidResponse2

        /// <summary>
        /// Sent under the "SendVoidResponse2" name through IDataEntryServiceSeptember2014.
        /// </summary>
        public IAsyncResult BeginSendVoidResponse2(VoidResponseAction2 action, AsyncCallback callback, Object stateArgs)
        {
            return ((IDataEntryServiceSeptember2014)Channel).BeginSendVoidResponse2(action, callback, stateArgs);
        }

        public void EndSendVoidResponse2(IAsyncResult result)
        {
            ((IDataEntryServiceSeptember2014)Channel).EndSendVoidResponse2(result);
        }

        /// <summary>
        /// Overload of SendVoidResponseAsync chosen by the compile-time type of the action. A
        /// VoidResponseAction2 argument runs the SendVoidResponse2 operation. Like the other send
        /// overloads, it raises no event.
        /// </summary>
        public void SendVoidResponseAsync(VoidResponseAction2 voidResponseAction)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginSendVoidResponse2;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndSendVoidResponse2;
            }

            // No completion step and no userState, as with the other sends. OnEndSendVoidResponse2
            // still closes or aborts the proxy.
            base.Execute(OnBeginSendVoidResponse2, new object[] { voidResponseAction }, OnEndSendVoidResponse2, null, null);
        }

        /// <summary>
        /// Overload chosen for VoidResponseAction201606. It runs the SendVoidResponse201606
        /// operation with no completion step and no userState, so the outcome is reported to no
        /// one.
        /// </summary>
        public void SendVoidResponseAsync(VoidResponseAction201606 voidResponseAction)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginSendVoidResponse201606;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndSendVoidResponse201606;
            }

            // The null completion step and null userState match the other send overloads. Any
            // exception from the end step goes only to base.Execute.
            base.Execute(OnBeginSendVoidResponse201606, new object[] { voidResponseAction }, OnEndSendVoidResponse201606, null, null);
        }

        /// <summary>
        /// Cast to VoidResponseAction2. This begin step serves only
        /// SendVoidResponseAsync(VoidResponseAction2).
        /// </summary>
        private IAsyncResult OnBeginSendVoidResponse2(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var voidResponseAction = (VoidResponseAction2)inValues[0];
            return ((IDataEntryServiceSeptember2014)this).BeginSendVoidResponse2(voidResponseAction, callback, asyncState);
        }

        #endregion

        #region SendVoidResponse201606

        /// <summary>
        /// Declared on IDataEntryService itself, like the other 201606 operations.
        /// </summary>
        public IAsyncResult BeginSendVoidResponse201606(VoidResponseAction201606 action, AsyncCallback callback, Object stateArgs)
        {
            return Channel.BeginSendVoidResponse201606(action, callback, stateArgs);
        }

        /// <summary>
        /// Ends the 201606 send directly on Channel. No value is returned.
        /// </summary>
        public void EndSendVoidResponse201606(IAsyncResult result)
        {
            Channel.EndSendVoidResponse201606(result);
        }

        private IAsyncResult OnBeginSendVoidResponse201606(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Cast to VoidResponseAction201606.
            var voidResponseAction = (VoidResponseAction201606)inValues[0];
            // Reaches the public BeginSendVoidResponse201606 through IDataEntryService.
            return ((IDataEntryService)this).BeginSendVoidResponse201606(voidResponseAction, callback, asyncState);
        }

        /// <summary>
        /// End step for the VoidResponseAction2 send. It is kept in this region next to the 201606
        /// end step.
        /// </summary>
        private object[] OnEndSendVoidResponse2(IAsyncResult result)
        {
            try
            {
                ((IDataEntryServiceSeptember2014)this).EndSendVoidResponse2(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            // Empty array because the send returns nothing, and no completion step reads it.
            return new object[0];
        }

        /// <summary>
        /// Same close-or-abort sequence as the other end steps, for the 201606 send.
        /// </summary>
        private object[] OnEndSendVoidResponse201606(IAsyncResult result)
        {
            try
            {
                ((IDataEntryService)this).EndSendVoidResponse201606(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            // Empty array, as for the other sends. Nothing reads it, because no completion step
            // was given.
            return new object[0];
        }

        #endregion

        #region GetVersionResponse

        /// <summary>
        /// The version call takes no action, only callback and state.
        /// </summary>
        public IAsyncResult BeginGetVersionResponse(AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetVersionResponse" name through IDataEntryServiceSeptember2013. The
            // channel passes null as the argument array.
            return ((IDataEntryServiceSeptember2013)Channel).BeginGetVersionResponse(callback, stateArgs);
        }

        /// <summary>
        /// Returns the VersionResponse the channel decoded for the call started by
        /// BeginGetVersionResponse.
        /// </summary>
        public VersionResponse EndGetVersionResponse(IAsyncResult result)
        {
            return ((IDataEntryServiceSeptember2013)Channel).EndGetVersionResponse(result);
        }

        /// <summary>
        /// inValues is not read. GetVersionResponseAsync passes an empty array because the
        /// operation has no parameters.
        /// </summary>
        private IAsyncResult OnBeginGetVersionResponse(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Only callback and asyncState are forwarded. The empty inValues array has nothing to
            // unpack.
            return ((IDataEntryServiceSeptember2013)this).BeginGetVersionResponse(callback, asyncState);
        }

        /// <summary>
        /// Returns the VersionResponse in a one-element array. On failure the proxy is aborted and
        /// the exception propagates.
        /// </summary>
        private object[] OnEndGetVersionResponse(IAsyncResult result)
        {
            VersionResponse retVal = null;
            try
            {
                retVal = ((IDataEntryServiceSeptember2013)this).EndGetVersionResponse(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        /// <summary>
        /// Raises GetVersionResponseCompleted with the outcome of the call. Without a subscriber
        /// the version is dropped.
        /// </summary>
        private void OnGetVersionResponseCompleted(object state)
        {
            if (GetVersionResponseCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetVersionResponseCompleted(this, new GetVersionResponseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Parameterless entry point, so e.UserState will be null.
        /// </summary>
        public void GetVersionResponseAsync()
        {
            GetVersionResponseAsync(null);
        }

        public void GetVersionResponseAsync(object userState)
        {
            GetVersionResponseAsync(userState, null);
        }

        /// <summary>
        /// The only parameters are userState and the optional handler, because the operation takes
        /// no action.
        /// </summary>
        public void GetVersionResponseAsync(object userState, EventHandler<GetVersionResponseCompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetVersionResponse;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetVersionResponse;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetVersionResponseCompleted;
            }
            if (eventHandler != null)
            {
                GetVersionResponseCompleted += eventHandler;
            }

            // Empty argument array, matching the parameterless operation.
            // OnBeginGetVersionResponse ignores it.
            base.Execute(OnBeginGetVersionResponse, new object[] { }, OnEndGetVersionResponse, OnGetVersionResponseCompleted, userState);
        }

        #endregion

        #region GetStreamResponse

        /// <summary>
        /// Stream operations take StreamResponseAction at every number. Only the response type
        /// changes.
        /// </summary>
        public IAsyncResult BeginGetStreamResponse(StreamResponseAction action, AsyncCallback callback, Object stateArgs)
        {
            // Sent under the "GetStreamResponse" name through IDataEntryServiceJune2015.
            return ((IDataEntryServiceJune2015)Channel).BeginGetStreamResponse(action, callback, stateArgs);
        }

        /// <summary>
        /// Returns the StreamResponse the channel decoded. A fault surfaces here.
        /// </summary>
        public StreamResponse EndGetStreamResponse(IAsyncResult result)
        {
            return ((IDataEntryServiceJune2015)Channel).EndGetStreamResponse(result);
        }

        /// <summary>
        /// Raises GetStreamResponseCompleted only when a handler is attached. Otherwise the
        /// StreamResponse is dropped.
        /// </summary>
        private void OnGetStreamResponseCompleted(object state)
        {
            if (GetStreamResponseCompleted != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetStreamResponseCompleted(this, new GetStreamResponseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetStreamResponseAsync(StreamResponseAction streamResponseAction)
        {
            GetStreamResponseAsync(streamResponseAction, null);
        }

        public void GetStreamResponseAsync(StreamResponseAction streamResponseAction, object userState)
        {
            GetStreamResponseAsync(streamResponseAction, userState, null);
        }

        /// <summary>
        /// The handler, if given, is added to GetStreamResponseCompleted before the call starts.
        /// </summary>
        public void GetStreamResponseAsync(StreamResponseAction streamResponseAction, object userState, EventHandler<GetStreamResponseCompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStreamResponse;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStreamResponse;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetStreamResponseCompleted;
            }
            if (eventHandler != null)
            {
                GetStreamResponseCompleted += eventHandler;
            }

            // The StreamResponseAction goes to index 0, where OnBeginGetStreamResponse reads it
            // back.
            base.Execute(OnBeginGetStreamResponse, new object[] { streamResponseAction }, OnEndGetStreamResponse, OnGetStreamResponseCompleted, userState);
        }

        private IAsyncResult OnBeginGetStreamResponse(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Cast to StreamResponseAction. All three stream begin steps use this same cast.
            var streamResponseAction = (StreamResponseAction)inValues[0];
            // Reaches the public BeginGetStreamResponse and then Channel.
            return ((IDataEntryServiceJune2015)this).BeginGetStreamResponse(streamResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Returns the StreamResponse in a one-element array after the proxy is Closed.
        /// </summary>
        private object[] OnEndGetStreamResponse(IAsyncResult result)
        {
            StreamResponse retVal = null;
            try
            {
                // End runs before Close. If End throws, the finally block aborts the proxy.
                retVal = ((IDataEntryServiceJune2015)this).EndGetStreamResponse(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetStreamResponse201511
        /// <summary>
        /// Sent under the "GetStreamResponse201511" name through IDataEntryServiceNovember2015,
        /// with the same StreamResponseAction.
        /// </summary>
        public IAsyncResult BeginGetStreamResponse201511(StreamResponseAction action, AsyncCallback callback, Object stateArgs)
        {
            return ((IDataEntryServiceNovember2015)Channel).BeginGetStreamResponse201511(action, callback, stateArgs);
        }

        public StreamResponse201511 EndGetStreamResponse201511(IAsyncResult result)
        {
            return ((IDataEntryServiceNovember2015)Channel).EndGetStreamResponse201511(result);
        }

        /// <summary>
        /// Raises GetStreamResponse201511Completed when someone is subscribed.
        /// GetStreamResponseAsync never routes here.
        /// </summary>
        private void OnGetStreamResponse201511Completed(object state)
        {
            if (GetStreamResponse201511Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetStreamResponse201511Completed(this, new GetStreamResponse201511CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetStreamResponse201511Async(StreamResponseAction streamResponseAction)
        {
            GetStreamResponse201511Async(streamResponseAction, null);
        }

        public void GetStreamResponse201511Async(StreamResponseAction streamResponseAction, object userState)
        {
            GetStreamResponse201511Async(streamResponseAction, userState, null);
        }

        /// <summary>
        /// Same action type as the first stream call. The completion is raised as
        /// GetStreamResponse201511Completed.
        /// </summary>
        public void GetStreamResponse201511Async(StreamResponseAction streamResponseAction, object userState, EventHandler<GetStreamResponse201511CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStreamResponse201511;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStreamResponse201511;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetStreamResponse201511Completed;
            }
            if (eventHandler != null)
            {
                GetStreamResponse201511Completed += eventHandler;
            }

            base.Execute(OnBeginGetStreamResponse201511, new object[] { streamResponseAction }, OnEndGetStreamResponse201511, OnGetStreamResponse201511Completed, userState);
        }

        private IAsyncResult OnBeginGetStreamResponse201511(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var streamResponseAction = (StreamResponseAction)inValues[0];
            return ((IDataEntryServiceNovember2015)this).BeginGetStreamResponse201511(streamResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes the 201511 stream call, closes or aborts, and returns the StreamResponse201511
        /// reply.
        /// </summary>
        private object[] OnEndGetStreamResponse201511(IAsyncResult result)
        {
            StreamResponse201511 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceNovember2015)this).EndGetStreamResponse201511(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #region GetStreamResponse201603
        /// <summary>
        /// Sent under the "GetStreamResponse201603" name through IDataEntryServiceMarch201603.
        /// </summary>
        public IAsyncResult BeginGetStreamResponse201603(StreamResponseAction action, AsyncCallback callback, Object stateArgs)
        {
            return ((IDataEntryServiceMarch201603)Channel).BeginGetStreamResponse201603(action, callback, stateArgs);
        }

        public StreamResponse201603 EndGetStreamResponse201603(IAsyncResult result)
        {
            return ((IDataEntryServiceMarch201603)Channel).EndGetStreamResponse201603(result);
        }

        /// <summary>
        /// Raises GetStreamResponse201603Completed when someone is subscribed.
        /// </summary>
        private void OnGetStreamResponse201603Completed(object state)
        {
            if (GetStreamResponse201603Completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                GetStreamResponse201603Completed(this, new GetStreamResponse201603CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetStreamResponse201603Async(StreamResponseAction streamResponseAction)
        {
            GetStreamResponse201603Async(streamResponseAction, null);
        }

        public void GetStreamResponse201603Async(StreamResponseAction streamResponseAction, object userState)
        {
            GetStreamResponse201603Async(streamResponseAction, userState, null);
        }

        /// <summary>
        /// Same action type again. The completion is raised as GetStreamResponse201603Completed.
        /// </summary>
        public void GetStreamResponse201603Async(StreamResponseAction streamResponseAction, object userState, EventHandler<GetStreamResponse201603CompletedEventArgs> eventHandler)
        {
            if (onBeginDataEntryCallDelegate == null)
            {
                onBeginDataEntryCallDelegate = OnBeginGetStreamResponse201603;
            }
            if (onEndDataEntryCallDelegate == null)
            {
                onEndDataEntryCallDelegate = OnEndGetStreamResponse201603;
            }
            if (onDataEntryCallCompletedDelegate == null)
            {
                onDataEntryCallCompletedDelegate = OnGetStreamResponse201603Completed;
            }
            if (eventHandler != null)
            {
                GetStreamResponse201603Completed += eventHandler;
            }

            // Example: GetStreamResponse201603Async(s, "x") sends {s}.
            // GetStreamResponse201603Completed later carries e.UserState "x".
            base.Execute(OnBeginGetStreamResponse201603, new object[] { streamResponseAction }, OnEndGetStreamResponse201603, OnGetStreamResponse201603Completed, userState);
        }

        private IAsyncResult OnBeginGetStreamResponse201603(object[] inValues, AsyncCallback callback, object asyncState)
        {
            var streamResponseAction = (StreamResponseAction)inValues[0];
            return ((IDataEntryServiceMarch201603)this).BeginGetStreamResponse201603(streamResponseAction, callback, asyncState);
        }

        /// <summary>
        /// Completes the 201603 stream call and closes or aborts. It returns the
        /// StreamResponse201603 reply.
        /// </summary>
        private object[] OnEndGetStreamResponse201603(IAsyncResult result)
        {
            StreamResponse201603 retVal = null;
            try
            {
                retVal = ((IDataEntryServiceMarch201603)this).EndGetStreamResponse201603(result);
                ((ICommunicationObject)this).Close();
            }
            finally
            {
                if (((ICommunicationObject)this).State != CommunicationState.Closed)
                {
                    ((ICommunicationObject)this).Abort();
                }
            }
            return new object[] { retVal };
        }
        #endregion

        #endregion

        /// <summary>
        /// Reports this proxy to the base class as the Async port kind.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            // Returns a constant. The kind does not depend on the binding or the address given to
            // the constructor.
            return ServicePortKind.External;
        }

        /// <summary>
        /// Client-side channel returned by CreateChannel. Each Begin method calls
        /// ChannelBase.BeginInvoke with an operation name and the argument array, and each End
        /// method calls EndInvoke with the same name. The name strings are matched against the
        /// contract at run time, not compile time. A misspelt or renamed operation therefore fails
        /// only when that call is made.
        /// </summary>
        class ConsumerServiceClientChannel : ChannelBase<IDataEntryService>, IDataEntryService
        {
            /// <summary>
            /// Takes the owning ClientBase, so BeginInvoke and EndInvoke run over that client's
            /// endpoint and binding.
            /// </summary>
            public ConsumerServiceClientChannel(ClientBase<IDataEntryService> client) : base(client) {}

            #region GetStartResponse

            public IAsyncResult BeginGetStartResponse(GoToStartPageAction action, AsyncCallback callback, object stateArgs)
            {
                // The object array holds the operation's parameters in declared order. Every
                // operation on this channel except the version call takes exactly one, the action.
                return base.BeginInvoke("GetStartResponse", new object[] { action }, callback, stateArgs);
            }

            public StartResponse EndGetStartResponse(IAsyncResult result)
            {
                // EndInvoke's second argument receives out and ref parameters. None of these
                // operations has any, so an empty array is passed. The result comes back as object
                // and is cast to the declared response type. If the service contract and this cast
                // disagree, an InvalidCastException is thrown here, inside the end step.
                object[] _args = new object[0];
                return (StartResponse)base.EndInvoke("GetStartResponse", _args, result);
            }

            #endregion

            #region GetVoidResponse

            /// <summary>
            /// Sent under the "GetVoidResponse" name, with the action as its only argument.
            /// </summary>
            public IAsyncResult BeginGetVoidResponse(VoidResponseAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetVoidResponse", new object[] { action }, callback, stateArgs);
            }

            /// <summary>
            /// The reply object is cast to VoidResponse. A null reply casts to null.
            /// </summary>
            public VoidResponse EndGetVoidResponse(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (VoidResponse)base.EndInvoke("GetVoidResponse", _args, result);
            }
            #endregion

            #region GetPageResponse
            public IAsyncResult BeginGetPageResponse(PageResponseAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse", new object[] { action }, callback, stateArgs);
            }

            /// <summary>
            /// Casts the reply to PageResponse. An unexpected reply type fails here with
            /// InvalidCastException.
            /// </summary>
            public PageResponse EndGetPageResponse(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse)base.EndInvoke("GetPageResponse", _args, result);
            }

            #endregion

            #region GetDataRowsResponse

            public IAsyncResult BeginGetDataRowsResponse(DataRowsResponseAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetDataRowsResponse", new object[] { action }, callback, stateArgs);
            }

            public DataRowsResponse EndGetDataRowsResponse(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (DataRowsResponse)base.EndInvoke("GetDataRowsResponse", _args, result);
            }

            #endregion

            #region GetStartResponse2

            /// <summary>
            /// Takes the same GoToStartPageAction as BeginGetStartResponse. Only the operation name
            /// and the reply type differ.
            /// </summary>
            public IAsyncResult BeginGetStartResponse2(GoToStartPageAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse2", new object[] { action }, callback, stateArgs);
            }

            public PageResponse2 EndGetStartResponse2(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse2)base.EndInvoke("GetStartResponse2", _args, result);
            }
            #endregion

            #region SendVoidResponse

            /// <summary>
            /// Sent under the "SendVoidResponse" name. BeginGetVoidResponse sends the same action
            /// type under "GetVoidResponse".
            /// </summary>
            public IAsyncResult BeginSendVoidResponse(VoidResponseAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("SendVoidResponse", new object[] { action }, callback, stateArgs);
            }

            public void EndSendVoidResponse(IAsyncResult result)
            {
                object[] _args = new object[0];
                // Void operations call EndInvoke only to complete the call and let a fault or
                // transport error surface. There is no result to return.
                base.EndInvoke("SendVoidResponse", _args, result);
            }

            #endregion

            #region GetPageResponse2

            /// <summary>
            /// Two Begin overloads send to the same GetPageResponse2 operation, one taking
            /// PageResponseAction and one taking PageResponseAction2. The compile-time type of the
            /// argument picks the overload. Both share the single EndGetPageResponse2 below.
            /// </summary>
            public IAsyncResult BeginGetPageResponse2(PageResponseAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse2", new object[] { action }, callback, stateArgs);
            }

            /// <summary>
            /// Shared End for both BeginGetPageResponse2 overloads. The reply is cast to
            /// PageResponse2 either way.
            /// </summary>
            public PageResponse2 EndGetPageResponse2(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse2)base.EndInvoke("GetPageResponse2", _args, result);
            }
            #endregion

            #region GetVersionResponse

            public IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object stateArgs)
            {
                // Null instead of an argument array, because the version operation has no
                // parameters.
                return base.BeginInvoke("GetVersionResponse", null, callback, stateArgs);
            }

            /// <summary>
            /// Casts the reply to VersionResponse.
            /// </summary>
            public VersionResponse EndGetVersionResponse(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (VersionResponse)base.EndInvoke("GetVersionResponse", _args, result);
            }

            #endregion

            #region GetPageResponse2

            /// <summary>
            /// Overload of the PageResponseAction version above. It has the same operation name and
            /// the same End method, and only the parameter type differs.
            /// </summary>
            public IAsyncResult BeginGetPageResponse2(PageResponseAction2 action, AsyncCallback callback, object stateArgs)
            {
                // Sends the PageResponseAction2 under the same "GetPageResponse2" name as the
                // PageResponseAction overload, so the service sees one operation either way.
                return base.BeginInvoke("GetPageResponse2", new object[] { action }, callback, stateArgs);
            }
            #endregion

            #region GetStartResponse3

            /// <summary>
            /// Third start operation. The argument is still a GoToStartPageAction.
            /// </summary>
            public IAsyncResult BeginGetStartResponse3(GoToStartPageAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse3", new object[] { action }, callback, stateArgs);
            }

            public PageResponse3 EndGetStartResponse3(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse3)base.EndInvoke("GetStartResponse3", _args, result);
            }
            #endregion

            #region GetPageResponse3

            public IAsyncResult BeginGetPageResponse3(PageResponseAction3 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse3", new object[] { action }, callback, stateArgs);
            }

            public PageResponse3 EndGetPageResponse3(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse3)base.EndInvoke("GetPageResponse3", _args, result);
            }

            #endregion

            #region GetStartResponse4
            /// <summary>
            /// Fourth start operation, with the same GoToStartPageAction argument.
            /// </summary>
            public IAsyncResult BeginGetStartResponse4(GoToStartPageAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse4", new object[] { action }, callback, stateArgs);
            }

            public PageResponse4 EndGetStartResponse4(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse4)base.EndInvoke("GetStartResponse4", _args, result);
            }
            #endregion

            #region GetPageResponse4
            public IAsyncResult BeginGetPageResponse4(PageResponseAction4 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse4", new object[] { action }, callback, stateArgs);
            }

            public PageResponse4 EndGetPageResponse4(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse4)base.EndInvoke("GetPageResponse4", _args, result);
            }

            #endregion

            #region GetStartResponse5
            public IAsyncResult BeginGetStartResponse5(GoToStartPageAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse5", new object[] { action }, callback, stateArgs);
            }

            public PageResponse5 EndGetStartResponse5(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse5)base.EndInvoke("GetStartResponse5", _args, result);
            }
            #endregion

            #region GetPageResponse5
            /// <summary>
            /// Takes PageResponseAction4 like BeginGetPageResponse4. Only the "GetPageResponse5"
            /// operation name differs.
            /// </summary>
            public IAsyncResult BeginGetPageResponse5(PageResponseAction4 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse5", new object[] { action }, callback, stateArgs);
            }

            public PageResponse5 EndGetPageResponse5(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse5)base.EndInvoke("GetPageResponse5", _args, result);
            }
            #endregion

            #region SendVoidResponseLockAction
            /// <summary>
            /// One-way-style operation taking a VoidResponseLockAction with no result. The proxy
            /// above has no Async wrapper for it.
            /// </summary>
            public IAsyncResult BeginSendVoidResponseLockAction(VoidResponseLockAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("SendVoidResponseLockAction", new object[] { action }, callback, stateArgs);
            }

            /// <summary>
            /// Completes the lock-action call without a value. Only a fault or a transport error is
            /// reported, as an exception.
            /// </summary>
            public void EndSendVoidResponseLockAction(IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("SendVoidResponseLockAction", _args, result);
            }
            #endregion

            #region SendVoidResponse2
            /// <summary>
            /// Sent under the "SendVoidResponse2" name with a VoidResponseAction2.
            /// </summary>
            public IAsyncResult BeginSendVoidResponse2(VoidResponseAction2 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("SendVoidResponse2", new object[] { action }, callback, stateArgs);
            }

            public void EndSendVoidResponse2(IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("SendVoidResponse2", _args, result);
            }
            #endregion

            #region GetVoidResponse2

            /// <summary>
            /// The result is completed but not returned, matching the void EndGetVoidResponse2 on
            /// the proxy.
            /// </summary>
            public IAsyncResult BeginGetVoidResponse2(VoidResponseAction2 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetVoidResponse2", new object[] { action }, callback, stateArgs);
            }

            public void EndGetVoidResponse2(IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("GetVoidResponse2", _args, result);
            }
            #endregion

            #region GetStartResponse6
            /// <summary>
            /// Sixth start operation, the first that takes GoToStartPageAction2.
            /// </summary>
            public IAsyncResult BeginGetStartResponse6(GoToStartPageAction2 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse6", new object[] { action }, callback, stateArgs);
            }

            public PageResponse6 EndGetStartResponse6(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse6)base.EndInvoke("GetStartResponse6", _args, result);
            }
            #endregion

            #region GetPageResponse6
            /// <summary>
            /// Sent under the "GetPageResponse6" name with a PageResponseAction5.
            /// </summary>
            public IAsyncResult BeginGetPageResponse6(PageResponseAction5 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse6", new object[] { action }, callback, stateArgs);
            }

            public PageResponse6 EndGetPageResponse6(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse6)base.EndInvoke("GetPageResponse6", _args, result);
            }
            #endregion

            #region GetStartResponse7
            public IAsyncResult BeginGetStartResponse7(GoToStartPageAction2 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse7", new object[] { action }, callback, stateArgs);
            }

            public PageResponse7 EndGetStartResponse7(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse7)base.EndInvoke("GetStartResponse7", _args, result);
            }
            #endregion

            #region GetPageResponse7
            /// <summary>
            /// Sent under the "GetPageResponse7" name with a PageResponseAction6.
            /// </summary>
            public IAsyncResult BeginGetPageResponse7(PageResponseAction6 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse7", new object[] { action }, callback, stateArgs);
            }

            public PageResponse7 EndGetPageResponse7(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse7)base.EndInvoke("GetPageResponse7", _args, result);
            }
            #endregion

            #region GetStreamResponse

            /// <summary>
            /// First stream operation. The 201511 and 201603 stream methods below send the same
            /// StreamResponseAction under their own names.
            /// </summary>
            public IAsyncResult BeginGetStreamResponse(StreamResponseAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStreamResponse", new object[] { action }, callback, stateArgs);
            }

            public StreamResponse EndGetStreamResponse(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (StreamResponse)base.EndInvoke("GetStreamResponse", _args, result);
            }

            #endregion

            #region GetStartResponse8
            public IAsyncResult BeginGetStartResponse8(GoToStartPageAction2 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse8", new object[] { action }, callback, stateArgs);
            }

            public PageResponse8 EndGetStartResponse8(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse8)base.EndInvoke("GetStartResponse8", _args, result);
            }
            #endregion

            #region GetPageResponse8
            /// <summary>
            /// Sent under the "GetPageResponse8" name with a PageResponseAction7.
            /// </summary>
            public IAsyncResult BeginGetPageResponse8(PageResponseAction7 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse8", new object[] { action }, callback, stateArgs);
            }

            public PageResponse8 EndGetPageResponse8(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse8)base.EndInvoke("GetPageResponse8", _args, result);
            }
            #endregion

            #region GetStartResponse9
            /// <summary>
            /// Takes GoToStartPageAction3 but returns PageResponse8, the same response type as
            /// GetStartResponse8.
            /// </summary>
            public IAsyncResult BeginGetStartResponse9(GoToStartPageAction3 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse9", new object[] { action }, callback, stateArgs);
            }

            /// <summary>
            /// Casts the reply to PageResponse8.
            /// </summary>
            public PageResponse8 EndGetStartResponse9(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse8)base.EndInvoke("GetStartResponse9", _args, result);
            }
            #endregion

            #region GetStartResponse201511
            /// <summary>
            /// Sent under the "GetStartResponse201511" name with a GoToStartPageAction3.
            /// </summary>
            public IAsyncResult BeginGetStartResponse201511(GoToStartPageAction3 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse201511", new object[] { action }, callback, stateArgs);
            }

            public PageResponse201511 EndGetStartResponse201511(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse201511)base.EndInvoke("GetStartResponse201511", _args, result);
            }
            #endregion

            #region GetPageResponse201511
            public IAsyncResult BeginGetPageResponse201511(PageResponseAction201511 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse201511", new object[] { action }, callback, stateArgs);
            }

            public PageResponse201511 EndGetPageResponse201511(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse201511)base.EndInvoke("GetPageResponse201511", _args, result);
            }
            #endregion

            #region GetStreamResponse201511

            /// <summary>
            /// Same StreamResponseAction argument as BeginGetStreamResponse, sent under the
            /// "GetStreamResponse201511" name.
            /// </summary>
            public IAsyncResult BeginGetStreamResponse201511(StreamResponseAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStreamResponse201511", new object[] { action }, callback, stateArgs);
            }

            public StreamResponse201511 EndGetStreamResponse201511(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (StreamResponse201511)base.EndInvoke("GetStreamResponse201511", _args, result);
            }
            #endregion

            #region GetStartResponse201603
            public IAsyncResult BeginGetStartResponse201603(GoToStartPageAction3 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse201603", new object[] { action }, callback, stateArgs);
            }

            public PageResponse201603 EndGetStartResponse201603(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse201603)base.EndInvoke("GetStartResponse201603", _args, result);
            }
            #endregion

            #region GetPageResponse201603
            public IAsyncResult BeginGetPageResponse201603(PageResponseAction201603 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse201603", new object[] { action }, callback, stateArgs);
            }

            public PageResponse201603 EndGetPageResponse201603(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse201603)base.EndInvoke("GetPageResponse201603", _args, result);
            }
            #endregion

            #region GetStreamResponse201603

            /// <summary>
            /// Sent under the "GetStreamResponse201603" name. The End below casts the reply to
            /// StreamResponse201603.
            /// </summary>
            public IAsyncResult BeginGetStreamResponse201603(StreamResponseAction action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStreamResponse201603", new object[] { action }, callback, stateArgs);
            }

            public StreamResponse201603 EndGetStreamResponse201603(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (StreamResponse201603)base.EndInvoke("GetStreamResponse201603", _args, result);
            }
            #endregion

            #region GetStartResponse201606
            /// <summary>
            /// Sent under the "GetStartResponse201606" name with a GoToStartPageAction3. The proxy
            /// reaches this method without an interface cast.
            /// </summary>
            public IAsyncResult BeginGetStartResponse201606(GoToStartPageAction3 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetStartResponse201606", new object[] { action }, callback, stateArgs);
            }

            public PageResponse201606 EndGetStartResponse201606(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse201606)base.EndInvoke("GetStartResponse201606", _args, result);
            }
            #endregion

            #region GetPageResponse201606
            public IAsyncResult BeginGetPageResponse201606(PageResponseAction201606 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("GetPageResponse201606", new object[] { action }, callback, stateArgs);
            }

            public PageResponse201606 EndGetPageResponse201606(IAsyncResult result)
            {
                object[] _args = new object[0];
                return (PageResponse201606)base.EndInvoke("GetPageResponse201606", _args, result);
            }
            #endregion

            #region SendVoidResponse201606

            /// <summary>
            /// Uses the SendVoidResponse201606 operation name. The End below completes it without a
            /// result.
            /// </summary>
            public IAsyncResult BeginSendVoidResponse201606(VoidResponseAction201606 action, AsyncCallback callback, object stateArgs)
            {
                return base.BeginInvoke("SendVoidResponse201606", new object[] { action }, callback, stateArgs);
            }

            /// <summary>
            /// Completes the 201606 send. EndInvoke's return value is discarded, because the
            /// operation has none.
            /// </summary>
            public void EndSendVoidResponse201606(IAsyncResult result)
            {
                object[] _args = new object[0];
                base.EndInvoke("SendVoidResponse201606", _args, result);
            }
            #endregion
        }
    }
}
