/*
 * Enumerable role text definitions, with Count giving the number of items.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
	public interface IArrayOfRoleTextDefinition : IEnumerable<IRoleTextDefinition>
    {
        int Count { get; }
    }
}
