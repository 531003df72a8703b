/*
 * Exposes a settable sequence of FieldPropertyDefinition201603 entries from the DataEntry
 * namespace.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasFieldPropertyDefinitions
	{
		IEnumerable<FieldPropertyDefinition201603> FieldPropertyDefinitions { get; set; }
	}
}
