/*
 * Shared accessor inherited by the typed definition holders, returning their definitions as
 * IComputablePropertyDefinition whatever the concrete type.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasGetComputablePropertyDefinitions
	{
		IComputablePropertyDefinition[] GetComputablePropertyDefinitions();
	}
}
