/*
 * Aggregate of the settings that IDaybatchCreator exposes through its Specification property. It
 * covers appointment, daybatch and scheduler parameters, the dial menu, survey days, time zones
 * and time slices. It also holds the field selection, select, sort, quota and parallel block
 * collections, events and survey treatments.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification
{
	public interface ICatiSpecification
	{
		AppointmentParameters AppointmentParameters { get; set; }

		SurveyDaysCollection SurveyDaysCollection { get; set; }

		DialMenu DialMenu { get; set; }
	
		List<EventItem> Events { get; set; }

		List<FieldSelectionItem> FieldSelection { get; set; }

		TimeZoneCollection TimeZoneCollection { get; set; }

		DaybatchParameters DaybatchParameters { get; set; }

		SelectFieldsCollection SelectFieldsCollection { get; set; }

		SortFieldsCollection SortFieldsCollection { get; set; }

		string SurveyDescription { get; set; }

		ParallelBlocksCollection ParallelBlocksCollection { get; set; }

		QuotaFieldsCollection QuotaFieldsCollection { get; set; }

		List<SchedulerParameters> SchedulerParameters { get; set; }
		
		TimeSliceCollection TimeSliceCollection { get; set; }

		List<SurveyTreatment> SurveyTreatments { get; set; }
	}
}
