/*
 * A key that selects a record by key values, carrying the key fields, a key value string and an
 * active key name; its kind always returns KeyValue.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Runtime.DataContract.Common.DataKey
{
    [DataContract(Namespace = "http://www.survey-engine.example/common/2013/03")]
    public class KeyValueKey : DataKey
    {
        [DataMember]
        public override DataKeyType DataKeyType { get { return Common.DataKey.DataKeyType.KeyValue; } set { ;} }

        [DataMember]
        public IEnumerable<FieldData> KeyFields { get; set; }

        [DataMember]
        public String KeyValue { get; set; }

        [DataMember]
        public String ActiveKeyName { get; set; }
    }
}
