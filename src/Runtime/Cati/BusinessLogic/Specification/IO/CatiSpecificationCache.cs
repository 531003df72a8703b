/*
 * Keeps deserialized CATI specifications in one process-wide MemoryCache keyed by instrument id,
 * reached through the static Instance. GetSpecification serves a cached entry, or, on a miss or a
 * newer install date, loads the specification's XML file and stores it through SetSpecification.
 * InvalidateCache drops an entry so the next GetSpecification reloads it. Writes and removals lock
 * a shared sync object; reads do not.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO
{
    public class CatiSpecificationCache
    {
        private const string MemCacheName = "CatiSpecificationCache";

        private static CatiSpecificationCache _instance;
        private static object _syncRoot;

        private static IDictionary<string, DateTime> _lastCacheUpdate;
        private static MemoryCache Cache { get; set; }

        static CatiSpecificationCache()
        {
            _instance = new CatiSpecificationCache();
            _syncRoot = new object();
            _lastCacheUpdate = new Dictionary<string, DateTime>();
            Cache = new MemoryCache(MemCacheName);
        }

        public static CatiSpecificationCache Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// True only when a last-update time is recorded for the instrument and its install date,
        /// converted to UTC, is later than that time; with no record it returns false.
        /// </summary>
        private bool InstrumentReinstalled(IInstrumentConfiguration config)
        {
            if (_lastCacheUpdate.ContainsKey(config.InstrumentId))
            {
                return config.InstallDate.ToUniversalTime() > _lastCacheUpdate[config.InstrumentId];
            }
            return false;
        }

        public virtual ICatiSpecification GetSpecification(IInstrumentConfiguration config)
        {
            var spec = (ICatiSpecification) Cache.Get(config.InstrumentId);
            if (spec == null || InstrumentReinstalled(config))
            {
                try
                {
                    spec = SpecificationXmlSerializer.DeserializeXmlFile(config.CatiSpecificationFileName, false);

                }
                catch (Exception e)
                {
                    // An empty or missing file name marks a non-CATI instrument and gets the
                    // NoCatiInstrument code; any other failure is reported as a read error with
                    // the original exception attached.
                    if (string.IsNullOrEmpty(config.CatiSpecificationFileName))
                        throw new CatiException("Instrument is not a CATI instrument", e, CatiException.NoCatiInstrument);

                    throw new CatiException("Error while reading CATI specification", e);
                }
                SetSpecification(config.InstrumentId, spec,
                                 config.CatiSpecificationFileName);
            }
            return spec;
        }

     
        public virtual void InvalidateCache(string instrumentId)
        {
            lock (_syncRoot)
            {
                if (Cache.Contains(instrumentId))
                    Cache.Remove(instrumentId);
            }
        }

        public virtual void SetSpecification(string instrumentId, ICatiSpecification specification, string fileToMonitor)
        {
            // Null is rejected before the lock is taken, so no null entry reaches the cache.
            if (specification == null)
                throw new ArgumentNullException("Invalid configuration");
            lock (_syncRoot)
            {
                Cache.Add(instrumentId, specification);
            }
        }
    }
}
