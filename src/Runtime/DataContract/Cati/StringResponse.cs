/*
 * Response returning a sequence of strings, built on CatiResponse2 and published under a later
 * contract namespace than StreamResponse.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/03")]
    public class StringResponse : CatiResponse2
    {
        [DataMember]
        public IEnumerable<string> Strings { get; set; }
    }
}
