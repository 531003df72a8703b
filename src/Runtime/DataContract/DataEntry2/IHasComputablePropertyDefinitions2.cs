/*
 * Exposes a settable ComputablePropertyDefinition2 array while inheriting the accessor that
 * returns definitions as IComputablePropertyDefinition.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasComputablePropertyDefinitions2 : IHasGetComputablePropertyDefinitions
	{
		ComputablePropertyDefinition2[] ComputablePropertyDefinitions { get; set; }
	}
}
