/*
 * Typed holder of a settable ComputablePropertyDefinition8 array that also inherits the common
 * IComputablePropertyDefinition accessor.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasComputablePropertyDefinitions8 : IHasGetComputablePropertyDefinitions
	{
		ComputablePropertyDefinition8[] ComputablePropertyDefinitions { get; set; }
	}
}
