/*
 * Answers resource requests for texts, media, media URLs, embedded fonts, font definitions, styles
 * and control styles from one ResourceDatabase chosen by its location. The constructor takes that
 * database from ResourceDatabaseCache, or builds and caches it under a per-location lock, and
 * every other method reads from that one instance. The text, media item and font definition
 * getters turn missing items and exceptions into entries whose ResourceResult carries
 * ResultCode.Error instead of throwing, so callers must check each entry's Result. GetResources
 * and GetMediaAndControlStyles combine the simpler getters according to flags in the request.
 */
using PritaNor.Blaise.Layout.Resource;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.Services.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using ControlStyle = PritaNor.Blaise.Runtime.DataContract.Resource.ControlStyle;
using PropertyStyle = PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle;
using MediumType = PritaNor.Blaise.Runtime.DataContract.Resource.MediumType;


namespace PritaNor.Blaise.Runtime.Resource.BusinessLogic
{
    public class ResourceLogic
    {
        /// <summary>
        /// Set only when the constructor did not find the database already in the cache.
        /// </summary>
        private string _resourceDatabaseLocation;
        /// <summary>
        /// Guards _resourceLocks itself; it is held only briefly to fetch, add or remove an entry,
        /// and never while a database is being loaded.
        /// </summary>
        private static object _lockNames = new object();
        /// <summary>
        /// Lock objects keyed by database location, compared without regard to case, so that
        /// concurrent constructors for the same location build the database only once.
        /// </summary>
        private static Dictionary<string, object> _resourceLocks = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The database every method reads; instances built for the same location share it through
        /// the cache.
        /// </summary>
        private ResourceDatabase _resourceDatabase;

        public ResourceLogic(string resourceDatabaseLocation)
        {
            // Fast path without any lock: a database already cached for this location is reused as
            // is.
            _resourceDatabase = ResourceDatabaseCache.Instance.GetResourceDatabase(resourceDatabaseLocation);
            if (_resourceDatabase == null)
            {
                _resourceDatabaseLocation = resourceDatabaseLocation;
                object semaphore;
                // Gets or creates the shared lock object for this location, so concurrent
                // constructors for the same location wait on one object while different locations
                // can load in parallel.
                lock (_lockNames)
                {
                    if (!_resourceLocks.ContainsKey(resourceDatabaseLocation))
                    {
                        semaphore = new object();
                        _resourceLocks.Add(resourceDatabaseLocation, semaphore);
                    }
                    else
                    {
                        semaphore = _resourceLocks[resourceDatabaseLocation];
                    }
                }
                lock (semaphore)
                {
                    // Checked again inside the lock because another thread may have built and
                    // cached the database while this one waited; without this second lookup the
                    // file would be loaded twice.
                    _resourceDatabase = ResourceDatabaseCache.Instance.GetResourceDatabase(resourceDatabaseLocation);
                    if (_resourceDatabase == null)
                    {
                        // Building the database and adding it to the cache happen under the same
                        // lock, so a waiting thread finds it on its second lookup.
                        _resourceDatabase = new ResourceDatabase(resourceDatabaseLocation);
                        ResourceDatabaseCache.Instance.Add(resourceDatabaseLocation, _resourceDatabase);
                    }
                }
                if (_resourceDatabase != null)
                {
                    // Once the database is cached the lock object is no longer needed, since later
                    // constructors take the fast path, so the entry is removed and the registry
                    // does not grow with every location.
                    lock (_lockNames)
                    {
                        if (_resourceLocks.ContainsKey(resourceDatabaseLocation))
                        {
                            _resourceLocks.Remove(resourceDatabaseLocation);
                        }
                    }
                }
            }

        }

        public ResourceDatabase ResourceDatabase
        {
            get { return _resourceDatabase; }
        }

