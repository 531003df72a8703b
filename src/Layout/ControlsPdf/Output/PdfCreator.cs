/*
 * Collects pages, each a root control with its render state, and renders them into one PDF held in
 * memory. A page can come from a page-response XML file or string, or be supplied directly. Adding
 * a page fetches missing media, control styles and fonts from the resource service into caches
 * that later pages reuse, then applies cached fonts and styles to that page's control tree.
 * CreateDocument needs at least one page added first; for each page it creates the root control
 * through the factory, measures and arranges it, and renders it. SaveToFile and SaveToStream copy
 * the buffered bytes and throw until CreateDocument has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Layout.ControlsPdf.Exceptions;
using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Runtime.Resource.ServiceContract;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using ControlStyle = PritaNor.Blaise.Runtime.DataContract.Resource.ControlStyle;


namespace PritaNor.Blaise.Layout.ControlsPdf.Output
{
    public class PdfCreator : IDisposable
    {
        /// <summary>
        /// Defaults to a new ResourceService; it can be replaced before pages are added, since
        /// every media, style and font request in CreatePage goes through it.
        /// </summary>
        public IResourceService ResourceService;
        /// <summary>
        /// The factory receives this creator, so the controls it builds can reach the caches and
        /// the Writer.
        /// </summary>
        private readonly PdfControlFactory _controlFactory;
        /// <summary>
        /// Kept for the creator's lifetime, so media fetched for one page is not requested again
        /// for later pages.
        /// </summary>
        private readonly MediaElementDictionary _mediaCache;
        private readonly ControlStyleDictionary _controlStyleCache;
        /// <summary>
        /// Combined fonts are requested only while this cache is empty; once filled, later pages
        /// reuse it.
        /// </summary>
        private readonly FontDictionary _fontCache;
        /// <summary>
        /// List order is output order; the first entry also decides text direction when
        /// AutoDetectLeftToRight is set.
        /// </summary>
        private readonly List<PdfPage> _pages;

        /// <summary>
        /// The document, stream and writer are null until CreateDocument creates them; _stream
        /// receives the whole PDF.
        /// </summary>
        private iTextSharp.text.Document _document;
        private MemoryStream _stream;
        private iTextSharp.text.pdf.PdfWriter _writer;
        /// <summary>
        /// True by default; when set, CreateDocument overwrites Settings.LeftToRight with the first
        /// page's direction for the whole document.
        /// </summary>
        public bool AutoDetectLeftToRight { get; set; }
        /// <summary>
        /// Replace or adjust before CreateDocument, which reads TargetWidth and TargetHeight for
        /// the page size and for measuring.
        /// </summary>
        public PdfRenderSettings Settings = new PdfRenderSettings();

        public PdfCreator()
        {
            _controlFactory = new PdfControlFactory(this);
            _pages = new List<PdfPage>();
            ResourceService = new ResourceService();

            _mediaCache = new MediaElementDictionary();
            _controlStyleCache = new ControlStyleDictionary();
            _fontCache = new FontDictionary();

            this.AutoDetectLeftToRight = true;
        }

        public List<PdfPage> Pages { get { return _pages; } }
        public virtual MediaElementDictionary MediaCache { get{return _mediaCache;} }
        public virtual ControlStyleDictionary ControlStyleCache { get { return _controlStyleCache; } }
        public virtual FontDictionary FontCache { get { return _fontCache; } }
        public virtual iTextSharp.text.pdf.PdfWriter Writer { get {return _writer;} }
        public PdfControlFactory ControlFactory { get { return _controlFactory; } }
        
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Throws PdfRenderException when no page was added, because the loop below needs at least
        /// one page.
        /// </summary>
        public void CreateDocument()
        {
            if (_pages.Count == 0)
            {
                throw new PdfRenderException("Cannot render a document without any pages. Please call one of the AddPage() overloads first", null, null);
            }

            // Every page gets the same size, in PDF points, taken from Settings.
            this._document = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(this.Settings.TargetWidth,
                                                                                         this.Settings.TargetHeight
                                                                   ));
            this._stream = new MemoryStream();
            // The writer is bound to the document before Open, so all content goes into _stream.
            this._writer = iTextSharp.text.pdf.PdfWriter.GetInstance(this._document, this._stream);
            // With zero margins, the whole TargetWidth x TargetHeight area is available to the
            // arranged controls.
            this._document.SetMargins(0, 0, 0, 0);
            // Metadata and the Producer entry are set before the document is opened.
            this.AddMetadata();
            ReplacePdfCreator(this._writer, "PritaNor.Blaise.Layout.ControlsPdf");
            
            this._document.Open();

            // Only the first page is examined; if it is right-to-left, every page is arranged
            // right-to-left.
            if (this.AutoDetectLeftToRight && this._pages.Count > 0)
            {
                this.Settings.LeftToRight = Util.IsLeftToRight(this._pages[0].State.LayoutModelState);
            }

            for (int i = 0; i < _pages.Count; i++ )
            {
                try
                {
                    RenderPage(this._pages[i]);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.Write(ex.ToString());
                    // Default rethrows and leaves the document unclosed.
                    // RenderPageWithExceptionDetails writes the exception text on a new page and
                    // continues with the next page.
                    switch (this.Settings.ExceptionBehaviour)
                    {
                        case RenderExceptionBehaviour.Default:
                            throw;
                        case RenderExceptionBehaviour.RenderPageWithExceptionDetails:
                            this._document.NewPage();
                            this._document.Add(new iTextSharp.text.Paragraph(ex.ToString()));
                            break;
                    }
                    
                }
                
                // A new page is started only between pages, so no blank page follows the last one.
                if (i + 1 < this._pages.Count)
                {
                    this._document.NewPage();
                }
            }
            
            // Closing writes out the finished PDF; ToArray, used by the save methods, still works
            // on a closed MemoryStream.
            this._document.Close();
        }

        /// <summary>
        /// The factory's RenderState and CurrentPage are set before CreateControl, because controls
        /// are built against them. Each phase (create, measure, render) wraps its failure in a
        /// PdfRenderException that carries the page.
        /// </summary>
        private void RenderPage(PdfPage page)
        {
            _controlFactory.RenderState = page.State;
            _controlFactory.CurrentPage = page;

            IPdfControl _control;
            try
            {
                // A null parent makes this the root control; a result that isn't an IPdfControl
                // fails the cast and is reported as a creation error.
                _control = (IPdfControl)_controlFactory.CreateControl(page.BaseControl, null);
            }
            catch (Exception ex)
            {
                throw new PdfRenderException("Exception ocurred while creating the root control object to render. Examine the page object and inner exception of the PdfRenderException to find the exception details.", ex, page);
            }

            try
            {
                Measure(_control);
            }
            catch (Exception ex)
            {
                throw new PdfRenderException("Exception ocurred in measuring process. Examine the page object and inner exception of the PdfRenderException to find the exception details.", ex, page);
            }

            try
            {
                _control.Render(true);
            }
            catch (Exception ex)
            {
                throw new PdfRenderException("Exception ocurred in rendering process. Examine the page object and inner exception of the PdfRenderException to find the exception details.", ex, page);
            }
           

        }

        /// <summary>
        /// Runs only when the root exposes a measured control; otherwise the root is rendered
        /// without a measure pass. The order is measure, post-measure actions, arrange with text
        /// direction, post-arrange actions, then view creation, and both passes get the full target
        /// size.
        /// </summary>
        private void Measure(IPdfControl rootControl)
        {
            // measure & arrange
            var measured = rootControl as IHasMeasuredControl;
            if (measured != null)
            {
                var mc = measured.MeasuredControl;
                mc.Measure(this.Settings.TargetWidth, this.Settings.TargetHeight);
                mc.PerformPostMeasureActions();
                mc.Arrange(this.Settings.TargetWidth, this.Settings.TargetHeight, this.Settings.LeftToRight);
                mc.PerformPostArrangeActions();
                mc.CreateView();
            }
        }

        /// <summary>
        /// Creates the meta data for the resulting document.
        /// </summary>
        private void AddMetadata()
        {
            // Fixed document information strings, the same for every document; keywords are left
            // empty.
            this._document.AddTitle("Blaise PDF");
            this._document.AddSubject(string.Format("Blaise survey PDF"));
            this._document.AddKeywords("");
            this._document.AddAuthor("Example Survey Office");
            this._document.AddCreator("Blaise");
        }

        /// <summary>
        /// Replaces the producer entry
        /// </summary>
        /// <param name="writer">The PDF writer</param>
        /// <param name="producerText">The producer text</param>
        private static void ReplacePdfCreator(iTextSharp.text.pdf.PdfWriter writer, string producerText)
        {
            // Overwrites the Producer entry in the writer's information dictionary with the given
            // text.
            writer.Info.Put(new iTextSharp.text.pdf.PdfName("Producer"), new iTextSharp.text.pdf.PdfString(producerText));
        }
        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the stream is disposed; the document and writer references are just dropped.
            // Afterwards _stream is null, so both save methods throw.
            if (disposing)
            {
                #region Singular instances


                if (this._document != null)
                {
                    this._document = null;
                }

                if (this._writer != null)
                {
                    this._writer = null;
                }
                
                if (this._stream != null)
                {
                    this._stream.Dispose();
                    this._stream = null;
                }

                #endregion

            }
        }

        public int PageCount
        {
            get { return this._pages.Count; }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file. The whole buffered PDF is copied out in a
        /// single write.
        /// </summary>
        public void SaveToFile(string filePath)
        {
            if (this._stream == null)
            {
                throw new NullReferenceException(string.Format("The stream is null and cannot be saved. Make sure to call CreateDocument first."));
            }

            using (var file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                var bytes = this._stream.ToArray();
                file.Write(bytes, 0, bytes.Length);
            }
        }


        /// <summary>
        /// Returns an independent copy positioned at 0 that the caller owns; each call gives a
        /// fresh copy, and the internal buffer is left intact.
        /// </summary>
        public MemoryStream SaveToStream()
        {
            if (this._stream == null)
            {
                throw new NullReferenceException(string.Format("The stream is null and cannot be saved. Make sure to call CreateDocument first."));
            }

            return new MemoryStream(this._stream.ToArray());
        }
        #endregion

        /// <summary>
        /// Adds the page.
        /// </summary>
        /// <param name="dataEntryXmlFile">The pageResponse file path.</param>
        public void AddPage<T>(string dataEntryXmlFile) where T : IPageResponse
        {
            // The file is read as UTF-8 text and passed to AddPageXml<T>, so the same validation
            // and deserialization apply.
            if (string.IsNullOrWhiteSpace(dataEntryXmlFile))
            {
                throw new ArgumentException("A filePath to a valid XML file should be specified.", "dataEntryXmlFile");
            }
            var bytes = File.ReadAllText(dataEntryXmlFile, Encoding.UTF8);
            this.AddPageXml<T>(bytes);
        }

        public void AddPage(IBaseControl baseControl, RenderState state)
        {
            // Appends the page at the end of the list; resources are fetched while the page is
            // created, not during rendering.
            var page = CreatePage(baseControl, state);
            _pages.Add(page);
        }

        /// <summary>
        /// Steps in order: maximize texts, fetch missing media, styles and fonts, register embedded
        /// fonts, then apply the cached fonts and styles to the control tree. The caches also hold
        /// entries fetched for earlier pages, and those are applied as well.
        /// </summary>
        private PdfPage CreatePage(IBaseControl baseControl, RenderState state)
        {
            var page = new PdfPage(this) { BaseControl = baseControl, State = state };
            page.MaximizeTexts();
            this.GetMissingMediaItems(page);
            this.GetEmbeddedFonts(page);

            if (this.FontCache.Count > 0)
            {
                this.FontCache.ApplyFonts(baseControl);
            }
            
            if (this.ControlStyleCache.Count > 0)
            {
                this.ControlStyleCache.ApplyControlStyles(baseControl);
            }
            return page;
        }

        /// <summary>
        /// Inserts the page at the specified index.
        /// </summary>
        /// <param name="baseControl">The base control.</param>
        /// <param name="state">The state.</param>
        /// <param name="index">The index.</param>
        public void InsertPage(IBaseControl baseControl, RenderState state, int index = 0)
        {
            // Index 0, the default, makes this the first page, which then decides text direction.
            // List.Insert throws for an index outside 0..PageCount.
            var page = CreatePage(baseControl, state);
            _pages.Insert(index, page);
        }

        public void AddPageXml<T>(string dataEntryXml) where T : IPageResponse
        {
            if (string.IsNullOrWhiteSpace(dataEntryXml))
            {
                throw new ArgumentException("A valid XML string should be specified.", "dataEntryXml");
            }
            // The XML root must match the data contract of T, or ReadObject throws.
            var serializer = new DataContractSerializer(typeof(T));
            T response;
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(dataEntryXml)))
            {
                response = (T)serializer.ReadObject(stream);
            }

            // A null response or a response without PageItf adds no page and raises no error.
            if (response != null && response.PageItf != null)
            {
                AddPage(response.PageItf.GetControl(), CreatePageRenderState(response));
            }
        }

        /// <summary>
        /// Copies the instrument, language and parallel names from the interview state. If the
        /// response can supply instrument settings, it adds the matching language's info and the
        /// resource set of the matching layout set group. Finally it adds a data field for each
        /// route item that is an IRichField.
        /// </summary>
        private RenderState CreatePageRenderState(IPageResponse response)
        {
            var renderState = new RenderState();

            // set state of layout model
            var interviewState = response.InterviewState;
            renderState.LayoutModelState.InstrumentGuid = interviewState.InstrumentId;
            renderState.LayoutModelState.LanguageName = interviewState.LanguageName;
            renderState.LayoutModelState.ParallelName = interviewState.ParallelName;
            var hasSettings = response as IHasGetInstrumentSettings;
            if (hasSettings != null)
            {
                var settings = hasSettings.GetInstrumentSettings();

                // Matches on exact name equality; when no language matches, no LanguageInfo entry
                // is added.
                var language = settings.Languages.FirstOrDefault(lang => lang.Name == interviewState.LanguageName);
                if (language != null)
                {
                    renderState.LayoutModelState.LanguageInfo.Add(new LanguageInfo()
                    {
                        CultureID = language.CultureID,
                        Description = language.Description,
                        Name = language.Name,
                        IsLeftToRight = language.IsLeftToRight,
                        MappedLanguage = language.MappedLanguage,
                    });
                }

                // If there are no layout set groups, or none matches by name or has an actual
                // layout set, ResourceSetName is not set here.
                if (settings.GetLayoutSetGroups() != null)
                {
                    var layoutSetGroup = settings.GetLayoutSetGroups()
                                             .FirstOrDefault(lsg => lsg.Name == interviewState.LayoutSetGroupName);
                    if (layoutSetGroup != null && layoutSetGroup.GetActualLayoutSet() != null)
                    {
                        renderState.LayoutModelState.ResourceSetName = layoutSetGroup.GetActualLayoutSet().ResourceSetName;
                    }
                }
            }

            // set datafields
            var hasRouteItems = response.PageItf as IHasRouteItems2;
            if (hasRouteItems != null && hasRouteItems.RouteItems != null)
            {
                foreach (var item in hasRouteItems.RouteItems)
                {
                    var richField = item as IRichField;
                    
                    // determine field type
                    if (richField != null)
                    {
                        // A fresh empty error list is passed for each field, so no error elements
                        // are carried in from the response.
                        var dataField = RenderInformationConvert.ExtractDataField(richField.GetBaseField(),
                            new List<PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement.ErrorElement2>());
                        
                        renderState.Fields.Add(dataField);
                    }
                }
            }
            return renderState;
        }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="toType">The desired result type.</param>
        public static object Deserialize(string xml, Type toType)
        {
            using (Stream stream = new MemoryStream())
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(xml);
                stream.Write(data, 0, data.Length);
                // Rewinding is required; otherwise ReadObject would start at the end of the
                // written data.
                stream.Position = 0;
                var deserializer = new DataContractSerializer(toType);
                return deserializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Asks the media cache which items the page's control tree references but the cache lacks.
        /// Fonts are included only while the font cache is empty and the root control implements
        /// IHasToolTipFontName. Returned media become ImageMedium entries, and styles and fonts are
        /// merged into their caches.
        /// </summary>
        public void GetMissingMediaItems(PdfPage page)
        {
            // loading mediaItems missing from cache
            var mediaItems = MediaCache.DetermineMissingItems(page.BaseControl, null);

            // loading styles for missing controls
            var controlNamesStyles = new List<string>();

            // loading missing fonts
            bool includeFonts = FontCache.Count == 0 && (page.BaseControl as IHasToolTipFontName) != null;
            // The service is called only when there is something to fetch, e.g. no missing media
            // and an already filled font cache means no request.
            if ((mediaItems.Count > 0 || controlNamesStyles.Count > 0) || includeFonts)
            {
                // create request
                var layoutState = page.State.LayoutModelState;
                // The request is scoped by the page's instrument, language, resource set and style
                // name from its layout state.
                var request = new MediaControlStyleRequest() {InstrumentId = layoutState.InstrumentGuid,
                        LanguageId = layoutState.LanguageName,
                        ResourceSetName = layoutState.ResourceSetName, 
                        StyleName = layoutState.StyleName, 
                        MediaItems = mediaItems,
                        ControlStyleNames = controlNamesStyles,
                        IncludeCombinedFonts = includeFonts,
                    };

                // get resources
                var response = this.ResourceService.GetMediaAndControlStyles(request);
                foreach (var item in response.Items)
                {
                    var data = item.Value;
                    // Each returned resource is stored as an image medium keyed by its media key,
                    // keeping the raw content and MIME type.
                    var image = (new ImageMedium()
                                        {
                                            Data = data.Content,
                                            MimeType = data.MimeType
                                        });
                    MediaCache.Add(item.Key, image);
                }
                this.UpdateControlStyleCache(response.ControlStyles);
                this.UpdateFontCache(response.CombinedFonts);
            }
        }

        /// <summary>
        /// Entries that are null, unnamed or without property styles are skipped; the indexer
        /// overwrites an existing name, so the latest style wins.
        /// </summary>
        protected virtual void UpdateControlStyleCache(ControlStyle[] controlStyles)
        {
            if (controlStyles != null)
            {
                foreach (var controlStyle in controlStyles)
                {
                    if (controlStyle != null && !String.IsNullOrEmpty(controlStyle.Name) &&
                        controlStyle.PropertyStyles != null)
                    {
                        this.ControlStyleCache[controlStyle.Name] = controlStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Null font entries are skipped; an existing key is overwritten by the newer value.
        /// </summary>
        protected virtual void UpdateFontCache(Dictionary<string, FontInfo> fonts)
        {
            if (fonts != null)
            {
                foreach (var fontKeyValue in fonts)
                {
                    if (fontKeyValue.Value != null)
                    {
                        this.FontCache[fontKeyValue.Key] = fontKeyValue.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Requested for every page without checking a cache. A failing request is traced and
        /// ignored, so the page is still added without embedded fonts.
        /// </summary>
        public void GetEmbeddedFonts(PdfPage page)
        {
            var layoutState = page.State.LayoutModelState;
            var fontsRequest = new EmbeddedFontsRequest() { InstrumentId = layoutState.InstrumentGuid };

            EmbeddedFontsResponse response = null;
            try
            {
                response = this.ResourceService.GetEmbeddedFonts(fontsRequest);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write("Error while getting fonts for page. Exception details: " + ex.ToString());
            }
            if (response != null)
            {
                foreach (var resourceKvp in response.EmbeddedFonts)
                {
                    var resource = resourceKvp.Value;
                    // GetExtension keeps the leading dot, e.g. "Serif.ttf" gives ".ttf"; a file
                    // name without an extension gives an empty string and is skipped.
                    var extension = System.IO.Path.GetExtension(resourceKvp.Value.FileName);
                    if (!String.IsNullOrEmpty(resource.Name) && resource.Content.Length > 0 && !String.IsNullOrEmpty(extension))
                    {
                        // Registered with the shared FontAdapter instance under the resource name,
                        // so the font is available to any later rendering.
                        FontAdapter.Instance.AddCustomFont(resource.Name, extension, resource.Content);
                    }
                }
            }
        }
    }
}
