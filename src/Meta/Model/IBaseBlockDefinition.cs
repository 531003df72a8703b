/*
 * Definition that is also a name scope, with a settable embedded flag and a read-only hierarchical
 * name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseBlockDefinition : IMetaDefinition, IBaseNameScope
	{
		bool IsEmbedded { get; set;}
		string HierarchicalName { get;}
	}
}
