/*
 * Groups key assignments, a return field name, two file names and a field filter for a lookup.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface ILookupInformation
	{
		IEnumerable<IKeyAssignment> KeyAssignments { get; }
		string ReturnField{ get; }
		string UsedDatamodelFileName { get; }
		string ExternalDataFileName { get; }
		IEnumerable<string> FieldFilter { get; }
	}
}
