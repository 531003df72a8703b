/*
 * Keeps parsed instrument configurations in one process-wide dictionary, keyed by whatever string
 * the caller uses (ConfigurationLogic stores entries under ids and under names), and exposes it
 * through a single static instance. Each of the four instance methods takes the same static
 * _syncRoot lock, so readers and writers through them are serialized. SetInstrumentConfiguration
 * adds only when the key is absent, so replacing an entry needs InvalidateInstrumentConfiguration
 * first. GetConfigurations hands back a new list rather than the dictionary's own values.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Configuration.BusinessLogic
{
    public class ConfigurationCache
    {
        /// <summary>
        /// Created once when the type loads; every caller of Instance shares it and therefore
        /// shares the static Cache.
        /// </summary>
        private static ConfigurationCache _instance = new ConfigurationCache();
        /// <summary>
        /// A single lock object for all instances and methods; C# locks are re-entrant, so
        /// SetInstrumentConfiguration can call GetInstrumentConfiguration while already holding it.
        /// </summary>
        private static object _syncRoot = new object();

        /// <summary>
        /// A plain Dictionary; the methods of this class take _syncRoot before touching it,
        /// so calls from several threads at once through them are guarded.
        /// </summary>
        internal static Dictionary<string, InstrumentConfiguration> Cache { get; set; }

        static ConfigurationCache()
        {
            Cache = new Dictionary<string, InstrumentConfiguration>();
        }

        public static ConfigurationCache Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns null for an unknown key; a null key makes Dictionary.ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public virtual InstrumentConfiguration GetInstrumentConfiguration(string instrumentName)
        {
            lock (_syncRoot)
            {
                if(Cache.ContainsKey(instrumentName))
                {
                    return Cache[instrumentName];
                }

                return null;
            }
        }

        /// <summary>
        /// Removing a key that is absent is a no-op.
        /// </summary>
        public virtual void InvalidateInstrumentConfiguration(string instrumentName)
        {
            lock (_syncRoot)
            {
                if (Cache.ContainsKey(instrumentName))
                {
                    Cache.Remove(instrumentName);
                }
            }
        }

        /// <summary>
        /// Rejects a null configuration before locking, so null is never stored and a null from
        /// GetInstrumentConfiguration always means a miss.
        /// </summary>
        public virtual void SetInstrumentConfiguration(string instrumentName, InstrumentConfiguration configuration, string fileToMonitor)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("Invalid configuration");
            }

            lock (_syncRoot)
            {
                // First writer wins: if the key already exists, the new configuration is silently
                // dropped.
                if(GetInstrumentConfiguration(instrumentName) == null)
                {
                    Cache.Add(instrumentName, configuration);
                }
            }
        }

        /// <summary>
        /// The list is filled under the lock, so adding or removing entries later does not change
        /// it, though it holds the same configuration objects as the cache.
        /// </summary>
        public virtual List<IInstrumentConfiguration> GetConfigurations()
        {
            List<IInstrumentConfiguration> result = new List<IInstrumentConfiguration>();
            lock (_syncRoot)
            {
                foreach(InstrumentConfiguration config in Cache.Values)
                {
                    result.Add(config);
                }
            }

            return result;
        }
    }
}
