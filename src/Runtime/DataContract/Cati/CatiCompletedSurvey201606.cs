/*
 * Completed-survey record in its own namespace. It has the same members as
 * CatiCompletedSurvey201603, with a string override, and adds UpdateFieldData, a field-data
 * collection sent along with the completion.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class CatiCompletedSurvey201606 : ICatiCompletedSurvey, IHasOverrideDialResult, IHasUpdateFieldData
    {
        #region Implementation of ICatiCompletedSurvey

        [DataMember]
        public string MainPrimaryKeyValue { get; set; }

        [DataMember]
        public Guid CompletedInstrumentId { get; set; }

        [DataMember]
        public string InterviewerName { get; set; }

        [DataMember]
        public string ParallelName { get; set; }

        [DataMember]
        public EndReason EndReason { get; set; }

        #endregion

        #region Implementation of IHasOverrideDialResult

        [DataMember]
        public string OverrideDialResult { get; set; }

        #endregion

        #region Implementation of IHasUpdateFieldData

        /// <summary>
        /// Same CatiFieldDataCollection shape that CatiFieldDataResponse carries: field metadata
        /// plus the values of each record. It stays null when a payload omits it.
        /// </summary>
        [DataMember]
        public CatiFieldDataCollection UpdateFieldData { get; set; }

        #endregion
    }
}
