using System;
using System.Collections.Concurrent;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    /// <summary>
    /// Marked Flags, but the values are a sequence, not bits: Resuming (3) equals Ready_Writing |
    /// Suspending, so test with equality rather than HasFlag.
    /// </summary>
    [Flags]
    internal enum DatabaseUpdaterState
    {
        /// <summary>
        /// Readey_Idle: ready, idle
        /// </summary>
        Ready_Idle = 0,

        /// <summary>
        /// Ready_Writing: ready, writing to store
        /// </summary>
        Ready_Writing = 1,

        /// <summary>
        /// Suspending: suspending, waiting for all writes to complete
        /// </summary>
        Suspending = 2,

        /// <summary>
        /// Resuming: resuming, waiting for all thread to be initialized
        /// </summary>
        Resuming = 3,

        /// <summary>
        /// Suspended: suspended, waiting for all writes to complete before reset
        /// </summary>
        Suspended = 4,
    }
}
