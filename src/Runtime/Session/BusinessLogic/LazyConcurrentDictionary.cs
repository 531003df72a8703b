/*
 * Concurrent dictionary that wraps each value in a Lazy, so a key's value is built once.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class LazyConcurrentDictionary<TKey, TValue> : ConcurrentDictionary<TKey, Lazy<TValue>>
    {
        public TValue LazyGetOrAdd(TKey key, Func<TKey, TValue> valueFactory)
        {
            // Under contention GetOrAdd may build several Lazy wrappers but stores one;
            // ExecutionAndPublication runs that one's factory once for all callers.
            return GetOrAdd(key,
                new Func<TKey, Lazy<TValue>>(
                    k => new Lazy<TValue>(() =>
                        valueFactory(k), LazyThreadSafetyMode.ExecutionAndPublication))).Value;
        }
    }
}
