/*
 * Full CATI specification of a survey: appointment, daybatch, scheduler, time zone and time slice
 * settings, survey days, select, sort, quota and field selections, with groups, interviewers and a
 * description.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;

    public interface ICatiSpecification
    {
        AppointmentParameters AppointmentParameters { get; set; }

        SurveyDaysCollection SurveyDaysCollection { get; set; }

        List<FieldSelectionItem> FieldSelection { get; set; }

        TimeZoneCollection TimeZoneCollection { get; set; }

        DaybatchParameters DaybatchParameters { get; set; }

        SelectFieldsCollection SelectFieldsCollection { get; set; }

        SortFieldsCollection SortFieldsCollection { get; set; }

        string SurveyDescription { get; set; }

        List<Group> Groups { get; set; }

        List<Interviewer> Interviewers { get; set; }

        QuotaFieldsCollection QuotaFieldsCollection { get; set; }

        List<SchedulerParameters> SchedulerParameters { get; set; }

        TimeSliceCollection TimeSliceCollection { get; set; }

        /// <summary>
        /// Treatments are only read, through this method, while each of the other parts has a
        /// setter.
        /// </summary>
        IEnumerable<ISurveyTreatment> GetSurveyTreatments();
    }
}
