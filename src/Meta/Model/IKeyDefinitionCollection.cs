/*
 * Named, list-like collection of key definitions; Add accepts either a key structure or a name,
 * and Insert places a named definition at a given position.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IKeyDefinitionCollection : INamedList<IKeyDefinition>, System.Collections.Generic.IList<IKeyDefinition>, System.Collections.Generic.ICollection<IKeyDefinition>, System.Collections.Generic.IEnumerable<IKeyDefinition>
	{
		IKeyDefinition Add (KeyStructure structure);
		IKeyDefinition Add (string name);
		IKeyDefinition Insert (int index, string name);
	}
}
