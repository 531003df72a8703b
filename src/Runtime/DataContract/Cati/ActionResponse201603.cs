/*
 * Carries the same action reply as ActionResponse, but in its own contract namespace and built on
 * CatiResponse2, so its inherited Result is an ActionResult2 rather than an ActionResult.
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
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class ActionResponse201603 : 
        CatiResponse,
        IActionResponse,
        IHasTreatment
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

        /// <summary>
        /// Extra member exposed through IHasTreatment. ActionResponse has no such element, so a
        /// payload of that type never fills it.
        /// </summary>
        [DataMember]
        public string Treatment { get; set; }
    }
}
