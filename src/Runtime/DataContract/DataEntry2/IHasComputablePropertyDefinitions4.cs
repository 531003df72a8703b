/*
 * Adds a settable ComputablePropertyDefinition4 array to the inherited type-neutral
 * GetComputablePropertyDefinitions accessor.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasComputablePropertyDefinitions4 : IHasGetComputablePropertyDefinitions
	{
		ComputablePropertyDefinition4[] ComputablePropertyDefinitions { get; set; }
	}
}
