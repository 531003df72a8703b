/*
 * Holder of ComputablePropertyDefinition3 entries as a settable array, inheriting the shared
 * accessor that yields IComputablePropertyDefinition values.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasComputablePropertyDefinitions3 : IHasGetComputablePropertyDefinitions
	{
		ComputablePropertyDefinition3[] ComputablePropertyDefinitions { get; set; }
	}
}
