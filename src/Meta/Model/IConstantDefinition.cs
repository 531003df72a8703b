/*
 * Typed definition of a constant, holding a settable constant expression and a read-only
 * hierarchical name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IConstantDefinition : IMetaDefinition, IHasBlaiseType
	{
		IConstantBaseExpression Expression { get; set;}
		string HierarchicalName { get;}
	}
}
