/*
 * Sends resource requests (media, media URLs, embedded fonts and their URLs, and media with
 * control styles) to the resource service asynchronously through WCF proxies. Each public call
 * builds a factory that creates a fresh proxy and subscribes that call's completed handler, then
 * passes the factory, the service call and the tokens to RetryHelper.RetryAsyncAction. When a
 * proxy raises its completed event, the private handler forwards the error, cancellation flag,
 * response and user state to the matching Notify method of ResourceLogic. EndPoint, Address and
 * Tokens come from the base class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.Resource.ClientProxy.Async;
using PritaNor.Blaise.Security;
using static PritaNor.Blaise.Security.ClientProxy.RetryPattern;
using RetryHelper = PritaNor.Blaise.Security.ClientProxy.RetryPattern;

namespace PritaNor.Blaise.Runtime.ClientLogicAsync
{
    public class ResourceLogicAsync : ResourceLogic
    {
        public ResourceLogicAsync(IServerDefinition endpoint, BlaiseTokens tokens) : base(endpoint, tokens) { }

        [SuppressMessage("Microsoft.Usage", "CA2000:Dispose objects before losing scope", Justification = "Binding and EndpointAddress are not disposables...")]
        private ResourceServiceClientProxyAsync CreateProxy()
        {
            // Transport security is chosen only when the endpoint's Binding equals "https"
            // ignoring case; any other value, null included, gives an unsecured binding.
            Binding binding = LogicHelper.CreateBinding(EndPoint);
            System.ServiceModel.EndpointAddress endpointAddress = LogicHelper.CreateEndPointAddress(Address, EndPoint);
            // The tokens are handed to the proxy so it can present them on its calls.
            return new ResourceServiceClientProxyAsync(binding, endpointAddress, Tokens);
        }

        public override void GetMediaAsync(MediaRequest request, object userstate)
        {
            // The handler is attached inside the factory, so any proxy the retry helper obtains
            // from it reports its completion.
            Func<ResourceServiceClientProxyAsync> createProxy = () => 
            {
                ResourceServiceClientProxyAsync proxy = CreateProxy();
                proxy.GetMediaCompleted += proxy_GetMediaCompleted;
                return proxy;
            };

            // The method returns without waiting; the result reaches callers only through
            // proxy_GetMediaCompleted.
            RetryHelper.RetryAsyncAction(p => p.GetMediaAsync(request, userstate), createProxy, Tokens);
        }

        private void proxy_GetMediaCompleted(object sender, GetMediaCompletedEventArgs e)
        {
            // Completion data is passed on unchanged, so errors and cancellation are reported to
            // listeners, not thrown here.
            NotifyMediaResponseCompleted(sender, e.Error, e.Cancelled, e.MediaResponse, e.UserState);
        }

        public override void GetMediaUrlsAsync(MediaUrlsRequest request, object userstate)
        {
            Func<ResourceServiceClientProxyAsync> createProxy = () => 
            {
                ResourceServiceClientProxyAsync proxy = CreateProxy();
                proxy.GetMediaUrlsCompleted += proxy_GetMediaUrlsCompleted;
                return proxy;
            };

            RetryHelper.RetryAsyncAction(p => p.GetMediaUrlsAsync(request, userstate), createProxy, Tokens);
        }

        private void proxy_GetMediaUrlsCompleted(object sender, GetMediaUrlsCompletedEventArgs e)
        {
            NotifyMediaUrlsResponseCompleted(sender, e.Error, e.Cancelled, e.MediaUrlsResponse, e.UserState);
        }

        public override void GetEmbeddedFontUrlsAsync(EmbeddedFontUrlsRequest request, object userstate)
        {
            Func<ResourceServiceClientProxyAsync> createProxy = () =>
            {
                ResourceServiceClientProxyAsync proxy = CreateProxy();
                proxy.GetEmbeddedFontUrlsCompleted += proxy_GetEmbeddedFontUrlsCompleted;
                return proxy;
            };

            RetryHelper.RetryAsyncAction(p => p.GetEmbeddedFontUrlsAsync(request, userstate), createProxy, Tokens);
        }

        private void proxy_GetEmbeddedFontUrlsCompleted(object sender, GetEmbeddedFontUrlsCompletedEventArgs e)
        {
            NotifyEmbeddedFontUrlsResponseCompleted(sender, e.Error, e.Cancelled, e.EmbeddedFontUrlsResponse, e.UserState);
        }

        public override void GetEmbeddedFontsAsync(EmbeddedFontsRequest request, object userstate)
        {
            Func<ResourceServiceClientProxyAsync> createProxy = () =>
            {
                ResourceServiceClientProxyAsync proxy = CreateProxy();
                proxy.GetEmbeddedFontsCompleted += proxy_GetEmbeddedFontsCompleted;
                return proxy;
            };

            RetryHelper.RetryAsyncAction(p => p.GetEmbeddedFontsAsync(request, userstate), createProxy, Tokens);
        }

        private void proxy_GetEmbeddedFontsCompleted(object sender, GetEmbeddedFontsCompletedEventArgs e)
        {
            NotifyEmbeddedFontsResponseCompleted(sender, e.Error, e.Cancelled, e.EmbeddedFontsResponse, e.UserState);
        }

        public override void GetMedia2Async(MediaRequest201511 request, object userstate)
        {
            Func<ResourceServiceClientProxyAsync> createProxy = () =>
            {
                ResourceServiceClientProxyAsync proxy = CreateProxy();
                // GetMedia2Async subscribes the same handler as GetMediaAsync, so its results also
                // come back through NotifyMediaResponseCompleted.
                proxy.GetMediaCompleted += proxy_GetMediaCompleted;
                return proxy;
            };

            RetryHelper.RetryAsyncAction(p => p.GetMedia2Async(request, userstate), createProxy, Tokens);
        }

        public override void GetMediaAndControlStylesAsync(MediaControlStyleRequest request, object userState)
        {
            Func<ResourceServiceClientProxyAsync> createProxy = () => 
            {
                var proxy = this.CreateProxy();
                // The proxy's GetMediaControlStylesCompleted event is routed to
                // proxy_GetMediaResourceStylesCompleted, which forwards the
                // MediaControlStyleResponse.
                proxy.GetMediaControlStylesCompleted += proxy_GetMediaResourceStylesCompleted;
                return proxy;
            };

            RetryHelper.RetryAsyncAction(p => p.GetMediaAndControlStylesAsync(request, userState), createProxy, this.Tokens);        
        }

        private void proxy_GetMediaResourceStylesCompleted(object sender, GetMediaControlStylesCompletedEventArgs e)
        {
            // userState from GetMediaAndControlStylesAsync comes back here as e.UserState, so
            // callers can tell concurrent requests apart.
            NotifyMediaControlStyleResponseCompleted(sender, e.Error, e.Cancelled, e.MediaControlStyleResponse, e.UserState);
        }
    }
}
