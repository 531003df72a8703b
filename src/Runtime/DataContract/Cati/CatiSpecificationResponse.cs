/*
 * Response carrying a Cati specification, with Result inherited from CatiResponse.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [KnownType(typeof(CatiSpecification))]
    [DataContract(Namespace = "http://www.survey.example/cati/2015/11")]
    public class CatiSpecificationResponse : 
        CatiResponse,
        ICatiSpecificationResponse
    {
        #region Implementation of ICatiSpecificationResponse

        /// <summary>
        /// Typed as the interface, so the serializer relies on the KnownType entry above to write
        /// and read a CatiSpecification here.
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
