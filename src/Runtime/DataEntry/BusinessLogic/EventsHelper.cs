using PritaNor.Blaise.Runtime.ServerEvents.Publish.Shared;
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
  using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
  using PritaNor.Blaise.Runtime.DataContract.Common.State;
  using PritaNor.Blaise.Runtime.DataEntry2.ServerEvents;

  /// <summary>
  /// Builds interview and call-centre events; the notify methods have empty bodies and do nothing.
  /// </summary>
  internal static class EventsHelper
  {
    /// <summary>
    /// Starts false and can only be switched on; see the setter.
    /// </summary>
    private static bool _runsInClient = false;
    public static bool RunsInClient
    { 
      // One-way latch: assigning true sets it, assigning false is ignored, so once true it stays
      // true for the process.
      set
      {
        if (value && !_runsInClient)
          _runsInClient = value;
      }
      get
      {
        return _runsInClient;
      }
    }
    
    /// <summary>
    /// CreateEvent
    /// </summary>
    /// <param name="kind">DataEntryEventKind</param>
    /// <param name="interviewState">InterviewState</param>
    /// <returns>DataEntryEvent</returns>
    public static DataEntryEvent CreateEvent(DataEntryEventKind kind, InterviewState interviewState)
    {
      var evt = DataEntryEvent.Create(kind);
      // With a null interview state the event is returned with only its kind set.
      if (interviewState != null)
      {
        evt.InstrumentId = interviewState.InstrumentId;
        // RuleSessionId is parsed as a Guid; a null id gives Guid.Empty, while a non-null id that
        // is not a valid Guid makes Guid.Parse throw FormatException.
        evt.SessionId = (interviewState.RuleSessionId != null) ? Guid.Parse(interviewState.RuleSessionId) : Guid.Empty; 
      }
      return evt;
    }

    /// <summary>
    /// CreateEvent
    /// </summary>
    /// <param name="kind">CatiEventKind</param>
    /// <param name="mainInstrumentId">string</param>
    /// <param name="interviewState">InterviewState</param>
    /// <param name="interviewer">string</param>
    /// <param name="primaryKey">string</param>
    /// <returns>CatiEvent</returns>
    public static CatiEvent CreateEvent(CatiEventKind kind, string mainInstrumentId, InterviewState interviewState, string interviewer, string primaryKey)
    {
      var evt = CatiEvent.Create(kind);
      // Every identifying field, including the passed-in mainInstrumentId, interviewer and
      // primaryKey, is set only when interviewState is non-null; otherwise those arguments are
      // ignored.
      if (interviewState != null)
      {
        evt.MainInstrumentId = mainInstrumentId;
        evt.InstrumentId = interviewState.InstrumentId;
        evt.Interviewer = interviewer;
        evt.PrimaryKeyValue = primaryKey;
      }
      return evt;
    }

    /// <summary>
    /// Function determining whether we can send events (facilitates checks within Entry).
    /// </summary>
    /// <param name="serverPark">string</param>
    /// <returns>bool</returns>
    public static bool CanNotifyEvents(string serverPark)
    {
      // Always false for every server park, so callers that check this first never send events.
      return false;
    }

    /// <summary>
    /// NotifyEvent
    /// </summary>
    /// <param name="evt">IPublishedEvent</param>
    /// <param name="serverpark">string</param>
    /// <param name="useBuffering">bool</param>
    public static void NotifyEvent(IPublishedEvent evt, string serverpark, bool useBuffering = true)
    {
    }

    /// <summary>
    /// NotifyEvents
    /// </summary>
    /// <param name="evts">IEnumerable&lt;IPublishedEvent&lt;/param&gt;</param>
    /// <param name="serverpark">string</param>
    /// <param name="useBuffering">bool</param>
    public static void NotifyEvents(IEnumerable<IPublishedEvent> evts, string serverpark, bool useBuffering = true)
    {
    }
  }
}
