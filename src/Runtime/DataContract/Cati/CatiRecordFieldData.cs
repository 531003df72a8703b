/*
 * One record's field values keyed by its primary key string, held in an array that GetFieldValues
 * exposes upcast.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class CatiRecordFieldData : ICatiRecordFieldData
    {
        [DataMember]
        public string PrimaryKey { get; set; }

        [DataMember]
        public CatiFieldData[] FieldValues { get; set; }

        /// <summary>
        /// Not serialized; it returns null when FieldValues is unset.
        /// </summary>
        public IEnumerable<ICatiFieldData> GetFieldValues() { return FieldValues; }
    }
}
