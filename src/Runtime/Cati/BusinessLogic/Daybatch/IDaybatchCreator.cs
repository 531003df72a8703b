/*
 * Contract for building a daybatch for one survey day. It holds the chosen day, the specification,
 * the case data source and the target IDaybatchFile. IncludeInDaybatch runs a set of
 * IDaybatchFilter checks on the current case, Create reports a CreateDaybatchResult, and the
 * creator exposes RecordsWritten, FilterResults and ToWhomNotFound.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;

using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
	public interface IDaybatchCreator
	{
		SurveyDay Day { get; set; }

		int DayChoice { get; }

		ICatiSpecification Specification { get; }

		ICaseDataProvider CaseDataProvider { get; }

		ICatiCase CurrentCase { get; set; }

		IDaybatchFile DaybatchFile { get; set; }

		int DaybatchSize { get; }

		int RecordsWritten { get; }

		List<string> ToWhomNotFound { get; }

		Enums.WeekDay DayChoiceWeekday { get; }

		void InitializeDay(Timing.JulianDate date);

		bool IsValidSurveyDay(Timing.JulianDate date);

		Enums.CreateDaybatchResult Create();

		Enums.DaybatchFilterResult IncludeInDaybatch(IEnumerable<Filtering.IDaybatchFilter> filters);

		DateTime GetFirstTimeForDb();

		DateTime GetLastTimeForDb();

		/// <summary>
		/// Call-time bounds take a time zone code, while the ForDb variants take none.
		/// </summary>
		DateTime GetFirstCallTime(string timeZoneCode);

		DateTime GetLastCallTime(string timeZoneCode);

		List<Enums.DaybatchFilterResult> FilterResults { get; }
	}
}
