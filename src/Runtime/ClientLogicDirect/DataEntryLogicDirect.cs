/*
 * Carries out data entry requests by building an in-process data entry service object and calling
 * it directly, then reporting each outcome through the base class's Notify...Completed callbacks.
 * Each request method marks the action's state with the client session mode, gets a fresh service
 * from CreateProxy, casts it to the versioned interface that exposes the needed operation, and
 * captures either the result or the thrown exception. When the async flag is set, several request
 * kinds run the call on a Task and report from a continuation; otherwise the call runs on the
 * caller's thread and the callback fires before the method returns. Start requests pick their
 * service operation by testing the inherited Version against server version thresholds, highest
 * first.
 */
namespace PritaNor.Blaise.Runtime.ClientLogicDirect
{
    using PritaNor.Blaise.Runtime.ClientLogic;
    using Runtime.DataContract.DataEntry;
    using Layout.RenderInformation;
    using System;
    using DataContract.DataEntry2;
    using Blaise.Security;
    using Runtime.DataEntry2.IServiceContract;
    using DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
    using Runtime.DataEntry2.ServiceContract;
    using System.Threading.Tasks;

    /// <summary>
    /// Holds no service object between calls: every request builds its own through CreateProxy, so
    /// no proxy instance is shared between requests or threads.
    /// </summary>
    public class DataEntryLogicDirect : DataEntryLogic
    {
        /// <summary>
        /// Read once at the start of each request method that has an asynchronous branch, so
        /// changing it through Async only affects requests started afterwards. Requests for data
        /// rows, void responses, the version and the first three page action types never read it
        /// and always run synchronously.
        /// </summary>
        private bool _async;
        /// <summary>
        /// Copied into every service object that CreateProxy builds.
        /// </summary>
        private bool _useDirectAccess;
        private ClientType _clientType;
        private ClientLocation _location;
        private ClientPreferredBinding _preferredBinding;

        /// <summary>
        /// Only stores the flags and client settings; no service object exists until a request
        /// method calls CreateProxy.
        /// </summary>
        public DataEntryLogicDirect(IServerDefinition endpoint, string serverPark, bool async, bool useDirectAccess, ClientType clientType, ClientLocation location, ClientPreferredBinding preferredBinding)
            : base(endpoint, serverPark, null)
        {
            _async = async;
            _useDirectAccess = useDirectAccess;
            _clientType = clientType;
            _location = location;
            _preferredBinding = preferredBinding;
        }

        /// <summary>
        /// Can be switched between requests; a request already running keeps the mode it read at
        /// entry.
        /// </summary>
        public bool Async
        {
            get { return _async; }
            set { _async = value; }
        }

        /// <summary>
        /// Builds a new in-process service for one call, with RunsInClient set to true and the
        /// direct access flag taken from the constructor. The object is typed as the base service
        /// interface, so callers cast it to a versioned interface to reach newer operations; every
        /// such cast sits inside a try block or a task, so an object lacking the interface surfaces
        /// as an InvalidCastException through the completion callback rather than to the caller.
        /// </summary>
        internal IDataEntryService CreateProxy()
        {
            return new DataEntryService
                {
                    UseDirectAccess = _useDirectAccess,
                    RunsInClient = true
                };
        }

