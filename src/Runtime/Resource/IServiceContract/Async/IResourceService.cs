/*
 * Client-side asynchronous form of the resource service contracts, built as a chain in which each
 * level extends the one below. Each operation is a pair: a Begin method marked with AsyncPattern
 * that sends the request and takes a callback and state, and an End method that returns the typed
 * reply. WCF joins the two into one operation named without the Begin prefix, so a caller must
 * pass the IAsyncResult from Begin to the matching End to obtain the response.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.Resource.IServiceContract.Async
{
    /// <summary>
    /// The asynchronous form of these contracts, with the same names and namespaces as the
    /// synchronous form, so both meet on the wire.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/resource/2016/03", Name = "IResourceService")]
    public interface IResourceService : IResourceServiceNovember2015
    {
        /// <summary>
        /// The End methods carry no OperationContract attribute; WCF finds each one by its name,
        /// paired with its Begin method.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetMediaUrls(MediaUrlsRequest request, AsyncCallback callback, object asyncState);

        MediaUrlsResponse EndGetMediaUrls(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetEmbeddedFontUrls(EmbeddedFontUrlsRequest request, AsyncCallback callback, object asyncState);

        EmbeddedFontUrlsResponse EndGetEmbeddedFontUrls(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetEmbeddedFonts(EmbeddedFontsRequest request, AsyncCallback callback, object asyncState);

        EmbeddedFontsResponse EndGetEmbeddedFonts(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetMediaAndControlStyles(MediaControlStyleRequest request, AsyncCallback callback, object asyncState);

        MediaControlStyleResponse EndGetMediaAndControlStyles(IAsyncResult result);
    }

    /// <summary>
    /// November 2015: media for a MediaRequest201511, and the service's version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/resource/2015/11", Name = "IResourceService")]
    public interface IResourceServiceNovember2015 : IResourceServiceMarch2013
    {
        /// <summary>
        /// Replies with the same MediaResponse as GetMedia; only the request type differs.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetMedia2(MediaRequest201511 request, AsyncCallback callback, object asyncState);

        MediaResponse EndGetMedia2(IAsyncResult result);

        /// <summary>
        /// Takes no request object, only the callback and the state.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object asyncState);

        VersionResponse EndGetVersionResponse(IAsyncResult result);
    }

    /// <summary>
    /// March 2013: the resources, media and texts of an instrument.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/resource/2013/03", Name = "IResourceService")]
    public interface IResourceServiceMarch2013
    {
        /// <summary>
        /// The base of the chain, with no parent contract; every newer level inherits these three
        /// operation pairs.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetResources(ResourceRequest request, AsyncCallback callback, object asyncState);

        ResourceResponse EndGetResources(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetMedia(MediaRequest request, AsyncCallback callback, object asyncState);

        MediaResponse EndGetMedia(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetTexts(TextRequest request, AsyncCallback callback, object asyncState);

        TextResponse EndGetTexts(IAsyncResult result);
    }
}
