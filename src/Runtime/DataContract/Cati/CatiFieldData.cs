/*
 * Serializable pair of a field's value and status, both kept as strings whatever the field's data
 * type.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class CatiFieldData : ICatiFieldData
    {
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Status { get; set; }
    }
}
