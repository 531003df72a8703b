/*
 * Sends data-entry requests to a remote service asynchronously and routes each completion back
 * through the base class's Notify methods. The server Version held in the base class picks which
 * numbered proxy operation is called. CreateProxy builds a new proxy for each request. Newer
 * operations go through RetryPattern with a factory that creates a proxy and subscribes its
 * handler; older ones make one attempt on one proxy. While VersionIsChecked is false, start
 * requests pack the action and the caller's state into one array. ExtractAction or ExtractAction2
 * unpacks that array in the completion handler before the caller is notified.
 */
using System;
using PritaNor.Blaise.Runtime.DataEntry2.ClientProxy.Async;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Constants;
using GetVersionResponseCompletedEventArgs = PritaNor.Blaise.Runtime.DataEntry2.ClientProxy.Async.GetVersionResponseCompletedEventArgs;

namespace PritaNor.Blaise.Runtime.ClientLogicAsync
{
    /// <summary>
    /// Async client for the data-entry service. Each public call picks the proxy operation that
    /// matches the server Version and reports its result through the Notify... methods of
    /// DataEntryLogic. Retried calls pass a factory to RetryPattern so that each attempt gets a new
    /// proxy with its completion handler already attached.
    /// </summary>
    public class DataEntryLogicAsync : DataEntryLogic
    {
        /// <summary>
        /// Holds no state of its own; endpoint, serverPark and tokens all go to DataEntryLogic,
        /// which supplies Version, EndPoint, Address and Tokens to the methods below.
        /// </summary>
        public DataEntryLogicAsync(IServerDefinition endpoint, string serverPark, BlaiseTokens tokens) : base(endpoint, serverPark, tokens)
        {
        }

        /// <summary>
        /// Nothing is cached, so every call returns a separate proxy. A handler subscribed to one
        /// proxy therefore fires only for the request made on that proxy.
        /// </summary>
        internal DataEntryServiceClientProxyAsync CreateProxy()
        {
            // Servers at Version7 or later get a GZip-encoded binding on the address with
            // ServiceNames.ZipPostFix appended, unless reached over https. Older servers get the
            // plain binding built from EndPoint.
            if (DataEntryLogic.IsAtLeast(Version, ServerVersion.Version7) &&
                !StringComparer.InvariantCultureIgnoreCase.Equals(EndPoint.Binding, "https"))
            {
                // The https test ignores case. For example, Version7 with Binding "http" takes
                // this branch, while Binding "HTTPS" matches the comparison and falls through to
                // the plain path.
                var binding = new GZipMessageEncodingBinding();
                // The suffix is joined onto Address by plain string concatenation, with no
                // separator added here.
                var endpoint = LogicHelper.CreateEndPointAddress(Address + ServiceNames.ZipPostFix, EndPoint);
                // The proxy gets the same Tokens instance that the retrying callers pass to
                // RetryPattern.
                return new DataEntryServiceClientProxyAsync(binding, endpoint, Tokens);
            }
            // Older servers and https get this proxy, built on the plain binding and
            // address.
            var binding2 = LogicHelper.CreateBinding(EndPoint);
            // The plain path uses Address as it stands, without ZipPostFix.
            var endpoint2 = LogicHelper.CreateEndPointAddress(Address, EndPoint);
            return new DataEntryServiceClientProxyAsync(binding2, endpoint2, Tokens);
        }

        private void Proxy_LoginFailed(object sender, EventArgs e)
        {
            // Relays a proxy's login failure to the base class, carrying no event data.
            FireLoginFailed();
        }

        private void Proxy_LoginRequired(object sender, LoginRequiredEventArgs e)
        {
            // Passes the proxy's LoginRequiredEventArgs through as the same object.
            FireLoginRequired(e);
        }

        #region Implementation of AsynchIDataEntryLogic

        #region GetStartResponse (version 5 and up)

