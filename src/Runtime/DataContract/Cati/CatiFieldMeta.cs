/*
 * Describes one field of a field-data collection by its name, function and data type, all as
 * strings that are not checked here.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class CatiFieldMeta : ICatiFieldMeta
    {
        [DataMember]
        public string FieldName { get; set; }

        [DataMember]
        public string Function { get; set; }

        [DataMember]
        public string DataType { get; set; }
    }
}
