/*
 * Serializable reply to a Cati action. It inherits Result from CatiResponse and adds the next step
 * to take with its message, the instrument id, the parallel name, the data key and the start field
 * values.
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
    /// <summary>
    /// Peers match messages by this namespace, so changing it stops existing payloads from
    /// deserializing.
    /// </summary>
    [DataContract(Namespace = "http://www.survey.example/cati/2015/11")]
    public class ActionResponse : 
        CatiResponse,
        IActionResponse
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
    }
}
