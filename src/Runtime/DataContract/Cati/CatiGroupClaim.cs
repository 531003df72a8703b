/*
 * Serializable claim listing Cati groups; a null or empty Groups list is not rejected here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class CatiGroupClaim
    {
        [DataMember]
        public List<CatiGroup> Groups { get; set; }
    }
}
