/*
 * Abstract base with the same Result type as CatiResponse2, ActionResult2, but with its own
 * namespace and KnownType list, which also names VoidResponse.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [KnownType(typeof(ActionResponse201606))]
    [KnownType(typeof(CatiFieldDataResponse))]
    [KnownType(typeof(QueryResponse201606))]
    [KnownType(typeof(SummaryResponse201606))]
    [KnownType(typeof(CatiSpecificationResponse201606))]
    [KnownType(typeof(VoidResponse))]
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public abstract class CatiResponse201606 : ICatiResponse
    {
        /// <summary>
        /// Skipped on deserialization, so a payload without Result yields null.
        /// </summary>
        protected CatiResponse201606()
        {
            Result = new ActionResult2();
        }

        [DataMember]
        public ActionResult2 Result { get; set; }

        public IActionResult GetResult() { return Result; }
    }
}
