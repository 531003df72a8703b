/*
 * Response wrapping a CatiFieldDataCollection, with Result inherited from CatiResponse201606.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    /// <summary>
    /// These KnownType entries name, for the serializer, each type found inside FieldData.
    /// </summary>
    [KnownType(typeof(CatiFieldDataCollection))]
    [KnownType(typeof(CatiFieldData))]
    [KnownType(typeof(CatiFieldMeta))]
    [KnownType(typeof(CatiRecordFieldData))]
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class CatiFieldDataResponse :
        CatiResponse201606,
        ICatiFieldDataResponse
    {
        [DataMember]
        public CatiFieldDataCollection FieldData { get; set; }

        public ICatiFieldDataCollection GetFieldData() { return FieldData; }
    }
}
