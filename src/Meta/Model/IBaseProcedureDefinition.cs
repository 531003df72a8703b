/*
 * Typed definition that is also a name scope, with a settable alien link and a read-only
 * hierarchical name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseProcedureDefinition : ITypedMetaDefinition, IBaseNameScope
	{
		IAlien Alien { get; set;}
		string HierarchicalName { get;}
	}
}
