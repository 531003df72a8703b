/*
 * Holder of a settable ComputablePropertyDefinition array that also inherits the type-neutral
 * GetComputablePropertyDefinitions accessor.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasComputablePropertyDefinitions : IHasGetComputablePropertyDefinitions
	{
		ComputablePropertyDefinition[] ComputablePropertyDefinitions { get; set; }
	}
}
