/*
 * Query reply holding a page of rows as a DataTable, plus the total record and page counts and the
 * record range shown, with Result from CatiResponse2.
 */
using System.Data;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class QueryResponse :
        CatiResponse2,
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
