/*
 * Abstract Cati response base that holds an ActionResult and lists, through KnownType, the
 * subclasses the serializer may find in its place.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [KnownType(typeof(StreamResponse))]
    [KnownType(typeof(ActionResponse))]
    [KnownType(typeof(VoidResponse))]
    [KnownType(typeof(SummaryResponse))]
    [KnownType(typeof(CatiSpecificationResponse))]
    [DataContract(Namespace = "http://www.survey.example/cati/2015/11")]
    public abstract class CatiResponse : ICatiResponse
    {
        /// <summary>
        /// DataContractSerializer does not run constructors, so this default only applies to
        /// objects built in code; a deserialized payload without Result leaves it null.
        /// </summary>
        protected CatiResponse()
        {
            Result = new ActionResult();
        }

        [DataMember]
        public ActionResult Result { get; set; }

        public IActionResult GetResult() { return Result; }
    }
}
