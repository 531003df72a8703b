/*
 * Pairs a key name with the start-value fields given for it.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Shared
{
	public interface IKeyAssignment
	{
		string KeyName { get; }
		IEnumerable<IFieldData> StartValueFields { get; }
	}
}
