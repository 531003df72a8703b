/*
 * Buffers audit-trail events and session keys for one data store and writes them in batches. Each
 * add goes into the current buffer under a lock. A write starts when a caller sees the count pass
 * a threshold, or when a one-shot timer fires. StartWriteData swaps the full buffer for an empty
 * one and hands the old lists to a background worker. The _isWriting flag, which WriteData clears
 * in its finally block, keeps at most one write running per updater. Flush does the same swap but
 * writes on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;
using ConfigurationManager = PritaNor.Blaise.Shared.Util.ConfigurationManager;

namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    public class DatabaseUpdater : IWriteData
    {
        internal event EventHandler<DatabaseUpdatedEventArgs> DatabaseUpdated;
        /// <summary>
        /// True from the buffer swap until WriteData finishes; guarded by _lock.
        /// </summary>
        private bool _isWriting;
        private Timer _timer;

        private IAuditTrailBuffer _buffer;
        internal IAuditTrailBuffer Buffer
        {
            get { return this._buffer; }
        }

        /// <summary>
        /// Null means the default store; any other value is passed straight to
        /// CreateManagerFactory.
        /// </summary>
        private string _dataInterfaceFileName;
        internal string DataInterfaceFileName
        {
            get { return this._dataInterfaceFileName; }
        }

        private static readonly int _minEventsThreshold = 500;
        internal static int MinEventsThreshold
        {
            get { return _minEventsThreshold; }
        }

        private static readonly int _minKeysThreshold = 50;
        internal static int MinKeysThreshold
        {
            get { return _minKeysThreshold; }
        }

        private static int? _maxAuditTrailSaveWaitTime;
        /// <summary>
        /// Reads the MaxAuditTrailSaveWaitTime app setting once and caches the result. A whole
        /// number from 1 to 3600 seconds is used as given; anything else, including a missing or
        /// unreadable setting, gives 10.
        /// </summary>
        internal static int GetMaxAuditTrailSaveWaitTime()
        {
            if (!_maxAuditTrailSaveWaitTime.HasValue)
            {
                try
                {
                    string appSetting = ConfigurationManager.AppSettings["MaxAuditTrailSaveWaitTime"];
                    int n;
                    if (appSetting != null && int.TryParse(appSetting, out n) && n > 0 && n <= 3600)
                    {
                        _maxAuditTrailSaveWaitTime = n;
                    }
                }
                catch
                { };
            }
            if (!_maxAuditTrailSaveWaitTime.HasValue)
            {
                _maxAuditTrailSaveWaitTime = 10;
            }
            return _maxAuditTrailSaveWaitTime.Value;
        }

        private Timer Timer
        {
            get { return this._timer; }
            set { this._timer = value; }
        }

        /// <summary>
        /// Guards _buffer, _isWriting and Timer.
        /// </summary>
        private object _lock = new object();

        internal DatabaseUpdater(IAuditTrailBuffer buffer, string dataInterfaceFileName = null)
        {
            this._buffer = buffer;
            this._dataInterfaceFileName = dataInterfaceFileName;
        }

        internal int AddEventsToBuffer(List<EventInfo> events)
        {
            int noOfEvents = 0;

            lock (_lock)
            {
                //add events to buffer
                _buffer.Events.AddRange(events);

                if (!_isWriting)
                {
                    // Reports 0 while a write is running, so callers do not start another. The
                    // added events wait in the new buffer for the timer or a later add.
                    noOfEvents = _buffer.Events.Count;
                }

                // The first add after the last timer was cleared starts the countdown to a timed
                // write.
                if (Timer == null)
                {
                    StartTimer();
                }
            }

            return noOfEvents;
        }

        internal int AddKeyValueToBuffer(SessionInfo sessionInfo)
        {
            int noOfKeys = 0;

            lock (_lock)
            {
                _buffer.Keys.Add(sessionInfo);

                if (!_isWriting)
                {
                    noOfKeys = _buffer.Keys.Count;
                }

                if (Timer == null)
                {
                    StartTimer();
                }
            }

            return noOfKeys;
        }

        public void TimerCompleted(Object state)
        {
            // If a write is already running this does nothing, and buffered items wait for the
            // next trigger.
            StartWriteData();

            Timer timer = null;
            lock (_lock)
            {
                timer = Timer;
                // Clearing Timer under the lock lets the next add start a fresh timer.
                Timer = null;
            }
            timer.Dispose();
        }

        private void StartTimer()
        {
            TimerCallback tc = TimerCompleted;
            Timer = new Timer(tc);
            // The timer fires once, after the wait time in milliseconds (10 s gives 10000); a
            // period of -1 means it never repeats.
            Timer.Change(GetMaxAuditTrailSaveWaitTime() * 1000, -1);
        }

        internal void StartWriteData()
        {
            IEnumerable<EventInfo> eventsToWrite = null;
            IEnumerable<SessionInfo> keysToWrite = null;
            lock (_lock)
            {
                if (!_isWriting)
                {
                    if (_buffer.Events.Count > 0 || _buffer.Keys.Count > 0)
                    {
                        if (_buffer.Events.Count > 0) eventsToWrite = _buffer.Events;
                        if (_buffer.Keys.Count > 0) keysToWrite = _buffer.Keys;
                        // Set inside the same lock as the swap, so concurrent adds return 0 and no
                        // second worker starts.
                        _isWriting = true;

                        // replace buffer because the writing is done in a seperate thread.
                        _buffer = new AuditTrailBuffer();
                    }
                }
            }
            if (eventsToWrite != null || keysToWrite != null)
            {
                var worker = new EventDataWorker(this, eventsToWrite, keysToWrite);
                worker.RunAsync();
            }
        }

        void IWriteData.WriteData(IEnumerable<EventInfo> eventsToWrite, IEnumerable<SessionInfo> keysToWrite)
        {
            WriteData(eventsToWrite, keysToWrite);
        }

        private void WriteData(IEnumerable<EventInfo> eventsToWrite, IEnumerable<SessionInfo> keysToWrite)
        {
            try
            {
                if (eventsToWrite != null || keysToWrite != null)
                {
                    var dm = AuditTrailDataFileHelper.CreateManagerFactory(DataInterfaceFileName);
                    if (eventsToWrite != null)
                    {
                        dm.EventInfoManager.Add(eventsToWrite);
                    }
                    if (keysToWrite != null)
                    {
                        dm.SessionInfoManager.Add(keysToWrite);
                    }

                    // Raised only after both adds succeed; if either fails, control goes to the
                    // catch block and the event is not raised.
                    if (this.DatabaseUpdated != null)
                    {
                        this.DatabaseUpdated(this, new DatabaseUpdatedEventArgs(eventsToWrite, keysToWrite));
                    }
                }

            }
            catch (Exception e)
            {
                // Errors are traced, not rethrown, so neither the worker nor a Flush caller sees
                // them.
                System.Diagnostics.Trace.TraceError("WriteData: {0}", e.Message);
            }
            finally
            {
                lock (_lock)
                {
                    // Cleared even on failure, so later writes are not blocked.
                    _isWriting = false;
                }
            }
         }

        public void Flush()
        {
            IEnumerable<EventInfo> eventsToWrite = null;
            IEnumerable<SessionInfo> keysToWrite = null;

            lock (_lock)
            {
                // While a background write is running, Flush writes nothing and leaves the buffer
                // in place.
                if (!_isWriting)
                {
                    if (_buffer.Events.Count > 0)
                    {
                        eventsToWrite = _buffer.Events;
                        _isWriting = true;
                    }

                    if (_buffer.Keys.Count > 0)
                    {
                        keysToWrite = _buffer.Keys;
                        _isWriting = true;
                    }

                    // The buffer is replaced even when it is empty; in that case _isWriting stays
                    // false and no write follows.
                    _buffer = new AuditTrailBuffer();
                }
            }

            if (eventsToWrite != null || keysToWrite != null)
            {
                WriteData(eventsToWrite, keysToWrite);
            }
        }
    }
}
