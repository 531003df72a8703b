/*
 * Maps a data store file name to its DatabaseUpdater. Each value is wrapped in an
 * ExecutionAndPublication Lazy, so only one factory call runs per key even when GetOrAdd races.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    class DatabaseUpdaterDictionary : LazyConcurrentDictionary<string, DatabaseUpdater>
    { }

    class LazyConcurrentDictionary<TKey, TValue> : ConcurrentDictionary<TKey, Lazy<TValue>>
    {
        public TValue LazyGetOrAdd(TKey key, Func<TKey, TValue> valueFactory)
        {
            return GetOrAdd(key, k => new Lazy<TValue>(() => valueFactory(k), LazyThreadSafetyMode.ExecutionAndPublication)).Value;
        }
    }
}
