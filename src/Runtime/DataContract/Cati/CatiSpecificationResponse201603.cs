/*
 * Response carrying a Cati specification in its own namespace, with an ActionResult2 Result from
 * CatiResponse2.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [KnownType(typeof(CatiSpecification201603))]
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class CatiSpecificationResponse201603 : 
        CatiResponse2,
        ICatiSpecificationResponse
    {
        #region Implementation of ICatiSpecificationResponse

        /// <summary>
        /// Declared as the interface, so the KnownType entry above is what lets a
        /// CatiSpecification201603 travel in it.
        /// </summary>
        [DataMember]
        public ICatiSpecification Specification { get; set; }

        public ICatiSpecification GetSpecification()
        {
            return Specification;
        }

        #endregion
    }
}
