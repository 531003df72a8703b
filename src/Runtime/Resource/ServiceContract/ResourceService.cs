/*
 * Answers resource requests for instruments (resources, media, texts, media and font URLs,
 * embedded fonts and styles) by finding each instrument's resource file and handing the request to
 * a ResourceLogic built over it. Three service classes build on each other through inheritance,
 * and each one adds the operations of a newer contract interface to those it inherits. Each
 * operation rejects a null request, looks up the instrument's configuration by its id, and returns
 * a null response when no configuration exists. Some operations also take a file name that, when
 * it names an existing file, is used in place of the configured one. Version numbers are read from
 * virtual properties that the newest class overrides.
 */
using System;

using IResourceService20160319 = PritaNor.Blaise.Runtime.Resource.IServiceContract.IResourceService;
using IResourceService20151101 = PritaNor.Blaise.Runtime.Resource.IServiceContract.IResourceServiceNovember2015;
using IResourceService20130319 = PritaNor.Blaise.Runtime.Resource.IServiceContract.IResourceServiceMarch2013;
using ResourceLogic = PritaNor.Blaise.Runtime.Resource.BusinessLogic.ResourceLogic;
using ResourceConfigurationLogic = PritaNor.Blaise.Runtime.Configuration.BusinessLogic.ConfigurationLogic;
using IResourceConfiguration = PritaNor.Blaise.Runtime.Configuration.BusinessLogic.IInstrumentConfiguration;
using DataContract = PritaNor.Blaise.Runtime.DataContract;
using Version = PritaNor.Blaise.Runtime.DataContract.Common.State;
using System.IO;

namespace PritaNor.Blaise.Runtime.Resource.ServiceContract
{
    /// <summary>
    /// Holds an instrument's id, name and resource file location together with a ResourceLogic over
    /// that location; a new one is built for each lookup and none is kept.
    /// </summary>
    class InstrumentResourceLogic
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string ResourceDatabaseLocation { get; set; }

        public ResourceLogic ResourceLogic { get; set; }

