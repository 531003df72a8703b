/*
 * List of definitions that doubles as a lookup context: Add and Insert take a name and structure
 * kind and return a definition, while factory methods return expressions and types built from
 * structure kinds.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IMetaDefinitionCollection : INamedList<IMetaDefinition>, System.Collections.Generic.IList<IMetaDefinition>, System.Collections.Generic.ICollection<IMetaDefinition>, System.Collections.Generic.IEnumerable<IMetaDefinition>, IDefinitionsContext, IMetaObject
	{
		IMetaDefinition Add (string name, DefinitionStructure definitionStructure);
		IMetaDefinition Insert (int index, string name, DefinitionStructure definitionStructure);
		IExpression CreateExpression (ExpressionStructure structure);
		IBlaiseType CreateBlaiseType (TypeStructure structure);
	}
}
