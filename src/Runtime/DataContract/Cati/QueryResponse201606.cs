/*
 * Same query reply as QueryResponse, but built on CatiResponse201606 and in its own namespace, so
 * its Result and paging values are serialized under that contract.
 */
using System.Data;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class QueryResponse201606 :
        CatiResponse201606,
        IQueryResponse
    {
        [DataMember]
        public DataTable Table { get; set; }

        [DataMember]
        public int TotalRecords { get; set; }

        [DataMember]
        public int TotalPages { get; set; }

        [DataMember]
        public int RecordFrom { get; set; }

        [DataMember]
        public int RecordTo { get; set; }
    }
}
