/*
 * Requests child or ancestor classification items through the shared retry helper and reports
 * results through the base class notification. Each request builds its own factory, which creates
 * a proxy and attaches the completion handler before returning it, so any proxy the helper obtains
 * reports its result back here. Both lookup kinds feed one handler.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.Classification.ClientProxy.Async;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Runtime.ClientLogicAsync
{
    public class ClassificationLogicAsync : ClassificationLogic
    {
        public ClassificationLogicAsync(IServerDefinition endpoint, BlaiseTokens tokens)
            : base(endpoint, tokens)
        {

        }

        internal ClassificationServiceClientProxyAsync CreateProxy()
        {
            var binding = LogicHelper.CreateBinding(EndPoint);
            var endpointAddress = LogicHelper.CreateEndPointAddress(Address, EndPoint);
            return new ClassificationServiceClientProxyAsync(binding, endpointAddress, Tokens);
        }

        public override void GetChildItemsAsync(ClassificationState state, string code, string typeName, string libraryName, object userState)
        {
            // The handler is attached inside the factory rather than once, because each proxy
            // CreateProxy returns is a new instance with no subscribers.
            Func<ClassificationServiceClientProxyAsync> factory = () =>
            {
                var proxy = CreateProxy();
                proxy.GetChildItemsCompleted += proxy_GetClassificationItemsCompleted;
                return proxy;
            };

            RetryPattern.RetryAsyncAction<ClassificationServiceClientProxyAsync>(pr => pr.GetChildItemsAsync(state, typeName, code, libraryName, userState), factory, Tokens);
        }

        /// <summary>
        /// Shared by child and ancestor lookups, it forwards the proxy as sender together with the
        /// error, cancellation flag, items and the caller's user state.
        /// </summary>
        private void proxy_GetClassificationItemsCompleted(object sender, GetClassificationItemsCompletedEventArgs e)
        {
            NotifyClassificationResponseCompleted(sender, e.Error, e.Cancelled, e.ClassificationItems, e.UserState);
        }

        public override void GetAncestorItemsAsync(ClassificationState state, string code, string typeName, string libraryName, object userState)
        {
            Func<ClassificationServiceClientProxyAsync> factory = () =>
            {
                var proxy = CreateProxy();
                proxy.GetAncestorItemsCompleted += proxy_GetClassificationItemsCompleted;
                return proxy;
            };

            RetryPattern.RetryAsyncAction<ClassificationServiceClientProxyAsync>(pr => pr.GetAncestorItemsAsync(state, typeName, code, libraryName, userState), factory, Tokens);
        }
    }
}
