/*
 * Keeps one IntervalScheduler per instrument id in a static dictionary and starts it on request.
 * The lock makes the lookup, insert and Start one step across threads.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler
{
    public static class BackgroundScheduler
    {
        private static object _lock = new object();
        private static Dictionary<Guid, IntervalScheduler> _schedulers = 
            new Dictionary<Guid, IntervalScheduler>();

        public static void Schedule(Guid instrumentId)
        {
            lock (_lock)
            {
                if (!_schedulers.ContainsKey(instrumentId))
                {
                    _schedulers.Add(instrumentId, new IntervalScheduler(instrumentId));
                }

                // Start is called on every request, so a repeated call for the same id reaches the
                // same existing instance.
                _schedulers[instrumentId].Start();
            }
        }
    }
}
