/*
 * Wraps a WCF client channel to the resource service so callers can fetch resources, media, media
 * URLs, embedded fonts, texts, media and control styles, and the service version. Each method
 * passes its request unchanged to the ClientBase Channel proxy and returns the service's reply.
 * Faults and communication errors from the service propagate out of these calls.
 */
using System;

using System.ServiceModel;
using System.ServiceModel.Channels;

using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.Resource.ClientProxy
{
    public class ResourceServiceClient : ClientBase<IResourceService>, IResourceService, IResourceServiceNovember2015, IResourceServiceMarch2013
    {

        /// <summary>
        /// Uses the one endpoint configured for IResourceService in the application configuration;
        /// ClientBase throws if none or several match.
        /// </summary>
        public ResourceServiceClient() : base()
        {

        }

        public ResourceServiceClient(String endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Binding and address are given in code, so no configuration entry is needed.
        /// </summary>
        public ResourceServiceClient(Binding binding, EndpointAddress endpoint) :
            base(binding, endpoint)
        {
        }

        public ResourceResponse GetResources(ResourceRequest request)
        {
            return Channel.GetResources(request);
        }

        public MediaResponse GetMedia(MediaRequest request)
        {
            return Channel.GetMedia(request);
        }

        public MediaUrlsResponse GetMediaUrls(MediaUrlsRequest request)
        {
            return Channel.GetMediaUrls(request);
        }

        public EmbeddedFontUrlsResponse GetEmbeddedFontUrls(EmbeddedFontUrlsRequest request)
        {
            return Channel.GetEmbeddedFontUrls(request);
        }

        public EmbeddedFontsResponse GetEmbeddedFonts(EmbeddedFontsRequest request)
        {
            return Channel.GetEmbeddedFonts(request);
        }

        public TextResponse GetTexts(TextRequest request)
        {
            return Channel.GetTexts(request);
        }

        /// <summary>
        /// Takes the MediaRequest201511 request type but returns the same MediaResponse as
        /// GetMedia.
        /// </summary>
        public MediaResponse GetMedia2(MediaRequest201511 request)
        {
            return Channel.GetMedia2(request);
        }

        /// <summary>
        /// The only operation without a request argument.
        /// </summary>
        public PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse GetVersionResponse()
        {
            return Channel.GetVersionResponse();
        }

        public MediaControlStyleResponse GetMediaAndControlStyles(MediaControlStyleRequest request)
        {
            return Channel.GetMediaAndControlStyles(request);
        }
    }
}
