/*
 * Holds field data as two arrays: FieldMeta describes the fields and Records holds each record's
 * values. Both arrays can also be reached through the interface getters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class CatiFieldDataCollection : ICatiFieldDataCollection
    {
        #region Public Properties

        [DataMember]
        public CatiFieldMeta[] FieldMeta { get; set; }

        /// <summary>
        /// Not serialized. It returns the same array upcast, so it yields null when FieldMeta is
        /// unset.
        /// </summary>
        public IEnumerable<ICatiFieldMeta> GetFieldMeta() { return FieldMeta; }

        [DataMember]
        public CatiRecordFieldData[] Records { get; set; }

        public IEnumerable<ICatiRecordFieldData> GetRecords() { return Records; }

        #endregion
    }
}
