/*
 * Serializable record of a finished Cati survey: the main primary key value, the completed
 * instrument id, the interviewer, the parallel and the end reason, plus an optional dial-result
 * override.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2015/11")]
    public class CatiCompletedSurvey : ICatiCompletedSurvey, IHasOverrideDialResultAsInt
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

        #region Implementation of IHasOverrideDialResultAsInt

        /// <summary>
        /// Null means no override and stays distinct from 0; the other completed-survey records
        /// carry this value as a string.
        /// </summary>
        [DataMember]
        public int? OverrideDialResult { get; set; }

        #endregion
    }
}
