/*
 * Definition that is a name scope, with role texts and a hierarchical name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IGroupDefinition : IMetaDefinition, IMetaNameScope, IHasRoleTextsCollection
	{
		string HierarchicalName { get;}
	}
}
