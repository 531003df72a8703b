/*
 * Same specification shape as CatiSpecification in its own namespace; the only change is that
 * SurveyTreatments holds SurveyTreatment2 items.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/03")]
    public class CatiSpecification201603 : ICatiSpecification
    {
        [DataMember]
        public AppointmentParameters AppointmentParameters { get; set; }

        [DataMember]
        public SurveyDaysCollection SurveyDaysCollection { get; set; }

        [DataMember]
        public DaybatchParameters DaybatchParameters { get; set; }

        [DataMember]
        public SelectFieldsCollection SelectFieldsCollection { get; set; }

        [DataMember]
        public SortFieldsCollection SortFieldsCollection { get; set; }

        [DataMember]
        public List<FieldSelectionItem> FieldSelection { get; set; }

        [DataMember]
        public TimeZoneCollection TimeZoneCollection { get; set; }

        [DataMember]
        public string SurveyDescription { get; set; }

        /// <summary>
        /// Groups and Interviewers arrive as null, not empty, when a payload omits them.
        /// </summary>
        [DataMember]
        public List<Group> Groups { get; set; }

        [DataMember]
        public List<Interviewer> Interviewers { get; set; }

        [DataMember]
        public QuotaFieldsCollection QuotaFieldsCollection { get; set; }

        [DataMember]
        public List<SchedulerParameters> SchedulerParameters { get; set; }

        [DataMember]
        public TimeSliceCollection TimeSliceCollection { get; set; }

        /// <summary>
        /// The element type differs from CatiSpecification, so the two lists are not
        /// interchangeable on the wire, even though GetSurveyTreatments returns both as
        /// ISurveyTreatment.
        /// </summary>
        [DataMember]
        public List<SurveyTreatment2> SurveyTreatments { get; set; }

        /// <summary>
        /// Returns the list itself upcast, so it is null when unset and later edits to the list
        /// show through.
        /// </summary>
        public IEnumerable<ISurveyTreatment> GetSurveyTreatments() { return SurveyTreatments; }
    }
}
