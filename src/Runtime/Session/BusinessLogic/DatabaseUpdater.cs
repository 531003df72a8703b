/*
 * Collects session changes (add, update, remove, status) in memory and writes them to the session
 * database in batches. The first change into an empty buffer starts a one-shot timer. When the
 * timer fires, the buffer is detached and handed to a worker, and later changes go into a fresh
 * buffer. UpdateDatabase applies a batch, and its finally block advances the state machine
 * (Ready_Idle, Ready_Writing, Suspending, Suspended, Resuming). Suspend and Resume drive that
 * machine and wait on a reset event for any write in progress. One lock object guards the buffer,
 * the timer and the state.
 */
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Shared.Util;
using SessionInfo = PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects.SessionInfo;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class DatabaseUpdater : IUpdateDatabase
    {
        /// <summary>
        /// Delay in seconds before a timed write, read once from the MaxSessionSaveWaitTime app
        /// setting and cached. A missing key, a non-number, a value outside 1 to 3600 or a read
        /// exception gives 30; e.g. "45" gives 45, while "0" or "5000" give 30.
        /// </summary>
        private static int MaxSessionSaveWaitTime
        {
            get
            {
                if (_maxSessionSaveWaitTime.HasValue == false)
                {
                    // Retrieve MaxSessionSaveWaitTime from configuration
                    try
                    {
                        string maxSessionSaveWaitTimeConfig = ConfigurationManager.AppSettings["MaxSessionSaveWaitTime"];
                        int maxSessionSaveWaitTime;
                        if (maxSessionSaveWaitTimeConfig != null
                            && int.TryParse(maxSessionSaveWaitTimeConfig, out maxSessionSaveWaitTime)
                            && maxSessionSaveWaitTime > 0 && maxSessionSaveWaitTime <= 3600)
                        {
                            _maxSessionSaveWaitTime = maxSessionSaveWaitTime;
                        }
                    }
                    catch
                    {
                    }

                    // If still no correct MaxSessionSaveWaitTime is retrieved, use default value
                    if (_maxSessionSaveWaitTime.HasValue == false)
                    {
                        _maxSessionSaveWaitTime = 30;
                    }
                }
                return _maxSessionSaveWaitTime.Value;
            }
        }

        /// <summary>
        /// Shared instance built with the parameterless constructor, so its data-interface file
        /// name stays null until DataInterfaceFileName is set.
        /// </summary>
        internal static DatabaseUpdater Instance { get { return _instance; } }

        /// <summary>
        /// Cache for MaxSessionSaveWaitTime, where null means not yet read; it is static, so every
        /// updater shares one value.
        /// </summary>
        private static int? _maxSessionSaveWaitTime; //sec
        /// <summary>
        /// How long Suspend and Resume wait, in seconds, for a running write to signal completion
        /// before they throw TimeoutException.
        /// </summary>
        private static int _maxWriteDoneWaitTime = 120; //sec

        /// <summary>
        /// Guards _buffer, _timer, _updaterState and _dataInterfaceFileName; several methods take
        /// it again while already holding it, which Monitor locks allow.
        /// </summary>
        private object _lock = new object();
        private static DatabaseUpdater _instance = new DatabaseUpdater();

        /// <summary>
        /// Changes collected since the last write, or null when nothing is pending; writers detach
        /// it and set this to null, so new changes start a fresh buffer.
        /// </summary>
        private SessionStepDictionary _buffer;
        private DatabaseUpdaterState _updaterState;
        /// <summary>
        /// Pending one-shot write timer, or null when none is scheduled; StartTimer only creates
        /// one while this is null.
        /// </summary>
        private Timer _timer;
        private string _dataInterfaceFileName;
        /// <summary>
        /// Manual-reset event that Suspend and Resume reset before waiting; UpdateDatabase's
        /// finally block sets it once a Suspending or Resuming transition ends.
        /// </summary>
        private ManualResetEvent _writeDoneSignal = new ManualResetEvent(false);

        /// <summary>
        /// Raised after a non-silent batch with the ids of removed, added and updated sessions;
        /// status changes are not reported.
        /// </summary>
        internal event EventHandler<DatabaseUpdatedEventArgs> DatabaseUpdated;

        private DatabaseUpdater()
        {
        }

        internal DatabaseUpdater(string dataInterfaceFileName)
        {
            _dataInterfaceFileName = dataInterfaceFileName;
        }

        /// <summary>
        /// One-shot timer callback: clears and disposes the timer, then starts the write, so
        /// StartTimer can create a new one for the next buffer.
        /// </summary>
        public void TimerCompleted(object state)
        {
            Timer timer;
            lock (_lock)
            {
                timer = _timer;
                _timer = null;
            }
            // Disposed outside the lock; the field is already null, so the next StartTimer can
            // schedule a new timer.
            timer.Dispose();
            StartWriteData();
        }

        private void StartTimer()
        {
            lock (_lock)
            {
                // Schedules only when no timer exists, the updater is Ready_Idle and a buffer is
                // pending; UpdateDatabase calls this again after each write to cover changes that
                // arrived meanwhile.
                if (_timer == null && IsState(DatabaseUpdaterState.Ready_Idle) && _buffer != null)
                {
                    TimerCallback TimerDelegate = new TimerCallback(TimerCompleted);
                    _timer = new Timer(TimerDelegate);
                    // Due time is in milliseconds and the period is -1, so the callback fires
                    // once; the default 30 seconds gives 30000.
                    _timer.Change(1000 * MaxSessionSaveWaitTime, -1);
                }
            }
        }

        private SessionStepDictionary Buffer
        {
            get
            {
                // Reads without the lock first and locks only to create the buffer, checking again
                // inside so two threads never both create one; only that path starts the timer.
                SessionStepDictionary buffer = _buffer;
                if (buffer == null)
                {
                    lock (_lock)
                    {
                        if (_buffer == null)
                        {
                            _buffer = new SessionStepDictionary();
                        }
                        buffer = _buffer;
                    }
                    StartTimer();
                }
                // Raises the buffer's use count; UpdateDatabase calls WaitUntilNotInUse before it
                // reads the steps.
                buffer.IncreaseUseCount();
                return buffer;
            }
        }

        internal DatabaseUpdaterState State
        { 
            // Read without the lock; the private setter takes it, and callers in this class set
            // the state while already holding it.
            get
            {
                return _updaterState;
            }

            private set
            {
                lock (_lock)
                { 
                    _updaterState = value;
                }
            }
        }

        internal string DataInterfaceFileName 
        { 
            get
            {
                return _dataInterfaceFileName;
            }

            set
            {
                lock (_lock)
                { 
                    _dataInterfaceFileName = value;
                }
            }
        }


        internal void StartWriteData()
        {
            // Detaches the buffer and moves to Ready_Writing only when idle with at least one
            // change, so a timer firing while suspended or writing does nothing. The state stays
            // Ready_Writing until UpdateDatabase's finally block moves it on.
            SessionStepDictionary bufferToWrite = null;
            lock (_lock)
            {
                if (IsState(DatabaseUpdaterState.Ready_Idle) && _buffer != null && _buffer.Count > 0)
                {
                    bufferToWrite = _buffer;
                    State = DatabaseUpdaterState.Ready_Writing;
                    _buffer = null;
                }
            }

            // The worker starts outside the lock, so new changes can go into a fresh buffer while
            // this batch is written.
            if (bufferToWrite != null)
            {
                SessionDictionaryWorker worker = new SessionDictionaryWorker(this, bufferToWrite);
                worker.RunAsync();
            }
        }

        public void Remove(Guid Id)
        {
            // The id is not checked; every call records a removal step in the current buffer.
            Buffer.Remove(Id);
        }

        public void Add(SessionInfo info)
        {
            // A null info is ignored and neither creates a buffer nor starts the timer.
            if (info != null)
            {
                Buffer.Add(info);
            }
        }

        public void Update(SessionInfo info)
        {
            if (info != null)
            {
                Buffer.Update(info);
            }
        }

        public void UpdateStatus(Guid sessionId, SessionStatus status)
        {
            // Stores the status as the enum member's name, as returned by Enum.GetName.
            Buffer.UpdateStatus(new StatusInfo { Id = sessionId, Status = Enum.GetName(typeof(SessionStatus), status) });
        }

        public void Flush()
        {
            // Same swap as StartWriteData, but the write runs on the calling thread and silently,
            // so no DatabaseUpdated event is raised; a write error is rethrown here.
            SessionStepDictionary stepLocal = null;
            lock (_lock)
            {
                if (IsState(DatabaseUpdaterState.Ready_Idle) && _buffer != null && _buffer.Count > 0)
                {
                    stepLocal = _buffer;
                    State = DatabaseUpdaterState.Ready_Writing;
                    _buffer = null;
                }
            }

            if (stepLocal != null)
            {
                ((IUpdateDatabase)this).UpdateDatabase(stepLocal, true);
            }
        }

        internal void Suspend()
        {
            // Brings the updater to Suspended. From Ready_Idle with pending changes, AutoFlush
            // writes synchronously and the nested UpdateDatabase finally block sees Suspending and
            // sets Suspended, so no wait is needed.
            bool waitingRequired = false;
            lock (_lock)
            {
                switch (State)
                { 
                    case DatabaseUpdaterState.Ready_Idle:
                        if (_buffer != null && _buffer.Count > 0)
                        {
                            _writeDoneSignal.Reset(); 
                            State = DatabaseUpdaterState.Suspending;
                            AutoFlush();
                        }
                        else
                        {
                            State = DatabaseUpdaterState.Suspended;
                        }
                        break;
                    case DatabaseUpdaterState.Ready_Writing:
                        // Reset before the switch, so the wait below blocks until the running
                        // write's finally block sets Suspended.
                        _writeDoneSignal.Reset(); 
                        State = DatabaseUpdaterState.Suspending;
                        waitingRequired = true;
                        break;
                    case DatabaseUpdaterState.Suspending:
                        waitingRequired = true;
                        break;
                    case DatabaseUpdaterState.Suspended:
                        break;
                    case DatabaseUpdaterState.Resuming:
                        // Turns a pending resume back into a suspend, so the running write's
                        // finally block ends in Suspended.
                        State = DatabaseUpdaterState.Suspending;
                        waitingRequired = true;
                        break;
                }
            }

            // Waits outside the lock so the writing thread can take it in its finally block; the
            // limit of 120 seconds is passed as 120000 ms.
            if (waitingRequired 
                && _writeDoneSignal.WaitOne(_maxWriteDoneWaitTime * 1000) ==	false)
            {
                throw new TimeoutException(String.Format("Suspend: Timeout ({0} seconds) reached while finalizing write by database updater '{1}'.", _maxWriteDoneWaitTime, _dataInterfaceFileName));
            }
        }

        internal void Resume()
        {
            // Mirrors Suspend. From Suspended, pending changes are written synchronously and the
            // state ends Ready_Idle. If a suspend is still finishing, its running write is
            // redirected to end in Ready_Idle, and this call waits for it.
            bool waitingRequired = false;
            lock (_lock)
            {
                switch (State)
                {
                    case DatabaseUpdaterState.Ready_Idle:
                    case DatabaseUpdaterState.Ready_Writing:
                        break;
                    case DatabaseUpdaterState.Suspending:
                        State = DatabaseUpdaterState.Resuming;
                        waitingRequired = true;
                        break;
                    case DatabaseUpdaterState.Resuming:
                        waitingRequired = true;
                        break;
                    case DatabaseUpdaterState.Suspended:
                        if (_buffer != null && _buffer.Count > 0)
                        {
                            _writeDoneSignal.Reset(); 
                            State = DatabaseUpdaterState.Resuming;
                            AutoFlush();
                        }
                        else
                        {
                            State = DatabaseUpdaterState.Ready_Idle;
                        }
                        break;
                }
            }

            if (waitingRequired 
                && _writeDoneSignal.WaitOne(_maxWriteDoneWaitTime * 1000) ==	false)
            {
                throw new TimeoutException(String.Format("Resume: Timeout ({0} seconds) reached while finalizing write by database updater of '{1}'.", _maxWriteDoneWaitTime, _dataInterfaceFileName));
            }
        }

        private void AutoFlush()
        {
            // Writes whatever is buffered synchronously and silently while holding the lock. It
            // never sets the state itself; the nested UpdateDatabase finally block does. A write
            // error propagates out to the caller.
            lock (_lock)
            {
                if (_buffer != null && _buffer.Count > 0)
                {
                    SessionStepDictionary bufferToWrite = _buffer;
                    _buffer = null;
                    ((IUpdateDatabase)this).UpdateDatabase(bufferToWrite, true);
                }
            }
            
        }

        internal bool IsState(DatabaseUpdaterState state)
        {
            // Compares without taking the lock; callers in this class already hold it.
            return (_updaterState == state);
        }

        internal bool IsReadyState()
        {
            // True for both non-suspended states, Ready_Idle and Ready_Writing.
            return (_updaterState == DatabaseUpdaterState.Ready_Idle 
                || _updaterState == DatabaseUpdaterState.Ready_Writing);
        }

        /// <summary>
        /// Splits steps by type and applies them in the fixed order remove, add, update, status.
        /// The finally block always advances the state; a failed batch is dropped and its error
        /// rethrown to the caller once the timer is restarted.
        /// </summary>
        void IUpdateDatabase.UpdateDatabase(SessionStepDictionary steps, bool silent)
        {
            Exception writeError = null;
            try
            {
                if (steps != null)
                {
                    // Waits for the use count raised by the Buffer getter to clear before it reads
                    // the steps.
                    steps.WaitUntilNotInUse();
                    List<SessionInfo> addListLocal = new List<SessionInfo>();
                    List<SessionInfo> updateListLocal = new List<SessionInfo>();
                    List<StatusInfo> statusListLocal = new List<StatusInfo>();

                    List<Guid> removeIdsLocal = new List<Guid>();
                    List<Guid> addIdsLocal = new List<Guid>();
                    List<Guid> updateIdsLocal = new List<Guid>();

                    // Sorts steps by concrete type and keeps their ids for the event. Steps of
                    // other types are skipped, and add or update steps with a null SessionInfo are
                    // dropped.
                    foreach (SessionStep step in steps.Values)
                    {
                        UpdateSessionStep updateStep = step as UpdateSessionStep;
                        if (updateStep != null)
                        {
                            if (updateStep.SessionInfo != null)
                            {
                                updateListLocal.Add(updateStep.SessionInfo);
                                updateIdsLocal.Add(updateStep.SessionInfo.Id);
                            }
                        }
                        else
                        {
                            AddSessionStep addStep = step as AddSessionStep;
                            if (addStep != null)
                            {
                                if (addStep.SessionInfo != null)
                                {
                                    addListLocal.Add(addStep.SessionInfo);
                                    addIdsLocal.Add(addStep.SessionInfo.Id);
                                }
                            }
                            else
                            {
                                RemoveSessionStep removeStep = step as RemoveSessionStep;
                                if (removeStep != null)
                                {
                                    removeIdsLocal.Add(removeStep.Id);
                                }
                                else
                                {
                                    UpdateStatusStep updateStatsStep = step as UpdateStatusStep;
                                    if (updateStatsStep != null)
                                    {
                                        statusListLocal.Add(updateStatsStep.StatusInfo);
                                    }
                                }
                            }
                        }
                    }

                    // A batch with no usable steps opens no manager and raises no event.
                    if (addListLocal.Count > 0 || updateListLocal.Count > 0 || removeIdsLocal.Count > 0 || statusListLocal.Count > 0)
                    {
                        SessionDataFileHelper fileHelper = new SessionDataFileHelper();
                        // A new manager factory is built from the data-interface file name for
                        // every batch.
                        IManagerFactory managerFactory = fileHelper.CreateManagerFactory(_dataInterfaceFileName);
                        ISessionInfoManager sessionInfoManager = managerFactory.SessionInfoManager;

                        if (removeIdsLocal.Count > 0)
                        {
                            sessionInfoManager.Remove(removeIdsLocal, null);
                        }
                        else
                        {
                            // Empty categories become null, so event handlers get null rather than
                            // an empty list for them.
                            removeIdsLocal = null;
                        }

                        if (addListLocal.Count > 0)
                        {
                            sessionInfoManager.Add(addListLocal);
                        }
                        else
                        {
                            addIdsLocal = null;
                        }

                        if (updateListLocal.Count > 0)
                        {
                            sessionInfoManager.Update(updateListLocal);
                        }
                        else
                        {
                            updateIdsLocal = null;
                        }

                        if (statusListLocal.Count > 0)
                        {
                            sessionInfoManager.UpdateStatus(statusListLocal);
                        }

                        // The delegate is copied once, so a handler removed concurrently does not
                        // leave a null call.
                        EventHandler<DatabaseUpdatedEventArgs> handler = DatabaseUpdated;
                        if (!silent && handler != null)
                        {
                            handler(this, new DatabaseUpdatedEventArgs(removeIdsLocal, addIdsLocal, updateIdsLocal));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Kept rather than thrown, so the state transition and the timer restart below
                // still run.
                writeError = e;
            }
            finally
            {
                lock (_lock)
                {
                    // Ready_Writing becomes Ready_Idle. Suspending and Resuming first write any
                    // changes buffered during this batch, then settle and release waiters.
                    if (IsState(DatabaseUpdaterState.Ready_Idle) == false)
                    {
                        if (IsState(DatabaseUpdaterState.Ready_Writing))
                        {
                            State = DatabaseUpdaterState.Ready_Idle;
                        }
                        else if (IsState(DatabaseUpdaterState.Suspending))
                        {
                            AutoFlush();
                            State = DatabaseUpdaterState.Suspended;
                            // Releases a Suspend or Resume call that is waiting on the signal.
                            _writeDoneSignal.Set();
                        }
                        else if (IsState(DatabaseUpdaterState.Resuming))
                        {
                            AutoFlush();
                            State = DatabaseUpdaterState.Ready_Idle; 
                            _writeDoneSignal.Set();
                        }
                    }
                }
            }
            // Restarts the delay timer after a write in case changes accumulated in a
            // new buffer meanwhile.
            if (_timer == null)
            {
                StartTimer();
            }
            if (writeError != null)
            {
                // Rethrows with the original stack trace kept.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(writeError).Throw();
            }
        }
    }
}
