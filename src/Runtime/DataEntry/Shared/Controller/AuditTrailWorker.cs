/*
 * Sends a batch of audit-trail events to AuditTrailLogic on a BackgroundWorker thread, so the
 * caller is not held up. A worker is built either from timestamped in-memory events, which are
 * turned into EventInfo strings inside the background job, or from EventInfo items that are passed
 * on unchanged. RunAsync starts the job, and the DoWork handler wired in each constructor does the
 * work.
 */
namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Runtime.AuditTrail.Events;
    using PritaNor.Blaise.Runtime.ClientLogic;
    using PritaNor.Blaise.Runtime.DataConversion;
    using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
    using PritaNor.Blaise.Runtime.DataContract.Resource;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

    internal class AuditTrailWorker
    {
        System.ComponentModel.BackgroundWorker _worker;
        List<TimedAuditTrailEvent> _events;
        IList<EventInfo> _datacontractEvents;
        AuditTrailLogic _logic;
        Guid _instrumentId;
        string _ruleSessionId;

        internal AuditTrailWorker(List<TimedAuditTrailEvent> events, AuditTrailLogic logic, Guid instrumentId, string ruleSessionId)
        {
            this._events = events;
            this._logic = logic;
            this._instrumentId = instrumentId;
            this._ruleSessionId = ruleSessionId;

            _worker = new BackgroundWorker()
            {
                WorkerReportsProgress = false,
                WorkerSupportsCancellation = false,
            };

            _worker.DoWork += _worker_DoWork;
        }

        internal AuditTrailWorker(IList<EventInfo> events, AuditTrailLogic logic, Guid instrumentId, string ruleSessionId)
        {
            this._datacontractEvents = events;
            this._logic = logic;
            this._instrumentId = instrumentId;
            this._ruleSessionId = ruleSessionId;

            _worker = new BackgroundWorker()
            {
                WorkerReportsProgress = false,
                WorkerSupportsCancellation = false,
            };

            _worker.DoWork += _worker_DoWork;
        }

        /// <summary>
        /// Runs on the worker thread. Conversion happens only when the worker was built from timed
        /// events, and its result is stored in _datacontractEvents.
        /// </summary>
        void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_datacontractEvents == null && _events != null)
            {
                _datacontractEvents = new List<EventInfo>();
                // One wrapper serves every event, and its AuditTrailEvent is overwritten before
                // each string is taken.
                AuditTrailEventWrapper eventWrapper = new AuditTrailEventWrapper();
                foreach (TimedAuditTrailEvent item in _events)
                {
                    // A failure while serializing one event is swallowed, so the remaining events
                    // are still converted and sent.
                    try
                    {
                        // Entries without an Event are dropped, so the sent list can be shorter
                        // than the input.
                        if (item.Event != null)
                        {
                            eventWrapper.AuditTrailEvent = item.Event;

                            _datacontractEvents.Add(new EventInfo()
                            {
                                TimeStamp = item.TimeStamp,
                                Content = eventWrapper.GetAuditTrailEventString(false)
                            });
                        }
                    }
                    catch (Exception)
                    {
                        //shouldn't occur 
                    }
                }
            }

            _logic.AddEventsAsync(_instrumentId, _ruleSessionId, _datacontractEvents);
        }

        public void RunAsync()
        {
            _worker.RunWorkerAsync();
        }
    }
}
