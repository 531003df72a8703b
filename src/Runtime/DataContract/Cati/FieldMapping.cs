/*
 * Maps a main datamodel field name to a treatment datamodel field name, with flags for showing the
 * field automatically and passing its value back.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class FieldMapping
    {
        [DataMember]
        public string MainDatamodelFieldName { get; set; }

        [DataMember]
        public string TreatmentDatamodelFieldName { get; set; }

        [DataMember]
        public bool AutoShow { get; set; }

        [DataMember]
        public bool PassValueBack { get; set; }
    }
}
