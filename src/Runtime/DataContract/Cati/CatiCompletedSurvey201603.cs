/*
 * Same completed-survey record as CatiCompletedSurvey in its own namespace, except that the
 * dial-result override is typed as a string and goes with IHasOverrideDialResult.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class CatiCompletedSurvey201603 : ICatiCompletedSurvey, IHasOverrideDialResult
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

        /// <summary>
        /// Moving an override between this record and CatiCompletedSurvey needs a conversion
        /// between int and string; null means no override.
        /// </summary>
        [DataMember]
        public string OverrideDialResult { get; set; }

        #endregion
    }
}
