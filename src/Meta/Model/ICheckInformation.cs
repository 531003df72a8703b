/*
 * Read-only counterpart of a check definition: condition information, parameters as a plain
 * enumerable, type, base check count and per-parameter index type.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ICheckInformation : IMetaInformation, IHasBlaiseType
	{
		IConditionInformation Condition { get;}
		IEnumerable<IMetaDefinition> Parameters { get;}
		IBlaiseType BlaiseType { get;}
		int BaseCheckCount { get;}
		IIndexType GetIndexType (int parameterIndex);
	}
}
