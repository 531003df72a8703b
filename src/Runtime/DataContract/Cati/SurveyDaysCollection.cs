/*
 * Read-side data contract for the survey-day calendar, pairing AllowPastMidnightCalling with a
 * SurveyDay list, mirroring SetSurveyDaySettings without its Changes string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class SurveyDaysCollection
    {
        [DataMember] public bool AllowPastMidnightCalling { get; set; }

        [DataMember] public List<SurveyDay> SurveyDays { get; set; }
    }
}
