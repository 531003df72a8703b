/*
 * Declares a settable ComputablePropertyDefinition201606 array alongside the inherited accessor
 * that returns definitions through the common interface.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasComputablePropertyDefinitions201606 : IHasGetComputablePropertyDefinitions
	{
		ComputablePropertyDefinition201606[] ComputablePropertyDefinitions { get; set; }
	}
}
