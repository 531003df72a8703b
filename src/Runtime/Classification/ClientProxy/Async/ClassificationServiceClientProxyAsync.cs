/*
 * Fetches classification items over an asynchronous service channel, either the children of a
 * parent code or the ancestors of a code, in two ways. The first way is raw Begin/End pairs that
 * forward straight to Channel. The second is event-based *Async methods, which pack their four
 * arguments into an object array and hand Execute three cached delegates. The begin delegate
 * unpacks the array and calls the Begin method, the end delegate calls the End method and then
 * closes or aborts this proxy, and the completion callback raises the matching Completed event.
 * Child and ancestor calls use separate delegate fields and separate events.
 */
namespace PritaNor.Blaise.Runtime.Classification.ClientProxy.Async
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;

    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Runtime.Classification.IServiceContract.Async;
    using PritaNor.Blaise.Runtime.DataContract.Classification;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Security;
    using PritaNor.Blaise.Security.ClientProxy;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    public class ClassificationServiceClientProxyAsync : TokenClientProxyAsync<IClassificationService>,
        IClassificationService
    {
        /// <summary>
        /// Set on first use by GetChildItemsAsync and reused by every later call on this instance;
        /// together with the next two fields it drives one Execute call.
        /// </summary>
        private BeginCallDelegate onBeginClassificationCallDelegate;

        private EndCallDelegate onEndClassificationCallDelegate;

        private SendOrPostCallback onClassificationCallCompletedDelegate;

        /// <summary>
        /// The ancestor counterparts of the three child delegates, set on first use by
        /// GetAncestorItemsAsync.
        /// </summary>
        private BeginCallDelegate onBeginAncestorCallDelegate;

        private EndCallDelegate onEndAncestorCallDelegate;

        private SendOrPostCallback onAncestorCallCompletedDelegate;

        /// <summary>
        /// Raised from OnGetChildItemsCompleted; a per-call handler given to GetChildItemsAsync is
        /// added here and removes itself after it runs.
        /// </summary>
        public event EventHandler<GetClassificationItemsCompletedEventArgs> GetChildItemsCompleted;
        public event EventHandler<GetClassificationItemsCompletedEventArgs> GetAncestorItemsCompleted;

        /// <summary>
        /// Passes the classification service address name from ServiceNames to the base, together
        /// with the binding, remote address and tokens.
        /// </summary>
        public ClassificationServiceClientProxyAsync(Binding binding, EndpointAddress remoteAddress, BlaiseTokens tokens) : base(binding, remoteAddress, ServiceNames.ClassificationAddress, tokens)
        {
        }

        public void LoadCertificate()
        {
        }

        public IAsyncResult BeginGetChildItems(ClassificationState state, string typeName, string parentCode,
            string fileName, AsyncCallback callback, object stateArgs)
        {
            return Channel.BeginGetChildItems(state, typeName, parentCode, fileName, callback, stateArgs);
        }

        public IEnumerable<ClassificationItem> EndGetChildItems(IAsyncResult result)
        {
            return Channel.EndGetChildItems(result);
        }

        private IAsyncResult OnBeginGetChildItems(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // The indices must match the array built in GetChildItemsAsync, with the state at 0
            // and then type name, code and file name; swapping two string slots would not fail a
            // cast but would send values to the wrong parameters.
            ClassificationState classificationState = (ClassificationState) inValues[0];
            string metaDefinitionName = (string) inValues[1];
            string code = (string) inValues[2];
            string fileName = (string) inValues[3];

            // Calls through the interface, so the request goes via BeginGetChildItems and on to
            // Channel.
            return ((IClassificationService) this).BeginGetChildItems(classificationState, metaDefinitionName, code,
                fileName, callback, asyncState);
        }

        private object[] OnEndGetChildItems(IAsyncResult result)
        {
            IEnumerable<ClassificationItem> retVal = null;
            try
            {
                // If EndGetChildItems throws, Close is skipped, the finally block aborts the proxy
                // and the exception leaves this method; a Close that throws ends the same way.
                retVal = ((IClassificationService) this).EndGetChildItems(result);
                Close();
            }
            finally
            {
                // Any state other than Closed means Close did not finish, so Abort tears the
                // channel down rather than leaving it open.
                if (State != CommunicationState.Closed)
                {
                    Abort();
                }
            }

            // Wraps the item sequence as the only element of the object array that an end delegate
            // returns; OnGetChildItemsCompleted hands e.Results on unchanged.
            return new object[]
            {
                retVal
            };
        }

        private void OnGetChildItemsCompleted(object state)
        {
            // With no subscriber the completion is dropped, including any error it carries.
            if (GetChildItemsCompleted != null)
            {
                // The callback state is cast to InvokeAsyncCompletedEventArgs, and its results,
                // error, cancel flag and user state go into the typed event args.
                InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs) state;
                GetChildItemsCompleted(this,
                    new GetClassificationItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetChildItemsAsync(ClassificationState classificationState, string metaDefinitionName, string code,
            string fileName)
        {
            // The shorter overloads pass null for userState and then for the handler, so all three
            // end in the full overload.
            GetChildItemsAsync(classificationState, metaDefinitionName, code, fileName, null);
        }

        public void GetChildItemsAsync(ClassificationState classificationState, string metaDefinitionName, string code,
            string fileName, object userState)
        {
            GetChildItemsAsync(classificationState, metaDefinitionName, code, fileName, userState, null);
        }

        public void GetChildItemsAsync(ClassificationState classificationState, string metaDefinitionName, string code,
            string fileName, object userState,
            EventHandler<GetClassificationItemsCompletedEventArgs> eventHandler)
        {
            // Creating each delegate only once avoids a new allocation on every call; later calls
            // reuse the same instances.
            if (onBeginClassificationCallDelegate == null)
            {
                onBeginClassificationCallDelegate = OnBeginGetChildItems;
            }

            if (onEndClassificationCallDelegate == null)
            {
                onEndClassificationCallDelegate = OnEndGetChildItems;
            }

            if (onClassificationCallCompletedDelegate == null)
            {
                onClassificationCallCompletedDelegate = OnGetChildItemsCompleted;
            }

            if (eventHandler != null)
            {
                // The handler removes itself when it runs, so it does not pile up across calls.
                EventHandler<GetClassificationItemsCompletedEventArgs> once = null;
                once = (sender, e) => { GetChildItemsCompleted -= once; eventHandler(sender, e); };
                // Subscribing here, before Execute, puts the handler in place before the call is
                // started.
                GetChildItemsCompleted += once;
            }

            // The array order must match the unpacking in OnBeginGetChildItems; userState is
            // passed apart from the argument array.
            Execute(onBeginClassificationCallDelegate
                , new object[]
                {
                    classificationState,
                    metaDefinitionName,
                    code,
                    fileName
                }
                , onEndClassificationCallDelegate
                , onClassificationCallCompletedDelegate
                , userState);
        }

        public IAsyncResult BeginGetAncestorItems(ClassificationState state, string typeName, string code,
            string fileName, AsyncCallback callback, object stateArgs)
        {
            return Channel.BeginGetAncestorItems(state, typeName, code, fileName, callback, stateArgs);
        }

        public IEnumerable<ClassificationItem> EndGetAncestorItems(IAsyncResult result)
        {
            return Channel.EndGetAncestorItems(result);
        }

        /// <summary>
        /// Uses the same slot layout as OnBeginGetChildItems, matching the array built in
        /// GetAncestorItemsAsync.
        /// </summary>
        private IAsyncResult OnBeginGetAncestorItems(object[] inValues, AsyncCallback callback, object asyncState)
        {
            ClassificationState classificationState = (ClassificationState)inValues[0];
            string metaDefinitionName = (string)inValues[1];
            string code = (string)inValues[2];
            string fileName = (string)inValues[3];

            return ((IClassificationService)this).BeginGetAncestorItems(classificationState, metaDefinitionName, code,
                fileName, callback, asyncState);
        }

        /// <summary>
        /// Ends the ancestor call and closes the proxy, aborting it whenever Close was not reached
        /// or failed, just as OnEndGetChildItems does.
        /// </summary>
        private object[] OnEndGetAncestorItems(IAsyncResult result)
        {
            IEnumerable<ClassificationItem> retVal = null;
            try
            {
                retVal = ((IClassificationService)this).EndGetAncestorItems(result);
                Close();
            }
            finally
            {
                if (State != CommunicationState.Closed)
                {
                    Abort();
                }
            }

            return new object[]
            {
                retVal
            };
        }

        /// <summary>
        /// Drops the completion when nothing is subscribed, as the child callback does.
        /// </summary>
        private void OnGetAncestorItemsCompleted(object state)
        {
            if (GetAncestorItemsCompleted != null)
            {
                InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                GetAncestorItemsCompleted(this,
                    new GetClassificationItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetAncestorItemsAsync(ClassificationState classificationState, string metaDefinitionName, string code,
            string fileName)
        {
            GetAncestorItemsAsync(classificationState, metaDefinitionName, code, fileName, null);
        }

        public void GetAncestorItemsAsync(ClassificationState classificationState, string metaDefinitionName, string code,
            string fileName, object userState)
        {
            GetAncestorItemsAsync(classificationState, metaDefinitionName, code, fileName, userState, null);
        }

        /// <summary>
        /// Uses its own three delegates, separate from the child ones, so a finished ancestor call
        /// raises GetAncestorItemsCompleted and not GetChildItemsCompleted.
        /// </summary>
        public void GetAncestorItemsAsync(ClassificationState classificationState, string metaDefinitionName, string code,
            string fileName, object userState,
            EventHandler<GetClassificationItemsCompletedEventArgs> eventHandler)
        {
            if (onBeginAncestorCallDelegate == null)
            {
                onBeginAncestorCallDelegate = OnBeginGetAncestorItems;
            }

            if (onEndAncestorCallDelegate == null)
            {
                onEndAncestorCallDelegate = OnEndGetAncestorItems;
            }

            if (onAncestorCallCompletedDelegate == null)
            {
                onAncestorCallCompletedDelegate = OnGetAncestorItemsCompleted;
            }

            if (eventHandler != null)
            {
                // The handler removes itself when it runs, so it does not pile up across calls.
                EventHandler<GetClassificationItemsCompletedEventArgs> once = null;
                once = (sender, e) => { GetAncestorItemsCompleted -= once; eventHandler(sender, e); };
                GetAncestorItemsCompleted += once;
            }

            Execute(onBeginAncestorCallDelegate
                , new object[]
                {
                    classificationState,
                    metaDefinitionName,
                    code,
                    fileName
                }
                , onEndAncestorCallDelegate
                , onAncestorCallCompletedDelegate
                , userState);
        }

        /// <summary>
        /// Both classification proxies report External.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }
    }
}
