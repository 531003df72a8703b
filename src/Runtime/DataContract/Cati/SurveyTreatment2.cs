/*
 * Extended form of SurveyTreatment under a later contract namespace: the same three members plus a
 * FieldMappings list, exposed through IHasFieldMappings. Keeping it a separate type leaves the
 * older contract unchanged for existing clients.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/03")]
    public class SurveyTreatment2 : ISurveyTreatment, IHasFieldMappings
    {
        [DataMember] public Guid InstrumentId { get; set; }

        [DataMember] public string Treatment { get; set; }

        [DataMember] public string ParallelName { get; set; }

        [DataMember]
        public List<FieldMapping> FieldMappings { get; set; }
    }
}
