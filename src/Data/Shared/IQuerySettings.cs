/*
 * Settings passed to IDataProvider.ExecuteQuery. They hold start values, a direction, paging
 * through Limit, Offset and Last, ordering, a record filter, a field filter and parameters.
 * Include flags choose which extra data comes back. GetCommandText returns the command text for
 * these settings.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IQuerySettings
	{
		Dictionary<string, object> StartValues { get; set; }
		NavigationDirection NavigationDirection { get; set; }
		bool IncludeActiveKeyFields { get; set; }
		bool IncludeRowIdentification { get; set; }
		bool IncludeDataEntryBehaviour { get; set; }
		bool IncludeFormID { get; set; }
		bool IncludeCollectMode { get; set; }
		bool IncludeValidationStatus { get; set; }
		bool IncludeDataStream { get; set; }
		string ActiveKeyName { get; set; }
		string SearchArgument { get; set; }
		int Limit { get; set; }
		int Offset { get; set; }
		bool Last { get; set; }
		IEnumerable<string> OrderBy { get; set; }

		string RecordFilter { get; set; }
		IEnumerable<string> FieldFilter { get; set; }
		IEnumerable<object> Parameters { get; set; }
		string GetCommandText();
	}
}