        public override void GetStartResponseAsync(GoToStartPageAction action, object userState)
        {
            // This proxy is used only by the switch below Version6; the retrying branch builds its
            // own proxies through the factory.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            // Covers Version6 and every later version, so a Version12 server still receives
            // GetStartResponse5 for this action type.
            if (IsAtLeast(Version, ServerVersion.Version6))
            {
                // The factory attaches the handler to each new proxy, so a retried attempt still
                // raises proxy_GetStartResponse5Completed. The proxy made at the top of the method
                // is not used on this path.
                Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
                {
                    DataEntryServiceClientProxyAsync pr = CreateProxy();
                    // The start request completes through the proxy's GetPageResponse5Completed
                    // event, so the start handler is subscribed to that page event. This is
                    // harmless only because the proxy is new and carries no other page call.
                    pr.GetPageResponse5Completed += proxy_GetStartResponse5Completed;
                    return pr;
                };
                // Until the version is checked, the action goes out together with the caller's
                // state as { action, userState }. ExtractAction takes that pair apart on
                // completion, so the caller always gets its own state back.
                if (!VersionIsChecked)
                {
                    // Example: with action A and state S, the call sends object[] { A, S } as its
                    // state, and proxy_GetStartResponse5Completed recovers S before notifying.
                    RetryPattern.RetryAsyncAction(pr => pr.GetStartResponse5Async(action, new object[] { action, userState }),
                    proxyFactory, Tokens);
                    return;
                }
                // After the check the caller's state is sent as it is, and ExtractAction passes it
                // straight through.
                RetryPattern.RetryAsyncAction(pr => pr.GetStartResponse5Async(action, userState),
                    proxyFactory, Tokens);
                return;
            }
            // Versions below 6 send once with no retry. Each older server version has its own
            // GetStartResponseN operation and matching completion event.
            switch (Version)
            {
                case ServerVersion.Version5:
                    // As in the retry branch, the start request completes through the
                    // same-numbered GetPageResponse event, so the start handler is attached there.
                    proxy.GetPageResponse4Completed += proxy_GetStartResponse4Completed;
                    if (!VersionIsChecked)
                    {
                        // Packs the state the same way as the retry branch, so
                        // proxy_GetStartResponse4Completed can unpack it.
                        proxy.GetStartResponse4Async(action, new object[] { action, userState });
                        return;
                    }
                    proxy.GetStartResponse4Async(action, userState);
                    break;
                case ServerVersion.Version4:
                    // Same pattern one protocol step lower: the start call's completion arrives on
                    // GetPageResponse3Completed.
                    proxy.GetPageResponse3Completed += proxy_GetStartResponse3Completed;
                    if (!VersionIsChecked)
                    {
                        proxy.GetStartResponse3Async(action, new object[] { action, userState });
                        return;
                    }
                    proxy.GetStartResponse3Async(action, userState);
                    break;
                case ServerVersion.Version3:
                    // The Version3 start call completes on GetPageResponse2Completed, which the
                    // start handler listens to here.
                    proxy.GetPageResponse2Completed += proxy_GetStartResponse2Completed;
                    if (!VersionIsChecked)
                    {
                        proxy.GetStartResponse2Async(action, new object[] { action, userState });
                        return;
                    }
                    proxy.GetStartResponse2Async(action, userState);
                    break;
                // The oldest protocol never receives the packed state, so its handler forwards
                // e.UserState as it is.
                default:
                    // Only this case uses a GetStart-specific completion event, and its handler
                    // reads StartResponse rather than PageResponse.
                    proxy.GetStartResponseCompleted += proxy_GetStartResponseCompleted;
                    proxy.GetStartResponseAsync(action, userState);
                    break;
            }
        }

