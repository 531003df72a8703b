/*
 * Specification in its own namespace that has the CatiSpecification201603 members plus a DialMenu,
 * matching IHasDialMenu. The nested settings types are the same ones the other specifications use,
 * so they serialize alike apart from the namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2016/06")]
    public class CatiSpecification201606 : ICatiSpecification, IHasDialMenu
    {
        /// <summary>
        /// AppointmentParameters and the other settings types here are shared with the other
        /// specification classes.
        /// </summary>
        [DataMember]
        public AppointmentParameters AppointmentParameters { get; set; }

        [DataMember]
        public SurveyDaysCollection SurveyDaysCollection { get; set; }

        [DataMember]
        public DaybatchParameters DaybatchParameters { get; set; }



        /// <summary>
        /// This is the only member the other specification types lack. A payload without it leaves
        /// DialMenu null, not a menu with SkipDialMenu set to false.
        /// </summary>
        [DataMember]
        public DialMenu DialMenu { get; set; }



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
        /// Same SurveyTreatment2 elements as CatiSpecification201603.
        /// </summary>
        [DataMember]
        public List<SurveyTreatment2> SurveyTreatments { get; set; }

        /// <summary>
        /// Not serialized; it returns the list upcast, or null when unset.
        /// </summary>
        public IEnumerable<ISurveyTreatment> GetSurveyTreatments() { return SurveyTreatments; }
    }
}