        /// <summary>
        /// In async mode the continuation passes the task's AggregateException unchanged and reads
        /// Result only when the task ran to completion, because reading Result of a faulted task
        /// would throw inside the continuation. The callback then runs on a scheduler thread, not
        /// the caller's.
        /// </summary>
        public override void GetStartResponseAsync(GoToStartPageAction action, object userState)
        {
            if (_async)
            {
                // Set on the caller's thread before the task exists, so the action is already
                // marked when the service reads it on another thread.
                action.State.SessionMode = SessionMode.Client;

                // The lambda captures action and this; the service object is created inside the
                // task, on the worker thread.
                var task = new Task<IPageResponse>(() =>
                {
                    return CreateProxy().GetStartResponse5(action);
                });

                // Runs once the task reaches its final state; for a faulted task the result passed
                // is null and the error is the AggregateException wrapper, not the service's own
                // exception.
                task.ContinueWith(antecedent => NotifyGetStartResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                // A task built with its constructor does nothing until Start queues it; without
                // this call neither the service call nor the callback would run.
                task.Start();
            }
            else
            {
                IDataEntryService proxy = CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                // Exceptions are captured rather than propagated, so the outcome reaches the
                // caller only through the completion callback.
                try
                {
                    result = proxy.GetStartResponse5(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }

                // Outside the try block, so an exception thrown by the callback itself propagates
                // to this method's caller. The third argument is true exactly when the service
                // call threw, and the result stays null in that case.
                NotifyGetStartResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Always synchronous whatever the async flag says; the callback runs on the caller's
        /// thread before this method returns.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction action, RenderState userState)
        {
            var proxy = CreateProxy();
            IPageResponse result = null;
            Exception exception = null;

            action.State.SessionMode = SessionMode.Client;

            try
            {
                // The cast happens inside the try, so a service object lacking this interface is
                // reported through the callback instead of thrown to the caller.
                result = ((IDataEntryServiceMarch2013)CreateProxy()).GetPageResponse(action);
            }
            catch (Exception exp)
            {
                exception = exp;
            }
            // Reports both outcomes: a result with a null exception, or a null result with the
            // caught exception and a true flag.
            NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
        }

        /// <summary>
        /// Same synchronous pattern as the page requests, with its own completion callback and a
        /// DataRowsResponse result.
        /// </summary>
        public override void GetDataRowsResponseAsync(DataRowsResponseAction action, object userState)
        {
            // The session mode is marked before the service object is built; the order does not
            // matter here because both happen on the same thread before the call.
            action.State.SessionMode = SessionMode.Client;

            IDataEntryService proxy = CreateProxy();
            DataRowsResponse result = null;
            Exception exception = null;

            try
            {
                result = ((IDataEntryServiceMarch2013) proxy).GetDataRowsResponse(action);
            }
            catch (Exception exp)
            {
                exception = exp;
            }
            NotifyGetDataRowsResponseCompleted(this, exception, exception != null, result, userState);
        }

        /// <summary>
        /// A close-session action goes through the send operation, which yields no response, so
        /// result stays null; any other void action fetches a VoidResponse.
        /// </summary>
        protected override void GetVoidResponseAsync(VoidResponseAction action, object userState)
        {
            action.State.SessionMode = SessionMode.Client;

            IDataEntryService proxy = CreateProxy();
            DataContract.DataEntry2.VoidResponse result = null;
            Exception exception = null;

            try
            {
                if (action is CloseSessionAction)
                {
                    ((IDataEntryServiceSeptember2013) proxy).SendVoidResponse(action);
                }
                else
                {
                    result = ((IDataEntryServiceMarch2013) proxy).GetVoidResponse(action);
                }
            }
            catch (Exception exp)
            {
                exception = exp;
            }

            // Reports only when there is something to report. A successful close-session send
            // leaves both values null and raises no callback, while a failed one still reports its
            // exception; a non-close action whose service returns null also raises no callback.
            if (result != null || exception != null)
            {
                NotifyGetVoidResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Takes no action object, so no session mode is set; always synchronous, with the result
        /// reported through the version callback.
        /// </summary>
        public override void GetVersionResponseAsync(object userState)
        {
            var proxy = CreateProxy();
            VersionResponse versionResponse = null;
            Exception exception = null;

            try
            {
                // The versioned cast is inside the try, so an older service object without this
                // operation is reported as a failure instead of thrown.
                versionResponse = ((IDataEntryServiceSeptember2013)CreateProxy()).GetVersionResponse();
            }
            catch (Exception exp)
            {
                exception = exp;
            }
            NotifyGetVersionResponseCompleted(this, exception, exception != null, versionResponse, userState);
        }

        /// <summary>
        /// Second page-action contract, handled synchronously with the same page callback as the
        /// first.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction2 action, RenderState userState)
        {
            var proxy = CreateProxy();
            IPageResponse result = null;
            Exception exception = null;

            action.State.SessionMode = SessionMode.Client;

            try
            {
                result = ((IDataEntryServiceSeptember2013)CreateProxy()).GetPageResponse2(action);
            }
            catch (Exception exp)
            {
                exception = exp;
            }
            NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
        }

        /// <summary>
        /// Third page-action contract, also always synchronous and reported through the same page
        /// callback.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction3 action, RenderState userState)
        {
            var proxy = CreateProxy();
            IPageResponse result = null;
            Exception exception = null;

            action.State.SessionMode = SessionMode.Client;

            try
            {
                result = ((IDataEntryServiceDecember2013)CreateProxy()).GetPageResponse3(action);
            }
            catch (Exception exp)
            {
                exception = exp;
            }
            NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
        }

        /// <summary>
        /// The two modes call different service operations: the task invokes GetPageResponse5 on
        /// the base interface, while the synchronous path casts and invokes GetPageResponse4.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction4 action, RenderState userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() =>
                {
                    return CreateProxy().GetPageResponse5(action);
                });

                // Same continuation shape as the other async page requests: the result is passed
                // only on RanToCompletion, otherwise null with the task's AggregateException.
                task.ContinueWith(antecedent => NotifyGetPageResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                var proxy = CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    result = ((IDataEntryServiceMarch2014)CreateProxy()).GetPageResponse4(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }
                NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Both modes invoke GetPageResponse6; only the synchronous path reaches it through a
        /// versioned interface cast.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction5 action, RenderState userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() =>
                {
                    return CreateProxy().GetPageResponse6(action);
                });

                // Reports on a scheduler thread once the task ends, whatever its final status.
                task.ContinueWith(antecedent => NotifyGetPageResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    // The cast sits inside the try, so a service without this interface is
                    // reported through the callback.
                    result = ((IDataEntryServiceSeptember2014)CreateProxy()).GetPageResponse6(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }
                NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Chooses the start operation from the inherited Version, testing the highest threshold
        /// first so a newer server gets the newest operation. For example, a version meeting only
        /// the middle threshold gets GetStartResponse7, and one below both thresholds falls back to
        /// GetStartResponse6. The same selection appears in both modes.
        /// </summary>
        public override void GetStartResponseAsync(GoToStartPageAction2 action, object userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() =>
                {
                    var proxy = CreateProxy();

                    // Version is read when the task runs on the worker thread, not when the
                    // request was made.
                    if (IsAtLeast(Version, ServerVersion.June2015))
                    {
                        return ((IDataEntryServiceJune2015)proxy).GetStartResponse8(action);
                    }
                    if (IsAtLeast(Version, ServerVersion.December2014))
                    {
                        return ((IDataEntryServiceDecember2014)proxy).GetStartResponse7(action);
                    }
                    return ((IDataEntryServiceSeptember2014)proxy).GetStartResponse6(action);
                });

                task.ContinueWith(antecedent => NotifyGetStartResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                var proxy = CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    // Same newest-first chain as the asynchronous branch; any exception from the
                    // chosen operation or its cast lands in the catch below.
                    if (IsAtLeast(Version, ServerVersion.June2015))
                    {
                        result = ((IDataEntryServiceJune2015) proxy).GetStartResponse8(action);
                    }
                    else if (IsAtLeast(Version, ServerVersion.December2014))
                    {
                        result = ((IDataEntryServiceDecember2014) proxy).GetStartResponse7(action);
                    }
                    else
                    {
                        result = ((IDataEntryServiceSeptember2014) proxy).GetStartResponse6(action);
                    }
                }
                catch (Exception exp)
                {
                    exception = exp;
                }

                NotifyGetStartResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Same newest-first selection across the later start operations, but its continuation
        /// unwraps faults before reporting them.
        /// </summary>
        public override void GetStartResponseAsync(GoToStartPageAction3 action, object userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() =>
                    {
                        var proxy = CreateProxy();

                        // The operation for the highest threshold is on the base service interface
                        // itself, so only the lower thresholds need a cast.
                        if (IsAtLeast(Version, ServerVersion.June2016))
                        {
                            return proxy.GetStartResponse201606(action);
                        }

                        if (IsAtLeast(Version, ServerVersion.March2016))
                        {
                            return ((IDataEntryService201603) proxy).GetStartResponse201603(action);
                        }
                        return ((IDataEntryServiceNovember2015) proxy).GetStartResponse201511(action);
                    });

                task.ContinueWith(antecedent =>
                    {
                        // For a faulted task the AggregateException is flattened and its first
                        // inner exception is reported, so the callback receives the service's own
                        // exception rather than the wrapper the other async methods pass; an
                        // InvalidOperationException thrown by the service arrives as that type.
                        if (antecedent.Status == TaskStatus.Faulted)
                        {
                            var agregateException = antecedent.Exception;
                            // Task.Exception is non-null whenever the status is Faulted; this
                            // branch passes it through unchanged.
                            if (agregateException != null)
                            {
                                var flattenExceptions = agregateException.Flatten();

                                NotifyGetStartResponseCompleted(
                                    this,
                                    flattenExceptions.InnerException,
                                    antecedent.IsCanceled,
                                    null,
                                    userState);
                            }
                            else
                            {
                                NotifyGetStartResponseCompleted(
                                    this,
                                    antecedent.Exception,
                                    antecedent.IsCanceled,
                                    null,
                                    userState);
                            }
                        }
                        else
                        {
                            // A task created without a cancellation token can only end faulted or
                            // completed here, so this branch is the success path with a null
                            // exception.
                            NotifyGetStartResponseCompleted(
                                this,
                                antecedent.Exception,
                                antecedent.IsCanceled,
                                antecedent.Result,
                                userState);
                        }
                    });

                task.Start();
            }
            else
            {
                var proxy = CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    // Same selection as the asynchronous branch; exceptions are reported as
                    // thrown, without any unwrapping.
                    if (IsAtLeast(Version, ServerVersion.June2016))
                    {
                        result = proxy.GetStartResponse201606(action);
                    }
                    else if (IsAtLeast(Version, ServerVersion.March2016))
                    {
                        result = ((IDataEntryService201603) proxy).GetStartResponse201603(action);
                    }
                    else
                    {
                        result = ((IDataEntryServiceNovember2015) proxy).GetStartResponse201511(action);
                    }
                }
                catch (Exception exp)
                {
                    exception = exp;
                }

                NotifyGetStartResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Same split as the first void method on the newer contract: a close-session action is
        /// sent with no response, any other fetches a VoidResponse.
        /// </summary>
        protected override void GetVoidResponseAsync(VoidResponseAction2 action, object userState)
        {
            action.State.SessionMode = SessionMode.Client;

            IDataEntryService proxy = CreateProxy();
            DataContract.DataEntry2.VoidResponse result = null;
            Exception exception = null;

            try
            {
                if (action is CloseSessionAction2)
                {
                    ((IDataEntryServiceSeptember2014)proxy).SendVoidResponse2(action);
                }
                else
                {
                    result = ((IDataEntryServiceSeptember2014)proxy).GetVoidResponse2(action);
                }
            }
            catch (Exception exp)
            {
                exception = exp;
            }

            // As in the first void method, a successful close-session send raises no callback, and
            // a null response from the service raises none either.
            if (result != null || exception != null)
            {
                NotifyGetVoidResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Success raises no callback at all; only a failure is reported, through the void-response
        /// callback with a null result.
        /// </summary>
        protected override void SendVoidResponseAsync(VoidResponseAction2 action, object userState)
        {
            action.State.SessionMode = SessionMode.Client;

            IDataEntryService proxy = CreateProxy();
            Exception exception = null;

            try
            {
                ((IDataEntryServiceSeptember2014)proxy).SendVoidResponse2(action);
            }
            catch (Exception exp)
            {
                exception = exp;
            }

            // With this guard the second argument below is always true.
            if (exception != null)
            {
                NotifyGetVoidResponseCompleted(this, exception, exception != null, null, userState);
            }
        }

        /// <summary>
        /// Same failure-only reporting as the previous send method, but the operation is on the
        /// base service interface, so no cast is needed.
        /// </summary>
        protected override void SendVoidResponseAsync(VoidResponseAction201606 action, object userState)
        {
            action.State.SessionMode = SessionMode.Client;

            var proxy = CreateProxy();
            Exception exception = null;

            try
            {
                proxy.SendVoidResponse201606(action);
            }
            catch (Exception exp)
            {
                exception = exp;
            }

            if (exception != null)
            {
                NotifyGetVoidResponseCompleted(this, exception, exception != null, null, userState);
            }
        }

        /// <summary>
        /// Both modes call GetPageResponse7 through the same versioned cast; in async mode a failed
        /// cast faults the task and reaches the callback wrapped in an AggregateException.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction6 action, RenderState userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() 
                    => ((IDataEntryServiceDecember2014)CreateProxy()).GetPageResponse7(action)
                    );

                task.ContinueWith(antecedent => NotifyGetPageResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    result = ((IDataEntryServiceDecember2014)CreateProxy()).GetPageResponse7(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }
                NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// The task calls GetPageResponse8 on the base interface, while the synchronous path
        /// reaches it through a versioned cast.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction7 action, RenderState userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() =>
                {
                    return CreateProxy().GetPageResponse8(action);
                });

                task.ContinueWith(antecedent => NotifyGetPageResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    result = ((IDataEntryServiceJune2015)CreateProxy()).GetPageResponse8(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }
                NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
            }
        }
        /// <summary>
        /// Both modes call the same operation; the task uses the base interface and the synchronous
        /// path a versioned cast.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction201511 action, RenderState userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() =>
                {
                    return CreateProxy().GetPageResponse201511(action);
                });

                task.ContinueWith(antecedent => NotifyGetPageResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    result = ((IDataEntryServiceNovember2015)CreateProxy()).GetPageResponse201511(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }
                NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Same pattern as the previous page method, one contract newer; only the synchronous path
        /// casts.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction201603 action, RenderState userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() =>
                {
                    return CreateProxy().GetPageResponse201603(action);
                });

                task.ContinueWith(antecedent => NotifyGetPageResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    result = ((IDataEntryService201603) CreateProxy()).GetPageResponse201603(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }
                NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Neither mode needs a cast, because this operation is on the base service interface.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction201606 action, RenderState userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<IPageResponse>(() => CreateProxy().GetPageResponse201606(action));

                task.ContinueWith(antecedent => NotifyGetPageResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                CreateProxy();
                IPageResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    result = CreateProxy().GetPageResponse201606(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }
                NotifyGetPageResponseCompleted(this, exception, exception != null, result, userState);
            }
        }

        /// <summary>
        /// Same async and sync pattern as the page requests, but it produces a StreamResponse and
        /// reports through the stream callback. In async mode the cast runs inside the task, so a
        /// service object without this interface faults the task and is reported as an
        /// AggregateException.
        /// </summary>
        protected override void GetStreamResponseAsync(StreamResponseAction action, object userState)
        {
            if (_async)
            {
                action.State.SessionMode = SessionMode.Client;

                var task = new Task<StreamResponse>(() =>
                {
                    return ((IDataEntryServiceJune2015) CreateProxy()).GetStreamResponse(action);
                });

                task.ContinueWith(antecedent => NotifyGetStreamResponseCompleted(this, antecedent.Exception, antecedent.IsCanceled, antecedent.Status == TaskStatus.RanToCompletion ? antecedent.Result : null, userState));

                task.Start();
            }
            else
            {
                CreateProxy();
                StreamResponse result = null;
                Exception exception = null;

                action.State.SessionMode = SessionMode.Client;

                try
                {
                    result = ((IDataEntryServiceJune2015)CreateProxy()).GetStreamResponse(action);
                }
                catch (Exception exp)
                {
                    exception = exp;
                }

                // The third argument is true exactly when the stream call or its cast threw, and
                // the result is then null.
                NotifyGetStreamResponseCompleted(this, exception, exception != null, result, userState);
            }
        }
    }
}
