namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set a <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.SurveyConfiguration.SurveyDaysCollection"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setsurveydaysettings")]
    public class SetSurveyDaySettings
    {
        /// <summary>
        /// Whether to allow calling past midnight on the survey day which starts the day before.
        /// </summary>
        [DataMember]
        public bool? AllowPastMidnightCalling { get; set; }

        /// <summary>
        /// A collection of survey days.
        /// </summary>
        [DataMember]
        public List<SetSurveyDay> SurveyDays { get; set; }

        /// <summary>
        /// A string with the changes to the survey day that need to be applied.
        /// </summary>
        [DataMember]
        public string Changes { get; set; }
    }
}
