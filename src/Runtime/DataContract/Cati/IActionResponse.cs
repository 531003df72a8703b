/*
 * Response to an action, naming the instrument and case key, the next step with an optional
 * message, the parallel name and the start field values.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
    using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
    using System;
    using System.Collections.Generic;

    public interface IActionResponse : ICatiResponse, IHasGetResult
    {
        Guid InstrumentId { get; set; }
        DataKey KeyValue { get; set; }
        /// <summary>
        /// Stop and Next alias None and StartSurvey, so either name gives the same value.
        /// </summary>
        ContinueActionKind NextAction { get; set; }
        string NextActionMessage { get; set; }
        string ParallelName { get; set; }
        IEnumerable<UntypedFieldData> StartFields { get; set; }
    }
}
