using System;
using System.Collections.Generic;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult;
using PritaNor.Blaise.Security;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Defines resource services
    /// </summary>
    public abstract class ResourceLogic : ServiceLogic
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceLogic"/> class.
        /// </summary>
        /// <param name="endpoint">End point of the resource service</param>
        /// <param name="tokens">Tokens used to authenticate the user</param>
        protected ResourceLogic(IServerDefinition endpoint, BlaiseTokens tokens)
            : base(endpoint, tokens)
        {
        }
        #endregion

        #region Protected members

        /// <summary>
        /// Gets a value indicating the service address
        /// </summary>
        protected override string Address
        {
            // Every ResourceLogic talks to the address named by this constant, whatever server the
            // endpoint points at; the endpoint supplies host, port and binding only.
            get { return ServiceNames.Resource2Address; }
        }
        #endregion

        #region Events for GetMedia service

        /// <summary>
        /// Occurs when a async operation succeeded
        /// </summary>
        public event EventHandler<GetMediaResponseCompletedEventArgs> MediaResponseCompleted;
        #endregion

        #region GetMedia service methods

        /// <summary>
        /// Sends the specified media request asynchronously
        /// </summary>
        /// <param name="request">Media request</param>
        /// <param name="userstate">Userstate</param>
        public abstract void GetMediaAsync(MediaRequest request, object userstate);

        /// <summary>
        /// Gets the medium identified by name of the specified type asynchronously
        /// </summary>
        /// <param name="instrumentId">Instrument ID</param>
        /// <param name="mediumName">Name of medium in resource book</param>
        /// <param name="mediumType">Type of medium to read</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="resourceSetName">Resource set name</param>
        /// <param name="userstate">Userstate</param>
        public void GetMediumAsync(string instrumentId, string mediumName, PritaNor.Blaise.Layout.Shared.MediumType mediumType, string languageId, string resourceSetName, object userstate)
        {
            // Maps the layout medium type onto the data contract type. Any value other than Image,
            // Audio or Video, including values added to the enum later, is requested as Document.
            PritaNor.Blaise.Runtime.DataContract.Resource.MediumType mediumTypeToUse;
            switch (mediumType)
            {
                case PritaNor.Blaise.Layout.Shared.MediumType.Image:
                    mediumTypeToUse = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Image;
                    break;
                case PritaNor.Blaise.Layout.Shared.MediumType.Audio:
                    mediumTypeToUse = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Audio;
                    break;
                case PritaNor.Blaise.Layout.Shared.MediumType.Video:
                    mediumTypeToUse = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Video;
                    break;
                default:
                    mediumTypeToUse = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Document;
                    break;
            }

            // The instrument id is passed on unchanged. It must be a GUID string, because the
            // overload below parses it with new Guid and throws a FormatException on anything
            // else.
            string resource = instrumentId;
            List<MediaItem> list = new List<MediaItem>();
            // A single-item request. The medium name becomes the item Id, and the response
            // dictionary is keyed by item name.
            list.Add(new MediaItem() { Id = mediumName, MediumType = mediumTypeToUse });
            GetMediaAsync(resource, list, languageId, resourceSetName, userstate);
        }

        /// <summary>
        /// Gets one or more media asynchronously. The supplied containing list of names identifies the media, the mediums can be of a specified type
        /// </summary>
        /// <param name="instrumentId">Instrument ID</param>
        /// <param name="mediaNames">List of names of media file names to read</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="resourceSetName">Resource set name</param>
        /// <param name="userstate">Userstate</param>
        public void GetMediaAsync(string instrumentId, IEnumerable<MediaItem> mediaNames, string languageId, string resourceSetName, object userstate)
        {
            // new Guid throws ArgumentNullException for a null instrumentId and FormatException
            // for a malformed one, so this throws synchronously, before any request is sent.
            MediaRequest request = new MediaRequest()
            {
                InstrumentId = new Guid(instrumentId),
                LanguageId = languageId,
                ResourceSetName = resourceSetName,
                MediaItems = mediaNames,
            };
            // Dispatches to the transport-specific override. The result arrives later through
            // MediaResponseCompleted, with userstate passed back unchanged.
            GetMediaAsync(request, userstate);
        }
        #endregion

        #region GetMediaUrls service methods

        /// <summary>
        /// Occurs when a async operation succeeded
        /// </summary>
        public event EventHandler<GetMediaUrlsResponseCompletedEventArgs> MediaUrlsResponseCompleted;

        /// <summary>
        /// Sends the specified media URLs request asynchronously
        /// </summary>
        /// <param name="request">Media URLs request</param>
        /// <param name="userState">Userstate</param>
        public abstract void GetMediaUrlsAsync(MediaUrlsRequest request, object userState);

        /// <summary>
        /// Gets the media URLs asynchronously
        /// </summary>
        /// <param name="instrumentId">Instrument ID</param>
        /// <param name="resourceSetName">Resource set name</param>
        /// <param name="resourceLanguageName">Resource language name</param>
        /// <param name="userstate">Userstate</param>
        public void GetMediaUrlsAsync(string instrumentId, string resourceSetName, string resourceLanguageName, object userstate)
        {
            // Same rule as GetMediaAsync: instrumentId must parse as a GUID, otherwise this throws
            // before any request is sent.
            MediaUrlsRequest request = new MediaUrlsRequest
            {
                InstrumentId = new Guid(instrumentId),
                ResourceSetName = resourceSetName,
                ResourceLanguageName = resourceLanguageName,
            };

            GetMediaUrlsAsync(request, userstate);
        }

        #endregion

        #region GetEmbeddedFontsUrls service methods

        /// <summary>
        /// Occurs when an async operation succeeded
        /// </summary>
        public event EventHandler<GetEmbeddedFontUrlsResponseCompletedEventArgs> EmbeddedFontUrlsResponseCompleted;

        /// <summary>
        /// Sends the specified embedded font URLs request asynchronously
        /// </summary>
        /// <param name="request">Embedded font URLs request</param>
        /// <param name="userState">Userstate</param>
        public abstract void GetEmbeddedFontUrlsAsync(EmbeddedFontUrlsRequest request, object userState);

        /// <summary>
        /// Gets the embedded font URLs asynchronously
        /// </summary>
        /// <param name="instrumentId">Instrument ID</param>
        /// <param name="userstate">Userstate</param>
        public void GetEmbeddedFontUrlsAsync(string instrumentId, object userstate)
        {
            // instrumentId must parse as a GUID. Unlike GetEmbeddedFontsAsync, a null or empty id
            // is not mapped to Guid.Empty here and throws.
            EmbeddedFontUrlsRequest request = new EmbeddedFontUrlsRequest
            {
                InstrumentId = new Guid(instrumentId),
            };

            GetEmbeddedFontUrlsAsync(request, userstate);
        }
        #endregion

        #region Events for GetEmbeddedFonts service

        /// <summary>
        /// Occurs when an async operation succeeded
        /// </summary>
        public event EventHandler<GetEmbeddedFontsResponseCompletedEventArgs> EmbeddedFontsResponseCompleted;
        #endregion

        #region GetEmbeddedFonts service methods

        /// <summary>
        /// Sends the specified embedded fonts request asynchronously
        /// </summary>
        /// <param name="request">Embedded fonts request</param>
        /// <param name="userState">Userstate</param>
        public abstract void GetEmbeddedFontsAsync(EmbeddedFontsRequest request, object userState);

        /// <summary>
        /// Gets the embedded fonts asynchronously
        /// </summary>
        /// <param name="instrumentId">Instrument ID</param>
        /// <param name="fileName">Font file name to retrieve, partial file name or regular expression</param>
        /// <param name="userstate">Userstate</param>
        public void GetEmbeddedFontsAsync(string instrumentId, string fileName, object userstate)
        {
            EmbeddedFontsRequest request = new EmbeddedFontsRequest();

            // A null or empty instrument id is sent as Guid.Empty instead of throwing; any other
            // value must still parse as a GUID.
            if (!String.IsNullOrEmpty(instrumentId))
                request.InstrumentId = new Guid(instrumentId);
            else
                request.InstrumentId = Guid.Empty;

            // fileName is forwarded as given and may be a partial name or a regular expression,
            // according to the parameter description.
            request.FileName = fileName;

            GetEmbeddedFontsAsync(request, userstate);
        }
        #endregion

        #region GetMedia2 service methods

        /// <summary>
        /// Sends the specified media request asynchronously
        /// </summary>
        /// <param name="request">Media request</param>
        /// <param name="userstate">Userstate</param>
        public abstract void GetMedia2Async(MediaRequest201511 request, object userstate);

        /// <summary>
        /// Gets the medium identified by name of the specified type asynchronously
        /// </summary>
        /// <param name="mediumName">Name of medium in resource book</param>
        /// <param name="mediumType">Type of medium to read</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="resourceSetName">Resource set name</param>
        /// <param name="resourceFileName">Resource file name (empty/null for system default file)</param>
        /// <param name="userstate">Userstate</param>
        public void GetMedium2Async(string mediumName, PritaNor.Blaise.Layout.Shared.MediumType mediumType, string languageId, string resourceSetName, string resourceFileName, object userstate)
        {
            // Same mapping as GetMediumAsync; unknown layout types fall back to Document.
            PritaNor.Blaise.Runtime.DataContract.Resource.MediumType mediumTypeToUse;
            switch (mediumType)
            {
                case PritaNor.Blaise.Layout.Shared.MediumType.Image:
                    mediumTypeToUse = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Image;
                    break;
                case PritaNor.Blaise.Layout.Shared.MediumType.Audio:
                    mediumTypeToUse = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Audio;
                    break;
                case PritaNor.Blaise.Layout.Shared.MediumType.Video:
                    mediumTypeToUse = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Video;
                    break;
                default:
                    mediumTypeToUse = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Document;
                    break;
            }

            List<MediaItem> list = new List<MediaItem>();
            list.Add(new MediaItem() { Id = mediumName, MediumType = mediumTypeToUse });
            GetMedia2Async(list, languageId, resourceSetName, resourceFileName, userstate);
        }

        /// <summary>
        /// Gets one or more media asynchronously. The supplied containing list of names identifies the media, the mediums can be of a specified type
        /// </summary>
        /// <param name="mediaNames">List of names of media file names to read</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="resourceSetName">Resource set name</param>
        /// <param name="resourceFileName">Resource file name (empty/null for system default file)</param>
        /// <param name="userstate">Userstate</param>
        public void GetMedia2Async(IEnumerable<MediaItem> mediaNames, string languageId, string resourceSetName, string resourceFileName, object userstate)
        {
            // This request type has no instrument id. The resource file is chosen by FileName,
            // where empty or null means the system default file.
            MediaRequest201511 request = new MediaRequest201511()
            {
                FileName = resourceFileName,
                LanguageId = languageId,
                ResourceSetName = resourceSetName,
                MediaItems = mediaNames,
            };
            GetMedia2Async(request, userstate);
        }
        #endregion

        #region GetMediaAndControlStyles service methods

        /// <summary>
        /// Sends the specified media and control style request asynchronously
        /// </summary>
        /// <param name="request">Media and control style request</param>
        /// <param name="userState">Userstate</param>
        public abstract void GetMediaAndControlStylesAsync(MediaControlStyleRequest request, object userState);

        /// <summary>
        /// Gets the media
        /// </summary>
        /// <param name="mediaNames">List of names of media file names to read</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="resourceSetName">Resource set name</param>
        /// <param name="resourceFileName">Resource file name (empty/null for system default file)</param>
        /// <param name="userstate">Userstate</param>
        public void GetMediaAndControlStylesAsync(IEnumerable<MediaItem> mediaNames, IEnumerable<string> controlStyleNames, bool includeCombinedFonts, bool includeEmbeddedFonts, string languageId, string resourceSetName, string resourceFileName, object userstate)
        {
            // This overload leaves InstrumentId and StyleName unset and selects the resource by
            // FileName instead.
            MediaControlStyleRequest request = new MediaControlStyleRequest()
            {
                FileName = resourceFileName,
                LanguageId = languageId,
                ResourceSetName = resourceSetName,
                MediaItems = mediaNames,
                ControlStyleNames = controlStyleNames,
                IncludeCombinedFonts = includeCombinedFonts,
                IncludeEmbeddedFonts = includeEmbeddedFonts
            };
            GetMediaAndControlStylesAsync(request, userstate);
        }

        /// <summary>
        /// Gets the media
        /// </summary>
        /// <param name="mediaNames">List of names of media file names to read</param>
        /// <param name="languageId">Language ID</param>
        /// <param name="resourceSetName">Resource set name</param>
        /// <param name="userstate">Userstate</param>
        public void GetMediaAndControlStylesAsync(Guid instrumentId, IEnumerable<MediaItem> mediaNames, 
            IEnumerable<string> controlStyleNames, bool includeCombinedFonts, bool includeEmbeddedFonts,
            string languageId, string resourceSetName, string styleName, object userstate)
        {
            // This overload selects by instrument id and style name and leaves FileName unset; the
            // two overloads set different fields of the same request type.
            MediaControlStyleRequest request = new MediaControlStyleRequest()
            {
                InstrumentId = instrumentId,
                LanguageId = languageId,
                ResourceSetName = resourceSetName,
                StyleName = styleName,
                MediaItems = mediaNames,
                ControlStyleNames = controlStyleNames,
                IncludeCombinedFonts = includeCombinedFonts,
                IncludeEmbeddedFonts = includeEmbeddedFonts
            };
            GetMediaAndControlStylesAsync(request, userstate);
        }
        #endregion

        #region Events for GetMediaControlStyle service

        /// <summary>
        /// Occurs when an async operation succeeded
        /// </summary>
        public event EventHandler<GetMediaControlStyleResponseCompletedEventArgs> MediaControlStyleResponseCompleted;
        #endregion

        #region Notification methods
        /// <summary>
        /// Called when a async GetMedia operation has succeeded.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="exception">Exception (null if no error occured)</param>
        /// <param name="cancelled">True of the operation was canceled</param>
        /// <param name="mediaResponse">GetMedia response instance</param>
        /// <param name="userState">Userstate</param>
        protected void NotifyMediaResponseCompleted(object sender, Exception exception, bool cancelled,
            PritaNor.Blaise.Runtime.DataContract.Resource.MediaResponse mediaResponse, object userState)
        {
            // The response is converted only when someone is subscribed; with no subscribers the
            // result is dropped.
            if (MediaResponseCompleted != null)
            {
                // result is null on error, on cancellation, or when the response or its Items is
                // null.
                Dictionary<string, Medium> result = GetMediaDictionary(exception, cancelled, mediaResponse);
                MediaResponseCompleted(sender, new GetMediaResponseCompletedEventArgs(new object[] { result }, exception, cancelled, userState));
            }
        }

        /// <summary>
        /// Shared by the media and the media-plus-control-style notifications. It returns null on
        /// failure, not an empty dictionary, so handlers must check for null.
        /// </summary>
        static Dictionary<string, Medium> GetMediaDictionary(Exception exception, bool cancelled, IMediaResponse response)
        {
            if (!cancelled && exception == null && response != null && response.Items != null)
            {
                Dictionary<string, Medium> result = new Dictionary<string, Medium>();
                foreach (var item in response.Items.Values)
                {
                    // Items whose result code is not Success are left out silently; callers see a
                    // missing key, not an error.
                    if (item.Result.Result == ResultCode.Success)
                    {
                        Medium medium = null;
                        // This is the reverse of the request mapping, but the default here is
                        // Image, so unrecognised contract types become ImageMedium.
                        switch (item.MediumType)
                        {
                            case PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Audio:
                                medium = new AudioMedium();
                                break;
                            case PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Video:
                                medium = new VideoMedium();
                                break;
                            case PritaNor.Blaise.Runtime.DataContract.Resource.MediumType.Document:
                                medium = new DocumentMedium();
                                break;
                            default:
                                medium = new ImageMedium();
                                break;
                        }

                        if (medium != null)
                        {
                            medium.Data = item.Content;

                            // Copies the MIME type to the medium.
                            medium.MimeType = item.MimeType;

                            // Dictionary.Add throws ArgumentException if two successful items
                            // share a name, and that exception escapes the notification.
                            result.Add(item.Name, medium);
                        }
                    }
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Called when a async GetMediaUrls operation has succeeded.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="exception">Exception (null if no error occured)</param>
        /// <param name="cancelled">True of the operation was canceled</param>
        /// <param name="mediaUrlsResponse">GetMediaUrls response instance</param>
        /// <param name="userState">Userstate</param>
        protected void NotifyMediaUrlsResponseCompleted(object sender, Exception exception, bool cancelled,
            MediaUrlsResponse mediaUrlsResponse, object userState)
        {
            if (MediaUrlsResponseCompleted != null)
            {
                Dictionary<string, Dictionary<string, string>> result = null;

                // Unlike the other notifications, mediaUrlsResponse is not null-checked here; a
                // null response with no error throws a NullReferenceException.
                if (exception == null && !cancelled)
                {
                    result = new Dictionary<string, Dictionary<string, string>>();
                    // Keys are the layout MediumType names, for example "Image" and "Audio";
                    // handlers look up URLs by these strings.
                    result.Add(PritaNor.Blaise.Layout.Shared.MediumType.Image.ToString(), mediaUrlsResponse.ImageUrls);
                    result.Add(PritaNor.Blaise.Layout.Shared.MediumType.Audio.ToString(), mediaUrlsResponse.AudioUrls);
                    result.Add(PritaNor.Blaise.Layout.Shared.MediumType.Video.ToString(), mediaUrlsResponse.VideoUrls);
                    result.Add(PritaNor.Blaise.Layout.Shared.MediumType.Document.ToString(), mediaUrlsResponse.DocumentUrls);
                }

                MediaUrlsResponseCompleted(sender, new GetMediaUrlsResponseCompletedEventArgs(new object[] { result }, exception, cancelled, userState));
            }
        }

        /// <summary>
        /// Called when a async GetEmbeddedFontUrls operation has succeeded.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="exception">Exception (null if no error occured)</param>
        /// <param name="cancelled">True of the operation was canceled</param>
        /// <param name="embeddedFontUrlsResponse">GetEmbeddedFontUrlsResponse response instance</param>
        /// <param name="userState">Userstate</param>
        protected void NotifyEmbeddedFontUrlsResponseCompleted(object sender, Exception exception, bool cancelled,
            EmbeddedFontUrlsResponse embeddedFontUrlsResponse, object userState)
        {
            if (EmbeddedFontUrlsResponseCompleted != null)
            {
                Dictionary<string, string> result = null;

                // The dictionary is passed through as is, not copied, so handlers share the
                // response's instance.
                if (exception == null && !cancelled && embeddedFontUrlsResponse != null)
                {
                    result = embeddedFontUrlsResponse.EmbeddedFontUrls;
                }

                EmbeddedFontUrlsResponseCompleted(sender, new GetEmbeddedFontUrlsResponseCompletedEventArgs(new object[] { result }, exception, cancelled, userState));
            }
        }

        /// <summary>
        /// Called when a async GetEmbeddedFonts operation has succeeded.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="exception">Exception (null if no error occured)</param>
        /// <param name="cancelled">True of the operation was canceled</param>
        /// <param name="embeddedFontsResponse">GetEmbeddedFontsResponse response instance</param>
        /// <param name="userState">Userstate</param>
        protected void NotifyEmbeddedFontsResponseCompleted(object sender, Exception exception, bool cancelled,
            EmbeddedFontsResponse embeddedFontsResponse, object userState)
        {
            if (EmbeddedFontsResponseCompleted != null)
            {
                Dictionary<string, EmbeddedFontResourceElement> result = null;

                if (exception == null && !cancelled && embeddedFontsResponse != null)
                {
                    result = embeddedFontsResponse.EmbeddedFonts;
                }

                EmbeddedFontsResponseCompleted(sender, new GetEmbeddedFontsResponseCompletedEventArgs(new object[] { result }, exception, cancelled, userState));
            }
        }

        /// <summary>
        /// Called when a async GetMediaControlStyle operation has succeeded.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="exception">Exception (null if no error occured)</param>
        /// <param name="cancelled">True of the operation was canceled</param>
        /// <param name="mediaControlStyleResponse">GetMediaControlStyleResponse response instance</param>
        /// <param name="userState">Userstate</param>
        protected void NotifyMediaControlStyleResponseCompleted(object sender, Exception exception, bool cancelled,
            PritaNor.Blaise.Runtime.DataContract.Resource.MediaControlStyleResponse mediaControlStyleResponse,
            object userState)
        {
            if (MediaControlStyleResponseCompleted != null)
            {
                // media is computed before the other fields and follows the same null-on-failure
                // rule.
                Dictionary<string, Medium> media = GetMediaDictionary(exception, cancelled, mediaControlStyleResponse);
                PritaNor.Blaise.Runtime.DataContract.Resource.ControlStyle[] controlStyles = null;
                Dictionary<string, FontInfo> combinedFonts = null;
                Dictionary<string, EmbeddedFontResourceElement> embeddedFonts = null;

                if (!cancelled && exception == null && mediaControlStyleResponse != null)
                {
                    controlStyles = mediaControlStyleResponse.ControlStyles;
                    combinedFonts = mediaControlStyleResponse.CombinedFonts;
                    embeddedFonts = mediaControlStyleResponse.EmbeddedFonts;
                }

                // Handlers read the results by position: media, control styles, combined fonts,
                // embedded fonts.
                MediaControlStyleResponseCompleted(sender, new GetMediaControlStyleResponseCompletedEventArgs(new object[] { media, controlStyles, combinedFonts, embeddedFonts }, exception, cancelled, userState));
            }
        }
        #endregion
    }
}
