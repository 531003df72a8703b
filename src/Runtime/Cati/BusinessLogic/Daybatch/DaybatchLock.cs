/*
 * Keeps one reader-writer lock per instrument id in a process-wide table, so threads working on
 * the same instrument coordinate while different instruments never block each other. Each Start
 * call must be paired with its End call on the same thread. The scheduler pair takes the write
 * lock and also raises a busy flag others can poll.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    public static class DaybatchLock
    {
        #region Fields

        /// <summary>
        /// Locks are created on first use and never removed, so the table grows with each distinct
        /// instrument id.
        /// </summary>
        private static Dictionary<Guid, InstrumentLock> _locks = new Dictionary<Guid, InstrumentLock>();
        private static object _lockObject = new object();

        #endregion Fields

        #region Methods

        private static InstrumentLock GetInstrumentLock(Guid instrumentId)
        {
            // _lockObject guards only lookup and creation, so two threads asking for a new id get
            // the same InstrumentLock. Any waiting happens afterwards on that lock's
            // ReaderWriterLockSlim.
            lock (_lockObject)
            {
                if (!_locks.ContainsKey(instrumentId))
                {
                    _locks.Add(instrumentId, new InstrumentLock(instrumentId));
                }
                return _locks[instrumentId];
            }
        }

        public static void StartScheduler(Guid instrumentId)
        {
            GetInstrumentLock(instrumentId).StartScheduler();
        }

        public static void EndScheduler(Guid instrumentId)
        {
            GetInstrumentLock(instrumentId).EndScheduler();
        }

        public static bool SchedulerBusy(Guid instrumentId)
        {
            return GetInstrumentLock(instrumentId).SchedulerBusy;
        }

        public static void StartWrite(Guid instrumentId)
        {
            GetInstrumentLock(instrumentId).StartWrite();
        }

        public static void EndWrite(Guid instrumentId)
        {
            GetInstrumentLock(instrumentId).EndWrite();
        }

        public static bool HasWriteLock(Guid instrumentId)
        {
            return GetInstrumentLock(instrumentId).HasWriteLock;
        }

        public static void StartRead(Guid instrumentId)
        {
            GetInstrumentLock(instrumentId).StartRead();
        }

        public static void EndRead(Guid instrumentId)
        {
            GetInstrumentLock(instrumentId).EndRead();
        }

        #endregion Methods

        #region Nested Types

        private class InstrumentLock
        {
            #region Fields

            private Guid _instrumentId;
            /// <summary>
            /// The default ReaderWriterLockSlim forbids recursion. Re-entering on the same thread
            /// throws LockRecursionException, and exiting a lock the thread does not hold throws
            /// SynchronizationLockException.
            /// </summary>
            private ReaderWriterLockSlim _rwl = new ReaderWriterLockSlim();
            private bool _schedulerBusy;

            #endregion Fields

            #region Constructors

            public InstrumentLock(Guid instrumentId)
            {
                _instrumentId = instrumentId;
            }

            #endregion Constructors

            #region Properties

            public bool HasWriteLock
            {
                get
                {
                    // IsWriteLockHeld reports only the calling thread's ownership, so it is false
                    // while another thread writes.
                    return _rwl.IsWriteLockHeld;
                }
            }

            #endregion Properties

            #region Methods

            public void StartScheduler()
            {
                // Blocks until no reader or writer holds the instrument's lock; only then does
                // SchedulerBusy become true.
                StartWrite();
                _schedulerBusy = true;
            }

            public void EndScheduler()
            {
                EndWrite();
                _schedulerBusy = false;
            }

            public bool SchedulerBusy
            {
                get { return _schedulerBusy; }
            }

            public void StartWrite()
            {
                _rwl.EnterWriteLock();
            }

            public void EndWrite()
            {
                _rwl.ExitWriteLock();
            }

            public void StartRead()
            {
                _rwl.EnterReadLock();
            }

            public void EndRead()
            {
                _rwl.ExitReadLock();
            }

            #endregion Methods
        }

        #endregion Nested Types
    }
}