        public InstrumentResourceLogic(Guid id, string name, string resourceDatabaseLocation)
        {
            this.Id = id;
            this.Name = name;
            this.ResourceDatabaseLocation = resourceDatabaseLocation;
            // The logic is built once here from the constructor argument, so setting
            // ResourceDatabaseLocation later does not rebuild it.
            this.ResourceLogic = new ResourceLogic(this.ResourceDatabaseLocation);
        }
    }

    public class ResourceServiceMarch2013 : IResourceService20130319
    {
        public ResourceServiceMarch2013()
        {
        }

        /// <summary>
        /// Unwraps the holder and gives null instead of throwing for an unknown instrument; each
        /// public operation turns that null into a null response.
        /// </summary>
        internal ResourceLogic GetResourceLogic(Guid id)
        {
            var instrumentResourceLogic = GetInstrumentResourceLogic(id);

            if (instrumentResourceLogic != null)
            {
                return instrumentResourceLogic.ResourceLogic;
            }

            return null;
        }

        private InstrumentResourceLogic GetInstrumentResourceLogic(Guid id)
        {
            // A new configuration logic is created on every call and nothing is cached here, so
            // each request repeats the configuration lookup.
            var configurationLogic = new ResourceConfigurationLogic();

            // The Guid is passed as its default string form, lowercase hex with hyphens, so the
            // configuration must be keyed in that form.
            IResourceConfiguration instrumentResourceConfiguration = configurationLogic.GetInstrumentConfiguration(id.ToString());

            if (instrumentResourceConfiguration != null)
            {
                // The configured ResourceFileName becomes the resource database location that the
                // ResourceLogic reads.
                return new InstrumentResourceLogic(id, instrumentResourceConfiguration.InstrumentName, instrumentResourceConfiguration.ResourceFileName);
            }

            return null;
        }

        public DataContract.Resource.ResourceResponse GetResources(DataContract.Resource.ResourceRequest request)
        {
            // Only a null request throws; an instrument id with no configuration ends in a null
            // response rather than an exception.
            if (request == null)
                throw new ArgumentNullException("request");

            DataContract.Resource.ResourceResponse response = null;

            ResourceLogic resourceLogic = GetResourceLogic(request.InstrumentId);

            if (resourceLogic != null)
            {
                response = resourceLogic.GetResources(request);
            }

            return response;
        }

        public DataContract.Resource.MediaResponse GetMedia(DataContract.Resource.MediaRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            DataContract.Resource.MediaResponse response = null;

            ResourceLogic resourceLogic = GetResourceLogic(request.InstrumentId);

            if (resourceLogic != null)
            {
                response = resourceLogic.GetMedia(request);
            }

            return response;
        }

        public DataContract.Resource.TextResponse GetTexts(DataContract.Resource.TextRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            DataContract.Resource.TextResponse response = null;

            ResourceLogic resourceLogic = GetResourceLogic(request.InstrumentId);

            if (resourceLogic != null)
            {
                response = resourceLogic.GetTexts(request);
            }

            return response;
        }
    }

    public class ResourceServiceNovember2015 : ResourceServiceMarch2013, IResourceService20151101
    {
        /// <summary>
        /// A caller-supplied file takes precedence over configuration. For example, a null, empty
        /// or missing path falls through to the id lookup, while an existing path is used directly
        /// and the instrument id is then ignored.
        /// </summary>
        internal ResourceLogic GetResourceLogic(Guid id, string fileName)
        {
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                return new ResourceLogic(fileName);
            }

            // Resolves to the inherited single-argument overload, which uses the configuration
            // lookup.
            return GetResourceLogic(id);
        }

        public DataContract.Resource.MediaResponse GetMedia2(DataContract.Resource.MediaRequest201511 request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            DataContract.Resource.MediaResponse response = null;

            ResourceLogic resourceLogic = GetResourceLogic(request.InstrumentId, request.FileName);

            if (resourceLogic != null)
            {
                response = resourceLogic.GetMedia(request);
            }

            return response;
        }

        /// <summary>
        /// Virtual so that a derived service can report its own version; GetVersionResponse reads
        /// these through virtual dispatch, so it reports the most derived values.
        /// </summary>
        protected virtual int CurrentMonth
        {
            get { return 11; }
        }

        protected virtual int CurrentYear
        {
            get { return 2015; }
        }

        /// <summary>
        /// The minimum version is written in directly and stays the same whichever subclass
        /// answers; only the current version follows the overridable properties.
        /// </summary>
        public Version.VersionResponse GetVersionResponse()
        {
            return new Version.VersionResponse
            {
                CurrentVersion = new Version.VersionInfo
                {
                    Month = CurrentMonth,
                    Year = CurrentYear,
                },
                MinimumVersion = new Version.VersionInfo
                {
                    Month = 3,
                    Year = 2013,
                },
            };
        }
    }

    public class ResourceService : ResourceServiceNovember2015, IResourceService20160319
    {
        public DataContract.Resource.MediaUrlsResponse GetMediaUrls(DataContract.Resource.MediaUrlsRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            DataContract.Resource.MediaUrlsResponse response = null;

            // Uses the instrument id only; unlike GetEmbeddedFonts and GetMedia2, this request's
            // file name, if any, is not consulted.
            ResourceLogic resourceLogic = GetResourceLogic(request.InstrumentId);

            if (resourceLogic != null)
            {
                response = resourceLogic.GetMediaUrls(request);
            }

            return response;
        }

        public DataContract.Resource.EmbeddedFontUrlsResponse GetEmbeddedFontUrls(DataContract.Resource.EmbeddedFontUrlsRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            DataContract.Resource.EmbeddedFontUrlsResponse response = null;

            ResourceLogic resourceLogic = GetResourceLogic(request.InstrumentId);

            if (resourceLogic != null)
            {
                response = resourceLogic.GetEmbeddedFontUrls(request);
            }

            return response;
        }

        public DataContract.Resource.EmbeddedFontsResponse GetEmbeddedFonts(DataContract.Resource.EmbeddedFontsRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            DataContract.Resource.EmbeddedFontsResponse response = null;

            // Uses the two-argument lookup, so an existing request.FileName overrides the
            // instrument's configured resource file.
            ResourceLogic resourceLogic = GetResourceLogic(request.InstrumentId, request.FileName);

            if (resourceLogic != null)
            {
                response = resourceLogic.GetEmbeddedFonts(request);
            }

            return response;
        }
        
        public DataContract.Resource.MediaControlStyleResponse GetMediaAndControlStyles(DataContract.Resource.MediaControlStyleRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            DataContract.Resource.MediaControlStyleResponse response = null;

            // Resolves the logic by instrument id alone, like GetMediaUrls.
            ResourceLogic resourceLogic = GetResourceLogic(request.InstrumentId);

            if (resourceLogic != null)
            {
                response = resourceLogic.GetMediaAndControlStyles(request);
            }

            return response;
        }

        /// <summary>
        /// Together with CurrentYear, replaces the base class values, so GetVersionResponse called
        /// on this class reports these numbers as the current version.
        /// </summary>
        protected override int CurrentMonth
        {
            get { return 6; }
        }

        protected override int CurrentYear
        {
            get { return 2016; }
        }
    }
}
