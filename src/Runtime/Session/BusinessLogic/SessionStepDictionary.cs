using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    /// <summary>
    /// Keeps track of session operations in the database that need to take place, these steps can be executed (stepped through).
    /// </summary>
    internal class SessionStepDictionary : ConcurrentDictionary<Guid, SessionStep>
    {
        /// <summary>
        /// Records the number of steps that are in use.
        /// </summary>
        private int _useCount;

        /// <summary>
        /// The event fired when there are no more steps in use.
        /// </summary>
        private AutoResetEvent _autoEvent;

        /// <summary>
        /// Increase the use count.
        /// </summary>
        internal void IncreaseUseCount()
        {
            // Every Add, Update, UpdateStatus and Remove decrements the use count in finally, so
            // each call must be preceded by one IncreaseUseCount.
            lock (_lock)
            {
                _useCount++;
            }
        }

        /// <summary>
        /// Decrease the use count.
        /// </summary>
        internal void DecreaseUseCount()
        {
            lock (_lock)
            {
                _useCount--;
                // Only a waiter registered by WaitUntilNotInUse is signalled. The count can go
                // below zero if a decrement has no matching increase.
                if (_useCount <= 0 && _autoEvent != null)
                {
                    _autoEvent.Set();
                    _autoEvent = null;
                }
            }
        }

        /// <summary>
        /// Removes sessioninfo from sessioninfo dictionary
        /// </summary>
        /// <param name="Id">session id</param>
        public void Remove(Guid Id)
        {
            try
            {
                // Create an item to remove
                RemoveSessionStep step = new RemoveSessionStep { Id = Id };

                // Add to the database
                SessionStep value = this.AddOrUpdate(Id, key => step,
            (key, existingVal) =>
            {
                AddSessionStep addStep = existingVal as AddSessionStep;
                if (addStep != null)
                {
                    return null;
                }

                return step;
            });
            }
            finally
            {
                DecreaseUseCount();
            }
        }

        /// <summary>
        /// Adds sessioninfo to dictionary
        /// </summary>
        /// <param name="info">session info</param>
        public void Add(SessionInfo info)
        {
            try
            {
                // Create an item to add
                AddSessionStep step = new AddSessionStep { SessionInfo = info };

                // Add to the database
                SessionStep value = this.AddOrUpdate(info.Id, key => step, (key, existingVal) => step);
            }
            finally
            {
                DecreaseUseCount();
            }
        }

        /// <summary>
        /// Updates sessioninfo to dictionary
        /// </summary>
        /// <param name="info">session info</param>
        public void Update(SessionInfo info)
        {
            try
            {
                // Create an item to update
                UpdateSessionStep step = new UpdateSessionStep { SessionInfo = info };

                // Update to the database
                SessionStep value = this.AddOrUpdate(step.SessionInfo.Id, key => step,
            (key, existingVal) =>
            {
                SessionInfoStep existingInfoStep = existingVal as SessionInfoStep;
                if (existingInfoStep != null)
                {
                    existingInfoStep.SessionInfo = step.SessionInfo;
                    return existingInfoStep;
                }
                UpdateStatusStep existingStatusStep = existingVal as UpdateStatusStep;
                if (existingStatusStep != null)
                {
                    // A pending status change is carried into the newer full update so that it is
                    // not lost. If the info is not a SessionInfo3, the pending status step is kept
                    // and this update is dropped.
                    SessionInfo3 info3 = step.SessionInfo as SessionInfo3;
                    if (info3 != null)
                    {
                        info3.Status = existingStatusStep.StatusInfo.Status;
                        return step;
                    }
                }
                return existingVal;
            });
            }
            finally
            {
                DecreaseUseCount();
            }
        }

        /// <summary>
        /// Updates sessioninfo to dictionary
        /// </summary>
        /// <param name="info">session info</param>
        public void UpdateStatus(StatusInfo info)
        {
            try
            {
                // Create an item to update
                UpdateStatusStep step = new UpdateStatusStep { StatusInfo = info };
                // Update to the database
                SessionStep value = this.AddOrUpdate(step.StatusInfo.Id, key => step,
                (key, existingVal) =>
                {
                    SessionInfoStep existingInfoStep = existingVal as SessionInfoStep;
                    // A status change is folded into a pending add or update of a SessionInfo3. In
                    // that case no separate status step is queued.
                    if (existingInfoStep != null && existingInfoStep.SessionInfo is SessionInfo3)
                    {
                        (existingInfoStep.SessionInfo as SessionInfo3).Status = info.Status;
                        return existingInfoStep;
                    }
                    UpdateStatusStep existingStatusStep = existingVal as UpdateStatusStep;
                    if (existingStatusStep != null)
                    {
                        existingStatusStep.StatusInfo.Status = info.Status;
                        return existingStatusStep;
                    }
                    // Any other pending step, such as a remove, is kept as it is, and this status
                    // change is discarded.
                    return existingVal;
                });
            }
            finally
            {
                DecreaseUseCount();
            }
        }

        /// <summary>
        /// Mute to guarantee the thread is safe.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Waits until there are no more steps in use.
        /// </summary>
        public void WaitUntilNotInUse()
        {
            // An event is created or shared under the lock, but the wait happens outside it, so
            // decrements can still run and signal it. With no steps in use, it returns at once.
            AutoResetEvent autoEvent = null;
            lock (_lock)
            {
                if (_useCount > 0)
                {
                    if (_autoEvent == null)
                    {
                        _autoEvent = new AutoResetEvent(false);
                    }
                    autoEvent = _autoEvent;
                }
            }

            if (autoEvent != null)
            {
                autoEvent.WaitOne();
                // Pass the signal on to any other thread waiting on the same event.
                autoEvent.Set();
            }
        }
    }
}
