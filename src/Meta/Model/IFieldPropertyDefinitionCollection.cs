/*
 * Named, list-like collection of field property definitions, itself a meta object, whose Add takes
 * a name and returns a definition.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IFieldPropertyDefinitionCollection : INamedList<IFieldPropertyDefinition>, System.Collections.Generic.IList<IFieldPropertyDefinition>, System.Collections.Generic.ICollection<IFieldPropertyDefinition>, System.Collections.Generic.IEnumerable<IFieldPropertyDefinition>, IMetaObject
	{
		IFieldPropertyDefinition Add (string name);
	}
}
