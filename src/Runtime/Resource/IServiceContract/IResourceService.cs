using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.Resource.IServiceContract
{
    /// <summary>
    /// The resource service, current version (2016/03): media URLs, embedded fonts and their
    /// URLs, and media with their control styles.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/resource/2016/03", Name = "IResourceService")]
    public interface IResourceService : IResourceServiceNovember2015
    {
        [OperationContract]
        MediaUrlsResponse GetMediaUrls(MediaUrlsRequest request);

        [OperationContract]
        EmbeddedFontUrlsResponse GetEmbeddedFontUrls(EmbeddedFontUrlsRequest request);

        [OperationContract]
        EmbeddedFontsResponse GetEmbeddedFonts(EmbeddedFontsRequest request);

        [OperationContract]
        MediaControlStyleResponse GetMediaAndControlStyles(MediaControlStyleRequest request);
    }

    /// <summary>
    /// November 2015: media for a MediaRequest201511, and the service's version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/resource/2015/11", Name = "IResourceService")]
    public interface IResourceServiceNovember2015 : IResourceServiceMarch2013
    {
        [OperationContract]
        MediaResponse GetMedia2(MediaRequest201511 request);

        [OperationContract]
        VersionResponse GetVersionResponse();
    }

    /// <summary>
    /// March 2013: the resources, media and texts of an instrument.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/resource/2013/03", Name = "IResourceService")]
    public interface IResourceServiceMarch2013
    {
        [OperationContract]
        ResourceResponse GetResources(ResourceRequest request);

        [OperationContract]
        MediaResponse GetMedia(MediaRequest request);

        [OperationContract]
        TextResponse GetTexts(TextRequest request);
    }
}
