/*
 * A key that selects a record by integer form number; its kind always returns FormID and ignores
 * any value set, including on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.DataKey
{
    [DataContract(Namespace = "http://www.survey-engine.example/common/2013/03")]
    public class FormIDKey : DataKey
    {
        [DataMember]
        public override DataKeyType DataKeyType { get { return Common.DataKey.DataKeyType.FormID; } set { ;} }

        [DataMember]
        public Int32 FormID { get; set; }
    }
}
