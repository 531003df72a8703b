/*
 * The widest action reply, built on CatiResponse201606 with an ActionResult2 Result. It repeats
 * the ActionResponse201603 members and adds dialling state (call, dial and busy-dial counts, dial
 * result), the survey day window, the respondent's time zone and current time, and do-not-call
 * bounds, each alongside a matching IHas interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class ActionResponse201606 : 
        CatiResponse201606,
        IActionResponse,
        IHasTreatment,
        IHasCallNr,
        IHasDialNr,
        IHasBusyDials,
        IHasFirstSurveyDay,
        IHasLastSurveyDay,
        IHasSurveyDays,
        IHasDialResult,
        IHasTimeZoneInfo,
        IHasDoNotCallInfo
    {
        [DataMember]
        public ContinueActionKind NextAction { get; set; }

        [DataMember]
        public string NextActionMessage { get; set; }

        [DataMember]
        public Guid InstrumentId { get; set; }

        [DataMember]
        public string ParallelName { get; set; }

        [DataMember]
        public DataKey KeyValue { get; set; }

        [DataMember]
        public IEnumerable<UntypedFieldData> StartFields { get; set; }

        [DataMember]
        public string Treatment { get; set; }

        /// <summary>
        /// DataMember is not marked IsRequired, so a missing element leaves these ints at 0, which
        /// cannot be told apart from a real 0.
        /// </summary>
        [DataMember]
        public int CallNr { get; set; }

        [DataMember]
        public int DialNr { get; set; }

        [DataMember]
        public int BusyDials { get; set; }

        /// <summary>
        /// A missing day leaves DateTime.MinValue; the type has no null to mark a value that was
        /// not sent.
        /// </summary>
        [DataMember]
        public DateTime FirstSurveyDay { get; set; }

        [DataMember]
        public DateTime LastSurveyDay { get; set; }

        [DataMember]
        public string SurveyDays { get; set; }

        [DataMember]
        public string DialResult { get; set; }

        [DataMember]
        public string TimeZone { get; set; }

        [DataMember]
        public DateTime CurrentRespondentTime { get; set; }

        /// <summary>
        /// Plain ints with no unit or range checked here.
        /// </summary>
        [DataMember]
        public int DoNotCallBefore { get; set; }

        [DataMember]
        public int DoNotCallAfter { get; set; }
    }
}
