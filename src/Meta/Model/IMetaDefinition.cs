/*
 * Named definition that is also a lookup context, reporting its structure kind and its owning name
 * scope.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IMetaDefinition : INamedMetaObject, IDefinitionsContext
	{
		DefinitionStructure DefinitionStructure { get;}
		IBaseNameScope DefinitionOwner { get;}
	}
}
