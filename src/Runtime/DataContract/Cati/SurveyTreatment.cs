/*
 * Data contract tying an instrument Id to a treatment and a session name, implementing
 * ISurveyTreatment; unlike SurveyTreatment2 it has no field mappings.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class SurveyTreatment : ISurveyTreatment
    {
        [DataMember] public Guid InstrumentId { get; set; }

        [DataMember] public string Treatment { get; set; }

        [DataMember] public string ParallelName { get; set; }
    }
}
