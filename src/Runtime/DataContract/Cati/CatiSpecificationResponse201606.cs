/*
 * Specification response built on CatiResponse201606, with an ActionResult2 Result.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [KnownType(typeof(CatiSpecification201606))]
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class CatiSpecificationResponse201606 : 
        CatiResponse201606,
        ICatiSpecificationResponse
    {
        #region Implementation of ICatiSpecificationResponse

        /// <summary>
        /// Declared as the concrete CatiSpecification201606, so the serializer knows the type from
        /// the declaration; GetSpecification hands it out as ICatiSpecification.
        /// </summary>
        [DataMember]
        public CatiSpecification201606 Specification { get; set; }

        public ICatiSpecification GetSpecification()
        {
            return Specification;
        }

        #endregion
    }
}