        /// <summary>
        /// Forwards e.UserState unchanged. Page requests never pack their state, unlike start
        /// requests.
        /// </summary>
        private void proxy_GetPageResponse5Completed(object sender, GetPageResponse5CompletedEventArgs e)
        {
            // Subscribed only by the Version6-and-later branch of the PageResponseAction4
            // overload.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        /// <summary>
        /// Undoes the { action, userState } pair made while VersionIsChecked is false. Any other
        /// state, or an array of fewer than two items, is passed through unchanged and null is
        /// returned. The result depends on VersionIsChecked at completion time, so a pair sent
        /// before the check but completed after it is passed through still packed.
        /// </summary>
        private GoToStartPageAction ExtractAction(object state, out object userState)
        {
            // Defaults to the state exactly as received, so any value that is not a packed pair
            // reaches the caller unchanged.
            userState = state;
            // A null state fails the type test, so the result is a null userState and a null
            // action.
            if (!VersionIsChecked && state is object[])
            {
                object[] combinedState = (object[])state;
                // Example: object[] { A } has length 1 and is returned whole as userState.
                // object[] { A, S, X } yields S, and X is ignored.
                if (combinedState.Length > 1)
                {
                    userState = combinedState[1];
                    // The as-cast gives null when the first element is not a GoToStartPageAction,
                    // but userState has already been unpacked by then.
                    return combinedState[0] as GoToStartPageAction;
                }
            }
            return null;
        }

        /// <summary>
        /// The start handlers discard the returned action and use only the unpacked userState.
        /// </summary>
        private void proxy_GetStartResponse5Completed(object sender, GetPageResponse5CompletedEventArgs e)
        {
            object userState;
            // Only the out value matters here. The returned action is dropped, so a null result
            // from the cast does not affect the notification.
            ExtractAction(e.UserState, out userState);

            // The result comes from e.PageResponse, because this start call completes through a
            // page-response event.
            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetStartResponse4Completed(object sender, GetPageResponse4CompletedEventArgs e)
        {
            object userState;
            // Handles the Version5 start path, whose completion arrives on
            // GetPageResponse4Completed.
            ExtractAction(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetStartResponse3Completed(object sender, GetPageResponse3CompletedEventArgs e)
        {
            object userState;
            // Handles the Version4 start path, so the state is unpacked the same way whether or
            // not VersionIsChecked was set when the request went out.
            ExtractAction(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetStartResponse2Completed(object sender, GetPageResponse2CompletedEventArgs e)
        {
            object userState;
            // Handles the Version3 start path, which uses the GetPageResponse2 event.
            ExtractAction(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetStartResponseCompleted(object sender, GetStartResponseCompletedEventArgs e)
        {
            // No unpacking: the default branch never packs its state, so e.UserState is already
            // the caller's own value.
            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.StartResponse, e.UserState);
        }

        #endregion GetStartResponse (version 5 and up)

        #region GetPageResponse (version 5 and up)

        public override void GetPageResponseAsync(PageResponseAction action, RenderState userState)
        {
            // No version check and no retry: one proxy, one request, for every server version.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            // The handler is subscribed before the request is made, so the completion event cannot
            // be raised before it is attached.
            proxy.GetPageResponseCompleted += proxy_GetPageResponseCompleted;
            proxy.GetPageResponseAsync(action, userState);
        }

        private void proxy_GetPageResponse2Completed(object sender, GetPageResponse2CompletedEventArgs e)
        {
            // Subscribed by the PageResponseAction2 overload's proxy factory, so every retry
            // attempt reports through it.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        private void proxy_GetPageResponseCompleted(object sender, GetPageResponseCompletedEventArgs e)
        {
            // Completion for the unversioned page call; the arguments are forwarded in the same
            // order as the other page handlers use.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        #endregion GetPageResponse (version 5 and up)

        #region GetDataRowsResponse (version 5 and up)

        public override void GetDataRowsResponseAsync(DataRowsResponseAction action, object userState)
        {
            // Single attempt on a single proxy, with no version branch.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            proxy.GetDataRowsResponseCompleted += proxy_GetDataRowsResponseCompleted;
            proxy.GetDataRowsResponseAsync(action, userState);
        }

        private void proxy_GetDataRowsResponseCompleted(object sender, GetDataRowsResponseCompletedEventArgs e)
        {
            // Forwards DataRowsResponse together with the untouched user state.
            NotifyGetDataRowsResponseCompleted(sender, e.Error, e.Cancelled, e.DataRowsResponse, e.UserState);
        }

        #endregion GetDataRowsResponse (version 5 and up)

        #region GetVoidResponse (version 5 and up)

        protected override void GetVoidResponseAsync(VoidResponseAction action, object userState)
        {
            // The proxy is used on both paths below: once for the one-way send, once for the
            // request that expects a reply.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            // For Version3 and later, closing a session goes one way: no completion handler is
            // attached, so no NotifyGetVoidResponseCompleted is raised for it.
            if (action is CloseSessionAction && DataEntryLogic.IsAtLeast(Version, ServerVersion.Version3))
            {
                // The one-way send takes no state argument, so userState is dropped on this path.
                proxy.SendVoidResponseAsync(action);
                return;
            }
            // Reached by every non-close action, and also by CloseSessionAction on a server below
            // Version3, which therefore still gets a completion notification.
            proxy.GetVoidResponseCompleted += proxy_GetVoidResponseCompleted;
            proxy.GetVoidResponseAsync(action, userState);
        }

        #endregion GetVoidResponse (version 5 and up)

        #region SendVoidResponse (version 5 and up)

        /// <summary>
        /// Send-only overloads. RetryPattern uses CreateProxy directly because no completion event
        /// is subscribed, and userState is not used.
        /// </summary>
        protected override void SendVoidResponseAsync(VoidResponseAction2 action, object userState)
        {
            // The method group CreateProxy serves as the factory, so each attempt gets a new,
            // unsubscribed proxy.
            RetryPattern.RetryAsyncAction(pr => pr.SendVoidResponseAsync(action),
                CreateProxy, Tokens);
        }

        protected override void SendVoidResponseAsync(VoidResponseAction201606 action, object userState)
        {
            // Same shape as the VoidResponseAction2 overload, but it calls the proxy operation for
            // the 201606 action type.
            RetryPattern.RetryAsyncAction(pr => pr.SendVoidResponseAsync(action),
                CreateProxy, Tokens);
        }


        #endregion SendVoidResponse (version 5 and up)

        private void proxy_GetVoidResponseCompleted(object sender, GetVoidResponseCompletedEventArgs e)
        {
            // Shared by both void-response request overloads, which subscribe it only on their
            // request paths.
            NotifyGetVoidResponseCompleted(sender, e.Error, e.Cancelled, e.VoidResponse, e.UserState);
        }

        #region GetVersionResponse (version 6 and up)

        /// <summary>
        /// Retried like the newer operations. The factory attaches the version handler to every
        /// fresh proxy so the final attempt still reports back.
        /// </summary>
        public override void GetVersionResponseAsync(object userState)
        {
            Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
                {
                    DataEntryServiceClientProxyAsync pr = CreateProxy();
                    // Without this subscription a successful retry would raise no
                    // NotifyGetVersionResponseCompleted, because the result arrives only through
                    // the proxy's own event.
                    pr.GetVersionResponseCompleted += proxy_GetVersionResponseCompleted;
                    return pr;
                };
            // userState is captured by the lambda, so every attempt sends the same state object.
            RetryPattern.RetryAsyncAction(pr => pr.GetVersionResponseAsync(userState),
                proxyFactory, Tokens);
        }

        private void proxy_GetVersionResponseCompleted(object sender, GetVersionResponseCompletedEventArgs e)
        {
            // Unlike the start handlers, no unpacking is done: the version request sends the
            // caller's state directly.
            NotifyGetVersionResponseCompleted(sender, e.Error, e.Cancelled, e.VersionResponse, e.UserState);
        }

        #endregion GetVersionResponse (version 6 and up)

        #region GetPageResponse2 (version 6 and up)

        public override void GetPageResponseAsync(PageResponseAction2 action, RenderState userState)
        {
            // Each attempt gets a new proxy with the page-2 handler already subscribed, so the
            // final attempt reports back.
            Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
            {
                DataEntryServiceClientProxyAsync pr = CreateProxy();
                pr.GetPageResponse2Completed += proxy_GetPageResponse2Completed;
                return pr;
            };
            // The RenderState is passed as the operation's user state and comes back through
            // e.UserState in proxy_GetPageResponse2Completed.
            RetryPattern.RetryAsyncAction(pr => pr.GetPageResponse2Async(action, userState),
                proxyFactory, Tokens);
        }

        #endregion GetPageResponse2 (version 6 and up)

        #region GetPageResponse3 (version 7 and up)

        private void proxy_GetPageResponse3Completed(object sender, GetPageResponse3CompletedEventArgs e)
        {
            // Subscribed by the PageResponseAction3 overload's factory.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        public override void GetPageResponseAsync(PageResponseAction3 action, RenderState userState)
        {
            Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
            {
                // Builds the proxy, subscribes the page-3 handler, and hands the proxy to
                // RetryPattern.
                DataEntryServiceClientProxyAsync pr = CreateProxy();
                pr.GetPageResponse3Completed += proxy_GetPageResponse3Completed;
                return pr;
            };
            RetryPattern.RetryAsyncAction(pr => pr.GetPageResponse3Async(action, userState),
                proxyFactory, Tokens);
        }

        #endregion GetPageResponse3 (version 7 and up)

        #region GetPageResponse4 (version 5 and up)

        private void proxy_GetPageResponse4Completed(object sender, GetPageResponse4CompletedEventArgs e)
        {
            // Also used by the Version5 branch of the PageResponseAction4 overload.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        public override void GetPageResponseAsync(PageResponseAction4 action, RenderState userState)
        {
            // Used only by the Version5 case in the switch below.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            // Servers at Version6 or later get the GetPageResponse5 operation with retry. The
            // proxy made above is then left unused.
            if (IsAtLeast(Version, ServerVersion.Version6))
            {
                Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
                {
                    DataEntryServiceClientProxyAsync pr = CreateProxy();
                    // A PageResponseAction4 on Version6 or later completes through the page-5
                    // handler, which forwards e.UserState with no unpacking.
                    pr.GetPageResponse5Completed += proxy_GetPageResponse5Completed;
                    return pr;
                };
                // The same action object is sent with GetPageResponse5Async, so no conversion of
                // the action happens here.
                RetryPattern.RetryAsyncAction(pr => pr.GetPageResponse5Async(action, userState),
                    proxyFactory, Tokens);
                return;
            }
            // Only Version5 is handled below Version6. For any older version nothing is sent and
            // no completion is raised.
            switch (Version)
            {
                // Example: Version5 sends GetPageResponse4 on the proxy made above. Version4
                // matches no case, so the method returns without sending anything.
                case ServerVersion.Version5:
                    proxy.GetPageResponse4Completed += proxy_GetPageResponse4Completed;
                    proxy.GetPageResponse4Async(action, userState);
                    break;
            }
        }

        #endregion GetPageResponse4 (version 5 and up)

        #region GetStartResponse9 (version 9 and up)

        public override void GetStartResponseAsync(GoToStartPageAction2 action, object userState)
        {
            // Used only by the Version8 and older branches below.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            // Version9 or later uses GetStartResponse8 with retry. Version8 uses
            // GetStartResponse7, and anything older uses GetStartResponse6, with no retry for
            // either.
            if (DataEntryLogic.IsAtLeast(Version, ServerVersion.Version9))
            {
                Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
                {
                    DataEntryServiceClientProxyAsync pr = CreateProxy();
                    // The start call completes on the proxy's GetPageResponse8Completed event,
                    // which the start-8 handler listens to.
                    pr.GetPageResponse8Completed += proxy_GetStartResponse8Completed;
                    return pr;
                };
                if (!VersionIsChecked)
                {
                    // Packs { action, userState } for ExtractAction2 to take apart in
                    // proxy_GetStartResponse8Completed.
                    RetryPattern.RetryAsyncAction(pr => pr.GetStartResponse8Async(action, new object[] { action, userState }),
                    proxyFactory, Tokens);
                    return;
                }
                RetryPattern.RetryAsyncAction(pr => pr.GetStartResponse8Async(action, userState),
                    proxyFactory, Tokens);
                return;
            }
            // Example: Version8 uses GetStartResponse7 on the proxy made above, and Version7 or
            // older uses GetStartResponse6.
            if (DataEntryLogic.IsAtLeast(Version, ServerVersion.Version8))
            {
                // Subscribed before the request, as in the other single-attempt paths.
                proxy.GetPageResponse7Completed += proxy_GetStartResponse7Completed;
                if (!VersionIsChecked)
                {
                    proxy.GetStartResponse7Async(action, new object[] { action, userState });
                    return;
                }
                // After the check the state goes out as it is; the method ends after the if/else,
                // so no return is needed here.
                proxy.GetStartResponse7Async(action, userState);
            }
            else
            {
                // Any version below Version8 lands here, including versions older than Version6
                // that may not offer this operation.
                proxy.GetPageResponse6Completed += proxy_GetStartResponse6Completed;
                if (!VersionIsChecked)
                {
                    proxy.GetStartResponse6Async(action, new object[] { action, userState });
                    return;
                }
                proxy.GetStartResponse6Async(action, userState);
            }
        }

        #endregion GetStartResponse9 (version 9 and up)
        #region GetStartResponse12 (version 12 and up)


        public override void GetStartResponseAsync(GoToStartPageAction3 action, object userState)
        {
            // Used only by the Version11 and older branches.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            // Version12 or later uses the 201606 operation with retry. Version11 uses 201603, and
            // anything older falls back to 201511 with a single attempt.
            if (DataEntryLogic.IsAtLeast(Version, ServerVersion.Version12))
            {
                Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
                {
                    DataEntryServiceClientProxyAsync pr = CreateProxy();
                    // The start-201606 handler is subscribed to the page-201606 event of each new
                    // proxy.
                    pr.GetPageResponse201606Completed += proxy_GetStartResponse201606Completed;
                    return pr;
                };
                if (!VersionIsChecked)
                {
                    // Packs the action and state so proxy_GetStartResponse201606Completed can
                    // return the caller's own state.
                    RetryPattern.RetryAsyncAction(pr => pr.GetStartResponse201606Async(action, new object[] { action, userState }),
                    proxyFactory, Tokens);
                    return;
                }
                RetryPattern.RetryAsyncAction(pr => pr.GetStartResponse201606Async(action, userState),
                    proxyFactory, Tokens);
                return;
            }
            // Example: Version11 uses GetStartResponse201603, and Version10 or anything older uses
            // GetStartResponse201511.
            if (DataEntryLogic.IsAtLeast(Version, ServerVersion.Version11))
            {
                proxy.GetPageResponse201603Completed += proxy_GetStartResponse201603Completed;
                if (!VersionIsChecked)
                {
                    proxy.GetStartResponse201603Async(action, new object[] { action, userState });
                    return;
                }
                proxy.GetStartResponse201603Async(action, userState);
            }
            else
            {
                // Every version below Version11 falls back to the 201511 operation, with no lower
                // bound checked.
                proxy.GetPageResponse201511Completed += proxy_GetStartResponse201511Completed;
                if (!VersionIsChecked)
                {
                    proxy.GetStartResponse201511Async(action, new object[] { action, userState });
                    return;
                }
                proxy.GetStartResponse201511Async(action, userState);
            }
        }

        private void proxy_GetPageResponse201606Completed(object sender, GetPageResponse201606CompletedEventArgs e)
        {
            // Subscribed by the PageResponseAction201606 overload's factory.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        private void proxy_GetStartResponse201606Completed(object sender, GetPageResponse201606CompletedEventArgs e)
        {
            object userState;

            // The returned action is dropped; only the unpacked userState is passed on.
            ExtractAction2(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetPageResponse201603Completed(object sender, GetPageResponse201603CompletedEventArgs e)
        {
            // Subscribed by the PageResponseAction201603 overload's factory.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        private void proxy_GetStartResponse201603Completed(object sender, GetPageResponse201603CompletedEventArgs e)
        {
            object userState;
            // Serves the Version11 start path and unpacks the same way as the other start
            // handlers.
            ExtractAction2(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetPageResponse201511Completed(object sender, GetPageResponse201511CompletedEventArgs e)
        {
            // Subscribed by the single-attempt PageResponseAction201511 overload.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        private void proxy_GetStartResponse201511Completed(object sender, GetPageResponse201511CompletedEventArgs e)
        {
            object userState;
            // Serves the start path below Version11 for GoToStartPageAction3.
            ExtractAction2(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetPageResponse8Completed(object sender, GetPageResponse8CompletedEventArgs e)
        {
            // Subscribed by the PageResponseAction7 overload.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        private void proxy_GetStartResponse8Completed(object sender, GetPageResponse8CompletedEventArgs e)
        {
            object userState;

            // Serves the Version9-and-later start path for GoToStartPageAction2.
            ExtractAction2(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetPageResponse7Completed(object sender, GetPageResponse7CompletedEventArgs e)
        {
            // Subscribed by the PageResponseAction6 overload.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        private void proxy_GetStartResponse7Completed(object sender, GetPageResponse7CompletedEventArgs e)
        {
            object userState;

            // Serves the Version8 start path for GoToStartPageAction2.
            ExtractAction2(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        private void proxy_GetPageResponse6Completed(object sender, GetPageResponse6CompletedEventArgs e)
        {
            // Subscribed by the PageResponseAction5 overload.
            NotifyGetPageResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, e.UserState);
        }

        private void proxy_GetStartResponse6Completed(object sender, GetPageResponse6CompletedEventArgs e)
        {
            object userState;

            // Serves the start path below Version8 for GoToStartPageAction2.
            ExtractAction2(e.UserState, out userState);

            NotifyGetStartResponseCompleted(sender, e.Error, e.Cancelled, e.PageResponse, userState);
        }

        /// <summary>
        /// Same unpacking as ExtractAction, but for every start action typed as
        /// IGoToStartPageAction. It is used by the start handlers for version 6 through version 12.
        /// The same caveat applies if VersionIsChecked changes while a call is in flight.
        /// </summary>
        private IGoToStartPageAction ExtractAction2(object state, out object userState)
        {
            // Anything other than a packed pair passes through unchanged, and null gives null for
            // both outputs.
            userState = state;
            if (!VersionIsChecked && state is object[])
            {
                object[] combinedState = (object[])state;
                // Example: a one-element array is handed back whole as userState, and a third or
                // later element is ignored.
                if (combinedState.Length > 1)
                {
                    userState = combinedState[1];
                    // The result is null when the first element does not implement
                    // IGoToStartPageAction; userState is unpacked either way.
                    return combinedState[0] as IGoToStartPageAction;
                }
            }
            return null;
        }

        #endregion GetStartResponse12 (version 12 and up)

        #region GetPageResponse12 (version 12 and up)

        public override void GetPageResponseAsync(PageResponseAction201606 action, RenderState userState)
        {
            Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
            {
                // Creates a new proxy with the 201606 page handler subscribed, so each retry
                // attempt reports its completion.
                DataEntryServiceClientProxyAsync pr = CreateProxy();
                pr.GetPageResponse201606Completed += proxy_GetPageResponse201606Completed;
                return pr;
            };
            // No version check: this action type is always sent with the 201606 operation.
            RetryPattern.RetryAsyncAction(pr => pr.GetPageResponse201606Async(action, userState),
                proxyFactory, Tokens);
        }

        #endregion GetPageResponse12 (version 12 and up)

        #region GetPageResponse11 (version 11 and up)

        public override void GetPageResponseAsync(PageResponseAction201603 action, RenderState userState)
        {
            Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
            {
                // Same factory pattern as the 201606 overload, but it uses the 201603 event and
                // operation.
                DataEntryServiceClientProxyAsync pr = CreateProxy();
                pr.GetPageResponse201603Completed += proxy_GetPageResponse201603Completed;
                return pr;
            };
            // The RenderState comes back through e.UserState in
            // proxy_GetPageResponse201603Completed.
            RetryPattern.RetryAsyncAction(pr => pr.GetPageResponse201603Async(action, userState),
                proxyFactory, Tokens);
        }

        #endregion GetPageResponse11 (version 11 and up)

        #region GetPageResponse9 (version 9 and up)
        /// <summary>
        /// These older page overloads each make a single attempt on one proxy and are not retried.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction201511 action, RenderState userState)
        {
            // One proxy, handler subscribed first, then a single request.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            proxy.GetPageResponse201511Completed += proxy_GetPageResponse201511Completed;
            proxy.GetPageResponse201511Async(action, userState);
        }

        #endregion GetPageResponse9 (version 9 and up)

        #region GetPageResponse8 (version 9 and up)

        /// <summary>
        /// Maps PageResponseAction7 to the GetPageResponse8 operation.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction7 action, RenderState userState)
        {
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            proxy.GetPageResponse8Completed += proxy_GetPageResponse8Completed;
            proxy.GetPageResponse8Async(action, userState);
        }

        #endregion GetPageResponse8 (version 9 and up)

        #region GetPageResponse7 (version 8 and up)

        /// <summary>
        /// Maps PageResponseAction6 to the GetPageResponse7 operation.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction6 action, RenderState userState)
        {
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            proxy.GetPageResponse7Completed += proxy_GetPageResponse7Completed;
            proxy.GetPageResponse7Async(action, userState);
        }

        #endregion GetPageResponse7 (version 8 and up)

        #region GetPageResponse6 (version 6 and up)

        /// <summary>
        /// Maps PageResponseAction5 to the GetPageResponse6 operation.
        /// </summary>
        public override void GetPageResponseAsync(PageResponseAction5 action, RenderState userState)
        {
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            proxy.GetPageResponse6Completed += proxy_GetPageResponse6Completed;
            proxy.GetPageResponse6Async(action, userState);
        }

        #endregion GetPageResponse6 (version 6 and up)

        #region GetVoidResponse201511 (version 5 and up)

        protected override void GetVoidResponseAsync(VoidResponseAction2 action, object userState)
        {
            // Used on both paths below, like the VoidResponseAction overload.
            DataEntryServiceClientProxyAsync proxy = CreateProxy();
            // A CloseSessionAction2 is always sent one way here with no version check, so callers
            // get no completion notification for it.
            if (action is CloseSessionAction2)
            {
                // The one-way send takes no state, so userState is not passed on for a close.
                proxy.SendVoidResponseAsync(action);
                return;
            }
            // Every other VoidResponseAction2 expects a reply and uses the shared void handler.
            proxy.GetVoidResponseCompleted += proxy_GetVoidResponseCompleted;
            proxy.GetVoidResponseAsync(action, userState);
        }

        #endregion GetVoidResponse201511 (version 5 and up)

        #region GetStreamResponse201511
        /// <summary>
        /// Streams need Version9 or later. On older servers a NotSupportedException is reported at
        /// once, flagged as cancelled with a null response, and nothing is sent.
        /// </summary>
        protected override void GetStreamResponseAsync(StreamResponseAction action, object userState)
        {
            // Example: Version9 or Version12 takes the retrying path, while Version8 gets the
            // immediate NotSupportedException.
            if (DataEntryLogic.IsAtLeast(Version, ServerVersion.Version9))
            {
                Func<DataEntryServiceClientProxyAsync> proxyFactory = () =>
                {
                    DataEntryServiceClientProxyAsync pr = CreateProxy();
                    pr.GetStreamResponseCompleted += proxy_GetStreamResponseCompleted;
                    return pr;
                };
                // userState is captured by the lambda and sent unchanged on each attempt.
                RetryPattern.RetryAsyncAction(pr => pr.GetStreamResponseAsync(action, userState),
                    proxyFactory, Tokens);
                return;
            }
            // The sender is this object, not a proxy, because no request was made.
            NotifyGetStreamResponseCompleted(this, new NotSupportedException(), true, null, userState);
        }

        private void proxy_GetStreamResponse201603Completed(object sender, GetStreamResponse201603CompletedEventArgs e)
        {
            // Forwards with the same argument mapping as the unversioned stream handler.
            NotifyGetStreamResponseCompleted(sender, e.Error, e.Cancelled, e.StreamResponse, e.UserState);
        }

        private void proxy_GetStreamResponse201511Completed(object sender, GetStreamResponse201511CompletedEventArgs e)
        {
            // Forwards StreamResponse and the state as received, with no unpacking.
            NotifyGetStreamResponseCompleted(sender, e.Error, e.Cancelled, e.StreamResponse, e.UserState);
        }

        private void proxy_GetStreamResponseCompleted(object sender, GetStreamResponseCompletedEventArgs e)
        {
            // Subscribed by the Version9 factory in GetStreamResponseAsync; it passes e.Error and
            // e.Cancelled through unchanged.
            NotifyGetStreamResponseCompleted(sender, e.Error, e.Cancelled, e.StreamResponse, e.UserState);
        }
        #endregion GetStreamResponse201511

        #endregion Implementation of AsynchIDataEntryLogic
    }
}
