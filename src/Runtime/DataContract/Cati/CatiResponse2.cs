/*
 * Abstract base parallel to CatiResponse, but with an ActionResult2 Result and its own namespace
 * and KnownType list.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [KnownType(typeof(ActionResponse201603))]
    [KnownType(typeof(QueryResponse))]
    [KnownType(typeof(SummaryResponse201603))]
    [KnownType(typeof(CatiSpecificationResponse201603))]
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public abstract class CatiResponse2 : ICatiResponse
    {
        /// <summary>
        /// Only objects built in code get this default; deserialization does not run it.
        /// </summary>
        protected CatiResponse2()
        {
            Result = new ActionResult2();
        }

        [DataMember]
        public ActionResult2 Result { get; set; }

        public IActionResult GetResult() { return Result; }
    }
}