        /// <summary>
        /// Reads one text for the given resource set and language. A null text or an exception is
        /// reported in result.Result with ResultCode.Error and Content left unset, so the method
        /// itself returns normally.
        /// </summary>
        public TextResourceElement GetTextResourceElement(string textName, string languageId, string resourceSetName)
        {
            {
                TextResourceElement result = new TextResourceElement();

                try
                {
                    string text = _resourceDatabase.GetText(resourceSetName,
                        textName, languageId, true, true);
                    if (text != null)
                    {
                        result.Content = text;
                        result.Result = new ResourceResult
                        {
                            Result = ResultCode.OK,
                            ErrorMessage = String.Empty,
                        };
                    }
                    else
                    {
                        result.Result = new ResourceResult
                        {
                            Result = ResultCode.Error,
                            ErrorMessage = "text is null",
                        };
                    }
                }
                catch (Exception e)
                {
                    // The exception message is appended after a line break so that the caller sees
                    // the underlying cause.
                    string msg = "The text could not be retrieved. Maybe the Resource Database is invalid?";
                    result.Result = new ResourceResult
                    {
                        Result = ResultCode.Error,
                        ErrorMessage = msg + "\nDetails: " + e.Message
                    };
                }

                return result;
            }
        }

        /// <summary>
        /// Looks up each name in its own language, falling back to languageId when the dictionary
        /// value is null or empty. Found texts are keyed as name, "|" and language: name "Title"
        /// with value "" and languageId "en" gives the key "Title|en". Texts that are not found are
        /// keyed by the bare name. All keys compare without regard to case.
        /// </summary>
        public Dictionary<string, TextResourceElement> GetTexts(IDictionary<string, string> namesAndLanguages, string languageId, string resourceSetName)
        {
            {
                Dictionary<string, TextResourceElement> result = new Dictionary<string, TextResourceElement>(StringComparer.OrdinalIgnoreCase);

                try
                {
                    // index follows the position of textName among the keys, so ElementAt(index)
                    // below yields the same name as textName.
                    int index = 0;
                    foreach (string textName in namesAndLanguages.Keys)
                    {
                        string languageName = namesAndLanguages[textName];
                        if (string.IsNullOrEmpty(languageName))
                        {
                            languageName = languageId;
                        }
                        // Each name costs a separate call to the database.
                        string text = ResourceDatabase.GetText(resourceSetName,
                            textName, languageName, true, true);
                        if (text != null)
                        {
                            TextResourceElement textResource = new TextResourceElement()
                            {
                                Name = textName,
                                Content = text,
                                Result = new ResourceResult
                                {
                                    Result = ResultCode.OK,
                                    ErrorMessage = string.Empty
                                }
                            };
                            // The suffix is skipped only when both the per-name language and
                            // languageId are empty, which leaves the bare name as the key.
                            if (!string.IsNullOrEmpty(languageName))
                            {
                                textResource.Name += "|" + languageName;
                            }
                            result.Add(textResource.Name, textResource);
                        }
                        else
                        {
                            string msg = "The text element could not be retrieved. Maybe the Resource Database is invalid?";
                            TextResourceElement textResource = new TextResourceElement
                            {
                                Result = new ResourceResult
                                {
                                    Result = ResultCode.Error,
                                    ErrorMessage = msg,
                                }
                            };
                            result.Add(namesAndLanguages.Keys.ElementAt(index), textResource);
                        }

                        index++;
                    }
                }
                catch (Exception e)
                {
                    // Any exception stops the loop and adds an error entry for every requested
                    // name, keyed by the bare name, next to the entries already in result.
                    string msg = "The text element could not be retrieved. Maybe the Resource Database is invalid?";
                    foreach (string textName in namesAndLanguages.Keys)
                    {
                        TextResourceElement textResource = new TextResourceElement
                        {
                            Result = new ResourceResult
                            {
                                Result = ResultCode.Error,
                                ErrorMessage = msg + "\nDetails: " + e.Message,
                            }
                        };
                        result.Add(textName, textResource);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Fetches all names for a single language with one ResourceDatabase.GetTexts call. Only
        /// the name and text pairs that this call returns get entries, each with ResultCode.OK and
        /// keyed by the returned name.
        /// </summary>
        public Dictionary<string, TextResourceElement> GetTexts(IList<string> textNames, string languageName,
            string resourceSetName)
        {
            {
                Dictionary<string, TextResourceElement> result = new Dictionary<string, TextResourceElement>(StringComparer.OrdinalIgnoreCase);

                try
                {
                    foreach (KeyValuePair<string, string> text in ResourceDatabase.GetTexts(resourceSetName,
                        textNames, languageName, true, true, true))
                    {
                        TextResourceElement textItem = new TextResourceElement
                        {
                            Name = text.Key,
                            Content = text.Value,
                            Result = new ResourceResult
                            {
                                Result = ResultCode.OK,
                                ErrorMessage = string.Empty
                            }
                        };
                        result.Add(textItem.Name, textItem);
                    }
                }
                catch (Exception e)
                {
                    // On an exception, each requested name that has no entry yet gets an error
                    // entry, so texts that were already converted keep their OK result.
                    string msg = "The text element could not be retrieved. Maybe the Resource Database is invalid?";
                    foreach (string textName in textNames)
                    {
                        if (!result.ContainsKey(textName))
                        {
                            TextResourceElement textItem = new TextResourceElement
                            {
                                Result = new ResourceResult
                                {
                                    Result = ResultCode.Error,
                                    ErrorMessage = msg + "\nDetails: " + e.Message,
                                }
                            };
                            result.Add(textName, textItem);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Fetches one medium of the given type by name, converting the data-contract MediumType to
        /// the layout enum first. On success the element carries the name and the medium's URL,
        /// data and MIME type, with ResultCode.OK and no error message. A null medium or an
        /// exception sets only Result, with ResultCode.Error.
        /// </summary>
        public MediaResourceElement GetMediaItem(string name, MediumType mediumType,
            string languageId, string resourceSetName)
        {
            {

                MediaResourceElement result = new MediaResourceElement();
                try
                {
                    Medium medium;
                    medium = ResourceDatabase.GetMedium(resourceSetName,
                        DataContractConverter.ConvertMediumType(mediumType), name, languageId, true, true);

                    if (medium != null)
                    {
                        result.Name = name;
                        result.Uri = medium.Url;
                        result.Content = medium.Data;
                        result.MimeType = medium.MimeType;

                        result.Result = new ResourceResult
                        {
                            Result = ResultCode.OK,
                        };
                    }
                    else
                    {
                        result.Result = new ResourceResult
                        {
                            Result = ResultCode.Error,
                            ErrorMessage = "Media element not found",
                        };
                    }
                }
                catch (Exception e)
                {
                    string msg = "The media element could not be retrieved. Maybe the Resource Database is invalid?";
                    result.Result = new ResourceResult
                    {
                        Result = ResultCode.Error,
                        ErrorMessage = msg + "\nDetails: " + e.Message,
                    };
                }

                return result;
            }
        }

        public MediaResponse GetMedia(IMediaRequest request)
        {
            {
                // The response is built through FillMediaResponse, the same routine
                // GetMediaAndControlStyles uses.
                MediaResponse result = new MediaResponse();

                FillMediaResponse(request, result);

                return result;
            }
        }

        /// <summary>
        /// Fetches each requested item with GetMediaItem, using the request's language and resource
        /// set for all of them, and keys each result by its Id. Failed items still appear, with an
        /// error Result; a duplicate Id makes Dictionary.Add throw, and nothing here catches that.
        /// </summary>
        internal void FillMediaResponse(IMediaRequest request, IMediaResponse result)
        {
            {
                Dictionary<string, MediaResourceElement> items = new Dictionary<string, MediaResourceElement>();

                foreach (MediaItem mediaItem in request.MediaItems)
                {
                    items.Add(mediaItem.Id, GetMediaItem(mediaItem.Id, mediaItem.MediumType, request.LanguageId,
                        request.ResourceSetName));
                }

                result.Items = items;
            }
        }

        /// <summary>
        /// Asks the database once per medium type (image, audio, video and document) for the URLs
        /// in the request's resource set and language, and returns the four maps as they come.
        /// Exceptions from the database are not caught here.
        /// </summary>
        public MediaUrlsResponse GetMediaUrls(IMediaUrlsRequest request)
        {
            {
                MediaUrlsResponse result = new MediaUrlsResponse();

                Dictionary<string, string> resultImageUrls = ResourceDatabase.GetMediaUrls(
                    request.ResourceSetName, PritaNor.Blaise.Layout.Shared.MediumType.Image, request.ResourceLanguageName);
                Dictionary<string, string> resultAudioUrls = ResourceDatabase.GetMediaUrls(
                    request.ResourceSetName, PritaNor.Blaise.Layout.Shared.MediumType.Audio, request.ResourceLanguageName);
                Dictionary<string, string> resultVideoUrls = ResourceDatabase.GetMediaUrls(
                    request.ResourceSetName, PritaNor.Blaise.Layout.Shared.MediumType.Video, request.ResourceLanguageName);
                Dictionary<string, string> resultDocumentUrls = ResourceDatabase.GetMediaUrls(
                    request.ResourceSetName, PritaNor.Blaise.Layout.Shared.MediumType.Document, request.ResourceLanguageName);

                result.ImageUrls = resultImageUrls;
                result.AudioUrls = resultAudioUrls;
                result.VideoUrls = resultVideoUrls;
                result.DocumentUrls = resultDocumentUrls;

                return result;
            }
        }

        /// <summary>
        /// Returns a EmbeddedFontUrlsResponse object that contains all embedded font urls.
        /// Note: Every embedded font has a unique name for the whole .brs file.
        ///         ResourceSetname and ResourceLanguage are therefore ignored.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public EmbeddedFontUrlsResponse GetEmbeddedFontUrls(IEmbeddedFontUrlsRequest request)
        {
            {
                EmbeddedFontUrlsResponse response = new EmbeddedFontUrlsResponse();

                Dictionary<string, string> embeddedFontUrls = ResourceDatabase.GetEmbeddedFontUrls();

                response.EmbeddedFontUrls = embeddedFontUrls;

                return response;
            }
        }

        public EmbeddedFontsResponse GetEmbeddedFonts(IEmbeddedFontsRequest request)
        {
            {
                // The response is built through FillEmbeddedFontsResponse, which
                // GetMediaAndControlStyles also uses.
                EmbeddedFontsResponse result = new EmbeddedFontsResponse();

                FillEmbeddedFontsResponse(request, result);

                return result;
            }
        }

        /// <summary>
        /// Lists each embedded font in the database, fetches it by name and copies its bytes into
        /// an element with ResultCode.OK, keyed by font name. Unlike the text and media getters
        /// this has no try/catch, so a failing lookup reaches the caller.
        /// </summary>
        private void FillEmbeddedFontsResponse(IEmbeddedFontsRequest request, IEmbeddedFontsResponse response)
        {
            {
                Dictionary<string, EmbeddedFontResourceElement> embeddedFonts =
                    new Dictionary<string, EmbeddedFontResourceElement>();

                foreach (ResourceEmbeddedFont resourceEmbeddedFont in ResourceDatabase.EmbeddedFonts)
                {
                    EmbeddedFont font = ResourceDatabase.GetEmbeddedFont(resourceEmbeddedFont.Name);

                    // font.Data is cloned so that the response holds its own byte array rather
                    // than the array from font.
                    EmbeddedFontResourceElement embeddedFontResourceElement = new EmbeddedFontResourceElement
                    {
                        Name = resourceEmbeddedFont.Name,
                        FileName = font.FileName,
                        Content = (byte[])font.Data.Clone(),
                        Result = new ResourceResult
                        {
                            Result = ResultCode.OK,
                            ErrorMessage = "",
                        }
                    };

                    embeddedFonts.Add(embeddedFontResourceElement.Name, embeddedFontResourceElement);
                }

                response.EmbeddedFonts = embeddedFonts;
            }
        }

        /// <summary>
        /// Returns a dictionary of font definitions stored in a resource database.
        /// </summary>
        /// <param name="resourceSetName">The resource set name.</param>
        /// <param name="languageId">The language id.</param>
        /// <param name="style">The layout font style used in font definitions.</param>
        /// <returns></returns>
        public Dictionary<string, FontDefinitionResourceElement> GetFontDefinitions(string resourceSetName, string languageId, Style style)
        {
            {
                Dictionary<string, FontDefinitionResourceElement> fontDefinitionResourceElements =
                    new Dictionary<string, FontDefinitionResourceElement>(StringComparer.OrdinalIgnoreCase);

                // Any exception ends the loop silently, and the method then returns whatever
                // entries were added before it, possibly none.
                try
                {
                    Dictionary<string, StyleableFontDefinition> fontDefinitions = ResourceDatabase.GetStyleableFontDefinitionsDictionary(
                        resourceSetName, languageId, true, true);

                    int index = 0;
                    foreach (KeyValuePair<string, StyleableFontDefinition> fontDefinition in fontDefinitions)
                    {
                        // ApplyStyle is called on the value taken from the dictionary, and the
                        // styled definition is then converted to the data contract.
                        StyleableFontDefinition fontDefinitionClone = fontDefinition.Value;
                        if (fontDefinitionClone != null)
                        {
                            fontDefinitionClone.ApplyStyle(style);

                            FontDefinitionResourceElement fontDefinitionResourceElement =
                                new FontDefinitionResourceElement
                                {
                                    Name = fontDefinition.Key,
                                    Content = DataContractConverter.ConvertFontDefinition(fontDefinitionClone),
                                    Result = new ResourceResult
                                    {
                                        Result = ResultCode.OK,
                                        ErrorMessage = string.Empty
                                    }
                                };
                            fontDefinitionResourceElements.Add(fontDefinition.Key, fontDefinitionResourceElement);
                        }
                        else
                        {
                            // A null definition still yields an entry, keyed by its position: a
                            // null value as the third entry gives the key "Font at position2",
                            // because index starts at 0 and no space separates it from the text.
                            string msg = "The font definitions could not be retrieved. Maybe the Resource Database is invalid?";
                            FontDefinitionResourceElement fontDefinitionResourceElement =
                                new FontDefinitionResourceElement
                                {
                                    Result = new ResourceResult
                                    {
                                        Result = ResultCode.Error,
                                        ErrorMessage = msg
                                    }
                                };
                            fontDefinitionResourceElements.Add("Font at position" + index.ToString(),
                                fontDefinitionResourceElement);
                        }

                        index++;
                    }
                }
                catch
                {
                }

                return fontDefinitionResourceElements;
            }
        }

        /// <summary>
        /// Gathers a style, font definitions and texts for one request. The style is resolved first
        /// because the font definitions are styled with it.
        /// </summary>
        public ResourceResponse GetResources(ResourceRequest request)
        {
            {
                if (request == null)
                    throw new ArgumentNullException("request");

                ResourceResponse response = new ResourceResponse();

                Style style = null;
                // With no style name and font definitions requested, the first style in the
                // database becomes the default and is written back into request.StyleName. With no
                // name and no font definitions, style stays null and response.Style is left unset.
                if (string.IsNullOrEmpty(request.StyleName))
                {
                    if (request.GetFontDefinitions)
                    {
                        if (ResourceDatabase.Styles.Count > 0)
                        {
                            request.StyleName = ResourceDatabase.Styles[0].Name;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(request.StyleName))
                {
                    // An unknown style name is also replaced by the first style's name, which
                    // again changes the request.
                    if (!ResourceDatabase.ResourceStyleExists(request.StyleName))
                    {
                        request.StyleName = ResourceDatabase.Styles[0].Name;
                    }
                    style = ResourceDatabase.GetStyle(request.StyleName, request.LanguageId);
                    // The resolved style is returned in serialized string form.
                    response.Style = style.SerializeToString();
                }

                if (request.GetFontDefinitions)
                {
                    // style can still be null here when no style name was given and the database
                    // has no styles.
                    response.FontDefinitions = GetFontDefinitions(request.ResourceSetName, request.LanguageId, style);
                }
                // Texts are fetched in one batch for request.LanguageId, and only when TextIds is
                // non-empty; otherwise response.Texts stays unset.
                if (request.TextIds != null && request.TextIds.Length > 0)
                    response.Texts = GetTexts(request.TextIds, request.LanguageId, request.ResourceSetName);

                return response;
            }
        }

        public TextResponse GetTexts(TextRequest request)
        {
            {
                // A null request throws ArgumentNullException; otherwise the texts for the
                // request's names become Items.
                if (request == null)
                    throw new ArgumentNullException("request");
                return new TextResponse
                {
                    Items = GetTexts(request.TextNames, request.LanguageId, request.ResourceSetName),
                };
            }
        }

        /// <summary>
        /// Fills the media items first, then control styles, combined fonts and embedded fonts as
        /// the request asks. request and result act as both the media and the embedded-font request
        /// and response, which lets the shared Fill methods write into the one result.
        /// </summary>
        public MediaControlStyleResponse GetMediaAndControlStyles(MediaControlStyleRequest request)
        {
            {
                MediaControlStyleResponse result = new MediaControlStyleResponse();

                FillMediaResponse(request, result);

                // Control styles are resolved only when names are given; an empty name list still
                // produces an empty array.
                if (request.ControlStyleNames != null)
                {
                    result.ControlStyles = GetControlStyles(request.StyleName, request.LanguageId, request.ControlStyleNames);
                }

                if (request.IncludeCombinedFonts)
                {
                    result.CombinedFonts = GetCombinedFonts(request.StyleName, request.LanguageId);
                }

                if (request.IncludeEmbeddedFonts)
                {
                    FillEmbeddedFontsResponse(request, result);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the font family's with their combined fonts for a specified style.
        /// </summary>
        /// <param name="styleName">The name of the style</param>
        /// <param name="languageName">The name of the language</param>
        /// <returns></returns>
        private Dictionary<string, FontInfo> GetCombinedFonts(string styleName, string languageName)
        {
            {
                Dictionary<string, FontInfo> combinedFonts = new Dictionary<string, FontInfo>();

                Style style = ResourceDatabase.GetStyle(styleName, languageName);
                // The database derives the combined fonts from the resolved style, and each one is
                // converted with TypesConvert.Convert under the same key.
                Dictionary<string, StyleableFontDefinition> styleableFontDefinitions = ResourceDatabase.GetCombinedFonts(style);

                foreach (KeyValuePair<string, StyleableFontDefinition> item in styleableFontDefinitions)
                {
                    combinedFonts.Add(item.Key, TypesConvert.Convert(item.Value));
                }

                return combinedFonts;
            }
        }

        /// <summary>
        /// Returns control styles.
        /// </summary>
        /// <param name="styleName">The name of the style</param>
        /// <param name="languageName">The name of the language</param>
        /// <param name="controlStyleNames">The names of the control styles.</param>
        /// <returns></returns>
        private ControlStyle[] GetControlStyles(string styleName, string languageName, IEnumerable<string> controlStyleNames)
        {
            {
                List<ControlStyle> result = new List<ControlStyle>();

                // The style is looked up once and shared by every property conversion below.
                Style style = ResourceDatabase.GetStyle(styleName, languageName);
                foreach (string controlStyleName in controlStyleNames)
                {
                    // Names for which the indexer returns null are skipped without an entry, so
                    // the result can hold fewer styles than were requested.
                    PritaNor.Blaise.Layout.Types.ControlStyle controlStyle = ResourceDatabase.ControlStyles[controlStyleName];
                    if (controlStyle != null)
                    {
                        ControlStyle resultControlStyle = new ControlStyle
                        {
                            Name = controlStyleName
                        };
                        List<PropertyStyle> propertyStyles = new List<PropertyStyle>();
                        foreach (PritaNor.Blaise.Layout.Types.PropertyStyle layoutPropertyStyle in controlStyle)
                        {
                            // A property whose conversion throws or yields null is left out, and
                            // the rest of its control style is still returned.
                            try
                            {
                                PropertyStyle propertyStyle = Convert(style, layoutPropertyStyle);
                                if (propertyStyle != null)
                                {
                                    propertyStyles.Add(propertyStyle);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        resultControlStyle.PropertyStyles = propertyStyles.ToArray();
                        result.Add(resultControlStyle);
                    }
                }

                return result.ToArray();
            }
        }

        /// <summary>
        /// Resolves a property's value: StyleElement properties read it from style.Items by
        /// StyleElementKey, and other kinds use the stored Value. A null style, a missing key or a
        /// null value returns null, which makes GetControlStyles drop the property; a StyleElement
        /// property whose key is absent from style.Items is therefore omitted.
        /// </summary>
        private PropertyStyle Convert(Style style, PritaNor.Blaise.Layout.Types.PropertyStyle layoutStyle)
        {
            {
                PropertyStyle result = new PropertyStyle
                {
                    Name = layoutStyle.Name
                };

                object styleValue = null;
                if (layoutStyle.Kind == PropertyStyleKind.StyleElement)
                {
                    if (style != null && style.Items.ContainsKey(layoutStyle.StyleElementKey))
                    {
                        styleValue = style.Items[layoutStyle.StyleElementKey];
                    }
                }
                else
                {
                    styleValue = layoutStyle.Value;
                }

                if (styleValue == null)
                {
                    return null;
                }

                result.Value = PropertyValueConvert.ConvertStyleValue201606(styleValue);

                return result;
            }
        }
    }
}
